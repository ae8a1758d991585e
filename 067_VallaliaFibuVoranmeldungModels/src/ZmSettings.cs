/*
 * Keeps one client's and user's ZM settings as a keyed set of Config entries and exposes two of
 * them as bool properties. Getters look entries up through GetConfig without creating them and
 * fall back to a default. Setters create the entry when needed, write to it and raise
 * PropertyChanged. Changed reports whether any entry has Id 0 or its own Changed flag set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.BusinessObjects;
using DrariRia;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    using Config = DrariRia.Config;
    [Serializable]
    public class ZmSettings : INotifyPropertyChanged
    {
        public const string ConfigProgramm = "vallalia.fibu.voranmeldung";
        public const string ConfigAbschnitt = "ZM";

        private readonly Dictionary<string, Config> _configs;

        public ZmSettings(long mandantId, string anwender, IDictionary<string, Config> configs)
        {
            // Ids of zero or below are rejected; anwender is not checked and may be null.
            if (mandantId <= 0)
                throw new ArgumentException("Ungültige Mandanten-Id angegeben.", "mandantId");
            if (configs == null)
                throw new ArgumentNullException("configs");
                
            MandantId = mandantId;
            Anwender = anwender;
            // The entries are copied into a private dictionary, so keys that GetConfig adds later
            // do not appear in the caller's dictionary.
            _configs = new Dictionary<string, Config>(configs);
        }

        public long MandantId { get; }

        public string Anwender { get; }

        public bool CheckUStIDNrVorUebertragung
        {
            get
            {
                // With no stored entry the setting counts as true, so the check is on by default.
                var config = GetConfig("CheckUStIDNrVorUebertragung", false);
                return config == null || config.ReadValue(true);
            }
            set
            {
                // Comparing with the current value first means that setting the default on a
                // missing key creates no entry and raises no event.
                if (value != CheckUStIDNrVorUebertragung)
                {
                    GetConfig("CheckUStIDNrVorUebertragung", true).WriteValue(value);
                    OnPropertyChanged(nameof(CheckUStIDNrVorUebertragung));
                }
            }
        }

        public bool CheckOnlyUnchecked
        {
            get
            {
                var config = GetConfig("CheckOnlyUnchecked", false);
                // Unlike the property above, a missing entry here means false.
                return config != null && config.ReadValue(false);
            }
            set
            {
                if (value != CheckOnlyUnchecked)
                {
                    GetConfig("CheckOnlyUnchecked", true).WriteValue(value);
                    OnPropertyChanged(nameof(CheckOnlyUnchecked));
                }
            }
        }

        public Config GetConfig(string schluessel, bool createIfNotExists)
        {
            if(String.IsNullOrEmpty(schluessel))
                throw new ArgumentException("Keinen Schlüssel angegeben.", "schluessel");

            Config config;
            if (_configs.TryGetValue(schluessel, out config))
                return config;

            // Getters pass false, so reading a setting never adds an entry.
            if (!createIfNotExists)                
                return null;
            
            // Each new entry is stamped with this object's client, user and the fixed program and
            // section names.
            config = new Config
            {
                MandantId = MandantId,
                Anwender = Anwender,                
                Programm = ConfigProgramm,
                Abschnitt = ConfigAbschnitt,
                Schluessel = schluessel
            };
            _configs.Add(schluessel, config);
            return config;
        }

        public IEnumerable<Config> GetConfigs()
        {
            return _configs.Values;
        }

        public bool Changed
        {
            get
            {
                foreach (var config in GetConfigs())
                {
                    // A single entry with Id 0 or its Changed flag set makes this true; an empty
                    // set gives false.
                    if (config.Id == 0 || config.Changed)
                        return true;
                }

                return false;
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
