/*
 * Implements the fiscal-year change operations by passing each one to the given FibuClientService,
 * using the current fiscal-year id from the base class where needed. Help is turned off:
 * CanShowHelp returns false and ShowHelp does nothing.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data.Dossier;
using Vallalia.ServiceModel;
using DrariRia;
using Vallalia.Rechnungswesen.Wpf;

namespace Vallalia.Rechnungswesen.UI
{
	internal sealed class FibuJahreswechselManagement : FibuJahreswechselBaseManagement
	{
		#region Felder

		private readonly FibuClientService fibuService;
		#endregion

		#region Konstruktor
		public FibuJahreswechselManagement(FibuClientService fibuService, long currentWirtschaftsjahrId)
			: base(currentWirtschaftsjahrId)
		{
			this.fibuService = fibuService;
		}
		#endregion

		#region Eigenschaften

		/// <summary>
		/// Plain storage; nothing in this class reads or sets it.
		/// </summary>
		public override long NextWirtschaftsjahrId { get; set; }
		protected internal override bool CanShowHelp { get { return false; } }

		#endregion

		#region Jahreswechsel Infos lesen
		public override bool LoadJahreswechselInfos(out Stammdaten.Wirtschaftsjahr currentWj, out Stammdaten.Wirtschaftsjahr nextWj,
													out Dictionary<SachkontoSimple, bool> bilanzkonten,
													out List<SachkontoSimple> sachkontenVortragskonten,
													out List<SachkontoSimple> debitorenVortragskonten,
													out List<SachkontoSimple> kreditorenVortragskonten,
													out bool kontenImported,
													out string errorText)
		{
			// Every out value and the return value come straight from the service.
			return fibuService.LoadFibuJahreswechselInfos(CurrentWirtschaftsjahrId, out currentWj, out nextWj, out bilanzkonten,
														  out sachkontenVortragskonten, out debitorenVortragskonten, out kreditorenVortragskonten, out kontenImported, out errorText);
		}
		#endregion

		#region Jahreswechsel durchführen
		public override bool DoJahreswechsel(FibuJahreswechselSettings settings, out string errorText)
		{
			return fibuService.DoFibuJahreswechsel(settings, out errorText);
		}

		public override void SaveJahreswechselKontenSelection(long mandantId, DateTime stichtag, Dictionary<long, bool> kontenIdSelection)
		{
			// A null selection is rejected before the service is called.
			if (kontenIdSelection == null)
				throw new ArgumentNullException(nameof(kontenIdSelection));

			fibuService.SaveFibuJahreswechselKontenSelection(mandantId, stichtag, kontenIdSelection);
		}
		#endregion
		#region Hilfe
		protected internal override void ShowHelp()
		{
			return;
		}
		#endregion Hilfe
	}
}
