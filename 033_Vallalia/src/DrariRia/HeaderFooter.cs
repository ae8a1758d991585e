using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Collections.ObjectModel;
using System.Globalization;
using Vallalia;

namespace DrariRia
{
    /// <summary>Kopf-/Fußzeile.</summary>
    [Serializable]
    public class HeaderFooter : HeaderFooterBase, IHeaderFooter
    {
        /// <summary>
        /// A box text is stored as the RTF part, optionally followed by one trailer of the form
        /// |{zusatzInfo}|. ParseBoxText and CreateBoxText both depend on these two tags, so
        /// changing them makes existing box texts unreadable.
        /// </summary>
        const string tagBegin = "|{";
        const string tagEnd = "}|";

        readonly Dictionary<string, HeaderFooterLanguage> languages;
        
        /// <summary>Erzeugt eine neue Instanz</summary>
        public HeaderFooter() : base()
        {
            // Culture names are keys compared without regard to case, so "de-DE" and "de-de"
            // address the same language entry.
            this.languages = new Dictionary<string, HeaderFooterLanguage>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Gets or sets a value indicating whether the <see cref="Languages"/>-Property is loaded or not. Used in Reporting only.</summary>
        public bool LanguagesLoaded { get; set; }

        /// <summary>The HeaderFooter Box Type.</summary>
        public override HeaderFooterBoxes BoxTyp
        {
            get { return base.BoxTyp; }
            set
            {
                if (base.BoxTyp != value)
                {
                    base.BoxTyp = value;

                    // The widths are checked only when the type actually changes to Three. Width
                    // changes made later are not checked here.
                    if (value == HeaderFooterBoxes.Three)
                    {
                        // The widths are fractions of the full width. With three boxes, left and
                        // right together may not exceed 1. For example, 0.6 + 0.5 = 1.1 triggers
                        // the reset to 0.3 + 0.3, which leaves 0.4 for the middle box.
                        if (this.WidthBoxLeft + this.WidthBoxRight > 1M)
                        {
                            this.WidthBoxLeft = 0.3M;
                            this.WidthBoxRight = 0.3M;
                        }
                    }
                }
            }
        }

        /// <summary>Gets or sets the RTF (formatted) text of the left box. It does not include contents of <see cref="BoxLeft"/> that is not RTF.</summary>
        public string RtfLeft
        {
            get
            {
                string zusatzInfo;
                string rtf;
                ParseBoxText(this.BoxLeft, out rtf, out zusatzInfo);
                return rtf;
            }
            set
            {
                string zusatzInfo;
                string rtf;
                // The box is parsed first so that the image trailer already stored is kept. Only
                // the RTF part is replaced.
                ParseBoxText(this.BoxLeft, out rtf, out zusatzInfo);
                this.BoxLeft = CreateBoxText(value, zusatzInfo);
            }
        }

        /// <summary>Gets or sets the RTF (formatted) text of the middle box. It does not include contents of <see cref="BoxMiddle"/> that is not RTF.</summary>
        public string RtfMiddle
        {
            get
            {
                string zusatzInfo;
                string rtf;
                ParseBoxText(this.BoxMiddle, out rtf, out zusatzInfo);
                return rtf;
            }
            set
            {
                string zusatzInfo;
                string rtf;
                // The existing zusatzInfo is carried over unchanged, and the new RTF is trimmed by
                // CreateBoxText.
                ParseBoxText(this.BoxMiddle, out rtf, out zusatzInfo);
                this.BoxMiddle = CreateBoxText(value, zusatzInfo);
            }
        }

        /// <summary>Gets or sets the RTF (formatted) text of the right box. It does not include contents of <see cref="BoxRight"/> that is not RTF.</summary>
        public string RtfRight
        {
            get
            {
                string zusatzInfo;
                string rtf;
                ParseBoxText(this.BoxRight, out rtf, out zusatzInfo);
                return rtf;
            }
            set
            {
                string zusatzInfo;
                string rtf;
                // The images of the right box survive because their trailer is reattached after
                // the new RTF.
                ParseBoxText(this.BoxRight, out rtf, out zusatzInfo);
                this.BoxRight = CreateBoxText(value, zusatzInfo);
            }
        }

        /// <summary>Liefert die <see cref="IHeaderFooter"/>, die für diese Sprache gilt.</summary>
        public IHeaderFooter GetHeaderFooter(CultureInfo languageCulture)
        {
            HeaderFooterLanguage language;

            // A null culture, or one without an entry, falls back to this object itself, so
            // callers always get a usable header/footer.
            return languageCulture == null || !languages.TryGetValue(languageCulture.Name, out language) ? 
                (IHeaderFooter)this : language;
        }

        /// <summary>Gibt <see cref="HeaderFooterLanguage"/> für die Culture zurück.</summary>
        /// <param name="languageCulture">Die Culture zu der Erweiterungsinformationen <see cref="HeaderFooterLanguage"/> abgefragt wird.</param>
        /// <param name="createIfNotExists">True, wenn die Erweiterungsinformation bei fehle erzeugt werden soll, falses wenn nur abgefragt werden soll.</param>
        /// <returns>Erweiterungsinformationen von HeaderFooter für die angegebene Sprache wenn vorhanden, falls nicht und create=false null.</returns>
        /// <exception cref="ArgumentNullException">languageCulture.</exception>
        public HeaderFooterLanguage GetLanguage(CultureInfo languageCulture, bool createIfNotExists)
        {
            if (languageCulture == null)
                throw new ArgumentNullException(nameof(languageCulture));

            HeaderFooterLanguage language;
            // An entry is created only when none exists and createIfNotExists is true. Otherwise
            // the result is null when the entry is missing.
            if (!languages.TryGetValue(languageCulture.Name, out language) && createIfNotExists)
            {
                // The new entry is linked back to this object before it is stored, so it never
                // sits in the dictionary without its owner.
                language = new HeaderFooterLanguage() { HeaderFooter = this, CultureName = languageCulture.Name };
                languages.Add(language.CultureName, language);
            }

            return language;
        }

        /// <summary>Entfernt die <see cref="HeaderFooterLanguage"/> für die angegebene Sprache.</summary>
        /// <param name="languageCulture">Die Culture zu der Erweiterungsinformationen <see cref="HeaderFooterLanguage"/> entfernt werden sollen.</param>
        /// <returns>True wenn ein Eintrag entfernt wurde, sonst false</returns>
        /// <exception cref="ArgumentNullException">languageCulture.</exception>
        public bool RemoveLanguage(CultureInfo languageCulture)
        {
            if (languageCulture == null)
                throw new ArgumentNullException(nameof(languageCulture));

            // Returns false when no entry existed for that culture name. This is not an error.
            return languages.Remove(languageCulture.Name);
        }

        /// <summary>Sets all languages. Danger zone.</summary>
        /// <param name="collection">The collection to get from database.</param>
        [Obsolete("Nur für DB Laden gedacht.")]
        internal void SetAllLanguages(IEnumerable<HeaderFooterLanguage> collection)
        {
            if (collection == null)
                throw new ArgumentNullException(nameof(collection));

            // Existing entries are dropped first. If a later item fails the Id check, the
            // dictionary is left holding only the items added before it.
            languages.Clear();
            foreach (var item in collection)
            {
                // Every item must belong to this header/footer by Id. A single mismatch aborts the
                // whole load with an exception.
                if (item.HeaderFooterId != this.Id)
                    throw new ArgumentException("Mindest bei einer Sprachangabe passt die Kopf-/Fußzeile nicht.", nameof(collection));

                ((ISupportInitialize)item).BeginInit(); // Muss unbedingt (!) dazwischen diese Children aktiviert sein, sonst probleme in Cache-Design: In Rptport wurde einmal null gefunden und damit gecrasht.
                item.HeaderFooter = this;
                ((ISupportInitialize)item).EndInit();

                // Add throws on a duplicate culture name, compared without regard to case, so the
                // collection must hold each language once.
                languages.Add(item.CultureName, item);
            }
        }

        /// <summary>Liefert ein <see cref="IEnumerable{Language}"/>-Objekt, dass alle Sprachabhängige Einstellungen für diese Kopf-/Fußzeile enthält.</summary>
        public IEnumerable<HeaderFooterLanguage> GetAllLanguages()
        {
            // Values is a live view of the dictionary, so later changes to the languages show up
            // in it.
            return languages != null ? (IEnumerable<HeaderFooterLanguage>)languages.Values : Array.Empty<HeaderFooterLanguage>();
        }

        public ReadOnlyCollection<HeaderFooterImage> GetImagesLeft()
        {
            // Only the trailer is needed here. The RTF part is discarded.
            ParseBoxText(this.BoxLeft, out var rtf, out var zusatzInfo);
            return GetBoxImages(zusatzInfo);
        }

        public ReadOnlyCollection<HeaderFooterImage> GetImagesMiddle()
        {
            ParseBoxText(this.BoxMiddle, out var rtf, out var zusatzInfo);
            return GetBoxImages(zusatzInfo);
        }

        public ReadOnlyCollection<HeaderFooterImage> GetImagesRight()
        {
            ParseBoxText(this.BoxRight, out var rtf, out var zusatzInfo);
            return GetBoxImages(zusatzInfo);
        }

        public void SetImagesLeft(IEnumerable<HeaderFooterImage> images)
        {
            ParseBoxText(this.BoxLeft, out var rtf, out var zusatzInfo);
            // All images of the box are replaced by the given ones, while the RTF part is kept. A
            // null or empty sequence removes the trailer entirely.
            this.BoxLeft = CreateBoxText(rtf, CreateBoxImageText(images));
        }

        public void SetImagesMiddle(IEnumerable<HeaderFooterImage> images)
        {
            ParseBoxText(this.BoxMiddle, out var rtf, out var zusatzInfo);
            this.BoxMiddle = CreateBoxText(rtf, CreateBoxImageText(images));
        }

        public void SetImagesRight(IEnumerable<HeaderFooterImage> images)
        {
            ParseBoxText(this.BoxRight, out var rtf, out var zusatzInfo);
            this.BoxRight = CreateBoxText(rtf, CreateBoxImageText(images));
        }

        internal static void ParseBoxText(string boxText, out string rtf, out string zusatzInfo)
        {
            // Interpolation turns null into an empty string, so null and whitespace-only boxes
            // give two empty parts.
            var text = $"{boxText}".Trim();
            if (string.IsNullOrEmpty(text))
            {
                rtf = string.Empty;
                zusatzInfo = string.Empty;
            }
            else if (!text.EndsWith(tagEnd))
            {
                rtf = text;
                zusatzInfo = string.Empty;
            }
            else
            {
                // The last begin tag is used, so any earlier "|{" inside the RTF stays part of the
                // RTF. For example, "abc|{1;2;a.png}|" gives rtf "abc" and zusatzInfo "1;2;a.png".
                var index = text.LastIndexOf(tagBegin);
                if (index > -1)
                {
                    rtf = index == 0 ? string.Empty : text.Substring(0, index).Trim();
                    // The trailer is taken without both tags and without further trimming.
                    zusatzInfo = text.Substring(index + tagBegin.Length, text.Length - (index + tagBegin.Length) - tagEnd.Length);
                }
                else
                {
                    // When the end tag is present but the begin tag is missing, both parts come
                    // back empty. A following setter then writes only the new content.
                    rtf = string.Empty;
                    zusatzInfo = string.Empty;
                    Trace.TraceWarning("Box Text mit EndTag für Zusatzinfo aber ohne BeginTag");
                }
            }
        }

        internal static string CreateBoxText(string rtf, string zusatzInfo)
        {
            rtf = $"{rtf}".Trim();
            zusatzInfo = $"{zusatzInfo}".Trim();
            var text = rtf;
            if (!string.IsNullOrEmpty(zusatzInfo))
            {
                // Tags are appended only for a non-empty trailer, so a box without images stays
                // plain RTF.
                text += tagBegin + zusatzInfo + tagEnd;
            }
            
            return text;
        }

        internal static ReadOnlyCollection<HeaderFooterImage> GetBoxImages(string zusatzInfo)
        {
            var text = $"{zusatzInfo}";
            var list = new List<HeaderFooterImage>();
            if (string.IsNullOrEmpty(text))
                return list.AsReadOnly();

            // Entries are separated by '|'. Each entry reads x;y;filename with an optional ?flag,
            // as in "10;20;logo.png?1".
            foreach (var part in text.Split('|'))
            {
                // The split is limited to 3 parts, so a filename containing ';' stays whole.
                // Entries with fewer parts, or with a non-numeric x or y, are skipped silently.
                String[] values = part.Split(new char[] { ';' }, 3);
                if (values.Length == 3 &&
                    float.TryParse(values[0].Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var x) &&
                    float.TryParse(values[1].Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var y))
                {
                    // x;y;Dateiname?Flag|...
                    string filename = values[2].Trim();

                    // Abwärtskompatibilität: WithPrintDpiFromImage
                    values = filename.Split(new char[] { '?' });
                    // Split always returns at least one element, so this keeps the text before the
                    // first '?'.
                    if (values.Length > 0)
                        filename = values[0];

                    // Entries with an empty filename are dropped.
                    if (!string.IsNullOrEmpty(filename))
                    {
                        bool withDpi = false;
                        // Only the flag value 1 enables the image DPI. A missing flag, as in older
                        // texts without '?', or any other number leaves it off.
                        if (values.Length > 1 && int.TryParse(values[1], out var flag))
                            withDpi = flag == 1;

                        // Neues Objekt erzeugen und dem Element anfügen
                        var headerFooterImage = new HeaderFooterImage(new PointF(x, y), filename) { WithPrintDpiFromImage = withDpi };
                        list.Add(headerFooterImage);
                    }
                }
            }

            return list.AsReadOnly();
        }

        internal static string CreateBoxImageText(IEnumerable<HeaderFooterImage> images)
        {
            StringBuilder sb = new StringBuilder();
            bool first = true;
            // A null sequence yields an empty string, and CreateBoxText then omits the trailer.
            foreach (HeaderFooterImage image in images ?? Array.Empty<HeaderFooterImage>())
            {
                if (!first)
                    sb.Append("|");

                // The flag is always written, as 1 or 0, so the written text round-trips through
                // GetBoxImages.
                sb.Append($"{image.LocationPercentage.X};{image.LocationPercentage.Y};{image.FileName}?{(image.WithPrintDpiFromImage ? "1" : "0")}");
                first = false;
            }
            return sb.ToString();
        }
    }

    /// <summary>Represents an image in the <see cref="HeaderFooter.BoxLeft"/>/<see cref="HeaderFooter.BoxMiddle"/>/<see cref="HeaderFooter.BoxRight"/> text of <see cref="HeaderFooter"/>.</summary>
    [Serializable]
    public sealed class HeaderFooterImage
    {
        PointF locationPercentage;
        readonly string fileName;
        bool withPrintDpiFromImage;

        /// <summary>Erzeugt eine neue Instanz.</summary>
        /// <param name="locationPercentage">The Relative/Percentage location (px right from left, px down from top; in content area).</param>
        /// <param name="fileName">The filename of the image.</param>
        public HeaderFooterImage(PointF locationPercentage, string fileName)
        {
            // Only the location can change later. The filename is fixed at construction.
            this.locationPercentage = locationPercentage;
            this.fileName = fileName;
        }

        /// <summary>The Relative/Percentage location (px right from left, px down from top; in content area).</summary>
        public PointF LocationPercentage { get { return this.locationPercentage; } set { this.locationPercentage = value; } }

        /// <summary>The filename of the image.</summary>
        public string FileName { get { return this.fileName; } }

        /// <summary>Use the <see cref="Image.HorizontalResolution"/>/<see cref="Image.VerticalResolution"/> for printing.<para>If toggled user can do custom zoom in the designer using the kind of unit (default: <see cref="GraphicsUnit.Pixel"/>).</para></summary>
        public bool WithPrintDpiFromImage { get { return this.withPrintDpiFromImage; } set { this.withPrintDpiFromImage = value; } }
    }
}
