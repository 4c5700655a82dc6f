using System;
using System.Collections.Generic;

namespace SYROBEX.MathTree
{
	/// <summary>
	/// Коллекция аргументов и атрибутов выражения
	/// </summary>
	[Serializable]
	public class MathAttributeCollection : ExpressionCollection
	{
		public void AddRange(MathAttributeCollection collection)
		{
			foreach (IExpression item in collection)
				this.Add(item);
		}

		/// <summary>
		/// Атрибут с указанным именем; последний добавленный имеет приоритет.
		/// Null, если такого атрибута нет.
		/// </summary>
		public BaseAttribute GetAttributeByName(string name)
		{
			for (int i = this.Count - 1; i >= 0; i--)
			{
				BaseAttribute attr = this[i] as BaseAttribute;
				if (attr != null && attr.Name == name)
					return attr;
			}
			return null;
		}

		/// <summary>
		/// True, если каждый элемент является значением: константой или атрибутом,
		/// конечное значение которого константа.
		/// </summary>
		public bool IfAllAttributesHaveValues()
		{
			foreach (IExpression item in this)
			{
				IExpression value = item is BaseAttribute ? (item as BaseAttribute).GetFinallyValue() : item;
				if (!(value is BaseConst))
					return false;
			}
			return true;
		}

		public override string ToString()
		{
			List<string> items = new List<string>();
			foreach (IExpression item in this)
				items.Add(item.GetText());
			return String.Join(", ", items.ToArray());
		}
	}
}
