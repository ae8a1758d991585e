/*
 * Provides a Windows Forms editor for the tax obligations of a person and, for natural persons, of
 * the spouse. SetPerson or ReloadSteuern loads the StichtagZuordnung links of both persons.
 * Display then groups them into SteuerpflichtDisplay rows, one per SelectableSteuerarten kind and
 * exact start/end date pair. The grid lists these rows, and the text boxes plus the nested
 * EditSteuerpflichtControl edit the selected row. Row edits change the in-memory links of person
 * and spouse directly by adding, soft-deleting or dropping them. Only Save writes them to the
 * database, walking both persons' links; ValidSettings collects per-row errors separately, and
 * Save performs no validation itself.
 */
using Vallalia;
namespace DrariRia.Controls.Edit
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Linq;
    using C1.Win.C1FlexGrid;
    using Vallalia.Common.Controls;
    using Vallalia.ComponentModel;
    using Vallalia.Data;
    using Vallalia.Steuern;
    using DrariRia;
    using Vallalia.Properties;

    /// <summary>
    /// Steuerelement für die Eingabe der Steuer-Id und Steuerpflichten einer Person in die Stammdaten
    /// </summary>
    [DesignerCategory("UserControl")]
    [Description("Steuerelement für Eingabe der Steuer-Id und Steuerpflichten einer Person in die Stammdaten")]
    internal class EditPersonSteuernControl : EditBaseControl
    {
        #region Enum

        /// <summary>
        /// Who a row's Steuerpflicht is linked to; Beide means the person and the spouse both hold
        /// a live link to it. The numeric values matter, because CompareTo falls back to them when
        /// ordering None against Ehegatte.
        /// </summary>
        enum SteuerZuordnung
        {
            None = 0,
            Person = 1,
            Ehegatte = 2,
            Beide = 3
        }

        #endregion

        #region SteuerpflichtDisplay

        /// <summary>
        /// One grid row: a SelectableSteuerarten kind, a validity period and the Steuerpflicht
        /// objects of that kind which the person or spouse link with exactly that period. It is
        /// bound both to the grid (via bindList) and to the date text boxes (via
        /// stichBindingSource), and it edits the persons' link lists in place rather than holding
        /// copies.
        /// </summary>
        sealed class SteuerpflichtDisplay : INotifyPropertyChanged, IComparable<SteuerpflichtDisplay>
        {
            readonly Person person;
            readonly SelectableSteuerarten steuerArt;
            /// <summary>
            /// One Steuerpflicht per Steuerart of the row's kind; null until SetSteuerpflichtenList
            /// or CreateSteuerpflichten has run.
            /// </summary>
            List<Steuerpflicht> steuerpflichten;
            /// <summary>
            /// The entry whose Steuerart equals steuerArt.EditableSteuerart; its links decide
            /// Zuordnung, and its edits are copied to every other entry of the row.
            /// </summary>
            Steuerpflicht editableSteuerpflicht;
            /// <summary>
            /// Row period, always kept date-only so that the exact comparison with the links'
            /// GueltigAb.Date/GueltigBis.Date in GetSteuerpflichten and ExistsValidSteuerpflicht
            /// works; open ends are DateTime.MinValue and DateTime.MaxValue.Date.
            /// </summary>
            DateTime gueltigAb;
            DateTime gueltigBis;

            /// <summary>
            /// Builds an unlinked row with an open period; its list stays null until
            /// CreateSteuerpflichten is called, which is what SteuerpflichtAdd does right after.
            /// </summary>
            internal SteuerpflichtDisplay(Person person, SelectableSteuerarten steuerArt)
                : this(person, steuerArt, null, DateTime.MinValue, DateTime.MaxValue)
            {
            }

            /// <summary>
            /// Constructor for rows of existing links: with personToSearchSteuerpflichten given, it
            /// gathers that person's links whose dates equal the given period exactly. The
            /// gathering can call AddSteuerpflichten on that person when the kind's set is
            /// incomplete (see GetSteuerpflichten). The editable entry stays null when no gathered
            /// entry has the editable Steuerart.
            /// </summary>
            internal SteuerpflichtDisplay(Person person, SelectableSteuerarten steuerArt, Person personToSearchSteuerpflichten, DateTime gueltigAb, DateTime gueltigBis)
            {
                this.person = person;
                this.steuerArt = steuerArt;
                this.gueltigAb = gueltigAb.Date;
                this.gueltigBis = gueltigBis.Date;
                if (personToSearchSteuerpflichten != null)
                {
                    this.SetSteuerpflichtenList(personToSearchSteuerpflichten);
                }
            }

            /// <summary>
            /// Spouse read live from the natural person's data on each access; null for a juristic
            /// person, so every caller checks it before use.
            /// </summary>
            internal NatuerlichePerson Ehegatte
            {
                get
                {
                    NatuerlichePerson personNatuerlich = this.person as NatuerlichePerson;
                    if (personNatuerlich != null)
                    {
                        return personNatuerlich.Daten.Eigenschaft.Ehegatte;
                    }
                    return null;
                }
            }

            public SelectableSteuerarten Steuerart
            {
                get
                {
                    return this.steuerArt;
                }
            }

            [DisplayName("Gültig ab")]
            [TypeConverter(typeof(DateConverter))]
            public DateTime GueltigAb
            {
                get
                {
                    return this.gueltigAb;
                }
                set
                {
                    // Time part dropped first, so setting the same day with another time of day is
                    // not treated as a change.
                    value = value.Date;
                    if (this.gueltigAb != value)
                    {
                        this.gueltigAb = value;
                        // Moves all links of this row to the new start before listeners are told,
                        // so the links and the displayed period never disagree.
                        this.SetStichtagDaten();
                        this.OnPropertyChanged("GueltigAb");
                    }
                }
            }

            [DisplayName("Gültig bis")]
            [TypeConverter(typeof(DateConverter))]
            public DateTime GueltigBis
            {
                get
                {
                    return this.gueltigBis;
                }
                set
                {
                    // MinValue is taken as an open end and stored as MaxValue, the form that
                    // bindingGueltig_Format and OwnerDrawCell show as empty. E.g. MinValue becomes
                    // DateTime.MaxValue.Date, 31.12.9999.
                    if (value == DateTime.MinValue)
                    {
                        value = DateTime.MaxValue;
                    }
                    value = value.Date;
                    if (this.gueltigBis != value)
                    {
                        this.gueltigBis = value;
                        this.SetStichtagDaten();
                        this.OnPropertyChanged("GueltigBis");
                    }
                }
            }

            [DisplayName("Steuernummer")]
            public string StNr
            {
                get
                {
                    // Reads and writes the editable entry only; copying a change to the other
                    // entries is left to editableSteuerpflicht_PropertyChanged.
                    return this.editableSteuerpflicht.StNr;
                }
                set
                {
                    this.editableSteuerpflicht.StNr = value;
                    this.OnPropertyChanged("StNr");
                }
            }

            [DisplayName("Finanzamt")]
            public Finanzamt FA
            {
                get
                {
                    return this.editableSteuerpflicht.FA;
                }
                set
                {
                    this.editableSteuerpflicht.FA = value;
                    this.OnPropertyChanged("FA");
                }
            }

            internal Steuerpflicht EditableSteuerpflicht
            {
                get
                {
                    return this.editableSteuerpflicht;
                }
            }

            internal List<Steuerpflicht> Steuerpflichten
            {
                get
                {
                    return this.steuerpflichten;
                }
            }

            /// <summary>
            /// Persons, person first and then spouse, holding a non-deleted link to the editable
            /// entry; FindSteuer is called with withGeloescht false, so soft-deleted links do not
            /// count.
            /// </summary>
            List<Person> SteuerZuordnungen
            {
                get
                {
                    List<Person> list = new List<Person>();
                    if (this.FindSteuer(false, this.person) != null)
                    {
                        list.Add(this.person);
                    }
                    if (this.Ehegatte != null && this.FindSteuer(false, this.Ehegatte) != null)
                    {
                        list.Add(this.Ehegatte);
                    }
                    return list;
                }
            }

            [DisplayName("Zuordnung")]
            [Description("Zu wem die Steuerpflicht gehört.")]
            public SteuerZuordnung Zuordnung
            {
                get
                {
                    // Derived on every read from the links, never stored: person and spouse both
                    // linked gives Beide, only the spouse gives Ehegatte, only the person gives
                    // Person. Without a spouse, only Person or None can result.
                    List<Person> szs = this.SteuerZuordnungen;
                    if (this.Ehegatte != null)
                    {
                        if (szs.Contains(this.Ehegatte) && szs.Contains(this.person))
                        {
                            return SteuerZuordnung.Beide;
                        }
                        else if (szs.Contains(this.Ehegatte))
                        {
                            return SteuerZuordnung.Ehegatte;
                        }
                    }
                    if (szs.Contains(this.person))
                    {
                        return SteuerZuordnung.Person;
                    }
                    return SteuerZuordnung.None;
                }
                set
                {
                    // Acts only on a real change. Person links the person and unlinks the spouse,
                    // Ehegatte does the reverse, Beide links both without removing anything, and
                    // None unlinks both. With no spouse, the spouse side of SetSteuer receives
                    // null and is skipped.
                    if (this.Zuordnung != value)
                    {
                        switch (value)
                        {
                            case SteuerZuordnung.None:
                                this.RemoveSteuer();
                                break;
                            case SteuerZuordnung.Person:
                                this.SetSteuer(this.person, this.Ehegatte);
                                break;
                            case SteuerZuordnung.Ehegatte:
                                this.SetSteuer(this.Ehegatte, this.person);
                                break;
                            case SteuerZuordnung.Beide:
                                this.SetSteuer(this.person, null);
                                this.SetSteuer(this.Ehegatte, null);
                                break;
                        }
                    }
                }
            }

            /// <summary>
            /// Runs when the editable entry raises PropertyChanged. It copies that entry's fields
            /// onto every other entry of the row through AssignSteuerpflicht. It then raises the
            /// same property name from the row so that the grid and the bound boxes refresh.
            /// </summary>
            void editableSteuerpflicht_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                Steuerpflicht changedSt = (Steuerpflicht)sender;
                for (Int32 idx = 0; idx < this.Steuerpflichten.Count; idx++)
                {
                    Steuerpflicht st = this.Steuerpflichten[idx];
                    if (st != this.EditableSteuerpflicht)
                    {
                        this.AssignSteuerpflicht(st, changedSt);
                        this.Steuerpflichten[idx] = st;
                    }
                }
                this.OnPropertyChanged(e.PropertyName);
            }

            /// <summary>
            /// Applies the row period to the links of every assigned person for every entry of the
            /// row, not only the editable one; links of an unassigned person are left untouched.
            /// </summary>
            void SetStichtagDaten()
            {
                foreach (Person pers in this.SteuerZuordnungen)
                {
                    foreach (Steuerpflicht st in this.Steuerpflichten)
                    {
                        StichtagZuordnung<Steuerpflicht> sp = this.FindSteuer(false, pers, st);
                        if (sp != null)
                        {
                            sp.GueltigAb = this.gueltigAb;
                            sp.GueltigBis = this.gueltigBis;
                        }
                    }
                }
            }

            /// <summary>
            /// Copies the user-editable fields from get onto set and marks set Changed so that Save
            /// writes it; Steuerart and Id are not copied, so each entry keeps its own kind and
            /// record.
            /// </summary>
            void AssignSteuerpflicht(Steuerpflicht set, Steuerpflicht get)
            {
                set.FA = get.FA;
                set.FinSbName = get.FinSbName;
                set.FinSbTel = get.FinSbTel;
                set.Gemeinde = get.Gemeinde;
                set.Grosskunde = get.Grosskunde;
                set.Kassenzeichen = get.Kassenzeichen;
                set.StNr = get.StNr;
                set.Changed = true;
            }

            /// <summary>
            /// Collects the Steuerpflicht of each live link of pers whose Steuerart belongs to the
            /// row's kind and whose dates equal the row period exactly. E.g. a row for
            /// 01.01.2020–31.12.2020 ignores a link for 01.01.2020–30.06.2020 of the same
            /// Steuerart.
            /// </summary>
            List<Steuerpflicht> GetSteuerpflichten(Person pers)
            {
                List<Steuerarten> es = new List<Steuerarten>();
                List<Steuerpflicht> steuerpflichten = new List<Steuerpflicht>();
                foreach (StichtagZuordnung<Steuerpflicht> st in pers.Steuerpflichten)
                {
                    if (!st.Geloescht && st.Eigenschaft != null && !st.Eigenschaft.Geloescht)
                    {
                        if (this.Steuerart.SteuerArten.Contains(st.Eigenschaft.Steuerart))
                        {
                            if (st.GueltigAb.Date == this.gueltigAb)
                            {
                                if (st.GueltigBis.Date == this.gueltigBis)
                                {
                                    steuerpflichten.Add(st.Eigenschaft);
                                    es.Add(st.Eigenschaft.Steuerart);
                                }
                            }
                        }
                    }
                }
                // An empty result is returned as it is; only a partly present set is completed.
                if (es.Count > 0)
                {
                    // Falls für die Steuerart zu wenige Steuerpflicht-Objekte vorhanden sind,
                    // die fehlenden anlegen.
                    if (es.Count < this.Steuerart.SteuerArten.Count)
                    {
                        // Each missing Steuerart is created as a new link of pers with the row
                        // period and receives the field values of the first found entry. The
                        // search is then repeated so the returned list holds the new objects as
                        // well.
                        bool add = false;
                        Steuerpflicht sps = steuerpflichten[0];
                        foreach (Steuerarten steuerArt in this.Steuerart.SteuerArten)
                        {
                            if (!es.Contains(steuerArt))
                            {
                                Steuerpflicht sp = this.CreateSteuerpflicht(pers, steuerArt, this.gueltigAb, this.gueltigBis);
                                this.AssignSteuerpflicht(sp, sps);
                                add = true;
                            }
                        }
                        if (add)
                        {
                            return this.GetSteuerpflichten(pers);
                        }
                    }
                }
                return steuerpflichten;
            }

            /// <summary>
            /// Unhooks the previous editable entry first, so a rebuild never leaves a handler on an
            /// object that is no longer the row's editable one. It then hooks the first entry whose
            /// Steuerart is the editable one.
            /// </summary>
            void SetSteuerpflichtenList(Person person)
            {
                if (this.editableSteuerpflicht != null)
                {
                    this.editableSteuerpflicht.PropertyChanged -= new PropertyChangedEventHandler(this.editableSteuerpflicht_PropertyChanged);
                }
                this.steuerpflichten = this.GetSteuerpflichten(person);
                foreach (Steuerpflicht st in this.Steuerpflichten)
                {
                    if (st.Steuerart == this.steuerArt.EditableSteuerart)
                    {
                        this.editableSteuerpflicht = st;
                        this.editableSteuerpflicht.PropertyChanged += new PropertyChangedEventHandler(this.editableSteuerpflicht_PropertyChanged);
                        break;
                    }
                }
            }

            /// <summary>
            /// Starts a row from scratch: one new Steuerpflicht per Steuerart of the kind, each
            /// linked to pers at once with the given period cut to dates. The old editable entry is
            /// unhooked before the list is replaced, and the new editable one is hooked afterwards.
            /// </summary>
            internal void CreateSteuerpflichten(Person pers, DateTime gueltigAb, DateTime gueltigBis)
            {
                this.gueltigAb = gueltigAb.Date;
                this.gueltigBis = gueltigBis.Date;
                if (this.editableSteuerpflicht != null)
                {
                    this.editableSteuerpflicht.PropertyChanged -= new PropertyChangedEventHandler(this.editableSteuerpflicht_PropertyChanged);
                }
                this.steuerpflichten = new List<Steuerpflicht>();
                foreach (Steuerarten steuerArt in this.Steuerart.SteuerArten)
                {
                    this.steuerpflichten.Add(this.CreateSteuerpflicht(pers, steuerArt, gueltigAb.Date, gueltigBis.Date));
                }
                foreach (Steuerpflicht st in this.Steuerpflichten)
                {
                    if (st.Steuerart == this.steuerArt.EditableSteuerart)
                    {
                        this.editableSteuerpflicht = st;
                        this.editableSteuerpflicht.PropertyChanged += new PropertyChangedEventHandler(this.editableSteuerpflicht_PropertyChanged);
                        break;
                    }
                }
            }

            /// <summary>
            /// The new Steuerpflicht is attached to pers immediately, so the person's link list
            /// already holds it before anything is saved.
            /// </summary>
            Steuerpflicht CreateSteuerpflicht(Person pers, Steuerarten steuerArt, DateTime gueltigAb, DateTime gueltigBis)
            {
                Steuerpflicht sp = new Steuerpflicht();
                sp.Steuerart = steuerArt;
                pers.AddSteuerpflichten(sp, gueltigAb, gueltigBis);
                return sp;
            }

            /// <summary>
            /// Unlinks every entry of the row from person and spouse; when there is no spouse,
            /// SetSteuer skips the null argument.
            /// </summary>
            internal void RemoveSteuer()
            {
                this.SetSteuer(null, this.person);
                this.SetSteuer(null, this.Ehegatte);
            }

            /// <summary>
            /// Unlinks pRemove and then links pAdd, for every entry of the row; either argument may
            /// be null to skip that half, which is how RemoveSteuer and the Beide case use it.
            /// </summary>
            void SetSteuer(Person pAdd, Person pRemove)
            {
                if (pRemove != null)
                {
                    foreach (Steuerpflicht st in this.Steuerpflichten)
                    {
                        StichtagZuordnung<Steuerpflicht> sp = this.FindSteuer(false, pRemove, st);
                        if (sp != null)
                        {
                            // A link with Id 0 has never been saved and is simply dropped. A saved
                            // link is only flagged Geloescht, so that Save can still find it and
                            // delete its database record.
                            if (sp.Id == 0)
                            {
                                pRemove.Steuerpflichten.Remove(sp);
                            }
                            else
                            {
                                sp.Geloescht = true;
                            }
                        }
                    }
                }

                if (pAdd != null)
                {
                    foreach (Steuerpflicht st in this.Steuerpflichten)
                    {
                        // With withGeloescht true, a deleted link that was never saved is found as
                        // well. If there is no link, a new one is added unless pAdd already holds
                        // a live link of the same Steuerart with exactly this period. A found link
                        // gets the row period and is undeleted, again only if no such live link
                        // exists.
                        StichtagZuordnung<Steuerpflicht> sp = this.FindSteuer(true, pAdd, st);
                        if (sp == null)
                        {
                            if (!this.ExistsValidSteuerpflicht(pAdd, st.Steuerart))
                            {
                                pAdd.AddSteuerpflichten(st, this.gueltigAb, this.gueltigBis);
                            }
                        }
                        else if (!this.ExistsValidSteuerpflicht(pAdd, st.Steuerart))
                        {
                            sp.GueltigAb = this.gueltigAb;
                            sp.GueltigBis = this.gueltigBis;
                            sp.Geloescht = false;
                        }
                    }
                }
            }

            /// <summary>
            /// Looks up the link of pers to the row's editable entry.
            /// </summary>
            StichtagZuordnung<Steuerpflicht> FindSteuer(Boolean withGeloescht, Person pers)
            {
                return this.FindSteuer(withGeloescht, pers, this.editableSteuerpflicht);
            }

            /// <summary>
            /// Finds the first link of pers pointing to steuerpflicht, either the same object or,
            /// for saved ones, the same positive Id. withGeloescht false skips any link that is
            /// deleted or whose Steuerpflicht is deleted. true skips those only when the link is
            /// already saved, so Id is not 0.
            /// </summary>
            StichtagZuordnung<Steuerpflicht> FindSteuer(Boolean withGeloescht, Person pers, Steuerpflicht steuerpflicht)
            {
                Predicate<StichtagZuordnung<Steuerpflicht>> pred = delegate(StichtagZuordnung<Steuerpflicht> item)
                {
                    if (!withGeloescht)
                    {
                        if (item.Geloescht || item.Eigenschaft.Geloescht)
                        {
                            return false;
                        }
                    }
                    if (withGeloescht)
                    {
                        if (item.Geloescht || item.Eigenschaft.Geloescht)
                        {
                            if (item.Id != 0)
                            {
                                return false;
                            }
                        }
                    }
                    return item.Eigenschaft == steuerpflicht
                        || (steuerpflicht.Id > 0 && item.Eigenschaft.Id == steuerpflicht.Id);
                };
                return pers.Steuerpflichten.Find(pred);
            }

            /// <summary>
            /// True if pers has a live link of steuerart whose dates equal the row period exactly;
            /// a link for an overlapping but different period does not count.
            /// </summary>
            Boolean ExistsValidSteuerpflicht(Person pers, Steuerarten steuerart)
            {
                Predicate<StichtagZuordnung<Steuerpflicht>> pred = delegate(StichtagZuordnung<Steuerpflicht> item)
                {
                    if (item.Geloescht || item.Eigenschaft.Geloescht)
                    {
                        return false;
                    }
                    if (item.GueltigAb.Date != this.gueltigAb || item.GueltigBis.Date != this.gueltigBis)
                    {
                        return false;
                    }
                    return item.Eigenschaft.Steuerart == steuerart;
                };
                return pers.Steuerpflichten.Exists(pred);
            }

            /// <summary>
            /// True when the period is reversed, e.g. ab 01.07.2021 and bis 30.06.2021, or when the
            /// detailed check finds a clash with another row.
            /// </summary>
            internal Boolean InValidGueltigkeit()
            {
                if (this.gueltigBis < this.gueltigAb)
                {
                    return true;
                }
                return this.InValidGueltigkeit(this.gueltigAb, this.gueltigBis);
            }

            /// <summary>
            /// Checks the period against rows built from the other live links of the same Steuerart
            /// held by the person or the spouse. Unassigned rows, and kinds with no
            /// SelectableSteuerarten for the person's type, are never invalid. A period whose start
            /// equals its end always is.
            /// </summary>
            Boolean InValidGueltigkeit(DateTime checkAb, DateTime checkBis)
            {
                SelectableSteuerarten selSteuerArt;
                SteuerZuordnung zuord = this.Zuordnung;
                if (zuord == SteuerZuordnung.None)
                {
                    return false;
                }
                if (!SelectableSteuerarten.TryGetSelectable(this.EditableSteuerpflicht.Steuerart, this.person.GetType(), out selSteuerArt))
                {
                    return false;
                }
                checkAb = checkAb.Date;
                checkBis = checkBis.Date;
                if (checkAb == checkBis)
                {
                    return true;
                }

                // personCheck is read by the delegate only when it runs, so it must be set before
                // each Exists call below; the temporary row built inside the delegate searches
                // that person's links.
                Person personCheck = null;
                Predicate<StichtagZuordnung<Steuerpflicht>> pred = delegate(StichtagZuordnung<Steuerpflicht> item)
                {
                    if (item.Geloescht || item.Eigenschaft.Geloescht)
                    {
                        return false;
                    }
                    if (item.Eigenschaft.Steuerart != this.EditableSteuerpflicht.Steuerart)
                    {
                        return false;
                    }
                    // Links to this row's own entries are skipped, so the row is never compared
                    // with itself.
                    if (this.steuerpflichten.Contains(item.Eigenschaft))
                    {
                        return false;
                    }
                    // Builds the other row for that link's period to learn its assignment. Like
                    // any row built with a search person, this can complete missing entries on
                    // that person.
                    SteuerpflichtDisplay sv = new SteuerpflichtDisplay(this.person, selSteuerArt, personCheck, item.GueltigAb, item.GueltigBis);
                    if(sv.EditableSteuerpflicht == null)
                    {
                        return false;
                    }
                    SteuerZuordnung szOrg = sv.Zuordnung;
                    // Only rows sharing a holder can clash: the same assignment, or either side
                    // Beide. E.g. a Person row never clashes with an Ehegatte row.
                    if (szOrg == zuord || szOrg == SteuerZuordnung.Beide || zuord == SteuerZuordnung.Beide)
                    {
                        if (sv.EditableSteuerpflicht != this.EditableSteuerpflicht)
                        {
                            // The four tests together detect any overlap of the two closed
                            // intervals, ends included. E.g. an existing 01.01.2020–31.12.2020
                            // against a new 31.12.2020–open matches the first test, because
                            // 31.12.2020 lies inside the existing range.
                            DateTime sfAb = item.GueltigAb.Date;
                            DateTime sfBis = item.GueltigBis.Date;
                            // innerhalb des Gültigkeit ist bereits aktive Steuerpflicht vorhanden...
                            if (sfAb <= checkAb && sfBis >= checkAb)
                            {
                                return true;
                            }
                            if (sfAb <= checkBis && sfBis >= checkBis)
                            {
                                return true;
                            }
                            if (checkAb <= sfAb && checkBis >= sfAb)
                            {
                                return true;
                            }
                            if (checkAb <= sfBis && checkBis >= sfBis)
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                };
                // Person first, then spouse; the first clash found ends the search.
                personCheck = this.person;
                if (this.person.Steuerpflichten.Exists(pred))
                {
                    return true;
                }
                if(this.Ehegatte != null)
                {
                    personCheck = this.Ehegatte;
                    if (this.Ehegatte.Steuerpflichten.Exists(pred))
                    {
                        return true;
                    }
                }
                return false;
            }

            #region INotifyPropertyChanged

            public event PropertyChangedEventHandler PropertyChanged;

            void OnPropertyChanged(String propertyName)
            {
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            #endregion // INotifyPropertyChanged

            #region IComparable<SteuerpflichtDisplay> Members

            /// <summary>
            /// Orders rows by the kind's LfdNr, then start, then end, then assignment in the order
            /// Person, Beide, None, Ehegatte; the last two follow the enum values 0 and 2. E.g. two
            /// Einkommensteuer rows (100) with the same period put the Person row above the
            /// Ehegatte row.
            /// </summary>
            public int CompareTo(SteuerpflichtDisplay other)
            {
                Int32 ret = this.Steuerart.LfdNr.CompareTo(other.Steuerart.LfdNr);
                if (ret == 0)
                {
                    ret = this.GueltigAb.CompareTo(other.GueltigAb);
                }
                if (ret == 0)
                {
                    ret = this.GueltigBis.CompareTo(other.GueltigBis);
                }
                if (ret == 0)
                {
                    SteuerZuordnung sz = this.Zuordnung;
                    SteuerZuordnung szOth = other.Zuordnung;
                    if (sz == szOth)
                    {
                        return 0;
                    }
                    if (sz == SteuerZuordnung.Person)
                    {
                        return -1;
                    }
                    if (szOth == SteuerZuordnung.Person)
                    {
                        return 1;
                    }
                    if (sz == SteuerZuordnung.Beide)
                    {
                        return -1;
                    }
                    if (szOth == SteuerZuordnung.Beide)
                    {
                        return 1;
                    }
                    ret = sz.CompareTo(szOth);
                }
                return ret;
            }
            #endregion // IComparable<SteuerpflichtDisplay> Members
        }

        #endregion // SteuerpflichtDisplay class

        #region SelectableSteuerarten struct

        /// <summary>
        /// A tax kind offered for one person type: the menu text, the Steuerart edited in the
        /// detail area and the full set of Steuerart a row of this kind holds. Identity is LfdNr
        /// alone, which is unique in the static table.
        /// </summary>
        struct SelectableSteuerarten : IEquatable<SelectableSteuerarten>
        {
            readonly Int32 lfdNr;
            readonly String bezeichnung;
            readonly Type personType;
            readonly Steuerarten editableSteuerart;
            readonly System.Collections.ObjectModel.ReadOnlyCollection<Steuerarten> steuerArten;
            /// <summary>
            /// Hash fixed to lfdNr, so it agrees with Equals, which also compares only lfdNr.
            /// </summary>
            readonly Int32 hashCode;

            private SelectableSteuerarten(Int32 lfdNr, String bezeichnung, Type personType, Steuerarten editableSteuerart, IEnumerable<Steuerarten> steuerArten)
            {
                this.lfdNr = lfdNr;
                this.bezeichnung = bezeichnung;
                this.personType = personType;
                this.editableSteuerart = editableSteuerart;
                // The passed sequence is copied into a new list behind a read-only wrapper, so
                // later changes to the caller's sequence do not reach the struct.
                this.steuerArten = new System.Collections.ObjectModel.ReadOnlyCollection<Steuerarten>(new List<Steuerarten>(steuerArten));
                this.hashCode = lfdNr;
            }

            public Int32 LfdNr
            {
                get
                {
                    return this.lfdNr;
                }
            }

            public String Bezeichnung
            {
                get
                {
                    return this.bezeichnung;
                }
            }

            public Type PersonType
            {
                get
                {
                    return this.personType;
                }
            }

            public Steuerarten EditableSteuerart
            {
                get
                {
                    return this.editableSteuerart;
                }
            }

            public System.Collections.ObjectModel.ReadOnlyCollection<Steuerarten> SteuerArten
            {
                get
                {
                    return this.steuerArten;
                }
            }

            public override String ToString()
            {
                return this.Bezeichnung;
            }

            public override Int32 GetHashCode()
            {
                return this.hashCode;
            }

            public override Boolean Equals(Object obj)
            {
                return obj is SelectableSteuerarten && this.Equals((SelectableSteuerarten)obj);
            }

            #region IEquatable<SelectableSteuerarten> Members

            /// <summary>
            /// Two instances with the same LfdNr are equal even if other fields differ;
            /// ExistsSteuerpflicht relies on == to find rows of the same kind.
            /// </summary>
            public Boolean Equals(SelectableSteuerarten other)
            {
                return this.lfdNr == other.lfdNr;
            }

            public static Boolean operator ==(SelectableSteuerarten a, SelectableSteuerarten b)
            {
                return a.Equals(b);
            }

            public static Boolean operator !=(SelectableSteuerarten a, SelectableSteuerarten b)
            {
                return !a.Equals(b);
            }
            #endregion // IEquatable<SelectableSteuerarten> Members

            #region static

            /// <summary>
            /// Shared table, built once by the static constructor and only read afterwards.
            /// </summary>
            static readonly List<SelectableSteuerarten> list;

            static SelectableSteuerarten()
            {
                list = new List<SelectableSteuerarten>();

                Type personType;

                // Natural persons: LfdNr 100 to 110, each kind holding exactly one Steuerart,
                // which is also its editable one.
                personType = typeof(NatuerlichePerson);
                SelectableSteuerarten einkommensteuer = new SelectableSteuerarten(100, "Einkommensteuer", personType, Steuerarten.Einkommensteuer, new Steuerarten[] { Steuerarten.Einkommensteuer});
                SelectableSteuerarten einkommensteuerZusammenveranlagung = new SelectableSteuerarten(101, "Einkommensteuer Zusammenveranlagung", personType, Steuerarten.EinkommensteuerZusammenveranlagung, new Steuerarten[] { Steuerarten.EinkommensteuerZusammenveranlagung});
                SelectableSteuerarten betriebssteuer = new SelectableSteuerarten(102, "Betriebssteuer", personType, Steuerarten.Betriebssteuer, new Steuerarten[] { Steuerarten.Betriebssteuer});
                SelectableSteuerarten betriebssteuerInsolvenz = new SelectableSteuerarten(103, "Betriebssteuer-Insolvenz", personType, Steuerarten.BetriebssteuerInsolvenz, new Steuerarten[] { Steuerarten.BetriebssteuerInsolvenz});
                SelectableSteuerarten gewerbesteuer = new SelectableSteuerarten(104, "Gewerbesteuer", personType, Steuerarten.Gewerbesteuer, new Steuerarten[] { Steuerarten.Gewerbesteuer});
                SelectableSteuerarten koerperschaftsteuer = new SelectableSteuerarten(105, "Körperschaftsteuer", personType, Steuerarten.Koerperschaftsteuer, new Steuerarten[] { Steuerarten.Koerperschaftsteuer});
                SelectableSteuerarten umsatzsteuer = new SelectableSteuerarten(106, "Umsatzsteuer", personType, Steuerarten.Umsatzsteuer, new Steuerarten[] { Steuerarten.Umsatzsteuer});
                SelectableSteuerarten erbschaftsteuer = new SelectableSteuerarten(107, "Erbschaftsteuer", personType, Steuerarten.Erbschaftsteuer, new Steuerarten[] { Steuerarten.Erbschaftsteuer});
                SelectableSteuerarten grundsteuer = new SelectableSteuerarten(108, "Grundsteuer", personType, Steuerarten.Grundsteuer, new Steuerarten[] { Steuerarten.Grundsteuer});
                SelectableSteuerarten lohnsteuer = new SelectableSteuerarten(109, "Lohnsteuer", personType, Steuerarten.Lohnsteuer, new Steuerarten[] { Steuerarten.Lohnsteuer});
                SelectableSteuerarten beteiligung = new SelectableSteuerarten(110, "Beteiligung", personType, Steuerarten.Beteiligung, new Steuerarten[] { Steuerarten.Beteiligung});

                list.AddRange(new SelectableSteuerarten[] {
                    einkommensteuer, einkommensteuerZusammenveranlagung, betriebssteuer, betriebssteuerInsolvenz,
                    gewerbesteuer, koerperschaftsteuer, umsatzsteuer, erbschaftsteuer, grundsteuer, lohnsteuer, beteiligung});
 
                // Juristic persons: LfdNr 200 to 207, the same kinds except Einkommensteuer,
                // EinkommensteuerZusammenveranlagung and Beteiligung.
                personType = typeof(JuristischePerson);
                SelectableSteuerarten betriebssteuerJP = new SelectableSteuerarten(200, "Betriebssteuer", personType, Steuerarten.Betriebssteuer, new Steuerarten[] { Steuerarten.Betriebssteuer});
                SelectableSteuerarten betriebssteuerInsolvenzJP = new SelectableSteuerarten(201, "Betriebssteuer-Insolvenz", personType, Steuerarten.BetriebssteuerInsolvenz, new Steuerarten[] { Steuerarten.BetriebssteuerInsolvenz});
                SelectableSteuerarten gewerbesteuerJP = new SelectableSteuerarten(202, "Gewerbesteuer", personType, Steuerarten.Gewerbesteuer, new Steuerarten[] { Steuerarten.Gewerbesteuer});
                SelectableSteuerarten umsatzsteuerJP = new SelectableSteuerarten(203, "Umsatzsteuer", personType, Steuerarten.Umsatzsteuer, new Steuerarten[] { Steuerarten.Umsatzsteuer});
                SelectableSteuerarten koerperschaftsteuerJP = new SelectableSteuerarten(204, "Körperschaftsteuer", personType, Steuerarten.Koerperschaftsteuer, new Steuerarten[] { Steuerarten.Koerperschaftsteuer});
                SelectableSteuerarten erbschaftsteuerJP = new SelectableSteuerarten(205, "Erbschaftsteuer", personType, Steuerarten.Erbschaftsteuer, new Steuerarten[] { Steuerarten.Erbschaftsteuer});
                SelectableSteuerarten grundsteuerJP = new SelectableSteuerarten(206, "Grundsteuer", personType, Steuerarten.Grundsteuer, new Steuerarten[] { Steuerarten.Grundsteuer});
                SelectableSteuerarten lohnsteuerJP = new SelectableSteuerarten(207, "Lohnsteuer", personType, Steuerarten.Lohnsteuer, new Steuerarten[] { Steuerarten.Lohnsteuer});

                list.AddRange(new SelectableSteuerarten[] {
                    betriebssteuerJP, betriebssteuerInsolvenzJP, gewerbesteuerJP, umsatzsteuerJP, koerperschaftsteuerJP, erbschaftsteuerJP, grundsteuerJP, lohnsteuerJP});
            }

            /// <summary>
            /// Returns the entries whose PersonType equals the given type exactly, in table order;
            /// a derived type finds nothing, because Type objects are compared for equality.
            /// </summary>
            internal static List<SelectableSteuerarten> GetSteuerarten(Type personType)
            {
                List<SelectableSteuerarten> ssaL = new List<SelectableSteuerarten>();
                foreach (SelectableSteuerarten ssa in list)
                {
                    if (ssa.PersonType == personType)
                    {
                        ssaL.Add(ssa);
                    }
                }
                return ssaL;
            }

            /// <summary>
            /// Returns the first entry for personType whose set contains steuerart. On failure
            /// itemRet is default(SelectableSteuerarten), with LfdNr 0 and null members, so callers
            /// must check the return value.
            /// </summary>
            internal static Boolean TryGetSelectable(Steuerarten steuerart, Type personType, out SelectableSteuerarten itemRet)
            {
                foreach (SelectableSteuerarten ssa in list)
                {
                    if (ssa.PersonType == personType)
                    {
                        if (ssa.SteuerArten.Contains(steuerart))
                        {
                            itemRet = ssa;
                            return true;
                        }
                    }
                }
                itemRet = new SelectableSteuerarten();
                return false;
            }
            #endregion // static

        }

        #endregion // SelectableSteuerarten

        #region Eigenschaften/Felder

        Person person;
        NatuerlichePerson personNatuerlich;
        JuristischePerson personJuristisch;
        Steuerarten steuerArt;
        /// <summary>
        /// Rows shown in the grid; assigned as the grid's DataSource in the constructor.
        /// </summary>
        readonly BindingListView<SteuerpflichtDisplay> bindList;
        /// <summary>
        /// Per-row error text for the error column, keyed by row object reference, since
        /// SteuerpflichtDisplay does not override Equals; filled by ValidSettings and emptied by
        /// ClearErrors.
        /// </summary>
        readonly Dictionary<SteuerpflichtDisplay, String> errList;
        /// <summary>
        /// Column indexes, looked up by name once in the constructor from the designer-defined
        /// columns.
        /// </summary>
        readonly Int32 colError;
        readonly Int32 colSteuerart;
        readonly Int32 colGueltigAb;
        readonly Int32 colGueltigBis;
        readonly Int32 colFA;
        readonly Int32 colZuordnung;
        /// <summary>
        /// Designer width of the Zuordnung column, kept so that VisibleZuordnung can restore it
        /// after hiding the column with width 0.
        /// </summary>
        readonly Int32 widthColZuordnung;
        /// <summary>
        /// While true, changes reported by stichBindingSource come from rebinding and do not set
        /// Changed; it is raised around every programmatic rebinding.
        /// </summary>
        Boolean changingBinding;

        /// <summary>
        /// Column visibility is expressed through width alone: 0 means hidden, anything else
        /// visible.
        /// </summary>
        private Boolean VisibleZuordnung
        {
            get
            {
                return this.steuerpflichtenGrid.Cols[this.colZuordnung].Width != 0;
            }
            set
            {
                this.steuerpflichtenGrid.Cols[this.colZuordnung].Width = value ? this.widthColZuordnung : 0;
            }
        }

        /// <summary>
        /// Spouse of the current person, read live; null when there is no person or when it is a
        /// juristic person.
        /// </summary>
        NatuerlichePerson Ehegatte
        {
            get
            {
                NatuerlichePerson personNatuerlich = this.person as NatuerlichePerson;
                if (personNatuerlich != null)
                {
                    return personNatuerlich.Daten.Eigenschaft.Ehegatte;
                }
                return null;
            }
        }

        [DefaultValue(false)]
        [Description("ob bei Auswahl einer Person (z.B.: Ehegatte auch neue Personen angelegt werden dürfen)")]
        public Boolean AllowCreatePerson
        {
            get
            {
                return this.editSteuerpflichtControl.AllowCreatePerson;
            }
            set
            {
                this.editSteuerpflichtControl.AllowCreatePerson = value;
            }
        }
        /// <summary>
        /// A grid row of -1, or a row not bound to a SteuerpflichtDisplay, gives null. The setter
        /// selects the row bound to the given object, or clears the selection for null; an object
        /// not in the grid leaves the selection unchanged.
        /// </summary>
        SteuerpflichtDisplay SelectedSteuerpflichtDisplay
        {
            get
            {
                if (this.steuerpflichtenGrid.Row > -1)
                {
                    return this.steuerpflichtenGrid.Rows[this.steuerpflichtenGrid.Row].DataSource as SteuerpflichtDisplay;
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    this.steuerpflichtenGrid.Select(-1, this.steuerpflichtenGrid.Col, true);
                    return;
                }
                foreach (Row c1Row in this.steuerpflichtenGrid.Rows)
                {
                    if (c1Row.DataSource == value)
                    {
                        this.steuerpflichtenGrid.Select(c1Row.Index, this.steuerpflichtenGrid.Col, true);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Selects the first row whose entries include a Steuerpflicht with this Id; without a
        /// match the selection stays as it was.
        /// </summary>
        internal Int64 SelectedSteuerpflichtId
        {
            set
            {
                foreach (Row c1Row in this.steuerpflichtenGrid.Rows)
                {
                    SteuerpflichtDisplay spd = c1Row.DataSource as SteuerpflichtDisplay;
                    if (spd != null)
                    {
                        if (spd.Steuerpflichten.Exists(delegate(Steuerpflicht item) { return item.Id == value; }))
                        {
                            this.steuerpflichtenGrid.Select(c1Row.Index, this.steuerpflichtenGrid.Col, true);
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// With a SteuerArt filter set, returns the selected row's entry of that kind, or null if
        /// the row has none; without a filter, returns the row's editable entry.
        /// </summary>
        internal Steuerpflicht SelectedSteuerpflicht
        {
            get
            {
                SteuerpflichtDisplay sd = this.SelectedSteuerpflichtDisplay;
                if(sd == null)
                {
                    return null;
                }
                if (this.SteuerArt != Steuerarten.Unbekannt)
                {
                    return sd.Steuerpflichten.Find(delegate(Steuerpflicht item) { return item.Steuerart == this.SteuerArt; });
                }
                return sd.EditableSteuerpflicht;
            }
        }

        [Description("Ob alle oder nur bestimmte Steuerart zur Verfügung / Auswahl / Bearbeitung stehen soll")]
        public Steuerarten SteuerArt
        {
            get
            {
                return this.steuerArt;
            }
            set
            {
                this.steuerArt = value;
            }
        }

        /// <summary>
        /// Row bound to the date text boxes and to the nested Steuerpflicht editor.
        /// </summary>
        SteuerpflichtDisplay CurrentSteuerpflicht
        {
            get
            {
                return this.stichBindingSource.DataSource as SteuerpflichtDisplay;
            }
            set
            {
                // The previous flag is restored afterwards, so a caller that had already
                // suppressed change tracking keeps it suppressed.
                Boolean old = this.changingBinding;
                this.changingBinding = true;
                if (value == null)
                {
                    // Binding to the type instead of to an object leaves the binding source empty
                    // but keeps the property schema that the text box bindings use.
                    this.stichBindingSource.DataSource = typeof(SteuerpflichtDisplay);
                    this.editSteuerpflichtControl.SetSteuerpflicht(null, null);
                }
                else
                {
                    this.stichBindingSource.DataSource = value;
                    this.editSteuerpflichtControl.SetSteuerpflicht(value.EditableSteuerpflicht, null);
                }
                this.changingBinding = old;
                // Revalidated so the overlap markers belong to the row now shown.
                this.ValidSettingsSteuerpflicht();
            }
        }

        #endregion // Eigenschaften

        #region Konstruktion

        /// <summary>
        /// Bindings are created right after InitializeComponent. The column indexes and the
        /// Zuordnung width are read from the designer columns before the grid receives bindList as
        /// its data source.
        /// </summary>
        public EditPersonSteuernControl()
        {
            this.InitializeComponent();
            this.CreateBindings();

            this.errList = new Dictionary<SteuerpflichtDisplay, String>();
            this.colError = this.steuerpflichtenGrid.Cols["Error"].Index;
            this.colSteuerart = this.steuerpflichtenGrid.Cols["Steuerart"].Index;
            this.colGueltigAb = this.steuerpflichtenGrid.Cols["GueltigAb"].Index;
            this.colGueltigBis = this.steuerpflichtenGrid.Cols["GueltigBis"].Index;
            this.colFA = this.steuerpflichtenGrid.Cols["FA"].Index;
            this.colZuordnung = this.steuerpflichtenGrid.Cols["Zuordnung"].Index;
            this.widthColZuordnung = this.steuerpflichtenGrid.Cols[this.colZuordnung].Width;
            this.bindList = new BindingListView<SteuerpflichtDisplay>();
            this.steuerpflichtenGrid.DataSource = this.bindList;
            this.boundGridColumnToolTip.AddGrid(this.steuerpflichtenGrid);
        }

        #endregion // Konstruktion

        #region Properties

        /// <summary>
        /// Always false; the setter ignores the value, and the property is hidden from designer and
        /// editor.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Boolean Headline
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        #endregion

        #region methods/functions

        /// <summary>
        /// Binds both date boxes to the row's GueltigAb and GueltigBis with formatting on. Values
        /// flow back on validation, and the Format handler shows an open end as an empty box.
        /// </summary>
        private void CreateBindings()
        {
            this.stichBindingSource.DataSource = typeof(SteuerpflichtDisplay);
            this.stichBindingSource.BeginInit();
            this.gueltigAbTxt.DataBindings.Add("Text", this.stichBindingSource, "GueltigAb", true, DataSourceUpdateMode.OnValidation).Format += new ConvertEventHandler(this.bindingGueltig_Format);
            this.gueltigBisTxt.DataBindings.Add("Text", this.stichBindingSource, "GueltigBis", true, DataSourceUpdateMode.OnValidation).Format += new ConvertEventHandler(this.bindingGueltig_Format);
            this.stichBindingSource.EndInit();
        }

        /// <summary>
        /// The nested Steuerpflicht editor receives the same drive, date and connection as this
        /// control.
        /// </summary>
        public override void Init(String laufwerk, DateTime? stichtag, VallaliaDbConnection connection)
        {
            base.Init(laufwerk, stichtag, connection);
            this.editSteuerpflichtControl.Init(laufwerk, stichtag, connection);
        }

        /// <summary>
        /// Does nothing when the same person is passed again, so unsaved edits survive. Otherwise
        /// it suppresses change tracking, clears errors and switches person, showing Zuordnung only
        /// for natural persons. It then loads links, unbinds the detail area and rebuilds the grid,
        /// resetting Changed last.
        /// </summary>
        public void SetPerson(Person pers, VallaliaDbConnection connection)
        {
            if (this.person != pers)
            {
                this.changingBinding = true;
                this.ClearErrors();
                this.person = pers;
                this.personNatuerlich = this.person as NatuerlichePerson;
                this.personJuristisch = this.person as JuristischePerson;
                this.VisibleZuordnung = this.personNatuerlich != null;
                this.LoadSteuerpflichten(connection);
                this.CurrentSteuerpflicht = null;
                this.changingBinding = false;
                this.Display();
                this.Changed = false;
            }
        }

        /// <summary>
        /// Reloads and redraws the current person's links but keeps the Changed flag as it was
        /// before.
        /// </summary>
        internal void ReloadSteuern(VallaliaDbConnection connection)
        {
            Boolean oldValue = this.Changed;
            this.LoadSteuerpflichten(connection);
            this.CurrentSteuerpflicht = null;
            this.Display();
            this.Changed = oldValue;
        }

        /// <summary>
        /// Maps each assignment value to what the Zuordnung column shows: None an empty string,
        /// Person and Ehegatte the person objects, and Beide the text "Beide". Without a spouse
        /// only None and Person exist, so the other values cannot be chosen.
        /// </summary>
        void CreateDataMapEx()
        {
            Dictionary<SteuerZuordnung, Object> dict = new Dictionary<SteuerZuordnung, Object>();
            dict.Add(SteuerZuordnung.None, String.Empty);
            if (this.person != null)
            {
                dict.Add(SteuerZuordnung.Person, this.person);
                if (this.Ehegatte != null)
                {
                    dict.Add(SteuerZuordnung.Ehegatte, this.Ehegatte);
                    dict.Add(SteuerZuordnung.Beide, "Beide");
                }
            }
            this.steuerpflichtenGrid.Cols[this.colZuordnung].DataMap = dict;
        }

        void ClearErrors()
        {
            if (this.person != null)
            {
                this.ClearInvalidBindingErrorsEx(this.errorProvider, this.person);
            }
            this.ClearErrorsSteuerpflicht();
            this.errList.Clear();
        }

        void ClearErrorsSteuerpflicht()
        {
            this.errorProvider.SetError(this.gueltigAbTxt, String.Empty);
            this.errorProvider.SetError(this.gueltigBisTxt, String.Empty);
        }

        /// <summary>
        /// Only persons with Id &gt; 0 are read from the database; a person with Id 0 keeps its
        /// in-memory links unchanged.
        /// </summary>
        void LoadSteuerpflichten(VallaliaDbConnection connection)
        {
            if (this.person == null)
            {
                return;
            }
            using (ManagerPool pool = new ManagerPool(this.Laufwerk, connection))
            {
                PersonManager pm = pool.GetManager<PersonManager>();
                SteuerpflichtManager sm = pool.GetManager<SteuerpflichtManager>();
                List<Person> personen = new List<Person>();
                personen.Add(this.person);
                if (this.Ehegatte != null)
                {
                    personen.Add(this.Ehegatte);
                }
                foreach (Person pers in personen)
                {
                    if (pers.Id > 0)
                    {
                        if (!pers.SteuerpflichtenLoaded)
                        {
                            if (this.StichtagInit.HasValue)
                            {
                                pm.LoadSteuerpflichten(new Person[] { pers }, this.StichtagInit.Value);
                            }
                            else
                            {
                                pm.LoadSteuerpflichten(pers, false);
                            }
                        }
                        // The link list is replaced by all links valid on StichtagInit, or on the
                        // current time without one. The distinct Steuerpflichten among them then
                        // get their Finanzamt and Gemeinde loaded.
                        pers.Steuerpflichten.Clear();
                        pers.Steuerpflichten.AddRange(pm.LoadAllSteuerpflichten(pers.Id, this.StichtagInit ?? DateTime.Now));

                        List<Steuerpflicht> sps = new List<Steuerpflicht>();
                        foreach (StichtagZuordnung<Steuerpflicht> sp in pers.Steuerpflichten)
                        {
                            if (!sps.Contains(sp.Eigenschaft))
                            {
                                sps.Add(sp.Eigenschaft);
                            }
                        }
                        if (sps.Count > 0)
                        {
                            if (this.StichtagInit.HasValue)
                            {
                                sm.LoadFA(sps, this.StichtagInit.Value);
                                sm.LoadGemeinde(sps, this.StichtagInit.Value);
                            }
                            else
                            {
                                sm.LoadFA<Finanzamt>(sps, null);
                                sm.LoadGemeinde<Gemeinde>(sps, null);
                            }
                        }
                    }
                }
            }
            // setzen bei Ehegatten...
            if (this.Ehegatte != null)
            {
                // Spouse links pointing to the same Steuerpflicht Id as a person link receive the
                // person's object, so both persons share one instance. A change made through one
                // row then reaches both, and FindSteuer's reference match works for both persons.
                foreach (StichtagZuordnung<Steuerpflicht> stichPers in this.person.Steuerpflichten)
                {
                    foreach(StichtagZuordnung<Steuerpflicht> spE in this.Ehegatte.Steuerpflichten.FindAll(delegate(StichtagZuordnung<Steuerpflicht> item) { return item.EigenschaftId == stichPers.EigenschaftId; }))
                    {
                        spE.Eigenschaft = stichPers.Eigenschaft;
                    }
                }
            }
        }

        /// <summary>
        /// Distinct periods of the live links of pers, grouped by start date. E.g. links
        /// 01.01.2020–31.12.2020, 01.01.2020–open and a second 01.01.2020–31.12.2020 give
        /// {01.01.2020: [31.12.2020, 31.12.9999]}.
        /// </summary>
        Dictionary<DateTime, List<DateTime>> GetGueltigAbBis(Person pers)
        {
            Dictionary<DateTime, List<DateTime>> dict = new Dictionary<DateTime, List<DateTime>>();
            foreach (StichtagZuordnung<Steuerpflicht> gm in pers.Steuerpflichten)
            {
                if (!gm.Geloescht && !gm.Eigenschaft.Geloescht)
                {

                    List<DateTime> l1;
                    if (!dict.TryGetValue(gm.GueltigAb.Date, out l1))
                    {
                        l1 = new List<DateTime>();
                        dict.Add(gm.GueltigAb.Date, l1);
                    }
                    if (!l1.Contains(gm.GueltigBis.Date))
                    {
                        l1.Add(gm.GueltigBis.Date);
                    }
                }
            }
            return dict;
        }

        /// <summary>
        /// Rebuilds all rows while change tracking is suppressed. Each selectable kind (filtered by
        /// SteuerArt unless it is Unbekannt) is combined with each of the person's periods. Only
        /// combinations that find entries are kept.
        /// </summary>
        void Display()
        {
            Boolean oldBinding = this.changingBinding;
            this.changingBinding = true;
            this.bindList.Clear();
            if (this.person != null)
            {
                List<SteuerpflichtDisplay> sps = new List<SteuerpflichtDisplay>();
                List<Int64> idL = new List<Int64>();
                Dictionary<DateTime, List<DateTime>> dict = this.GetGueltigAbBis(this.person);
                foreach (SelectableSteuerarten ssa in SelectableSteuerarten.GetSteuerarten(this.person.GetType()))
                {
                    if (this.SteuerArt == Steuerarten.Unbekannt
                        || ssa.SteuerArten.Contains(this.SteuerArt))
                    {
                        foreach (DateTime gueltigAb in dict.Keys)
                        {
                            foreach (DateTime gueltigBis in dict[gueltigAb])
                            {
                                SteuerpflichtDisplay sd = new SteuerpflichtDisplay(this.person, ssa, this.person,
                                    gueltigAb, gueltigBis);
                                if (sd.Steuerpflichten.Count > 0)
                                {
                                    sps.Add(sd);
                                    idL.Add(sd.EditableSteuerpflicht.Id);
                                }
                            }
                        }
                    }
                }
                // Spouse periods are searched on the spouse, but the row still belongs to the main
                // person. A row whose editable entry Id is already listed is skipped, so an
                // obligation shared as Beide appears only once.
                if (this.Ehegatte != null)
                {
                    dict = this.GetGueltigAbBis(this.Ehegatte);
                    foreach (SelectableSteuerarten ssa in SelectableSteuerarten.GetSteuerarten(this.Ehegatte.GetType()))
                    {
                        if (this.SteuerArt == Steuerarten.Unbekannt
                            || ssa.SteuerArten.Contains(this.SteuerArt))
                        {
                            foreach (DateTime gueltigAb in dict.Keys)
                            {
                                foreach (DateTime gueltigBis in dict[gueltigAb])
                                {
                                    SteuerpflichtDisplay sd = new SteuerpflichtDisplay(this.person, ssa, this.Ehegatte,
                                    gueltigAb, gueltigBis);
                                    if (sd.Steuerpflichten.Count > 0 && !idL.Contains(sd.EditableSteuerpflicht.Id))
                                    {
                                        sps.Add(sd);
                                        idL.Add(sd.EditableSteuerpflicht.Id);
                                    }
                                }
                            }
                        }
                    }
                }
                // Sorted with CompareTo before adding, so grouping by kind in the grid follows
                // LfdNr order.
                sps.Sort();
                this.bindList.AddRange(sps);
            }
            // The data map is rebuilt on each redraw because the spouse may have changed since the
            // last one.
            this.CreateDataMapEx();
            this.SetBindingsAndControl();
            this.changingBinding = oldBinding;
        }

        /// <summary>
        /// Takes over the nested editor's Changed flag and binds the selected row. The detail area
        /// is locked when this control is read-only or no row is selected.
        /// </summary>
        void SetBindingsAndControl()
        {
            if (!this.Changed && this.editSteuerpflichtControl.Changed)
            {
                this.SetChanged();
            }
            this.CurrentSteuerpflicht = this.SelectedSteuerpflichtDisplay;
            this.editSteuerpflichtBaseControl.ReadOnly = this.ReadOnly || this.SelectedSteuerpflichtDisplay == null;
        }

        /// <summary>
        /// Applies the new read-only state to the detail area; the no-selection lock is applied
        /// again at the next SetBindingsAndControl.
        /// </summary>
        protected override void OnReadOnlyChanged(EventArgs e)
        {
            base.OnReadOnlyChanged(e);
            this.editSteuerpflichtBaseControl.ReadOnly = this.ReadOnly;
        }

        /// <summary>
        /// Tries the control's own bindings first and then the nested editor's current
        /// Steuerpflicht; false if neither owns the property.
        /// </summary>
        public override Boolean SelectBindingField(Object instance, String propertyName)
        {
            if (base.SelectBindingField(instance, propertyName))
            {
                return true;
            }
            else
            {
                if (this.editSteuerpflichtControl.Steuerpflicht != null)
                {
                    if (this.editSteuerpflichtControl.SelectBindingField(this.editSteuerpflichtControl.Steuerpflicht, propertyName))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Marks both date boxes when the current row's period is reversed or overlaps another row
        /// with the same holder.
        /// </summary>
        void ValidSettingsSteuerpflicht()
        {
            this.ClearErrorsSteuerpflicht();
            if (this.CurrentSteuerpflicht != null && this.CurrentSteuerpflicht.InValidGueltigkeit())
            {
                this.errorProvider.SetError(this.gueltigAbTxt, "Bitte die Gültigkeiten prüfen, die Zeiträume überschneiden sich.");
                this.errorProvider.SetError(this.gueltigBisTxt, "Bitte die Gültigkeiten prüfen, die Zeiträume überschneiden sich.");
            }
        }

        /// <summary>
        /// Returns false when no person is set. Otherwise it rebuilds errList for every row and
        /// returns true only if errList stays empty.
        /// </summary>
        public Boolean ValidSettings()
        {
            if (this.person == null)
            {
                return false;
            }
            this.ClearErrors();

            foreach (SteuerpflichtDisplay spD in this.bindList)
            {
                String pList = String.Empty;
                // Missing required properties of the editable entry are joined into a list of
                // display names, and Remove(Length - 2) cuts the trailing ", ". E.g. two names A
                // and B give "A, B".
                foreach (PropertyInfo p in EditManager.InvalidRequiredPropertiesEx(spD.EditableSteuerpflicht).Values)
                {
                    pList += EditManager.GetDisplayName(p) + ", ";
                }
                if (!String.IsNullOrEmpty(pList))
                {
                    this.errList.Add(spD, pList.Remove(pList.Length - 2));
                }
            }
            foreach (SteuerpflichtDisplay spD in this.bindList)
            {
                List<String> errL = new List<string>();
                // Assignment and period problems are appended to any text from the first pass;
                // e.g. "A" plus an unassigned row gives "A, Zuordnung".
                if (spD.Zuordnung == SteuerZuordnung.None)
                {
                    errL.Add("Zuordnung");
                }
                if (spD.InValidGueltigkeit())
                {
                    errL.Add("Gültigkeiten");
                }
                if (errL.Count > 0)
                {
                    String erg;
                    if (this.errList.TryGetValue(spD, out erg))
                    {
                        this.errList[spD] += ", " + String.Join(", ", errL.ToArray());
                    }
                    else
                    {
                        this.errList.Add(spD, String.Join(", ", errL.ToArray()));
                    }
                }
            }
            // Keys are copied into a list first, so the loop does not enumerate the dictionary it
            // updates; each text is then wrapped, e.g. "(A, Zuordnung)".
            foreach (SteuerpflichtDisplay sp in new List<SteuerpflichtDisplay>(this.errList.Keys))
            {
                this.errList[sp] = "(" + this.errList[sp] + ")";
            }
            // Repaint so GetCellErrorInfo supplies the new texts.
            this.steuerpflichtenGrid.Invalidate();
            return this.errList.Count == 0;
        }

        /// <summary>
        /// Changed is raised only while a person is loaded, so edits without a person do not mark
        /// the control dirty.
        /// </summary>
        void SetChanged()
        {
            if (this.person != null)
            {
                this.Changed = true;
            }
        }

        /// <summary>
        /// Passes no connection to the overload, which hands null to ManagerPool.
        /// </summary>
        internal void Save()
        {
            if (String.IsNullOrEmpty(this.Laufwerk))
            {
                throw new InvalidOperationException("Zentrallaufwerk unbekannt.");
            }
            this.Save(null);
        }

        /// <summary>
        /// True if s is still referenced by a live link of the person or the spouse, by object or
        /// by positive Id. Otherwise it returns EditManager.ObjectInUse for pers. This lets a
        /// Steuerpflicht shared by both persons survive when one holder's link is deleted.
        /// </summary>
        private Boolean SteuerpflichtInUse(Steuerpflicht s, Person pers, EditManager em)
        {
            StichtagZuordnung<Steuerpflicht> sp = this.person.Steuerpflichten.Find(delegate(StichtagZuordnung<Steuerpflicht> item) { return !item.Geloescht && (item.Eigenschaft == s || (item.Eigenschaft.Id > 0 && item.Eigenschaft.Id == s.Id)); });
            if (sp != null && !sp.Geloescht)
            {
                return true;
            }
            if (this.Ehegatte != null)
            {
                sp = this.Ehegatte.Steuerpflichten.Find(delegate(StichtagZuordnung<Steuerpflicht> item) { return !item.Geloescht && (item.Eigenschaft == s || (item.Eigenschaft.Id > 0 && item.Eigenschaft.Id == s.Id)); });
                if (sp != null && !sp.Geloescht)
                {
                    return true;
                }
            }
            return em.ObjectInUse(s, pers, "Steuerpflichten");
        }

        /// <summary>
        /// Writes all pending link changes of person and spouse through one ManagerPool; no
        /// validation happens here, so ValidSettings must be consulted separately.
        /// </summary>
        internal void Save(VallaliaDbConnection connection)
        {
            if (String.IsNullOrEmpty(this.Laufwerk))
            {
                throw new InvalidOperationException("Zentrallaufwerk unbekannt.");
            }
            if (this.person == null)
            {
                throw new InvalidOperationException("Keine Person angegeben.");
            }
            using (ManagerPool pool = new ManagerPool(this.Laufwerk, connection))
            {
                EditManager em = pool.GetManager<EditManager>();
                PersonManager pm = pool.GetManager<PersonManager>();
                SteuerpflichtManager sm = pool.GetManager<SteuerpflichtManager>();
                List<Person> personen = new List<Person>();
                personen.Add(this.person);
                if (this.Ehegatte != null)
                {
                    personen.Add(this.Ehegatte);
                }
                foreach (Person pers in personen)
                {
                    foreach (StichtagZuordnung<Steuerpflicht> spRef in pers.Steuerpflichten)
                    {
                        // Only links that are new, changed, or whose Steuerpflicht changed are
                        // touched.
                        if (spRef.Changed || spRef.Id == 0 || spRef.Eigenschaft.Changed)
                        {
                            if (spRef.Geloescht)
                            {
                                // A deleted link that was never saved needs no database work; only
                                // its flags are reset below.
                                if (spRef.Id != 0)
                                {
                                    pm.RemoveSteuerpflichten(spRef.Id);
                                    // The Steuerpflicht record is removed only after its link, and
                                    // only if nothing else still uses it.
                                    if (!this.SteuerpflichtInUse(spRef.Eigenschaft, pers, em))
                                    {
                                        sm.RemoveExisting(spRef.Eigenschaft);
                                    }
                                }
                            }
                            else
                            {
                                // The Steuerpflicht is written before its link, because
                                // AddSteuerpflichten needs its Id. For a Steuerpflicht shared by
                                // both persons, the first person's pass inserts it and clears
                                // Changed, so the spouse's pass only adds its own link.
                                if (spRef.Eigenschaft.Id == 0)
                                {
                                    sm.InsertNew(spRef.Eigenschaft);
                                }
                                else if (spRef.Eigenschaft.Changed)
                                {
                                    sm.UpdateExisting(spRef.Eigenschaft);
                                }
                                if (spRef.Id == 0)
                                {
                                    spRef.Id = pm.AddSteuerpflichten(spRef.GueltigAb, spRef.GueltigBis, pers.Id, spRef.Eigenschaft.Id);
                                }
                                else if (spRef.Changed)
                                {
                                    pm.ModifySteuerpflichten(spRef);
                                }
                            }
                            // Flags are cleared so that a repeated Save writes nothing again;
                            // deleted links stay in the list with Geloescht set.
                            spRef.Changed = false;
                            spRef.Eigenschaft.Changed = false;
                        }
                    }
                }
            }
            this.Changed = false;
        }

        #endregion // methods / functions

        #region Eventhandler

        private void gueltig_Validated(object sender, EventArgs e)
        {
            this.ValidSettingsSteuerpflicht();
        }

        /// <summary>
        /// Checks by assignment whether the grid already holds a row of this kind, ignoring
        /// periods. None never counts, and a Beide row covers any request. Asking for Beide needs a
        /// Beide row, or without a spouse a Person row, or with a spouse both a Person and an
        /// Ehegatte row.
        /// </summary>
        private Boolean ExistsSteuerpflicht(SelectableSteuerarten art, SteuerZuordnung zuordnung)
        {
            List<SteuerZuordnung> zl = new List<SteuerZuordnung>();
            foreach (SteuerpflichtDisplay spD in this.bindList.FindAll(delegate(SteuerpflichtDisplay item) { return item.Steuerart == art; }))
            {
                zl.Add(spD.Zuordnung);
            }
            if (zl.Count == 0 || zuordnung == SteuerZuordnung.None)
            {
                return false;
            }
            if (zuordnung == SteuerZuordnung.Beide)
            {
                if (zl.Contains(SteuerZuordnung.Beide))
                {
                    return true;
                }
                if (this.Ehegatte == null)
                {
                    if (zl.Contains(SteuerZuordnung.Person))
                    {
                        return true;
                    }
                }
                else
                {
                    if (zl.Contains(SteuerZuordnung.Person) && zl.Contains(SteuerZuordnung.Ehegatte))
                    {
                        return true;
                    }
                }
                return false;
            }
            if (zl.Contains(SteuerZuordnung.Beide))
            {
                return true;
            }
            return zl.Contains(zuordnung);
        }

        /// <summary>
        /// Adds an open row (MinValue to MaxValue) of the chosen kind, linked to the first holder
        /// that lacks one: the person, else the spouse. Juristic persons always use the person.
        /// </summary>
        private void SteuerpflichtAdd(SelectableSteuerarten art)
        {
            if (this.person == null)
            {
                return;
            }
            Person pers = null;
            if (this.person is JuristischePerson || !this.ExistsSteuerpflicht(art, SteuerZuordnung.Person))
            {
                pers = this.person;
            }
            else if (!this.ExistsSteuerpflicht(art, SteuerZuordnung.Ehegatte))
            {
                pers = this.Ehegatte;
            }
            SteuerpflichtDisplay spA = new SteuerpflichtDisplay(this.person, art);
            if (pers != null)
            {
                spA.CreateSteuerpflichten(pers, DateTime.MinValue, DateTime.MaxValue);
            }
            else
            {
                // When both already hold such a row, the entries are created on the person and
                // then unlinked again by setting None. This leaves an unassigned row that
                // ValidSettings reports until the user picks a holder.
                spA.CreateSteuerpflichten(this.person, DateTime.MinValue, DateTime.MaxValue);
                spA.Zuordnung = SteuerZuordnung.None;
            }
            if (spA.EditableSteuerpflicht?.Steuerart == Steuerarten.Beteiligung)
            {
                // Beim Anlegen einer Beteiligung wird als Steuernummer ein Leerzeichen vorbelegt
                spA.EditableSteuerpflicht.StNr = " ";
            }
            // Zusammenveranlagung?
            if (art.EditableSteuerart == Steuerarten.EinkommensteuerZusammenveranlagung)
            {
                // Joint assessment with a spouse, where neither holds such a row yet, becomes
                // Beide at once and so links both persons.
                if (this.Ehegatte != null && !this.ExistsSteuerpflicht(art, SteuerZuordnung.Person) && !this.ExistsSteuerpflicht(art, SteuerZuordnung.Ehegatte))
                {
                    spA.Zuordnung = SteuerZuordnung.Beide;
                }
            }

            // Sorting restores the CompareTo order after the append, and the new row is then
            // selected.
            this.bindList.Add(spA);
            this.bindList.Sort();
            this.SelectedSteuerpflichtDisplay = spA;
            this.SetChanged();
        }

        /// <summary>
        /// Unlinks the selected row from both persons, flagging saved links and dropping unsaved
        /// ones, then removes the row from the grid. Without a selection it does nothing.
        /// </summary>
        private void RemoveSteuerpflicht()
        {
            if (this.person == null)
            {
                return;
            }
            SteuerpflichtDisplay st = this.SelectedSteuerpflichtDisplay;
            if (st != null)
            {
                st.RemoveSteuer();
                this.bindList.Remove(st);
                this.SetChanged();
            }
        }

        /// <summary>
        /// Rebuilt on every opening and shared by the toolbar button and the context menu item.
        /// Entries come from the person type's kinds, filtered by SteuerArt unless it is Unbekannt,
        /// and each carries its SelectableSteuerarten in Tag.
        /// </summary>
        private void addStripBn_DropDownOpening(object sender, EventArgs e)
        {
            ToolStripDropDownItem tsddItem = (ToolStripDropDownItem)sender;

            tsddItem.DropDownItems.Clear();
            if (this.person == null)
            {
                return;
            }
            foreach (SelectableSteuerarten ssa in SelectableSteuerarten.GetSteuerarten(this.person.GetType()))
            {
                if (this.SteuerArt == Steuerarten.Unbekannt
                    || ssa.SteuerArten.Contains(this.SteuerArt))
                {
                    ToolStripMenuItem stripItem = new ToolStripMenuItem(ssa.Bezeichnung, null, addSteuerpflicht_Click)
                        {
                            Tag = ssa
                        };
                    tsddItem.DropDownItems.Add(stripItem);
                }
            }
            // The menu is empty only when no kind fits the person type and the SteuerArt filter.
            if (tsddItem.DropDownItems.Count == 0)
            {
                MessageBox.Show(this, "Es wurden alle möglichen Steuerpflichten zugeordnet.", "Steuerpflicht setzen", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Only menu items whose Tag holds a SelectableSteuerarten add a row; anything else is
        /// ignored.
        /// </summary>
        private void addSteuerpflicht_Click(Object sender, EventArgs e)
        {
            ToolStripItem stripItem = sender as ToolStripItem;
            if (stripItem != null)
            {
                SelectableSteuerarten ssa;
                Object tag = stripItem.Tag;
                if (tag is SelectableSteuerarten)
                {
                    ssa = (SelectableSteuerarten)tag;
                    this.SteuerpflichtAdd(ssa);
                }
            }
        }

        private void removeStripBn_Click(object sender, EventArgs e)
        {
            this.RemoveSteuerpflicht();
        }

        /// <summary>
        /// Open ends are shown as blank cells: a MinValue start or a MaxValue.Date end gets empty
        /// text.
        /// </summary>
        private void steuerpflichtenGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Col == this.colGueltigAb || e.Col == this.colGueltigBis)
            {
                if (e.Row > -1)
                {
                    SteuerpflichtDisplay spD = steuerpflichtenGrid.Rows[e.Row].DataSource as SteuerpflichtDisplay;
                    if (spD != null)
                    {
                        if (e.Col == this.colGueltigAb)
                        {
                            if (spD.GueltigAb == DateTime.MinValue.Date)
                            {
                                e.Text = String.Empty;
                                return;
                            }
                        }
                        if (e.Col == this.colGueltigBis)
                        {
                            if (spD.GueltigBis == DateTime.MaxValue.Date)
                            {
                                e.Text = String.Empty;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After a full reset, rows are grouped under subtotal nodes by the Steuerart column, which
        /// is then hidden by setting its width to 0.
        /// </summary>
        private void steuerpflichtenGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.Reset)
            {
                this.steuerpflichtenGrid.Subtotal(AggregateEnum.Clear);
                this.steuerpflichtenGrid.Subtotal(AggregateEnum.None, 0, this.colSteuerart, this.colSteuerart);
                this.steuerpflichtenGrid.Cols[this.colSteuerart].Width = 0;
            }
        }

        private void steuerpflichtenGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            this.SetBindingsAndControl();
        }

        /// <summary>
        /// Supplies the errList text for the error column; rows without an entry show no error.
        /// </summary>
        private void steuerpflichtenGrid_GetCellErrorInfo(Object sender, GetErrorInfoEventArgs e)
        {
            if (e.Col == this.colError && e.Row > -1)
            {
                SteuerpflichtDisplay sp = this.steuerpflichtenGrid.Rows[e.Row].DataSource as SteuerpflichtDisplay;
                String err;
                if (sp != null)
                {
                    if (this.errList.TryGetValue(sp, out err))
                    {
                        e.ErrorText = err;
                    }
                }
            }
        }

        /// <summary>
        /// The Finanzamt column button opens the selector with the row's current office. On
        /// confirmation the result is stored if it is a Finanzamt, otherwise null is stored, and
        /// the detail area is rebound.
        /// </summary>
        private void steuerpflichtenGrid_CellButtonClick(object sender, RowColEventArgs e)
        {
            if (e.Row > -1 && e.Col == this.colFA)
            {
                SteuerpflichtDisplay spD = steuerpflichtenGrid.Rows[e.Row].DataSource as SteuerpflichtDisplay;
                if (spD != null)
                {
                    OeffEinrichtung fa = spD.FA;
                    if (Selector.ShowDialogOeffEinrichtungen(this, this.Laufwerk, OeffEinrichtungExtendedTypes.Finanzamt, ref fa))
                    {
                        spD.FA = fa as Finanzamt;
                        this.SetBindingsAndControl();
                    }
                }
            }
        }

        /// <summary>
        /// Preloads the date editor with the stored value in dd.MM.yyyy form.
        /// </summary>
        private void steuerpflichtenGrid_SetupEditor(object sender, RowColEventArgs e)
        {
            if (e.Col == this.colGueltigAb || e.Col == this.colGueltigBis)
            {
                if (e.Row > -1)
                {
                    SteuerpflichtDisplay spD = steuerpflichtenGrid.Rows[e.Row].DataSource as SteuerpflichtDisplay;
                    if (spD != null)
                    {
                        if (e.Col == this.colGueltigAb)
                        {
                            steuerpflichtenGrid.Editor.Text = spD.GueltigAb.ToString("dd.MM.yyyy");
                            return;
                        }
                        if (e.Col == this.colGueltigBis)
                        {
                            steuerpflichtenGrid.Editor.Text = spD.GueltigBis.ToString("dd.MM.yyyy");
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the digit forms ddMMyy and ddMMyyyy are parsed here, with the current culture; e.g.
        /// 31122020 sets 31.12.2020. Any other text, including the dotted form written by
        /// SetupEditor, sets nothing in this handler.
        /// </summary>
        private void steuerpflichtenGrid_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            if (e.Col == this.colGueltigAb || e.Col == this.colGueltigBis)
            {
                if (e.Row > -1)
                {
                    SteuerpflichtDisplay spD = steuerpflichtenGrid.Rows[e.Row].DataSource as SteuerpflichtDisplay;
                    if (spD != null)
                    {
                        DateTime dt;
                        if (DateTime.TryParseExact(steuerpflichtenGrid.Editor.Text, new String[] { "ddMMyy", "ddMMyyyy" }, null, System.Globalization.DateTimeStyles.None, out dt))
                        {
                            if (e.Col == this.colGueltigAb)
                            {
                                spD.GueltigAb = dt;
                                return;
                            }
                            if (e.Col == this.colGueltigBis)
                            {
                                spD.GueltigBis = dt;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any finished cell edit marks the control changed.
        /// </summary>
        private void steuerpflichtenGrid_AfterEdit(object sender, RowColEventArgs e)
        {
            this.SetChanged();
        }

        /// <summary>
        /// Takes over the nested editor's Changed flag only while a row is selected, and repaints
        /// the grid so changed fields show in their columns.
        /// </summary>
        private void editSteuerpflichtControl_SteuerpflichtChanged(Object sender, EventArgs e)
        {
            if (this.SelectedSteuerpflichtDisplay != null)
            {
                this.Changed = this.Changed || this.editSteuerpflichtControl.Changed;
            }
            this.steuerpflichtenGrid.Invalidate();
        }

        /// <summary>
        /// Edits of the bound row through the text boxes set Changed, except during programmatic
        /// rebinding.
        /// </summary>
        private void stichBindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            if (!this.changingBinding)
            {
                this.Changed = true;
            }
        }

        /// <summary>
        /// Shows the open end MaxValue.Date as an empty text box.
        /// </summary>
        private void bindingGueltig_Format(object sender, ConvertEventArgs e)
        {
            if (e.Value is DateTime)
            {
                DateTime dt = (DateTime)e.Value;
                if (dt == DateTime.MaxValue.Date)
                {
                    e.Value = null;
                }
            }
        }

        #endregion  // Eventhandler

        #region Komponenten

        private IContainer components;
        private EditSteuerpflichtControl editSteuerpflichtControl;
        private EditBaseControl editBaseControl1;
        private ToolStripEx toolStrip;
        private ToolStripDropDownButton addStripBn;
        private ToolStripButton removeStripBn;
        private ProfessionalFlexGrid steuerpflichtenGrid;
        private ErrorProvider errorProvider;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem neueSteuerpflichtAufnehmenToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem steuerpflichtEntfernenToolStripMenuItem;
        private SplitContainer splitContainer;
        private BoundGridColumnToolTip boundGridColumnToolTip;
        private EditBaseControl editSteuerpflichtBaseControl;
        private Panel panel1;
        private Label gueltigBisLb;
        private Label gueltigAbLb;
        private TextBox gueltigBisTxt;
        private TextBox gueltigAbTxt;
        private BindingSource stichBindingSource;

        /// <summary>
        /// Disposes the designer components, among them the error provider, tooltip and binding
        /// source, before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the grid sits above the detail area in a horizontal split container
        /// whose upper panel keeps its size. The detail area holds the date panel and the nested
        /// Steuerpflicht editor, and the toolbar and context menu offer add and remove.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EditPersonSteuernControl));
            this.editSteuerpflichtControl = new EditSteuerpflichtControl();
            this.editBaseControl1 = new EditBaseControl();
            this.splitContainer = new SplitContainer();
            this.steuerpflichtenGrid = new ProfessionalFlexGrid();
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.neueSteuerpflichtAufnehmenToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.steuerpflichtEntfernenToolStripMenuItem = new ToolStripMenuItem();
            this.editSteuerpflichtBaseControl = new EditBaseControl();
            this.panel1 = new Panel();
            this.gueltigBisLb = new Label();
            this.gueltigAbLb = new Label();
            this.gueltigBisTxt = new TextBox();
            this.gueltigAbTxt = new TextBox();
            this.toolStrip = new ToolStripEx();
            this.addStripBn = new ToolStripDropDownButton();
            this.removeStripBn = new ToolStripButton();
            this.errorProvider = new ErrorProvider(this.components);
            this.boundGridColumnToolTip = new BoundGridColumnToolTip(this.components);
            this.stichBindingSource = new BindingSource(this.components);
            this.editBaseControl1.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((ISupportInitialize)this.steuerpflichtenGrid).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.editSteuerpflichtBaseControl.SuspendLayout();
            this.panel1.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((ISupportInitialize)this.errorProvider).BeginInit();
            ((ISupportInitialize)this.stichBindingSource).BeginInit();
            this.SuspendLayout();
            // 
            // editSteuerpflichtControl
            // 
            this.editSteuerpflichtControl.AutoSize = true;
            this.editSteuerpflichtControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.editSteuerpflichtControl.Dock = DockStyle.Top;
            this.editSteuerpflichtControl.Headline = false;
            this.editSteuerpflichtControl.Location = new Point(0, 72);
            this.editSteuerpflichtControl.MinimumSize = new Size(254, 0);
            this.editSteuerpflichtControl.Name = "editSteuerpflichtControl";
            this.editSteuerpflichtControl.Size = new Size(473, 196);
            this.editSteuerpflichtControl.TabIndex = 1;
            this.editSteuerpflichtControl.Text = "Steuerpflicht bearbeiten";
            this.editSteuerpflichtControl.SteuerpflichtChanged += new EventHandler(this.editSteuerpflichtControl_SteuerpflichtChanged);
            // 
            // editBaseControl1
            // 
            this.editBaseControl1.Controls.Add(this.splitContainer);
            this.editBaseControl1.Controls.Add(this.toolStrip);
            this.editBaseControl1.Dock = DockStyle.Fill;
            this.editBaseControl1.Location = new Point(0, 19);
            this.editBaseControl1.Name = "editBaseControl1";
            this.editBaseControl1.Size = new Size(473, 621);
            this.editBaseControl1.TabIndex = 0;
            this.editBaseControl1.Text = "Steuerpflichten";
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.FixedPanel = FixedPanel.Panel1;
            this.splitContainer.Location = new Point(0, 44);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = Orientation.Horizontal;
            this.splitContainer.Panel1.Controls.Add(this.steuerpflichtenGrid);
            this.splitContainer.Panel2.AutoScroll = true;
            this.splitContainer.Panel2.Controls.Add(this.editSteuerpflichtBaseControl);
            this.splitContainer.Size = new Size(473, 577);
            this.splitContainer.SplitterDistance = 208;
            this.splitContainer.TabIndex = 0;
            // 
            // steuerpflichtenGrid
            // 
            this.steuerpflichtenGrid.AllowDragging = AllowDraggingEnum.None;
            this.steuerpflichtenGrid.AllowMerging = AllowMergingEnum.FixedOnly;
            this.steuerpflichtenGrid.AutoGenerateColumns = false;
            this.steuerpflichtenGrid.AutoResize = false;
            this.steuerpflichtenGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.steuerpflichtenGrid.ColumnInfo = resources.GetString("steuerpflichtenGrid.ColumnInfo");
            this.steuerpflichtenGrid.ContextMenuStrip = this.contextMenuStrip;
            this.steuerpflichtenGrid.Cursor = Cursors.Default;
            this.steuerpflichtenGrid.Dock = DockStyle.Fill;
            this.steuerpflichtenGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.steuerpflichtenGrid.ExtendLastCol = true;
            this.steuerpflichtenGrid.KeyActionEnter = KeyActionEnum.MoveAcrossOut;
            this.steuerpflichtenGrid.KeyActionTab = KeyActionEnum.MoveAcrossOut;
            this.steuerpflichtenGrid.Location = new Point(0, 0);
            this.steuerpflichtenGrid.Name = "steuerpflichtenGrid";
            this.steuerpflichtenGrid.ReselectWithRightMouse = true;
            this.steuerpflichtenGrid.Rows.Count = 1;
            this.steuerpflichtenGrid.Rows.DefaultSize = 17;
            this.steuerpflichtenGrid.SelectionMode = SelectionModeEnum.Row;
            this.steuerpflichtenGrid.ShowButtons = ShowButtonsEnum.Always;
            this.steuerpflichtenGrid.ShowErrors = true;
            this.steuerpflichtenGrid.Size = new Size(473, 208);
            this.steuerpflichtenGrid.StyleInfo = resources.GetString("steuerpflichtenGrid.StyleInfo");
            this.steuerpflichtenGrid.TabIndex = 0;
            this.steuerpflichtenGrid.Tree.Column = 0;
            this.steuerpflichtenGrid.Tree.Style = TreeStyleFlags.Lines | TreeStyleFlags.Symbols | TreeStyleFlags.ButtonBar | TreeStyleFlags.Leaf;
            this.steuerpflichtenGrid.AfterSelChange += new RangeEventHandler(this.steuerpflichtenGrid_AfterSelChange);
            this.steuerpflichtenGrid.AfterEdit += new RowColEventHandler(this.steuerpflichtenGrid_AfterEdit);
            this.steuerpflichtenGrid.CellButtonClick += new RowColEventHandler(this.steuerpflichtenGrid_CellButtonClick);
            this.steuerpflichtenGrid.SetupEditor += new RowColEventHandler(this.steuerpflichtenGrid_SetupEditor);
            this.steuerpflichtenGrid.ValidateEdit += new ValidateEditEventHandler(this.steuerpflichtenGrid_ValidateEdit);
            this.steuerpflichtenGrid.AfterDataRefresh += new ListChangedEventHandler(this.steuerpflichtenGrid_AfterDataRefresh);
            this.steuerpflichtenGrid.OwnerDrawCell += new OwnerDrawCellEventHandler(this.steuerpflichtenGrid_OwnerDrawCell);
            this.steuerpflichtenGrid.GetCellErrorInfo += new GetErrorInfoEventHandler(this.steuerpflichtenGrid_GetCellErrorInfo);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
                this.neueSteuerpflichtAufnehmenToolStripMenuItem,
                this.toolStripSeparator1,
                this.steuerpflichtEntfernenToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new Size(232, 54);
            // 
            // neueSteuerpflichtAufnehmenToolStripMenuItem
            // 
            this.neueSteuerpflichtAufnehmenToolStripMenuItem.Image = Resources.NewDocument;
            this.neueSteuerpflichtAufnehmenToolStripMenuItem.Name = "neueSteuerpflichtAufnehmenToolStripMenuItem";
            this.neueSteuerpflichtAufnehmenToolStripMenuItem.Size = new Size(231, 22);
            this.neueSteuerpflichtAufnehmenToolStripMenuItem.Text = "Neue Steuerpflicht aufnehmen";
            this.neueSteuerpflichtAufnehmenToolStripMenuItem.DropDownOpening += new EventHandler(this.addStripBn_DropDownOpening);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(228, 6);
            // 
            // steuerpflichtEntfernenToolStripMenuItem
            // 
            this.steuerpflichtEntfernenToolStripMenuItem.Image = Resources.Delete;
            this.steuerpflichtEntfernenToolStripMenuItem.Name = "steuerpflichtEntfernenToolStripMenuItem";
            this.steuerpflichtEntfernenToolStripMenuItem.Size = new Size(231, 22);
            this.steuerpflichtEntfernenToolStripMenuItem.Text = "Steuerpflicht entfernen";
            this.steuerpflichtEntfernenToolStripMenuItem.Click += new EventHandler(this.removeStripBn_Click);
            // 
            // editSteuerpflichtBaseControl
            // 
            this.editSteuerpflichtBaseControl.AutoSize = true;
            this.editSteuerpflichtBaseControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.editSteuerpflichtBaseControl.Controls.Add(this.editSteuerpflichtControl);
            this.editSteuerpflichtBaseControl.Controls.Add(this.panel1);
            this.editSteuerpflichtBaseControl.Dock = DockStyle.Top;
            this.editSteuerpflichtBaseControl.Location = new Point(0, 0);
            this.editSteuerpflichtBaseControl.Name = "editSteuerpflichtBaseControl";
            this.editSteuerpflichtBaseControl.Size = new Size(473, 268);
            this.editSteuerpflichtBaseControl.TabIndex = 0;
            this.editSteuerpflichtBaseControl.Text = "Steuerpflicht bearbeiten";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gueltigBisLb);
            this.panel1.Controls.Add(this.gueltigAbLb);
            this.panel1.Controls.Add(this.gueltigBisTxt);
            this.panel1.Controls.Add(this.gueltigAbTxt);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(473, 53);
            this.panel1.TabIndex = 0;
            // 
            // gueltigBisLb
            // 
            this.gueltigBisLb.AutoSize = true;
            this.gueltigBisLb.Location = new Point(3, 32);
            this.gueltigBisLb.Name = "gueltigBisLb";
            this.gueltigBisLb.Size = new Size(50, 13);
            this.gueltigBisLb.TabIndex = 2;
            this.gueltigBisLb.Text = "Gültig bis";
            // 
            // gueltigAbLb
            // 
            this.gueltigAbLb.AutoSize = true;
            this.gueltigAbLb.Location = new Point(3, 6);
            this.gueltigAbLb.Name = "gueltigAbLb";
            this.gueltigAbLb.Size = new Size(49, 13);
            this.gueltigAbLb.TabIndex = 0;
            this.gueltigAbLb.Text = "Gültig ab";
            // 
            // gueltigBisTxt
            // 
            this.gueltigBisTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.errorProvider.SetIconAlignment(this.gueltigBisTxt, ErrorIconAlignment.MiddleLeft);
            this.gueltigBisTxt.Location = new Point(200, 29);
            this.gueltigBisTxt.Name = "gueltigBisTxt";
            this.gueltigBisTxt.Size = new Size(270, 20);
            this.gueltigBisTxt.TabIndex = 3;
            this.gueltigBisTxt.Validated += new EventHandler(this.gueltig_Validated);
            // 
            // gueltigAbTxt
            // 
            this.gueltigAbTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.errorProvider.SetIconAlignment(this.gueltigAbTxt, ErrorIconAlignment.MiddleLeft);
            this.gueltigAbTxt.Location = new Point(200, 3);
            this.gueltigAbTxt.Name = "gueltigAbTxt";
            this.gueltigAbTxt.Size = new Size(270, 20);
            this.gueltigAbTxt.TabIndex = 1;
            this.gueltigAbTxt.Validated += new EventHandler(this.gueltig_Validated);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
                this.addStripBn,
                this.removeStripBn});
            this.toolStrip.Location = new Point(0, 19);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new Size(473, 25);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip1";
            // 
            // addStripBn
            // 
            this.addStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.addStripBn.Image = Resources.NewDocument;
            this.addStripBn.ImageTransparentColor = Color.Magenta;
            this.addStripBn.Name = "addStripBn";
            this.addStripBn.Size = new Size(29, 22);
            this.addStripBn.Text = "Neue Steuerpflicht aufnehmen";
            this.addStripBn.DropDownOpening += new EventHandler(this.addStripBn_DropDownOpening);
            // 
            // removeStripBn
            // 
            this.removeStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.removeStripBn.Image = Resources.Delete;
            this.removeStripBn.ImageTransparentColor = Color.Magenta;
            this.removeStripBn.Name = "removeStripBn";
            this.removeStripBn.Size = new Size(23, 22);
            this.removeStripBn.Text = "Steuerpflicht entfernen";
            this.removeStripBn.Click += new EventHandler(this.removeStripBn_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // boundGridColumnToolTip
            // 
            this.boundGridColumnToolTip.UseDisplayNames = true;
            // 
            // stichBindingSource
            // 
            this.stichBindingSource.CurrentItemChanged += new EventHandler(this.stichBindingSource_CurrentItemChanged);
            // 
            // EditPersonSteuernControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.editBaseControl1);
            this.Name = "EditPersonSteuernControl";
            this.Size = new Size(473, 640);
            this.editBaseControl1.ResumeLayout(false);
            this.editBaseControl1.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            this.splitContainer.ResumeLayout(false);
            ((ISupportInitialize)this.steuerpflichtenGrid).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.editSteuerpflichtBaseControl.ResumeLayout(false);
            this.editSteuerpflichtBaseControl.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((ISupportInitialize)this.errorProvider).EndInit();
            ((ISupportInitialize)this.stichBindingSource).EndInit();
            this.ResumeLayout(false);
        }

        #endregion // Komponenten
    }
}
