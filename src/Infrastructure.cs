using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace plotlyns
{
	public class XmlSerializable : Attribute{}

	/// <summary>
	/// Type converter that exposes the properties of T, so a property grid can expand a value of
	/// this type.
	/// </summary>
	public class TypeConverterOf<T> : System.ComponentModel.TypeConverter
	{
		public override bool GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}
		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// Only properties carrying a BrowsableAttribute set to true are listed; a property
			// with no such attribute is left out, since Any finds nothing.
			return new System.ComponentModel.PropertyDescriptorCollection(System.ComponentModel.TypeDescriptor.GetProperties(typeof(T)).Cast<System.ComponentModel.PropertyDescriptor>().ToList().Where(p => p.Attributes.OfType<System.ComponentModel.BrowsableAttribute>().Any(a => a.Browsable)).ToList().ToArray());
		}
	}
}
