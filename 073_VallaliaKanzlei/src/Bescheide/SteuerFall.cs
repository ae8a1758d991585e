/*
 * Tracks one tax kind within one year: its list of events, including Bescheide, and the
 * SteuerBerechnung whose status stands for the declaration. Status reads and writes go straight to
 * the current calculation object and raise StatusChanged when the value actually changes.
 * Erledigt, FirstFristablauf and GetToDos combine the Bescheide found in the event list with that
 * status. The event list is sorted by date lazily, before enumeration or when the parent year
 * asks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;

#nullable disable
namespace Vallalia.Kanzlei.Bescheide
{
    [DebuggerDisplay("{Bezeichnung} {Status} {Count}")]
    public class SteuerFall : IEnumerable<ISteuerEreignis>
    {
        private readonly Stamm.Kanzlei.Steuerfaelle steuerfall;
        private readonly string bezeichnung;
        private readonly JahresSteuerEreignisse parent;
        private readonly List<ISteuerEreignis> ereignisse;
        private bool isSorted;
        private SteuerBerechnung berechnung;
        /// <summary>
        /// Set by the Status setter and cleared only through StatusChanged.
        /// </summary>
        private bool changed;

        internal SteuerFall(Stamm.Kanzlei.Steuerfaelle steuerfall, JahresSteuerEreignisse parent)
        {
            this.steuerfall = steuerfall;
            // Display text comes from the type converter of Steuerfaelle; the parent's GetToDos
            // shows it.
            this.bezeichnung = TypeDescriptor.GetConverter(typeof(Stamm.Kanzlei.Steuerfaelle)).ConvertToString(steuerfall);
            this.ereignisse = new List<ISteuerEreignis>();
            this.parent = parent;
            // A fresh calculation for this year and kind makes Status readable before any event
            // arrives; it is not put into the event list.
            berechnung = new SteuerBerechnung(parent.Jahr, steuerfall);
        }

        public int Count => ereignisse.Count;

        public int Jahr => parent.Jahr;

        public string Bezeichnung => bezeichnung;

        public SteuerBerechnung.ErkStatus Status
        {
            get
            {
                return berechnung.Status;
            }
            set
            {
                // Writing the same value leaves changed untouched.
                if (berechnung.Status != value)
                {
                    berechnung.Status = value;
                    changed = true;
                }
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool StatusChanged
        {
            get { return changed; }
            set { changed = value; }
        }

        public IEnumerable<FullBescheid> Bescheide
        {
            get
            {
                // Filters the mixed event list down to full Bescheide, in the list's current
                // order.
                foreach (var e in ereignisse)
                {
                    var item = e as FullBescheid;
                    if (item != null)
                    {
                        yield return item;
                    }
                }
            }
        }

        public DateTime LastBescheidDatum
        {
            get
            {
                // Stays MinValue when there is no Bescheid.
                DateTime datum = DateTime.MinValue;

                foreach (var bescheid in Bescheide)
                {
                    if (bescheid.BescheidDatum > datum)
                    {
                        datum = bescheid.BescheidDatum;
                    }
                }

                return datum;
            }
        }

        public DateTime FirstFristablauf
        {
            get
            {
                var x = DateTime.MinValue;

                foreach (var b in Bescheide)
                {
                    if (!b.Erledigt && b.FristAblauf > DateTime.MinValue)
                    {
                        if (x == DateTime.MinValue || b.FristAblauf < x)
                        {
                            x = b.FristAblauf;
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
                // A case without any Bescheid is never settled, whatever its status.
                var hasBescheid = false;

                foreach (var b in Bescheide)
                {
                    if (!b.Erledigt)
                    {
                        return false;
                    }

                    hasBescheid = true;
                }

                if (!hasBescheid)
                {
                    return false;
                }

                // With all Bescheide settled, the declaration status decides: None,
                // EndgueltigGedruckt, VersendetElster and NichtGeplant count as done, Geplant and
                // InArbeit do not.
                switch (Status)
                {
                    case SteuerBerechnung.ErkStatus.None:
                    case SteuerBerechnung.ErkStatus.EndgueltigGedruckt:
                    case SteuerBerechnung.ErkStatus.VersendetElster:
                    case SteuerBerechnung.ErkStatus.NichtGeplant:
                        {
                            return true;
                        }
                    case SteuerBerechnung.ErkStatus.Geplant:
                    case SteuerBerechnung.ErkStatus.InArbeit:
                    default:
                        {
                            return false;
                        }
                }
            }
        }

        public bool HasBescheide => Bescheide.Any();

        public bool ErklaerungErledigt
        {
            get
            {
                var s = Status;
                if (s == SteuerBerechnung.ErkStatus.VersendetElster ||
                    s == SteuerBerechnung.ErkStatus.EndgueltigGedruckt)
                {
                    return true;
                }

                return false;
            }
        }

        public string GetToDos()
        {
            var sb = new StringBuilder();

            // Example: status Geplant with one open Bescheid gives an "Erklärung fehlt" entry
            // followed by a "Bescheid … offen" entry; NichtGeplant with only settled Bescheide
            // gives null.
            switch (Status)
            {
                case SteuerBerechnung.ErkStatus.InArbeit:
                    sb.Append("Erklärung in Arbeit; "); break;
                case SteuerBerechnung.ErkStatus.None:
                case SteuerBerechnung.ErkStatus.Geplant: sb.Append("Erklärung fehlt; "); break;
                case SteuerBerechnung.ErkStatus.EndgueltigGedruckt:
                case SteuerBerechnung.ErkStatus.VersendetElster:
                case SteuerBerechnung.ErkStatus.NichtGeplant: break;
            }

            var hasBescheid = false;

            foreach (var bescheid in Bescheide)
            {
                if (!bescheid.Erledigt)
                {
                    sb.AppendFormat("Bescheid {0} offen; ", bescheid.ToShortString());
                }

                hasBescheid = true;
            }

            if (!hasBescheid)
            {
                sb.Append("Kein Bescheid; ");
            }

            if (sb.Length > 0)
            {
                // Drops the last "; " so the text ends with its final entry.
                return sb.ToString(0, sb.Length - 2);
            }

            return null;
        }

        public Stamm.Kanzlei.Steuerfaelle Steuerfall => steuerfall;

        public SteuerBerechnung Berechnung => berechnung;

        internal void Add(ISteuerEreignis ereignis)
        {
            if (ereignis is SteuerBerechnung)
            {
                // Before a calculation event is stored, the object held in berechnung is taken out
                // of the list if present.
                ereignisse.Remove(berechnung);
            }

            ereignisse.Add(ereignis);

            // The first Bescheid for a case without a status marks it Geplant through the setter,
            // which also sets StatusChanged.
            if (ereignis is FullBescheid && Status == SteuerBerechnung.ErkStatus.None)
            {
                Status = SteuerBerechnung.ErkStatus.Geplant;
            }

            isSorted = false;
        }

        internal void SortByDate()
        {
            if (!isSorted)
            {
                // Ascending by Datum; List.Sort is not stable, so events with equal dates may swap
                // places.
                ereignisse.Sort((e1, e2) => DateTime.Compare(e1.Datum, e2.Datum));
                isSorted = true;
            }
        }

        internal void SetBerechnung(SteuerBerechnung berechnung)
        {
            // Swaps the calculation object without touching the event list or the changed flag;
            // Status then reads from the new object.
            this.berechnung = berechnung;
        }

        IEnumerator<ISteuerEreignis> IEnumerable<ISteuerEreignis>.GetEnumerator()
        {
            // Enumerating sorts the underlying list in place, so merely iterating can reorder
            // events.
            if (!isSorted)
            {
                SortByDate();
            }

            return ereignisse.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<ISteuerEreignis>)this).GetEnumerator();
        }
    }
}
