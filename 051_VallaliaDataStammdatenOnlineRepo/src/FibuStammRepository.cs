/*
 * Reads accounting master data from a FibuServiceClient resolved through ResolveWebservice in each
 * method: Wirtschaftsjahre, Kontenpläne, DavonPositionen, Buchung text blocks and the user's
 * display name. Each method forwards its arguments unchanged. Replies are unwrapped with
 * TransportCompressor.UnBox into the declared type, except the bool from IsActivePostgresFibu and
 * the string from GetUserDisplayName, which are returned as they come. The class keeps no fields,
 * so every call goes to the service again.
 */
using System;
using System.Collections.Generic;
using Vallalia.BusinessObjects;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using Vallalia.Data.Online.WebFibu;
using DrariRia;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
	public class FibuStammRepository : OnlineRepositoryBase, IFibuStammRepository
	{
		public FibuStammRepository(OnlineDataFactory dataFactory) : base(dataFactory)
		{
		}

		#region Wirtschaftsjahr

		/// <summary>
		/// fallbackBilanz and loadKontenplan reach the service unchanged; which year counts as
		/// current is decided there.
		/// </summary>
		public Wirtschaftsjahr GetCurrentFibuWirtschaftsjahr(long mandantId, bool fallbackBilanz, bool loadKontenplan)
		{
			return TransportCompressor.UnBox<Wirtschaftsjahr>(ResolveWebservice<FibuServiceClient>().GetCurrentFibuWirtschaftsjahr(mandantId, fallbackBilanz, loadKontenplan));
		}

		public Wirtschaftsjahr GetWirtschaftsjahr(long mandantId, long id, bool loadKontenplan)
		{
			return TransportCompressor.UnBox<Wirtschaftsjahr>(ResolveWebservice<FibuServiceClient>().GetWirtschaftsjahr(mandantId, id, loadKontenplan));
		}

		public Wirtschaftsjahr GetWirtschaftsjahrByDate(long mandantId, DateTime date, bool loadKontenplan)
		{
			return TransportCompressor.UnBox<Wirtschaftsjahr>(ResolveWebservice<FibuServiceClient>().GetWirtschaftsjahrByDate(mandantId, date, loadKontenplan));
		}

		/// <summary>
		/// Maps to the service operation IsFibuMaskeAktiv for the given wirtschaftsjahrId, and its
		/// bool is returned without UnBox.
		/// </summary>
		public bool IsActivePostgresFibu(long wirtschaftsjahrId)
		{
			return ResolveWebservice<FibuServiceClient>().IsFibuMaskeAktiv(wirtschaftsjahrId);
		}

		#endregion Wirtschaftsjahr

		#region Kontenplan

		public Kontenplan GetKontenplan(long id)
		{
			return TransportCompressor.UnBox<Kontenplan>(ResolveWebservice<FibuServiceClient>().GetKontenplan(id));
		}

		/// <summary>
		/// A null mandantId is passed to the service as null rather than being replaced by a
		/// default.
		/// </summary>
		public IList<Kontenplan> GetKontenplaene(long? mandantId)
		{
			return TransportCompressor.UnBox<IList<Kontenplan>>(ResolveWebservice<FibuServiceClient>().GetKontenplaene(mandantId));
        }

        #endregion Kontenplan

        #region DavonPositionen

        /// <summary>
        /// The reply is unwrapped into a dictionary keyed by int.
        /// </summary>
        public Dictionary<int, DavonPositionen> GetDavonPositionen()
        {
            return TransportCompressor.UnBox<Dictionary<int, DavonPositionen>>(ResolveWebservice<FibuServiceClient>().GetDavonPositionen());
        }

        #endregion DavonPositionen

        #region Textbausteine

        public IList<BuchungTextbaustein> GetTextbausteineArchiv(ArchivKennzeichnen archivKz)
		{
			return TransportCompressor.UnBox<IList<BuchungTextbaustein>>(ResolveWebservice<FibuServiceClient>().GetTextbausteineArchiv(archivKz));
		}

		public IList<BuchungTextbaustein> GetTextbausteineMandant(long mandantId, bool includeArchiv)
		{
			return TransportCompressor.UnBox<IList<BuchungTextbaustein>>(ResolveWebservice<FibuServiceClient>().GetTextbausteineMandant(mandantId, includeArchiv));
		}

		#endregion Textbausteine

		public string GetUserDisplayName()
		{
			return ResolveWebservice<FibuServiceClient>().GetUserDisplayName();
		}
	}
}
