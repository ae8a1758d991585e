using Vallalia;
namespace DrariRia.Update.Konten
{
#if Kanzlei
	using Vallalia.Kanzlei;
#endif
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
#if !Kanzlei
	using Vallalia.Common;
#endif
	using Vallalia.Rechnungswesen;
	using System.Data.Common;
	using System.Diagnostics;

    [EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class KontenImporter : SachkontenManager
	{
		private readonly List<long> importablePlaene;
		private readonly Dictionary<Data.Kontenplan, Vallalia.Rechnungswesen.Kontenplan> kontenplaene;
		private readonly Dictionary<Data.DavonPosition, DavonPositionen> davonPositionen;
		private readonly Dictionary<ArchivKennzeichnen, Dictionary<Data.SachkontoDaten, Sachkonto>> sachkonten;
		private readonly Dictionary<ArchivKennzeichnen, Dictionary<Data.SachkontoDatenZeitraumsdaten, Sachkontodaten>> sachkontenZeitraumsdaten;
		private readonly Dictionary<ArchivKennzeichnen, Dictionary<Data.Steuerschluessel, Steuerschluessel>> steuerschluessel;

		public KontenImporter(ManagerPool pool)
			: base(pool)
		{
			this.importablePlaene = new List<long>();
			this.kontenplaene = new Dictionary<Data.Kontenplan, Kontenplan>();
			this.davonPositionen = new Dictionary<Data.DavonPosition, DavonPositionen>();
			this.sachkonten = new Dictionary<ArchivKennzeichnen, Dictionary<Data.SachkontoDaten, Sachkonto>>();
			this.sachkonten.Add(ArchivKennzeichnen.Vallalia, new Dictionary<Data.SachkontoDaten, Sachkonto>());
			this.sachkonten.Add(ArchivKennzeichnen.Kanzlei, new Dictionary<Data.SachkontoDaten, Sachkonto>());
			this.sachkontenZeitraumsdaten = new Dictionary<ArchivKennzeichnen, Dictionary<Data.SachkontoDatenZeitraumsdaten, Sachkontodaten>>();
			this.sachkontenZeitraumsdaten.Add(ArchivKennzeichnen.Vallalia, new Dictionary<Data.SachkontoDatenZeitraumsdaten, Sachkontodaten>());
			this.sachkontenZeitraumsdaten.Add(ArchivKennzeichnen.Kanzlei, new Dictionary<Data.SachkontoDatenZeitraumsdaten, Sachkontodaten>());
			this.steuerschluessel = new Dictionary<ArchivKennzeichnen, Dictionary<Data.Steuerschluessel, Steuerschluessel>>();
			this.steuerschluessel.Add(ArchivKennzeichnen.Vallalia, new Dictionary<Data.Steuerschluessel, Steuerschluessel>());
			this.steuerschluessel.Add(ArchivKennzeichnen.Kanzlei, new Dictionary<Data.Steuerschluessel, Steuerschluessel>());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public KontenImporter(string laufwerk)
			: base(laufwerk)
		{
			this.importablePlaene = new List<long>();
			this.kontenplaene = new Dictionary<Data.Kontenplan, Kontenplan>();
			this.davonPositionen = new Dictionary<Data.DavonPosition, DavonPositionen>();
			this.sachkonten = new Dictionary<ArchivKennzeichnen, Dictionary<Data.SachkontoDaten, Sachkonto>>();
			this.sachkonten.Add(ArchivKennzeichnen.Vallalia, new Dictionary<Data.SachkontoDaten, Sachkonto>());
			this.sachkonten.Add(ArchivKennzeichnen.Kanzlei, new Dictionary<Data.SachkontoDaten, Sachkonto>());
			this.sachkontenZeitraumsdaten = new Dictionary<ArchivKennzeichnen, Dictionary<Data.SachkontoDatenZeitraumsdaten, Sachkontodaten>>();
			this.sachkontenZeitraumsdaten.Add(ArchivKennzeichnen.Vallalia, new Dictionary<Data.SachkontoDatenZeitraumsdaten, Sachkontodaten>());
			this.sachkontenZeitraumsdaten.Add(ArchivKennzeichnen.Kanzlei, new Dictionary<Data.SachkontoDatenZeitraumsdaten, Sachkontodaten>());
			this.steuerschluessel = new Dictionary<ArchivKennzeichnen, Dictionary<Data.Steuerschluessel, Steuerschluessel>>();
			this.steuerschluessel.Add(ArchivKennzeichnen.Vallalia, new Dictionary<Data.Steuerschluessel, Steuerschluessel>());
			this.steuerschluessel.Add(ArchivKennzeichnen.Kanzlei, new Dictionary<Data.Steuerschluessel, Steuerschluessel>());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void StartImport(KontenFileDatas fileDatas, IEnumerable<long> importablePlaene)
		{
			if (fileDatas == null)
				throw new ArgumentNullException("fileDatas");
			if (importablePlaene == null)
				throw new ArgumentNullException("importablePlaene");

			this.importablePlaene.Clear();
			this.importablePlaene.AddRange(importablePlaene);
			if (this.importablePlaene.Count == 0)
				return;

			using (DbTransaction transaction = this.Connection.StartTransaction())
			{
				SaveKontenplaene(fileDatas);
				SaveDavonPositionen(fileDatas);

				Dictionary<string, long> vallaliaSachkonten;
				SaveSachkonten(fileDatas, out vallaliaSachkonten);

				Dictionary<int, long> vallaliaSts;
				SaveSteuerschluessel(fileDatas, out vallaliaSts);

				UpdateSachkontoSteuerschluessel(ArchivKennzeichnen.Vallalia);

				string strError;
				this.CheckInvalidOldIndexNumbers_1798_1799(ArchivKennzeichnen.Kanzlei, 0L, false, false, out strError);
				if (SaveSachkontenTurkey(fileDatas, vallaliaSachkonten))
				{
					SaveSteuerschluesselTurkey(fileDatas, vallaliaSts);
					UpdateSachkontoSteuerschluessel(ArchivKennzeichnen.Kanzlei);
				}

				if (transaction != null)
					transaction.Commit();
			}
		}

		private bool IsValidKontenplan(Data.Kontenplan kontenplan)
		{
			if (kontenplan == null)
				throw new ArgumentNullException("kontenplan");

			if (!this.importablePlaene.Contains(kontenplan.Nummer))
				return false;

			return kontenplan.IsValidKontenplan(this.Laufwerk);
		}

		private bool IsValidSachkonto(Data.SachkontoDaten konto)
		{
			if (konto == null)
				throw new ArgumentNullException("konto");

			foreach (Data.Kontenplan kontenplan in konto.Konten.Keys)
			{
				if (IsValidKontenplan(kontenplan))
				{
					string kontonummer = konto.Konten[kontenplan];
					if (!string.IsNullOrEmpty(kontonummer) && kontonummer != "0")
						return true;
				}
			}

			return false;
		}

		private void SaveKontenplaene(KontenFileDatas fileDatas)
		{
			Dictionary<long, Vallalia.Rechnungswesen.Kontenplan> vallaliaKontenplaene = LoadKontenplaene();

			#region kontenplaene create/update
			//zuerst Memory Objekte anlegen/ändern um desses mit vorhandenen Objekten vergleichen zu können
			foreach (Data.Kontenplan plan in fileDatas.Kontenplaene.Values)
			{
				Vallalia.Rechnungswesen.Kontenplan kontenplan;
				if (vallaliaKontenplaene.TryGetValue(plan.Nummer, out kontenplan) || IsValidKontenplan(plan))
				{
					if (kontenplan == null)
						kontenplan = new Vallalia.Rechnungswesen.Kontenplan();

					kontenplan.Nummer = plan.Nummer;
					kontenplan.Bezeichnung = plan.Bezeichnung;
					kontenplan.Stellen = plan.StellenSachkonten;
					kontenplan.LizProg = plan.LizProg;
					kontenplan.LizUnterProg = plan.LizUnterProg;

					this.kontenplaene.Add(plan, kontenplan);
				}
			}

			GetManager<KontenplanManager>().SaveKontenplaene(this.kontenplaene.Values);
			vallaliaKontenplaene = LoadKontenplaene();
			#endregion kontenplaene create/update

			#region kontenplaene UpdateSachkonten
			foreach (Data.Kontenplan plan in fileDatas.Kontenplaene.Values)
			{
				Vallalia.Rechnungswesen.Kontenplan kontenplan;
				Vallalia.Rechnungswesen.Kontenplan aehnlichKontenplan;
				if (IsValidKontenplan(plan) && plan.AehnlichKontenplan != 0 && vallaliaKontenplaene.TryGetValue(plan.Nummer, out kontenplan) && vallaliaKontenplaene.TryGetValue(plan.AehnlichKontenplan, out aehnlichKontenplan))
				{
					if (kontenplan.AehnlichKontenplanId != aehnlichKontenplan.Id)
					{
						kontenplan.AehnlichKontenplanId = aehnlichKontenplan.Id;
						GetManager<KontenplanManager>().SaveKontenplan(kontenplan);
					}
				}
			}
			#endregion kontenplaene UpdateSachkonten
		}

		private void SaveDavonPositionen(KontenFileDatas fileDatas)
		{
			Dictionary<int, DavonPositionen> vallaliaDavonPositionen = LoadDavonPositionen();
			LoadDavonPositionenLanguages(vallaliaDavonPositionen.Values, false);

			#region Memory Objekte anlegen/ändern um desses mit vorhandenen Objekten vergleichen zu können
			foreach (Data.DavonPosition davonPosition in fileDatas.DavonPositionen.Values)
			{
				DavonPositionen vallaliaDavonPosition;
				if (!vallaliaDavonPositionen.TryGetValue(davonPosition.Nummer, out vallaliaDavonPosition))
					vallaliaDavonPosition = new DavonPositionen();

				vallaliaDavonPosition.DavonNr = davonPosition.Nummer;
				vallaliaDavonPosition.DavonText = davonPosition.Text;
				vallaliaDavonPosition.Anzeige = davonPosition.Anzeige;
				vallaliaDavonPosition.AnzeigeAbGroesse = davonPosition.AnzeigeAbGroesse;
				vallaliaDavonPosition.AnzeigeAusnahmeRf = davonPosition.AnzeigeAusnahmeRf;
				vallaliaDavonPosition.BilRUG = davonPosition.BilRUG;
				vallaliaDavonPosition.DavonTextLanguages.Clear();

				foreach (string culture in davonPosition.DavonTextLanguages.Keys)
					vallaliaDavonPosition.DavonTextLanguages.Add(culture, davonPosition.DavonTextLanguages[culture]);

				this.davonPositionen.Add(davonPosition, vallaliaDavonPosition);
			}

			SaveDavonPositionen(this.davonPositionen.Values);
			#endregion Memory Objekte anlegen/ändern um desses mit vorhandenen Objekten vergleichen zu können
		}

		private void SaveSachkonten(KontenFileDatas fileDatas, out Dictionary<string, long> vallaliaSachkonten)
		{
			ArchivKennzeichnen archiv = ArchivKennzeichnen.Vallalia;
			Sachkonten vallaliaSachkontenArchiv = LoadSachkontenArchiv(archiv);
			if (vallaliaSachkontenArchiv.Count > 0)
			{
				LoadSachkontodatenDavonPositionen(vallaliaSachkontenArchiv);
				LoadKontenzuordnungen(vallaliaSachkontenArchiv);
			}
			DateTime min = DateTime.FromOADate(0.0);

			#region sachkonten create/update
			//zuerst Memory Objekte anlegen/ändern um desses mit vorhandenen Objekten vergleichen zu können
			foreach (Data.SachkontoDaten sachkonto in fileDatas.Sachkonten.Values)
			{
				if (IsValidSachkonto(sachkonto))
				{
					Sachkonto vallaliaSachkonto = vallaliaSachkontenArchiv.FindKontoByIdxNr(sachkonto.Nummer);
					if (vallaliaSachkonto == null)
						vallaliaSachkonto = new Sachkonto();

					#region Konto
					vallaliaSachkonto.Nummer = sachkonto.Nummer;
					vallaliaSachkonto.Fachbereich = sachkonto.Fachbereich;
					vallaliaSachkonto.ArchivKz = archiv;
					vallaliaSachkonto.BeginnKonto = sachkonto.Beginn > min ? sachkonto.Beginn : DateTime.MinValue;
					vallaliaSachkonto.EndeKonto = sachkonto.Ende > min ? sachkonto.Ende : DateTime.MinValue;
					vallaliaSachkonto.Buchungssperre = sachkonto.Buchungssperre;
					vallaliaSachkonto.Kontenart = sachkonto.Kontenart;
					vallaliaSachkonto.AnzeigeOpos = sachkonto.AnzeigeOpos;
					vallaliaSachkonto.Konteninfo = sachkonto.Konteninfo;
					vallaliaSachkonto.Menge = sachkonto.Menge;
					vallaliaSachkonto.MengeNachkomma = sachkonto.MengeNachkomma;
					vallaliaSachkonto.Anlag = sachkonto.Anlag;
					vallaliaSachkonto.Funktion = sachkonto.Funktion;
					vallaliaSachkonto.Kontenklasse = sachkonto.Klasse;
					vallaliaSachkonto.Gegenstandswerte43 = sachkonto.Gegenstandswerte43;
					vallaliaSachkonto.GegenstandswerteBilanz = sachkonto.GegenstandswerteBilanz;
					vallaliaSachkonto.BelegOnline = sachkonto.BelegOnline;
					vallaliaSachkonto.KKEEntwZuord = sachkonto.KKEEntwZuord;
					vallaliaSachkonto.Fakturarelevanz = sachkonto.FakturaRelevanz;
					vallaliaSachkonto.IsWorkflowVisible = sachkonto.IsWorkflowVisible;
					#endregion Konto

					#region Daten
					foreach (Data.SachkontoDatenZeitraumsdaten sachkontenConto in sachkonto.Sachkontodaten)
					{
						Sachkontodaten vallaliaSachkontenConto = vallaliaSachkonto.GetDaten(sachkontenConto.GueltigAb);
						if (vallaliaSachkontenConto == null)
							vallaliaSachkontenConto = vallaliaSachkonto.AddDaten(sachkontenConto.GueltigAb);

						vallaliaSachkontenConto.BezeichnungFibu = sachkontenConto.BezeichnungFibu;
						vallaliaSachkontenConto.BezeichnungJAB = sachkontenConto.BezeichnungJAB;
						vallaliaSachkontenConto.BezeichnungFremd = sachkontenConto.BezeichnungFremd;
						vallaliaSachkontenConto.Saldenkontrolle = sachkontenConto.Saldenkontrolle;
						vallaliaSachkontenConto.BilanzGuv = sachkontenConto.BilanzGuv;
						vallaliaSachkontenConto.BilanzGuv43 = sachkontenConto.BilanzGuv43;
						vallaliaSachkontenConto.Jahreswechsel = sachkontenConto.Jahreswechsel;
						vallaliaSachkontenConto.Privatkonto = sachkontenConto.Privatkonto;
						vallaliaSachkontenConto.Steuerbereich = sachkontenConto.Steuerbereich;

						#region CanUpdate
						if ((sachkontenConto.CanUpdate & KontenFileDatas.CanUpdate.BezeichnungFremdJAB) != 0)
							vallaliaSachkontenConto.BezeichnungFremdJAB = sachkontenConto.BezeichnungFremdJAB;
						if ((sachkontenConto.CanUpdate & KontenFileDatas.CanUpdate.UmbKontoProzent) != 0)
							vallaliaSachkontenConto.UmbKontoProzent = sachkontenConto.UmbKontoProzent;
						if ((sachkontenConto.CanUpdate & KontenFileDatas.CanUpdate.UmbKontoTyp) != 0)
							vallaliaSachkontenConto.UmbKontoTyp = sachkontenConto.UmbKontoTyp;

						if ((sachkontenConto.CanUpdate & KontenFileDatas.CanUpdate.Abstimmen) != 0)
							vallaliaSachkontenConto.Abstimmen = sachkontenConto.Abstimmen;
						if ((sachkontenConto.CanUpdate & KontenFileDatas.CanUpdate.Verdichtung) != 0)
							vallaliaSachkontenConto.Verdichtung = sachkontenConto.Verdichtung;
						
						if ((sachkontenConto.CanUpdate & KontenFileDatas.CanUpdate.KontobezeichnungErweitert) != 0)
							vallaliaSachkontenConto.KontobezeichnungErweitert = sachkontenConto.KontobezeichnungErweitert;
						if ((sachkontenConto.CanUpdate & KontenFileDatas.CanUpdate.WaehrungIsoAlpha) != 0)
							vallaliaSachkontenConto.WaehrungIsoAlpha = sachkontenConto.WaehrungIsoAlpha;
						if ((sachkontenConto.CanUpdate & KontenFileDatas.CanUpdate.Selektion) != 0)
							vallaliaSachkontenConto.Selektion = sachkontenConto.Selektion;

						if ((sachkontenConto.CanUpdate & KontenFileDatas.CanUpdate.IgnoreUstVa) != 0)
							vallaliaSachkontenConto.KeineUstVaZuordnung = sachkontenConto.IgnoreUstVa;
						#endregion CanUpdate

						#region DavonPositionen
						vallaliaSachkontenConto.DavonPositionenLoaded = true;
						foreach (Data.DavonPosition dav in sachkontenConto.DavonPositionen)
							vallaliaSachkontenConto.AddDavonPosition(this.davonPositionen[dav]);
						#endregion DavonPositionen

						this.sachkontenZeitraumsdaten[archiv].Add(sachkontenConto, vallaliaSachkontenConto);
					}
					#endregion Daten

					#region Kontenzuordnungen
					vallaliaSachkonto.KontenzuordnungLoaded = true;
					foreach (Data.Kontenplan kontenplan in fileDatas.Kontenplaene.Values)
					{
						if (IsValidKontenplan(kontenplan))
						{
							string kontonummer;
							if (!sachkonto.Konten.TryGetValue(kontenplan, out kontonummer))
								kontonummer = string.Empty;
							vallaliaSachkonto.SetKontonummer(0, kontenplan.Nummer, kontonummer);

							Data.KontenplanZuordnung kontenzuordnung;
							if (sachkonto.KontenZuordnungen.TryGetValue(kontenplan, out kontenzuordnung))
							{
								Sachkonto.Zuordnung konto;
								if ((konto = vallaliaSachkonto.FindKontozuordnung(kontenplan.Nummer)) != null)
								{
									konto.BezeichnungFibu = kontenzuordnung.BezeichnungFibu;
									konto.BezeichnungJAB = kontenzuordnung.BezeichnungJAB;
									konto.BezeichnungFremd = kontenzuordnung.BezeichnungFremd;
									konto.BezeichnungFremdJAB = kontenzuordnung.BezeichnungFremdJAB;
								}
							}
						}
					}
					#endregion Kontenzuordnungen

					this.sachkonten[archiv].Add(sachkonto, vallaliaSachkonto);
				}
			}

			#region kontodaten update
			foreach (Data.SachkontoDatenZeitraumsdaten fileDaten in this.sachkontenZeitraumsdaten[archiv].Keys)
			{
				Sachkontodaten vallaliaDaten = this.sachkontenZeitraumsdaten[archiv][fileDaten];
				if (fileDaten.HauptKonto != null)
				{
					Sachkonto vallaliaSachkonto;
					if (this.sachkonten[archiv].TryGetValue(fileDaten.HauptKonto, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.HauptKontoId))
						vallaliaDaten.HauptKonto = vallaliaSachkonto;
				}
                else
                {
                    vallaliaDaten.HauptKontoId = 0;
                }

				if (fileDaten.KonsoKonto != null)
				{
					Sachkonto vallaliaSachkonto;
					if (this.sachkonten[archiv].TryGetValue(fileDaten.KonsoKonto, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.KonsoKontoId))
						vallaliaDaten.KonsoKonto = vallaliaSachkonto;
				}
                else
                {
                    vallaliaDaten.KonsoKontoId = 0;
                }

				if (fileDaten.EbKonto != null)
				{
					Sachkonto vallaliaSachkonto;
					if (this.sachkonten[archiv].TryGetValue(fileDaten.EbKonto, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.EbKontoId))
						vallaliaDaten.EbKonto = vallaliaSachkonto;
				}
                else
                {
                    vallaliaDaten.EbKontoId = 0;
                }

				if (fileDaten.KontoAutoUmb != null)
				{
					Sachkonto vallaliaSachkonto;
					if (this.sachkonten[archiv].TryGetValue(fileDaten.KontoAutoUmb, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.KontoAutoUmbId))
						vallaliaDaten.KontoAutoUmb = vallaliaSachkonto;
				}
                else
                {
                    vallaliaDaten.KontoAutoUmbId = 0;
                }

				if (fileDaten.KontoLfdAfa != null)
				{
					Sachkonto vallaliaSachkonto;
					if (this.sachkonten[archiv].TryGetValue(fileDaten.KontoLfdAfa, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.KontoLfdAfAId))
						vallaliaDaten.KontoLfdAfA = vallaliaSachkonto;
				}
                else
                {
                    vallaliaDaten.KontoLfdAfAId = 0;
                }

				if (fileDaten.KontoSonderafa != null)
				{
					Sachkonto vallaliaSachkonto;
					if (this.sachkonten[archiv].TryGetValue(fileDaten.KontoSonderafa, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.KontoSonderAfAId))
						vallaliaDaten.KontoSonderAfA = vallaliaSachkonto;
				}
                else
                {
                    vallaliaDaten.KontoSonderAfAId = 0;
                }

				if (fileDaten.KontoFoerdermittel != null)
				{
					Sachkonto vallaliaSachkonto;
					if (this.sachkonten[archiv].TryGetValue(fileDaten.KontoFoerdermittel, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.KontoFoerdermittelId))
						vallaliaDaten.KontoFoerdermittel = vallaliaSachkonto;
				}
                else
                {
                    vallaliaDaten.KontoFoerdermittelId = 0;
                }

				if (fileDaten.Interimskonto != null)
				{
					Sachkonto vallaliaSachkonto;
					if (this.sachkonten[archiv].TryGetValue(fileDaten.Interimskonto, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.InterimskontoId))
						vallaliaDaten.Interimskonto = vallaliaSachkonto;
				}
                else
                {
                    vallaliaDaten.InterimskontoId = 0;
                }

				#region CanUpdate
				if ((fileDaten.CanUpdate & KontenFileDatas.CanUpdate.UmbKonto) != 0)
				{
					if (fileDaten.UmbKonto != null)
					{
						Sachkonto vallaliaSachkonto;
						if (this.sachkonten[archiv].TryGetValue(fileDaten.UmbKonto, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.UmbKontoId))
							vallaliaDaten.UmbKonto = vallaliaSachkonto;
					}
                    else
                    {
                        vallaliaDaten.UmbKontoId = 0;
                    }
				}

				if ((fileDaten.CanUpdate & KontenFileDatas.CanUpdate.InterimskontoDebitor) != 0)
				{
					if (fileDaten.InterimskontoDebitor != null)
					{
						Sachkonto vallaliaSachkonto;
						if (this.sachkonten[archiv].TryGetValue(fileDaten.InterimskontoDebitor, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.InterimskontoDebitorId))
							vallaliaDaten.InterimskontoDebitor = vallaliaSachkonto;
					}
                    else
                    {
                        vallaliaDaten.InterimskontoDebitorId = 0;
                    }
				}

				if ((fileDaten.CanUpdate & KontenFileDatas.CanUpdate.InterimskontoKreditor) != 0)
				{
					if (fileDaten.InterimskontoKreditor != null)
					{
						Sachkonto vallaliaSachkonto;
						if (this.sachkonten[archiv].TryGetValue(fileDaten.InterimskontoKreditor, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.InterimskontoKreditorId))
							vallaliaDaten.InterimskontoKreditor = vallaliaSachkonto;
					}
                    else
                    {
                        vallaliaDaten.InterimskontoKreditorId = 0;
                    }
				}

				if ((fileDaten.CanUpdate & KontenFileDatas.CanUpdate.Verdichtungskonto) != 0)
				{
					if (fileDaten.Verdichtungskonto != null)
					{
						Sachkonto vallaliaSachkonto;
						if (this.sachkonten[archiv].TryGetValue(fileDaten.Verdichtungskonto, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.VerdichtungskontoId))
							vallaliaDaten.Verdichtungskonto = vallaliaSachkonto;
					}
                    else
                    {
                        vallaliaDaten.VerdichtungskontoId = 0;
                    }
				}
				#endregion CanUpdate
			}
			#endregion kontodaten update

			List<Sachkonto> changedSachkonten = new List<Sachkonto>();
			List<Sachkonto> allSachkonten = new List<Sachkonto>();
			foreach (Sachkonto s in this.sachkonten[archiv].Values)
			{
				if (s.ChangedDatas)
					changedSachkonten.Add(s);
				allSachkonten.Add(s);
			}

			if (changedSachkonten.Count > 0)
				SaveSachkonten(changedSachkonten);

			vallaliaSachkonten = new Dictionary<string, long>(allSachkonten.Count);
			foreach (Sachkonto konto in allSachkonten)
				vallaliaSachkonten.Add(konto.Nummer, konto.Id);
			#endregion sachkonten create/update

			#region sachkonten delete
			//nicht vorhandene Objekte müssen gelöscht werden
			List<Sachkonto> sachkontenToDelete = new List<Sachkonto>();
			foreach (Sachkonto vallaliaSachkonto in vallaliaSachkontenArchiv)
			{
				if (!vallaliaSachkonten.ContainsKey(vallaliaSachkonto.Nummer) && !fileDatas.Sachkonten.ContainsKey(vallaliaSachkonto.Nummer))
					sachkontenToDelete.Add(vallaliaSachkonto);
			}

			if (sachkontenToDelete.Count > 0)
				RemoveSachkonten(sachkontenToDelete);
			#endregion sachkonten delete
		}

		private bool SaveSachkontenTurkey(KontenFileDatas fileDatas, Dictionary<string, long> vallaliaSachkonten)
		{
			ArchivKennzeichnen archiv = ArchivKennzeichnen.Kanzlei;
			bool newKontoId = true;
			#region sachkonten create/update
			Sachkonten vallaliaSachkontenArchiv = LoadSachkontenArchiv(archiv);

			if (vallaliaSachkontenArchiv.Count > 0)
			{
				bool hasArchivId = false;
				foreach (Sachkonto konto in vallaliaSachkontenArchiv)
				{
					if (konto.ArchivKontoId != 0)
					{
						hasArchivId = true;
						break;
					}
				}

				if (!hasArchivId)
					return false;
				LoadSachkontodatenDavonPositionen(vallaliaSachkontenArchiv);
				LoadKontenzuordnungen(vallaliaSachkontenArchiv);
			}

			DateTime min = DateTime.FromOADate(0.0);

			//zuerst Memory Objekte anlegen/ändern um desses mit vorhandenen Objekten vergleichen zu können
			foreach (Data.SachkontoDaten sachkonto in fileDatas.Sachkonten.Values)
			{
				if (IsValidSachkonto(sachkonto))
				{
					Sachkonto vallaliaSachkonto = vallaliaSachkontenArchiv.FindKontoByIdxNr(sachkonto.Nummer);
					if (vallaliaSachkonto == null)
					{
						vallaliaSachkonto = new Sachkonto();
						long id;
						if (vallaliaSachkonten.TryGetValue(sachkonto.Nummer, out id))
							vallaliaSachkonto.ArchivKontoId = id;
					}

					if (vallaliaSachkonto.Id <= 0 || vallaliaSachkonto.ArchivKontoId != 0)
					{
						#region Konto
						vallaliaSachkonto.Nummer = sachkonto.Nummer;
						vallaliaSachkonto.Fachbereich = sachkonto.Fachbereich;
						vallaliaSachkonto.ArchivKz = archiv;

						if (vallaliaSachkonto.Id == 0 || (vallaliaSachkonto.DisconnectedProperties & DisconnectedSachkontoProperties.BeginnKonto) == 0)
							vallaliaSachkonto.BeginnKonto = sachkonto.Beginn > min ? sachkonto.Beginn : DateTime.MinValue;
						if (vallaliaSachkonto.Id == 0 || (vallaliaSachkonto.DisconnectedProperties & DisconnectedSachkontoProperties.EndeKonto) == 0)
							vallaliaSachkonto.EndeKonto = sachkonto.Ende > min ? sachkonto.Ende : DateTime.MinValue;
						if (vallaliaSachkonto.Id == 0 || (vallaliaSachkonto.DisconnectedProperties & DisconnectedSachkontoProperties.Buchungssperre) == 0)
							vallaliaSachkonto.Buchungssperre = sachkonto.Buchungssperre;
						
						if (vallaliaSachkonto.Id == 0 || (vallaliaSachkonto.DisconnectedProperties & DisconnectedSachkontoProperties.BelegOnline) == 0)
							vallaliaSachkonto.BelegOnline = sachkonto.BelegOnline;
						if (vallaliaSachkonto.Id == 0 || (vallaliaSachkonto.DisconnectedProperties & DisconnectedSachkontoProperties.Kontenart) == 0)
							vallaliaSachkonto.Kontenart = sachkonto.Kontenart;
						if (vallaliaSachkonto.Id == 0 || (vallaliaSachkonto.DisconnectedProperties & DisconnectedSachkontoProperties.AnzeigeOpos) == 0)
							vallaliaSachkonto.AnzeigeOpos = sachkonto.AnzeigeOpos;
						if (vallaliaSachkonto.Id == 0 || (vallaliaSachkonto.DisconnectedProperties & DisconnectedSachkontoProperties.Konteninfo) == 0)
							vallaliaSachkonto.Konteninfo = sachkonto.Konteninfo;
						if (vallaliaSachkonto.Id == 0 || (vallaliaSachkonto.DisconnectedProperties & DisconnectedSachkontoProperties.Menge) == 0)
							vallaliaSachkonto.Menge = sachkonto.Menge;
						if (vallaliaSachkonto.Id == 0 || (vallaliaSachkonto.DisconnectedProperties & DisconnectedSachkontoProperties.MengeNachkomma) == 0)
							vallaliaSachkonto.MengeNachkomma = sachkonto.MengeNachkomma;
						if (vallaliaSachkonto.Id == 0 || (vallaliaSachkonto.DisconnectedProperties & DisconnectedSachkontoProperties.Anlag) == 0)
							vallaliaSachkonto.Anlag = sachkonto.Anlag;
						if (vallaliaSachkonto.Id == 0 || (vallaliaSachkonto.DisconnectedProperties & DisconnectedSachkontoProperties.Funktion) == 0)
							vallaliaSachkonto.Funktion = sachkonto.Funktion;
						if (vallaliaSachkonto.Id == 0 || (vallaliaSachkonto.DisconnectedProperties & DisconnectedSachkontoProperties.Kontenklasse) == 0)
							vallaliaSachkonto.Kontenklasse = sachkonto.Klasse;
						if (vallaliaSachkonto.Id == 0 || (vallaliaSachkonto.DisconnectedProperties & DisconnectedSachkontoProperties.Gegenstandswert43) == 0)
							vallaliaSachkonto.Gegenstandswerte43 = sachkonto.Gegenstandswerte43;
						if (vallaliaSachkonto.Id == 0 || (vallaliaSachkonto.DisconnectedProperties & DisconnectedSachkontoProperties.GegenstandswertBilanz) == 0)
							vallaliaSachkonto.GegenstandswerteBilanz = sachkonto.GegenstandswerteBilanz;
						if (vallaliaSachkonto.Id == 0 || (vallaliaSachkonto.DisconnectedProperties & DisconnectedSachkontoProperties.KKEEntwZuord) == 0)
							vallaliaSachkonto.KKEEntwZuord = sachkonto.KKEEntwZuord;
						if (vallaliaSachkonto.Id == 0 || (vallaliaSachkonto.DisconnectedProperties & DisconnectedSachkontoProperties.Fakturarelevanz) == 0)
							vallaliaSachkonto.Fakturarelevanz = sachkonto.FakturaRelevanz;
						if (vallaliaSachkonto.Id == 0 || (vallaliaSachkonto.DisconnectedProperties & DisconnectedSachkontoProperties.IsWorkflowVisible) == 0)
							vallaliaSachkonto.IsWorkflowVisible = sachkonto.IsWorkflowVisible;
						#endregion Konto

						#region Kontenzuordnungen
						vallaliaSachkonto.KontenzuordnungLoaded = true;
						foreach (Data.Kontenplan kontenplan in fileDatas.Kontenplaene.Values)
						{
							if (IsValidKontenplan(kontenplan))
							{
								if (vallaliaSachkonto.Id == 0 || (vallaliaSachkonto.DisconnectedProperties & DisconnectedSachkontoProperties.Kontenzuordnung) == 0 || string.IsNullOrEmpty(vallaliaSachkonto.GetKontonummer(kontenplan.Nummer)))
								{
									if (IsValidKontonummerTurkey(vallaliaSachkontenArchiv, vallaliaSachkonto, fileDatas, sachkonto, kontenplan, vallaliaSachkonten))
									{

										string kontonummer;
										if (!sachkonto.Konten.TryGetValue(kontenplan, out kontonummer))
											kontonummer = string.Empty;
										vallaliaSachkonto.SetKontonummer(0, kontenplan.Nummer, kontonummer);

										Data.KontenplanZuordnung kontenzuordnung;
										if (sachkonto.KontenZuordnungen.TryGetValue(kontenplan, out kontenzuordnung))
										{
											Sachkonto.Zuordnung konto;
											if ((konto = vallaliaSachkonto.FindKontozuordnung(kontenplan.Nummer)) != null)
											{
												konto.BezeichnungFibu = kontenzuordnung.BezeichnungFibu;
												konto.BezeichnungJAB = kontenzuordnung.BezeichnungJAB;
												konto.BezeichnungFremd = kontenzuordnung.BezeichnungFremd;
												konto.BezeichnungFremdJAB = kontenzuordnung.BezeichnungFremdJAB;
											}
										}
									}
									else
									{
										Trace.WriteLine("[Kanzlei Doppelte Kontonummer] Kontoindex: '" + sachkonto.Nummer + "' Kontenplan: '" + kontenplan.Nummer + "' Kontonummer: '" + sachkonto.Konten[kontenplan] + "'");
									}
								}
							}
						}
						#endregion Kontenzuordnungen

						if (vallaliaSachkonto.Id == 0)
						{
							bool hatKontonummer = false;
							foreach (Data.Kontenplan kontenplan in sachkonto.Konten.Keys)
							{
								if (IsValidKontenplan(kontenplan))
								{
									string kontonummer = vallaliaSachkonto.GetKontonummer(kontenplan.Nummer);
									if (!string.IsNullOrEmpty(kontonummer) && kontonummer != "0")
									{
										hatKontonummer = true;
										break;
									}
								}
							}
							if (!hatKontonummer)
							{
								Trace.WriteLine("[Kanzlei Doppelte Kontonummer, Kein Kanzlei Import] Kontoindex: '" + sachkonto.Nummer + "'");
								continue;
							}
						}

						#region Daten
						foreach (Data.SachkontoDatenZeitraumsdaten sachkontenConto in sachkonto.Sachkontodaten)
						{
							Sachkontodaten vallaliaSachkontenConto = vallaliaSachkonto.GetDaten(sachkontenConto.GueltigAb);
							if (vallaliaSachkontenConto == null)
								vallaliaSachkontenConto = vallaliaSachkonto.AddDaten(sachkontenConto.GueltigAb);

							if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedProperties & DisconnectedSachkontodatenProperties.BezeichnungFibu) == 0)
								vallaliaSachkontenConto.BezeichnungFibu = sachkontenConto.BezeichnungFibu;
							if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedProperties & DisconnectedSachkontodatenProperties.BezeichnungJAB) == 0)
								vallaliaSachkontenConto.BezeichnungJAB = sachkontenConto.BezeichnungJAB;
							if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedProperties & DisconnectedSachkontodatenProperties.BezeichnungFremd) == 0)
								vallaliaSachkontenConto.BezeichnungFremd = sachkontenConto.BezeichnungFremd;
							if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedProperties & DisconnectedSachkontodatenProperties.Saldenkontrolle) == 0)
								vallaliaSachkontenConto.Saldenkontrolle = sachkontenConto.Saldenkontrolle;
							if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedProperties & DisconnectedSachkontodatenProperties.BilanzGuv) == 0)
								vallaliaSachkontenConto.BilanzGuv = sachkontenConto.BilanzGuv;
							if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedProperties & DisconnectedSachkontodatenProperties.BilanzGuv43) == 0)
								vallaliaSachkontenConto.BilanzGuv43 = sachkontenConto.BilanzGuv43;
							if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedProperties & DisconnectedSachkontodatenProperties.Jahreswechsel) == 0)
								vallaliaSachkontenConto.Jahreswechsel = sachkontenConto.Jahreswechsel;
							if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedProperties & DisconnectedSachkontodatenProperties.Privatkonto) == 0)
								vallaliaSachkontenConto.Privatkonto = sachkontenConto.Privatkonto;
							if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedProperties & DisconnectedSachkontodatenProperties.Steuerbereich) == 0)
								vallaliaSachkontenConto.Steuerbereich = sachkontenConto.Steuerbereich;

							#region CanUpdate
							if ((sachkontenConto.CanUpdate & KontenFileDatas.CanUpdate.BezeichnungFremdJAB) != 0)
							{
								if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedProperties & DisconnectedSachkontodatenProperties.BezeichnungFremdJAB) == 0)
									vallaliaSachkontenConto.BezeichnungFremdJAB = sachkontenConto.BezeichnungFremdJAB;
							}

							if ((sachkontenConto.CanUpdate & KontenFileDatas.CanUpdate.UmbKontoProzent) != 0)
							{
								if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedProperties & DisconnectedSachkontodatenProperties.UmbKontoProzent) == 0)
									vallaliaSachkontenConto.UmbKontoProzent = sachkontenConto.UmbKontoProzent;
							}

							if ((sachkontenConto.CanUpdate & KontenFileDatas.CanUpdate.UmbKontoTyp) != 0)
							{
								if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedProperties & DisconnectedSachkontodatenProperties.UmbKontoTyp) == 0)
									vallaliaSachkontenConto.UmbKontoTyp = sachkontenConto.UmbKontoTyp;
							}

							if ((sachkontenConto.CanUpdate & KontenFileDatas.CanUpdate.Abstimmen) != 0)
							{
								if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedPropertiesEx & (long)DisconnectedSachkontodatenExProperties.Abstimmen) == 0)
									vallaliaSachkontenConto.Abstimmen = sachkontenConto.Abstimmen;
							}

							if ((sachkontenConto.CanUpdate & KontenFileDatas.CanUpdate.Verdichtung) != 0)
							{
								if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedPropertiesEx & (long)DisconnectedSachkontodatenExProperties.Verdichtung) == 0)
									vallaliaSachkontenConto.Verdichtung = sachkontenConto.Verdichtung;
							}
							
							if ((sachkontenConto.CanUpdate & KontenFileDatas.CanUpdate.KontobezeichnungErweitert) != 0)
							{
								if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedPropertiesEx & (long)DisconnectedSachkontodatenExProperties.KontobezeichnungErweitert) == 0)
									vallaliaSachkontenConto.KontobezeichnungErweitert = sachkontenConto.KontobezeichnungErweitert;
							}

							if ((sachkontenConto.CanUpdate & KontenFileDatas.CanUpdate.WaehrungIsoAlpha) != 0)
							{
								if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedPropertiesEx & (long)DisconnectedSachkontodatenExProperties.WaehrungIsoAlpha) == 0)
									vallaliaSachkontenConto.WaehrungIsoAlpha = sachkontenConto.WaehrungIsoAlpha;
							}

							if ((sachkontenConto.CanUpdate & KontenFileDatas.CanUpdate.Selektion) != 0)
							{
								if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedPropertiesEx & (long)DisconnectedSachkontodatenExProperties.Selektion) == 0)
									vallaliaSachkontenConto.Selektion = sachkontenConto.Selektion;
							}

							if ((sachkontenConto.CanUpdate & KontenFileDatas.CanUpdate.IgnoreUstVa) != 0)
							{
								if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedPropertiesEx & (long)DisconnectedSachkontodatenExProperties.IgnoreUstVa) == 0)
									vallaliaSachkontenConto.KeineUstVaZuordnung = sachkontenConto.IgnoreUstVa;
							}
							#endregion CanUpdate

							#region DavonPositionen
							if (vallaliaSachkontenConto.Id == 0 || (vallaliaSachkontenConto.DisconnectedProperties & DisconnectedSachkontodatenProperties.DavonPositionen) == 0)
							{
								vallaliaSachkontenConto.DavonPositionenLoaded = true;
								foreach (Data.DavonPosition dav in sachkontenConto.DavonPositionen)
									vallaliaSachkontenConto.AddDavonPosition(this.davonPositionen[dav]);
							}
							#endregion DavonPositionen

							this.sachkontenZeitraumsdaten[archiv].Add(sachkontenConto, vallaliaSachkontenConto);
						}
						#endregion Daten

						this.sachkonten[archiv].Add(sachkonto, vallaliaSachkonto);
					}
				}
			}

			#region kontodaten update
			foreach (Data.SachkontoDatenZeitraumsdaten fileDaten in this.sachkontenZeitraumsdaten[archiv].Keys)
			{
				Sachkontodaten vallaliaDaten = this.sachkontenZeitraumsdaten[archiv][fileDaten];

				if (vallaliaDaten.Id == 0 || (vallaliaDaten.DisconnectedProperties & DisconnectedSachkontodatenProperties.HauptKonto) == 0)
				{
					if (fileDaten.HauptKonto != null)
					{
						Sachkonto vallaliaSachkonto;
						if (this.sachkonten[archiv].TryGetValue(fileDaten.HauptKonto, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.HauptKontoId))
							vallaliaDaten.HauptKonto = vallaliaSachkonto;
					}
					else
					{
						vallaliaDaten.HauptKontoId = 0;
					}
				}

				if (vallaliaDaten.Id == 0 || (vallaliaDaten.DisconnectedProperties & DisconnectedSachkontodatenProperties.KonsoKonto) == 0)
				{
					if (fileDaten.KonsoKonto != null)
					{
						Sachkonto vallaliaSachkonto;
						if (this.sachkonten[archiv].TryGetValue(fileDaten.KonsoKonto, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.KonsoKontoId))
							vallaliaDaten.KonsoKonto = vallaliaSachkonto;
					}
					else
					{
						vallaliaDaten.KonsoKontoId = 0;
					}
				}

				if (vallaliaDaten.Id == 0 || (vallaliaDaten.DisconnectedProperties & DisconnectedSachkontodatenProperties.EbKonto) == 0)
				{
					if (fileDaten.EbKonto != null)
					{
						Sachkonto vallaliaSachkonto;
						if (this.sachkonten[archiv].TryGetValue(fileDaten.EbKonto, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.EbKontoId))
							vallaliaDaten.EbKonto = vallaliaSachkonto;
					}
					else
					{
						vallaliaDaten.EbKontoId = 0;
					}
				}

				if (vallaliaDaten.Id == 0 || (vallaliaDaten.DisconnectedProperties & DisconnectedSachkontodatenProperties.KontoAutoUmb) == 0)
				{
					if (fileDaten.KontoAutoUmb != null)
					{
						Sachkonto vallaliaSachkonto;
						if (this.sachkonten[archiv].TryGetValue(fileDaten.KontoAutoUmb, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.KontoAutoUmbId))
							vallaliaDaten.KontoAutoUmb = vallaliaSachkonto;
					}
					else
					{
						vallaliaDaten.KontoAutoUmbId = 0;
					}
				}

				if (vallaliaDaten.Id == 0 || (vallaliaDaten.DisconnectedProperties & DisconnectedSachkontodatenProperties.KontoLfdAfA) == 0)
				{
					if (fileDaten.KontoLfdAfa != null)
					{
						Sachkonto vallaliaSachkonto;
						if (this.sachkonten[archiv].TryGetValue(fileDaten.KontoLfdAfa, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.KontoLfdAfAId))
							vallaliaDaten.KontoLfdAfA = vallaliaSachkonto;
					}
					else
					{
						vallaliaDaten.KontoLfdAfAId = 0;
					}
				}

				if (vallaliaDaten.Id == 0 || (vallaliaDaten.DisconnectedProperties & DisconnectedSachkontodatenProperties.KontoSonderAfA) == 0)
				{
					if (fileDaten.KontoSonderafa != null)
					{
						Sachkonto vallaliaSachkonto;
						if (this.sachkonten[archiv].TryGetValue(fileDaten.KontoSonderafa, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.KontoSonderAfAId))
							vallaliaDaten.KontoSonderAfA = vallaliaSachkonto;
					}
					else
					{
						vallaliaDaten.KontoSonderAfAId = 0;
					}
				}

				if (vallaliaDaten.Id == 0 || (vallaliaDaten.DisconnectedProperties & DisconnectedSachkontodatenProperties.KontoFoerdermittel) == 0)
				{
					if (fileDaten.KontoFoerdermittel != null)
					{
						Sachkonto vallaliaSachkonto;
						if (this.sachkonten[archiv].TryGetValue(fileDaten.KontoFoerdermittel, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.KontoFoerdermittelId))
							vallaliaDaten.KontoFoerdermittel = vallaliaSachkonto;
					}
					else
					{
						vallaliaDaten.KontoFoerdermittelId = 0;
					}
				}

				if (vallaliaDaten.Id == 0 || (vallaliaDaten.DisconnectedProperties & DisconnectedSachkontodatenProperties.Interimskonto) == 0)
				{
					if (fileDaten.Interimskonto != null)
					{
						Sachkonto vallaliaSachkonto;
						if (this.sachkonten[archiv].TryGetValue(fileDaten.Interimskonto, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.InterimskontoId))
							vallaliaDaten.Interimskonto = vallaliaSachkonto;
					}
					else
					{
						vallaliaDaten.InterimskontoId = 0;
					}
				}

				#region CanUpdate
				if ((fileDaten.CanUpdate & KontenFileDatas.CanUpdate.UmbKonto) != 0)
				{
					if (vallaliaDaten.Id == 0 || (vallaliaDaten.DisconnectedProperties & DisconnectedSachkontodatenProperties.UmbKonto) == 0)
					{
						if (fileDaten.UmbKonto != null)
						{
							Sachkonto vallaliaSachkonto;
							if (this.sachkonten[archiv].TryGetValue(fileDaten.UmbKonto, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.UmbKontoId))
								vallaliaDaten.UmbKonto = vallaliaSachkonto;
						}
						else
						{
							vallaliaDaten.UmbKontoId = 0;
						}
					}
				}

				if ((fileDaten.CanUpdate & KontenFileDatas.CanUpdate.InterimskontoDebitor) != 0)
				{
					if (vallaliaDaten.Id == 0 || (vallaliaDaten.DisconnectedPropertiesEx & (long)DisconnectedSachkontodatenExProperties.InterimDebitor) == 0)
					{
						if (fileDaten.InterimskontoDebitor != null)
						{
							Sachkonto vallaliaSachkonto;
							if (this.sachkonten[archiv].TryGetValue(fileDaten.InterimskontoDebitor, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.InterimskontoDebitorId))
								vallaliaDaten.InterimskontoDebitor = vallaliaSachkonto;
						}
						else
						{
							vallaliaDaten.InterimskontoDebitorId = 0;
						}
					}
				}

				if ((fileDaten.CanUpdate & KontenFileDatas.CanUpdate.InterimskontoKreditor) != 0)
				{
					if (vallaliaDaten.Id == 0 || (vallaliaDaten.DisconnectedPropertiesEx & (long)DisconnectedSachkontodatenExProperties.InterimKreditor) == 0)
					{
						if (fileDaten.InterimskontoKreditor != null)
						{
							Sachkonto vallaliaSachkonto;
							if (this.sachkonten[archiv].TryGetValue(fileDaten.InterimskontoKreditor, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.InterimskontoKreditorId))
								vallaliaDaten.InterimskontoKreditor = vallaliaSachkonto;
						}
						else
						{
							vallaliaDaten.InterimskontoKreditorId = 0;
						}
					}
				}

				if ((fileDaten.CanUpdate & KontenFileDatas.CanUpdate.Verdichtungskonto) != 0)
				{
					if (vallaliaDaten.Id == 0 || (vallaliaDaten.DisconnectedPropertiesEx & (long)DisconnectedSachkontodatenExProperties.Verdichtungskonto) == 0)
					{
						if (fileDaten.Verdichtungskonto != null)
						{
							Sachkonto vallaliaSachkonto;
							if (this.sachkonten[archiv].TryGetValue(fileDaten.Verdichtungskonto, out vallaliaSachkonto) && (vallaliaSachkonto.Id == 0 || vallaliaSachkonto.Id != vallaliaDaten.VerdichtungskontoId))
								vallaliaDaten.Verdichtungskonto = vallaliaSachkonto;
						}
						else
						{
							vallaliaDaten.VerdichtungskontoId = 0;
						}
					}
				}
				#endregion CanUpdate
			}
			#endregion kontodaten update

			List<Sachkonto> changedSachkonten = new List<Sachkonto>();
			foreach (Sachkonto s in this.sachkonten[archiv].Values)
			{
				if (s.ChangedDatas)
					changedSachkonten.Add(s);
			}

			if (changedSachkonten.Count > 0)
				SaveSachkonten(changedSachkonten);
			#endregion sachkonten create/update

			return newKontoId;
		}

		private bool IsValidKontonummerTurkey(Sachkonten pgSachkonten, Sachkonto pgSachkonto, KontenFileDatas fileDatas, Data.SachkontoDaten fileSachkonto, Data.Kontenplan filePlan, Dictionary<string, long> vallaliaSachkonten)
		{
			string kontonummer = string.Empty;
			if (!fileSachkonto.Konten.TryGetValue(filePlan, out kontonummer))
				kontonummer = string.Empty;
			if (string.IsNullOrEmpty(kontonummer) || kontonummer == "0")
				return true;

			foreach (Sachkonto konto in pgSachkonten)
			{
				string pgKontonummer = konto.GetKontonummer(filePlan.Nummer);
				if (!string.IsNullOrEmpty(pgKontonummer) && pgKontonummer != "0" && pgKontonummer == kontonummer)
				{
					if (konto == pgSachkonto)
						return true;
					if (konto.ArchivKontoId == 0 || (konto.DisconnectedProperties & DisconnectedSachkontoProperties.Kontenzuordnung) != 0)
						return false;
					long id;
					if (!vallaliaSachkonten.TryGetValue(konto.Nummer, out id))
						return false;
					if(konto.ArchivKontoId != id)
						return false;
					Data.SachkontoDaten fileKonto;
					if (!fileDatas.Sachkonten.TryGetValue(konto.Nummer, out fileKonto))
						return false;
					string fileKontonummer;
					if (fileKonto.Konten.TryGetValue(filePlan, out fileKontonummer) && fileKontonummer == pgKontonummer)
						return false;
				}
			}
			return true;
		}

		private void SaveSteuerschluessel(KontenFileDatas fileDatas, out Dictionary<int, long> vallaliaSts)
		{
			ArchivKennzeichnen archiv = ArchivKennzeichnen.Vallalia;
			#region steuerschlüssel create/update
			SortedDictionary<int, Steuerschluessel> pgSteuerschluessel = GetManager<SteuerschluesselManager>().LoadSteuerschluessel(archiv);
			List<Steuerschluessel> allSteuerschluessel = new List<Steuerschluessel>();

			foreach (Data.Steuerschluessel st in fileDatas.Steuerschluessel.Values)
			{
				Steuerschluessel vallaliaSteuerschluessel = new Steuerschluessel();
				if (!pgSteuerschluessel.TryGetValue(st.Nummer, out vallaliaSteuerschluessel))
                    vallaliaSteuerschluessel = new Steuerschluessel();
				vallaliaSteuerschluessel.Nummer = System.Convert.ToInt16(st.Nummer);
				vallaliaSteuerschluessel.ArchivKz = archiv;

				#region Daten
				foreach (Data.SteuerschluesselZeitraumsdaten daten in st.Steuerschluesseldaten)
				{
					Steuerschluesseldaten dat = vallaliaSteuerschluessel.GetDaten(daten.GueltigAb);
					if (dat == null)
						dat = vallaliaSteuerschluessel.AddDaten(daten.GueltigAb);
					dat.GueltigAb = daten.GueltigAb;
					dat.Steuerbereich = daten.Steuerbereich;
					dat.Bezeichnung = daten.Bezeichnung;
					dat.Steuersatz = daten.Steuersatz;
					dat.SteuersatzRed = daten.SteuersatzRed;
					if (!ArrayHelper.Equals(dat.ErlaubteKontenplanNrsAllgEinstellung, daten.ErlaubteKontenplanNrsAllgEinstellung, true))
						dat.ErlaubteKontenplanNrsAllgEinstellung = daten.ErlaubteKontenplanNrsAllgEinstellung;

					Sachkonto konto;
					if (daten.KontoFaellig == null)
						dat.KontoFaelligId = 0;
					else if (this.sachkonten[archiv].TryGetValue(daten.KontoFaellig, out konto))
						dat.KontoFaelligId = konto.Id;

					if (daten.KontoNichtFaellig == null)
						dat.KontoNichtFaelligId = 0;
					else if (this.sachkonten[archiv].TryGetValue(daten.KontoNichtFaellig, out konto))
						dat.KontoNichtFaelligId = konto.Id;

					if (daten.KontoVST == null)
						dat.KontoVSTId = 0;
					else if (this.sachkonten[archiv].TryGetValue(daten.KontoVST, out konto))
						dat.KontoVSTId = konto.Id;

					if (daten.KontoUST == null)
						dat.KontoUSTId = 0;
					else if (this.sachkonten[archiv].TryGetValue(daten.KontoUST, out konto))
						dat.KontoUSTId = konto.Id;

					if (daten.KontoSkonti == null)
						dat.KontoSkontiId = 0;
					else if (this.sachkonten[archiv].TryGetValue(daten.KontoSkonti, out konto))
						dat.KontoSkontiId = konto.Id;

					foreach (Data.SteuerschluesselZeitraumsdatenPlan plan in daten.Plaene)
					{
						Vallalia.Rechnungswesen.Kontenplan kontenplan;
						if (IsValidKontenplan(plan.Kontenplan) && this.kontenplaene.TryGetValue(plan.Kontenplan, out kontenplan))
						{
							SteuerschluesseldatenPlan dp = dat.FindPlanByNr(kontenplan.Nummer);
							if (dp == null)
								dp = dat.AddPlaene(kontenplan);

							dp.Steuerbereich = plan.Steuerbereich;
							dp.Bezeichnung = plan.Bezeichnung;
							dp.Steuersatz = plan.Steuersatz;
							dp.SteuersatzRed = plan.SteuersatzRed;

							if (plan.KontoFaellig == null)
								dp.KontoFaelligId = 0;
							else if (this.sachkonten[archiv].TryGetValue(plan.KontoFaellig, out konto))
								dp.KontoFaelligId = konto.Id;

							if (plan.KontoNichtFaellig == null)
								dp.KontoNichtFaelligId = 0;
							else if (this.sachkonten[archiv].TryGetValue(plan.KontoNichtFaellig, out konto))
								dp.KontoNichtFaelligId = konto.Id;

							if (plan.KontoVST == null)
								dp.KontoVSTId = 0;
							else if (this.sachkonten[archiv].TryGetValue(plan.KontoVST, out konto))
								dp.KontoVSTId = konto.Id;

							if (plan.KontoUST == null)
								dp.KontoUSTId = 0;
							else if (this.sachkonten[archiv].TryGetValue(plan.KontoUST, out konto))
								dp.KontoUSTId = konto.Id;

							if (plan.KontoSkonti == null)
								dp.KontoSkontiId = 0;
							else if (this.sachkonten[archiv].TryGetValue(plan.KontoSkonti, out konto))
								dp.KontoSkontiId = konto.Id;
						}
					}
				}
				#endregion Daten

				this.steuerschluessel[archiv].Add(st, vallaliaSteuerschluessel);
				allSteuerschluessel.Add(vallaliaSteuerschluessel);
			}
			GetManager<SteuerschluesselManager>().SaveSteuerschluessel(this.steuerschluessel[archiv].Values);

			vallaliaSts = new Dictionary<int, long>(allSteuerschluessel.Count);
			foreach (Steuerschluessel sts in allSteuerschluessel)
				vallaliaSts.Add(sts.Nummer, sts.Id);
			#endregion steuerschlüssel create/update

			UpdateSachkontoSteuerschluessel(archiv);
		}

		private void SaveSteuerschluesselTurkey(KontenFileDatas fileDatas, Dictionary<int, long> vallaliaSts)
		{
			ArchivKennzeichnen archiv = ArchivKennzeichnen.Kanzlei;
			#region steuerschlüssel create/update
			SortedDictionary<int, Steuerschluessel> pgSteuerschluessel = GetManager<SteuerschluesselManager>().LoadSteuerschluessel(archiv);
			List<Steuerschluessel> allSteuerschluessel = new List<Steuerschluessel>();

			foreach (Data.Steuerschluessel st in fileDatas.Steuerschluessel.Values)
			{
				Steuerschluessel vallaliaSteuerschluessel = new Steuerschluessel();
				if (!pgSteuerschluessel.TryGetValue(st.Nummer, out vallaliaSteuerschluessel))
				{
					vallaliaSteuerschluessel = new Steuerschluessel();
					long id;
					if (vallaliaSts.TryGetValue(st.Nummer, out id))
						vallaliaSteuerschluessel.ArchivStsId = id;
				}

				if (vallaliaSteuerschluessel.Id <= 0 || (vallaliaSteuerschluessel.ArchivStsId != 0 && !vallaliaSteuerschluessel.UserChanged))
				{
					vallaliaSteuerschluessel.Nummer = System.Convert.ToInt16(st.Nummer);
					vallaliaSteuerschluessel.ArchivKz = archiv;

					#region Daten
					foreach (Data.SteuerschluesselZeitraumsdaten daten in st.Steuerschluesseldaten)
					{
						Steuerschluesseldaten dat = vallaliaSteuerschluessel.GetDaten(daten.GueltigAb);
						if (dat == null)
							dat = vallaliaSteuerschluessel.AddDaten(daten.GueltigAb);
						dat.GueltigAb = daten.GueltigAb;
						dat.Steuerbereich = daten.Steuerbereich;
						dat.Bezeichnung = daten.Bezeichnung;
						dat.Steuersatz = daten.Steuersatz;
						dat.SteuersatzRed = daten.SteuersatzRed;
						if (!ArrayHelper.Equals(dat.ErlaubteKontenplanNrsAllgEinstellung, daten.ErlaubteKontenplanNrsAllgEinstellung, true))
							dat.ErlaubteKontenplanNrsAllgEinstellung = daten.ErlaubteKontenplanNrsAllgEinstellung;

						Sachkonto konto;
						if (daten.KontoFaellig == null)
							dat.KontoFaelligId = 0;
						else if (this.sachkonten[archiv].TryGetValue(daten.KontoFaellig, out konto))
							dat.KontoFaelligId = konto.Id;

						if (daten.KontoNichtFaellig == null)
							dat.KontoNichtFaelligId = 0;
						else if (this.sachkonten[archiv].TryGetValue(daten.KontoNichtFaellig, out konto))
							dat.KontoNichtFaelligId = konto.Id;

						if (daten.KontoVST == null)
							dat.KontoVSTId = 0;
						else if (this.sachkonten[archiv].TryGetValue(daten.KontoVST, out konto))
							dat.KontoVSTId = konto.Id;

						if (daten.KontoUST == null)
							dat.KontoUSTId = 0;
						else if (this.sachkonten[archiv].TryGetValue(daten.KontoUST, out konto))
							dat.KontoUSTId = konto.Id;

						if (daten.KontoSkonti == null)
							dat.KontoSkontiId = 0;
						else if (this.sachkonten[archiv].TryGetValue(daten.KontoSkonti, out konto))
							dat.KontoSkontiId = konto.Id;

						foreach (DrariRia.Update.Konten.Data.SteuerschluesselZeitraumsdatenPlan plan in daten.Plaene)
						{
							Vallalia.Rechnungswesen.Kontenplan kontenplan;
							if (IsValidKontenplan(plan.Kontenplan) && this.kontenplaene.TryGetValue(plan.Kontenplan, out kontenplan))
							{
								SteuerschluesseldatenPlan dp = dat.FindPlanByNr(kontenplan.Nummer);
								if (dp == null)
									dp = dat.AddPlaene(kontenplan);

								dp.Steuerbereich = plan.Steuerbereich;
								dp.Bezeichnung = plan.Bezeichnung;
								dp.Steuersatz = plan.Steuersatz;
								dp.SteuersatzRed = plan.SteuersatzRed;

								if (plan.KontoFaellig == null)
									dp.KontoFaelligId = 0;
								else if (this.sachkonten[archiv].TryGetValue(plan.KontoFaellig, out konto))
									dp.KontoFaelligId = konto.Id;

								if (plan.KontoNichtFaellig == null)
									dp.KontoNichtFaelligId = 0;
								else if (this.sachkonten[archiv].TryGetValue(plan.KontoNichtFaellig, out konto))
									dp.KontoNichtFaelligId = konto.Id;

								if (plan.KontoVST == null)
									dp.KontoVSTId = 0;
								else if (this.sachkonten[archiv].TryGetValue(plan.KontoVST, out konto))
									dp.KontoVSTId = konto.Id;

								if (plan.KontoUST == null)
									dp.KontoUSTId = 0;
								else if (this.sachkonten[archiv].TryGetValue(plan.KontoUST, out konto))
									dp.KontoUSTId = konto.Id;

								if (plan.KontoSkonti == null)
									dp.KontoSkontiId = 0;
								else if (this.sachkonten[archiv].TryGetValue(plan.KontoSkonti, out konto))
									dp.KontoSkontiId = konto.Id;
							}
						}
					}
					#endregion Daten

					this.steuerschluessel[archiv].Add(st, vallaliaSteuerschluessel);
					allSteuerschluessel.Add(vallaliaSteuerschluessel);
				}
			}
			GetManager<SteuerschluesselManager>().SaveSteuerschluessel(this.steuerschluessel[archiv].Values);

			#endregion steuerschlüssel create/update

			UpdateSachkontoSteuerschluessel(archiv);
		}

		private void UpdateSachkontoSteuerschluessel(ArchivKennzeichnen archiv)
		{
			if (this.steuerschluessel[archiv].Count == 0)
				return;
			List<Sachkonto> effectedKonten = new List<Sachkonto>();
			SachkontodatenManager kontodatenManager = GetManager<SachkontodatenManager>();
			foreach (Data.SachkontoDatenZeitraumsdaten konto in this.sachkontenZeitraumsdaten[archiv].Keys)
			{
				Sachkontodaten ko;
				if (this.sachkontenZeitraumsdaten[archiv].TryGetValue(konto, out ko) && ko != null)
				{
					if (archiv == ArchivKennzeichnen.Vallalia || (ko.DisconnectedProperties & DisconnectedSachkontodatenProperties.Steuerschluessel) == 0)
					{
						if (konto.Steuerschluessel != null)
						{
							Steuerschluessel st;
							if (this.steuerschluessel[archiv].TryGetValue(konto.Steuerschluessel, out st) && st != null)
								ko.SteuerschluesselId = st.Id;
						}
						else
						{
							ko.SteuerschluesselId = 0;
						}

						Sachkonto sk;
						if (ko.Changed && this.sachkonten[archiv].TryGetValue(konto.Sachkonto, out sk) && sk != null && !effectedKonten.Contains(sk))
							effectedKonten.Add(sk);
					}
				}
			}

			if (effectedKonten.Count > 0)
				SaveSachkonten(effectedKonten);
		}
	}
}
