/*
 * Collection editor for the Items of a Palette, which is taken from Context.Instance. It limits
 * which ToolStripItem types can be created according to the palette's style. It adds each new item
 * to the palette's Items as soon as the item is created, and takes it out again before destroying
 * it.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Collections.Generic;
using SYROBEX.Properties;
using System.Drawing.Design;
using System.Drawing;

namespace SYROBEX
{
    /// <summary>
    /// Визуальный редактор коллекции элементов управления
    /// </summary>
    public class ToolStripMathItemCollectionEditor : CollectionEditor
    {
        public ToolStripMathItemCollectionEditor(Type type) : base(type) { }

        /// <summary>
        /// Сформировать доступные для создания элементы
        /// В зависимости от нахождения на палитре меню или кнопочной панели
        /// </summary>
        protected override Type[] CreateNewItemTypes() 
        {
            // Menu-style palettes offer eight item types, and any other style offers only buttons
            // and separators.
            Palette hostPalette = Context.Instance as Palette;
            if(hostPalette.PaletteStyle == PaletteStyle.Menu)
                return new Type[]
                        {
                            typeof(ToolStripButton),
                            typeof(ToolStripComboBox),
                            typeof(ToolStripLabel),
                            typeof(ToolStripDropDownButton),
                            typeof(ToolStripTextBox),
                            typeof(ToolStripProgressBar),
                            typeof(ToolStripSeparator),
                            typeof(ToolStripSplitButton)
                        };
            else
                return new Type[]
                        {
                            typeof(ToolStripButton),
                            typeof(ToolStripSeparator)
                        };
        }

        protected override object CreateInstance(Type itemType)
        {
            ToolStripItem item = (ToolStripItem)base.CreateInstance(itemType);

            // New buttons start with the empty resource image and show only that image.
            if (itemType == typeof(ToolStripButton))
            {
                item.Image = Resources.empty;
                item.DisplayStyle = ToolStripItemDisplayStyle.Image;
            }

            Palette hostPalette = Context.Instance as Palette;
            if (hostPalette == null)
                throw new Exception("Context (Palette) not find");
            // The item joins the palette's Items as soon as it is created, while the editor dialog
            // is still open.
            hostPalette.Items.Add(item);
            return item;
        }



        // Method called before ToolStripItem instance is destroyed
        protected override void DestroyInstance(object instance)
        {
            ToolStripItem item = instance as ToolStripItem;

            // Remove the ToolStripItem from the Items collection
            Palette hostPalette = Context.Instance as Palette;
            if ( hostPalette == null)
                throw new Exception("Context (Palette) not find");
            // The Contains check skips removal for an item the palette does not hold. Removal
            // happens before base.DestroyInstance destroys the item.
            if (hostPalette.Items.Contains(item))
                hostPalette.Items.Remove(item);
            base.DestroyInstance(instance);
        }

    }
}
