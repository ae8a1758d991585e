/*
 * Gives the Faktura code one per-Mandant, per-company context: constructor arguments, lazily
 * loaded caches of Sachkonten, Steuerschluessel and Laender, the settings Ini, invoice PDFs
 * extracted to temp files, and a shared TorderelTransferManager. Each lookup checks its cache
 * first and otherwise resolves a short-lived repository from DataFactoryRegistrar, disposing it
 * right after the load. Settings are read through GetConfig and written back through SaveConfig or
 * SaveUserConfig, and all three lock on the same object. Dispose hands the extracted PDFs to
 * TempFileManager and disposes the transfer manager.
 */
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Data.Faktura;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Repositories;
using Vallalia.FakturaLib.Models;
using Vallalia.IO;
using Vallalia.Lizenz;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Path = System.IO.Path;

namespace Vallalia.FakturaLib
{
    public class RuntimeEnvironment : IDisposable
    {
        /// <summary>
        /// Lock held by GetConfig, SaveConfig and SaveUserConfig around _config; the dictionary
        /// caches and _export are not guarded by it.
        /// </summary>
        private readonly object _object = new object();

        private readonly StatusChangedEventHandler _statusChanged;

        /// <summary>
        /// Entries are only added, never removed, so a loaded Sachkonto or Steuerschluessel stays
        /// for the lifetime of this object.
        /// </summary>
        private readonly Dictionary<long, Sachkonto> _sachkontenCache;
        private readonly Dictionary<long, Steuerschluessel> _steuerschluesselCache;
        private readonly string _helpFile;
        private Dictionary<long, Land> _laender;
        private Ini _config;
        /// <summary>
        /// Maps a document id to the temp PDF path written by GetRechnung; Dispose passes these
        /// paths to TempFileManager.
        /// </summary>
        private readonly Dictionary<long, string> _rechnungsCache;
        private readonly int? _datevmandant;
        private readonly int? _datevberater;
        /// <summary>
        /// Created on demand by GetTorderelTransferManager and replaced when the Berater or Mandant
        /// number changes.
        /// </summary>
        private TorderelTransferManager _export;

        public RuntimeEnvironment(Mandant mandant, long activeFirmaId, int? datevberater, int? datevmandant, FakturaPrivilege fakturaPriv, Modus modus, StatusChangedEventHandler statusChanged)
        {
            // The company id must be positive; zero or a negative id is rejected before any field
            // is set.
            if (activeFirmaId <= 0) throw new ArgumentNullException("activeFirmaId");
            this.Mandant = mandant ?? throw new ArgumentNullException("mandant");
            this.ActiveFirmaId = activeFirmaId;
            _datevberater = datevberater;
            _datevmandant = datevmandant;
            this.Modus = modus;
            this.Benutzerrechte = fakturaPriv ?? throw new ArgumentNullException("fakturaPriv");
            _statusChanged = statusChanged;
            _sachkontenCache = new Dictionary<long, Sachkonto>();
            _steuerschluesselCache = new Dictionary<long, Steuerschluessel>();
            _rechnungsCache = new Dictionary<long, string>();
            // The help path is kept only if the file exists next to the executable; otherwise it
            // stays null and ShowHelp shows an error box instead.
            _helpFile = Path.Combine(Application.StartupPath, "vallalia.faktura.chm");
            if (!File.Exists(_helpFile))
                _helpFile = null;
        }

        public Mandant Mandant { get; }
        public long ActiveFirmaId { get; }
        // Wenn Online dann das TORDEREL Benutzermapping sonst das Firmenprofil
        public int? TorderelBerater => Modus == Modus.Online ? _datevberater : GetConfig(false).AllgemeineEinstellungen.TorderelBeraternummer;
        // Wenn Online dann das TORDEREL Mandantenmapping sonst das Firmenprofil
        public int? TorderelMandant => Modus == Modus.Online ? _datevmandant : GetConfig(false).AllgemeineEinstellungen.TorderelMandantennummer;

        public Modus Modus { get; }

        public FakturaPrivilege Benutzerrechte { get; }

        public long GetKontenplannummer(DateTime stichtag)
        {
            if (Mandant == null) throw new InvalidOperationException("Kein Mandant definiert.");
            var wj = Mandant.FindWirtschaftsjahr(stichtag);
            // Returns 0 when no Wirtschaftsjahr covers the date or that year has no Kontenplan, so
            // callers must treat 0 as none.
            return wj?.Kontenplan != null ? wj.Kontenplan.Nummer : 0;
        }

        public long GetKontenplanId(DateTime stichtag)
        {
            if (Mandant == null) throw new InvalidOperationException("Kein Mandant definiert.");
            var wj = Mandant.FindWirtschaftsjahr(stichtag);
            return wj?.Kontenplan != null ? wj.Kontenplan.Id : 0;
        }

        /// <summary>
        /// Liefert true für das angegebene Datum ob das übergebene Datum in ein KU fällt.
        /// </summary>
        /// <param name="stichtag">Datum</param>
        /// <returns>bool</returns>
        public bool IsKleinunternehmer(DateTime stichtag)
        {
            if (Mandant == null) throw new InvalidOperationException("Kein Mandant definiert.");
            var wj = Mandant.FindWirtschaftsjahr(stichtag);
            // Also false when no Wirtschaftsjahr covers the date.
            return wj != null && wj.Versteuerungsart == Versteuerungsart.frei;
        }

        public void SetStatus(object sender, StatusChangedEventArgs e)
        {
            // With no handler given to the constructor, status changes are silently dropped.
            _statusChanged?.Invoke(sender, e);
        }

        public Sachkonto GetSachkonto(long sachkontoId)
        {
            // Only non-null results are cached, so an id that loads nothing goes to the repository
            // again on every call.
            if (_sachkontenCache.TryGetValue(sachkontoId, out Sachkonto result))
            {
                return result;
            }
            using (var dataManager = DataFactoryRegistrar.ResolveRepository<IFibuRepository>())
            {
                result = dataManager.LoadSachkonto(sachkontoId);
            }
            if (result == null)
                return null;
            // Stored under the loaded entity's own Id.
            _sachkontenCache.Add(result.Id, result);
            return result;
        }

        public Steuerschluessel GetSteuerschluessel(long steuerschluesselId)
        {
            if (_steuerschluesselCache.TryGetValue(steuerschluesselId, out Steuerschluessel steuerschluessel))
            {
                return steuerschluessel;
            }
            using (var dataManager = DataFactoryRegistrar.ResolveRepository<IFibuRepository>())
            {
                steuerschluessel = dataManager.LoadSteuerschluessel(steuerschluesselId);
            }
            if (steuerschluessel == null)
                return null;
            _steuerschluesselCache.Add(steuerschluessel.Id, steuerschluessel);
            return steuerschluessel;
        }

        public Dictionary<long, Land> GetLaender()
        {
            if (_laender != null)
            {
                return _laender;
            }
            using (var dataManager = DataFactoryRegistrar.ResolveRepository<IFakturaRepository>())
            {
                // Loaded once with the current time as reference date; later calls return the same
                // dictionary instance, so changes made by a caller alter the cache.
                _laender = dataManager.LoadLaender(DateTime.Now);
            }
            return _laender;
        }

        public List<Land> GetLaenderSorted()
        {
            var laender = new List<Land>(GetLaender().Values);
            // Ordinal comparison sorts by character code, so "Österreich" comes after "Zypern"
            // because 'Ö' (U+00D6) is greater than 'Z' (U+005A).
            laender.Sort((Land x, Land y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));
            return laender;
        }

        /// <summary>The settings as loaded (no reload); written from its caller (RechnungsdruckControl).</summary>
        public Ini GetConfig() => GetConfig(false);

        public Ini GetConfig(bool forceReload)
        {
            lock (_object)
            {
                // A forced reload replaces the in-memory Ini, so unsaved changes in the old
                // instance are not written by a later SaveConfig.
                if (_config != null && !forceReload)
                {
                    return _config;
                }
                // The settings are loaded for the current user, so the Ini carries Mandant-wide
                // and user-specific parts.
                using (var dataManager = DataFactoryRegistrar.ResolveRepository<IFakturaRepository>())
                {
                    var activeUser = dataManager.GetUser();
                    _config = dataManager.LoadConfig(Mandant, activeUser);
                }
                return _config;
            }
        }

        public void SaveConfig()
        {
            lock (_object)
            {
                if (_config == null)
                {
                    return;
                }
                // Writes only when the general settings or at least one Wirtschaftsjahr-specific
                // entry is flagged as changed; user settings are left to SaveUserConfig.
                if (_config.AllgemeineEinstellungen.Changed || _config.WjBezogeneEinstellungen.Find(x => x.DbData.Changed) != null)
                {
                    using (var dataManager = DataFactoryRegistrar.ResolveRepository<IFakturaRepository>())
                    {
                        // The Ini returned by the repository replaces _config; callers still
                        // holding the previous instance do not see it.
                        _config = dataManager.SaveConfig(_config);
                    }
                }
            }
        }

        public void SaveUserConfig()
        {
            lock (_object)
            {
                if (_config == null)
                {
                    return;
                }
                if (_config.UserBezogeneEinstellungen.Changed)
                {
                    using (var dataManager = DataFactoryRegistrar.ResolveRepository<IFakturaRepository>())
                    {
                        dataManager.SaveUserConfig(_config.Mandant.Id, _config.UserBezogeneEinstellungen);
                        // Clearing the flag after saving makes a repeated call a no-op until the
                        // user settings change again.
                        _config.UserBezogeneEinstellungen.Changed = false;
                    }
                }
            }
        }

        public string GetRechnung(long dokBaseId)
        {
            // A cached path is reused only while the file still exists; if the temp file was
            // deleted, the entry is dropped and the PDF is extracted again.
            if (_rechnungsCache.TryGetValue(dokBaseId, out string fileName))
            {
                if (File.Exists(fileName))
                {
                    return fileName;
                }
                _rechnungsCache.Remove(dokBaseId);
            }
            // Each extraction writes a new temp file with prefix Rechnung and extension .pdf.
            var targetFile = Path.Combine(Path.GetTempPath(), Vallalia.IO.Path.CreateTempFileName(Path.GetTempPath(), "Rechnung", ".pdf"));

            using (var repo = DataFactoryRegistrar.ResolveRepository<IRechnungRepository>())
            {
                using (var content = repo.LoadDokumentContent(Mandant.Id, dokBaseId))
                {
                    using (var targetStream = File.Create(targetFile))
                    {
                        // The stored document content is copied byte for byte into the new file;
                        // both streams are disposed afterwards.
                        content.CopyTo(targetStream);
                    }
                }
            }
            // Cached only after a successful write, so an exception during loading or copying
            // leaves no entry.
            _rechnungsCache.Add(dokBaseId, targetFile);
            return targetFile;
        }

        internal void ShowHelp(Control ctrl, HelpNavigator helpNavigator, string key)
        {
            // An empty key is passed as null so the help opens by navigator only.
            if (!string.IsNullOrEmpty(_helpFile))
                System.Windows.Forms.Help.ShowHelp(ctrl, _helpFile, helpNavigator, !string.IsNullOrEmpty(key) ? key : null);
            else
                MessageBox.Show("Hilfedatei nicht gefunden!", "Hilfedatei", MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        internal TorderelTransferManager GetTorderelTransferManager(IWin32Window owner)
        {
            // The manager is bound to the numbers it was built with; if TorderelBerater or
            // TorderelMandant now differ, for example after the settings changed, the old one is
            // disposed and rebuilt.
            if (_export != null && (_export.Beraternummer != TorderelBerater || _export.Mandantennummer != TorderelMandant))
            {
                _export.Dispose();
                _export = null;
            }
            if (_export != null)
            {
                return _export;
            }
            // Both numbers must be present and positive; otherwise the user is told and null is
            // returned, so callers must check for null.
            if (!TorderelBerater.HasValue || TorderelBerater <= 0 || !TorderelMandant.HasValue || TorderelMandant <= 0)
            {
                MessageBox.Show(owner, "Um den DATEVconnect online Export starten zu können, benötigen Sie eine TORDEREL-Beraternummer bzw -Mandantennummer. Diese kann in der Online-Version über den Sachbearbeiter im vallalia.portal hinterlegt werden oder in der Offline-Version direkt in den Einstellungen der vallalia.faktura.", "Fehlende TORDEREL Angaben", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
            _export = new TorderelTransferManager(Mandant, TorderelBerater.Value, TorderelMandant.Value);
            return _export;
        }

        public void Dispose()
        {
            // The temp PDFs are not deleted here; they are registered with TempFileManager.
            foreach (var kvp in _rechnungsCache)
            {
                TempFileManager.AddTempFile(kvp.Value);
            }
            _export?.Dispose();
            _export = null;
        }
    }
}
