/*
 * Holds the type converters the property grid uses to edit block parameters. AnzahlConverter shows
 * how many array elements are selected. ArtikelListenConverter offers the names of the article
 * lists stored for a VallaliaLw as a fixed choice. BausteinEditableConverter limits the expandable
 * property list to the names the instance declares visible. It also writes property values
 * straight back onto the existing instance instead of building a new object.
 */
namespace Vallalia.Beratung.Design
{
    using Vallalia.ComponentModel;
    using Vallalia.Kanzlei;
    using Vallalia.Kanzlei.ArtikelManager;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    using System.Windows.Forms.Design;

    internal class AnzahlConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only the first dimension counts: an array of 3 gives "3 ausgewählt", and an empty
            // array gives an empty string.
            if (value is Array)
            {
                int length = ((Array) value).GetLength(0);
                if (length > 0)
                {
                    return string.Format("{0} ausgewählt", length);
                }
                return string.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
    }

    internal class ArtikelListenConverter : ParameterConverter
    {
        /// <summary>
        /// Filled on the first successful lookup and kept for the life of this converter, so a
        /// later instance with a different VallaliaLw still sees the first list.
        /// </summary>
        private TypeConverter.StandardValuesCollection coll;
        private DescriptiveEnumConverter enumConverter = new DescriptiveEnumConverter(typeof(Monate));

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (this.coll == null)
            {
                string vallaliaLw = string.Empty;
                // A multi-selection arrives as an array, and the VallaliaLw is taken from its
                // first BausteinEditableBase element.
                if (context.Instance is Editable.BausteinEditableBase)
                {
                    vallaliaLw = ((Editable.BausteinEditableBase) context.Instance).VallaliaLw;
                }
                else if (context.Instance is Array)
                {
                    foreach (object selected in (Array) context.Instance)
                    {
                        if (selected is Editable.BausteinEditableBase)
                        {
                            vallaliaLw = ((Editable.BausteinEditableBase) selected).VallaliaLw;
                            break;
                        }
                    }
                }
                if (string.IsNullOrEmpty(vallaliaLw))
                {
                    // This empty result is not cached, so the next call tries the lookup again.
                    return new TypeConverter.StandardValuesCollection(new string[0]);
                }
                // The manager is disposed right after the list names are copied, so the cached
                // collection holds only plain strings.
                using (DatenbankManager manager = new DatenbankManager(vallaliaLw))
                {
                    List<string> list = new List<string>();
                    foreach (ArtikelListe liste in manager.LoadListen().Values)
                    {
                        list.Add(liste.Name);
                    }
                    this.coll = new TypeConverter.StandardValuesCollection(list);
                }
            }
            return this.coll;
        }

        /// <summary>
        /// True means only the listed names can be chosen; free text is not accepted.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }

    public class BausteinEditableConverter : PropertySorterTypeConverter
    {
        /// <summary>
        /// Copies each named value onto the existing instance through reflection and returns that
        /// same object. Names with no matching property, or with a read-only one, are skipped
        /// silently.
        /// </summary>
        public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
        {
            foreach (string prop in propertyValues.Keys)
            {
                PropertyInfo info = context.Instance.GetType().GetProperty(prop);
                if ((info != null) && info.CanWrite)
                {
                    info.SetValue(context.Instance, propertyValues[prop], null);
                }
            }
            return context.Instance;
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            // Returning false tells the grid not to rebuild the value through CreateInstance.
            return false;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            if (context.Instance is Editable.BausteinEditableBase)
            {
                Editable.BausteinEditableBase instance = (Editable.BausteinEditableBase) context.Instance;
                List<PropertyDescriptor> list = new List<PropertyDescriptor>();
                // Descriptors are matched by exact name against the instance's own visible list,
                // and that list also sets which entries survive.
                List<string> visibleProperties = instance.VisibleProperties();
                foreach (PropertyDescriptor descriptor in base.GetProperties(context, value, attributes))
                {
                    if (visibleProperties.Contains(descriptor.Name))
                    {
                        list.Add(descriptor);
                    }
                }
                return new PropertyDescriptorCollection(list.ToArray());
            }
            // Any other instance type shows no sub-properties at all.
            return new PropertyDescriptorCollection(new PropertyDescriptor[0]);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
