/*
 * Holds an ordered list of ShapeBase objects and offers bulk operations over it: appending single
 * shapes, other collections or lists, searching, reading the first and last item, and setting or
 * clearing each shape's Parent and selection flag. Enumeration, indexing and GetList all work on
 * the same backing list, so a change made through one of them is seen by the others.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace SYROBEX.BaseShape
{
    [Serializable]
    public class ShapeCollection
    {
        #region data
        /// <summary>
        /// Backing list, kept in insertion order, which GetStartShape and GetEndShape depend on.
        /// </summary>
        protected List<ShapeBase> collection = new List<ShapeBase>();
        #endregion
        #region init
        public ShapeCollection()
        {
        }

        /// <summary>
        /// A null shape is skipped, giving an empty collection, whereas Add stores whatever it is
        /// given.
        /// </summary>
        public ShapeCollection(ShapeBase shape)
        {
            if (shape != null)
            {
                collection.Add(shape);
            }
        }
        #endregion
        #region public
        public int Count
        {
            get { return collection.Count; }
        }

        /// <summary>
        /// Returns the List's struct enumerator so foreach works; adding to or removing from the
        /// list during enumeration throws InvalidOperationException.
        /// </summary>
        public List<ShapeBase>.Enumerator GetEnumerator()
        {
            return collection.GetEnumerator();
        }

        public ShapeBase this[int index]
        {
            get { return this.collection[index]; }
        }

        public void Add(ShapeBase shape)
        {
            collection.Add(shape);
        }

        public void AddRange(ShapeCollection collect)
        {
            foreach (ShapeBase shape in collect)
            {
                collection.Add(shape);
            }
        }

        /// <summary>
        /// True when an item equals the shape or an item's own Contains reports it, checked in list
        /// order; an empty collection gives false.
        /// </summary>
        public bool Contains(ShapeBase shape)
        {
            foreach (ShapeBase item in this.collection)
            {
                if (item.Equals(shape))
                    return true;
                if (item.Contains(shape))
                    return true;
            }
            return false;
        }

        public void AddRange(List<ShapeBase> collect)
        {
            this.collection.AddRange(collect);
        }

        /// <summary>
        /// Returns the backing list itself, not a copy.
        /// </summary>
        public List<ShapeBase> GetList()
        {
            return collection;
        }

        public void SetParent(ShapeBase parent)
        {
            foreach (ShapeBase shape in this.collection)
            {
                shape.Parent = parent;
            }
        }

        /// <summary>
        /// Returns the Parent of the first item that has one, or null when no item has a parent or
        /// the collection is empty.
        /// </summary>
        public ShapeBase TryGetParent()
        {
            foreach(ShapeBase shape in collection)
            {
                if(shape.Parent != null)
                {
                    return shape.Parent;
                }
            }
            return null;
        }

        /// <summary>
        /// Each shape is removed from its parent's children before its Parent is cleared, because
        /// clearing it first would lose the reference that RemoveChild needs.
        /// </summary>
        public void DisownOfParent()
        {
            foreach (ShapeBase shape in this.collection)
            {
                if (shape.Parent != null)
                {
                    shape.Parent.RemoveChild(shape);
                }
                shape.Parent = null;
            }
        }

        public ShapeBase GetStartShape()
        {
            if (Count > 0)
            {
                return this.collection[0];
            }
            return null;
        }

        public ShapeBase GetEndShape()
        {
            if (Count > 0)
            {
                return this.collection[Count - 1];
            }
            return null;
        }

        public bool isEmpty()
        {
            if (this.Count == 0)
                return true;
            return false;
        }
        #endregion
        public void SetSelected(bool isSelected)
        {
            foreach (ShapeBase shape in this)
            {
                shape.IsSelected = isSelected;
            }
        }
    }
}
