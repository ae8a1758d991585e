/*
 * Provides a multi-select drop-down editor over a SteuerArtCollection: a BindingSource feeds the
 * list, which shows each entry's Bezeichnung, while Selected converts the selection to and from
 * Kuerzel strings. The OK button, a double-click and the clear button all close the drop-down
 * through WindowsFormsEditorService, which must be set before any of them fires.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace Vallalia.Beratung.Design
{
    internal class SteuerArtenControl : UserControl
    {
        private readonly SteuerArtCollection steuerArten; 
        private IWindowsFormsEditorService windowsFormsEditorService;
        private ListBox steuerArtenList;
        private BindingSource steuerArtBindingSource;
        private Button auswahlAufhebenBn;
        private Button okBn;
        private IContainer components = null;

        internal SteuerArtenControl()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which only binds the source to the item type;
            // this swaps in a live collection to populate the list.
            this.steuerArten = new SteuerArtCollection();
            this.steuerArtBindingSource.DataSource = steuerArten;
        }

        public IWindowsFormsEditorService WindowsFormsEditorService
        {
            get { return this.windowsFormsEditorService; }
            set { this.windowsFormsEditorService = value; }
        }

        /// <summary>
        /// Reading yields the Kuerzel of each selected entry, or an empty array when nothing is
        /// selected.
        /// </summary>
        public string[] Selected
        {
            get
            {
                List<string> items = new List<string>();
                foreach ( SteuerArtCollection.SteuerArt a in steuerArtenList.SelectedItems )
                    items.Add( a.Kuerzel );
                return items.ToArray();
            }
            set
            { 
                // Clearing first makes a null value deselect everything; codes the collection's
                // indexer returns null for are skipped.
                steuerArtenList.SelectedItems.Clear();
                if ( value != null )
                {
                    foreach ( string a in value )
                    {
                        if ( steuerArten[ a ] != null )
                            steuerArtenList.SelectedItems.Add( steuerArten[ a ] );
                    }
               }
            }
        }

        private void auswahlAufhebenBn_Click(object sender, EventArgs e)
        {
            // Cleared before closing, so Selected reads as an empty array afterwards.
            this.steuerArtenList.SelectedItems.Clear();
            this.WindowsFormsEditorService.CloseDropDown();
        }

        /// <summary>
        /// Also wired to the list's double-click; the current selection is kept.
        /// </summary>
        private void okBn_Click(object sender, EventArgs e)
        {
            this.WindowsFormsEditorService.CloseDropDown();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.steuerArtenList = new ListBox();
            this.steuerArtBindingSource = new BindingSource(this.components);
            this.auswahlAufhebenBn = new Button();
            this.okBn = new Button();
            ((ISupportInitialize)(this.steuerArtBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // steuerArtenList
            // 
            this.steuerArtenList.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.steuerArtenList.DataSource = this.steuerArtBindingSource;
            this.steuerArtenList.DisplayMember = "Bezeichnung";
            this.steuerArtenList.FormattingEnabled = true;
            this.steuerArtenList.IntegralHeight = false;
            this.steuerArtenList.Location = new System.Drawing.Point(3, 3);
            this.steuerArtenList.Name = "steuerArtenList";
            this.steuerArtenList.SelectionMode = SelectionMode.MultiExtended;
            this.steuerArtenList.Size = new System.Drawing.Size(282, 88);
            this.steuerArtenList.TabIndex = 0;
            this.steuerArtenList.ValueMember = "Kuerzel";
            this.steuerArtenList.DoubleClick += new EventHandler(this.okBn_Click);
            // 
            // steuerArtBindingSource
            // 
            this.steuerArtBindingSource.DataSource = typeof(SteuerArtCollection.SteuerArt);
            // 
            // auswahlAufhebenBn
            // 
            this.auswahlAufhebenBn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.auswahlAufhebenBn.Location = new System.Drawing.Point(172, 97);
            this.auswahlAufhebenBn.Name = "auswahlAufhebenBn";
            this.auswahlAufhebenBn.Size = new System.Drawing.Size(113, 23);
            this.auswahlAufhebenBn.TabIndex = 1;
            this.auswahlAufhebenBn.Text = "Auswahl aufheben";
            this.auswahlAufhebenBn.UseVisualStyleBackColor = true;
            this.auswahlAufhebenBn.Click += new EventHandler(this.auswahlAufhebenBn_Click);
            // 
            // okBn
            // 
            this.okBn.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.okBn.Location = new System.Drawing.Point(3, 97);
            this.okBn.Name = "okBn";
            this.okBn.Size = new System.Drawing.Size(75, 23);
            this.okBn.TabIndex = 2;
            this.okBn.Text = "OK";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new EventHandler(this.okBn_Click);
            // 
            // SteuerArtenControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.okBn);
            this.Controls.Add(this.auswahlAufhebenBn);
            this.Controls.Add(this.steuerArtenList);
            this.Name = "SteuerArtenControl";
            this.Size = new System.Drawing.Size(288, 123);
            ((ISupportInitialize)(this.steuerArtBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
