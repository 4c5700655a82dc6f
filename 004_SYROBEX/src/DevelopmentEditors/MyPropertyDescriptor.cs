namespace SYROBEX.DevelopmentEditors
{
    using System;
    using System.ComponentModel;
	/// <summary>
	/// Extends PropertyDescriptor
	/// </summary>
    public class MyPropertyDescriptor : PropertyDescriptor
    {
        bool isReadOnly;
        PropertyDescriptor objProp;

        public MyPropertyDescriptor(PropertyDescriptor prop)
            : base(prop)
        {
            // Only this constructor sets objProp. Instances built by name leave it null, so every
            // forwarding member would throw on them.
            objProp = prop; //Assigns the Actual PropertyDescriptor
        }

        public MyPropertyDescriptor(string name, Attribute[] attrs)
            : base(name, attrs)
        {
        }

        /// <summary>
        /// Changes only what IsReadOnly reports; SetValue still writes through to the wrapped
        /// property.
        /// </summary>
        public void SetReadOnly(bool flag)
        {
            isReadOnly = flag;
        }
		/// <summary>
		///  specifies whether the property is read-only or not
		/// </summary>
        public override bool IsReadOnly
        {
            get { return isReadOnly; }
        }
		/// <summary>
		/// Indicates whether value of this property needs to be persisted.
		/// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return objProp.ShouldSerializeValue(component);
        }
		/// <summary>
		/// Sets the value of the component to a value.
		/// </summary>
        public override void SetValue(object component, object value)
        {
            objProp.SetValue(component, value);
        }
		/// <summary>
		/// Resets the value for this property of the component to the default value.
		/// </summary>
        public override void ResetValue(object component)
        {
            objProp.ResetValue(component);
        }
		/// <summary>
		/// Gets the current value of the property on a component.
		/// </summary>
        public override object GetValue(object component)
        {
            return objProp.GetValue(component);
        }
		/// <summary>
		/// Gets a value indicating whether this property can be reset using PropertyDescriptor.ResetValue(System.Object).
		/// </summary>
        public override bool CanResetValue(object component)
        {
            return objProp.CanResetValue(component);
        }
		/// <summary>
		/// Gets the type of the component this property is bound to.
		/// </summary>
        public override Type ComponentType
        {
            get { return objProp.ComponentType; }
        }
		/// <summary>
		/// Gets the type of the property.
		/// </summary>
        public override Type PropertyType
        {
            get { return objProp.PropertyType; }
        }
    }
}
