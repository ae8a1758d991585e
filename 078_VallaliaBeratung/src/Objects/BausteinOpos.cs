/*
 * Gives one account document a common read view over either a Fibu OPOSBeleg (Vb) or a
 * Rechnungswesen OposKontoSumBeleg (Pg). The constructor decides the source, and each property
 * reads from it, checking the Fibu side first. Two values exist only for some sources. The extra
 * discount amount comes only from Fibu discount documents. The reminder count comes from Fibu OPOS
 * entries and from every Pg entry.
 */
using System;
using Vallalia.Fibu.OPOS;
using Vallalia.Rechnungswesen.Opos;

namespace Vallalia.Beratung.Objects
{
    public sealed class BausteinOpos
    {
        private readonly OposKontoSumBeleg pgOpos;
        private readonly Vallalia.Fibu.OPOS.OPOSBeleg vbOpos;
        private readonly string vbKontoBez; // only used for vb-Mode

        /// <summary>
        /// Only the document is checked for null; the account name is stored as given, and
        /// Kontobezeichnung returns it even if it is null.
        /// </summary>
        internal BausteinOpos(Vallalia.Fibu.OPOS.OPOSBeleg vbOpos, string vbKontoBez)
        {
            if (vbOpos == null)
            {
                throw new ArgumentNullException(nameof(vbOpos));
            }

            this.vbOpos = vbOpos;
            this.vbKontoBez = vbKontoBez;
        }

        internal BausteinOpos(OposKontoSumBeleg pgOpos)
        {
            if (pgOpos == null)
            {
                throw new ArgumentNullException(nameof(pgOpos));
            }

            this.pgOpos = pgOpos;
        }

        public string Kontonummer
        {
            get
            {
                if (vbOpos != null) return vbOpos.Kontonummer.ToString();
                else if (pgOpos != null) return pgOpos.OposKonto.Kontonummer;
                else return String.Empty;
            }
        }

        /// <summary>
        /// In Fibu mode the name comes from the constructor argument, not from the document.
        /// </summary>
        public string Kontobezeichnung
        {
            get
            {
                if (vbOpos != null) return vbKontoBez;
                else if (pgOpos != null) return pgOpos.OposKonto.Kontobezeichnung;
                else return String.Empty;
            }
        }

        public string Belegnummer
        {
            get
            {
                if (vbOpos != null) return vbOpos.Belegnummer;
                else if (pgOpos != null) return pgOpos.Belegnummer;
                else return String.Empty;
            }
        }

        public DateTime Belegdatum
        {
            get
            {
                if (vbOpos != null) return vbOpos.Belegdatum;
                else if (pgOpos != null) return pgOpos.Belegdatum;
                else return DateTime.MinValue;
            }
        }

        public DateTime Faelligkeitsdatum
        {
            get
            {
                if (vbOpos != null) return vbOpos.Faelligkeitsdatum;
                else if (pgOpos != null) return pgOpos.Faelligkeitsdatum;
                else return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Fibu amounts map the debit amount to Rechnung, the credit amount to Zahlung and
        /// SaldoEuro to Rest.
        /// </summary>
        public decimal Rechnung
        {
            get
            {
                if (vbOpos != null) return vbOpos.BetragEuroSoll;
                else if (pgOpos != null) return pgOpos.Rechnung;
                else return decimal.Zero;
            }
        }

        public decimal Zahlung
        {
            get
            {
                if (vbOpos != null) return vbOpos.BetragEuroHaben;
                else if (pgOpos != null) return pgOpos.Zahlung;
                else return decimal.Zero;
            }
        }

        public decimal Rest
        {
            get
            {
                if (vbOpos != null) return vbOpos.SaldoEuro;
                else if (pgOpos != null) return pgOpos.Rest;
                else return decimal.Zero;
            }
        }

        /// <summary>
        /// Non-null only when the Fibu document is an OPOSBelegSkonto; every other Fibu document
        /// and every Pg entry gives null.
        /// </summary>
        public decimal? AdditionalSkontoBetragEuro
        {
            get
            {
                if (vbOpos is OPOSBelegSkonto)
                    return (vbOpos as OPOSBelegSkonto).SkontoBetragEuro;
                else
                    return null;
            }
        }

        /// <summary>
        /// A Fibu document counts only when its runtime type is OPOS; other Fibu subtypes return
        /// null here, while a Pg entry always supplies its own value.
        /// </summary>
        public short? Mahnzaehler
        {
            get
            {
                if (vbOpos is Vallalia.Fibu.OPOS.OPOS)
                    return (vbOpos as Vallalia.Fibu.OPOS.OPOS).Mahnzaehler;
                else if (pgOpos != null)
                    return pgOpos.Mahnzaehler;
                else
                    return null;
            }
        }

        public OposKontoSumBeleg PgOpos
        {
            get { return pgOpos; }
        }

        public OPOSBeleg VbOpos
        {
            get { return vbOpos; }
        }
    }
}
