using System;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace Vallalia.Kanzlei.Text.Tx20
{
    /// <summary>
    /// <para>
    /// Eine Sektion bezeichnet einen Dokumentenabschnitt innerhalb einer TextCnotrol-Instanz
    /// und beinhaltet Properties wie zum Beispiel Seitengröße, -Ränder, -Index
    /// und Eigenschaften für die Seitennummernkompatibilität.
    /// Ein Zugriff auf diese Eigenschaften ist nur über vorhandenen Instanzen
    /// dieser Property-Instanz möglich.
    /// Die erstmalige Instantiierung einer Instanz erfolgt implizit aus einer
    /// SectionCollection-Instanz. Diese Collection-Mitglieder haben keinen
    /// öffentlichen Konstruktor (gleiches gilt für uns: TxSection-Mitglieder haben
    /// keinen öffenltichen Konstruktor)!
    /// </para>
    /// </summary>
    /// <threadsafety static="false" instance="false" />
    internal class InternalSection
        : ITxSection
    {
        /// <summary>
        /// Both the control and its section are kept, because the section format needs the control
        /// to switch the page unit.
        /// </summary>
        readonly private TXTextControl.Section internalS;
        readonly private ITextControlBase textControl;

        /// <summary>
        /// <para>
        /// Ctor
        /// </para>
        /// </summary>
        internal
        InternalSection (ITextControlBase textControl, TXTextControl.Section internalS)
        {
            if (textControl == null)
                throw new ArgumentNullException ("textControl");
            if (internalS == null)
                throw new ArgumentNullException ("internalS");
            
            this.textControl = textControl;
            this.internalS = internalS;
        }


        /// <summary>
        /// Exposes the wrapped section to other classes in this assembly.
        /// </summary>
        internal TXTextControl.Section InternalS
        {
            get { return this.internalS; }
        }


        /// <summary>
        /// Gibt die Formatierung dieses Abschnitts zurück.
        /// </summary>
        public ITxSectionFormat Format
        {
            // Each call builds a new wrapper around the control's current section format, so
            // wrappers are not cached and identity comparisons between calls fail.
            get { return new InternalSectionFormat (this.textControl, this.internalS.Format); }
        }

        /// <summary>
        /// <para>
        /// Das SectionFooter-Objekt stellt alle in dieser Section gültigen Header und Footer-Instanzen
        /// in Form einer Collection bereit. Header und Footer (<see cref="ITxHeaderFooter"/>) ermöglichen,
        /// Informationen auf dem oberen bzw. unteren Rand einer Seite anzuzeigen.
        /// </para>
        /// </summary>
        public ITxHeaderFooterCollection HeadersAndFooters
        {
            // A new collection wrapper is built on every access, as with Format.
            get { return new InternalHeaderFooterCollection (this.internalS.HeadersAndFooters); }
        }

        /// <summary>
        /// Die Länge dieses Abschnitts im Dokument (inklusive der Section-Break-Zeichen), in Textposition)
        /// </summary>
        public Int32 Length
        {
            // The length counts section break characters too, so Start plus Length lands after the
            // break of this section.
            get { return this.internalS.Length; }
        }

        /// <summary>
        /// Ordnungsnummer des Abschnitts im Dokument.
        /// </summary>
        public Int32 Number
        {
            get { return this.internalS.Number; }
        }

        /// <summary>
        /// Die Textposition, an der dieser Abschnitt beginnt.
        /// </summary>
        public Int32 Start
        {
            get { return this.internalS.Start; }
        }

        /// <summary>
        /// Selektiert diesen Abschnitt.
        /// </summary>
        public void Select ()
        {
            // Selection changes the control state that position-based calls such as GetItem depend
            // on.
            this.internalS.Select ();
        }
    }
}
