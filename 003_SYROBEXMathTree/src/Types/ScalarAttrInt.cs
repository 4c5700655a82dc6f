using System;

namespace SYROBEX.MathTree.Types
{
	/// <summary>
	/// Именованная переменная типа Integer
	/// </summary>
	[Serializable]
	public class ScalarAttrInt : BaseAttribute
	{
		public ScalarAttrInt(string name) : base(new MathType(PhisicalMathTypes.Integer), name) {}
	}
}
