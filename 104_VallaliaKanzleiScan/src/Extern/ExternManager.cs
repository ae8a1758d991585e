using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Vallalia.Kanzlei.Scan.Properties;
using Microsoft.Win32;

namespace Vallalia.Kanzlei.Scan.Extern
{
    /// <summary>
    /// Remembers the last intake folder in HKCU\Software\vallalia\Vallalia.StapelScan and turns a
    /// folder's files into thumbnails.
    /// </summary>
    internal static class ExternManager
    {
        /// <summary>
        /// Bilddateien
        /// </summary>
        private static readonly List<string> ImageExtensions;

        /// <summary>
        /// Die Bildserweiterungen die Multi-Tiff Fähig sind.
        /// </summary>
        internal static readonly List<string> ImageExtensionsTiff;

        /// <summary>
        /// Registry-SubKey
        /// </summary>
        private const string RegistrySubKey = "Vallalia.StapelScan";

        /// <summary>
        /// Registry-Pfad
        /// </summary>
        private const string RegistryMainPath = @"Software\vallalia";

        /// <summary>
        /// Vollstaendiger Registry-Pfad
        /// </summary>
        private const string RegistrySubKeyPath = RegistryMainPath + @"\" + RegistrySubKey;

        /// <summary>
        /// Statischer Konstruktor
        /// </summary>
        static ExternManager()
        {
            // Variable(n) initialisieren.

            // Multi-Tiff fähige Bildformate.
            ImageExtensionsTiff = new List<string>(new[] { ".tif", ".tiff", ".jpg", ".jpeg", ".png", ".bmp" });

            // Alle Bildformate.
            ImageExtensions = new List<string>(ImageExtensionsTiff);
            // ".gif" and ".ico" are shown as images but are not accepted for the multi-TIFF.
            // Copying before AddRange keeps ImageExtensionsTiff unchanged.
            ImageExtensions.AddRange(new[] { ".gif", ".ico" });
        }

        /// <summary>
        /// Der letze Pfad der Dokumentenannahme.
        /// </summary>
        internal static string Externpath
        {
            get
            {
                // Returns empty when the key or the value is missing. A value stored with a
                // non-string registry type makes the cast throw.
                using (var rootKey = Registry.CurrentUser.OpenSubKey(RegistrySubKeyPath))
                    if (rootKey != null) return (string)rootKey.GetValue("ExternAllocPath", string.Empty);

                // per Default leer.
                return string.Empty;
            }
            set
            {
                // CreateSubKey opens the key writable or creates it. A null value is stored as
                // empty, so the getter reads it back as "not set".
                using (var rootKey = Registry.CurrentUser.CreateSubKey(RegistryMainPath))
                {
                    // SubKey erstellen.
                    var scanKey = rootKey.OpenSubKey(RegistrySubKey, true) ?? rootKey.CreateSubKey(RegistrySubKey);

                    using (scanKey)
                        scanKey.SetValue("ExternAllocPath", value ?? string.Empty);
                }
            }
        }

        /// <summary>
        /// Lädt die im aktuellen Ordner befindlichen Dateien in die ScanImages.
        /// </summary>
        public static List<StapelScanImage> LoadFiles(string directory)
        {
            var stapelScanImages = new List<StapelScanImage>();
            // GetAllowedFiles is an iterator, so its missing-directory check throws here, on the
            // first step of the loop, not when it is called.
            foreach (var item in GetAllowedFiles(directory))
                stapelScanImages.Add(new StapelScanImage(item, ThumbImage(item)));

            return stapelScanImages;
        }

        /// <summary>
        /// Liest die erlaubten Dateien des angegebenen Verzeichnisses aus.
        /// </summary>
        private static IEnumerable<string> GetAllowedFiles(string directory)
        {
            if (!System.IO.Directory.Exists(directory)) throw new ArgumentException("Das angegebene Verzeichnis existiert nicht.");

            // Only the top level is read, with no subfolders, in the order the file system
            // returns.
            var paths = System.IO.Directory.GetFiles(directory);
            // Files with an image extension that GDI+ cannot open are skipped. Files with any
            // other extension are always listed and get a drawn placeholder.
            foreach (var subitem in paths)
            {
                // Ist das gelesene ein Bild?
                if (IsImage(subitem))
                    try
                    {
                        // Es muss im Stande sein das Bild zu öffnen.
                        using (Image.FromFile(subitem)) { }
                    }
                    catch { continue; }

                yield return subitem;
            }
        }

        /// <summary>
        /// Erstellt ein Thumb-Image von einer Datei.
        /// </summary>
        /// <param name="file">Datei des Bildes</param>
        /// <returns>Das Thumb-Image</returns>
        internal static Image ThumbImage(string file)
        {
            // Includes the dot, e.g. ".pdf". It is empty for a name without an extension.
            var extension = Path.GetExtension(file);

            // Bild laden oder das Bild mit den Dateiformat malen.
            if (IsImage(file)) return ScanImageLoader.CreateThumbImage(file);

            using (var leer = new Bitmap(Resources.leer))
            {
                using (var g = Graphics.FromImage(leer))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    using (var brush = new SolidBrush(Color.Black))
                    {
                        // Dateiformat zeichnen.
                        var textSize = SizeF.Empty;
                        using (var font = new Font("Tahoma", 11f, FontStyle.Bold))
                        {
                            textSize = g.MeasureString(extension, font);
                            // Drawn at the bottom-left. With a 100 px high image and 18 px of
                            // text, the text starts at y = 82.
                            g.DrawString(extension, font, brush, 0f, leer.Height - textSize.Height);
                        }

                        // Dateiname zeichnen.
                        using (var font = new Font("Tahoma", 9f))
                        using (var format = new StringFormat())
                        {
                            format.Alignment = StringAlignment.Near;
                            format.LineAlignment = StringAlignment.Far;
                            format.FormatFlags = StringFormatFlags.LineLimit;

                            var buffer = 35;
                            // The name fills the band from y = 35 down to the extension text, e.g.
                            // 100 - 18 - 35 = 47 px. Far alignment keeps it directly above the
                            // extension, and LineLimit drops lines that would be cut.
                            g.DrawString(Path.GetFileNameWithoutExtension(file), font, brush, new Rectangle(0, buffer, leer.Width, leer.Height - (int)textSize.Height - buffer), format);
                        }
                    }
                    g.Flush();
                }

                return ScanImageLoader.CreateThumbImage(leer);
            }
        }

        /// <summary>
        /// Prüft ob die angegebene Datei ein Bildformat ist.
        /// </summary>
        /// <param name="file">Datei</param>
        /// <returns>Ageggebene Datei ist ein Bild</returns>
        private static bool IsImage(string file)
        {
            // Only the extension is checked, case-insensitively, so ".TIF" matches.
            return ImageExtensions.Exists(item => string.Equals(Path.GetExtension(file), item, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Prüft ob Dateityp erlaubt ist in den Tiff zu schreiben.
        /// </summary>
        /// <param name="file">Dateipfad oder Erweiterung.</param>
        /// <returns>Etscheidung ob die Datei in den Tiff geschrieben werden darf.</returns>
        internal static bool AllowedMultiTiff(string file)
        {
            // A bare extension needs its dot: "tif" yields no extension and is rejected.
            return ImageExtensionsTiff.Exists(item => string.Equals(Path.GetExtension(file), item, StringComparison.OrdinalIgnoreCase));
        }
    }
}
