/*
 * Shows a person's customer-info groups and values as a tree in a grid, lets the user edit those
 * values and reports each change through the AfterEdit event. A caller calls Init with the drive
 * path first, then one of the Display overloads. Every overload ends in the one taking group
 * objects, which stores the groups, person values and hidden-group entries, fills the service and
 * article caches, recalculates and rebuilds the grid. Each grid row carries its group or value
 * object in UserData, and the properties, editing handlers and context menu find their data
 * through it. Typed edits and resets recalculate and rebuild the whole grid, while dialog picks
 * through the cell button refresh only their own cell.
 */
using Vallalia;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Vallalia.Data;
using Vallalia.Stamm;
using DrariRia.Design;
using C1.Win.C1FlexGrid.Util;
using Vallalia.Common;

namespace DrariRia.Controls.Edit
{
    /// <summary>
    /// The grid is the only child control and fills the whole area. Its context menu offers showing
    /// or hiding subgroups and resetting a value to its default.
    /// </summary>
    public class EditKundeninfoPersonControl : UserControl
    {
        #region Eventdeklarationen

        /// <summary>
        /// Raised by the grid's double click only while the current row is a value row with an Id
        /// above zero, so group rows never raise it.
        /// </summary>
        [Description("Ereignis wird ausgelöst wenn ein KundeninfoWert doppelt angeklickt wird.")]
        public event EventHandler KundeninfoWertMouseDoubleClick;

        /// <summary>
        /// Raised after a typed edit or a dialog pick, and only when the person value reports
        /// Changed. The arguments carry the KundeninfoWertPerson instance held in _werte, not a
        /// copy made here.
        /// </summary>
        [Description("Ereignis wird ausgelöst wenn ein KundeninfoWertPerson editiert wurde.")]
        public event EventHandler<EditKundeninfoWertPersonEventArgs> AfterEdit;

        #endregion

        #region Objekt und Klassenvariablen

        /// <summary>
        /// Column handles are looked up by name in the constructor. Their Index is what every event
        /// handler compares against to tell which column an edit or click refers to.
        /// </summary>
        private readonly Column _colBezeichnung;
        private readonly Column _colWert;
        private readonly Column _colKommentar;

        /// <summary>
        /// Service definitions cached by area number. One LeaDefinition answers both service type
        /// (TryGetLea) and service group (TryGetGruppe) lookups, so both datentypes share this
        /// cache. Entries survive Clear and later Display calls, so each area is loaded at most
        /// once per control instance.
        /// </summary>
        private readonly Dictionary<int, Vallalia.Stamm.Kanzlei.LeaDefinition> _leaDefCache;
        /// <summary>
        /// Article lists cached by area number, filled by LoadArtikelLeistungen and by the article
        /// dialog in the cell button handler. Like the service cache, it is never emptied.
        /// </summary>
        private readonly Dictionary<int, Vallalia.Stamm.Kanzlei.ArtikelList> _artikelCache;

        /// <summary>
        /// Root groups as handed to Display. DrawGroups walks them again on every rebuild, and the
        /// same objects are stored in row UserData, so the grid and this list share the same
        /// instances.
        /// </summary>
        private List<KundeninfoGruppe> _groups;
        /// <summary>
        /// Person values keyed by the Id of their KundeninfoWert, which is how DrawValues and the
        /// edit handlers look them up. Handlers add new entries here when a value without a stored
        /// entry is edited.
        /// </summary>
        private Dictionary<long, KundeninfoWertPerson> _werte;
        /// <summary>
        /// Hidden-group entries keyed by group Id. An entry whose Geloescht flag is not set hides
        /// that group and its whole subtree in DrawGroup.
        /// </summary>
        private Dictionary<long, KundeninfoGruppePersAus> _groupsPersAus;

        /// <summary>
        /// Per-group sums from KundeninfoCalc.CalcSum, keyed by group Id and replaced on every
        /// Recalc. DrawGroup reads them for groups with Summieren set.
        /// </summary>
        private Dictionary<long, decimal> _sumDict;

        /// <summary>
        /// Person whose values are shown. Person values created by the edit handlers receive this
        /// Id.
        /// </summary>
        private long _personId;
        /// <summary>
        /// Drive path passed to every manager, connection pool, dialog and permission check. Init
        /// must set it before Display, because Display already opens managers with it.
        /// </summary>
        private string _laufwerk;
        private bool _readOnly = false;

        private System.ComponentModel.IContainer components;
        private KundenInfoPersonGrid groupGrid;
        private System.Windows.Forms.ToolTip wertToolTip;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem hideGroupsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wertefeldResetToolStripMenuItem;
        #endregion

        /// <summary>
        /// InitializeComponent must run first, because the grid and its column set exist only after
        /// it.
        /// </summary>
        public EditKundeninfoPersonControl()
        {
            InitializeComponent();

            this._colBezeichnung = this.groupGrid.Cols["Bezeichnung"];
            this._colWert = this.groupGrid.Cols["Wert"];
            this._colKommentar = this.groupGrid.Cols["Kommentar"];

            this._leaDefCache = new Dictionary<int, Vallalia.Stamm.Kanzlei.LeaDefinition>();
            this._artikelCache = new Dictionary<int, Vallalia.Stamm.Kanzlei.ArtikelList>();
        }

        /// <summary>
        /// Only stores the drive path. It has no other effect until the next Display or edit uses
        /// it.
        /// </summary>
        public void Init(string laufwerk)
        {
            this._laufwerk = laufwerk;
        }

        #region Properties

        /// <summary>
        /// Setting the value switches the grid's AllowEditing, and StartEdit and BeforeEdit also
        /// cancel edits while it is set. GetCellStyle chooses alignment from this flag only while
        /// drawing, so rows already drawn keep their old alignment until the next rebuild.
        /// </summary>
        public bool ReadOnly
        {
            get 
            { 
                return _readOnly; 
            }

            set
            {
                // Skips the grid update when the value does not change.
                if (_readOnly == value) { return; }

                _readOnly = value;
                groupGrid.AllowEditing = !_readOnly;
            }
        }

        /// <summary>
        /// Returns the Id of the value on the current row, or 0 when there is no current row or the
        /// row holds a group.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public long SelectedKundeninfoWertId
        {
            get 
            {
                if (this.groupGrid.Row > -1 && this.groupGrid.Rows[this.groupGrid.Row].UserData is KundeninfoWert)
                {
                    KundeninfoWert value = this.groupGrid.Rows[this.groupGrid.Row].UserData as KundeninfoWert;

                    if (value != null)
                    {
                        return value.Id;
                    }
                }

                return 0;
            }

            set
            {
                // Ids of zero or below are ignored. When no row matches, the selection stays as it
                // was.
                if (value <= 0) { return; }

                foreach (Row row in this.groupGrid.Rows)
                {
                    KundeninfoWert val = row.UserData as KundeninfoWert;
                    if (val != null && val.Id == value)
                    {
                        // Selects the Wert cell of the matching row. EnsureVisible then keeps the
                        // row from being left inside a collapsed group or outside the scrolled
                        // area.
                        this.groupGrid.Select(row.Index, this._colWert.Index, true);
                        row.Node.EnsureVisible();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Object form of SelectedKundeninfoWertId. The getter returns null for group rows, and the
        /// setter matches rows by Id rather than by object, so an object loaded elsewhere with the
        /// same Id also works.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public KundeninfoWert SelectedKundeninfoWert
        {
            get
            {
                if (this.groupGrid.Row > -1 && this.groupGrid.Rows[this.groupGrid.Row].UserData is KundeninfoWert)
                {
                    return this.groupGrid.Rows[this.groupGrid.Row].UserData as KundeninfoWert;
                }

                return null;
            }
            set
            {
                // Values with Id zero or below are ignored, so an object not yet stored cannot be
                // selected this way.
                if (value.Id <= 0) { return; }

                foreach (Row row in this.groupGrid.Rows)
                {
                    KundeninfoWert val = row.UserData as KundeninfoWert;
                    if (val != null && val.Id == value.Id)
                    {
                        this.groupGrid.Select(row.Index, this._colWert.Index, true);
                        row.Node.EnsureVisible();
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// True when at least one stored or editable person value reports Changed. Runtime values
        /// are skipped, because they are computed rather than entered.
        /// </summary>
        public bool WerteChanged
        {
            get
            {
                if (this._werte == null) { return false; }

                foreach (KundeninfoWertPerson person in this._werte.Values)
                {
                    if (person.KundeninfoWert.IsRuntimeWert)
                        continue;

                    // A default value that was never stored (Id 0) and has no comment counts as
                    // unchanged even if its Changed flag is set.
                    if (person.IsDefaultWert && person.Id == 0 && string.IsNullOrEmpty(person.Kommentar))
                        continue;

                    if (person.Changed)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Forwards straight to the hosted grid's border style.
        /// </summary>
        [DefaultValue(typeof(C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum), "XpThemes")]
        public C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum BorderStyle
        {
            get { return this.groupGrid.BorderStyle; }
            set { this.groupGrid.BorderStyle = value; }
        }

        /// <summary>
        /// For a value row the getter walks upward to the nearest group row. With rows G at 3,
        /// values at 4 and 5, and subgroup H at 6, row 5 checks 4 (a value) and then returns G at
        /// 3. This works because DrawGroup writes a group's values directly below it and before its
        /// subgroups.
        /// </summary>
        internal KundeninfoGruppe SelectedKundeninfoGruppe
        {
            get
            {
                if (this.groupGrid.Row > -1)
                {
                    if (this.groupGrid.Rows[this.groupGrid.Row].UserData is KundeninfoWert)
                    {
                        for (int rowIndex = this.groupGrid.Row - 1; rowIndex > -1; rowIndex--)
                        {
                            KundeninfoGruppe value = this.groupGrid.Rows[rowIndex].UserData as KundeninfoGruppe;
                            if (value != null)
                            {
                                return value;
                            }
                        }
                    }
                    else
                    {
                        // For a group row the group itself is returned. A row with any other
                        // UserData gives null.
                        return this.groupGrid.Rows[this.groupGrid.Row].UserData as KundeninfoGruppe;
                    }

                    return null;
                }

                return null;
            }

            // Selects the group's Bezeichnung cell, matched by Id. Groups with Id zero or below
            // are ignored.
            set
            {
                if (value.Id <= 0) { return; }

                foreach (Row row in this.groupGrid.Rows)
                {
                    KundeninfoGruppe val = row.UserData as KundeninfoGruppe;
                    if (val != null && val.Id == value.Id)
                    {
                        this.groupGrid.Select(row.Index, this._colBezeichnung.Index, true);
                        row.Node.EnsureVisible();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike SelectedKundeninfoGruppe, this gives a group only when the current row is that
        /// group's own row. On a value row it gives null, so the context menu acts only on a
        /// clicked group row.
        /// </summary>
        private KundeninfoGruppe SelectedRealKundeninfoGruppe
        {
            get
            {
                if (this.groupGrid.Row > -1)
                {
                    return this.groupGrid.Rows[this.groupGrid.Row].UserData as KundeninfoGruppe;
                }
                return null;
            }
        }
        #endregion

        #region Methoden
        /// <summary>
        /// Structure-only view: Wert and Kommentar are hidden, and an empty person-value dictionary
        /// is passed, so no value is filled in. Unlike the other overloads, this one keeps groups
        /// whose person link is flagged Geloescht. Hidden-group entries for the person are loaded
        /// from storage.
        /// </summary>
        public void Display(long personId, List<KundeninfoGruppePerson> groupsPerson)
        {
            List<KundeninfoGruppe> groups = new List<KundeninfoGruppe>();
            if (groupsPerson != null)
            {
                foreach (var v in groupsPerson)
                {
                    if (v.KundeninfoGruppe != null)
                    {
                        groups.Add(v.KundeninfoGruppe);
                    }
                }
            }

            // The final overload never touches column visibility, so these columns stay hidden
            // until another overload shows them again.
            this._colWert.Visible = false;
            this._colKommentar.Visible = false;
            this.groupGrid.FocusRect = FocusRectEnum.None;

            // The manager is disposed right after loading. Only the returned dictionary is kept.
            using (KundeninfoGruppePersAusManager mngr = new KundeninfoGruppePersAusManager(_laufwerk))
            {
                _groupsPersAus = mngr.LoadPersonId(personId);
            }

            Display(personId, groups, new Dictionary<long, KundeninfoWertPerson>(), _groupsPersAus);
        }
        /// <summary>
        /// Shows the given person values. Groups whose person link is flagged Geloescht are
        /// dropped, and hidden-group entries are loaded from storage.
        /// </summary>
        public void Display(long personId, List<KundeninfoGruppePerson> groupsPerson, Dictionary<long, KundeninfoWertPerson> werte)
        {
            List<KundeninfoGruppe> groups = new List<KundeninfoGruppe>();
            if (groupsPerson != null)
            {
                foreach (var v in groupsPerson)
                {
                    if (!v.Geloescht && v.KundeninfoGruppe != null)
                    {
                        groups.Add(v.KundeninfoGruppe);
                    }
                }
            }

            this._colWert.Visible = true;
            this._colKommentar.Visible = true;
            this.groupGrid.FocusRect = FocusRectEnum.None;

            using (KundeninfoGruppePersAusManager mngr = new KundeninfoGruppePersAusManager(_laufwerk))
            {
                _groupsPersAus = mngr.LoadPersonId(personId);
            }

            Display(personId, groups, werte, _groupsPersAus);
        }
        /// <summary>
        /// Same as the previous overload, except that the caller supplies the hidden-group entries
        /// and the focus rectangle is left as it is.
        /// </summary>
        public void Display(long personId, List<KundeninfoGruppePerson> groupsPerson, Dictionary<long, KundeninfoWertPerson> werte, Dictionary<long, KundeninfoGruppePersAus> groupsPersAus)
        {
            this._colWert.Visible = true;
            this._colKommentar.Visible = true;

            List<KundeninfoGruppe> groups = new List<KundeninfoGruppe>();
            if (groupsPerson != null)
            {
                foreach (var v in groupsPerson)
                {
                    if (v.KundeninfoGruppe != null && !v.Geloescht)
                    {
                        groups.Add(v.KundeninfoGruppe);
                    }
                }
            }

            Display(personId, groups, werte, groupsPersAus);
        }
        /// <summary>
        /// Every other overload ends here. A personId of zero or below raises ArgumentException,
        /// and each null collection raises ArgumentNullException as it is stored.
        /// </summary>
        public void Display(long personId, List<KundeninfoGruppe> groups, Dictionary<long, KundeninfoWertPerson> werte, Dictionary<long, KundeninfoGruppePersAus> groupsPersAus)
        {
            if (personId <= 0)
            {
                throw new ArgumentException("personId");
            }

            this._personId = personId;
            this._groups = groups ?? throw new ArgumentNullException("groups");
            this._werte = werte ?? throw new ArgumentNullException("werte");
            this._groupsPersAus = groupsPersAus ?? throw new ArgumentNullException("groupsPersAus");

            // The order matters: the caches must be filled before drawing, because DrawValues
            // reads them, and Recalc must run before DrawGroups, because DrawGroup reads _sumDict.
            LoadArtikelLeistungen(_groups, _werte);

            Recalc();
            DrawGroups();
        }

        /// <summary>
        /// Empties the shown data and redraws an empty tree. The service and article caches are
        /// kept. _sumDict is left untouched, but with no groups nothing reads it.
        /// </summary>
        public void Clear()
        {
            this._personId = 0;
            this._groups = new List<KundeninfoGruppe>();
            this._werte = new Dictionary<long, KundeninfoWertPerson>();
            this._groupsPersAus = new Dictionary<long, KundeninfoGruppePersAus>();
            DrawGroups();
        }

        /// <summary>
        /// Finds every area number needed for display and loads the missing ones into the caches.
        /// With two article values in area 2, a service type value in area 5 and a group whose
        /// service group default is in area 5, artikelDef ends as [2] and leaDef as [5].
        /// </summary>
        private void LoadArtikelLeistungen(List<KundeninfoGruppe> groups, Dictionary<long, KundeninfoWertPerson> werte)
        {
            this.Cursor = Cursors.WaitCursor;
            List<int> leaDef = new List<int>();
            List<int> artikelDef = new List<int>();

            // Areas are first taken from the stored person values. Numbers of zero or below are
            // skipped, and each area is kept once.
            foreach (KeyValuePair<long, KundeninfoWertPerson> value in werte)
            {
                switch (value.Value.KundeninfoWert.Datentyp)
                {
                    case KundeninfoDatentyp.Artikel:
                        if (value.Value.Artikelbereichsnummer <= 0)
                            break;
                        if (artikelDef.Contains(value.Value.Artikelbereichsnummer))
                            break;
                        artikelDef.Add(value.Value.Artikelbereichsnummer);
                        break;
                    case KundeninfoDatentyp.Leistungstyp:
                        if (value.Value.Leistungstypbereichsnummer <= 0)
                            break;
                        if (leaDef.Contains(value.Value.Leistungstypbereichsnummer))
                            break;
                        leaDef.Add(value.Value.Leistungstypbereichsnummer);
                        break;
                    case KundeninfoDatentyp.Leistungsgruppe:
                        if (value.Value.Leistungsgruppebereichsnummer <= 0)
                            break;
                        if (!leaDef.Contains(value.Value.Leistungsgruppebereichsnummer))
                        {
                            leaDef.Add(value.Value.Leistungsgruppebereichsnummer);
                        }
                        break;
                }
            }

            // Areas are then taken from the value definitions' defaults, for service types and
            // service groups only. DrawValues looks up defaults only for these two datentypes, and
            // article defaults show their DefaultWert text instead.
            List<KundeninfoWert> allWerte = new List<KundeninfoWert>();
            foreach (KundeninfoGruppe group in groups)
            {
                GetWerte(group, ref allWerte);
            }
            foreach (KundeninfoWert wert in allWerte)
            {
                if (wert.Datentyp == KundeninfoDatentyp.Leistungstyp)
                {
                    if (wert.Leistungstypbereichsnummer <= 0)
                        continue;

                    if (!leaDef.Contains(wert.Leistungstypbereichsnummer))
                    {
                        leaDef.Add(wert.Leistungstypbereichsnummer);
                    }
                }
                else if (wert.Datentyp == KundeninfoDatentyp.Leistungsgruppe)
                {
                    if (wert.Leistungsgruppebereichsnummer <= 0)
                        continue;

                    if (!leaDef.Contains(wert.Leistungsgruppebereichsnummer))
                    {
                        leaDef.Add(wert.Leistungsgruppebereichsnummer);
                    }
                }
            }

            // One connection pool serves every load. An area that is already cached is skipped,
            // and an unreachable area is traced and skipped without a cache entry. Lookups for it
            // then find nothing and its cells stay empty, while the next Display tries that area
            // again.
            using (VallaliaConnectionPool conn = new VallaliaConnectionPool(_laufwerk))
            {
                // Leistungen laden
                foreach (int bereich in leaDef)
                {
                    if (this._leaDefCache.ContainsKey(bereich)) continue;

                    if (!conn.BereichErreichbar((uint)bereich))
                    {
                        System.Diagnostics.Trace.TraceError(string.Format("Der Bereich {0} ist nicht erreichbar. Das laden der Leistungen aus diesem Bereich ist nicht möglich!", bereich));
                        continue;
                    }

                    // The uint cast is safe here, because only area numbers above zero were
                    // collected.
                    this._leaDefCache.Add(bereich, Vallalia.Stamm.Kanzlei.LeaManager.LoadAll(conn.GetVorg((uint)bereich)));
                }

                // Artikel laden                    
                foreach (int bereich in artikelDef)
                {
                    if (this._artikelCache.ContainsKey(bereich)) { continue; }

                    if (!conn.BereichErreichbar((uint)bereich))
                    {
                        System.Diagnostics.Trace.TraceError(string.Format("Der Bereich {0} ist nicht erreichbar. Das laden der Artikel aus diesem Bereich ist nicht möglich!", bereich));
                        continue;
                    }

                    this._artikelCache.Add(bereich, Vallalia.Stamm.Kanzlei.ArtikelManager.LoadArtikelList(conn.GetVorg((uint)bereich)));
                }
            }

            // Restores the default cursor once both caches are filled.
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Collects the values of a group and of all its descendant groups, depth first. The
        /// Contains check keeps a value reachable through several paths in the list only once. The
        /// ref parameter lets a null list be replaced by a new one.
        /// </summary>
        private void GetWerte(KundeninfoGruppe group, ref List<KundeninfoWert> werte)
        {
            if (werte == null)
                werte = new List<KundeninfoWert>();

            foreach (KundeninfoWert value in group.Values)
            {
                if (!werte.Contains(value))
                {
                    werte.Add(value);
                }
            }

            foreach (KundeninfoGruppe value in group.Childs)
            {
                GetWerte(value, ref werte);
            }
        }
        /// <summary>
        /// Does nothing before the first Display, while _groups is still null.
        /// </summary>
        private void Recalc()
        {
            if (this._groups == null) { return; }

            // Runs the structure calculation over groups and person values. The sums for the
            // Summieren groups are then built from the same data.
            using (KundeninfoCalc calc = new KundeninfoCalc(_groups, _werte))
            {
                calc.CalcStructure();
            }

            this._sumDict = KundeninfoCalc.CalcSum(_groups, _werte);
        }

        /// <summary>
        /// Rebuilds the whole grid from _groups. Existing rows are dropped and only the fixed
        /// header rows are kept, so any selection is lost and callers restore it afterwards.
        /// </summary>
        private void DrawGroups()
        {
            this.groupGrid.Rows.Count = this.groupGrid.Rows.Fixed;

            // The firm Id comes from the authenticated user's ActiveFirmaId, and a missing user
            // gives 0. In any mode not listed, the method returns after clearing the rows, leaving
            // an empty tree.
            long mandantId = 0;
            switch (Vallalia.Security.AuthContext.Mode)
            {
                case Vallalia.Security.AuthenticationMode.ClassicSachbearbeiter:
                case Vallalia.Security.AuthenticationMode.ClassicFileFallback: // guess: NoAuthentificationNoReport of another version
                    mandantId = Vallalia.Security.AuthContext.GetAuthenticatedUser(_laufwerk, true)?.ActiveFirmaId ?? 0;
                    break;
                case Vallalia.Security.AuthenticationMode.WebUser:
                    mandantId = Vallalia.Security.AuthContext.GetAuthenticatedUser()?.ActiveFirmaId ?? 0;
                    break;
                default:
                    return;
            }

            // Painting is switched off while the rows are added, so the grid repaints once at the
            // end instead of after every row.
            this.groupGrid.Redraw = false;

            foreach (KundeninfoGruppe kundeninfoGroup in this._groups)
            {
                // A root group is drawn when it has no creating firm (Id of zero or below) or was
                // created by the current firm. Otherwise its whole subtree is left out.
                if (kundeninfoGroup.ErstelltVonFirmaId <= 0 || kundeninfoGroup.ErstelltVonFirmaId == mandantId)
                {
                    DrawGroup(kundeninfoGroup, 0);
                }
            }

            this.groupGrid.Redraw = true;
            // Column widths can only be fitted once the rows exist and Redraw is back on.
            AdjustColumnSize();
        }

        /// <summary>
        /// Adds one group row and then, recursively, its values and subgroups one level deeper. A
        /// group is left out, with everything below it, when it is deleted, the user lacks read
        /// permission, or the person has it hidden.
        /// </summary>
        private void DrawGroup(KundeninfoGruppe gruppe, int level)
        {
            if (gruppe.Geloescht) { return; }

            // nachrichtdummyberechtigung prüfen...
            if (!Vallalia.Security.AuthContext.CheckPermission(_laufwerk, Vallalia.Security.ZisGroupPrivilege.ReadZis, 0, gruppe.Id)) { return; }

            // ausgeblendet?
            KundeninfoGruppePersAus groupPersAus;
            // A hidden-group entry hides the group only while it is not flagged Geloescht. An
            // entry with the flag set shows the group again.
            if (this._groupsPersAus.TryGetValue(gruppe.Id, out groupPersAus) &&
                !groupPersAus.Geloescht)
            {
                return;
            }

            // Group rows use GroupStyle and become tree nodes at the given level. The tree
            // structure is built from these levels.
            Row gruppeRow = this.groupGrid.Rows.Add();
            gruppeRow.Style = this.groupGrid.Styles["GroupStyle"];
            gruppeRow.IsNode = true;
            gruppeRow.Node.Level = level;
            gruppeRow[this._colBezeichnung.Index] = gruppe.Bezeichnung;

            // When the group's Id has no sum entry, TryGetValue leaves sum at 0. FormatSummierung
            // is a .NET format string, so with "N2" a sum of 1234.5 shows as 1,234.50 under an
            // English culture.
            if (gruppe.Summieren)
            {
                decimal sum;

                this._sumDict.TryGetValue(gruppe.Id, out sum);
                gruppeRow[this._colWert.Index] = sum.ToString(gruppe.FormatSummierung);
            }

            // UserData marks this as a group row. The selection properties, editing handlers and
            // context menu tell group rows from value rows by it.
            gruppeRow.UserData = gruppe;

            // Untergruppen ausgeblendet?
            foreach (KundeninfoGruppe kundeninfoChildGroup in gruppe.Childs)
            {
                // Only direct children are checked. The pin icon is set once, as soon as the first
                // hidden child is found.
                if (this._groupsPersAus.TryGetValue(kundeninfoChildGroup.Id, out groupPersAus) &&
                    !groupPersAus.Geloescht)
                {
                    this.groupGrid.SetCellImage(gruppeRow.Index, this._colBezeichnung.Index, Vallalia.Properties.Resources.PushPin);
                    break;
                }
            }


            // Values are written before subgroups. SelectedKundeninfoGruppe relies on this order
            // to find a value's group by walking upward.
            DrawValues(gruppe.Values, level + 1);

            if (gruppe.Childs.Count > 0)
            {
                foreach (KundeninfoGruppe group in gruppe.Childs)
                {
                    DrawGroup(group, level + 1);
                }
            }

            // The collapsed state is applied last, once all rows below the node exist. It restores
            // the state that AfterCollapse saved on the group object.
            gruppeRow.Node.Collapsed = gruppe.Collapsed;
        }

        /// <summary>
        /// Adds one node row per value that is not deleted, and fills its Wert and Kommentar cells
        /// from the person value, the definition's default or an empty state.
        /// </summary>
        private void DrawValues(IEnumerable<KundeninfoWert> values, int level)
        {
            foreach (KundeninfoWert value in values)
            {
                if (!value.Geloescht)
                {
                    Row valueRow = this.groupGrid.Rows.Add();
                    valueRow.IsNode = true;
                    valueRow.Node.Level = level;
                    valueRow[this._colBezeichnung.Index] = value.Bezeichnung;

                    KundeninfoWertPerson valuePerson;
                    // valuePerson stays null when the person has no entry for this value.
                    this._werte.TryGetValue(value.Id, out valuePerson);

                    // The definition's default is shown when it is active and the person has no
                    // entry, or only an entry flagged Geloescht. A reset or a comment-only edit
                    // leaves the entry flagged in this way.
                    if (value.DefaultAktiv && (valuePerson == null || valuePerson.Geloescht))
                    {
                        if (value.Datentyp == KundeninfoDatentyp.JaNein)
                        {
                            // Yes/no defaults: a numeric default of exactly 1 shows as checked,
                            // and any other number as unchecked.
                            if (value.DefaultWertNumerisch == 1)
                            {
                                valueRow[this._colWert.Index] = true;
                            }
                            else
                            {
                                valueRow[this._colWert.Index] = false;
                            }
                        }
                        else if (value.Datentyp == KundeninfoDatentyp.Leistungstyp)
                        {
                            Vallalia.Stamm.Kanzlei.LeaDefinition definition;
                            Vallalia.Stamm.Kanzlei.Leistungstyp leistungstyp;
                            // Both the area lookup and the number lookup must succeed. Otherwise
                            // the cell stays empty, for example when the area could not be reached
                            // while loading.
                            if (this._leaDefCache.TryGetValue(value.Leistungstypbereichsnummer, out definition) && definition.TryGetLea(value.Leistungstypnummer, out leistungstyp))
                            {
                                valueRow[this._colWert.Index] = leistungstyp.Bezeichnung;
                            }
                        }
                        else if (value.Datentyp == KundeninfoDatentyp.Leistungsgruppe)
                        {
                            Vallalia.Stamm.Kanzlei.LeaDefinition definition;
                            Vallalia.Stamm.Kanzlei.Leistungsgruppe leistungsgruppe;
                            if (this._leaDefCache.TryGetValue(value.Leistungsgruppebereichsnummer, out definition) && definition.TryGetGruppe(value.Leistungsgruppennummer, out leistungsgruppe))
                            {
                                valueRow[this._colWert.Index] = leistungsgruppe.Bezeichnung;
                            }
                        }
                        else
                        {
                            // Every other datentype, articles included, shows the default text as
                            // stored.
                            valueRow[this._colWert.Index] = value.DefaultWert;
                        }
                    }
                    else
                    {
                        // An active stored value is formatted by datentype. Articles, service
                        // types and service groups are resolved through the caches.
                        if (valuePerson != null &&
                            !valuePerson.Geloescht)
                        {
                            if (value.Datentyp == KundeninfoDatentyp.JaNein)
                            {
                                if (valuePerson.WertNumerisch == 1)
                                {
                                    valueRow[this._colWert.Index] = true;
                                }
                                else
                                {
                                    valueRow[this._colWert.Index] = false;
                                }
                            }
                            else if (valuePerson.KundeninfoWert.Datentyp == KundeninfoDatentyp.Artikel)
                            {
                                Vallalia.Stamm.Kanzlei.ArtikelList artikelList;
                                Vallalia.Stamm.Kanzlei.ArtikelBase artikel;
                                if (this._artikelCache.TryGetValue(valuePerson.Artikelbereichsnummer, out artikelList) && artikelList.TryGetArtikel(valuePerson.Artikelnummer, out artikel))
                                {
                                    // An article shows as number and name, so article 4711 named
                                    // Schraube reads "4711 - Schraube".
                                    valueRow[this._colWert.Index] = artikel.Nummer + " - " + artikel.Bezeichnung;
                                }
                            }
                            else if (valuePerson.KundeninfoWert.Datentyp == KundeninfoDatentyp.Leistungstyp)
                            {
                                Vallalia.Stamm.Kanzlei.LeaDefinition definition;
                                Vallalia.Stamm.Kanzlei.Leistungstyp leistungstyp;
                                if (this._leaDefCache.TryGetValue(valuePerson.Leistungstypbereichsnummer, out definition) && definition.TryGetLea(valuePerson.Leistungstypnummer, out leistungstyp))
                                {
                                    valueRow[this._colWert.Index] = leistungstyp.Bezeichnung;
                                }
                            }
                            else if (valuePerson.KundeninfoWert.Datentyp == KundeninfoDatentyp.Leistungsgruppe)
                            {
                                Vallalia.Stamm.Kanzlei.LeaDefinition definition;
                                Vallalia.Stamm.Kanzlei.Leistungsgruppe leistungsgruppe;
                                if (this._leaDefCache.TryGetValue(valuePerson.Leistungsgruppebereichsnummer, out definition) && definition.TryGetGruppe(valuePerson.Leistungsgruppenummer, out leistungsgruppe))
                                {
                                    valueRow[this._colWert.Index] = leistungsgruppe.Bezeichnung;
                                }
                            }
                            else
                            {
                                // Datentypes without a special case show the person value's Wert
                                // text.
                                valueRow[this._colWert.Index] = valuePerson.Wert;
                            }

                            //Kommentar setzen
                            valueRow[this._colKommentar.Index] = valuePerson.Kommentar;

                            // Ggf. Scriptausführungsproblem markieren
                            if (value.IsRuntimeWert 
                                && !string.IsNullOrEmpty(value.CalcErrorMsg))
                            {
                                // Marks a runtime value whose calculation reported an error.
                                // MouseHoverCell shows the message as a tooltip over the same
                                // cell.
                                this.groupGrid.SetCellImage(valueRow.Index, this._colBezeichnung.Index, Vallalia.Properties.Resources.CalcError);
                            }
                        }
                        else
                        {
                            // With no active default and no active person value, yes/no cells show
                            // unchecked and all others show empty.
                            if (value.Datentyp == KundeninfoDatentyp.JaNein)
                            {
                                valueRow[this._colWert.Index] = false;
                            }
                            else
                            {
                                valueRow[this._colWert.Index] = string.Empty;
                            }

                            valueRow[this._colKommentar.Index] = string.Empty;
                        }
                    }

                    //Kommentar setzen
                    if (valuePerson != null)
                    {
                        // The comment is written whenever an entry exists, even one flagged
                        // Geloescht. This keeps a comment entered on a value that still shows its
                        // default.
                        valueRow[this._colKommentar.Index] = valuePerson.Kommentar;
                    }

                    // UserData marks this as a value row. Handlers read the KundeninfoWert back
                    // from it.
                    valueRow.UserData = value;

                    CellStyle cellStyle = GetCellStyle(value);
                    if (cellStyle != null)
                    {
                        // The per-value style is applied only to the Wert cell, so Bezeichnung and
                        // Kommentar keep the row's normal look.
                        CellRange userIDRange = this.groupGrid.GetCellRange(valueRow.Index, this._colWert.Index);
                        userIDRange.Style = cellStyle;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a grid style named after the value's Id, based on the Normal style, and sets the
        /// editor behaviour for the value's datentype.
        /// </summary>
        private CellStyle GetCellStyle(KundeninfoWert value)
        {
            CellStyle style;

            switch (value.Datentyp)
            {
                case KundeninfoDatentyp.Auswahl:
                    style = this.groupGrid.Styles.Add(value.Id.ToString(), this.groupGrid.Styles.Normal);
                    // Right-aligned while read-only and left-aligned while editable.
                    style.TextAlign = ReadOnly ? TextAlignEnum.RightCenter : TextAlignEnum.LeftCenter;
                    string data4 = value.AuswahlAngaben;
                    // The choice list comes from the value's AuswahlAngaben, with a fixed fallback
                    // list when none is defined.
                    style.ComboList = (!string.IsNullOrEmpty(data4) ? data4 : " |");
                    break;

                case KundeninfoDatentyp.Mehrfachauswahl:
                    style = this.groupGrid.Styles.Add(value.Id.ToString(), this.groupGrid.Styles.Normal);
                    style.TextAlign = ReadOnly ? TextAlignEnum.RightCenter : TextAlignEnum.LeftCenter;
                    // Each multi-choice style gets its own editor instance. BeforeEdit fills it
                    // with the choices each time editing begins.
                    style.Editor = new MultiChoiceCheckedListControl();
                    break;
                case KundeninfoDatentyp.JaNein:
                    style = this.groupGrid.Styles.Add(value.Id.ToString(), this.groupGrid.Styles.Normal);
                    // A bool data type makes the grid show and edit the cell as a check box.
                    style.DataType = typeof(bool);
                    break;
                case KundeninfoDatentyp.WorkflowPrueferGruppe:
                case KundeninfoDatentyp.Mandant:
                case KundeninfoDatentyp.Sachbearbeiter:
                case KundeninfoDatentyp.Dokument:
                case KundeninfoDatentyp.Artikel:
                case KundeninfoDatentyp.Leistungstyp:
                case KundeninfoDatentyp.Leistungsgruppe:
                case KundeninfoDatentyp.Adresse:
                    {
                        style = this.groupGrid.Styles.Add(value.Id.ToString(), this.groupGrid.Styles.Normal);
                        // These datentypes are picked through dialogs. The combo list gives their
                        // cells a button, and a click on it arrives in groupGrid_CellButtonClick.
                        style.ComboList = "|...";
                        style.ImageAlign = ReadOnly ? ImageAlignEnum.RightCenter : ImageAlignEnum.LeftCenter;
                        style.TextAlign = ReadOnly ? TextAlignEnum.RightCenter : TextAlignEnum.LeftCenter;
                    }
                    break;
                default:
                    style = this.groupGrid.Styles.Add(value.Id.ToString(), this.groupGrid.Styles.Normal);
                    // An empty combo list leaves plain text editing.
                    style.ComboList = string.Empty;
                    break;
            }

            return style;
        }

        /// <summary>
        /// Asks for a document source and stores the resulting document on the person value. If the
        /// user cancels at any step, Dokument stays as it was. Any exception is shown in a message
        /// box, and because the assignment happens only after CreateDokument returns, a failed
        /// creation leaves the old document in place.
        /// </summary>
        private void GetDocument(KundeninfoWertPerson valuePerson)
        {
            using (ZisDocumentSourceSelection sourceSelection = new ZisDocumentSourceSelection())
            {
                if (sourceSelection.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        switch (sourceSelection.SelectedSource)
                        {
                            case ZisDocumentSourceSelection.DocumentSource.File:
                                using (OpenFileDialog dlg = new OpenFileDialog())
                                {
                                    dlg.Multiselect = false;
                                    if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                                    {
                                        using (Vallalia.Kanzlei.DokumentManager manager = new Vallalia.Kanzlei.DokumentManager(this._laufwerk))
                                        {
                                            // The file's creation time is passed along with its
                                            // path.
                                            valuePerson.Dokument = manager.CreateDokument(dlg.FileName, System.IO.File.GetCreationTime(dlg.FileName), DokumentHerkunft.Pc);
                                        }
                                    }
                                }
                                break;
                            case ZisDocumentSourceSelection.DocumentSource.DirectCopy:
                                {
                                    Vallalia.Net.IRemoteFile[] remoteFiles;
                                    using (Vallalia.Net.DirectCopy directCopy = new Vallalia.Net.DirectCopy(_laufwerk))
                                    {
                                        // The pool is disposed once the dialog closes. Only the
                                        // first returned file is used.
                                        remoteFiles = directCopy.ShowDownloadRemoteDialog(this, string.Empty, false);
                                    }

                                    if (remoteFiles != null &&
                                        remoteFiles.Length > 0)
                                    {
                                        using (Vallalia.Kanzlei.DokumentManager manager = new Vallalia.Kanzlei.DokumentManager(this._laufwerk))
                                        {
                                            valuePerson.Dokument = manager.CreateDokument(remoteFiles[0].Filename, remoteFiles[0].RemoteFilename, System.IO.File.GetCreationTime(remoteFiles[0].Filename), DokumentHerkunft.Pc);
                                        }
                                    }
                                }
                                break;
                            case ZisDocumentSourceSelection.DocumentSource.Scan:
                                // Scanning needs the authenticated user's active firm. Without a
                                // user nothing is scanned.
                                Vallalia.Security.IAccount account = Vallalia.Security.AuthContext.GetAuthenticatedUser(_laufwerk, true);
                                if (account != null)
                                {
                                    string filename, orgFilename;
                                    if (Vallalia.Kanzlei.Scan.VallaliaStapelScan.ScanMultipage(_laufwerk, account.ActiveFirmaId, this.ParentForm, out filename, out orgFilename))
                                    {
                                        try
                                        {
                                            using (Vallalia.Kanzlei.DokumentManager manager = new Vallalia.Kanzlei.DokumentManager(this._laufwerk))
                                            {
                                                valuePerson.Dokument = manager.CreateDokument(filename, orgFilename, System.IO.File.GetCreationTime(filename), DokumentHerkunft.Scanner);
                                            }
                                        }
                                        finally
                                        {
                                            // The temporary scan file is removed in the finally
                                            // block, whether or not the document was created. If
                                            // it cannot be deleted now, it is handed to the temp
                                            // file manager.
                                            if (!Vallalia.IO.Path.TryDeleteFile(filename))
                                            {
                                                Vallalia.IO.TempFileManager.AddTempFile(filename);
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.Show(this, ex, "Unbekannter Fehler beim speichern der Datei.",
                            MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                }
            }
        }

        /// <summary>
        /// Focuses the grid and selects the Bezeichnung cell of the row whose UserData is the given
        /// group, compared with ==. This finds the row after a rebuild because DrawGroups stores
        /// the same group objects from _groups.
        /// </summary>
        internal void SelectGroup(KundeninfoGruppe group)
        {
            if (group == null) return;
            this.groupGrid.Focus();
            foreach (Row row in this.groupGrid.Rows)
            {
                KundeninfoGruppe gp = row.UserData as KundeninfoGruppe;
                if (gp != null && gp == group)
                {
                    this.groupGrid.Select(row.Index, this._colBezeichnung.Index, true);
                    return;
                }
            }
        }

        /// <summary>
        /// Value counterpart of SelectGroup. It selects the Wert cell, and AfterEdit uses it to
        /// restore the selection after its rebuild.
        /// </summary>
        private void SelectValue(KundeninfoWert value)
        {
            if (value == null) return;
            this.groupGrid.Focus();
            foreach (Row row in this.groupGrid.Rows)
            {
                KundeninfoWert wert = row.UserData as KundeninfoWert;
                if (wert != null && wert == value)
                {
                    this.groupGrid.Select(row.Index, this._colWert.Index, true);
                    return;
                }
            }
        }

        /// <summary>
        /// Gives the Bezeichnung column all the width the other columns leave over, with a minimum
        /// of 200. A client width of 700 with 350 used elsewhere gives 350, while 550 used
        /// elsewhere gives 200 instead of 150.
        /// </summary>
        private void AdjustColumnSize()
        {
            if (this.groupGrid == null ||
                this.groupGrid.Cols.Count == 0 ||
                this._colBezeichnung == null)
            {
                return;
            }

            int colSum = 0;
            foreach (Column col in this.groupGrid.Cols)
            {
                if (col != this._colBezeichnung)
                {
                    colSum += col.WidthDisplay;
                }
            }

            if (this.groupGrid.ClientRectangle.Width - colSum >= 200)
            {
                this._colBezeichnung.WidthDisplay = this.groupGrid.ClientRectangle.Width - colSum;
            }
            else
            {
                this._colBezeichnung.WidthDisplay = 200;
            }
        }

        /// <summary>
        /// Lets the user pick an address and turns it into a person. Returns false when the dialog
        /// is cancelled or the chosen address has no matching person or client, and person is then
        /// unchanged. Returns true otherwise, with person possibly replaced or set to null.
        /// </summary>
        private bool SelectPerson(ref Person person)
        {
            // The current person's address code preselects that address in the dialog. It stays
            // null when the person is null or has no address link.
            string personAdresscode = null;
            if (person != null)
            {
                AdresseToPerson adrToPers;
                using (AdresseToPersonManager mngr = new AdresseToPersonManager(this._laufwerk))
                {
                    adrToPers = mngr.FindPersonId(person.Id);
                }

                if (adrToPers != null)
                {
                    personAdresscode = adrToPers.Adresscode;
                }
            }


            Vallalia.Stamm.Adresse adresse;
            if (!Vallalia.Stamm.AdressenSelector.ShowDialog(this, this._laufwerk, 0, Vallalia.Stamm.AdressLoaderFlags.None, personAdresscode, out adresse))
            {
                return false;
            }

            if (adresse != null)
            {
                // Choosing the address already linked keeps the current person object and returns
                // true.
                if (adresse.Adresscode != personAdresscode)
                {
                    long personId;
                    // An address with a client number is resolved through the client record to
                    // that client's person. An address without one is resolved to a person
                    // directly.
                    if (adresse.Mandantennummer > 0)
                    {
                        long mandantId = Import.PersonImporter.FindMandant(this, _laufwerk, adresse.Adresscode, (int)adresse.Mandantennummer);
                        if (mandantId <= 0) { return false; }

                        Mandant mandant;
                        using (MandantManager mngr = new MandantManager(this._laufwerk))
                        {
                            mngr.LoadList(new long[] { mandantId }).TryGetValue(mandantId, out mandant);
                        }

                        // When the client record cannot be loaded, the Id becomes 0 and person is
                        // set to null below.
                        personId = mandant != null ? mandant.PersonId : 0;
                    }
                    else
                    {
                        personId = Import.PersonImporter.FindPerson(this, _laufwerk, adresse.Adresscode);
                        if (personId <= 0) { return false; }
                    }

                    if (personId > 0)
                    {
                        using (PersonManager mngr = new PersonManager(this._laufwerk))
                        {
                            person = mngr.LoadPerson(personId);
                        }
                    }
                    else
                    {
                        person = null;
                    }
                }
            }
            else
            {
                // Choosing no address clears the person and still counts as a confirmed choice.
                person = null;
            }

            return true;
        }

        #endregion

        #region Events

        /// <summary>
        /// Cancels editing while read-only. For a multi-choice Wert cell it also refills the editor
        /// with the value's choices.
        /// </summary>
        private void groupGrid_BeforeEdit(object sender, RowColEventArgs e)
        {
            if (this.ReadOnly)
            {
                e.Cancel = true;
            }

            if (e.Row <= -1 || (e.Col != this._colWert.Index && e.Col != this._colKommentar.Index)) return;

            if (e.Col == this._colWert.Index)
            {
                KundeninfoWert value = this.groupGrid.Rows[e.Row].UserData as KundeninfoWert;

                if (value != null && value.Datentyp == KundeninfoDatentyp.Mehrfachauswahl)
                {
                    CellRange range = this.groupGrid.GetCellRange(e.Row, e.Col);
                    MultiChoiceCheckedListControl multiChoice1 = range.Style.Editor as MultiChoiceCheckedListControl;
                    if (multiChoice1 == null) { return; }

                    // The editor is cleared first, so choices do not pile up when the same cell is
                    // edited again.
                    multiChoice1.ClearItems();
                    multiChoice1.AddItems(value.AuswahlAngaben);
                }
            }
        }

        /// <summary>
        /// Stores a typed Wert or Kommentar in the person value of the edited row, creating that
        /// entry when needed. Only edits in the Wert and Kommentar columns of value rows are
        /// handled.
        /// </summary>
        private void groupGrid_AfterEdit(object sender, RowColEventArgs e)
        {
            if (e.Row <= -1) return;
            if (e.Col != this._colWert.Index && e.Col != this._colKommentar.Index) return;

            KundeninfoWert kundeninfoWert = this.groupGrid.Rows[e.Row].UserData as KundeninfoWert;
            if (kundeninfoWert == null) { return; }

            KundeninfoWertPerson personWert;
            this._werte.TryGetValue(kundeninfoWert.Id, out personWert);

            // There is no entry yet for this value, so a new one may be created below.
            if (personWert == null)
            {
                // falls nur der Kommentar vom DefaultWert ausgeschaltet wurde, nichts tuen
                if (e.Col == this._colKommentar.Index)
                {
                    string val = this.groupGrid.GetData(e.Row, e.Col).ToString();
                    if (kundeninfoWert.DefaultAktiv == true && val == kundeninfoWert.DefaultWert)
                        return;
                }

                // A new entry starts flagged Geloescht, so it keeps the default display until a
                // real value is set in it.
                personWert = new KundeninfoWertPerson();
                personWert.KundeninfoWert = kundeninfoWert;
                personWert.PersonId = _personId;
                personWert.Geloescht = true;
                this._werte.Add(personWert.KundeninfoWertId, personWert);
            }

            if (e.Col == this._colWert.Index)
            {
                object data = this.groupGrid.GetData(e.Row, e.Col);
                string val = data.ToString();
                // Confirming the default text while the entry is still flagged records nothing.
                // With a default of "10", typing "10" keeps the value on its default.
                if (personWert.Geloescht == true && kundeninfoWert.DefaultAktiv == true && val == kundeninfoWert.DefaultWert)
                    return;

                // Clearing the flag makes the entry an active value. SetWert then stores the typed
                // text.
                personWert.Geloescht = false;
                personWert.SetWert(val);

                // Sums may depend on the new value, so everything is recalculated and redrawn. The
                // rebuild drops the selection, and SelectValue restores it.
                Recalc();
                DrawGroups();
                SelectValue(kundeninfoWert);
            }
            else if (e.Col == this._colKommentar.Index)
            {
                // Only the comment changes. An entry created just above keeps its Geloescht flag,
                // so DrawValues still shows the default beside the new comment.
                personWert.Kommentar = this.groupGrid.GetData(e.Row, e.Col).ToString();
            }

            //ggf. Ereignis auslösen.
            if (personWert != null && personWert.Changed)
            {
                this.OnAfterEdit(new EditKundeninfoWertPersonEventArgs(personWert));
            }
        }

        /// <summary>
        /// Decides whether a cell may be edited in place. Edits are blocked while read-only,
        /// without edit permission on the value's group, on dialog or runtime values, and on group
        /// rows. Numeric cells are first loaded with the stored number.
        /// </summary>
        private void groupGrid_StartEdit(object sender, RowColEventArgs e)
        {
            if (this.ReadOnly)
            {
                e.Cancel = true;
                return;
            }

            if (e.Col == this._colWert.Index)
            {
                KundeninfoWert kundeninfoWert = this.groupGrid.Rows[e.Row].UserData as KundeninfoWert;

                if (kundeninfoWert != null)
                {
                    // Edit permission is checked against the group the value belongs to.
                    e.Cancel = !Vallalia.Security.AuthContext.CheckPermission(this._laufwerk, Vallalia.Security.ZisGroupPrivilege.EditZis, 0, kundeninfoWert.KundeninfoGruppeId);
                    if (e.Cancel) { return; }
                }
            }

            if (e.Row <= -1 || (e.Col != this._colWert.Index && e.Col != this._colKommentar.Index)) return;

            KundeninfoWert value = this.groupGrid.Rows[e.Row].UserData as KundeninfoWert;
            if (e.Col == this._colWert.Index && value != null)
            {
                // Dialog values are changed only through the cell button, and runtime values are
                // computed, so neither is typed in.
                if (value.IsDialogWert || value.IsRuntimeWert)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // Runtime values have no editable comment either.
            if (e.Col == this._colKommentar.Index && value != null && value.IsRuntimeWert)
            {
                e.Cancel = true;
                return;
            }

            // Before a numeric cell is edited, it is filled with the active number, or with the
            // default when the entry is missing or flagged and a default is active. The editor
            // therefore opens on that number.
            if (e.Col == this._colWert.Index && value != null && value.Datentyp == KundeninfoDatentyp.Numerisch)
            {
                KundeninfoWertPerson personWert;
                this._werte.TryGetValue(value.Id, out personWert);
                if (personWert == null || personWert.Geloescht)
                {
                    if (value.DefaultAktiv)
                    {
                        this.groupGrid.SetData(e.Row, e.Col, value.DefaultWert);
                    }
                }
                else if (personWert != null && !personWert.Geloescht)
                {
                    this.groupGrid.SetData(e.Row, e.Col, personWert.WertNumerisch);
                }

                return;
            }

            // Wenn es ein nodeku ist dann darf nicht bearbeitet werden.
            if (!(this.groupGrid.Rows[e.Row].UserData is KundeninfoGruppe))
            {
                return;
            }

            e.Cancel = true;
        }

        /// <summary>
        /// Handles the button in a Wert cell for dialog-based values. It needs edit permission on
        /// the value's group, opens the dialog for the datentype, stores the choice in the person
        /// value and then refreshes only this cell.
        /// </summary>
        private void groupGrid_CellButtonClick(object sender, RowColEventArgs e)
        {
            if (e.Row <= -1 || (e.Col != this._colWert.Index)) return;

            KundeninfoWert kundeninfoWert = this.groupGrid.Rows[e.Row].UserData as KundeninfoWert;
            if (kundeninfoWert == null || !kundeninfoWert.IsDialogWert) { return; }
            if (!Vallalia.Security.AuthContext.CheckPermission(this._laufwerk, Vallalia.Security.ZisGroupPrivilege.EditZis, 0, kundeninfoWert.KundeninfoGruppeId)) { return; }

            KundeninfoWertPerson personWert;
            this._werte.TryGetValue(kundeninfoWert.Id, out personWert);

            // An entry created here starts active, unlike the flagged one created in AfterEdit.
            if (personWert == null)
            {
                personWert = new KundeninfoWertPerson();
                personWert.KundeninfoWert = kundeninfoWert;
                personWert.PersonId = _personId;
                this._werte.Add(personWert.KundeninfoWertId, personWert);
            }

            //Dialog anzeigen
            switch (kundeninfoWert.Datentyp)
            {
                // The list of clerks is read through a manager pool, and the current clerk is
                // preselected. Cancelling keeps the old clerk.
                case KundeninfoDatentyp.Sachbearbeiter:
                    SachbearbeiterCollection sachbearbeiterList;
                    using (ManagerPool mngrConn = new ManagerPool(this._laufwerk))
                    {
                        sachbearbeiterList = mngrConn.Sachbearbeiter;
                    }

                    Sachbearbeiter sachbearbeiter = personWert.Sachbearbeiter;
                    if (SachbearbeiterSelector.ShowDialog(this, "Sachbearbeiter Auswahl", sachbearbeiterList, ref sachbearbeiter))
                    {
                        personWert.Sachbearbeiter = sachbearbeiter;
                    }
                    break;
                case KundeninfoDatentyp.Adresse:
                    Person person1 = personWert.Adresse;

                    // SelectPerson may replace the person or set it to null. Its result is stored
                    // only when it returns true.
                    if (this.SelectPerson(ref person1))
                    {
                        personWert.Adresse = person1;
                    }
                    break;
                case KundeninfoDatentyp.Mandant:
                    Mandant mand = personWert.Mandant;
                    // The stored client is preselected. Cancelling keeps it.
                    if (Selector.ShowDialogMandanten(this, this._laufwerk, false, ref mand))
                    {
                        personWert.Mandant = mand;
                    }
                    break;
                case KundeninfoDatentyp.Dokument:
                    GetDocument(personWert);
                    break;
                case KundeninfoDatentyp.Artikel:
                    Vallalia.Stamm.Kanzlei.ArtikelBase artikel;
                    int bereich;
                    // The dialog starts from the stored article and area, and returns the chosen
                    // article and its area.
                    if (Vallalia.Stamm.Kanzlei.ArtikelSelector.ShowDialogBereichSelection(this,
                        _laufwerk, "Artikelauswahl", personWert.Artikelnummer, personWert.Artikelbereichsnummer,
                        out artikel, out bereich))
                    {
                        // A newly chosen area is loaded into the cache, so the display refresh
                        // below can resolve the article.
                        if (bereich > 0 && !this._artikelCache.ContainsKey(bereich))
                        {
                            using (VallaliaConnectionPool conn = new VallaliaConnectionPool(_laufwerk))
                            {
                                this._artikelCache.Add(bereich, Vallalia.Stamm.Kanzlei.ArtikelManager.LoadArtikelList(conn.GetVorg((uint)bereich)));
                            }
                        }

                        if (bereich > 0 && artikel != null)
                        {
                            // Stored as area and number separated by a semicolon, so article 4711
                            // from area 3 becomes "3;4711". Without a valid choice the value is
                            // emptied.
                            personWert.SetWert(bereich.ToString() + ";" + artikel.Nummer);
                        }
                        else
                        {
                            personWert.SetWert(string.Empty);
                        }
                    }
                    break;
                case KundeninfoDatentyp.Leistungstyp:
                    {
                        // While the value is still the default, the dialog starts from the
                        // definition's default service type instead of the person's own.
                        int dv_leistungstypnummer = personWert.IsDefaultWert ? personWert.KundeninfoWert.Leistungstypnummer : personWert.Leistungstypnummer;
                        int dv_leistungstypbereichsnummer = personWert.IsDefaultWert ? personWert.KundeninfoWert.Leistungstypbereichsnummer : personWert.Leistungstypbereichsnummer;

                        Vallalia.Stamm.Kanzlei.Leistungstyp leistungstyp;
                        int valBereich;
                        if (Vallalia.Kanzlei.LeistungsSelector.ShowDialogBereichSelection(this, _laufwerk, "Leistung auswählen", dv_leistungstypnummer, dv_leistungstypbereichsnummer, out leistungstyp, out valBereich))
                        {
                            if (valBereich > 0 && _leaDefCache.ContainsKey(valBereich) == false)
                            {
                                using (VallaliaConnectionPool conn = new VallaliaConnectionPool(_laufwerk))
                                {
                                    _leaDefCache.Add(valBereich, Vallalia.Stamm.Kanzlei.LeaManager.LoadAll(conn.GetVorg((uint)valBereich)));
                                }
                            }

                            if (valBereich > 0 && leistungstyp != null)
                            {
                                // Only a choice that differs from the starting point is stored and
                                // activated. Picking type 12 in area 5 when the default is already
                                // 12 in area 5 leaves the value on its default.
                                if (dv_leistungstypnummer != leistungstyp.Id || dv_leistungstypbereichsnummer != valBereich)
                                {
                                    personWert.SetWert(valBereich.ToString() + ";" + leistungstyp.Id.ToString());
                                    personWert.Geloescht = false;
                                }
                            }
                            else
                            {
                                personWert.SetWert(string.Empty);
                            }
                        }
                    }
                    break;
                case KundeninfoDatentyp.Leistungsgruppe:
                    {
                        // Service group counterpart of the service type branch. It uses the same
                        // default starting point and the same rule of storing only a changed
                        // choice.
                        int dv_leistungsgruppennummer = personWert.IsDefaultWert ? personWert.KundeninfoWert.Leistungsgruppennummer : personWert.Leistungsgruppenummer;
                        int dv_Leistungsgruppebereichsnummer = personWert.IsDefaultWert ? personWert.KundeninfoWert.Leistungsgruppebereichsnummer : personWert.Leistungsgruppebereichsnummer;

                        Vallalia.Stamm.Kanzlei.Leistungsgruppe leistungsgruppe;
                        int valBereich;
                        if (Vallalia.Kanzlei.LeistungsSelector.ShowDialogBereichGruppeSelection(this, _laufwerk, "Leistungsgruppe auswählen", dv_leistungsgruppennummer, dv_Leistungsgruppebereichsnummer, out leistungsgruppe, out valBereich))
                        {
                            if (valBereich > 0 && _leaDefCache.ContainsKey(valBereich) == false)
                            {
                                using (VallaliaConnectionPool conn = new VallaliaConnectionPool(_laufwerk))
                                {
                                    _leaDefCache.Add(valBereich, Vallalia.Stamm.Kanzlei.LeaManager.LoadAll(conn.GetVorg((uint)valBereich)));
                                }
                            }

                            if (valBereich > 0 && leistungsgruppe != null)
                            {
                                if (dv_leistungsgruppennummer != leistungsgruppe.Id || dv_Leistungsgruppebereichsnummer != valBereich)
                                {
                                    personWert.SetWert(valBereich.ToString() + ";" + leistungsgruppe.Id.ToString());
                                    personWert.Geloescht = false;
                                }
                            }
                            else
                            {
                                personWert.SetWert(string.Empty);
                            }
                        }
                    }
                    break;
                case KundeninfoDatentyp.WorkflowPrueferGruppe:
                    Vallalia.Rechnungswesen.WorkflowPrueferGruppe workflowPrueferGruppe = personWert.WorkflowPruefergruppe;
                    // The dialog starts from the stored group's Id, or 0 when none is stored.
                    using (WorkflowPrueferGruppeAuswahlDialog dlg = new WorkflowPrueferGruppeAuswahlDialog(_laufwerk, workflowPrueferGruppe != null ? workflowPrueferGruppe.Id : 0))
                    {
                        switch (dlg.ShowDialog(this))
                        {
                            // OK takes the selection and No clears it. Any other result keeps the
                            // old group.
                            case DialogResult.OK:
                                personWert.WorkflowPruefergruppe = dlg.SelectedWorkflowPrueferGruppe;
                                break;
                            case DialogResult.No:
                                personWert.WorkflowPruefergruppe = null;
                                break;
                        }
                    }
                    break;
            }

            //Anzeige aktualisieren
            if (personWert.KundeninfoWert.Datentyp == KundeninfoDatentyp.Artikel)
            {
                // Only this cell is refreshed, with no recalculation or rebuild. When the cache
                // lookup fails, the cell keeps its previous text.
                Vallalia.Stamm.Kanzlei.ArtikelList artikelList;
                Vallalia.Stamm.Kanzlei.ArtikelBase artikel;
                if (this._artikelCache.TryGetValue(personWert.Artikelbereichsnummer, out artikelList) && artikelList.TryGetArtikel(personWert.Artikelnummer, out artikel))
                {
                    this.groupGrid.SetData(e.Row, e.Col, artikel.Nummer + " - " + artikel.Bezeichnung);
                }
            }
            else if (personWert.KundeninfoWert.Datentyp == KundeninfoDatentyp.Leistungstyp)
            {
                Vallalia.Stamm.Kanzlei.LeaDefinition definition;
                Vallalia.Stamm.Kanzlei.Leistungstyp leistungstyp;
                if (this._leaDefCache.TryGetValue(personWert.Leistungstypbereichsnummer, out definition) && definition.TryGetLea(personWert.Leistungstypnummer, out leistungstyp))
                {
                    this.groupGrid.SetData(e.Row, e.Col, leistungstyp.Bezeichnung);
                }
            }
            else if (personWert.KundeninfoWert.Datentyp == KundeninfoDatentyp.Leistungsgruppe)
            {
                Vallalia.Stamm.Kanzlei.LeaDefinition definition;
                Vallalia.Stamm.Kanzlei.Leistungsgruppe leistungsgruppe;
                if (this._leaDefCache.TryGetValue(personWert.Leistungsgruppebereichsnummer, out definition) && definition.TryGetGruppe(personWert.Leistungsgruppenummer, out leistungsgruppe))
                {
                    this.groupGrid.SetData(e.Row, e.Col, leistungsgruppe.Bezeichnung);
                }
            }
            else
            {
                this.groupGrid.SetData(e.Row, e.Col, personWert.Wert);
            }

            //ggf. Ereignis auslösen.
            if (personWert != null && personWert.Changed)
            {
                // Raised only when the pick actually changed the person value.
                this.OnAfterEdit(new EditKundeninfoWertPersonEventArgs(personWert));
            }
        }

        /// <summary>
        /// A left click in the Wert column on a document value opens the stored document. Nothing
        /// happens when no document is stored.
        /// </summary>
        private void groupGrid_MouseClick(object sender, MouseEventArgs e)
        {
            int rowIndex = this.groupGrid.MouseRow;

            if (e.Button != MouseButtons.Left) { return; }
            if (rowIndex <= -1 || this.groupGrid.Col != this._colWert.Index) return;

            KundeninfoWert value = this.groupGrid.Rows[rowIndex].UserData as KundeninfoWert;
            if (value == null || value.Datentyp != KundeninfoDatentyp.Dokument) return;

            KundeninfoWertPerson personWert;

            if (this._werte.TryGetValue(value.Id, out personWert))
            {
                if (personWert.Dokument != null)
                {
                    Vallalia.Kanzlei.DokumentManager.OpenDokument(this._laufwerk, true, personWert.Dokument.Id);
                }
            }
        }

        private void groupGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The event is raised only when the current row holds a value.
            if (this.SelectedKundeninfoWertId > 0)
            {
                OnKundeninfoWertMouseDoubleClick(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows the hand cursor over document values, from the left edge of the Wert column up to
        /// 18 pixels before the grid's right client edge. Everywhere else the default cursor is
        /// used.
        /// </summary>
        private void groupGrid_MouseMove(object sender, MouseEventArgs e)
        {
            int rowIndex = this.groupGrid.MouseRow;
            int colIndex = this.groupGrid.MouseCol;

            if (rowIndex > -1 && colIndex == this._colWert.Index)
            {
                KundeninfoWert value = this.groupGrid.Rows[rowIndex].UserData as KundeninfoWert;
                if (value != null && value.Datentyp == KundeninfoDatentyp.Dokument && e.X > this._colWert.Left && e.X < this.groupGrid.ClientRectangle.Right - 18)
                {
                    this.Cursor = Cursors.Hand;
                }
                else
                {
                    this.Cursor = Cursors.Default;
                }
            }
            else
            {
                this.Cursor = Cursors.Default;
            }

        }

        /// <summary>
        /// Keeps the Bezeichnung column filling the leftover width when the grid is resized.
        /// </summary>
        private void groupGrid_SizeChanged(object sender, EventArgs e)
        {
            AdjustColumnSize();
        }

        /// <summary>
        /// After the user resizes any column, the Bezeichnung width is fitted again.
        /// </summary>
        private void groupGrid_AfterResizeColumn(object sender, RowColEventArgs e)
        {
            AdjustColumnSize();
        }

        /// <summary>
        /// Sets the grid tooltip for the hovered cell, and clears it everywhere else.
        /// </summary>
        private void groupGrid_MouseHoverCell(object sender, EventArgs e)
        {
            int row = this.groupGrid.MouseRow;
            int col = this.groupGrid.MouseCol;

            if (row > -1 && col == this._colWert.Index)
            {
                KundeninfoWert value = this.groupGrid.Rows[row].UserData as KundeninfoWert;
                if (value == null ||
                    (value.Datentyp != KundeninfoDatentyp.Text &&
                     value.Datentyp != KundeninfoDatentyp.Mehrfachauswahl))
                {
                    return;
                }

                string text = this.groupGrid.GetDataDisplay(row, col);
                int measureLength;
                using (Graphics gf = this.groupGrid.CreateGraphics())
                {
                    measureLength = (int)gf.MeasureString(text, this.groupGrid.Font).Width;
                }
                // The tooltip appears only when the text is wider than the column. Text measuring
                // 240 pixels in a 180-pixel column gets the tooltip.
                this.wertToolTip.SetToolTip(this.groupGrid, measureLength > this._colWert.Width ? text : null);
            }
            else if (row > -1 && col == this._colBezeichnung.Index)
            {
                KundeninfoWert value = this.groupGrid.Rows[row].UserData as KundeninfoWert;
                if (value != null &&
                     value.IsRuntimeWert &&
                     !string.IsNullOrEmpty(value.CalcErrorMsg))
                {
                    // Over the Bezeichnung cell, a runtime value with a calculation error shows
                    // the error message.
                    this.wertToolTip.SetToolTip(this.groupGrid, value.CalcErrorMsg);
                }
                else
                {
                    this.wertToolTip.SetToolTip(this.groupGrid, null);
                }
            }
            else
            {
                this.wertToolTip.SetToolTip(this.groupGrid, null);
            }
        }

        /// <summary>
        /// Saves the node's collapsed state on its group object, so DrawGroup restores it after the
        /// next rebuild.
        /// </summary>
        private void groupGrid_AfterCollapse(object sender, RowColEventArgs e)
        {
            if (e.Row < 0 || e.Row >= this.groupGrid.Rows.Count) { return; }

            Row row = this.groupGrid.Rows[e.Row];
            if (row != null && row.IsNode)
            {
                KundeninfoGruppe group = this.groupGrid.Rows[e.Row].UserData as KundeninfoGruppe;
                if (group != null)
                {
                    group.Collapsed = row.Node.Collapsed;
                }
            }
        }

        private void groupGrid_SetupEditor(object sender, RowColEventArgs e)
        {
        }
        /// <summary>
        /// Opens the form for showing or hiding subgroups of the clicked group, passing it the
        /// hidden-group entries.
        /// </summary>
        private void hideGroupsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            KundeninfoGruppe kundeninfoGruppe = this.SelectedRealKundeninfoGruppe;
            if (kundeninfoGruppe == null) { return; }

            using (ZisGruppenPersonForm form = new ZisGruppenPersonForm(_laufwerk, _personId, kundeninfoGruppe, _groupsPersAus))
            {
                form.ShowDialog(this);
            }

            // The rebuild applies the hidden-group entries again and loses the selection, so the
            // group is selected afresh.
            DrawGroups();
            SelectGroup(kundeninfoGruppe);
        }

        /// <summary>
        /// Resets the selected value to its default by flagging its person entry Geloescht. The
        /// context menu allows this only for values with an active default.
        /// </summary>
        private void wertefeldResetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            KundeninfoWert wert = this.SelectedKundeninfoWert;
            if (wert == null) { return; }

            KundeninfoWertPerson valuePerson;
            if (this._werte.TryGetValue(wert.Id, out valuePerson))
            {
                // The entry stays in _werte and is only flagged, so DrawValues falls back to the
                // default display while any comment is still shown.
                valuePerson.Geloescht = true;
            }

            // The Id is kept before the rebuild, which clears the selection, and is used to
            // reselect the row afterwards.
            long kundeninfoWertId = wert.Id;
            Recalc();
            DrawGroups();
            this.SelectedKundeninfoWertId = kundeninfoWertId;
        }
        /// <summary>
        /// Enables the menu items for the current row whenever the menu opens. Hiding needs a group
        /// row with subgroups, reset needs a value row with an active default, and both need the
        /// control to be editable.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            this.hideGroupsToolStripMenuItem.Enabled = this.SelectedRealKundeninfoGruppe != null && 
                                                       this.SelectedRealKundeninfoGruppe.Childs.Count > 0 && 
                                                       !this.ReadOnly;

            this.wertefeldResetToolStripMenuItem.Enabled = this.SelectedKundeninfoWert != null && 
                                                       this.SelectedKundeninfoWert.DefaultAktiv && 
                                                       !this.ReadOnly;
        }

        #endregion

        #region Protected Methoden

        /// <summary>
        /// Raises KundeninfoWertMouseDoubleClick. Subclasses can override this to react before or
        /// instead of the handlers.
        /// </summary>
        protected virtual void OnKundeninfoWertMouseDoubleClick(EventArgs e)
        {
            if (this.KundeninfoWertMouseDoubleClick != null)
            {
                this.KundeninfoWertMouseDoubleClick(this, e);
            }
        }

        /// <summary>
        /// Raises AfterEdit with the changed person value.
        /// </summary>
        protected virtual void OnAfterEdit(EditKundeninfoWertPersonEventArgs e)
        {
            if (this.AfterEdit != null)
            {
                this.AfterEdit(this, e);
            }
        }

        /// <summary>
        /// Disposes the components container, which owns the context menu and tooltip, before the
        /// base control disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer

        /// <summary>
        /// Builds the grid, context menu and tooltip, and wires the grid events to the handlers
        /// above. The column layout comes from the ColumnInfo resource string and no code here adds
        /// columns, so the names the constructor looks up must be defined there.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditKundeninfoPersonControl));
            this.groupGrid = new EditKundeninfoPersonControl.KundenInfoPersonGrid();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.hideGroupsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wertefeldResetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wertToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.groupGrid)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupGrid
            // 
            this.groupGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.groupGrid.AutoGenerateColumns = false;
            this.groupGrid.ColumnInfo = resources.GetString("groupGrid.ColumnInfo");
            this.groupGrid.ContextMenuStrip = this.contextMenuStrip;
            this.groupGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.groupGrid.ExtendLastCol = true;
            this.groupGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.groupGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.groupGrid.Location = new System.Drawing.Point(0, 0);
            this.groupGrid.Name = "groupGrid";
            this.groupGrid.ReselectWithRightMouse = true;
            this.groupGrid.Rows.Count = 1;
            this.groupGrid.Rows.DefaultSize = 17;
            this.groupGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.groupGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.groupGrid.ShowErrors = true;
            this.groupGrid.Size = new System.Drawing.Size(707, 245);
            this.groupGrid.StyleInfo = resources.GetString("groupGrid.StyleInfo");
            this.groupGrid.TabIndex = 6;
            this.groupGrid.Tree.Column = 0;
            this.groupGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            this.groupGrid.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.groupGrid_AfterResizeColumn);
            this.groupGrid.MouseHoverCell += new System.EventHandler(this.groupGrid_MouseHoverCell);
            this.groupGrid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.groupGrid_BeforeEdit);
            this.groupGrid.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.groupGrid_StartEdit);
            this.groupGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.groupGrid_AfterEdit);
            this.groupGrid.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.groupGrid_CellButtonClick);
            this.groupGrid.SetupEditor += new C1.Win.C1FlexGrid.RowColEventHandler(this.groupGrid_SetupEditor);
            this.groupGrid.AfterCollapse += new C1.Win.C1FlexGrid.RowColEventHandler(this.groupGrid_AfterCollapse);
            this.groupGrid.SizeChanged += new System.EventHandler(this.groupGrid_SizeChanged);
            this.groupGrid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.groupGrid_MouseClick);
            this.groupGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.groupGrid_MouseDoubleClick);
            this.groupGrid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.groupGrid_MouseMove);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hideGroupsToolStripMenuItem,
            this.wertefeldResetToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(239, 48);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // hideGroupsToolStripMenuItem
            // 
            this.hideGroupsToolStripMenuItem.Image = Vallalia.Properties.Resources.PushPin;
            this.hideGroupsToolStripMenuItem.Name = "hideGroupsToolStripMenuItem";
            this.hideGroupsToolStripMenuItem.Size = new System.Drawing.Size(238, 22);
            this.hideGroupsToolStripMenuItem.Text = "Untergruppen ein-/ausblenden";
            this.hideGroupsToolStripMenuItem.Click += new System.EventHandler(this.hideGroupsToolStripMenuItem_Click);
            // 
            // wertefeldResetToolStripMenuItem
            // 
            this.wertefeldResetToolStripMenuItem.Image = Vallalia.Properties.Resources.ArrowReturnLeft_Blue_16x16_72;
            this.wertefeldResetToolStripMenuItem.Name = "wertefeldResetToolStripMenuItem";
            this.wertefeldResetToolStripMenuItem.Size = new System.Drawing.Size(238, 22);
            this.wertefeldResetToolStripMenuItem.Text = "Auf Standardwert zurücksetzen";
            this.wertefeldResetToolStripMenuItem.Click += new System.EventHandler(this.wertefeldResetToolStripMenuItem_Click);
            // 
            // EditKundeninfoPersonControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupGrid);
            this.Name = "EditKundeninfoPersonControl";
            this.Size = new System.Drawing.Size(707, 245);
            ((System.ComponentModel.ISupportInitialize)(this.groupGrid)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Grid type hosted by this control, derived from the shared ProfessionalFlexGrid.
        /// </summary>
        internal class KundenInfoPersonGrid : Vallalia.Common.Controls.ProfessionalFlexGrid
        {
            public KundenInfoPersonGrid() { }

            /// <summary>
            /// Passes merged-range queries to the base grid unchanged.
            /// </summary>
            public override CellRange GetMergedRange(int row, int col, bool clip)
            {
                return base.GetMergedRange(row, col, clip);
            }
        }
    }
}
