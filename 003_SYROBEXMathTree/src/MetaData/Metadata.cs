/*
 * Holds one function dictionary and one type collection for a working environment; the dictionary
 * stays the same for the object's lifetime, while the setter can replace the type collection.
 */
namespace SYROBEX.MathTree.MetaData
{
	/// <summary>
	/// Каталог функций и типов рабочей среды
	/// </summary>
	public class Metadata
	{
		private FunctionDictionary functionDictionary = new FunctionDictionary();
		private TypeCollection typeCollection = new TypeCollection();

		public FunctionDictionary FunctionDictionary
		{
			get { return this.functionDictionary; }
		}

		public TypeCollection TypeCollection
		{
			get { return this.typeCollection; }
			set { this.typeCollection = value; }
		}
	}
}
