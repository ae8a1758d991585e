/*
 * Booking contract adding a temporary Guid and extra data to IBuchungBase; UStVAMinderung and
 * SondermeldungOSS each come with a settable Loaded flag, so callers can tell whether the value
 * has been loaded.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
    public interface IBuchung : IBuchungBase
    {
        Guid TemporaryGuid { get; set; }

        #region Buchungszusatzdaten

        BuchungBilanzZusatzBetraege ZusatzBetraege { get; }
        BuchungZusatzinfo ZusatzInfo { get; }
        long WirtschaftsgutHbId { get; set; }
        long WirtschaftsgutSbId { get; set; }
        BuchungInfoUStVAMinderung UStVAMinderung { get; set; }
        bool UStVAMinderungLoaded { get; set; }
        BuchungSondermeldungOSSSimple SondermeldungOSS { get; set; }
        bool SondermeldungOSSLoaded { get; set; }
        List<int> UStVAKorrekturZeitraumKorrektur { get; set; }
        bool HasKommentare { get; set; }
        bool HasInfoBriefKommentare { get; set; }
        bool ChangedDatas { get; }

        #endregion
    }
}
