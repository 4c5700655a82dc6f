/*
 * Parameterless callback signature raised when a collection's items change.
 */
namespace SYROBEX
{
    public delegate void CollectionItemsChanges();
}
