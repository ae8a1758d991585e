/*
 * Edits the contact entries of one business object and, for a natural person with a spouse, of the
 * spouse as well. SetInstance wraps each owner in an ObjectInstance, which finds its contact
 * collection and Add method by reflection. LoadKontakte fills lists that are not loaded yet, and
 * Display merges both lists into KontaktDisplay rows in bindList, which is bound to the grid.
 * Selecting a row loads that Kontakt into kontaktControl for detail editing. ValidData fills
 * errList for the grid's error column, and Save writes every changed assignment through reflected
 * manager methods and KontaktManager. Init must run first so that Laufwerk is set, and SetInstance
 * must run before any adding, removing or saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using Vallalia;

namespace DrariRia.Controls.Edit
{
    [DesignerCategory("UserControl")]
    [Description("Steuerelement für Eingabe der Kontaktdaten für eine Person, Öffentlichen Einrichtung oder Aussenstelle in den Stammdaten")]
    public partial class EditKontakteControl : EditBaseControl
    {
        #region Classes

        /// <summary>
        /// Tells which owners hold a contact: None means neither, Instance the main object,
        /// Instance2 the second owner, and Beide both. CompareTo falls back to declaration order
        /// only for None and Instance2, so None sorts before Instance2.
        /// </summary>
        internal enum KontaktZuordnung { None, Instance, Instance2, Beide }

        /// <summary>
        /// Grid row wrapper around one Kontakt. Its property setters write straight into the shared
        /// Kontakt. Zuordnung is never stored; it is worked out from both owners' lists on every
        /// read. The class does not override Equals, so errList keys rows by reference.
        /// </summary>
        internal class KontaktDisplay : IComparable<KontaktDisplay>, INotifyPropertyChanged
        {
            /// <summary>
            /// Main owner. Its ObjectInstance2, which may be null, is the second owner used for the
            /// Zuordnung logic.
            /// </summary>
            private readonly ObjectInstance instanceAkt;
            /// <summary>
            /// The same Kontakt object that sits in the owners' lists and that kontaktControl
            /// edits, so changes made in either place show up in both.
            /// </summary>
            private readonly Kontakt kontakt;

            public KontaktDisplay(ObjectInstance instanceAkt, Kontakt kontakt)
            {
                this.instanceAkt = instanceAkt;
                this.kontakt = kontakt;
            }

            public Kontakt Kontakt => kontakt;

            /// <summary>
            /// This setter only stores the flag. Clearing Standard on competing contacts of the
            /// same Art is done in kontaktControl_KontaktStandardChanged.
            /// </summary>
            [DisplayName("Standard")]
            [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
            [Description("Gibt an, ob diese Kommunikationsverbindung die Standardverbindung ist.")]
            public bool Standard 
            { 
                get { return kontakt.Standard; } 
                set { kontakt.Standard = value; OnPropertyChanged("Standard"); } 
            }

            [Description("Die Art der Verbindung.")]
            [DisplayName("Art")]
            [Vallalia.ComponentModel.Required(true)]
            public Vallalia.Kontaktarten Art 
            { 
                get { return kontakt.Art; } 
                set { kontakt.Art = value; OnPropertyChanged("Art"); } 
            }

            [DisplayName("Nummer")]
            [Description("Telefonnummer, E-Mailadresse usw.")]
            public string Nummer 
            { 
                get { return kontakt.Nummer; } 
                set { kontakt.Nummer = value; OnPropertyChanged("Nummer"); } 
            }

            [DisplayName("Bemerkung")]
            [Description("Optionale Bemerkung zu dieser Verbindung.")]
            public string Bemerkung 
            { 
                get { return kontakt.Bemerkung; } 
                set { kontakt.Bemerkung = value; OnPropertyChanged("Bemerkung"); } 
            }

            /// <summary>
            /// Returns the owners that have a non-deleted assignment for this contact, main owner
            /// first. The list is empty when neither owner has one.
            /// </summary>
            private List<ObjectInstance> KontaktZuordnungen
            {
                get 
                {
                    List<ObjectInstance> list = new List<ObjectInstance>();
                    if (FindKontakt(false, instanceAkt) != null) list.Add(instanceAkt);
                    if (instanceAkt.ObjectInstance2 != null && FindKontakt(false, instanceAkt.ObjectInstance2) != null) list.Add(instanceAkt.ObjectInstance2);
                    return list;
                }
            }

            [DisplayName("Zuordnung")]
            [Description("Zu wem die Verbindung gehört.")]
            public KontaktZuordnung Zuordnung
            {
                // Example: an assignment in both lists gives Beide, one only in the spouse's list
                // gives Instance2. With no second owner the result can only be Instance or None.
                get 
                {
                    List<ObjectInstance> list = KontaktZuordnungen;

                    if (instanceAkt.ObjectInstance2 != null)
                    {
                        if (list.Contains(instanceAkt.ObjectInstance2) && list.Contains(instanceAkt)) return KontaktZuordnung.Beide;
                        if (list.Contains(instanceAkt.ObjectInstance2)) return KontaktZuordnung.Instance2;
                    }
                    
                    if (list.Contains(instanceAkt)) return KontaktZuordnung.Instance;
                    return KontaktZuordnung.None; 
                }

                set
                {
                    // Setting the current value does nothing. Otherwise assignments are moved with
                    // SetKontakt. For example, Instance to Instance2 calls SetKontakt(spouse,
                    // main), which deletes the main entry and adds or revives the spouse entry.
                    // Beide adds to both owners and removes from neither.
                    if (Zuordnung != value)
                    {
                        switch (value)
                        {
                            case KontaktZuordnung.None:
                                RemoveKontakt();
                                break;
                            case KontaktZuordnung.Instance:
                                SetKontakt(instanceAkt, instanceAkt.ObjectInstance2);
                                break;
                            case KontaktZuordnung.Instance2:
                                SetKontakt(instanceAkt.ObjectInstance2, instanceAkt);
                                break;
                            case KontaktZuordnung.Beide:
                                SetKontakt(instanceAkt, null);
                                SetKontakt(instanceAkt.ObjectInstance2, null);
                                break;
                        }
                    }
                }
            }

            /// <summary>
            /// Unassigns the contact from both owners. A missing second owner is harmless because
            /// SetKontakt skips a null oiRemove.
            /// </summary>
            internal void RemoveKontakt()
            {
                SetKontakt(null, instanceAkt);
                SetKontakt(null, instanceAkt.ObjectInstance2);
            }

            /// <summary>
            /// Removal drops an unsaved assignment (Id 0) from the list entirely. A saved one is
            /// only flagged Geloescht, so that Save can later delete it in the database. Adding
            /// searches deleted entries too, so a flagged entry is revived by clearing both the
            /// assignment's and the contact's flag instead of being added a second time.
            /// </summary>
            private void SetKontakt(ObjectInstance oiAdd, ObjectInstance oiRemove)
            {
                if (oiRemove != null)
                {
                    StichtagZuordnung<Kontakt> remove = FindKontakt(false, oiRemove);
                    if (remove != null)
                    {
                        if (remove.Id == 0L) oiRemove.KontaktList.Remove(remove);
                        else remove.Geloescht = true;
                    }
                }

                if (oiAdd != null)
                {
                    StichtagZuordnung<Kontakt> add = FindKontakt(true, oiAdd);
                    // A new assignment goes through the owner's reflected Add method, with an open
                    // validity from DateTime.MinValue to DateTime.MaxValue.
                    if (add == null) oiAdd.AddKontakt(kontakt);
                    else
                    {
                        add.Geloescht = false;
                        add.Eigenschaft.Geloescht = false;
                    }
                }
            }

            /// <summary>
            /// Matches by reference or, once the contact is saved (Id &gt; 0), by Id, because the
            /// two owners' lists can hold distinct Kontakt objects for the same record. With
            /// withGeloescht false, entries whose assignment or contact is flagged deleted are
            /// skipped. Callers treat null as not found.
            /// </summary>
            internal StichtagZuordnung<Kontakt> FindKontakt(bool withGeloescht, ObjectInstance instance)
            {
                Predicate<StichtagZuordnung<Kontakt>> condition = (item =>
                {
                    if (!withGeloescht && (item.Geloescht || item.Eigenschaft.Geloescht)) return false;

                    return ReferenceEquals(item.Eigenschaft, kontakt) || (kontakt.Id > 0 && item.Eigenschaft.Id == kontakt.Id);
                });

                return instance.KontaktList.Find(condition);
            }

            #region IComparable<KontaktDisplay> Member

            /// <summary>
            /// Sort order: Instance first, then Beide, then the rest by enum order (None before
            /// Instance2). Example: Instance2 against Beide reaches the otherZ == Beide test and
            /// returns 1, so Beide comes first. Each call scans both lists twice through Zuordnung.
            /// </summary>
            public int CompareTo(KontaktDisplay other)
            {
                KontaktZuordnung ownZ = Zuordnung;
                KontaktZuordnung otherZ = other.Zuordnung;

                if (ownZ == otherZ) return 0;

                if (ownZ == KontaktZuordnung.Instance) return -1; 
                if (otherZ == KontaktZuordnung.Instance) return 1; 

                if (ownZ == KontaktZuordnung.Beide) return -1; 
                if (otherZ == KontaktZuordnung.Beide) return 1; 

                return ownZ.CompareTo(otherZ);
            }

            #endregion

            #region INotifyPropertyChanged Member

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Raised only by the setters of this class. Changes made directly on the Kontakt, for
            /// example through kontaktControl, do not raise it.
            /// </summary>
            private void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            #endregion
        }

        /// <summary>
        /// Binds a BaseObject to the name of its Kontakt collection property. The collection and
        /// the matching Add method are looked up by reflection once, when the object is
        /// constructed. ObjectInstance2 links the spouse's wrapper.
        /// </summary>
        internal class ObjectInstance
        {
            private readonly BaseObject instance;
            private readonly ObjectInstance objectInstance2;
            private readonly Type instanceType;
            private readonly string propertyName;
            private readonly MethodInfo methodAdd;
            private readonly StichtagZuordnungCollection<Kontakt> kontaktList;
            private readonly string displayName;

            /// <summary>
            /// Used for the spouse's wrapper, so the owner chain is at most one level deep.
            /// </summary>
            public ObjectInstance(BaseObject instance, string propertyName)
                : this(instance, propertyName, null)
            {
            }

            /// <summary>
            /// propertyName must name a public property on the runtime type, or GetProperty returns
            /// null and GetValue throws. If the value is not a StichtagZuordnungCollection of
            /// Kontakt, the as cast leaves kontaktList null. methodAdd stays null when there is no
            /// AddX(Kontakt, DateTime, DateTime) method, and AddKontakt then fails.
            /// </summary>
            public ObjectInstance(BaseObject instance, string propertyName, ObjectInstance objectInstance2)
            {
                this.instance = instance;
                this.propertyName = propertyName;
                this.objectInstance2 = objectInstance2;

                // The display text is a snapshot taken here and is not refreshed when the object
                // changes.
                displayName = instance.ToString();

                instanceType = instance.GetType();
                kontaktList = instanceType.GetProperty(propertyName).GetValue(instance, null) as StichtagZuordnungCollection<Kontakt>; 
                methodAdd = instanceType.GetMethod("Add" + propertyName, new Type[] { typeof(Kontakt), typeof(DateTime), typeof(DateTime) });
            }

            public BaseObject Instance { get { return instance; } }
            public Type InstanceType { get { return instanceType; } }
            public string PropertyName { get { return propertyName; } }
            public StichtagZuordnungCollection<Kontakt> KontaktList { get { return kontaktList; } }
            public ObjectInstance ObjectInstance2 { get { return objectInstance2; } }

            public string DisplayName => displayName;

            /// <summary>
            /// Reads the bool property named PropertyName plus "Loaded", for example
            /// "KontakteLoaded" for "Kontakte". InvokeMember throws if that property is missing.
            /// </summary>
            public bool KontakteLoaded()
            {
                return (bool)InstanceType.InvokeMember(PropertyName + "Loaded", BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, instance, null);
            }

            public void AddKontakt(Kontakt k)
            {
                methodAdd.Invoke(instance, new object[] { k, DateTime.MinValue, DateTime.MaxValue });
            }
        }

        #endregion

        /// <summary>
        /// Current main owner. It is null before SetInstance or after SetInstance(null); adding,
        /// removing and loading return early then, and Save throws.
        /// </summary>
        private ObjectInstance instance;
        /// <summary>
        /// Rows shown in the grid. Display rebuilds it, while KontaktAdd and KontaktRemove change
        /// it directly without sorting.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<KontaktDisplay> bindList;
        /// <summary>
        /// Undefiniert means contacts of every kind are shown and new contacts start with that
        /// value.
        /// </summary>
        private Kontaktarten kontaktArt;

        /// <summary>
        /// Error text per row, written by ValidData and read by kontakteGrid_GetRowErrorInfo. It is
        /// cleared by SetInstance and at the start of ValidData.
        /// </summary>
        private readonly Dictionary<KontaktDisplay, string> errList;

        #region GridColumns

        /// <summary>
        /// Column indices are resolved by name in the constructor, so the grid's ColumnInfo
        /// resource must define the columns Error, Art and Zuordnung.
        /// </summary>
        private readonly int colError;
        private readonly int colArt;
        private readonly int colZuordnung;

        /// <summary>
        /// Width from the designer, kept so that VisibleZuordnung can restore the column after
        /// hiding it at width zero.
        /// </summary>
        private readonly int widthColZuordnung;

        #endregion

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public EditKontakteControl()
        {
            // Must run first, because the column lookups below read from the grid it creates.
            InitializeComponent();

            this.errList = new Dictionary<KontaktDisplay, string>();

            this.colError = this.kontakteGrid.Cols["Error"].Index;
            this.colArt = this.kontakteGrid.Cols["Art"].Index;
            this.colZuordnung = this.kontakteGrid.Cols["Zuordnung"].Index;

            this.widthColZuordnung = this.kontakteGrid.Cols[this.colZuordnung].Width;

            this.bindList = new Vallalia.ComponentModel.BindingListView<KontaktDisplay>();
            // The grid is bound once here. Display later clears and refills the same list and
            // binds it again.
            this.kontakteGrid.DataSource = bindList;
            this.kontakteGridColumnToolTip.AddGrid(this.kontakteGrid);

            CreateDataMap();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public override bool Headline { get { return false; } set { /* nothing to do */ } }

        /// <summary>
        /// The column is hidden by setting its width to zero. The getter reports visible whenever
        /// the width is not zero.
        /// </summary>
        private bool VisibleZuordnung
        {
            get { return this.kontakteGrid.Cols[this.colZuordnung].Width != 0; }
            set { this.kontakteGrid.Cols[this.colZuordnung].Width = value ? this.widthColZuordnung : 0; }
        }

        internal KontaktDisplay SelectedKontakt
        {
            get
            {
                // Row -1 means no selection. Rows whose data source is not a KontaktDisplay also
                // yield null because of the as cast.
                if (this.kontakteGrid.Row > -1) return this.kontakteGrid.Rows[this.kontakteGrid.Row].DataSource as KontaktDisplay;
                else return null;
            }
            // Selects the first row bound to this exact object and keeps the current column. If no
            // row matches, the selection stays as it was.
            private set
            {
                foreach (C1.Win.C1FlexGrid.Row row in this.kontakteGrid.Rows)
                {
                    if (ReferenceEquals(row.DataSource, value))
                    {
                        this.kontakteGrid.Select(row.Index, this.kontakteGrid.Col, true);
                        break;
                    }
                }
            }
        }

        public long SelectedKontaktId
        {
            // Gives 0 both when nothing is selected and when the selected contact is not saved
            // yet.
            get { return this.SelectedKontakt == null ? 0L : this.SelectedKontakt.Kontakt.Id; }
            set
            {
                // Selects the first row whose contact has this Id. A value of 0 therefore selects
                // the first unsaved contact, if there is one.
                foreach (C1.Win.C1FlexGrid.Row row in this.kontakteGrid.Rows)
                {
                    if (row.DataSource is KontaktDisplay && ((KontaktDisplay)row.DataSource).Kontakt.Id == value)
                    {
                        this.kontakteGrid.Select(row.Index, this.kontakteGrid.Col, true);
                        break;
                    }
                }
            }
        }

        [Description("Ob alle oder nur bestimmte Kontaktart zur Verfügung / Auswahl / Bearbeitung stehen soll")]
        public Kontaktarten KontaktArt
        {
            get { return kontaktArt; }
            // Any value other than Undefiniert hides the Art field in the detail control. The
            // filter takes effect on the next Display, which SetInstance triggers.
            set
            {
                kontaktArt = value;
                kontaktControl.VisibleArt = value == Kontaktarten.Undefiniert;
            }
        }

        /// <summary>
        /// Gives the Art column a lookup from every enum value to its descriptive text, so that
        /// cells show readable names.
        /// </summary>
        private void CreateDataMap()
        {
            C1.Win.C1FlexGrid.Column col = this.kontakteGrid.Cols[this.colArt];
            col.DataMap = new Dictionary<Kontaktarten, string>();
            Vallalia.ComponentModel.DescriptiveEnumConverter converter = new Vallalia.ComponentModel.DescriptiveEnumConverter(typeof(Kontaktarten));
            foreach (Kontaktarten item in Enum.GetValues(typeof(Kontaktarten))) col.DataMap.Add(item, converter.ConvertToString(item));
        }

        /// <summary>
        /// The detail control gets the same drive, key date and connection. Laufwerk is required
        /// later by LoadKontakte and Save.
        /// </summary>
        public override void Init(string laufwerk, DateTime? stichtag, Vallalia.Data.VallaliaDbConnection connection)
        {
            base.Init(laufwerk, stichtag, connection);
            this.kontaktControl.Init(laufwerk, stichtag, connection);
        }

        public void SetPerson(Person pers, Vallalia.Data.VallaliaDbConnection connection)
        {
            SetInstance(pers, "Kontakte", connection);
        }

        internal void SetOeffEinrichtung(OeffEinrichtung oeff, Vallalia.Data.VallaliaDbConnection connection)
        {
            SetInstance(oeff, "Kontakte", connection);
        }

        internal void SetAussenstelle(Aussenstelle aus, Vallalia.Data.VallaliaDbConnection connection)
        {
            SetInstance(aus, "Kommunikation", connection); // Befindet sich in der Person => Kommunikation sonst Kontakte!
        }

        internal void SetBetriebsstaette(BetriebsstaetteBase betriebsstaette, Vallalia.Data.VallaliaDbConnection connection)
        {
            SetInstance(betriebsstaette, "Kontakte", connection); 
        }

        /// <summary>
        /// Only a NatuerlichePerson shows the Zuordnung column. Its spouse, if present, is wrapped
        /// with the same property name and becomes the second owner. After that the lists are
        /// loaded, the detail control is emptied, and the rows are rebuilt.
        /// </summary>
        internal void SetInstance(BaseObject inst, string propName, Vallalia.Data.VallaliaDbConnection connection)
        {
            ClearErrors();

            if (inst != null)
            {
                ObjectInstance ehegatteInstance = null;

                NatuerlichePerson natPers = inst as NatuerlichePerson;
                if (natPers == null) VisibleZuordnung = false;
                else
                {
                    VisibleZuordnung = true;
                    if (natPers.Daten.Eigenschaft.Ehegatte != null) ehegatteInstance = new ObjectInstance(natPers.Daten.Eigenschaft.Ehegatte, propName);
                }

                instance = new ObjectInstance(inst, propName, ehegatteInstance);
            }
            else instance = null;

            LoadKontakte(connection);
            this.kontaktControl.SetKontakt(null, null);
            Display();

            // Reset last, because Display can set Changed through SetBindingsAndControl.
            Changed = false;
        }

        /// <summary>
        /// Builds the lookup for the Zuordnung column: None shows empty text, Instance and
        /// Instance2 show the owner objects, and Beide shows a fixed word. Example: a person
        /// without a spouse gives only the two entries None and Instance.
        /// </summary>
        private void CreateDataMapEx()
        {
            Dictionary<KontaktZuordnung, object> map = new Dictionary<KontaktZuordnung, object>();
            map.Add(KontaktZuordnung.None, string.Empty);

            if (instance != null)
            {
                map.Add(KontaktZuordnung.Instance, instance.Instance);
                if (instance.ObjectInstance2 != null)
                {
                    map.Add(KontaktZuordnung.Instance2, instance.ObjectInstance2.Instance);
                    map.Add(KontaktZuordnung.Beide, "Beide");
                }
            }

            this.kontakteGrid.Cols[this.colZuordnung].DataMap = map;
        }

        /// <summary>
        /// SetInstance resets Changed, so the flag is saved and restored around it. instance must
        /// not be null here.
        /// </summary>
        internal void ReloadKontakte(Vallalia.Data.VallaliaDbConnection connection)
        {
            bool changed = Changed;
            SetInstance(instance.Instance, instance.PropertyName, connection);
            this.Changed = changed;
        }

        internal void ClearErrors()
        {
            this.errList.Clear();
        }

        /// <summary>
        /// Loads, for each owner that is already saved (Id &gt; 0) and whose list is not loaded
        /// yet, the list through the manager for its type. The method is LoadX, found by
        /// reflection; for "Kontakte" this is LoadKontakte. Owners that are not saved are skipped.
        /// </summary>
        private void LoadKontakte(Vallalia.Data.VallaliaDbConnection connection)
        {
            if (instance == null) return;

            List<ObjectInstance> insts = new List<ObjectInstance>();
            insts.Add(instance);
            if (instance.ObjectInstance2 != null) insts.Add(instance.ObjectInstance2);

            using (ManagerPool mp = new ManagerPool(Laufwerk, connection))
            {
                foreach (ObjectInstance inst in insts)
                {
                    if (inst.Instance.Id > 0L && !inst.KontakteLoaded())
                    {
                        Vallalia.Data.ManagerBase man = mp.GetManager(inst.InstanceType);
                        Type manType = man.GetType();
                        if (this.StichtagInit.HasValue)
                        {
                            // The element type of the list is the class that declares the
                            // property, so the list matches the manager's IEnumerable parameter
                            // even when the property comes from a base class.
                            Type pType = inst.InstanceType.GetProperty(inst.PropertyName).DeclaringType;
                            Type ieType = Type.GetType("System.Collections.Generic.IEnumerable`1[[" + pType.AssemblyQualifiedName + "]]");

                            IList list = (IList)Activator.CreateInstance(Type.GetType("System.Collections.Generic.List`1[[" + pType.AssemblyQualifiedName + "]]"));
                            list.Add(inst.Instance);

                            manType.GetMethod("Load" + inst.PropertyName, new Type[] { ieType, typeof(DateTime) }).Invoke(man, new object[] { list, this.StichtagInit.Value });
                        }
                        else manType.GetMethod("Load" + inst.PropertyName, new Type[] { inst.InstanceType, typeof(bool) }).Invoke(man, new object[] { inst.Instance, false });
                    }
                }
            }
        }

        /// <summary>
        /// Contacts of both owners are filtered by KontaktArt. Spouse contacts are added only if
        /// their Id is not listed yet; unsaved contacts (Id 0) are compared by reference instead.
        /// </summary>
        private void Display()
        {
            this.bindList.Clear();

            if (instance != null)
            {
                List<KontaktDisplay> tmpList = new List<KontaktDisplay>();
                List<long> insertKontaktIds = new List<long>();

                // Entries of the main owner come first, so its Ids fill insertKontaktIds before
                // the spouse's list is checked.
                foreach (StichtagZuordnung<Kontakt> item in this.instance.KontaktList)
                {
                    if (!item.Geloescht && !item.Eigenschaft.Geloescht)
                    {
                        if (this.KontaktArt == Kontaktarten.Undefiniert || item.Eigenschaft.Art == this.KontaktArt)
                        {
                            // Every row gets the main owner as its context, even rows that come
                            // from the spouse's list, so Zuordnung is always judged from both
                            // owners as seen from the main one.
                            tmpList.Add(new KontaktDisplay(instance, item.Eigenschaft));
                            insertKontaktIds.Add(item.Eigenschaft.Id);
                        }
                    }
                }

                if (this.instance.ObjectInstance2 != null)
                {
                    foreach (StichtagZuordnung<Kontakt> item in this.instance.ObjectInstance2.KontaktList)
                    {
                        if (!item.Geloescht && !item.Eigenschaft.Geloescht
                            && (this.KontaktArt == Kontaktarten.Undefiniert || item.Eigenschaft.Art == this.KontaktArt)
                            && !(item.Eigenschaft.Id > 0L ? insertKontaktIds.Contains(item.Eigenschaft.Id) : tmpList.Exists(kd => ReferenceEquals(kd.Kontakt, item.Eigenschaft))))
                        {
                            tmpList.Add(new KontaktDisplay(instance, item.Eigenschaft));
                            insertKontaktIds.Add(item.Eigenschaft.Id);
                        }
                    }
                }

                // Sorts by CompareTo, so Instance rows come first, then Beide, then the rest.
                tmpList.Sort();
                this.bindList.AddRange(tmpList);
            }

            // The Zuordnung lookup must be rebuilt, because the owners may have changed.
            CreateDataMapEx();
            SetBindingsAndControl();
            this.kontakteGrid.DataSource = this.bindList;
        }

        private void SetBindingsAndControl()
        {
            // Any pending change in the detail control is carried into Changed before its contact
            // is replaced below.
            if (!Changed && this.kontaktControl.Changed) this.SetChanged();

            KontaktDisplay kd = SelectedKontakt;
            this.kontaktControl.SetKontakt(kd == null ? null : kd.Kontakt, null);
            // Without a selected row the detail control stays read-only, even when the control
            // itself is editable.
            this.kontaktControl.ReadOnly = this.ReadOnly || kd == null;
        }

        protected override void OnReadOnlyChanged(EventArgs e)
        {
            base.OnReadOnlyChanged(e);
            // Only applied while a contact is loaded, so an empty detail control stays read-only.
            if (this.kontaktControl.Kontakt != null) this.kontaktControl.ReadOnly = this.ReadOnly;
        }

        /// <summary>
        /// Wählt das Steuerelemente aus, das auf die angegebene Eigenschaft des angegebenen Objekts gebunden ist.
        /// </summary>
        /// <param name="instance">Objekt dessen Eigenschaft angegeben wurde.</param>
        /// <param name="propertyName">Gesuchte Eigenschaft (oder Property-Path) dessen Steuerelement selektiert werden soll.</param>
        /// <returns>True wenn die Eigenschaft gefunden und das Steuerelement darauf bezogen selektiert wurde.</returns>
        public override bool SelectBindingField(object instance, string propertyName)
        {
            if (base.SelectBindingField(instance, propertyName)) return true;
            // Falls back to the detail control, but only for properties of the contact currently
            // loaded there.
            return this.kontaktControl.Kontakt == null ? false : this.kontaktControl.SelectBindingField(this.kontaktControl.Kontakt, propertyName);
        }

        /// <summary>
        /// Prüft ob die Daten gültig sind.
        /// </summary>
        /// <returns>True wenn die Daten gültig sind.</returns>
        public bool ValidData()
        {
            // Without an owner there is nothing to validate and the result is invalid.
            if (instance == null) return false;

            ClearErrors();

            Dictionary<string, PropertyInfo> requiredList = EditManager.RequiredProperties(typeof(Kontakt));

            if (requiredList.Count > 0)
            {
                foreach (KontaktDisplay kdisp in this.bindList)
                {
                    if (kdisp.Kontakt.Geloescht) continue;

                    string val = string.Empty;
                    foreach (PropertyInfo pi in requiredList.Values)
                    {
                        // The names of missing fields are collected with ", " after each one.
                        // Example: missing A and B give "A, B, ", which the Remove call below
                        // trims to "A, B".
                        if (!EditManager.ValidRequiredPropertyEx(kdisp.Kontakt, pi)) val = val + EditManager.GetDisplayName(pi) + ", ";
                    }

                    if (!string.IsNullOrEmpty(val)) this.errList.Add(kdisp, val.Remove(val.Length - 2));
                }
            }

            foreach (KontaktDisplay kdisp in this.bindList)
            {
                // A contact assigned to no owner is an error too; "Zuordnung" is appended to the
                // text or added as a new entry.
                if (kdisp.Zuordnung == KontaktZuordnung.None)
                {
                    string v;
                    if (this.errList.TryGetValue(kdisp, out v)) this.errList[kdisp] = this.errList[kdisp] + ", Zuordnung";
                    else this.errList.Add(kdisp, "Zuordnung");
                }
            }

            // The keys are copied first, because the dictionary is written to inside the loop.
            // Example: "A, Zuordnung" becomes "(A, Zuordnung)".
            foreach (KontaktDisplay kdisp in new List<KontaktDisplay>(this.errList.Keys)) this.errList[kdisp] = "(" + this.errList[kdisp] + ")";

            // Redraws the grid so that the error column picks up the new texts.
            this.kontakteGrid.Invalidate();
            return this.errList.Count == 0;
        }

        private void SetChanged()
        {
            // Changes are ignored while there is no owner.
            if (instance != null) Changed = true;
        }

        /// <summary>
        /// Speichert alle Kontakte
        /// </summary>
        /// <returns>True wenn keine Probleme aufgetreten sind.</returns>
        internal bool Save()
        {
            if (string.IsNullOrEmpty(Laufwerk)) throw new InvalidOperationException("Zentrallaufwerk unbekannt.");
            return Save(null);
        }

        /// <summary>
        /// Tells whether a contact that is being deleted may also be removed as a record. It stays
        /// if a non-deleted assignment in either owner's list still refers to it, by reference or
        /// saved Id. Otherwise EditManager.ObjectInUse decides whether anything else uses it.
        /// </summary>
        private bool KontaktInUse(Kontakt k, ObjectInstance inst, EditManager em)
        {
            StichtagZuordnung<Kontakt> cmp = instance.KontaktList.Find(item => ReferenceEquals(item.Eigenschaft, k) || (item.Eigenschaft.Id > 0L && item.Eigenschaft.Id == k.Id));
            if (cmp != null && !cmp.Geloescht) return true;

            if (instance.ObjectInstance2 != null)
            {
                cmp = instance.ObjectInstance2.KontaktList.Find(item => ReferenceEquals(item.Eigenschaft, k) || (item.Eigenschaft.Id > 0L && item.Eigenschaft.Id == k.Id));
                if (cmp != null && !cmp.Geloescht) return true;
            }

            return em.ObjectInUse(k, inst.Instance, inst.PropertyName);
        }

        internal bool Save(Vallalia.Data.VallaliaDbConnection connection)
        {
            if (string.IsNullOrEmpty(this.Laufwerk)) throw new InvalidOperationException("Zentrallaufwerk unbekannt.");
            if (this.instance == null) throw new InvalidOperationException("Keine Instanz angegeben.");
            // Invalid data returns false before anything is written.
            if (!this.ValidData()) return false;

            using (ManagerPool mp = new ManagerPool(this.Laufwerk, connection))
            using (EditManager em = new EditManager(mp))
            {
                List<ObjectInstance> insts = new List<ObjectInstance>();
                insts.Add(this.instance);
                if (instance.ObjectInstance2 != null) insts.Add(instance.ObjectInstance2);

                foreach (ObjectInstance inst in insts)
                {
                    Vallalia.Data.ManagerBase man = mp.GetManager(inst.InstanceType);
                    KontaktManager km = mp.GetManager<KontaktManager>();
                    Type manType = man.GetType();
                    // Resolved by name, for example RemoveKontakte(long) and AddKontakte(DateTime,
                    // DateTime, long, long) on the owner's manager. The main owner is processed
                    // before the spouse.
                    MethodInfo remove = manType.GetMethod("Remove" + inst.PropertyName, new Type[] { typeof(long) });
                    MethodInfo insert = manType.GetMethod("Add" + inst.PropertyName, new Type[] { typeof(DateTime), typeof(DateTime), typeof(long), typeof(long) });

                    foreach (StichtagZuordnung<Kontakt> item in inst.KontaktList)
                    {
                        // Only new assignments, changed assignments, and assignments whose contact
                        // changed are written.
                        if (item.Changed || item.Id == 0L || item.Eigenschaft.Changed)
                        {
                            if (item.Geloescht || item.Eigenschaft.Geloescht)
                            {
                                // An unsaved assignment that was deleted has nothing in the
                                // database, so it is skipped. Its flags are still cleared below.
                                if (item.Id != 0L)
                                {
                                    remove.Invoke(man, new object[] { item.Id });
                                    if (!KontaktInUse(item.Eigenschaft, inst, em)) 
                                        km.RemoveExisting(item.Eigenschaft);
                                }
                            }
                            else
                            {
                                // The contact is written before the assignment, because the insert
                                // call below passes item.Eigenschaft.Id, which is read after
                                // InsertNew.
                                if (item.Eigenschaft.Id == 0L) km.InsertNew(item.Eigenschaft);
                                else if (item.Eigenschaft.Changed) km.UpdateExisting(item.Eigenschaft);

                                if (item.Id == 0L)
                                    item.Id = (long)insert.Invoke(man, new object[] { item.GueltigAb, item.GueltigBis, inst.Instance.Id, item.Eigenschaft.Id });
                            }

                            // Flags are cleared only for entries that were written.
                            item.Changed = false;
                            item.Eigenschaft.Changed = false;
                        }
                    }
                }
            }

            this.Changed = false;
            return true;
        }

        /// <summary>
        /// The new contact is first added to the main owner. Setting Beide then finds the current
        /// Zuordnung is Instance, so with a spouse it is also added to the spouse. Without a
        /// spouse, SetKontakt(instanceAkt, null) finds the existing entry and SetKontakt(null,
        /// null) does nothing. The row is appended unsorted and then selected.
        /// </summary>
        private void KontaktAdd()
        {
            if (instance == null) return;

            Kontakt k = new Kontakt();
            k.Art = KontaktArt;
            instance.AddKontakt(k);
            KontaktDisplay kdisp = new KontaktDisplay(instance, k);
            kdisp.Zuordnung = KontaktZuordnung.Beide;
            this.bindList.Add(kdisp);
            this.SelectedKontakt = kdisp;
            this.kontaktControl.FocusFirstField();
            SetChanged();
        }

        /// <summary>
        /// Unassigns the selected contact from both owners. Saved assignments stay in the lists,
        /// flagged deleted, until Save removes them.
        /// </summary>
        private void KontaktRemove()
        {
            if (instance == null) return;

            KontaktDisplay kdisp = this.SelectedKontakt;
            if (kdisp != null)
            {
                kdisp.RemoveKontakt();
                this.bindList.Remove(kdisp);
                SetChanged();
            }
        }

        /// <summary>
        /// Shared by the toolbar button and the matching context menu item.
        /// </summary>
        private void addStripBn_Click(object sender, EventArgs e)
        {
            this.KontaktAdd();
        }

        /// <summary>
        /// Shared by the toolbar button and the matching context menu item.
        /// </summary>
        private void removeStripBn_Click(object sender, EventArgs e)
        {
            this.KontaktRemove();
        }

        /// <summary>
        /// Loads the newly selected contact into the detail control.
        /// </summary>
        private void kontakteGrid_AfterSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            SetBindingsAndControl();
        }

        private void kontakteGrid_GetRowErrorInfo(object sender, C1.Win.C1FlexGrid.GetErrorInfoEventArgs e)
        {
            // Error text is supplied only for the error column, so the other columns show no row
            // errors.
            if (e.Row > -1 && e.Col == this.colError)
            {
                KontaktDisplay kdisp = this.kontakteGrid.Rows[e.Row].DataSource as KontaktDisplay;
                string val;
                if (kdisp != null && this.errList.TryGetValue(kdisp, out val)) e.ErrorText = "Angaben fehlen. " + val;
            }
        }

        /// <summary>
        /// Grid edits go through the KontaktDisplay setters into the shared Kontakt. Here only the
        /// change flag is raised.
        /// </summary>
        private void kontakteGrid_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            SetChanged();
        }

        private void kontaktControl_ChangedChanged(object sender, EventArgs e)
        {
            // Only a true value is passed on; the detail control never clears Changed here.
            if (this.kontaktControl.Changed) SetChanged();
        }

        /// <summary>
        /// When a contact becomes standard, other standard contacts of the same Art lose the flag
        /// if their owners overlap. Example: std is Instance and another is Instance2, so both keep
        /// it; the other is Beide, so it is cleared. Nothing happens when the flag is switched off
        /// or the contact has no row.
        /// </summary>
        private void kontaktControl_KontaktStandardChanged(object sender, EventArgs e)
        {
            if (!this.kontaktControl.Kontakt.Standard) return;

            KontaktDisplay std = null;
            foreach (KontaktDisplay kdisp in this.bindList)
            {
                if (ReferenceEquals(kdisp.Kontakt, this.kontaktControl.Kontakt))
                {
                    std = kdisp;
                    break;
                }
            }

            if (std != null)
            {
                foreach (KontaktDisplay kdisp in this.bindList)
                {
                    if (kdisp.Standard && kdisp.Art == this.kontaktControl.Kontakt.Art)
                    {
                        if (!ReferenceEquals(kdisp, std))
                        {
                            if (std.Zuordnung == KontaktZuordnung.Beide || kdisp.Zuordnung == KontaktZuordnung.Beide || std.Zuordnung == kdisp.Zuordnung) kdisp.Standard = false;
                        }
                    }
                }

                // Redraws the grid so that cleared Standard values show, because changes made on
                // the Kontakt raise no PropertyChanged.
                this.kontakteGrid.Invalidate();
            }
        }
    }
}
