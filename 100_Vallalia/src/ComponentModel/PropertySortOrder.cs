using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.ComponentModel
{
    [AttributeUsage( AttributeTargets.Property )]
    public class PropertyOrderAttribute : Attribute
    {
        int order;

        public PropertyOrderAttribute( int order )
        {
            this.order = order;
        }

        public int Order
        {
            get
            {
                return this.order;
            }
        }
    }

    /// <summary>
    /// Attach this converter to a type so the property grid lists its properties by
    /// PropertyOrderAttribute.
    /// </summary>
    public class PropertySorterTypeConverter : TypeConverter
    {
        public override bool GetPropertiesSupported( ITypeDescriptorContext context )
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties( ITypeDescriptorContext context, object value, Attribute[] attributes )
        {
            // Get the normal list of properties
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties( value, attributes );

            // Turn it into a list so we can sort it using List<T>.Sort.
            List<OrderedProperty> orderedProperties = new List<OrderedProperty>( properties.Count );

            // Add the properties and their order to our OrderedProperties list.
            foreach( PropertyDescriptor prop in properties )
            {
                PropertyOrderAttribute attr = prop.Attributes[typeof( PropertyOrderAttribute )] as PropertyOrderAttribute;

                if( attr != null )
                {
                    orderedProperties.Add( new OrderedProperty( prop, attr.Order ) );
                }
                else
                {
                    // Properties without the attribute get order 0, so they sort together with any
                    // explicitly numbered 0.
                    orderedProperties.Add( new OrderedProperty( prop, 0 ) );
                }
            }

            // Uses the comparison defined by OrderedProperty.
            orderedProperties.Sort();  // Sort the properties

            // Add the names of the properties to a string list, sorted in the correct order.
            List<string> propertyOrder = new List<string>( orderedProperties.Count );
            foreach( OrderedProperty orderedProp in orderedProperties )
            {
                propertyOrder.Add( orderedProp.Descriptor.Name );
            }

            // Pass in the ordered list of names.
            properties = properties.Sort( propertyOrder.ToArray() );

            return properties;
        }
    }
}
