/*
 * Shows a dialog in which the user ticks managing directors from a collection of assignments and
 * writes those ticks back into a dictionary the caller supplies. The constructor wraps each
 * assignment that has not ended before the reference date in a SelectedGeschaeftsfuehrer. Each
 * wrapper starts ticked when its id is already a key in the dictionary. Deleted entries and
 * excluded persons are then filtered out, and the list is bound to the grid. Only the accept
 * button copies the ticks back; cancel leaves the dictionary as it was. The dictionary is the
 * caller's own instance, so the caller sees the changes once the dialog closes.
 */
using System;
using System.Collections.Generic;
using HBasis = Vallalia.BaseObject;
using Vallalia;
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia.Common.Controls;
using DrariRia;
using System.Windows.Forms;
using System.Drawing;

namespace DrariRia.Design
{
    internal class GeschaeftsfuehrerSelectForm : Vallalia.Common.PositionedForm
    {
        /// <summary>
        /// The caller's dictionary instance, held by reference: its keys are the selected ids, and
        /// the values this form adds are always 0.
        /// </summary>
        private readonly IDictionary<long, long> selGeschAll;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ProfessionalFlexGrid geschaeftsfuehrerGrid;
        private Button ueberBn;
        private Button abbrBn;
        private ToolTip toolTip;
        private BindingSource geschaeftsfuehrerBindingSource;
        private readonly BindingListView<SelectedGeschaeftsfuehrer>
                                             bindinglistGeschaeftsfuehrer = new BindingListView<SelectedGeschaeftsfuehrer>();

        internal GeschaeftsfuehrerSelectForm(StichtagZuordnungCollection<GeschaeftsfuehrerBase> geschaeftsFuehrer,
											ref System.Collections.Generic.IDictionary<long,long> selectedGeschaeftsFuehrer,
                                            IList<long> exclude, DateTime stichTag)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            // Because the parameter is passed by ref, a new dictionary created here for a null
            // argument is handed back to the caller as well.
            if (selectedGeschaeftsFuehrer == null)
                selectedGeschaeftsFuehrer = new Dictionary<long, long>();
            selGeschAll = selectedGeschaeftsFuehrer;

            foreach (StichtagZuordnung<GeschaeftsfuehrerBase> entry in (System.Collections.ObjectModel.Collection<StichtagZuordnung<GeschaeftsfuehrerBase>>)geschaeftsFuehrer)
            {
                // The starting tick comes only from the dictionary keys, and the values are
                // ignored.
                bool bSel = Selected(selGeschAll.Keys, entry.Eigenschaft.Id);
                // Each Eigenschaft must be a Geschaeftsfuehrer, or this cast throws.
                if (!Ausgeschieden(((Geschaeftsfuehrer)entry.Eigenschaft).Austrittsdatum, stichTag))
                {
                    var tmp1 = new SelectedGeschaeftsfuehrer(entry.Eigenschaft, bSel);
                    bindinglistGeschaeftsfuehrer.Add(tmp1);
                }
            }
            bindinglistGeschaeftsfuehrer.ApplyCustomFilter(new DeletedFilter<SelectedGeschaeftsfuehrer>());
            // ExcludeFilter compares the exclude ids against PersonId, whereas the selection
            // dictionary is keyed by Id.
            bindinglistGeschaeftsfuehrer.ApplyCustomFilter(new ExcludeFilter(exclude));
		    bindinglistGeschaeftsfuehrer.RaiseListChangedEvents = true;
		    bindinglistGeschaeftsfuehrer.ResetBindings();
			geschaeftsfuehrerBindingSource.AllowNew = false;
            // Assigning the type first lets the binding source expose the wrapper's properties
            // before the actual list is attached.
            geschaeftsfuehrerBindingSource.DataSource = typeof(SelectedGeschaeftsfuehrer);
		    geschaeftsfuehrerBindingSource.DataSource = bindinglistGeschaeftsfuehrer;
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;

		}

        /// <summary>
        /// Returns true only when both dates are real and the exit date lies strictly before the
        /// reference date. An exit one day before the reference date hides the entry, while an exit
        /// on the reference date keeps it. MinValue and MaxValue on either date count as no date.
        /// </summary>
        private bool Ausgeschieden(DateTime austrittsDatum, DateTime stichTag) 
        {
            if (austrittsDatum.Date == DateTime.MaxValue.Date || austrittsDatum.Date == DateTime.MinValue.Date)
                return false;
            
            if (stichTag.Date != DateTime.MinValue.Date && stichTag.Date != DateTime.MaxValue.Date && austrittsDatum.Date != DateTime.MaxValue.Date && austrittsDatum.Date != DateTime.MinValue.Date && austrittsDatum.Date < stichTag.Date) 
            {
                return true;
            }
            return false;
		}

        private bool Selected(ICollection<long> iDs, Int64 iD)
        {
			return iDs.Contains(iD);
        }

        /// <summary>
        /// Ticked ids are added with value 0 and unticked ids are removed. Keys for persons that
        /// were never put into the list, such as those who left earlier, stay untouched.
        /// </summary>
        private void setSelectedGeschaeftsfuehrer()
        {
            foreach (SelectedGeschaeftsfuehrer gesch in bindinglistGeschaeftsfuehrer)
            {
                if (gesch.Selected)
                {
                    if (!selGeschAll.Keys.Contains(gesch.Geschaeftsfuehrer.Id))
                        selGeschAll.Add(gesch.Geschaeftsfuehrer.Id, 0);
                }
                else
                {
                    if (selGeschAll.Keys.Contains(gesch.Geschaeftsfuehrer.Id))
                        selGeschAll.Remove(gesch.Geschaeftsfuehrer.Id);
                }
            }
        }

		private void abbrBn_Click(object sender, EventArgs e)
		{
			// No DialogResult is set and the dictionary is not changed, so a caller using
			// ShowDialog gets Cancel.
			Close();
		}

        private void ueberBn_Click(object sender, EventArgs e)
        {
            // The ticks must be copied back before closing, because this is the only place the
            // caller's dictionary is changed.
            setSelectedGeschaeftsfuehrer();
            DialogResult = DialogResult.OK;
            Close();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeschaeftsfuehrerSelectForm));
            this.geschaeftsfuehrerGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.geschaeftsfuehrerBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.ueberBn = new System.Windows.Forms.Button();
            this.abbrBn = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.geschaeftsfuehrerGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.geschaeftsfuehrerBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // geschaeftsfuehrerGrid
            // 
            this.geschaeftsfuehrerGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.geschaeftsfuehrerGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.geschaeftsfuehrerGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.geschaeftsfuehrerGrid.AutoGenerateColumns = false;
            this.geschaeftsfuehrerGrid.AutoResize = false;
            this.geschaeftsfuehrerGrid.ColumnInfo = resources.GetString("geschaeftsfuehrerGrid.ColumnInfo");
            this.geschaeftsfuehrerGrid.DataSource = this.geschaeftsfuehrerBindingSource;
            this.geschaeftsfuehrerGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.geschaeftsfuehrerGrid.ExtendLastCol = true;
            this.geschaeftsfuehrerGrid.Location = new System.Drawing.Point(12, 12);
            this.geschaeftsfuehrerGrid.Name = "geschaeftsfuehrerGrid";
            this.geschaeftsfuehrerGrid.Rows.Count = 1;
            this.geschaeftsfuehrerGrid.Rows.DefaultSize = 17;
            this.geschaeftsfuehrerGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.geschaeftsfuehrerGrid.Size = new System.Drawing.Size(441, 323);
            this.geschaeftsfuehrerGrid.StyleInfo = resources.GetString("geschaeftsfuehrerGrid.StyleInfo");
            this.geschaeftsfuehrerGrid.TabIndex = 1;
            // 
            // geschaeftsfuehrerBindingSource
            // 
            this.geschaeftsfuehrerBindingSource.AllowNew = false;
            // 
            // ueberBn
            // 
            this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ueberBn.Location = new System.Drawing.Point(279, 341);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new System.Drawing.Size(93, 23);
            this.ueberBn.TabIndex = 1;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(378, 341);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 0;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
            // 
            // GeschaeftsfuehrerSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(465, 376);
            this.Controls.Add(this.abbrBn);
            this.Controls.Add(this.ueberBn);
            this.Controls.Add(this.geschaeftsfuehrerGrid);
            this.Name = "GeschaeftsfuehrerSelectForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Person auswählen";
            ((System.ComponentModel.ISupportInitialize)(this.geschaeftsfuehrerGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.geschaeftsfuehrerBindingSource)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Wraps an existing object and adds a tick flag to it. Person, Geloescht and Id are passed
        /// through to the wrapped object, so the deleted filter and the selection both act on the
        /// original.
        /// </summary>
        [Serializable]
        internal class SelectedGeschaeftsfuehrer : GeschaeftsfuehrerBase
        {
            private readonly GeschaeftsfuehrerBase gesch;
            private bool sel;

            internal SelectedGeschaeftsfuehrer(GeschaeftsfuehrerBase geschaeftsFuehrer, bool selected)
            {
                gesch = geschaeftsFuehrer;
                sel = selected;
            }

            public bool Selected
            {
                get { return sel; }
                set { sel = value; }
            }

            public override Person Person
            {
                get { return gesch.Person; }
            }

            /// <summary>
            /// Returns an empty string instead of null when there is no Person.
            /// </summary>
            public string PersonAsString
            {
                get 
                {
                    if (Person != null)
                        return Person.ToString();
                    return string.Empty; 
                }
            }

            public override bool Geloescht
            {
                get { return gesch.Geloescht; }
                set { gesch.Geloescht = value; }
            }

            public override long Id
            {
                get { return ((HBasis)gesch).Id; }
            }

            public GeschaeftsfuehrerBase Geschaeftsfuehrer
            {
                get { return gesch; }
            }
        }

        [Serializable]
        internal class ExcludeFilter : BindingListView<SelectedGeschaeftsfuehrer>.ICustomFilter
        {
            private readonly IList<long> ids;

            internal ExcludeFilter(IList<long> idsExclude)
            {
                ids = idsExclude;
            }

            public bool Include(SelectedGeschaeftsfuehrer item)
            {
                if (!ids.Contains(item.PersonId))
                    return true;
                return false;
            }

            public string Description
            {
                get { return ""; }
            }
        }
    }
}
