/*
 * Keeps per-window settings in a dictionary loaded from the JSON text in
 * PcSettings.Default.WindowSettings on first index access and written back as JSON by Save.
 * Indexing an unknown window name creates, stores and returns a new WindowSetting, so changes a
 * caller makes to it are included in the next Save.
 */
using System;
using System.Collections.Generic;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Properties;
using Newtonsoft.Json;

namespace Vallalia.Common.Ui.Models
{
    sealed class PcSettingsWindowSettingsPersistor : IWindowSettingsPersistor
    {
        private Dictionary<string, WindowSetting> _settings;

        public WindowSetting this[string windowName] {
            get
            {
                if (_settings == null)
                {
                    // A null result or any exception during parsing leaves an empty dictionary,
                    // and the next Save overwrites the stored text with it.
                    try
                    {
                        _settings = JsonConvert
                                      .DeserializeObject<Dictionary<string, WindowSetting>>(PcSettings.Default.WindowSettings) ??
                                  new Dictionary<string, WindowSetting>();
                    }
                    catch (Exception)
                    {
                        _settings = new Dictionary<string, WindowSetting>();
                    }
                }

                if (_settings.TryGetValue(windowName, out var setting))
                {
                    return setting;
                }

                setting = new WindowSetting();
                _settings[windowName] = setting;
                return setting;
            }
        }

        public void Save()
        {
            // If no window was ever indexed, the stored JSON is kept as it is, but PcSettings is
            // still saved.
            if (_settings != null)
            {
                PcSettings.Default.WindowSettings = JsonConvert.SerializeObject(_settings);
            }
            PcSettings.Default.Save();
        }
    }
}
