/*
 * Holds user interface options as properties that bindings can observe, with one model object per
 * managed thread registered in the shared Instances table. The values are shared, not per
 * instance: they live in static fields or in Settings.Default, so setting a property through any
 * instance changes it for all. OnPropertyChanged broadcasts each change to every registered
 * instance, so bindings on each thread's model are notified. Some setters also persist through
 * Settings.Default.Save and log a ConfigurationException instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Threading;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui.Properties;

namespace Vallalia.Common.Ui.Models
{
    /// <summary>
    /// Looks up the model for the calling thread under the Instances lock and creates and registers
    /// one if none exists, so repeated constructions on one thread yield the same model.
    /// </summary>
    public sealed class CommonOptionsModelAccess
    {
        public CommonOptionsModelAccess()
        {
            lock (CommonOptionsModel.Instances)
            {
                if (CommonOptionsModel.Instances.TryGetValue(Thread.CurrentThread.ManagedThreadId, out var inst))
                {
                    Instance = inst;
                }
                else
                {
                    CommonOptionsModel.Instances[Thread.CurrentThread.ManagedThreadId] = Instance = new CommonOptionsModel();
                }
            }

        }

        public CommonOptionsModel Instance { get; }
    }
    public sealed class CommonOptionsModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Caches the model of whichever thread asks first; later calls from other threads get that
        /// same object, not their own per-thread model.
        /// </summary>
        public static CommonOptionsModel Instance => _instance ?? (_instance = new CommonOptionsModelAccess().Instance);

        private static Theme _currentTheme;
        private static bool _isOptionsVisible;
        private static CommonOptionsModel _instance;

        /// <summary>
        /// Keyed by ManagedThreadId and read under a lock on this dictionary itself.
        /// </summary>
        internal static readonly Dictionary<int, CommonOptionsModel> Instances = new Dictionary<int, CommonOptionsModel>();

        static CommonOptionsModel()
        {
            Trace.TraceInformation($"Static {nameof(CommonOptionsModel)} on Thread {Thread.CurrentThread.ManagedThreadId}");
            _currentTheme = Theme.Default;
        }

        internal CommonOptionsModel()
        {
            Trace.TraceInformation($"Create {nameof(CommonOptionsModel)} on Thread {Thread.CurrentThread.ManagedThreadId}");
        }

        public ObservableCollection<Theme> ThemeColors => Themes.ThemeColors;

        public Theme CurrentTheme
        {
            // The setter discards its value, so bindings leave the theme at Theme.Default from the
            // static constructor.
            get => _currentTheme;
            // ReSharper disable once ValueParameterNotUsed
            set {}
        }

        public bool BuchhalterischeDezimalstellen
        {
            get => Settings.Default.BuchhalterischeDezimalstellen;
            set
            {
                // An unchanged value returns early, so it neither notifies nor writes the settings
                // file.
                if (value == Settings.Default.BuchhalterischeDezimalstellen)
                {
                    return;
                }

                Settings.Default.BuchhalterischeDezimalstellen = value;
                // Listeners are notified before saving, so they see the new value even if Save
                // fails; the value then stays changed in memory only.
                OnPropertyChanged(nameof(BuchhalterischeDezimalstellen));

                try
                {
                    Settings.Default.Save();
                }
                catch (ConfigurationException e)
                {
                    Trace.TraceError($"error: Einstellung {nameof(BuchhalterischeDezimalstellen)} konnten nicht gespeichert werden: {e.Formatted()}");
                }
            }
        }

        /// <summary>
        /// Static, so the flag is shared by all per-thread models; it is not persisted.
        /// </summary>
        private static bool _showBuchhalterischeDezimalstellen = true;

        public bool ShowBuchhalterischeDezimalstellen
        {
            get => _showBuchhalterischeDezimalstellen;
            set
            {
                if (_showBuchhalterischeDezimalstellen == value)
                {
                    return;
                }

                _showBuchhalterischeDezimalstellen = value;
                OnPropertyChanged(nameof(ShowBuchhalterischeDezimalstellen));
            }
        }

        public bool BuchungFelderAutoSelect
        {
            get => Settings.Default.BuchungFelderAutoSelect;
            set
            {
                if (value == Settings.Default.BuchungFelderAutoSelect)
                {
                    return;
                }

                Settings.Default.BuchungFelderAutoSelect = value;
                OnPropertyChanged(nameof(BuchungFelderAutoSelect));

                try
                {
                    Settings.Default.Save();
                }
                catch (ConfigurationException e)
                {
                    Trace.TraceError($"error: Einstellung {nameof(BuchungFelderAutoSelect)} konnten nicht gespeichert werden: {e.Formatted()}");
                }
            }
        }

        private static bool _showBuchungFelderAutoSelect = true;

        public bool ShowBuchungFelderAutoSelect
        {
            get => _showBuchungFelderAutoSelect;
            set
            {
                if (_showBuchungFelderAutoSelect == value)
                {
                    return;
                }

                _showBuchungFelderAutoSelect = value;
                OnPropertyChanged(nameof(ShowBuchungFelderAutoSelect));
            }
        }

        [Obsolete("Wird nicht mehr unterstützt! Liefert standardmäßig false")]
        public bool WenigerRueckfrageDialoge
        {
            // Always reads false and ignores writes.
            get => false;
            // ReSharper disable once ValueParameterNotUsed
            set { }
        }

        public bool IsOptionsVisible
        {
            get => _isOptionsVisible;
            set
            {
                if (_isOptionsVisible == value)
                {
                    return;
                }

                _isOptionsVisible = value;
                OnPropertyChanged(nameof(IsOptionsVisible));
            }
        }

        public bool IsUnlocked
        {
            get => false;
            // ReSharper disable once ValueParameterNotUsed
            set
            {
            }
        }

        public bool NeoMsgBox {
            get => Settings.Default.NeoMsgBox;
            set
            {
                if (Settings.Default.NeoMsgBox == value)
                {
                    return;
                }

                Settings.Default.NeoMsgBox = value;
                OnPropertyChanged(nameof(NeoMsgBox));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        private static void OnPropertyChanged(string propertyName)
        {
            // Copies the registered models under the lock and raises the events after releasing
            // it, so a handler that creates a model for its own thread can take the lock without
            // deadlock. Handlers run on the thread that made the change, even for models created
            // on other threads.
            List<CommonOptionsModel> models;
            lock (Instances)
            {
                models = new List<CommonOptionsModel>(Instances.Values);
            }
            foreach (var m in models)
            {
                m.RaisePropertyChanged(propertyName);
            }
        }
        /// <summary>
        /// Raises the event for this one instance; OnPropertyChanged calls it for each model.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
