/*
 * Defines a marker attribute and a type converter that lets a property grid expand an object into
 * only the properties of T that are marked browsable.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace plotlyns
{
	public class XmlSerializable : Attribute{}

	public class TypeConverterOf<T> : TypeConverter
	{
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// Properties are read from type T, not from the runtime value, so the value and
			// attributes arguments play no part. A property is kept only when its collection holds
			// a BrowsableAttribute reading true.
			return new PropertyDescriptorCollection(TypeDescriptor.GetProperties(typeof(T)).Cast<PropertyDescriptor>().Where(p => p.Attributes.OfType<BrowsableAttribute>().Any(a => a.Browsable)).ToArray());
		}
	}
}
