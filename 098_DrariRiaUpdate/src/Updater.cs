/*
 * Imports master data (banks, tax offices, municipalities and their tax rates) from a
 * StammdatenUpdate into the database through a ManagerPool. It also offers static entry points
 * that check whether an update is due and that show the update dialog under an exclusive lock. A
 * caller picks a StammdatenBereiche value and calls Update, which dispatches to one of four
 * private import methods. Each import opens its own transaction on the shared pool, loads the
 * existing entities once and matches every incoming record against them in memory. It then inserts
 * or updates as needed and commits at the end. The bank and tax-office imports also remove stored
 * entries that are absent from the incoming data, appending each removal to a log file below the
 * central drive, and every import reports whole-number progress through UpdateProgress, ending
 * with 100.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.IO;
using System.Windows.Forms;
using Vallalia;
using Vallalia.BankFinaGem.Loader;
using Vallalia.Common;
using Vallalia.Steuern;

namespace DrariRia.Update
{
   /// <summary>
   /// Holds one ManagerPool for all import methods and can only be constructed from within this
   /// assembly. The dialog and check entry points are static and either build their own pool or
   /// take one from the caller.
   /// </summary>
   public class Updater
   {
      /// <summary>
      /// Shared by every import method: each one starts its own transaction on this pool and
      /// fetches all of its managers from it.
      /// </summary>
      private readonly ManagerPool pool;
      internal Updater(ManagerPool pool)
      {
         this.pool = pool;
      }

      /// <summary>
      /// Raised with whole percentages while an import runs. Each import raises it only when the
      /// truncated percentage changes, and once more with 100 after its transaction block.
      /// </summary>
      public event EventHandler<UpdateProgressEventArgs> UpdateProgress;

      /// <summary>
      /// Returns the log folder below the given central drive and creates it when it does not exist
      /// yet, so callers can append to files in it straight away. Throws ArgumentException for null
      /// or empty input. The bank and tax-office deletion passes call it lazily, only when the
      /// first removal is about to be logged.
      /// </summary>
      internal static string GetLogPath(
          string vallaliaLw)
      {
         if (string.IsNullOrEmpty(vallaliaLw))
         {
            throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
         }

         string logPath = Path.Combine(vallaliaLw, @"WINHMD\DATEN\Logs\StammUpdater");
         if (false == Directory.Exists(logPath))
         {
            Directory.CreateDirectory(logPath);
         }

         return logPath;
      }

      /// <summary>
      /// Opens a temporary ManagerPool for the drive and disposes it once the check returns. A null
      /// or empty drive throws before any pool is created.
      /// </summary>
      public static bool IstUpdateNotwendig(string vallaliaLw)
      {
         if (string.IsNullOrEmpty(vallaliaLw))
         {
            throw new ArgumentException("Kein zentrallaufwerk angegeben.");
         }
         using (ManagerPool managerPool = new ManagerPool(vallaliaLw))
         {
            return Updater.IstUpdateNotwendig(managerPool);
         }
      }

      /// <summary>
      /// Marked obsolete with the error flag set, so any call site fails to compile. The drive
      /// argument is ignored and only the pool is passed on.
      /// </summary>
      [Obsolete("Andere Überladung mit Laufwerk oder mit ManagerPool verwenden.", true)]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static bool IstUpdateNotwendig(string vallaliaLw, ManagerPool managerPool)
      {
         return Updater.IstUpdateNotwendig(managerPool);
      }

      /// <summary>
      /// Returns true as soon as one menu entry has an existing program file, a valid licence and a
      /// file version higher than the version stored for its program number; otherwise it returns
      /// false. Entries whose file is missing or unlicensed are skipped, so they never trigger an
      /// update. The drive is read from the pool itself, so the file checks and the stored versions
      /// always refer to the same drive. A null pool throws ArgumentNullException.
      /// </summary>
      public static bool IstUpdateNotwendig(ManagerPool managerPool)
      {
         if (managerPool == null)
         {
            throw new ArgumentNullException("managerPool");
         }

         string vallaliaLw = managerPool.Laufwerk;

         // The update info manager is disposed both when the loop finishes and when it returns
         // early with true.
         using (UpdateInfoManager uiManager = new UpdateInfoManager(managerPool))
         {
            foreach (UpdateMenu um in UpdateMenu.GetMenuList())
            {
               if (File.Exists(um.File.GetFileName(vallaliaLw)))
               {
                  if (um.File.LizenzOk(vallaliaLw))
                  {
                     // Strictly greater: a stored version equal to the file version counts as up
                     // to date, and the loop moves on to the next menu entry.
                     if (um.File.GetFileVersion(vallaliaLw) > uiManager.LoadUpdateVersion((int)um.ProgNr))
                     {
                        return true;
                     }
                  }
               }
            }
         }

         return false;
      }

      public static void ShowUpdateDialog(string vallaliaLw)
      {
         // Shows the dialog without an owner; autostart is false and the success flag is
         // discarded.
         ShowUpdateDialog(vallaliaLw, null);
      }

      public static void ShowUpdateDialog(string vallaliaLw, IWin32Window owner)
      {
         // Passes autostart false and drops the bool result of the full overload.
         ShowUpdateDialog(vallaliaLw, owner, false);
      }

      /// <summary>
      /// Returns false when another user already holds the update lock; otherwise it returns the
      /// dialog's AllOk after the dialog closes. The exclusive lock stays held for as long as the
      /// modal dialog is open and is released when the using block ends. A second workstation that
      /// starts the update meanwhile gets the message box instead of a second dialog. Throws
      /// ArgumentException for an empty drive before any lock is attempted.
      /// </summary>
      public static bool ShowUpdateDialog(string vallaliaLw, IWin32Window owner, bool autostart)
      {
         if (string.IsNullOrEmpty(vallaliaLw))
         {
            throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
         }

         // CreateExclusive fills this with the lock already held by someone else. A null value
         // means this call obtained the lock itself, and the returned wmLock then represents it.
         WMLock existingLock;
         // Sperre anlegen
         using (WMLock wmLock = WMLock.CreateExclusive(vallaliaLw, "stammupd.5e59936d-ca91-4455-988f-fd42e57708b5", "DrariRia.Update", Environment.UserName, out existingLock))
         {
            // hat es geklappt?
            if (existingLock != null)
            {
               // nein, die Sperre hält ein anderer User
               MessageBox.Show(owner, "Die Aktualisierung wurde bereits von " + existingLock.UserName + " auf dem Rechner " + existingLock.PCName + " gestartet.", "Aktualisierung wurde bereits gestartet", MessageBoxButtons.OK, MessageBoxIcon.Error );
               // Returning inside the using block still disposes the lock object that
               // CreateExclusive returned.
               return false;
            }

            // The form receives the drive and the autostart flag and is disposed after ShowDialog
            // returns; AllOk is read before the form is disposed.
            using (MainForm mainForm = new MainForm(vallaliaLw, autostart))
            {
               // With an owner, the dialog is centred on it and kept out of the taskbar. Without
               // an owner, the form's own start position and taskbar setting apply.
               if (owner != null)
               {
                  mainForm.StartPosition = FormStartPosition.CenterParent;
                  mainForm.ShowInTaskbar = false;
               }
               mainForm.ShowDialog(owner);
               return mainForm.AllOk;
            }
         }
      }

      /// <summary>
      /// Obsolete with the error flag set, so calls do not compile. The data file name is ignored
      /// and the dialog is shown for the drive alone.
      /// </summary>
      [Obsolete("ShowUpdateDialog nutzen", true)]
      public static void StartUpdate(string vallaliaLw, string dateinameStamm)
      {
         Updater.ShowUpdateDialog(vallaliaLw);
      }

      /// <summary>
      /// Master data areas selectable for an import. Update handles only Banken, Finanzaemter,
      /// Gemeinden and Hebesaetze, and throws for None and for every other value.
      /// </summary>
      internal enum StammdatenBereiche
      {
         None,

         Banken,
         Finanzaemter,
         Gemeinden,
         Hebesaetze,
         Laender,
         Kirchensteuer,
         AfaArten,
         Rechtsformen,
         Konten,
         Fachbereiche,
         GliederungenBilanz1,
         Druckvorlagen,
         GliederungenBericht,
         HeaderFooter,
         Auswertungen,
         GliederungenBwa,
         GliederungenEBilanz,
         GliederungenBilanz2,
         InfoBrief,
         GliederungenBilanz3,
         GliederungenDiFin,
         Textanlagen,
         Kontenzuordnung,
         Mahnbrief,
         UStVAKontenzuordnungen,
         UStVAVerbuchung
      }

      /// <summary>
      /// Dispatches one area to its import method. errors is always a fresh list. It stays empty
      /// when the area's data is null or empty, because the import is then skipped without touching
      /// the database, and the bank import never adds errors. The Hebesaetze case needs both the
      /// municipality addresses and the rates, since rates are only applied for keys that are also
      /// present in the address data.
      /// </summary>
      internal void Update(StammdatenUpdate sdu, StammdatenBereiche bereich, out List<string> errors)
      {
         errors = new List<string>();

         switch (bereich)
         {
            case StammdatenBereiche.Banken:
               if ((sdu.Banken != null) && (sdu.Banken.Count > 0))
               {
                  this.UpdateBanken(sdu.Banken);
               }
               break;
            case StammdatenBereiche.Finanzaemter:
               if ((sdu.Finanzaemter != null) && (sdu.Finanzaemter.Count > 0))
               {
                  this.UpdateFinanzaemter(sdu.Finanzaemter, out errors);
               }
               break;
            case StammdatenBereiche.Gemeinden:
               if ((sdu.GemAdressen != null) && (sdu.GemAdressen.Count > 0))
               {
                  this.UpdateGemAdressen(sdu.GemAdressen, out errors);
               }
               break;
            case StammdatenBereiche.Hebesaetze:
               if ((sdu.GemAdressen != null) && (sdu.GemAdressen.Count > 0)
                        && (sdu.GemHebesaetze != null) && (sdu.GemHebesaetze.Count > 0))
               {
                  this.UpdateGemHebesaetze(sdu.GemAdressen, sdu.GemHebesaetze, out errors);
               }
               break;
            default:
               // None and every area without an import end here; the value's name is passed as the
               // reported actual value.
               throw new ArgumentOutOfRangeException("Stammdatenbereich", bereich.ToString(), "Dieser Wert ist unzulässig!");
         }
      }

      /// <summary>
      /// Applies incoming tax rates to municipalities already stored, inside one transaction. Each
      /// rate set is matched by its Ags to a loaded Gemeinde; an unknown Ags is collected once and
      /// reported after the commit. For a found municipality, the rate assigned for the record's
      /// start date is looked up. If there is none, a new Hebesatz is inserted and linked for one
      /// year; otherwise the existing rate is undeleted and its non-zero fields are overwritten. A
      /// zero in any incoming rate field means no value and never sets or clears that rate.
      /// </summary>
      private void UpdateGemHebesaetze(Dictionary<uint, GemeindeAdresse> gemeinden, Dictionary<uint, GemeindeHebesaetze> dictionary, out List<string> errors)
      {
         // Index of the outer entry, used only for progress. It starts at -1 because it is
         // incremented first, so the first entry yields 0 percent.
         int j = -1;
         // Last percentage reported; -1 makes the first computed value always differ and be
         // reported.
         int oldFortschritt = -1;
         errors = new List<string>();
         // A list rather than a set, kept free of duplicates by the Contains check below, so each
         // unknown Ags produces exactly one error message however many rates it has.
         List<uint> hebesatzGemeindeAgsNichtGefunden = new List<uint>();

         using (DbTransaction transaction = this.pool.StartTransaction())
         {
            HebesatzManager hManager = this.pool.GetManager<HebesatzManager>();
            GemeindeManager gemManager = this.pool.GetManager<GemeindeManager>();

            hManager.LoadList(new long[0]);
            // Existing municipalities keyed by id. Each rate searches this list linearly by Nummer
            // instead of using the key.
            Dictionary<long, Gemeinde> gemListe = gemManager.LoadList(new long[0]);

            foreach (KeyValuePair<uint, GemeindeHebesaetze> kvpGem in dictionary)
            {
               j++;
               // Rate sets whose key is missing from the address records are skipped entirely,
               // with no error message and no progress report.
               if (gemeinden.ContainsKey(kvpGem.Key))
               {
                  foreach (KeyValuePair<GemeindeHebesatzKey, GemeindeHebesatz> kvpHs in kvpGem.Value.Hebesaetze)
                  {
                     GemeindeHebesatz hebesatzData = kvpHs.Value;

                     // Matches a stored Nummer against the record's Ags cast to int.
                     Gemeinde gemeinde = GetGemeindeAusListe(gemListe, hebesatzData );
                     if (gemeinde == null)
                     {
                        if (hebesatzGemeindeAgsNichtGefunden.Contains(hebesatzData.Ags) == false)
                        {
                           hebesatzGemeindeAgsNichtGefunden.Add(hebesatzData.Ags);
                        }
                     }
                     else
                     {
                        // Loads every rate assignment of the municipality up to DateTime.MaxValue
                        // and picks the one for the record's start date. The null-conditional
                        // operators leave ghs null when nothing is loaded, and that case is
                        // handled like a missing rate.
                        StichtagZuordnung<Hebesatz> ghs = gemManager.LoadAllHebesaetze(gemeinde.Id, DateTime.MaxValue)?.GetItemByStichtag(hebesatzData.GueltigAbGet);
                        if (ghs?.Eigenschaft == null)
                        {
                           // New rate: only the non-zero incoming fields are set, so the others
                           // keep the defaults of a fresh Hebesatz.
                           Hebesatz hebesatz = new Hebesatz();
                           if (hebesatzData.HebesatzGewerbe != 0)
                              hebesatz.Gewerbesteuer = hebesatzData.HebesatzGewerbe;
                           if (hebesatzData.HebesatzGrundA != 0)
                              hebesatz.GrundsteuerA = hebesatzData.HebesatzGrundA;
                           if (hebesatzData.HebesatzGrundB != 0)
                              hebesatz.GrundsteuerB = hebesatzData.HebesatzGrundB;

                           // Inserted before linking so that hebesatz.Id is available to
                           // gemManager.AddHebesaetze below.
                           hManager.InsertNew(hebesatz);

                           // Links the rate to the municipality both on the object and in the
                           // database. Validity runs from the start date to one year later minus
                           // one second, so a start at the beginning of a year ends at that year's
                           // last second and consecutive yearly rates do not overlap.
                           gemeinde.AddHebesaetze(hebesatz, hebesatzData.GueltigAbGet, hebesatzData.GueltigAbGet.AddYears(1).AddSeconds(-1));
                           gemManager.AddHebesaetze(hebesatzData.GueltigAbGet, hebesatzData.GueltigAbGet.AddYears(1).AddSeconds(-1), gemeinde.Id, hebesatz.Id);
                        }
                        else
                        {
                           Hebesatz hebesatz = ghs.Eigenschaft;
                           // An existing rate that appears in the import is marked as not deleted,
                           // so a previously deleted rate is revived by the import.
                           hebesatz.Geloescht = false;

                           // Each field is replaced only when it differs and the incoming value is
                           // non-zero, so an existing rate is never cleared by the import.
                           if ((hebesatz.Gewerbesteuer != hebesatzData.HebesatzGewerbe) && (hebesatzData.HebesatzGewerbe != 0))
                              hebesatz.Gewerbesteuer = hebesatzData.HebesatzGewerbe;
                           if ((hebesatz.GrundsteuerA != hebesatzData.HebesatzGrundA) && (hebesatzData.HebesatzGrundA != 0))
                              hebesatz.GrundsteuerA = hebesatzData.HebesatzGrundA;
                           if ((hebesatz.GrundsteuerB != hebesatzData.HebesatzGrundB) && (hebesatzData.HebesatzGrundB != 0))
                              hebesatz.GrundsteuerB = hebesatzData.HebesatzGrundB;

                           // Written back only when the entity reports Changed; otherwise no
                           // database call is made for this rate.
                           if (hebesatz.Changed)
                           {
                              hManager.UpdateExisting(hebesatz);
                           }
                        }
                     }

                     // Based on the outer index, so it is recomputed for every rate but reported
                     // only when the truncated value moves. Example: with 8 rate sets, the third
                     // one (j = 2) gives 2 / 8 * 100 = 25.
                     int fortschritt = (int)(((float)j / (float)dictionary.Count) * 100f);
                     if (oldFortschritt != fortschritt)
                     {
                        oldFortschritt = fortschritt;
                        this.OnUpdateProgress((int)(((float)j / (float)dictionary.Count) * 100f));
                     }
                  }
               }
            }

            // Commits only when the pool returned a transaction. The collected errors are added
            // after this block.
            if (transaction != null)
            {
               transaction.Commit();
            }
         }

         foreach (uint ags in hebesatzGemeindeAgsNichtGefunden)
         {
            errors.Add("Gemeinde mit dem amtlichen Schlüssel " + ags + " nicht gefunden.");
         }

         // The loop never reaches 100 on its own, because the last of n entries yields (n - 1) /
         // n, so 100 is sent here explicitly.
         this.OnUpdateProgress(100);
      }

      /// <summary>
      /// Linear search for the first Gemeinde whose Nummer equals the Ags cast to int; returns null
      /// when none matches. This overload serves the rate import; the GemeindeAdresse overload
      /// serves the address import.
      /// </summary>
      private static Gemeinde GetGemeindeAusListe(Dictionary<long, Gemeinde> gemListe, GemeindeHebesatz hsd)
      {
         foreach (KeyValuePair<long, Gemeinde> kvpGem in gemListe)
         {
            if (kvpGem.Value.Nummer.Equals((int)hsd.Ags))
            {
               return kvpGem.Value;
            }
         }
         return null;
      }

      /// <summary>
      /// Obsolete with the error flag set, so no call compiles. It finds the municipality by Ags,
      /// loads its rates for the given date and returns the rate whose start equals the record's
      /// start date. The search stops after the first matching municipality, even when none of its
      /// rates fit.
      /// </summary>
      [Obsolete("NICHT MEHR VERWENDEN!", true)]
      private static Hebesatz GetHebesatzAusListe(Dictionary<long, Gemeinde> gemListe, GemeindeHebesatz hsd,
         GemeindeManager gemM, DateTime stichtag)
      {
         foreach (KeyValuePair<long, Gemeinde> kvpGem in gemListe)
         {
            if (kvpGem.Value.Nummer.Equals((int)hsd.Ags))
            {
               Gemeinde gem = kvpGem.Value;
               gemM.LoadHebesaetze(new Gemeinde[] { gem }, stichtag);
               foreach (StichtagZuordnung<Hebesatz> szHs in gem.Hebesaetze)
               {
                  if (szHs.GueltigAb.Equals(hsd.GueltigAbGet))
                     return szHs.Eigenschaft;
               }
               break;
            }
         }
         return null;
      }

      private void WriteGemeindenLog(string vallaliaLw, ref string logFile, string msg, bool addCrLf)
      {
      }

      /// <summary>
      /// Imports municipality records inside one transaction. Each record is matched by Ags. An
      /// unknown record becomes a new Gemeinde only when its Bundesland is known and a tax office
      /// can be found; otherwise it is skipped. New and existing municipalities then get their
      /// name, salutation, tax office and street address aligned with the record and are inserted
      /// or updated. A missing Bundesland is the only case written to errors; a missing tax office
      /// skips the record silently.
      /// </summary>
      private void UpdateGemAdressen(Dictionary<uint, GemeindeAdresse> dictionary, out List<string> errors)
      {
         int j = -1;
         int oldFortschritt = -1;
         errors = new List<string>();

         using (DbTransaction transaction = this.pool.StartTransaction())
         {
            GemeindeManager gemeindeManager = this.pool.GetManager<GemeindeManager>();
            StrassenAnschriftManager saManager = this.pool.GetManager<StrassenAnschriftManager>();
            FinanzamtManager faManager = this.pool.GetManager<FinanzamtManager>();
            OeffEinrichtungManager oeManager = this.pool.GetManager<OeffEinrichtungManager>();

            // Active German states keyed by Nummer. If this is empty, every record fails the
            // Bundesland check below and is reported.
            Dictionary<long, Bundesland> blListe = LoadBundeslaender(this.pool);
            Dictionary<long, Finanzamt> faListe = faManager.LoadList(new long[0]);
            Dictionary<long, Gemeinde> gemListe = gemeindeManager.LoadList(new long[0]);

            // Street addresses of all existing municipalities are loaded in one call before the
            // loop reads StrAnschrift for comparison.
            if (gemListe.Count > 0)
            {
               gemeindeManager.LoadStrAnschrift<StrassenAnschrift>(gemListe.Values);
            }

            foreach (KeyValuePair<uint, GemeindeAdresse> kvpGem in dictionary)
            {
               j++;

               Gemeinde gemeinde = null;
               bool neu = false;

               GemeindeAdresse gemData = kvpGem.Value;

               Finanzamt fa = null;
               Bundesland bl = null;

               // Liste darf nicht NULL und zumindest ein Element enthalten
               if ((gemListe != null) && (gemListe.Count > 0))
               {
                  // The Ags lookup is tried only on a non-empty list; when no municipality exists
                  // yet, every record becomes new.
                  gemeinde = GetGemeindeAusListe(gemListe, gemData);
               }

               // keine Liste vorhanden oder die entsprechende Gemeinde in der Liste nicht gefunden
               if (gemeinde == null)
               {
                  // The new Gemeinde is saved only further down; leaving the loop with continue
                  // drops it without any database work.
                  gemeinde = new Gemeinde();

                  bl = null;
                  // A non-numeric state number leaves bln at 0, which then goes through the normal
                  // lookup.
                  long.TryParse(gemData.BundeslandNr, out long bln);
                  if (blListe.TryGetValue(bln, out bl) == false)
                  {
                     errors.Add("Gemeinde import: Bundesland mit der Nummer " + gemData.BundeslandNr + " nicht gefunden. Bitte die Länder importieren.");
                     continue;
                  }
                  ((OeffEinrichtung)gemeinde).Bundesland = bl;

                  gemeinde.Anrede = gemData.AnredeBezeichnung;
                  ((OeffEinrichtung)gemeinde).Name = gemData.GemeindeName.Trim();
                  gemeinde.Nummer = (int)gemData.Ags;

                  // Finanzamt suchen
                  fa = null;
                  // The tax office is matched by its Nummer rendered as decimal text against the
                  // record's Bundesfinanzamtnummer; for example, Nummer 1234 matches "1234".
                  foreach (Finanzamt faadr in faListe.Values)
                  {
                     if (faadr.Nummer.ToString().Equals(gemData.Bundesfinanzamtnummer))
                     {
                        fa = faadr;
                        break;
                     }
                  }
                  if (fa == null)
                  {
                     // Landes oder Bundesfinanzamt suchen
                     fa = GetLandesOderBundesAmt(faListe, bl);
                  }
                  // wenn kein Fa, dann ist die Gemeinde invalid
                  if (fa == null)
                  {
                     // No tax office at all: the new municipality is dropped without an error
                     // entry.
                     continue;
                  }
                  gemeinde.Finanzamt = fa;

                  // Makes the record go through InsertNew instead of UpdateExisting below.
                  neu = true;
               }
               else
               {
                  bl = null;
                  // Same state lookup as for a new municipality; an unknown state also skips the
                  // whole update of an existing one and adds the same error.
                  long.TryParse(gemData.BundeslandNr, out long bln);
                  if (blListe.TryGetValue(bln, out bl) == false)
                  {
                     errors.Add("Gemeinde import: Bundesland mit der Nummer " + gemData.BundeslandNr + " nicht gefunden. Bitte die Länder importieren.");
                     continue;
                  }
                  // wurde das Bundesland bereits gesetzt?
                  if (gemeinde.BundeslandLoaded == false)
                  {
                     // Loads the stored state first, so that the comparison below sees the current
                     // assignment.
                     oeManager.LoadBundesland(gemeinde, true);
                  }

                  // prüfen ob das SD-Bundesland dem bekannten entspricht
                  if ((gemeinde.Bundesland == null) || (gemeinde.Bundesland.Nummer.Equals(bl.Nummer) == false))
                  {
                     ((OeffEinrichtung)gemeinde).Bundesland = bl;
                  }
               }


               if (gemeinde != null)
               {
                  // Names are compared and stored trimmed, so surrounding spaces in the record
                  // never cause an update.
                  if (((OeffEinrichtung)gemeinde).Name.Equals(gemData.GemeindeName.Trim()) == false)
                  {
                     ((OeffEinrichtung)gemeinde).Name = gemData.GemeindeName.Trim();
                  }

                  // Compared against the trimmed salutation, but assigned exactly as delivered.
                  if (gemeinde.Anrede.Equals(gemData.AnredeBezeichnung.Trim()) == false)
                  {
                     gemeinde.Anrede = gemData.AnredeBezeichnung;
                  }

                  // Loads the current tax office so its Id can be compared with the one found
                  // below.
                  if (gemeinde.FinanzamtLoaded == false)
                  {
                     gemeindeManager.LoadFinanzamt(gemeinde, false);
                  }

                  // zum gesetzten Bundesland das Finanzamt besorgen
                  fa = null;
                  // The tax office is looked up again here for new and existing municipalities
                  // alike, with bl coming from whichever branch ran above.
                  foreach (Finanzamt faadr in faListe.Values)
                  {
                     if (faadr.Nummer.ToString().Equals(gemData.Bundesfinanzamtnummer))
                     {
                        fa = faadr;
                        break;
                     }
                  }
                  if (fa == null)
                  {
                     // Landes oder Bundesfinanzamt suchen
                     fa = GetLandesOderBundesAmt(faListe, bl);
                  }
                  // wenn kein Fa, dann ist die Gemeinde invalid
                  if (fa == null)
                  {
                     // Skips the rest of this record, so nothing changed on it above is saved, and
                     // the record reports no progress.
                     continue;
                  }

                  // Uses the tax office loaded above and reassigns it only when the Ids differ.
                  if (gemeinde.Finanzamt.Id.Equals(fa.Id) == false)
                  {
                     gemeinde.Finanzamt = fa;
                  }

                  // Anschrift hinzufügen/updaten
                  if (gemeinde.StrAnschriftId == 0)
                  {
                     // StrAnschriftId 0 means no stored address. A new one is built from the
                     // record and inserted before the municipality itself is inserted or updated
                     // below.
                     gemeinde.StrAnschrift = new StrassenAnschrift();
                     ((Anschrift)gemeinde.StrAnschrift).PLZ = gemData.OrtPLZ;
                     ((Anschrift)gemeinde.StrAnschrift).Ort = gemData.GemeindeOrt;
                     gemeinde.StrAnschrift.Strasse = gemData.GemeindeStrasse;
                     saManager.InsertNew(gemeinde.StrAnschrift);
                  }
                  else
                  {
                     // Each address field is copied only when it differs, and the address is
                     // written back only if it reports Changed.
                     if (((Anschrift)gemeinde.StrAnschrift).PLZ.Equals(gemData.OrtPLZ) == false)
                     {
                        ((Anschrift)gemeinde.StrAnschrift).PLZ = gemData.OrtPLZ;
                     }
                     if (((Anschrift)gemeinde.StrAnschrift).Ort.Equals(gemData.GemeindeOrt) == false)
                     {
                        ((Anschrift)gemeinde.StrAnschrift).Ort = gemData.GemeindeOrt;
                     }
                     if (gemeinde.StrAnschrift.Strasse.Equals(gemData.GemeindeStrasse) == false)
                     {
                        gemeinde.StrAnschrift.Strasse = gemData.GemeindeStrasse;
                     }
                     if (gemeinde.StrAnschrift.Changed)
                     {
                        saManager.UpdateExisting(gemeinde.StrAnschrift);
                     }
                  }

                  // inserten/updaten
                  if (neu)
                  {
                     // New municipalities are always inserted; existing ones are updated only when
                     // they report Changed.
                     gemeindeManager.InsertNew(gemeinde);
                  }
                  else
                  {
                     // Gemeinde basis ändern

                     if (gemeinde.Changed)
                     {
                        gemeindeManager.UpdateExisting(gemeinde);
                     }
                  }

               }

               // Records left through continue never reach this point, but the next record's index
               // still counts them, so progress does not fall behind.
               int fortschritt = (int)(((float)j / (float)dictionary.Count) * 100f);
               if (oldFortschritt != fortschritt)
               {
                  oldFortschritt = fortschritt;
                  this.OnUpdateProgress((int)(((float)j / (float)dictionary.Count) * 100f));
               }
            }

            if (transaction != null)
            {
               transaction.Commit();
            }
         }
         // Sent after the transaction block, since the loop tops out below 100.
         this.OnUpdateProgress(100);
      }

      /// <summary>
      /// Picks a fallback tax office. The first choice is the first office with Nummer 9900 or
      /// higher whose BundeslandId equals the state's Id. Next is the first office with Nummer
      /// 9999, whatever its state. The result is null when neither exists. The iteration order of
      /// faListe decides between several candidates, and a null state goes straight to the 9999
      /// search.
      /// </summary>
      private Finanzamt GetLandesOderBundesAmt(Dictionary<long, Finanzamt> faListe, Bundesland bl)
      {
         // wenn kein Bundesland bekannt, dann direkt zu Schritt 3 springen
         if (bl != null)
         {
            // zur gefundenen gemeinde das finanzamt von bundesland ermitteln
            // kann einerseits ein Landes- (ab <9900) oder andererseits ein BundesFA (=9999) sein
            foreach (Finanzamt f in faListe.Values)
            {
               if ((f.Nummer >= 9900) && (f.BundeslandId == bl.Id))
               {
                  return f;
               }
            }
         }

         // gemeinde wurde nicht in der Liste gefunden bzw. zum Bundesland wurde kein Landes- oder Bundes-fa ermittelt
         // Landes- oder Bundesfinanzamt suchen
         foreach (Finanzamt f in faListe.Values)
         {
            if (f.Nummer == 9999)
            {
               return f;
            }
         }

         return null;
      }

      /// <summary>
      /// Builds the states of the country with code "DE", keyed by the state's Nummer. It keeps
      /// only entries where both the assignment and the state itself are not deleted. Returns an
      /// empty dictionary when the country is not found. Dictionary.Add throws ArgumentException if
      /// two active entries share a Nummer.
      /// </summary>
      private static Dictionary<long, Bundesland> LoadBundeslaender(ManagerPool managerPool)
      {
         Dictionary<long, Bundesland> bundeslaenderListe = new Dictionary<long, Bundesland>();

         LandManager lManager = managerPool.GetManager<LandManager>();
         Land deutschland = lManager.LoadLand("DE", false);
         if (deutschland != null)
         {
            foreach (StichtagZuordnung<Bundesland> bundeslandStamm in deutschland.Bundeslaender)
            {
               if ((bundeslandStamm.Geloescht == false) && (bundeslandStamm.Eigenschaft.Geloescht == false))
               {
                  bundeslaenderListe.Add(bundeslandStamm.Eigenschaft.Nummer, bundeslandStamm.Eigenschaft);
               }
            }
         }
         return bundeslaenderListe;
      }

      /// <summary>
      /// Same linear Ags search as the rate overload, here for address records.
      /// </summary>
      private static Gemeinde GetGemeindeAusListe(Dictionary<long, Gemeinde> gemListe, GemeindeAdresse gsd)
      {
         foreach (KeyValuePair<long, Gemeinde> kvpGem in gemListe)
         {
            if (kvpGem.Value.Nummer.Equals((int)gsd.Ags))
            {
               return kvpGem.Value;
            }
         }
         return null;
      }

      /// <summary>
      /// Imports tax offices inside one transaction. Each record is matched by BUFA_Nr; a new
      /// office needs a known Bundesland unless its number is 9999. Name, street address and post
      /// box are aligned and the office is saved. Then its four contact kinds and two bank
      /// connections are created or updated. Finally, every stored office numbered 1000 to 9920,
      /// except 9198, that is absent from the import is removed and logged.
      /// </summary>
      private void UpdateFinanzaemter(Dictionary<uint, FinanzamtsDaten> dictionary, out List<string> errors)
      {
         int j = -1;
         int oldFortschritt = -1;
         errors = new List<string>();

         using (DbTransaction transaction = this.pool.StartTransaction())
         {
            PostfachAnschriftManager paManager = this.pool.GetManager<PostfachAnschriftManager>();
            StrassenAnschriftManager saManager = this.pool.GetManager<StrassenAnschriftManager>();
            FinanzamtManager faManager = this.pool.GetManager<FinanzamtManager>();
            BankManager bManager = this.pool.GetManager<BankManager>();
            BankverbindungManager bvManager = this.pool.GetManager<BankverbindungManager>();
            KontaktManager kontaktManager = this.pool.GetManager<KontaktManager>();
            OeffEinrichtungManager ea = this.pool.GetManager<OeffEinrichtungManager>();

            // States, banks and existing offices are each loaded once; the banks are needed to
            // resolve bank connections by BIC and BLZ.
            Dictionary<long, Bundesland> blListe = LoadBundeslaender(this.pool);
            Dictionary<long, Bank> bankListe = bManager.LoadList(new long[0]);
            Dictionary<long, Finanzamt> faListe = faManager.LoadList(new long[0]);

            // Post boxes, street addresses and states of all existing offices are loaded in one go
            // before the loop compares them.
            if (faListe.Count > 0)
            {
               faManager.LoadPostfach<PostfachAnschrift>(faListe.Values);
               faManager.LoadStrAnschrift<StrassenAnschrift>(faListe.Values);
               ea.LoadBundesland<Bundesland>(faListe.Values);
            }

            foreach (KeyValuePair<uint, FinanzamtsDaten> kvpFin in dictionary)
            {
               j++;

               Finanzamt fa = null;
               bool neu = false;

               FinanzamtsDaten faData = kvpFin.Value;

               // Liste darf nicht NULL und zumindest ein Element enthalten
               if ((faListe != null) && (faListe.Count > 0))
               {
                  // Matches a stored Nummer, as text, against BUFA_Nr.
                  fa = GetFAAusListe(faListe, faData);
               }

               // keine Liste vorhanden oder das entsprechende Finanzamt in der Liste nicht gefunden
               if (fa == null)
               {
                  fa = new Finanzamt();

                  Bundesland bl = null;
                  long.TryParse(faData.Bundesland, out long bln);
                  // For a new office, an unknown state is an error, except for number 9999, which
                  // is created with a null Bundesland.
                  if (blListe.TryGetValue(bln, out bl) == false)
                  {
                     if (faData.BUFA_Nr != "9999")
                     {
                        errors.Add("Finanzämter import: Bundesland mit der Nummer " + faData.Bundesland + " nicht gefunden. Bitte die Länder importieren.");
                        continue;
                     }
                  }
                  ((OeffEinrichtung)fa).Bundesland = bl;

                  // int.Parse throws on a non-numeric BUFA_Nr, and the exception then leaves the
                  // using block without Commit.
                  fa.Nummer = int.Parse(faData.BUFA_Nr);
                  ((OeffEinrichtung)fa).Name = (faData.Finanzamtsname + " " + faData.Ergaenzung_FAName).Trim();

                  neu = true;
               }
               else
               {
                  Bundesland bl = null;
                  long.TryParse(faData.Bundesland, out long bln);
                  // For an existing office, an unknown state is an error only when the office has
                  // no state yet, neither loaded nor by id. Otherwise the stored state is kept
                  // unchanged.
                  if (blListe.TryGetValue(bln, out bl) == false)
                  {
                     if (faData.BUFA_Nr != "9999")
                     {
                        // wenn Bundesland bereits zum Finanzamt zugeordnet
                        if ((fa.Bundesland == null) && (fa.BundeslandId <= 0))
                        {
                           errors.Add("Finanzämter import: Bundesland mit der Nummer " + faData.Bundesland + " nicht gefunden. Bitte die Länder importieren.");
                           continue;
                        }
                     }
                  }
                  // SD ist nicht NULL
                  if (bl != null)
                  {
                     // prüfen ob das SD-Bundesland dem bekannten entspricht
                     if ((fa.Bundesland == null) || (fa.Bundesland.Nummer.Equals(bl.Nummer) == false))
                     {
                        ((OeffEinrichtung)fa).Bundesland = bl;
                     }
                  }
               }


               if (fa != null)
               {
                  // The name is the office name and its supplement joined by a space and trimmed,
                  // so an empty supplement leaves no trailing space.
                  if (((OeffEinrichtung)fa).Name.Equals((faData.Finanzamtsname + " " + faData.Ergaenzung_FAName).Trim()) == false)
                  {
                     ((OeffEinrichtung)fa).Name = (faData.Finanzamtsname + " " + faData.Ergaenzung_FAName).Trim();
                  }

                  // Anschrift hinzufügen/updaten
                  if (((OeffEinrichtung)fa).StrAnschrift == null)
                  {
                     ((OeffEinrichtung)fa).StrAnschrift = new StrassenAnschrift();
                     ((OeffEinrichtung)fa).StrAnschrift.Strasse = faData.Strasse;
                     ((Anschrift)((OeffEinrichtung)fa).StrAnschrift).PLZ = faData.PLZ;
                     ((Anschrift)((OeffEinrichtung)fa).StrAnschrift).Ort = faData.Ort;
                     // A missing street address is created from the record and inserted before the
                     // office is saved.
                     saManager.InsertNew(((OeffEinrichtung)fa).StrAnschrift);
                  }
                  else
                  {
                     // Existing street address: each field is copied only when it differs, and the
                     // address is saved only when it reports Changed.
                     if (((OeffEinrichtung)fa).StrAnschrift.Strasse.Equals(faData.Strasse) == false)
                     {
                        ((OeffEinrichtung)fa).StrAnschrift.Strasse = faData.Strasse;
                     }
                     if (((Anschrift)((OeffEinrichtung)fa).StrAnschrift).PLZ.Equals(faData.PLZ) == false)
                     {
                        ((Anschrift)((OeffEinrichtung)fa).StrAnschrift).PLZ = faData.PLZ;
                     }
                     if (((Anschrift)((OeffEinrichtung)fa).StrAnschrift).Ort.Equals(faData.Ort) == false)
                     {
                        ((Anschrift)((OeffEinrichtung)fa).StrAnschrift).Ort = faData.Ort;
                     }
                     if (((OeffEinrichtung)fa).StrAnschrift.Changed)
                     {
                        saManager.UpdateExisting(((OeffEinrichtung)fa).StrAnschrift);
                     }
                  }

                  // Anschrift hinzufügen/updaten
                  if (((OeffEinrichtung)fa).PostfachId == 0)
                  {
                     // PostfachId 0 means no post box yet; one is created only when the record has
                     // a post box number, and it uses the office's Ort. An existing post box is
                     // always aligned, even to an empty incoming number.
                     if (string.IsNullOrWhiteSpace(faData.Postfach_Nr) == false)
                     {
                        ((OeffEinrichtung)fa).Postfach = new PostfachAnschrift();
                        ((Anschrift)((OeffEinrichtung)fa).Postfach).PLZ = faData.PLZ_Postfach;
                        ((OeffEinrichtung)fa).Postfach.Postfach = faData.Postfach_Nr;
                        ((Anschrift)((OeffEinrichtung)fa).Postfach).Ort = faData.Ort;
                        paManager.InsertNew(((OeffEinrichtung)fa).Postfach);
                     }
                  }
                  else
                  {
                     // The post box place is compared with faData.Ort, the same place used for the
                     // street address.
                     if (((Anschrift)((OeffEinrichtung)fa).Postfach).PLZ.Equals(faData.PLZ_Postfach) == false)
                     {
                        ((Anschrift)((OeffEinrichtung)fa).Postfach).PLZ = faData.PLZ_Postfach;
                     }
                     if (((OeffEinrichtung)fa).Postfach.Postfach.Equals(faData.Postfach_Nr) == false)
                     {
                        ((OeffEinrichtung)fa).Postfach.Postfach = faData.Postfach_Nr;
                     }
                     if (((Anschrift)((OeffEinrichtung)fa).Postfach).Ort.Equals(faData.Ort) == false)
                     {
                        ((Anschrift)((OeffEinrichtung)fa).Postfach).Ort = faData.Ort;
                     }
                     if (((OeffEinrichtung)fa).Postfach.Changed)
                     {
                        paManager.UpdateExisting(((OeffEinrichtung)fa).Postfach);
                     }
                  }

                  // inserten/updaten
                  if (neu)
                  {
                     // The office is saved before its contacts and bank connections, because those
                     // links are created with fa.Id.
                     faManager.InsertNew(fa);
                  }
                  else
                  {
                     // fa basis ändern

                     if (fa.Changed)
                     {
                        faManager.UpdateExisting(fa);
                     }
                  }

                  // kontakte/bankverbindungen im update ggfs. ergänzen
                  StichtagZuordnungCollection<Bankverbindung> bankverbindungen = null;
                  StichtagZuordnungCollection<Kontakt> kontakte = null;
                  // Loads all properties of the saved office. It then uses the loaded contacts and
                  // bank connections, or loads them as of now when they are not marked as loaded.
                  faManager.LoadAllProperties(fa, true);
                  // Kontakte laden
                  if (fa.KontakteLoaded == false)
                  {
                     kontakte = ea.LoadAllKontakte(fa.Id, DateTime.Now);
                  }
                  else
                  {
                     kontakte = fa.Kontakte;
                  }
                  if (fa.BankverbindungenLoaded == false)
                  {
                     bankverbindungen = ea.LoadAllBankverbindungen(fa.Id, DateTime.Now);
                  }
                  else
                  {
                     bankverbindungen = fa.Bankverbindungen;
                  }

                  // No contacts at all: email, fax, phone and homepage are all created. Each is
                  // valid from DateTime.MinValue to DateTime.MaxValue and is linked on the object
                  // and in the database. Fax carries the record's remark, and phone carries the
                  // opening hours.
                  if ((kontakte == null) || (kontakte.Count == 0))
                  {
                     // EMail
                     Kontakt kEm = new Kontakt();
                     kEm.Art = Kontaktarten.EMail;
                     kEm.Nummer = faData.EMail_Adresse;
                     // Each contact is inserted before AddKontakte so that its Id exists for the
                     // database link.
                     kontaktManager.InsertNew(kEm);
                     fa.AddKontakte(kEm, DateTime.MinValue, DateTime.MaxValue);
                     ea.AddKontakte(DateTime.MinValue, DateTime.MaxValue, fa.Id, kEm.Id);
                     // Fax
                     kEm = new Kontakt();
                     kEm.Art = Kontaktarten.Fax;
                     kEm.Nummer = faData.FAX;
                     kEm.Bemerkung = faData.Bemerkung;
                     kontaktManager.InsertNew(kEm);
                     fa.AddKontakte(kEm, DateTime.MinValue, DateTime.MaxValue);
                     ea.AddKontakte(DateTime.MinValue, DateTime.MaxValue, fa.Id, kEm.Id);
                     // Telefon
                     kEm = new Kontakt();
                     kEm.Art = Kontaktarten.Telefon;
                     kEm.Nummer = faData.Telefon;
                     kEm.Bemerkung = faData.Oeffnungszeiten;
                     kontaktManager.InsertNew(kEm);
                     fa.AddKontakte(kEm, DateTime.MinValue, DateTime.MaxValue);
                     ea.AddKontakte(DateTime.MinValue, DateTime.MaxValue, fa.Id, kEm.Id);
                     // Url
                     kEm = new Kontakt();
                     kEm.Art = Kontaktarten.HomePage;
                     kEm.Nummer = faData.URL;
                     kontaktManager.InsertNew(kEm);
                     fa.AddKontakte(kEm, DateTime.MinValue, DateTime.MaxValue);
                     ea.AddKontakte(DateTime.MinValue, DateTime.MaxValue, fa.Id, kEm.Id);
                  }
                  else
                  {
                     // EMail
                     Kontakt kEm = null;
                     // With existing contacts, each kind is handled separately. The first contact
                     // of that kind is updated when its values differ, and a missing kind is
                     // added. Contacts are never removed here.
                     kEm = GetKontaktFor(kontakte, Kontaktarten.EMail);
                     if (kEm == null)
                     {
                        kEm = new Kontakt();
                        kEm.Art = Kontaktarten.EMail;
                        kEm.Nummer = faData.EMail_Adresse;
                        kontaktManager.InsertNew(kEm);
                        fa.AddKontakte(kEm, DateTime.MinValue, DateTime.MaxValue);
                        ea.AddKontakte(DateTime.MinValue, DateTime.MaxValue, fa.Id, kEm.Id);
                     }
                     else
                     {
                        // Email and homepage compare only the number; fax and phone also compare
                        // the remark and overwrite both when either differs.
                        if (kEm.Nummer.Equals(faData.EMail_Adresse) == false)
                        {
                           kEm.Nummer = faData.EMail_Adresse;
                           if (kEm.Changed)
                           {
                              kontaktManager.UpdateExisting(kEm);
                           }
                        }
                     }
                     // Fax
                     kEm = GetKontaktFor(kontakte, Kontaktarten.Fax);
                     if (kEm == null)
                     {
                        kEm = new Kontakt();
                        kEm.Art = Kontaktarten.Fax;
                        kEm.Nummer = faData.FAX;
                        kEm.Bemerkung = faData.Bemerkung;
                        kontaktManager.InsertNew(kEm);
                        fa.AddKontakte(kEm, DateTime.MinValue, DateTime.MaxValue);
                        ea.AddKontakte(DateTime.MinValue, DateTime.MaxValue, fa.Id, kEm.Id);
                     }
                     else
                     {
                        if ((kEm.Nummer.Equals(faData.FAX) == false) ||
                           (kEm.Bemerkung.Equals(faData.Bemerkung) == false))
                        {
                           kEm.Nummer = faData.FAX;
                           kEm.Bemerkung = faData.Bemerkung;
                           if (kEm.Changed)
                           {
                              kontaktManager.UpdateExisting(kEm);
                           }
                        }
                     }
                     // Telefon
                     kEm = GetKontaktFor(kontakte, Kontaktarten.Telefon);
                     if (kEm == null)
                     {
                        kEm = new Kontakt();
                        kEm.Art = Kontaktarten.Telefon;
                        kEm.Nummer = faData.Telefon;
                        kEm.Bemerkung = faData.Oeffnungszeiten;
                        kontaktManager.InsertNew(kEm);
                        fa.AddKontakte(kEm, DateTime.MinValue, DateTime.MaxValue);
                        ea.AddKontakte(DateTime.MinValue, DateTime.MaxValue, fa.Id, kEm.Id);
                     }
                     else
                     {
                        if (kEm.Nummer.Equals(faData.Telefon) == false ||
                           (kEm.Bemerkung.Equals(faData.Oeffnungszeiten) == false))
                        {
                           kEm.Nummer = faData.Telefon;
                           kEm.Bemerkung = faData.Oeffnungszeiten;
                           if (kEm.Changed)
                           {
                              kontaktManager.UpdateExisting(kEm);
                           }
                        }
                     }
                     // Url
                     kEm = GetKontaktFor(kontakte, Kontaktarten.HomePage);
                     if (kEm == null)
                     {
                        kEm = new Kontakt();
                        kEm.Art = Kontaktarten.HomePage;
                        kEm.Nummer = faData.URL;
                        kontaktManager.InsertNew(kEm);
                        fa.AddKontakte(kEm, DateTime.MinValue, DateTime.MaxValue);
                        ea.AddKontakte(DateTime.MinValue, DateTime.MaxValue, fa.Id, kEm.Id);
                     }
                     else
                     {
                        if (kEm.Nummer.Equals(faData.URL) == false)
                        {
                           kEm.Nummer = faData.URL;
                           if (kEm.Changed)
                           {
                              kontaktManager.UpdateExisting(kEm);
                           }
                        }
                     }
                  }

                  // No bank connections yet: up to two are created, the local one from the
                  // oertlich fields and one from the _1 fields. Each is created only when its bank
                  // is found and it has an IBAN or an account number.
                  if ((bankverbindungen == null) || (bankverbindungen.Count == 0))
                  {
                     // Bankverbindungen
                     Bankverbindung bvKasse = null;
                     Bank bankKasse = null;
                     bankKasse = GetBankForFAOertl(bankListe, faData);
                     if (bankKasse != null)
                     {
                        // Kassenverbindung
                        if (string.IsNullOrEmpty(faData.IBAN_oertlich) == false ||
                           string.IsNullOrEmpty(faData.Kontonummer_oertlich) == false)
                        {
                           bvKasse = new Bankverbindung();
                           bvKasse.Bank = bankKasse;
                           bvKasse.IBAN = faData.IBAN_oertlich;
                           // Account holder is "Finanzamt " plus the name; if that exceeds 50
                           // characters, the name alone; if that is still too long, its first 50
                           // characters. Example: a 45-character name gives 55 with the prefix, so
                           // the name alone is used; a 60-character name is cut to 50.
                           bvKasse.Kontoinhaber = "Finanzamt " + fa.Name;
                           if (bvKasse.Kontoinhaber.Length > 50)
                           {
                              bvKasse.Kontoinhaber = fa.Name;
                           }
                           if (bvKasse.Kontoinhaber.Length > 50)
                           {
                              bvKasse.Kontoinhaber = fa.Name.Substring(0, 50);
                           }
                           bvKasse.Kontonummer = faData.Kontonummer_oertlich;
                           bvManager.InsertNew(bvKasse);
                           fa.AddBankverbindungen(bvKasse, DateTime.MinValue, DateTime.MaxValue);
                           ea.AddBankverbindungen(DateTime.MinValue, DateTime.MaxValue, fa.Id, bvKasse.Id);
                        }
                     }
                     Bankverbindung bvStva = null;
                     Bank bankStva = null;
                     bankStva = GetBankForFA1(bankListe, faData);
                     // stva - kto
                     if (bankStva != null)
                     {
                        if (string.IsNullOrEmpty(faData.IBAN_1) == false ||
                           string.IsNullOrEmpty(faData.Kontonummer_1) == false)
                        {
                           bvStva = new Bankverbindung();
                           bvStva.Bank = bankStva;
                           bvStva.IBAN = faData.IBAN_1;
                           bvStva.Kontoinhaber = "Finanzamt " + fa.Name;
                           if (bvStva.Kontoinhaber.Length > 50)
                           {
                              bvStva.Kontoinhaber = fa.Name;
                           }
                           if (bvStva.Kontoinhaber.Length > 50)
                           {
                              bvStva.Kontoinhaber = fa.Name.Substring(0, 50);
                           }
                           bvStva.Kontonummer = faData.Kontonummer_1;
                           bvManager.InsertNew(bvStva);
                           fa.AddBankverbindungen(bvStva, DateTime.MinValue, DateTime.MaxValue);
                           ea.AddBankverbindungen(DateTime.MinValue, DateTime.MaxValue, fa.Id, bvStva.Id);
                        }
                     }
                  }
                  else
                  {
                     // Bankverbindungen
                     Bankverbindung bvKasse = null;
                     Bank bankKasse = null;
                     bankKasse = GetBankForFAOertl(bankListe, faData);
                     if (bankKasse != null)
                     {
                        // Kassenverbindung
                        if (string.IsNullOrEmpty(faData.IBAN_oertlich) == false ||
                           string.IsNullOrEmpty(faData.Kontonummer_oertlich) == false)
                        {
                           // An existing account is matched by bank; the UStVA account skips
                           // the record already taken as the local account.
                           bvKasse = GetBankVerbFor(bankverbindungen, bankKasse);
                           // No connection at the local bank yet: a new one is built, inserted and
                           // linked for the full date range.
                           if (bvKasse == null)
                           {
                              bvKasse = new Bankverbindung();
                              bvKasse.Bank = bankKasse;
                              bvKasse.IBAN = faData.IBAN_oertlich;
                              bvKasse.Kontoinhaber = "Finanzamt " + fa.Name;
                              if (bvKasse.Kontoinhaber.Length > 50)
                              {
                                 bvKasse.Kontoinhaber = fa.Name;
                              }
                              if (bvKasse.Kontoinhaber.Length > 50)
                              {
                                 bvKasse.Kontoinhaber = fa.Name.Substring(0, 50);
                              }
                              bvKasse.Kontonummer = faData.Kontonummer_oertlich;
                              bvManager.InsertNew(bvKasse);
                              fa.AddBankverbindungen(bvKasse, DateTime.MinValue, DateTime.MaxValue);
                              ea.AddBankverbindungen(DateTime.MinValue, DateTime.MaxValue, fa.Id, bvKasse.Id);
                           }
                           else
                           {
                              // Updated when the IBAN or the account number differs; the account
                              // holder is rebuilt as well, and the record is saved only if it
                              // reports Changed.
                              if ((bvKasse.IBAN.Equals(faData.IBAN_oertlich) == false) ||
                                 (bvKasse.Kontonummer.Equals(faData.Kontonummer_oertlich) == false))
                              {
                                 bvKasse.IBAN = faData.IBAN_oertlich;
                                 bvKasse.Kontoinhaber = "Finanzamt " + fa.Name;
                                 if (bvKasse.Kontoinhaber.Length > 50)
                                 {
                                    bvKasse.Kontoinhaber = fa.Name;
                                 }
                                 if (bvKasse.Kontoinhaber.Length > 50)
                                 {
                                    bvKasse.Kontoinhaber = fa.Name.Substring(0, 50);
                                 }
                                 bvKasse.Kontonummer = faData.Kontonummer_oertlich;
                                 if (bvKasse.Changed)
                                 {
                                    bvManager.UpdateExisting(bvKasse);
                                 }
                              }
                           }
                        }
                     }
                     Bankverbindung bvStva = null;
                     Bank bankStva = null;
                     bankStva = GetBankForFA1(bankListe, faData);
                     // stva - kto
                     if (bankStva != null)
                     {
                        if (string.IsNullOrEmpty(faData.IBAN_1) == false ||
                           string.IsNullOrEmpty(faData.Kontonummer_1) == false)
                        {
                           // Example: if the local and the second account both use bank X, the
                           // first connection at X is bvKasse, and the second account gets another
                           // connection at X or a new one. When bvKasse is null, ReferenceEquals
                           // never matches, so nothing is excluded.
                           bvStva = GetBankVerbFor(bankverbindungen, bankStva, bvKasse);
                           if (bvStva == null)
                           {
                              bvStva = new Bankverbindung();
                              bvStva.Bank = bankStva;
                              bvStva.IBAN = faData.IBAN_1;
                              bvStva.Kontoinhaber = "Finanzamt " + fa.Name;
                              if (bvStva.Kontoinhaber.Length > 50)
                              {
                                 bvStva.Kontoinhaber = fa.Name;
                              }
                              if (bvStva.Kontoinhaber.Length > 50)
                              {
                                 bvStva.Kontoinhaber = fa.Name.Substring(0, 50);
                              }
                              bvStva.Kontonummer = faData.Kontonummer_1;
                              bvManager.InsertNew(bvStva);
                              fa.AddBankverbindungen(bvStva, DateTime.MinValue, DateTime.MaxValue);
                              ea.AddBankverbindungen(DateTime.MinValue, DateTime.MaxValue, fa.Id, bvStva.Id);
                           }
                           else
                           {
                              if ((bvStva.IBAN.Equals(faData.IBAN_1) == false) ||
                                 (bvStva.Kontonummer.Equals(faData.Kontonummer_1) == false))
                              {
                                 bvStva.IBAN = faData.IBAN_1;
                                 bvStva.Kontoinhaber = "Finanzamt " + fa.Name;
                                 if (bvStva.Kontoinhaber.Length > 50)
                                 {
                                    bvStva.Kontoinhaber = fa.Name;
                                 }
                                 if (bvStva.Kontoinhaber.Length > 50)
                                 {
                                    bvStva.Kontoinhaber = fa.Name.Substring(0, 50);
                                 }
                                 bvStva.Kontonummer = faData.Kontonummer_1;
                                 if (bvStva.Changed)
                                 {
                                    bvManager.UpdateExisting(bvStva);
                                 }
                              }
                           }
                        }
                     }
                  }
                  // wenns geändert wurde
                  if (fa.Changed)
                  {
                     // Saves any changes made to the office during the contact and bank steps.
                     faManager.UpdateExisting(fa);
                  }
               }

               // Same truncated progress as in the other imports; skipped records are counted by
               // the next index.
               int fortschritt = (int)(((float)j / (float)dictionary.Count) * 100f);
               if (oldFortschritt != fortschritt)
               {
                  oldFortschritt = fortschritt;
                  this.OnUpdateProgress((int)(((float)j / (float)dictionary.Count) * 100f));
               }
            }

            // fa, die in diesem update nicht enthalten sind löschen
            string logFile = string.Empty;
            // Deletion pass over the offices loaded before the loop, so offices inserted in this
            // run are never visited.
            foreach (KeyValuePair<long, Finanzamt> kvpFa in faListe)
            {
               // nur BRD-Ämter (und nicht das Amt 9198) hier löschen
               bool nichtImUpdate = true;
               // Only numbers from 1000 to 9920 are candidates, and 9198 is excluded, so for
               // example 9999 or 950 are never removed here.
               if ((kvpFa.Value.Nummer < 1000) || (kvpFa.Value.Nummer > 9920) || (kvpFa.Value.Nummer == 9198))
               {
                  nichtImUpdate = false;
               }
               else
               {
                  // prüfen ob aktuelles Finanzamt in der Liste der SD enthalten ist
                  foreach (KeyValuePair<uint, FinanzamtsDaten> kvp in dictionary)
                  {
                     FinanzamtsDaten faData = kvp.Value;
                     // Presence is checked by comparing Nummer as text with each record's BUFA_Nr,
                     // a linear scan for every stored office.
                     if (kvpFa.Value.Nummer.ToString().Equals(faData.BUFA_Nr))
                     {
                        nichtImUpdate = false;
                        break;
                     }
                  }
                  // wenn das Finanzamt nicht im Update enthalten, dann log-datei erzeugen
                  if (nichtImUpdate == true)
                  {
                     // The log path is resolved on the first removal only, which also creates the
                     // log folder at that moment.
                     if (string.IsNullOrEmpty(logFile))
                     {
                        logFile = Path.Combine(GetLogPath(pool.Laufwerk), "finanzamt.log");
                     }
                     // Offices already marked deleted are only logged; others are removed through
                     // RemoveExisting and then logged. Log lines are appended immediately, before
                     // the commit below.
                     if (kvpFa.Value.Geloescht)
                     {
                        File.AppendAllText(logFile, string.Format("{0}: {1} - {2} ist bereits gelöscht\r\n", DateTime.Now, kvpFa.Value.Nummer, kvpFa.Value.Name));
                     }
                     else
                     {
                        faManager.RemoveExisting(kvpFa.Value);
                        File.AppendAllText(logFile, string.Format("{0}: {1} - {2} gelöscht\r\n", DateTime.Now, kvpFa.Value.Nummer, kvpFa.Value.Name));
                     }
                  }
               }
            }

            if (transaction != null)
            {
               transaction.Commit();
            }
         }
         this.OnUpdateProgress(100);
      }

      /// <summary>
      /// Returns the first connection whose BankId equals the bank's Id, or null.
      /// </summary>
      private static Bankverbindung GetBankVerbFor(StichtagZuordnungCollection<Bankverbindung> bvs, Bank bank)
      {
         foreach (StichtagZuordnung<Bankverbindung> bv in bvs)
         {
            if (bv.Eigenschaft.BankId.Equals(bank.Id))
            {
               return bv.Eigenschaft;
            }
         }
         return null;
      }

      /// <summary>
      /// Same as the other overload, but skips the instance given as ausser, compared by reference.
      /// </summary>
      private static Bankverbindung GetBankVerbFor(StichtagZuordnungCollection<Bankverbindung> bvs, Bank bank, Bankverbindung ausser)
      {
         foreach (StichtagZuordnung<Bankverbindung> bv in bvs)
         {
            if (bv.Eigenschaft.BankId.Equals(bank.Id) && (ReferenceEquals(bv.Eigenschaft, ausser) == false))
            {
               return bv.Eigenschaft;
            }
         }
         return null;
      }

      /// <summary>
      /// Finds the bank for the _1 account. A bank whose BIC equals a non-empty BIC_1 must also
      /// match a given BLZ_1, and is passed over when BLZ_1 is empty. Any other bank, including one
      /// with a different BIC, is returned on a BLZ_1 match alone. Example: with BIC_1 "A" and
      /// BLZ_1 "100", a bank with BIC "A" and BLZ 200 is passed over, while one with BIC "B" and
      /// BLZ 100 is returned.
      /// </summary>
      private static Bank GetBankForFA1(Dictionary<long, Bank> bankListe, FinanzamtsDaten fd)
      {
         foreach (KeyValuePair<long, Bank> kvpBank in bankListe)
         {
            if ((string.IsNullOrEmpty(fd.BIC_1) == false) &&
               (kvpBank.Value.BIC.Equals(fd.BIC_1)))
            {
               if (string.IsNullOrEmpty(fd.BLZ_1) == false)
               {
                  if (kvpBank.Value.BLZ.ToString().Equals(fd.BLZ_1))
                  {
                     return kvpBank.Value;
                  }
               }
            }
            else
            {
               if (string.IsNullOrEmpty(fd.BLZ_1) == false)
               {
                  if (kvpBank.Value.BLZ.ToString().Equals(fd.BLZ_1))
                  {
                     return kvpBank.Value;
                  }
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Same rules as GetBankForFA1, applied to the oertlich BIC and BLZ fields.
      /// </summary>
      private static Bank GetBankForFAOertl(Dictionary<long, Bank> bankListe, FinanzamtsDaten fd)
      {
         foreach (KeyValuePair<long, Bank> kvpBank in bankListe)
         {
            if ((string.IsNullOrEmpty(fd.BIC_oertlich) == false) &&
               (kvpBank.Value.BIC.Equals(fd.BIC_oertlich)))
            {
               if (string.IsNullOrEmpty(fd.BLZ_oertlich) == false)
               {
                  if (kvpBank.Value.BLZ.ToString().Equals(fd.BLZ_oertlich))
                  {
                     return kvpBank.Value;
                  }
               }
            }
            else
            {
               if (string.IsNullOrEmpty(fd.BLZ_oertlich) == false)
               {
                  if (kvpBank.Value.BLZ.ToString().Equals(fd.BLZ_oertlich))
                  {
                     return kvpBank.Value;
                  }
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Returns the first contact of the given kind, or null; later contacts of the same kind are
      /// never touched by the import.
      /// </summary>
      private static Kontakt GetKontaktFor(StichtagZuordnungCollection<Kontakt> kontakte, Kontaktarten kontaktart)
      {
         foreach (StichtagZuordnung<Kontakt> k in kontakte)
         {
            if (k.Eigenschaft.Art.Equals(kontaktart))
            {
               return k.Eigenschaft;
            }
         }
         return null;
      }

      /// <summary>
      /// First office whose Nummer rendered as decimal text equals BUFA_Nr, so "0123" would not
      /// match 123.
      /// </summary>
      private static Finanzamt GetFAAusListe(Dictionary<long, Finanzamt> faListe, FinanzamtsDaten fd)
      {
         foreach (KeyValuePair<long, Finanzamt> kvpFa in faListe)
         {
            if (kvpFa.Value.Nummer.ToString().Equals(fd.BUFA_Nr))
            {
               return kvpFa.Value;
            }
         }
         return null;
      }

      /// <summary>
      /// Imports bank records inside one transaction. Each record is matched to a stored bank by
      /// BLZ, BIC and place; an unmatched record becomes a new bank unless its deletion flag is
      /// "1". All fields and the street address are aligned, and the bank is inserted or updated.
      /// Afterwards, stored banks with a BLZ from 10000000 to 89999999 that no record names by BIC
      /// or BLZ are removed and logged.
      /// </summary>
      private void UpdateBanken(Dictionary<BankKey, BankDaten> dictionary)
      {
         int j = -1;
         int oldFortschritt = -1;
         List<long> existManagerNichtEntfernen = new List<long>();

         using (DbTransaction transaction = this.pool.StartTransaction())
         {
            BankManager bManager = this.pool.GetManager<BankManager>();
            StrassenAnschriftManager saManager = this.pool.GetManager<StrassenAnschriftManager>();



            Dictionary<long, Bank> bankListe = bManager.LoadList(new long[0]);
            if (bankListe.Count > 0)
            {
               // Street addresses are loaded for all banks before the loop, because
               // GetBankAusListe matches on Ort or PLZ and ignores banks without an address.
               bManager.LoadStrAnschrift<StrassenAnschrift>(bankListe.Values);
            }

            foreach (KeyValuePair<BankKey, BankDaten> kvpB in dictionary)
            {
               j++;

               Bank bank = null;
               bool neu = false;

               BankDaten bankData = kvpB.Value;

               // Liste darf nicht NULL und zumindest ein Element enthalten
               if ((bankListe != null) && (bankListe.Count > 0))
               {
                  bank = GetBankAusListe(bankListe, bankData);
               }

               // keine Liste vorhanden oder die entsprechende Bank in der Liste nicht gefunden
               if ((bank == null) && (bankData.Bankleitzahlloeschung != "1"))
               {
                  // A record flagged for deletion ("1") never creates a bank, but a matching
                  // stored bank is still updated from it, including its Loeschung value.
                  neu = true;
                  bank = new Bank();

                  bank.BIC = bankData.BIC;
                  // int.Parse throws on a non-numeric Bankleitzahl, leaving the transaction
                  // uncommitted.
                  bank.BLZ = int.Parse(bankData.Bankleitzahl);
                  ((OeffEinrichtung)bank).Name = (bankData.Bezeichnung.Length > bankData.Kurzbezeichnung.Length)
                     ? bankData.Bezeichnung : bankData.Kurzbezeichnung;
               }

               if (bank != null)
               {
                  // BIC prüfen
                  if (bank.BIC == null)
                  {
                     // Both BICs are normalised to empty strings so the Equals below cannot fail
                     // on null, and a missing BIC is stored as empty.
                     bank.BIC = string.Empty;
                  }
                  if (bankData.BIC == null)
                  {
                     bankData.BIC = string.Empty;
                  }
                  if (bank.BIC.Equals(bankData.BIC) == false)
                  {
                     bank.BIC = bankData.BIC;
                  }
                  // BLZ is compared as decimal text and parsed again only when it differs.
                  if (bank.BLZ.ToString().Equals(bankData.Bankleitzahl) == false)
                  {
                     bank.BLZ = int.Parse(bankData.Bankleitzahl);
                  }
                  // prüfen on geändert
                  if (((OeffEinrichtung)bank).Name.Equals((bankData.Bezeichnung.Length > bankData.Kurzbezeichnung.Length)
                     ? bankData.Bezeichnung : bankData.Kurzbezeichnung) == false)
                  {
                     ((OeffEinrichtung)bank).Name = (bankData.Bezeichnung.Length > bankData.Kurzbezeichnung.Length)
                        ? bankData.Bezeichnung : bankData.Kurzbezeichnung;
                  }
                  // A null stored value is always overwritten with the record's value.
                  if ((bank.AenderungsKennz == null) || (bank.AenderungsKennz.Equals(bankData.Aenderungskennzeichen) == false))
                  {
                     bank.AenderungsKennz = bankData.Aenderungskennzeichen;
                  }
                  // Taken only when the record's text parses as an int; unparsable text leaves the
                  // stored number unchanged.
                  if (bank.DatensatzNummer.ToString().Equals(bankData.Datensatznummer) == false)
                  {
                     int datensatznummer = 0;
                     if (int.TryParse(bankData.Datensatznummer, out datensatznummer))
                     {
                        if (datensatznummer != bank.DatensatzNummer)
                        {
                           bank.DatensatzNummer = datensatznummer;
                        }
                     }
                  }
                  if ((bank.IbanRegel == null) || (bank.IbanRegel.Equals(bankData.IbanRegel) == false))
                  {
                     bank.IbanRegel = bankData.IbanRegel;
                  }
                  // short.Parse throws on a non-numeric deletion flag.
                  if (bank.Loeschung.ToString().Equals(bankData.Bankleitzahlloeschung) == false)
                  {
                     bank.Loeschung = short.Parse(bankData.Bankleitzahlloeschung);
                  }
                  if ((bank.Merkmal == null) || (bank.Merkmal.Equals(bankData.Merkmal) == false))
                  {
                     bank.Merkmal = bankData.Merkmal;
                  }
                  // The stored successor BLZ is formatted with eight digits, so a stored 0 equals
                  // "00000000". A non-numeric record value is ignored.
                  if (bank.NachfolgeBankleitzahl.ToString("00000000").Equals(bankData.NachfolgeBankleitzahl) == false)
                  {
                     int nbankleitzahl = 0;
                     if (int.TryParse(bankData.NachfolgeBankleitzahl, out nbankleitzahl))
                     {
                        if (nbankleitzahl != bank.NachfolgeBankleitzahl)
                        {
                           bank.NachfolgeBankleitzahl = nbankleitzahl;
                        }
                     }
                  }
                  // PAN is filled only when the stored one is empty and the record has one; a
                  // differing stored PAN is never replaced.
                  if ((bank.PAN == null) || (bank.PAN.Equals(bankData.PAN) == false))
                  {
                     if (string.IsNullOrEmpty(bank.PAN) && (string.IsNullOrEmpty(bankData.PAN) == false))
                     {
                        bank.PAN = bankData.PAN;
                     }
                  }
                  if ((bank.PruefZifferBerMethode == null) || (bank.PruefZifferBerMethode.Equals(bankData.Pruefzifferberechnungsmethode) == false))
                  {
                     bank.PruefZifferBerMethode = bankData.Pruefzifferberechnungsmethode;
                  }

                  // Anschrift hinzufügen/updaten
                  if (((OeffEinrichtung)bank).StrAnschrift == null)
                  {
                     ((OeffEinrichtung)bank).StrAnschrift = new StrassenAnschrift();
                     ((OeffEinrichtung)bank).StrAnschrift.Strasse = string.Empty;
                     ((Anschrift)((OeffEinrichtung)bank).StrAnschrift).PLZ = bankData.PLZ;
                     ((Anschrift)((OeffEinrichtung)bank).StrAnschrift).Ort = bankData.Ort;
                     // A bank without a street address gets one with an empty street and the
                     // record's PLZ and Ort.
                     saManager.InsertNew(((OeffEinrichtung)bank).StrAnschrift);
                  }
                  else
                  {
                     if (((Anschrift)((OeffEinrichtung)bank).StrAnschrift).PLZ.Equals(bankData.PLZ) == false)
                     {
                        ((Anschrift)((OeffEinrichtung)bank).StrAnschrift).PLZ = bankData.PLZ;
                     }
                     if (((Anschrift)((OeffEinrichtung)bank).StrAnschrift).Ort.Equals(bankData.Ort) == false)
                     {
                        ((Anschrift)((OeffEinrichtung)bank).StrAnschrift).Ort = bankData.Ort;
                     }
                     if (((OeffEinrichtung)bank).StrAnschrift.Changed)
                     {
                        saManager.UpdateExisting(((OeffEinrichtung)bank).StrAnschrift);
                     }
                  }

                  // inserten/updaten
                  if (neu)
                  {
                     // New banks are always inserted; existing ones are updated only when they
                     // report Changed.
                     bManager.InsertNew(bank);
                  }
                  else
                  {
                     // bank basis ändern

                     if (bank.Changed)
                     {
                        bManager.UpdateExisting(bank);
                     }
                  }

               }

               // Same truncated progress as in the other imports, reported only when the integer
               // value changes.
               int fortschritt = (int)(((float)j / (float)dictionary.Count) * 100f);
               if (oldFortschritt != fortschritt)
               {
                  oldFortschritt = fortschritt;
                  this.OnUpdateProgress((int)(((float)j / (float)dictionary.Count) * 100f));
               }
            }

            // banken, die in diesem update nicht enthalten sind löschen
            string logFile = string.Empty;
            // Deletion pass over the banks loaded before the loop, so banks inserted in this run
            // are not visited.
            foreach (KeyValuePair<long, Bank> kvpBanken in bankListe)
            {
               // liegt die BLZ außerhalb 10000000 - 89999999, dann kann die Bank nicht im Update enthalten sein, diese also nicht löschen
               if ((kvpBanken.Value.BLZ < 10000000 || kvpBanken.Value.BLZ > 89999999))
               {
                  // A BLZ outside 10000000 to 89999999 is never removed here.
                  continue;
               }

               bool nichtImUpdate = true;
               // prüfen ob aktuelle Bank in der Liste der SD enthalten ist
               foreach (KeyValuePair<BankKey, BankDaten> kvp in dictionary)
               {
                  BankDaten bankData = kvp.Value;
                  // A stored bank counts as present when any record carries its BIC, or has a
                  // non-empty Bankleitzahl equal to its BLZ. A record with a different BIC still
                  // gets the BLZ check.
                  if ((string.IsNullOrEmpty(bankData.BIC) == false) &&
                     (bankData.BIC.Equals(kvpBanken.Value.BIC)))
                  {
                     nichtImUpdate = false;
                     break;
                  }
                  else if (string.IsNullOrEmpty(bankData.Bankleitzahl) == false)
                  {
                     if (kvpBanken.Value.BLZ.ToString().Equals(bankData.Bankleitzahl))
                     {
                        nichtImUpdate = false;
                        break;
                     }
                  }
               }
               // wenn die Bank nicht im Update enthalten, dann log-datei erzeugen
               if (nichtImUpdate == true)
               {
                  // The log path is resolved lazily on the first removal, which creates the log
                  // folder only then.
                  if (string.IsNullOrEmpty(logFile))
                  {
                     logFile = Path.Combine(GetLogPath(this.pool.Laufwerk), "bank.log");
                  }
                  // Banks already marked deleted are only logged; the others are removed and then
                  // logged, before the commit below.
                  if (kvpBanken.Value.Geloescht)
                  {
                     File.AppendAllText(logFile, string.Format("{0}: {1} - {2}; {3} ist bereits gelöscht\r\n", DateTime.Now, kvpBanken.Value.BLZ, kvpBanken.Value.BIC, (kvpBanken.Value).Name));
                  }
                  else
                  {
                     bManager.RemoveExisting(kvpBanken.Value);
                     File.AppendAllText(logFile, string.Format("{0}: {1} - {2}; {3} wurde gelöscht\r\n", DateTime.Now, kvpBanken.Value.BLZ, kvpBanken.Value.BIC, (kvpBanken.Value).Name));
                  }
               }
            }

            if (transaction != null)
            {
               transaction.Commit();
            }
         }

         this.OnUpdateProgress(100);
      }

      /// <summary>
      /// Raises UpdateProgress with this Updater as sender, and only when at least one handler is
      /// attached.
      /// </summary>
      private void OnUpdateProgress(int percentage)
      {
         if (this.UpdateProgress != null)
         {
            this.UpdateProgress(this, new UpdateProgressEventArgs(percentage));
         }
      }

      /// <summary>
      /// Gets the bank by BankDaten
      /// </summary>
      private static Bank GetBankAusListe(Dictionary<long, Bank> bankListe, BankDaten bd)
      {
         // Returns the first stored bank with the same BLZ as text whose BIC is empty or equals
         // the record's non-empty BIC, and whose address has the same Ort or the same PLZ. Because
         // && binds tighter than ||, an empty stored BIC accepts any record BIC. Example: same
         // BLZ, empty stored BIC, same PLZ but another Ort returns that bank. Banks without an
         // address never match.
         foreach (KeyValuePair<long, Bank> kvpBank in bankListe)
         {
            if ((string.IsNullOrEmpty(bd.Bankleitzahl) == false))
            {
               if (kvpBank.Value.BLZ.ToString().Equals(bd.Bankleitzahl))
               {
                  if ((string.IsNullOrEmpty(kvpBank.Value.BIC)) ||
                     (string.IsNullOrEmpty(bd.BIC) == false) && (kvpBank.Value.BIC.Equals(bd.BIC)))
                  {
                     // zur Bank die Anschrift holen und Ort/PLZ prüfen
                     if (kvpBank.Value.StrAnschrift != null)
                     {
                        if ((kvpBank.Value.StrAnschrift.Ort == bd.Ort) || (kvpBank.Value.StrAnschrift.PLZ == bd.PLZ))
                        {
                           return kvpBank.Value;
                        }
                     }
                  }
               }
            }
         }
         return null;
      }
   }
}
