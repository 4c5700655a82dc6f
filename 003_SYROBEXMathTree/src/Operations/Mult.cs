/*
 * Multiplication node on BinaryOperation: two scalar constants fold through Calc, and CalcMatrix
 * sends matrix products to Matrix.CalcMult. Two matrices use the matrix-by-matrix form. A scalar
 * constant on either side is passed with the matrix first, so 2 * M and M * 2 reach the same call.
 * Any other pair returns null, and the base builds a new Mult over the evaluated operands.
 */
using System;
using System.Collections.Generic;
using SYROBEX.MathTree.Types;

namespace SYROBEX.MathTree.Operations
{
    /// <summary>
    /// Произведение двух выражений (a * b)
    /// </summary>
    [Serializable()]
    public class Mult : BinaryOperation
    {
        public Mult() { }

        public Mult(IExpression left, IExpression right) : base(left, right) { }

        public Mult(List<IExpression> collect) : base(collect) { }

        public override string TypeName
        {
            get { return "mult"; }
        }

        protected override string Sign
        {
            get { return " * "; }
        }

        public override BaseExpression FillAttributes(List<IExpression> collect)
        {
            return new Mult(collect);
        }

        protected override double Calc(double a, double b)
        {
            return a * b;
        }

        protected override IExpression CalcMatrix(IExpression a, IExpression b, MathAttributeCollection inAttributes)
        {
            if (a is Matrix && b is Matrix)
            {
                return Matrix.CalcMult(a as Matrix, b as Matrix, inAttributes);
            }
            if (a is Matrix && b is ScalarConstInt)
            {
                return Matrix.CalcMult(a as Matrix, b as ScalarConstInt, inAttributes);
            }
            if (b is Matrix && a is ScalarConstInt)
            {
                return Matrix.CalcMult(b as Matrix, a as ScalarConstInt, inAttributes);
            }
            return null;
        }
    }
}
