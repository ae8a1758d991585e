using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Vallalia.Data;
using Vallalia.Stamm;

namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Drop-down list of the defined additional report data for <see cref="BerichtZusatzdatenEditor"/>: one definition is
    /// picked, its number is the value.
    /// </summary>
    internal class BerichtZusatzdatenControl : UserControl
    {
        private readonly ListBox definitionenList;
        private IWindowsFormsEditorService windowsFormsEditorService;

        internal BerichtZusatzdatenControl(string vallaliaLw)
        {
            definitionenList = new ListBox();
            definitionenList.Dock = DockStyle.Fill;
            definitionenList.IntegralHeight = false;
            definitionenList.DisplayMember = "Bezeichnung";
            foreach (BerichtZusatzdatenDefinition def in BerichtZusatzdatenConverter.LoadDefinitionen(vallaliaLw))
                definitionenList.Items.Add(def);
            definitionenList.DoubleClick += new EventHandler(definitionenList_Pick);
            Controls.Add(definitionenList);
            Size = new System.Drawing.Size(288, 160);
        }

        public IWindowsFormsEditorService WindowsFormsEditorService
        {
            get { return windowsFormsEditorService; }
            set { windowsFormsEditorService = value; }
        }

        /// <summary>The number of the selected definition; 0 when none is selected.</summary>
        public decimal Selected
        {
            get
            {
                BerichtZusatzdatenDefinition def = definitionenList.SelectedItem as BerichtZusatzdatenDefinition;
                return def == null ? 0m : def.Nummer;
            }
            set
            {
                definitionenList.SelectedItem = null;
                foreach (BerichtZusatzdatenDefinition def in definitionenList.Items)
                {
                    if (def.Nummer == value)
                    {
                        definitionenList.SelectedItem = def;
                        break;
                    }
                }
            }
        }

        private void definitionenList_Pick(object sender, EventArgs e)
        {
            if (windowsFormsEditorService != null)
                windowsFormsEditorService.CloseDropDown();
        }
    }
}
