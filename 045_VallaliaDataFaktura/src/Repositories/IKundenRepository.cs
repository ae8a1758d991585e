#region

using System;
using System.IO;
using Vallalia.Data.Faktura.Models;
using DrariRia;

#endregion

namespace Vallalia.Data.Faktura.Repositories
{
    /// <summary>
    /// Kunden and Interessenten share the Kunde type.
    /// </summary>
    public interface IKundenRepository : IRepository, IDisposable
    {
        /// <summary>
        ///     Lädt zu der angegebenen Mandant-Id alle Kunden (Personenkonten), die nicht gesperrt sind.
        /// </summary>
        /// <param name="mandantId"> Die Mandant-Id </param>
        /// <returns></returns>
        Kunden LoadKunden(long mandantId);

        /// <summary>
        ///     Lädt einen Kunden zu der übergebenen Person-Konto-Id
        /// </summary>
        /// <param name="persktoId"></param>
        /// <param name="standardnettotage"></param>
        /// <returns></returns>
        Kunde LoadKundeFromPersonenkontoId(long persktoId, short standardnettotage);

        /// <summary>
        ///     Lädt den Kunden von der Interessent-Id
        /// </summary>
        /// <param name="interessentId"></param>
        /// <param name="standardnettotage"></param>
        /// <returns></returns>
        Kunde LoadKundeFromInteressentId(long interessentId, short standardnettotage);

        /// <summary>
        /// The argument must be an Interessent, not a posted customer account.
        /// </summary>
        void RemoveInteressent(Kunde kunde);

        /// <summary>
        /// Erstellt einen neuen Kunden-Interessent im Rechnungswesen für NP
        /// </summary>
        /// <param name="mandantId"></param>
        /// <returns></returns>
        Kunde CreateNewNpInteressent(long mandantId);

        /// <summary>
        /// Erstellt einen neuen Kunden-Interessent im Rechnungswesen für JP
        /// </summary>
        /// <param name="mandantId"></param>
        /// <returns></returns>
        Kunde CreateNewJpInteressent(long mandantId);

        /// <summary>
        /// Use the returned Kunde, since saving can assign ids.
        /// </summary>
        Kunde Save(Kunde kunde);

        /// <summary>
        /// The returned stream belongs to the caller, who must dispose it.
        /// </summary>
        Stream CreateTorderelDebitorenExport(Mandant mandant, int datevberaternummer, int datevmandantennummer, Wirtschaftsjahr wirtschaftsjahr);
    }
}
