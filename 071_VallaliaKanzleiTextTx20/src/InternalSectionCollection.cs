using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing.Printing;
using System.Collections.Generic;

namespace Vallalia.Kanzlei.Text.Tx20
{
    /// <summary>
    /// <para>
    /// <para>
    /// Section sind nur über eine Section-Collection anzusprechen.
    /// Jedes Dokument immer mindestens eine Section.
    /// Bei neu erzeugter Sektion wird automatisch ein Umbruch im gerade angegebenen Text vorgenommen.
    /// </para>
    /// <para>
    /// Diese Collection stellt alle Sections (<see cref="ITxSection"/> mit Properties wie zum Beispiel Seitengröße, -Ränder, Index)
    /// eines Dokuments zur Verfügung.
    /// Sektionen haben global betrachtet keine untereinander Abhängigkeiten, sie sind unabhängig voneinander zu handhaben,
    /// auch wenn manche Settings als globale Settings erscheinen (zb. PageScreen-Property).
    /// </para>
    /// <para>
    /// Jedes TextControl-Dokument hat immer mindestens eine Section, anhand derer die
    /// Seiteneinstellungen verwaltet werden können. Diese erste Section existiert bereits
    /// mit einer Textposition von -1, was bedeutet, dass alle Formatierungsoperationen
    /// Position 0 (null) für jedes Dokument anewandt werden.
    /// </para>
    /// <para>
    /// In den <see cref="TXTextControl.TextControl.Sections">TextControl.Sections</see> lassen sich feste Gruppierungen unterschiedlicher Seiteninhalte
    /// vornehmen. Beispielsweise kann die Anzahl von Spalten pro Dokumentenwerk verändert
    /// werden, am Ende des Textes wird ein Section-Break eingefügt und ein neuer Abschnitt
    /// mit beliebiger Spaltenanzahl erzeugt.
    /// </para>
    /// </para>
    /// </summary>
    /// <threadsafety static="false" instance="false" />
    internal class InternalSectionCollection
        : ITxSectionCollection
    {
        /// <summary>
        /// The collection keeps the control so that each section it hands out can reach the
        /// control's page unit.
        /// </summary>
        readonly private TXTextControl.SectionCollection internalCollection;
        readonly private ITextControlBase textControl;

        /// <summary>
        /// <para>
        /// Ctor
        /// </para>
        /// <para>
        /// Die erste Section, die in beiden <see cref="TXTextControl.TextControl.Sections">TextControl.Sections</see> verfügbar ist,
        /// die in jedem Dokument vorhanden sind, besitzt den Abschnittindex 0 (null).
        /// </para>
        /// </summary>
        internal InternalSectionCollection (ITextControlBase textControl, TXTextControl.SectionCollection internalCollection)
        {
            if (textControl == null)
                throw new ArgumentNullException ("textControl");
            if (internalCollection == null)
                throw new ArgumentNullException ("internalCollection");

            this.textControl = textControl;
            this.internalCollection = internalCollection;
        }


        /// <summary>
        /// die Anzahl der Mitglieder in der Collection
        /// </summary>
        public Int32 Count
        {
            get { return this.internalCollection.Count; }
        }
        /// <summary>
        /// ruft eine Section-Instanz im Dokument ab
        /// </summary>
        public ITxSection this [Int32 number]
        {
            get
            {
                // The index is passed straight to the control collection, so range handling and
                // whether it starts at 0 or 1 follow the control.
                TXTextControl.Section internalS = this.internalCollection [number];

                // A null from the control becomes null here rather than a wrapper around nothing.
                if (internalS == null)
                    return null;

                return new InternalSection (this.textControl, internalS);
            }
        }

        /// <summary>
        /// <para>
        /// Diese Methoden Add erstellt einen Section-Break an der bisher gültigen Textposition im Dokument.
        /// Die Methode gibt true zurück, wenn die Erstellung erfolgreich war.
        /// Nach Erstellung ist der neue Abschnitt gültig.
        /// Diese Methode entspricht der Ausführung des InsertSectionBreak-Kommando.
        /// </para>
        /// <para>
        /// beginAtNewLine
        /// <br />
        /// True, wenn ausgewählter Abschnitt in eine neue Zeile eingefügt werden soll,
        /// false wenn ein neuer Abschnitt die letzte Position einer Zeile erhalten soll.
        /// </para>
        /// </summary>
        public bool Add (bool beginAtNewLine)
        {
            // True selects a new line break and false a continuous break; the break goes in at the
            // control's current text position.
            return this.internalCollection.Add (beginAtNewLine
                                                    ? TXTextControl.SectionBreakKind.SectionBreakNewLine
                                                    : TXTextControl.SectionBreakKind.SectionBreakContinuous);
        }

        /// <summary>
        /// <para>
        /// Diese Methoden Add erstellt einen Section-Break an angegebener Textposition im Dokument.
        /// Die Methode gibt true zurück, wenn die Erstellung erfolgreich war.
        /// Nach Erstellung ist der neue Abschnitt gültig/grenzt diesen ab.
        /// Diese Methode entspricht der Ausführung des InsertSectionBreak-Kommando.
        /// </para>
        /// <para>
        /// beginAtNewLine
        /// <br />
        /// True, wenn ausgewählter Abschnitt in eine neue Zeile eingefügt werden soll.
        /// <br />
        /// False, wenn ein neuer Abschnitt die letzte Position einer Zeile erhalten soll.
        /// </para>
        /// </summary>
        public bool Add (bool beginAtNewLine, Int32 textPosition)
        {
            // Same mapping as the overload without a position, but the break is placed at the
            // given text position.
            return this.internalCollection.Add (beginAtNewLine
                                                    ? TXTextControl.SectionBreakKind.SectionBreakNewLine
                                                    : TXTextControl.SectionBreakKind.SectionBreakContinuous,
                                                textPosition);
        }

        /// <summary>
        /// Gibt die an dieser Textposition gültige Section-Instanz im Dokument zurück.
        /// </summary>
        public ITxSection GetItem ()
        {
            // Without arguments the section is the one at the control's current text position, so
            // moving the selection first changes the result.
            TXTextControl.Section internalS = this.internalCollection.GetItem ();

            if (internalS == null)
                return null;

            return new InternalSection (this.textControl, internalS);
        }

        /// <summary>
        /// Each step yields a new wrapper, so enumerating twice gives different objects for the
        /// same sections.
        /// </summary>
        public IEnumerator<ITxSection> GetEnumerator ()
        {
            foreach (TXTextControl.Section sect in this.internalCollection)
            {
                yield return new InternalSection (this.textControl, sect);
            }
        }

        /// <summary>
        /// The non-generic enumerator reuses the generic one so both walk the sections in the same
        /// order.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator ()
        {
            return this.GetEnumerator ();
        }
    }
}
