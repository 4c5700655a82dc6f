/*
 * FunctionPropertysWrapper presents a function tree node to a property grid through
 * ICustomTypeDescriptor. Each property reads and writes the node's Function, and GetPropertyOwner
 * returns the wrapper, so edits go through these setters. Most descriptor members delegate to
 * TypeDescriptor with noCustomTypeDesc set to true, which reads this class's own metadata without
 * calling back into the wrapper. Both GetProperties overloads pass through GetFilteredProperties.
 * That method hides properties or makes them read-only depending on whether the node is a user
 * function.
 */
using System;
using System.ComponentModel;

using SYROBEX.DevelopmentEditors.ExpressionEditor;
using SYROBEX.MathTree;
using SYROBEX.MathTree.MetaData;


namespace SYROBEX.DevelopmentEditors
{
    public class FunctionPropertysWrapper : ICustomTypeDescriptor
    {
        private FunctionDictionary dictionary;
        private MyTreeNode node;
        private Palette palette;

        public FunctionPropertysWrapper(MyTreeNode myNode, FunctionDictionary dic, Palette palette)
        {
            dictionary = dic;
            node = myNode;
            this.palette = palette;
        }

        public System.ComponentModel.TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetFilteredProperties(attributes);
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            return GetFilteredProperties(new Attribute[] { });
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        [CategoryAttribute("Function")]
        public String Name
        {
            get
            {
                return node.Function.Name;
            }
            set
            {
                // A name that fails attribute-name validation, or that the dictionary already
                // contains, throws before anything changes, so the function and node stay in step.
                if (!BaseAttribute.ValidateAttributeName(value, true) || dictionary.ConatainsFunctionName(value))
                    throw new Exception("Invalid Name: " + value.ToString());

                node.Function.Name = value;
                // The tree node's label and key follow the new name, so the tree shows the rename.
                node.Text = node.Name = value;
            }
        }

        /// <summary>
        /// The image index converter and editor list images from an ImageList property found on the
        /// same object, which is why ImageList exists here but is hidden from browsing.
        /// </summary>
        [TypeConverterAttribute(typeof(System.Windows.Forms.ImageIndexConverter))]
        [CategoryAttribute("Function")]
        [EditorAttribute("System.Windows.Forms.Design.ImageIndexEditor",
            typeof(System.Drawing.Design.UITypeEditor))]
        public int ImageIndex
        {
            get
            {
                return node.Function.ImageIndex;
            }
            set
            {
                node.Function.ImageIndex = value;
            }
        }

        /// <summary>
        /// Supplies the palette's images to the image index converter and editor.
        /// </summary>
        [BrowsableAttribute(false)] 
        public System.Windows.Forms.ImageList ImageList
        {
            get
            {
                return palette.Images;
            }
        }

        [CategoryAttribute("Function")]
        [EditorAttribute(typeof(SYROBEX.DevelopmentEditors.ExpressionEditor.ExpressionEditor),
            typeof(System.Drawing.Design.UITypeEditor))]
        public Object Expression
        {
            get
            {
                return node.Function.UserFunction;
            }
            set
            {
                node.Function.UserFunction = value;
            }
        }

        [CategoryAttribute("Function")]
        public String HotChar
        {
            get
            {
                return node.Function.HotChar;
            }
            set
            {
                node.Function.HotChar = value;
            }
        }

        [CategoryAttribute("Function")]
        public bool ShowInPalette
        {
            get
            {
                return node.Function.ShowInPalette;
            }
            set
            {
                node.Function.ShowInPalette = value;
            }
        }

        /// <summary>
        /// Every reflected property is wrapped in MyPropertyDescriptor, and only those the switch
        /// accepts are returned. For a user function, ImageIndex, ImageList, ShowInPalette,
        /// Expression and an editable Name are kept, and HotChar is read-only. For any other node
        /// only Name and HotChar remain, and both are read-only.
        /// </summary>
        protected PropertyDescriptorCollection GetFilteredProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(this, attributes, true);
            PropertyDescriptorCollection retPdc = new PropertyDescriptorCollection(new PropertyDescriptor[] { });

            foreach (System.ComponentModel.PropertyDescriptor pd in pdc)
            {
                // Names not in the switch stay skipped and are left out.
                bool isSkipped = true;
                MyPropertyDescriptor newPD = new MyPropertyDescriptor(pd);
                switch (pd.Name)
                {
                    case "ImageIndex":
                    case "ImageList":
                    case "ShowInPalette":
                        if (!IsUserFunction())
                            break;
                        isSkipped = false;
                        break;
                    case "Expression":
                        if (!IsUserFunction())
                            break;
                        isSkipped = false;
                        break;
                    case "Name":
                        isSkipped = false;
                        if (IsUserFunction())
                            break;
                        newPD.SetReadOnly(true);
                        break;
                    case "HotChar":
                        isSkipped = false;
                        newPD.SetReadOnly(true);
                        break;
                }

                if (!isSkipped)
                    retPdc.Add(newPD);
            }
            return retPdc;
        }
        /// <summary>
        /// A node counts as a user function when it is a function and has no Collection.
        /// </summary>
        private bool IsUserFunction()
        {
            if (node.IsFunction() && node.Collection == null)
                return true;
            return false;
        }

    }
}
