/*
 * Parses formula text against a function dictionary built from prototype expressions, binds x
 * through an attribute collection, and checks numbers, printed text and the symbolic trees left
 * when values are missing or not numeric. Further tests cover operator precedence, each function
 * family, digit-block rounding, definite integrals, matrix arithmetic and the exceptions raised
 * for bad input.
 */
using System;
using System.Collections.Generic;
using SYROBEX.MathTree;
using SYROBEX.MathTree.Functions;
using SYROBEX.MathTree.Functions.Trigonometry;
using SYROBEX.MathTree.Helpers;
using SYROBEX.MathTree.MetaData;
using SYROBEX.MathTree.Operations;
using SYROBEX.MathTree.Types;
using Xunit;

namespace SYROBEX.Tests
{
    public class MathTreeTests
    {
        /// <summary>
        /// Builds a fresh dictionary on each call. Each of the thirteen prototypes is registered
        /// under its own TypeName, the name typed in formulas.
        /// </summary>
        private static FunctionDictionary Functions()
        {
            FunctionDictionary dic = new FunctionDictionary();
            foreach (BaseExpression e in new BaseExpression[] { new Sin(), new Cos(), new Tg(), new Ctg(), new Exp(),
                new Ln(), new Log(), new Sqrt(), new Factorial(), new Min(), new Max(), new Mod(), new DefiniteIntegral() })
            {
                dic.Add(new BaseFunction(e.TypeName, e));
            }
            return dic;
        }

        private static IExpression Parse(string text)
        {
            return BaseExpression.Parse(text, new Dictionary<Guid, IExpression>(), Functions(), new MathAttributeCollection());
        }

        private static MathAttributeCollection Bind(string name, double value)
        {
            ScalarAttrInt attr = new ScalarAttrInt(name);
            attr.Value = new ScalarConstInt(value);
            MathAttributeCollection attributes = new MathAttributeCollection();
            attributes.Add(attr);
            return attributes;
        }

        private static double Eval(string text, double x)
        {
            // Binds x, executes and casts the result. Any formula that does not reduce to a number
            // fails the cast.
            return ((ScalarConstInt)Parse(text).Execute(Bind("x", x))).Number;
        }

        [Fact]
        public void ParsedFormulaEvaluatesWithBindingAndStaysSymbolicWithout()
        {
            IExpression expr = Parse("2x + sin(x)^2");
            Assert.Equal(6 + Math.Pow(Math.Sin(3), 2), Eval("2x + sin(x)^2", 3), 10);

            // Without a binding, Execute keeps x symbolic and prints with full parentheses.
            // Printing, reparsing and printing again gives the same text.
            IExpression symbolic = expr.Execute();
            Assert.IsNotType<ScalarConstInt>(symbolic);
            Assert.Equal("((2 * x) + (sin(x) ^ 2))", symbolic.GetText());
            Assert.Equal(expr.GetText(), Parse(expr.GetText()).GetText());
        }

        /// <summary>
        /// Values at x = 3: "2 ^ 3 ^ 2" is 2^9 = 512, so power groups from the right. "-x^2 + -2x -
        /// -1" is -9 - 6 + 1 = -14, so unary minus applies after the power. "x!^2 - -x! + 2x!" is
        /// 36 + 6 + 12 = 54, so factorial binds before power. "y = 2 * 3" yields its right side.
        /// </summary>
        [Theory]
        [InlineData("1 + 2 * 3 - 4 / 2", 5)]
        [InlineData("2 ^ 3 ^ 2", 512)]
        [InlineData("(1 + 2) * [x - 1]", 6)]
        [InlineData("-x^2 + -2x - -1", -14)]
        [InlineData("2(x + 1) + 3x^2 + 2.5sin(0)", 35)]
        [InlineData("(x)(x + 1)", 12)]
        [InlineData("y = 2 * 3", 6)]
        [InlineData("x!^2 - -x! + 2x!", 54)]
        public void OperatorsPrecedenceUnaryMinusAndImplicitMultiplication(string text, double expected)
        {
            Assert.Equal(expected, Eval(text, 3), 10);
        }

        [Fact]
        public void FunctionFamiliesEvaluate()
        {
            double x = 0.5;
            Assert.Equal(Math.Sin(x) + Math.Cos(x) + Math.Tan(x) + 1 / Math.Tan(x), Eval("sin(x) + cos(x) + tg(x) + ctg(x)", x), 10);
            Assert.Equal(Math.Exp(x) + Math.Log(x) + Math.Log10(x), Eval("exp(x) + ln(x) + log(x)", x), 10);
            Assert.Equal(Math.Sqrt(x) * 24, Eval("sqrt(x) * factorial(4)", x), 10);
            // min(0.5, 2) + max(0.5, 2) + mod(7, 3) = 0.5 + 2 + 1.
            Assert.Equal(x + 2 + 1, Eval("min(x, 2) + max(x, 2) + mod(7, 3)", x), 10);

            FunctionDictionary functions = Functions();
            // A Factorial built with step 2 multiplies every second number: 5·3·1 = 15. Pochhammer
            // is the rising product 2·3·4 = 24, and with zero terms it gives 1.
            functions.Add(new BaseFunction("dfact", new Factorial(new AbstractAttribute(), 2)));
            IExpression dfact = BaseExpression.Parse("dfact(5)", new Dictionary<Guid, IExpression>(), functions, new MathAttributeCollection());
            Assert.Equal(15, ((ScalarConstInt)dfact.Execute()).Number);
            Assert.Equal(24, Pochhammer.Calc(2, 3));
            Assert.Equal(1, Pochhammer.Calc(2, 0));
        }

        [Fact]
        public void NonIntegerConstantsStayInTheTreeWithTheirValues()
        {
            // A string-typed constant is not numeric, so Mod returns its own node, and Sqrt keeps
            // the bound constant itself as its operand.
            BaseConst text = new BaseConst(new MathType(PhisicalMathTypes.String));
            Assert.IsType<Mod>(new Mod(text, new ScalarConstInt(2)).Execute());

            ScalarAttrInt x = new ScalarAttrInt("x");
            x.Value = text;
            MathAttributeCollection values = new MathAttributeCollection();
            values.Add(x);
            Assert.Same(text, ((Sqrt)new Sqrt(x).Execute(values)).Expression);
        }

        [Fact]
        public void DigitBlocksRoundWithOneCarryAndRegroupLowBlockFirst()
        {
            int dot;
            // Block 99999995 rounds to 0 and carries one, so 7 becomes 8 and the lowest block is
            // dropped. In the second case the carry runs through two full blocks into a new top
            // block of 1. The dot output is not checked.
            Assert.Equal(new ulong[] { 0, 8, 1 }, IntegerOperationsHelper.Round(new ulong[] { 1, 99999995, 7, 1 }, 24, out dot));
            Assert.Equal(new ulong[] { 0, 0, 0, 1 }, IntegerOperationsHelper.Round(new ulong[] { 1, 99999995, 99999999, 99999999 }, 24, out dot));
            // Eight-digit blocks regroup into four-digit ones, lowest first: 12345678 becomes 5678
            // then 1234, and 9 follows.
            Assert.Equal(new ulong[] { 5678, 1234, 9 }, IntegerOperationsHelper.ReSepparateDigits(new ulong[] { 12345678, 9 }, 4));
        }

        [Fact]
        public void DefiniteIntegralIsComputedOverTheLimits()
        {
            // The upper limit comes first, so x over 0..4 gives 8 and reversed limits give -8.
            // This case is compared to two places only, the constant case to ten. With the unbound
            // limit a, the integral node stays in the tree.
            Assert.Equal(8, ((ScalarConstInt)Parse("integral(x, x, 4, 0)").Execute()).Number, 2);
            Assert.Equal(-8, ((ScalarConstInt)Parse("integral(x, x, 0, 4)").Execute()).Number, 2);
            Assert.Equal(6, ((ScalarConstInt)Parse("integral(3, x, 2, 0)").Execute()).Number, 10);
            Assert.IsType<DefiniteIntegral>(Parse("integral(x, x, a, 0)").Execute());
        }

        [Fact]
        public void MatricesWithScalarsAndMatrices()
        {
            Matrix a = new Matrix(new int[,] { { 1, 2 }, { 3, 4 } });
            Matrix b = new Matrix(new int[,] { { 5, 6 }, { 7, 8 } });

            // 1·5 + 2·7 = 19 and 3·6 + 4·8 = 50. A scalar applies to every element, and dividing
            // by 2 yields 0.5 in the text.
            Assert.Equal("{ { 19, 22 }, { 43, 50 } }", new Mult(a, b).Execute().GetText());
            Assert.Equal("{ { -4, -4 }, { -4, -4 } }", new Subtraction(a, b).Execute().GetText());
            Assert.Equal("{ { 2, 4 }, { 6, 8 } }", new Mult(new ScalarConstInt(2), a).Execute().GetText());
            Assert.Equal("{ { 0, 1 }, { 2, 3 } }", new Subtraction(a, new ScalarConstInt(1)).Execute().GetText());
            Assert.Equal("{ { 0.5, 1 }, { 1.5, 2 } }", new Div(a, new ScalarConstInt(2)).Execute().GetText());
            // The type holds the integer kind with dimensions 2 × 2 and differs from a default
            // MathType.
            Assert.Equal(new MathType(PhisicalMathTypes.Integer, new[] { 2, 2 }), a.MathType);
            Assert.NotEqual(new MathType(), a.MathType);
        }

        [Fact]
        public void ErrorPaths()
        {
            // An unknown function name raises InvalidNameException while parsing. Malformed syntax
            // raises MathException while parsing, and a factorial of a non-integer or a negative
            // number raises it on Execute.
            Assert.Throws<InvalidNameException>(() => Parse("foo(x)"));
            Assert.Throws<MathException>(() => Parse("2 + * 3"));
            Assert.Throws<MathException>(() => Parse("(x + 1"));
            Assert.Throws<MathException>(() => Parse("factorial(2.5)").Execute());
            Assert.Throws<MathException>(() => Parse("factorial(-1)").Execute());
        }
    }
}
