using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Auswahlliste der Betragsarten (Kontenwert) für den KontenwerteEditor. Selected ist das
    /// Kürzel der gewählten Betragsart.
    /// </summary>
    internal class KontenwerteControl : UserControl
    {
        private readonly KontoBetragArtCollection kontoArten;
        private IWindowsFormsEditorService windowsFormsEditorService;
        private ListBox kontenwerteList;

        internal KontenwerteControl()
        {
            this.kontoArten = new KontoBetragArtCollection(false);
            this.kontenwerteList = new ListBox();
            this.kontenwerteList.Dock = DockStyle.Fill;
            this.kontenwerteList.IntegralHeight = false;
            // Die Einträge zeigen ihre Bezeichnung (ToString).
            this.kontenwerteList.Items.AddRange(this.kontoArten.ToArray());
            this.kontenwerteList.Click += new EventHandler(this.kontenwerteList_Click);
            this.Controls.Add(this.kontenwerteList);
            this.Size = new System.Drawing.Size(220, 140);
        }

        public IWindowsFormsEditorService WindowsFormsEditorService
        {
            get { return this.windowsFormsEditorService; }
            set { this.windowsFormsEditorService = value; }
        }

        public string Selected
        {
            get
            {
                KontoBetragArtCollection.KontoBetragArt art = this.kontenwerteList.SelectedItem as KontoBetragArtCollection.KontoBetragArt;
                return art != null ? art.Kuerzel : string.Empty;
            }
            set
            {
                this.kontenwerteList.SelectedIndex = this.kontoArten.GetIndex(value ?? string.Empty);
            }
        }

        private void kontenwerteList_Click(object sender, EventArgs e)
        {
            if (this.windowsFormsEditorService != null)
                this.windowsFormsEditorService.CloseDropDown();
        }
    }
}
