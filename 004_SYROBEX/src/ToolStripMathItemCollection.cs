/*
 * ArrayList of toolbar items that raises CollectionItemsChange after every mutating override, so a
 * listener reacts once the list already holds its new contents. Each override runs the ArrayList
 * base method, then fires the event once per call if any handler is attached. The typed indexer
 * reads items back as ToolStripItem.
 */
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System;
using System.Collections.Generic;


namespace SYROBEX
{
    /// <summary>
    /// Описывает коллекцию элементов на панели инструментов
    /// </summary>
    [ToolboxItem(true), DesignTimeVisible(true), ListBindable(false)]
    [Serializable]
    public class ToolStripMathItemCollection : ArrayList
    {
        /// <summary>
        /// Handlers receive no arguments, so they must read the collection themselves to learn what
        /// changed.
        /// </summary>
        public event CollectionItemsChanges CollectionItemsChange = null;

        #region ArrayList methods

        public override int Add(object value)
        {
            // The event fires after the item is stored, so handlers already see it counted. The
            // returned value is the index that the base Add assigned.
            int res = base.Add(value);
            if (CollectionItemsChange != null)
                CollectionItemsChange();
            return res;
        }

        /// <summary>
        /// Raised once per call rather than once per item, even when c is empty. The base
        /// methods used here and below do not call the overrides, which raise the event too.
        /// </summary>
        public override void AddRange(ICollection c)
        {
            base.InsertRange(Count, c);
            if (CollectionItemsChange != null)
                CollectionItemsChange();
        }

        public override void Clear()
        {
            base.Clear();
            if (CollectionItemsChange != null)
                CollectionItemsChange();
        }

        public override void Insert(int index, object value)
        {
            base.Insert(index, value);
            if (CollectionItemsChange != null)
                CollectionItemsChange();
        }

        public override void InsertRange(int index, ICollection c)
        {
            base.InsertRange(index, c);
            if (CollectionItemsChange != null)
                CollectionItemsChange();
        }

        public override void Remove(object obj)
        {
            // Removing an object that is not in the list changes nothing, but the event is still
            // raised.
            int index = IndexOf(obj);
            if (index >= 0)
                base.RemoveAt(index);
            if (CollectionItemsChange != null)
                CollectionItemsChange();
        }

        public override void RemoveAt(int index)
        {
            // An index out of range makes the base method throw before the event is raised.
            base.RemoveAt(index);
            if (CollectionItemsChange != null)
                CollectionItemsChange();
        }

        public override void RemoveRange(int index, int count)
        {
            base.RemoveRange(index, count);
            if (CollectionItemsChange != null)
                CollectionItemsChange();
        }

        public override void Reverse()
        {
            base.Reverse(0, Count);
            if (CollectionItemsChange != null)
                CollectionItemsChange();
        }

        public override void Reverse(int index, int count)
        {
            base.Reverse(index, count);
            if (CollectionItemsChange != null)
                CollectionItemsChange();
        }

        public override void Sort()
        {
            // Sorts the whole list with Comparer.Default. Elements that cannot be compared make
            // the base sort throw, and in that case no event is raised.
            base.Sort(0, Count, Comparer.Default);
            if (CollectionItemsChange != null)
                CollectionItemsChange();
        }

        public override void Sort(System.Collections.IComparer comparer)
        {
            base.Sort(0, Count, comparer);
            if (CollectionItemsChange != null)
                CollectionItemsChange();
        }

        public override void Sort(int index, int count, System.Collections.IComparer comparer)
        {
            base.Sort(index, count, comparer);
            if (CollectionItemsChange != null)
                CollectionItemsChange();
        }

        /// <summary>
        /// Hides the ArrayList indexer. The getter returns null for an element that is not a
        /// ToolStripItem, and the setter accepts only ToolStripItem values and raises no event.
        /// </summary>
        public new ToolStripItem this[int index]
        {
            get
            {
                return base[index] as ToolStripItem;
            }
            set
            {
                base[index] = value;
            }
        }
        #endregion

    }
}
