/*
 * Builds a dialog that spreads the unallocated amounts of one Kontenart onto the partners
 * (Gesellschafter) of a KKEMandant according to each partner's Quote. Display records the current
 * check states, then rebuilds the upper list of Entwicklungsarten, which also adds a pair of
 * unbound gesellGrid columns for each one, and then the partner list, which computes the proposed
 * amounts from the upper list. The two buttons write those amounts into the model or recalculate
 * the model values, then redisplay and raise VerteilungChanged. The wrapper classes forward model
 * PropertyChanged events into the binding lists, so every wrapper must be detached before it is
 * dropped, which Dispose also does.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.Constants;
using DrariRia;
using C1.Win.C1FlexGrid;

namespace Vallalia.Rechnungswesen.KKE
{
  /// <summary>
  /// Stellt das Bildschirmformular für die Ermittlung der KKE's dar.
  /// </summary>
  internal partial class KKEVerteilungQuoteForm: PositionedForm
  {
    /// <summary>
    /// Das Ereignis wird ausgelöst wenn Beträge auf die Kontenarten der Gesellschafter 
    /// aufgeteielt wurden
    /// </summary>
    [Description("Das Ereignis wird ausgelöst wenn Beträge auf die Kontenarten der " + 
    "Gesellschafter aufgeteielt wurden")]
    public event EventHandler VerteilungChanged;

    /// <summary>
    /// Set to null in Dispose; every rebuild and button handler checks it for null before use.
    /// </summary>
    private KKEMandant mandant;

    /// <summary>
    /// The Kontenart now shown; Display compares against it to decide whether earlier check states
    /// can be kept.
    /// </summary>
    private KKEKontenarten kontenArt;

    /// <summary>
    /// Pen image that gesellGrid_OwnerDrawCell draws in current-amount cells the user has edited by
    /// hand.
    /// </summary>
    private Image imageUserEdit;

    readonly Vallalia.Common.BindingListView<DisplayableGesellschafter> gesellschafter;

    readonly Vallalia.Common.BindingListView<DisplayableEntwicklungsarten> entwicklungsarten;

    /// <summary>
    /// Maps each shown Entwicklungsart to its two gesellGrid columns: index 0 is the current model
    /// amount ("akt. Betrag") and index 1 is the proposed amount ("neuer Betrag").
    /// </summary>
    readonly Dictionary<KKEEntwicklungsarten, Column[]> entwicklungsartenGesellColumns;

    /// <summary>
    /// InitializeComponent runs first, so the grids exist before they are bound; a null mandant
    /// still throws before anything is displayed.
    /// </summary>
    internal KKEVerteilungQuoteForm(KKEMandant mandant)
    {
      this.InitializeComponent();
      if(mandant == null)
      {
        throw new ArgumentNullException("mandant");
      }
      
      this.Font = SystemFonts.MessageBoxFont;
      this.imageUserEdit = Images.stift;

      this.gesellschafter = new Vallalia.Common.BindingListView<DisplayableGesellschafter>();
      this.gesellschafter.ListChanged += this.gesellschafter_ListChanged;
      // The grid binds to the list, and the ListChanged handler turns wrapper PropertyChanged
      // events into grid refreshes.
      this.gesellGrid.DataSource = this.gesellschafter;

      this.entwicklungsarten = new Vallalia.Common.BindingListView<DisplayableEntwicklungsarten>();
      this.entwicklungsarten.ListChanged += this.entwicklungsarten_ListChanged;
      this.entwArtGrid.DataSource = this.entwicklungsarten;
      this.entwicklungsartenGesellColumns = new Dictionary<KKEEntwicklungsarten,Column[]>();

      this.gesellGrid.Styles.Frozen.ForeColor = Color.Black;
      this.gesellGrid.Styles.Frozen.BackColor = Color.WhiteSmoke;
      // Lets the first header row merge the two cells with the same caption into one heading over
      // each column pair.
      if(this.gesellGrid.Rows.Fixed > 0)
      {
        this.gesellGrid.Rows[0].AllowMerging = true;
      }
      this.mandant = mandant;
      // Starts with no valid Kontenart: the text box shows the hint and both grids stay empty
      // until a caller passes a real Kontenart.
      this.Display(KKEKontenarten.Invalid, false);
    }

    internal KKEKontenarten KontenArt
    {
      get { return this.kontenArt; }
    }

    /// <summary>
    /// Rebuilds both lists for the given Kontenart; the second argument is not read by this method.
    /// </summary>
    public void Display(KKEKontenarten kontenArt, bool changeAlways)
    {
      Dictionary<KKEEntwicklungsarten, bool> entw = new Dictionary<KKEEntwicklungsarten, bool>();
      Dictionary<KKEWertKapitalBase, bool> gesell = new Dictionary<KKEWertKapitalBase,bool>();
      // Check states are carried over only when the same Kontenart is shown again; switching
      // Kontenart starts from the defaults computed in the two rebuild methods.
      if(this.kontenArt.Equals(kontenArt))
      {
        foreach(DisplayableEntwicklungsarten item in entwicklungsarten)
        {
          entw.Add(item.EntwArt, item.Selected);
        }
        foreach(DisplayableGesellschafter item in gesellschafter)
        {
          gesell.Add(item.Entwicklung, item.Selected);
        }
      }
      this.kontenArt = kontenArt;

      if(kontenArt.IsValid)
      {
        this.kontenartTxt.Text = kontenArt.Bezeichnung;
      }
      else
      {
        this.kontenartTxt.Text = "Keine Kontenart gewählt!";
      }

      // Order matters: DisplayGesellschafter computes proposed amounts from the entwicklungsarten
      // list, so that list must be rebuilt first.
      this.DisplayEntwicklungsarten(entw);
      this.DisplayGesellschafter(gesell);
    }

    /// <summary>
    /// Clears and refills the Entwicklungsarten list and the matching gesellGrid column pairs,
    /// keeping check states found in the selection map.
    /// </summary>
    private void DisplayEntwicklungsarten(Dictionary<KKEEntwicklungsarten, bool> selection)
    {
      bool raise = this.entwicklungsarten.RaiseListChangedEvents;
      // Suppresses one notification per Clear and Add; the previous setting is restored in finally
      // and followed by a single ResetBindings.
      this.entwicklungsarten.RaiseListChangedEvents = false;
      try
      {
        // Unhooks the old wrappers from the model before dropping them, so they no longer raise
        // list changes.
        foreach(DisplayableEntwicklungsarten old in this.entwicklungsarten)
        {
          old.Detach();
        }
        this.entwicklungsarten.Clear();

        // Removes the column pairs of the previous rebuild; without this each Display would append
        // two more columns per Entwicklungsart.
        foreach(Column[] c in entwicklungsartenGesellColumns.Values)
        {
          foreach(Column item in c)
          {
            this.gesellGrid.Cols.Remove(item);
          }
        }
        this.entwicklungsartenGesellColumns.Clear();

        // An early return still runs the finally block, which leaves an empty list and refreshes
        // column visibility.
        if(this.mandant == null || !this.kontenArt.IsValid)
        {
          return;
        }

        KKEWertKapitalBase unverteiltEntw = null;
        KKEWertKapitalBase gesamt = null;

        // Eigenkapital and Fremdkapital use separate getters; gesamt is the full unallocated
        // development and unverteiltEntw the protected one.
        if(!this.kontenArt.IsFremdkapital)
        {
          gesamt = this.mandant.Unverteilt.GetEntwicklungEigenkapital(this.kontenArt);
          unverteiltEntw = this.mandant.Unverteilt.GetProtectedEigenkapital(this.kontenArt);
        }
        else
        {
          gesamt = this.mandant.Unverteilt.GetEntwicklungFremdkapital(this.kontenArt);
          unverteiltEntw = this.mandant.Unverteilt.GetProtectedFremdkapital(this.kontenArt);
        }

        // Remembered so that, when a protected development exists, arts without a value in it
        // start unchecked.
        bool existUnverteilt = unverteiltEntw != null;

        foreach(KKEEntwicklungsarten item in Enum.GetValues(typeof(KKEEntwicklungsarten)))
        {
          if(this.kontenArt.IsValid && this.mandant != null
            && item != KKEEntwicklungsarten.None)
          {
            bool contains = false;
            decimal? tmp = null;
            // An art is listed only when the mandant's sum for the matching capital kind reports a
            // value for it.
            if(!kontenArt.IsFremdkapital
              && this.mandant.SummeEigenkapital.GetValue(item, out tmp))
            {
              contains = true;
            }
            else if(kontenArt.IsFremdkapital
              && this.mandant.SummeFremdkapital.GetValue(item, out tmp))
            {
              contains = true;
            }

            if(contains)
            {
              KKEWertKapitalBase u = unverteiltEntw;
              KKEWertKapitalBase g = gesamt;
              // If the protected development has no value for this art, both references are
              // dropped, so this row gets no amounts.
              if(u != null)
              {
                if(!u.GetValue(item, out tmp) || !tmp.HasValue)
                {
                  u = null;
                  g = null;
                }
              }

              // Default is checked; a remembered state wins, otherwise the art starts unchecked
              // when a protected development exists but holds nothing for it.
              bool sel = true;
              if(selection.ContainsKey(item))
              {
                sel = selection[item];
              }
              else if(existUnverteilt && u == null)
              {
                sel = false;
              }

              DisplayableEntwicklungsarten d = new DisplayableEntwicklungsarten(u, g, item, 
                sel);
              this.entwicklungsarten.Add(d);

              // Two unbound, read-only columns per art, tagged with the art in UserData; both get
              // the same caption, so the merged header row shows it once above the pair.
              Column c1 = this.gesellGrid.Cols.Add();
              c1.UserData = item;
              c1.Width = 100;
              c1.Format = "N2";
              c1.AllowMerging = true;
              c1.AllowEditing = false;
              c1.TextAlignFixed = TextAlignEnum.CenterCenter;
              c1.StyleFixedNew.WordWrap = true;

              c1.Caption = d.Name;

              Column c2 = this.gesellGrid.Cols.Add();
              c2.UserData = item;
              c2.Width = 100;
              c2.Format = "N2";
              c2.AllowMerging = true;
              c2.AllowEditing = false;
              c2.TextAlignFixed = TextAlignEnum.CenterCenter;
              c2.StyleFixedNew.WordWrap = true;

              c2.Caption = d.Name;
              // The designer sets two fixed rows; the second row labels the pair as current and
              // new amount.
              if(this.gesellGrid.Rows.Fixed > 0)
              {
                this.gesellGrid.Rows[1][c1.Index] = "akt. Betrag";
                this.gesellGrid.Rows[1][c2.Index] = "neuer Betrag";
              }

              this.entwicklungsartenGesellColumns.Add(item, new Column[] { c1, c2 });
            }
          }
        }
      }
      finally
      {
        // Restores the caller's setting and refreshes once; visibility is reapplied even after an
        // exception or early return.
        this.entwicklungsarten.RaiseListChangedEvents = raise;
        if(this.entwicklungsarten.RaiseListChangedEvents)
        {
          this.entwicklungsarten.ResetBindings();
        }

        this.VisibilityGesellschafterEntwicklungsarten();
      }
    }

    /// <summary>
    /// Shows the gesellGrid column pair of each checked art and hides it for unchecked ones,
    /// changing Visible only when it differs.
    /// </summary>
    private void VisibilityGesellschafterEntwicklungsarten()
    {
      foreach(DisplayableEntwicklungsarten item in this.entwicklungsarten)
      {
        Column[] c;
        if(entwicklungsartenGesellColumns.TryGetValue(item.EntwArt, out c))
        {
          foreach(var col in c)
          {
            if(item.Selected && !col.Visible)
            {
              col.Visible = true;
            }
            else if(!item.Selected && col.Visible)
            {
              col.Visible = false;
            }
          }
        }
      }

      // Resizes only the fixed header rows (0 to Fixed-1) over all columns with 5 pixels of extra
      // space, so wrapped captions fit.
      this.gesellGrid.AutoSizeRows(0, 0, this.gesellGrid.Rows.Fixed - 1, 
        this.gesellGrid.Cols.Count - 1, 5, AutoSizeFlags.IgnoreMerged);
    }

    /// <summary>
    /// Rebuilds the partner list from the mandant and fills each partner's proposed amounts from
    /// the already rebuilt Entwicklungsarten list.
    /// </summary>
    private void DisplayGesellschafter(Dictionary<KKEWertKapitalBase, bool> selection)
    {
      bool raise = this.gesellschafter.RaiseListChangedEvents;
      this.gesellschafter.RaiseListChangedEvents = false;
      try
      {
        foreach(DisplayableGesellschafter old in this.gesellschafter)
        {
          old.Detach();
        }
        this.gesellschafter.Clear();
        if(this.mandant == null)
        {
          return;
        }

        foreach(KKEWertContainerGesellschafter item in this.mandant.Gesellschafter)
        {
          // A partner is listed only when the Kontenart has a development for it and its
          // Haftungsart includes the partner's HaftendArt.
          if(this.kontenArt.IsValid
            && this.kontenArt.Haftungsart.Contains(item.Gesellschafter.HaftendArt))
          {
            KKEWertKapitalBase entw = null;
            if(!kontenArt.IsFremdkapital)
            {
              entw = item.GetEntwicklungEigenkapital(this.kontenArt);
            }
            else
            {
              entw = item.GetEntwicklungFremdkapital(this.kontenArt);
            }
            if(entw != null)
            {
              // A partner starts checked unless a false state was remembered for the same
              // development.
              bool tmp = !selection.ContainsKey(entw) || selection[entw];
              DisplayableGesellschafter d = new DisplayableGesellschafter(entw, tmp);
              // Proposed amount = total unallocated amount times Quote, e.g. 1000.00 with Quote
              // 0.25 gives 250.00; zero quotes and zero or missing totals leave no proposal.
              if(d.Quote != 0.0M)
              {
                // hier alle Betrage setzen!
                foreach(DisplayableEntwicklungsarten item2 in this.entwicklungsarten)
                {
                  decimal? tmp2;
                  if(item2.UnverteieltGesamt != null
                    && item2.UnverteieltGesamt.GetValue(item2.EntwArt, out tmp2)
                    && tmp2.HasValue && tmp2.Value != 0.0M)
                  {
                    d.SetNewValue(item2.EntwArt, (tmp2.Value * d.Quote));
                  }
                }
              }
              this.gesellschafter.Add(d);
            }
          }
        }
      }
      finally
      {
        this.gesellschafter.RaiseListChangedEvents = raise;
        if(this.gesellschafter.RaiseListChangedEvents)
        {
          this.gesellschafter.ResetBindings();
        }
      }
    }

    /// <summary>
    /// Writes the proposed amounts into the model for every checked art and checked partner, then
    /// refreshes, notifies and closes the dialog.
    /// </summary>
    private void anwendenBn_Click(object sender, EventArgs e)
    {
      if(this.mandant == null || !this.kontenArt.IsValid)
      {
        return;
      }

      foreach(DisplayableEntwicklungsarten Ent in this.entwicklungsarten)
      {
        if(Ent.Selected)
        {
          foreach(DisplayableGesellschafter item in this.gesellschafter)
          {
            decimal? tmp;
            // Only non-null proposals are written; a partner without a proposal for the art keeps
            // its model value.
            if(item.Selected && item.GetNewValue(Ent.EntwArt, out tmp) && tmp.HasValue)
            {
              item.Entwicklung.SetValue(Ent.EntwArt, tmp);
            }
          }
        }
      }

      // Refreshing before the event lets listeners see the lists rebuilt on the updated model.
      this.Display(this.kontenArt, false);
      this.OnVerteilungChanged(EventArgs.Empty);
      this.Close();
    }

    /// <summary>
    /// Asks the model to recalculate each checked art for each checked partner, discarding the
    /// written split; the dialog stays open.
    /// </summary>
    private void resetBn_Click(object sender, EventArgs e)
    {
      if(this.mandant == null || !this.kontenArt.IsValid)
      {
        return;
      }

      foreach(DisplayableEntwicklungsarten item in this.entwicklungsarten)
      {
        if(item.Selected)
        {
          foreach(DisplayableGesellschafter item2 in this.gesellschafter)
          {
            if(item2.Selected)
            {
              item2.Entwicklung.RecalcValue(item.EntwArt);
            }
          }
        }
      }

      this.Display(this.kontenArt, false);
      this.OnVerteilungChanged(EventArgs.Empty);
    }

    private void entwicklungsarten_ListChanged(object sender, ListChangedEventArgs e)
    {
      // ResetBindings raises a Reset change that comes back into this handler, and the Reset check
      // stops it from looping.
      if(e.ListChangedType != ListChangedType.Reset && e.PropertyDescriptor != null
        && String.Equals(e.PropertyDescriptor.Name, "UnverteieltRest"))
      {
        this.entwicklungsarten.ResetBindings();
      }
      this.VisibilityGesellschafterEntwicklungsarten();
    }

    private void gesellschafter_ListChanged(object sender, ListChangedEventArgs e)
    {
      if(e.ListChangedType != ListChangedType.Reset && e.PropertyDescriptor != null
        && String.Equals(e.PropertyDescriptor.Name, "Entwicklung"))
      {
        this.gesellschafter.ResetBindings();
      }
    }

    /// <summary>
    /// Supplies the unbound pair columns: the first column shows the model's current amount and the
    /// second the proposed amount.
    /// </summary>
    private void gesellGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
    {
      if(e.Row < 0 || e.Col < 0)
      {
        return;
      }

      DisplayableGesellschafter d = this.gesellGrid.Rows[e.Row].DataSource as DisplayableGesellschafter;
      if(d == null)
      {
        return;
      }

      if(!(this.gesellGrid.Cols[e.Col].UserData is KKEEntwicklungsarten))
      {
        return;
      }

      KKEEntwicklungsarten item = (KKEEntwicklungsarten)this.gesellGrid.Cols[e.Col].UserData;

      Column[] c;
      if(!entwicklungsartenGesellColumns.TryGetValue(item, out c))
      {
        return;
      }

      // The column's position within its pair decides which value is read; if no value is
      // reported, e.Value is left unchanged.
      if(c[0].Index == e.Col)
      {
        decimal? tmp;
        if(d.Entwicklung.GetValue(item, out tmp))
        {
          e.Value = tmp;
        }
      }
      else if(c[1].Index == e.Col)
      {
        decimal? tmp;
        if(d.GetNewValue(item, out tmp))
        {
          e.Value = tmp;
        }
      }
    }

    private void gesellGrid_SetUnboundValue(object sender, UnboundValueEventArgs e)
    {
    }

    /// <summary>
    /// Marks current-amount cells whose art has been changed by hand with the pen image.
    /// </summary>
    private void gesellGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
    {
      if(e.Row < 0 || e.Col < 0)
      {
        return;
      }

      DisplayableGesellschafter d = this.gesellGrid.Rows[e.Row].DataSource as DisplayableGesellschafter;
      if(d == null)
      {
        return;
      }

      if(!(this.gesellGrid.Cols[e.Col].UserData is KKEEntwicklungsarten))
      {
        return;
      }

      KKEEntwicklungsarten item = (KKEEntwicklungsarten)this.gesellGrid.Cols[e.Col].UserData;


      Column[] c;
      if(!entwicklungsartenGesellColumns.TryGetValue(item, out c))
      {
        return;
      }

      decimal? db;
      // UserChanges is treated as a set of flags; any bit shared with this art counts as a manual
      // edit.
      if(c[0].Index == e.Col && d.Entwicklung.GetValue(item, out db)
        && (d.Entwicklung.UserChanges & item) != KKEEntwicklungsarten.None)
      {
        e.Image = this.imageUserEdit;
      }
    }

    /// <summary>
    /// Löst das <see cref="VerteilungChanged"/> Ereignis aus.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected virtual void OnVerteilungChanged(EventArgs e)
    {
      if(this.VerteilungChanged != null)
      {
        this.VerteilungChanged(this, e);
      }
    }

    /// <summary>
    /// <see cref="M:System.Windows.Forms.Control.Dispose(System.Boolean)"/>
    /// </summary>
    /// <param name="disposing"><see cref="M:System.Windows.Forms.Control.Dispose(System.Boolean)"/></param>
    protected override void Dispose(bool disposing)
    {
      if(disposing)
      {
        // Displaying the invalid Kontenart empties both lists and detaches every wrapper from the
        // model before mandant is cleared.
        this.Display(KKEKontenarten.Invalid, true);
        this.mandant = null;
      }
      if(disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Wraps one partner's development for the grid and keeps proposed amounts per art apart from
    /// the model until they are applied.
    /// </summary>
    private sealed class DisplayableGesellschafter: INotifyPropertyChanged
    {
      readonly KKEWertContainerGesellschafter gesellschafter;

      readonly KKEWertKapitalBase entwicklung;

      /// <summary>
      /// Pending amounts per art; an absent key means no proposal.
      /// </summary>
      readonly Dictionary<KKEEntwicklungsarten, decimal?> newValues;

      bool selected;

      internal DisplayableGesellschafter(KKEWertKapitalBase entwicklung, bool selected)
      {
        if(entwicklung == null)
        {
          throw new ArgumentNullException("entwicklung");
        }
        this.newValues = new Dictionary<KKEEntwicklungsarten, decimal?>();

        // Only developments whose Container is a partner container are accepted, since Name and
        // Quote are read from it.
        this.gesellschafter = entwicklung.Container as KKEWertContainerGesellschafter;
        if(this.gesellschafter == null)
        {
          throw new ArgumentException("Entwicklung stammt nicht von einem Gesellschafter.",
            "entwicklung");
        }
        this.entwicklung = entwicklung;
        this.selected = selected;

        // This subscription keeps the wrapper alive as long as the development; Detach must be
        // called when the wrapper is discarded.
        this.entwicklung.PropertyChanged += entwicklung_PropertyChanged;
      }

      public string Name
      {
        get { return this.gesellschafter.Name; }
      }

      public KKEWertKapitalBase Entwicklung
      {
        get { return this.entwicklung; }
      }

      public bool Selected
      {
        get { return this.selected; }
        set
        {
          if(this.selected != value)
          {
            this.selected = value;
            this.OnPropertyChanged("Selected");
          }
        }
      }

      public decimal Quote
      {
        get { return this.gesellschafter.Quote; }
      }

      public string QuoteDisplay
      {
        get
        {
          // Quote is a fraction: 0.25 is shown as 25.0000 % with the current culture's separators.
          return ((this.gesellschafter.Quote * 100.0M).ToString("N4")) + " %";
        }
      }

      /// <summary>
      /// Returns false when the development has no entry for the art; a null value removes the
      /// pending amount instead of storing it.
      /// </summary>
      public bool SetNewValue(KKEEntwicklungsarten art, decimal? value)
      {
        decimal? tmp;
        if(!entwicklung.GetValue(art, out tmp))
        {
          return false;
        }

        if(!value.HasValue)
        {
          this.newValues.Remove(art);
        }
        else if(this.newValues.ContainsKey(art))
        {
          this.newValues[art] = value;
        }
        else
        {
          this.newValues.Add(art, value);
        }
        return true;
      }

      /// <summary>
      /// Returns true with a null value when the art exists but no proposal was stored.
      /// </summary>
      public bool GetNewValue(KKEEntwicklungsarten art, out decimal? value)
      {
        decimal? tmp;
        if(!entwicklung.GetValue(art, out tmp))
        {
          value = null;
          return false;
        }
        this.newValues.TryGetValue(art, out value);
        return true;
      }

      private void entwicklung_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
        this.OnPropertyChanged("Entwicklung");
      }

      internal void Detach()
      {
        this.entwicklung.PropertyChanged -= entwicklung_PropertyChanged;
      }
      #region INotifyPropertyChanged Members

      public event PropertyChangedEventHandler PropertyChanged;

      private void OnPropertyChanged(string propertyName)
      {
        if(this.PropertyChanged != null)
        {
          this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
      }

      #endregion
    }

    /// <summary>
    /// Wraps one Entwicklungsart for the upper grid together with the two unallocated developments
    /// it reads amounts from, and reports changes of the second one.
    /// </summary>
    private sealed class DisplayableEntwicklungsarten: INotifyPropertyChanged
    {
      readonly KKEWertKapitalBase unverteieltGesamt;

      readonly KKEWertKapitalBase unverteieltRest;

      readonly KKEEntwicklungsarten entwArt;

      readonly string name;

      bool selected;

      internal DisplayableEntwicklungsarten(KKEWertKapitalBase unverteieltGesamt,
        KKEWertKapitalBase unverteieltRest, KKEEntwicklungsarten entwArt,
        bool selected)
      {
        this.unverteieltGesamt = unverteieltGesamt;
        this.unverteieltRest = unverteieltRest;
        this.entwArt = entwArt;
        this.selected = selected;

        // Display text for the art; it is also used as the caption of its gesellGrid column pair.
        DescriptiveEnumConverter conv = new DescriptiveEnumConverter(typeof(KKEEntwicklungsarten));
        this.name = conv.ConvertToString(entwArt) as string;
        if(unverteieltRest != null)
        {
          unverteieltRest.PropertyChanged += unverteieltRest_PropertyChanged;
        }
      }

      public string Name
      {
        get { return this.name; }
      }

      public KKEWertKapitalBase UnverteieltGesamt
      {
        get { return this.unverteieltGesamt; }
      }

      public KKEWertKapitalBase UnverteieltRest
      {
        get { return this.unverteieltRest; }
      }

      public KKEEntwicklungsarten EntwArt
      {
        get { return this.entwArt; }
      }


      public bool Selected
      {
        get { return this.selected; }
        set
        {
          if(this.selected != value)
          {
            this.selected = value;
            this.OnPropertyChanged("Selected");
          }
        }
      }

      /// <summary>
      /// Null when no development was given or it has no value for this art.
      /// </summary>
      public decimal? Betrag
      {
        get
        {
          decimal? tmp = null;
          if(this.unverteieltGesamt != null
            && this.unverteieltGesamt.GetValue(entwArt, out tmp))
          {
            return tmp;
          }
          return null;
        }
      }

      public decimal? BetragRest
      {
        get
        {
          decimal? tmp = null;
          if(this.unverteieltRest != null
            && this.unverteieltRest.GetValue(this.entwArt, out tmp))
          {
            return tmp;
          }
          return null;
        }
      }


      private void unverteieltRest_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
        this.OnPropertyChanged("UnverteieltRest");
      }

      internal void Detach()
      {
        if(this.unverteieltRest != null)
        {
          this.unverteieltRest.PropertyChanged -= unverteieltRest_PropertyChanged;
        }
      }

      #region INotifyPropertyChanged Members

      public event PropertyChangedEventHandler PropertyChanged;

      private void OnPropertyChanged(string propertyName)
      {
        if(this.PropertyChanged != null)
        {
          this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
      }

      #endregion
    }
  }
}
