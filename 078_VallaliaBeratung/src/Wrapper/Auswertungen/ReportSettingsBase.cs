/*
 * Wraps a settings object from the library assembly returned by ReportManager.GetAssemblyLib and
 * exposes its page, font and language settings as typed properties. The constructor resolves the
 * inner type by name and caches one PropertyInfo for each exposed property plus the
 * ClearHeaderFooter method, so each accessor is a single reflective get or set on the held object.
 * The internal Parse and Create methods instead look up their inner method on every call by exact
 * parameter types and pass settings in and out as compressed strings. RefObject and RefObjectType
 * expose the held object and its type for code that must hand them back to the library.
 */
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Reflection;

namespace Vallalia.Beratung.Wrapper.Auswertungen
{
    /// <summary>
    /// Verkapselt die Vallalia.Rechnungswesen.ReportSettingsBase-Klasse.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class ReportSettingsBase
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der ReportSettingsBase-Klasse.
        /// </summary>
        /// <param name="refObject">Interner Wert.</param>
        internal ReportSettingsBase(object refObject)
        {
            // Only null is rejected here; the object is stored untyped, and every later reflective
            // call expects it to be an instance of the type resolved below.
            if (refObject == null) throw new ArgumentNullException("refObject");
            Assembly assemblyLib = ReportManager.GetAssemblyLib();

            this.refObject = refObject;
            // The type is resolved by name from the library assembly, not from
            // refObject.GetType(), so all lookups below use that type's public instance members.
            this.refObjectType = assemblyLib.GetType("Vallalia.Rechnungswesen.ReportSettingsBase");

            // Each PropertyInfo is fetched once here and reused by both accessors of the matching
            // property, so reads and writes need no name lookup.
            this.refPropFontName = refObjectType.GetProperty("FontName", BindingFlags.Instance|BindingFlags.Public);

            this.refPropFontSize = refObjectType.GetProperty("FontSize", BindingFlags.Instance|BindingFlags.Public);

            this.refPropPaperKind = refObjectType.GetProperty("PaperKind", BindingFlags.Instance|BindingFlags.Public);

            this.refPropPageHeight = refObjectType.GetProperty("PageHeight", BindingFlags.Instance|BindingFlags.Public);

            this.refPropPageWidth = refObjectType.GetProperty("PageWidth", BindingFlags.Instance|BindingFlags.Public);

            this.refPropLandscape = refObjectType.GetProperty("Landscape", BindingFlags.Instance|BindingFlags.Public);

            this.refPropMarginLeft = refObjectType.GetProperty("MarginLeft", BindingFlags.Instance|BindingFlags.Public);

            this.refPropMarginRight = refObjectType.GetProperty("MarginRight", BindingFlags.Instance|BindingFlags.Public);

            this.refPropMarginTop = refObjectType.GetProperty("MarginTop", BindingFlags.Instance|BindingFlags.Public);

            this.refPropMarginBottom = refObjectType.GetProperty("MarginBottom", BindingFlags.Instance|BindingFlags.Public);

            this.refPropLanguageCultureName = refObjectType.GetProperty("LanguageCultureName", BindingFlags.Instance|BindingFlags.Public);

            this.refPropKontenfremdbezeichnung = refObjectType.GetProperty("Kontenfremdbezeichnung", BindingFlags.Instance|BindingFlags.Public);

            // Cached like the properties; ClearHeaderFooter invokes it with no arguments.
            this.refMethClearHeaderFooter = refObjectType.GetMethod("ClearHeaderFooter", BindingFlags.Public|BindingFlags.Instance);
         }

        /// <summary>
        /// Der Name der Schriftart.
        /// </summary>
        public string FontName
        {
            // The as-cast returns null both for a null inner value and for a value that is not a
            // string.
            get { return refPropFontName.GetValue(refObject, null) as string; }
            set { refPropFontName.SetValue(refObject, value, null); }
        }

        /// <summary>
        /// Die Größe der Schrift.
        /// </summary>
        public float FontSize
        {
            // Getters unbox the returned object directly, so each inner property has to return
            // exactly the wrapper's type, here float; a boxed double, for example, would throw
            // InvalidCastException.
            get { return (float)refPropFontSize.GetValue(refObject, null); }
            set { refPropFontSize.SetValue(refObject, value, null); }
        }

        /// <summary>
        /// Das Papierformat.
        /// </summary>
        public PaperKind PaperKind
        {
            // The boxed inner value is cast to the System.Drawing.Printing PaperKind enum, and a
            // set passes the enum value through SetValue unchanged.
            get { return (PaperKind)refPropPaperKind.GetValue(refObject, null); }
            set { refPropPaperKind.SetValue(refObject, value, null); }
        }

        /// <summary>
        /// Die Höhe der Seite in Hundertstel Zoll.
        /// </summary>
        public int PageHeight
        {
            get { return (int)refPropPageHeight.GetValue(refObject, null); }
            set { refPropPageHeight.SetValue(refObject, value, null); }
        }

        /// <summary>
        /// Die Breite der Seite in Hundertstel Zoll.
        /// </summary>
        public int PageWidth
        {
            get { return (int)refPropPageWidth.GetValue(refObject, null); }
            set { refPropPageWidth.SetValue(refObject, value, null); }
        }

        /// <summary>
        /// Die Ausrichtung der Seite.
        /// </summary>
        public bool Landscape
        {
            get { return (bool)refPropLandscape.GetValue(refObject, null); }
            set { refPropLandscape.SetValue(refObject, value, null); }
        }

        /// <summary>
        /// Der linke Rand in Hundertstel Zoll.
        /// </summary>
        public int MarginLeft
        {
            get { return (int)refPropMarginLeft.GetValue(refObject, null); }
            set { refPropMarginLeft.SetValue(refObject, value, null); }
        }

        /// <summary>
        /// Der rechte Rand in Hundertstel Zoll.
        /// </summary>
        public int MarginRight
        {
            get { return (int)refPropMarginRight.GetValue(refObject, null); }
            set { refPropMarginRight.SetValue(refObject, value, null); }
        }

        /// <summary>
        /// Der obere Rand in Hundertstel Zoll.
        /// </summary>
        public int MarginTop
        {
            get { return (int)refPropMarginTop.GetValue(refObject, null); }
            set { refPropMarginTop.SetValue(refObject, value, null); }
        }

        /// <summary>
        /// Der untere Rand in Hundertstel Zoll.
        /// </summary>
        public int MarginBottom
        {
            get { return (int)refPropMarginBottom.GetValue(refObject, null); }
            set { refPropMarginBottom.SetValue(refObject, value, null); }
        }

        /// <summary>
        /// Die Kultur für die Zahlenformatierung.
        /// </summary>
        public string LanguageCultureName
        {
            get { return refPropLanguageCultureName.GetValue(refObject, null) as string; }
            set { refPropLanguageCultureName.SetValue(refObject, value, null); }
        }

        /// <summary>
        /// Kontenfremdbezeichnungen verwenden.
        /// </summary>
        public bool Kontenfremdbezeichnung
        {
            get { return (bool)refPropKontenfremdbezeichnung.GetValue(refObject, null); }
            set { refPropKontenfremdbezeichnung.SetValue(refObject, value, null); }
        }

        /// <summary>
        /// Entfernt alle Seitenkopf- bzw. -fußzeilen.
        /// </summary>
        public void ClearHeaderFooter()
        {
            // Passing null as the argument array calls the inner parameterless method; its return
            // value, if any, is discarded.
            refMethClearHeaderFooter.Invoke(refObject, null);
        }

        /// <summary>
        /// Extrahiert allgemeine Einstellungen.
        /// </summary>
        /// <param name="baseString">Komprimierte Daten.</param>
        internal void ParseBaseSettings(string baseString)
        {
            // Unlike the cached members, this method is looked up on every call by its
            // single-string signature; the string reaches the inner method unchecked, and nothing
            // is returned.
            MethodInfo miParseBaseSettings = refObjectType.GetMethod("ParseBaseSettings", new Type[]{typeof(string)});
            miParseBaseSettings.Invoke(refObject, new object[]{baseString});
        }

        /// <summary>
        /// Komprimiert allgemeine Einstellungen.
        /// </summary>
        /// <param name="withPrinterSettings">Gibt an, ob die Druckereinstellungen mitkomprimiert werden sollen.</param>
        /// <param name="withPageSettings">Gibt an, ob die Papier- und Seitenrandeinstellungen mitkomprimiert werden sollen.</param>
        /// <param name="withFontSettings">Gibt an, ob die Zeichensatzeinstellungen mitkomprimiert werden sollen.</param>
        /// <returns>Komprimierte Daten.</returns>
        internal string CreateBaseSettings(bool withPrinterSettings, bool withPageSettings, bool withFontSettings)
        {
            // The three flags decide which groups go into the result; e.g. (false, true, false)
            // asks only for page and margin settings. The as-cast yields null if the inner method
            // returns null or a non-string.
            MethodInfo miCreateBaseSettings = refObjectType.GetMethod("CreateBaseSettings", new Type[]{typeof(bool), typeof(bool), typeof(bool)});
            return miCreateBaseSettings.Invoke(refObject, new object[]{withPrinterSettings, withPageSettings, withFontSettings}) as string;
        }

        /// <summary>
        /// Extrahiert geerbte Einstellungen.
        /// </summary>
        /// <param name="inhString">Komprimierte Daten.</param>
        internal void ParseInheritedSettings(string inhString)
        {
            // Follows the same pattern as ParseBaseSettings for the inherited group: a one-string
            // overload, looked up per call, with the inner method's result ignored.
            MethodInfo miParseInheritedSettings = refObjectType.GetMethod("ParseInheritedSettings", new Type[]{typeof(string)});
            miParseInheritedSettings.Invoke(refObject, new object[]{inhString});
        }

        /// <summary>
        /// Komprimiert geerbte Einstellungen.
        /// </summary>
        /// <returns>Komprimierte Daten.</returns>
        internal string CreateInheritedSettings()
        {
            // An empty Type array selects the parameterless overload, and the empty argument array
            // matches it; the as-cast returns null for a null or non-string result.
            MethodInfo miCreateInheritedSettings = refObjectType.GetMethod("CreateInheritedSettings", new Type[0]{});
            return miCreateInheritedSettings.Invoke(refObject, new object[0]{}) as string;
        }

        #region Statischer Verweis

        /// <summary>
        /// Held as object because its type is only known through reflection; readonly, so each
        /// wrapper stays bound to the one inner object it was created with.
        /// </summary>
        private readonly object refObject;
        private readonly Type refObjectType;

        /// <summary>
        /// Das interne Objekt.
        /// </summary>
        internal object RefObject
        {
            get
            {
                return refObject;
            }
        }

        /// <summary>
        /// Der Typ des internen Objekts.
        /// </summary>
        internal Type RefObjectType
        {
            get
            {
                return refObjectType;
            }
        }

        #endregion
        #region Properties

        // Gliedereigenschaften
        private readonly PropertyInfo refPropFontName;
        /// <summary>
        /// Every field in this group is set once in the constructor and may be null if the inner
        /// type has no public instance property of that name.
        /// </summary>
        private readonly PropertyInfo refPropFontSize;
        private readonly PropertyInfo refPropPaperKind;
        private readonly PropertyInfo refPropPageHeight;
        private readonly PropertyInfo refPropPageWidth;
        private readonly PropertyInfo refPropLandscape;
        private readonly PropertyInfo refPropMarginLeft;
        private readonly PropertyInfo refPropMarginRight;
        private readonly PropertyInfo refPropMarginTop;
        private readonly PropertyInfo refPropMarginBottom;
        private readonly PropertyInfo refPropLanguageCultureName;
        private readonly PropertyInfo refPropKontenfremdbezeichnung;

        #endregion
        #region Methoden

        private readonly MethodInfo refMethClearHeaderFooter;

        #endregion
    }
}
