/*
 * Builds the fixed set of booking-list columns once, keeps them in an ordered list and in a
 * dictionary keyed by identifier, and switches their Visible flags for a chosen module. Each
 * column is reachable three ways: through a named property, through the read-only List in
 * declaration order, or by identifier through GetColumn. All of these point at the same instances.
 * SetDefaultVisibilityWithFibuRep first hides every column, then turns columns on per module. Some
 * columns depend on the fiscal year, the mask settings, and two flags that LoadInfos reads from a
 * finance repository.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Vallalia.Data.Rechnungswesen.Repositories;
using DrariRia;

namespace Vallalia.Rechnungswesen.Wpf.ViewModels
{
	public sealed class BuchungenListColumnsModel
	{
		/// <summary>
		/// Holds the columns in the order of the constructor's initializer; List exposes this
		/// order.
		/// </summary>
		private readonly List<BuchungenListColumnModel> list = new List<BuchungenListColumnModel>();
		/// <summary>
		/// Maps each column's Identifier to its instance for GetColumn, using the default
		/// case-sensitive string comparer.
		/// </summary>
		private readonly Dictionary<string, BuchungenListColumnModel> dict = new Dictionary<string, BuchungenListColumnModel>();

		/// <summary>
		/// Each property is assigned inside its list element, so the property and the list entry
		/// are the same object.
		/// </summary>
		internal BuchungenListColumnsModel()
		{
			this.list = new List<BuchungenListColumnModel>
			{
				(Nummer = new BuchungenListColumnModel("nr", false, "Nr", "Buchungsnummer", 60)),
				(Ausschluss = new BuchungenListColumnModel("ausschluss", false, null, "Keine Übergabe an die Bilanz", 23)),
				(this.UStVAKorrektur = new BuchungenListColumnModel("ustvakorr", false, "UStVA", "UST-VA Korrektur", 60)),
				(UStVAMinderung = new BuchungenListColumnModel("ustvamind", false, "UStVA-Mind.", "UST-VA Minderung", 80)),
				(SondermeldungOSS = new BuchungenListColumnModel("oss", false, "OSS", "OSS (One-Stop-Shop)", 50)),
				(KorrekturZaehler = new BuchungenListColumnModel("korr", false, "Korr", "Korrekturen", 30)),
				(HasKommentare = new BuchungenListColumnModel("kom", false, null, "Kommentar / Info-Brief", 28)),
				(Betrag = new BuchungenListColumnModel("betrag", false, "Betrag", "Buchungsbetrag", 100)),
				(Ueberleitungsart = new BuchungenListColumnModel("ü-art", false, "Ü-Art", "Überleitungsart", 40)),
				(this.Steuerschluessel = new BuchungenListColumnModel("sts", false, "StS", "Steuerschlüssel", 26)),
				(Gegenkonto = new BuchungenListColumnModel("gkto", false, "G-Konto", "Gegenkonto", 70)),
				(Belegnummer = new BuchungenListColumnModel("belegnr", false, "Beleg Nr 1", "Belegnummer 1", 90)),
				(Belegdatum = new BuchungenListColumnModel("datum", false, "Datum", "Belegdatum", 70)),
				(Periodendatum = new BuchungenListColumnModel("p-datum", false, "P-Datum", "Periodendatum", 70)),
				(this.Konto = new BuchungenListColumnModel("kto", false, "Konto", "Konto", 70)),
				(Steuer = new BuchungenListColumnModel("steuerbetr", false, "Steuer", "Steuerbetrag", 60)),
				(Skonto = new BuchungenListColumnModel("skontobetr", false, "Skonto", "Skontobetrag", 60)),
				(this.Kostenstelle = new BuchungenListColumnModel("solmerex", false, "Solmerex", "Kostenstelle", 50)),
				(Kostentraeger = new BuchungenListColumnModel("ktr", false, "Ktr", "Kostenträger", 50)),
				(HasDokumente = new BuchungenListColumnModel("doks", false, null, "Dokumente in der Buchung", 23)),
				(Belegnummer2 = new BuchungenListColumnModel("belegnr2", false, "Beleg Nr 2", "Belegnummer 2", 80)),
				(Faelligdatum = new BuchungenListColumnModel("faellig", false, "fällig am", "Fälligkeitsdatum", 70)),
				(Leistungsdatum = new BuchungenListColumnModel("l-datum", false, "L-Datum", "Leistungsdatum", 70)),
				(Rechnungseingang = new BuchungenListColumnModel("r-eingang", false, "R-Eingang", "Rechnungseingang", 70)),
				(WgNummer = new BuchungenListColumnModel("wgnr", false, "WG-Nr", "Wirtschaftsgutnummer", 60)),
				(Buchungstext = new BuchungenListColumnModel("text", false, "Buchungstext", "Buchungstext", 200)),
				(UStIdNummer = new BuchungenListColumnModel("ustid", false, "USt-Id", "UST-Id Nummer", 90)),
				(UStVA13B = new BuchungenListColumnModel("ustva13b", false, "§13b UStG", "Tatbestand §13b UStG", 70))
			};
			// Dictionary.Add throws on a repeated identifier, so every identifier in the
			// initializer has to be unique.
			this.list.ForEach(x => dict.Add(x.Identifier, x));
			// None matches no case in the switch, so a new instance starts with every column
			// hidden.
			this.SetDefaultVisibility(BuchungenListModelVisibility.None);
		}
		/// <summary>
		/// Wraps the list in a read-only view on each call. The columns inside stay mutable, so
		/// callers can still change Visible.
		/// </summary>
		public ReadOnlyCollection<BuchungenListColumnModel> List { get { return this.list.AsReadOnly(); } }

		/// <summary>
		/// These get-only properties are set once in the constructor and never replaced, so
		/// references held by callers stay valid.
		/// </summary>
		public BuchungenListColumnModel Nummer { get; }
		public BuchungenListColumnModel Ausschluss { get; }
		public BuchungenListColumnModel UStVAKorrektur { get; }
		public BuchungenListColumnModel UStVAMinderung { get; }
		public BuchungenListColumnModel SondermeldungOSS { get; }
		public BuchungenListColumnModel KorrekturZaehler { get; }
		public BuchungenListColumnModel HasKommentare { get; }
		public BuchungenListColumnModel Betrag { get; }
		public BuchungenListColumnModel Ueberleitungsart { get; }
		public BuchungenListColumnModel Steuerschluessel { get; }
		public BuchungenListColumnModel Gegenkonto { get; }
		public BuchungenListColumnModel Belegnummer { get; }
		public BuchungenListColumnModel Belegdatum { get; }
		public BuchungenListColumnModel Periodendatum { get; }
		public BuchungenListColumnModel Konto { get; }
		public BuchungenListColumnModel Steuer { get; }
		public BuchungenListColumnModel Skonto { get; }
		public BuchungenListColumnModel Kostenstelle { get; }
		public BuchungenListColumnModel Kostentraeger { get; }
		public BuchungenListColumnModel HasDokumente { get; }
		public BuchungenListColumnModel Belegnummer2 { get; }
		public BuchungenListColumnModel Faelligdatum { get; }
		public BuchungenListColumnModel Leistungsdatum { get; }
		public BuchungenListColumnModel Rechnungseingang { get; }
		public BuchungenListColumnModel WgNummer { get; }
		public BuchungenListColumnModel Buchungstext { get; }
		public BuchungenListColumnModel UStIdNummer { get; }
		public BuchungenListColumnModel UStVA13B { get; }

		/// <summary>
		/// With no fiscal year, LoadInfos returns nulls. The repository-gated columns stay hidden,
		/// while HasKommentare and the settings-gated columns without a repository flag stay
		/// visible.
		/// </summary>
		public void SetDefaultVisibility(BuchungenListModelVisibility modul) { this.SetDefaultVisibilityWithFibuRep(modul, null, null, null); }
		public void SetDefaultVisibility(BuchungenListModelVisibility modul, Wirtschaftsjahr wirtschaftsjahr, BuchungMaskeSettings maskeSettings) { this.SetDefaultVisibilityWithFibuRep(modul, wirtschaftsjahr, maskeSettings, null); }
		/// <summary>
		/// The fibu repository is optional: when it is null, LoadInfos resolves and disposes its
		/// own repository. Any module value other than the three handled cases leaves all columns
		/// hidden.
		/// </summary>
		public void SetDefaultVisibilityWithFibuRep(BuchungenListModelVisibility modul, Wirtschaftsjahr wirtschaftsjahr, BuchungMaskeSettings maskeSettings, IFibuDatenRepository fibu)
		{
			// Resets every column first so each case only has to name the columns it shows;
			// columns from an earlier call do not leak through.
			this.list.ForEach(x => x.Visible = false);
			switch (modul)
			{

				case BuchungenListModelVisibility.BuchungenFibu:
				{
					// Both outputs are null when wirtschaftsjahr is null, and then no repository
					// is queried.
					this.LoadInfos(wirtschaftsjahr, fibu, out bool? isFibuAktiv, out bool? hasKommentarPrivileg);

					Nummer.Visible = true;
					Ausschluss.Visible = true;
					// Shown only when the finance mask is active and the settings do not hide it.
					// A null maskeSettings makes the right side null != true, which is true.
					// Example: isFibuAktiv true with maskeSettings null gives visible; isFibuAktiv
					// null gives hidden.
					UStVAKorrektur.Visible = isFibuAktiv == true && maskeSettings?.HideUStVAKorrekturspalte != true;
					UStVAMinderung.Visible = isFibuAktiv == true && maskeSettings?.HideUStVAMinderungspalte != true;
					SondermeldungOSS.Visible = isFibuAktiv == true && maskeSettings?.HideSondermeldungOSSSpalte != true;
					KorrekturZaehler.Visible = isFibuAktiv == true && maskeSettings?.HideKorrekturspalte != true;
					// An unknown permission, as when there is no fiscal year, defaults to showing
					// the comment column.
					HasKommentare.Visible = hasKommentarPrivileg ?? true;
					Betrag.Visible = true;
					Steuerschluessel.Visible = true;
					Gegenkonto.Visible = true;
					Belegnummer.Visible = true;
					Belegdatum.Visible = true;
					Konto.Visible = true;
					Steuer.Visible = true;
					Skonto.Visible = true;
					HasDokumente.Visible = true;
					WgNummer.Visible = true;
					Buchungstext.Visible = true;

					UStIdNummer.Visible = isFibuAktiv == true && maskeSettings?.HideUStIdNummerspalte != true;
					// Depends only on the settings. With maskeSettings null this column is visible
					// even without a fiscal year.
					UStVA13B.Visible = maskeSettings?.HideUStVA13BSpalte != true;
					// A null fiscal year compares as null == true, which is false, so the cost
					// columns and the period date stay hidden.
					Kostenstelle.Visible = wirtschaftsjahr?.Kostenstellen == true;
					Kostentraeger.Visible = wirtschaftsjahr?.Kostentraeger == true;
					Periodendatum.Visible = wirtschaftsjahr?.Periodenbuchhaltung == true;
					// The Fibu module passes true to GetIgnoreBeleg2, while both balance-sheet
					// cases pass false. Without settings, Belegnummer2 is shown.
					Belegnummer2.Visible = maskeSettings?.GetIgnoreBeleg2(true) != true;
					Leistungsdatum.Visible = isFibuAktiv == true && maskeSettings?.HideLeistungsdatumspalte != true;
					Rechnungseingang.Visible = isFibuAktiv == true && maskeSettings?.HideRechnungseingangspalte != true;
				}
				break;

				// Differs from Fibu: it shows Ueberleitungsart and none of the UStVA, OSS,
				// correction, USt-Id, §13b, service-date or invoice-receipt columns.
				case BuchungenListModelVisibility.BuchungenHandelsbilanz:
				{
					this.LoadInfos(wirtschaftsjahr, fibu, out bool? isFibuAktiv, out bool? hasKommentarPrivileg);

					Nummer.Visible = true;
					Ausschluss.Visible = true;
					HasKommentare.Visible = hasKommentarPrivileg ?? true;
					Betrag.Visible = true;
					Ueberleitungsart.Visible = true;
					Steuerschluessel.Visible = true;
					Gegenkonto.Visible = true;
					Belegnummer.Visible = true;
					Belegdatum.Visible = true;
					Konto.Visible = true;
					Steuer.Visible = true;
					Skonto.Visible = true;
					HasDokumente.Visible = true;
					WgNummer.Visible = true;
					Buchungstext.Visible = true;

					Kostenstelle.Visible = wirtschaftsjahr?.Kostenstellen == true;
					Kostentraeger.Visible = wirtschaftsjahr?.Kostentraeger == true;
					Belegnummer2.Visible = maskeSettings?.GetIgnoreBeleg2(false) != true;
				}
				break;

				// Same set as the Handelsbilanz case, except that Ausschluss stays hidden.
				case BuchungenListModelVisibility.BuchungenSteuerbilanz:
				{
					this.LoadInfos(wirtschaftsjahr, fibu, out bool? isFibuAktiv, out bool? hasKommentarPrivileg);

					Nummer.Visible = true;
					HasKommentare.Visible = hasKommentarPrivileg ?? true;
					Betrag.Visible = true;
					Ueberleitungsart.Visible = true;
					Steuerschluessel.Visible = true;
					Gegenkonto.Visible = true;
					Belegnummer.Visible = true;
					Belegdatum.Visible = true;
					Konto.Visible = true;
					Steuer.Visible = true;
					Skonto.Visible = true;
					HasDokumente.Visible = true;
					WgNummer.Visible = true;
					Buchungstext.Visible = true;

					Kostenstelle.Visible = wirtschaftsjahr?.Kostenstellen == true;
					Kostentraeger.Visible = wirtschaftsjahr?.Kostentraeger == true;
					Belegnummer2.Visible = maskeSettings?.GetIgnoreBeleg2(false) != true;
				}
				break;
			}
		}

		/// <summary>
		/// Returns false and sets column to null when the identifier is unknown; a null identifier
		/// makes TryGetValue throw.
		/// </summary>
		public bool GetColumn(string identifier, out BuchungenListColumnModel column) { return this.dict.TryGetValue(identifier, out column); }

		/// <summary>
		/// Both outputs are set to null before the early return, so callers always receive defined
		/// values.
		/// </summary>
		private void LoadInfos(Wirtschaftsjahr wirtschaftsjahr, IFibuDatenRepository fibuOpt, out bool? isFibuAktiv, out bool? hasKommentarPrivileg)
		{
			isFibuAktiv = null;
			hasKommentarPrivileg = null;
			if (wirtschaftsjahr == null) { return; }

			// If the caller supplied a repository, the using statement gets null and disposes
			// nothing, so the caller keeps ownership. Only a repository resolved here is disposed
			// at the end of the block.
			using (IFibuDatenRepository fibu = fibuOpt == null ? Vallalia.Data.DataFactoryRegistrar.ResolveRepository<IFibuDatenRepository>(null) : null)
			{
				IFibuDatenRepository fib = fibuOpt ?? fibu;

				// fibumaske
				isFibuAktiv = fib.IsFibuMaskeAktiv(wirtschaftsjahr.MandantId, wirtschaftsjahr.Endedatum);
				// The permission check returns a string through an out parameter, which is
				// discarded here; only the bool result is used.
				hasKommentarPrivileg = fib.CheckPermissionRewe(wirtschaftsjahr.MandantId, RewePermissionTypes.ReweKommentareBearbeiten, out string _);
			}
		}
	}
}
