/*
 * Edits the Aussenstelle entries that an owner object keeps in a StichtagZuordnungCollection,
 * using reflection with names built from the property name. SetInstance loads the collection and
 * copies the Aussenstelle of every non-deleted assignment into bindList, which feeds the grid.
 * Each grid selection calls SetBindingsAndControl, which binds the name box and the contact and
 * address editors to the selected entry. Add and remove only change the in-memory collection and
 * raise Changed. ValidData fills errList, which the grid shows in its error column, and Save
 * writes the changes through the managers. Init should run before SetInstance, because loading and
 * saving use Laufwerk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Properties;

namespace DrariRia.Controls.Edit
{
    #region Class EditAussenstellenControl

    /// <summary>
    /// Klasse EditAussenstellenControl
    /// </summary>
    [DesignerCategory("UserControl")]
    [Description("Steuerelement für die Eingabe von Aussenstellen für eine Öffentlichen Einrichtung in den Stammdaten")]
    internal partial class EditAussenstellenControl : EditBaseControl
    {
        #region Private Felder

        /// <summary>
        /// Owner whose property holds the assignments. When it is null, ValidData returns false,
        /// Save throws, and adding or removing does nothing.
        /// </summary>
        private BaseObject instance;

        /// <summary>
        /// Used to build reflection names. For example, "Aussenstellen" gives the property itself,
        /// "AussenstellenLoaded", "AddAussenstellen", "RemoveAussenstellen" and
        /// "LoadAussenstellen".
        /// </summary>
        private string propertyName;
        /// <summary>
        /// The owner's Add&lt;property&gt;(Aussenstelle, DateTime, DateTime) method, looked up in
        /// SetInstance and invoked by AussenstelleAdd. It is null while no owner is set.
        /// </summary>
        private MethodInfo methodAdd;

        /// <summary>
        /// The full assignment collection, including entries flagged as deleted. Save walks this
        /// list, while the grid only sees the filtered bindList.
        /// </summary>
        private StichtagZuordnungCollection<Aussenstelle> aussenstellenList;

        /// <summary>
        /// The Aussenstelle objects shown in the grid. It holds one entry per non-deleted
        /// assignment and is kept in step by add and remove.
        /// </summary>
        private readonly BindingListView<Aussenstelle> bindList;
        /// <summary>
        /// Missing required fields per Aussenstelle, such as "(A, B)". ValidData rebuilds it and
        /// GetCellErrorInfo reads it.
        /// </summary>
        private readonly Dictionary<Aussenstelle, string> errList;
        /// <summary>
        /// Index of the grid column named "Error". This column must exist in the ColumnInfo
        /// resource, or the constructor fails.
        /// </summary>
        private readonly int colError;

        #endregion

        #region Konstruktor und Initialisierung

        public EditAussenstellenControl()
        {
            // Must run first, because CreateBindings and the lines below use the controls and
            // bindingSource created here.
            InitializeComponent();

            CreateBindings();

            allgPage.BackColor = BackColor;
            kontaktPage.BackColor = BackColor;

            errList = new Dictionary<Aussenstelle, string>();

            // The grid binds to bindList, so adding or removing items in bindList adds or removes
            // grid rows.
            bindList = new BindingListView<Aussenstelle>();
            aussenGrid.DataSource = bindList;
            colError = aussenGrid.Cols["Error"].Index;
        }

        /// <summary>
        /// Liefert oder setzt die im Grid ausgewählte <see cref="Aussenstelle"/>.
        /// </summary>
        /// <value>
        /// Die ausgewählte <see cref="Aussenstelle"/>.
        /// </value>
        private Aussenstelle SelectedAussenstelle
        {
            get
            {
                // Row is -1 when nothing is selected. A row whose DataSource is not an
                // Aussenstelle also yields null through the cast.
                if (aussenGrid.Row > -1)
                    return aussenGrid.Rows[aussenGrid.Row].DataSource as Aussenstelle;

                return null;
            }

            set
            {
                // Searches by reference and keeps the current column. If the value is not in the
                // grid, the selection stays as it was.
                foreach (Row row in aussenGrid.Rows)
                {
                    if (row.DataSource == value)
                    {
                        aussenGrid.Select(row.Index, aussenGrid.Col, true);
                        break;
                    }
                }
            }
        }

        private void CreateBindings()
        {
            // A type as DataSource gives the binding a schema, so the "Bezeichnung" binding can be
            // created before any object is bound.
            bindingSource.DataSource = typeof(Aussenstelle);
            bindingSource.BeginInit();

            // OnPropertyChanged writes each keystroke into the bound object, which raises
            // CurrentItemChanged and so sets Changed.
            bezeichnungTxt.DataBindings.Add("Text", bindingSource, "Bezeichnung", false, DataSourceUpdateMode.OnPropertyChanged);

            bindingSource.EndInit();

        }

        /// <summary>
        /// Initialisiert die DatenSteuerinstanz im laufenden Betrieb
        /// </summary>
        /// <param name="laufwerk">Zentrallaufwerk von VALLALIA System. Wird benötigt, um eine Datenbankverbindung aufbauen zu können.</param>
        /// <param name="stichtag">Stichtags-Angabe (optional). Wird bei null ein MinDate oder MaxDate angegeben.</param>
        /// <param name="connection">Verbindung zur Datenbasis (optional).</param>
        public override void Init(string laufwerk, DateTime? stichtag, VallaliaDbConnection connection)
        {
            // The child editors get the same drive, key date and connection, so they load data the
            // same way as this control.
            base.Init(laufwerk, stichtag, connection);

            editKontakteControl.Init(laufwerk, stichtag, connection);
            editAnschriftControl.Init(laufwerk, stichtag, connection);
        }

        #endregion

        #region Instanz setzen bzw. zurücksetzen

        /// <summary>
        /// Setzt die Öffentliche Einrichtung, deren Aussenstellen bearbeitet werden.
        /// </summary>
        /// <param name="oeff">Die <see cref="OeffEinrichtung"/> mit den zu bearbeitenden Aussenstellen.</param>
        /// <param name="connection">Die aktuelle Datenbankverbindung.</param>
        public void SetOeffEinrichtung(OeffEinrichtung oeff, VallaliaDbConnection connection)
        {
            SetInstance(oeff, "Aussenstellen", connection);
        }

        /// <summary>
        /// Setzt die zu bearbeitenden Aussenstellen.
        /// </summary>
        /// <param name="inst">Das Eigentümer-Objekt mit den Aussenstellen</param>
        /// <param name="propName">Name der Property, in der die Aussenstellen untergebracht sind</param>
        /// <param name="connection">Die aktuelle Datenbankverbindung.</param>
        public void SetInstance(BaseObject inst, string propName, VallaliaDbConnection connection)
        {
            // Everything left from a previous owner is reset before the new owner is loaded:
            // errors, grid rows, the contact editor and the bound object.
            instance = inst;
            propertyName = propName;

            ClearErrors();

            bindList.Clear();
            editKontakteControl.SetInstance(null, string.Empty, null);
            bindingSource.DataSource = typeof(Aussenstelle);

            if (instance != null)
            {
                var type = instance.GetType();

                // Reads the collection by reflection from the property named propName on the
                // owner's runtime type.
                aussenstellenList = type.GetProperty(propertyName).GetValue(instance, null) as StichtagZuordnungCollection<Aussenstelle>;
                methodAdd = type.GetMethod("Add" + propertyName, new[] { typeof(Aussenstelle), typeof(DateTime), typeof(DateTime) });

                // Must run before the loop below, because an unloaded collection would leave the
                // grid without its stored entries.
                LoadAussenstellen(connection);

                var list = new List<Aussenstelle>();
                foreach (var aussenst in aussenstellenList)
                {
                    // An assignment is listed only when neither it nor its Aussenstelle is flagged
                    // deleted. Deleted ones stay in aussenstellenList so that Save can remove
                    // them.
                    if (!aussenst.Geloescht && !aussenst.Eigenschaft.Geloescht)
                    {
                        list.Add(aussenst.Eigenschaft);
                    }
                }

                bindList.AddRange(list);
            }
            else
            {
                aussenstellenList = null;
                methodAdd = null;
            }

            // Binds whatever row the grid now reports as selected, or disables the edit area when
            // there is none.
            SetBindingsAndControl();

            // Reset last, because the binding steps above can raise CurrentItemChanged and set
            // Changed to true.
            Changed = false;
        }

        internal void ClearErrors()
        {
            errList.Clear();
        }

        private void LoadAussenstellen(VallaliaDbConnection connection)
        {
            // An owner with Id 0 is not stored yet, so there is nothing to load for it.
            if (instance != null && instance.Id > 0)
            {
                var type = instance.GetType();

                using (var pool = new ManagerPool(Laufwerk, connection))
                {
                    // Reads the bool property "<propertyName>Loaded" to avoid loading the
                    // collection twice.
                    var isLoaded = (bool)type.InvokeMember(propertyName + "Loaded", BindingFlags.Default | BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, instance, null);
                    if (!isLoaded)
                    {
                        var manager = pool.GetManager(instance.GetType());
                        var managerType = manager.GetType();

                        // With an initial key date, the manager's Load<property>(IEnumerable<T>,
                        // DateTime) is called with a one-item List<T> holding the owner. Otherwise
                        // Load<property>(ownerType, bool) is called with false.
                        if (StichtagInit.HasValue)
                        {
                            // T is the class that declares the property, which can be a base class
                            // of the owner's runtime type.
                            var childType = type.GetProperty(propertyName).DeclaringType;
                            var enumType = Type.GetType("System.Collections.Generic.IEnumerable`1[[" + childType.AssemblyQualifiedName + "]]");

                            var lst = (System.Collections.IList)Activator.CreateInstance(Type.GetType("System.Collections.Generic.List`1[[" + childType.AssemblyQualifiedName + "]]"));
                            lst.Add(instance);

                            var mi = managerType.GetMethod("Load" + propertyName, new[] { enumType, typeof(DateTime) });
                            mi.Invoke(manager, new object[] { lst, StichtagInit.Value });
                        }
                        else
                        {
                            var mi = managerType.GetMethod("Load" + propertyName, new[] { type, typeof(bool) });
                            mi.Invoke(manager, new object[] { instance, false });
                        }
                    }

                    // The addresses are loaded for every entry with the current Stichtag, even
                    // when the collection was already loaded. An empty collection skips the call.
                    if (aussenstellenList.Count > 0)
                    {
                        var list = new List<Aussenstelle>(aussenstellenList);
                        pool.GetManager<AussenstelleManager>().LoadAnschrift(list, Stichtag);
                    }
                }
            }
        }

        private void SetBindingsAndControl()
        {
            var aussen = SelectedAussenstelle;
            if (aussen != null)
            {
                // From here on the name box edits this object directly.
                bindingSource.DataSource = aussen;

                // The connection stays open only while the two child editors load their data.
                using (var conn = MainManager.GetConnection(Laufwerk))
                {
                    editKontakteControl.SetAussenstelle(aussen, conn);
                    editAnschriftControl.SetAnschrift(aussen.Anschrift, conn);
                }

                editAussenstelleBaseControl.Enabled = true;
            }
            else
            {
                bindingSource.DataSource = typeof(Aussenstelle);
                editKontakteControl.SetAussenstelle(null, null);
                editAnschriftControl.SetAnschrift((Anschrift)null, (VallaliaDbConnection)null);

                editAussenstelleBaseControl.Enabled = false;
            }

            // The edit area is read-only when the whole control is read-only or when no entry is
            // selected.
            editAussenstelleControl.ReadOnly = ReadOnly || (aussen == null);
        }

        #endregion

        #region Nur-Lesen-Eigenschaft

        /// <summary>
        /// Override OnReadOnlyChanged event
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected override void OnReadOnlyChanged(EventArgs e)
        {
            base.OnReadOnlyChanged(e);

            // Without a selection the edit area stays read-only as SetBindingsAndControl left it,
            // so switching ReadOnly off does not unlock an empty form.
            if (SelectedAussenstelle != null)
            {
                editAussenstelleControl.ReadOnly = ReadOnly;
            }
        }
        #endregion

        #region Überprüfung/Speicherung der Daten

        /// <summary>
        /// Überprüfung der Pflichtfelder.
        /// </summary>
        /// <returns>
        ///   <c>true</c> wenn alle Pflichteingaben vorhanden sind andernfalls <c>false</c>.
        /// </returns>
        public bool ValidData()
        {
            // Without an owner there is nothing to check, and errList is left as it is.
            if (instance == null)
                return false;

            // Cleared on every run so that entries fixed since the last check lose their error
            // mark.
            ClearErrors();

            //-----------------------------------------------------------------------------------

            var dictionary = EditManager.RequiredProperties(typeof(Aussenstelle));
            if (dictionary.Count > 0)
            {
                foreach (Aussenstelle v in bindList)
                {
                    // Entries flagged deleted are not checked for required fields.
                    if (v.Geloescht == false)
                    {
                        var fieldNames = string.Empty;
                        foreach (var property in dictionary.Values)
                        {
                            if (!EditManager.ValidRequiredPropertyEx(v, property))
                                fieldNames += EditManager.GetDisplayName(property) + ", ";
                        }

                        if (!string.IsNullOrEmpty(fieldNames))
                        {
                            // Example: the list "A, B, " loses its last two characters and becomes
                            // "(A, B)".
                            fieldNames = "(" + fieldNames.Remove(fieldNames.Length - 2) + ")";

                            errList.Add(v, fieldNames);
                        }
                    }
                }
            }

            //-----------------------------------------------------------------------------------

            aussenGrid.Invalidate();

            // The repaint above makes the grid ask GetCellErrorInfo again. The result is true only
            // when no listed entry lacks a required field.
            return errList.Count == 0;
        }

        /// <summary>
        /// Speichert bzw. löscht die bearbeiteten Aussenstellen.
        /// </summary>
        /// <param name="pool">Der aktuelle <see cref="ManagerPool"/>.</param>
        /// <returns>
        ///   <c>true</c> wenn die Einträge erfolgreich gespeichert wurden, andernfalls <c>false</c>.
        /// </returns>
        internal bool Save(ManagerPool pool)
        {
            // A missing drive or owner is a caller error and throws. Invalid data returns false
            // without writing anything.
            if (string.IsNullOrEmpty(Laufwerk))
                throw new InvalidOperationException("Zentrallaufwerk unbekannt.");

            if (instance == null)
                throw new InvalidOperationException("Keine Instanz angegeben.");

            if (!ValidData())
                return false;

            //-----------------------------------------------------------------------------------

            var manager = pool.GetManager(instance.GetType());
            var managerAussenstelle = pool.GetManager<AussenstelleManager>();

            var managerType = manager.GetType();

            // Both methods are found on the owner's manager by name: Remove<property>(long id) and
            // Add<property>(from, to, ownerId, aussenstelleId).
            var removeMethod = managerType.GetMethod("Remove" + propertyName, new[] { typeof(long) });
            var addKontaktMethod = managerType.GetMethod("Add" + propertyName, new[] { typeof(DateTime), typeof(DateTime), typeof(long), typeof(long) });

            // Walks the full collection and touches only assignments that are new, changed, or
            // whose Aussenstelle changed.
            foreach (var zuordnung in aussenstellenList)
            {
                if (zuordnung.Changed || zuordnung.Id == 0 || zuordnung.Eigenschaft.Changed)
                {

                    if (zuordnung.Geloescht || zuordnung.Eigenschaft.Geloescht)
                    {
                        // A deleted assignment that was never stored needs no database work. For a
                        // stored one, the Aussenstelle record is removed first and then the
                        // assignment row by its Id.
                        if (zuordnung.Id != 0)
                        {
                            managerAussenstelle.RemoveExisting(zuordnung.Eigenschaft);

                            removeMethod.Invoke(manager, new object[] { zuordnung.Id });
                        }
                    }
                    else
                    {
                        // The Aussenstelle is written before the assignment, because its Id is
                        // passed to the add call below.
                        if (zuordnung.Eigenschaft.Id == 0)
                        {
                            managerAussenstelle.InsertNew(zuordnung.Eigenschaft);
                        }
                        else if (zuordnung.Eigenschaft.Changed)
                        {
                            managerAussenstelle.UpdateExisting(zuordnung.Eigenschaft);
                        }

                        if (zuordnung.Id == 0)
                        {
                            // The returned Id is stored, so a later Save treats the assignment as
                            // existing and does not insert it again.
                            zuordnung.Id = (long)addKontaktMethod.Invoke(manager, new object[] { zuordnung.GueltigAb, zuordnung.GueltigBis, instance.Id, zuordnung.Eigenschaft.Id });
                        }
                    }

                    // Clearing both flags makes the next Save skip this assignment until it is
                    // edited again.
                    zuordnung.Changed = false;
                    zuordnung.Eigenschaft.Changed = false;
                }
            }

            Changed = false;

            return true;
        }

        #endregion

        #region Events

        private void AussenstelleAdd()
        {
            if (aussenstellenList == null)
                return;

            var newAussenstelle = new Aussenstelle();

            // Registers the new entry with the owner for the widest range, from DateTime.MinValue
            // to DateTime.MaxValue.
            methodAdd.Invoke(instance, new object[] { newAussenstelle, DateTime.MinValue, DateTime.MaxValue });

            bindList.Add(newAussenstelle);

            // Every new entry starts with an empty street address for the address editor.
            newAussenstelle.Anschrift = new StrassenAnschrift();

            SelectedAussenstelle = newAussenstelle;
            Changed = true;
        }

        private void AussenstelleRemove()
        {
            if (aussenstellenList == null)
                return;

            var val = SelectedAussenstelle;
            if (val != null)
            {
                // Looks up the assignment by the identity of its Aussenstelle.
                var zuordnung = aussenstellenList.Find(item => item.Eigenschaft == val);
                zuordnung.Geloescht = true;
                zuordnung.Eigenschaft.Geloescht = true;

                // An assignment that was never saved is dropped at once. A saved one stays flagged
                // deleted so that Save removes it from the database.
                if (zuordnung.Id == 0)
                    aussenstellenList.Remove(zuordnung);

                bindList.Remove(val);

                Changed = true;
            }
        }

        /// <summary>
        /// BindingSource raises this both when a property of the bound object changes and when the
        /// bound object is replaced.
        /// </summary>
        private void bindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            if (SelectedAussenstelle != null)
                Changed = true;
        }

        #endregion

        #region Event - Click

        /// <summary>
        /// Hinzufügen eines Eintrages.
        /// </summary>
        /// <param name="sender">Control, von dem diese Methode aufgerufen wurde.</param>
        /// <param name="e">Standardeventargument</param>
        private void addStripBn_Click(object sender, EventArgs e)
        {
            // When no owner is set, nothing is added and the selection may be empty, so the method
            // returns without touching the address editor.
            AussenstelleAdd();

            if (SelectedAussenstelle == null)
                return;

            // Hands the new entry's address to the address editor through a short-lived pool
            // connection.
            using (var pool = new ManagerPool(Laufwerk))
                editAnschriftControl.SetAnschrift(SelectedAussenstelle.Anschrift, pool.Connection);
        }

        /// <summary>
        /// Löschen des Eintrages.
        /// </summary>
        /// <param name="sender">Control, von dem diese Methode aufgerufen wurde.</param>
        /// <param name="e">Standardeventargument</param>
        private void removeStripBn_Click(object sender, EventArgs e)
        {
            AussenstelleRemove();
        }

        #endregion

        #region Event - Anschrift

        /// <summary>
        /// Handles the AnschriftCreated event of the editAnschriftControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void editAnschriftControl_AnschriftCreated(object sender, EventArgs e)
        {
            // Attaches an address created in the address editor to the selected entry, so it is
            // kept with that entry.
            if (SelectedAussenstelle != null)
                SelectedAussenstelle.Anschrift = editAnschriftControl.Anschrift;
        }

        /// <summary>
        /// Handles the AnschriftChanged event of the EditAnschriftControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void editAnschriftControl_AnschriftChanged(object sender, EventArgs e)
        {
            // Repaints the grid after an address edit.
            aussenGrid.Invalidate();
        }

        /// <summary>
        /// Handles the ChangedChanged event of the EditAnschriftControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void editAnschriftControl_ChangedChanged(object sender, EventArgs e)
        {
            // Only passes on a change to true. A child editor returning to unchanged does not
            // clear this control's flag.
            if (SelectedAussenstelle != null && editAnschriftControl.Changed)
                Changed = true;
        }

        #endregion

        #region Event - Kontakt

        /// <summary>
        /// Handles the ChangedChanged event of the editKontakteControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void editKontakteControl_ChangedChanged(object sender, EventArgs e)
        {
            // Same rule as for the address editor: a contact edit raises Changed, but nothing here
            // resets it.
            if (SelectedAussenstelle != null && editKontakteControl.Changed)
                Changed = true;
        }

        #endregion

        #region Event - Grid

        private void aussenGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            // Every selection change rebinds the name box and the child editors to the newly
            // selected entry.
            SetBindingsAndControl();
        }

        private void aussenGrid_GetCellErrorInfo(object sender, GetErrorInfoEventArgs e)
        {
            // Only the error column of a real row is checked. The tooltip reads, for example,
            // "Angaben fehlen. (A, B)".
            if (e.Row > -1 && e.Col == colError)
            {
                var aussenstelle = aussenGrid.Rows[e.Row].DataSource as Aussenstelle;
                string error;

                if (aussenstelle != null)
                    if (errList.TryGetValue(aussenstelle, out error))
                        e.ErrorText = "Angaben fehlen. " + error;
            }
        }

        #endregion
    }

    #endregion
}
