/*
 * Declares one member, GetName, which returns a name string.
 */
namespace SYROBEX.MathTree.MetaData
{
    public interface IFunctionCollection
    {
        string GetName();
    }
}
