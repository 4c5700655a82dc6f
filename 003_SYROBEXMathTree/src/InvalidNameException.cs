namespace SYROBEX.MathTree
{
    /// <summary>
    /// Исключение при работе с неправильными именами переменных и функций
    /// </summary>
    public class InvalidNameException : MathException
    {

        public InvalidNameException() : base("Invalid name") { }

        /// <summary>
        /// No space is added after the period, so the message begins "Invalid name." followed
        /// directly by the text.
        /// </summary>
        public InvalidNameException(string message)
            : base("Invalid name." + message)
        {
               
        }
    }        
}
