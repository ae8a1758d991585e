/*
 * Represents journal rows for one asset and collects them without duplicates. A row either wraps a
 * commercial or a tax depreciation line, or is a carry-forward row built from given values and
 * marked with the combined view. A wrapped line supplies the row's date, entry number, type and
 * text, plus an amount picked by its booking type. The collection keeps insertion order. It drops
 * a row when one with the same date, type, entry number and base-booking id is already present.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class BuchungsjournalZeile
    {
        /// <summary>
        /// Each constructor sets at most one of buch and buchEstg, together with betrachtung to
        /// match. Carry-forward rows set neither.
        /// </summary>
        private AfaAbschreibungsZeile buch;
        private AfaAbschreibungsZeileEStG buchEstg;
        private DateTime datum;
        private Decimal betrag;
        private AfaWgBuchungsart buchungsart;
        private String buchungstext;
        /// <summary>
        /// Created by the parameterless constructor, which every other constructor chains to, so
        /// BuchungsartBezeichnung can always use it.
        /// </summary>
        private DescriptiveEnumConverter converter;
        private Int64 erfNr;
        private BetrachtungBilanz betrachtung;

        public BuchungsjournalZeile()
        {
            converter = new DescriptiveEnumConverter(typeof(AfaWgBuchungsart));
        }

        /// <summary>
        /// Carry-forward constructor. The row is marked HandelsSteueBilanz and erfNr stays 0, so
        /// BasisbuchungId and Erfassungsnummer both return 0.
        /// </summary>
        public BuchungsjournalZeile(DateTime datum, decimal betrag, AfaWgBuchungsart buchungsart, string buchungstext)
            : this()
        {
            this.datum = datum;
            this.betrag = betrag;
            this.buchungsart = buchungsart;
            this.buchungstext = buchungstext;

            this.betrachtung = BetrachtungBilanz.HandelsSteueBilanz;
        }

        public BuchungsjournalZeile(AfaAbschreibungsZeile buch) : this()
        {
            if (buch == null)
            {
                throw new ArgumentNullException("buch");
            }

            this.buch = buch;

            this.datum = buch.Buchungsdatum;
            this.erfNr = buch.ErfNr;
            // GetHbBetrag reads buch, so buch must be assigned before this call.
            this.betrag = GetHbBetrag();
            this.buchungsart = buch.AfaBuchungsart;
            this.buchungstext = buch.Buchungstext;
            this.betrachtung = BetrachtungBilanz.Handelsbilanz;
        }

        public BuchungsjournalZeile(AfaAbschreibungsZeileEStG buchEstg)
            : this()
        {
            if (buchEstg == null)
            {
                throw new ArgumentNullException("buchEstg");
            }

            this.buchEstg = buchEstg;

            this.datum = buchEstg.Buchungsdatum;
            this.erfNr = buchEstg.ErfNr;
            // GetSbBetrag reads buchEstg, so buchEstg must be assigned before this call.
            this.betrag = GetSbBetrag();
            this.buchungsart = buchEstg.AfaBuchungsart;
            this.buchungstext = buchEstg.Buchungstext;
            this.betrachtung = BetrachtungBilanz.Steuerbilanz;
        }

        /// <summary>
        /// Id of the wrapped line's base booking, read from the line that matches the view. It is 0
        /// when the line or its base booking is missing, and for carry-forward rows.
        /// </summary>
        public Int64 BasisbuchungId
        {
            get
            {
                if (this.betrachtung == BetrachtungBilanz.Steuerbilanz)
                {
                    if (this.buchEstg == null)
                    {
                        return 0L;
                    }
                    if (this.buchEstg.Basisbuchung == null)
                    {
                        return 0L;
                    }
                    return this.buchEstg.Basisbuchung.Id;
                }
                else if (this.betrachtung == BetrachtungBilanz.Handelsbilanz)
                {
                    if (this.buch == null)
                    {
                        return 0L;
                    }
                    if (this.buch.Basisbuchung == null)
                    {
                        return 0L;
                    }
                    return this.buch.Basisbuchung.Id;
                }
                return 0L;
            }
        }

        public DateTime Datum { get { return datum; } internal set { datum = value; } }
        public decimal Betrag { get { return betrag; } internal set { betrag = value; } }

        public AfaWgBuchungsart Buchungsart { get { return buchungsart; } internal set { buchungsart = value; } }

        /// <summary>
        /// The two acquisition types show the fixed label AHK. Every other type uses the enum's
        /// descriptive text.
        /// </summary>
        public string BuchungsartBezeichnung
        {
            get
            {
                if (buchungsart == AfaWgBuchungsart.AHKGeringwertig || buchungsart == AfaWgBuchungsart.AHKUmbuchung)
                {
                    return "AHK";
                }
                return converter.ConvertToString(buchungsart);
            }
        }
        /// <summary>
        /// Rows of the two acquisition types always show Vortrag, even when a different text was
        /// stored or set.
        /// </summary>
        public string Buchungstext
        {
            get
            {
                if (buchungsart == AfaWgBuchungsart.AHKGeringwertig || buchungsart == AfaWgBuchungsart.AHKUmbuchung)
                {
                    return "Vortrag";
                }
                return buchungstext;
            }
            internal set { buchungstext = value; }
        }
        public long Erfassungsnummer { get { return erfNr; } }

        /// <summary>
        /// Chooses which amount field of the tax line becomes the row's Betrag. For example, an AfA
        /// line yields its AfaLfd, a Nachtrag line its ZugangWj, a Sonderafa line its
        /// SonderAfaLaufend, and a Standreset line zero. Any type not listed also yields zero.
        /// </summary>
        private decimal GetSbBetrag()
        {
            switch (buchEstg.AfaBuchungsart)
            {
                //Einlegung, Zugang, Umbuchung 
                case AfaWgBuchungsart.Default:
                case AfaWgBuchungsart.AHKGeringwertig:
                case AfaWgBuchungsart.AHKUmbuchung:
                case AfaWgBuchungsart.Zusammenfassung:
                    return buchEstg.AHK;
                //AHK-Erhöhung
                case AfaWgBuchungsart.Nachtrag:
                case AfaWgBuchungsart.AHKErhoehung:
                    return buchEstg.ZugangWj;
                //Abgang, AHK-Abzuege
                case AfaWgBuchungsart.Abgang:
                case AfaWgBuchungsart.AHKMinderung:
                case AfaWgBuchungsart.Korrekturplus:
                    return buchEstg.AbgangRBW;
                //Zuschreibung
                case AfaWgBuchungsart.ZubPlan:
                case AfaWgBuchungsart.ZubPlus:
                case AfaWgBuchungsart.Zuschreibung:
                    return buchEstg.ZuschreibungWj;
                //Regel-AfA 
                case AfaWgBuchungsart.AfA:
                case AfaWgBuchungsart.KorrekturAfaLfd:
                case AfaWgBuchungsart.TeilAfaLaufend:
                    return buchEstg.AfaLfd;
                // Both AHKAbzugsbetrag and Bilanzberichtigung lines report the line's AHK
                // deduction amount.
                case AfaWgBuchungsart.AHKAbzugsbetrag:
                    return buchEstg.AHKAbzugsbetrag;
                //Sonder-AfA
                case AfaWgBuchungsart.Sonderafa:
                    return buchEstg.SonderAfaLaufend;
                //Bilanzberichtigung
                case AfaWgBuchungsart.Bilanzberichtigung:
                    return buchEstg.AHKAbzugsbetrag;
                //Ausserplanmaessige AfA
                case AfaWgBuchungsart.Absetzung:
                    return buchEstg.AusserPlanAfA;
                //Vermögensübergang - übernehmende Person
                case AfaWgBuchungsart.UmbuchungPlus:
                case AfaWgBuchungsart.UmuchungMinus:
                    return buchEstg.UmbuchungWj;
                //Korrektur-AHK, Standreset, Vermögensübergang - übergebende Person, Buchwert nach Bilanzberichtigung
                case AfaWgBuchungsart.WgImWj:
                case AfaWgBuchungsart.Korrektur:
                case AfaWgBuchungsart.Standreset:
                //Umbuchungs-AHK
                case AfaWgBuchungsart.AHKVermögensUebergang:
                case AfaWgBuchungsart.AHKBilanzberichtigung:
                    return Decimal.Zero;
            }
            return Decimal.Zero;
        }

        /// <summary>
        /// Same mapping as GetSbBetrag for commercial lines, except that there is no Sonderafa
        /// case, so a Sonderafa line gets zero here.
        /// </summary>
        private decimal GetHbBetrag()
        {
            switch (buch.AfaBuchungsart)
            {
                //Einlegung, Zugang, Umbuchung                 
                case AfaWgBuchungsart.Default:
                case AfaWgBuchungsart.AHKGeringwertig:
                case AfaWgBuchungsart.AHKUmbuchung:
                case AfaWgBuchungsart.Zusammenfassung:
                    return buch.AHK;
                //AHK-Erhöhung
                case AfaWgBuchungsart.Nachtrag:
                case AfaWgBuchungsart.AHKErhoehung:
                    return buch.ZugangWj;
                //Abgang, AHK-Abzuege
                case AfaWgBuchungsart.Abgang:
                case AfaWgBuchungsart.AHKMinderung:
                case AfaWgBuchungsart.Korrekturplus:
                    return buch.AbgangRBW;
                //Zuschreibung
                case AfaWgBuchungsart.ZubPlan:
                case AfaWgBuchungsart.ZubPlus:
                case AfaWgBuchungsart.Zuschreibung:
                    return buch.ZuschreibungWj;
                //Regel-AfA 
                case AfaWgBuchungsart.AfA:
                case AfaWgBuchungsart.KorrekturAfaLfd:
                case AfaWgBuchungsart.TeilAfaLaufend:
                    return buch.AfaLfd;
                case AfaWgBuchungsart.AHKAbzugsbetrag:
                    return buch.AHKAbzugsbetrag;
                //Bilanzberichtigung
                case AfaWgBuchungsart.Bilanzberichtigung:
                    return buch.AHKAbzugsbetrag;
                //Ausserplanmaessige AfA
                case AfaWgBuchungsart.Absetzung:
                    return buch.AusserPlanAfA;
                //Vermögensübergang - übernehmende Person
                case AfaWgBuchungsart.UmbuchungPlus:
                case AfaWgBuchungsart.UmuchungMinus:
                    return buch.UmbuchungWj;
                //Korrektur-AHK, Standreset, Vermögensübergang - übergebende Person, Buchwert nach Bilanzberichtigung
                case AfaWgBuchungsart.WgImWj:
                case AfaWgBuchungsart.Korrektur:
                case AfaWgBuchungsart.Standreset:
                //Umbuchungs-AHK
                case AfaWgBuchungsart.AHKVermögensUebergang:
                case AfaWgBuchungsart.AHKBilanzberichtigung:
                    return Decimal.Zero;

            }
            return Decimal.Zero;
        }
    }

    [Serializable]
    public class BuchungsjournalZeileCollection : IEnumerable<BuchungsjournalZeile>
    {
        private List<BuchungsjournalZeile> list;

        public BuchungsjournalZeileCollection()
        {
        }

        /// <summary>
        /// Creates the list on first use. A row that matches an existing one on all four keys is
        /// ignored, and the first one is kept.
        /// </summary>
        public void Add(BuchungsjournalZeile zeile)
        {
            if (list == null)
            {
                list = new List<BuchungsjournalZeile>();
            }

            if (!Exist(zeile))
            {
                list.Add(zeile);
            }
        }

        public bool Exist(BuchungsjournalZeile zeile)
        {
            if (list == null)
            {
                return false;
            }
            // Two rows count as the same only when date, type, entry number and base-booking id
            // are all equal.
            return list.Exists(new Predicate<BuchungsjournalZeile>(find => (find.Datum == zeile.Datum && find.Buchungsart == zeile.Buchungsart && zeile.Erfassungsnummer == find.Erfassungsnummer && zeile.BasisbuchungId == find.BasisbuchungId)));
        }

        /// <summary>
        /// Rows come back in the order they were added. Unlike the asset-grid collection, nothing
        /// is sorted.
        /// </summary>
        public IEnumerator<BuchungsjournalZeile> GetEnumerator()
        {
            if (list == null)
            {
                yield break;
            }

            foreach (BuchungsjournalZeile zeile in list)
            {
                yield return zeile;
            }
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
