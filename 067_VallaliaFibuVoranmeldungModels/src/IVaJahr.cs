/*
 * Declares the contract for one year of the advance return: its bounds, its reporting periods for
 * the advance return and the ZM, a financial year tied to a call-up date, display texts and the
 * codes that can be edited. The period lists are read-only here, and the three Set methods are the
 * only declared members that take period or code input.
 */
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    public interface IVaJahr
    {
        int Jahr { get; set; }
        DateTime Beginn { get; }
        DateTime Ende { get; }
        List<VaMeldezeitraum> MeldeZeitraeumeImJahr { get; }
        DateTime CallupStichtag { get; }
        Wirtschaftsjahr CallUpWirtschaftsjahr { get; }
        bool IsCallUpWirtschaftsjahrAbeichend { get; }
        List<VaMeldezeitraum> MeldeZeitraeumeImAbweichendenCallupWirtschaftsjahr { get; }
        List<VaMeldezeitraum> ZMMeldeZeitraeumeImJahr { get; }
        string Display { get; }
        string DisplayShort { get; }
        List<Wirtschaftsjahr> EnthalteneWirtschaftsjahre { get; }
        UStVaKennziffer KzAbzugDauerfristverlaengerung { get; set; }
        UStVaKennziffer KzErgaenzendeAngaben { get; set; }
        ZMKennziffer KzMonatlich { get; }
        ZMKennziffer KzWiderruf { get; }
        ZMKennziffer KzBerichtigteAnmeldung { get; }
        List<(UStVARhythmus rhythmus, DateTime beginn)> UStVaRhythmen { get; }
        List<(UStVARhythmus rhythmus, DateTime beginn)> ZMRhythmen { get; }

        /// <summary>
        /// Receives the manually editable codes, keyed by a long id, together with the
        /// deadline-extension flag in a single call.
        /// </summary>
        void SetBearbeitbareKennzeichen(Dictionary<long, UStVaKennziffer> manuellBearbeitbareKennziffern, bool hasFristverlaengerung);
        /// <summary>
        /// Both period setters take (rhythm, start date) pairs, the same tuple shape that
        /// UStVaRhythmen and ZMRhythmen expose.
        /// </summary>
        void SetMeldezeitraeume(IEnumerable<(UStVARhythmus rhythmus, DateTime beginn)> rhythmen);
        void SetZMMeldezeitraeume(IEnumerable<(UStVARhythmus rhythmus, DateTime beginn)> rhythmen);
    }
}
