/*
 * Detects shortcuts in a SpreadsheetGear workbook view by handing the work to a plain-text-box
 * detection that exists only while a cell editor is open. When the view gains a child control, a
 * BausteinKuerzelDetectionTxtBox is built on that control's first child, hooked up and given the
 * current Enabled state. When a child is removed, that inner detection is disposed. Most queries
 * and edits forward to it and, without it, return an empty or invalid result or do nothing.
 * Selection changes of the sheet and of the inner detection both raise this object's
 * SelectionChanged.
 */
namespace Vallalia.Beratung
{
    using System.Windows.Forms;

    using Vallalia.Common;

    using SpreadsheetGear.Windows.Forms;

    internal class BausteinKuerzelDetectionSsg : BausteinKuerzelDetection
    {
        /// <summary>
        /// Null whenever no cell editor is open, which every member checks before delegating.
        /// </summary>
        private BausteinKuerzelDetectionTxtBox cellTxtDetection;

        private WorkbookView workbookView;

        internal BausteinKuerzelDetectionSsg(string vallaliaLw, WorkbookView workbookView, BausteinKuerzelCollection kuerzel)
            : base(vallaliaLw, kuerzel)
        {
            this.workbookView = workbookView;

            // These three subscriptions are only removed in Dispose, so the view keeps calling
            // into this object until then.
            this.workbookView.ControlAdded += this.workbookView_ControlAdded;
            this.workbookView.ControlRemoved += this.workbookView_ControlRemoved;
            this.workbookView.RangeSelectionChanged += this.workbookView_RangeSelectionChanged;
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }

            // The state is pushed to an editor detection that is already open; detections created
            // later copy it in workbookView_ControlAdded.
            set
            {
                base.Enabled = value;

                if (this.cellTxtDetection != null)
                {
                    this.cellTxtDetection.Enabled = value;
                }
            }
        }

        public override Bausteintext Selected
        {
            get
            {
                if (this.cellTxtDetection != null)
                {
                    return this.cellTxtDetection.Selected;
                }

                return Bausteintext.InValid;
            }
        }

        /// <summary>
        /// While a cell editor is open, the check runs in the inner detection, so Selected returns
        /// what it found and its SelectionChanged is passed on.
        /// </summary>
        public override void CheckSelectBaustein()
        {
            if (this.cellTxtDetection != null)
            {
                this.cellTxtDetection.CheckSelectBaustein();
                return;
            }

            base.CheckSelectBaustein();
        }

        /// <summary>
        /// Always Normal, since the text checked comes from the cell editor's plain TextBox.
        /// </summary>
        public override TextTyp Texttyp
        {
            get
            {
                return TextTyp.Normal;
            }
        }

        public override string GetText()
        {
            if (this.cellTxtDetection != null)
            {
                return this.cellTxtDetection.GetText();
            }

            return string.Empty;
        }

        protected internal override bool CursorInBaustein(out int beginn, out int length, out Bausteintext baustein)
        {
            if (this.cellTxtDetection != null)
            {
                return this.cellTxtDetection.CursorInBaustein(out beginn, out length, out baustein);
            }

            // Without an editor, no match is reported, with position and length 0 rather than the
            // -1 the text-box detection returns.
            beginn = 0;
            length = 0;
            baustein = Bausteintext.InValid;
            return false;
        }

        protected internal override void SelectText(int start, int length)
        {
            if (this.cellTxtDetection != null)
            {
                this.cellTxtDetection.SelectText(start, length);
            }
        }

        public override void ReplaceText(string text)
        {
            if (this.cellTxtDetection != null)
            {
                this.cellTxtDetection.ReplaceText(text);
            }
        }

        public override bool IsBausteinSelected()
        {
            if (this.cellTxtDetection != null)
            {
                return this.cellTxtDetection.IsBausteinSelected();
            }

            return false;
        }

        /// <summary>
        /// Disposing first drops any earlier inner detection and its handler, so at most one is
        /// alive. The added control must have a TextBox as its first child, otherwise the index or
        /// the cast throws.
        /// </summary>
        private void workbookView_ControlAdded(object sender, ControlEventArgs e)
        {
            this.DisposeCellTxtDetection();

            this.cellTxtDetection = new BausteinKuerzelDetectionTxtBox(this.VallaliaLw, (TextBox)e.Control.Controls[0], this.Kuerzel);
            this.cellTxtDetection.SelectionChanged += this.cellTxtDetection_SelectionChanged;
            this.cellTxtDetection.Enabled = this.Enabled;
        }

        private void workbookView_ControlRemoved(object sender, ControlEventArgs e)
        {
            this.DisposeCellTxtDetection();
        }

        /// <summary>
        /// Forwarded so listeners learn of a new cell or range selection even while no editor is
        /// open.
        /// </summary>
        private void workbookView_RangeSelectionChanged(object sender, RangeSelectionChangedEventArgs e)
        {
            this.OnSelectionChanged(e);
        }

        private void cellTxtDetection_SelectionChanged(object sender, System.EventArgs e)
        {
            this.OnSelectionChanged(e);
        }

        /// <summary>
        /// The handler is unhooked before disposing, so the old detection can no longer raise this
        /// object's SelectionChanged.
        /// </summary>
        private void DisposeCellTxtDetection()
        {
            if (this.cellTxtDetection != null)
            {
                this.cellTxtDetection.SelectionChanged -= this.cellTxtDetection_SelectionChanged;
                this.cellTxtDetection.Dispose();
                this.cellTxtDetection = null;
            }
        }

        /// <summary>
        /// The inner detection goes first, then the view subscriptions; the null check makes a
        /// second call skip the view part.
        /// </summary>
        public override void Dispose()
        {
            this.DisposeCellTxtDetection();

            if (this.workbookView != null)
            {
                this.workbookView.ControlAdded -= this.workbookView_ControlAdded;
                this.workbookView.ControlRemoved -= this.workbookView_ControlRemoved;
                this.workbookView.RangeSelectionChanged -= this.workbookView_RangeSelectionChanged;
                this.workbookView = null;
            }

            base.Dispose();
        }
    }
}
