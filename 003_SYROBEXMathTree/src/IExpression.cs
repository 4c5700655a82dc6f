/*
 * Declares the physical value kinds and the contract every tree node meets: a type, a text form,
 * cloning, and evaluation with or without supplied attribute values.
 */
using System;
using System.Xml.Serialization;
using SYROBEX.MathTree.Types;

namespace SYROBEX.MathTree
{
    [Serializable()]
    public enum PhisicalMathTypes
    {
        Integer,
        String,
        Bool,
        DataTime,
        Int = Integer
    }

    public interface IExpression
    {
        MathType MathType
        {
            get;
        }

        string GetText();

        IExpression Clone();

        IExpression Execute();

        IExpression Execute(MathAttributeCollection attributes);
    }
}
