/*
 * Shows customer-info groups and their types as a two-level tree in a flex grid and lets the user
 * pick a type by double-clicking it. Display stores the dictionary of already-assigned types,
 * rebuilds every row and styles each type row as assigned, unsupported or normal. The double-click
 * handler repeats the same checks on the current row, so only a type that is neither assigned nor
 * unsupported raises KundenInfoTypSelected. The dictionary from the last Display call is shared
 * state read by both paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using DrariRia;

namespace Vallalia.Stamm.Kundeninfo
{
    public partial class KundenInfoControl: UserControl
    {
        /// <summary>
        /// Styles resolved once in the constructor and then assigned to whole type rows in Display.
        /// </summary>
        private readonly C1.Win.C1FlexGrid.CellStyle _normalCellStyle;
        private readonly C1.Win.C1FlexGrid.CellStyle _notSupportedStyle;
        private readonly C1.Win.C1FlexGrid.CellStyle _alrdyAssignStyle;

        /// <summary>
        /// Assigned types keyed by KundenInfoTyp.Id, as last passed to Display; null is treated as
        /// no type assigned.
        /// </summary>
        private Dictionary<long, KundeninfoWertSync> _existens;

        public KundenInfoControl()
        {
            InitializeComponent();
            _normalCellStyle = this.kundeninfoGrid.Styles.Normal;
            // Must follow InitializeComponent, which creates the grid and applies its StyleInfo
            // before these named styles are read.
            _notSupportedStyle = this.kundeninfoGrid.Styles["NotSupportedStyle"];
            _alrdyAssignStyle = this.kundeninfoGrid.Styles["AlrdyAssignStyle"];
        }
        #region Events

        [Description("Wird gefeuert, wenn ein KundenInfoTyp mit doppelklick ausgewählt wird.")]
        public event EventHandler< KundeInfoTypSelectionEventArgs> KundenInfoTypSelected;

        #endregion

        #region Public Properties

        [DefaultValue(typeof(C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum), "XpThemes")]
        [System.Diagnostics.DebuggerNonUserCode]
        public C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum BorderStyle
        {
            get { return this.kundeninfoGrid.BorderStyle; }
            set { this.kundeninfoGrid.BorderStyle = value; }
        }

        private KundenInfoTyp SelectedKundenInfoTyp
        {
            get
            {
                // Row is negative when no row is current.
                if (this.kundeninfoGrid.Row < 0)
                    return null;

                // Group rows carry a KundenInfoGruppe as UserData, so the as-cast yields null for
                // them and only type rows count as a selection.
                return this.kundeninfoGrid.Rows[this.kundeninfoGrid.Row].UserData as KundenInfoTyp;
            }
        }

        #endregion

        #region Public Methods

        public void Display(IEnumerable<KundenInfoGruppe> kundenInfoGruppen, Dictionary<long, KundeninfoWertSync> existens)
        {
            /*
             *  speicher existens-variable diesen werden rein gematcht.
             */
            _existens = existens;
            // Redraw stays off while all rows are rebuilt and is switched back on at the end.
            this.kundeninfoGrid.Redraw = false;
            // Cutting the count to the fixed rows removes every previously shown data row but
            // keeps the fixed rows.
            this.kundeninfoGrid.Rows.Count = this.kundeninfoGrid.Rows.Fixed;
 
            foreach (KundenInfoGruppe gruppe in kundenInfoGruppen)
            {
                Display(gruppe);
            }

            this.kundeninfoGrid.Redraw = true;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds one level-0 node row for the group, then one level-1 node row per type beneath it
        /// with its label, data type text and style.
        /// </summary>
        private void Display(KundenInfoGruppe kundenInfoGruppe)
        {
            Row gruppenRow = this.kundeninfoGrid.Rows.Add();
            gruppenRow[0] = kundenInfoGruppe.Name;
            gruppenRow.IsNode = true;
            gruppenRow.Node.Level = 0;
            gruppenRow.UserData = kundenInfoGruppe;

            foreach (KundenInfoTyp typ in kundenInfoGruppe.Typen)
            {
                Row typRow = this.kundeninfoGrid.Rows.Add();
                typRow.IsNode = true;
                typRow.Node.Level = 1;
                typRow[0] = typ.Bezeichnung;
                typRow[1] = GetZisDatentypAsString(typ);
                typRow.UserData = typ;

                // The assigned check runs first and skips the support check, so an assigned type
                // gets the assigned style even if its Typ is unsupported.
                if (_existens != null && _existens.ContainsKey(typ.Id))
                {
                    typRow.Style = _alrdyAssignStyle;
                    continue;
                }

                bool isSupported = DrariRia.KundeninfoSyncManager.SupportedKundeninfoTyp(typ.Typ);
                if (!isSupported)
                    typRow.Style = _notSupportedStyle;
                else
                    typRow.Style = _normalCellStyle;

            }
        }

        /// <summary>
        /// Maps a type to the text for the Datentyp column. Example: a type with Werte set and Typ
        /// Integer yields Option, not Number, because the Werte check runs before the switch; a Typ
        /// matching no case yields the fallback text.
        /// </summary>
        private string GetZisDatentypAsString(KundenInfoTyp kit)
        {
            //optionen müssen gesondert behandelt werden, da sie text oder nummer sein können.
            if (!String.IsNullOrEmpty(kit.Werte))
                return KundeninfoDatentyp.Option.ToString();

            switch (kit.Typ)
            {
                case (int)KundenInfoDatentyp.Boolean:
                    return KundeninfoDatentyp.Bool.ToString();

                case (int)KundenInfoDatentyp.Float:
                case (int)KundenInfoDatentyp.Dezimal:
                case (int)KundenInfoDatentyp.DAUK:
                    return KundeninfoDatentyp.Comma.ToString();

                case (int)KundenInfoDatentyp.Integer:
                case (int)KundenInfoDatentyp.DM:
                    return KundeninfoDatentyp.Number.ToString();
            }

            return "Nicht unterstützter ZIS-Datentyp";
        }
        #endregion

        private void kundeninfoGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            KundenInfoTyp kit = this.SelectedKundenInfoTyp;
            if (kit == null)
                return;

            // Same gates as the styling in Display, in the other order; either way, unsupported or
            // already assigned types are ignored.
            if (!DrariRia.KundeninfoSyncManager.SupportedKundeninfoTyp(kit.Typ))
                return;

            if (_existens != null && _existens.ContainsKey(kit.Id))
                return;

            this.OnKundenInfoTypSelected(new KundeInfoTypSelectionEventArgs(kit));
        }

        protected virtual void OnKundenInfoTypSelected(KundeInfoTypSelectionEventArgs e)
        {
            // Copying the delegate to a local keeps a handler removed on another thread between
            // the null check and the call from causing a null reference.
            EventHandler<KundeInfoTypSelectionEventArgs> eh = KundenInfoTypSelected;
            if (eh != null)
                eh(this, e);
        }
    }
}
