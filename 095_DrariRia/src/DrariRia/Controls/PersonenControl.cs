/*
 * Shows persons in a flex grid bound to a filterable binding list, loads them in the background
 * and lets the user search by name alone or by name plus address. Each load-starting Display
 * overload first cancels a running load and waits for it, then clears the grid and starts
 * asyncDbManager. Loaded batches are collected in asyncPersonen by the LoadedPersonen handler, and
 * every 400 ms asyncTimer appends them to bindList through the private Display. The nested
 * ListFilter is applied by SetFilter whenever the search keys or IncludeDeleted change it. The
 * selection is carried across reloads through asyncSelId and selectPersonIdIfLoaded. displayList
 * and selectionTimer keep programmatic list rebuilds and rapid cursor moves from raising
 * SelectionChanged.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Data;

using C1.Win.C1FlexGrid;

#endregion

namespace DrariRia.Controls
{
  /// <summary>
  /// Klasse für Personenliste
  /// </summary>
  [Description("Steuerelement für Anzeige / Auswahl von Personen")]
  [DefaultEvent("StatusChanged")]
  public class PersonenControl : UserControl, ISupportCancel, INotifyStatusChanged
  {
    #region Fiels

    /// <summary>
    /// Raised only from selectionTimer_Tick, so it comes 300 ms after the last grid selection
    /// change and never while displayList is true.
    /// </summary>
    [Description("Das Ereignis wird ausgelöst wenn eine Person selektiert wird")]
    public event EventHandler SelectionChanged;

    /// <summary>
    /// The grid's data source, holding every loaded person; ListFilter only narrows what the grid
    /// shows, and the private Display either replaces or appends to it.
    /// </summary>
    private readonly Vallalia.ComponentModel.BindingListView<PersonExtended> bindList;
    /// <summary>
    /// Mirrors listFilter.IncludeDeleted, so the property setter can skip SetFilter when the value
    /// does not change.
    /// </summary>
    private bool includeDeleted;
    private readonly ListFilter listFilter;

    /// <summary>
    /// True while Display or SetFilter rebuilds the list, so selection changes they cause raise no
    /// SelectionChanged. Each caller saves and restores it instead of resetting it to false, so a
    /// nested call (Display calls SetFilter) keeps it true until the outermost call finishes.
    /// </summary>
    private bool displayList;

    /// <summary>
    /// Grid column indexes of the unbound columns, looked up once by name; GetUnboundValue and
    /// BeforeSort compare e.Col against them.
    /// </summary>
    private readonly int colTypUnbound; 
    private readonly int colPLZUnbound;
    private readonly int colOrtUnbound;
    private readonly int colStrasseUnbound;

    private readonly Dictionary<PersonExtendedTypes, string> headlineTexte;
    /// <summary>
    /// Buffer of persons delivered by the background loader that are not yet in the grid; the
    /// LoadedPersonen handler fills it and asyncTimer_Tick drains it.
    /// </summary>
    private readonly List<PersonExtended> asyncPersonen = new List<PersonExtended>();
    /// <summary>
    /// Person id requested through SelectedPersonId while a load was running and that person was
    /// not yet in the grid. The private Display prefers it over the current selection when it
    /// reselects, and AfterSelChange resets it to 0 once a person is actually selected.
    /// </summary>
    private long asyncSelId;

    /// <summary>
    /// Das Ereignis wird ausgelöst, wenn es neue Anzeige-Informationen gibt.
    /// </summary>
    public event StatusChangedEventHandler StatusChanged
    {
      // Once an external handler exists, CheckStatusStrip hides the built-in status strip, because
      // status then goes to the subscriber only.
      add
      {
        statusChanged += value;
        CheckStatusStrip();
      }
      remove
      {
        statusChanged -= value;
        CheckStatusStrip();
      }
    }

    /// <summary>
    /// Backing delegate of StatusChanged; while it is null, OnStatusChanged writes to the control's
    /// own status strip instead.
    /// </summary>
    private StatusChangedEventHandler statusChanged;

    /// <summary>
    /// Id the caller wants selected as soon as a batch containing it is displayed; 0 means none.
    /// While it is above 0, the private Display does not restore the previous selection.
    /// </summary>
    private long selectPersonIdIfLoaded;

		/// <summary>
		/// Index of the "FirmaNrClip" column, whose DataMap shows an empty value as "alle".
		/// </summary>
		private readonly int _colfirmen;

    #endregion

    #region Constructors

    public PersonenControl()
    {
      // Must run first: the column lookups below need the grid columns that InitializeComponent
      // creates from the ColumnInfo resource.
      InitializeComponent();

      this.colTypUnbound = this.personenGrid.Cols["TypUnbound"].Index;
      this.colPLZUnbound = this.personenGrid.Cols["PLZUnbound"].Index;
      this.colOrtUnbound = this.personenGrid.Cols["OrtUnbound"].Index;
      this.colStrasseUnbound = this.personenGrid.Cols["StrasseUnbound"].Index;
      
      this.bindList = new Vallalia.ComponentModel.BindingListView<PersonExtended>();
      this.listFilter = new ListFilter();
      this.headlineTexte = new Dictionary<PersonExtendedTypes, string>();
			this._colfirmen = this.personenGrid.Cols["FirmaNrClip"].Index;

			// Maps an empty cell value in the firm column to the display text "alle".
			this.personenGrid.Cols[_colfirmen].DataMap = new Dictionary<string, string>()
		    {
					{string.Empty, "alle"}
		    };
    }

    #endregion

    #region Properties

    /// <summary>
    /// Ob der <see cref="PersonenControl"/> fokussiert ist. Bezieht
    /// auch andere Steuerelement des Controls mit einbezogen. So
    /// wird auch true zurückgegeben wenn zum Beispiel das Grid fokussiert
    /// ist.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [Browsable(false)]
    public override bool Focused
    {
      // Counts focus on the control itself or on the grid; focus in the search box is not counted.
      get
      {
        if (base.Focused) return true;
        if (personenGrid.Focused) return true;

        return false;
      }
    }

    /// <summary>
    /// Gets the person the mouse points to.
    /// </summary>
    /// <value>The mouse person.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PersonExtended MousePerson
    {
      // Returns null when the mouse is over no row (MouseRow -1) or over a row that carries no
      // PersonExtended.
      get
      {
        if (this.personenGrid.MouseRow > -1)
          return this.personenGrid.Rows[this.personenGrid.MouseRow].DataSource as PersonExtended;
        else
          return null;
      }
    }

    /// <summary>
    /// The person in the grid's cursor row, or null when no row is selected or the row has no
    /// PersonExtended behind it.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PersonExtended SelectedPerson
    {
      get
      {
        if (this.personenGrid.Row > -1)
          return personenGrid.Rows[personenGrid.Row].DataSource as PersonExtended;
        else
          return null;
      }
    }

    /// <summary>
    /// Reads 0 when nothing is selected. Setting it selects the matching grid row or defers the
    /// selection while a load is running.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public long SelectedPersonId
    {
      get
      {
        if (SelectedPerson == null) return 0;

        return SelectedPerson.PersonId;
      }
      set
      {
        // In das Grid wird verzögerung asynchron eingelesen.
        // Falls ein PersonId gesetzt wird muss dieses in den Grid
        // verzögert gesetzt werden wenn die Person nicht im Grid
        // vorhanden ist.
        
        bool found = false;
        // Values of 0 or below skip the row scan, so the selection is simply cleared.
        if (value > 0)
        {
          foreach (Row row in this.personenGrid.Rows)
          {
            PersonExtended pe = row.DataSource as PersonExtended;
            if (pe != null && pe.PersonId == value)
            {
              // Selects the row while keeping the current column; the true argument scrolls the
              // row into view. The scan is linear over all grid rows.
              this.personenGrid.Select(row.Index, this.personenGrid.Col, true);
              found = true;
              break;
            }
          }
        }

        if (!found)
        {
          // Clears the selection, which also fires AfterSelChange. Example: setting 42 during a
          // load before person 42 arrives gives asyncSelId = 42, and every later batch retries
          // that id until it is found.
          this.personenGrid.Select(-1, -1);

          // Wenn PersonId nicht gefunden und asyncronizer arbeitet, dann
          // PersonId merken und nach Refresh prüfen.
          if (this.asyncDbManager.IsBusy)
            this.asyncSelId = value;
        }
      }
    }

    /// <summary>
    /// Ob Gelöschte Personen auch mit angezeigt werden sollen
    /// </summary>
    [Description("Ob Gelöschte Personen auch mit angezeigt werden sollen")]
    [DefaultValue(false)]
    public bool IncludeDeleted
    {
      get { return this.includeDeleted; }
      set
      {
        // Reapplies the filter only on a real change, so setting the same value again costs
        // nothing.
        if (this.includeDeleted != value)
        {
          this.includeDeleted = value;
          this.listFilter.IncludeDeleted = value;
          SetFilter();
        }
      }
    }

    /// <summary>
    /// Der Suchstring im Such-Textfeld.
    /// </summary>
    public string SearchText
    {
      get
      {
        return this.searchTxt.Text;
      }
    }

    /// <summary>
    /// Sichtbarkeit vom Such-Panel.
    /// </summary>
    [Description("Sichtbarkeit vom Such-Panel.")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal bool SearchPanelVisible
    {
      get { return this.searchPanel.Visible; }
      set { this.searchPanel.Visible = value; }
    }

    internal Vallalia.ComponentModel.BindingListView<PersonExtended> BindList
    {
      get { return this.bindList; }
    }

    #endregion

    #region Public methods



		/// <summary>
    /// Setzt den Titel und StyleInfo des Grids
    /// auf Stamm.
    /// </summary>
    public void SetStyleStamm()
    {
      // EmptyArea is colored too, so the space below the last row matches the rows; SetStyleNormal
      // reverts both styles to the system window colors.
      this.personenGrid.Styles["Normal"].BackColor = VallaliaColorTable.StammBackColor;
      this.personenGrid.Styles["Normal"].ForeColor = VallaliaColorTable.StammForeColor;

      this.personenGrid.Styles["EmptyArea"].BackColor = VallaliaColorTable.StammBackColor;
      this.personenGrid.Styles["EmptyArea"].ForeColor = VallaliaColorTable.StammForeColor;
    }

    public void SetStyleNormal()
    {
      this.personenGrid.Styles["Normal"].BackColor = SystemColors.Window;
      this.personenGrid.Styles["Normal"].ForeColor = SystemColors.WindowText;

      this.personenGrid.Styles["EmptyArea"].BackColor = SystemColors.Window;
      this.personenGrid.Styles["EmptyArea"].ForeColor = SystemColors.WindowText;
    }

    #region Display

    /// <summary>
    /// Lädt die Personen vom angegebenen Laufwerk und zeigt diese im Grid an. Dabei werden alle Personen
    /// geladen.
    /// </summary>
    /// <param name="laufwerk">das Laufwerk von dem Laufwerk die Personen geladen werden sollen.</param>
    /// <param name="stichtag">der Stichtag mit dem Personen geladen werden sollen.</param>
    /// <param name="personenTypen">die Typen der Personen die angezeigt werden sollen.</param>
    public void Display(string laufwerk, DateTime stichtag, PersonExtendedTypes personenTypen)
    {
      // Delegates with a null connection.
      Display(laufwerk, null, stichtag, personenTypen);
    }

    /// <summary>
    /// Lädt die angegebenen Personen vom angegebenen Laufwerk und zeigt diese im Grid an.
    /// </summary>
    /// <param name="laufwerk">das Laufwerk von dem Laufwerk die Personen geladen werden sollen.</param>
    /// <param name="personenIds">die PersonenIds der Personen die angezeigt werden sollen.</param>
    /// <param name="stichtag">der Stichtag mit dem Personen geladen werden sollen.</param>
    public void Display(string laufwerk, DateTime stichtag, IEnumerable<long> personenIds)
    {
      Display(laufwerk, null, stichtag, personenIds);
    }

    /// <summary>
    /// Lädt die Personen vom angegebenen Laufwerk und zeigt diese im Grid an. Dabei werden alle Personen
    /// geladen.
    /// </summary>
    /// <param name="laufwerk">das Laufwerk von dem Laufwerk die Personen geladen werden sollen.</param>
    /// <param name="connection">die Connection auf dem aktuelle Laufwerk. Es werden auch nur Processes von diese
    /// Connection beim Check gefunden.</param>
    /// <param name="stichtag">der Stichtag mit dem Personen geladen werden sollen.</param>
    /// <param name="personenTypen">die Typen der Personen die angezeigt werden sollen.</param>
    public void Display(string laufwerk, VallaliaDbConnection connection, DateTime stichtag, PersonExtendedTypes personenTypen)
    {
      // An empty or null drive is rejected before the grid or the running load is touched.
      if (string.IsNullOrEmpty(laufwerk))
        throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");
      
      // With no person types requested, nothing is loaded: the public Display cancels any running
      // load and shows an empty list.
      if (personenTypen == PersonExtendedTypes.None)
      {
        Display(new List<PersonExtended>());
        return;
      }

      // Requests cancellation, then pumps window messages until IsBusy turns false, so the old
      // load has stopped before the grid is cleared and a new load starts.
      if (this.asyncDbManager.IsBusy)
      {
        this.asyncDbManager.CancelAsync();

        Application.DoEvents();
        while (this.asyncDbManager.IsBusy)
        {
          Application.DoEvents();
        }
      }

      // Empties the grid without applying the filter; the filter is applied as each batch is
      // appended by asyncTimer_Tick.
      Display(new PersonExtended[0], true, false);

      // Passes -1 as the percentage, so only the label text changes and the progress bar is left
      // as it is.
      OnStatusChanged("Personen werden eingelesen...");
      // Returns at once; the persons arrive later through the LoadedPersonen and Completed
      // handlers.
      asyncDbManager.LoadPersonenAsync(laufwerk, personenTypen, stichtag);
    }

    /// <summary>
    /// Lädt die angegebenen Personen vom angegebenen Laufwerk und zeigt diese im Grid an.
    /// </summary>
    /// <param name="laufwerk">das Laufwerk von dem Laufwerk die Personen geladen werden sollen.</param>
    /// <param name="connection">die Connection auf dem aktuelle Laufwerk. Es werden auch nur Processes von diese
    /// Connection beim Check gefunden.</param>
    /// <param name="stichtag">der Stichtag mit dem Personen geladen werden sollen.</param>
    /// <param name="personenIds">die PersonenIds der Personen die angezeigt werden sollen.</param>
    public void Display(string laufwerk, VallaliaDbConnection connection, DateTime stichtag, IEnumerable<long> personenIds)
    {
      if (string.IsNullOrEmpty(laufwerk))
        throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");
      // A null id list is rejected, while an empty sequence is passed on to the loader as it is.
      if (personenIds == null) throw new ArgumentNullException("personenIds");

      if (this.asyncDbManager.IsBusy)
      {
        this.asyncDbManager.CancelAsync();

        Application.DoEvents();
        while (this.asyncDbManager.IsBusy)
        {
          Application.DoEvents();
        }
      }

      Display(new PersonExtended[0], true, false);

      OnStatusChanged("Personen werden eingelesen...");
      asyncDbManager.LoadPersonenAsync(laufwerk, personenIds, stichtag);
    }

    /// <summary>
    /// Stellt die übergebene Auflistung von Personen im Grid dar.
    /// </summary>
    /// <param name="personen">Auflistung von Personen.</param>
    public void Display(IEnumerable<PersonExtended> personen)
    {
      // Cancels any running load first, so no background batch can be appended after the caller's
      // list. The list is then replaced and filtered in one step.
      if (asyncDbManager.IsBusy)
      {
        this.asyncDbManager.CancelAsync();

        Application.DoEvents();
        while (this.asyncDbManager.IsBusy)
        {
          Application.DoEvents();
        }
      }

      Display(personen, true, true);
    }

    
    /// <summary>
    /// Only stores the id. The private Display selects it when a batch containing it is shown and
    /// then resets it to 0.
    /// </summary>
    internal void SelectPersonIdIfLoaded(long selectedPersonId)
    {
      this.selectPersonIdIfLoaded = selectedPersonId;
    }

		/// <summary>
		/// Forwards the context menu to the grid, so it opens on the grid rather than on the
		/// control's own surface.
		/// </summary>
		public override ContextMenuStrip ContextMenuStrip 
		{
			get
			{
				return this.personenGrid.ContextMenuStrip;
			}
			set
			{
				this.personenGrid.ContextMenuStrip = value;
			}
		}

		#endregion

		/// <summary>
    /// Stellt die übergebene Auflistung von Personen im Grid dar.
    /// </summary>
    /// <param name="personen">Auflistung von Personen.</param>
    /// <param name="removeOldPersonen">Ob alte Personen mit den neuen
    /// Personen entfernt werden sollen.</param>
    private void Display(IEnumerable<PersonExtended> personen, bool removeOldPersonen, bool setFilter)
    {
      // Rebuilds or extends the grid content while suppressing redraws, list-change notifications
      // and SelectionChanged, then restores the scroll position and the selection.
      if (personen == null) throw new ArgumentNullException("personen");

      Stopwatch sw = Stopwatch.StartNew();

      // The scroll position is put back only when appending, so the view does not jump while
      // batches arrive.
      Point top = this.personenGrid.ScrollPosition;
      // A pending asyncSelId takes precedence over the current selection as the person to reselect
      // afterwards.
      long lastSelectedId = (this.asyncSelId > 0) ? asyncSelId : this.SelectedPersonId;

      // Saves the three flags so they can be restored instead of forced back on; this keeps a
      // caller's own suspension intact.
      bool oldDisplayList = this.displayList;
      bool oldGridRedraw = this.personenGrid.Redraw;
      bool oldRaiseEvents = this.bindList.RaiseListChangedEvents;

      this.personenGrid.Redraw = false;
      this.displayList = true; // Für das Abfangen des SelectedChangeEvent
      this.bindList.RaiseListChangedEvents = false;

      // Removes the filter so Clear and AddRange act on the full list; the filter is reapplied
      // below only when setFilter is true.
      this.bindList.RemoveFilter();

      if (removeOldPersonen)
        this.bindList.Clear();

      this.bindList.AddRange(personen);

      // Re-assigns the data source on every call, so the grid picks up changes made while
      // notifications were off.
      this.personenGrid.DataSource = this.bindList;
      if (setFilter) this.SetFilter();
      
      this.bindList.RaiseListChangedEvents = oldRaiseEvents;
      // Refreshes the bindings once for the whole batch, and only if notifications were enabled
      // before this call.
      if (this.bindList.RaiseListChangedEvents)
        this.bindList.ResetBindings();

      this.displayList = oldDisplayList;

      // Column widths are fitted while redraw is still off, so only one repaint follows.
      this.personenGrid.AutoSizeCols();
      this.personenGrid.Redraw = oldGridRedraw;

      if (!removeOldPersonen)
      {
        this.personenGrid.ScrollPosition = top;
      }

      // Gewünschte Person auswählen
      if (this.selectPersonIdIfLoaded > 0)
      {
        // Checks only the persons passed in this call, not the whole list. Example: with pending
        // id 7, a batch with ids 1 to 5 selects nothing and keeps 7 pending; a later batch
        // containing 7 selects it and resets the pending id to 0.
        if (personen.Any(x => x.PersonId == selectPersonIdIfLoaded))
        {
          this.SelectedPersonId = this.selectPersonIdIfLoaded;
          this.selectPersonIdIfLoaded = 0;
        }
      }
      else
      {
        // Alte selektierte Person ermitteln und wiederherstellen
        this.SelectedPersonId = lastSelectedId;
      }
    }

    /// <summary>
    /// Reapplies the filter and repaints the grid, which is useful after person data shown in the
    /// grid has changed.
    /// </summary>
    public void ResetList()
    {
			this.SetFilter();
      this.personenGrid.Invalidate();
    }

    #endregion

    #region Internal methods

    /// <summary>
    /// Reapplies listFilter to bindList and tries to keep the current selection, with displayList
    /// set so that no SelectionChanged is raised.
    /// </summary>
    internal void SetFilter()
    {
      long oldSelectedId = this.SelectedPersonId;
      bool oldDisplayList = this.displayList;
      this.displayList = true;

      this.bindList.RemoveFilter();
      if (this.listFilter != null)
      {
        this.bindList.ApplyCustomFilter(this.listFilter);
      }

      // If the previous person is now filtered out, the setter clears the selection; during a
      // load, it also records the id in asyncSelId.
      this.SelectedPersonId = oldSelectedId;
      this.displayList = oldDisplayList;
    }

    /// <summary>
    /// Swallows Enter while the search box has focus, so the key does not reach dialog-key handling
    /// such as a form's accept button. KeyUp still arrives, so the search in searchTxt_KeyUp still
    /// runs.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      if (this.searchTxt.Focused && (keyData == Keys.Return))
      {
        return true;
      }
      else
        return base.ProcessCmdKey(ref msg, keyData);
    }

    /// <summary>
    /// Shows or hides the search panel and the status strip together. CheckStatusStrip can show the
    /// strip again when a StatusChanged handler is removed.
    /// </summary>
    internal void SetVisibleSearchAndStatusPanel(bool b)
    {
      this.searchPanel.Visible = b;
      this.statusStrip.Visible = b;
    }

    internal void AutoResize(bool b)
    {
      this.personenGrid.AutoResize = b;
    }

    #endregion

    #region Events

    private void searchTxt_KeyDown(object sender, KeyEventArgs e)
    {
      // Enter / Add / Subtract nichts machen, nur Handled auf true setzen um
      // DialogResult nicht auf OK setzen zu lassen (nur beim Dialog)
      if (
        (e.KeyCode == Keys.Return) ||
        (e.KeyCode == Keys.Add) ||
        (e.KeyCode == Keys.Subtract))
      {
        // SuppressKeyPress also keeps the numpad + and - from being typed into the search text,
        // since those keys only choose the search mode.
        e.Handled = true;
        e.SuppressKeyPress = true;
      }
    }

    /// <summary>
    /// The filter is not live while typing; only on key release does Enter search by name, numpad +
    /// by name plus PLZ/Ort, and numpad - by name plus street. Each of these copies the current
    /// text into the filter and reapplies it.
    /// </summary>
    private void searchTxt_KeyUp(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Return)
      {
        listFilter.SearchText = this.searchTxt.Text;
        listFilter.SearchAnschriftOrt = false;
        listFilter.SearchAnschriftStrasse = false;
        SetFilter();
      }
      else if (e.KeyCode == Keys.Add)
      {
        listFilter.SearchText = this.searchTxt.Text;
        listFilter.SearchAnschriftOrt = true;
        listFilter.SearchAnschriftStrasse = false;
        SetFilter();
      }
      else if (e.KeyCode == Keys.Subtract)
      {
        listFilter.SearchText = this.searchTxt.Text;
        listFilter.SearchAnschriftOrt = false;
        listFilter.SearchAnschriftStrasse = true;
        SetFilter();
      }
    }

    /// <summary>
    /// Event zur Behandlung des Abbrechen PushButtons.
    /// </summary>
    /// <param name="sender">verist auf den auslösenden Button.</param>
    /// <param name="e">EventArgs gibt zusätzliche Informationen über das Event.</param>
    private void abbrStripBn_Click(object sender, EventArgs e)
    {
      // Only requests cancellation; the Completed handler later hides the progress bar.
      asyncDbManager.CancelAsync();
    }

    /// <summary>
    /// Runs once per loaded batch. The IsDisposed guard drops batches that arrive after the control
    /// is gone. A null StatusText leaves the label text unchanged and only updates the progress
    /// value.
    /// </summary>
    private void asyncDbManager_LoadedPersonen(object sender, ExtendedAsyncDbManager.AsyncLoadedPersonenEventArgs e)
    {
      if (this.IsDisposed) return;

      this.asyncTimer.Start();
      this.asyncPersonen.AddRange(e.Personen);
      
      OnStatusChanged(new StatusChangedEventArgs(null, e.Percentage));
    }

    /// <summary>
    /// Takes a snapshot of the buffer, appends it with the filter applied, and then removes exactly
    /// those items, so persons buffered meanwhile remain for the next tick. The timer stops on the
    /// first tick that finds the buffer empty.
    /// </summary>
    private void asyncTimer_Tick(object sender, EventArgs e)
    {
      if (this.IsDisposed) return;

      List<PersonExtended> addPers = new List<PersonExtended>(this.asyncPersonen);
      if (addPers.Count == 0)
      {
        this.asyncTimer.Stop();
        return;
      }

      // The false argument appends instead of replacing and keeps the scroll position.
      Display(addPers, false, true);

      for (int i = 0; i < addPers.Count; i++)
      {
        this.asyncPersonen.Remove(addPers[i]);
      }
    }

    /// <summary>
    /// Runs when a load ends, whether it finished, was cancelled or failed. Any error is shown
    /// first, then the status is reset.
    /// </summary>
    private void asyncDbManager_Completed(object sender, AsyncCompletedEventArgs e)
    {
      if (this.IsDisposed) return;

      if (e.Error != null)
      {
        ExceptionHandler.Show(e.Error);
      }
      
      // -2 hides the progress bar, and the empty text clears the status label.
      OnStatusChanged(new StatusChangedEventArgs(string.Empty, -2));

      GC.Collect();
    }

    /// <summary>
    /// Acts as a one-shot timer that stops itself, so a series of selection changes within 300 ms
    /// leads to a single SelectionChanged. The event is skipped while a list rebuild is running.
    /// </summary>
    private void selectionTimer_Tick(object sender, EventArgs e)
    {
      this.selectionTimer.Stop();

      if (!this.displayList)
      {
        OnSelectionChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Supplies the values of the unbound columns from the row's PersonExtended. Address columns
    /// stay empty when Anschrift is null.
    /// </summary>
    private void personenGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
    {
      if (e.Row < 0 || e.Col < 0)
        return;

			// Other columns are bound and filled by the grid itself.
			if (e.Col == colPLZUnbound || e.Col == colOrtUnbound || e.Col == colStrasseUnbound || e.Col == colTypUnbound)
			{
				PersonExtended pe = this.personenGrid.Rows[e.Row].DataSource as PersonExtended;
				if (pe == null) return;

				if (e.Col == this.colPLZUnbound)
				{
					if (pe.Anschrift != null)
						e.Value = pe.Anschrift.PLZ;
				}
				else if (e.Col == colOrtUnbound)
				{
					if (pe.Anschrift != null)
						e.Value = pe.Anschrift.Ort;
				}
				else if (e.Col == colStrasseUnbound)
				{
					if (pe.Anschrift != null)
						e.Value = pe.Anschrift.StrassePostfach;
				}
				else if (e.Col == colTypUnbound)
				{
					// Types other than natural and juristic persons leave the cell empty.
					switch (pe.PersonenTyp)
					{
						case PersonExtendedTypes.NatuerlichePersonen:
							e.Value = "P";
							break;
						case PersonExtendedTypes.JuristischePersonen:
							e.Value = "U";
							break;
					}
				}
			}
    }

    /// <summary>
    /// Forwards the grid's input events, so subscribers of the control's own events receive them.
    /// </summary>
    private void personenGrid_DoubleClick(object sender, EventArgs e)
    {
      OnDoubleClick(e);
    }

    private void personenGrid_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      OnMouseDoubleClick(e);
    }

    /// <summary>
    /// Stop then Start restarts the 300 ms interval, which debounces the selection.
    /// </summary>
    private void personenGrid_AfterSelChange(object sender, RangeEventArgs e)
    {
      if (!this.displayList)
      {
        this.selectionTimer.Stop();
        this.selectionTimer.Start();
        
        // Falls Selektierung erfolgreich abgeschlossen, dann
        // NICHT mehr asyncSelId behandeln.
        if (this.asyncSelId != 0 && SelectedPersonId > 0) 
          this.asyncSelId = 0;
      }
    }

    private void personenGrid_KeyDown(object sender, KeyEventArgs e)
    {
      OnKeyDown(e);
    }

    private void personenGrid_KeyPress(object sender, KeyPressEventArgs e)
    {
      OnKeyPress(e);
    }

    private void personenGrid_KeyUp(object sender, KeyEventArgs e)
    {
      OnKeyUp(e);
    }

    /// <summary>
    /// The unbound columns have no bound property the grid could sort by, so the built-in sort is
    /// cancelled and bindList is sorted with its own comparison.
    /// </summary>
    private void personenGrid_BeforeSort(object sender, SortColEventArgs e)
    {
      int col = e.Col;

      if (col == colPLZUnbound || col == colOrtUnbound || col == colStrasseUnbound || col == colTypUnbound)
      {
        e.Cancel = true;
        bindList.Sort(delegate(PersonExtended x, PersonExtended y)
        {
          // Persons with an address sort before those without in both directions. Example: x has
          // an address and y has none. Ascending returns dir = -1. Descending swaps them and
          // reaches the y-not-null branch, which returns dirReverse = -1. Both put x first.
          int dir = -1;
          int dirReverse = 1;
          if (e.Order == SortFlags.Descending)
          {
            PersonExtended o = x;
            x = y;
            y = o;
            dir = 1;
            dirReverse = -1;
          }

          if (col == this.colTypUnbound)
          {
            // Descending order reverses this comparison through the swap of x and y above.
            return x.PersonenTyp.CompareTo(y.PersonenTyp);
          }
          else
          {
            // Wenn Anschriften nicht null sind
            if (x.Anschrift != null && y.Anschrift != null)
            {
              if (col == this.colPLZUnbound)
              {
                // Ordinal comparison is case-sensitive, so for example all upper-case initials
                // sort before lower-case ones.
                return string.CompareOrdinal(x.Anschrift.PLZ, y.Anschrift.PLZ);
              }
              else if (col == this.colOrtUnbound)
              {
                return string.CompareOrdinal(x.Anschrift.Ort, y.Anschrift.Ort);
              }
              else if (col == this.colStrasseUnbound)
              {
                return string.CompareOrdinal(x.Anschrift.StrassePostfach, y.Anschrift.StrassePostfach);
              }
            }
            else
            {
              if (x.Anschrift != null)
                return dir;
              else if (y.Anschrift != null)
                return dirReverse;
            }
          }

          // Two persons without an address compare as equal.
          return 0;
        });

        // The grid's own sort was cancelled, so the sort glyph has to be drawn explicitly.
        this.personenGrid.ShowSortAt(e.Order, col);
      }
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// Raises SelectionChanged, if it has subscribers, with this control as the sender.
    /// </summary>
    protected virtual void OnSelectionChanged(EventArgs e)
    {
      if (SelectionChanged != null)
        SelectionChanged(this, e);
    }

    /// <summary>
    /// -1 tells OnStatusChanged to leave the progress bar unchanged.
    /// </summary>
    private void OnStatusChanged(string statusText)
    {
      OnStatusChanged(new StatusChangedEventArgs(statusText, -1));
    }

    /// <summary>
    /// Sends status to the external handlers only; without handlers it updates the built-in strip.
    /// PercentComplete -2 hides the progress bar, -1 leaves it alone, and any other value is set as
    /// the bar value and makes the bar visible.
    /// </summary>
    protected virtual void OnStatusChanged(StatusChangedEventArgs e)
    {
      if (statusChanged != null)
      {
        statusChanged(this, e);
      }
      else
      {
        if (e != null)
        {
          // Setze StatusLabel
          if (e.StatusText != null) this.statusStripLb.Text = e.StatusText;

          if (e.PercentComplete == -2)
          {
            // Verstecke Progressbar
            this.statusStripPb.Visible = false;
          }
          else if (e.PercentComplete != -1)
          {
            // Setze Value und ggf. Visible
            statusStripPb.Value = e.PercentComplete;
            if (!statusStripPb.Visible) statusStripPb.Visible = true;
          }
        }
      }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Called after every subscribe and unsubscribe, so the built-in strip is visible only while
    /// nobody handles StatusChanged.
    /// </summary>
    private void CheckStatusStrip()
    {
      statusStrip.Visible = (statusChanged == null);
    }

    #endregion

    #region ISupportCancel

    /// <summary>
    /// Requests cancellation of the running load; the load itself ends asynchronously, and IsBusy
    /// reports when it has stopped.
    /// </summary>
    public void Cancel()
    {
      asyncDbManager.CancelAsync();
    }

    [Browsable(false)]
    public bool IsBusy
    {
      get { return this.asyncDbManager.IsBusy; }
    }
    
    #endregion

    #region Dispose

    /// <summary>
    /// Cancels the loader and waits for it before clearing the list, so no batch is appended to a
    /// cleared list. The handlers' IsDisposed checks cover events that arrive later.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.asyncDbManager.CancelAsync();

        Application.DoEvents();
        while (this.asyncDbManager.IsBusy)
        {
          Application.DoEvents();
        }

        this.bindList.Clear();
      }
      
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);

      GC.Collect();
    }

    #endregion

    #region Windows Form Designer generated code

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private Vallalia.Common.Controls.ProfessionalFlexGrid personenGrid;
    private Panel searchPanel;
    private System.Windows.Forms.TextBox searchTxt;
    private System.Windows.Forms.Label searchLb;
    /// <summary>
    /// Background loader whose LoadedPersonen and Completed events InitializeComponent wires to the
    /// handlers above.
    /// </summary>
    private ExtendedAsyncDbManager asyncDbManager;
    private StatusStrip statusStrip;
    private ToolStripStatusLabel statusStripLb;
    private ToolStripProgressBar statusStripPb;
    /// <summary>
    /// Runs every 400 ms while a load delivers batches, moving buffered persons into the grid.
    /// </summary>
    private System.Windows.Forms.Timer asyncTimer;
    private ToolStripButton abbrStripBn;
    /// <summary>
    /// Runs for 300 ms to debounce grid selection changes before SelectionChanged is raised.
    /// </summary>
    private System.Windows.Forms.Timer selectionTimer;
    private Label label1;
    private Label label2;

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PersonenControl));
      this.personenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
      this.searchPanel = new System.Windows.Forms.Panel();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.searchTxt = new System.Windows.Forms.TextBox();
      this.searchLb = new System.Windows.Forms.Label();
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.statusStripLb = new System.Windows.Forms.ToolStripStatusLabel();
      this.statusStripPb = new System.Windows.Forms.ToolStripProgressBar();
      this.abbrStripBn = new System.Windows.Forms.ToolStripButton();
      this.asyncTimer = new System.Windows.Forms.Timer(this.components);
      this.selectionTimer = new System.Windows.Forms.Timer(this.components);
      this.asyncDbManager = new ExtendedAsyncDbManager();
      ((System.ComponentModel.ISupportInitialize)(this.personenGrid)).BeginInit();
      this.searchPanel.SuspendLayout();
      this.statusStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // personenGrid
      // 
      this.personenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.personenGrid.AllowEditing = false;
      this.personenGrid.AutoGenerateColumns = false;
      this.personenGrid.AutoResize = false;
      this.personenGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
      this.personenGrid.ColumnInfo = resources.GetString("personenGrid.ColumnInfo");
      this.personenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.personenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
      this.personenGrid.ExtendLastCol = true;
      this.personenGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
      this.personenGrid.Location = new System.Drawing.Point(0, 0);
      this.personenGrid.Name = "personenGrid";
      this.personenGrid.ReselectWithRightMouse = true;
      this.personenGrid.Rows.Count = 1;
      this.personenGrid.Rows.DefaultSize = 17;
      this.personenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
      this.personenGrid.Size = new System.Drawing.Size(626, 197);
      this.personenGrid.StyleInfo = resources.GetString("personenGrid.StyleInfo");
      this.personenGrid.TabIndex = 0;
      this.personenGrid.BeforeSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.personenGrid_BeforeSort);
      this.personenGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.personenGrid_AfterSelChange);
      this.personenGrid.GetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.personenGrid_GetUnboundValue);
      this.personenGrid.DoubleClick += new System.EventHandler(this.personenGrid_DoubleClick);
      this.personenGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.personenGrid_KeyDown);
      this.personenGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.personenGrid_KeyPress);
      this.personenGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.personenGrid_KeyUp);
      this.personenGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.personenGrid_MouseDoubleClick);
      // 
      // searchPanel
      // 
      this.searchPanel.AutoSize = true;
      this.searchPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.searchPanel.Controls.Add(this.label1);
      this.searchPanel.Controls.Add(this.label2);
      this.searchPanel.Controls.Add(this.searchTxt);
      this.searchPanel.Controls.Add(this.searchLb);
      this.searchPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.searchPanel.Location = new System.Drawing.Point(0, 197);
      this.searchPanel.Name = "searchPanel";
      this.searchPanel.Padding = new System.Windows.Forms.Padding(3);
      this.searchPanel.Size = new System.Drawing.Size(626, 45);
      this.searchPanel.TabIndex = 5;
      // 
      // label1
      // 
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(359, 3);
      this.label1.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(32, 39);
      this.label1.TabIndex = 7;
      this.label1.Text = "Enter\r\n+\r\n-";
      // 
      // label2
      // 
      this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(391, 3);
      this.label2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(229, 39);
      this.label2.TabIndex = 7;
      this.label2.Text = "= Namen suchen (z.B.:\"Meier\")\r\n= Name, PLZ/Ort suchen (z.B.:\"Meier, 82319\")\r\n= Name" +
    ", Straße suchen (z.B.:\"Meier, Schulstr\")";
      // 
      // searchTxt
      // 
      this.searchTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.searchTxt.Location = new System.Drawing.Point(56, 12);
      this.searchTxt.Name = "searchTxt";
      this.searchTxt.Size = new System.Drawing.Size(277, 20);
      this.searchTxt.TabIndex = 1;
      this.searchTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.searchTxt_KeyDown);
      this.searchTxt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.searchTxt_KeyUp);
      // 
      // searchLb
      // 
      this.searchLb.AutoSize = true;
      this.searchLb.Location = new System.Drawing.Point(6, 15);
      this.searchLb.Name = "searchLb";
      this.searchLb.Size = new System.Drawing.Size(44, 13);
      this.searchLb.TabIndex = 0;
      this.searchLb.Text = "Suchen";
      // 
      // statusStrip
      // 
      this.statusStrip.BackColor = System.Drawing.Color.Transparent;
      this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusStripLb,
            this.statusStripPb,
            this.abbrStripBn});
      this.statusStrip.Location = new System.Drawing.Point(0, 242);
      this.statusStrip.Name = "statusStrip";
      this.statusStrip.Size = new System.Drawing.Size(626, 22);
      this.statusStrip.SizingGrip = false;
      this.statusStrip.TabIndex = 6;
      this.statusStrip.Text = "statusStrip1";
      // 
      // statusStripLb
      // 
      this.statusStripLb.Name = "statusStripLb";
      this.statusStripLb.Size = new System.Drawing.Size(440, 17);
      this.statusStripLb.Spring = true;
      this.statusStripLb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // statusStripPb
      // 
      this.statusStripPb.Name = "statusStripPb";
      this.statusStripPb.Size = new System.Drawing.Size(100, 16);
      this.statusStripPb.Step = 1;
      // 
      // abbrStripBn
      // 
      this.abbrStripBn.Name = "abbrStripBn";
      this.abbrStripBn.Size = new System.Drawing.Size(69, 20);
      this.abbrStripBn.Text = "Abbrechen";
      this.abbrStripBn.Click += new System.EventHandler(this.abbrStripBn_Click);
      // 
      // asyncTimer
      // 
      this.asyncTimer.Interval = 400;
      this.asyncTimer.Tick += new System.EventHandler(this.asyncTimer_Tick);
      // 
      // selectionTimer
      // 
      this.selectionTimer.Interval = 300;
      this.selectionTimer.Tick += new System.EventHandler(this.selectionTimer_Tick);
      // 
      // asyncDbManager
      // 
      this.asyncDbManager.LoadedPersonen += new System.EventHandler<DrariRia.Controls.ExtendedAsyncDbManager.AsyncLoadedPersonenEventArgs>(this.asyncDbManager_LoadedPersonen);
      this.asyncDbManager.Completed += new System.ComponentModel.AsyncCompletedEventHandler(this.asyncDbManager_Completed);
      // 
      // PersonenControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.personenGrid);
      this.Controls.Add(this.searchPanel);
      this.Controls.Add(this.statusStrip);
      this.Name = "PersonenControl";
      this.Size = new System.Drawing.Size(626, 264);
      ((System.ComponentModel.ISupportInitialize)(this.personenGrid)).EndInit();
      this.searchPanel.ResumeLayout(false);
      this.searchPanel.PerformLayout();
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    #region Nested types

    /// <summary>
    /// Decides for each person in bindList whether it is shown. Deleted persons are hidden unless
    /// includeDeleted is set, and an empty search shows everything else. Otherwise the person's
    /// ToString text must contain the name part, ignoring case. In an address mode, the text after
    /// the first comma must also appear in PLZ/Ort or in the street.
    /// </summary>
    private class ListFilter : Vallalia.ComponentModel.BindingListView<PersonExtended>.ICustomFilter 
    {
      private string searchText;
      /// <summary>
      /// Computed from the untrimmed value, so a search of only spaces is not "empty". It trims to
      /// "", and IndexOf("") is 0, so every non-deleted person matches anyway.
      /// </summary>
      private bool emptySearchText;
      private bool searchAnschriftOrt;
      private bool searchAnschriftStrasse;
      private bool includeDeleted;

      internal ListFilter()
      {
        // Starts as empty, so every non-deleted person is shown before the first search.
        this.emptySearchText = true;
      }

      public bool IncludeDeleted
      {
        get
        {
          return this.includeDeleted;
        }
        set
        {
          this.includeDeleted = value;
        }
      }

      /// <summary>
      /// Gets or sets the search text.
      /// </summary>
      /// <value>The search text.</value>
      public string SearchText
      {
        get 
        { 
          return this.searchText; 
        }
        set 
        { 
          // A null value becomes an empty string, and surrounding spaces are removed before
          // matching.
          this.searchText = (value != null) ? value.Trim() : string.Empty; 
          this.emptySearchText = string.IsNullOrEmpty(value); 
        }
      }

      public bool SearchAnschriftOrt
      {
        get 
        { 
          return this.searchAnschriftOrt; 
        }
        set 
        { 
          this.searchAnschriftOrt = value; 
        }
      }

      public bool SearchAnschriftStrasse
      {
        get 
        { 
          return this.searchAnschriftStrasse; 
        }
        set 
        { 
          this.searchAnschriftStrasse = value; 
        }
      }

      /// <summary>
      /// Gets the description.
      /// </summary>
      /// <value>The description.</value>
      public string Description
      {
        // Returns an empty description.
        get
        {
          return string.Empty;
        }
      }

      /// <summary>
      /// Includes the specified item.
      /// </summary>
      /// <param name="item">The item.</param>
      /// <returns></returns>
      public bool Include(PersonExtended item)
      {
        // Deleted persons are excluded before any text test, unless includeDeleted is set.
        if (!this.includeDeleted && item.Person.Geloescht)
        {
          return false;
        }

        if (this.emptySearchText)
        {
          return true;
        }
        else
        {
          string sText = searchText;
          string anschriftText = string.Empty;

          // Falls CTRL gedrück wurde (ORT in PLZ/Ort), dann müssen
          // PLZ und Ort getrennt werden, bzw. nur bis zu "," gesucht werden.
          if ((this.searchAnschriftOrt || this.searchAnschriftStrasse))
          {
            // Splits only at the first comma. Example: "Meier, 82319" gives "Meier" for the name
            // and "82319" for the address. Without a comma the address text stays empty and
            // matches any existing address.
            int indexKomma = sText.IndexOf(",");
            if (indexKomma > -1)
            {
              sText = sText.Substring(0, indexKomma).Trim();
              anschriftText = searchText.Substring(indexKomma + 1).Trim();
            }
          }

          // Person.ToString() is the text that name matching uses, as a case-insensitive substring
          // test.
          if (item.Person.ToString().IndexOf(sText, StringComparison.OrdinalIgnoreCase) > -1)
          {
            if (!(this.searchAnschriftOrt || this.searchAnschriftStrasse))
            {
              return true;
            }
            else
            {
              // In an address mode, persons without an Anschrift never match. The key handlers set
              // at most one of the two mode flags.
              if ((this.searchAnschriftOrt && (item.Anschrift != null)) 
                && (item.Anschrift.PLZOrt.IndexOf(anschriftText, StringComparison.OrdinalIgnoreCase) > -1))
              {
                return true;
              }

              if ((this.searchAnschriftStrasse && (item.Anschrift != null))
                && (item.Anschrift.StrassePostfach.IndexOf(anschriftText, StringComparison.OrdinalIgnoreCase) > -1))
              {
                return true;
              }
            }
          }

          return false;
        }
      }
    }


    #endregion
  }
}
