/*
 * Contract for an owner of a booking balance model. It is told which property of the model
 * changed, can store pending changes, reports whether anything changed, and lists unsaved OPOS
 * payment plans and paid OPOS entries for an account id.
 */
using System.Collections.Generic;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Rechnungswesen.BusinessObjects.DatenModelle;
using Vallalia.Rechnungswesen.BusinessObjects.Kasse;
using Vallalia.Rechnungswesen.BusinessObjects.ZahlungsVerkehr;
using Konto = Vallalia.Rechnungswesen.Konto;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [PublicAPI]
    public interface INotifyBuchung
    {
        /// <summary>
        /// propertyName names the property of the passed model that changed.
        /// </summary>
        [PublicAPI]
        void OnBuchungChanged(BuchungBilanzModel buchungBilanzModel, string propertyName);

        // ReSharper disable once UnusedMemberInSuper.Global
        [PublicAPI] BuchungBilanzModel BuchungBilanz { get; set; }

        void Store();

        bool IsChanged { get; }

        IList<OposZahlungsplan> GetUnsavedOposZahlungsPlaeneForKonto(long kontoId);

        IEnumerable<(long, BuchungZusatzinfoOpos)> GetPayedOposForKonto(long kontoId);
    }
}
