/*
 * Defines the constant e as an attribute named "e" whose value is the scalar 2.71828.
 */
using SYROBEX.MathTree.Types;

namespace SYROBEX.MathTree.Consts
{
	/// <summary>
	/// e - number
	/// </summary>
	public class E : BaseAttribute
	{
		public E()
			: base(new MathType(PhisicalMathTypes.Integer),"e")
		{
			this.Value = new ScalarConstInt("2.71828");
		}
	}
}
