/*
 * Captures each open WinForms form, then each WPF window, as a PNG in the temp folder, lazily
 * yielding the path of every capture that reports success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using Vallalia.Core.UI.Utils;

namespace Vallalia.Core.UI.Services
{
    /// <summary>
    /// Erstellung von Screenshots, die dem Support bei der Bearbeitung von gemeldeten Problemen helfen sollen.
    /// </summary>
    public sealed class ApplicationScreenshotProvider
    {
        public IEnumerable<string> GetApplicationScreenshotFiles()
        {
            // The doubled braces leave a {0:D2} placeholder after interpolation, so the timestamp
            // is fixed once while the index fills in, e.g. "_#03.png".
            string fileName = $"Screenshot_{DateTime.Now:yyyyMMdd-HHmmss}_#{{0:D2}}.png";
            string folderPath = Path.GetTempPath();
            int index = 0;
            foreach (Form form in System.Windows.Forms.Application.OpenForms)
            {
                // The index rises even when a capture fails, so yielded numbers may skip.
                string path = Path.Combine(folderPath, string.Format(fileName, ++index));
                if (form.CreateScreenshotFromWinForm(path))
                    yield return path;
            }

            // Without a WPF application, Current is null and an empty collection keeps the loop
            // valid.
            foreach (Window window in System.Windows.Application.Current?.Windows ?? new WindowCollection())
            {
                string path = Path.Combine(folderPath, string.Format(fileName, ++index));
                if (window.CreateScreenshotFromControl(path))
                    yield return path;
            }
        }
    }
}
