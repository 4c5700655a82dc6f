using System;

namespace SYROBEX.MathTree
{
	/// <summary>
	/// Исключение разбора математической модели
	/// </summary>
	public class MathException : Exception
	{
		/// <summary>
		/// The message is prefixed so every library exception text starts the same way.
		/// </summary>
		public MathException() : base("Unknown math exception") { }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="message">Trow reason</param>
		public MathException(string message) : base("Math exception. " + message) { }
	}

	/// <summary>
	/// Некорректный аргумент для вычисления математического выражения
	/// </summary>
	public class MathArgumentExeption : MathException
	{
		/// <summary>
		/// Passes through the base constructor, so the final text reads "Math exception. Invalid
		/// math argument".
		/// </summary>
		public MathArgumentExeption() : base("Invalid math argument") { }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="message">Trow reason</param>
		public MathArgumentExeption(string message)
			: base("Invalid math argument. " + message) { }
	} 
}
