/*
 * Serializable set of four group states: first, center, last and round.
 */
using System;

namespace SYROBEX.ToolBox
{
    [Serializable]
    public enum MGroupStatus
    {
        FirstGroup,
        CenterGroup,
        LastGroup,
        Round
    }
}
