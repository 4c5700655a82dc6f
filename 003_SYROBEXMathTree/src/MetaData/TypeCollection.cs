using System;
using System.Collections;

namespace SYROBEX.MathTree.MetaData
{
	/// <summary>
	/// Типы значений, которые отображает рабочая среда
	/// </summary>
	[Serializable]
	public class TypeCollection : CollectionBase
	{
		public int Add(MathType type)
		{
			return this.List.Add(type);
		}

		/// <summary>
		/// Типы сравниваются по значению
		/// </summary>
		public bool IsContains(MathType type)
		{
			return this.List.Contains(type);
		}
	}
}
