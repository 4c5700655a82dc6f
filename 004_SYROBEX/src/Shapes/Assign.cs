/*
 * Serializable shape for the '=' character, drawn through CharShape.
 */
using System;

namespace SYROBEX.Shapes
{
    [Serializable()]
    class Assign : CharShape
    {
        public Assign() : base('=')
        {
        }
    }
}
