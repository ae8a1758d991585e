/*
 * Dialog that lists errors raised while generating Bausteine, one row per placeholder type and
 * exception. The constructor copies the pairs into a binding list shown in a read-only grid whose
 * two columns bind to TypText and ExceptionText. Double-clicking a row opens the full exception in
 * the shared exception handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Dialog für Fehler bei Baustein-Generierung.
    /// </summary>
    internal class FormExceptions : Form
    {
        private readonly Vallalia.ComponentModel.BindingListView<DisplayException> exceptions;
        private ProfessionalFlexGrid grid;
        private Button beendenBn;
        private IContainer components = null;

        /// <summary>
        /// Erstellt Dialog
        /// </summary>
        /// <param name="exceptions">Fehler Kürzel mit Fehler</param>
        public FormExceptions(IEnumerable<KeyValuePair<BausteinKuerzelTyp, Exception>> exceptions)
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            CancelButton = beendenBn;
            this.exceptions = new Vallalia.ComponentModel.BindingListView<DisplayException>();
            // A null sequence yields an empty list instead of failing.
            foreach (var ex in exceptions ?? new KeyValuePair<BausteinKuerzelTyp, Exception>[0])
                this.exceptions.Add(new DisplayException(ex.Key, ex.Value));
            grid.DataSource = this.exceptions;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The bound list is emptied only on explicit disposal, before the child components
                // are released.
                exceptions.Clear();
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void beendenBn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void grid_DoubleClick(object sender, EventArgs e)
        {
            // Nothing happens when the grid has no current row.
            if (grid.Row < 0) return;
            // Rows whose data source is not a DisplayException are ignored.
            var exception = grid.Rows[grid.Row].DataSource as DisplayException;
            if (exception != null)
                ExceptionHandler.Show(this, exception.Exception);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FormExceptions));
            grid = new ProfessionalFlexGrid();
            beendenBn = new Button();
            ((ISupportInitialize) grid).BeginInit();
            SuspendLayout();
            // grid
            grid.AllowDragging = AllowDraggingEnum.None;
            grid.AllowEditing = false;
            grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grid.AutoGenerateColumns = false;
            grid.AutoResize = false;
            grid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:100;Name:\"TypText\";Caption:\"Kürzel\";}\t1{Width:100;Name:\"ExceptionText\";Caption:\"Fehler\";}\t";
            grid.DrawMode = DrawModeEnum.OwnerDraw;
            grid.ExtendLastCol = true;
            grid.Location = new Point(12, 12);
            grid.Name = "grid";
            grid.Rows.Count = 1;
            grid.Rows.DefaultSize = 17;
            grid.SelectionMode = SelectionModeEnum.Row;
            grid.Size = new Size(400, 209);
            grid.StyleInfo = resources.GetString("grid.StyleInfo");
            grid.TabIndex = 0;
            grid.DoubleClick += grid_DoubleClick;
            // beendenBn
            beendenBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            beendenBn.Location = new Point(337, 227);
            beendenBn.Name = "beendenBn";
            beendenBn.Size = new Size(75, 23);
            beendenBn.TabIndex = 1;
            beendenBn.Text = "Beenden";
            beendenBn.UseVisualStyleBackColor = true;
            beendenBn.Click += beendenBn_Click;
            // FormExceptions
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(424, 262);
            Controls.Add(beendenBn);
            Controls.Add(grid);
            MinimumSize = new Size(440, 300);
            Name = "FormExceptions";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Aufgetretene Fehler während der Generierung";
            ((ISupportInitialize) grid).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Read-only row item; the grid binds its public TypText and ExceptionText, while the
        /// exception stays internal for the double-click.
        /// </summary>
        private sealed class DisplayException
        {
            private readonly BausteinKuerzelTyp typ;
            private readonly Exception exception;
            private readonly string typText;
            private readonly string exceptionText;

            internal DisplayException(BausteinKuerzelTyp typ, Exception exception)
            {
                this.typ = typ;
                this.exception = exception;
                // Both display texts are built once here, so typ and exception must not be null.
                this.typText = typ.Beschreibung + " (" + typ.Kuerzel + ")";
                this.exceptionText = exception.GetType().Name + ": " + exception.Message;
            }

            public string TypText
            {
                get { return typText; }
            }

            public string ExceptionText
            {
                get { return exceptionText; }
            }

            internal Exception Exception
            {
                get { return exception; }
            }
        }
    }
} // end of namespace
