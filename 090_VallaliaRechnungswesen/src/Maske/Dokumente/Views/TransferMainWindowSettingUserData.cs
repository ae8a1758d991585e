/*
 * Keeps a window's pinned state in the UserData string of a WindowSetting. The constructor parses
 * the stored text, and each change of IsPinned writes the text back: "1;" when pinned and null
 * when not.
 */
using System;
using Vallalia.Common.Ui.Interfaces;
using Newtonsoft.Json;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.Views
{
    [Serializable]
    internal sealed class TransferMainWindowSettingUserData
    {
        internal TransferMainWindowSettingUserData(WindowSetting windowSetting)
        {
            WindowSetting = windowSetting ?? throw new ArgumentNullException(nameof(windowSetting));

            ParseWindowSettingUserDate();
        }

        internal WindowSetting WindowSetting { get; }

        bool isPinned;

        /// <summary>
        /// With IgnoreAndPopulate, false is left out when serializing, and a missing "I" reads as
        /// false.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [JsonProperty("I", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        public bool IsPinned
        {
            get { return isPinned; }
            set
            {
                if (isPinned != value)
                {
                    isPinned = value;
                    CreateWindowSettingUserDate();
                }
            }
        }

        private const string Isolator = ";";

        private void ParseWindowSettingUserDate()
        {
            if (string.IsNullOrEmpty(WindowSetting.UserData))
                return;

            var result = WindowSetting.UserData.Split(new string[] { Isolator }, StringSplitOptions.None);
            if (result.Length == 0)
                return;

            // Only the text before the first ";" is read. "1;" sets IsPinned, and its setter
            // writes the same "1;" back. Any other number leaves IsPinned false.
            if (int.TryParse(result[0], out var isPinnedValue))
                IsPinned = isPinnedValue == 1;
        }

        private void CreateWindowSettingUserDate()
        {
            if (!IsPinned)
            {
                WindowSetting.UserData = null;
                return;
            }

            var userData = string.Empty;

            if (IsPinned)
                userData += (IsPinned ? 1 : 0);

            userData += Isolator;

            WindowSetting.UserData = userData;
        }
    }
}
