/*
 * Declares the master settings a Mandant carries for the advance return: extension and SVZ flags,
 * last report and next period, consolidation roles with Hauptmandant and Nebenmandanten, tax
 * accounts, VAT id, date-bound tax obligations and adviser data.
 */
using Vallalia.Rechnungswesen;
using Vallalia.Steuern;
using DrariRia;
using System.Collections.Generic;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    public interface IVaStamm
    {
        bool UStVaFristverlaengerung { get; set; }
        bool UStVaSVZErgebnis { get; set; }
        UStVASecondMeldung LetzteMeldung { get; set; }
        VaMeldezeitraum NextMeldeZeitraum { get; set; }
        bool IsUStVaKonsoHauptmandant { get; set; }
        bool IsZMKonsoHauptmandant { get; set; }
        IList<UStVAKonslidierung> KonsoNebenMandantenSettings { get; set; }
        /// <summary>
        /// Nebenmandanten are keyed by a long id.
        /// </summary>
        Dictionary<long, VaMandant> Nebenmandanten { get; set; }
        bool IsUStVaNebenmandant { get; set; }
        UStVAKonslidierung KonsoHauptmandantSetting { get; set; }
        VaMandant Hauptmandant { get; set; }
        bool HasKonsolidierung { get; set; }
        UStVAKonten UStVaKonten { set; get; }
        /// <summary>
        /// This is the only read-only member, so callers can't assign it like the rest.
        /// </summary>
        bool UStVaKontenKomplett { get; }
        string UStId { get; set; }
        StichtagZuordnungCollection<Steuerpflicht> Steuerpflichten { get; set; }
        BeraterdatenBase Berater { get; set; }
    }
}
