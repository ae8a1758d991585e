/*
 * Holds one municipality's trade tax rate and land tax A and B rates with the date from which they
 * apply, and inherits the AGS and other shared fields from GemeindeBasis. The date is written
 * through the write-only GueltigAbSet, which takes a DateTime, null or text, and is read back
 * through GueltigAbGet. The class is its own format provider and always answers with the de-DE
 * culture.
 */
using System;
using System.Globalization;


namespace Vallalia.BankFinaGem.Loader
{
    [Serializable]
    public class GemeindeHebesatz : GemeindeBasis, IFormatProvider
    {
        private   string gemeinde;

        /// <summary>
        /// Hebesatz für die Gewerbesteuer.
        /// </summary>
        private    uint hebesatzGewerbe;
        public     uint HebesatzGewerbeAlt;

        /// <summary>
        /// Hebesatz für Grundsteuer A.
        /// </summary>
        private   uint hebesatzGrundA;
        public    uint HebesatzGrundAAlt;

        /// <summary>
        /// Hebesatz für Grundsteuer B.
        /// </summary>
        private   uint hebesatzGrundB;
        public    uint HebesatzGrundBAlt;

        /// <summary>
        /// Datum, ab dem der Hebesatz gilt.
        /// </summary>
        private   DateTime gueltigAb;

        public string Gemeinde
        {
            get
            {
                // A null or empty field is normalised to empty and stored, so the getter never
                // returns null.
                if (string.IsNullOrEmpty(gemeinde)) {
                    gemeinde = String.Empty;
                }
                return gemeinde;
            }
            set
            {
                // value must not be null, because StartsWith is called on it; trimming happens
                // only when there is leading or trailing whitespace.
                if (value.StartsWith(" ") || value.EndsWith(" "))
                {
                    value = value.Trim();
                }
                gemeinde = value;
            }
        }

        public uint HebesatzGewerbe
        {
            get { return hebesatzGewerbe; }
            set { hebesatzGewerbe = value; }
        }

        public uint HebesatzGrundA
        {
            get { return hebesatzGrundA; }
            set { hebesatzGrundA = value; }
        }

        public uint HebesatzGrundB
        {
            get { return hebesatzGrundB; }
            set { hebesatzGrundB = value; }
        }

        /// <summary>
        /// Datum, ab dem der Hebesatz gilt.
        /// </summary>
        public DateTime GueltigAbGet
        {
            get { return gueltigAb; }
            private set { gueltigAb = value; }
        }

        public object GueltigAbSet
        {
            set
            {
                // Null maps to the OLE Automation zero date, FromOADate(0.0).
                if (value == null)
                {
                    gueltigAb = DateTime.FromOADate(0.0);
                    return;
                }
                if (value is DateTime)
                {
                    // A boxed DateTime is stored as it is, with no parsing.
                    gueltigAb = (DateTime)value;
                    return;
                }
                DateTime temp;
                var tempString = value.ToString().Trim();

                // A four-character text is read as a bare year: "YYYY" becomes "0101YYYY", 1
                // January of that year, parsed first with the current culture and then with the
                // de-DE provider. If both attempts fail, temp keeps DateTime.MinValue rather than
                // the zero date.
                if (tempString.Length == 4)
                {
                    tempString = "0101" + tempString;
                    if (!DateTime.TryParseExact(tempString, "ddMMyyyy", null, DateTimeStyles.AssumeLocal, out temp))
                    {
                        DateTime.TryParse(tempString, formatProvider("ddMMyyyy"), DateTimeStyles.AssumeLocal, out temp);
                    }
                }
                else
                {
                    // Any other text is parsed with the current culture; text that cannot be
                    // parsed falls back to the OLE Automation zero date.
                    if (!DateTime.TryParse(tempString, out temp))
                    {
                        temp = DateTime.FromOADate(0.0);
                    }
                }

                if (!temp.Equals(gueltigAb))
                {
                    gueltigAb = temp;
                }
            }
        }

        private IFormatProvider formatProvider(string format)
        {
            // The format argument is not used; the result is always the de-DE culture from
            // GetFormat.
            return (IFormatProvider)GetFormat(typeof(DateTime));
        }

        public Object GetFormat(Type formatType)
        {
            return new CultureInfo("de-DE", true);
        }
    }
}
