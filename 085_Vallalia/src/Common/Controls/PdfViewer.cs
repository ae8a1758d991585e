namespace Vallalia.Common.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Zeigt PDF-Dateien mit Hilfe von Acrobat Reader an.
    /// </summary>
    /// <remarks>
    /// Diese Komponente sollte nicht mehr verwendet werden, da der Adobe Reader gerne abstürzt.
    /// </remarks>
    [Description("Zeigt PDF-Dateien mit Hilfe von Acrobat Reader Version 4 bis 8 an.")]
    [ToolboxBitmap(typeof(PdfViewer), "PdfViewer.png")]
    [DefaultProperty("Available")]
    [Obsolete("Diese Komponente sollte nicht mehr verwendet werden, denn der Adobe Reader stürtzt gerne ab. Alternativ kann PreviewBox verwendet werden.")]
    public class PdfViewer : UserControl
    {
        private AxPdfViewer axPdf;
        private bool created;
        private Label unavailableLabel;
        private bool showToolbar;
        private string unavailableText;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="PdfViewer"/>-Klasse.
        /// </summary>
        public PdfViewer()
        {
            this.showToolbar = true;
            this.unavailableText = "Adobe Acrobat Reader nicht gefunden";
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="PdfViewer"/>-Klasse mit dem angegebenen Container.
        /// </summary>
        /// <param name="container">Ein Objekt, das <see cref="IContainer"/> implementiert, das die neue Instanz des <see cref="PdfViewer"/> enthalten soll.</param>
        /// <exception cref="ArgumentNullException"><paramref name="container"/> ist <c>null</c>.</exception>
        public PdfViewer(IContainer container)
            : this()
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            container.Add(this);
        }

        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob die Werkzeugleiste angezeigt wird oder legt diesen fest.
        /// </summary>
        [Category("Behavior")]
        [Description("Gibt an, ob die Werkzeugleiste angezeigt werden soll.")]
        [DefaultValue(true)]
        public bool ShowToolbar
        {
            get
            {
                return this.showToolbar;
            }

            set
            {
                if (value != this.showToolbar)
                {
                    this.showToolbar = value;
                    // Before the viewer exists only the field is stored; CreateAxPdf applies it on
                    // creation.
                    if (this.axPdf != null)
                    {
                        this.axPdf.SetShowToolbar(value);
                    }
                }
            }
        }

        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob der angezeigte Text angezeigt wird, wenn der Viewer nicht verfügbar ist, oder legt diesen fest.
        /// </summary>
        [Category("Appearance")]
        [Description("Gibt den Text an der angezeigt wird, wenn Acrobat Reader nicht gefunden wurde.")]
        [DefaultValue("Adobe Acrobat Reader nicht gefunden")]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public string UnavailableText
        {
            get
            {
                return this.unavailableText;
            }

            set
            {
                this.unavailableText = value;
            }
        }

        /// <summary>
        /// Ruft einen Wert ab, der angbit, ob Adobe Acrobat Reader mit der Version 4 bis 8 installiert ist.
        /// </summary>
        [Browsable(false)]
        public bool Available
        {
            get
            {
                // In the designer this reports true without creating the ActiveX control. At run
                // time, reading this property triggers the one creation attempt.
                return this.DesignMode || this.CreateAxPdf(false);
            }
        }

        /// <summary>
        /// Zeigt die angegebene PDF-Datei an.
        /// </summary>
        /// <param name="fileName">Der Dateiname.</param>
        /// <exception cref="System.IO.FileNotFoundException">Die angegebene Datei wurde nicht gefunden.</exception>
        /// <exception cref="ArgumentException"><paramref name="fileName"/> ist <c>null</c> oder enthält ein ungültiges Zeichen.</exception>
        public void LoadFile(string fileName)
        {
            // Throws InvalidOperationException when the viewer cannot be created.
            this.CreateAxPdf(true);
            this.axPdf.LoadFile(fileName);
        }

        /// <summary>
        /// Zeigt den Druckdialog des PDF-Viewers an.
        /// </summary>
        public void ShowPrintDialog()
        {
            this.CreateAxPdf(true);
            this.axPdf.PrintWithDialog();
        }

        /// <summary>
        /// Gibt die von der Instanz verwendeten Ressourcen frei.
        /// </summary>
        /// <param name="disposing"><c>true</c> um sowohl verwaltete als auch nicht verwaltete Ressourcen freizugeben; <c>false</c> um nur nicht verwaltete Ressourcen freizugeben.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.axPdf != null)
            {
                // created stays true, so no new viewer is built after disposal.
                this.axPdf.Dispose();
                this.axPdf = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the ActiveX viewer at most once per instance. The created flag makes a failed
        /// first attempt final: later calls return false or throw, and never retry.
        /// </summary>
        private bool CreateAxPdf(bool throwOnError)
        {
            if (this.axPdf != null)
            {
                return true;
            }

            if (!this.created)
            {
                this.created = true;
                this.SuspendLayout();

                try
                {
                    // BeginInit and EndInit bracket the setup so the ActiveX control initialises
                    // as one batch. The toolbar setting is applied after EndInit, once the control
                    // is initialised.
                    this.axPdf = new AxPdfViewer();
                    ((System.ComponentModel.ISupportInitialize)(this.axPdf)).BeginInit();
                    this.axPdf.Enabled = true;
                    this.axPdf.Location = new Point(0, 0);
                    this.axPdf.Dock = DockStyle.Fill;
                    this.Controls.Add(this.axPdf);
                    ((System.ComponentModel.ISupportInitialize)(this.axPdf)).EndInit();
                    IntPtr handle = this.axPdf.Handle; // creates the ActiveX object also while the form is not yet shown
                    this.axPdf.SetShowToolbar(this.showToolbar);
                }
                catch
                {
                    // Any failure, such as Reader not being installed, lands here. Disposal errors
                    // are swallowed, and the field is always cleared, so axPdf is null whenever
                    // the label is shown.
                    try
                    {
                        if (this.axPdf != null)
                        {
                            this.axPdf.Dispose();
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        this.axPdf = null;
                    }

                    if (this.unavailableLabel == null)
                    {
                        // The label takes UnavailableText as it is at this moment.
                        this.unavailableLabel = new Label
                        {
                            Location = new Point(0, 0),
                            Dock = DockStyle.Fill,
                            Text = this.unavailableText,
                            TextAlign = ContentAlignment.MiddleCenter
                        };
                        this.Controls.Add(this.unavailableLabel);
                    }
                }

                // ResumeLayout(true) performs the pending layout, so the docked viewer or label
                // fills the control.
                this.ResumeLayout(true);
            }

            // Also reached on every later call after a failed first attempt.
            if (this.axPdf == null)
            {
                if (throwOnError)
                {
                    throw new InvalidOperationException("Adobe Acrobat Reader konnte nicht initialisiert werden.");
                }

                return false;
            }

            return true;
        }
    }
}
