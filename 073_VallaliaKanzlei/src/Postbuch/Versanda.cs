/*
 * Sorts and converts shipping methods. The comparer orders either by the enum's underlying value
 * or by the German label that the converter produces. The converter maps each value to its label
 * and back, matching labels without regard to case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;


namespace Vallalia.Kanzlei.Postbuch
{
    /// <summary>
    /// Only the two static instances exist, since the constructor is private.
    /// </summary>
    public class VersandartenComparer : IComparer<Versandarten>
    {
        private readonly CompareTypes compareType;
        private static readonly VersandartenConverter converter = new VersandartenConverter();


        public static readonly VersandartenComparer ByName = new VersandartenComparer(CompareTypes.ByName);
        public static readonly VersandartenComparer ByValue = new VersandartenComparer(CompareTypes.ByValue);

        private VersandartenComparer(CompareTypes compareType)
        {
            this.compareType = compareType;
        }

        private enum CompareTypes
        {
            Undefined,
            ByValue,
            ByName
        }

        #region IComparer Members

        public int Compare(Versandarten x, Versandarten y)
        {
            switch (this.compareType)
            {
                case CompareTypes.ByValue:
                    return x.CompareTo(y);
                case CompareTypes.ByName:
                    // Compares the display labels using the current culture, so each method is
                    // placed by its label rather than by its enum position.
                    return String.Compare((string)converter.ConvertToString(x), (string)converter.ConvertToString(y));
                default:
                    // Reached only with the Undefined compare type.
                    throw new InvalidOperationException("Vergleichstyp nicht angegeben.");
            }
        }

        #endregion
    }

    public class VersandartenConverter : System.ComponentModel.EnumConverter
    {
        /// <summary>
        /// Label for each value; each defined value needs an entry here because ConvertTo reads it
        /// with the indexer.
        /// </summary>
        private readonly Dictionary<Versandarten, string> bezeichnungen = new Dictionary<Versandarten, string>
        {
            [Versandarten.None] = "Keine",
            [Versandarten.Bote] = "Bote",
            [Versandarten.Brief] = "Brief",
            [Versandarten.Einschreiben] = "Einschreiben",
            [Versandarten.Fax] = "Fax",
            [Versandarten.EMailAtt] = "Mailanhang",
            [Versandarten.UPS] = "UPS",
            [Versandarten.ZustUrkunde] = "Zustellungsurkunde",
            [Versandarten.Paekchen] = "Päckchen",
            [Versandarten.Kurierdienst] = "Kurierdienst",
            [Versandarten.Persoenlich] = "Persönlich",
            [Versandarten.PersVertr] = "Persönlich-vertraulich",
            [Versandarten.EinschrRuecksch] = "Einschreiben mit Rückschein",
            [Versandarten.EMail] = "E-Mail",
            [Versandarten.JustizBote] = "Justizbote",
            [Versandarten.EmpfBekenntnis] = "Empfangsbekenntnis",
            [Versandarten.Portal] = "Portal",
            [Versandarten.REWEDok] = "REWE-Dokumente",
            [Versandarten.Elster] = "Elster",
            [Versandarten.Abholung] = "Abholung",
            [Versandarten.Paket] = "Paket",
            [Versandarten.EDBilling] = "edbilling",
            [Versandarten.EGVP] = "EGVP",
            [Versandarten.NetArchiv] = "NetArchiv",
            [Versandarten.DiFin] = "DiFin"
        };

        /// <summary>
        /// Reverse map from label to value, built in the constructor with case-insensitive keys.
        /// </summary>
        private readonly Dictionary<string, Versandarten> werte;

        public VersandartenConverter()
            : base(typeof(Versandarten))
        {
            this.werte =
                new Dictionary<string, Versandarten>(StringComparer.OrdinalIgnoreCase);

            foreach (var item in this.bezeichnungen)
            {
                this.werte[item.Value] = item.Key;
            }
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType)
        {
            // Only defined values are looked up here; combined or unknown values go to the base
            // converter.
            if (destinationType == typeof(string) && Enum.IsDefined(typeof(Versandarten), value))
            {
                var item = (Versandarten)value;
                return this.bezeichnungen[item];
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string str)
            {
                // An empty string counts as None, so a blank field converts without error.
                if (str == String.Empty)
                {
                    return Versandarten.None;
                }

                // The label lookup ignores case, so "fax" or "E-MAIL" match. Text that is not a
                // label, such as an enum member name, is left to the base EnumConverter.
                if (this.werte.TryGetValue(str, out var v))
                {
                    return v;
                }
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
