/*
 * Declares a single reporting period within a year: its dates, numbered position, display texts,
 * the months and financial years it covers, and the codes editable in it. Rhythm, reported amount,
 * open amount and ZM interval can be set; everything else is read-only.
 */
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    public interface IVaMeldezeitraum
    {
        int Jahr { get; }
        DateTime Beginn { get; }
        DateTime Ende { get; }
        DateTime GueltigAb { get; }
        bool FreiwilligerRhythmuswechsel { get; }
        DateTime? NextPossibleZmRhytmusWechsel { get; }
        int Zeitraum { get; }
        string Display { get; }
        string DisplayMitJahr { get; }
        string DisplayShort { get; }
        string DisplayShortMitJahr { get; }
        List<Wirtschaftsjahr> EnthalteneWirtschaftsjahre { get; }
        List<int> EnthalteneMonate { get; }
        Kontenplan UseableKontenplan { get; }
        List<SelectableUStVaKennziffer> BearbeitbareKz { get; }
        List<SelectableZMKennziffer> BearbeitbareZMKz { get; }
        UStVARhythmus Rhythmus { get; set; }
        decimal Gemeldet { get; set; }
        decimal Offen { get; set; }
        ZMIntervall ZmIntervall { get; set; }

        /// <summary>
        /// Takes the covered financial years and the chart of accounts in one call; the interface
        /// exposes the chart again as UseableKontenplan.
        /// </summary>
        void SetEnthalteneWirtschaftsjahre(IEnumerable<Wirtschaftsjahr> wirtschaftsjahre, Kontenplan kontenplan);
    }
}
