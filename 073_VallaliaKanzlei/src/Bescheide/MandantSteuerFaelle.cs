/*
 * Holds all tax events of one client, keyed by year in a SortedDictionary so years are always
 * visited in ascending order. GetJahr creates a JahresSteuerEreignisse on first use of a year, and
 * AddEreignis and AddBerechnung route incoming events and calculations through it. The
 * client-level properties loop over the years and combine the year-level answers. CreatePlanung
 * and AutoPlanung carry a case's declaration status forward from the latest year that has one into
 * later years, creating missing years along the way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Vallalia.Stamm.Kanzlei;

#nullable disable
namespace Vallalia.Kanzlei.Bescheide
{
    [DebuggerDisplay("{Mandantennummer} - {Mandantenname} Count: {yearDict.Count}")]
    public class MandantSteuerFaelle
    {
        private readonly Stamm.MandantBase mandant;
        /// <summary>
        /// Ascending by year; FirstJahr, LastJahr and the order of Ereignisse rely on this.
        /// </summary>
        private readonly SortedDictionary<int, JahresSteuerEreignisse> yearDict;
        private ReadOnlyCollection<JahresSteuerEreignisse> alles;

        internal MandantSteuerFaelle(Stamm.MandantBase mandant)
        {
            this.yearDict = new SortedDictionary<int, JahresSteuerEreignisse>();
            this.mandant = mandant;
        }

        [CLSCompliant(false)]
        public uint Mandantennummer => mandant.Nummer;

        public string Mandantenname => mandant.Name;

        public int ZustSbNummer => (int)mandant.StandardSachbearbeiter;

        /// <summary>
        /// Cached year list; AddEreignis clears it, and so does the creation of any new year.
        /// </summary>
        public ReadOnlyCollection<JahresSteuerEreignisse> Ereignisse
        {
            get
            {
                if (alles == null)
                {
                    // Snapshot in ascending year order.
                    var items = new List<JahresSteuerEreignisse>(yearDict.Values);
                    alles = items.AsReadOnly();
                }

                return alles;
            }
        }

        public bool Erledigt
        {
            get
            {
                // True for a client with no years at all; one unsettled year makes it false.
                foreach (var jzb in yearDict.Values)
                {
                    if (!jzb.Erledigt)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public bool NoPlanung
        {
            get
            {
                // True when no year has a case in Geplant, InArbeit, EndgueltigGedruckt or
                // VersendetElster; also true when there are no years.
                foreach (var jzb in yearDict.Values)
                {
                    if (jzb.HasPlanedFaelle)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public bool HasBescheide
        {
            get
            {
                foreach (var jzb in yearDict.Values)
                {
                    if (jzb.HasBescheide)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool NoBescheide
        {
            get
            {
                foreach (var jzb in yearDict.Values)
                {
                    // Keeps the year-level meaning: true if any year has at least one case without
                    // a Bescheid.
                    if (jzb.NoBescheide)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool HasFinalErklaerung
        {
            get
            {
                foreach (var jzb in yearDict.Values)
                {
                    if (jzb.HasFinalErklaerung)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool HasNotFinalErklaerung
        {
            get
            {
                foreach (var jzb in yearDict.Values)
                {
                    if (jzb.HasNotFinalErklaerung)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public DateTime FirstFristablauf
        {
            get
            {
                var x = DateTime.MinValue;

                // Same MinValue convention as the year level: settled years and years without a
                // deadline are skipped, and the earliest remaining deadline wins.
                foreach (var jzb in yearDict.Values)
                {
                    if (!jzb.Erledigt && jzb.FirstFristablauf > DateTime.MinValue)
                    {
                        if (x == DateTime.MinValue || jzb.FirstFristablauf < x)
                        {
                            x = jzb.FirstFristablauf;
                        }
                    }
                }

                return x;
            }
        }

        public int FirstJahr
        {
            get
            {
                // The first key of the sorted dictionary is the earliest year; 0 when there are no
                // years.
                foreach (var jahr in yearDict.Keys)
                {
                    return jahr;
                }

                return 0;
            }
        }

        public int LastJahr
        {
            get
            {
                int jahr = 0;

                // Walks to the last key, the latest year; years 2019, 2021 and 2022 give 2022, and
                // no years give 0.
                foreach (var key in yearDict.Keys)
                {
                    jahr = key;
                }
                
                return jahr;
            }
        }

        internal void CreatePlanung(IEnumerable<Steuerfaelle> faelle, int vonJahr, int bisJahr)
        {
            IList<Steuerfaelle> list;

            // A null list means all six kinds, Steuerfaelle.None included.
            if (faelle == null)
            {
                list = new List<Steuerfaelle>() { Steuerfaelle.Einkommensteuer, Steuerfaelle.Feststellungserklaerung, Steuerfaelle.Gewerbesteuer,
                    Steuerfaelle.Koerperschaftsteuer, Steuerfaelle.Umsatzsteuer, Steuerfaelle.None };
            }
            else
            {
                list = new List<Steuerfaelle>(faelle);
            }

            foreach (var steuerfall in list)
            {
                // Manual mode: each listed kind is planned over the range vonJahr to bisJahr.
                CreatePlanung(vonJahr, bisJahr, steuerfall, false);
            }
        }

        internal void AutoPlanung(int bisJahr)
        {
            // The vonJahr of 0 is ignored in auto mode, which starts right after the case's latest
            // year with a status.
            CreatePlanung(0, bisJahr, Steuerfaelle.Einkommensteuer, true);
            CreatePlanung(0, bisJahr, Steuerfaelle.Feststellungserklaerung, true);
            CreatePlanung(0, bisJahr, Steuerfaelle.Gewerbesteuer, true);
            CreatePlanung(0, bisJahr, Steuerfaelle.Koerperschaftsteuer, true);
            CreatePlanung(0, bisJahr, Steuerfaelle.Umsatzsteuer, true);
            CreatePlanung(0, bisJahr, Steuerfaelle.None, true);
        }

        internal void AddEreignis(ISteuerEreignis ereignis)
        {
            // Routes by the event's own year, creating that year if needed.
            GetJahr(ereignis.Jahr).Add(ereignis);
            alles = null;
        }

        internal void AddBerechnung(SteuerBerechnung berechnung)
        {
            // Creates the year if needed, then lets it pick the case by berechnung.Steuerart.
            GetJahr(berechnung.Jahr).SetBerechnung(berechnung);
        }

        private void CreatePlanung(int vonJahr, int bisJahr, Steuerfaelle steuerfall, bool auto)
        {
            SteuerFall origin = null;
            int originYear = 0;
            // Scans years ascending, so the last year whose case has a status other than None
            // wins; statuses in 2020 and 2022 give originYear 2022.
            foreach (var jyl in yearDict.Values)
            {
                var fall = jyl[steuerfall];
                var s = fall.Status;
                if (s != SteuerBerechnung.ErkStatus.None)
                {
                    origin = fall;
                    originYear = jyl.Jahr;
                }
            }

            if (auto)
            {
                // Auto mode stops when no year has a status or the latest one is already at or
                // past bisJahr.
                if (originYear >= bisJahr || origin == null)
                {
                    return;
                }
            }

            SteuerBerechnung.ErkStatus status = SteuerBerechnung.ErkStatus.None;
            // originYear is above 0 exactly when an origin was found, since years below 1900
            // cannot exist.
            if (originYear > 0)
            {
                // An active status in the origin year becomes Geplant for later years;
                // NichtGeplant carries forward as NichtGeplant in manual mode, while auto mode
                // plans nothing from it.
                switch (origin.Status)
                {
                    case SteuerBerechnung.ErkStatus.Geplant:
                    case SteuerBerechnung.ErkStatus.InArbeit:
                    case SteuerBerechnung.ErkStatus.EndgueltigGedruckt:
                    case SteuerBerechnung.ErkStatus.VersendetElster:
                        {
                            status = SteuerBerechnung.ErkStatus.Geplant;
                            break;
                        }
                    case SteuerBerechnung.ErkStatus.None:
                    case SteuerBerechnung.ErkStatus.NichtGeplant:
                    default:
                        {
                            status = SteuerBerechnung.ErkStatus.NichtGeplant;
                            if (auto)
                            {
                                return;
                            }

                            break;
                        }
                }
            }

            int vJahr;
            if (auto)
            {
                vJahr = originYear + 1;
            }
            else
            {
                vJahr = vonJahr;
            }

            // GetJahr creates every year in the range even when no status is written, so manual
            // planning without an origin still adds empty years.
            for (int y = vJahr; y <= bisJahr; ++y)
            {
                var fall = GetJahr(y)[steuerfall];
                // Only years after the origin and only cases still at None are written, so
                // existing statuses stay. Example: origin InArbeit in 2021 and AutoPlanung(2024)
                // set 2022 to 2024 to Geplant where they were None.
                if (y > originYear && originYear > 0 && status != SteuerBerechnung.ErkStatus.None && fall.Status == SteuerBerechnung.ErkStatus.None)
                {
                    fall.Status = status;
                    // Clears the flag the Status setter just raised, so carried-forward plans are
                    // not reported as user changes.
                    fall.StatusChanged = false;
                }
            }
        }

        /// <summary>
        /// Returns the year, creating and inserting it on first request; a year below 1900 throws
        /// in the JahresSteuerEreignisse constructor.
        /// </summary>
        private JahresSteuerEreignisse GetJahr(int jahr)
        {
            JahresSteuerEreignisse result;
            if (!yearDict.TryGetValue(jahr, out result))
            {
                yearDict.Add(jahr, result = new JahresSteuerEreignisse(this, jahr));
                alles = null;
            }

            return result;
        }
    }
}
