/*
 * Describes a value's element type and its dimensions, where an empty dimension array means a
 * scalar. The constructor clones the array, so later changes to the caller's array do not reach
 * the type. Equals and GetHashCode both compare the ToString text, so two types are equal exactly
 * when their texts match, and TypeCollection.IsContains relies on this through List.Contains.
 */
using System;

namespace SYROBEX.MathTree
{
	/// <summary>
	/// Тип математического значения: тип элемента и размерности.
	/// Без размерностей тип скалярный.
	/// </summary>
	[Serializable]
	public class MathType
	{
		private PhisicalMathTypes phisicalType;
		private int[] dimensions;

		/// <summary>Целочисленный скаляр</summary>
		public MathType() : this(PhisicalMathTypes.Integer) {}

		public MathType(PhisicalMathTypes type) : this(type, new int[0]) {}

		public MathType(PhisicalMathTypes type, int[] dims)
		{
			this.phisicalType = type;
			this.dimensions = (int[])dims.Clone();
		}

		public PhisicalMathTypes PhisicalType
		{
			get { return this.phisicalType; }
		}

		public bool IsScalar
		{
			get { return this.dimensions.Length == 0; }
		}

		public MathType Clone()
		{
			return new MathType(this.phisicalType, this.dimensions);
		}

		public override bool Equals(object obj)
		{
			MathType type = obj as MathType;
			return type != null && type.ToString() == this.ToString();
		}

		public override int GetHashCode()
		{
			return this.ToString().GetHashCode();
		}

		/// <summary>
		/// Например "Integer" или "Integer[2, 3]"
		/// </summary>
		public override string ToString()
		{
			if (this.IsScalar)
				return this.phisicalType.ToString();
			return String.Format("{0}[{1}]", this.phisicalType, String.Join(", ", this.dimensions));
		}
	}
}
