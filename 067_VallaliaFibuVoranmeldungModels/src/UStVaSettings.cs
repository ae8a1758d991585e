using DrariRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Vallalia.Fibu.Voranmeldung.Models
{
  using Config = DrariRia.Config;
  /// <summary>
  /// USt-Einstellungen, die die einzelnen Anwender in den Mandantenkonfigurationen einstellen können.
  /// </summary>
  [Serializable]
  public class UStVaSettings : INotifyPropertyChanged
  {
    private readonly Dictionary<string, Config> _configs;

    public const string ConfigProgramm = "vallalia.fibu.voranmeldung";
    public const string ConfigAbschnitt = "UStVa";

    public UStVaSettings(long mandantId, string anwender, IDictionary<string, Config> configs)
    {
      if (mandantId <= 0)
      {
        throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantId));
      }
      if (configs is null)
      {
        throw new ArgumentNullException(nameof(configs));
      }

      MandantId = mandantId;
      // Anwender is not checked and may be null or empty.
      Anwender = anwender;
      // Copying the dictionary means entries that GetConfig adds never appear in the caller's
      // dictionary. The Config objects themselves are still shared. The copy uses the default key
      // comparer, not the one the source dictionary used.
      _configs = new Dictionary<string, Config>(configs);
    }

    /// <summary>
    /// Gibt den aktuellen Mandanten-Identifikator an.
    /// </summary>
    public long MandantId { get; }

    /// <summary>
    /// Gibt den aktuellen Anwender an.
    /// </summary>
    public string Anwender { get; }

    /// <summary>
    /// Gibt an, ob beim Anzeigen der Voranmeldung nur Zeilen mit Zahllast angezeigt werden sollen.
    /// </summary>
    public bool ShowUStVaZeilenVerdichtet
    {
      get
      {
        // This reads without creating the entry, because a created entry with Id 0 would make
        // Changed true just from reading.
        var config = GetConfig(nameof(ShowUStVaZeilenVerdichtet), false);
        if (config is null)
        {
          // A missing entry gives true, the same default that ReadValue is given.
          return true;
        }
        return config.ReadValue(true);
      }
      set
      {
        // Setting the current value does nothing: no entry is created and no event is raised.
        if (value != ShowUStVaZeilenVerdichtet)
        {
          var config = GetConfig(nameof(ShowUStVaZeilenVerdichtet), true);
          config.WriteValue(value);
          OnPropertyChanged(nameof(ShowUStVaZeilenVerdichtet));
        }
      }
    }

    /// <summary>
    /// Gibt die Konfiguration zum übergebenden Schlüssel zurück.
    /// </summary>
    /// <param name="schluessel">Ein Schlüssel</param>
    /// <param name="createIfNotExists">Soll die Konfiguration automatisch erstellt werden, falls die Konfiguration nicht in der Liste enthalten ist?</param>
    /// <returns>Die Konfiguration oder null</returns>
    /// <exception cref="ArgumentException">Falls der Schlüssel nicht angegeben ist</exception>
    public Config GetConfig(string schluessel, bool createIfNotExists)
    {
      if (string.IsNullOrEmpty(schluessel))
      {
        throw new ArgumentException("Keinen Schlüssel angegeben.", nameof(schluessel));
      }

      if (_configs.TryGetValue(schluessel, out var config))
      {
        return config;
      }
      if (!createIfNotExists)
      {
        return null;
      }
            
      config = new Config() { MandantId = MandantId, Anwender = Anwender, Programm = ConfigProgramm, Abschnitt = ConfigAbschnitt, Schluessel = schluessel };
      // Add cannot find a duplicate key here, because TryGetValue just missed.
      _configs.Add(schluessel, config);
      return config;
    }

    /// <summary>
    /// Gibt eine Aufzählung der Konfigurationen zurück.
    /// </summary>
    /// <returns>Eine Aufzählung</returns>
    public IEnumerable<Config> GetConfigs()
    {
      return _configs.Values;
    }

    /// <summary>
    /// Ruft einen Wert ab, der andeutet, ob mindestens eine Konfiguration geändert wurde.
    /// </summary>
    [JsonIgnore]
    public bool Changed
    {
      get
      {
        foreach (var config in GetConfigs())
        {
          // An entry with Id 0 counts as unsaved even if its value was never altered.
          if (config.Id == 0 || config.Changed)
          {
            return true;
          }
        }

        return false;
      }
    }

    /// <summary>
    /// Wird ausgelöst, wenn sich eine Eigenschaft dieses Objekts geändert hat 
    /// </summary>
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
