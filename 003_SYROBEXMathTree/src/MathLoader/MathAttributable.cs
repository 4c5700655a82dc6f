using System;

namespace SYROBEX.MathTree.MathLoader
{
	/// <summary>Указывает, будет ли свойство считаться переменной, 
	/// необходимо и использует
	/// ли в вычислениях ModelContext в случае если не задано имя переменной
	/// </summary>
	public class MathAttributable : Attribute
	{
		public MathAttributable(bool flag)
			: this()
		{
			// Ignore is the inverse of the flag passed in.
			this.ignore = !flag;
		}

		/// <summary> Указывает, какие значения могут быть
		/// назначены свойству с данным атрибутом. </summary>
		/// <remarks>Указанное имя AttrName будет присвоено
		/// атрибуту AttributeBase, на который ссылается свойство.</remarks>
		public MathAttributable()
		{
			attrName = null;
		}

		public MathAttributable(string name)
		{
			if (string.IsNullOrEmpty(name))
				throw new InvalidNameException(
					"Attribute name is empty");

			if (!char.IsLetter(name[0]))
				throw new InvalidNameException(
					"Первым символом имени может быть только буква");
			// Index 0 was checked above. The '_' test can never succeed after IsLetterOrDigit has
			// passed, so underscores are rejected by the first test anyway.
			for (int i = 1; i < name.Length; i++)
			{
				if (!Char.IsLetterOrDigit(name[i]) || name[i] == '_')
				{
					throw new InvalidNameException(
						"Invalid name: " + name);
				}
			}
			this.attrName = name;
		}

		private string attrName;
		private bool   ignore;

		internal bool Ignore
		{
			get { return this.ignore; }
		}

		/// <summary>
		/// Получает пустое имя AttrName если оно равно null
		/// </summary>
		internal string AttrName
		{
			get { return this.attrName; }
		}
	}
}
