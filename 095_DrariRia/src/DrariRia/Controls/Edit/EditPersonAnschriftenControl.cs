/*
 * Shows a person's addresses in a grid and edits the selected one in the embedded
 * EditAnschriftControl. SetPerson and ReloadAnschriften make sure each address property is loaded,
 * using reflection and the person's manager. Display then turns them into AnschriftDisplay rows in
 * _bindList, sorted and bound to the grid; natural persons also get their parents' rows. Selecting
 * a row calls SetBindingsAndControl, which hands that row's address to the editor. Changing a
 * row's Zuordnung or Anschrift writes straight into the person and spouse objects. ValidSettings
 * and AddError fill _errList, which the grid shows in its error column.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common;
using Vallalia.Common.Controls;
using C1.Win.C1FlexGrid;
using Vallalia.ComponentModel;
using Vallalia.Utils;
using System.Reflection;
using Vallalia.Text;
using Vallalia.Data;

namespace DrariRia.Controls.Edit
{
   /// <summary>
   /// Relies on EditBaseControl for Changed, ReadOnly, Laufwerk and StichtagInit; these decide when
   /// edits count, what may be edited, which drive the pools open and whether loads are by
   /// reference date.
   /// </summary>
   [DesignerCategory("UserControl")]
   [Description("Steuerelement für Bearbeitung der weiteren Anschriften einer Person")]
   public class EditPersonAnschriftenControl : EditBaseControl
   {
      /// <summary>
      /// The edited person. _personNatuerlich and _personJuristisch hold the same object cast to
      /// its subtype, so at most one is non-null; IsNatuerlich and IsJuristisch test them.
      /// </summary>
      private Person _person;
      private NatuerlichePerson _personNatuerlich;
      private JuristischePerson _personJuristisch;
      /// <summary>
      /// Backs WarenwirtschaftAnschriften; when true the add menu offers only the types
      /// IsForReinigungAnschrift accepts.
      /// </summary>
      private bool _warenwirtschaftAnschriften;

      /// <summary>
      /// Rows bound to anschriftenGrid. Every add, remove and sort goes through this list, so the
      /// grid and the list always show the same rows.
      /// </summary>
      private readonly Vallalia.ComponentModel.BindingListView<AnschriftDisplay> _bindList;
      /// <summary>
      /// True while Display rebuilds the list, so anschriftenGrid_AfterSelChange ignores the
      /// selection changes the rebuild causes.
      /// </summary>
      private bool _displayingList;
      /// <summary>
      /// Messages per row. AnschriftDisplay does not override Equals, so keys match by reference
      /// only; the rows must be the ones currently in _bindList.
      /// </summary>
      private readonly Dictionary<AnschriftDisplay, string> _errList;

      /// <summary>
      /// Column indices are looked up by name once in the constructor and used in the grid event
      /// handlers.
      /// </summary>
      private readonly int _colTree;
      private readonly int _colError;
      private readonly int _colAnschriftDisplayText;
      private readonly int _colSame;
      private readonly int _colZuordnung;
      /// <summary>
      /// Designed width of the Zuordnung column, kept so VisibleZuordnung can restore it after
      /// hiding the column with width 0.
      /// </summary>
      private readonly int _widthColZuordnung;

      private bool _copyPlzOrtFromGemeindeAfterSelection;
      private bool _warenwirtschaftLizenz;

      public EditPersonAnschriftenControl()
      {
         // Must run first: the column lookups, the DataSource assignment and CreateImageMap all
         // use the grid it creates.
         InitializeComponent();

         _errList = new Dictionary<AnschriftDisplay, string>();

         _colTree = anschriftenGrid.Cols["Tree"].Index;
         _colError = anschriftenGrid.Cols["Error"].Index;
         _colAnschriftDisplayText = anschriftenGrid.Cols["AnschriftDisplayText"].Index;
         _colSame = anschriftenGrid.Cols["Same"].Index;
         _colZuordnung = anschriftenGrid.Cols["Zuordnung"].Index;
         _widthColZuordnung = anschriftenGrid.Cols[_colZuordnung].Width;

         // The grid is bound to the empty list right away; later Clear, AddRange, Add and Sort on
         // the same list refresh it.
         _bindList = new Vallalia.ComponentModel.BindingListView<AnschriftDisplay>();
         anschriftenGrid.DataSource = _bindList;
         anschriftenGridColumnToolTip.AddGrid(anschriftenGrid);

         // Needs _colSame, so it has to follow the index lookups.
         CreateImageMap();
      }

      #region - Properties -

      /// <summary>
      /// Always false, and the setter ignores any value, so the base headline is never used by this
      /// control.
      /// </summary>
      [Browsable(false)]
      [EditorBrowsable(EditorBrowsableState.Never)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public override bool Headline
      {
         get
         {
            return false;
         }
         set
         {
         }
      }

      /// <summary>
      /// Passes through to the caption of the take-over button, so a host can relabel it.
      /// </summary>
      [DefaultValue("Anschrift des anderen übernehmen")]
      public string UebernahmeAnschriftText
      {
         get
         {
            return addFromEhFusStripBn.Text;
         }
         set
         {
            addFromEhFusStripBn.Text = value;
         }
      }

      /// <summary>
      /// The column is hidden by setting its width to zero, so the getter counts any non-zero width
      /// as visible.
      /// </summary>
      private bool VisibleZuordnung
      {
         get
         {
            return anschriftenGrid.Cols[_colZuordnung].Width != 0;
         }
         set
         {
            anschriftenGrid.Cols[_colZuordnung].Width = value ? _widthColZuordnung : 0;
         }
      }

      /// <summary>
      /// The setter switches the editor's mode before storing the flag that
      /// addStripBn_DropDownOpening reads.
      /// </summary>
      [DefaultValue(false)]
      [Browsable(false)]
      [EditorBrowsable(EditorBrowsableState.Never)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool WarenwirtschaftAnschriften
      {
         get
         {
            return _warenwirtschaftAnschriften;
         }
         set
         {
            editAnschriftControl.SetWarenwirtschaftModus(value);
            _warenwirtschaftAnschriften = value;
         }
      }

      /// <summary>
      /// Spouse of a natural person; null for other persons or when none is set. It is read again
      /// on every access.
      /// </summary>
      private NatuerlichePerson Ehegatte
      {
         get
         {
            if (_person is NatuerlichePerson np)
            {
               return np.Daten.Eigenschaft.Ehegatte;
            }
            return null;
         }
      }

      /// <summary>
      /// Maps the grid cursor row to its bound row; no cursor row, or a row not bound to an
      /// AnschriftDisplay, gives null.
      /// </summary>
      private AnschriftDisplay SelectedAnschriftDisplay
      {
         get
         {
            return anschriftenGrid.Row < 0
               ? null
               : anschriftenGrid.Rows[anschriftenGrid.Row].DataSource as AnschriftDisplay;
         }
         set
         {
            // Null clears the selection by selecting row -1 in the current column.
            if (value == null)
            {
               anschriftenGrid.Select(-1, anschriftenGrid.Col, true);
               return;
            }
            // Looks for the row bound to this exact object; if none matches, the selection stays
            // as it was.
            foreach (Row r in anschriftenGrid.Rows)
            {
               if (ReferenceEquals(r.DataSource, value))
               {
                  anschriftenGrid.Select(r.Index, anschriftenGrid.Col, true);
                  break;
               }
            }
         }
      }

      /// <summary>
      /// Id der aktuell ausgewählte Anschrift
      /// </summary>
      internal long SelectedAnschriftId
      {
         set
         {
            // Matches by address Id. When several rows show the same address, the first in grid
            // order wins; an unknown id leaves the selection unchanged.
            foreach (Row r in anschriftenGrid.Rows)
            {
               if (r.DataSource is AnschriftDisplay ad)
               {
                  if (ad.Anschrift.Id == value)
                  {
                     anschriftenGrid.Select(r.Index, anschriftenGrid.Col, true);
                     break;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Die aktuell ausgewählte Anschrift
      /// </summary>
      internal Anschrift SelectedAnschrift
      {
         // Address of the selected row, or null when nothing is selected.
         get
         {
            var ad = SelectedAnschriftDisplay;
            return ad?.Anschrift;
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      private bool IsNatuerlich
      {
         get
         {
            return _personNatuerlich != null;
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      private bool IsJuristisch
      {
         get
         {
            return _personJuristisch != null;
         }
      }

      /// <summary>
      /// Stored here and also forwarded to the editor, so both keep the same setting.
      /// </summary>
      internal bool CopyPlzOrtFromGemeindeAfterSelection
      {
         get
         {
            return _copyPlzOrtFromGemeindeAfterSelection;
         }
         set
         {
            _copyPlzOrtFromGemeindeAfterSelection = value;
            editAnschriftControl.CopyPlzOrtFromGemeindeAfterSelection = value;

         }
      }
      #endregion - Properties -

      /// <summary>
      /// The Same column holds an unbound bool (see anschriftenGrid_GetUnboundValue). The map shows
      /// the link image for true and nothing for false. The cell in row 0 gets the same image.
      /// </summary>
      void CreateImageMap()
      {
         var imageMap = new Dictionary<bool, Image> { { true, Vallalia.Properties.Resources.linkRot } };

         anschriftenGrid.SetCellImage(0, _colSame, Vallalia.Properties.Resources.linkRot);
         anschriftenGrid.Cols[_colSame].ImageAndText = false;
         anschriftenGrid.Cols[_colSame].ImageMap = imageMap;
      }

      /// <summary>
      /// Erezugung von DataMap für die Combobox der Zuordnung, hier
      /// werden Person und wenn vorhanden Ehegatt mit angebunden
      /// </summary>
      private void CreateDataMapEx()
      {
         // The map's values are what the Zuordnung combobox shows: None maps to null, so an
         // unassigned row shows an empty cell. Person and Ehegatte map to the person objects.
         // Beide is offered only when a spouse exists, and without a person only None is
         // available.
         var dataMap = new Dictionary<AnschriftZuordnung, object> { { AnschriftZuordnung.None, null } };

         if  (this._person!=null)
         {
            dataMap.Add(AnschriftZuordnung.Person, _person);

            if (Ehegatte != null)
            {
               dataMap.Add(AnschriftZuordnung.Ehegatte, Ehegatte);
               dataMap.Add(AnschriftZuordnung.Beide, "Beide");
            }
         }
         anschriftenGrid.Cols[_colZuordnung].DataMap = dataMap;
      }

      public override void Init(string laufwerk, DateTime? stichtag, VallaliaDbConnection connection)
      {
         // The editor gets the same drive, reference date and connection, so its lookups match
         // this control's.
         base.Init(laufwerk, stichtag, connection);
         editAnschriftControl.Init(laufwerk, stichtag, connection);
         _warenwirtschaftLizenz = VallaliaLizenz.KanzleiLizenzOk(Laufwerk, VallaliaLizenzKey.Reinigung);
      }

      /// <summary>
      /// Lade die bind.dtn des Natpers mit eltern                        
      /// </summary>
      private List<NatuerlichePerson> LoadEltern(NatuerlichePerson person, ManagerPool pool)
      {
         // For an unsaved person (Id <= 0) this returns an empty list without asking the
         // KindManager.
         if (person.Id <= 0)
         {
            return new List<NatuerlichePerson>();
         }
         var kindManager = pool.GetManager<KindManager>();
         // Only the dictionary's values (the parents) are kept, in the order the dictionary yields
         // them.
         return new List<NatuerlichePerson>(kindManager.LoadEltern(person).Values);
      }
      /// <summary>
      /// Set die Anschriften von Person    
      /// </summary>
      /// <param name="pers"></param>
      /// <param name="connection"></param>
      public void SetPerson(Person pers, VallaliaDbConnection connection)
      {

         // A null person skips the pool and passes an empty parent list, which clears the rows and
         // the editor.
         List<NatuerlichePerson> eltern = new List<NatuerlichePerson>();
         if (pers is null)
         {
            SetPerson(null, connection, eltern);
         }
         else
         {
            // The pool serves the parent lookup. Its Connection is passed on, so the nested
            // SetPerson builds its own pool on the same connection.
            using (var connectionPool = new ManagerPool(Laufwerk, connection))
            {
               if (pers is NatuerlichePerson np && np.Id > 0)
               {
                  eltern = LoadEltern(np, connectionPool);
               }
               SetPerson(pers, connectionPool.Connection, eltern );
            }
         }
      }
      /// <summary>
      /// Set die Anschriften von Person    
      /// </summary>
      /// <param name="pers"></param>
      /// <param name="connection"></param>
      /// <param name="eltern">Eltern</param>
      public void SetPerson(Person pers, VallaliaDbConnection connection, IEnumerable<NatuerlichePerson> eltern)
      {
         // Passing the same instance again does nothing; ReloadAnschriften re-reads the current
         // person.
         if (!ReferenceEquals(_person, pers))
         {
            // Errors are keyed by the previous person's rows, so they are dropped before
            // switching.
            ClearErrors();

            _person = pers;
            _personNatuerlich = _person as NatuerlichePerson;
            _personJuristisch = _person as JuristischePerson;

            // The Zuordnung column is shown only for natural persons, the only ones with a spouse
            // here.
            VisibleZuordnung = _personNatuerlich != null;

            using (var connectionPool = new ManagerPool(Laufwerk, connection))
            {
               // Properties are loaded before Display reads them, and the editor is emptied before
               // Display selects a row and fills it again.
               LoadAnschriftsdaten(connectionPool, eltern);
               editAnschriftControl.SetAnschrift(null, null);

               Display(connectionPool, eltern);
            }
            // A fresh load counts as unchanged, even though loading may have merged shared address
            // objects.
            Changed = false;
         }
      }

      internal void ReloadAnschriften(ManagerPool pool)
      {
         // Display may set Changed through SetBindingsAndControl, so the previous value is saved
         // and restored afterwards.
         bool changed = Changed;

         var eltern = new List<NatuerlichePerson>();
         if (_person is NatuerlichePerson && _person.Id > 0)
         {
            eltern = LoadEltern((NatuerlichePerson)_person, pool);
         }
         LoadAnschriftsdaten(pool, eltern);

         editAnschriftControl.SetAnschrift(null, null);
         Display(pool, eltern);

         Changed = changed;
      }

      /// <summary>
      /// Loads only persisted persons (Id &gt; 0). Person and spouse go into one call, so the
      /// helper can merge addresses they share. Parents go into a second call with eltern=true; the
      /// helper adds the edited person to that list and compares it with them. For juristic persons
      /// the merger partner data is loaded instead, by reference date when one is set.
      /// </summary>
      private void LoadAnschriftsdaten(ManagerPool pool, IEnumerable<NatuerlichePerson> eltern)
      {
         if (_person != null)
         {
            if (_person.Id > 0)
            {
               bool isNatuerlich = IsNatuerlich;
               var pers = new List<Person> { _person };

               if (_person is NatuerlichePerson np && np.Daten.Eigenschaft.Ehegatte != null)
               {
                  pers.Add(np.Daten.Eigenschaft.Ehegatte);
               }
               LoadAnschriftsdaten(pers, pool, false);

               if (isNatuerlich)
               {
                  if (eltern != null) // Eltern
                  {
                     pers = new List<Person>();
                     foreach (var elternteil in eltern)
                     {
                        pers.Add(elternteil);
                     }
                     LoadAnschriftsdaten(pers, pool, true);
                  }
               }
               else if (IsJuristisch)
               {
                  var jurPersDatenManager = pool.GetManager<JurPersDatenManager>();
                  // Skipped when the merger partner is already loaded or there is no partner id.
                  if (!_personJuristisch.Daten.Eigenschaft.FusionMitLoaded
                               && _personJuristisch.Daten.Eigenschaft.FusionMitId > 0)
                  {
                     if (StichtagInit.HasValue)
                     {
                        jurPersDatenManager.LoadFusionMit(new[] { _personJuristisch.Daten.Eigenschaft }, StichtagInit.Value);
                     }
                     else
                     {
                        jurPersDatenManager.LoadFusionMit(_personJuristisch.Daten.Eigenschaft, false);
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// For each person and each address type, reflection reads a public bool
      /// '&lt;Property&gt;Loaded'. If it is false, the helper finds a 'Load&lt;Property&gt;' method
      /// on the manager for the person's runtime type and invokes it. With a reference date the
      /// method takes (IEnumerable&lt;T&gt;, DateTime); without one it takes (T, bool). The
      /// addresses found are collected so that each person's countries load in one batch.
      /// </summary>
      private void LoadAnschriftsdaten(IEnumerable<Person> pers, ManagerPool pool, bool eltern)
      {
         var persons = new List<Person>(pers);

         var anschriftManager = pool.GetManager<AnschriftManager>();
         foreach (Person p in persons)
         {
            List<Anschriftstyp> anschrifttypen = Anschriftstyp.GetTypen(p);

            var type = p.GetType();
            // The manager is chosen by the person's runtime type and is cast to PersonManager.
            var manager = (PersonManager) pool.GetManager(type);
            var mt = manager.GetType();
            var anschriften = new List<Anschrift>();
            foreach (Anschriftstyp typ in anschrifttypen)
            {
               try
               {
                  // Each type from GetTypen needs this property on the person's type; otherwise
                  // InvokeMember throws, and the exception is wrapped below.
                  var loaded = (bool) type.InvokeMember(typ.PropertyName + "Loaded", BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Instance, null,
                      p, null);
                  if (!loaded)
                  {
                     // A one-element array of the person, the form the IEnumerable overload takes
                     // when a reference date is set.
                     object args = new[] { p };
                     var loadMethod = mt.GetMethod("Load" + typ.PropertyName,
                        StichtagInit.HasValue ? new[] { typeof(IEnumerable<Person>), typeof(DateTime) } : new[] { typeof(Person), typeof(bool) });
                     // When no overload takes Person, the concrete subtype is tried. The subtype
                     // is chosen from the edited person's kind, not from p's.
                     if (loadMethod == null)
                     {
                        if (IsNatuerlich)
                        {
                           loadMethod = mt.GetMethod("Load" + typ.PropertyName, 
                              StichtagInit.HasValue ? new[] { typeof(IEnumerable<NatuerlichePerson>), typeof(DateTime)} : new[] { typeof(NatuerlichePerson), typeof(bool) });
                           args = new[] { (NatuerlichePerson)p };
                        }
                        else if( IsJuristisch)
                        {
                          
                           loadMethod = mt.GetMethod("Load" + typ.PropertyName, 
                              StichtagInit.HasValue ? new[] { typeof(IEnumerable<JuristischePerson>), typeof(DateTime) } : new[] { typeof(JuristischePerson), typeof(bool) });
                           args = new[] { (JuristischePerson)p };
                        }
                     }
                     // If no method is found at all, loadMethod stays null and nothing is loaded
                     // for that type. Without a date, p and false are passed, not args.
                     if (StichtagInit.HasValue)
                     {
                        loadMethod?.Invoke(manager, new object[] { args, StichtagInit.Value });
                     }
                     else
                     {
                        loadMethod?.Invoke(manager, new object[] { p, false });
                     }
                  }

                  // The row object only carries the address found for this type and is then
                  // dropped. Contains keeps each address once in the country batch.
                  var ad = new AnschriftDisplay(typ, p, AnschriftHerkunft.Eigene, AnschriftDisplay.FindAnschrift(p, typ));
                  if (ad.Anschrift != null)
                  {
                     if (!anschriften.Contains(ad.Anschrift))
                     {
                        anschriften.Add(ad.Anschrift);
                     }
                  }
               }
               catch (Exception ex)
               {
                  // Any reflection or load failure is rethrown with the type's label
                  // (Anschriftstyp.ToString) as message and the original as inner exception.
                  throw new Exception("Fehler beim laden vom Anschriftstyp " + typ + " aufgetreten.", ex);
               }
            }
            // Countries are loaded only when the person has at least one address.
            if (anschriften.Count > 0)
            {
               if (StichtagInit.HasValue)
               {
                  anschriftManager.LoadLand(anschriften, StichtagInit.Value);
               }
               else
               {
                  anschriftManager.LoadLand<Land>(anschriften, null);
               }
            }
         }
         // Runs for a person+spouse pair, or for parents with the edited person added at the end.
         // Example: parents [M, V] become [M, V, Kind], and the pairs compared are M-V and V-Kind.
         // So one address id passed along the chain ends up as a single object. A single person
         // with eltern false skips this, and so does an empty parent list.
         if (persons.Count == 2 || eltern && persons.Count > 0)
         {
            if (eltern)
            {
               persons.Add(_person);
            }
            // Types come from the first person; in the parent case that is a natural person, so
            // the natural-only types are included.
            foreach (var typ in Anschriftstyp.GetTypen(persons[0]))
            {
               PropertyInfo info = persons[0].GetType().GetProperty(typ.PropertyName);
               // Each neighbouring pair (i, i+1) is compared, and the later person takes the
               // earlier one's object, so the first person's instance spreads along the chain.
               for (int i = 0; i < persons.Count - 1; i++)
               {
                  var p1 = info?.GetValue(persons[i], null) as BaseObject;
                  var p2 = info?.GetValue(persons[i + 1], null) as BaseObject;
                  if (p1 != null && p2 != null)
                  {
                     // For dated wrappers the inner address is shared, not the wrapper. The
                     // wrapper's Changed flag is restored so the swap does not count as an edit.
                     // Wrappers never reach the Id check below.
                     if (p1 is IStichtagZuordnung z1 && p2 is IStichtagZuordnung z2)
                     {
                        if (z1.Eigenschaft != null && z2.Eigenschaft != null)
                        {
                           if (z1.EigenschaftId == z2.EigenschaftId && !ReferenceEquals(z1.Eigenschaft, z2.Eigenschaft))
                           {
                              var changed = z2.Changed;
                              z2.Eigenschaft = z1.Eigenschaft;
                              z2.Changed = changed;
                           }
                        }
                        continue;
                     }
                     // A plain property with the same positive Id is replaced by the earlier
                     // person's instance; unsaved ones (Id <= 0) are left alone.
                     if (p1.Id > 0 && p1.Id == p2.Id)
                     {
                        if (!ReferenceEquals(p1, p2))
                        {
                           info.SetValue(persons[i + 1], p1, null);
                        }
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Anschriften mit bindlist I.S von Nat/Jur Personen anzeigen               
      /// </summary>
      /// <param name="pool"></param>
      /// <param name="eltern"></param>
      private void Display(ManagerPool pool, IEnumerable<NatuerlichePerson> eltern)
      {
         // Rebuilds the rows: first the person's own addresses, then, for natural persons, the
         // parents'. The first parent adds all its rows. Later parents add a type only if no
         // earlier parent row of that type has Zuordnung Beide. Example: the mother's
         // Wohnanschrift is held by both parents, so it is Beide, and the father's row of that
         // type is skipped. If only the mother held it, the father's row would be added too.
         _displayingList = true;
         // Clearing makes the grid refresh while _displayingList is set, so the selection changes
         // it causes are ignored.
         _bindList.Clear();

         if (_person != null)
         {
            var list = new List<AnschriftDisplay>();

            list.AddRange(GetDisplayableAnschriften(_person, AnschriftHerkunft.Eigene));

            if (IsNatuerlich && eltern!=null)
            {
               bool first = true;
               var typeList = new List<Anschriftstyp>();
               foreach (var np in eltern)
               {
                  foreach (AnschriftDisplay ad in GetDisplayableAnschriften(np, AnschriftHerkunft.Eltern))
                  {
                     if (first || !typeList.Contains(ad.Typ))
                     {
                        if (ad.Zuordnung == AnschriftZuordnung.Beide)
                        {
                           typeList.Add(ad.Typ);
                        }
                        list.Add(ad);
                     }
                  }
                  first = false;
               }
            }
            // Order comes from AnschriftDisplay.CompareTo: own rows before parent rows, then by
            // assignment, then by type.
            list.Sort();
            _bindList.AddRange(list);
         }

         // Rebuilt each time because the spouse may differ from that of the previous person.
         // SetBindingsAndControl reuses the caller's pool, so it opens no new connection.
         CreateDataMapEx();
         SetBindingsAndControl(pool);

         _displayingList = false;
      }

      /// <summary>
      /// Liefert alle Anschriften zur Person als IEnumerable
      /// </summary>
      /// <param name="pers"></param>
      /// <param name="herkunft"></param>
      /// <returns></returns>
      private IEnumerable<AnschriftDisplay> GetDisplayableAnschriften(Person pers, AnschriftHerkunft herkunft)
      {

         // Lazy iterator, so nothing runs until the caller enumerates. It yields one row per type
         // whose property holds an address. For own rows of a natural person with a spouse, it
         // also yields the spouse's addresses whose Id is not yet listed. These are still attached
         // to pers, so their Zuordnung comes out as Ehegatte.
         var addedAnschriften = new List<long>();
         var typeList = Anschriftstyp.GetTypen(pers);

         foreach (Anschriftstyp typ in typeList)
         {
            var anschrift = AnschriftDisplay.FindAnschrift(pers, typ);
            if (anschrift != null)
            {
               yield return new AnschriftDisplay(typ, pers, herkunft, anschrift);
               addedAnschriften.Add(anschrift.Id);
            }
         }
         // Parent rows never pull in a parent's spouse here; Display enumerates each parent
         // separately.
         if (herkunft != AnschriftHerkunft.Eltern)
         {
            if (pers is NatuerlichePerson np)
            {
               if (np.Daten.Eigenschaft.Ehegatte != null)
               {
                  typeList = Anschriftstyp.GetTypen(np);
                  // Ehegatte hat Zugriff auf Anschriften von Person
                  foreach (Anschriftstyp typ in typeList)
                  {
                     var anschrift = AnschriftDisplay.FindAnschrift(np.Daten.Eigenschaft.Ehegatte, typ);
                     if (anschrift != null && !addedAnschriften.Contains(anschrift.Id))
                     {
                        yield return new AnschriftDisplay(typ, pers, herkunft, anschrift);
                        addedAnschriften.Add(anschrift.Id);
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Fills the editor from the selected row, then sets read-only and the remove button. Pending
      /// editor edits are first added to Changed, because SetAnschrift replaces the editor content.
      /// Without a pool, a temporary one is created for this call and disposed afterwards. With a
      /// pool, the using block holds null and disposes nothing.
      /// </summary>
      private void SetBindingsAndControl(ManagerPool pool = null)
      {
         if (!Changed && editAnschriftControl.Changed)
         {
            SetChanged();
         }
         AnschriftDisplay ad = SelectedAnschriftDisplay;
         if (ad != null)
         {
            using (var connectionPool = pool == null ? new ManagerPool(Laufwerk) : null)
            {
               editAnschriftControl.SetAnschrift(ad.Anschrift, (pool ?? connectionPool).Connection, ad.Person.Id);
               // Limits the editor to street or PO box, based on the declared type of the person's
               // property.
               editAnschriftControl.AllowedAnschriften = AnschriftDisplay.GetAllowedAnschriften(ad.Person, ad.Typ);
               // The hint label appears only for an own row whose address object is also shown in
               // a parent row of the same type.
               referenceLb.Visible = ReferencedAnschrift(ad) == AnschriftReference.KindReference;
            }
         }
         else
         {
            editAnschriftControl.SetAnschrift(null, null);
            referenceLb.Visible = false;
         }

         // Parent rows and an empty selection are read-only, so only own rows can be edited or
         // removed.
         editAnschriftControl.ReadOnly = ReadOnly || ad == null || ad.Herkunft != AnschriftHerkunft.Eigene;
         removeStripBn.Enabled = !ReadOnly && ad != null ? ad.Herkunft == AnschriftHerkunft.Eigene : false;
      }

      protected override void OnReadOnlyChanged(EventArgs e)
      {
         base.OnReadOnlyChanged(e);
         // Only an own row re-enables the editor and remove button; for parent rows they stay
         // locked whatever ReadOnly is.
         if (SelectedAnschriftDisplay != null && SelectedAnschriftDisplay.Herkunft == AnschriftHerkunft.Eigene)
         {
            editAnschriftControl.ReadOnly = ReadOnly;
            removeStripBn.Enabled = !ReadOnly;
         }
      }

      public override bool SelectBindingField(object instance, string propertyName)
      {
         // Tries the base fields first, then the editor's current address; returns false when
         // neither matches or the editor holds no address.
         if (base.SelectBindingField(instance, propertyName))
         {
            return true;
         }
         if (editAnschriftControl.Anschrift != null)
         {
            return editAnschriftControl.SelectBindingField(editAnschriftControl.Anschrift, propertyName);
         }
         return false;
      }

      /// <summary>
      /// Prüft alle Angaben
      /// </summary>
      /// <returns></returns>
      public bool ValidSettings()
      {
         // Three passes. The first checks required fields of own rows, the second checks
         // assignment and duplicates, and the third wraps each message in parentheses. Example:
         // two required properties invalid and PLZ empty gives 'A, B, Postleitzahl, '; the
         // trailing separator is cut, and the last pass turns it into '(A, B, Postleitzahl)'.
         if (_person == null)
         {
            return false;
         }
         // Earlier messages, including any from AddError, are discarded on every run.
         ClearErrors();

         //aktuell angezeigt Anschriften prüfen,           
         foreach (AnschriftDisplay item in _bindList)
         {
            if (item.Anschrift != null && item.Herkunft == AnschriftHerkunft.Eigene)
            {
               string err = string.Empty;
               foreach (PropertyInfo pi in EditManager.InvalidRequiredPropertiesEx(item.Anschrift).Values)
               {
                  err += EditManager.GetDisplayName(pi) + ", ";
               }
               // PLZ is required when the country is unset, is Germany by known id, or has ISO
               // code 'de' in any case.
               if (item.Anschrift.Land == null || item.Anschrift.Land.Kennung == KnownLand.Deutschland || string.Equals(item.Anschrift.Land.ISOCode2, "de", StringComparison.OrdinalIgnoreCase))
               {
                  if (string.IsNullOrEmpty(item.Anschrift.PLZ))
                  {
                     err += "Postleitzahl, ";
                  }
               }
               if (!string.IsNullOrEmpty(err))
               {
                  // Removes the trailing ', ' (two characters) left by the concatenation.
                  _errList.Add(item, err.Remove(err.Length - 2));
               }
            }
         }
         //doppelte typen prüfen,wird in anschriftenGrid_GetCellErrorInfo angezeigt 
         foreach (AnschriftDisplay item in _bindList)
         {
            if (item.Herkunft == AnschriftHerkunft.Eigene)
            {
               // An unassigned own row is reported. Other rows are flagged when their type has
               // more than one row assigned to the person. Example: a Person row and an Ehegatte
               // row of one type pass; a Person row and a Beide row of one type both get the
               // duplicate message.
               if (item.Zuordnung == AnschriftZuordnung.None)
               {
                  if (_errList.TryGetValue(item, out var _))
                  {
                     _errList[item] += ", Zuordnung";
                  }
                  else
                  {
                     _errList.Add(item, "Zuordnung");
                  }
               }
               else
               {
                  if (ExistsMultiAnschrift(item.Typ, item.Herkunft))
                  {
                     if (_errList.TryGetValue(item, out var _))
                     {
                        _errList[item] += ", Anschrift mehrfach vergeben";
                     }
                     else
                     {
                        _errList.Add(item, "Anschrift mehrfach vergeben");
                     }
                  }
               }

            }
         }

         //gemachte Angaben in Klammern stellen
         foreach (AnschriftDisplay item in new List<AnschriftDisplay>(_errList.Keys))
         {
            _errList[item] = "(" + _errList[item] + ")";
         }
         // Repaints so the error column shows the new messages.
         anschriftenGrid.Invalidate();

         return _errList.Count == 0;
      }
      /// <summary>
      /// Hinzufügen einer Fehlermeldung zu einer Anschrift
      /// </summary>
      /// <param name="anschrift">Anschrift</param>
      /// <param name="error">Fehlermeldung</param>
      public void AddError(Anschrift anschrift, string error)
      {
         // Adds a message to the row showing this exact address object; if no row shows it,
         // nothing happens. Messages for one row are joined by a newline and last until
         // ClearErrors or the next ValidSettings.
         if (anschrift == null)
         {
            throw new ArgumentNullException("anschrift");
         }
         AnschriftDisplay item = null;
         foreach (AnschriftDisplay ad in _bindList)
         {
            if (ReferenceEquals(ad.Anschrift, anschrift))
            {
               item = ad;
               break;
            }
         }
         if (item != null)
         {
            if (!_errList.ContainsKey(item))
            {
               _errList.Add(item, error);
            }
            else
            {
               _errList[item] += Environment.NewLine + error;
            }
         }
      }
      /// <summary>
      /// Fehler entfernen
      /// </summary>
      internal void ClearErrors()
      {
         _errList.Clear();
      }

      private void SetChanged()
      {
         // Without a person there is nothing to save, so the flag stays untouched.
         if (_person != null)
         {
            Changed = true;
         }
      }

      /// <summary>
      /// Describes one address property: display label, property name on the person type (used by
      /// all the reflection in this file) and sort position. Equality and hash use only the label;
      /// ordering uses only GridSortId. So Wohnanschrift and Unternehmensanschrift (both 1) tie
      /// when sorting but are not equal. default(Anschriftstyp) has IsValid false, and AnschriftAdd
      /// rejects it.
      /// </summary>
      private readonly struct Anschriftstyp : IComparable<Anschriftstyp>, IEquatable<Anschriftstyp>
      {

         private Anschriftstyp(string bezeichnung, string propertyName, int gridSortId)
         {
            Bezeichnung = bezeichnung;
            PropertyName = propertyName;
            GridSortId = gridSortId;
            IsValid = true;
            // The hash is computed once from the label, matching Equals.
            hashCode = bezeichnung.GetHashCode();
         }

         public string Bezeichnung { get; }
         public string PropertyName { get; }
         public int GridSortId { get; }
         public bool IsValid { get; }

         public override bool Equals(object obj)
         {
            return obj is Anschriftstyp info && Equals(info);
         }
         private readonly int hashCode;
         public override int GetHashCode()
         {
            return hashCode;
         }
         public override string ToString()
         {
            return Bezeichnung;
         }

         public bool Equals(Anschriftstyp other)
         {
            return string.Equals(Bezeichnung, other.Bezeichnung);
         }

         public int CompareTo(Anschriftstyp other)
         {
            return GridSortId.CompareTo(other.GridSortId);
         }

         public static bool operator ==(Anschriftstyp a, Anschriftstyp b)
         {
            return a.Equals(b);
         }
         public static bool operator !=(Anschriftstyp a, Anschriftstyp b)
         {
            return !a.Equals(b);
         }

         /// <summary>
         /// Natural-person types sort first (1, 2); Unternehmensanschrift also has 1, and the
         /// shared types follow from 20 upward.
         /// </summary>
         private static readonly Anschriftstyp NatWohnanschrift = new Anschriftstyp("Wohnanschrift","AnschriftWohnort",1);
         private static readonly Anschriftstyp NatUrlaubsanschrift = new Anschriftstyp("Urlaubsanschrift","AnschriftUrlaub",2);
         private static readonly Anschriftstyp JurUnternehmensanschrift = new Anschriftstyp("Unternehmensanschrift","AnschriftUntern",1);
         private static readonly Anschriftstyp Postfachanschrift = new Anschriftstyp("Postfachanschrift","AnschriftPostfach",20);
         private static readonly Anschriftstyp Lieferanschrift = new Anschriftstyp("Lieferanschrift","AnschriftLieferung", 21);
         private static readonly Anschriftstyp Zustellanschrift = new Anschriftstyp("abweichende Korrespondenzanschrift", "AnschriftZustelllung", 22);
         private static readonly Anschriftstyp Rechnungsanschrift = new Anschriftstyp("Rechnungsanschrift","AnschriftRechnung",23);
         private static readonly Anschriftstyp Abholanschrift = new Anschriftstyp("Abholanschrift","AnschriftAbholung",24);

         /// <summary>
         /// Natural persons get eight types and others six. Unternehmensanschrift is listed for
         /// both kinds, and NotSupportedAnschrift decides what the add menu offers.
         /// </summary>
         internal static List<Anschriftstyp> GetTypen(Person person)
         {
            var list = new List<Anschriftstyp>();

            if ( person is NatuerlichePerson)
            {
               list.Add(NatWohnanschrift);
               list.Add(NatUrlaubsanschrift);
            }
            list.Add(JurUnternehmensanschrift);
            list.Add(Postfachanschrift);
            list.Add(Lieferanschrift);
            list.Add(Zustellanschrift);
            list.Add(Rechnungsanschrift);
            list.Add(Abholanschrift);
            return list;
         }
      }

      /// <summary>
      /// Rebuilt every time it opens, for both the toolbar button and the context menu item, from
      /// the types still addable. With WarenwirtschaftAnschriften only the types
      /// IsForReinigungAnschrift accepts appear; otherwise NotSupportedAnschrift filters. Each item
      /// carries its Anschriftstyp in Tag for addAnschrift_Click. If no item is left, a message is
      /// shown instead.
      /// </summary>
      private void addStripBn_DropDownOpening(object sender, EventArgs e)
      {
         var ddb = (ToolStripDropDownItem) sender;

         ddb.DropDownItems.Clear();
         if (_person == null)
         {
            return;
         }

         foreach (Anschriftstyp typ in Anschriftstyp.GetTypen(_person))
         {
            if (CanAddAnschrift(typ))
            {
               if (WarenwirtschaftAnschriften)
               {
                  if (IsForReinigungAnschrift(typ.PropertyName))
                  {
                     var tsmi = new ToolStripMenuItem(typ.Bezeichnung, null, addAnschrift_Click) { Tag = typ };
                     ddb.DropDownItems.Add(tsmi);
                  }
               }
               else if (!NotSupportedAnschrift(_person, typ.PropertyName))
               {
                    var tsmi = new ToolStripMenuItem(typ.Bezeichnung, null, addAnschrift_Click) { Tag = typ };
                     ddb.DropDownItems.Add(tsmi);
               }
            }
         }
         if (ddb.DropDownItems.Count == 0)
         {
            MessageBox.Show(this, "Es wurden alle möglichen Anschriften zugeordnet.", "Anschrift setzen", MessageBoxButtons.OK, MessageBoxIcon.Information);
         }
      }
      /// <summary>
      /// Accepts AnschriftWohnort, AnschriftUntern, AnschriftLieferung, AnschriftAbholung and
      /// AnschriftRechnung; Urlaub, Postfach and Zustelllung are left out.
      /// </summary>
      private bool IsForReinigungAnschrift(string propName)
      {
         if (propName == "AnschriftWohnort" ||
             propName == "AnschriftUntern" ||
             propName == "AnschriftLieferung" ||
             propName == "AnschriftAbholung"||
             propName == "AnschriftRechnung")
         {
            return true;
         }
         return false;
      }

      private bool NotSupportedAnschrift(Person person, string propName)
      {
         // AnschriftUntern is supported only for juristic persons: for others the break reaches
         // 'return true'. Urlaub, Lieferung and Abholung are never supported; the rest always are.
         // Example: a natural person is offered Wohnanschrift, Postfach, Korrespondenz and
         // Rechnung.
         switch (propName)
         {
            case "AnschriftUntern":
               if (person is JuristischePerson)
               {
                  return false;
               }
               break;
            case "AnschriftUrlaub":
            case "AnschriftLieferung":
            case "AnschriftAbholung":
               return true;
            default:
               return false;
         }
         return true;
      }
      /// <summary>
      /// Anschrift zu Wohnort,...oder Recheungsanschrift hinzufügen
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void addAnschrift_Click(object sender, EventArgs e)
      {
         // Only items built by addStripBn_DropDownOpening carry an Anschriftstyp in Tag; other
         // senders do nothing.
         if (sender is ToolStripItem tsmi)
         {
            object tag = tsmi.Tag;
            if (tag is Anschriftstyp typ)
            {
               AnschriftAdd(typ);
            }
         }
      }
      /// <summary>
      /// Fehlende Anschriftsart von Ehegatte zu Person hinzufügen mit zuordnung Beide
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void addFromEhFusStripBn_Click(object sender, EventArgs e)
      {
         AnschriftAddFromEhegatteFusion();
      }

      private void removeStripBn_Click(object sender, EventArgs e)
      {
         AnschriftRemove();
      }

      private void errorStripBn_Click(object sender, EventArgs e)
      {
         AnschriftErrors();
      }

      private void anschriftenGrid_AfterSelChange(object sender, RangeEventArgs e)
      {
         // Ignored while Display rebuilds and in design mode.
         if (!_displayingList && !DesignMode)
         {
            SetBindingsAndControl();
         }

      }

      /// <summary>
      /// Checks whether an own row and a parent row of the same type hold the same object. For a
      /// parent row it compares with the first own row assigned to Person or Beide and gives
      /// ElternReference. For an own row it checks every such parent row and gives KindReference.
      /// Rows assigned only to a spouse are not considered.
      /// </summary>
      private AnschriftReference ReferencedAnschrift(AnschriftDisplay ad)
      {
         if (ad.Herkunft != AnschriftHerkunft.Eigene)
         {
            var adt = FindAnschrift(ad.Typ, AnschriftHerkunft.Eigene);
            if (adt != null && ReferenceEquals(ad.Anschrift, adt.Anschrift))
            {
               return AnschriftReference.ElternReference;
            }
         }
         else if (ad.Herkunft == AnschriftHerkunft.Eigene)
         {
            var adts = FindAnschriften(ad.Typ, AnschriftHerkunft.Eltern);
            foreach (var adt in adts)
            {
               if (adt != null && ReferenceEquals(ad.Anschrift, adt.Anschrift))
               {
                  return AnschriftReference.KindReference;
               }
            }
         }
         return AnschriftReference.None;
      }

      /// <summary>
      /// CompareTo sorts by this enum's order, so Eigene rows come before Eltern rows.
      /// </summary>
      private enum AnschriftHerkunft
      {
         /// <summary>Kunde hat selbst Anschriften zugeordnet bekommen</summary>
         Eigene,
         /// <summary>Anschriften kommen vom Kunden seinen Eltern.Die Tochter
         /// ist nicht verheiratet.Die Eltern haben Anschriften.</summary>
         Eltern
      }

      /// <summary>
      /// Only KindReference shows the hint label, but any value other than None sets the link image
      /// in the Same column.
      /// </summary>
      private enum AnschriftReference
      {
         None,
         ElternReference,
         KindReference
      }

      /// <summary>
      /// Numeric order is only the last tie-breaker in CompareTo, after Person and then Beide are
      /// moved to the front.
      /// </summary>
      private enum AnschriftZuordnung
      {
         None,
         Person,
         Ehegatte,
         Beide
      }
      /// <summary>
      /// One address of one type, seen from one person: the edited person or a parent. The row does
      /// not store who holds it. Zuordnung is worked out on each read by checking whether the
      /// person's and spouse's property hold this object or its Id. Writes go straight to the
      /// person objects by reflection. Each property may hold the address itself or an
      /// IStichtagZuordnung wrapper with a Geloescht flag, and both forms are handled.
      /// </summary>
      private sealed class AnschriftDisplay : IComparable<AnschriftDisplay>, INotifyPropertyChanged
      {
         private readonly Person _person;
         private readonly Type _personType;
         /// <summary>
         /// Replaced only through the Anschrift setter, which also rewrites the person properties.
         /// </summary>
         private Anschrift _anschrift;
         /// <summary>
         /// Resolved once from the person's runtime type and typ.PropertyName, and reused for every
         /// read and write.
         /// </summary>
         private readonly PropertyInfo _propertyAnschrift;

         public AnschriftDisplay(Anschriftstyp typ, Person person, AnschriftHerkunft herkunft, Anschrift anschrift)
         {
            Typ = typ;
            _person = person;
            Herkunft = herkunft;

            // The person is used at once, so a null person is not accepted.
            _personType = person.GetType();
            _propertyAnschrift = _personType.GetProperty(typ.PropertyName);

            _anschrift = anschrift;
         }

         /// <summary>
         /// anschriftenGrid_BeforeEdit reads this, so only own rows can be edited in the grid.
         /// </summary>
         public bool Editable
         {
            get
            {
               return Herkunft == AnschriftHerkunft.Eigene;
            }
         }

         /// <summary>
         /// Spouse of this row's person; for a parent row that is the parent's spouse, not the
         /// edited person's.
         /// </summary>
         internal NatuerlichePerson Ehegatte
         {
            get
            {
               if (_person is NatuerlichePerson np)
               {
                  return np.Daten.Eigenschaft.Ehegatte; 
               }
               return null;
            }
         }

         /// <summary>
         /// Who currently holds this row's address, leaving out dated entries marked deleted.
         /// </summary>
         private List<Person> AnschriftZuordnungen
         {
            get
            {
               var res = new List<Person>();
               if (FindAnschrift(false, _person) != null)
               {
                  res.Add(_person);
               }
               if (Ehegatte != null && FindAnschrift(false, Ehegatte) != null)
               {
                  res.Add(Ehegatte);
               }
               return res;
            }
         }

         /// <summary>
         ///  Anschrift für welche Person zugeordnet ist
         /// </summary>
         [DisplayName("Zuordnung")]
         [Description("Zu wem die Anschrift gehört.")]
         public AnschriftZuordnung Zuordnung
         {
            get
            {
               // With a spouse: person only gives Person, both give Beide, spouse only gives
               // Ehegatte, neither gives None. Without a spouse only Person or None is possible.
               var zuordnungen = AnschriftZuordnungen;

               if (Ehegatte != null)
               {
                  if (zuordnungen.Contains(_person) && zuordnungen.Contains(Ehegatte))
                  {
                     return AnschriftZuordnung.Beide;
                  }
                  if (zuordnungen.Contains(Ehegatte))
                  {
                     return AnschriftZuordnung.Ehegatte;
                  }
               }
               if (zuordnungen.Contains(_person))
               {
                  return AnschriftZuordnung.Person;
               }
               return AnschriftZuordnung.None;
            }

            set
            {
               // Applied only on a real change. Person sets the address on the person and removes
               // it from the spouse, and Ehegatte does the reverse. Beide sets both and None
               // removes from both. Without a spouse, Beide acts on the person alone.
               if (Zuordnung != value)
               {
                  switch (value)
                  {
                     case AnschriftZuordnung.None:
                        RemoveAnschrift();
                        break;
                     case AnschriftZuordnung.Person:
                        SetAnschrift(_person, Ehegatte);
                        break;
                     case AnschriftZuordnung.Ehegatte:
                        SetAnschrift(Ehegatte, _person);
                        break;
                     case AnschriftZuordnung.Beide:
                        SetAnschrift(_person, null);
                        SetAnschrift(Ehegatte, null);
                        break;
                  }
               }
            }
         }

         /// <summary>
         /// Angezeigter Text für Anschriftsart 
         /// </summary>
         [DisplayName("Anschrift")]
         public string AnschriftDisplayText
         {
            get
            {
               // Text of the grouping column; anschriftenGrid_AfterDataRefresh groups rows by it,
               // giving one group for own rows and one for parent rows.
               switch (Herkunft)
               {
                  case AnschriftHerkunft.Eigene:
                     return "Anschriften";
                  case AnschriftHerkunft.Eltern:
                     return "Anschriften der Eltern zuweisen";
                  default:
                     return "Unbekannte Herkunft aus Person: " + Person;
               }
            }
         }

         /// <summary>
         /// Anschriftstyp
         /// </summary>
         [DisplayName("Verwendungszweck")]
         public Anschriftstyp Typ { get; }

         /// <summary>
         /// Person zur Anschrift
         /// </summary>
         public Person Person
         {
            get
            {
               return _person;
            }
         }
         /// <summary>
         /// Anschrift
         /// </summary>
         public Anschrift Anschrift
         {
            get
            {
               return _anschrift;
            }
            set
            {
               // Removes the old object from person and spouse, then offers the new one to both
               // and notifies the grid. The spouse takes it only if its slot is empty, deleted or
               // matches, so the spouse's own address is kept.
               if (!ReferenceEquals(_anschrift, value))
               {
                  RemoveAnschrift();
                  _anschrift = value;
                  SetAnschrift(_person, null);
                  SetAnschrift(Ehegatte, null);

                  OnPropertyChanged(nameof(Anschrift));
                  OnPropertyChanged(nameof(AnschriftId));
               }
            }
         }

         public long AnschriftId
         {
            get
            {
               // 0 when the row has no address.
               return Anschrift?.Id??0;
            }
         }

         public AnschriftHerkunft Herkunft { get; }

         private IStichtagZuordnung GetStichtagZuordnung(Person person)
         {
            // Null when the property holds a plain address rather than a dated wrapper.
            return _propertyAnschrift.GetValue(person, null) as IStichtagZuordnung;
         }


         /// <summary>
         /// Auswählbare Anschriften zum Anschriftstyp von Person
         /// </summary>
         /// <param name="person">Person von welcher die Anschriften geladen worden sind</param>
         /// <param name="typ">Typ der Anschrift</param>
         internal static EditAnschriftControl.Anschriftsarten GetAllowedAnschriften(Person person, Anschriftstyp typ)
         {
            // Decides from types, not values. It uses the property's declared type or, while the
            // property holds a dated wrapper, the declared type of the wrapper's Eigenschaft.
            // Anything else, including a missing property, gives Unbekannt.
            if (person == null)
            {
               throw new ArgumentNullException(nameof(person));
            }

            var anschriftProp = person.GetType().GetProperty(typ.PropertyName);
            var anschriftType = anschriftProp?.PropertyType;

            var stz = anschriftProp?.GetValue(person, null) as IStichtagZuordnung;
            if (stz != null)
            {
               anschriftType = stz.GetType().GetProperty("Eigenschaft")?.PropertyType;
            }

            if (anschriftType == typeof(StrassenAnschrift))
            {
               return EditAnschriftControl.Anschriftsarten.Strassenanschrift;
            }
            if (anschriftType == typeof(PostfachAnschrift))
            {
               return EditAnschriftControl.Anschriftsarten.Postfach;
            }

            return EditAnschriftControl.Anschriftsarten.Unbekannt;
         }

         /// <summary>
         /// Statische Version der FindAnschrift() Methode
         /// </summary>
         /// <param name="person"></param>
         /// <param name="typ"></param>
         /// <returns></returns>
         internal static Anschrift FindAnschrift(Person person, Anschriftstyp typ)
         {
            // Returns whatever address the person holds for this type, whichever row it belongs
            // to. It gives null for an empty property or a deleted dated entry, otherwise the
            // address in the wrapper or the plain value.
            if (person == null)
            {
               throw new ArgumentNullException(nameof(person));
            }
            var obj = person.GetType().GetProperty(typ.PropertyName)?.GetValue(person, null);
            if (obj == null)
            {
               return null;
            }

            if (obj is IStichtagZuordnung stz)
            {
               if (stz.Geloescht)
               {
                  return null;
               }
               else
               {
                  return stz.Eigenschaft as Anschrift;
               }
            }
            return obj as Anschrift;
         }

         /// <summary>
         /// Eigene Methode Find(), damit wir auch Historische Anschriften berücksichtigen können.
         /// </summary>
         /// <param name="withGeloeschte">auch Anschriften als verfügbar betrachten, deren Eintrag in der History gelöscht ist</param>
         /// <param name="person"></param>
         private Anschrift FindAnschrift(bool withGeloeschte, Person person)
         {
            // Unlike the static version, returns the person's address only when it is this row's
            // address, matched by equal positive Id or by identity. Example: the row holds Id 17
            // and the spouse another object with Id 17, so it is found. Two different unsaved
            // objects (Id 0) are not found.
            if (person == null)
            {
               return null;
            }

            try
            {
               var stz = GetStichtagZuordnung(person);
               if (stz != null)
               {
                  if (withGeloeschte || !stz.Geloescht)
                  {
                     if (stz.EigenschaftId > 0 && stz.EigenschaftId == _anschrift.Id ||
                         ReferenceEquals(stz.Eigenschaft, _anschrift))
                     {
                        return stz.Eigenschaft as Anschrift;
                     }
                  }
                  // A wrapper that does not match, or is deleted while withGeloeschte is false,
                  // gives null and never reaches the plain-property check.
                  return null;
               }

               var anschrift = _propertyAnschrift.GetValue(person, null) as Anschrift;
               if (anschrift != null)
               {
                  if (anschrift.Id > 0 && anschrift.Id == _anschrift.Id || ReferenceEquals(anschrift, _anschrift))
                  {
                     return anschrift;
                  }
               }
               return null;
            }
            catch (Exception ex)
            {
               throw new Exception("Es ist ein Fehler aufgetreten beim liefern der Anschrift für " + Typ + ".", ex);
            }
         }

         /// <summary>
         /// Entfernen der Anschriftsart aus Person und partnerB
         /// </summary>
         internal void RemoveAnschrift()
         {
            // Clears this address from person and spouse; SetAnschrift skips a null spouse.
            SetAnschrift(null, _person);
            SetAnschrift(null, Ehegatte);
         }

         /// <summary>
         /// Setzt die Anschrift
         /// </summary>
         /// <param name="pAdd">Person an der die Anschrift gesetzt wird</param>
         /// <param name="pRemove">Person an der die Anschrift gelöscht wird</param>
         private void SetAnschrift(Person pAdd, Person pRemove)
         {
            // Removal comes before adding, so one call can move the address from one person to the
            // other. Removal touches only a slot holding this address: a wrapper is marked
            // deleted, a plain property is set to null. Adding touches only a slot that is empty,
            // deleted or already this address, so a different address is never overwritten. A
            // wrapper is filled through the person's Set<Property>(address, MinValue, MaxValue).
            if (pRemove != null)
            {
               var stz = GetStichtagZuordnung(pRemove);
               if (stz != null)
               {
                  if (stz.EigenschaftId > 0 && stz.EigenschaftId == _anschrift.Id ||
                      ReferenceEquals(stz.Eigenschaft, _anschrift))
                  {
                     stz.Geloescht = true;
                  }
               }
               else
               {
                  var anschrift = _propertyAnschrift.GetValue(pRemove, null) as Anschrift;
                  if (anschrift != null)
                  {
                     if (anschrift.Id > 0 && anschrift.Id == _anschrift.Id || ReferenceEquals(anschrift, _anschrift))
                     {
                        _propertyAnschrift.SetValue(pRemove, null, null);
                     }
                  }
               }
            }

            if (pAdd != null)
            {
               var stz = GetStichtagZuordnung(pAdd);
               if (stz != null)
               {
                  if (stz.Geloescht || stz.EigenschaftId > 0 && stz.EigenschaftId == _anschrift.Id
                      || stz.Eigenschaft == null || ReferenceEquals(stz.Eigenschaft, _anschrift))
                  {
                     stz.Geloescht = false;
                     _personType.InvokeMember("Set" + _propertyAnschrift.Name,
                        BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public, null, pAdd,
                        new object[] { _anschrift, DateTime.MinValue, DateTime.MaxValue });
                  }
               }
               else
               {
                  var anschrift = _propertyAnschrift.GetValue(pAdd, null) as Anschrift;
                  if (anschrift == null|| anschrift.Id > 0 && anschrift.Id == _anschrift.Id || ReferenceEquals(anschrift, _anschrift))
                  {
                     _propertyAnschrift.SetValue(pAdd, _anschrift, null);
                  }
               }
            }
         }

         #region Implementation of IComparable<in AnschriftDisplay>

         public int CompareTo(AnschriftDisplay other)
         {
            // Order is Herkunft first, then Zuordnung (Person, then Beide, then the rest by enum
            // value), then type GridSortId. Example: an own Rechnung row for Person (23) comes
            // before an own Wohnanschrift row for Beide (1), because Zuordnung is compared before
            // type.
            var result = Herkunft.CompareTo(other.Herkunft);
            if (result == 0)
            {
               var zo1 = Zuordnung;
               var zo2 = other.Zuordnung;
               if (zo1 == zo2)
               {
                  result = 0;
               }
               else if (zo1 == AnschriftZuordnung.Person)
               {
                  result = -1;
               }
               else if (zo2 == AnschriftZuordnung.Person)
               {
                  result = +1;
               }
               else if (zo1 == AnschriftZuordnung.Beide)
               {
                  result = -1;
               }
               else if (zo2 == AnschriftZuordnung.Beide)
               {
                  result = +1;
               }
               else
               {
                  result = zo1.CompareTo(zo2);
               }
            }
            if (result == 0)
            {
               return Typ.CompareTo(other.Typ);
            }
            return result;
         }

         #endregion

         #region Implementation of INotifyPropertyChanged

         /// <summary>
         /// Raised by the Anschrift setter, so the bound grid refreshes Anschrift and AnschriftId.
         /// </summary>
         public event PropertyChangedEventHandler PropertyChanged;

         private void OnPropertyChanged(string propertyName)
         {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
         }

         #endregion
      }

      /// <summary>
      /// Pürfet ob ein Anschriftstyp nur einmal von Person existiert
      /// </summary>
      /// <param name="typ">Zu prüfender Anschriftstyp</param>
      /// <param name="herkunft"></param>
      /// <returns></returns>
      private bool ExistsMultiAnschrift(Anschriftstyp typ, AnschriftHerkunft herkunft)
      {
         // True when more than one row of this type and origin is assigned to Person or Beide.
         // Example: one Beide and one Person row make 2, so true; Person plus Ehegatte count 1, so
         // false.
         return _bindList.FindAll(item => item.Typ == typ && item.Herkunft == herkunft &&
            (item.Zuordnung == AnschriftZuordnung.Beide || item.Zuordnung == AnschriftZuordnung.Person)).Count > 1;
      }

      /// <summary>
      /// Prüfe, ob für die Person noch eine Anschriftart vom dem Typ möglich ist.
      /// </summary>
      /// <param name="typ">Anschriftstyp</param>
      /// <returns></returns>
      private bool CanAddAnschrift(Anschriftstyp typ)
      {
         //alle zugeodneten Anschriftsarten holen
         var usedZuordnungen = new List<AnschriftZuordnung>();
         // Looks only at own rows of the type. Adding is blocked by an unassigned row or a Beide
         // row. Without a spouse a Person row blocks it; with a spouse, Person and Ehegatte rows
         // together do. Example: a spouse and a single Ehegatte row still allow a new row.
         foreach (AnschriftDisplay ad in _bindList.FindAll(
            item => item.Typ == typ && item.Herkunft == AnschriftHerkunft.Eigene))
         {
            usedZuordnungen.Add(ad.Zuordnung);
         }
         //Anschrift ohne Zuordnung vorhanden
         if (usedZuordnungen.Contains(AnschriftZuordnung.None))
         {
            return false;
         }
         //wird bereits für die Person und den Ehegatten genutzt
         if (usedZuordnungen.Contains(AnschriftZuordnung.Beide))
         {
            return false;
         }
         // kein Ehegatte = eine Anschriftsart für die Person möglich
         if (Ehegatte == null && usedZuordnungen.Contains(AnschriftZuordnung.Person))
         {
            return false;
         }
         //hat Ehegatte und schon eine Anschriftsart möglich
         if (Ehegatte != null && usedZuordnungen.Contains(AnschriftZuordnung.Person) && usedZuordnungen.Contains(AnschriftZuordnung.Ehegatte))
         {
            return false;
         }
         return true;
      }

      /// <summary>
      /// Finde wenn sie vorhanden Anschrift zum Anschriftsarttyp in einer Herkunft ( eigene || Eltern )
      /// </summary>
      /// <param name="typ">Anschriftsarttyp</param>
      /// <param name="herkunft">Herkunft</param>
      /// <returns></returns>
      private List<AnschriftDisplay> FindAnschriften(Anschriftstyp typ, AnschriftHerkunft herkunft)
      {
         // Same filter as ExistsMultiAnschrift; returns the rows in list order.
         return _bindList.FindAll(item => item.Typ == typ && item.Herkunft == herkunft &&
            (item.Zuordnung == AnschriftZuordnung.Beide || item.Zuordnung == AnschriftZuordnung.Person));
      }

      /// <summary>
      /// Finde wenn sie vorhanden Anschrift zum Anschriftsarttyp in einer Herkunft ( eigene || Eltern )
      /// </summary>
      /// <param name="typ">Anschriftsarttyp</param>
      /// <param name="herkunft">Herkunft</param>
      /// <returns></returns>
      private AnschriftDisplay FindAnschrift(Anschriftstyp typ, AnschriftHerkunft herkunft)
      {
         var list = FindAnschriften(typ, herkunft);
         // First match in list order, or null.
         return list.Count > 0 ? list[0] : null;
      }
      /// <summary>
      /// Hinzufügen einer Anschrift
      /// </summary>
      /// <param name="typ">Typ der Anschrift</param>
      private void AnschriftAdd(Anschriftstyp typ)
      {
         // Creates a new address object of the allowed kind, defaulting to a street address. It
         // assigns it to person and spouse with Beide, adds the row and sorts. It then selects the
         // row so the editor shows the empty address, and marks the control changed.
         if (this._person == null)
         {
            return;
         }

         if (typ.IsValid && CanAddAnschrift(typ))
         {
            AnschriftDisplay ad;

            switch (AnschriftDisplay.GetAllowedAnschriften(_person, typ))
            {
               case EditAnschriftControl.Anschriftsarten.Strassenanschrift:
                  ad = new AnschriftDisplay(typ, _person, AnschriftHerkunft.Eigene, new StrassenAnschrift());
                  break;
               case EditAnschriftControl.Anschriftsarten.Postfach:
                  ad = new AnschriftDisplay(typ, _person, AnschriftHerkunft.Eigene, new PostfachAnschrift());
                  break;
               default:
                  ad = new AnschriftDisplay(typ, _person, AnschriftHerkunft.Eigene, new StrassenAnschrift());//Kein Postfach, Straße wegen Anlegen Postfachanschrift für juristische Person
                  break;
            }
            
            // The new object is in no property yet, so the row starts as None; this assignment
            // writes it into the person objects.
            ad.Zuordnung = AnschriftZuordnung.Beide;
            _bindList.Add(ad);
            _bindList.Sort();
            // Sorting may move the row, so it is found again by reference.
            SelectedAnschriftDisplay = ad;

            editAnschriftControl.Focus();
            SetBindingsAndControl();
            SetChanged();
         }
      }
      /// <summary>
      /// Anschrift des Ehegatten in eigene Anschrift bei mehreren Anschriftstypen einfügen
      /// </summary>
      private void AnschriftAddFromEhegatteFusion()
      {
         // Works only on a selected parent row. It takes that parent's address object as the own
         // address of the same type, for person and spouse. If an own row of the type exists, the
         // user is asked first. Its old address is then removed from person and spouse by the
         // Anschrift setter. Afterwards own and parent rows hold the same object, which
         // ReferencedAnschrift reports.
         if (_person == null)
         {
            return;
         }
         AnschriftDisplay ad = SelectedAnschriftDisplay;
         if (ad != null)
         {
            if (ad.Herkunft != AnschriftHerkunft.Eigene)
            {
               AnschriftDisplay add = FindAnschrift(ad.Typ, AnschriftHerkunft.Eigene);
               if (add != null)
               {
                  if (MessageBox.Show(this, $"Es wurde bereits eine {ad.Typ}"
                     + " gesetzt.Möchten Sie diese ersetzen?.",
                     "Anschrift setzen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                  {
                     return;
                  }
               }
               else
               {
                  add = new AnschriftDisplay(ad.Typ, _person, AnschriftHerkunft.Eigene, ad.Anschrift);
               }
               add.Zuordnung = AnschriftZuordnung.Beide;
               add.Anschrift = ad.Anschrift;
               // Guards the case where add is an existing row already in the list.
               if (!_bindList.Contains(add))
               {
                  _bindList.Add(add);
                  _bindList.Sort();
               }
               anschriftenGrid.Invalidate();
               // Cleared first so that selecting add is a real change even when it was already
               // selected.
               SelectedAnschriftDisplay = null;
               SelectedAnschriftDisplay = add;

               SetBindingsAndControl();
               SetChanged();
            }
         }
      }
      /// <summary>
      /// Anschrift entfernen
      /// </summary>
      private void AnschriftRemove()
      {
         if (this._person == null)
         {
            return;
         }
         // Only own rows are removed: the address leaves person and spouse, then the row leaves
         // the list. Changed is set even when nothing was removed.
         AnschriftDisplay ad = SelectedAnschriftDisplay;
         if (ad != null && ad.Herkunft == AnschriftHerkunft.Eigene)
         {
            ad.RemoveAnschrift();
            _bindList.Remove(ad);
            SetBindingsAndControl();
         }
         SetChanged();
      }

      private void AnschriftErrors()
      {
         // Runs the editor's own check on the shown address, unless read-only, without a person or
         // without an address.
         if (!ReadOnly && _person != null && editAnschriftControl.Anschrift != null)
         {
            editAnschriftControl.ValidSettings();
         }
      }

      private void anschriftenGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
      {
         // After a full reset the rows are regrouped into tree nodes by the display text column.
         // That column is then hidden with zero width, so the text stays on the node rows.
         if (e.ListChangedType == ListChangedType.Reset)
         {
            anschriftenGrid.Subtotal(AggregateEnum.Clear);
            anschriftenGrid.Subtotal(AggregateEnum.None, 0, _colAnschriftDisplayText, _colAnschriftDisplayText);
            anschriftenGrid.Cols[_colAnschriftDisplayText].Width = 0;
         }
      }

      private void anschriftenGrid_GetCellErrorInfo(object sender, GetErrorInfoEventArgs e)
      {
         // Shows a row's message in the error column; rows without an entry show no error.
         if (e.Row > -1 && e.Col == _colError)
         {
            if (anschriftenGrid.Rows[e.Row].DataSource is AnschriftDisplay ad)
            {
               if (_errList.TryGetValue(ad, out var err))
               {
                  e.ErrorText = "Angaben fehlen. " + err;
               }
            }
         }
      }

      private void anschriftenGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
      {
         if (e.Row > -1)
         {
            if (e.Col == _colSame)
             {
               var ad = anschriftenGrid.Rows[e.Row].DataSource as AnschriftDisplay;
               if (ad == null)
               {
                  return;
               }
               // True whenever the row shares its address object with a row of the other origin;
               // the image map turns this into the link image.
               e.Value = ReferencedAnschrift(ad) != AnschriftReference.None;
            }
         }
      }

      private void anschriftenGrid_BeforeEdit(object sender, RowColEventArgs e)
      {
         if (e.Row > -1)
         {
            var ad = anschriftenGrid.Rows[e.Row].DataSource as AnschriftDisplay;
            // Cancels grid edits on parent rows and on rows not bound to an AnschriftDisplay.
            e.Cancel = ad == null || !ad.Editable;
         }
      }

      private void anschriftenGrid_AfterEdit(object sender, RowColEventArgs e)
      {
         SetChanged();
      }

      private void anschriftenGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
      {
         // The data map names the edited person and spouse, so for parent rows the Zuordnung cell
         // shows the parent holding the address instead. Beide keeps the mapped text, and None is
         // left unchanged.
         if (e.Row < 0 || e.Col != _colZuordnung)
         {
            return;
         }
         if ( anschriftenGrid.Rows[e.Row].DataSource is AnschriftDisplay ad && ad.Herkunft != AnschriftHerkunft.Eigene)
         {
            var zuordnung = ad.Zuordnung;
            if (zuordnung == AnschriftZuordnung.Beide)
            {
               return;
            }
            if (zuordnung == AnschriftZuordnung.Person)
            {
               e.Text = ad.Person.ToString();
            }
            else if (zuordnung == AnschriftZuordnung.Ehegatte)
            {
               e.Text = ad.Ehegatte.ToString();
            }
         }
      }

      private void editAnschriftControl_AnschriftCreated(object sender, EventArgs e)
      {
         // A newly created editor address replaces the selected row's address, which also rewrites
         // the person and spouse properties.
         if (SelectedAnschriftDisplay != null)
         {
            SelectedAnschriftDisplay.Anschrift = editAnschriftControl.Anschrift;
         }
         anschriftenGrid.Invalidate();
      }

      private void editAnschriftControl_AnschriftChanged(object sender, EventArgs e)
      {
         if (SelectedAnschriftDisplay != null)
         {
            // Only adds to the flag; it is never reset here.
            Changed = Changed || editAnschriftControl.Changed;
         }
         anschriftenGrid.Invalidate();
      }

      #region Vom Komponenten-Designer generierter Code

      /// <summary>
      /// Child controls and helpers, created and wired in InitializeComponent.
      /// </summary>
      private IContainer components;
      private EditAnschriftControl editAnschriftControl;
      private EditBaseControl editBaseControl;
      private ProfessionalFlexGrid anschriftenGrid;
      private ToolStripEx toolStrip;
      private ToolStripButton removeStripBn;
      private ToolStripDropDownButton addStripBn;
      private ToolStripButton addFromEhFusStripBn;
      private ToolStripSeparator toolStripSeparator1;
      private ToolTip toolTip;
      private ContextMenuStrip contextMenuStrip;
      private ToolStripMenuItem neueAnschriftAufnehmenToolStripMenuItem;
      private ToolStripSeparator toolStripSeparator2;
      private ToolStripMenuItem anschriftEntfernenToolStripMenuItem;
      private SplitContainer splitContainer;
      private ToolStripSeparator toolStripSeparator3;
      private ToolStripButton errorStripBn;
      private BoundGridColumnToolTip anschriftenGridColumnToolTip;
      private Label referenceLb;

      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Builds the layout: a toolbar above a horizontal split, with the grid in the fixed top
      /// panel and the hint label above the editor below. It wires the grid, toolbar, menu and
      /// editor handlers used above; the context menu reuses addStripBn_DropDownOpening and
      /// removeStripBn_Click.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new Container();
         ComponentResourceManager resources = new ComponentResourceManager(typeof(EditPersonAnschriftenControl));
         this.editBaseControl = new EditBaseControl();
         this.splitContainer = new SplitContainer();
         this.anschriftenGrid = new ProfessionalFlexGrid();
         this.contextMenuStrip = new ContextMenuStrip(this.components);
         this.neueAnschriftAufnehmenToolStripMenuItem = new ToolStripMenuItem();
         this.toolStripSeparator2 = new ToolStripSeparator();
         this.anschriftEntfernenToolStripMenuItem = new ToolStripMenuItem();
         this.editAnschriftControl = new EditAnschriftControl();
         this.referenceLb = new Label();
         this.toolStrip = new ToolStripEx();
         this.addStripBn = new ToolStripDropDownButton();
         this.addFromEhFusStripBn = new ToolStripButton();
         this.toolStripSeparator1 = new ToolStripSeparator();
         this.removeStripBn = new ToolStripButton();
         this.toolStripSeparator3 = new ToolStripSeparator();
         this.errorStripBn = new ToolStripButton();
         this.toolTip = new ToolTip(this.components);
         this.anschriftenGridColumnToolTip = new BoundGridColumnToolTip(this.components);
         this.editBaseControl.SuspendLayout();
         this.splitContainer.Panel1.SuspendLayout();
         this.splitContainer.Panel2.SuspendLayout();
         this.splitContainer.SuspendLayout();
         ((ISupportInitialize)(this.anschriftenGrid)).BeginInit();
         this.contextMenuStrip.SuspendLayout();
         this.toolStrip.SuspendLayout();
         this.SuspendLayout();
         // 
         // editBaseControl
         // 
         this.editBaseControl.Controls.Add(this.splitContainer);
         this.editBaseControl.Controls.Add(this.toolStrip);
         this.editBaseControl.Dock = DockStyle.Fill;
         this.editBaseControl.Location = new Point(0, 19);
         this.editBaseControl.Name = "editBaseControl";
         this.editBaseControl.Size = new Size(493, 447);
         this.editBaseControl.TabIndex = 0;
         this.editBaseControl.Text = "Anschriften";
         // 
         // splitContainer
         // 
         this.splitContainer.Dock = DockStyle.Fill;
         this.splitContainer.FixedPanel = FixedPanel.Panel1;
         this.splitContainer.Location = new Point(0, 44);
         this.splitContainer.Name = "splitContainer";
         this.splitContainer.Orientation = Orientation.Horizontal;
         // 
         // splitContainer.Panel1
         // 
         this.splitContainer.Panel1.Controls.Add(this.anschriftenGrid);
         // 
         // splitContainer.Panel2
         // 
         this.splitContainer.Panel2.AutoScroll = true;
         this.splitContainer.Panel2.Controls.Add(this.editAnschriftControl);
         this.splitContainer.Panel2.Controls.Add(this.referenceLb);
         this.splitContainer.Size = new Size(493, 403);
         this.splitContainer.SplitterDistance = 135;
         this.splitContainer.TabIndex = 2;
         // 
         // anschriftenGrid
         // 
         this.anschriftenGrid.AllowDragging = AllowDraggingEnum.None;
         this.anschriftenGrid.AllowMerging = AllowMergingEnum.Nodes;
         this.anschriftenGrid.AllowSorting = AllowSortingEnum.None;
         this.anschriftenGrid.AutoGenerateColumns = false;
         this.anschriftenGrid.AutoResize = false;
         this.anschriftenGrid.AutoSearch = AutoSearchEnum.FromCursor;
         this.anschriftenGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
         this.anschriftenGrid.ColumnInfo = resources.GetString("anschriftenGrid.ColumnInfo");
         this.anschriftenGrid.ContextMenuStrip = this.contextMenuStrip;
         this.anschriftenGrid.Dock = DockStyle.Fill;
         this.anschriftenGrid.DrawMode = DrawModeEnum.OwnerDraw;
         this.anschriftenGrid.ExtendLastCol = true;
         this.anschriftenGrid.Location = new Point(0, 0);
         this.anschriftenGrid.Name = "anschriftenGrid";
         this.anschriftenGrid.ReselectWithRightMouse = true;
         this.anschriftenGrid.Rows.Count = 1;
         this.anschriftenGrid.Rows.DefaultSize = 17;
         this.anschriftenGrid.SelectionMode = SelectionModeEnum.Row;
         this.anschriftenGrid.ShowButtons = ShowButtonsEnum.Always;
         this.anschriftenGrid.ShowErrors = true;
         this.anschriftenGrid.Size = new Size(493, 135);
         this.anschriftenGrid.StyleInfo = resources.GetString("anschriftenGrid.StyleInfo");
         this.anschriftenGrid.TabIndex = 1;
         this.anschriftenGrid.Tree.Column = 0;
         this.anschriftenGrid.Tree.Style = TreeStyleFlags.CompleteLeaf;
         this.anschriftenGrid.AfterSelChange += new RangeEventHandler(this.anschriftenGrid_AfterSelChange);
         this.anschriftenGrid.BeforeEdit += new RowColEventHandler(this.anschriftenGrid_BeforeEdit);
         this.anschriftenGrid.AfterEdit += new RowColEventHandler(this.anschriftenGrid_AfterEdit);
         this.anschriftenGrid.AfterDataRefresh += new ListChangedEventHandler(this.anschriftenGrid_AfterDataRefresh);
         this.anschriftenGrid.GetUnboundValue += new UnboundValueEventHandler(this.anschriftenGrid_GetUnboundValue);
         this.anschriftenGrid.OwnerDrawCell += new OwnerDrawCellEventHandler(this.anschriftenGrid_OwnerDrawCell);
         this.anschriftenGrid.GetCellErrorInfo += new GetErrorInfoEventHandler(this.anschriftenGrid_GetCellErrorInfo);
         // 
         // contextMenuStrip
         // 
         this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.neueAnschriftAufnehmenToolStripMenuItem,
            this.toolStripSeparator2,
            this.anschriftEntfernenToolStripMenuItem});
         this.contextMenuStrip.Name = "contextMenuStrip";
         this.contextMenuStrip.Size = new Size(214, 54);
         // 
         // neueAnschriftAufnehmenToolStripMenuItem
         // 
         this.neueAnschriftAufnehmenToolStripMenuItem.Image = Vallalia.Properties.Resources.NewDocument;
         this.neueAnschriftAufnehmenToolStripMenuItem.Name = "neueAnschriftAufnehmenToolStripMenuItem";
         this.neueAnschriftAufnehmenToolStripMenuItem.Size = new Size(213, 22);
         this.neueAnschriftAufnehmenToolStripMenuItem.Text = "Neue Anschrift aufnehmen";
         this.neueAnschriftAufnehmenToolStripMenuItem.DropDownOpening += new EventHandler(this.addStripBn_DropDownOpening);
         // 
         // toolStripSeparator2
         // 
         this.toolStripSeparator2.Name = "toolStripSeparator2";
         this.toolStripSeparator2.Size = new Size(210, 6);
         // 
         // anschriftEntfernenToolStripMenuItem
         // 
         this.anschriftEntfernenToolStripMenuItem.Image = Vallalia.Properties.Resources.Delete;
         this.anschriftEntfernenToolStripMenuItem.Name = "anschriftEntfernenToolStripMenuItem";
         this.anschriftEntfernenToolStripMenuItem.Size = new Size(213, 22);
         this.anschriftEntfernenToolStripMenuItem.Text = "Anschrift entfernen";
         this.anschriftEntfernenToolStripMenuItem.Click += new EventHandler(this.removeStripBn_Click);
         // 
         // editAnschriftControl
         // 
         this.editAnschriftControl.AutoSize = true;
         this.editAnschriftControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
         this.editAnschriftControl.Dock = DockStyle.Top;
         this.editAnschriftControl.Location = new Point(0, 85);
         this.editAnschriftControl.MinimumSize = new Size(254, 0);
         this.editAnschriftControl.Name = "editAnschriftControl";
         this.editAnschriftControl.Size = new Size(476, 270);
         this.editAnschriftControl.TabIndex = 1;
         this.editAnschriftControl.Text = "Anschrift bearbeiten";
         this.editAnschriftControl.AnschriftCreated += new EventHandler(this.editAnschriftControl_AnschriftCreated);
         this.editAnschriftControl.AnschriftChanged += new EventHandler(this.editAnschriftControl_AnschriftChanged);
         // 
         // referenceLb
         // 
         this.referenceLb.BackColor = SystemColors.Info;
         this.referenceLb.BorderStyle = BorderStyle.FixedSingle;
         this.referenceLb.Dock = DockStyle.Top;
         this.referenceLb.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
         this.referenceLb.Location = new Point(0, 0);
         this.referenceLb.Name = "referenceLb";
         this.referenceLb.Size = new Size(476, 85);
         this.referenceLb.TabIndex = 1;
         this.referenceLb.Text = resources.GetString("referenceLb.Text");
         this.referenceLb.TextAlign = ContentAlignment.MiddleLeft;
         this.referenceLb.Visible = false;
         // 
         // toolStrip
         // 
         this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
         this.toolStrip.Items.AddRange(new ToolStripItem[] {
            this.addStripBn,
            this.addFromEhFusStripBn,
            this.toolStripSeparator1,
            this.removeStripBn,
            this.toolStripSeparator3,
            this.errorStripBn});
         this.toolStrip.Location = new Point(0, 19);
         this.toolStrip.Name = "toolStrip";
         this.toolStrip.Size = new Size(493, 25);
         this.toolStrip.TabIndex = 0;
         this.toolStrip.Text = "toolStrip1";
         // 
         // addStripBn
         // 
         this.addStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
         this.addStripBn.Image = Vallalia.Properties.Resources.NewDocument;
         this.addStripBn.ImageTransparentColor = Color.Magenta;
         this.addStripBn.Name = "addStripBn";
         this.addStripBn.Size = new Size(29, 22);
         this.addStripBn.Text = "Neue Anschrift aufnehmen";
         this.addStripBn.DropDownOpening += new EventHandler(this.addStripBn_DropDownOpening);
         // 
         // addFromEhFusStripBn
         // 
         this.addFromEhFusStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
         this.addFromEhFusStripBn.Image = Vallalia.Properties.Resources.doc_get;
         this.addFromEhFusStripBn.ImageTransparentColor = Color.Magenta;
         this.addFromEhFusStripBn.Name = "addFromEhFusStripBn";
         this.addFromEhFusStripBn.Size = new Size(23, 22);
         this.addFromEhFusStripBn.Text = "Anschrift des anderen übernehmen";
         this.addFromEhFusStripBn.Click += new EventHandler(this.addFromEhFusStripBn_Click);
         // 
         // toolStripSeparator1
         // 
         this.toolStripSeparator1.Name = "toolStripSeparator1";
         this.toolStripSeparator1.Size = new Size(6, 25);
         // 
         // removeStripBn
         // 
         this.removeStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
         this.removeStripBn.Image = Vallalia.Properties.Resources.Delete;
         this.removeStripBn.ImageTransparentColor = Color.Magenta;
         this.removeStripBn.Name = "removeStripBn";
         this.removeStripBn.Size = new Size(23, 22);
         this.removeStripBn.Text = "Anschrift entfernen";
         this.removeStripBn.Click += new EventHandler(this.removeStripBn_Click);
         // 
         // toolStripSeparator3
         // 
         this.toolStripSeparator3.Name = "toolStripSeparator3";
         this.toolStripSeparator3.Size = new Size(6, 25);
         // 
         // errorStripBn
         // 
         this.errorStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
         this.errorStripBn.Image = Vallalia.Properties.Resources.doc_error;
         this.errorStripBn.ImageTransparentColor = Color.Magenta;
         this.errorStripBn.Name = "errorStripBn";
         this.errorStripBn.Size = new Size(23, 22);
         this.errorStripBn.Text = "Felder prüfen";
         this.errorStripBn.Click += new EventHandler(this.errorStripBn_Click);
         // 
         // anschriftenGridColumnToolTip
         // 
         this.anschriftenGridColumnToolTip.UseDisplayNames = true;
         // 
         // EditPersonAnschriftenControl
         // 
         this.AutoScaleDimensions = new SizeF(6F, 13F);
         this.AutoScaleMode = AutoScaleMode.Font;
         this.Controls.Add(this.editBaseControl);
         this.Name = "EditPersonAnschriftenControl";
         this.Size = new Size(493, 466);
         this.editBaseControl.ResumeLayout(false);
         this.editBaseControl.PerformLayout();
         this.splitContainer.Panel1.ResumeLayout(false);
         this.splitContainer.Panel2.ResumeLayout(false);
         this.splitContainer.Panel2.PerformLayout();
         this.splitContainer.ResumeLayout(false);
         ((ISupportInitialize)(this.anschriftenGrid)).EndInit();
         this.contextMenuStrip.ResumeLayout(false);
         this.toolStrip.ResumeLayout(false);
         this.toolStrip.PerformLayout();
         this.ResumeLayout(false);
      }

      #endregion
   }
}
