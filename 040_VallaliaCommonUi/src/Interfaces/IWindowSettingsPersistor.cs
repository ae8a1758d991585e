using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Common.Ui.Interfaces
{
    /// <summary>
    /// Interface to persist window settings.
    /// </summary>
    public interface IWindowSettingsPersistor
    {
        /// <summary>
        /// Never returns null, even for an unknown window name.
        /// </summary>
        [NotNull]
        WindowSetting this[string windowName] { get; }

        /// <summary>
        /// Save underlying settings to a persistent storage.
        /// </summary>
        void Save();
    }
}
