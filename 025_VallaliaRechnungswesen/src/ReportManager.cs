using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms.Design;
using C1.C1Zip;
using Vallalia.Data;
using Vallalia.Korrespondenz;
using Vallalia.Korrespondenz.Bausteine;
using Vallalia.Rechnungswesen.Data;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.Design.Dialogs;
using Vallalia.Rechnungswesen.Helpers;
using Vallalia.Rechnungswesen.Properties;
using Vallalia.Security;
using DrariRia;
using Vallalia.ComponentModel;
using Vallalia.Beratung;
using C1.C1Preview;
using Vallalia.Interfaces;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Report-Technische Verwaltung.
	/// </summary>
	public class ReportManager : IDisposable, Vallalia.ComponentModel.INotifyStatusChanged
	{
		#region Private Felder und Konstanten

		/// <summary>
		/// Zentrallaufwerk
		/// </summary>
		private readonly string laufwerk;

		/// <summary>
		/// der verwendete Manager-Pool
		/// </summary>
		private ManagerPool managerPool;

		/// <summary>
		/// Gibt an, ob der manager-pool von dieser instanz verwaltet wird,
		/// und daher auch nur von dieser instanz disposed wird oder nicht.
		/// </summary>
		private readonly bool ownManagerPool;

		/// <summary>
		/// Enthält in belibigen Kombinationen die Felder, die von der Datenbank von den
		/// Reports abgefragt werden sollen.
		/// </summary>
		private readonly string sqlFieldsReport = "reportbase.Type, " + ReportBaseManager.StandardFieldList;

		/// <summary>
		/// Name des Standard-Druckers
		/// </summary>
		private static string defaultPrinter = null;

		/// <summary>
		/// Name der installierten Drucker
		/// </summary>
		private static ReadOnlyCollection<string> installedPrinters = null;

		#endregion

		#region Konstruktion
		
		/// <summary>
        /// Erzeugt einen <see cref="ReportManager"/> mit dem übergebenen Zentrallaufwerk als Datenbasis.
		/// Der verwendete Manager-Pool wird von der instanz verwaltet, und beim disposen auch
		/// gedisposet.
		/// </summary>
		/// <param name="laufwerk">das Zentrallaufwerk</param>
        /// <exception cref="ArgumentException"> Kein Zentrallaufwerk angegeben.</exception>
		public ReportManager(string laufwerk)
		{
			// Both an empty and a null drive are rejected here, before a pool is built, so a
			// ReportManager never holds a pool without a drive.
			if (String.IsNullOrEmpty(laufwerk))
			{
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			}
			this.laufwerk = laufwerk;
			// managerPool erzeugen
			managerPool = new ManagerPool(laufwerk);
			// Marks the pool as owned by this instance, so that Dispose will also dispose it; the
			// other constructor leaves this false.
			ownManagerPool = true;
		}

		/// <summary>
		/// Erzeugt einen <see cref="ReportManager"/> mit dem übergebenen Manager-Pool als Basis.
		/// Der verwendete Manager-Pool wird nicht von der instanz verwaltet, und beim disposen auch
		/// nicht gedisposet.
		/// </summary>
		/// <param name="managerPool">ein Manager-Pool</param>
		/// <exception cref="ArgumentNullException">managerPool wurde nicht angegeben.</exception>
		public ReportManager(ManagerPool managerPool)
		{
			if (managerPool == null)
			{
				throw new ArgumentNullException("managerPool");
			}
			// The drive is taken from the given pool, so that Laufwerk and Pool always refer to
			// the same data base.
			this.laufwerk = managerPool.Laufwerk;
			this.managerPool = managerPool;
			// The pool belongs to the caller: Dispose only drops the reference and never disposes
			// a pool passed in here.
			ownManagerPool = false;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Zentrallaufwerk auf dem die Datenbank zum Arbeiten liegt
		/// </summary>
		/// <remarks>Dieser Wert kann auch aus dem <see cref="Pool"/> ausgelesen werden.</remarks>
		public string Laufwerk
		{
			get
			{
				return this.laufwerk;
			}
		}

		/// <summary>
		/// der verwendete <see cref="ManagerPool"/>
		/// </summary>
		public ManagerPool Pool
		{
			get
			{
				return managerPool;
			}
		}

		#endregion

		# region Öffentliche Funktionen
		

		/// <summary>
		/// lädt alle Kopfzeilen anhand der übergebenen Auswertungstypen
		/// </summary>
		/// <param name="types">Auswertungstypen nach denen gefiltert wird.
		/// Bei nicht angabe einer Auswertungstypis wird ein leeres Dictionary zurückgegeben.</param>
		/// <returns>ein Dictionary mit der Dublette geladener Kopfzeilen</returns>
		public Dictionary<long, string> LoadHeaders(IEnumerable<ReportTypes> types)
		{
			// The requested report types are OR-ed together into one flag value; types without a
			// matching case (such as None) add nothing. A null list leaves the value at None.
			HeaderFooterProgramms headerFooterProgramm = HeaderFooterProgramms.None;
			foreach (ReportTypes type in types ?? new ReportTypes[0])
			{
				switch (type)
				{
					case ReportTypes.Fibu:
						headerFooterProgramm |= HeaderFooterProgramms.AuswFibu;
						break;
					case ReportTypes.Bilanz:
						headerFooterProgramm |= HeaderFooterProgramms.AuswBilanz;
						break;
					case ReportTypes.AfA:
						headerFooterProgramm |= HeaderFooterProgramms.AuswAfa;
						break;
					case ReportTypes.Stamm:
						headerFooterProgramm |= HeaderFooterProgramms.AuswStamm;
						break;
				}
			}
			
			Dictionary<long, string> headers = new Dictionary<long, string>();
			// The specific archive is read first, so for a key that exists in both archives the
			// specific text wins and the standard one is skipped below.
			foreach (ArchivKennzeichnen archiv in new List<ArchivKennzeichnen>(new ArchivKennzeichnen[] 
								{
									ArchivKennzeichnen.Specific,
									ArchivKennzeichnen.StandardAndSpecific
								}))
			{
				// Only the first text seen for a key is kept; Add would throw on a duplicate key,
				// which is why ContainsKey is checked first.
				foreach (KeyValuePair<long, string> header in Pool.GetManager<DrariRia.HeaderFooterManager>().LoadSimpleHeader(archiv, headerFooterProgramm))
				{
					// Elemente mit dem Key raushauen, und somit Standard überschreiben
					if (!headers.ContainsKey(header.Key))
					{
						headers.Add(header.Key, header.Value);
					}
				}
			}
			return headers;
		}

		/// <summary>
		/// lädt alle Fußzeilen anhand der übergebenen Auswertungstypen
		/// </summary>
		/// <param name="types">Auswertungstypen nach denen gefiltert wird.
		/// Bei nicht angabe einer Auswertungstypis wird ein leeres Dictionary zurückgegeben.</param>
		/// <returns>ein Dictionary mit der Dublette geladener Fußzeilen</returns>
		public Dictionary<long, string> LoadFooters(IEnumerable<ReportTypes> types)
		{
			// Same folding of report types into one flag as in LoadHeaders; null or unknown types
			// leave it at None.
			HeaderFooterProgramms headerFooterProgramm = HeaderFooterProgramms.None;
			foreach (ReportTypes type in types ?? new ReportTypes[0])
			{
				switch (type)
				{
					case ReportTypes.Fibu:
						headerFooterProgramm |= HeaderFooterProgramms.AuswFibu;
						break;
					case ReportTypes.Bilanz:
						headerFooterProgramm |= HeaderFooterProgramms.AuswBilanz;
						break;
					case ReportTypes.AfA:
						headerFooterProgramm |= HeaderFooterProgramms.AuswAfa;
						break;
					case ReportTypes.Stamm:
						headerFooterProgramm |= HeaderFooterProgramms.AuswStamm;
						break;
				}
			}
			
			Dictionary<long, string> footers = new Dictionary<long, string>();
			// Specific before StandardAndSpecific, so a specific footer hides the standard one
			// with the same key.
			foreach (ArchivKennzeichnen archiv in new List<ArchivKennzeichnen>(new ArchivKennzeichnen[] 
								{
									ArchivKennzeichnen.Specific,
									ArchivKennzeichnen.StandardAndSpecific
								}))
			{
				foreach (KeyValuePair<long, string> footer in Pool.GetManager<DrariRia.HeaderFooterManager>().LoadSimpleFooter(archiv, headerFooterProgramm))
				{
					// Elemente mit dem Key raushauen, und somit Standard überschreiben
					if (!footers.ContainsKey(footer.Key))
					{
						footers.Add(footer.Key, footer.Value);
					}
				}
			}
			return footers;
		}
		
		/// <summary>
		/// prüft ob die Einstellungen überbereichsüberschreitend Eingaben benötigen zum ausdrucken.
		/// </summary>
		/// <param name="settings">die zu prüfenden Einstellungen</param>
		/// <param name="wirtschaftsjahr">das Wirtschaftsjahr auf dem sich die Einstellungen beziehen</param>
        /// <param name="typ">der Typ der die Auswertung steuert</param>
		/// <exception cref="ArgumentNullException">
		/// settings wurde nicht angegeben.
		/// wirtschaftsjahr wurde nicht angegeben.
		/// </exception>
		public void CheckSettings(ReportSettingsBase settings, Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen typ)
		{
			// CheckSettings changes the given settings in place and returns nothing; both
			// arguments are required because the outline ids come from the business year.
			if (settings == null)
			{
				throw new ArgumentNullException("settings");
			}
			if (wirtschaftsjahr == null)
			{
				throw new ArgumentNullException("wirtschaftsjahr");
			}

			// Settings types other than Fibu, Bilanz and Anlag are left unchanged. The casts below
			// assume that settings.Type matches the concrete class and throw InvalidCastException
			// otherwise.
			switch (settings.Type)
			{
				case ReportTypes.Fibu:
					ReportSettingsFibu sFibu = (ReportSettingsFibu)settings;
					// Only the BWA list of the Fibu settings needs an outline id filled in here.
					if (sFibu.TypeFibu == ReportFibuTypes.BWA)
					{
						// An outline set on the business year always overrides whatever the
						// settings held.
						if (wirtschaftsjahr.GliederungBwaId > 0)
						{
							// Gliederung ist im Wirtschaftsjahr angegeben, daher diese nehmen
							sFibu.ListeBwa.GliederungId = wirtschaftsjahr.GliederungBwaId;
						}
						else
						{
							// noch keine Gliederung vorhanden, prüfen ob genau eine Gliederung vom Typ BWA vorhanden ist
							List<GliederungBase> bwaGliederungen =
								new List<GliederungBase>(Pool.GetManager<GliederungManager>().LoadListMandant(wirtschaftsjahr.MandantId, true, new Gliederungstyp[] { Gliederungstyp.BWA }).Values);
							// An outline is picked automatically only when it is the only one;
							// with zero or several BWA outlines the id stays as it was, and the
							// user has to choose.
							if (bwaGliederungen.Count == 1)
							{
								// genau eine vorhanden, daher auch nehmen
								sFibu.ListeBwa.GliederungId = bwaGliederungen[0].Id;
							}
						}
					}
					break;
				case ReportTypes.Bilanz:
					ReportSettingsBilanz sBilanz = (ReportSettingsBilanz)settings;
					// RWBilanz counts as "not fixed yet" and is replaced by the source type passed
					// in; any other value chosen before is kept.
					if (sBilanz.WertHerkunft == BuchungBilanzTypen.RWBilanz)
					{
						sBilanz.WertHerkunft = typ;
					}
					// Only these four balance types carry an outline; for all other balance types
					// nothing beyond the value source is changed.
					if (sBilanz.TypeBilanz == ReportBilanzTypes.Gliederung ||
						sBilanz.TypeBilanz == ReportBilanzTypes.Anlagespiegel ||
						sBilanz.TypeBilanz == ReportBilanzTypes.Ueberleitungsbilanz ||
						sBilanz.TypeBilanz == ReportBilanzTypes.Ueberleitungsrechnung)
					{
						IReportSettingsGliederung ig = null;
						// zu Prüfenden Settings holen
						if (sBilanz.TypeBilanz == ReportBilanzTypes.Gliederung)
						{
							ig = sBilanz.ListeGlied;
						}
						else if (sBilanz.TypeBilanz == ReportBilanzTypes.Anlagespiegel)
						{
							ig = sBilanz.ListeAnlSpiegel;
						}
						else if (sBilanz.TypeBilanz == ReportBilanzTypes.Ueberleitungsbilanz ||
							sBilanz.TypeBilanz == ReportBilanzTypes.Ueberleitungsrechnung)
						{
							ig = sBilanz.ListeUeberleitung;
						}
						
						// An outline id of 0 means none is set. Only main and summary balances
						// have an outline on the business year; any other source falls through to
						// the single-outline check below.
						if (ig != null)
						{
							// noch kein Gliederung angegeben
							if (ig.GliederungId == 0 && sBilanz.WertHerkunft == BuchungBilanzTypen.Hauptbilanz)
							{
								ig.GliederungId = wirtschaftsjahr.GliederungHBId;
							}
							else if (ig.GliederungId == 0 && sBilanz.WertHerkunft == BuchungBilanzTypen.Summenbilanz)
							{
								ig.GliederungId = wirtschaftsjahr.GliederungSBId;
							}
						}
						
						// Runs even after the business-year step, because the business year itself
						// may hold 0 as outline id.
						if (ig != null && ig.GliederungId == 0)
						{
							// prüfen ob genau eine Gliederung vorhanden ist
							List<GliederungBase> listGliederungen =
								new List<GliederungBase>(Pool.GetManager<GliederungManager>().LoadListMandant(wirtschaftsjahr.MandantId, true, new Gliederungstyp[] { Gliederungstyp.Bilanz }).Values);
							// Same rule as for BWA: taken over only when exactly one balance
							// outline exists for the client.
							if (listGliederungen.Count == 1)
							{
								// genau eine vorhanden, daher auch nehmen
								ig.GliederungId = listGliederungen[0].Id;
							}
						}
					}
					break;
				case ReportTypes.AfA:
					ReportSettingsAfA sAnlag = (ReportSettingsAfA)settings;
					if (sAnlag.WertHerkunft == BuchungBilanzTypen.RWBilanz)
					{
						sAnlag.WertHerkunft = typ;
					}
					break;
			}
		}

		/// <summary>
		/// lädt die verwendeten Spalten in allen Berichten (Archiv 1 und Archiv 2)
		/// </summary>
		/// <returns>ein Dictionary mit den geladenen Spalten</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Dictionary<ReportColumnType, List<ReportBaseEx>> LoadColumnUsages()
		{
			// Maps each column type to the distinct reports that use it, gathered over every
			// archive except None.
			Dictionary<ReportColumnType, List<ReportBaseEx>> usages =
				new Dictionary<ReportColumnType, List<ReportBaseEx>>();

			List<ReportBaseEx> reports = new List<ReportBaseEx>();
			// Every archive value but None is read; LoadReports would throw on None.
			foreach (ArchivKennzeichnen ak in Enum.GetValues(typeof(ArchivKennzeichnen)))
			{
				if (ak == ArchivKennzeichnen.None)
				{
					continue;
				}
				// An empty type list means no type filter, so all active reports of the archive
				// are returned.
				reports.AddRange(new List<ReportBaseEx>(
									LoadReports(ak, new ReportTypes[0]).Values));
			}
			
			foreach (ReportBaseEx report in reports)
			{
				foreach (ReportColumn column in report.Columns)
				{
					List<ReportBaseEx> thisUsage;
					if(!usages.TryGetValue(column.Type, out thisUsage))
					{
						thisUsage = new List<ReportBaseEx>();
						usages.Add(column.Type, thisUsage);
					}
					
					// A report using the same column type in several columns is listed only once
					// under that type.
					if (!thisUsage.Contains(report))
					{
						thisUsage.Add(report);
					}
				}
			}
			return usages;
		}
		
		/// <summary>
		/// erzeugt anhand des übergebenen Berichts eine Liste von <see cref="ReportViewSelectableBase"/>-kinderklassen
		/// dieser beiden Klassen, und übergibt die SelectableReports an die Liste zum anzeigen im Auswerter.
		/// die angegebenen <b>T</b> müssen von der Klasse ReportViewSelectableBase ableiten!
		/// </summary>
		/// <typeparam name="T">gibt die zu verwendende Generische kind-Klasse an.</typeparam>
		/// <param name="report">der anzuzeigende Bericht</param>
		/// <param name="withPrinterSettings">Gibt an, ob im Settings die Druckereinstellungen ins den String geschrieben werden sollen.</param>
        /// <param name="gliederungId">der id der Gliederung</param>
        /// <returns>die zu verwendende liste</returns>
		/// <exception cref="InvalidCastException">wenn die Typen nicht zusammenpassen.</exception>
		/// <exception cref="ArgumentNullException">Der Bericht wurde nicht angegeben.</exception>
		public static List<ReportViewSelectableBase> GetViewSelectable<T>(
			ReportFibu report, bool withPrinterSettings, long gliederungId)
		   where T : ReportViewSelectableBase, new()
		{
			// The withPrinterSettings flag is not read; the base settings are always built with
			// all three flags set to true. Report types not handled below yield an empty list.
			List<ReportViewSelectableBase> list = new List<ReportViewSelectableBase>();
			// A null report throws NullReferenceException here, not the ArgumentNullException
			// named in the summary.
			if (report.FibuType == ReportFibuTypes.Erfassungsliste)
			{
				// ReportSettings Erzeugen
				ReportSettingsFibu settings = (ReportSettingsFibu)ReportManager.CreateSettings(report);
				
				// neuen Report zum aufnehmen in der Liste erzeugen
				T viewReport = new T();
				viewReport.ReportId = report.Id;
				viewReport.Kategorie = report.Kategorie;
                viewReport.Bezeichnung = report.Bezeichnung;
                viewReport.BaseSettings = settings.CreateBaseSettings(true, true, true);
                viewReport.InheritedSettings = settings.CreateInheritedSettings();

				list.Add(viewReport);
			}
			else if (report.FibuType == ReportFibuTypes.Kontenliste)
			{
				ReportSettingsFibu settings = (ReportSettingsFibu)ReportManager.CreateSettings(report);
				// A list restricted to one account type gives one entry; "all accounts" is split
				// into one entry per account type below.
				if (settings.ListeKto.Kontentyp != ReportKontenTypenExtended.AllKonten)
				{
					// neuen Report zum aufnehmen in der Liste erzeugen
					T viewReport = new T();
					viewReport.ReportId = report.Id;
					viewReport.Kategorie = report.Kategorie;
                    viewReport.Bezeichnung = report.Bezeichnung;
                    viewReport.BaseSettings = settings.CreateBaseSettings(true, true, true);
                    viewReport.InheritedSettings = settings.CreateInheritedSettings();

					list.Add(viewReport);
				}
				else
				{
					DescriptiveEnumConverter dec = new DescriptiveEnumConverter(typeof(ReportKontenTypenExtended));
					// The Fibu split only covers these three account types; the balance overload
					// below adds two more.
					foreach (ReportKontenTypenExtended rkt in new ReportKontenTypenExtended[]
						{
							ReportKontenTypenExtended.Sachkonten,
							ReportKontenTypenExtended.Debitoren,
							ReportKontenTypenExtended.Kreditoren
						})
					{
						// Fresh settings are built for each pass, so the account type set for one
						// entry never carries over to the next.
						settings = (ReportSettingsFibu)ReportManager.CreateSettings(report);
						settings.ListeKto.Kontentyp = rkt;

						// neuen Report zum aufnehmen in der Liste erzeugen
						T viewReport = new T();
						viewReport.ReportId = report.Id;
						viewReport.Kategorie = report.Kategorie;
                        viewReport.Bezeichnung = report.Bezeichnung;
						// The second caption shows the account type as its descriptive enum text,
						// which tells the split entries apart.
						viewReport.Bezeichnung2 = dec.ConvertToString(rkt);
                        viewReport.BaseSettings = settings.CreateBaseSettings(true, true, true);
                        viewReport.InheritedSettings = settings.CreateInheritedSettings();

						list.Add(viewReport);
					}
				}
			}
			else if (report.FibuType == ReportFibuTypes.BWA)
			{
				// ReportSettings Erzeugen
				ReportSettingsFibu settings = (ReportSettingsFibu)ReportManager.CreateSettings(report);
				
				// The given outline id always replaces the one from the default settings, even
				// when it is 0.
				settings.ListeBwa.GliederungId = gliederungId;
				settings.ListeBwa.CreateSettingsWithGliederung = true;

				// neuen Report zum aufnehmen in der Liste erzeugen
				T viewReport = new T();
				viewReport.ReportId = report.Id;
				viewReport.Kategorie = report.Kategorie;
                viewReport.Bezeichnung = report.Bezeichnung;
                viewReport.BaseSettings = settings.CreateBaseSettings(true, true, true);
                viewReport.InheritedSettings = settings.CreateInheritedSettings();

				list.Add(viewReport);
			}
			else if (report.FibuType == ReportFibuTypes.Oposliste)
			{
				// ReportSettings Erzeugen
				ReportSettingsFibu settings = (ReportSettingsFibu)ReportManager.CreateSettings(report);
				
				// Same one-entry-or-split rule as for the Kontenliste, here read from the
				// open-items list settings.
				if (settings.ListeOpos.Kontentyp != ReportKontenTypenExtended.AllKonten)
				{
					// neuen Report zum aufnehmen in der Liste erzeugen
					T viewReport = new T();
					viewReport.ReportId = report.Id;
					viewReport.Kategorie = report.Kategorie;
                    viewReport.Bezeichnung = report.Bezeichnung;
                    viewReport.BaseSettings = settings.CreateBaseSettings(true, true, true);
                    viewReport.InheritedSettings = settings.CreateInheritedSettings();

					list.Add(viewReport);
				}
				else
				{
					DescriptiveEnumConverter dec = new DescriptiveEnumConverter(typeof(ReportKontenTypenExtended));
					foreach (ReportKontenTypenExtended rkt in new ReportKontenTypenExtended[]
						{
							ReportKontenTypenExtended.Sachkonten,
							ReportKontenTypenExtended.Debitoren,
							ReportKontenTypenExtended.Kreditoren
						})
					{
						settings = (ReportSettingsFibu)ReportManager.CreateSettings(report);
						settings.ListeOpos.Kontentyp = rkt;

						// neuen Report zum aufnehmen in der Liste erzeugen
						T viewReport = new T();
						viewReport.ReportId = report.Id;
						viewReport.Kategorie = report.Kategorie;
                        viewReport.Bezeichnung = report.Bezeichnung;
						viewReport.Bezeichnung2 = dec.ConvertToString(rkt);
                        viewReport.BaseSettings = settings.CreateBaseSettings(true, true, true);
                        viewReport.InheritedSettings = settings.CreateInheritedSettings();

						list.Add(viewReport);
					}
				}
			}
			return list;
		}
		
		/// <summary>
		/// erzeugt anhand des übergebenen Berichts eine Liste von <see cref="ReportViewSelectableBase"/>-kinderklassen
		/// dieser beiden Klassen, und übergibt die SelectableReports an die Liste zum anzeigen im Auswerter.
		/// die angegebenen <b>T</b> müssen von der Klasse ReportViewSelectableBase ableiten!
		/// </summary>
		/// <typeparam name="T">gibt die zu verwendende Generische kind-Klasse an.</typeparam>
		/// <param name="report">der anzuzeigende Bericht</param>
		/// <param name="withPrinterSettings">Gibt an, ob im Settings die Druckereinstellungen ins den String geschrieben werden sollen.</param>
		/// <param name="bilanzTyp">der Typ der Bilanz - H-/S-Bilanz</param>
        /// <param name="gliederungId">der Id der Gliederung</param>
        /// <returns>eine Liste der unterschiedlichen Berichten</returns>
		/// <exception cref="InvalidCastException">wenn die Typen nicht zusammenpassen.</exception>
		/// <exception cref="ArgumentNullException">Der Bericht wurde nicht angegeben.</exception>
		public static List<ReportViewSelectableBase> GetViewSelectable<T>(
			ReportBilanz report, bool withPrinterSettings, BuchungBilanzTypen bilanzTyp, long gliederungId)
		   where T : ReportViewSelectableBase, new()
		{
			// Every entry built below has its value source forced to bilanzTyp. Balance types not
			// handled below give an empty list.
			List<ReportViewSelectableBase> list = new List<ReportViewSelectableBase>();
			if (report.BilanzType == ReportBilanzTypes.Umbuchungsliste ||
				report.BilanzType == ReportBilanzTypes.Hauptabschlussuebersicht ||
				report.BilanzType == ReportBilanzTypes.Anlagespiegel ||
				report.BilanzType == ReportBilanzTypes.SteuerlicheGewinnermittlung ||
				report.BilanzType == ReportBilanzTypes.Ueberleitungsbilanz ||
				report.BilanzType == ReportBilanzTypes.Ueberleitungsrechnung ||
				report.BilanzType == ReportBilanzTypes.Ergebnisverwendung ||
				report.BilanzType == ReportBilanzTypes.Kapitalkontenentwicklung)
			{
				// The tax profit report is offered only for the summary balance; for any other
				// balance type the list comes back empty.
				if (report.BilanzType == ReportBilanzTypes.SteuerlicheGewinnermittlung && bilanzTyp != BuchungBilanzTypen.Summenbilanz)
				{
					return list;
				}
				
				// ReportSettings Erzeugen
				ReportSettingsBilanz settings = (ReportSettingsBilanz)ReportManager.CreateSettings(report);
				settings.WertHerkunft = bilanzTyp;

				// Only the asset schedule and the reconciliation reports take the outline id; the
				// other types in this group keep the one from their default settings.
				if (report.BilanzType == ReportBilanzTypes.Anlagespiegel)
				{
					settings.ListeAnlSpiegel.GliederungId = gliederungId;
					settings.ListeAnlSpiegel.CreateSettingsWithGliederung = true;
				}
				else if (report.BilanzType == ReportBilanzTypes.Ueberleitungsbilanz ||
						 report.BilanzType == ReportBilanzTypes.Ueberleitungsrechnung)
				{
					settings.ListeUeberleitung.GliederungId = gliederungId;
					settings.ListeUeberleitung.CreateSettingsWithGliederung = true;
				}
				// neuen Report zum aufnehmen in der Liste erzeugen
				T viewReport = new T();
				viewReport.ReportId = report.Id;
				viewReport.Kategorie = report.Kategorie;
                viewReport.Bezeichnung = report.Bezeichnung;
                viewReport.BaseSettings = settings.CreateBaseSettings(true, true, true);
                viewReport.InheritedSettings = settings.CreateInheritedSettings();

				list.Add(viewReport);
			}
			else if (report.BilanzType == ReportBilanzTypes.Gliederung)
			{
				// ReportSettings Erzeugen
				ReportSettingsBilanz settings = (ReportSettingsBilanz)ReportManager.CreateSettings(report);
				settings.WertHerkunft = bilanzTyp;

				settings.ListeGlied.GliederungId = gliederungId;
				settings.ListeGlied.CreateSettingsWithGliederung = true;

				// neuen Report zum aufnehmen in der Liste erzeugen
				T viewReport = new T();
				viewReport.ReportId = report.Id;
				viewReport.Kategorie = report.Kategorie;
                viewReport.Bezeichnung = report.Bezeichnung;
                viewReport.BaseSettings = settings.CreateBaseSettings(true, true, true);
                viewReport.InheritedSettings = settings.CreateInheritedSettings();

				list.Add(viewReport);
			}
			else if (report.BilanzType == ReportBilanzTypes.Kontenliste)
			{
				// ReportSettings Erzeugen
				ReportSettingsBilanz settings = (ReportSettingsBilanz)ReportManager.CreateSettings(report);
				// Unlike the Fibu variant, the balance account list splits "all accounts" into
				// five account types, the debtor/creditor crossover types included.
				if (settings.ListeKto.Kontentyp != ReportKontenTypenExtended.AllKonten)
				{
					settings.WertHerkunft = bilanzTyp;

					// neuen Report zum aufnehmen in der Liste erzeugen
					T viewReport = new T();
					viewReport.ReportId = report.Id;
					viewReport.Kategorie = report.Kategorie;
                    viewReport.Bezeichnung = report.Bezeichnung;
                    viewReport.BaseSettings = settings.CreateBaseSettings(true, true, true);
                    viewReport.InheritedSettings = settings.CreateInheritedSettings();

					list.Add(viewReport);
				}
				else
				{
					DescriptiveEnumConverter dec = new DescriptiveEnumConverter(typeof(ReportKontenTypenExtended));
					foreach (ReportKontenTypenExtended rkt in new ReportKontenTypenExtended[]
						{
							ReportKontenTypenExtended.Sachkonten,
							ReportKontenTypenExtended.Debitoren,
							ReportKontenTypenExtended.Kreditoren,
							ReportKontenTypenExtended.KreditorischeDebitoren,
							ReportKontenTypenExtended.DebitorischeKreditoren
						})
					{
						settings = (ReportSettingsBilanz)ReportManager.CreateSettings(report);
						// The value source has to be set again on each freshly created settings
						// object.
						settings.WertHerkunft = bilanzTyp;
						settings.ListeKto.Kontentyp = rkt;

						// neuen Report zum aufnehmen in der Liste erzeugen
						T viewReport = new T();
						viewReport.ReportId = report.Id;
						viewReport.Kategorie = report.Kategorie;
                        viewReport.Bezeichnung = report.Bezeichnung;
						viewReport.Bezeichnung2 = dec.ConvertToString(rkt);
                        viewReport.BaseSettings = settings.CreateBaseSettings(true, true, true);
                        viewReport.InheritedSettings = settings.CreateInheritedSettings();

						list.Add(viewReport);
					}
				}
			}
			
			return list;
		}
		
		/// <summary>
		/// erzeugt anhand des übergebenen Berichts eine Liste von <see cref="ReportViewSelectableBase"/>-kinderklassen
		/// dieser beiden Klassen, und übergibt die SelectableReports an die Liste zum anzeigen im Auswerter.
		/// die angegebenen <b>T</b> müssen von der Klasse ReportViewSelectableBase ableiten!
		/// </summary>
		/// <typeparam name="T">gibt die zu verwendende Generische kind-Klasse an.</typeparam>
		/// <param name="report">der anzuzeigende Bericht</param>
		/// <param name="withPrinterSettings">Gibt an, ob im Settings die Druckereinstellungen ins den String geschrieben werden sollen.</param>
		/// <param name="bilanzTyp">der Typ der Bilanz - H-/S-Bilanz </param>
		/// <returns>eine Liste der unterschiedlichen Berichten</returns>
		/// <exception cref="InvalidCastException">wenn die Typen nicht zusammenpassen.</exception>
		/// <exception cref="ArgumentNullException">Der Bericht wurde nicht angegeben.</exception>
		public static List<ReportViewSelectableBase> GetViewSelectable<T>(
			ReportAfA report, bool withPrinterSettings, BuchungBilanzTypen bilanzTyp)
		   where T : ReportViewSelectableBase, new()
		{
			// AfA types not listed here yield an empty list; for the listed ones the value source
			// is always overwritten with bilanzTyp.
			List<ReportViewSelectableBase> list = new List<ReportViewSelectableBase>();
			if (report.AfAType == ReportAfATypes.Abschreibungslisten ||
				report.AfAType == ReportAfATypes.EntwicklungAnlag ||
				report.AfAType == ReportAfATypes.WgListe ||
				report.AfAType == ReportAfATypes.Investitionsabzugsbetrag ||
				report.AfAType == ReportAfATypes.SteuerlichesVerzeichnis ||
				report.AfAType == ReportAfATypes.Anlagengitter ||
				report.AfAType == ReportAfATypes.Foerderung)
			{
				// ReportSettings Erzeugen
				ReportSettingsAfA settings = (ReportSettingsAfA)ReportManager.CreateSettings(report);
				settings.WertHerkunft = bilanzTyp;

				// neuen Report zum aufnehmen in der Liste erzeugen
				T viewReport = new T();
				viewReport.ReportId = report.Id;
				viewReport.Kategorie = report.Kategorie;
                viewReport.Bezeichnung = report.Bezeichnung;
                viewReport.BaseSettings = settings.CreateBaseSettings(true, true, true);
                viewReport.InheritedSettings = settings.CreateInheritedSettings();

				list.Add(viewReport);
			}
			return list;
		}
		
		/// <summary>
		/// erzeugt anhand des übergebenen Berichts eine Liste von <see cref="ReportViewSelectableBase"/>-kinderklassen
		/// dieser beiden Klassen, und übergibt die SelectableReports an die Liste zum anzeigen im Auswerter.
		/// die angegebenen <b>T</b> müssen von der Klasse ReportViewSelectableBase ableiten!
		/// </summary>
		/// <typeparam name="T">gibt die zu verwendende Generische kind-Klasse an.</typeparam>
		/// <param name="report">der anzuzeigende Bericht</param>
		/// <param name="withPrinterSettings">Gibt an, ob im Settings die Druckereinstellungen ins den String geschrieben werden sollen.</param>
		/// <returns>die zu verwendende liste</returns>
		/// <exception cref="InvalidCastException">wenn die Typen nicht zusammenpassen.</exception>
		/// <exception cref="ArgumentNullException">Der Bericht wurde nicht angegeben.</exception>
		public static List<ReportViewSelectableBase> GetViewSelectable<T>(
			ReportStamm report, bool withPrinterSettings)
		   where T : ReportViewSelectableBase, new()
		{
			List<ReportViewSelectableBase> list = new List<ReportViewSelectableBase>();
			// Only the three master data account lists yield an entry; other master data types
			// give an empty list.
			if (report.StammType == ReportStammTypes.Sachkonten ||
				report.StammType == ReportStammTypes.Debitoren ||
				report.StammType == ReportStammTypes.Kreditoren)
			{
				// ReportSettings Erzeugen
				ReportSettingsStamm settings = (ReportSettingsStamm)ReportManager.CreateSettings(report);

				// neuen Report zum aufnehmen in der Liste erzeugen
				T viewReport = new T();
				viewReport.ReportId = report.Id;
				viewReport.Kategorie = report.Kategorie;
                viewReport.Bezeichnung = report.Bezeichnung;
                viewReport.BaseSettings = settings.CreateBaseSettings(true, true, true);
                viewReport.InheritedSettings = settings.CreateInheritedSettings();

				list.Add(viewReport);
			}
			return list;
		}
		
		/// <summary>
		/// Lädt den Rechnungswesen-Report zur übergebenen ID
		/// </summary>
		/// <param name="reportId">Die ID des anzuzeigenden Berichtes</param>
		/// <returns>der geladene Bericht oder null</returns>
		public ReportBaseEx LoadReport(long reportId)
		{
			// The id is a long, so appending it to the SQL cannot change the statement. Returns
			// null when no row matches.
			string sql = "SELECT " + this.sqlFieldsReport +
						 " FROM " + ReportBaseManager.StandardFromList +
						 " WHERE id = " + reportId;
			
			ReportBaseEx report = null;
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Pool.Connection, sql))
			{
				if (reader.Read())
				{
					report = LoadFromFreaderReport(reader);
				}
			}
			return report;
		}

		/// <summary>
		/// Lädt den Rechnungswesen-Report zur übergebenen Kennung
		/// </summary>
		/// <param name="kennung">Die Kennung des anzuzeigenden Berichtes</param>
		/// <returns>der geladene Bericht oder null</returns>
		public ReportBaseEx LoadReport(Guid kennung)
		{
			// Deleted and non-deleted rows can share one identifier; with false sorting before
			// true, the non-deleted row is read first if there is one. Deleted rows are still
			// returned when no other exists.
			string sql = "SELECT " + this.sqlFieldsReport +
						 " FROM " + ReportBaseManager.StandardFromList +
						 " WHERE kennung = @kennung" +
						 " ORDER BY geloescht ASC";
			
			ReportBaseEx report = null;
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Pool.Connection, sql, kennung))
			{
				if (reader.Read())
				{
					report = LoadFromFreaderReport(reader);
				}
			}
			return report;
		}
		
		/// <summary>
		/// lädt alle Rechnungswesen-Berichte zum übergebenen Archiv
		/// </summary>
		/// <param name="archiv">das Archiv in dem gesucht wird</param>
		/// <param name="types">die zu filternden Typen</param>
		/// <returns>ein Dictionary mit allen Berichten</returns>
		/// <exception cref="ArgumentException">Kein Archiv angegeben.</exception>
		/// <exception cref="ArgumentNullException">Es wurden keine gültigen Typen angegeben.</exception>
		public Dictionary<long, ReportBaseEx> LoadReports(ArchivKennzeichnen archiv, IEnumerable<ReportTypes> types)
		{
			// Both checks run before the null test further down, so that later test is always
			// true.
			if (archiv == ArchivKennzeichnen.None)
			{
				throw new ArgumentException("Kein Archiv angegeben.", "archiv");
			}
			if (types == null)
			{
				throw new ArgumentNullException("types");
			}
			
			// und jetzt Berichte laden
			string sql = "SELECT " + this.sqlFieldsReport +
							" FROM " + ReportBaseManager.StandardFromList +
						 " WHERE geloescht = FALSE AND archivkz = " + (int)archiv;

			// An empty type list adds no IN filter, so all types of the archive are loaded.
			if (types != null)
			{
				List<int> ts = new List<ReportTypes>(types).ConvertAll<int>(delegate(ReportTypes item) { return (int)item; });

				if (ts.Count > 0)
				{
					sql += " AND type IN (" + VallaliaDbUtils.JoinCollection(ts) + ") ";
				}
			}
			
			// IsActive is asked once per report type for the whole load and not once per row.
			Dictionary<ReportTypes, bool> dictCache = new Dictionary<ReportTypes,bool>();
			
			Dictionary<long, ReportBaseEx> reports = new Dictionary<long,ReportBaseEx>();
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Pool.Connection, sql))
			{
				while (reader.Read())
				{
					ReportBaseEx report = LoadFromFreaderReport(reader);
					if (report != null)
					{
						bool isActive;
                        if (!dictCache.TryGetValue(report.Type, out isActive))
                        {
							// Reports of types that are inactive in the current authentication
							// mode are left out of the result without notice.
							isActive = IsActive(Laufwerk, report.Type, AuthContext.Mode);
	                        dictCache.Add(report.Type, isActive);
						}
						if (isActive)
						{
							reports.Add(report.Id, report);
						}
					}
				}
			}
			return reports;
		}
		
		/// <summary>
		/// lädt alle Bilanz-Berichte aus beiden Archiven
		/// </summary>
		/// <param name="bilanzTypes">Die zu filternden Bilanztypen.
		/// Wenn leer, werden alle geladen</param>
		/// <returns>ein Dictionary mit allen Berichten</returns>
		/// <exception cref="ArgumentNullException">Es wurden keine gültigen Berichtstypen angegeben.</exception>
		public Dictionary<long, ReportBaseEx> LoadBilanzReports(IEnumerable<ReportBilanzTypes> bilanzTypes)
		{
			if (bilanzTypes == null)
			{
				throw new ArgumentNullException("bilanzTypes");
			}
			
			List<ReportBilanzTypes> types = new List<ReportBilanzTypes>(bilanzTypes);
			Dictionary<long, ReportBaseEx> reports = new Dictionary<long,ReportBaseEx>();
			// Both archives are combined into one dictionary keyed by the database id, so each id
			// appears once.
			foreach (ArchivKennzeichnen archiv in new ArchivKennzeichnen[] {ArchivKennzeichnen.StandardAndSpecific, ArchivKennzeichnen.Specific})
			{
				foreach (ReportBaseEx report in LoadReports(archiv, new ReportTypes[] { ReportTypes.Bilanz }).Values)
				{
					ReportBilanz repB = (ReportBilanz)report;
					if (types.Count == 0 || types.Contains(repB.BilanzType))
					{
						reports.Add(report.Id, report);
					}
				}
			}

			return reports;
		}
		
		/// <summary>
		/// lädt alle Fibu-Berichte aus beiden Archiven
		/// </summary>
		/// <param name="fibuTypes">Die zu filternden Typen
		/// Wenn leer, werden alle geladen</param>
		/// <returns>ein Dictionary mit allen Berichten</returns>
		/// <exception cref="ArgumentNullException">Es wurden keine gültigen Berichtstypen angegeben.</exception>
		public Dictionary<long, ReportBaseEx> LoadFibuReports(IEnumerable<ReportFibuTypes> fibuTypes)
		{
			if (fibuTypes == null)
			{
				throw new ArgumentNullException("fibuTypes");
			}
			
			List<ReportFibuTypes> types = new List<ReportFibuTypes>(fibuTypes);
			Dictionary<long, ReportBaseEx> reports = new Dictionary<long,ReportBaseEx>();
			// Same two-archive merge as for the balance reports; an empty filter list keeps every
			// Fibu report.
			foreach (ArchivKennzeichnen archiv in new ArchivKennzeichnen[] {ArchivKennzeichnen.StandardAndSpecific, ArchivKennzeichnen.Specific})
			{
				foreach (ReportBaseEx report in LoadReports(archiv, new ReportTypes[] {ReportTypes.Fibu}).Values)
				{
					ReportFibu repF = (ReportFibu)report;
					if (types.Count == 0 || types.Contains(repF.FibuType))
					{
						reports.Add(report.Id, report);
					}
				}
			}

			return reports;
		}

		/// <summary>
		/// Erzeugt ein <see cref="ReportBaseEx"/> anhand der aktuellen Zeile im übergebenen <see cref="DbDataReader"/>
		/// und gibt das erzeugte <see cref="ReportBaseEx"/> zurück.
		/// </summary>
		/// <param name="reader">Der DbDataReader</param>
		/// <returns>der erzeugte <see cref="ReportBaseEx"/></returns>
		/// <exception cref="ArgumentNullException">ein <see cref="DbDataReader"/> wurde nicht angegeben.</exception>
		private ReportBaseEx LoadFromFreaderReport(DbDataReader reader)
		{
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			
			// Column 0 must be the report type, because sqlFieldsReport starts with it; the
			// standard fields are read from index 1 on. An unknown type throws from CreateReport
			// and is not returned as null.
			ReportBaseEx report = ReportManager.CreateReport((ReportTypes)VallaliaSQLValues.GetInt(reader, 0));
			if (report != null)
			{
				ReportBaseManager.LoadFromReader(reader, report, 1);
				// The separate and column settings are parsed from the stored text before Changed
				// is reset, so loading never marks a report as changed.
				report.ParseSeparatSettings();
				report.ParseColumnSettings();
				report.Changed = false;
			}
			return report;
		}
		
		/// <summary>
		/// speichert den Rechnungswesen-Bericht in DB.
		/// </summary>
		/// <param name="report">der zu speichernde Rechnungswesen-Bericht</param>
		/// <exception cref="ArgumentNullException">Der Bericht wurde nicht angegeben.</exception>
		public void SaveReport(ReportBaseEx report)
		{
			if (report == null)
			{
				throw new ArgumentNullException("report");
			}
			// This message speaks of a missing type, although the check is for an empty
			// identifier.
			if (report.Kennung == Guid.Empty)
			{
				throw new ArgumentException("Keinen Typen beim Report angegeben.", "report");
			}
			if (report.Type == ReportTypes.None)
			{
				throw new ArgumentException("Keinen Typen beim Report angegeben.", "report");
			}
			if (string.IsNullOrEmpty(report.Bezeichnung))
			{
				throw new ArgumentException("Keine Bezeichnung beim Report angegeben.", "report");
			}
			if (report.ArchivKz == ArchivKennzeichnen.None)
			{
				throw new ArgumentException("Kein Archiv beim Report angegeben.", "report");
			}
			
			// Blob erzeugen
			report.CreateSeparatSettings();
			report.CreateColumnSettings();

			// Report Speichern
			if (report.Id == 0)
			{
				// A report with Id 0 may still exist under its identifier, for instance after a
				// re-import; it is then matched by identifier rather than inserted a second time.
				long id = 0;
				// prüfen ob bereits in die DB eingetragen, die nicht gelöschte Version zuerst
				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Pool.Connection,
					"SELECT id FROM reportbase WHERE kennung = @kennung" +
					" ORDER BY geloescht ASC",
					new object[]
						{
							report.Kennung
						}
				))
				{
					if (reader.Read())
					{
						id = VallaliaSQLValues.GetLong(reader, 0);
					}
				}
				
				if (id == 0)
				{
					Pool.GetManager<ReportBaseManager>().InsertNew(report);
				}
				else
				{ 
					report.Id = id;
					ReportBase tmpReport;
					// An update is written only when the stored row is missing, differs from this
					// report or is marked deleted; the last case brings a deleted row back.
					if ( !(Pool.GetManager<ReportBaseManager>().LoadList(new long[] {id})).TryGetValue(id, out tmpReport) ||
							 !ReportBase.BaseObjectEquals(report, tmpReport) || tmpReport.Geloescht )
					{
						Pool.GetManager<ReportBaseManager>().UpdateExisting(report);
					}
				}
			}
			else if (report.Changed)
			{
				// Reports that already have an id are written only when flagged as changed.
				Pool.GetManager<ReportBaseManager>().UpdateExisting(report);
			}
			
			// geänderte Dateien zurücksetzen
			report.Changed = false;
		}
		
		/// <summary>
		/// Entfernt den Auswertungsbericht aus der DB
		/// </summary>
		/// <param name="report">der zu löschende Bericht</param>
		/// <exception cref="ArgumentNullException">Der Bericht wurde nicht angegeben.</exception>
		/// <exception cref="ArgumentException">Report wurde noch nicht gespeichert in die DB.</exception>
		public void RemoveReport(ReportBaseEx report)
		{
			if (report == null)
			{
				throw new ArgumentNullException("report");
			}
			
			// A report that was never saved cannot be removed; its id would still be 0.
			if (report.Id == 0)
			{
				throw new ArgumentException("Der Report wurde noch nicht in der DB gespeichert.", "report");
			}
			Pool.GetManager<ReportBaseManager>().RemoveExisting(report);
		}

		/// <summary>
		/// lädt alle Dateinamen mit Id aus der DB.
		/// </summary>
		/// <param name="archiv">das Archiv zu dem es zu laden gibt.</param>
		/// <returns>ein Dictionary mit allen geladenen Reports</returns>
		/// <exception cref="ArgumentException">Ungültiges oder kein Archiv angegeben.</exception>
		public Dictionary<long, ReportFileSimple> LoadReportFilesSimple(ArchivKennzeichnen archiv)
		{
			if (archiv == ArchivKennzeichnen.None)
			{
				throw new ArgumentException("Ungültiges Archiv angegeben.", "archiv");
			}
			
			Dictionary<long, ReportFileSimple> res = new Dictionary<long, ReportFileSimple>();
			
			// und jetzt Berichte laden
			string sql = "SELECT id, bezeichnung, allowedtypes" +
						 " FROM reportfilebase" +
						 " WHERE geloescht = FALSE AND archivkz = " + (int)archiv;
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Pool.Connection, sql))
			{
				while (reader.Read())
				{
					// The allowed-types column is cast straight to the flags enum with no range
					// check.
					ReportFileSimple rf = new ReportFileSimple(
						VallaliaSQLValues.GetLong(reader, 0),
						VallaliaSQLValues.GetString(reader, 1),
						(ReportFileAllowedTypes)VallaliaSQLValues.GetInt(reader, 2)
					);
					res.Add(rf.Id, rf);
				}
			}
			return res;
		}
		
		/// <summary>
		/// lädt die ganze Datei anhand der Kennung aus der DB.
		/// </summary>
		/// <param name="kennung">die Kennung der zu ladenden Datei</param>
		/// <returns>die geladene Datei</returns>
		public ReportFile LoadReportFile(Guid kennung)
		{
			string sql = "SELECT id" +
						 " FROM " + ReportFileBaseManager.StandardFromList +
						 " WHERE kennung = @kennung" +
						 " ORDER BY geloescht ASC";
			long id = 0;
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Pool.Connection, sql, kennung))
			{
				if (reader.Read())
				{
					id = VallaliaSQLValues.GetLong(reader, 0);
				}
			}
			// With no row found the id stays 0 and null is returned, without a second query.
			if (id > 0)
			{
				return LoadReportFile(id);
			}
			return null;
		}
		
		/// <summary>
		/// lädt die ganze Datei anhand der Id aus der DB.
		/// </summary>
		/// <param name="reportFileId">die Id der zu ladenden Datei</param>
		/// <returns>die geladene Datei</returns>
		public ReportFile LoadReportFile(long reportFileId)
		{
			ReportFile reportFile;
			Pool.GetManager<ReportFileBaseManager>().LoadList<ReportFile>(
				new long[] { reportFileId }, null, false).TryGetValue(reportFileId, out reportFile);
			// Stored content is compressed; it is unpacked here and Changed is reset so that a
			// fresh load never counts as an edit.
			if (reportFile != null)
			{
				DecompressReportFile(reportFile);
				// zurücksetzen des zuvor gesetzten Changed-Properties
				reportFile.Changed = false;
			}
			return reportFile;
		}
		
		/// <summary>
		/// speichert die übergebene Datei in die DB. Es kann eine neue Datei gespeichert werden, sowie eine vorhandene upgedated werden.
		/// </summary>
		/// <param name="reportFile">die zu speichernde Datei</param>
		/// <exception cref="ArgumentNullException">Der Bericht wurde nicht angegeben.</exception>
		public void SaveReportFile(ReportFile reportFile)
		{
			if (reportFile == null)
			{
				throw new ArgumentNullException("reportFile");
			}
			if (reportFile.Kennung == Guid.Empty)
			{
				throw new ArgumentException("Keinen Typen beim Report angegeben.", "report");
			}
			if (string.IsNullOrEmpty(reportFile.Bezeichnung))
			{
				throw new ArgumentException("Keine Bezeichnung beim Report angegeben.", "report");
			}
			if (reportFile.ArchivKz == ArchivKennzeichnen.None)
			{
				throw new ArgumentException("Kein Archiv beim Report angegeben.", "report");
			}
			
			// check ob die Datei schon in der DB gespeichert ist
			if (reportFile.Id == 0)
			{
				// Same lookup by identifier as in SaveReport: a non-deleted row is preferred over
				// a deleted one.
				long id = 0;
				// prüfen ob bereits in die DB eingetragen
				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Pool.Connection,
					"SELECT id FROM reportfilebase WHERE kennung = @kennung" +
					" ORDER BY geloescht ASC",
					reportFile.Kennung))
				{
					if (reader.Read())
					{
						id = VallaliaSQLValues.GetLong(reader, 0);
					}
				}
				// Content is compressed right before every write, so the database only holds
				// compressed content; CompressReportFile does nothing if the flag is already set.
				if (id == 0)
				{
					// sonst einfügen
					CompressReportFile(reportFile);
					Pool.GetManager<ReportFileBaseManager>().InsertNew(reportFile);
				}
				else
				{
					// und update der Auswertung
					reportFile.Id = id;
					ReportFileBase tmpReportFile;
					if ( !(Pool.GetManager<ReportFileBaseManager>().LoadList(new long[] { id })).TryGetValue(id, out tmpReportFile) )
					{
        					CompressReportFile(reportFile);
						Pool.GetManager<ReportFileBaseManager>().UpdateExisting(reportFile);
					}
					else
					{
						// The Compressed flag is set on the passed object, so the following calls
						// to CompressReportFile do nothing; the later call is not a second
						// compression.
						if (tmpReportFile.Compressed)
						{
        						CompressReportFile(reportFile);
						}
							// The update only runs when the stored row differs or is marked
							// deleted; an identical live row is left as it is.
							if ( !ReportFileBase.BaseObjectEquals(reportFile, tmpReportFile)
							 || tmpReportFile.Geloescht )
						{
							CompressReportFile(reportFile);
							Pool.GetManager<ReportFileBaseManager>().UpdateExisting(reportFile);
						}
					}
				}
			}
			else if (reportFile.Changed)
			{
				// Once compressed, the object given by the caller now holds the compressed content
				// and has Compressed set to true.
				CompressReportFile(reportFile);
				Pool.GetManager<ReportFileBaseManager>().UpdateExisting(reportFile);
			}
			// geänderte Auswertung zurücksetzen
			reportFile.Changed = false;
		}
		
		/// <summary>
		/// Entfernt die Datei mit der übergebenen Id aus der DB
		/// </summary>
		/// <param name="reportFileId">die Id der zu löschenden Datei</param>
		/// <exception cref="ArgumentException">Ungültige Id angegeben.</exception>
		public void RemoveReportFile(long reportFileId)
		{
			// Ids of 0 or below are refused here, before the database manager is asked.
			if (reportFileId <= 0)
			{
				throw new ArgumentException("Ungültige Id angegeben.", "reportFileId");
			}
			Pool.GetManager<ReportFileBaseManager>().RemoveExisting(reportFileId);
		}
		
		/// <summary>
		/// kompromiert den Inhalt der PDF-Datei in der übergebenen <see cref="ReportFileBase"/> und setzt
		/// die geänderten Werte in die <see cref="ReportFileBase"/>.
		/// Wenn die Datei bereits komprimiert ist, wird nichts komprimiert.
		/// </summary>
		/// <param name="reportFile">Der zu verarbeitende Auswertungsbericht</param>
		/// <exception cref="ArgumentNullException">Der Bericht wurde nicht angegeben.</exception>
		public static void CompressReportFile(ReportFileBase reportFile)
		{
			if (reportFile == null)
			{
				throw new ArgumentNullException("reportFile");
			}
			
			// The Compressed flag guards against packing the same content twice.
			if (reportFile.Compressed)
			{
				return;
			}
			
			// Empty or null content is left as it is, but still gets the flag, so loading later
			// skips it without decoding.
			if (!string.IsNullOrEmpty(reportFile.Inhalt))
			{ 
				// Inhalt becomes UTF-8 text, compressed with C1Zip and stored as Base64 so it fits
				// in a text column.
				using (MemoryStream ms = new MemoryStream())
				{
					using (C1ZStreamWriter zw = new C1ZStreamWriter(ms))
					{
						using (StreamWriter rw = new StreamWriter(zw, Encoding.UTF8))
						{
							rw.Write(reportFile.Inhalt);
							rw.Flush();
						}
					}
					// ms is read once the zip writer is closed, so it holds every compressed byte.
					reportFile.Inhalt = Convert.ToBase64String(ms.ToArray());
				}
			}
				
			// Set compressed to TRUE.
			// But only change the flag
			// if all contents compressed successfully.
			reportFile.Compressed = true;
		}

		/// <summary>
		/// dekompromiert den Inhalt der PDF-Datei in der übergebenen <see cref="ReportFileBase"/> und setzt
		/// die geänderten Werte in die <see cref="ReportFileBase"/>.
		/// </summary>
		/// <param name="reportFile">Der zu verarbeitende Auswertungsbericht</param>
		/// <exception cref="ArgumentNullException">reportFile wurde nicht angegeben</exception>
		public static void DecompressReportFile(ReportFileBase reportFile)
		{
			if (reportFile == null)
			{
				throw new ArgumentNullException("reportFile");
			}
			
			// Content that is not compressed is left untouched, so calling this twice is harmless.
			if (!reportFile.Compressed)
			{
				return;
			}

			if (!string.IsNullOrEmpty(reportFile.Inhalt))
			{
				// Reverses CompressReportFile: Base64 decode, unzip, read as UTF-8. A bad Base64
				// string throws FormatException, and the flag then stays true.
				using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(reportFile.Inhalt)))
				{
					using (C1ZStreamReader rz = new C1ZStreamReader(ms))
					{
						using (StreamReader rr = new StreamReader(rz, Encoding.UTF8))
						{
							reportFile.Inhalt = rr.ReadToEnd();
						}
					}
				}
			}

			// Set compressed to FALSE.
			// But only change the flag
			// if all contents decompressed successfully.
			reportFile.Compressed = false;
		}
		#endregion
		
		#region Funktionen zum handeln mit Settings-Gruppen
		
		/// <summary>
		/// lädt alle Einstellungsgruppen zum übergebenen Archiv
		/// </summary>
		/// <param name="archivKz">das Archiv in dem gesucht wird</param>
		/// <param name="fuerESt">Gibt an ob nur Gruppen für E-Steuer geladen werden sollen oder nicht</param>
		/// <returns>ein Dictionary mit allen Gruppen</returns>
		/// <exception cref="ArgumentException">Kein Archiv angegeben.</exception>
		public Dictionary<long, ReportSettingsGroupBase> LoadSettingsGroups(ArchivKennzeichnen archivKz, bool fuerESt)
		{
			if (archivKz == ArchivKennzeichnen.None)
			{
				throw new ArgumentException("Kein Archiv angegeben.", "archivKz");
			}
			// A client id of 0 together with an archive selects the query by archive.
			return LoadSettingsGroups(0, archivKz, fuerESt);
		}
		
		/// <summary>
		/// lädt alle definierten Einstellungsgruppen zum angegebenen Mandant.
		/// </summary>
		/// <param name="mandantId">Der Mandant zu dem man die Gruppen haben will</param>
		/// <param name="fuerESt">Gibt an ob nur Gruppen für E-Steuer geladen werden sollen oder nicht</param>
		/// <returns>die geladenen Gruppen</returns>
		/// <exception cref="ArgumentException">Keine Mandanten-Id angegeben.</exception>
		public Dictionary<long, ReportSettingsGroupBase> LoadSettingsGroups(long mandantId, bool fuerESt)
		{
			if (mandantId <= 0)
			{
				throw new ArgumentException("Keine oder ungültige Mandanten-id angegeben.", "mandantId");
			}
			// Archive None together with a client id selects the query by client.
			return LoadSettingsGroups(mandantId, ArchivKennzeichnen.None, fuerESt);
		}
		
		/// <summary>
		/// lädt alle definierten Einstellungsgruppen zum angegebenen Mandant oder zum angegebenen Archiv.
		/// </summary>
		/// <param name="mandantId">Der Mandant zu dem man die Gruppen haben will</param>
		/// <param name="archivKz">das Archiv in dem gesucht wird</param>
		/// <param name="fuerESt">Gibt an ob nur Gruppen für E-Steuer geladen werden sollen oder nicht</param>
		/// <returns>die geladenen Gruppen</returns>
		/// <exception cref="ArgumentException">
		/// Keine Mandanten-Id oder Archiv angegeben.
		/// Mandanten-Id und Archiv angegeben, geht nur eines von beidem.
		/// </exception>
		private Dictionary<long, ReportSettingsGroupBase> LoadSettingsGroups(long mandantId, ArchivKennzeichnen archivKz, bool fuerESt)
		{
			// Parameter prüfen
			if (mandantId <= 0 && archivKz == ArchivKennzeichnen.None)
			{
				// A group belongs to exactly one client or one archive; the public overloads
				// always pass one of them and leave the other empty.
				throw new ArgumentException("Keine Mandanten-Id oder Archiv angegeben.");
			}
			if (mandantId > 0 && archivKz != ArchivKennzeichnen.None)
			{
				throw new ArgumentException("Mandanten-Id und Archiv angegeben, geht nur eines von beidem.");
			}
			
			Dictionary<long, ReportSettingsGroupBase> groups = new Dictionary<long, ReportSettingsGroupBase>();
		
			// Abfrage der Daten aus DB
			string sql = "SELECT " + ReportSettingsGroupBaseManager.StandardFieldList +
						 " FROM " + ReportSettingsGroupBaseManager.StandardFromList +
						 " WHERE geloescht = FALSE ";
			// Both values are numbers, so appending them directly cannot change the SQL.
			if (mandantId > 0)
			{
				sql = sql + " AND mandantid = " + mandantId;
			}
			else if (archivKz != ArchivKennzeichnen.None)
			{
				sql = sql + " AND archivkz = " + (int)archivKz;
			}
			if (fuerESt)
			{
				sql = sql + " AND fuerest = TRUE ";
			}
			else
			{
				// A fuerest of NULL counts as false, so older rows without a value still show up
				// in the non-income-tax list.
				sql = sql + " AND (fuerest IS NULL OR fuerest = FALSE) ";
			}
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Pool.Connection, sql))
			{
				while(reader.Read())
				{
					ReportSettingsGroupBase group = new ReportSettingsGroupBase();
					// The BeginInit/EndInit pair wraps the loading of fields from the row, so
					// filling them is not treated as an edit.
					group.BeginInit();
					ReportSettingsGroupBaseManager.LoadFromReader(reader, group, 0);
					group.EndInit();
					groups.Add(group.Id, group);
				}
			}
			
			return groups;
		}
		
		/// <summary>
		/// lädt die übergebene Gruppe aus der Datenbank
		/// </summary>
		/// <param name="groupId">die Id der gruppe in der DB</param>
		/// <returns>die geladene Gruppe</returns>
		public ReportSettingsGroup LoadSettingsGroup(long groupId)
		{
			// erstmal mit den Basisdaten der Settings
			ReportSettingsGroup group = null;
			string sql = "SELECT " + ReportSettingsGroupBaseManager.StandardFieldList +
						 " FROM " + ReportSettingsGroupBaseManager.StandardFromList +
						 " WHERE id = " + groupId;
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Pool.Connection, sql))
			{
				if (reader.Read())
				{
					group = new ReportSettingsGroup();
					group.BeginInit();
					ReportSettingsGroupBaseManager.LoadFromReader(reader, group, 0);
					group.EndInit();
				}
			}
			// An unknown id returns null before the items are read; the group row is read even
			// when it is marked deleted.
			if (group == null)
			{
				// Gruppe wurde nicht geladen, dann hier abbrechen
				return null;
			}

			// jetzt die items holen, und selbige an die gruppe anbinden
			sql = "SELECT " + ReportSettingsGroupItemBaseManager.StandardFieldList +
				  " FROM " + ReportSettingsGroupItemBaseManager.StandardFromList +
				  " WHERE geloescht = FALSE AND groupid = " + groupId;
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Pool.Connection, sql))
			{
				while (reader.Read())
				{
					// Each item is created with its parent group and then added to it.
					ReportSettingsGroupItem item = new ReportSettingsGroupItem(group);
					item.BeginInit();
					ReportSettingsGroupItemBaseManager.LoadFromReader(reader, item, 0);
					item.EndInit();
					group.AddItem(item);
				}
			}
			return group;
		}
		
		/// <summary>
		/// speichert die übergebene Gruppe in die Datenbank
		/// </summary>
		/// <param name="group">die zu speichernde Gruppe</param>
		public void SaveSettingsGroup(ReportSettingsGroup group)
		{
			// parameter prüfen
			if (group == null)
			{
				throw new ArgumentNullException("group");
			}
			// Same one-of-both rule as when loading: exactly one of client id and archive has to
			// be set.
			if (string.IsNullOrEmpty(group.Bezeichnung))
			{
				throw new ArgumentException("Keine Bezeichnung für die Gruppe angegeben.", "group");
			}
			if (group.ArchivKz == ArchivKennzeichnen.None && group.MandantId == 0)
			{
				throw new ArgumentException("Weder Archiv noch Mandant angegeben", "group");
			}
			if (group.ArchivKz != ArchivKennzeichnen.None && group.MandantId != 0)
			{
				throw new ArgumentException("Archiv noch Mandant angegeben, geht nur eines von beidem.", "group");
			}
			
			// für das löschen der items merken
			Dictionary<long, object> saved = new Dictionary<long, object>();
			
			// bisher gespeicherten Stand der Gruppe laden
			ReportSettingsGroup oldGroup = null;
			// The stored state is read before the transaction, so that items removed in memory can
			// be found and deleted afterwards.
			if (group.Id > 0)
			{
				oldGroup = LoadSettingsGroup(group.Id);
			}

			// Gruppe speichern
			using (VallaliaDbTransaction trans = Pool.StartTransaction())
			{
				ReportSettingsGroupBaseManager gruppenManager =  Pool.GetManager<ReportSettingsGroupBaseManager>();
				// A new group is inserted before its items, so that the items can refer to the
				// group's id.
				if (group.Id == 0)
				{
					gruppenManager.InsertNew(group);
				}
				else if (group.ChangedDatas)
				{
					gruppenManager.UpdateExisting(group);
				}
				
				// jetzt die Items ran
				ReportSettingsGroupItemBaseManager gruppenItemsManager =  Pool.GetManager<ReportSettingsGroupItemBaseManager>();
				foreach (ReportSettingsGroupItem item in group.Items)
				{
					if (item.Id == 0)
					{
						gruppenItemsManager.InsertNew(item);
					}
					else if (item.Changed)
					{
						gruppenItemsManager.UpdateExisting(item);
					}
					item.Changed = false;
					// Add throws on a duplicate id, so a group holding the same item twice fails
					// the save before commit.
					saved.Add(item.Id, null);
				}
				group.Changed = false;

				// jetzt noch die items prüfen die evtl. gelöscht wurden
				if (oldGroup != null)
				{
					foreach (ReportSettingsGroupItem item in oldGroup.Items)
					{
						if (!saved.ContainsKey(item.Id))
						{
							// Items present in the stored group but not saved this time are
							// treated as removed and deleted.
							gruppenItemsManager.RemoveExisting(item);
						}
					}
				}
				// The commit only runs when a transaction was returned; without one, each
				// statement above has already been carried out on its own.
				if (trans != null)
				{
					trans.Commit();
				}
			}
		}
		
		/// <summary>
		/// entfernt die übergebene Gruppe aus der DB
		/// </summary>
		/// <param name="group">die zu entfernende Gruppe</param>
		public void RemoveSettingsGroup(ReportSettingsGroup group)
		{
			// parameter prüfen
			if (group == null)
			{
				throw new ArgumentNullException("group");
			}
			if (group.Id == 0)
			{
				throw new ArgumentException(
					"Die Einstellungsspeichergruppe wurde noch garnicht in der DB gespeichert.", "group");
			}
			Pool.GetManager<ReportSettingsGroupBaseManager>().RemoveExisting(group);
		}
		#endregion
		
		#region INotifyStatusChanged Members

		/// <summary>
		/// Tritt ein, wenn sich der StatusChanged einer Liste ändert
		/// </summary>
		[field: NonSerialized]
		public event StatusChangedEventHandler StatusChanged;
		
		/// <summary>
		/// löst das Event <see cref="StatusChanged"/> aus.
		/// </summary>
		/// <param name="e">ein <see cref="StatusChangedEventArgs"/> welches die Daten des Ereignisses enthält.</param>
		protected virtual void OnStatusChanged(StatusChangedEventArgs e)
		{
			// The null check keeps raising the event without handlers from throwing.
			if (StatusChanged != null)
			{
				StatusChanged(this, e);
			}
		}
		
		#endregion
		#region disposing
		/// <summary>
		/// Gibt die vom ReportManager verwendeten Ressourcen frei.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Gibt die vom ReportManager verwendeten Ressourcen frei.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.ownManagerPool && this.managerPool != null)
				{
					// A pool passed in from outside is only released here, never disposed; its
					// owner disposes it.
					this.managerPool.Dispose();
				}
				// Any use of Pool after Dispose sees null.
				this.managerPool = null;
			}
		}
		#endregion
		
		#region Load and Save Custom Reports
		
		/// <summary>
		/// erzeugt die Tabellenobjekte für einen Custom-Bericht mit Standardeinstellungen.
		/// </summary>
		/// <param name="mandant">der Mandant für den der Bericht ausgewertet werden soll</param>
		/// <param name="wirtschaftsjahr">das <see cref="Wirtschaftsjahr"/> für den Mandanten</param>
		/// <param name="stichtag">der Stichtag für den die Auswertung erstellt werden soll</param>
		/// <returns>die Tabellenliste</returns>
		public static ReportTableList CreateCustomList(Mandant mandant, Wirtschaftsjahr wirtschaftsjahr, DateTime stichtag)
		{
			return CreateCustomList(new ReportCustom(), new ReportSettingsCustom(), mandant, wirtschaftsjahr, stichtag);
		}
		
		/// <summary>
		/// erzeugt die Tabellenobjekte für den Bericht mit den angegebenen Einstellungen.
		/// </summary>
		/// <param name="report">der Custom-Auswertungsbericht </param>
		/// <param name="settings">die Einstellungen für den Bericht</param>
		/// <param name="mandant">der Mandant für den der Bericht ausgewertet werden soll</param>
		/// <param name="wirtschaftsjahr">das <see cref="Wirtschaftsjahr"/> für den Mandanten</param>
		/// <param name="stichtag">der Stichtag für den die Auswertung erstellt werden soll</param>
		/// <returns>die Tabellenliste</returns>
		/// <exception cref="ArgumentNullException">report, settings, mandant oder wirtschaftsjahr wurde nicht angegeben.</exception>
		public static ReportTableList CreateCustomList(ReportCustom report, ReportSettingsCustom settings, Mandant mandant, Wirtschaftsjahr wirtschaftsjahr, DateTime stichtag)
		{
			// Parameter prüfen
			if (report == null)
			{
				throw new ArgumentNullException("report");
			}
			if (settings == null)
			{
				throw new ArgumentNullException("settings");
			}
			if (mandant == null)
			{
				throw new ArgumentNullException("mandant");
			}
			if (wirtschaftsjahr == null)
			{
				throw new ArgumentNullException("wirtschaftsjahr");
			}
			
			// erzeugt den Manager mit den Daten
			return new ReportTableList(report, settings, mandant, wirtschaftsjahr, stichtag, null);
		}
		
		/// <summary>
		/// erzeugt den Datendienst für einen Custom-Bericht mit den Benutzeroptionen anhand des übergebenen Zentrallaufwerkes
		/// </summary>
		/// <param name="laufwerk">das zu verwendende Laufwerk</param>
		/// <param name="tableList">die Kollektion an Tabellen die über den Datendienst geholt werden sollen</param>
		/// <param name="dpi">die vorherrschenden dpi des Ausgabemediums</param>
		/// <returns>den erzeugten Datendienst für einen Custom-Bericht</returns>
		/// <exception cref="ArgumentException">kein Zentrallaufwerk angegeben.</exception>
		/// <exception cref="ArgumentNullException">tableList wurde nicht angegeben.</exception>
		public static ReportDataManager.Custom CreateCustomManager(string laufwerk, ReportTableList tableList, float dpi)
		{
			if (String.IsNullOrEmpty(laufwerk))
			{
				throw new ArgumentException("Kein zentrallaufwerk angegeben.", "laufwerk");
			}
			if (tableList == null)
			{
				throw new ArgumentNullException("tableList");
			}
			
			// This path builds a data manager from the drive path; the true flag is passed to
			// Custom in both overloads.
			return new ReportDataManager.Custom(new ReportDataManager(laufwerk, dpi), tableList, true);
		}
		
		/// <summary>
		/// erzeugt den Datendienst für einen Custom-Bericht mit den Benutzeroptionen anhand des übergebenen Manager-Pools
		/// </summary>
		/// <param name="managerPool">der zu verwendende Manager-Pool</param>
		/// <param name="tableList">die Kollektion an Tabellen die über den Datendienst geholt werden sollen</param>
		/// <param name="dpi">die vorherrschenden dpi des Ausgabemediums</param>
		/// <returns>den erzeugten Datendienst für einen Custom-Bericht</returns>
		/// <exception cref="ArgumentNullException">managerPool wurde nicht angegeben.</exception>
		/// <exception cref="ArgumentNullException">tableList wurde nicht angegeben.</exception>
		public static ReportDataManager.Custom CreateCustomManager(ManagerPool managerPool, ReportTableList tableList, float dpi)
		{
			if (managerPool == null)
			{
				throw new ArgumentNullException("managerPool");
			}
			if (tableList == null)
			{
				throw new ArgumentNullException("tableList");
			}

			return new ReportDataManager.Custom(new ReportDataManager(dpi, managerPool), tableList, true);
		}

		#endregion
		#region Hilfsmethoden zum erzeugen von Datasourcen anhand des übergebenen Type	
		
		/// <summary>
		/// gibt die Kollektion an DatenTabellen für den Bausteindesigner zurück
		/// </summary>
		/// <param name="laufwerk">das zu verwendende Laufwerk für die Zeichenketten-Ergänzung in der Bausteingruppe</param>
		/// <returns>die gewünschten Reports</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public static BausteinKuerzelCollection GetKuerzelColumnTitle(string laufwerk)
		{
            if (String.IsNullOrEmpty(laufwerk))
            {
                // Online users have no drive; a placeholder text is put in its place so the
                // collection can still be built.
                if (AuthContext.Mode != AuthenticationMode.Online)
                    throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
                else
                    laufwerk = "WebUser darf nicht";
            }
			
			BausteinKuerzelCollection coll = new BausteinKuerzelCollection(laufwerk, false);
			List<BausteinKuerzelBase> colls = new List<BausteinKuerzelBase>();
			
			colls.AddRange(coll.GetBausteineByGruppe(BausteinGruppen.Zeitraumsdaten));
			// Short codes that are always RTF are removed, since column titles are plain text.
			colls.RemoveAll(delegate(BausteinKuerzelBase o) { return o.Typ.AlwaysRtf; } );
			
			BausteinKuerzelCollection result = new BausteinKuerzelCollection(laufwerk, true);
			result.AddRange(colls);
			
			return result;
		}
		
		/// <summary>
		/// gibt die Kollektion an DatenTabellen für den Bausteindesigner zurück
		/// </summary>
		/// <param name="laufwerk">das zu verwendende Laufwerk für die Zeichenketten-Ergänzung in der Bausteingruppe</param>
		/// <returns>die gewünschten Reports</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static BausteinKuerzelCollection GetKuerzelFileReports(string laufwerk)
		{
			if (String.IsNullOrEmpty(laufwerk))
			{
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			}
			
			BausteinKuerzelCollection coll = new BausteinKuerzelCollection(laufwerk, false);
			List<BausteinKuerzelBase> colls = new List<BausteinKuerzelBase>();
			
			colls.AddRange(coll.GetBausteineByGruppe(BausteinGruppen.Beraterdaten));
			colls.AddRange(coll.GetBausteineByGruppe(BausteinGruppen.Mandant));
			colls.AddRange(coll.GetBausteineByGruppe(BausteinGruppen.Zeitraumsdaten));
			colls.AddRange(coll.GetBausteineByGruppe(BausteinGruppen.Finanzaemter));
			colls.AddRange(coll.GetBausteineByGruppe(BausteinGruppen.Auswertungen));
			colls.AddRange(coll.GetBausteineByGruppe(BausteinGruppen.Sonstiges));
			// Tables, gauges, charts and the interest report are removed, so only plain-text short
			// codes are offered for report files.
			colls.RemoveAll(delegate(BausteinKuerzelBase item)
				{
					return item.Typ == BausteinKuerzelTyp.SonstBmTabelle ||
						item.Typ == BausteinKuerzelTyp.SonstTacho ||
						item.Typ == BausteinKuerzelTyp.SonstDiagramm ||
						item.Typ == BausteinKuerzelTyp.AuswSchuldzinsen;
				}
			);
			
			BausteinKuerzelCollection result = new BausteinKuerzelCollection(laufwerk, true);
			result.AddRange(colls);
			
			return result;
		}
		
		/// <summary>
		/// gibt den zum angegebenen <see cref="ReportTypes"/> übereinstimmenden <see cref="ReportBaseEx"/> zurück
		/// </summary>
		/// <param name="type">der Typid es Types</param>
		/// <returns>der Report</returns>
		/// <exception cref="ArgumentException">Kein Typ angegeben.</exception>
		public static ReportBaseEx CreateReport(ReportTypes type)
		{
			if (type == ReportTypes.None)
			{
				throw new ArgumentException("Keinen Typen angegebene.", "type");
			}

			switch(type)
			{
				case ReportTypes.Fibu:
					return new ReportFibu();
				case ReportTypes.Bilanz:
					return new ReportBilanz();
				case ReportTypes.AfA:
					return new ReportAfA();
				case ReportTypes.Stamm:
					return new ReportStamm();
				default:
					// Only the four known types have a class; any new ReportTypes value must be
					// added here and in CreateSettings.
					throw new ArgumentException(string.Format("Typ {0} noch unbehandelt.", type), "type");
			}
		}
		
		/// <summary>
		/// zu einem angegebenen Berichtstyp wird eine Einstellmöglichkeit zurückgegeben
		/// </summary>
		/// <param name="report">der Report der gefragt ist</param>
		/// <returns>die sus dem <see cref="ReportBaseEx"/> zurückgegebenen Einstellungen</returns>
		/// <exception cref="ArgumentNullException">der Bericht wurde nicht angegeben.</exception>
		public static ReportSettingsBase CreateSettings(ReportBaseEx report)
		{
			// Parameter prüfen
			if (report == null)
			{
				throw new ArgumentNullException("report");
			}
			
			// wird im zweiten Durchlauf ggf. auf FALSE gesetzt
			Boolean createDefaultIfIvalid = true;

			ReportSettingsBase settings = null;
			// Settings are built at most twice: first with the report's default inherited
			// settings, and again plainly when those turn out invalid.
			while (settings == null)
			{
				switch (report.Type)
				{
					case ReportTypes.Fibu:
						settings = new ReportSettingsFibu(((ReportFibu)report).FibuType);
						break;
					case ReportTypes.Bilanz:
						settings = new ReportSettingsBilanz(((ReportBilanz)report).BilanzType);
						break;
					case ReportTypes.AfA:
						settings = new ReportSettingsAfA(((ReportAfA)report).AfAType);
						break;
					case ReportTypes.Stamm:
						settings = new ReportSettingsStamm(((ReportStamm)report).StammType);
						break;
					default:
						throw new ArgumentException(string.Format("Typ {0} noch unbehandelt.", report.Type), "type");
				}
				
				// prüfen ob Settings Ok sind, und ggf. Default laden und neue Parsen
				if (createDefaultIfIvalid)
				{
					if (!string.IsNullOrEmpty(report.DefaultInheritedSettings))
					{
                    	// Stored defaults that fail the check for this report are dropped, and the
                    	// settings are rebuilt from the bare constructor.
                    	settings.ParseInheritedSettings(report.DefaultInheritedSettings);
                    	if (!settings.ValidReportSettings(report))
						{
							settings = null;
							// Turning this off lets the second pass end with plain settings, so
							// the loop cannot run forever.
							createDefaultIfIvalid = false;
						}
					}
				}
			}
			
			// jetzt die Seiten und Druckerinfos belegen
			settings.Printer = GetDefaultPrinter();
			settings.FontName = report.DefaultFontName;
			settings.FontSize = report.DefaultFontSize;
			settings.PaperKind = report.DefaultPaperKind;
			settings.Landscape = report.DefaultLandscape;
			settings.MarginLeft = report.DefaultMarginLeft;
			settings.MarginRight = report.DefaultMarginRight;
			settings.MarginTop = report.DefaultMarginTop;
			settings.MarginBottom = report.DefaultMarginBottom;
			settings.HeaderId = report.DefaultHeaderId;
			settings.FooterId = report.DefaultFooterId;
			
			return settings;
		}
		#endregion
		
		#region Printersettings und Co.
		/// <summary>
		/// gibt eine Liste der installierten Drucker zurück
		/// </summary>
		/// <returns>die Liste der installierten Drucker</returns>
		public static ReadOnlyCollection<string> GetInstalledPrinters()
		{
			// The printer list is read once per process and then cached; printers added later only
			// show up after a restart. Access is not guarded by a lock.
			if (installedPrinters == null)
			{
				// Liste der installierten Drucker erzeugen
				string[] printers = PrinterSettings.InstalledPrinters.Cast<string>().ToArray();
				installedPrinters = new List<string>(printers).AsReadOnly();
			}
			return installedPrinters;
		}
		/// <summary>
		/// gibt den eingestellten Drucker auf dem PC zurück
		/// </summary>
		/// <returns>der Name des Druckers</returns>
		public static string GetDefaultPrinter()
		{
			if (defaultPrinter == null)
			{
                // Online sessions cache a fixed text instead of a printer name, so the local
                // printer settings are never asked.
                if (AuthContext.Mode == AuthenticationMode.Online)
                {
                    // online properies are not valid as default printer
                    defaultPrinter = "Default printer not valid for WebUser.";
                    return defaultPrinter;
                }

                // Drucker von Settings auslesen
				System.Drawing.Printing.PrinterSettings settings = new System.Drawing.Printing.PrinterSettings();
				// Cached for the process lifetime; a null printer name is stored as an empty
				// string so the cache check does not run again.
				defaultPrinter = settings.PrinterName ?? string.Empty;
			}
			return defaultPrinter;
		}
		
		/// <summary>
		/// gibt die <see cref="PrinterSettings"/> für den übergebenen Auswertungsbericht zurück.
		/// </summary>
		/// <param name="report">der Auswertungsbericht</param>
        /// <param name="settings">die Einstellungen, die auf dem Ausdruck angewendet werden sollen</param>
		/// <returns>den generierten Druckerobjekt</returns>
		/// <exception cref="ArgumentNullException">report wurde nicht angegeben.</exception>
		/// <exception cref="ArgumentNullException">settings wurde nicht angegeben.</exception>
		public static PrinterSettings GetPrinterSettings(ReportBaseEx report, ReportSettingsBase settings)
		{
			// Parameter prüfen
			if (report == null)
			{
				throw new ArgumentNullException("report");
			}
			if (settings == null)
			{
				throw new ArgumentNullException("settings");
			}
			
			// Wert für  Papiertyp bei Drucker und PageSettings anpassen
			PrinterSettings printerSettings = new PrinterSettings();
			printerSettings.PrinterName = settings.Printer;
			// The report name with its special characters removed is used as the print file name;
			// an empty name throws there.
			printerSettings.PrintFileName = ReportManager.CreateQualifiedDocumentName(report.Bezeichnung);
			printerSettings.PrintRange = PrintRange.AllPages;
			// Values of 0 or below are raised to one copy.
			printerSettings.Copies = Math.Max((short)1, settings.PrintCopies);
			// Duplex
			if (settings.PrintDuplex != System.Drawing.Printing.Duplex.Default && printerSettings.CanDuplex)
			{
				printerSettings.Duplex = settings.PrintDuplex;
			}
			// PageSettings
			AssignPageSettings(settings, printerSettings.DefaultPageSettings);

			return printerSettings;
		}
		/// <summary>
		/// überträgt die Seiteneinstellungen aus den übergebenen <see cref="ReportSettingsBase"/> in die übergebenen <see cref="PageSettings"/>
		/// </summary>
		/// <param name="settings">die Einstellungen die an die PageSettings weitergegeben werden sollen</param>
		/// <param name="pageSettings">die PageSettings die die Werte übernehmen sollen</param>
		/// <exception cref="ArgumentNullException">settings wurde nicht angegeben.</exception>
		/// <exception cref="ArgumentNullException">pageSettings wurde nicht angegeben.</exception>
		public static void AssignPageSettings(ReportSettingsBase settings, PageSettings pageSettings)
		{
			// Parameter prüfen
			if (settings == null)
			{
				throw new ArgumentNullException("settings");
			}
			if (pageSettings == null)
			{
				throw new ArgumentNullException("pageSettings");
			}
			
			// Millimetres are converted to hundredths of an inch, the unit PaperSize uses; a 210
			// mm wide page becomes about 827.
			pageSettings.PaperSize = new PaperSize(string.Empty, 
                ReportUtils.ConvertMmToInHs(settings.PageWidth),
                ReportUtils.ConvertMmToInHs(settings.PageHeight));
			// RawKind is set after the size, so the paper type chosen in the settings is what the
			// printer receives.
			pageSettings.PaperSize.RawKind = (int)settings.PaperKind;
			pageSettings.Landscape = settings.Landscape;
			pageSettings.Margins = new Margins(
				ReportUtils.ConvertMmToInHs(settings.MarginLeft),
				ReportUtils.ConvertMmToInHs(settings.MarginRight),
				ReportUtils.ConvertMmToInHs(settings.MarginTop),
				ReportUtils.ConvertMmToInHs(settings.MarginBottom));
		}

		/// <summary>
		/// gibt das Array der unterstützten Papierarten zurück.
		/// </summary>
		/// <returns>die unterstützten Papierarten</returns>
		public static PaperKind[] GetPaperKinds()
		{
            // Only A3 to A6 are offered; the sizes for these are defined in GetPaperKindSize.
            return new PaperKind[] { PaperKind.A3, PaperKind.A4, PaperKind.A5, PaperKind.A6 };
		}
		/// <summary>
		/// gibt die <see cref="Size"/> (de Seitengröße) für die angegebene <see cref="PaperKind"/> zurück.
		/// </summary>
		/// <param name="paperKind">die Seitengröße der Seite</param>
		/// <returns>die entsprechende Seitengröße</returns>
		public static Size GetPaperKindSize(PaperKind paperKind)
		{
            switch (paperKind)
            {
                case PaperKind.A3:
                    // Sizes are in millimetres, width by height in portrait.
                    return new Size(297, 420);
                case PaperKind.A4:
                    return new Size(210, 297);
                case PaperKind.A5:
                    return new Size(148, 210);
                case PaperKind.A6:
                    return new Size(105, 148);
                default:
                    // Any other paper kind gives Size.Empty, meaning width and height of 0.
                    return Size.Empty;
            }
        }
		/// <summary>
		/// Generiert einen Dokumentnamen für die Auswertungen.
		/// </summary>
		/// <param name="reportName">Name des entsprechenden Berichts</param>
		/// <returns>Dokumentname für die Druckerübergabe und die Auswertungsvorschau</returns>
		/// <exception cref="ArgumentException">kein Auswertungsnamen angegeben.</exception>
		public static string CreateQualifiedDocumentName(string reportName)
		{
			if (string.IsNullOrEmpty(reportName))
			{
				throw new ArgumentException("Keinen Auswertungsnamen angegeben.", "reportName");
			}
			
			// Vortext bereinigen
			Regex re = new Regex("[^a-zA-Z 0-9_\\-äöüÄÖÜ]");
			// A name made only of removed characters comes back as an empty string, not as an
			// error.
			return re.Replace(reportName, string.Empty).Trim();
		}
		#endregion
		
		/// <summary>
		/// prüft ob eine Auswertung überhaupt verwendet werden soll
		/// </summary>
		/// <param name="laufwerk">Der Zentralaufwerk für die Verbinung mit der DB.</param>
		/// <param name="reportType">Der Typ des verwendeten Auswertungsberichts</param>
		/// <param name="mode">Der aktuelle <see cref="AuthenticationMode"/> in dem der Benutzer des Programmes arbeitet.
		/// Ist er <see cref="AuthenticationMode.Online"/>, dann stehen einige Auswertungen nicht zur Verfügung (Anlagegitter)</param>
		/// <returns>Ist TRUE wenn die Auswertung in diesem Programmteil verwendet werden soll.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Boolean IsActive(string laufwerk, ReportTypes reportType, AuthenticationMode mode)
		{
			// The drive argument is not read; only the type and the mode decide the result.
			switch (reportType)
			{
				// Asset reports are hidden for online users.
				case ReportTypes.AfA:
					// prüfen ob die AfA-Bericht aktiv ist
					if (mode == AuthenticationMode.Online)
					{
						return false;
					}
					return true;
				// Master data reports are shown only in local mode; every other mode hides them.
				case ReportTypes.Stamm:
					// prüfen ob Stammdaten aktiv ist
					if (mode == AuthenticationMode.Local)
					{
						return true;
					}
					return false;
				case ReportTypes.Fibu:
				case ReportTypes.Bilanz:
					return true;
				case ReportTypes.None:
				default:
					return false;
			}
		}
	}
}
