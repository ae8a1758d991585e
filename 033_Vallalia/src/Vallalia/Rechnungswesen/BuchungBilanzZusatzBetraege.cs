/*
 * Keeps the additional amounts of one booking in a dictionary keyed by BuchungBilZusatzBetraege
 * type, with at most one entry per type. Removing an amount that already has a database id only
 * marks it Geloescht. The indexer and GetZusaetze then hide it, GetAllZusaetze still returns it,
 * and CreateZusatz can later revive its id. StartCalculatingZusatz snapshots shallow copies of the
 * entries, and EndCalculatingZusatz compares the current entries with that snapshot to set their
 * Changed flags, so the two must be called as a pair in that order. The Exists and Find methods
 * look up tax, transfer and discount entries by type and by the side, account or counter account,
 * that carries a non-zero amount.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using Vallalia.ComponentModel;

    [Serializable()]
    public class BuchungBilanzZusatzBetraege
    {
        [Serializable, Flags]
        private enum BuchBetrZuBooleanProperties : byte
        {
            None = 0,
            Loaded = 1,
            IsCalculatingStart = 2
        }

        /// <summary>
        /// Bit set behind Loaded and IsCalculatingStart, read and written through GetFieldValue and
        /// SetFieldValue.
        /// </summary>
        private BuchBetrZuBooleanProperties booleanProperty;
        private readonly BuchungBilanzBase buchung;
        /// <summary>
        /// One entry per type, live and soft-deleted ones alike; Dictionary.Add throws on a second
        /// entry of the same type.
        /// </summary>
        private readonly Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr> betraege; //Cached Infos
        /// <summary>
        /// Snapshot of the entries taken by StartCalculatingZusatz; it stays null until the first
        /// start and is not cleared by EndCalculatingZusatz.
        /// </summary>
        private Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr> calculatingCachedBetraege;

        private BuchungBilanzZusatzBetraege()
        {
            this.betraege = new Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>();
        }

        public BuchungBilanzZusatzBetraege(BuchungBilanzBase buchung)
            : this()
        {
            // An owner is required because SetZusaetze checks every incoming amount against it by
            // reference.
            this.buchung = buchung ?? throw new ArgumentNullException("buchung");
        }

        public BuchungBilanzBase Buchung
        {
            get { return this.buchung; }
        }

        public bool Loaded
        {
            get { return this.GetFieldValue(BuchBetrZuBooleanProperties.Loaded); }
            set { this.SetFieldValue(BuchBetrZuBooleanProperties.Loaded, value); }
        }

        public BuchungBilanzZusatzBetr this[BuchungBilZusatzBetraege typ]
        {
            get
            {
                BuchungBilanzZusatzBetr result;
                if (this.betraege.TryGetValue(typ, out result))
                {
                    // A soft-deleted entry is treated like a missing one, so every lookup built on
                    // this indexer ignores it.
                    return result.Geloescht ? null : result;
                }
                return null;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsCalculatingStart
        {
            get { return this.GetFieldValue(BuchBetrZuBooleanProperties.IsCalculatingStart); }
            private set { this.SetFieldValue(BuchBetrZuBooleanProperties.IsCalculatingStart, value); }
        }

        #region Public methods

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void StartCalculatingZusatz()
        {
            // Nested starts are rejected; EndCalculatingZusatz must run before the next start.
            if (this.IsCalculatingStart)
            {
                throw new InvalidOperationException("Start der Berechnung wurde bereits aufgerufen");
            }
            this.IsCalculatingStart = true;
            // The snapshot is built only while the field is still null, so later calculation
            // rounds compare against the copies taken in the first round.
            if (this.calculatingCachedBetraege == null)
            {
                this.calculatingCachedBetraege = new Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>();
                foreach (BuchungBilZusatzBetraege typ in this.betraege.Keys)
                {
                    // MemberwiseClone makes a shallow copy, a new object holding the field values
                    // of this moment, so later changes to the live entry's value fields do not
                    // reach the copy.
                    this.calculatingCachedBetraege.Add(typ, (BuchungBilanzZusatzBetr)this.betraege[typ].MemberwiseClone());
                }

            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EndCalculatingZusatz()
        {
            if (!this.IsCalculatingStart)
            {
                throw new InvalidOperationException("Start der Berechnung wurde noch nicht aufgerufen");
            }
            // Only stored (Id not 0), non-deleted entries that have a snapshot are compared; new
            // or deleted entries keep their Changed value.
            foreach (BuchungBilZusatzBetraege typ in this.betraege.Keys)
            {
                BuchungBilanzZusatzBetr orginalSaveDate;
                if (this.betraege[typ].Id != 0 && !this.betraege[typ].Geloescht 
                    && this.calculatingCachedBetraege.TryGetValue(typ, out orginalSaveDate))
                {
                    // A MemberwiseClone copy is a different object from its source; the Id check
                    // limits the comparison to an entry that still has the id it had when the
                    // snapshot was taken.
                    if (!ReferenceEquals(orginalSaveDate, this.betraege[typ]) && orginalSaveDate.Id == this.betraege[typ].Id)
                    {
                        
                        // Changed becomes true when BaseObjectEquals finds a difference, and is
                        // reset to false when the values match the snapshot again.
                        this.betraege[typ].Changed = !BuchungBilanzZusatzBetr.BaseObjectEquals(orginalSaveDate, this.betraege[typ]);
                    }
                }               
            }

            this.IsCalculatingStart = false;
        }

        public BuchungBilanzZusatzBetr CreateZusatz(BuchungBilZusatzBetraege typ)
        {
            // Undefiniert is not a usable type and is refused.
            if (typ == BuchungBilZusatzBetraege.Undefiniert)
            {
                throw new ArgumentException("Keinen Zusatzbetragstypen angegeben.", "typ");
            }

            BuchungBilanzZusatzBetr result;
            // A live entry of the same type blocks creation; a soft-deleted one is replaced below.
            if (this.betraege.TryGetValue(typ, out result) && !result.Geloescht)
            {
                throw new ArgumentException("Der angegebene Zusatzbetragstyp wurde bereits angelegt.", "typ");
            }

            // Example: a deleted SteuerUST entry with Id 42 and correction counter 3 is replaced
            // by a fresh object with Id 42 and counter 3; without a prior entry, both start at 0.
            long id = result == null ? 0 : result.Id;
            int korrZaehler = result == null ? 0 : result.KorrekturZaehlerBuchung;
            if (result != null)
            {
                // The old object is removed first because Dictionary.Add below would throw on the
                // existing key.
                this.betraege.Remove(result.Typ);
            }

            result = new BuchungBilanzZusatzBetr
                         {
                             Id = id, // Evtl. gelöschter Betrag wird wiederverwendet und reaktiviert
                             KorrekturZaehlerBuchung = korrZaehler,
                             Buchung = this.buchung,
                             Typ = typ
                         };
            this.betraege.Add(result.Typ, result);
            return result;
        }

        public BuchungBilanzZusatzBetr GetOrCreateZusatz(BuchungBilZusatzBetraege typ)
        {
            var betrZusatz = this[typ];
            // Returns the live entry if there is one; otherwise CreateZusatz makes one, reviving
            // the id of a soft-deleted entry.
            return betrZusatz ?? CreateZusatz(typ);
        }

        public bool RemoveZusatz(BuchungBilZusatzBetraege typ)
        {
            BuchungBilanzZusatzBetr result;
            if (this.betraege.TryGetValue(typ, out result))
            {
                // Stored entries (Id > 0) are only flagged, so their deletion stays visible
                // through GetAllZusaetze; entries that were never stored are dropped outright. The
                // method returns true for any existing key, including one already flagged as
                // deleted.
                if (result.Id > 0)
                {
                    result.Geloescht = true;
                }
                else
                {
                    this.betraege.Remove(result.Typ);
                }
                return true;
            }
            return false;
        }

        public void RemoveSkonto()
        {
            this.RemoveZusatz(BuchungBilZusatzBetraege.SkontoFalsch);
            this.RemoveZusatz(BuchungBilZusatzBetraege.SkontoSteuerFalsch);

            this.RemoveZusatz(BuchungBilZusatzBetraege.SkontoRichtig);
            this.RemoveZusatz(BuchungBilZusatzBetraege.SkontoSteuerRichtig);
            this.RemoveZusatz(BuchungBilZusatzBetraege.SkontoGKontoRichtig);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveAll()
        {
            // Enum.GetValues also yields Undefiniert; RemoveZusatz just returns false for a type
            // with no entry.
            foreach (BuchungBilZusatzBetraege typ in Enum.GetValues(typeof(BuchungBilZusatzBetraege)))
            {
                this.RemoveZusatz(typ);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveAllBerechnungsrelevant()
        {
            this.RemoveZusatz(BuchungBilZusatzBetraege.Steuer);
            this.RemoveZusatz(BuchungBilZusatzBetraege.SteuerUST);
            this.RemoveZusatz(BuchungBilZusatzBetraege.SteuerVST);

            this.RemoveZusatz(BuchungBilZusatzBetraege.SteuerF);
            this.RemoveZusatz(BuchungBilZusatzBetraege.SteuerNF);

            this.RemoveZusatz(BuchungBilZusatzBetraege.UmbBrutto);
            this.RemoveZusatz(BuchungBilZusatzBetraege.UmbBruttoGKonto);
            this.RemoveZusatz(BuchungBilZusatzBetraege.UmbBruttoSteuer);
            this.RemoveZusatz(BuchungBilZusatzBetraege.UmbBruttoSteuerGKonto);
            this.RemoveZusatz(BuchungBilZusatzBetraege.UmbNetto);
            this.RemoveZusatz(BuchungBilZusatzBetraege.UmbNettoGKonto);
            this.RemoveZusatz(BuchungBilZusatzBetraege.UmbVSt);
            this.RemoveZusatz(BuchungBilZusatzBetraege.UmbVStGKonto);

            this.RemoveZusatz(BuchungBilZusatzBetraege.SkontoSteuerFalsch);

            this.RemoveZusatz(BuchungBilZusatzBetraege.SkontoSteuerRichtig);
            this.RemoveZusatz(BuchungBilZusatzBetraege.SkontoGKontoRichtig);
            // SkontoFalsch and SkontoRichtig stay in place; only their amounts on both sides are
            // reset to 0.
            if (this[BuchungBilZusatzBetraege.SkontoFalsch] != null)
            {
                this[BuchungBilZusatzBetraege.SkontoFalsch].BetragKonto = 0;
                this[BuchungBilZusatzBetraege.SkontoFalsch].BetragGegenkonto = 0;
            }
            if (this[BuchungBilZusatzBetraege.SkontoRichtig] != null)
            {
                this[BuchungBilZusatzBetraege.SkontoRichtig].BetragKonto = 0;
                this[BuchungBilZusatzBetraege.SkontoRichtig].BetragGegenkonto = 0;
            }

        }

        /// <summary>
        /// Es ist festzustellen, ob Innengemeinschaftliche Lieferungen vorhanden sind.
        /// Hier werden nur die vorhanden und nicht die noetigen Zusätze geprueft.
        /// </summary>
        public bool ExistsSteuerEU()
        {

            // True only when some entry has a non-zero amount on the account side and some entry,
            // the same or another, has one on the counter-account side. Example: SteuerUST with
            // BetragKonto 19 and BetragGegenkonto 0, plus SteuerVST with BetragGegenkonto 19,
            // gives true.
            return this.FindSteuerEU(true) != null && this.FindSteuerEU(false) != null;
        }

        /// <summary>
        /// Es ist festzustellen, ob Steuer für Fernverkäufe vorhanden sind.
        /// Hier werden nur die vorhanden und nicht die noetigen Zusätze geprueft.
        /// </summary>
        public bool ExistsSteuerFNF()
        {
            return this.FindSteuerFNF(true) != null && this.FindSteuerFNF(false) != null;
        }

        /// <summary>
        /// Gibt den BuchungBilanzZusatzBetr vom Typ STEUER EU zurueck. Ist kein Zusatz
        /// vorhanden wird null geliefert.
        /// </summary>
        /// <param name="kontoSteuer">True vom Konto, False vom Gegenkonto</param>
        public BuchungBilanzZusatzBetr FindSteuerEU(bool kontoSteuer)
        {
            BuchungBilanzZusatzBetr bbzbetr = this[BuchungBilZusatzBetraege.SteuerUST];

            // SteuerUST is checked first, so when both entries carry an amount on the requested
            // side SteuerUST is returned.
            if (bbzbetr != null
                && ((kontoSteuer && bbzbetr.BetragKonto != 0)
                    || (!kontoSteuer && bbzbetr.BetragGegenkonto != 0)))
            {
                return bbzbetr;
            }

            bbzbetr = this[BuchungBilZusatzBetraege.SteuerVST];
            if (bbzbetr != null
                && ((kontoSteuer && bbzbetr.BetragKonto != 0)
                    || (!kontoSteuer && bbzbetr.BetragGegenkonto != 0)))
            {
                return bbzbetr;
            }

            return null;
        }

        /// <summary>
        /// Gibt den BuchungBilanzZusatzBetr vom Typ STEUER F/NF zurueck. Ist kein Zusatz
        /// vorhanden wird null geliefert.
        /// </summary>
        /// <param name="kontoSteuer">True vom Konto, False vom Gegenkonto</param>
        public BuchungBilanzZusatzBetr FindSteuerFNF(bool kontoSteuer)
        {
            // SteuerF takes precedence over SteuerNF, in the same way SteuerUST does over
            // SteuerVST in FindSteuerEU.
            BuchungBilanzZusatzBetr bbzbetr = this[BuchungBilZusatzBetraege.SteuerF];

            if (bbzbetr != null
                && ((kontoSteuer && bbzbetr.BetragKonto != 0)
                    || (!kontoSteuer && bbzbetr.BetragGegenkonto != 0)))
            {
                return bbzbetr;
            }

            bbzbetr = this[BuchungBilZusatzBetraege.SteuerNF];
            if (bbzbetr != null
                && ((kontoSteuer && bbzbetr.BetragKonto != 0)
                    || (!kontoSteuer && bbzbetr.BetragGegenkonto != 0)))
            {
                return bbzbetr;
            }

            return null;
        }

        /// <summary>
        /// Es ist festzustellen, ob Warenumbuchungen vorhanden sind.
        /// Hier werden nur die vorhanden und nicht die noetigen Zusätze geprueft.
        /// </summary>
        public bool ExistsUmb()
        {
            // Unlike ExistsSteuerEU, this checks only that both entries of a pair exist, not that
            // they carry amounts.
            return (this[BuchungBilZusatzBetraege.UmbVSt] != null && this[BuchungBilZusatzBetraege.UmbVStGKonto] != null)
                || (this[BuchungBilZusatzBetraege.UmbNetto] != null && this[BuchungBilZusatzBetraege.UmbNettoGKonto] != null)
                || (this[BuchungBilZusatzBetraege.UmbBrutto] != null && this[BuchungBilZusatzBetraege.UmbBruttoGKonto] != null);
            
        }

        /// <summary>
        /// Gibt den BuchungBilanzZusatzBetr vom Typ UMB zurueck. Ist kein Zusatz
        /// vorhanden wird null geliefert.
        /// </summary>
        /// <param name="kontoUmb">True vom Konto, False vom Gegenkonto</param>
        public BuchungBilanzZusatzBetr FindUmb(bool kontoUmb)
        {
            // Array order sets precedence: the first type with a non-zero amount on the requested
            // side is returned, so UmbVSt wins over UmbNetto and UmbBrutto.
            BuchungBilZusatzBetraege[] typen = new BuchungBilZusatzBetraege[]
                                            {
                                                BuchungBilZusatzBetraege.UmbVSt, BuchungBilZusatzBetraege.UmbVStGKonto,
                                                BuchungBilZusatzBetraege.UmbNetto, BuchungBilZusatzBetraege.UmbNettoGKonto,
                                                BuchungBilZusatzBetraege.UmbBrutto, BuchungBilZusatzBetraege.UmbBruttoGKonto
                                            };
            foreach (BuchungBilZusatzBetraege typ in typen)
            {
                BuchungBilanzZusatzBetr bbzbetr = this[typ];
                if (bbzbetr != null
                    && ((kontoUmb && bbzbetr.BetragKonto != 0)
                        || (!kontoUmb && bbzbetr.BetragGegenkonto != 0)))
                {
                    return bbzbetr;
                }
            }

            return null;
        }

        /// <summary>
        /// Es ist festzustellen, ob Umsatzsteuer-Umbuchungen vorhanden sind.
        /// Hier werden nur die vorhanden und nicht die noetigen Zusätze geprueft.
        /// </summary>
        public bool ExistsUmbSteuer()
        {
            return this[BuchungBilZusatzBetraege.UmbBruttoSteuer] != null
                   && this[BuchungBilZusatzBetraege.UmbBruttoSteuerGKonto] != null;
        }

        /// <summary>
        /// Gibt den BuchungBilanzZusatzBetr vom Typ Umsatzsteuerumbuchungen zureck. Ist kein Zusatz
        /// vorhanden wird null geliefert.
        /// </summary>
        /// <param name="kontoSteuer">True vom Konto, False vom Gegenkonto</param>
        public BuchungBilanzZusatzBetr FindUmbSteuer(bool kontoSteuer)
        {
            // Picks by type only, without looking at amounts; returns null when the entry is
            // missing or deleted.
            return kontoSteuer ? this[BuchungBilZusatzBetraege.UmbBruttoSteuer] : this[BuchungBilZusatzBetraege.UmbBruttoSteuerGKonto];
        }

        /// <summary>
        /// Es ist festzustellen, ob Skonto-Zusätze vorhanden sind.
        /// Hier werden nur die vorhanden und nicht die noetigen Zusätze geprueft.
        /// </summary>
        public bool ExistsSkontoRichtig()
        {
            return this[BuchungBilZusatzBetraege.SkontoRichtig] != null
                && this[BuchungBilZusatzBetraege.SkontoGKontoRichtig] != null;
        }

        /// <summary>
        /// Gibt den BuchungBilanzZusatzBetr vom Typ SKONTO RICHTIG zurueck.
        /// </summary>
        /// <param name="kontoSkonto">True vom Konto, False vom Gegenkonto</param>
        public BuchungBilanzZusatzBetr FindSkontoRichtig(bool kontoSkonto)
        {
            // Requires a live SkontoRichtig entry, since its BetragKonto is read without a null
            // check. When SkontoRichtig has a non-zero account amount it serves the account side
            // and SkontoGKontoRichtig serves the counter side; otherwise the roles swap.
            if (kontoSkonto)
            {
                return (this[BuchungBilZusatzBetraege.SkontoRichtig].BetragKonto != 0) ?
                    this[BuchungBilZusatzBetraege.SkontoRichtig] :
                    this[BuchungBilZusatzBetraege.SkontoGKontoRichtig];
            }
            else
            {
                return (this[BuchungBilZusatzBetraege.SkontoRichtig].BetragKonto == 0) ?
                    this[BuchungBilZusatzBetraege.SkontoRichtig] :
                    this[BuchungBilZusatzBetraege.SkontoGKontoRichtig];
            }
        }

        [Obsolete("Nur für interne Verwendung")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetZusaetze(IEnumerable<BuchungBilanzZusatzBetr> collecion)
        {
            if (collecion == null)
            {
                throw new ArgumentNullException("collecion");
            }
            // The cache is cleared before validation, so an exception leaves it holding only the
            // amounts added before the failing one.
            this.betraege.Clear();
            foreach (BuchungBilanzZusatzBetr betr in collecion)
            {
                // Ownership is checked by reference against the booking passed to the constructor.
                if (!ReferenceEquals(betr.Buchung, this.Buchung))
                {
                    throw new ArgumentException("Mindestens eine der Zusatzbeträge in der Auflistung gehört nicht zu dieser Buchung", "collecion");
                }
                // A second amount of the same type makes Dictionary.Add throw.
                this.betraege.Add(betr.Typ, betr);
            }
        }
        /// <remarks>Verwendung für Abwärtskompatibilität</remarks>
        public List<BuchungBilanzZusatzBetr> GetAllZusaetze()
        {
            // Returns a new list on each call, so callers can change it without touching the
            // cache; deleted entries are included.
            return new List<BuchungBilanzZusatzBetr>(this.betraege.Values);
        }

        public List<BuchungBilanzZusatzBetr> GetZusaetze()
        {
            List<BuchungBilanzZusatzBetr> results = new List<BuchungBilanzZusatzBetr>(this.betraege.Values);
            // Drops soft-deleted entries, matching what the indexer shows.
            results.RemoveAll(item => item.Geloescht);
            return results;             
        }

        #endregion

        #region Bitfeld-Indexer

        private bool GetFieldValue(BuchBetrZuBooleanProperties fieldFlag)
        {
            return (this.booleanProperty & fieldFlag) != 0;
        }

        private void SetFieldValue(BuchBetrZuBooleanProperties fieldFlag, bool value)
        {
            if (value)
            {
                this.booleanProperty |= fieldFlag;
            }
            else
            {
                // Clears only the given bit and leaves the others as they are.
                this.booleanProperty &= ~fieldFlag;
            }
        }
        #endregion
    }
}
