/*
 * Lets a user edit the relationships (Beziehung) of one person and, for a natural person, of their
 * spouse as well. The relationships are loaded through the manager pool and wrapped in
 * DisplayBeziehung rows, which are bound to a grid through bindList. Selecting a row pushes that
 * Beziehung into the embedded detail editor. The Zuordnung column controls which of the two
 * persons holds a link, by adding, reviving or flagging entries in each person's Beziehungen list.
 * ValidSettings fills errList, which the grid shows as row errors, and Save writes the changed
 * links of both persons. SetPerson must load the data before Display builds the rows.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Linq;
using System.Drawing;
using Vallalia;
using Vallalia.Data;
using Vallalia.Connector;
using Vallalia.ComponentModel;
using Vallalia.StammdatenBasics;
using C1.Win.C1FlexGrid;
using Vallalia.Common.Controls;
using System.ComponentModel;
using System;
using Vallalia.Business;
using Vallalia.BusinessObjects;

namespace DrariRia.Controls.Edit
{
  /// <summary>
  /// Bearbeiten der Beziehungen einer Person
  /// </summary>
  [DesignerCategory("UserControl")]
  [Description("Steuerelement für Eingabe der Beziehungen einer Person in den Stammdaten")]
  internal class EditPersonBeziehungenControl : EditBaseControl
  {
    /// <summary>
    /// Displayzustand der einer Beziehung zugeordenten Person(en)
    /// </summary>
    private enum BeziehungZuordnung
    {
      /// <summary>
      /// Null-Zustand
      /// </summary>
      None,

      /// <summary>
      /// Zuordnung zur fixen Person
      /// </summary>
      Person,

      /// <summary>
      /// Zuordnung zum Ehegatten
      /// </summary>
      Ehegatte,

      /// <summary>
      /// Zuordnung zu beiden
      /// </summary>
      Beide
    }

    /// <summary>
    /// Klasse intern u.a. zum Binden/Anzeige der Beziehungen.
    /// </summary>
    private class DisplayBeziehung : INotifyPropertyChanged, IComparable<DisplayBeziehung>
    {
      /// <summary>
      /// One Beziehung instance can be linked from both the person's and the spouse's list, so
      /// edits made through this row affect both.
      /// </summary>
      private readonly Beziehung beziehung;
      /// <summary>
      /// The fixed person that Zuordnung is measured against; the spouse is always derived from it.
      /// </summary>
      private readonly Person person;
      /// <summary>
      /// Shared with the outer control, which clears and refills it in place, so every existing row
      /// sees newly loaded kinds.
      /// </summary>
      private readonly Dictionary<long, Beziehungsart> beziehungsarten;

      public DisplayBeziehung(Person person, Beziehung beziehung, Dictionary<long, Beziehungsart> beziehungsarten)
      {
        this.person = person;
        this.beziehung = beziehung;
        this.beziehungsarten = beziehungsarten;
      }

      /// <summary>
      /// Yields null for anyone who is not a NatuerlichePerson, so the spouse branches below are
      /// skipped for such persons.
      /// </summary>
      private NatuerlichePerson Ehegatte
      {
        get
        {
          NatuerlichePerson np = person as NatuerlichePerson;
          if (np != null)
            return np.Daten.Eigenschaft.Ehegatte;
          else
            return null;
        }
      }

      [DisplayName("Beziehungsart")]
      public long ArtId
      {
        get { return beziehung.ArtId; }
        // Always stores the id. Art is replaced only when the id is found in beziehungsarten, so
        // an unknown id leaves the previous Art object in place.
        set
        {
          beziehung.ArtId = value;
          Beziehungsart b;
          if (beziehungsarten.TryGetValue(value, out b))
            beziehung.Art = b;
          OnPropertyChanged("ArtId");
        }
      }

      public Person Person
      {
        get { return beziehung.Person; }
        set
        {
          beziehung.Person = value;
          OnPropertyChanged("Person");
        }
      }

      public Beziehung Beziehung
      {
        get { return beziehung; }
      }

      /// <summary>
      /// Collects who currently holds a link that is not deleted: the person, the spouse, both, or
      /// nobody.
      /// </summary>
      private List<Person> BeziehungZuordnungen
      {
        get
        {
          List<Person> pList = new List<Person>();
          if (FindBeziehung(false, person) != null)
            pList.Add(person);
          if (Ehegatte != null)
          {
            if (FindBeziehung(false, Ehegatte) != null)
              pList.Add(Ehegatte);
          }
          return pList;
        }
      }

      [DisplayName("Zuordnung")]
      [Description("Mit wem die Person in Beziehung steht.")]
      public BeziehungZuordnung Zuordnung
      {
        // For example, a link found only in the spouse's list gives Ehegatte. Without a spouse the
        // result can only be Person or None.
        get
        {
          List<Person> pList = BeziehungZuordnungen;
          if (Ehegatte != null)
          {
            if (pList.Contains(Ehegatte) && pList.Contains(person))
              return BeziehungZuordnung.Beide;
            else if (pList.Contains(Ehegatte))
              return BeziehungZuordnung.Ehegatte;
          }
          if (pList.Contains(person))
            return BeziehungZuordnung.Person;
          else
            return BeziehungZuordnung.None;
        }
        set
        {
          // Compares against the state computed from the lists, so reassigning the current value
          // changes nothing.
          if (Zuordnung == value) return;
          switch (value)
          {
            // None unlinks both persons. Person links the person and unlinks the spouse, Ehegatte
            // does the reverse, and Beide links both without unlinking anyone. If there is no
            // spouse, the Ehegatte case only removes the person's link.
            case BeziehungZuordnung.None:
              RemoveBeziehung();
              break;
            case BeziehungZuordnung.Person:
              SetBeziehung(person, Ehegatte);
              break;
            case BeziehungZuordnung.Ehegatte:
              SetBeziehung(Ehegatte, person);
              break;
            case BeziehungZuordnung.Beide:
              SetBeziehung(person, null);
              SetBeziehung(Ehegatte, null);
              break;
          }
        }
      }

      /// <summary>
      /// SetBeziehung ignores a null spouse, so this also works for persons without one.
      /// </summary>
      internal void RemoveBeziehung()
      {
        SetBeziehung(null, person);
        SetBeziehung(null, Ehegatte);
      }

      /// <summary>
      /// On removal, a link that was never saved (Id 0) is dropped from the list, while a saved
      /// link is only flagged Geloescht so that Save can delete its row. On adding, deleted entries
      /// are searched too, so a flagged link is revived by clearing both flags instead of being
      /// added a second time. Otherwise a new link with unbounded validity is created.
      /// </summary>
      private void SetBeziehung(Person pAdd, Person pRemove)
      {
        if (pRemove != null)
        {
          StichtagZuordnung<Beziehung> ex = FindBeziehung(false, pRemove);
          if (ex != null)
          {
            if (ex.Id == 0)
              pRemove.Beziehungen.Remove(ex);
            else
              ex.Geloescht = true;
          }
        }
        if (pAdd != null)
        {
          StichtagZuordnung<Beziehung> ex = FindBeziehung(true, pAdd);
          if (ex == null)
          {
            pAdd.AddBeziehungen(beziehung, DateTime.MinValue, DateTime.MaxValue);
          }
          else
          {
            ex.Geloescht = false;
            ex.Eigenschaft.Geloescht = false;
          }
        }
      }

      /// <summary>
      /// Matches by reference, or by Id for a saved Beziehung, so a separately loaded instance with
      /// the same Id also counts. When withGeloescht is false, entries whose link or Beziehung is
      /// flagged are ignored. A null result is treated by callers as no link.
      /// </summary>
      internal StichtagZuordnung<Beziehung> FindBeziehung(bool withGeloescht, Person pers)
      {
        Predicate<StichtagZuordnung<Beziehung>> pred;
        pred = delegate(StichtagZuordnung<Beziehung> item)
          {
            if (!withGeloescht && (item.Geloescht || item.Eigenschaft.Geloescht))
              return false;
            else if (item.Eigenschaft == beziehung || (beziehung.Id > 0 && item.Eigenschaft.Id == beziehung.Id))
              return true;
            else
              return false;
          };
        return pers.Beziehungen.Find(pred);
      }

      #region INotifyPropertyChanged Members

      public event PropertyChangedEventHandler PropertyChanged;

      protected virtual void OnPropertyChanged(string propertyName)
      {
        if (PropertyChanged != null)
          PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }

      #endregion

      #region IComparable<DisplayBeziehung> Members

      /// <summary>
      /// Gives the order Person, Beide, then the rest by enum value, i.e. None before Ehegatte. For
      /// example, comparing Ehegatte with None falls through to the enum comparison, 2 against 0,
      /// so None sorts first. Zuordnung is recomputed on every call.
      /// </summary>
      public int CompareTo(DisplayBeziehung other)
      {
        BeziehungZuordnung tp = this.Zuordnung;
        BeziehungZuordnung op = other.Zuordnung;
        if (tp == op)
          return 0;
        else if (tp == BeziehungZuordnung.Person)
          return -1;
        else if (op == BeziehungZuordnung.Person)
          return 1;
        else if (tp == BeziehungZuordnung.Beide)
          return -1;
        else if (op == BeziehungZuordnung.Beide)
          return 1;
        else
          return tp.CompareTo(op);
      }

      #endregion
    }

    /// <summary>
    /// Can be null; every action that edits data checks for this and does nothing without a person.
    /// </summary>
    private Person person;
    /// <summary>
    /// Data source of the grid; Display rebuilds it completely.
    /// </summary>
    private readonly BindingListView<DisplayBeziehung> bindList;
    /// <summary>
    /// Error text per row, built by ValidSettings and shown by GetRowErrorInfo; cleared whenever
    /// the person changes.
    /// </summary>
    private readonly Dictionary<DisplayBeziehung, string> errList;
    /// <summary>
    /// Handed to every DisplayBeziehung by reference; it is refilled rather than replaced so the
    /// rows keep seeing it.
    /// </summary>
    private readonly Dictionary<long, Beziehungsart> beziehungsarten;
    /// <summary>
    /// Column indexes are looked up by name once, from the columns the grid defines in its
    /// ColumnInfo resource.
    /// </summary>
    private readonly int colError;
    private readonly int colArtId;
    private readonly int colPerson;
    private readonly int colZuordnung;
    /// <summary>
    /// Design width of the Zuordnung column, kept so VisibleZuordnung can restore it after hiding
    /// the column with width 0.
    /// </summary>
    private readonly int widthColZuordnung;

    /// <summary>
    /// Erstellt eine neue Instandz der Klasse <see cref="EditPersonBeziehungenControl"/>.
    /// </summary>
    public EditPersonBeziehungenControl()
    {
      // Must run first: the column lookups below need the grid and its columns to exist.
      InitializeComponent();
      errList = new Dictionary<DisplayBeziehung, string>();
      colError = beziehungenGrid.Cols["Error"].Index;
      colArtId = beziehungenGrid.Cols["ArtId"].Index;
      colPerson = beziehungenGrid.Cols["Person"].Index;
      colZuordnung = beziehungenGrid.Cols["Zuordnung"].Index;
      widthColZuordnung = beziehungenGrid.Cols[colZuordnung].Width;

      beziehungControl.Beziehungsarten += new EventHandler<EditBeziehungControl.BeziehungsartenEventArgs>(beziehungControl_Beziehungsarten);
      beziehungsarten = new Dictionary<long, Beziehungsart>();

      bindList = new BindingListView<DisplayBeziehung>();
      beziehungenGrid.DataSource = bindList;
      boundGridColumnToolTip.AddGrid(beziehungenGrid);
    }

    /// <summary>
    /// Gibt an bzw. legt fest, ob die Überschrift (Headline) angezeigt werden soll.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Boolean Headline
    {
      // Always false; assignments are ignored.
      get { return false; }
      set { }
    }

    /// <summary>
    /// The column is hidden by giving it width 0, and shown again at its saved width.
    /// </summary>
    private Boolean VisibleZuordnung
    {
      get
      {
        return beziehungenGrid.Cols[colZuordnung].Width != 0;
      }
      set
      {
        beziehungenGrid.Cols[colZuordnung].Width = value ? widthColZuordnung : 0;
      }
    }

    private NatuerlichePerson Ehegatte
    {
      get
      {
        NatuerlichePerson np = person as NatuerlichePerson;
        if (np != null)
          return np.Daten.Eigenschaft.Ehegatte;
        else
          return null;
      }
    }

    /// <summary>
    /// Liefert die ausgewählte Beziehung im Grid, oder eine leere Beziehung
    /// </summary>
    /// <value>Die selektierte Beziehung</value>
    private Beziehung SelectedBeziehung
    {
      get
      {
        DisplayBeziehung s = SelectedDisplayBeziehung;
        if (s != null)
          return s.Beziehung;
        else
          return null;
      }
      // Selects the first row that wraps the given object and keeps the current column. If no row
      // matches, the selection stays as it is.
      set
      {
        // über DisplayBeziehung finden
        foreach (Row row in beziehungenGrid.Rows)
        {
          DisplayBeziehung s=row.DataSource as DisplayBeziehung;
          if (s != null &&  s.Beziehung == value)
          {
            beziehungenGrid.Select(row.Index, beziehungenGrid.Col, true);
            break;
          }
        }
      }
    }

    private DisplayBeziehung SelectedDisplayBeziehung
    {
      get
      {
        // Row -1 means nothing is selected. A row without a DisplayBeziehung, such as the header
        // row, also yields null.
        if (beziehungenGrid.Row > -1)
          return beziehungenGrid.Rows[beziehungenGrid.Row].DataSource as DisplayBeziehung;
        else
          return null;
      }
      set
      {
        foreach (Row row in beziehungenGrid.Rows)
        {
          if (row.DataSource == value)
          {
            beziehungenGrid.Select(row.Index, beziehungenGrid.Col, true);
            break;
          }
        }
      }
    }

    #region Controlinitialisierung

    /// <summary>
    /// Override für OnLoad
    /// </summary>
    /// <param name="e">Ein <see cref="System.EventArgs"/>-Objekt, das die Ereignisdaten enthält.</param>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // Builds the rows from whatever person is set at this point.
      Display();
    }

    public override void Init(string laufwerk, DateTime? stichtag, VallaliaDbConnection connection)
    {
      base.Init(laufwerk, stichtag, connection);
      // The detail editor gets the same drive, reference date and connection.
      beziehungControl.Init(laufwerk, stichtag, connection);
      Display();
    }

    /// <summary>
    /// Setzt die Person (vllt. null) und zeigt die Beziehungen der Person an.
    /// </summary>
    /// <param name="pers">Person, deren Beziehungen angezeigt werden sollen</param>
    /// <param name="connection">Datenbank-Connection</param>
    public void SetPerson(Person pers, VallaliaDbConnection connection)
    {
      // Passing the same person again keeps any pending edits; only a different person resets the
      // view.
      if (person != pers)
      {
        // The Zuordnung column only makes sense when a spouse is possible.
        VisibleZuordnung = pers is NatuerlichePerson;
        errList.Clear();
        person = pers;
        LoadBeziehungen(connection);   // Kommt vor Display()!
        beziehungControl.SetBeziehung(null, null);
        Display();
        // The load and display steps are not user edits, so the flag is cleared even if
        // SetBindingsAndControl raised it.
        Changed = false;
      }
    }

    /// <summary>
    /// Erstelle DataMap, welche ein Beziehungs-Objekt per @see BeziehungZuordnung zu beteiligten
    /// <see cref="Person">Personen</see> mappt
    /// </summary>
    private void CreateDataMapEx()
    {
      // Keys are the enum values and the values are what the Zuordnung dropdown shows. Without a
      // spouse only None and Person are offered; with a spouse, Ehegatte and Beide are added.
      Dictionary<BeziehungZuordnung, object> map = new Dictionary<BeziehungZuordnung, object>();
      map.Add(BeziehungZuordnung.None, string.Empty);
      if (person != null)
      {
        map.Add(BeziehungZuordnung.Person, person);
        if (Ehegatte != null)
        {
          map.Add(BeziehungZuordnung.Ehegatte, Ehegatte);
          map.Add(BeziehungZuordnung.Beide, "Beide");
        }
      }
      beziehungenGrid.Cols[colZuordnung].DataMap = map;
    }

    #endregion

    #region Daten laden

    /// <summary>
    /// Zugehörige Beziehungen laden
    /// </summary>
    /// <param name="connection">Datenbank-Connection</param>
    internal void ReloadBeziehungen(VallaliaDbConnection connection)
    {
      // Unlike SetPerson, a reload keeps the current Changed state.
      Boolean wasChanged = Changed;
      LoadBeziehungen(connection);
      beziehungControl.SetBeziehung(null, null);
      Display();
      Changed = wasChanged;
    }

    /// <summary>
    /// Zugehörige Beziehungen laden
    /// </summary>
    /// <param name="connection">Datenbank-Connection</param>
    private void LoadBeziehungen(VallaliaDbConnection connection)
    {
      // A person with an Id of 0 or less has nothing stored yet, so only the in-memory lists are
      // used.
      if (person != null && person.Id > 0)
      {
        using (ManagerPool pool = new ManagerPool(Laufwerk, connection))
        {
          PersonManager pm = pool.GetManager<PersonManager>();
          // Personenliste, bei welchen der Beziehungsartkey geladen werden soll. Doppelte Einträge vermeiden.
          List<Beziehung> lt = new List<Beziehung>();

          List<Person> noGeloeschtList = new List<Person>();
          noGeloeschtList.Add(person);
          if (Ehegatte != null)
            noGeloeschtList.Add(Ehegatte);
          // The links of the person and the spouse are loaded only if not loaded yet, by reference
          // date when StichtagInit is set.
          foreach (Person pers in noGeloeschtList)
          {
            if (!pers.BeziehungenLoaded)
            {
              if (StichtagInit.HasValue)
                pm.LoadBeziehungen(new Person[] { pers }, StichtagInit.Value);
              else
                pm.LoadBeziehungen(pers, false);
            }
            // Queues each live Beziehung whose Art or Person is still missing. The Contains check
            // stops a Beziehung already queued for its Art from being queued again for its Person.
            foreach (StichtagZuordnung<Beziehung> sbz in pers.Beziehungen)
            {
              if (sbz.Geloescht || sbz.Eigenschaft == null || sbz.Eigenschaft.Geloescht)
                continue;
              if (!sbz.Eigenschaft.ArtLoaded && sbz.Eigenschaft.ArtId > 0)
                lt.Add(sbz.Eigenschaft);
              if (!sbz.Eigenschaft.PersonLoaded && sbz.Eigenschaft.PersonId > 0)
                if (!lt.Contains(sbz.Eigenschaft))
                  lt.Add(sbz.Eigenschaft);
            }
          }
          // Art and Person are fetched in one batch. Art uses StichtagInit when set, while Person
          // always uses Stichtag.
          if (lt.Count > 0)
          {
            BeziehungManager lm = pool.GetManager<BeziehungManager>();
            if (StichtagInit.HasValue)
              lm.LoadArt(lt, StichtagInit.Value);
            else
              lm.LoadArt<Beziehungsart>(lt);
            lm.LoadPerson(lt, Stichtag);
          }
        }
      }
    }

    #endregion

    /// <summary>
    /// Every row wraps the fixed person, so the Zuordnung of a relationship is always stated from
    /// that person's point of view.
    /// </summary>
    private void Display()
    {
      bindList.Clear();
      if (person != null)
      {
        List<DisplayBeziehung> list = new List<DisplayBeziehung>();
        // Unsaved relationships add Id 0 here, which is why the spouse loop below falls back to a
        // reference check for them.
        List<long> bzIDs = new List<long>();
        foreach (StichtagZuordnung<Beziehung> sbz in person.Beziehungen)
        {
          if (!sbz.Geloescht && !sbz.Eigenschaft.Geloescht)
          {
            list.Add(new DisplayBeziehung(person, sbz.Eigenschaft, beziehungsarten));
            bzIDs.Add(sbz.Eigenschaft.Id);
          }
        }
        if (Ehegatte != null)
        {
          foreach (StichtagZuordnung<Beziehung> sbz in Ehegatte.Beziehungen)
          {
            // Duplicates are skipped by Id, or by reference when unsaved, so a Beziehung linked to
            // both spouses shows once.
            if (!sbz.Geloescht && !sbz.Eigenschaft.Geloescht && (sbz.Eigenschaft.Id == 0
              ? !list.Exists(d => d.Beziehung == sbz.Eigenschaft)
              : !bzIDs.Contains(sbz.Eigenschaft.Id)))
            {
              list.Add(new DisplayBeziehung(person, sbz.Eigenschaft, beziehungsarten));
              bzIDs.Add(sbz.Eigenschaft.Id);
            }
          }
        }

        // Uses DisplayBeziehung.CompareTo, so person-only links come first.
        list.Sort();
        bindList.AddRange(list);
      }
      // Rebuilt every time because the spouse, and with it the offered choices, depends on the
      // current person.
      CreateDataMapEx();
      SetBindingsAndControl();
    }

    private void SetBindingsAndControl()
    {
      // Damit 'Changed' überhaupt gesetzt werden kann
      if (!Changed && beziehungControl.Changed)
        SetChanged();
      // The detail editor shows the selected Beziehung and is read-only when this control is
      // read-only or no row is selected.
      Beziehung b = SelectedBeziehung;
      beziehungControl.SetBeziehung(b, null);
      beziehungControl.ReadOnly = ReadOnly || b == null;
    }

    /// <summary>
    /// Löst das Ereignis <see cref="Controls.EditBaseControl.ReadOnlyChanged"/> aus.
    /// </summary>
    /// <param name="e">Ein <see cref="System.EventArgs"/>-Objekt, das die Ereignisdaten enthält.</param>
    protected override void OnReadOnlyChanged(EventArgs e)
    {
      base.OnReadOnlyChanged(e);
      // With no Beziehung loaded, the editor stays read-only as SetBindingsAndControl left it.
      if (beziehungControl.Beziehung != null)
        beziehungControl.ReadOnly = ReadOnly;
    }

    #region Datenspeicherung

    /// <summary>
    /// Liefert <b>false</b>, wenn die Einstellungen nicht vollständig sind.
    /// </summary>
    /// <returns><b>false</b>, wenn die Einstellungen nicht vollständig sind.</returns>
    public Boolean ValidSettings()
    {
      // Rebuilds errList from scratch. Required properties come from EditManager and are joined
      // with ", " after the trailing separator is cut off. Rows without a Zuordnung get
      // "Zuordnung" appended, and at the end each entry is wrapped in brackets. For example,
      // missing A and B plus no Zuordnung gives "A, B, " then "A, B", then "A, B, Zuordnung", and
      // finally "(A, B, Zuordnung)".
      if (person == null)
        return false;
      errList.Clear();
      {
        Dictionary<String, PropertyInfo> requiredPropertyList = EditManager.RequiredProperties(typeof(Beziehung));
        if (requiredPropertyList.Count > 0)
        {
          foreach (DisplayBeziehung db in bindList)
          {
            // Relationships flagged as deleted are not validated.
            if (db.Beziehung.Geloescht)
              continue;
            String errorProperties = String.Empty;
            foreach (PropertyInfo pInfo in requiredPropertyList.Values)
              if (!EditManager.ValidRequiredPropertyEx(db.Beziehung, pInfo))
                errorProperties += EditManager.GetDisplayName(pInfo) + ", ";
            if (!String.IsNullOrEmpty(errorProperties))
              errList.Add(db, errorProperties.Remove(errorProperties.Length - 2));
          }
        }
      }
      foreach (DisplayBeziehung db in bindList)
      {
        if (db.Zuordnung == BeziehungZuordnung.None)
        {
          String s;
          if (errList.TryGetValue(db, out s))
            errList[db] += ", Zuordnung";
          else
            errList.Add(db, "Zuordnung");
        }
      }
      List<DisplayBeziehung> keys = new List<DisplayBeziehung>(errList.Keys);
      foreach (DisplayBeziehung db in keys)
        errList[db] = "(" + errList[db] + ")";
      // Forces a repaint so the grid asks GetRowErrorInfo for the new texts.
      beziehungenGrid.Invalidate();
      return errList.Count == 0;
    }

    /// <summary>
    /// Without a person there is nothing to save, so no change is recorded.
    /// </summary>
    private void SetChanged()
    {
      if (person != null)
        Changed = true;
    }

    /// <summary>
    /// Checks whether the Beziehung is still linked by an entry not flagged Geloescht, first for
    /// the person and then for the spouse. Only after that does it ask EditManager whether anything
    /// else references it. Each search uses the first matching entry only.
    /// </summary>
    private Boolean BeziehungInUse(Beziehung k, Person pers, EditManager em)
    {
      StichtagZuordnung<Beziehung> szV = pers.Beziehungen.Find(
        delegate(StichtagZuordnung<Beziehung> item)
        {
          return item.Eigenschaft == k || (item.Eigenschaft.Id > 0 && item.Eigenschaft.Id == k.Id);
        }
      );
      if (szV != null && !szV.Geloescht)
        return true;
      if (Ehegatte != null)
      { // Prüfung erfolgt unter Beiden
        szV = Ehegatte.Beziehungen.Find(
          delegate(StichtagZuordnung<Beziehung> item)
          {
            return item.Eigenschaft == k || (item.Eigenschaft.Id > 0 && item.Eigenschaft.Id == k.Id);
          }
        );
        if (szV != null && !szV.Geloescht)
          return true;
      }
      return em.ObjectInUse(k, pers, "Beziehungen");
    }

    /// <summary>
    /// Speichert die Daten in die Datenbank
    /// </summary>
    /// <param name="connection">Datenbank-Connection</param>
    internal void Save(VallaliaDbConnection connection)
    {
      // Both the drive and the person must be set, otherwise InvalidOperationException is thrown.
      if (string.IsNullOrEmpty(Laufwerk))
        throw new InvalidOperationException("Zentrallaufwerk unbekannt.");
      if (person == null)
        throw new InvalidOperationException("Keine Person angegeben.");
      using (ManagerPool pool = new ManagerPool(Laufwerk, connection))
      {
        EditManager em = pool.GetManager<EditManager>();
        PersonManager pm = pool.GetManager<PersonManager>();
        BeziehungManager bm = pool.GetManager<BeziehungManager>();
        List<Person> persList = new List<Person>();
        persList.Add(person);
        if (Ehegatte != null)
          persList.Add(Ehegatte);
        foreach (Person pers in persList)
        {
          foreach (StichtagZuordnung<Beziehung> szV in pers.Beziehungen)
          {
            // Saved links with no change to the link or its Beziehung are skipped; new links (Id
            // 0) are always processed.
            if (!szV.Changed && szV.Id != 0 && !szV.Eigenschaft.Changed)
              continue;
            if (szV.Geloescht || szV.Eigenschaft.Geloescht)
            {
              // A link that was never saved needs no database work. A saved one has its row
              // deleted and its Id reset to 0, and the Beziehung itself is deleted only if nothing
              // still uses it.
              if (szV.Id != 0)
              {
                pm.RemoveBeziehungen(szV.Id);
                szV.Id = 0;
                if (!BeziehungInUse(szV.Eigenschaft, pers, em))
                  bm.RemoveExisting(szV.Eigenschaft);
              }
            }
            else
            {
              // The Beziehung is written before the link, because the link row needs its Id. For a
              // new relationship linked to both persons, the person's pass inserts it and clears
              // Changed, so the spouse's pass only adds the second link row.
              if (szV.Eigenschaft.Id == 0)
                bm.InsertNew(szV.Eigenschaft);
              else if (szV.Eigenschaft.Changed)
                bm.UpdateExisting(szV.Eigenschaft);
              if (szV.Id == 0)
                szV.Id = pm.AddBeziehungen(szV.GueltigAb, szV.GueltigBis, pers.Id, szV.Eigenschaft.Id);
            }
            // Flags are cleared for every processed entry, including deleted ones, so the next
            // Save skips or ignores them.
            szV.Changed = false;
            szV.Eigenschaft.Changed = false;
          }
        }
      }
      Changed = false;
    }
    #endregion

    #region Eventhandler

    private void BeziehungAdd()
    {
      if (person == null)
        return;

      // The new row is linked to both persons. Without a spouse the Beide setter only links the
      // person. The row is appended unsorted and then selected so the detail editor shows it.
      DisplayBeziehung db = new DisplayBeziehung(person, new Beziehung(), beziehungsarten);
      db.Zuordnung = BeziehungZuordnung.Beide; // Setter der Zuordnung
      bindList.Add(db);

      SelectedBeziehung = db.Beziehung;
      beziehungControl.Focus();
      SetChanged();
    }

    private void BeziehungRemove()
    {
      if (person == null)
        return;

      // RemoveBeziehung drops unsaved links and flags saved ones, which Save then deletes from the
      // database; removing the row only affects the view.
      DisplayBeziehung db = SelectedDisplayBeziehung;
      if (db != null)
      {
        db.RemoveBeziehung();  // Muß hier stehen (vor Remove)
        bindList.Remove(db);
        SetChanged();
      }
    }

    /// <summary>
    /// The grid's value map and the shared dictionary are rebuilt from the kinds the detail editor
    /// delivers. A duplicate Id would make Dictionary.Add throw ArgumentException.
    /// </summary>
    private void beziehungControl_Beziehungsarten(object sender, EditBeziehungControl.BeziehungsartenEventArgs e)
    {
      beziehungsarten.Clear();
      Column col = beziehungenGrid.Cols[colArtId];
      col.DataMap = new Dictionary<long, Beziehungsart>();
      foreach (Beziehungsart bza in e.Beziehungsarten)
      {
        col.DataMap.Add(bza.Id, bza);
        beziehungsarten.Add(bza.Id, bza);
      }
    }

    private void addStripBn_Click(object sender, EventArgs e)
    {
      BeziehungAdd();
    }

    private void removeStripBn_Click(object sender, EventArgs e)
    {
      BeziehungRemove();
    }

    private void beziehungenGrid_AfterSelChange(object sender, RangeEventArgs e)
    {
      // Each selection change reloads the detail editor with the newly selected Beziehung.
      SetBindingsAndControl();
    }

    private void beziehungenGrid_GetRowErrorInfo(object sender, GetErrorInfoEventArgs e)
    {
      // The error text is only supplied for the error column, and only for rows that failed
      // ValidSettings.
      if (e.Row > -1 && e.Col == colError)
      {
        DisplayBeziehung db = beziehungenGrid.Rows[e.Row].DataSource as DisplayBeziehung;
        String errorProperties;
        if (db != null && errList.TryGetValue(db, out errorProperties))
          e.ErrorText = "Angaben fehlen. " + errorProperties;
      }
    }

    private void beziehungenGrid_CellButtonClick(object sender, RowColEventArgs e)
    {
      // The button in the Person column opens the person selector with the current person
      // preselected. A new person is stored only when the dialog returns true.
      if (e.Row > -1 && e.Col == colPerson)
      {
        DisplayBeziehung db = beziehungenGrid.Rows[e.Row].DataSource as DisplayBeziehung;
        if (db != null)
        {
          Person pers = db.Beziehung.Person;
          if (Selector.ShowDialogPersonen(this, Laufwerk, PersonExtendedTypes.AllePersonen,
            AllowCreatePerson, ref pers))
          {
            db.Person = pers;
            SetChanged();
          }
        }
      }
    }

    private void beziehungenGrid_AfterEdit(object sender, RowColEventArgs e)
    {
      // Any cell edit in the grid counts as a change.
      SetChanged();
    }
    #endregion

    /// <summary>
    /// Gibt an bzw. legt fest, ob bei Auswahl einer Person auch neue Personen angelegt werden dürfen.
    /// </summary>
    [DefaultValue(false)]
    [Description("ob bei Auswahl einer Person (z.B.: Ehegatte auch neue Personen angelegt werden dürfen)")]
    public bool AllowCreatePerson
    {
      get
      {
        // Kept in the detail editor and also passed to the person selector opened from the grid.
        return beziehungControl.AllowCreatePerson;
      }
      set
      {
        beziehungControl.AllowCreatePerson = value;
      }
    }

    #region Komponenten-Designer

    private EditBeziehungControl beziehungControl;
    /// <summary>
    /// Hosts the toolbar and the split container that holds the grid and the detail editor.
    /// </summary>
    private EditBaseControl editBaseControl1;
    private ToolStripEx toolStrip;
    private ToolStripButton addStripBn;
    private ToolStripButton removeStripBn;
    private ProfessionalFlexGrid beziehungenGrid;
    private ContextMenuStrip contextMenuStrip;
    private ToolStripMenuItem neueBeziehungAufnehmenToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem beziehungEntfernenToolStripMenuItem;
    private SplitContainer splitContainer;
    private BoundGridColumnToolTip boundGridColumnToolTip;
    private IContainer components = null;

    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
      // Releases the components container, which owns the context menu and the tooltip helper.
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Places the grid in the fixed upper panel and the detail editor in the scrollable lower
    /// panel. The grid columns come from the ColumnInfo resource and must include Error, ArtId,
    /// Person and Zuordnung. The toolbar buttons and the context menu items share the same add and
    /// remove handlers.
    /// </summary>
    private void InitializeComponent()
    {
      components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(EditPersonBeziehungenControl));
      beziehungControl = new EditBeziehungControl();
      editBaseControl1 = new EditBaseControl();
      splitContainer = new SplitContainer();
      beziehungenGrid = new ProfessionalFlexGrid();
      contextMenuStrip = new ContextMenuStrip(components);
      neueBeziehungAufnehmenToolStripMenuItem = new ToolStripMenuItem();
      toolStripSeparator1 = new ToolStripSeparator();
      beziehungEntfernenToolStripMenuItem = new ToolStripMenuItem();
      toolStrip = new ToolStripEx();
      addStripBn = new ToolStripButton();
      removeStripBn = new ToolStripButton();
      boundGridColumnToolTip = new BoundGridColumnToolTip(components);
      editBaseControl1.SuspendLayout();
      splitContainer.Panel1.SuspendLayout();
      splitContainer.Panel2.SuspendLayout();
      splitContainer.SuspendLayout();
      ((ISupportInitialize)beziehungenGrid).BeginInit();
      contextMenuStrip.SuspendLayout();
      toolStrip.SuspendLayout();
      SuspendLayout();
      // 
      // beziehungControl
      // 
      beziehungControl.AutoSize = true;
      beziehungControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      beziehungControl.Dock = DockStyle.Top;
      beziehungControl.Location = new Point(0, 0);
      beziehungControl.MinimumSize = new Size(254, 0);
      beziehungControl.Name = "beziehungControl";
      beziehungControl.Size = new Size(408, 75);
      beziehungControl.TabIndex = 0;
      beziehungControl.Text = "Beziehung bearbeiten";
      // 
      // editBaseControl1
      // 
      editBaseControl1.Controls.Add(splitContainer);
      editBaseControl1.Controls.Add(toolStrip);
      editBaseControl1.Dock = DockStyle.Fill;
      editBaseControl1.Location = new Point(0, 19);
      editBaseControl1.Name = "editBaseControl1";
      editBaseControl1.Size = new Size(408, 341);
      editBaseControl1.TabIndex = 1;
      editBaseControl1.Text = "Beziehungen";
      // 
      // splitContainer
      // 
      splitContainer.Dock = DockStyle.Fill;
      splitContainer.FixedPanel = FixedPanel.Panel1;
      splitContainer.Location = new Point(0, 44);
      splitContainer.Name = "splitContainer";
      splitContainer.Orientation = Orientation.Horizontal;
      splitContainer.Panel1.Controls.Add(beziehungenGrid);
      splitContainer.Panel2.AutoScroll = true;
      splitContainer.Panel2.Controls.Add(beziehungControl);
      splitContainer.Size = new Size(408, 297);
      splitContainer.SplitterDistance = 150;
      splitContainer.TabIndex = 3;
      // 
      // beziehungenGrid
      // 
      beziehungenGrid.AllowDragging = AllowDraggingEnum.None;
      beziehungenGrid.AutoGenerateColumns = false;
      beziehungenGrid.AutoResize = false;
      beziehungenGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
      beziehungenGrid.ColumnInfo = resources.GetString("beziehungenGrid.ColumnInfo");
      beziehungenGrid.ContextMenuStrip = contextMenuStrip;
      beziehungenGrid.Dock = DockStyle.Fill;
      beziehungenGrid.DrawMode = DrawModeEnum.OwnerDraw;
      beziehungenGrid.ExtendLastCol = true;
      beziehungenGrid.KeyActionEnter = KeyActionEnum.MoveAcrossOut;
      beziehungenGrid.KeyActionTab = KeyActionEnum.MoveAcrossOut;
      beziehungenGrid.Location = new Point(0, 0);
      beziehungenGrid.Name = "beziehungenGrid";
      beziehungenGrid.ReselectWithRightMouse = true;
      beziehungenGrid.Rows.Count = 1;
      beziehungenGrid.Rows.DefaultSize = 17;
      beziehungenGrid.SelectionMode = SelectionModeEnum.Row;
      beziehungenGrid.ShowButtons = ShowButtonsEnum.Always;
      beziehungenGrid.ShowErrors = true;
      beziehungenGrid.Size = new Size(408, 150);
      beziehungenGrid.StyleInfo = resources.GetString("beziehungenGrid.StyleInfo");
      beziehungenGrid.TabIndex = 2;
      beziehungenGrid.AfterSelChange += new RangeEventHandler(beziehungenGrid_AfterSelChange);
      beziehungenGrid.AfterEdit += new RowColEventHandler(beziehungenGrid_AfterEdit);
      beziehungenGrid.CellButtonClick += new RowColEventHandler(beziehungenGrid_CellButtonClick);
      beziehungenGrid.GetRowErrorInfo += new GetErrorInfoEventHandler(beziehungenGrid_GetRowErrorInfo);
      // 
      // contextMenuStrip
      // 
      contextMenuStrip.Items.AddRange(new ToolStripItem[] {
        neueBeziehungAufnehmenToolStripMenuItem,
        toolStripSeparator1,
        beziehungEntfernenToolStripMenuItem});
      contextMenuStrip.Name = "contextMenuStrip";
      contextMenuStrip.Size = new Size(220, 54);
      // 
      // neueBeziehungAufnehmenToolStripMenuItem
      // 
      neueBeziehungAufnehmenToolStripMenuItem.Image = Vallalia.Properties.Resources.NewDocument;
      neueBeziehungAufnehmenToolStripMenuItem.Name = "neueBeziehungAufnehmenToolStripMenuItem";
      neueBeziehungAufnehmenToolStripMenuItem.Size = new Size(219, 22);
      neueBeziehungAufnehmenToolStripMenuItem.Text = "Neue Beziehung aufnehmen";
      neueBeziehungAufnehmenToolStripMenuItem.Click += new EventHandler(addStripBn_Click);
      // 
      // toolStripSeparator1
      // 
      toolStripSeparator1.Name = "toolStripSeparator1";
      toolStripSeparator1.Size = new Size(216, 6);
      // 
      // beziehungEntfernenToolStripMenuItem
      // 
      beziehungEntfernenToolStripMenuItem.Image = Vallalia.Properties.Resources.Delete;
      beziehungEntfernenToolStripMenuItem.Name = "beziehungEntfernenToolStripMenuItem";
      beziehungEntfernenToolStripMenuItem.Size = new Size(219, 22);
      beziehungEntfernenToolStripMenuItem.Text = "Beziehung entfernen";
      beziehungEntfernenToolStripMenuItem.Click += new EventHandler(removeStripBn_Click);
      // 
      // toolStrip
      // 
      toolStrip.GripStyle = ToolStripGripStyle.Hidden;
      toolStrip.Items.AddRange(new ToolStripItem[] {
        addStripBn,
        removeStripBn});
      toolStrip.Location = new Point(0, 19);
      toolStrip.Name = "toolStrip";
      toolStrip.Size = new Size(408, 25);
      toolStrip.TabIndex = 0;
      toolStrip.Text = "toolStrip1";
      // 
      // addStripBn
      // 
      addStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
      addStripBn.Image = Vallalia.Properties.Resources.NewDocument;
      addStripBn.ImageTransparentColor = Color.Magenta;
      addStripBn.Name = "addStripBn";
      addStripBn.Size = new Size(23, 22);
      addStripBn.Text = "Eine neue Beziehung aufnehmen";
      addStripBn.Click += new EventHandler(addStripBn_Click);
      // 
      // removeStripBn
      // 
      removeStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
      removeStripBn.Image = Vallalia.Properties.Resources.Delete;
      removeStripBn.ImageTransparentColor = Color.Magenta;
      removeStripBn.Name = "removeStripBn";
      removeStripBn.Size = new Size(23, 22);
      removeStripBn.Text = "Beziehung entfernen";
      removeStripBn.Click += new EventHandler(removeStripBn_Click);
      // 
      // boundGridColumnToolTip
      // 
      boundGridColumnToolTip.UseDisplayNames = true;
      // 
      // EditPersonBeziehungenControl
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(editBaseControl1);
      Name = "EditPersonBeziehungenControl";
      Size = new Size(408, 360);
      editBaseControl1.ResumeLayout(false);
      editBaseControl1.PerformLayout();
      splitContainer.Panel1.ResumeLayout(false);
      splitContainer.Panel2.ResumeLayout(false);
      splitContainer.Panel2.PerformLayout();
      splitContainer.ResumeLayout(false);
      ((ISupportInitialize)beziehungenGrid).EndInit();
      contextMenuStrip.ResumeLayout(false);
      toolStrip.ResumeLayout(false);
      toolStrip.PerformLayout();
      ResumeLayout(false);
    }

    #endregion
  }
}
