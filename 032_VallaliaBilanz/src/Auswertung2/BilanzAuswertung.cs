/*
 * Holds one generated report as a tree of positions together with its reporting date, its periods
 * and a base font. Queries walk the tree through each position's own GetFlatList and width methods
 * to get flat views, area filters and column widths. The period list is read newest first: index 0
 * is the current period, index 1 the prior year, and GetPreviousZeitraum steps one index further.
 * Gliederungswerte is not serialized, so it is null after deserialization until set again.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Text;

using static Vallalia.Rechnungswesen.GliederungCalculator;

namespace Vallalia.Bilanz.Auswertung2
{
    [Serializable ]
    class BilanzAuswertung
    {
        private List<BilanzAuswertungPosition> auswertungsPositionen;
        private DateTime stichtag;
        [NonSerialized]
        private Gliederungswerte gliederungswerte;
        private List<CalcZeitraum> zeitraeume;
        private AuswertungPositionStyle defaultStyle;
        private int offset;

        public BilanzAuswertung()
        {
            // Only the position list is created here; Zeitraeume stays null until set, and the
            // period methods throw a NullReferenceException if called before that.
            this.auswertungsPositionen = new List<BilanzAuswertungPosition>();
        }
  
        public Gliederungswerte Gliederungswerte
        {
            get { return gliederungswerte; }
            internal set { gliederungswerte = value; }
        }

        public List<BilanzAuswertungPosition> AuswertungsPositionen
        {
            get { return auswertungsPositionen; }
        }

        public DateTime Stichtag
        {
            get { return stichtag; }
            internal set { stichtag = value; }
        }
 
        public List<CalcZeitraum> Zeitraeume
        {
            get { return zeitraeume; }
            internal set { zeitraeume = value; }
        }

        public AuswertungPositionStyle DefaultStyle
        {
            get { return defaultStyle; }
            set {
                // The given size is split into a whole-point offset and a base size of 10: size
                // 12.5 gives offset 2, and FromStyle(DefaultStyle, Offset) then yields 12, losing
                // the half point; size 8 gives offset -2. A null value throws, and the caller's
                // object is not kept.
                this.offset = (int)(value.Size - 10);
                this.defaultStyle = new AuswertungPositionStyle(value.FamilyName, 10.0f, value.FontStyle); 
            }
        }

        public int Offset
        {
            get { return offset; }
        }

        /// <summary>
        /// Iteriert rekursiv über alle Positionen und liefert die maximale Zeichenanzahl 
        /// zurück.
        /// </summary>
        public int GetMaxWertWidth()
        {
            int lWidth = 0;

            foreach (var item in auswertungsPositionen)
            {
                int tempWidth = item.GetMaxWertWidth();

                if (tempWidth > lWidth)
                {
                    lWidth = tempWidth;
                }
            }
            
            // Five characters are added as padding to the widest value, so an empty report returns
            // 5.
            return lWidth + 5;
        }

        public int GetMaxNumWidth()
        {
            int lWidth = 0;

            foreach (var item in auswertungsPositionen)
            {
                int tempWidth = item.GetMaxNumWidth();

                if (tempWidth > lWidth)
                {
                    lWidth = tempWidth;
                }
            }

            // Adds two characters of padding; with no positions the result is 2.
            return lWidth + 2;   
        }

        public List<BilanzAuswertungPosition> GetZusatzauswertung(Zusatzauswertung zauswertung)
        {
            List<BilanzAuswertungPosition> list = new List<BilanzAuswertungPosition>();

            // Searches the whole position tree, not only the top level, and returns the matches in
            // flat-list order.
            foreach (var item in GetFlatList())
            {
                if (item.Zusatzauswertung == zauswertung)
                {
                    list.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// Liefert eine flache Collection der Auswertungspositionen.
        /// </summary>
        /// <returns>List{BilanzAuswertungPosition}</returns>
        public List<BilanzAuswertungPosition> GetFlatList()
        {
            List<BilanzAuswertungPosition> list = new List<BilanzAuswertungPosition>();

            foreach (var item in this.auswertungsPositionen)
            {
                list.AddRange(item.GetFlatList());
            }

            return list;
        }

        /// <summary>
        /// Liefert die Positionen des entsprechenden Bilanzbereichs als flache Collection.
        /// </summary>
        /// <param name="bereich">BilanzBereich</param>
        /// <returns>List{BilanzAuswertungPosition}</returns>
        public List<BilanzAuswertungPosition> GetBilanzBereich(BilanzBereich bereich)
        {
            List<BilanzAuswertungPosition> items = new List<BilanzAuswertungPosition>(); 

            foreach (BilanzAuswertungPosition item in this.GetFlatList() )
            {
                // A position is kept only when its own area is exactly Aktiva, Passiva, Aufwand or
                // Ertrag and that flag is set in bereich; for bereich Aktiva|Passiva, Aufwand and
                // Ertrag positions are skipped, and a position with any other area value is never
                // returned.
                switch (item.BilanzBereich)
                {
                    case BilanzBereich.Aktiva:
                        if ((bereich & BilanzBereich.Aktiva) == BilanzBereich.Aktiva)
                        {
                            items.Add(item);
                        }
                        break;
                    case BilanzBereich.Passiva:
                        if ((bereich & BilanzBereich.Passiva) == BilanzBereich.Passiva)
                        {
                            items.Add(item);
                        }
                        break;
                    case BilanzBereich.Aufwand:
                        if ((bereich & BilanzBereich.Aufwand) == BilanzBereich.Aufwand)
                        {
                            items.Add(item);
                        }
                        break;
                    case BilanzBereich.Ertrag:
                        if ((bereich & BilanzBereich.Ertrag) == BilanzBereich.Ertrag)
                        {
                            items.Add(item);
                        }
                        break;
                }
                
            }

            return items;
        }

        /// <summary>
        /// Fügt der Auswertung eine Position hinzu.
        /// </summary>
        /// <param name="pos">BilanzAuswertungPosition</param>
        public void AddPosition(BilanzAuswertungPosition pos)
        {
            this.auswertungsPositionen.Add(pos);
            // Clearing the parent marks the position as top level, so RemovePosition later removes
            // it from this list; duplicates are not checked, so the same position can be added
            // twice.
            pos.ParentPosition = null;
        }

        /// <summary>
        /// Fügt ein Enumerables von Auswertungspositionen hinzu.
        /// </summary>
        /// <param name="positions">IEnumerable{BilanzAuswertungPosition}</param>
        public void AddPositionRange(IEnumerable<BilanzAuswertungPosition> positions)
        {
            foreach (var item in positions)
            {
                this.AddPosition(item);
            }
        }

        /// <summary>
        /// Entfernt die übergabene Auswertungsposition.
        /// </summary>
        /// <param name="pos">BilanzAuswertungPosition</param>
        /// <returns>True wenn erfolgreich</returns>
        internal bool RemovePosition(BilanzAuswertungPosition pos)
        {
            if (pos == null)
            {
                throw new ArgumentNullException("pos");
            }

            // Removes the position from the list that holds it, its parent's or the top-level one;
            // List.Remove takes out only the first occurrence and returns false when the position
            // is not there.
            if (pos.ParentPosition != null)
            {
                return pos.ParentPosition.AuswertungsPositionen.Remove(pos); 
            }
            else
            {
                return this.auswertungsPositionen.Remove(pos);
            }
        }

        public bool NeedVorspalte()
        {
            int maxLevel = 0;

            foreach (BilanzAuswertungPosition item in this.GetFlatList())
            {
                int level = BilanzAuswertungHelper.GetLevel(item);

                if (level > maxLevel)
                {
                    maxLevel = level;
                }
            }

            // A pre-column is needed only when some position has a level above 1 according to
            // BilanzAuswertungHelper.GetLevel; an empty report returns false.
            if (maxLevel > 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        internal CalcZeitraum GetAktuellZeitraum()
        {
            // With no periods a new default CalcZeitraum is returned in place of an exception.
            if (this.Zeitraeume.Count > 0)
            {
                return this.Zeitraeume[0];
            }
            return new CalcZeitraum();
        }

        internal CalcZeitraum GetVorjahrZeitraum()
        {
            if (this.Zeitraeume.Count > 1)
            {
                return this.Zeitraeume[1];
            }
            return new CalcZeitraum();
        }

        /// <summary>
        /// Diese Funktion liefert den Zeitraum vor dem übergebenen Zeitraum.
        /// </summary>
        /// <param name="z">Calc Zeitraum</param>
        internal CalcZeitraum GetPreviousZeitraum(CalcZeitraum z)
        {
            // IndexOf returns -1 for an unknown period, giving index 0 and a default result; with
            // three periods, the one at index 0 yields index 1, while the last one yields index 3,
            // which is out of range, so a default CalcZeitraum is returned.
            int index = this.zeitraeume.IndexOf(z) + 1;

            if (index > 0 && this.zeitraeume.Count > index)
            {
                return this.zeitraeume[index];
            }

            return new CalcZeitraum();
        }

        internal int GetMaxKontoNumWidth()
        {
            int lWidth = 0;

            foreach (var item in auswertungsPositionen)
            {
                int tempWidth = item.GetMaxKontoNumWidth();

                if (tempWidth > lWidth)
                {
                    lWidth = tempWidth;
                }
            }

            // Adds two characters of padding to the widest account number found in the top-level
            // positions and their subtrees.
            return lWidth + 2;
        }
    }
}
