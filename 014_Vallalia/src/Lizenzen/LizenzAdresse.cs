/*
 * Data contract address record that mirrors its Kundennummer text as a number in KdNummer.
 */
using System.Runtime.Serialization;

namespace Vallalia.Lizenzen
{
    [DataContract]
    public class LizenzAdresse : ILizenzAdresse
    {
        [DataMember]
        string kundennummer;
        [DataMember]
        int kdNr;

        [DataMember]
        public string Adresscode { get; set; }

        public string Kundennummer
        {
            get => kundennummer;
            // Keeps the numeric copy in step. Null or empty gives 0, "00123" gives 123, and text
            // that does not parse also gives 0, because TryParse sets its out value to 0 on
            // failure.
            set
            {
                kundennummer = value;
                if (string.IsNullOrEmpty(value))
                    kdNr = 0;
                else
                    int.TryParse(value, out kdNr);
            }
        }

        [DataMember]
        public string Vorname { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string StrasseNr { get; set; }

        [DataMember]
        public string Postleitzahl { get; set; }

        [DataMember]
        public string Ort { get; set; }

        public int KdNummer => kdNr;
    }
}
