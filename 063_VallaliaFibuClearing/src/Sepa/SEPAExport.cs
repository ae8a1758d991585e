using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml;
using C1.C1Preview;
using C1.C1Preview.Export.PDFNative;
using C1.C1Preview.Export;
using Vallalia.Common;
using Vallalia.Common.Sepa;
using Vallalia.Common.Sepa.Specification;
using Vallalia.Interop.Fibu;
using Vallalia.Interop.Kanzleiorganisation;
using Vallalia.CommonApp;
using Vallalia.CommonApp.Sepa;
using Vallalia.Controllib;
using Vallalia.Data;
using Vallalia.DevX;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;
using Vallalia.Fibu.Clearing.DTAUS;
using Vallalia.Kanzlei.Portal;
using Vallalia.Export;

namespace Vallalia.Fibu.Clearing.Sepa
{
	public class SEPAExport : ISEPAExport, IDTAUSExport
	{
		private static IWin32Window parentWindow;
		private static uint mandantennummer;
		private static Stamm.Mandant mandant;
		internal static string hmdlw;
		private static string ausgabeDateiname = string.Empty;
		private static string buchlogFile;
		private static string actionLogfile;
		private static DateTime clearingDatum = DateTime.Now;
		private static C1.C1Preview.C1PrintDocument printDoc = null;
		internal static bool guthabenAbrechnen = false;

		#region Public Properties

		public string Bic { get; set; }
		public string Iban { get; set; }
		public string CreditorIdentifier { get; set; }
		public Int64 Konto { get; set; }
		public Int64 Bankleitzahl { get; set; }
		public string Kontoinhaber { get; set; }
		public KennzeichenDTAUS KennzeichenDTAUS { get; set; }
		public static DateTime LetztesBuchungsDatum { get; private set; } = DateTime.Now;

		#endregion Public Properties

		public static void SetBuchungsDatum(DateTime datum)
		{
			LetztesBuchungsDatum = datum;
			clearingDatum = DateTime.Now;
		}

		[ReadWriteDbAccess]
		[UsesTable(VallaliaDbTypEnum.Mandanten, "dtaus")]
		[UsesTable(VallaliaDbTypEnum.Mandanten, "dtaushilfe")]
		[Obsolete("SEPAExportManager verwenden!")]
		public static VerarbeitungsErgebnis Export(IWin32Window ownerWindow, string vallaliaLw, uint mandantenNummer, Int64 gegenkontoClearing, string exportFolder, bool dateinameErweitern, string individuellerText, string anzuhaengendesDatum, ISEPAExport export, ref List<ISEPABewegung> bewegungen, bool eilLastschriften, bool firmenLastschriften, DateTime datumLastOderGutschrift, bool bewegungenEinzelnAusgeben, bool showJournal, bool showDiskettenbegleitschein, bool abrechnungGuthaben)
		{
			using (VallaliaDbConnection dbcOrg = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Organisation, true))
			using (VallaliaDbConnection dbcMand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandanten, mandantenNummer, false))
			{
				return Export(ownerWindow, vallaliaLw, dbcOrg, dbcMand, mandantenNummer, gegenkontoClearing, exportFolder, dateinameErweitern, individuellerText, anzuhaengendesDatum, export, ref bewegungen, eilLastschriften, firmenLastschriften, datumLastOderGutschrift, bewegungenEinzelnAusgeben, showJournal, showDiskettenbegleitschein, abrechnungGuthaben);
			}
		}

		[Obsolete("SEPAExportManager verwenden!")]
		public static VerarbeitungsErgebnis Export(IWin32Window ownerWindow, string vallaliaLw, VallaliaDbConnection dbcOrg, VallaliaDbConnection dbcMand, uint mandantenNummer, Int64 gegenkontoClearing, string exportFolder, bool dateinameErweitern, string individuellerText, string anzuhaengendesDatum, ISEPAExport export, ref List<ISEPABewegung> bewegungen, bool eilLastschriften, bool firmenLastschriften, DateTime datumLastOderGutschrift, bool bewegungenEinzelnAusgeben, bool showJournal, bool showDiskettenbegleitschein, bool abrechnungGuthaben)
		{
			if (dbcOrg == null) throw new ArgumentNullException("dbcOrg");
			if (dbcMand == null) throw new ArgumentNullException("dbcMand");

			parentWindow = ownerWindow;
			mandantennummer = mandantenNummer;
			hmdlw = vallaliaLw;
			guthabenAbrechnen = abrechnungGuthaben;

			if (export.KennzeichenDTAUS == KennzeichenDTAUS.Lastschrift && String.IsNullOrEmpty(export.CreditorIdentifier)) throw new InvalidOperationException("Gläubiger-ID (CI) wurde nicht angegeben!");
			if (export.KennzeichenDTAUS == KennzeichenDTAUS.Lastschrift && !Clearing.CheckCreditorIdentifier(export.CreditorIdentifier)) throw new InvalidOperationException("Gläubiger-ID (CI) ist ungültig!");
			CheckValues(ref bewegungen, export.KennzeichenDTAUS == KennzeichenDTAUS.Gutschrift ? KennzeichenZahlung.Ueberweisung : KennzeichenZahlung.MitEinzugsermaechtigung);

			if (string.IsNullOrEmpty(export.Bic)) throw new ArgumentException("BIC ungültig!");
			if (export.KennzeichenDTAUS == KennzeichenDTAUS.NotSet) throw new ArgumentException("Kennzeichen DTAUS ungültig!");
			if (string.IsNullOrEmpty(export.Iban)) throw new ArgumentException("IBAN ungültig!");
			if (string.IsNullOrEmpty(export.Kontoinhaber)) throw new ArgumentException("Kontoinhaber nicht belegt!");

			mandant = MandantenManager.LoadMandant<Mandant>(dbcOrg, mandantennummer);

			bool dokumenteInsPortal = false;
			if (!VallaliaLizenz.MandantModeActive)
			{
				if (mandant.Portaltransfer)
				{
					if (MessageBox.Show(ownerWindow, "Der Mandant ist für Portaltransfer eingerichtet !\r\nSollen die Clearing- und Journaldatei in das vallalia.DTS-Portal übertragen werden ?", "Dokumente ins Portal hochladen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						dokumenteInsPortal = true;
					}
				}
			}
			else
			{
				dokumenteInsPortal = true;
			}

			if (!Directory.Exists(exportFolder))
			{
				if (File.Exists(exportFolder))
				{
					try
					{
						File.Move(exportFolder, exportFolder + "_RENAMED");
					}
					catch (Exception)
					{
						File.Delete(exportFolder);
					}

					if (File.Exists(exportFolder))
					{
						// Ordner existiert bereits als Datei und kann nicht gelöscht oder umbenannt werden
						return VerarbeitungsErgebnis.DateiKannNichtErstelltWerden;
					}
				}

				Directory.CreateDirectory(exportFolder);
			}

			buchlogFile = Path.Combine(exportFolder, "buchlog.txt");
			actionLogfile = Path.Combine(exportFolder, "actions.log");

			FileInfo fiBuchlog = new FileInfo(buchlogFile);
			if (fiBuchlog != null && File.Exists(buchlogFile) && fiBuchlog.Length > 10000000)
			{
				try
				{
					File.Delete(buchlogFile);
				}
				catch (Exception)
				{
				}
			}

			fiBuchlog = new FileInfo(actionLogfile);
			if (fiBuchlog != null && File.Exists(actionLogfile) && fiBuchlog.Length > 10000000)
			{
				try
				{
					File.Delete(actionLogfile);
				}
				catch (Exception)
				{
				}
			}

			string dateiname = "sepa";

			if (dateinameErweitern)
			{
				dateiname = dateiname + "_" + export.Iban + "_" + export.Bic + "_";
			}
			else if (!string.IsNullOrEmpty(individuellerText) || !string.IsNullOrEmpty(anzuhaengendesDatum))
			{
				dateiname = string.Empty;
				if (!string.IsNullOrEmpty(individuellerText))
				{
					dateiname += individuellerText;
				}

				if (!string.IsNullOrEmpty(anzuhaengendesDatum))
				{
					string datum = anzuhaengendesDatum;
					datum = datum.Replace("J", "y");
					datum = datum.Replace("T", "d");

					if (!string.IsNullOrEmpty(dateiname))
					{
						dateiname += "_";
					}
					dateiname += DateTime.Now.ToString(datum);
				}

				dateiname += "_";
			}

			uint nr = 1;
			string endung = ".xml";

			while (File.Exists(Path.Combine(exportFolder, dateiname + nr + endung)) || Directory.Exists(Path.Combine(exportFolder, dateiname + nr + endung)))
			{
				nr++;
			}
			ausgabeDateiname = Path.Combine(exportFolder, dateiname + nr + endung);

			return Export(dbcOrg, dbcMand, gegenkontoClearing, ausgabeDateiname, export, ref bewegungen, firmenLastschriften, datumLastOderGutschrift, bewegungenEinzelnAusgeben, showJournal, showDiskettenbegleitschein, dokumenteInsPortal);
		}

		/// <summary>
		/// Ausgabe eines SEPA-Dateiensatzes
		/// </summary>
		/// <param name="vallaliaLw">Laufwerksbuchstabe</param>
		/// <param name="exportFolder">Ausgabeverzeichnis</param>
		/// <param name="dateinameErweitern">soll der Dateiname erweitert werden</param>
		/// <param name="individuellerText">individueller Text</param>
		/// <param name="anzuhaengendesDatum">an hängendes Datum</param>
		/// <param name="export">der Export</param>
		/// <param name="bewegungen">Liste der Clearingbewegungen</param>
		/// <param name="firmenLastschriften">Firmenlastschriften (B2B)</param>
		/// <param name="datumGutschrift">Ausführungsdatum</param>
		/// <param name="bewegungenEinzelnAusgeben">kein sammeln</param>
		/// <param name="showJournal">Journal anzeigen</param>
		/// <param name="showDiskettenbegleitschein">Begleitschein anzeigen</param>
		public static VerarbeitungsErgebnis Export(IWin32Window ownerWindow, string vallaliaLw, string exportFolder, bool dateinameErweitern, string individuellerText, string anzuhaengendesDatum, ISEPAExport export, ref List<ISEPABewegung> bewegungen, bool eilLastschriften, bool firmenLastschriften, DateTime datumGutschrift, bool bewegungenEinzelnAusgeben, bool showJournal, bool showDiskettenbegleitschein, out string dateinameErstellterXml)
		{
			dateinameErstellterXml = string.Empty;
			parentWindow = ownerWindow;
			hmdlw = vallaliaLw;
			mandantennummer = 0;
			mandant = null;

			if (export.KennzeichenDTAUS == KennzeichenDTAUS.Lastschrift && String.IsNullOrEmpty(export.CreditorIdentifier)) throw new InvalidOperationException("Gläubiger-ID (CI) wurde nicht angegeben!");
			if (export.KennzeichenDTAUS == KennzeichenDTAUS.Lastschrift && !Clearing.CheckCreditorIdentifier(export.CreditorIdentifier)) throw new InvalidOperationException("Gläubiger-ID (CI) ist ungültig!");
			CheckValues(ref bewegungen, export.KennzeichenDTAUS == KennzeichenDTAUS.Gutschrift ? KennzeichenZahlung.Ueberweisung : KennzeichenZahlung.MitEinzugsermaechtigung);

			if (string.IsNullOrEmpty(export.Bic)) throw new ArgumentException("BIC ungültig!");
			if (export.KennzeichenDTAUS == KennzeichenDTAUS.NotSet) throw new ArgumentException("Kennzeichen DTAUS ungültig!");
			if (string.IsNullOrEmpty(export.Iban)) throw new ArgumentException("IBAN ungültig!");
			if (string.IsNullOrEmpty(export.Kontoinhaber)) throw new ArgumentException("Kontoinhaber nicht belegt!");

			if (!Directory.Exists(exportFolder))
			{
				if (File.Exists(exportFolder))
				{
					try
					{
						File.Move(exportFolder, exportFolder + "_RENAMED");
					}
					catch (Exception)
					{
						File.Delete(exportFolder);
					}

					if (File.Exists(exportFolder))
					{
						// Ordner existiert bereits als Datei und kann nicht gelöscht oder umbenannt werden
						return VerarbeitungsErgebnis.DateiKannNichtErstelltWerden;
					}
				}

				Directory.CreateDirectory(exportFolder);
			}

			buchlogFile = Path.Combine(exportFolder, "buchlog.txt");
			actionLogfile = Path.Combine(exportFolder, "actions.log");

			string dateiname = "sepa";

			if (dateinameErweitern)
			{
				dateiname = dateiname + "_" + export.Iban + "_" + export.Bic + "_";
			}
			else if (!string.IsNullOrEmpty(individuellerText) || !string.IsNullOrEmpty(anzuhaengendesDatum))
			{
				dateiname = string.Empty;
				if (!string.IsNullOrEmpty(individuellerText))
				{
					dateiname += individuellerText;
				}

				if (!string.IsNullOrEmpty(anzuhaengendesDatum))
				{
					string datum = anzuhaengendesDatum;
					datum = datum.Replace("J", "y");
					datum = datum.Replace("T", "d");

					if (!string.IsNullOrEmpty(dateiname))
					{
						dateiname += "_";
					}
					dateiname += DateTime.Now.ToString(datum);
				}

				dateiname += "_";
			}

			uint nr = 1;
			string endung = ".xml";

			while (File.Exists(Path.Combine(exportFolder, dateiname + nr + endung)) || Directory.Exists(Path.Combine(exportFolder, dateiname + nr + endung)))
			{
				nr++;
			}
			ausgabeDateiname = Path.Combine(exportFolder, dateiname + nr + endung);

			using (VallaliaDbConnection dbcOrg = new VallaliaDbConnection(hmdlw, VallaliaDbTypEnum.Organisation, true))
			{
                return Export(dbcOrg, ausgabeDateiname, export, ref bewegungen, firmenLastschriften, datumGutschrift, bewegungenEinzelnAusgeben, showJournal, showDiskettenbegleitschein, out dateinameErstellterXml);
			}
		}

	    private static VerarbeitungsErgebnis Export(VallaliaDbConnection dbcOrg, string exportDateiname, ISEPAExport export, ref List<ISEPABewegung> bewegungenListe, bool firmenLastschriften, DateTime datumGutschrift, bool bewegungenEinzelnAusgeben, bool showJournal, bool showDiskettenbegleitschein, out string dateinameErstellterXml)
	    {
            dateinameErstellterXml = string.Empty;

			if (string.IsNullOrEmpty(exportDateiname))
			{
				MessageBox.Show(parentWindow, "Es wurde kein Dateiname für den Export angegeben.", "Ausgabe SEPA-XML", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return VerarbeitungsErgebnis.Fehlerhaft;
			}

			WriteToActionsLog("Verarbeitung SEPA hat begonnen.");
			VerarbeitungsErgebnis result = VerarbeitungsErgebnis.None;

			List<Stamm.Bank> banken = BankenManager.LoadAll<Stamm.Bank>(dbcOrg);
			string[] aVwZw = new string[0];

			bool isGutschrift = (export.KennzeichenDTAUS == KennzeichenDTAUS.Gutschrift);
			if (!isGutschrift && string.IsNullOrEmpty(export.CreditorIdentifier)) return VerarbeitungsErgebnis.AngabenFehlen;

            WriteToActionsLog("SortierenUndZusammenfassen hat begonnen.");
            List<ISEPABewegung> sortierteBewegungen;
            SortierenUndZusammenfassen(ref bewegungenListe, bewegungenEinzelnAusgeben, false, out sortierteBewegungen);
            WriteToActionsLog("SortierenUndZusammenfassen Ende.");

            Stamm.Bank bankDaten = ClearingManager.GetBank(banken, export.Bankleitzahl, export.Bic);

			using (FormAnzeigeVerarbeitung frm = new FormAnzeigeVerarbeitung(export, false, sortierteBewegungen, bewegungenListe, exportDateiname, hmdlw, mandantennummer, mandant, bankDaten, false))
			{
				if (frm.ShowDialog(parentWindow) != DialogResult.OK)
				{
					return VerarbeitungsErgebnis.Abbruch;
				}

				printDoc = frm.GetPrintDoc();
			}
            WriteToActionsLog("AnzeigeVerarbeitung Ende.");

			string msgId = SepaHelper.GetValidTextForRestricted(export.Kontoinhaber, 1);
			msgId = (msgId.Length > 21) ? msgId.Substring(0, 21) + SepaHelper.GetMsgId() : msgId + SepaHelper.GetMsgId();

			SepaUeberweisung sepaUeber = new SepaUeberweisung(msgId);
			SepaLastschrift sepaLast = new SepaLastschrift(msgId);

			sepaUeber.InitiatingPartyName = SepaHelper.GetValidTextForRestricted(export.Kontoinhaber, 1);
			sepaLast.InitiatingPartyName = SepaHelper.GetValidTextForRestricted(export.Kontoinhaber, 1);

            WriteToActionsLog("Bewegungen werden ausgewertet.");
            foreach (SEPABewegung bew in sortierteBewegungen.OfType<SEPABewegung>())
			{
			    if (bew.Zahlbetrag < 0 || bew.Zahlbetrag == 0 || bew.EmpfaengerBIC == null || string.IsNullOrEmpty(bew.EmpfaengerIBAN) || string.IsNullOrEmpty(bew.EmpfaengerName)) continue;

			    if (string.IsNullOrEmpty(bew.Verwendungszweck))
			    {
			        bew.Verwendungszweck = ("Re. " + bew.BelegNummer).Trim();
			    }
                
			    try
                {
                    if (isGutschrift)
                    {
                        SepaUeberweisungSammler sammler = sepaUeber.GetOrCreateSammler(bew.AuftraggeberBIC, bew.AuftraggeberIBAN, bew.AuftraggeberName, datumGutschrift);
                        SepaUeberweisungTransaktion transaktion = new SepaUeberweisungTransaktion();

                        transaktion.BIC = bew.EmpfaengerBIC;
                        transaktion.DebtorName = bew.EmpfaengerName;
                        transaktion.RemittanceInformation = bew.Verwendungszweck;
                        transaktion.IBAN = bew.EmpfaengerIBAN;
                        transaktion.InstructedAmount = bew.Zahlbetrag;

                        if (transaktion.GetValidationMessages().All(x => x.Level != SepaValidationMessageLevel.Error))
                        {
                            sammler.AddTransaktion(transaktion);
                            if (result == VerarbeitungsErgebnis.None) result = VerarbeitungsErgebnis.OK;
                            if (bew.Zahlbetrag == 0 || bew.Zahlbetrag < 0) bew.Zahlbetrag = bew.Betrag;
                            bew.VwZwArr = aVwZw;
                        }
                        else
                        {
                            foreach (SepaValidationMessage sepaM in transaktion.GetValidationMessages().Where(x => x.Level == SepaValidationMessageLevel.Error))
                            {
                                Clearing.AddBuchungsLog(buchlogFile, sepaM.Message);
                                result = VerarbeitungsErgebnis.Fehlerhaft;
                                Trace.TraceError("SEPAExport.Export: " + sepaM.Message);
                            }
                        }
                    }
                    else if(export.KennzeichenDTAUS == KennzeichenDTAUS.Lastschrift)
                    {
                        SepaLastschriftSammler sammler = sepaLast.GetOrCreateSammler(export.Bic, export.Iban, export.Kontoinhaber, datumGutschrift, export.CreditorIdentifier, SepaHelper.GetSepaPaymentSequenceType(bew.SeqType), firmenLastschriften ? SepaLocalInstrument.B2B : SepaLocalInstrument.Core);

                        SepaLastschriftTransaktion transaktion = new SepaLastschriftTransaktion();

                        transaktion.BIC = bew.EmpfaengerBIC;
                        transaktion.DebtorName = bew.EmpfaengerName;
                        transaktion.IBAN = bew.EmpfaengerIBAN;
                        transaktion.MandatId = bew.MandantsReferenz;
                        transaktion.MandatDateOfSignature = bew.DatumSignatur;
                        transaktion.InstructedAmount = bew.Zahlbetrag;
                        transaktion.RemittanceInformation = bew.Verwendungszweck;
                        if (transaktion.GetValidationMessages().All(x => x.Level != SepaValidationMessageLevel.Error))
                        {
                            sammler.AddTransaktion(transaktion);
                            if (result == VerarbeitungsErgebnis.None) result = VerarbeitungsErgebnis.OK;
                            if (bew.Zahlbetrag == 0 || bew.Zahlbetrag < 0) bew.Zahlbetrag = bew.Betrag;
                            bew.VwZwArr = aVwZw;
                        }
                        else
                        {
                            foreach (SepaValidationMessage sepaM in transaktion.GetValidationMessages().Where(x => x.Level == SepaValidationMessageLevel.Error))
                            {
                                Clearing.AddBuchungsLog(buchlogFile, sepaM.Message);
                                result = VerarbeitungsErgebnis.Fehlerhaft;
                                Trace.TraceError("SEPAExport.Export: " + sepaM.Message);
                            }
                        }
                    }
                }
                catch (SepaValidationException ex)
                {
                    result = VerarbeitungsErgebnis.Fehlerhaft;
                    Clearing.AddBuchungsLog(buchlogFile, ex.Message + Environment.NewLine + ex.StackTrace);
                    foreach (SepaValidationMessage sepaM in ex.ValidationMessages)
                    {
                        Clearing.AddBuchungsLog(buchlogFile, sepaM.Message + Environment.NewLine + sepaM.Level.ToString());
                    }

                    Trace.TraceError("SEPAExport.Export: " + ex.Message);
                    break;
                }
                catch (Exception ex)
				{
					result = VerarbeitungsErgebnis.Fehlerhaft;
					Clearing.AddBuchungsLog(buchlogFile, ex.Message);
					Trace.TraceError("SEPAExport.Export: " + ex.Message);
					break;
				}
			}
            WriteToActionsLog("Bewegungen wurden ausgewertet.");
            if (result == VerarbeitungsErgebnis.None)
			{
				MessageBox.Show(parentWindow, "Es wurden keine SEPA-Buchungen erstellt!", "Ausgabe SEPA-XML", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return result;
			}

			if (result != VerarbeitungsErgebnis.OK)
			{
				MessageBox.Show(parentWindow, "Es sind Fehler bei der Verarbeitung der Buchungen aufgetreten!", "Ausgabe SEPA-XML", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return result;
			}

            WriteToActionsLog("Datei wird ausgegeben.");
            // Datei speichern
            try
            {
                if (isGutschrift)
                {
                    sepaUeber.SaveXmlToFile(exportDateiname, true);
                }
                else
                {
                    sepaLast.SaveXmlToFile(exportDateiname, true);
                }
            }
            catch (SepaValidationException ex)
            {
                result = VerarbeitungsErgebnis.Fehlerhaft;
                Clearing.AddBuchungsLog(buchlogFile, ex.Message + Environment.NewLine + ex.StackTrace);
                foreach (SepaValidationMessage sepaM in ex.ValidationMessages)
                {
                    Clearing.AddBuchungsLog(buchlogFile, sepaM.Message + Environment.NewLine + sepaM.Level.ToString());
                }

                Trace.TraceError("SEPAExport.Export: " + ex.Message);
            }
            catch (Exception ex)
            {
                Clearing.AddBuchungsLog(buchlogFile, ex.Message);
                Trace.TraceError("SEPAExport.Export: " + ex.Message);
                return VerarbeitungsErgebnis.Fehlerhaft;
            }
			WriteToActionsLog("Datei wurde ausgegeben.");
            // Datei validieren
            if (File.Exists(exportDateiname))
			{
			    // Nur Dateien, die mit Datensätzen gefüllt sind, werden ausgegeben
                if(SepaHelper.HatSammler(sepaUeber) || SepaHelper.HatSammler(sepaLast))
                {
                    string sOutFolder = Path.Combine(Path.GetDirectoryName(exportDateiname), "out");
                    if (!Directory.Exists(sOutFolder))
                    {
                        Directory.CreateDirectory(sOutFolder);
                    }

                    XMLValidator validator = isGutschrift ? new XMLValidator(hmdlw, exportDateiname, SepaHelper.CurrentPainVersionUeber) : new XMLValidator(hmdlw, exportDateiname, SepaHelper.CurrentPainVersionLasts);
                    bool schemaOk = validator.ValidateXML();

                    ArrayList errors = validator.GetErrors();
                    if (errors != null && errors.Count > 0)
                    {
                        File.AppendAllText(sOutFolder + @"\error.log", "\r\n\r\nFehler vom: " + DateTime.Now.ToString("dd.MM.yyyy"));
                    }

                    foreach (string fehler in errors)
                    {
                        File.AppendAllText(sOutFolder + @"\error.log", "\r\n" + fehler);
                    }

                    if (!schemaOk || errors.Count > 0)
                    {
#if !DEBUG
					    try
					    {
						    Process p = new Process();
						    ProcessStartInfo pif = new ProcessStartInfo(Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.System))?.ToString() + "\\notepad.exe", "\"" + sOutFolder + @"\error.log" + "\"");
						    pif.CreateNoWindow = true;
						    pif.UseShellExecute = false;
						    p.StartInfo = pif;
						    p.Start();
					    }
					    catch (Exception)
					    {
						    MessageBox.Show(parentWindow, "Es sind Fehler aufgetreten!\r\nPrüfen Sie bitte die Datei " + sOutFolder + @"\error.log", "Daten fehlerhaft", MessageBoxButtons.OK, MessageBoxIcon.Error);
					    }
#endif
					    result = VerarbeitungsErgebnis.Fehlerhaft;
                        WriteToActionsLog("Export Ende.");
                        return result;
                    }
                    else
                    {
#if !DEBUG

                        C1PrintDocument printBeleg = isGutschrift ? PrintProtokoll(exportDateiname, sepaUeber, false, true, null) : PrintProtokoll(exportDateiname, sepaLast, false, true, null);
                        // Mehrere Dokumente werden hintereinander angezeigt

                        if (showJournal && showDiskettenbegleitschein)
                        {
                            Clearing.ShowCombinedDocs(parentWindow, printDoc, printBeleg);
                        }
                        else if (showJournal)
                        {
                            Clearing.ShowCombinedDocs(parentWindow, printDoc, null);
                        }
                        else if (showDiskettenbegleitschein)
                        {
                            Clearing.ShowCombinedDocs(parentWindow, null, printBeleg);
                        }
#endif
                        dateinameErstellterXml = exportDateiname;
                        WriteToActionsLog("Export Ende.");
                        return result;
                    }
                }
			}

            MessageBox.Show(parentWindow, "Die Ausgabedatei enthält keine Daten und konnte somit nicht erstellt werden!", "Ausgabedatei", MessageBoxButtons.OK, MessageBoxIcon.Error);
            WriteToActionsLog("Export Ende.");
            return VerarbeitungsErgebnis.DateiKannNichtErstelltWerden;
        }

        /// <summary>
        /// Setzt bestimmte Werte in jede Bewegung
        /// </summary>
        /// <param name="bewegungen">der bewegungsdatensatz</param>
        /// <param name="kzZahlung">Kennzeichen Zahlung</param>
        internal static void CheckValues(ref List<ISEPABewegung> bewegungen, KennzeichenZahlung kzZahlung)
        {
            foreach (ISEPABewegung entry in bewegungen)
            {
                IDTAUSBewegung entry0 = entry as IDTAUSBewegung;
                DTAUSExport.CheckBewegung(ref entry0, kzZahlung);
            }
        }
        /// <summary>
        /// eine Datei für den SEPA-Export erzeugen
        /// </summary>
        /// <param name="dbcOrg">Datenbankverbindung Organisationsdatenbank</param>
        /// <param name="dbcMand">Datenbankverbindung Mandant</param>
        /// <param name="gegenkontoClearing">Gegenkonto der Clearingbuchungen</param>
        /// <param name="exportDateiname">Ausgabedatei für den SEPA-Export</param>
        /// <param name="bewegungenListe">Bewegungen aus dem Clearing-GUI</param>
        /// <returns>VerarbeitungsErgebnis - eine SEPA-Datei (.XML)</returns>
        private static VerarbeitungsErgebnis Export(VallaliaDbConnection dbcOrg, VallaliaDbConnection dbcMand, Int64 gegenkontoClearing, string exportDateiname, ISEPAExport export, ref List<ISEPABewegung> bewegungenListe, bool firmenLastschriften, DateTime datumGutschrift, bool bewegungenEinzelnAusgeben, bool showJournal, bool showDiskettenbegleitschein, bool dokumenteInsPortal)
		{
			if (string.IsNullOrEmpty(exportDateiname))
			{
				MessageBox.Show(parentWindow, "Es wurde kein Dateiname für den Export angegeben.", "Ausgabe SEPA-XML", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return VerarbeitungsErgebnis.Fehlerhaft;
			}

			ObjectLock lockObj;
			if (FibuAktivChecker.IsActivationRunningWithMNr(hmdlw, (int)mandantennummer, out lockObj))
			{
				string nl = "Aufruf nicht möglich." + Environment.NewLine + "Die vallalia.fibu Aktivierung für diesen Mandanten läuft gerade." + Environment.NewLine + "Diese wurde am {0} von {1} ({2}) gestartet.";
				RaiseError(null, string.Format(nl, lockObj.ErstelltAm.ToString("dd.MM.yyyy HH:mm"), lockObj.UserName, lockObj.MachineName));
				return VerarbeitungsErgebnis.DateiKannNichtErstelltWerden;
			}

			if (FibuAktivChecker.IsActiveWithMNr(hmdlw, (int)mandantennummer, DateTime.Today))
			{
				RaiseError(null, "Die vallalia.fibu wurde für diesen Mandanten aktiv geschaltet. Aufruf nicht möglich.");
				return VerarbeitungsErgebnis.DateiKannNichtErstelltWerden;
			}

			WriteToActionsLog("Verarbeitung SEPA hat begonnen.");

			List<Stamm.Bank> banken = BankenManager.LoadAll<Stamm.Bank>(dbcOrg);
			List<int> erfassungen = new List<int>();
			Dictionary<int, int> clearingSaetze = new Dictionary<int, int>();
			VerarbeitungsErgebnis result = VerarbeitungsErgebnis.OK;

			string[] aVwZw = new string[0];

			uint looProId = 0;
			const string loopProGesch = "O";
			using(var reader = VallaliaDataConnector.ExecuteReader(dbcMand, "SELECT zeitraumsnummer FROM zeitraumsdaten WHERE beginnwirtschaftsjahr<=@datum1 AND endewirtschaftsjahr>=@datum2", LetztesBuchungsDatum.Date, LetztesBuchungsDatum.Date))
			{
				while (reader.Read())
				{
					looProId = VallaliaSQLValues.GetUInt(reader, 0);
				}
			}
			if (looProId == 0) return VerarbeitungsErgebnis.AngabenFehlen;

			int bewegEintrag = 0;

			BuchenExtern bExtern = new BuchenExtern(hmdlw, mandantennummer, 1, LetztesBuchungsDatum.Date);

			bool fehler = false;
			bool isGutschrift = (export.KennzeichenDTAUS == KennzeichenDTAUS.Gutschrift);
			if (!isGutschrift && string.IsNullOrEmpty(export.CreditorIdentifier))
			{
				bExtern?.Dispose();
				return VerarbeitungsErgebnis.AngabenFehlen;
			}

			List<ISEPABewegung> sortierteBewegungen;
			SortierenUndZusammenfassen(ref bewegungenListe, bewegungenEinzelnAusgeben, true, out sortierteBewegungen);

			Stamm.Bank bankDaten = ClearingManager.GetBank(banken, export.Bankleitzahl, export.Bic);

			using (FormAnzeigeVerarbeitung frm = new FormAnzeigeVerarbeitung(export,true, sortierteBewegungen, bewegungenListe, exportDateiname, hmdlw, mandantennummer, mandant, bankDaten, dokumenteInsPortal))
			{
				if (frm.ShowDialog(parentWindow) != DialogResult.OK)
				{
					bExtern?.Dispose();
					return VerarbeitungsErgebnis.Abbruch;
				}

				printDoc = frm.GetPrintDoc();
			}

			string msgId = SepaHelper.GetValidTextForRestricted(export.Kontoinhaber, 1);
			msgId = (msgId.Length > 21) ? msgId.Substring(0, 21) + SepaHelper.GetMsgId() : msgId + SepaHelper.GetMsgId();

			SepaUeberweisung sepaUeber = new SepaUeberweisung(msgId);
			SepaLastschrift sepaLast = new SepaLastschrift(msgId);

			sepaUeber.InitiatingPartyName = SepaHelper.GetValidTextForRestricted(export.Kontoinhaber, 1);
			sepaLast.InitiatingPartyName = SepaHelper.GetValidTextForRestricted(export.Kontoinhaber, 1);

			int clearingsatz = 0;
            WriteToActionsLog("SEPA nach XML übernehmen...");
			foreach (SEPABewegung bew in sortierteBewegungen.OfType<SEPABewegung>())
			{
			    if ((guthabenAbrechnen && bew.Zahlbetrag >= 0) || (!guthabenAbrechnen && bew.Zahlbetrag <= 0) || string.IsNullOrEmpty(bew.EmpfaengerBIC) || string.IsNullOrEmpty(bew.EmpfaengerIBAN) || string.IsNullOrEmpty(bew.EmpfaengerName)) continue;

			    if (string.IsNullOrEmpty(bew.Verwendungszweck) || !bew.Verwendungszweck.Contains(bew.BelegNummer))
			    {
			        if (string.IsNullOrEmpty(bew.Verwendungszweck))
			        {
			            bew.Verwendungszweck = bew.BelegNummer;
			        }
			        else
			        {
			            bew.Verwendungszweck += " " + bew.BelegNummer;
			        }
			    }

			    try
                {
                    bool kannHinzugefuegtWerden = true;
                    decimal zahlbetrag = !guthabenAbrechnen ? bew.Zahlbetrag : bew.Zahlbetrag * -1;

                    if (isGutschrift)
                    {
                        SepaUeberweisungSammler sammler = sepaUeber.GetOrCreateSammler(bew.AuftraggeberBIC, bew.AuftraggeberIBAN, bew.AuftraggeberName, datumGutschrift);
                        SepaUeberweisungTransaktion transaktion = new SepaUeberweisungTransaktion();

                        transaktion.BIC = bew.EmpfaengerBIC;
                        transaktion.DebtorName = bew.EmpfaengerName;
                        transaktion.RemittanceInformation = bew.Verwendungszweck;
                        transaktion.IBAN = bew.EmpfaengerIBAN;
                        transaktion.InstructedAmount = zahlbetrag;

                        kannHinzugefuegtWerden = true;

                        SepaValidationMessage sepaErrorFst = sammler.GetValidationMessages().FirstOrDefault(sepaM => sepaM.Level == SepaValidationMessageLevel.Error);
                        if (sepaErrorFst != null)
                        {
                            WriteToActionsLog(sepaErrorFst.Message);
                        }

                        bool hasAnyError = sammler.GetValidationMessages().Any(sepaM => sepaM.Level == SepaValidationMessageLevel.Error);
                        if (hasAnyError)
                        {
                            kannHinzugefuegtWerden = false;
                            sepaUeber.RemoveSammler(sammler);
                        }
                        sepaErrorFst = transaktion.GetValidationMessages().FirstOrDefault(sepaM => sepaM.Level == SepaValidationMessageLevel.Error);
                        if (sepaErrorFst != null)
                        {
                            WriteToActionsLog(sepaErrorFst.Message);
                        }

                        bool hasAnyTaError = transaktion.GetValidationMessages().Any(sepaM => sepaM.Level == SepaValidationMessageLevel.Error);
                        if (hasAnyTaError)
                        {
                            kannHinzugefuegtWerden = false;
                        }

                        if (kannHinzugefuegtWerden)
                        {
                            sammler.AddTransaktion(transaktion);
                        }

                        WriteToActionsLog(string.Format("Hinzufügen: {0} / Anzahl neu: {1}", kannHinzugefuegtWerden, sammler.GetPayments().Count()));
                    }
                    else
                    {
                        SepaLastschriftSammler sammler = sepaLast.GetOrCreateSammler(export.Bic, export.Iban, export.Kontoinhaber, bew.DatumLastOderGutschrift, export.CreditorIdentifier, SepaHelper.GetSepaPaymentSequenceType(bew.SeqType), firmenLastschriften ? SepaLocalInstrument.B2B : SepaLocalInstrument.Core);

                        SepaLastschriftTransaktion transaktion = new SepaLastschriftTransaktion();

                        transaktion.BIC = bew.EmpfaengerBIC;
                        transaktion.DebtorName = bew.EmpfaengerName;
                        transaktion.IBAN = bew.EmpfaengerIBAN;
                        transaktion.MandatId = bew.MandantsReferenz;
                        transaktion.MandatDateOfSignature = bew.DatumSignatur;
                        transaktion.InstructedAmount = zahlbetrag;
                        transaktion.RemittanceInformation = bew.Verwendungszweck;

                        kannHinzugefuegtWerden = true;
                        SepaValidationMessage sepaErrorFst = sammler.GetValidationMessages().FirstOrDefault(sepaM => sepaM.Level == SepaValidationMessageLevel.Error);
                        if (sepaErrorFst != null)
                        {
                            WriteToActionsLog(sepaErrorFst.Message);
                        }

                        bool hasAnyError = sammler.GetValidationMessages().Any(sepaM => sepaM.Level == SepaValidationMessageLevel.Error);
                        if (hasAnyError)
                        {
                            kannHinzugefuegtWerden = false;
                            sepaLast.RemoveSammler(sammler);
                        }
                        sepaErrorFst = transaktion.GetValidationMessages().FirstOrDefault(sepaM => sepaM.Level == SepaValidationMessageLevel.Error);
                        if (sepaErrorFst != null)
                        {
                            WriteToActionsLog(sepaErrorFst.Message);
                        }

                        bool hasAnyTaError = transaktion.GetValidationMessages().Any(sepaM => sepaM.Level == SepaValidationMessageLevel.Error);
                        if (hasAnyTaError)
                        {
                            kannHinzugefuegtWerden = false;
                        }

                        if (kannHinzugefuegtWerden)
                        {
                            sammler.AddTransaktion(transaktion);
                        }

                        WriteToActionsLog(string.Format("Hinzufügen: {0} / Anzahl neu: {1}", kannHinzugefuegtWerden, sammler.GetPayments().Count()));
                    }

                    if (kannHinzugefuegtWerden)
					{
                        WriteToActionsLog("Generiere Erfassung...");
                        if (!guthabenAbrechnen)
                        {
                            if (bew.Zahlbetrag == 0 || bew.Zahlbetrag < 0) bew.Zahlbetrag = bew.Betrag;
                        }
                        else
                        {
                            if (bew.Zahlbetrag == 0 || bew.Zahlbetrag > 0) bew.Zahlbetrag = bew.Betrag;
                        }
                        bew.VwZwArr = aVwZw;

						string[] resstat = new string[0];

						// Buchung schreiben
						int erfassung = 0;

						string buchungsEintrag = String.Empty;

						if (!guthabenAbrechnen)
						{
							buchungsEintrag += " konto=" + bew.PersonenKonto.ToString();
							buchungsEintrag += " gegenkonto=" + gegenkontoClearing.ToString();
						}
						else
						{
							buchungsEintrag += " gegenkonto=" + bew.PersonenKonto.ToString();
							buchungsEintrag += " konto=" + gegenkontoClearing.ToString();
						}

						if (bew.Steuerschl != 0)
						{
							buchungsEintrag += " sts=" + bew.Steuerschl.ToString();
						}

                        decimal ucZahlbetrag = bew.Zahlbetrag;
                        decimal ucSkontobetrag = bew.Skontobetrag;

                        if (guthabenAbrechnen)
                        {
							if (ucZahlbetrag < 0)
							{
								ucZahlbetrag = zahlbetrag;
							}
							else
							{
								throw new InvalidOperationException("Ein positiver Betrag ist an dieser Stelle nicht möglich!");
							}
                        }

                        if (isGutschrift && !guthabenAbrechnen)
						{
							buchungsEintrag += " sh=S";
						}
						else
						{
							buchungsEintrag += " sh=H";
						}

                        buchungsEintrag += " betrag=" + ucZahlbetrag.ToString("0.00");
						if ((bew.Kostentraeger != 0) || (bew.Kostenstelle != 0))
						{
							buchungsEintrag += " solmerex=" + bew.Kostenstelle.ToString();
							buchungsEintrag += " ktr=" + bew.Kostentraeger.ToString();
						}

						if (ucSkontobetrag != 0)
						{
							buchungsEintrag += " skonto=" + ucSkontobetrag.ToString("0.00");
						}

						buchungsEintrag += " datum=" + LetztesBuchungsDatum.ToString("dd.MM.yyyy");
						buchungsEintrag += " beleg='" + LetztesBuchungsDatum.ToString("yyyyMMdd") + "'";

						if (bew.Kennz13b > 0)
							buchungsEintrag += " sv13b=" + bew.Kennz13b.ToString();

						if (!string.IsNullOrEmpty(bew.oposBuchungsText))
							buchungsEintrag += " opos=" + bew.oposBuchungsText;

						buchungsEintrag += " text='Clearingerfassung aus vallalia.Zahlungsverkehr vom " + LetztesBuchungsDatum.ToString("dd.MM.yyyy") + "'";
						buchungsEintrag += " ";
                        string erfassungsmeldung = string.Empty;

						if (result == VerarbeitungsErgebnis.OK)
						{
                            Clearing.AddBuchungsLog(buchlogFile, "ERF_S: " + DateTime.Now.ToLongTimeString());
							int erfassungsversuch = 0;

                            Clearing.AddBuchungsLog(buchlogFile, buchungsEintrag);
							do
							{
								erfassung = bExtern.Buchen(buchungsEintrag, 1206, ref resstat);
								if (erfassung == 0)
								{
									System.Threading.Thread.Sleep(100);
									erfassungsversuch++;
                                    WriteToActionsLog(string.Format("Erfassung schreiben - fehlgeschlagener Versuch {0}", erfassungsversuch));
								}
								else
								{
									erfassungsversuch = 3;  // beende Schleife
									bewegEintrag = bewegEintrag + 1;
								}
							} while (erfassungsversuch < 3);
                            Clearing.AddBuchungsLog(buchlogFile, "ERF_E: " + DateTime.Now.ToLongTimeString());

                            if (bewegEintrag > 3999)
						    {
                                bExtern.Dispose();
                                bExtern = null;

                                bExtern = new BuchenExtern(hmdlw, mandantennummer, 1, LetztesBuchungsDatum.Date);
						        bewegEintrag = 0;
						    }

							if (erfassung == 0)
							{
                                erfassungsmeldung = resstat.Aggregate(string.Empty, (current, str) => current + str);
                                Clearing.AddBuchungsLog(buchlogFile, erfassungsmeldung);
							}
						}
						else
						{
						    WriteToActionsLog(string.Format("Keine Erfassung geschrieben: {0} - {1}", result, buchungsEintrag));
						}

						if ((result == VerarbeitungsErgebnis.OK) && (erfassung > 0))
						{
							erfassungen.Add(erfassung);
                            Clearing.AddBuchungsLog(buchlogFile, "CLD_S: " + DateTime.Now.ToLongTimeString());

							if (!ClearingManager.SaveClearingData(banken, export, bew, 
													  clearingDatum, looProId, loopProGesch, erfassung, 
													  ref bExtern, ref clearingsatz, 
													  out string query, 
													  out string p1, out string p2, out string p3))
							{
								MessageBox.Show("Clearing-Daten können nicht geschrieben werden.\r\nEs werden dadurch nicht die Clearingbuchungen in den Mandanten zurückgeschrieben.\r\nDie Ausgabedatei wird dennoch erstellt.\r\n\r\nGrund: " + erfassungsmeldung, "Fehler beim Erstellen der Clearing-Daten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                Clearing.AddBuchungsLog(buchlogFile, "Clearing-Daten können nicht geschrieben werden.\r\nEs werden dadurch nicht die Clearingbuchungen in den Mandanten zurückgeschrieben.\r\nDie Ausgabedatei wird dennoch erstellt.\r\nGrund: " + erfassungsmeldung);
                                Clearing.AddBuchungsLog(buchlogFile, "Abfrage: "+ query +"\r\nP1: " + p1 + ", P2: " + p2 + ", P3: " + p3);
								result = VerarbeitungsErgebnis.Fehlerhaft;
							}
                            Clearing.AddBuchungsLog(buchlogFile, "CLD_E: " + DateTime.Now.ToLongTimeString());

							if ((erfassung > 0) && (clearingsatz > 0))
							{
								clearingSaetze.Add(erfassung, clearingsatz);
							}
						}
						else if (result == VerarbeitungsErgebnis.OK)
						{
                            if (!fehler)
                            {
                                MessageBox.Show("Erfassungen können nicht geschrieben werden.\r\nEs werden dadurch nicht die Clearingbuchungen in den Mandanten zurückgeschrieben.\r\nDie Ausgabedatei wird dennoch erstellt.\r\n\r\nGrund: " + erfassungsmeldung, "Fehler beim Erstellen der Erfassung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                fehler = true;
                            }
                            Clearing.AddBuchungsLog(buchlogFile, "Erfassungen können nicht geschrieben werden.\r\nEs werden dadurch nicht die Clearingbuchungen in den Mandanten zurückgeschrieben.\r\nDie Ausgabedatei wird dennoch erstellt.\r\nGrund: " + erfassungsmeldung);
							result = VerarbeitungsErgebnis.Fehlerhaft;
						}
					}
					else
					{
                        WriteToActionsLog(string.Format("Keine Bewegung hinzugefügt für {0}, {1} - {2}", bew.EmpfaengerName, bew.Zahlbetrag, bew.EmpfaengerIBAN));
                    }
				}
				catch (Exception ex)
				{
					result = VerarbeitungsErgebnis.Fehlerhaft;
                    Clearing.AddBuchungsLog(buchlogFile, ex.Message);
                    WriteToActionsLog(ex.Message + "\r\n" + ex.StackTrace);
                    break;
				}
			}

		    VerarbeitungsErgebnis discartResult = result;
            WriteToActionsLog("SEPA nach XML übernehmen beendet. Ergebnis " + discartResult.ToString());
		    if (result != VerarbeitungsErgebnis.OK)
			{
                Clearing.AddBuchungsLog(buchlogFile, "Erfassungen werden zurück gesetzt!");
                using (BuchenExtern bookIntern = new BuchenExtern(hmdlw, mandantennummer, 1, LetztesBuchungsDatum.Date))
				{
					for (int i = erfassungen.Count - 1; i >= 0; i--)
					{
						bookIntern.Loeschen(erfassungen[i]);
						if (clearingSaetze.ContainsKey(erfassungen[i]))
						{
							int clearingSatz = clearingSaetze[erfassungen[i]];
							ClearingManager.DeleteClearing(dbcMand, clearingSatz, looProId, erfassungen[i], clearingDatum);
						}
					}
				}

				string meldung = (result == VerarbeitungsErgebnis.None) ? "Es wurden keine SEPA-Buchungen erstellt!" : "Es sind Fehler bei der Verarbeitung der Buchungen aufgetreten!";
				MessageBox.Show(parentWindow, meldung, "Ausgabe SEPA-XML", MessageBoxButtons.OK, MessageBoxIcon.Error);

				bExtern?.Dispose();
				return result;
			}

            Clearing.AddBuchungsLog(buchlogFile, "Transaction wird abgeschlossen.");
            WriteToActionsLog("SEPA Anzeige Ergebnis.");
            // Datei speichern
			try
			{
                if (isGutschrift)
                {
                    sepaUeber.SaveXmlToFile(exportDateiname, true);
                }
                else
                {
                    sepaLast.SaveXmlToFile(exportDateiname, true);
                }
			}
			catch (Exception ex)
			{
				Trace.TraceError("SEPAExport.Export: Fehler beim Speichern der Sepa-Datei: " + ex.Message);
				Clearing.AddBuchungsLog(buchlogFile, ex.Message);
				ErfassungenZuruecksetzen(dbcMand, erfassungen, clearingSaetze, looProId);
				MessageBox.Show(parentWindow, "Die SEPA-Datei konnte nicht gespeichert werden!", "Ausgabe SEPA-XML", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bExtern?.Dispose();
				return VerarbeitungsErgebnis.Fehlerhaft;
			}

            // Datei validieren
            // Nur Dateien, die mit Datensätzen gefüllt sind, werden ausgegeben
			if (File.Exists(exportDateiname) && (SepaHelper.HatSammler(sepaUeber) || SepaHelper.HatSammler(sepaLast)))
			{
			    WriteToActionsLog("SEPA Prüfen Ergebnis.");
			    string sOutFolder = Path.Combine(Path.GetDirectoryName(exportDateiname), "out");
			    if (!Directory.Exists(sOutFolder))
			    {
			        Directory.CreateDirectory(sOutFolder);
			    }

			    try
			    {
			        XMLValidator validator = isGutschrift
			            ? new XMLValidator(hmdlw, exportDateiname, SepaHelper.CurrentPainVersionUeber)
			            : new XMLValidator(hmdlw, exportDateiname, SepaHelper.CurrentPainVersionLasts);
			        bool schemaOk = validator.ValidateXML();

			        ArrayList errors = validator.GetErrors();
			        if (errors != null && errors.Count > 0)
			        {
			            File.AppendAllText(sOutFolder + @"\error.log", "\r\n\r\nFehler vom: " + DateTime.Now.ToString("dd.MM.yyyy"));
			        }

			        foreach (string fehlerText in errors)
			        {
			            File.AppendAllText(sOutFolder + @"\error.log", "\r\n" + fehlerText);
			        }

			        if (!schemaOk || errors.Count > 0)
			        {
                        WriteToActionsLog("SEPA Ergebnis-Datei fehlerhaft.");
#if !DEBUG
					    try
					    {
						    Process p = new Process();
						    ProcessStartInfo pif = new ProcessStartInfo(Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.System))?.ToString() + "\\notepad.exe", "\"" + sOutFolder + @"\error.log" + "\"");
						    pif.CreateNoWindow = true;
						    pif.UseShellExecute = false;
						    p.StartInfo = pif;
						    p.Start();
					    }
					    catch (Exception)
					    {
						    MessageBox.Show(parentWindow, "Es sind Fehler aufgetreten!\r\nPrüfen Sie bitte die Datei " + sOutFolder + @"\error.log", "Daten fehlerhaft", MessageBoxButtons.OK, MessageBoxIcon.Error);
					    }
#endif
			            File.Delete(exportDateiname);

			            // Prüfung fehlerhaft, Daten müssen in der Datenbank gelöscht werden
			            result = VerarbeitungsErgebnis.Fehlerhaft;

                        Clearing.AddBuchungsLog(buchlogFile, "Erfassungen werden zurück gesetzt!");

                        using (BuchenExtern bookIntern = new BuchenExtern(hmdlw, mandantennummer, 1, LetztesBuchungsDatum.Date))
			            {
			                for (int i = erfassungen.Count - 1; i >= 0; i--)
			                {
			                    bookIntern.Loeschen(erfassungen[i]);
			                    if (clearingSaetze.ContainsKey(erfassungen[i]))
			                    {
			                        int clearingSatz = clearingSaetze[erfassungen[i]];
			                        ClearingManager.DeleteClearing(dbcMand, clearingSatz, looProId, erfassungen[i], clearingDatum);
			                    }
			                }
			            }
			        }
			        else
			        {
                        WriteToActionsLog("SEPA Anzeige aufbereiten.");
#if !DEBUG
			            try
			            {
							C1PrintDocument printBeleg = isGutschrift ? PrintProtokoll(exportDateiname, sepaUeber, dokumenteInsPortal, true, null) : PrintProtokoll(exportDateiname, sepaLast, dokumenteInsPortal, true, null);
                            WriteToActionsLog($"Anzeige Journal {showJournal}, Begleitschein {showDiskettenbegleitschein}.");
                            // Mehrere Dokumente werden hintereinander angezeigt

                            if (showJournal && showDiskettenbegleitschein)
			                {
			                    Clearing.ShowCombinedDocs(parentWindow, printDoc, printBeleg);
			                }
			                else if (showJournal)
			                {
			                    Clearing.ShowCombinedDocs(parentWindow, printDoc, null);
			                }
			                else if (showDiskettenbegleitschein)
			                {
			                    Clearing.ShowCombinedDocs(parentWindow, null, printBeleg);
			                }

                            // Ausgabedatei wird der Mandanten DB als externes Dokument hinzugefügt
                            WriteToActionsLog("Anlage in Mandanten-DB und ggfs. ins Portal.");

							string errMsg;
							Clearing.AddAnlageToFibuMandant(parentWindow, hmdlw, mandantennummer, mandant, DTSKategorie.Dtaus, exportDateiname, null, false, dokumenteInsPortal, null, out errMsg);
                            if (!string.IsNullOrEmpty(errMsg))
                            {
				                MessageBox.Show(errMsg, "Portaloperation nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							}
							else
                            {
	                            if (dokumenteInsPortal)
	                            {
	                                PortalUpload.SendMail(hmdlw, mandantennummer, out errMsg);
	                            }

	                            if (!string.IsNullOrEmpty(errMsg))
	                            {
		                            MessageBox.Show(errMsg, "Portaloperation nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
	                            }
	                        }
			            }
			            catch (Exception ex)
			            {
			                Clearing.AddBuchungsLog(buchlogFile, ex.Message);
			            }
#endif
			        }
			    }
			    catch (Exception ex)
			    {
			        Clearing.AddBuchungsLog(buchlogFile, ex.Message);
			        if (result == VerarbeitungsErgebnis.OK)
			        {
			            File.Delete(exportDateiname);
			            ErfassungenZuruecksetzen(dbcMand, erfassungen, clearingSaetze, looProId);
			        }
			        result = VerarbeitungsErgebnis.Fehlerhaft;
			    }
			}
			else
			{
                if (File.Exists(exportDateiname))
                {
                    File.Delete(exportDateiname);
                }

                MessageBox.Show(parentWindow, "Die Ausgabedatei enthält keine Daten und konnte somit nicht erstellt werden!", "Ausgabedatei", MessageBoxButtons.OK, MessageBoxIcon.Error);
				result = VerarbeitungsErgebnis.DateiKannNichtErstelltWerden;
			}
			
			
            WriteToActionsLog("SEPA Anzeige Ergebnis beendet.");
            bExtern?.Dispose();
            WriteToActionsLog("Verarbeitung SEPA wird beendet...");
            return result;
		}

        #region Diskettenbegleitschein

		private static C1PrintDocument PrintProtokoll(string ausgabedatei, SepaLastschrift lastschrift, bool dokumentenPortal, bool showPreview, IAnlageCallback callback)
		{
            WriteToActionsLog("PrintProtokoll Beginn.");
			// Wenn die Datei keine Daten enthält, wird kein Anlageprotokoll erstellt
			if (lastschrift == null || !SepaHelper.HatSammler(lastschrift)) return null;

			// keine Druckerzugriffe
            WriteToActionsLog("1 C1PrintDocument.");
			C1.C1Preview.C1PrintDocument.UsePrinterForDefaultPageSettings = false;

			C1.C1Preview.C1PrintDocument printBeleg = new C1.C1Preview.C1PrintDocument();

			// Titel
			C1.C1Preview.RenderTable render = new C1.C1Preview.RenderTable();
			using (Font myFontB = new Font("Tahoma", 10, FontStyle.Bold))
			{
				render.Cells[0, 0].RenderObject = new C1.C1Preview.RenderText("SEPA Begleitzettel", myFontB);
				render.Cells[1, 0].RenderObject = new C1.C1Preview.RenderText("   ", myFontB);
			}
			using (Font myFontB = new Font("Tahoma", 8, FontStyle.Bold))
			{
				render.Cells[2, 0].RenderObject = new C1.C1Preview.RenderText("   ", myFontB);
				render.Cells[3, 0].RenderObject = new C1.C1Preview.RenderText("   ", myFontB);


			}

            WriteToActionsLog("2 C1PrintDocument.");
			render.Rows[0].Height = new C1.C1Preview.Unit(15, C1.C1Preview.UnitTypeEnum.Pixel);
			render.Cells[0, 0].Style.Borders.Bottom = new C1.C1Preview.LineDef(System.Drawing.Color.Black);

			render.Rows[2].Height = new C1.C1Preview.Unit(10, C1.C1Preview.UnitTypeEnum.Pixel);
			printBeleg.PageLayout.PageHeader = render;

			// Fußzeile
			render = new C1.C1Preview.RenderTable();
			using (Font myFont = new Font("Tahoma", 8, FontStyle.Regular))
			{
				render.Cells[0, 1].RenderObject = new C1.C1Preview.RenderText("erstellt mit Software der vallalia-software ag", C1.C1Preview.AlignHorzEnum.Center);
				render.Cells[1, 1].RenderObject = new C1.C1Preview.RenderText("   ", myFont, C1.C1Preview.AlignHorzEnum.Center);
				render.Cells[2, 1].RenderObject = new C1.C1Preview.RenderText("Seite: [pageno]", C1.C1Preview.AlignHorzEnum.Center);
			}
			render.Cols[0].Width = "100%parent";
			printBeleg.PageLayout.PageFooter = render;

            WriteToActionsLog("3 C1PrintDocument.");

			render = new C1.C1Preview.RenderTable();
			render.Cols[0].Width = "40%parent";
			render.Cols[1].Width = "20%parent";
			render.Cols[2].Width = "40%parent";
			render.Rows[0].Height = new C1.C1Preview.Unit(12, C1.C1Preview.UnitTypeEnum.Pixel);

			int row = 0;
            WriteToActionsLog("4 C1PrintDocument.");

			using (Font myFontB = new Font("Tahoma", 8, FontStyle.Bold))
			{
				render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("Nachrichtenkennung:", myFontB);
				render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText(lastschrift.Identifier, myFontB, C1.C1Preview.AlignHorzEnum.Right);
				row += 2;

				render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFontB);
				render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("Nachrichtenersteller:", myFontB);
				render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText(SepaHelper.GetInitName(lastschrift), myFontB, C1.C1Preview.AlignHorzEnum.Right);
				row += 2;

				render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFontB);
				render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("Datum & Uhrzeit:", myFontB);
				render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText(XmlConvert.ToString(lastschrift.CreationDateTime, XmlDateTimeSerializationMode.Utc), myFontB, C1.C1Preview.AlignHorzEnum.Right);
			}

			foreach (Vallalia.Common.Sepa.SepaLastschriftSammler sammler in lastschrift.GetSammlers())
			{
				using (Font myFontB = new Font("Tahoma", 8, FontStyle.Bold))
				{
					row += 2;

					render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFontB);
					render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("Anzahl Transaktionen:", myFontB);
					render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText(SepaHelper.GetNumOfTxs(sammler).ToString(), myFontB, C1.C1Preview.AlignHorzEnum.Right);
					row += 2;

					render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFontB);
					render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("Summe der Beträge:", myFontB);
					render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText(SepaHelper.GetCtrlSum(sammler).ToString("#,##0.00"), myFontB, C1.C1Preview.AlignHorzEnum.Right);
				}

                WriteToActionsLog("5 C1PrintDocument.");
				using (Font myFont = new Font("Tahoma", 8, FontStyle.Regular))
				{
					row += 2;
					render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
					render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
					render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText("", myFont, C1.C1Preview.AlignHorzEnum.Right);
					row += 2;

					render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
					render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("Auftraggeber:", myFont);
					render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText(sammler.CreditorName, myFont, C1.C1Preview.AlignHorzEnum.Right);
					row += 2;

					render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
					render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("IBAN:", myFont);
					render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText(sammler.IBAN, myFont, C1.C1Preview.AlignHorzEnum.Right);
					row += 2;

					render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
					render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("BIC:", myFont);
					render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText(sammler.BIC, myFont, C1.C1Preview.AlignHorzEnum.Right);
					row += 2;

					render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
					render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("Einzugsdatum:", myFont);
					render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText(sammler.RequestedCollectionDate.ToString("yyyy-MM-dd"), myFont, C1.C1Preview.AlignHorzEnum.Right);
				}
			}

			using (Font myFont = new Font("Tahoma", 8, FontStyle.Regular))
			{
				row += 2;
				render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
				render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
				render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText("", myFont, C1.C1Preview.AlignHorzEnum.Right);
				row += 2;

				render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
				render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
				render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText("", myFont, C1.C1Preview.AlignHorzEnum.Right);
				row += 2;

				render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
				render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
				render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText("", myFont, C1.C1Preview.AlignHorzEnum.Right);
				row += 2;

				render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
				render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText(DateTime.Now.ToString("dd.MM.yyyy"), myFont);
				render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText("", myFont, C1.C1Preview.AlignHorzEnum.Right);

				render.Cells[row, 0].Style.Borders.Bottom = new C1.C1Preview.LineDef(System.Drawing.Color.Black);
				row += 2;

				render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
				render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("(Datum)          (Unterschrift)", myFont);
				render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText("", myFont, C1.C1Preview.AlignHorzEnum.Right);
			}

            WriteToActionsLog("6 C1PrintDocument.");
			printBeleg.Body.Children.Add(render);
			printBeleg.Generate();
            WriteToActionsLog("7 C1PrintDocument.");

			if (showPreview)
			{
				using (FormPrintPreview frmPreview = new FormPrintPreview(printBeleg, false, false))
				{
					frmPreview.ShowDialog();
				}
			}

			FileInfo fp = new FileInfo(ausgabedatei);
			// PDF-Datei wird im SEPA-Ordner gespeichert

			string pdfOut = Path.Combine(fp.DirectoryName, "Diskettenbegleitzettel " + fp.Name + ".pdf");
			printBeleg.Export(pdfOut, ExportProviders.PdfExportProvider,null, showPreview);

            WriteToActionsLog("8 C1PrintDocument.");
            // Ausgabedatei wird der Mandanten DB als externes Dokument hinzugefügt
            if (File.Exists(pdfOut) && mandant != null && mandantennummer > 0)
			{
				string errMsg;
				Clearing.AddAnlageToFibuMandant(parentWindow, hmdlw, mandantennummer, mandant, DTSKategorie.Dtaus, pdfOut, null, false, dokumentenPortal, callback, out errMsg);
                if (!string.IsNullOrEmpty(errMsg))
                {
					Trace.TraceWarning(errMsg);
				}
                WriteToActionsLog("9 C1PrintDocument.");
            }

            WriteToActionsLog("PrintProtokoll Ende.");
			return printBeleg;
		}

		private static C1PrintDocument PrintProtokoll(string ausgabedatei, SepaUeberweisung ueberweisung, bool dokumentenPortal, bool showPreview, IAnlageCallback callback)
		{
            WriteToActionsLog("PrintProtokoll Beginn.");
            // Wenn die Datei keine Daten enthält, wird kein Anlageprotokoll erstellt
            if (ueberweisung == null || !SepaHelper.HatSammler(ueberweisung)) return null;

			// keine Druckerzugriffe
            WriteToActionsLog("1 C1PrintDocument.");
			C1.C1Preview.C1PrintDocument.UsePrinterForDefaultPageSettings = false;

			C1.C1Preview.C1PrintDocument printBeleg = new C1.C1Preview.C1PrintDocument();

			// Titel
			C1.C1Preview.RenderTable render = new C1.C1Preview.RenderTable();
			using (Font myFontB = new Font("Tahoma", 10, FontStyle.Bold))
			{
				render.Cells[0, 0].RenderObject = new C1.C1Preview.RenderText("SEPA Begleitzettel", myFontB);
				render.Cells[1, 0].RenderObject = new C1.C1Preview.RenderText("   ", myFontB);
			}
			using (Font myFontB = new Font("Tahoma", 8, FontStyle.Bold))
			{
				render.Cells[2, 0].RenderObject = new C1.C1Preview.RenderText("   ", myFontB);
				render.Cells[3, 0].RenderObject = new C1.C1Preview.RenderText("   ", myFontB);


			}

            WriteToActionsLog("2 C1PrintDocument.");
			render.Rows[0].Height = new C1.C1Preview.Unit(15, C1.C1Preview.UnitTypeEnum.Pixel);
			render.Cells[0, 0].Style.Borders.Bottom = new C1.C1Preview.LineDef(System.Drawing.Color.Black);

			render.Rows[2].Height = new C1.C1Preview.Unit(10, C1.C1Preview.UnitTypeEnum.Pixel);
			printBeleg.PageLayout.PageHeader = render;

			// Fußzeile
			render = new C1.C1Preview.RenderTable();
			using (Font myFont = new Font("Tahoma", 8, FontStyle.Regular))
			{
				render.Cells[0, 1].RenderObject = new C1.C1Preview.RenderText("erstellt mit Software der vallalia-software ag", C1.C1Preview.AlignHorzEnum.Center);
				render.Cells[1, 1].RenderObject = new C1.C1Preview.RenderText("   ", myFont, C1.C1Preview.AlignHorzEnum.Center);
				render.Cells[2, 1].RenderObject = new C1.C1Preview.RenderText("Seite: [pageno]", C1.C1Preview.AlignHorzEnum.Center);
			}
			render.Cols[0].Width = "100%parent";
			printBeleg.PageLayout.PageFooter = render;

            WriteToActionsLog("3 C1PrintDocument.");

			render = new C1.C1Preview.RenderTable();
			render.Cols[0].Width = "40%parent";
			render.Cols[1].Width = "20%parent";
			render.Cols[2].Width = "40%parent";
			render.Rows[0].Height = new C1.C1Preview.Unit(12, C1.C1Preview.UnitTypeEnum.Pixel);

			int row = 0;

            WriteToActionsLog("4 C1PrintDocument.");
			using (Font myFontB = new Font("Tahoma", 8, FontStyle.Bold))
			{
				render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("Nachrichtenkennung:", myFontB);
				render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText(ueberweisung.Identifier, myFontB, C1.C1Preview.AlignHorzEnum.Right);
				row += 2;

				render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFontB);
				render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("Nachrichtenersteller:", myFontB);
				render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText(SepaHelper.GetInitName(ueberweisung), myFontB, C1.C1Preview.AlignHorzEnum.Right);
				row += 2;

				render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFontB);
				render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("Datum & Uhrzeit:", myFontB);
				render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText(XmlConvert.ToString(ueberweisung.CreationDateTime, XmlDateTimeSerializationMode.Utc), myFontB, C1.C1Preview.AlignHorzEnum.Right);
			}

            foreach (Vallalia.Common.Sepa.SepaUeberweisungSammler sammler in ueberweisung.GetSammlers())
			{
				using (Font myFontB = new Font("Tahoma", 8, FontStyle.Bold))
				{
					row += 2;

					render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFontB);
					render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("Anzahl Transaktionen:", myFontB);
					render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText(SepaHelper.GetNumOfTxs(sammler).ToString(), myFontB, C1.C1Preview.AlignHorzEnum.Right);
					row += 2;

					render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFontB);
					render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("Summe der Beträge:", myFontB);
					render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText(SepaHelper.GetCtrlSum(sammler).ToString("#,##0.00"), myFontB, C1.C1Preview.AlignHorzEnum.Right);
				}

                WriteToActionsLog("5 C1PrintDocument.");
                using (Font myFont = new Font("Tahoma", 8, FontStyle.Regular))
				{
					row += 2;
					render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
					render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
					render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText("", myFont, C1.C1Preview.AlignHorzEnum.Right);
					row += 2;

					render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
					render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("Auftraggeber:", myFont);
					render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText(sammler.DebtorName, myFont, C1.C1Preview.AlignHorzEnum.Right);
					row += 2;

					render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
					render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("IBAN:", myFont);
					render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText(sammler.IBAN, myFont, C1.C1Preview.AlignHorzEnum.Right);
					row += 2;

					render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
					render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("BIC:", myFont);
					render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText(sammler.BIC, myFont, C1.C1Preview.AlignHorzEnum.Right);
					row += 2;

					render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
					render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("Ausführdatum:", myFont);
					render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText(sammler.RequestedExecutionDate.ToString("yyyy-MM-dd"), myFont, C1.C1Preview.AlignHorzEnum.Right);
				}
			}

			using (Font myFont = new Font("Tahoma", 8, FontStyle.Regular))
			{
				row += 2;
				render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
				render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
				render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText("", myFont, C1.C1Preview.AlignHorzEnum.Right);
				row += 2;

				render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
				render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
				render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText("", myFont, C1.C1Preview.AlignHorzEnum.Right);
				row += 2;

				render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
				render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
				render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText("", myFont, C1.C1Preview.AlignHorzEnum.Right);
				row += 2;

				render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
				render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText(DateTime.Now.ToString("dd.MM.yyyy"), myFont);
				render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText("", myFont, C1.C1Preview.AlignHorzEnum.Right);

				render.Cells[row, 0].Style.Borders.Bottom = new C1.C1Preview.LineDef(System.Drawing.Color.Black);
				row += 2;

				render.Cells[row - 1, 0].RenderObject = new C1.C1Preview.RenderText("  ", myFont);
				render.Cells[row, 0].RenderObject = new C1.C1Preview.RenderText("(Datum)          (Unterschrift)", myFont);
				render.Cells[row, 2].RenderObject = new C1.C1Preview.RenderText("", myFont, C1.C1Preview.AlignHorzEnum.Right);
			}

            WriteToActionsLog("6 C1PrintDocument.");
			printBeleg.Body.Children.Add(render);
			printBeleg.Generate();
            WriteToActionsLog("7 C1PrintDocument.");

			if (showPreview)
			{
				using (FormPrintPreview frmPreview = new FormPrintPreview(printBeleg, false, false))
				{
					frmPreview.ShowDialog();
				}
			}

			FileInfo fp = new FileInfo(ausgabedatei);
			// PDF-Datei wird im SEPA-Ordner gespeichert

			string pdfOut = Path.Combine(fp.DirectoryName, "Diskettenbegleitzettel " + fp.Name + ".pdf");
			printBeleg.Export(pdfOut, ExportProviders.PdfExportProvider, null, showPreview);

            WriteToActionsLog("8 C1PrintDocument.");
            // Ausgabedatei wird der Mandanten DB als externes Dokument hinzugefügt
            if (File.Exists(pdfOut) && mandant != null && mandantennummer > 0)
			{
				string errMsg;
				Clearing.AddAnlageToFibuMandant(parentWindow, hmdlw, mandantennummer, mandant, DTSKategorie.Dtaus, pdfOut, null, false, dokumentenPortal, callback, out errMsg);
                if (!string.IsNullOrEmpty(errMsg))
                {
					Trace.TraceWarning(errMsg);
				}

                WriteToActionsLog("9 C1PrintDocument.");
            }

            WriteToActionsLog("PrintProtokoll Ende.");
            return printBeleg;
		}

        #endregion Diskettenbegleitschein
		#region Sortierung und Zusammenfassung

        /// <summary>
        /// Sortierung
        /// </summary>
		[Obsolete("Überladung mit sortierenNotwendig verwenden!", true)]
        public static bool SortierenUndZusammenfassen(ref List<ISEPABewegung> bewegungen, bool bewegungenEinzelnAusgeben, out List<ISEPABewegung> sortierteBewegungen) => SortierenUndZusammenfassen(ref bewegungen, bewegungenEinzelnAusgeben, true, out sortierteBewegungen);

        /// <summary>
        /// damit werden die Bewegungs-Einträge je nach Wunsch sortiert, zusammengefasst oder einzeln belassen
        /// </summary>
        /// <param name="bewegungen">Bewegungen aus dem Clearing</param>
        /// <param name="bewegungenEinzelnAusgeben">Bewegungen einzeln ausgeben</param>
        /// <param name="sortierteBewegungen">sortierte bzw. zusammengefasste Bewegungen</param>
        public static bool SortierenUndZusammenfassen(ref List<ISEPABewegung> bewegungen, bool bewegungenEinzelnAusgeben, bool sortierenNotwendig, out List<ISEPABewegung> sortierteBewegungen)
        {
			using (SEPAExportManager sepaEM = new SEPAExportManager(parentWindow, hmdlw))
			{
				return sepaEM.SortierenUndZusammenfassen(ref bewegungen, bewegungenEinzelnAusgeben, sortierenNotwendig, out sortierteBewegungen,guthabenAbrechnen);
            }
		}

		#region Fehleranzeige

		private static void RaiseError(ISEPABewegung bewegung, string error)
		{
			SEPAExportManager.ShowErrorEventArgs errorEventArgs = new SEPAExportManager.ShowErrorEventArgs(mandantennummer, bewegung, error);
			errorEventArgs.ShowErrorDialog(parentWindow);
		}

		#endregion Fehleranzeige

		private static void ErfassungenZuruecksetzen(VallaliaDbConnection dbcMand, List<int> erfassungen, Dictionary<int, int> clearingSaetze, uint looProId)
		{
			Clearing.AddBuchungsLog(buchlogFile, "Erfassungen werden zurück gesetzt!");
			using (BuchenExtern bookIntern = new BuchenExtern(hmdlw, mandantennummer, 1, LetztesBuchungsDatum.Date))
			{
				for (int i = erfassungen.Count - 1; i >= 0; i--)
				{
					bookIntern.Loeschen(erfassungen[i]);
					if (clearingSaetze.ContainsKey(erfassungen[i]))
					{
						ClearingManager.DeleteClearing(dbcMand, clearingSaetze[erfassungen[i]], looProId, erfassungen[i], clearingDatum);
					}
				}
			}
		}

		private static void WriteToActionsLog(string entry)
		{
			try
			{
				if (!string.IsNullOrEmpty(actionLogfile))
				{
					File.AppendAllText(actionLogfile, entry + "\r\n");
				}
			}
			catch
			{
			}
		}

		#endregion Sortierung und Zusammenfassung
	}
}
