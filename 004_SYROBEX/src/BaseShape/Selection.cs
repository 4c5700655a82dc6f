/*
 * Selection is a shape collection of picked shapes. AddRange appends another selection's shapes.
 * Delete removes each deletable shape and then drops it from the list, leaving non-deletable
 * shapes selected.
 */
using System;
using System.Collections.Generic;

namespace SYROBEX.BaseShape
{
    [Serializable]
    public class Selection : ShapeCollection
    {
        public void AddRange(Selection selection)
        {
            collection.AddRange(selection.collection);
        }

        public void Delete()
        {
            List<ShapeBase> deletedShape = new List<ShapeBase>();

            foreach (ShapeBase shape in collection)
            {
                if (shape.IsDeletable)
                {
                    shape.Remove();
                    deletedShape.Add(shape);
                }
            }
            
            // Removal from the list is deferred to this second pass so the collection is not
            // changed while the first loop enumerates it.
            foreach (ShapeBase shape in deletedShape)
            {
                if (collection.Contains(shape))
                    collection.Remove(shape);
            }

            deletedShape.Clear();
        }
    }
}
