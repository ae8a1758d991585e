/*
 * Holds one value entry for a client, area, period and order. The identifying fields can only be
 * set inside the assembly. Betrag and VuVObjektBezeichnung can be set publicly, and each sets
 * Changed only when the new value really differs. Neither setter ever clears Changed.
 */
using System;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("ID: {ID} Bereich: {BereichNr}, Mandant: {Mandantennummer}/{Adresscode,nq} {Auftragscode,nq}/{VZR.ToString(),nq} GgwId: {Einkunftsart}/{Artikelnummer} Betrag: {Betrag} {VuVObjektBezeichnung}")]
    public class Gegenstandswert
    {
        private string vuVObjektBezeichnung;
        private decimal betrag;

        public Gegenstandswert() { }

        [Vallalia.ComponentModel.Required(true)]
        public int ID { get; internal set; }

        [Vallalia.ComponentModel.Required(true)]
        public int BereichNr { get; internal set; }

        [Vallalia.ComponentModel.Required(true)]
        public int Mandantennummer { get; internal set; }

        [Vallalia.ComponentModel.Required(true)]
        public string Adresscode { get; internal set; }

        [Vallalia.ComponentModel.Required(true)]
        public MonatJahr VZR { get; internal set; }

        /// <summary>
        /// GegenstandswertCollection.Contains and Update match on this value, not on ID.
        /// </summary>
        [Vallalia.ComponentModel.Required(true)]
        public int Einkunftsart { get; internal set; } //Ggw-Id

        [Vallalia.ComponentModel.Required(true)]
        public string Auftragscode { get; internal set; }

        [Vallalia.ComponentModel.Required(true)]
        public string Artikelnummer { get; internal set; }

        public decimal Betrag
        {
            get { return betrag; }
            set
            {
                // Decimal equality ignores scale, so assigning 100.00m to an amount of 100m counts
                // as equal and leaves Changed untouched.
                if (betrag != value)
                {
                    betrag = value;
                    Changed = true;
                }
            }
        }

        public string VuVObjektBezeichnung
        {
            get { return vuVObjektBezeichnung; } 
            set
            {
                // The helper is called with ordinal comparison and nullEqualsEmpty set, so Changed
                // is raised only when it reports a difference.
                if (!Common.Strings.Equals(vuVObjektBezeichnung, value, StringComparison.Ordinal, nullEqualsEmpty: true))
                {
                    vuVObjektBezeichnung = value;
                    Changed = true;
                }               
            }
        }

        public int FirmaNummer { get; internal set; }
        public int Rechnungsnummer { get; internal set; }
        public int RechnungPosition { get; internal set; }


        /// <summary>
        /// Once true, this stays true until internal code resets it.
        /// </summary>
        public bool Changed { get; internal set; }
    }
}
