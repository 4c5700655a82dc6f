using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SYROBEX.MathTree.Parser
{
    /// <summary>
    /// Token of the formula text: its kind and its text.
    /// </summary>
    public class Token
    {
        public int kind;
        public string val;
    }

    /// <summary>
    /// Splits formula text into tokens: numbers with an optional fraction, names (a letter, then
    /// letters or digits), {guid} references (the text between the braces) and single-character
    /// signs. White space is skipped; the last token is always EOF.
    /// </summary>
    public class Scanner
    {
        public const int EOF = 0, Number = 1, Ident = 2, Guid = 3, Sign = 4, Invalid = 5;
        private const string Signs = "+-*/^()[],=!";

        internal List<Token> tokens = new List<Token>();

        /// <summary>
        /// Reads the whole stream from its start.
        /// </summary>
        public Scanner(Stream s)
        {
            s.Seek(0, SeekOrigin.Begin);
            string text = new StreamReader(s, Encoding.UTF8).ReadToEnd();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                int start = i;
                if (Char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                if (Char.IsDigit(c))
                {
                    while (i < text.Length && Char.IsDigit(text[i])) i++;
                    if (i + 1 < text.Length && text[i] == '.' && Char.IsDigit(text[i + 1]))
                    {
                        i++;
                        while (i < text.Length && Char.IsDigit(text[i])) i++;
                    }
                    Add(Number, text.Substring(start, i - start));
                }
                else if (Char.IsLetter(c))
                {
                    while (i < text.Length && Char.IsLetterOrDigit(text[i])) i++;
                    Add(Ident, text.Substring(start, i - start));
                }
                else if (c == '{' && text.IndexOf('}', i) > 0)
                {
                    i = text.IndexOf('}', i) + 1;
                    Add(Guid, text.Substring(start + 1, i - start - 2));
                }
                else
                {
                    i++;
                    Add(Signs.IndexOf(c) >= 0 ? Sign : Invalid, c.ToString());
                }
            }
            Add(EOF, "");
        }

        private void Add(int kind, string val)
        {
            Token t = new Token();
            t.kind = kind;
            t.val = val;
            this.tokens.Add(t);
        }
    }
}
