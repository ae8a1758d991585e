/*
 * Contract through which workflow code reaches shared master data and session state without
 * knowing how it is stored. It covers the online flag, areas, banks, countries, users and the
 * logged-in user, the current company and its privileges, ledger accounts, creditors and debtors
 * for a key date, tax keys, document extraction, licence checks and starting the search.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Vallalia.Lizenzen;
using Vallalia.Rechnungswesen;
using Vallalia.Security;
using DrariRia;

namespace Vallalia.Workflow
{
	public interface ICommonDataModel
	{
		bool OnlineMode { get; }

		IList<IBereich> Bereiche { get; }
		ICollection<Bank> Banken { get; }
		ICollection<Land> Laender { get; }
		List<string> GetCities(string isoCode2, string postleitzahl);

		/// <summary>
		/// The key type is a nullable string, so the returned map may hold a user under a null key.
		/// </summary>
		IDictionary<string?, IWorkflowUser> GetAllusers();

		IWorkflowUser GetUser(string dbKennung);

		IWorkflowUser GetUser(long id, bool isWebUser);
		IWorkflowUser GetUser(BaseObject baseObject);
		IWorkflowUser LoggedInUser { get; }
		WorkflowFirma CurrentFirma { get; }
		WorkflowPrivilege FirmaPrivileges { get; }
		WorkflowPrivilege GetMandantPrivileges(long mandantId);
		WorkflowPrivilege GetMandantPrivileges(IWorkflowUser user, long mandantId);

		HashSet<IWorkflowUser> GetRechnungPrueferForMandant(long mandantId, IEnumerable<IWorkflowUser> candidates);
		/// <summary>
		/// The reload flag lets a caller ask for fresh data instead of anything an implementation
		/// already holds.
		/// </summary>
		Dictionary<long, KontoModel> LoadSachkontenMandant(Wirtschaftsjahr wirtschaftsjahr, bool reload);
		Kreditoren LoadKreditoren(long mandantId, DateTime stichtag);
		Debitoren LoadDebitoren(long mandantId, DateTime stichtag);
		Wirtschaftsjahr GetAktuellesFibuWirtschaftsjahr(Mandant mandant);
		void LoadMandantDetails(MandantContainer mandant, MandantDaten details, CancellationToken cancellationToken = default);
		Dictionary<long, SteuerschluesselModel> GetSteuerschluessels(long kontenplanId);
		SteuerschluesselModel GetSteuerschluessel(long kontenplanId, long stsId);
		string ExtractDocument(WorkflowObjekt workflowObjekt);
		LicenseCheckResult CheckLicence(WorkflowLicence license);

		/// <summary>
		/// Callers can test this before calling ExecVallaliaSearch.
		/// </summary>
		bool CanExecVallaliaSearch { get; }

		void ExecVallaliaSearch();
	}
}
