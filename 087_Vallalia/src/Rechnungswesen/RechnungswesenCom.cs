/*
 * Exposes accounting values from the database to COM callers such as Word macros and scripts. Each
 * public method takes a drive letter and a Mandant number, resolves the date range and queries the
 * database through ManagerPool instances that live only for that call. Results are flat COM
 * objects, and empty arrays, empty objects, zero or false are returned when nothing is found. When
 * either date bound is DateTime.MinValue or MaxValue, both bounds are replaced by the numbered
 * period from ZeitraumManager. LoadKontenWerte sums values per account and refills static caches
 * of Sachkonten, Debitoren and Kreditoren to attach a number and a name to each sum. The database
 * flag and these caches are static and shared by all instances, while the log file belongs to one
 * instance, is opened by its first public call and is closed, and deleted when empty, by Dispose.
 */
using Vallalia;
using Vallalia.Anlagenbuchhaltung;
using Vallalia.AuthLib;
using Vallalia.BusinessObjects;
using Vallalia.Config;
using Vallalia.Data;
using Vallalia.Descriptions;
using Vallalia.Diagnostics;
using Vallalia.Rechnungswesen.Lib;
using DrariRia;
using Vallalia.Stamm;
using vallalia.StandardDialogs;
using Vallalia.System.Data;
using Vallalia.Utilities;
using Vallalia.WindowsForms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Rechnungswesen-Schnittstelle für COM, d.h. für Word-Makros und VBScript,JS.
    /// </summary>
    [Guid("182F4C0B-94FD-4A64-B5A5-5E95BA114A8D")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("VallaliaRechnungswesen.RechnungswesenCom")]
    [ComVisible(true)]
    public class RechnungswesenCom : IComRechnungswesen, IDisposable
    {
        #region caching of static values
        /// <summary>
        /// Cached result of IsPostgreServerConfigured. It stays null until the first call; after
        /// that, the value read for that first drive is reused for every drive passed later in the
        /// process.
        /// </summary>
        private static bool? isPostgreConfigured = null;

        /// <summary>
        /// Sachkonten of the Mandant last loaded by LoadKontenPost. Because the field is static,
        /// all instances share it, and any run of LoadKontenWerte replaces it, whatever Mandant
        /// that run is for.
        /// </summary>
        private static Sachkonten sachkonten = null;
        /// <summary>
        /// Debitor objects of the last loaded Mandant, searched by account id once debitorenListe
        /// has confirmed the id.
        /// </summary>
        private static Debitoren debitoren = null;
        /// <summary>
        /// LoadKontenWerte only uses the keys of this dictionary, to decide whether an account id
        /// belongs to a Debitor.
        /// </summary>
        private static Dictionary<long, string> debitorenListe = null; // KontoId + Name
        /// <summary>
        /// Kreditor objects of the last loaded Mandant, searched by account id once kreditorenListe
        /// has confirmed the id.
        /// </summary>
        private static Kreditoren kreditoren = null;
        /// <summary>
        /// Only the keys are read, to decide whether an account id belongs to a Kreditor.
        /// </summary>
        private static Dictionary<long, string> kreditorenListe = null; // KontoId + Name
        #endregion

        /// <summary>
        /// Per-instance log, created by the first public method called, with that call's drive, and
        /// reused afterwards even if later calls pass a different drive.
        /// </summary>
        private LogFile logFile = null;

        /// <summary>
        /// Liefert ein Array von IComKontenwert-Objekten.
        /// </summary>
        /// <param name="WmDrive">WM-Laufwerksbuchstabe.</param>
        /// <param name="Mandant">mandant.</param>
        /// <param name="Kontenplan">Kontenplannummer.</param>
        /// <param name="Typ">Buchung/Bilanz-Typ.</param>
        /// <param name="Art">Konto-Art.</param>
        /// <param name="Zeitraum">Zeitraumnummer 0-13.</param>
        /// <param name="WjBeginn">Wirtschaftsjahr Beginn.</param>
        /// <param name="WjEnde">Wirtschaftsjahr Ende.</param>
        public IComBilanzKontenwert[] GetBilanzKontenWerte(string WmDrive, int Mandant, int Kontenplan, ErfassungsTypen Typ, KontoArten Art, int Zeitraum, DateTime WjBeginn, DateTime WjEnde)
        {
            // Stays null only until one of the branches below assigns an array.
            IComBilanzKontenwert[] result = null;

            List<BilanzKontenWertCom> kontenWerte = null;

            // The log is opened lazily because the drive is only known from the arguments; every
            // public method repeats this check before its first log line.
            if (logFile == null)
                logFile = new LogFile(WmDrive, "vallalia.rewe", 14, 100);
            if (logFile != null)
                logFile.LogInfo("GetBilanzKontenWerte Start");

            // MinValue or MaxValue in either bound means the caller gave no usable fiscal year, so
            // both bounds are taken from the period with index Zeitraum of this Mandant, even if
            // only one bound was missing.
            if (WjBeginn == DateTime.MinValue || WjBeginn == DateTime.MaxValue ||
                WjEnde == DateTime.MinValue || WjEnde == DateTime.MaxValue)
            {
                var zeitraum = Vallalia.Stamm.ZeitraumManager.GetZeitraeume(WmDrive, (uint)Mandant)[Zeitraum];
                // A missing period yields an empty array rather than null, so the COM caller gets
                // an array of length 0.
                if (zeitraum == null)
                {
                    kontenWerte = new List<BilanzKontenWertCom>();
                    result = kontenWerte.ToArray();
                    return result;
                }
                WjBeginn = zeitraum.Beginn;
                WjEnde = zeitraum.Ende;
            }

            // Both conversions throw NotImplementedException for enum values outside their
            // declared cases, and this happens before any database work.
            var typ = ConvertToBuchungBilanzTypen(Typ);
            var kontenTyp = ConvertToKontenTypen(Art); // !! Typ ist hier die Buchung-/Bilanz-Art !!

            if (logFile != null)
                logFile.LogInfo($"GetBilanzKontenWerte, Parameter: {WmDrive}, {Mandant}, {Kontenplan}, {WjBeginn}, {WjEnde}, {typ}, {kontenTyp}");

            // The array is built from the list that LoadKontenWerte filled; when the query found
            // nothing, that list is empty and an empty array is returned.
            if (LoadKontenWerte(WmDrive, Mandant, Kontenplan, null, WjBeginn, WjEnde, typ, kontenTyp, out kontenWerte) ||
                kontenWerte != null)
            {
                result = kontenWerte.ToArray();
            }
            else
            {
                kontenWerte = new List<BilanzKontenWertCom>();
                result = kontenWerte.ToArray();
            }

            // Logs the number of returned values, or "leer" for a null array.
            if (logFile != null)
                logFile.LogInfo($"GetBilanzKontenWerte: Ende ({(result == null ? "leer" : result.Length.ToString())})");

            return result;
        }

        /// <summary>
        /// Hilfsmethode um nachladbare Konten-Cache Objekte auszulesen und zu speichern.
        /// </summary>
        /// <param name="art">0 - Alle Konten (Sachkonten,Debitoren,Kreditoren)</param>
        private static void LoadKontenPost(ManagerPool pool, long mandantId, int art)
        {
            // Numeric codes for art: 0 reloads all three caches, and values other than 0 to 3
            // leave every cache unchanged.
            const int Alle = 0;
            const int Sachkonten = 1;
            const int Debitoren = 2;
            const int Kreditoren = 3;

            // Recurses once per account kind, so one call replaces all three static caches for the
            // Mandant in the order Sachkonten, Debitoren, Kreditoren.
            if (art == Alle)
            {
                LoadKontenPost(pool, mandantId, Sachkonten);
                LoadKontenPost(pool, mandantId, Debitoren);
                LoadKontenPost(pool, mandantId, Kreditoren);

                return;
            }

            if (art == Sachkonten)
            {
                // Loads the Sachkonten and then enriches the same collection with account data,
                // tax keys and Kontenzuordnungen. LoadKontenWerte uses a plan-specific number from
                // this data only for accounts that report KontenzuordnungLoaded.
                using (var mgr = new SachkontenManager(pool))
                {
                    sachkonten = mgr.LoadSachkontenMandant(mandantId);
                    mgr.LoadSachkontodaten(sachkonten);
                    mgr.LoadSachkontodatenSteuerschluessel(sachkonten);
                    mgr.LoadKontenzuordnungen(sachkonten);
                }
                return;
            }

            if (art > Sachkonten)
            {
                // Debitoren and Kreditoren share one PersonenkontenManager. Each branch loads the
                // id dictionary used for membership checks and the account collection used for
                // number and name.
                using (var mgr = new PersonenkontenManager(pool))
                {
                    if (art == Debitoren)
                    {
                        // The id dictionary is assigned before the accounts, and both are replaced
                        // together for the given Mandant.
                        debitorenListe = mgr.LoadNummernMandant(mandantId, KontenTypen.Debitor);
                        debitoren = mgr.LoadDebitoren(mandantId);
                        return;
                    }

                    if (art == Kreditoren)
                    {
                        kreditorenListe = mgr.LoadNummernMandant(mandantId, KontenTypen.Kreditor);
                        kreditoren = mgr.LoadKreditoren(mandantId);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Generische Methode um die Kontenwerte pro Konto (Summe pro Konto-Id) zu laden und für die COM-Schnittstelle als BilanzKontenWertCom-Objekte zurückzugeben.
        /// </summary>
        /// <param name="wmDrive">WM-Drive für den Zugriff auf die ERP-Daten.</param>
        /// <param name="mandantNummer">Die Mandanten-Nr. (nicht ID) um den Datenbank-Zugriff zu ermöglichen (Mandanten-Mapping).</param>
        /// <param name="kontenplan">die aktuelle Kontenplan-Nr.
        /// Die Kontonummer wird an diese Stelle von der Datenbank geholt.</param>
        /// <param name="kontenIds">Konten-IDs als Filter für Abfrage selektieren.</param>
        /// <param name="wjBeginn">Beginn Wirtschaftsjahr</param>
        /// <param name="wjEnde">Ende Wirtschaftsjahr oder Zeitraum</param>
        /// <param name="typ">Filter: Handels- oder Steuerbilanz.</param>
        /// <param name="art">Filter: Hier wird zwischen Sachkonten, Debitoren und Kreditoren unterschieden.
        /// Ist dieser Wert null, dann werden alle Konten berücksichtigt.</param>
        /// <param name="kontenWerte">Ausgabe: Liste von BilanzKontenWerten, die für COM zeitweise benötigt werden.</param>
        /// <returns>Gibt true/false zurück je nach dem ob die Abfrage Daten ergeben hat.</returns>
        private static bool LoadKontenWerte(string wmDrive, int mandantNummer, int kontenplan, List<long> kontenIds, DateTime wjBeginn, DateTime wjEnde, BuchungBilanzTypen typ, KontenTypen? art, out List<BilanzKontenWertCom> kontenWerte)
        {
            // Stays false unless the database server is configured and the query returned at least
            // one account.
            var result = false;
            // The out list is created before any check, so every path that returns normally hands
            // back a list, which is empty when nothing was found.
            kontenWerte = new List<BilanzKontenWertCom>();

            // A null filter is replaced by an empty list before it is handed to LoadKontenwerte.
            if (kontenIds == null)
                kontenIds = new List<long>();

            long mandantId = 0;
            // Without a configured database server nothing is queried, and the method returns
            // false with the empty list.
            if (IsPostgreServerConfigured(wmDrive))
            {
                // The Mandant number is mapped to its database id first, because all queries below
                // take the id.
                using (ManagerPool pool = new ManagerPool(wmDrive))
                using (var bilanzMgr = new BuchungBilanzManager(pool))
                {
                    mandantId = VallaliaFibuAktivChecker.LoadMandantId(pool, mandantNummer);
                    // Dictionary of summed values per account; each value carries the account id,
                    // EB, the Jvz and Umb totals and the type copied below.
                    var kontenWerteDic = bilanzMgr.LoadKontenwerte(kontenIds, mandantId, wjBeginn, wjEnde, typ, art);

                    // Reloads the static Sachkonten, Debitoren and Kreditoren caches for this
                    // Mandant on every call, so the name lookups below read the Mandant just
                    // queried.
                    LoadKontenPost(pool, mandantId, 0/*Alle Konten laden*/);

                    if (kontenWerteDic.Count > 0)
                    {
                        // Kontenzuordnungen pro KontoId holen
                        var kontenzuordnungen = pool.GetManager<SachkontenManager>().LoadKontenzuordnungMandant(mandantId);

                        // Each summed account becomes one COM object. Its number and name are
                        // resolved in up to three steps: the plan assignment, the Sachkonten
                        // cache, then the Debitor and Kreditor caches.
                        foreach (var kontenwert in kontenWerteDic)
                        {
                            // EB and the Jvz totals are copied first; the Umb totals and Typ are
                            // copied after the number and name lookup.
                            BilanzKontenWertCom kwertCom = new BilanzKontenWertCom()
                            {
                                EB = kontenwert.Value.EB,
                                JvzHaben = kontenwert.Value.JvzHaben,
                                JvzSoll = kontenwert.Value.JvzSoll
                            };

                            // Kontenzuordnung für den Kontenplan holen
                            List<KeyValuePair<long, string>> konten = null;
                            // An account without any assignment keeps konten null and ends with
                            // number 0 unless one of the caches below supplies a number.
                            if (kontenzuordnungen.ContainsKey(kontenwert.Value.KontoId))
                            {
                                konten = kontenzuordnungen[kontenwert.Value.KontoId];
                            }

                            string kontoNummerStr = string.Empty;
                            if (konten != null)
                            {
                                // The first assignment whose key equals the requested Kontenplan
                                // wins. For example, with entries (1, "4400") and (2, "8400") and
                                // Kontenplan 2, the string becomes "8400".
                                foreach (var konto in konten)
                                {
                                    if (konto.Key == kontenplan)
                                    {
                                        kontoNummerStr = konto.Value;
                                        break;
                                    }
                                }
                            }

                            int kontoNummer;
                            // A missing or non-numeric string leaves kontoNummer at 0, and that 0
                            // is then also the text used for the Sachkonto searches.
                            int.TryParse(kontoNummerStr, out kontoNummer);
                            kwertCom.KontoNummer = kontoNummer;

                            // Name holen.

                            var sk = sachkonten.FindKontoByIdxNr(kontoNummer.ToString());
                            // The Sachkonto is first looked up by index number and, if that fails,
                            // by number within the Kontenplan; the Debitor and Kreditor caches are
                            // tried only when both searches miss.
                            if (sk == null)
                                sk = sachkonten.FindKontoByPlan(kontenplan, kontoNummer.ToString());

                            if (sk != null)
                            {
                                // A found Sachkonto replaces the assignment number with its own
                                // Nummer, and then with the Kontonummer of its assignment for the
                                // requested plan if one exists, so the last matching source wins.
                                kwertCom.KontoNummer = GetValueAsInt(sk.Nummer);

                                if (sk.KontenzuordnungLoaded)
                                {
                                    foreach (var z in sk.Kontenzuordnung)
                                    {
                                        if (z.Kontenplan == kontenplan)
                                        {
                                            kwertCom.KontoNummer = GetValueAsInt(z.Kontonummer);
                                            break;
                                        }
                                    }
                                }
                                kwertCom.KontoBezeichnung = sk.BezeichnungFibu;
                            }
                            else if (debitorenListe.ContainsKey(kontenwert.Value.KontoId))
                            {
                                // Reached only when the id is a key of debitorenListe; the Debitor
                                // object then supplies the number and the name.
                                var d = debitoren.FindKontoById(kontenwert.Value.KontoId);
                                kwertCom.KontoNummer = GetValueAsInt(d.Nummer);
                                kwertCom.KontoBezeichnung = d.BezeichnungFibu;
                            }
                            else if (kreditorenListe.ContainsKey(kontenwert.Value.KontoId))
                            {
                                // Reached only when the id is a key of kreditorenListe and not of
                                // debitorenListe; the Kreditor object supplies the number and the
                                // name.
                                var k = kreditoren.FindKontoById(kontenwert.Value.KontoId);
                                kwertCom.KontoNummer = GetValueAsInt(k.Nummer);
                                kwertCom.KontoBezeichnung = k.BezeichnungFibu;
                            }

                            // An id found in no cache keeps the number from the plan assignment
                            // and gets no KontoBezeichnung assigned here.
                            kwertCom.UmbHaben = kontenwert.Value.UmbHaben;
                            kwertCom.UmbSoll = kontenwert.Value.UmbSoll;
                            // Typ is narrowed to short for the COM object.
                            kwertCom.Typ = (short)kontenwert.Value.Typ;

                            kontenWerte.Add(kwertCom);
                        }
                        // Each dictionary entry adds exactly one object, so true means the list
                        // holds at least one value.
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Konvertiert die Nummer in eine Ganzzahl (0, falls sie nicht als Ganzzahl lesbar ist).
        /// </summary>
        private static int GetValueAsInt(string wert)
        {
            // int.TryParse leaves 0 on failure, so "4400" gives 4400 while null or "44A0" give 0.
            int result;
            int.TryParse(wert, out result);

            return result;
        }

        /// <summary>
        /// Indikator zeigt an ob der Produktivbetrieb von POSTGRE konfiguriert wurde.
        /// </summary>
        private static bool IsPostgreServerConfigured(string laufwerk)
        {
            // Reads DbServerConfigured from the cached configuration of the given drive only on
            // the first call; later calls return the stored flag without reading any drive.
            if (!isPostgreConfigured.HasValue)
            {
                Vallalia.Data.VallaliaCfg cfg = VallaliaCfgCache.GetCfg(laufwerk);
                isPostgreConfigured = cfg.DbServerConfigured;
            }
            return isPostgreConfigured.Value;
        }

        /// <summary>
        /// Prüft ob der Mandant im Aktiv ist.
        /// Wichtig ist hier zu wissen ob ob vallalia.fibu im Aktiv läuft oder nur die Finanzbuchhaltung.
        /// Falls vallalia.fibu wurde nur schon auf postgre umgestellt.
        /// Mit diesem Indikator können Export von PROTOKOLL.DBF verhindert werde.
        /// </summary>
        /// <param name="Mandant">Mandanten-Nr.</param>
        public bool IstMandantAktivInAbschluss(string WmDrive, int Mandant, DateTime Stichtag)
        {
            // Opens the instance log on first use, as in the other public methods.
            if (logFile == null)
                logFile = new LogFile(WmDrive, "vallalia.rewe", 14, 100);
            if (logFile != null)
                logFile.LogInfo($"Prüfung auf Aktivität in vallalia.fibu für Mandant {Mandant}");

            // Without a configured database server, the Mandant is reported as not active.
            if (IsPostgreServerConfigured(WmDrive))
            {
                using (ManagerPool pool = new ManagerPool(WmDrive))
                {
                    ObjectLock oLock;
                    // While an activation for this Mandant is running, the method skips the
                    // activity check and falls through to answer false.
                    if (!VallaliaFibuAktivChecker.IsActivationRunningWithMNr(pool, Mandant, out oLock))
                    {
                        // Otherwise the answer is whether the Mandant is active in vallalia.fibu
                        // at the given Stichtag.
                        bool result = VallaliaFibuAktivChecker.IsActiveWithMNr(pool, Mandant, Stichtag);
                        if (logFile != null)
                            logFile.LogInfo($"Ergebnis: {(result ? "Ja" : "Nein")}");
                        return result;
                    }
                }
            }

            if (logFile != null)
                logFile.LogInfo("Ergebnis: Nein");
            return false;
        }

        /// <summary>
        /// Ermittelt ob der Mandant gerade nach Postgre umgestellt wird.
        /// </summary>
        public bool WirdMandantGeradeNachFibuGeholt(string WmDrive, int Mandant, out DateTime seitWannLaeufts, out string werWars, out string welcheMaschine)
        {
            if (logFile == null)
                logFile = new LogFile(WmDrive, "vallalia.rewe", 14, 100);
            if (logFile != null)
                logFile.LogInfo("WirdMandantGeradeNachFibuGeholt Start");

            // Only a running activation lock yields true; a missing database server and a missing
            // lock both end with the default outputs below.
            if (IsPostgreServerConfigured(WmDrive))
            {
                using (ManagerPool pool = new ManagerPool(WmDrive))
                {
                    ObjectLock oLock;
                    if (VallaliaFibuAktivChecker.IsActivationRunningWithMNr(pool, Mandant, out oLock))
                    {
                        if (logFile != null)
                            logFile.LogInfo($"Mandant wird gerade nach postgre umgestellt!");
                        // The lock supplies when the activation started, by which user and on
                        // which machine.
                        seitWannLaeufts = oLock.ErstelltAm;
                        werWars = oLock.UserName;
                        welcheMaschine = oLock.MachineName;
                        return true;
                    }
                }
            }

            if (logFile != null)
                logFile.LogInfo("Mandant wird gerade NICHT nach postgre umgestellt.");

            // The out parameters must be set on every path; MaxValue and empty strings stand for
            // no running activation.
            seitWannLaeufts = DateTime.MaxValue;
            werWars = string.Empty;
            welcheMaschine = string.Empty;

            if (logFile != null)
                logFile.LogInfo("Ergebnis: Nein");
            return false;
        }

        /// <summary>
        /// Konvertiert die Typ-Enum von ERP in BuchungBilanzTypen.
        /// </summary>
        private static BuchungBilanzTypen ConvertToBuchungBilanzTypen(ErfassungsTypen typ)
        {
            // Maps each ERP value to the enum member of the same name; any other value, such as an
            // undefined integer passed through COM, ends in NotImplementedException.
            switch (typ)
            {
                case ErfassungsTypen.Unbekannt:
                    return BuchungBilanzTypen.Unbekannt;

                case ErfassungsTypen.Fibu:
                    return BuchungBilanzTypen.Fibu;


                case ErfassungsTypen.Handelsbilanz:
                    return BuchungBilanzTypen.Handelsbilanz;


                case ErfassungsTypen.Steuerbilanz:
                    return BuchungBilanzTypen.Steuerbilanz;

            }

            throw new NotImplementedException($"Der Typ: {typ} ist hier nicht bekannt!");
        }

        /// <summary>
        /// Konvertiert die COM-Art in die Vallalia.KontenTypen-Enum.
        /// </summary>
        private static KontenTypen? ConvertToKontenTypen(KontoArten art)
        {
            // Alle maps to null rather than to a KontenTypen member, each plural COM name maps to
            // its singular enum member, and undeclared values throw.
            switch (art)
            {
                case KontoArten.Alle:
                    return null;


                case KontoArten.Debitoren:
                    return KontenTypen.Debitor;


                case KontoArten.Kreditoren:
                    return KontenTypen.Kreditor;


                case KontoArten.Sachkonten:
                    return KontenTypen.Sachkonto;
            }

            throw new NotImplementedException($"Die Art: {art} ist hier nicht bekannt!");
        }


        #region IDisposable Support
        /// <summary>
        /// Set after the first cleanup, so later calls to Dispose do nothing.
        /// </summary>
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // The disposing flag separates the explicit Dispose call from any other caller of this
            // overload; the log is only touched when it is true.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (logFile != null)
                    {
                        // The file name is read before the log is disposed, because the empty-file
                        // check below still needs it after the log is closed.
                        var fileName = logFile.FileName;

                        // A log already disposed elsewhere is not flushed or closed again, but its
                        // file is still checked below.
                        if (!logFile.Disposed)
                        {
                            logFile.Flush();
                            logFile.Close();
                            logFile.Dispose();
                        }

                        // lösche leere Logdatei am Ende des Programmaufrufes, damit nicht alle Logdateien alle gelöscht werden können,
                        // falls z.B. alle brav loggen (Programmierer Umgehung :-)
                        if (File.Exists(fileName))
                        {
                            // Only a zero-length file is deleted. Any exception from the size
                            // check or the deletion is caught, so Dispose does not throw because
                            // of the log file.
                            try
                            {
                                var fi = new FileInfo(fileName);
                                if (fi.Length == 0)
                                    File.Delete(fileName);
                            }
                            catch
                            {
                                // keine weitere Behandlung notwendig
                            }
                        }
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Dispose(true) releases the log, and SuppressFinalize tells the runtime not to
            // finalize this object afterwards.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Lädt das Bilanzergebnis des ersten Wirtschaftsjahres im angegebenen Zeitraum.
        /// </summary>
        /// <param name="wmDrive">WM-Laufwerksbuchstabe.</param>
        /// <param name="mandantNummer">Mandanten-Nr.</param>
        /// <param name="wjBeginn">Wirtschaftsjahr Beginn.</param>
        /// <param name="wjEnde">Wirtschaftsjahr Ende.</param>
        /// <param name="ergebnis">Ausgabe: das Bilanzergebnis; null, falls kein Datenbank-Server konfiguriert ist.</param>
        /// <returns>true, wenn ein Bilanzergebnis gefunden wurde.</returns>
        private static bool LoadBilanzErgebnis(string wmDrive, int mandantNummer, DateTime wjBeginn, DateTime wjEnde, out BilanzErgebnisCom ergebnis)
        {
            // Without a database server the output is null, and GetBilanzErgebnisWerte passes that
            // null on to the COM caller.
            if (!IsPostgreServerConfigured(wmDrive))
            {
                ergebnis = null;
                return false;
            }

            using (ManagerPool pool = new ManagerPool(wmDrive))
            using (var bilanzErgebnisMgr = new BilanzergebnisManager(pool))
            {
                // The Mandant number is mapped to its id before the fiscal years in the given
                // range are looked up.
                var mandantId = VallaliaFibuAktivChecker.LoadMandantId(pool, mandantNummer);

                var wirtschaftsjahrIds = pool.GetManager<WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, wjBeginn, wjEnde);
                // No fiscal year in the range yields an empty BilanzErgebnisCom and false, not
                // null.
                if (wirtschaftsjahrIds.Count == 0)
                {
                    ergebnis = new BilanzErgebnisCom();
                    return false;
                }

                // Only the first returned fiscal year id is used, even if the range covers several
                // years.
                var result = bilanzErgebnisMgr.LoadBilanzergebnis(mandantId, wirtschaftsjahrIds[0]);
                if (result != null)
                {
                    // Each field is copied one to one into the COM object, so a field added to the
                    // result type reaches COM only once it is also added here.
                    ergebnis = new BilanzErgebnisCom()
                    {
                        AbschlussCheckStatus = result.AbschlussCheckStatus,
                        HbAfa = result.HbAfa,
                        HbAutoUmb = result.HbAutoUmb,
                        HbErgebnis = result.HbErgebnis,
                        HbErgebnisVerteilt = result.HbErgebnisVerteilt,
                        HbGSt = result.HbGSt,
                        HbIAB = result.HbIAB,
                        HbSolmeRex = result.HbSolmeRex,
                        HbLatenteSteuern = result.HbLatenteSteuern,
                        RueckstellungGSt = result.RueckstellungGSt,
                        RueckstellungSolmeRex = result.RueckstellungSolmeRex,
                        RueckstellungSolmeRexFordVj = result.RueckstellungSolmeRexFordVj,
                        RueckstellungSolmeRexSolz = result.RueckstellungSolmeRexSolz,
                        RueckstellungSolmeRexSolzFordVj = result.RueckstellungSolmeRexSolzFordVj,
                        RueckstellungSolmeRexTantiemen = result.RueckstellungSolmeRexTantiemen,
                        SbAfa = result.SbAfa,
                        SbAutoUmb = result.SbAutoUmb,
                        SbErgebnis = result.SbErgebnis,
                        SbErgebnisVerteilt = result.SbErgebnisVerteilt,
                        SbGSt = result.SbGSt,
                        SbIAB = result.SbIAB,
                        SbSolmeRex = result.SbSolmeRex,
                        SbLatenteSteuern = result.SbLatenteSteuern,
                        SbSAfa = result.SbSAfa,
                        USt = result.USt,
                        UStVA = result.UStVA
                    };
                }
                else
                {
                    // A fiscal year without a stored result also yields an empty object, so only
                    // the return value tells this case apart from a filled one.
                    ergebnis = new BilanzErgebnisCom();
                }

                return result != null;
            }
        }

        /// <summary>
        /// Liefert die Datensätze der BilanzErgebnisCom-Objekte.
        /// </summary>
        /// <param name="WmDrive">WM-Laufwerksbuchstabe.</param>
        /// <param name="Mandant">Mandanten-Nr.</param>
        /// <param name="Kontenplan">Kontenplannummer.</param>
        /// <param name="Typ">Buchung/Bilanz-Typ.</param>
        /// <param name="Art">Konto-Art.</param>
        /// <param name="Zeitraum">Zeitraumnummer 0-13.</param>
        /// <param name="WjBeginn">Wirtschaftsjahr Beginn.</param>
        /// <param name="WjEnde">Wirtschaftsjahr Ende.</param>
        public IComBilanzErgebnis GetBilanzErgebnisWerte(string WmDrive, int Mandant, int Kontenplan, ErfassungsTypen Typ, KontoArten Art, int Zeitraum, DateTime WjBeginn, DateTime WjEnde)
        {
            if (logFile == null)
                logFile = new LogFile(WmDrive, "vallalia.rewe", 14, 100);
            if (logFile != null)
                logFile.LogInfo("GetBilanzErgebnisWerte Start");

            // Same period fallback as in GetBilanzKontenWerte: both bounds come from the period
            // with index Zeitraum.
            if (WjBeginn == DateTime.MinValue || WjBeginn == DateTime.MaxValue ||
                WjEnde == DateTime.MinValue || WjEnde == DateTime.MaxValue)
            {
                var zeitraum = Vallalia.Stamm.ZeitraumManager.GetZeitraeume(WmDrive, (uint)Mandant)[Zeitraum];
                if (zeitraum == null)
                {
                    // An unknown period returns an empty object, whereas a missing database server
                    // leads to null below.
                    return new BilanzErgebnisCom();
                }
                WjBeginn = zeitraum.Beginn;
                WjEnde = zeitraum.Ende;
            }

            // Typ and Art are converted for the log line, and undeclared values are rejected here
            // with an exception; like Kontenplan, they are not passed to LoadBilanzErgebnis.
            BuchungBilanzTypen typ = ConvertToBuchungBilanzTypen(Typ);
            KontenTypen? kontenTyp = ConvertToKontenTypen(Art); // !! Typ ist hier die Buchung-/Bilanz-Art !!

            if (logFile != null)
                logFile.LogInfo($"GetBilanzErgebnisWerte, Parameter: {WmDrive}, {Mandant}, {Kontenplan}, {WjBeginn}, {WjEnde}, {typ}, {kontenTyp}");

            // The boolean result is discarded; the COM caller receives whatever ergebnis was set
            // to: a filled object, an empty one, or null without a database server.
            LoadBilanzErgebnis(WmDrive, Mandant, WjBeginn, WjEnde, out BilanzErgebnisCom ergebnis);

            if (logFile != null)
                logFile.LogInfo($"GetBilanzErgebnisWerte Ende");

            return ergebnis;
        }

        /// <summary>
        /// Liefert die Kontenwerte der Sachkonten mit der angegebenen Kontenfunktion (Steuerbilanz) in einem Array.
        /// </summary>
        /// <param name="WmDrive">WM-Laufwerksbuchstabe.</param>
        /// <param name="Mandant">Mandant.</param>
        /// <param name="Kontenplan">Kontenplannummer.</param>
        /// <param name="KontoArtKuerzel">Kürzel der Kontenfunktion.</param>
        /// <param name="Zeitraum">Zeitraumnummer 0-13.</param>
        /// <param name="WjBeginn">Wirtschaftsjahr Beginn.</param>
        /// <param name="WjEnde">Wirtschaftsjahr Ende.</param>
        public IComBilanzKontenwert[] GetKontenWerteFunktion(string WmDrive, int Mandant, int Kontenplan, string KontoArtKuerzel, int Zeitraum, DateTime WjBeginn, DateTime WjEnde)
        {
            if (logFile == null)
                logFile = new LogFile(WmDrive, "vallalia.rewe", 14, 100);
            if (logFile != null)
                logFile.LogInfo("GetKontenWerteFunktion Start");

            IComBilanzKontenwert[] result = null;
            List<BilanzKontenWertCom> kontenWerte = null;


            // All querying happens inside this block; any failed condition leaves result null, and
            // it is turned into an empty array below.
            if (IsPostgreServerConfigured(WmDrive))
            {
                using (ManagerPool pool = new ManagerPool(WmDrive))
                using (var mgr = new SachkontenManager(pool))
                {
                    DescriptionKontenfunktion descrFunktion;
                    // An unknown KontoArtKuerzel skips the period lookup and the query entirely.
                    if (DescriptionKontenfunktion.TryGetKontoArt(KontoArtKuerzel, out descrFunktion))
                    {
                        // The date fallback runs only after the KontoArtKuerzel check and uses the
                        // same period lookup as the other methods.
                        if (WjBeginn == DateTime.MinValue || WjBeginn == DateTime.MaxValue ||
                            WjEnde == DateTime.MinValue || WjEnde == DateTime.MaxValue)
                        {
                            var zeitraum = Vallalia.Stamm.ZeitraumManager.GetZeitraeume(WmDrive, (uint)Mandant)[Zeitraum];
                            if (zeitraum == null)
                            {
                                kontenWerte = new List<BilanzKontenWertCom>();
                                result = kontenWerte.ToArray();
                                return result;
                            }

                            WjBeginn = zeitraum.Beginn;
                            WjEnde = zeitraum.Ende;
                        }

                        // The Mandant id is needed here for the account search, before
                        // LoadKontenWerte maps the same number again on its own.
                        var mandantId = VallaliaFibuAktivChecker.LoadMandantId(pool, Mandant);

                        // Collects the ids of Sachkonten that have this Kontenfunktion in the
                        // given Kontenplan; these ids become the filter passed to LoadKontenWerte.
                        var kontoIds = mgr.FindKontoIdWithFunction(mandantId, descrFunktion.Funktion, Kontenplan, Vallalia.ArchivKennzeichnen.None);
                        // A null or empty id list stops the condition before LoadKontenWerte runs.
                        // The values are read as Steuerbilanz and Sachkonto only, and
                        // LoadKontenWerte opens its own ManagerPool next to the one held here.
                        if (kontoIds != null && kontoIds.Count > 0 &&
                            LoadKontenWerte(WmDrive, Mandant, Kontenplan, kontoIds, WjBeginn, WjEnde, BuchungBilanzTypen.Steuerbilanz, KontenTypen.Sachkonto, out kontenWerte) &&
                            kontenWerte != null)
                        {
                            result = kontenWerte.ToArray();
                        }
                    }
                }
            }

            // Covers the unknown KontoArtKuerzel, the missing database server, an empty id list
            // and a query without results.
            if (result == null)
            {
                kontenWerte = new List<BilanzKontenWertCom>();
                result = kontenWerte.ToArray();
            }

            // Logs WjEnde and the number of values; WjBeginn and Zeitraum are not part of this
            // line.
            if (logFile != null)
                logFile.LogInfo($"GetKontenWerteFunktion, Parameter: {WmDrive}, {Mandant}, {Kontenplan}, {KontoArtKuerzel}, {WjEnde}, {kontenWerte?.Count}");

            return result;
        }

        #region GetWertAusBilanzGliederung

        /// <summary>
        /// Liefert einen Bilanzwert einer Position aus der Gliederung aus dem Wirtschaftsjahr.
        /// </summary>
        /// <param name="WmDrive">WM-Laufwerksbuchstabe.</param>
        /// <param name="Mandant">Mandanten-Nr.</param>
        /// <param name="Kontenplan">Kontenplannummer.</param>
        /// <param name="Typ">Bilanztyp (HB/SB).</param>
        /// <param name="Art">Kontenart.</param>
        /// <param name="Position">Textnummer in der Gliederung.</param>
        /// <param name="Zeitraum">Zeitraumnummer 0-13.</param>
        /// <param name="WjBeginn">Wirtschaftsjahr Beginn.</param>
        /// <param name="WjEnde">Wirtschaftsjahr Ende.</param>
        [return: MarshalAs(UnmanagedType.Currency)]
        public decimal GetWertAusBilanzGliederung(string WmDrive, int Mandant, int Kontenplan, int Position, ErfassungsTypen Typ, KontoArten Art, int Zeitraum, DateTime WjBeginn, DateTime WjEnde)
        {
            // Opens the instance log on first use, as in the other public methods.
            if (logFile == null)
                logFile = new LogFile(WmDrive, "vallalia.rewe", 14, 100);
            if (logFile != null)
                logFile.LogInfo("GetWertAusBilanzGliederung Start");

            // Same period fallback as in the other public methods: both bounds come from the
            // period with index Zeitraum.
            if (WjBeginn == DateTime.MinValue || WjBeginn == DateTime.MaxValue ||
                WjEnde == DateTime.MinValue || WjEnde == DateTime.MaxValue)
            {
                var zeitraum = Vallalia.Stamm.ZeitraumManager.GetZeitraeume(WmDrive, (uint)Mandant)[Zeitraum];
                // An unknown period returns 0, the same value as every other case below that finds
                // no value.
                if (zeitraum == null)
                    return 0m;
                WjBeginn = zeitraum.Beginn;
                WjEnde = zeitraum.Ende;
            }

            long mandantId = 0;
            decimal result = 0;
            // result stays 0 unless every step below succeeds: database configured, fiscal year
            // found and known to the Mandant, AbschlussBilanz present, a Gliederung chosen and the
            // position found.
            if (IsPostgreServerConfigured(WmDrive))
            {
                using (ManagerPool pool = new ManagerPool(WmDrive))
                using (var mgr = new BilanzergebnisManager(pool))
                {
                    mandantId = VallaliaFibuAktivChecker.LoadMandantId(pool, Mandant);

                    var wirtschaftsjahrIds = pool.GetManager<WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, WjBeginn, WjEnde);
                    // Only the first fiscal year returned for the range is evaluated.
                    if (wirtschaftsjahrIds.Count == 0)
                        return 0m;
                    var wirtschaftsjahrId = wirtschaftsjahrIds[0];

                    // bewegungTyp decides which Gliederung and which value kind are used; it stays
                    // Unbekannt if the year has no usable AbschlussBilanz entries.
                    var bewegungTyp = BuchungBilanzTypen.Unbekannt;
                    // The year object is looked up among the fiscal years loaded for the Mandant;
                    // an id not among them leaves result 0.
                    var wirtschaftsjahre = pool.GetManager<WirtschaftsjahrManager>().LoadMandantWirtschaftsjahre(mandantId, false);
                    if (wirtschaftsjahre.ContainsKey(wirtschaftsjahrId))
                    {
                        var typ = ConvertToBuchungBilanzTypen(Typ);

                        var kontenTyp = ConvertToKontenTypen(Art);

                        var wj = wirtschaftsjahre[wirtschaftsjahrId];

                        if (wj.AbschlussBilanz != null && wj.AbschlussBilanz.Length > 0)
                        {
                            // An entry equal to the requested Steuerbilanz or Handelsbilanz wins
                            // and stops the loop. Otherwise the last entry is kept, except that
                            // Unbekannt or Fibu do not overwrite a type already chosen. Example:
                            // entries [Handelsbilanz, Fibu] with typ Steuerbilanz give
                            // Handelsbilanz, because Fibu is skipped once Handelsbilanz is set.
                            foreach (var b in wj.AbschlussBilanz)
                            {
                                if (b == BuchungBilanzTypen.Steuerbilanz && typ == BuchungBilanzTypen.Steuerbilanz)
                                {
                                    bewegungTyp = BuchungBilanzTypen.Steuerbilanz;
                                    break;
                                }
                                else if (b == BuchungBilanzTypen.Handelsbilanz && typ == BuchungBilanzTypen.Handelsbilanz)
                                {
                                    bewegungTyp = BuchungBilanzTypen.Handelsbilanz;
                                    break;
                                }
                                else if (bewegungTyp != BuchungBilanzTypen.Unbekannt)
                                {
                                    switch (b)
                                    {
                                        case BuchungBilanzTypen.Unbekannt:
                                        case BuchungBilanzTypen.Fibu:
                                            continue;
                                    }
                                }

                                bewegungTyp = b;
                            }

                            // An AbschlussBilanz holding only Unbekannt entries leaves bewegungTyp
                            // Unbekannt and result 0.
                            if (bewegungTyp != BuchungBilanzTypen.Unbekannt)
                            {
                                long gliederungId = 0;

                                // A chosen Handelsbilanz or Steuerbilanz takes its own Gliederung.
                                // For any other chosen type, such as Fibu, the requested typ picks
                                // an existing Gliederung, and failing that the Steuerbilanz
                                // Gliederung is preferred over the Handelsbilanz one.
                                if (bewegungTyp == BuchungBilanzTypen.Handelsbilanz)
                                    gliederungId = wj.GliederungHBId;
                                else if (bewegungTyp == BuchungBilanzTypen.Steuerbilanz)
                                    gliederungId = wj.GliederungSBId;
                                else if (wj.GliederungSBId > 0 && typ == BuchungBilanzTypen.Steuerbilanz)
                                    gliederungId = wj.GliederungSBId;
                                else if (wj.GliederungHBId > 0 && typ == BuchungBilanzTypen.Handelsbilanz)
                                    gliederungId = wj.GliederungHBId;
                                else
                                    gliederungId = wj.GliederungSBId > 0 ? wj.GliederungSBId : wj.GliederungHBId;
                                // letzeter Rettungsanker ;-)

                                if (gliederungId != 0)
                                {
                                    // Reached only with a non-zero Gliederung id; the Gliederung
                                    // is loaded and a calculator is prepared for the resolved date
                                    // range.
                                    using (GliederungManager gliederungMgr = new GliederungManager(pool))
                                    {
                                        var gliederung = gliederungMgr.LoadGliederung(gliederungId);

                                        GliederungCalculator calculator = new GliederungCalculator(WmDrive, gliederung);

                                        // Steuerbilanz selects KontenwertArt.BilanzST and every
                                        // other bewegungTyp selects Bilanz; Load is called with
                                        // this range and WjEnde before any value is read from the
                                        // calculator.
                                        var zeitraum = new GliederungCalculator.CalcZeitraum(WjBeginn, WjEnde,
                                                            bewegungTyp == BuchungBilanzTypen.Steuerbilanz ? KontenwertArt.BilanzST : KontenwertArt.Bilanz);
                                        calculator.Load(zeitraum, WjEnde);

                                        if (Position < 0) // Jahresüberschuss aus GuV-Kategorie
                                        {
                                            // The first position of type Erfolg supplies the
                                            // value. Its CurrentDaten are checked first, and the
                                            // first entry of Daten is used when CurrentDaten is
                                            // null or of another type.
                                            bool found = false;

                                            foreach (var p in gliederung.GetPositionen())
                                            {
                                                if (p.CurrentDaten != null && p.CurrentDaten.Positionstyp == GliederungPositionstyp.Erfolg)
                                                {
                                                    result = calculator.GetWert(WjEnde, zeitraum, p);
                                                    found = true;
                                                    if (logFile != null)
                                                        logFile.LogInfo($"GetWertAusBilanzGliederung, JahresueberschussGuV: {result}");
                                                    break;
                                                }
                                                else if (p.Daten != null && p.Daten.Count > 0 && p.Daten[0].Positionstyp == GliederungPositionstyp.Erfolg)
                                                {
                                                    result = calculator.GetWert(WjEnde, zeitraum, p);
                                                    found = true;
                                                    if (logFile != null)
                                                        logFile.LogInfo($"GetWertAusBilanzGliederung, JahresueberschussGuV: {result}");
                                                    break;
                                                }
                                            }

                                            // Without any Erfolg position, the profit or loss is
                                            // computed from the whole Gliederung instead.
                                            if (!found)
                                                result = calculator.GetGewinnVerlust(gliederung, WjEnde, zeitraum);
                                        }
                                        else
                                        {
                                            // Positions are first looked up by Position times 100,
                                            // so 12 becomes 1200; if none matches, the first
                                            // position whose TextId equals the plain number, here
                                            // "12", is used.
                                            GliederungPosition gp = gliederung.FindPosition(Position * 100);
                                            if (gp == null)
                                            {
                                                foreach (GliederungPosition p in gliederung.GetPositionen())
                                                {
                                                    if (p.TextId == Position.ToString())
                                                    {
                                                        gp = p;
                                                        break;
                                                    }
                                                }
                                            }
                                            // A position found by neither lookup leaves result 0.
                                            if (gp != null)
                                            {
                                                result = calculator.GetWert(WjEnde, zeitraum, gp);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Logs the final value, which is also 0 for every case that found nothing.
            if (logFile != null)
                logFile.LogInfo($"GetWertAusBilanzGliederung Ende, result: {result}");

            return result;
        }

        #endregion
    }
}
