/*
 * Declares the contract for Sachbearbeiter records: creation, loading in several scopes, saving,
 * deletion and uniqueness checks for number, initials and linked Kontakt. Both
 * DeleteSachbearbeiter overloads return a string rather than a bool. The extended
 * SaveSachbearbeiter takes an adresscode, a standard firma ID, a license flag and a dictionary of
 * IOldSbFirmenData, and it also returns a string.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data.Stammdaten.Models;
using DrariRia;
using System.Threading;

namespace Vallalia.Data.Stammdaten.Repositories
{
	public interface ISachbearbeiterRepository : IRepository
	{
		#region Standard

		Sachbearbeiter CreateNewSachbearbeiter();

		string DeleteSachbearbeiter(Sachbearbeiter sb);

		string DeleteSachbearbeiter(List<Sachbearbeiter> sbs);

		string GetCurrentSachbearbeiterName();

		List<Sachbearbeiter> LoadForCurrentUser(bool includeDeleted, bool includeNoRole);
		Sachbearbeiter LoadSachbearbeiter(long id);
		Sachbearbeiter LoadFull(long id);
		List<Sachbearbeiter> LoadAllSachbearbeiter();

		List<Sachbearbeiter> LoadSachbearbeiter();

		void SaveSachbearbeiter(Sachbearbeiter sachbearbeiter);

		string SaveSachbearbeiter(Sachbearbeiter sachbearbeiter, bool syncToOld, string adresscode, long stdFirmaId, bool isEtlLic, Dictionary<long, IOldSbFirmenData> kitlInfos);
		/// <summary>
		/// Checks the number within one firma and returns the ID of the existing entry through
		/// existingId.
		/// </summary>
		bool IsNummerUsed(int nummer, long firmaId, out long existingId);
		DateTime GetLastImportDate();
		bool CheckAdresscode(string accessPfad, string adresscode);
		bool CheckIfAnySachbearbeiterWithSolmerexOrKtrExists();
		bool CheckIfKontaktIsAlreadyInOtherSb(long sachbearbeiterId, long personId, CancellationToken token = new CancellationToken());
		bool CheckIfInitialenAlreadyExist(long sachbearbeiterId, string initialen, CancellationToken token = new CancellationToken());
		void StartLoadOldSbData(int sbNr, OldSbFirmenData oldSbFirmenData);

		#endregion

	}
}
