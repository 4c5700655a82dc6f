/*
 * Callback signature for option changes, flagging whether shapes need resizing and whether to
 * validate.
 */
namespace SYROBEX
{
    public delegate void OptionsChangeEventHandler(bool needResizeShapes, bool needValidate);
}
