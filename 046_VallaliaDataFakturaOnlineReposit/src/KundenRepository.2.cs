using System;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebFaktura;

namespace Vallalia.Data.Faktura.Online.Repositories
{
    /// <summary>
    /// Repository für den Datenzugriff auf die Kundenstammdaten.
    /// </summary>
    public class KundenRepository : OnlineRepositoryBase, IDisposable
    {
        public KundenRepository(OnlineDataFactory dataFactory)
            : base(dataFactory)
        {
        }

        #region Abfragen
        /// <summary>
        /// Liefert alle im Mandanten dieses Users Aktiven Kunden.
        /// </summary>    
        public Kunden LoadKunden(long mandantId)
        {
            // Only active customers of the given mandant are returned by the service.
            return ResolveWebservice<FakturaServiceClient>()
                .LoadKunden(mandantId)
                .UnBox<Kunden>();
        }

        /// <summary>
        /// Liefert die Kundenstammdaten anhand der PersonenkontoId.
        /// </summary>    
        public Kunde LoadKundeFromPersonenkontoId(long persktoId)
        {
            // Looks up by personal account id, not by customer id.
            return ResolveWebservice<FakturaServiceClient>()
                .LoadKundeFromPersonenkontoId(persktoId)
                .UnBox<Kunde>();
        }

        /// <summary>
        /// Liefert die Kundenstammdaten anhand des Interessenten-Id.
        /// </summary>    
        public Kunde LoadKundeFromInteressentId(long interessentId)
        {
            // A prospect is loaded as a Kunde object, the same type used for customers.
            return ResolveWebservice<FakturaServiceClient>()
                .LoadKundeFromInteressentId(interessentId)
                .UnBox<Kunde>();
        }

        /// <summary>
        /// Löscht den Interessenten aus der Datenbank.
        /// </summary>    
        public void RemoveInteressent(Kunde kunde)
        {
            // The boxed customer is sent and nothing is returned, so the local object stays as it
            // was.
            ResolveWebservice<FakturaServiceClient>()
                .RemoveInteressent(kunde.Box<Kunde>()
                );
        }

        /// <summary>
        /// Anlegen eines neuen Naturlichen Interessentens der auf den angegebenen Mandanten mapped.
        /// </summary>       
        public Kunde CreateNewNpInteressent(long mandantId)
        {
            // Natural-person prospect, assigned to the given mandant by the service.
            return ResolveWebservice<FakturaServiceClient>()
                .CreateNewNpInteressent(mandantId)
                .UnBox<Kunde>();
        }

        /// <summary>
        /// Anlegen eines neuen Juristischen Interessentens der auf den angegebenen Mandanten mapped.
        /// </summary>     
        public Kunde CreateNewJpInteressent(long mandantId)
        {
            // Legal-entity counterpart of CreateNewNpInteressent.
            return ResolveWebservice<FakturaServiceClient>()
                .CreateNewJpInteressent(mandantId)
                .UnBox<Kunde>();
        }
        #endregion
        #region Speichern
        /// <summary>
        /// Update des angegeben Interessenten (Neuanlage, Aktualisierung, .. ) auf der Datenbank.
        /// </summary>
        /// <param name="kunde"></param>
        public Kunde Save(Kunde kunde)
        {
            // Covers both new and existing records; use the returned Kunde, which reflects the
            // stored state.
            return ResolveWebservice<FakturaServiceClient>()
               .SaveKunde(kunde.Box<Kunde>())
                .UnBox<Kunde>();
        }
        #endregion
    }
}
