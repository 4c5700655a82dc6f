/*
 * Declares the parameterless change notification used by OCPen and four gradient directions.
 */
namespace SYROBEX.Drawing
{
    public delegate void PropertyChangedEventHandler();
    public enum GradientMode
    {
        Horizontal,
        Vertical,
        ForwardDiagonal,
        BackwardDiagonal
    }
}
