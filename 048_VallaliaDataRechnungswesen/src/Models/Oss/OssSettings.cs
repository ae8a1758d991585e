using System;
using System.Collections.Generic;
using System.ComponentModel;

using DrariRia;

namespace Vallalia.Data.Rechnungswesen.Models.Oss {
  using Config = DrariRia.Config;
  /// <summary>
  /// Vereinfacht den Umgang mit den Konfigurationseinstellungen für Oss-Daten
  /// </summary>
  [Serializable]
  public sealed class OssSettings: INotifyPropertyChanged {
    /// <summary>Identifikation des Programms im Konfigurationssystem.</summary>
    public static readonly string ConfigProgramm = "Vallalia.Fibu.Oss";

    /// <summary>Identifikation des Abschnitts im Konfigurationssystem.</summary>
    public static readonly string ConfigAbschnitt = "Oss-Einstellungen";

    /// <summary>Leere Anwender-ID für mandantenbezogene Einträge.</summary>
    public static readonly string ConfigAnwenderEmpty = string.Empty;

    /// <summary>Id des aktiven Mandanten.</summary>
    private readonly long mandantId;
    /// <summary>Id des Anwenders.</summary>
    private readonly string anwender;

    /// <summary>Konfigurationseinstellungen, die von dieser Klasse benutzt werden.</summary>
    private readonly Dictionary<string, Config> configs;

    /// <summary>
    /// Konstruktor. Angekennbung der relevanten Werte und Einstellungen.
    /// </summary>
    /// <param name="mandantId">ID des Mandanten, der verwendet wird.</param>
    /// <param name="anwender">Anwender, der die Operationen durchführt.</param>
    public OssSettings(long mandantId, string anwender)
      : this(mandantId, anwender, new Dictionary<string, Config>()) {
    }

    /// <summary>
    /// Konstruktor. Angekennbung der relevanten Werte und Einstellungen.
    /// </summary>
    /// <param name="mandantId">ID des Mandanten, der verwendet wird.</param>
    /// <param name="anwender">Anwender, der die Operationen durchführt.</param>
    /// <param name="configs">Liste mit den Konfigurationseinstellungen.</param>
    public OssSettings(long mandantId, string anwender, IDictionary<string, Config> configs) {
      if (mandantId <= 0) {
        throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantId));
      }
      if (configs == null) {
        throw new ArgumentNullException(nameof(configs));
      }

      this.mandantId = mandantId;
      // The user is not checked here; it only matters for entries created with isAnwender set.
      this.anwender = anwender;
      // Copied so that entries created on demand are not added to the caller's dictionary; the
      // Config objects themselves stay shared with the caller.
      this.configs = new Dictionary<string, Config>(configs);
    }

    #region Properties

    /// <summary>Überprüft das Objekt auf Änderungen.</summary>
    public bool Changed {
      get {
        foreach (Config config in GetConfigs()) {
          // An entry with Id 0 counts as a pending change on its own, even if its Changed flag is
          // false.
          if (config.Id == 0 || config.Changed) {
            return true;
          }
        }

        return false;
      }
    }

    /// <summary>Mandanten-ID.</summary>
    public long MandantId => mandantId;

    /// <summary>Anwender-ID.</summary>
    public string Anwender => anwender;

    /// <summary>Gibt an, ob die Kontrolldaten auf das Portal geladen werden sollen.</summary>
    public bool ProtokollPortalUpload {
      get {
        // Passing false means reading never creates an entry; a missing entry reads as false.
        var conf = GetConfig(nameof(ProtokollPortalUpload), false, false);
        return conf?.ReadValue<bool>(false) ?? false;
      }
      set {
        // Comparing first means setting the current value creates no entry and raises no
        // notification.
        if (value != ProtokollPortalUpload) {
          // The upload flag is stored company-wide under the empty user ID; an entry that already
          // exists keeps its stored owner.
          GetConfig(nameof(ProtokollPortalUpload), true, false).WriteValue(value);
          OnPropertyChanged(nameof(ProtokollPortalUpload));
        }
      }
    }

    /// <summary>Gibt an, in welchem Verzeichnis die OSS-Dateien gespeichert werden.</summary>
    public string ExportPfad {
      get {
        var conf = GetConfig(nameof(ExportPfad), false, true);
        return conf?.ReadValue<string>(string.Empty) ?? string.Empty;
      }
      set {
        if (value != ExportPfad) {
          // The export path is stored for the current user rather than company-wide.
          GetConfig(nameof(ExportPfad), true, true).WriteValue(value);
          OnPropertyChanged(nameof(ExportPfad));
        }
      }
    }

    #endregion

    /// <summary>
    /// Liest die Konfigurationseinstellung zum angegebenen Schlüssel.
    /// </summary>
    /// <param name="schluessel">Schlüssel, die Einstellung, die geholt werden soll.</param>
    /// <param name="createIfNotExists">Gibt an, ob eine neue Konfigurationseinstellung angelegt werden soll,
    /// wenn der Schlüssel nicht gefunden wird.</param>
    /// <param name="isAnwender">Gibt an, ob die Konfigurationseinstellung dem aktuellen Anwender
    /// zugeordnet werden soll. Wird nur beachtet, wenn die Einstellung neu angelegt wird.</param>
    /// <returns>Konfigurationseinstellung oder null, wenn nicht vorhanden.</returns>
    public Config GetConfig(string schluessel, bool createIfNotExists, bool isAnwender) {
      if (string.IsNullOrEmpty(schluessel)) {
        throw new ArgumentException("Keinen Schlüssel angegeben.", nameof(schluessel));
      }

      if (configs.TryGetValue(schluessel, out Config val)) {
        return val;
      } else if (!createIfNotExists) {
        return null;
      } else {
        var config = new Config {
          MandantId = mandantId,
          Anwender = isAnwender ? anwender : ConfigAnwenderEmpty,
          Programm = ConfigProgramm,
          Abschnitt = ConfigAbschnitt,
          Schluessel = schluessel,
        };
        // Add cannot hit a duplicate here because TryGetValue just missed this key.
        configs.Add(schluessel, config);
        return config;
      }
    }

    /// <summary>
    /// Holt die aktuelle Konfigurations-Sammlung.
    /// </summary>
    public IEnumerable<Config> GetConfigs() {
      // This is a live view, so enumerating it while GetConfig adds an entry throws.
      return configs.Values;
    }

    /// <summary>
    /// Subscribers are not serialized along with the settings.
    /// </summary>
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;
    private void OnPropertyChanged(string propertyName) {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
