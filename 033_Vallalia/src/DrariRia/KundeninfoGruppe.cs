/*
 * Models a tree of customer-info groups. Each group points to its Parent by object and by id and
 * owns lazily created lists of child groups and of KundeninfoWert values, plus a name, a sort
 * position and summation settings. Both lists forward their list changes as PropertyChanged. The
 * Changed and IsValid getters walk the whole subtree, so a root reports edits or errors anywhere
 * below it. FullName, FindWert, FindGruppe, HasValues, Copy and Delete also recurse through the
 * parent or child links. Deletion only sets Geloescht flags and leaves entries in their lists, so
 * several walks check that flag to leave deleted entries out.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using Vallalia;
using Vallalia.Core;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Gruppe von Informationen für Personen und Zusatzdaten.
    /// Nullelement ist die oberste Ebene, darunter sind hierarchische Strukturen möglich.
    /// </summary>
    [Serializable]
    [FirmenbezogenAttribute]
    public class KundeninfoGruppe : BaseObject, IDataErrorInfo
    {
        #region Properties
   
        private KundeninfoGruppe _parent;
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual KundeninfoGruppe Parent
        {
            get { return _parent; }
            set 
            {
                // The field is set before the id, so ParentId keeps the new parent, and null gives
                // ParentId 0. This setter does not add the group to the parent's Childs list.
                if(_parent != value)
                {
                    _parent = value;
                    Changed = true;
                    this.ParentId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Parent"));
                }
            }
        }

        private string _bezeichnung;
        public virtual string Bezeichnung
        {
            get { return _bezeichnung; }
            set 
            {
                if(_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }


        private int _sortindex;
        [DisplayFormat("0.")]
        public virtual int Sortindex
        {
            get { return _sortindex; }
            set 
            {
                if(_sortindex != value)
                {
                    _sortindex = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Sortindex"));
                }
            }
        }
        /// <summary>
        /// These are .NET custom numeric format strings: zero to five decimals, a grouped currency
        /// format and a percent format. The % specifier multiplies the value by 100, so 0.125
        /// formats as 12.5 % with the culture's decimal separator.
        /// </summary>
        public static readonly string[] FormatExampleSummierung =
        {
            "#0",
            "#0.0",
            "#0.00",
            "#0.000",
            "#0.0000",
            "#0.00000",
            "#,#0.00 €",
            "#0.## %",
        };

        private bool _summieren;
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Summieren
        {
            get { return _summieren; }
            set 
            {
                if(_summieren != value)
                {
                    _summieren = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Summieren"));
                }
            }
        }

        private string _formatSummierung;
        public virtual string FormatSummierung
        {
            get { return _formatSummierung; }
            set 
            {
                if(_formatSummierung != value)
                {
                    _formatSummierung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FormatSummierung"));
                }
            }
        }
   
        private bool _parentLoaded;
        [Browsable(false)]
        public bool ParentLoaded
        {
            get { return _parentLoaded; }
            set { _parentLoaded = value; }
        }
        
        private long _parentId;
        public virtual long ParentId
        {
            // A linked parent's Id takes precedence over the stored field.
            get { return (Parent == null ? _parentId : Parent.Id); }
            set
            {
                if (_parentId == value) return;
                _parentId = value;
                OnPropertyChanged("ParentId");
                Changed = true;
                // Unlinks a parent whose Id differs. Clearing Parent resets the id to 0, so value
                // is written back and ParentLoaded is cleared.
                if (_parent != null && _parent.Id != value)
                { // unlink object
                    Parent = null;
                    _parentLoaded = false;
                    _parentId = value;
                    OnPropertyChanged("ParentId");
                }
            }
        }
        /// <summary>
        /// Sets the parent and its id without marking Changed or touching ParentLoaded; the Childs
        /// list of either group is left as it is.
        /// </summary>
        protected internal void SetParent(KundeninfoGruppe value, bool raisePropertyChanged)
        {
            _parent = value;
            if (value == null) _parentId = 0;
            else _parentId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("Parent");
        }
			
        /// <summary>
        /// Created on first access to Childs. HasValues reads this field directly, so it does not
        /// create the list.
        /// </summary>
        private BindingListView<KundeninfoGruppe> childs;
        private bool childsLoaded = false;
        /// <summary>
        /// Only the setter raises a notification, and only on a real change; it does not mark the
        /// group Changed.
        /// </summary>
        public virtual bool ChildsLoaded
        {
            get { return childsLoaded; }
            protected internal set 
            {
                if(childsLoaded != value)
                {
                    childsLoaded = value;
                    OnPropertyChanged("ChildsLoaded");
                }
            }
        }

        /// <summary>
        /// View state that starts collapsed; setting it raises no notification and does not mark
        /// the group Changed.
        /// </summary>
        private bool collapsed = true;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Collapsed
        {
            get { return collapsed; }
            set { collapsed = value;
            }
        }

        #endregion Properties


        /// <summary>
        /// Created on first access to Values, in the same way as childs.
        /// </summary>
        private BindingListView<KundeninfoWert> values;
        private bool valuesLoaded;


        #region Constructors
        public KundeninfoGruppe()
        {
        }
#endregion


        #region Methods
        public static bool BaseObjectEquals(KundeninfoGruppe x, KundeninfoGruppe y)
        {
            System.Predicate<string> predicate = null;
            return KundeninfoGruppe.BaseObjectEquals(x, y, true, predicate);
        }

        /// <summary>
        /// Follows the same null and same-instance rules as the two-argument overload. It compares
        /// ParentId rather than the parent objects, and compares names with string equality, so a
        /// null and an empty Bezeichnung differ.
        /// </summary>
        public static bool BaseObjectEquals(KundeninfoGruppe x, KundeninfoGruppe y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            return ((ignoreProperty != null && ignoreProperty("ParentId")) || x.ParentId == y.ParentId)
                && ((ignoreProperty != null && ignoreProperty("Bezeichnung")) || x.Bezeichnung == y.Bezeichnung)
                && ((ignoreProperty != null && ignoreProperty("Sortindex")) || x.Sortindex == y.Sortindex)
                && ((ignoreProperty != null && ignoreProperty("Summieren")) || x.Summieren == y.Summieren)
                && ((ignoreProperty != null && ignoreProperty("FormatSummierung")) || x.FormatSummierung == y.FormatSummierung);
        }

        /// <summary>
        /// Joins the names from the root down with backslashes: group B under A under root R yields
        /// R\A\B. A root returns just its Bezeichnung, which may be null.
        /// </summary>
        public string FullName
        {
            get
            {
                if (this.Parent == null) return Bezeichnung;

                return Parent.FullName + @"\" + Bezeichnung;
            }
        }

        /// <summary>
        /// Creates the list and subscribes once, so every later list change raises
        /// PropertyChanged("Childs").
        /// </summary>
        public BindingListView<KundeninfoGruppe> Childs
        {
            get
            {
                if (childs == null)
                {
                    childs = new BindingListView<KundeninfoGruppe>();
                    childs.ListChanged += new ListChangedEventHandler(OnChildsChanged);
                }
                return childs;
            }
        }
        private void OnChildsChanged(object sender, ListChangedEventArgs e)
        {
                OnPropertyChanged("Childs");
        }

        /// <summary>
        /// Swaps this group with its neighbour in the parent's Childs and exchanges their Sortindex
        /// values. Example: this group at position 2 with Sortindex 7, its neighbour at 1 with
        /// Sortindex 5; moving up leaves this group at 1 with 5. Requires a parent, and returns
        /// true only when a swap happened.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool MoveChild(bool moveUp)
        {
            if (Parent == null || Parent.Childs.Count == 0) return false;

            int index = Parent.Childs.IndexOf(this);
            // Returns false at the first position when moving up or the last when moving down, and
            // also if this group is not in the parent's list (index -1).
            if (moveUp && index > 0)
            {
                KundeninfoGruppe prevGroup = Parent.Childs[index - 1];
                // The first assignment briefly puts this group at both positions; the second moves
                // the neighbour into the freed slot.
                Parent.Childs[index - 1] = this;
                Parent.Childs[index] = prevGroup;
                // Both Sortindex setters mark the two groups Changed, so the parent's Changed
                // getter sees the move.
                int prevIndex = prevGroup.Sortindex;
                prevGroup.Sortindex = this.Sortindex;
                this.Sortindex = prevIndex;
                return true;
            }

            if (!moveUp && index >= 0 && index < Parent.Childs.Count - 1)
            {
                KundeninfoGruppe nextGroup = Parent.Childs[index + 1];
                Parent.Childs[index + 1] = this;
                Parent.Childs[index] = nextGroup;
                int prevIndex = nextGroup.Sortindex;
                nextGroup.Sortindex = this.Sortindex;
                this.Sortindex = prevIndex;
                return true;
            }
            return false;
        }


        /// <summary>
        /// Like ChildsLoaded: it raises a notification only on a real change and does not mark the
        /// group Changed.
        /// </summary>
        public virtual bool ValuesLoaded
        {
            get { return this.valuesLoaded; }
            protected internal set 
            {
                if (valuesLoaded != value)
                {
                    valuesLoaded = value;
                    OnPropertyChanged("ValuesLoaded");
                }
            }
        }

        /// <summary>
        /// Informationen zu einer Kundeninfogruppe.
        /// </summary>
        public BindingListView<KundeninfoWert> Values
        {
            get
            {
                // The list is created lazily like Childs, and list changes raise
                // PropertyChanged("Values").
                if (values == null)
                {
                    values = new BindingListView<KundeninfoWert>();
                    values.ListChanged += new ListChangedEventHandler(OnValuesChanged);
                }
                return values;
            }
        }
        private void OnValuesChanged(object sender, ListChangedEventArgs e)
        {
                OnPropertyChanged("Values");
        }

        /// <summary>
        /// True if this group or any descendant holds at least one value, deleted ones included. It
        /// reads the fields, so a group whose lists were never accessed counts as empty and no list
        /// gets created.
        /// </summary>
        public bool HasValues
        {
            get
            {
                if (values != null && values.Count > 0) return true;
                if (childs == null) return false;
                foreach(KundeninfoGruppe child in childs)
                {
                    if (child.HasValues) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Setzt die erstellende Firma der Gruppe.
        /// </summary>
        /// <param name="firma"></param>
        public void SetFirma(Firma firma)
        {
            // A null firma stores 0.
            this.ErstelltVonFirmaId = firma == null ? 0: firma.Id;
        }


        /// <summary>
        /// True if the group's own flag is set or if any child (through its own Changed, so
        /// recursively) or any value has changed. An entry that still has Id 0 and is marked
        /// deleted does not count.
        /// </summary>
        public override bool Changed
        {
            get
            {
                bool childsChanged = false;
                // Reading Childs and Values here creates both lists if they do not exist yet.
                foreach (KundeninfoGruppe c in this.Childs)
                {
                    if (c.Id == 0 && c.Geloescht) continue;
                    if (c.Changed) 
                    { 
                        childsChanged = true;
                        break;
                    }
                }
                bool changedChidls = childsChanged;

                bool valuesChanged = false;
                foreach (KundeninfoWert wert in Values)
                {
                    if (wert.Id == 0 && wert.Geloescht) continue;
                    if (wert.Changed) 
                    { 
                        valuesChanged = true;
                        break;
                    }

                    // A value also counts as changed when its SyncInformation has changed, even if
                    // the value itself has not.
                    if (wert.SyncInformation != null && wert.SyncInformation.Changed) 
                    { 
                        valuesChanged = true;
                        break;
                    }
                }
                return valuesChanged || changedChidls || base.Changed;
            }
            // Sets only the group's own flag. Setting false does not clear children or values, so
            // the getter still returns true while any of them is changed.
            set
            {
                base.Changed = value;
            }
        }


        /// <summary>
        /// Deleted children and values are skipped. Each remaining child is checked through its own
        /// IsValid, and each value through its Error, so any invalid descendant makes the root
        /// invalid. Last, the group's own Error must be empty.
        /// </summary>
        public bool IsValid
        {
            get
            {
                foreach(KundeninfoGruppe group in this.Childs)
                {
                    if (!group.Geloescht && !group.IsValid) return false;
                }
                foreach (KundeninfoWert value in this.Values)
                {
                    if (!value.Geloescht && !string.IsNullOrEmpty(value.Error)) return false;
                }

                if(!string.IsNullOrEmpty(this.Error)) return false;
                return true;
            }
        }

        /// <summary>
        /// Informationen zu einer Kundeninfogruppe.
        /// Finde Infowert für Id 
        /// </summary>
        /// <param name="valueId"></param>
        /// <returns></returns>
        public KundeninfoWert FindWert(long valueId)
        {
            return FindWert(valueId, this);
        }
        /// <summary>
        /// Searches depth-first: this group's values first, then each child subtree in list order.
        /// It returns the first value whose Id matches, or null, and does not skip deleted values.
        /// </summary>
        private KundeninfoWert FindWert(long valueId, KundeninfoGruppe group)
        {
            foreach (KundeninfoWert wert in group.Values)
            {
                if (wert.Id == valueId) return wert;
            }
            foreach (KundeninfoGruppe g in group.Childs)
            {
                KundeninfoWert wert = FindWert(valueId, g);
                if (wert != null) return wert;
            }
            return null;
        }

        /// <summary>
        /// Informationen zu einer Kundeninfogruppe.
        /// Finde Infogruppe für Id 
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public KundeninfoGruppe FindGruppe(long groupId)
        {
            return FindGruppe(groupId, this);
        }
        /// <summary>
        /// Pre-order search that tests the group itself first, so calling it with a group's own Id
        /// returns that group; it returns null when nothing in the subtree matches.
        /// </summary>
        private KundeninfoGruppe FindGruppe(long groupId, KundeninfoGruppe kundeninfoGruppe)
        {
            if (kundeninfoGruppe.Id == groupId) return kundeninfoGruppe;
            foreach (KundeninfoGruppe g in kundeninfoGruppe.Childs)
            {
                KundeninfoGruppe foundGruppe = FindGruppe(groupId, g);
                if (foundGruppe != null) return foundGruppe;
            }
            return null;
        }

        #region IDataErrorInfo Members

        /// <summary>
        /// Collects the messages of the listed columns, one per line, and trims the result, so a
        /// valid group returns an empty string.
        /// </summary>
        public override string Error
        {
            get
            {
                System.Text.StringBuilder error = new System.Text.StringBuilder();
                string[] columns = new string[] { "Bezeichnung" };

                foreach (string c in columns)
                {
                    string err = (this as IDataErrorInfo)[c];
                    if (!string.IsNullOrEmpty(err)) error.AppendLine(err);
                }
                return error.ToString().Trim();
            }
        }
        /// <summary>
        /// Ermittle für das Feld/Kolonne einen Eingabe-Fehlermeldung.
        /// </summary>
        /// <param name="columnName">Name des Feldes für das die Wertüberprüfung vorgenommen wird.</param>
        /// <returns></returns>
        string System.ComponentModel.IDataErrorInfo.this[string columnName]
        {
            get
            {
                // A null or empty Bezeichnung is the only error; any other column name yields an
                // empty string.
                if (columnName == "Bezeichnung")
                {
                    if (string.IsNullOrEmpty(this.Bezeichnung)) return "Angabe zur Bezeichnung fehlt";
                }
                return string.Empty;
            }
        }
        #endregion

        public KundeninfoGruppe Copy()
        {
            return this.Copy(this, null);
        }
        /// <summary>
        /// Builds a deep copy with Id 0 and Sortindex 0 under parentGroup; the public Copy passes
        /// null, so the top copy is a root. Parent is assigned after ParentId, so ParentId ends up
        /// as the parent's Id.
        /// </summary>
        private KundeninfoGruppe Copy(KundeninfoGruppe group, KundeninfoGruppe parentGroup)
        {
            KundeninfoGruppe copyGroup = new KundeninfoGruppe
            {
                Id = 0,
                ParentId = 0,
                Parent = parentGroup,
                Bezeichnung = group.Bezeichnung,
                Summieren = group.Summieren,
                FormatSummierung = group.FormatSummierung,
                Sortindex = 0,
                Geloescht = group.Geloescht
            };
            // Deleted values are left out, and each copy gets its position among the copied ones.
            // Example: values A, deleted B and C give copies with Sortindex 0 and 1.
            foreach(KundeninfoWert v in group.Values)
            {
                if(!v.Geloescht)
                {
                    KundeninfoWert copyValue = v.Copy();
                    copyValue.KundeninfoGruppe = copyGroup;
                    copyGroup.Values.Add(copyValue);
                    copyValue.Sortindex = copyGroup.Values.IndexOf(copyValue);
                }
            }
            // Flags the list as loaded once it has been filled here; ChildsLoaded below does the
            // same for Childs.
            copyGroup.ValuesLoaded = true;

            // Deleted child groups are skipped, and copied children keep Sortindex 0 until
            // ResortChildsSortIdx is called.
            foreach(KundeninfoGruppe g in group.Childs)
            {
                if(!g.Geloescht)
                {
                    KundeninfoGruppe c = this.Copy(g, copyGroup);
                    copyGroup.Childs.Add(c);
                }
            }
            copyGroup.ChildsLoaded = true;
            return copyGroup;
        }
        /// <summary>
        /// Numbers the children by list position, so three children get 0, 1 and 2; deleted ones
        /// still in the list are numbered too.
        /// </summary>
        public void ResortChildsSortIdx()
        {
            foreach(KundeninfoGruppe group in this.Childs)
            {
                group.Sortindex = this.Childs.IndexOf(group);
            }
        }
        /// <summary>
        /// Numbers the values the same way, by their position in Values.
        /// </summary>
        public void ResortValuesSortIdx()
        {
            foreach(KundeninfoWert value in this.Values)
            {
                value.Sortindex = this.Values.IndexOf(value);
            }
        }
        /// <summary>
        /// Soft-deletes the whole subtree. It sets Geloescht on this group, on each value and its
        /// SyncInformation, and recursively on child groups, but removes nothing from the lists.
        /// </summary>
        public void Delete()
        {
            this.Geloescht = true;
            foreach (KundeninfoWert v in this.Values)
            {
                v.Geloescht = true;
                if(v.SyncInformation != null)
                {
                    v.SyncInformation.Geloescht = true;
                }
            }
            foreach (KundeninfoGruppe g in this.Childs)
            {
                g.Delete();
            }
        }
        #endregion Methods
    }
}
