using System;
using System.Collections.Generic;

namespace SYROBEX.MathTree.Parser
{
    /// <summary>
    /// Syntax errors found by the parser.
    /// </summary>
    public class Errors
    {
        public int count = 0;
    }

    /// <summary>
    /// Recursive descent parser over the scanner's tokens. The tree is built only through tool:
    /// <code>
    /// Expr   = Term { ("+" | "-") Term }
    /// Term   = Unary { ("*" | "/") Unary }
    /// Unary  = "-" Unary | Power
    /// Power  = Factor { "!" } [ "^" Unary ]
    /// Factor = number [ name ] | {guid} | name "(" Expr { "," Expr } ")" | name "=" Expr | name
    ///        | "(" Expr ")" | "[" Expr "]"
    /// </code>
    /// "2x" is one factor (CreateMult); "2sin(x)", "2x^2", "2x!" and "2(x)" multiply the number by
    /// what follows. "x!" is factorial(x), the catalogue's function. A minus before a factor is passed
    /// to the helper where it takes one, else the factor is multiplied by -1; "-x^2" is -(x^2).
    /// </summary>
    public class Parser
    {
        public EditBoxparserHelper tool;
        public Errors errors = new Errors();

        private List<Token> tokens;
        private int pos = 0;

        [Serializable]
        private class SyntaxError : Exception { }

        public Parser(Scanner scanner)
        {
            this.tokens = scanner.tokens;
        }

        /// <summary>
        /// Parses the whole text into tool.root; a syntax error is counted in errors.count.
        /// </summary>
        public void Parse()
        {
            try
            {
                this.tool.root = Expr();
                if (La(0).kind != Scanner.EOF)
                    SynErr();
            }
            catch (SyntaxError)
            {
            }
        }

        private Token La(int k)
        {
            return this.tokens[Math.Min(this.pos + k, this.tokens.Count - 1)];
        }

        private bool Is(int k, string sign)
        {
            return La(k).kind == Scanner.Sign && La(k).val == sign;
        }

        private void SynErr()
        {
            this.errors.count++;
            throw new SyntaxError();
        }

        private void Expect(string sign)
        {
            if (!Is(0, sign))
                SynErr();
            this.pos++;
        }

        private IExpression Expr()
        {
            IExpression e = Term();
            while (Is(0, "+") || Is(0, "-"))
            {
                int flag = Is(0, "+") ? 1 : 2;
                this.pos++;
                e = this.tool.CreateExpr(flag, e, Term());
            }
            return e;
        }

        private IExpression Term()
        {
            IExpression e = Unary();
            while (Is(0, "*") || Is(0, "/"))
            {
                int flag = Is(0, "*") ? 1 : 2;
                this.pos++;
                e = this.tool.CreateTerm(flag, e, Unary());
            }
            return e;
        }

        private IExpression Unary()
        {
            if (!Is(0, "-"))
                return Power();
            this.pos++;
            int start = this.pos;
            IExpression e = Factor(true);
            if (!Is(0, "^") && !Is(0, "!"))
                return e;
            this.pos = start;
            return Negate(Power());
        }

        private IExpression Power()
        {
            IExpression e = Factor(false);
            while (Is(0, "!"))
            {
                this.pos++;
                e = this.tool.CreateAttributeOrFunction("factorial", new List<IExpression> { e }, 0);
            }
            if (!Is(0, "^"))
                return e;
            this.pos++;
            return this.tool.CreateTerm(3, e, Unary());
        }

        private IExpression Negate(IExpression e)
        {
            return this.tool.CreateTerm(1, this.tool.CreateScalarConstInt("1", true), e);
        }

        private IExpression Factor(bool minus)
        {
            Token t = La(0);
            this.pos++;
            IExpression e;
            if (t.kind == Scanner.Number)
            {
                if (La(0).kind == Scanner.Ident && !Is(1, "(") && !Is(1, "^") && !Is(1, "!"))
                {
                    this.pos++;
                    return this.tool.CreateMult(t.val, La(-1).val, minus);
                }
                e = this.tool.CreateScalarConstInt(t.val, minus);
                if (La(0).kind == Scanner.Ident || Is(0, "("))
                    e = this.tool.CreateTerm(1, e, Power());
                return e;
            }
            if (t.kind == Scanner.Guid)
                return this.tool.GetFunction(t.val, minus);
            if (t.kind == Scanner.Ident)
            {
                if (Is(0, "("))
                {
                    this.pos++;
                    List<IExpression> args = new List<IExpression>();
                    if (!Is(0, ")"))
                    {
                        args.Add(Expr());
                        while (Is(0, ","))
                        {
                            this.pos++;
                            args.Add(Expr());
                        }
                    }
                    Expect(")");
                    e = this.tool.CreateAttributeOrFunction(t.val, args, 0);
                }
                else if (Is(0, "="))
                {
                    this.pos++;
                    e = this.tool.CreateAssignedAttribute(t.val, Expr());
                }
                else
                {
                    e = this.tool.CreateAttribute(t.val);
                }
            }
            else if (t.kind == Scanner.Sign && (t.val == "(" || t.val == "["))
            {
                e = Expr();
                Expect(t.val == "(" ? ")" : "]");
                if (e is BaseExpression)
                    (e as BaseExpression).IsBrecketed = true;
            }
            else
            {
                SynErr();
                return null;
            }
            return minus ? Negate(e) : e;
        }
    }
}
