/*
 * Represents one UStVA reporting period (a month, a quarter, a year, or an undefined sum) from its
 * rhythm, start, end and year. The constructor derives the period number, the months it contains
 * and the display texts once, through SetValues. The period also holds the Kennziffern that can be
 * edited for it. These lists are refilled from saved manual entries, and the Abzug Dauerfrist
 * selection is cleared in the year's other periods. Fiscal years are added through
 * SetEnthalteneWirtschaftsjahre, which skips duplicates and keeps the latest chart of accounts.
 */
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    [Serializable]
    [DebuggerDisplay("{Zeitraum} {Beginn.ToShortDateString()} {Ende.ToShortDateString()} {Rhythmus}")]
    public class VaMeldezeitraum : IVaMeldezeitraum
    {
        private readonly List<Wirtschaftsjahr> _enthalteneWirtschaftsjahre;

        public VaMeldezeitraum(UStVARhythmus rhythmus, DateTime start, DateTime ende, int jahr,
            DateTime gueltigAb = default) // default: 088 UStVASecondWerteManager builds quarters without a start date
        {
            _enthalteneWirtschaftsjahre = new List<Wirtschaftsjahr>();
            BearbeitbareKz = new List<SelectableUStVaKennziffer>();
            BearbeitbareZMKz = new List<SelectableZMKennziffer>();
            Jahr = jahr;
            Rhythmus = rhythmus;
            Beginn = start;
            Ende = ende;
            GueltigAb = gueltigAb;
            // SetValues reads Rhythmus, Beginn and Ende, so it must run after they are assigned.
            // Changing Rhythmus later through its setter does not recompute Zeitraum,
            // EnthalteneMonate or the display texts.
            SetValues();
        }

        public int Jahr { get; }
        public DateTime Beginn { get; }
        public DateTime Ende { get; }

        public int Zeitraum { get; private set; }
        public string Display { get; private set; }
        public string DisplayMitJahr { get; private set; }

        public DateTime GueltigAb { get; }
        /// <summary>
        /// Gives GueltigAb plus one year, or null when GueltigAb was left at its default of
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? NextPossibleZmRhytmusWechsel
        {
            get { return GueltigAb != DateTime.MinValue ? GueltigAb.AddYears(1) : (DateTime?)null; }
        }
        public bool FreiwilligerRhythmuswechsel { get; }
        public List<Wirtschaftsjahr> EnthalteneWirtschaftsjahre => _enthalteneWirtschaftsjahre;

        public List<int> EnthalteneMonate { get; private set; }
        public List<SelectableUStVaKennziffer> BearbeitbareKz { get; }

        public List<SelectableZMKennziffer> BearbeitbareZMKz { get; }

        public UStVARhythmus Rhythmus { get; set; }

        public decimal Gemeldet { get; set; }
        public decimal Offen { get; set; }
        /// <summary>
        /// Fiscal years build up across calls and are matched by Id, so passing the same year twice
        /// stores it once. The chart of accounts is replaced on each call, so the last call wins.
        /// </summary>
        public void SetEnthalteneWirtschaftsjahre(IEnumerable<Wirtschaftsjahr> wirtschaftsjahre,
            Kontenplan kontenplan)
        {
            foreach (var wj in wirtschaftsjahre)
            {
                if (!_enthalteneWirtschaftsjahre.Exists(x => x.Id == wj.Id))
                {
                    _enthalteneWirtschaftsjahre.Add(wj);
                }
            }

            UseableKontenplan = kontenplan;
        }

        public Kontenplan UseableKontenplan { get; private set; }

        public ZMIntervall ZmIntervall { get; set; }

        public string DisplayShort { get; private set; }

        public string DisplayShortMitJahr { get; private set; }

        /// <summary>
        /// Every value is derived from the month of Ende. Beginn is used only in display texts.
        /// </summary>
        private void SetValues()
        {
            switch (Rhythmus)
            {
                case UStVARhythmus.Undefined:
                    // An undefined rhythm stands for a sum: Zeitraum 0 and no months.
                    // DisplayMitJahr and both short texts stay null.
                    Zeitraum = 0;
                    Display = "Summe";
                    EnthalteneMonate = new List<int>();
                    break;

                case UStVARhythmus.Quartal:
                    // The quarter comes from the end month: an Ende in May gives Zeitraum 2 and
                    // months 4, 5 and 6.
                    if (1 <= Ende.Month && Ende.Month <= 3)
                    {
                        this.Zeitraum = 1;
                        this.EnthalteneMonate = new List<int> { 1, 2, 3 };
                    };
                    if (4 <= Ende.Month && Ende.Month <= 6)
                    {
                        this.Zeitraum = 2;
                        this.EnthalteneMonate = new List<int> { 4, 5, 6 };
                    };
                    if (7 <= Ende.Month && Ende.Month <= 9)
                    {
                        this.Zeitraum = 3;
                        this.EnthalteneMonate = new List<int> { 7, 8, 9 };
                    };
                    if (10 <= Ende.Month && Ende.Month <= 12)
                    {
                        this.Zeitraum = 4;
                        this.EnthalteneMonate = new List<int> { 10, 11, 12 };
                    };
                    // Beginn is shown with its actual day, so a period that starts mid-quarter
                    // displays that day, not the first of the quarter.
                    Display = $"{Zeitraum}. Quartal ({Beginn:dd.MM.} - {Ende:dd.MM.})";
                    DisplayMitJahr = $"{Zeitraum}. Quartal ({Beginn:dd.MM.} - {Ende:dd.MM.yyyy})";
                    DisplayShort = $"Q{Zeitraum} ({Beginn:dd.MM.} - {Ende:dd.MM.})";
                    DisplayShortMitJahr = $"Q{Zeitraum} ({Beginn:MM.yy} - {Ende:MM.yy})";
                    break;

                case UStVARhythmus.Jahr:
                    // A year always reports Zeitraum 12 with all twelve months. DisplayShort and
                    // DisplayShortMitJahr are not set here.
                    this.Zeitraum = 12;
                    this.EnthalteneMonate = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
                    Display = $"{Beginn:dd.MM.} - {Ende.ToShortDateString()}";
                    DisplayMitJahr = Display;
                    break;

                case UStVARhythmus.Monat:
                default:
                    // Month and any unlisted rhythm use the end month: an Ende in March gives
                    // Zeitraum 3. The MMMM and MMM formats produce month names in the current
                    // culture.
                    this.Zeitraum = Ende.Month;
                    this.EnthalteneMonate = new List<int> { Ende.Month };
                    Display = $"{Ende:MMMM}";
                    DisplayMitJahr = $"{Ende:MMMM yyyy}";
                    DisplayShort = $"{Ende:MMM.}";
                    DisplayShortMitJahr = $"{Ende:MMM. yy}";
                    break;
            }
        }

        /// <summary>
        /// Copies saved manual entries onto the editable Kennziffern with the same number. Numbers
        /// not present in BearbeitbareKz are ignored, and empty input returns at once.
        /// </summary>
        public void UpdateBearbeitbareKzFromMeldung(IEnumerable<UStVASecondMeldungManuelleKz> _uStVASecondMeldungManuelleKz, VaJahr vaJahr)
        {
            if (!_uStVASecondMeldungManuelleKz.Any())
            {
                return;
            }

            foreach (var meldungManuelleKz in _uStVASecondMeldungManuelleKz)
            {
                var kz = BearbeitbareKz.FirstOrDefault(x => x.Kennziffer.Kennziffer == meldungManuelleKz.Kz);

                if (kz != null)
                {
                    // The more specific types are tested first. The last branch matches any other
                    // entry, since kz is already a SelectableUStVaKennziffer.
                    if (kz is SelectableUStVaKennzifferAbzugDauerfrist kzOne)
                    {
                        kzOne.SetSelected(meldungManuelleKz.IsSelected);
                        // When the Dauerfrist deduction is selected here, it is cleared in every
                        // other period of the year, matched by a different Rhythmus or Zeitraum,
                        // so it stays selected only in this one.
                        if (kzOne.IsSelected)
                        {
                            foreach (var meldeZeitraum in vaJahr.MeldeZeitraeumeImJahr)
                            {
                                if (meldeZeitraum.Rhythmus != Rhythmus || meldeZeitraum.Zeitraum != Zeitraum)
                                {
                                    var old = meldeZeitraum.BearbeitbareKz.FirstOrDefault(x =>
                                        x.Kennziffer.Kennziffer == vaJahr.KzAbzugDauerfristverlaengerung.Kennziffer);
                                    if (old != null)
                                    {
                                        old.IsSelected = false;
                                    }
                                }
                            }
                        }
                    }
                    else if (kz is SelectableUStVaKennzifferErgaenzende kzThree)
                    {
                        kzThree.Angabe = meldungManuelleKz.Angabe;
                    }
                    else if (kz is SelectableUStVaKennziffer kzTwo)
                    {
                        kzTwo.IsSelected = meldungManuelleKz.IsSelected;
                    }
                }
            }
        }

        /// <summary>
        /// The ZM counterpart only copies the selection state. Unlike the UStVA variant, it takes
        /// no Angabe and does not touch other periods.
        /// </summary>
        public void UpdateBearbeitbareKzFromZMMeldung(IEnumerable<UStVASecondMeldungManuelleKz> _uStVASecondMeldungManuelleKz)
        {
            if (!_uStVASecondMeldungManuelleKz.Any())
            {
                return;
            }

            foreach (var meldungManuelleKz in _uStVASecondMeldungManuelleKz)
            {
                var kz = BearbeitbareZMKz.FirstOrDefault(x => x.Kennziffer.Kennziffer == meldungManuelleKz.Kz);

                if (kz != null)
                {
                    if (kz is SelectableZMKennziffer kzOne)
                    {
                        kzOne.SetSelected(meldungManuelleKz.IsSelected);
                    }
                }
            }
        }
    }
}
