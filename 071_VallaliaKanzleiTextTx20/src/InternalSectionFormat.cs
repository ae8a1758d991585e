using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace Vallalia.Kanzlei.Text.Tx20
{
    /// <summary>
    /// Die Formatierung innerhalb einer Section-Break-Definition.
    /// </summary>
    /// <threadsafety static="false" instance="false" />
    internal class InternalSectionFormat
        : ITxSectionFormat
    {
        readonly private TXTextControl.SectionFormat internalSF;
        readonly private ITextControlBase textControl;

        /// <summary>
        /// <para>
        /// Ctor
        /// </para>
        /// </summary>
        internal
        InternalSectionFormat (ITextControlBase textControl, TXTextControl.SectionFormat internalSF)
        {
            if (textControl == null)
                throw new ArgumentNullException ("textControl");
            if (internalSF == null)
                throw new ArgumentNullException ("internalSF");
            
            this.textControl = textControl;
            this.internalSF = internalSF;
        }


        /// <summary>
        /// Definiert, ob der Abschnitt in einer neuen Zeile beginnt
        /// (true), oder am Ende der letzten Zeile eines vorherigen Abschnitts (false).
        /// </summary>
        public Boolean BreakBeginAtNewLine
        {
            get
            {
#pragma warning disable 618
                // Any break kind other than SectionBreakNewLine reads as false.
                return this.internalSF.BreakKind == TXTextControl.SectionBreakKind.SectionBreakNewLine;
#pragma warning restore 618
            }
            set
            {
#pragma warning disable 618
                this.internalSF.BreakKind = value
                                                ? TXTextControl.SectionBreakKind.SectionBreakNewLine
                                                : TXTextControl.SectionBreakKind.SectionBreakContinuous;
#pragma warning restore 618
            }
        }
        /// <summary>
        /// Definiert, ob der Abschnitt im Landscape-Format gedruckt werden soll (true), oder im Portrait-Format
        /// (false). Diese Eigenschaft betrifft nur die Paper-Größe.
        /// </summary>
        public Boolean Landscape
        {
            get { return this.internalSF.Landscape; }
            set { this.internalSF.Landscape = value; }
        }

        /// <summary>
        /// die Größe der Seite in Twips
        /// </summary>
        public Size PageSize
        {
            get
            {
                // The control page unit is global state, so it is saved, switched to twips for the
                // read and then restored, keeping the values here always in twips.
                TXTextControl.MeasuringUnit unit = this.textControl.PageUnit;

                // Achtung: umstellen, resp. die Werte intern umrechnen

                this.textControl.PageUnit = TXTextControl.MeasuringUnit.Twips;
                // Values are truncated to whole twips; for example 11906.7 becomes 11906.
                Size pageSize = new Size ((Int32) this.internalSF.PageSize.Width,
                                          (Int32) this.internalSF.PageSize.Height);
                // Restoring the unit restores the caller's setting. If a read above throws, the
                // restore is skipped and the control stays in twips.
                this.textControl.PageUnit = unit;

                return pageSize;
            }
            set
            {
                // The unit is switched before writing so the given numbers are taken as twips
                // whatever unit the caller had set.
                TXTextControl.MeasuringUnit unit = this.textControl.PageUnit;

                // Achtung: umstellen, resp. die Werte intern umrechnen

                this.textControl.PageUnit = TXTextControl.MeasuringUnit.Twips;
                this.internalSF.PageSize = new TXTextControl.PageSize (value.Width, value.Height);
                this.textControl.PageUnit = unit;
            }
        }

        /// <summary>
        /// <para>
        /// the page margins in twips
        /// </para>
        /// <para>
        /// Gibt den Abstand vom Papierrand zur Textbegrenzung innerhalb des rechten, linken, oberen und unteren Randes der Seite an.
        /// Diese Begrenzung befindet sich jeweils zwischen Kopfzeile (<see cref="ITxHeaderFooter.Type"/>) und Zeile 1 sowie
        /// der letzten Zeile und der Fußzeile (<see cref="ITxHeaderFooter"/>).
        /// </para>
        /// </summary>
        public Margins PageMargins
        {
            get
            {
                // Same unit switch as PageSize, so the margins always come back in twips.
                TXTextControl.MeasuringUnit unit = this.textControl.PageUnit;

                // Achtung: umstellen, resp. die Werte intern umrechnen

                this.textControl.PageUnit = TXTextControl.MeasuringUnit.Twips;

                // The Margins constructor takes left, right, top, bottom, unlike the control's
                // PageMargins in the setter.
                Margins margin =
                    new Margins ((Int32) this.internalSF.PageMargins.Left,
                                 (Int32) this.internalSF.PageMargins.Right,
                                 (Int32) this.internalSF.PageMargins.Top,
                                 (Int32) this.internalSF.PageMargins.Bottom);

                this.textControl.PageUnit = unit;
                return margin;
            }
            set
            {
                TXTextControl.MeasuringUnit unit = this.textControl.PageUnit;

                // Achtung: umstellen, resp. die Werte intern umrechnen

                this.textControl.PageUnit = TXTextControl.MeasuringUnit.Twips;
                // The control constructor takes left, top, right, bottom, so the arguments are
                // passed in that order rather than the Margins order.
                this.internalSF.PageMargins =
                    new TXTextControl.PageMargins(value.Left, value.Top, value.Right, value.Bottom);
                this.textControl.PageUnit = unit;
            }
        }

		/// <summary>
		/// <para>
        /// Diese Eigenschaft beeinflusst die Paginierung von Seitenzahlen.
		/// </para>
		/// <para>
		/// Normalerweise sind Seitenzahlen durchlaufend. Das heißt, die erste Seite hat die Seitenzahl 1,
        /// die zweite die Nummer 2, etc. Dies gilt sogar, wenn mehr als eine Section im Dokument vorhanden ist.
        /// Wenn diese Eigenschaft auf true eingestellt ist, beginnt die ansonsten fortlaufend hochgezählte Seitennummer wieder bei Eins.
		/// </para>
        /// <para>
        /// Default value is false.
        /// </para>
		/// </summary>
		public Boolean RestartPageNumbering
		{
            get { return this.internalSF.RestartPageNumbering; }
			set { this.internalSF.RestartPageNumbering = value; }
		}

		/// <summary>
        /// Gibt an, ob alle Spalten die gleiche Breite haben.
		/// </summary>
		public Boolean EqualColumnWidth
		{
            get { return this.internalSF.EqualColumnWidth; }
			set { this.internalSF.EqualColumnWidth = value; }
		}

        /// <summary>
        /// Diese Eigenschaft beeinflusst die Anzahl der Spalten in einem Dokument.
        /// </summary>
		public Int32 Columns
		{
            get { return this.internalSF.Columns; }
			set { this.internalSF.Columns = value; }
		}

		/// <summary>
		/// Die Breite jeder Spalte abzüglich des definierten Zwischenraums.
		/// </summary>
		public Int32[] ColumnWidths
		{
			// Read-only here; widths change only through Columns and EqualColumnWidth on the
			// control.
			get { return this.internalSF.ColumnWidths; }
		}
    }
}
