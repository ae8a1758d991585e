using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Bietet die Erkennungen der Kontenfindungsarten zur Auswahl an; welche Arten eine Eigenschaft
    /// erlaubt, sagt ihr KontenFindungAttribute.
    /// </summary>
    internal class KontenFindungConverter : ExclusiveValuesConverter
    {
        /// <summary>
        /// Die Kontenfindungsarten, die eine Eigenschaft anbietet.
        /// </summary>
        [AttributeUsage(AttributeTargets.Property)]
        internal class KontenFindungAttribute : Attribute
        {
            private readonly KontenFindungTypes typen;

            public KontenFindungAttribute(KontenFindungTypes typen)
            {
                this.typen = typen;
            }

            public KontenFindungTypes Typen
            {
                get { return typen; }
            }
        }

        /// <summary>
        /// Arten einer Eigenschaft ohne KontenFindungAttribute.
        /// </summary>
        private const KontenFindungTypes Standard = KontenFindungTypes.Empty | KontenFindungTypes.Kontenart | KontenFindungTypes.Kontenbereich;

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            KontenFindungTypes typen = Standard;
            if (context != null && context.PropertyDescriptor != null)
            {
                KontenFindungAttribute attr = context.PropertyDescriptor.Attributes[typeof(KontenFindungAttribute)] as KontenFindungAttribute;
                if (attr != null)
                    typen = attr.Typen;
            }

            List<string> values = new List<string>();
            foreach (KontenFindung findung in KontenFindung.Alle)
            {
                if ((typen & findung.Typ) != 0)
                    values.Add(findung.Erkennung);
            }
            return new StandardValuesCollection(values);
        }
    }
}
