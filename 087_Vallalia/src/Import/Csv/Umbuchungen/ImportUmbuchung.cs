/*
 * Wraps one BuchungBilanz being imported from CSV and routes every property write and display
 * string through it. SetValue captures the previous value for bookings that already have an Id,
 * applies the new value, and passes both to SetOldValueComparison in the base ImportObject. Konto
 * and GKonto take a separate path: they are assigned directly, and both their old and new values
 * are compared and shown as the text that GetKontenDisplayString builds with the Kontenplan given
 * at construction.
 */
using Vallalia.Rechnungswesen;
using System;
using System.Reflection;

namespace Vallalia.Import.Csv.Umbuchungen
{
    public sealed class ImportUmbuchung : ImportObject
    {
        private readonly Kontenplan kontenplan;

        internal ImportUmbuchung(BuchungBilanz umbuchung, Kontenplan kontenplan) : base(umbuchung)
        {
            this.kontenplan = kontenplan ?? throw new ArgumentNullException(nameof(kontenplan));
        }

        public BuchungBilanz Umbuchung => (BuchungBilanz)BaseObject;

        internal void SetValue(PropertyBase property, object value)
        {
            var instance = GetInstance(Umbuchung, property);

            object oldValue = null;
            // Old values are captured only for a stored booking, one whose Id is above zero; a new
            // booking passes null as the old value.
            if (Umbuchung.Id > 0L)
            {
                if ((property == UmbuchungProperty.PropertyKonto) || (property == UmbuchungProperty.PropertyGKonto))
                {
                    oldValue = GetKontenDisplayString(property);
                }
                else
                {
                    if (property.PropertyInfo != null)
                    {
                        oldValue = property.PropertyInfo.GetValue(instance, null);
                    }
                }
            }

            if (property == UmbuchungProperty.PropertyKonto)
            {
                Umbuchung.Konto = (Konto)value;
                // After the account is assigned, value is swapped for its display text, so the
                // comparison sees strings on both sides, just as oldValue does.
                value = GetKontenDisplayString(property);
            }
            else if (property == UmbuchungProperty.PropertyGKonto)
            {
                Umbuchung.GKonto = (Konto)value;
                value = GetKontenDisplayString(property);
            }
            else if (property.PropertyInfo != null)
            {
                property.PropertyInfo.SetValue(instance, value, null);
            }

            // For properties that are neither accounts nor backed by PropertyInfo, nothing is
            // written, but the comparison still runs with the raw value.
            SetOldValueComparison(property, value, oldValue);
        }

        public override string GetValueDisplay(PropertyBase property)
        {
            if ((property == UmbuchungProperty.PropertyKonto) || (property == UmbuchungProperty.PropertyGKonto))
            {
                return GetKontenDisplayString(property);
            }
            else
            {
                if (property.PropertyInfo != null)
                {
                    return GetPropertyDisplayValue(property.PropertyInfo.GetValue(GetInstance(Umbuchung, property), null));
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns the empty string when no account is set. A Personenkonto yields its bare Nummer.
        /// Any other account defaults to its Nummer in parentheses, and a Sachkonto replaces that
        /// with its number for this Kontenplan when its assignments are loaded and that number is
        /// neither empty nor "0". Example: a Sachkonto 1200 mapped to 4400 shows 4400, but without
        /// loaded assignments it shows (1200).
        /// </summary>
        private string GetKontenDisplayString(PropertyBase property)
        {
            var result = string.Empty;

            Konto konto = null;
            if (property == UmbuchungProperty.PropertyKonto)
            {
                konto = Umbuchung.Konto;
            }
            else if (property == UmbuchungProperty.PropertyGKonto)
            {
                konto = Umbuchung.GKonto;
            }

            if (konto != null)
            {
                if (konto is Personenkonto)
                {
                    return konto.Nummer;
                }

                result = "(" + konto.Nummer + ")";

                if (konto is Sachkonto sachkonto)
                {
                    if (sachkonto.KontenzuordnungLoaded)
                    {
                        var nr = sachkonto.GetKontonummer(kontenplan.Nummer);
                        if (!string.IsNullOrEmpty(nr) && nr != "0")
                        {
                            result = nr;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The booking itself is the target for every property, so reflection reads and writes go
        /// straight to it.
        /// </summary>
        public override object GetInstance(Vallalia.BaseObject baseObject, PropertyBase property)
        {
            return baseObject;
        }
    }
}
