/*
 * Serializable palette layout choices, each with a DescriptionAttribute text that designers and
 * tools can show to the user.
 */
using System;
using System.ComponentModel;

namespace SYROBEX
{
    [Serializable]
    public enum PaletteStyle
    {
        [Description("2 rows of mathematical functions")]
        Groups,
       
        [Description("one row of mathematical functions")]
        Menu,
       
        [Description("Your style of the mathematical palette. Attention: Override metod UpdatePalette_UserStyle1 in SYROBEX.Palette class")]
        UserStyle1
    }
}
