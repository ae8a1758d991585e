/*
 * Carries the content of one system message for display: identifier, title, remedy, text and help
 * topic, all fixed at construction, plus commands assigned afterwards and a settable DontShowAgain
 * flag.
 */
using System;
using System.Windows.Input;

namespace vallalia.workflow3.ui.Models
{
    internal sealed class SystemMessage
    {
        public SystemMessage(Guid guid, string title, string remedy, string message, string helptopic,
            bool displayHideCheckbox)
        {
            Guid = guid;
            Title = title;
            Remedy = remedy;
            Message = message;
            Helptopic = helptopic;
            DisplayHideCheckbox = displayHideCheckbox;
        }

        public Guid Guid { get; }
        public string Title { get; }
        public string Remedy { get; }

        public string Message { get; }
        public string Helptopic { get; }

        public bool DisplayHideCheckbox { get; }
        public ICommand RemoveMessageCommand { get; set; }
        public ICommand CopyMessageCommand { get; set; }
        public ICommand HelpCommand { get; set; }

        public bool DontShowAgain { get; set; }

        /// <summary>
        /// Fixed identifiers that code can compare with Guid to recognise these two messages.
        /// </summary>
        public static Guid NoTiffIFilter = Guid.Parse("{df3f47b0-7f2e-4666-9367-9eaf7350c421}");
        public static Guid DocumentReloadFailed = Guid.Parse("{4f0bcc59-1d65-4064-8027-33c23259936b}");
    }
}
