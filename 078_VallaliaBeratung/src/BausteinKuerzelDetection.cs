using System;
using SpreadsheetGear.Windows.Forms;
using System.Windows.Forms;
using TXTextControl;
using Vallalia.Kanzlei.Text;

namespace Vallalia.Beratung
{

    /// <summary>
    /// Basisklasse für die verschiedenen Korrespondenztypen.
    /// Um eine weitere spezielle Implementierung zu schaffen, eine Subklasse dieser Klasse erstellen.
    /// </summary>
    public abstract class BausteinKuerzelDetection
    {
        private readonly string vallaliaLw;
        private bool enabled;
        private BausteinKuerzelCollection kuerzel;
        private Bausteintext selected;

        /// <summary>
        /// The internal constructor means only types in this assembly can derive from this class;
        /// callers outside obtain instances through the GetDetection factory methods below.
        /// </summary>
        internal BausteinKuerzelDetection(string vallaliaLw, BausteinKuerzelCollection kuerzel)
        {
            this.vallaliaLw = vallaliaLw;
            this.kuerzel = kuerzel;
            // New instances start enabled and react to CheckSelectBaustein at once.
            this.enabled = true;
        }

        /// <summary>
        /// Pfad zur VALLALIA-Partition
        /// </summary>
        public string VallaliaLw
        {
            get { return vallaliaLw; }
        }

        public BausteinKuerzelCollection Kuerzel
        {
            get { return kuerzel; }
        }

        /// <summary>
        /// Spezifiziert den Textyp der aktuellen Korrespondenz.
        /// </summary>
        public abstract TextTyp Texttyp
        {
            get;
        }

        /// <summary>
        /// Ruft den in der Korrespondenz angezeigten Text ab.
        /// </summary>
        public abstract string GetText();
        /// <summary>
        /// Initiiert die Suche nach einem Baustein an der Cursorposition.
        /// </summary>
        /// <param name="beginn">Der Ausgabe-Parameter bestimmt die Startposition des Bausteins, falls gefunden.</param>
        /// <param name="length">Der Ausgabe-Parameter bestimmt die Anzahl der Textzeichen des Bausteins, falls gefunden.</param>
        /// <param name="baustein">Der Ausgabe-Parameter bestimmt den gesuchten Baustein.</param>
        protected internal abstract bool CursorInBaustein(out int beginn, out int length, out Bausteintext baustein);

        /// <summary>
        /// Selektiert einen Textabschnitt im Korrespondenz-Dokument.
        /// </summary>
        protected internal abstract void SelectText(int start, int length);
        /// <summary>
        /// Ersetzt einen Text im Korrespondenz-Dokument.
        /// </summary>
        public abstract void ReplaceText(string text);

        /// <summary>
        /// Prüft, ob gerade ein Baustein selektiert ist.
        /// </summary>
        public abstract bool IsBausteinSelected();

        /// <summary>
        /// Falls ein Baustein gerade selektiert ist, wird dieser zurückgegeben.
        /// </summary>
        public virtual Bausteintext Selected
        {
            get { return selected; }
        }

        /// <summary>
        /// Wird bei Änderung der Auswahl im Korrespondenzdokument ausgelöst.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Gibt an, ob diese Instanz Ereignisse der Editier-Komponente überwacht.
        /// Falls false, kann die Instanz verworfen werden.
        /// </summary>
        public virtual bool Enabled
        {
            get { return enabled; }
            set { this.enabled = value; }
        }

        /// <summary>
        /// Baustein erkennen an aktueller Cursorposition im Editier-Feld.
        /// </summary>
        public virtual void CheckSelectBaustein()
        {
            // While disabled, nothing is searched or selected, no event is raised and Selected
            // keeps its previous value.
            if (Enabled)
            {
                int start;
                int length;
                // CursorInBaustein writes straight into the selected field, so Selected is
                // replaced on every enabled check, including when no block is found.
                if (CursorInBaustein(out start, out length, out selected))
                    SelectText(start, length);
                // Raised after every enabled check, whether or not a block was found and selected,
                // so handlers must read Selected rather than assume a hit.
                OnSelectionChanged(EventArgs.Empty);
            }
        }

        public static BausteinKuerzelDetection GetDetectionSsg(string vallaliaLw, WorkbookView workbookView, BausteinKuerzelCollection kuerzel)
        {
            return new BausteinKuerzelDetectionSsg(vallaliaLw, workbookView, kuerzel);
        }

        /// <summary>
        /// With error set to true, any call to this overload fails to compile; it stays only to
        /// point old callers at the replacement.
        /// </summary>
        [Obsolete("GetDetectionRtfBox verwenden.", true)]
        public static BausteinKuerzelDetection GetDetection(string vallaliaLw, RichTextBox normalBox, BausteinKuerzelCollection kuerzel)
        {
            return GetDetectionRtfBox(vallaliaLw, normalBox, kuerzel);
        }

        public static BausteinKuerzelDetection GetDetectionRtfBox(string vallaliaLw, RichTextBox normalBox, BausteinKuerzelCollection kuerzel)
        {
            return new BausteinKuerzelDetectionTxtRich(vallaliaLw, normalBox, kuerzel);
        }

        [Obsolete("GetDetectionTxtBox verwenden.", true)]
        public static BausteinKuerzelDetection GetDetection(string vallaliaLw, TextBox normalBox, BausteinKuerzelCollection kuerzel)
        {
            return GetDetectionTxtBox(vallaliaLw, normalBox, kuerzel);
        }

        public static BausteinKuerzelDetection GetDetectionTxtBox(string vallaliaLw, TextBox normalBox, BausteinKuerzelCollection kuerzel)
        {
            return new BausteinKuerzelDetectionTxtBox(vallaliaLw, normalBox, kuerzel);
        }

        [Obsolete("GetDetectionTx15 verwenden.", true)]
        public static BausteinKuerzelDetection GetDetection(string vallaliaLw, TextControl rtfText, BausteinKuerzelCollection kuerzel)
        {
            return GetDetectionTx15(vallaliaLw, rtfText, kuerzel);
        }

        public static BausteinKuerzelDetection GetDetectionTx15(string vallaliaLw, TextControl rtfText, BausteinKuerzelCollection kuerzel)
        {
            return new BausteinKuerzelDetectionTX(vallaliaLw, rtfText, kuerzel);
        }

        /// <summary>
        /// Unlike the Tx15 variant, this one takes the interface rather than the concrete control.
        /// </summary>
        public static BausteinKuerzelDetection GetDetectionTx20(string vallaliaLw, ITxTextControl rtfText, BausteinKuerzelCollection kuerzel)
        {
            return new BausteinKuerzelDetectionTX20(vallaliaLw, rtfText, kuerzel);
        }


        /// <summary>
        /// This only drops the collection reference, so Kuerzel returns null afterwards. The class
        /// declares no interface, so a using block will not call this method.
        /// </summary>
        public virtual void Dispose()
        {
            kuerzel = null;
        }

        protected virtual void OnSelectionChanged(EventArgs e)
        {
            // The event is raised only when at least one handler is attached.
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }
    }
}
