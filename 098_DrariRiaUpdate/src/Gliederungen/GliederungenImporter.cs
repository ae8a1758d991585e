/*
 * Imports outline definitions from file data into two archives of one database, all inside a
 * single transaction. Each outline is written to the Vallalia archive first. Only when that write
 * happened, and its number is not on the exporter's exclusion list, is it copied into the Kanzlei
 * archive as well. Licensed outlines take the same path, but only when the Kanzlei licence check
 * passes. Account lists are cached per archive for one StartImport run by overriding the base
 * loader.
 */
using Vallalia;
using Vallalia.Common;
using Vallalia.DALC;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Vallalia.Rechnungswesen;
using System.Data.Common;

namespace DrariRia.Update.Gliederungen
{
    /// <summary>
    /// benutzt für den Import von Gliederungen.
    /// </summary>
    internal sealed class GliederungenImporter : Vallalia.Rechnungswesen.GliederungManager
    {
        #region Fieldmembers

        /// <summary>
        /// Lazily filled by LoadSachkontenArchiv, holding at most one account list per archive.
        /// </summary>
        private readonly Dictionary<ArchivKennzeichnen, Sachkonten> sachkonten; // je Archiv nur ein mal pro Import laden
        #endregion Fieldmembers

        #region Constructors

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="pool"></param>
        public GliederungenImporter( ManagerPool pool )
            : base(pool)
        {
            sachkonten = new Dictionary<ArchivKennzeichnen, Sachkonten>();
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Gliederungen importieren.
        /// </summary>
        /// <param name="gliederungenDatas"></param>
        public void StartImport( GliederungenFileDatas gliederungenDatas )
        {
            if( gliederungenDatas == null )
                throw new ArgumentNullException("gliederungenDatas");

            // Emptying the cache here limits it to one run, so accounts changed since an earlier
            // import are loaded fresh.
            sachkonten.Clear();

            // Sachkonten werden je Archiv nur 1 mal pro Import geladen
            List<int> exclude = new List<int>(GliederungenExporter.notToKanzleiGliederungen);
            // Commit is only reached when StartTransaction returned an object and no exception was
            // thrown; leaving the using block without Commit discards the transaction's writes.
            using( DbTransaction dbTransaction = StartTransaction() ) {
                // The Kanzlei account archive is created before any outline is copied into the
                // Kanzlei archive.
                if( !GetManager<SachkontenManager>().ExistsSachkontenArchiv(ArchivKennzeichnen.Kanzlei) ) {
                    GetManager<SachkontenManager>().ImportSachkontenKanzlei();
                }
                foreach( Gliederung glFile in gliederungenDatas.Gliederungen ) {
                    bool removeFromKanzlei;
                    // A null result means the Vallalia archive kept its own copy because the file
                    // was not newer, so the Kanzlei step is skipped too.
                    Gliederung importedGliederung = ImportGliederung(glFile, out removeFromKanzlei);
                    if( importedGliederung != null && !exclude.Contains(importedGliederung.Nummer) )
                        ImportGliederungTurkey(importedGliederung, removeFromKanzlei);
                }
                // Each dictionary value pairs a program number (Key) with a subprogram number
                // (Value); an outline without a Kanzlei licence is written to neither archive.
                foreach( Gliederung glFileLizensed in gliederungenDatas.GliederungenMitLizenz.Keys ) {
                    int programmNr = gliederungenDatas.GliederungenMitLizenz[glFileLizensed].Key;
                    int unterprogrammNr = gliederungenDatas.GliederungenMitLizenz[glFileLizensed].Value;
                    if( VallaliaLizenz.HasKanzleiLizenz(Laufwerk, new Lizenz("Gliederung: " + glFileLizensed.Nummer, programmNr, unterprogrammNr)) ) {
                        bool removeFromKanzlei;
                        Gliederung importedGliederung = ImportGliederung(glFileLizensed, out removeFromKanzlei);
                        if( importedGliederung != null && !exclude.Contains(importedGliederung.Nummer) )
                            ImportGliederungTurkey(importedGliederung, removeFromKanzlei);
                    }
                }

                if( dbTransaction != null )
                    dbTransaction.Commit();
            }
        }

        /// <summary>
        /// Eine Gliederung importieren.
        /// Gliederung aus Datei mit Gliederung aus der Datenbank vergleichen.
        /// Wenn die im File gültiger ist, dann löschen und neu speichern
        /// Wenn die im File ungültig ist, dann nichts machen.
        /// 
        /// Zusätzlich: Bei bestimmten Gliederungen und Versionen wird die bestehende immer ersetzt.
        /// </summary>
        /// <param name="gliederung"></param>
        /// <param name="removeFromKanzlei">Gibt an, ob die bestehende Gliederung entfernt wurde</param>
        /// <returns></returns>
        private Gliederung ImportGliederung( Gliederung gliederung, out bool removeFromKanzlei )
        {
            ArchivKennzeichnen archiv = ArchivKennzeichnen.Vallalia;
            removeFromKanzlei = false;
            // A positive id means the outline number already exists in the Vallalia archive;
            // otherwise it is simply saved.
            long gliederungArchivId = ExistsGliederung(gliederung.Nummer, archiv);
            if( gliederungArchivId > 0 ) {
                Gliederung existingGliederung = LoadGliederung(gliederungArchivId);
                // A forced rule replaces the stored outline regardless of the version comparison
                // and also allows the Kanzlei copy to be replaced.
                if( RemoveInVallaliaAndKanzlei(gliederung, existingGliederung) ) {
                    removeFromKanzlei = true;
                    RemoveExisting(existingGliederung);
                }
                else {
                    // Example: stored version 3 with file version 3 returns null and writes
                    // nothing, while file version 4 removes the stored outline and saves the new
                    // one.
                    if( existingGliederung.VersionZaehler >= gliederung.VersionZaehler )
                        return null;
                    RemoveExisting(existingGliederung);
                }
            }
            // gliederung speichern
            return ImportGliederung(gliederung, archiv);
        }

        /// <summary>
        /// Returns true only for Bilanz outlines with one of the listed numbers, when the file
        /// carries the exact version given and the stored one is older. Example: 79050 with file
        /// version 3 and stored version 2 gives true. With stored version 3 it gives false, and
        /// ImportGliederung then returns null because 3 &gt;= 3.
        /// </summary>
        private bool RemoveInVallaliaAndKanzlei( Gliederung glFile, Gliederung glDb )
        {
            if( glFile.Nummer == 74000 && glFile.Typ == Gliederungstyp.Bilanz && glFile.VersionZaehler == 2 && glDb.VersionZaehler <= 1 )
                return true;
            if( glFile.Nummer == 74500 && glFile.Typ == Gliederungstyp.Bilanz && glFile.VersionZaehler == 1 && glDb.VersionZaehler == 0 )
                return true;
            if( glFile.Nummer == 79010 && glFile.Typ == Gliederungstyp.Bilanz && glFile.VersionZaehler == 2 && ( glDb.VersionZaehler == 0 || glDb.VersionZaehler == 1 ) )
                return true;
            if( glFile.Nummer == 79011 && glFile.Typ == Gliederungstyp.Bilanz && glFile.VersionZaehler == 2 && ( glDb.VersionZaehler == 0 || glDb.VersionZaehler == 1 ) )
                return true;
            if( glFile.Nummer == 79020 && glFile.Typ == Gliederungstyp.Bilanz && glFile.VersionZaehler == 2 && ( glDb.VersionZaehler == 0 || glDb.VersionZaehler == 1 ) )
                return true;
            if( glFile.Nummer == 79030 && glFile.Typ == Gliederungstyp.Bilanz && glFile.VersionZaehler == 2 && ( glDb.VersionZaehler == 0 || glDb.VersionZaehler == 1 ) )
                return true;
            if( glFile.Nummer == 79050 && glFile.Typ == Gliederungstyp.Bilanz && glFile.VersionZaehler == 3 && glDb.VersionZaehler <= 2 )
                return true;
            if( glFile.Nummer == 79051 && glFile.Typ == Gliederungstyp.Bilanz && glFile.VersionZaehler == 2 && glDb.VersionZaehler <= 1 )
                return true;
            if( glFile.Nummer == 79070 && glFile.Typ == Gliederungstyp.Bilanz && glFile.VersionZaehler == 2 && ( glDb.VersionZaehler == 0 || glDb.VersionZaehler == 1 ) )
                return true;
            if( glFile.Nummer == 79800 && glFile.Typ == Gliederungstyp.Bilanz && glFile.VersionZaehler == 2 && ( glDb.VersionZaehler == 0 || glDb.VersionZaehler == 1 ) )
                return true;
            return false;
        }

        /// <summary>
        /// Gliederung für die Türkei importieren. in dieser DB werden keine Kanzleigliederungen gebraucht.
        /// </summary>
        private void ImportGliederungTurkey( Gliederung gliederung, bool removeFromKanzlei )
        {
            ArchivKennzeichnen archiv = ArchivKennzeichnen.Kanzlei;
            long gliederungArchivId = ExistsGliederung(gliederung.Nummer, archiv);
            if( gliederungArchivId > 0 ) {
                // An outline that already exists in the Kanzlei archive is kept unless the
                // Vallalia step flagged a forced replacement.
                if( !removeFromKanzlei )
                    return;
                Gliederung existingGliederung = LoadGliederung(gliederungArchivId);
                if( existingGliederung.ArchivGliederungId == 0 )
                    return; // ist eine Gliederung die in Turkey nur verwendet wird. -> behalten
                // Before a forced removal, the stored outline is written to a backup file under
                // the drive's log folder so it can be restored.
                string logdir = Path.Combine(Laufwerk, @"WINHMD\DATEN\Logs");
                logdir = Path.Combine(logdir, "gliederungenimport");
                if( !Directory.Exists(logdir) )
                    Directory.CreateDirectory(logdir);
                // The name includes the outline number and a timestamp to the second, so repeated
                // imports do not overwrite earlier backups.
                logdir = Path.Combine(logdir, string.Format("sicherung_{0}_{1}.hbf", existingGliederung.Nummer, DateTime.Now.ToString("yyyyMMdd_HHmmss")));
                GliederungFile.WriteFile(Laufwerk, logdir, existingGliederung);
                RemoveExisting(existingGliederung);
            }
            // gliederung speichern
            ImportGliederung(gliederung, archiv);
        }

        /// <summary>
        /// Sachkonten je Archiv nur einmal laden und danach aus dem Zwischenspeicher liefern.
        /// </summary>
        /// <param name="archiv"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected override Sachkonten LoadSachkontenArchiv( ArchivKennzeichnen archiv, CancellationToken cancellationToken )
        {
            Sachkonten result;
            // The first call for an archive loads through the base class and stores the result;
            // later calls in the same run get the cached object.
            if( !sachkonten.TryGetValue(archiv, out result) ) {
                result = base.LoadSachkontenArchiv(archiv, cancellationToken);
                sachkonten.Add(archiv, result);
            }
            return result;
        }
        #endregion Methods

        #region Custom classes

        /// <summary>
        /// Licence key built in StartImport with the name "Gliederung: " plus the outline number
        /// and the program and subprogram numbers from the file data.
        /// </summary>
        private sealed class Lizenz : VallaliaLizenzKey
        {
            public Lizenz( string name, int programmNr, int unterprogrammNr )
                : base(name, programmNr, unterprogrammNr)
            {
            }
        }
        #endregion Custom classes
    }
}
