using System;
using System.Collections.Generic;

using Vallalia.Stamm;
using System.Linq;

namespace Vallalia.Bilanz.Auswertung
{
    /// <summary>
    /// Repräsentiert das Ergebnis der Bilanz- bzw. GuV-Auswertung
    /// </summary>
    [Serializable]
    public class BilanzAuswertung
    {
        #region Felder

        private List<BilanzAuswertungPosition> auswertungsPositionen;
        /// <summary>
        /// The fields start as default values; only the position list is created by the
        /// constructor.
        /// </summary>
        private DateTime stichtag;
        private List<Zeitraum> zeitraeume;
        private AuswertungPositionStyle defaultStyle;
        /// <summary>
        /// Point-size difference taken from the last style assigned to DefaultStyle; see that
        /// setter.
        /// </summary>
        private int offset;

        #endregion # region Felder #

        #region Konstruktor

        /// <summary>
        /// Default-Konstruktor
        /// </summary>
        public BilanzAuswertung()
        {
            this.auswertungsPositionen = new List<BilanzAuswertungPosition>();
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Die Liste der Auswertungspositionen als Eigenschaft.
        /// </summary>
        public List<BilanzAuswertungPosition> AuswertungsPositionen
        {
            // The live list is returned, so callers that add to it directly skip the
            // ParentPosition reset done by AddPosition.
            get { return this.auswertungsPositionen; }
        }

        /// <summary>
        /// Der Stichtag der Bilanz-, bzw.- GuV-Auswertung
        /// </summary>
        public DateTime Stichtag
        {
            get { return this.stichtag; }
            internal set { this.stichtag = value; }
        }

        /// <summary>
        /// Die Zeitraeume der Auswertungen (Eigenschaft und Setter).
        /// </summary>
        public List<Vallalia.Stamm.Zeitraum> Zeitraeume
        {
            get { return this.zeitraeume; }
            internal set { this.zeitraeume = value; }
        }

        /// <summary>
        /// Default-Stil der Auswertungsposition (Eigenschaft und Setter).
        /// </summary>
        public AuswertungPositionStyle DefaultStyle
        {
            get
            {
                return this.defaultStyle;
            }
            // The stored style always has size 10; the requested size is kept only as an int
            // offset from 10, truncated toward zero. For example, 12.5 gives offset 2, and 8 gives
            // -2. A null value throws.
            set
            {
                this.offset = (int)(value.Size - 10f);
                this.defaultStyle = new AuswertungPositionStyle(value.FamilyName, 10f, value.FontStyle);
            }
        }

        /// <summary>
        /// Zugriff über die Eigenschaft auf den Offset, der sich aus der letzten Änderung des Default-Stil ergibt.
        /// </summary>
        public int Offset
        {
            get { return this.offset; }
        }

        #endregion

        /// <summary>
        /// Liefert die Maximale Wertbreite zurück
        /// </summary>
        /// <returns></returns>
        /// <remarks>Wird zum Druck benötigt</remarks>
        public int GetMaxWertWidth()
        {
            int result = 0;
            foreach (BilanzAuswertungPosition pos in this.auswertungsPositionen)
            {
                int temp = pos.GetMaxWertWidth();
                if (temp > result)
                {
                    result = temp;
                }
            }
            // Extra room added to the widest value: 5 here, 2 for the numeric and account-number
            // widths.
            const int padd = 5;
            return result + padd;
        }

        /// <summary>
        /// Liefert die Maximale anzahl der numerischen Breite
        /// </summary>
        /// <returns></returns>
        public int GetMaxNumWidth()
        {
            int result = 0;
            foreach (BilanzAuswertungPosition pos in this.auswertungsPositionen)
            {
                int temp = pos.GetMaxNumWidth();
                if (temp > result)
                {
                    result = temp;
                }
            }
            const int padd = 2;
            return result + padd;
        }

        #region Methoden

        /// <summary>
        /// Liefert alle Auswertungsposition aus der Zusatzauswertung
        /// </summary>
        /// <param name="zauswertung"></param>
        /// <returns></returns>
        public List<BilanzAuswertungPosition> GetZusatzauswertung(Zusatzauswertung zauswertung)
        {
            List<BilanzAuswertungPosition> result = new List<BilanzAuswertungPosition>();

            foreach (BilanzAuswertungPosition pos in this.GetFlatList())
            {
                if (pos.Zusatzauswertung == zauswertung)
                    result.Add(pos);
            }

            return result;
        }

        /// <summary>
        /// Liefert eine Liste der flachen Liste zurück.
        /// </summary>
        /// <returns></returns>
        public List<BilanzAuswertungPosition> GetFlatList()
        {
            List<BilanzAuswertungPosition> flatList = new List<BilanzAuswertungPosition>();

            foreach (BilanzAuswertungPosition pos in auswertungsPositionen)
            {
                flatList.AddRange(pos.GetFlatList());
            }
            return flatList;
        }

        /// <summary>
        /// Liefert alle Auswertungspositionen der ein Bilanzbereich zugeordnet ist zurück.
        /// </summary>
        /// <param name="bereich"></param>
        /// <returns></returns>
        public List<BilanzAuswertungPosition> GetBilanzBereich(BilanzBereich bereich)
        {
            List<BilanzAuswertungPosition> result = new List<BilanzAuswertungPosition>();

            foreach (BilanzAuswertungPosition pos in this.GetFlatList())
            {
                switch (pos.BilanzBereich)
                {
                    case BilanzBereich.Aktiva:
                        if ((bereich & BilanzBereich.Aktiva) == BilanzBereich.Aktiva)
                        {
                            result.Add(pos);
                        }
                        break;

                    case BilanzBereich.Passiva:
                        if ((bereich & BilanzBereich.Passiva) == BilanzBereich.Passiva)
                        {
                            result.Add(pos);
                        }
                        break;

                    case BilanzBereich.Aufwand:
                        if ((bereich & BilanzBereich.Aufwand) == BilanzBereich.Aufwand)
                        {
                            result.Add(pos);
                        }
                        break;

                    case BilanzBereich.Ertrag:
                        if ((bereich & BilanzBereich.Ertrag) == BilanzBereich.Ertrag)
                        {
                            result.Add(pos);
                        }
                        break;

                    default:
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Fügt eine Position zur Liste der Auwertungspostionen hinzu.
        /// </summary>
        /// <param name="pos">The pos.</param>
        public void AddPosition(BilanzAuswertungPosition pos)
        {
            this.auswertungsPositionen.Add(pos);
            pos.ParentPosition = null;
        }
        
        /// <summary>
        /// Fügt alle Positionen zur Liste der Auwertungspostionen hinzu.
        /// </summary>
        /// <param name="positions">The positions.</param>
        public void AddPositionRange(IEnumerable<BilanzAuswertungPosition> positions)
        {
            foreach (var item in positions)
            {
                AddPosition(item);
            }
        }

        /// <summary>
        /// Entfernt eine Position aus der Liste der Auswertungspositionen.
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        internal bool RemovePosition(BilanzAuswertungPosition pos)
        {
            if (pos == null)
            {
                throw new ArgumentNullException("pos");
            }

            if (pos.ParentPosition != null)
            {
                return pos.ParentPosition.AuswertungsPositionen.Remove(pos);
            }

            return this.auswertungsPositionen.Remove(pos);
        }

        /// <summary>
        /// Ermittelt ob eine Vorspalte benötigt wird
        /// </summary>
        /// <returns></returns>
        public bool NeedVorspalte()
        {
            int maxLevel = 0;

            foreach (BilanzAuswertungPosition pos in this.GetFlatList())
            {
                int level = BilanzAuswertungHelper.GetLevel(pos);
                if (level > maxLevel)
                {
                    maxLevel = level;
                }
            }

            return (maxLevel > 1);
        }

        /// <summary>
        /// Holt den aktuellen Zeitraum
        /// </summary>
        /// <returns></returns>
        internal Zeitraum GetAktuellZeitraum()
        {
            int count = 1;
            foreach (Zeitraum z in this.Zeitraeume)
            {
                if (count == 1)
                    return z;
                count++;
            }

            return null;
        }

        /// <summary>
        /// Holt den Zeitraum des Vorjahres
        /// </summary>
        /// <returns></returns>
        internal Zeitraum GetVorjahrZeitraum()
        {
            int count = 1;
            foreach (Zeitraum z in this.Zeitraeume)
            {
                if (count == 2)
                    return z;
                count++;
            }

            return null;
        }

        /// <summary>
        /// Holt den Zeitraum nach der Nummer
        /// </summary>
        /// <param name="nummer"></param>
        /// <returns></returns>
        internal Zeitraum GetZeitraumByNummer(uint nummer)
        {
            foreach (Zeitraum z in this.zeitraeume)
            {
                if (z.Nummer == nummer)
                    return z;
            }

            return null;
        }

        /// <summary>
        /// Finds the period by its number first; an unknown number gives null.
        /// </summary>
        internal Zeitraum GetPreviousZeitraum(uint nummer)
        {
            Zeitraum zeitraum = GetZeitraumByNummer(nummer);
            if (zeitraum == null)
                return null;
            return GetPreviousZeitraum(zeitraum);
        }

        /// <summary>
        /// Liefert den vorrigen Zeitraum zurück.
        /// </summary>
        /// <param name="z"></param>
        /// <returns></returns>
        internal Zeitraum GetPreviousZeitraum(Zeitraum z)
        {
            int i = (this.zeitraeume.IndexOf(z) + 1);
            if (i == 0 || this.zeitraeume.Count <= i)
            {
                return null;
            }
            else
            {
                return this.zeitraeume[i];
            }
        }

        /// <summary>
        /// Liefert die maximale Breite der Kontonummern
        /// </summary>
        /// <returns></returns>
        internal int GetMaxKontoNumWidth()
        {
            int result = 0;
            foreach (BilanzAuswertungPosition pos in this.auswertungsPositionen)
            {
                int temp = pos.GetMaxKontoNumWidth();
                if (temp > result)
                {
                    result = temp;
                }
            }
            const int padd = 2;
            return result + padd;
        }

        #endregion
    }
}
