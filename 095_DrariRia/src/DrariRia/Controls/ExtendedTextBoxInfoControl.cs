using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DrariRia.Controls
{
    /// <summary>
    /// Eine erweiterter TextBox zur Anzeige von Info-Text innerhalb der TextBox.
    /// </summary>
    [DesignerCategory("Code")]
    [Description("Erweitertes Textbox Steuerelement für zusätzliche Info Anzeige zum normalen TextBox Text")]
    public class ExtendedTextBoxInfoControl : TextBox
    {
        #region members

        /// <summary>
        /// Exists only while InfoText is non-empty. It subclasses the TextBox window so it can draw
        /// the hint after the TextBox paints itself.
        /// </summary>
        private NativeInfoText nativeInfoText;
        private string infoText;

        #endregion members

        #region properties

        /// <summary>
        /// Der Hinweis welcher innerhalb der TextBox rechts unten angezeigt wird.
        /// </summary>
        public string InfoText
        {
            get { return this.infoText; }
            set
            {
                // Null and empty count as the same "no hint" state, so changing one to the other
                // creates nothing and disposes nothing.
                if (string.IsNullOrEmpty(this.infoText) && string.IsNullOrEmpty(value))
                {
                    return;
                }

                if (infoText != value)
                {
                    this.infoText = value;
                    this.Invalidate();

                    // An empty hint drops the painter, so nothing is drawn and its pen, brush,
                    // font and window hook are released.
                    if (string.IsNullOrEmpty(value))
                    {
                        // Clearing the hint also throws away the cached text sizes, because they
                        // live in the painter.
                        DisposeNativeInfoText();
                        return;
                    }

                    // One painter is reused for every later non-empty text; only the first
                    // non-empty text creates it.
                    if (this.nativeInfoText == null)
                    {
                        this.nativeInfoText = new NativeInfoText(this);
                    }
                }
            }
        }
        #endregion properties

        #region methodes

        /// <summary>
        /// Diposed das NativeInfoText Objekt.
        /// </summary>
        private void DisposeNativeInfoText()
        {
            if (this.nativeInfoText != null)
            {
                this.nativeInfoText.Dispose();
                this.nativeInfoText = null;
            }
        }

        /// <summary>
        /// <see cref="Control.OnHandleCreated(EventArgs)"/>
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (this.nativeInfoText != null && this.nativeInfoText.Handle == IntPtr.Zero)
            {
                this.nativeInfoText.AssignHandle(this.Handle);
            }
        }

        /// <summary>
        /// <see cref="TextBox.Dispose(bool)"/>
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeNativeInfoText();
            }

            base.Dispose(disposing);
        }

        #endregion methodes

        #region nativeInfoText

        /// <summary>
        /// Anzeiger welcher den Hinweistext innerhalb der TextBox darstellt.
        /// </summary>
        private sealed class NativeInfoText : NativeWindow, IDisposable
        {
            /// <summary>
            /// Die TextBox auf der gezeichnet wird.
            /// </summary>
            private ExtendedTextBoxInfoControl textBox;

            /// <summary>
            /// Gibt an, ob das Objekt bereits disposed wurde.
            /// </summary>
            private bool isDisposed;

            /// <summary>
            /// Der initialisierte Stift für <see cref="Graphics.DrawRectangle(Pen, Rectangle)"/>
            /// </summary>
            private readonly Pen penBorder;

            /// <summary>
            /// Der SolidBrush für <see cref="Graphics.DrawString(string, Font, Brush, RectangleF, StringFormat)"/>
            /// </summary>
            private readonly SolidBrush sbForeColor;

            /// <summary>
            /// Der Font für <see cref="Graphics.DrawString(string, Font, Brush, RectangleF, StringFormat)"/>
            /// </summary>
            private readonly Font f;

            /// <summary>
            /// Das StringFormat für <see cref="Graphics.DrawString(string, Font, Brush, RectangleF, StringFormat)"/>
            /// </summary>
            private readonly StringFormat sf;

            /// <summary>
            /// Gecachtes SizeF pro Text.
            /// Da wir nur einen Hinweis-Text jeder Zeit anzeigen wird es immer nur ein SizeF sein. Dennoch arbeiten wir mit Dictionary.
            /// </summary>
            private readonly Dictionary<string, SizeF> textSizes;

            /// <summary>
            /// Erstellt eine neue Instanz von <see cref="NativeInfoText"/>.
            /// </summary>
            /// <param name="textBox">Das <see cref="ExtendedTextBoxInfoControl"/> auf dem gezeichnet werden soll.</param>
            internal NativeInfoText(ExtendedTextBoxInfoControl textBox)
            {
                this.textBox = textBox;
                // Reading Handle creates the TextBox window if it does not exist yet, so the
                // painter can hook it right away.
                AssignHandle(textBox.Handle);
                this.textSizes = new Dictionary<string, SizeF>();
                this.penBorder = new Pen(Color.Black, 1f);
                this.sbForeColor = new SolidBrush(Color.Black);
                this.f = new Font("Arial", 8);
                this.sf = new StringFormat();
                this.sf.Alignment = StringAlignment.Near;
                this.sf.LineAlignment = StringAlignment.Center;
            }

            /// <see cref="NativeWindow.WndProc(ref Message)"/>
            protected override void WndProc(ref Message m)
            {
                // After Dispose the pen, brush, font and format are gone, so messages only get
                // default handling.
                if (this.isDisposed)
                {
                    base.WndProc(ref m);
                    return;
                }

                // Control peinting.
                if (m.Msg == 0x000F)
                {
                    base.WndProc(ref m);
                    // Das Zeichnen muss nach dem eigentlichen Zeichnen der TextBox passieren ansonsten ist der Infotext unter dem eigentlichen Text der TextBox zu sehen.
                    this.Paint();
                    return;
                }

                base.WndProc(ref m);
            }

            /// <summary>
            /// Zeichnen des Hinwstextes.
            /// </summary>
            private void Paint()
            {
                using (Graphics g = Graphics.FromHwnd(this.textBox.Handle))
                {
                    // Die Größe sollte sehr selten neu ermittelt werden da wir nur eine Art Hinweistext anzeigen.
                    // Also eine Art von Hinweistext nach der anderen.
                    SizeF textSize;
                    // InfoText is non-empty here, because the painter exists only while it is.
                    // Sizes are cached per distinct text and are kept until the painter is
                    // disposed.
                    if (!this.textSizes.TryGetValue(this.textBox.InfoText, out textSize))
                    {
                        textSize = g.MeasureString(this.textBox.InfoText, this.f);
                        // Adds 4 pixels of width so the left-aligned text does not touch the left
                        // border.
                        textSize.Width += 4;
                        this.textSizes.Add(this.textBox.InfoText, textSize);
                    }

                    // The box sits in the bottom-right corner, inset by one pixel. DrawRectangle
                    // draws width+1 pixels, so the border ends on the last client pixel. Example:
                    // measured width 40.3 becomes 44.3 and then 44; with a client width of 200, x
                    // = 200 - 45 = 155 and the right edge is at 199.
                    Rectangle rectangle = new Rectangle(this.textBox.ClientRectangle.Width - ((int)textSize.Width + 1), this.textBox.ClientRectangle.Height - ((int)textSize.Height + 1), (int)textSize.Width, (int)textSize.Height);
                    g.DrawRectangle(this.penBorder, rectangle);
                    g.DrawString(this.textBox.InfoText, this.f, this.sbForeColor, rectangle, this.sf);
                }
            }

            /// <summary>
            /// <see cref="IDisposable.Dispose()"/>
            /// </summary>
            public void Dispose()
            {
                if (this.isDisposed)
                {
                    return;
                }

                // The hook is released first, so no paint message can reach Paint once the GDI
                // objects below are disposed.
                this.ReleaseHandle();
                this.penBorder.Dispose();
                this.sbForeColor.Dispose();
                this.f.Dispose();
                this.sf.Dispose();
                this.textBox = null;
                // The window is already released, so the NativeWindow finalizer has nothing left
                // to do.
                GC.SuppressFinalize(this);
                this.isDisposed = true;
            }
        }
        #endregion nativeInfoText
    }
}
