/*
 * Serves as the abstract base for booking management of one Mandant and one Wirtschaftsjahr. Both
 * are fixed in the constructor, and subclasses supply nearly all loading, saving, lookup and
 * comment operations through abstract members. The main concrete logic is CreateNew. It builds a
 * prefilled BuchungBilanz from the current context, optionally copies fields from another booking,
 * and then adjusts those copied fields according to MaskeSettings. Two events, ZeitraumBisChanged
 * and KommentareSettingsChanged, are raised only through their On methods, so subclasses decide
 * when to signal changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.BusinessObjects;
using Vallalia.Core.UI.Abstractions;
using Vallalia.Data;
using Vallalia.Data.Stammdaten;
using Vallalia.Korrespondenz;
using Vallalia.Rechnungswesen.Kommentare;
using Vallalia.Validierung;
using Vallalia.Data.Rechnungswesen;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Rechnungswesen.Maske;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Implements three interfaces at once, so a single subclass instance acts as the document,
	/// booking and comment manager for the same Mandant.
	/// </summary>
	public abstract class BuchungBaseManagement : BuchungDokumenteWindowManager.IBuchungDokumente, IBuchungBaseManagement, IKommentareManagement
	{
		public abstract bool HasVerrechnungskonten { get; }

		public abstract bool IsFibuMaskeAktiv { get; }

		/// <summary>
		/// Instanziiert das Buchungsmaskenmanagement
		/// </summary>
		public abstract IBuchungMaskeBaseManagement CreateMaskeManagement([NotNull] IWin32Window owner, BuchungMaskeKeys keys,
			BuchungBilanzBase buchung);

		public abstract void SaveBuchungBilanzDokument(BuchungBilanz umb, String file, DokumentHerkunft herkunft);
		public abstract void RemoveBuchungBilanzDokument(long buchungBilanzId, long dokBaseId, string deleteComment);
		public abstract void AsyncLoadDokumentContent(long dokumentId, ReadFromStream readFromStream, object readFromStreamUserState);
		public abstract bool HasDokumentFibuPrivileg(long mandantId, bool checkDelete);
		public abstract bool HasDokumentAbschlussPrivileg(long mandantId, bool checkDelete);

		public abstract IDataFactory DataFactory { get; }

		public abstract BuchungMaskeSettings MaskeSettings { get; }

		protected BuchungBaseManagement([NotNull] DrariRia.Mandant mandant, [NotNull] DrariRia.Wirtschaftsjahr wirtschaftsjahr)
		{
			// Both arguments are checked for null before anything else. Mandant is get-only and
			// cannot change afterwards, while Wirtschaftsjahr has a protected setter so subclasses
			// can switch the fiscal year later.
			Mandant = mandant ?? throw new ArgumentNullException("mandant");
			Wirtschaftsjahr = wirtschaftsjahr ?? throw new ArgumentNullException("wirtschaftsjahr");
		}

		/// <summary>
		/// Stammdaten: Mandant
		/// </summary>
		public DrariRia.Mandant Mandant { get; }

		/// <summary>
		/// Yields false when Mandant or its flag is null; after construction Mandant cannot be
		/// null.
		/// </summary>
		public bool IsSkyMasterInUse => Mandant?.TeilnahmeSkyMaster ?? false;

		/// <summary>
		/// Beinhaltet das gerade ausgewählte/im Mandantenmanagement geöffnete Wirtschaftsjahr
		/// </summary>
		public DrariRia.Wirtschaftsjahr Wirtschaftsjahr { get; protected set; }

		/// <summary>
		/// Both licence flags are non-virtual and return a constant false, so subclasses cannot
		/// change them.
		/// </summary>
		public bool LizenzCogitax => false;

		public bool LizenzVallalia => false;

		/// <summary>
		/// CreateNew reads this value as the default Belegdatum whenever no source booking is
		/// given.
		/// </summary>
		public abstract DateTime ZeitraumBis { get; set; }

		/// <summary>
		/// ZeitraumBis hat sich geändert.
		/// </summary>
		public event EventHandler ZeitraumBisChanged;

		/// <summary>
		/// Zeitraum bis Änderung
		/// </summary>
		protected virtual void OnZeitraumBisChanged(EventArgs e)
		{
			// The null-conditional invoke means nothing happens when no handler is attached.
			ZeitraumBisChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Erzeugt einen UStVAGenerator für das aktuelle Wirtschaftsjahr.
		/// </summary>
		public abstract Vallalia.Rechnungswesen.UStVA.UStVAGenerator CreateUStVAGenerator();

		public abstract Buchungdetail LoadBuchungDetail(long buchungId);
		public abstract BuchungTKonten LoadBuchungTKonten(long buchungId);

		public abstract BuchungBilanz LoadBuchung(long buchungId);

		public abstract Dictionary<long, Vallalia.Kanzlei.Dokument> LoadBuchungDokumente(long buchungId);

		/// <summary>
		/// The limit is unsigned, so callers cannot pass a negative count.
		/// </summary>
		public abstract List<KeyValuePair<DateTime, string>> LoadLastBuchungstexte(DateTime belegDatum, BuchungBilanzTypen typ,
			BuchungswertKennzeichen kennzeichen, long kontoId, uint limit);

		public abstract Dictionary<long, KontenAbstimmung> LoadAbstimmungen(long wirtschaftsjahrId, IEnumerable<long> buchungIds);
		public abstract Dictionary<long, BuchungKorrektur> LoadKorrekturen(long mandantId, BuchungBilanzTypen typ,
			IEnumerable<long> buchIds, bool mitTeilbuchungen);

		public abstract Dictionary<long, Kontowert> LoadKontenwerteKumuliert(IEnumerable<long> kontenIds, long mandantId, long wirtschaftsjahrId, KontenwertArt art);

		public abstract Dictionary<long, Sachkonto> LoadSachkonten(IEnumerable<long> kontenIds, bool loadKtoNrZuordnungen);

		public abstract IEnumerable<SachkontoSimple> GetSachkonten(Kontenfunktionen kontenfunktion);

		public abstract void ReloadWirtschaftsgueter();

		public abstract Dictionary<long, Konto> CheckLoadKonten(IEnumerable<long> kontenIds, bool reload);

		public abstract Dictionary<long, DrariRia.Mandant> CheckLoadMandanten(IEnumerable<long> mandantIds);

		public abstract IEnumerable<DrariRia.Wirtschaftsjahr> CheckLoadWirtschaftsjahre(DrariRia.Mandant mandant);

		public abstract Dictionary<long, DrariRia.Land> CheckLoadLaender(IEnumerable<long> landIds);

		public abstract SortedDictionary<DateTime, decimal> CheckLoadEuroUmrechnungskurse(string isoWaehrung);

		public abstract Dictionary<long, Steuerschluessel> CheckLoadSteuerschluessel(IEnumerable<long> stsIds);

		public abstract List<KeyValuePair<long, KontenTypen>> SearchKonto(string searchText);

		/// <summary>
		/// Builds the result in three steps: validate the type and kind combination, fill defaults
		/// from Mandant, Wirtschaftsjahr and ZeitraumBis, then overlay fields from copyFrom. When
		/// disbaledSettings is false, the mask settings then increase or clear the copied Beleg
		/// numbers, cost fields and text.
		/// </summary>
		public virtual BuchungBilanz CreateNew(BuchungBilanzTypen buchungstyp, BuchungswertKennzeichen buchungsart,
			BuchungBilanzBase copyFrom, bool copyFromNotGKonto, bool disbaledSettings)
		{
			// Only Finanzbuchhaltung restricts the kind: it accepts just EB or JVZ and throws
			// before any object is built. Every other booking type accepts any kind.
			if (buchungstyp == BuchungBilanzTypen.Finanzbuchhaltung && buchungsart != BuchungswertKennzeichen.EB
				&& buchungsart != BuchungswertKennzeichen.JVZ)
			{
				throw new ArgumentException("Für die Fibu ist als Buchungsart nur EB oder JVZ möglich.", "buchungsart");
			}

			// SbExport is true only for Normal and Finanzbuchhaltung. Ueberleitungsart is Hb only
			// for Normal; every other type, Finanzbuchhaltung included, gets FIBU. Every new
			// booking starts as Soll with source Dialogerfassung.
			var res = new BuchungBilanz
			{
				MandantId = Mandant.Id,
				WirtschaftsjahrId = Wirtschaftsjahr.Id,
				Typ = buchungstyp,
				Quelle = Buchungsquellen.Dialogerfassung,
				Belegdatum = this.ZeitraumBis,
				BetragTyp = buchungsart,
				SollHaben = SollHabenKennzeichen.Soll,
				SbExport = buchungstyp == BuchungBilanzTypen.Normal || buchungstyp == BuchungBilanzTypen.Finanzbuchhaltung,
				Ueberleitungsart = buchungstyp == BuchungBilanzTypen.Normal
					? BuchungUeberleitungsarten.Hb
					: BuchungUeberleitungsarten.FIBU
			};

			if (buchungstyp == BuchungBilanzTypen.Finanzbuchhaltung)
			{
				// Only Finanzbuchhaltung bookings receive an empty UStVA correction period list
				// here.
				res.UStVAKorrekturZeitraumKorrektur = new List<int>();
			}

			if (copyFrom != null)
			{
				// Copying overwrites the defaults, so the source's Belegdatum replaces the
				// ZeitraumBis date set above.
				res.KontoId = copyFrom.KontoId;
				// When copyFromNotGKonto is true, the contra account is left unset.
				if (!copyFromNotGKonto) res.GKontoId = copyFrom.GKontoId;
				res.Belegdatum = copyFrom.Belegdatum;
				res.Belegnummer = copyFrom.Belegnummer;
				res.Belegnummer2 = copyFrom.Belegnummer2;
				res.KostenstelleId = copyFrom.KostenstelleId;
				res.KostentraegerId = copyFrom.KostentraegerId;
				res.Zusatztext = copyFrom.Zusatztext;

				// Settings apply only to a copy, only when disbaledSettings is false and only when
				// MaskeSettings is not null. Each flag is queried with isFibu, so
				// Finanzbuchhaltung bookings and other types read separate settings.
				if (!disbaledSettings && MaskeSettings != null)
				{
					var isFibu = res.Typ == BuchungBilanzTypen.Finanzbuchhaltung;
					// The increase happens only when the source Id is nonzero. A source with Id 0
					// leaves the copied Belegnummer unchanged, even if the setting is on.
					if (MaskeSettings.GetIncreaseBeleg1(isFibu) && copyFrom.Id != 0)
					{
						// The second argument picks the field to increase: false acts on
						// Belegnummer here, and true acts on Belegnummer2 further down.
						BuchungUtils.IncreaseBeleg(res, false);
					}
					// Removing takes precedence over increasing for Belegnummer2. If both settings
					// are on, the field ends up empty and is not increased.
					if (MaskeSettings.GetRemoveBeleg2(isFibu))
					{
						res.Belegnummer2 = string.Empty;
					}
					else if (MaskeSettings.GetIncreaseBeleg2(isFibu) && copyFrom.Id != 0)
					{
						BuchungUtils.IncreaseBeleg(res, true);
					}
					if (MaskeSettings.GetRemoveKostenstelle(isFibu))
					{
						// Cost centre and cost unit are cleared together by setting both to 0; no
						// setting clears only one of them.
						res.KostenstelleId = 0;
						res.KostentraegerId = 0;
					}
					if (MaskeSettings.GetRemoveText(isFibu))
					{
						res.Zusatztext = string.Empty;
					}
				}
			}

			// Set last, after all assignments above, so the returned booking reports Changed as
			// false even though it has been prefilled.
			res.Changed = false;
			return res;
		}

		public abstract void SetStatistik(int featureNr);

		public abstract string GetDisplayKonto(long kontoId, bool bezeichnung);

		public abstract string GetDisplaySteuerschluessel(long stsId, bool bezeichnung,
			DateTime stichtag, long kontenplanId);

		public abstract string GetDisplayKostenstelleTraeger(long solmerexKtrId, bool bezeichnung);

		public abstract string GetDisplayWirtschaftsgut(long wirtschaftsgutId, bool bezeichnung);

		public abstract List<BuchungBilanzSeperated> CreateBuchungenSeparat(BuchungBilanz hb, bool teilBuchungenMitHauptbuchungen);

		public abstract BuchungKontenzuweisungen GetKontenZuweisung(BuchungBilanzBase buchung, bool mitEb, bool trueOposFalseSkonto);
		public abstract int CountOposBuchungen(long mandantid, long kontoid, string belegnummer, DateTime belegdatum,
			bool belegdatumDifferent);

		public abstract int IstUStVAMinderungMoeglich(BuchungBilanzBase buchung, out UStVAMinderungKonten minderungFuer);

		public abstract int IstUStVAMinderungGesetzt(long buchungId);

		public abstract void SpeichernUStVAMinderung(BuchungBilanzBase buchung, int kennziffer,
			UStVAMinderungKonten minderungFuer, long stornierteBuchungId);

		public abstract void LoeschenUStVAMinderung(long buchungId);

		public abstract bool IsRapUrsprungsbuchung(long buchungId);

		/// <summary>
		/// Sucht nach Wirtschaftsjahr zu Mandant und Stichtag.
		/// </summary>
		public abstract DrariRia.Wirtschaftsjahr FindWirtschaftsjahr(DrariRia.Mandant mandant, DateTime stichtag);

		public abstract long FindIdKostenstelleTraeger(long kstktrnr, bool isKostentraeger);
		public abstract long FindIdSteuerschluessel(int stsnr);
		public abstract long FindIdKonto(string ktonr, bool isIndexnummer);
		public abstract long FindImportableArchivKontoForMandant(DrariRia.Wirtschaftsjahr wirtschaftsjahr, string ktoNr, out bool isHauptKonto);

		/// <summary>
		/// Prüfung der übergebenen USt IdNr.
		/// </summary>
		public abstract Boolean PruefenUStIdNummerAuslaendisch(String idNummer, long idNummerPersonId, out String ergebnistext, out Int16 ergebnis, out String pdfDatei);

		public abstract Sachkonto SaveSachkonto(Sachkonto konto);

		public abstract Personenkonto SavePersonenkonto(Personenkonto konto);

		/// <summary>
		/// Kopiert das Archivkonto auf den Mandanten und liefert die KontoId des Mandantenkontos zurück. Wenn das Mandantenkonto bereits existiert, wird es zurückgeliefert.
		/// </summary>
		/// <param name="mandantId">Ein Mandant</param>
		/// <param name="archivKontoId">Ein Archivkonto</param>
		public abstract long CopyArchivKontoToMandant(long mandantId, long archivKontoId);

		/// <summary>
		/// Batch form keyed by booking id, working on ids within one Mandant, Wirtschaftsjahr, type
		/// and kind. The overload below checks a single booking and returns the main and split
		/// bookings through out parameters.
		/// </summary>
		public abstract Dictionary<long, KeyValuePair<long, List<long>>> IsSplittVerbund(long mandantId, long wirtschaftsjahrId,
			BuchungBilanzTypen typ, BuchungswertKennzeichen betragTyp, IEnumerable<long> buchungIds);

		/// <param name="hauptbuchung">Hauptbuchung</param>
		/// <param name="splittBuchungen">Splittbuchungen</param>
		public abstract Boolean IsSplittVerbund(BuchungBilanz buchung, out BuchungBilanz hauptbuchung, out List<BuchungBilanz> splittBuchungen);

		public abstract Dictionary<BuchungBilanz, string> IsInAltSpecialBuchung(IEnumerable<BuchungBilanz> buchungen);

		/// <param name="mandantId">ID des Mandanten</param>
		/// <param name="loadDeleted">Soll auch gelöschte laden</param>
		/// <returns>Dauerbuchungswerte</returns>
		public abstract Dictionary<long, DauerbuchungBilanz> LoadDauerbuchungen(long mandantId, bool loadDeleted);

		/// <summary>
		/// This overload selects by fiscal year, while the one above selects by Mandant id and can
		/// include deleted entries.
		/// </summary>
		public abstract Dictionary<long, DauerbuchungBilanz> LoadDauerbuchungen(DrariRia.Wirtschaftsjahr wirtschaftsjahr);

		public abstract Dictionary<long, RechnungsabgrenzungBilanz> LoadRechnungsabgrenzungen(long mandantId, bool loadDeleted);

		public abstract Dictionary<long, RechnungsabgrenzungBilanz> LoadRechnungsabgrenzungen(DrariRia.Wirtschaftsjahr wirtschaftsjahr,
			bool loadUrsprungsbuchungen);

		/// <summary>
		/// Speichert ExternBuchungen.
		/// </summary>
		public abstract Dictionary<Guid, List<ExternBuchung>> SaveExternBuchungen(IEnumerable<ExternBuchungArgs> buchungen,
			out Dictionary<Guid, List<string>> fehler);

		public abstract DauerbuchungBilanz CreateExtendedDauerbuchung(DauerbuchungBilanz dauerbuchung);

		/// <summary>
		/// Hauptbuchung als Aktiviert kennzeichnen (nur Dauer und Rap)
		/// </summary>
		public abstract void SaveAktivierungsbuchungLink(BuchungBilanz dbOrRb, BuchungBilanz aktivierungsbuchung);

		/// <summary>
		/// Lade Buchungen.
		/// </summary>
		public abstract Dictionary<long, BuchungBilanz> LoadBuchungen(long mandantId, DateTime beginn, DateTime ende,
			IEnumerable<BuchungswertKennzeichen> buchungsarten, bool loadTeilbuchungen, IEnumerable<long> kontenIds);

		public abstract Dictionary<long, long> LoadBuchungsnummern(IEnumerable<long> buchungIds);

		public abstract DateTime KommentareStichtag
		{
			get;
		}

		public abstract IEnumerable<DrariRia.Wirtschaftsjahr> KommentareWirtschaftsjahrAuswahl
		{
			get;
		}

		/// <summary>
		/// An explicit interface implementation, reachable only through IKommentareManagement; it
		/// always reports the Mandant fixed in the constructor.
		/// </summary>
		long IKommentareManagement.MandantId => Mandant.Id;

		/// <summary>
		/// Defaults to the current Wirtschaftsjahr, so it follows any change a subclass makes
		/// through the protected setter unless overridden.
		/// </summary>
		public virtual DrariRia.Wirtschaftsjahr KommentareWirtschaftsjahr => Wirtschaftsjahr;

		public abstract bool CheckKommentarePermission(bool edit, out string deniedMessage);

		public abstract bool IsLoadedKommentare(long wirtschaftsjahrId, BuchungSearchDates buchungSearchDate,
			GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, params long[] zuordnungObjektIds);
		public abstract GliederungKontoKommentarCollection GetKommentare(DrariRia.Wirtschaftsjahr wirtschaftsjahr,
			BuchungSearchDates buchungSearchDate, GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, params long[] zuordnungObjektIds);
		public abstract List<GliederungKontoKommentar> LoadKommentarHistory(long kommentarId);
		/// <summary>
		/// Uses params, so one call can save any number of comments, including none.
		/// </summary>
		public abstract void SaveKommentare(params GliederungKontoKommentar[] kommentare);
		public abstract void ClearKommentareCache(long wirtschaftsjahrId,
			GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId);

		public abstract Dictionary<GliederungKontoKommentar.ReweKommentarConfigKey, object> LoadKommentareSettings();
		public abstract void SaveKommentareSettings(params KeyValuePair<GliederungKontoKommentar.ReweKommentarConfigKey, object>[] settings);
		public event System.ComponentModel.PropertyChangedEventHandler KommentareSettingsChanged;
		/// <summary>
		/// This raiser is public and virtual, unlike OnZeitraumBisChanged, so code outside the
		/// class can trigger the event too. With no subscribers the null-conditional invoke does
		/// nothing.
		/// </summary>
		public virtual void OnKommentareSettingsChanged(System.ComponentModel.PropertyChangedEventArgs e)
		{
			KommentareSettingsChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Returns object, so callers must cast the result according to the zuordnung value they
		/// passed.
		/// </summary>
		public abstract object GetKommentarObject(GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId);
	}
}
