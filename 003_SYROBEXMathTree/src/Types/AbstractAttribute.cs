using System;

namespace SYROBEX.MathTree.Types
{
	/// <summary>
	/// Атрибут с типом MathType.Empty (пустой тип MathType)
	/// </summary>
	[Serializable]
	public class AbstractAttribute : BaseAttribute
	{
		/// <summary> Создает атрибут с указанным именем</summary>
		/// <param name="name">Имя атрибута</param>
		public AbstractAttribute(string name) : base(new MathType(), name) {}

		/// <summary> Создает атрибут со случайно сгенерированным именем </summary>
		public AbstractAttribute() : this(GenerateAttributeName()) {}
	}
}
