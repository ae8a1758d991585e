/*
 * Groups one client's tax events for a single year into six SteuerFall buckets, one per tax kind
 * plus a catch-all for Steuerfaelle.None, and rolls their state up into year-level answers. Events
 * come in through Add, which routes them by their Steuerfall via the indexer and drops the cached
 * flat list; calculations arrive through SetBerechnung the same way. Enumeration walks the buckets
 * in AlleSteuerFaelle order and yields each bucket's events, so the result is date-ordered within
 * a bucket but not across buckets. Erledigt, FirstFristablauf, HasPlanedFaelle, GetToDos and the
 * Has/No properties all loop over AlleSteuerFaelle and combine the per-case answers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using Vallalia.Stamm.Kanzlei;

#nullable disable
namespace Vallalia.Kanzlei.Bescheide
{
    [DebuggerDisplay("{Jahr} {Count}")]
    public class JahresSteuerEreignisse : IEnumerable<ISteuerEreignis>
    {
        private readonly int jahr;
        private readonly MandantSteuerFaelle parent;

        private readonly SteuerFall einkommensteuer;
        private readonly SteuerFall feststellungserklaerung;
        private readonly SteuerFall gewerbesteuer;
        private readonly SteuerFall umsatzsteuer;
        private readonly SteuerFall koerperschaftsteuer;
        private readonly SteuerFall sonstiges;

        /// <summary>
        /// isSorted and alles form a lazy cache: Add resets both, and AlleEreignisse rebuilds alles
        /// on its first read after a change.
        /// </summary>
        private bool isSorted;
        private ReadOnlyCollection<ISteuerEreignis> alles;

        internal JahresSteuerEreignisse(MandantSteuerFaelle parent, int jahr)
        {
            if (jahr < 1900)
            {
                throw new ArgumentOutOfRangeException("jahr", jahr, "Jahre vor 1900 werden nicht unterstützt");
            }

            // jahr must be assigned before the SteuerFall objects are built, because each
            // SteuerFall constructor reads parent.Jahr to create its SteuerBerechnung.
            this.jahr = jahr;
            this.parent = parent;
            this.einkommensteuer = new SteuerFall(Steuerfaelle.Einkommensteuer, this);
            this.feststellungserklaerung = new SteuerFall(Steuerfaelle.Feststellungserklaerung, this);
            this.gewerbesteuer = new SteuerFall(Steuerfaelle.Gewerbesteuer, this);
            this.umsatzsteuer = new SteuerFall(Steuerfaelle.Umsatzsteuer, this);
            this.koerperschaftsteuer = new SteuerFall(Steuerfaelle.Koerperschaftsteuer, this);
            this.sonstiges = new SteuerFall(Steuerfaelle.None, this);
        }

        public int Jahr => jahr;

        public int Count
        {
            // Counts the events in all six buckets, the catch-all included.
            get { return einkommensteuer.Count + feststellungserklaerung.Count + gewerbesteuer.Count + umsatzsteuer.Count + koerperschaftsteuer.Count + sonstiges.Count; }
        }

        [CLSCompliant(false)]
        public uint Mandantennummer => parent.Mandantennummer;

        [Browsable(false)]
        public ReadOnlyCollection<ISteuerEreignis> AlleEreignisse
        {
            get
            {
                // The snapshot is rebuilt only after an Add has cleared it; repeated reads return
                // the same collection.
                if (alles == null)
                {
                    if (!isSorted)
                    {
                        SortByDate();
                    }

                    // Copies the current enumeration, so later Adds do not change a collection
                    // already handed out; the next read after an Add builds a new one.
                    var items = new List<ISteuerEreignis>(this);
                    alles = items.AsReadOnly();
                }

                return alles;
            }
        }

        public SteuerFall Einkommensteuer => einkommensteuer;

        public SteuerFall Feststellungserklaerung => feststellungserklaerung;

        public SteuerFall Gewerbesteuer => gewerbesteuer;

        [DisplayName("Körperschaftsteuer")]
        public SteuerFall Koerperschaftsteuer => koerperschaftsteuer;

        public SteuerFall Umsatzsteuer => umsatzsteuer;

        public SteuerFall Sonstiges => sonstiges;

        /// <summary>
        /// Fixed order used by enumeration and all roll-ups; GetToDos lists open cases in this
        /// order.
        /// </summary>
        public IEnumerable<SteuerFall> AlleSteuerFaelle
        {
            get
            {
                yield return Einkommensteuer;
                yield return Feststellungserklaerung;
                yield return Gewerbesteuer;
                yield return Koerperschaftsteuer;
                yield return Umsatzsteuer;
                yield return Sonstiges;
            }
        }

        public DateTime FirstFristablauf
        {
            get
            {
                // DateTime.MinValue doubles as "no deadline": settled cases and cases without a
                // deadline are skipped, and the first real date seeds the minimum. Example: open
                // cases due in May and July plus one with MinValue give the May date.
                var x = DateTime.MinValue;

                foreach (var fall in AlleSteuerFaelle)
                {
                    if (!fall.Erledigt && fall.FirstFristablauf > DateTime.MinValue)
                    {
                        if (x == DateTime.MinValue || fall.FirstFristablauf < x)
                        {
                            x = fall.FirstFristablauf;
                        }
                    }
                }

                return x;
            }
        }

        public bool Erledigt
        {
            get
            {
                // True only if every case reports Erledigt; a case with no Bescheid counts as
                // open, so a year without any Bescheid is never settled.
                foreach (var fall in AlleSteuerFaelle)
                {
                    if (!fall.Erledigt)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public bool HasPlanedFaelle
        {
            get
            {
                foreach (var fall in AlleSteuerFaelle)
                {
                    var s = fall.Status;
                    // Any of these four statuses counts as planned or in progress; None and
                    // NichtGeplant do not.
                    if (s == SteuerBerechnung.ErkStatus.Geplant ||
                        s == SteuerBerechnung.ErkStatus.InArbeit ||
                        s == SteuerBerechnung.ErkStatus.EndgueltigGedruckt ||
                        s == SteuerBerechnung.ErkStatus.VersendetElster)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool HasBescheide => AlleSteuerFaelle.Any(x => x.HasBescheide);
        /// <summary>
        /// True when at least one case lacks a Bescheid, so HasBescheide and NoBescheide can both
        /// be true for the same year.
        /// </summary>
        public bool NoBescheide => AlleSteuerFaelle.Any(x => !x.HasBescheide);

        public bool HasFinalErklaerung => AlleSteuerFaelle.Any(x => x.ErklaerungErledigt);
        /// <summary>
        /// Likewise true when at least one case is not yet EndgueltigGedruckt or VersendetElster,
        /// alongside HasFinalErklaerung.
        /// </summary>
        public bool HasNotFinalErklaerung => AlleSteuerFaelle.Any(x => !x.ErklaerungErledigt);

        public string GetToDos()
        {
            var sb = new StringBuilder();

            foreach (var fall in AlleSteuerFaelle)
            {
                if (!fall.Erledigt)
                {
                    sb.AppendFormat("{0} offen; ", fall.Bezeichnung);
                }
            }

            if (sb.Length > 0)
            {
                // Cuts the trailing "; " of the last entry, so two open cases give "A offen; B
                // offen". Returns null, not an empty string, when every case is settled.
                return sb.ToString(0, sb.Length - 2);
            }

            return null;
        }

        /// <summary>
        /// Maps a Steuerfaelle value to its bucket; None maps to Sonstiges and any unlisted value
        /// throws ArgumentException, which makes Add and SetBerechnung throw for it as well.
        /// </summary>
        internal SteuerFall this[Steuerfaelle steuerfall]
        {
            get
            {
                switch (steuerfall)
                {
                    case Steuerfaelle.Einkommensteuer:
                        return Einkommensteuer;
                    case Steuerfaelle.Feststellungserklaerung:
                        return Feststellungserklaerung;
                    case Steuerfaelle.Umsatzsteuer:
                        return Umsatzsteuer;
                    case Steuerfaelle.Gewerbesteuer:
                        return Gewerbesteuer;
                    case Steuerfaelle.Koerperschaftsteuer:
                        return Koerperschaftsteuer;
                    case Steuerfaelle.None:
                        return Sonstiges;
                    default:
                        throw new ArgumentException(string.Format("Steuerfall {0} unbekannt.", steuerfall), "steuerfall");
                }
            }
        }

        internal void Add(ISteuerEreignis ereignis)
        {
            this[ereignis.Steuerfall].Add(ereignis);
            // Invalidates both the flat snapshot and the sort flag so the next AlleEreignisse read
            // sorts and copies again.
            alles = null;
            isSorted = false;
        }

        internal void SetBerechnung(SteuerBerechnung berechnung)
        {
            // Routes by berechnung.Steuerart to the matching case, which replaces its calculation
            // object.
            this[berechnung.Steuerart].SetBerechnung(berechnung);
        }

        private void SortByDate()
        {
            // Each listed case sorts only if its own sorted flag is unset.
            foreach (var fall in new[] { einkommensteuer, gewerbesteuer, umsatzsteuer, koerperschaftsteuer, sonstiges })
            {
                fall.SortByDate();
            }

            isSorted = true;
        }

        IEnumerator<ISteuerEreignis> IEnumerable<ISteuerEreignis>.GetEnumerator()
        {
            foreach (var fall in AlleSteuerFaelle)
            {
                // The cast picks SteuerFall's explicit IEnumerable implementation, which sorts
                // that case's list by date before iterating.
                foreach (var ereignis in (IEnumerable<ISteuerEreignis>)fall)
                {
                    yield return ereignis;
                }
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator forwards to the generic one so both walk the same order.
            return ((IEnumerable<ISteuerEreignis>)this).GetEnumerator();
        }
    }
}
