/*
 * Shows a main Mandant, its Unterbetriebe and each one's Verrechnungskonto assignments as a tree
 * in betriebeGrid, and lets the user add or remove Unterbetriebe and edit or delete assignments.
 * Init must supply the drive path before Display is called. Display loads everything through one
 * ManagerPool, first SetHauptbetrieb and then SetUnterbetriebe, and GridDraw rebuilds the rows
 * from the _hauptbetrieb and _unterbetriebe fields. Every editing action writes through a manager
 * and then calls Display again, so the grid always reflects a fresh load. A load that throws
 * AccessDeniedException shows the warning panel and locks editing until a later load succeeds.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using C1.Win.C1FlexGrid;

using Vallalia;
using Vallalia.Security;
using DrariRia;
using DrariRia.Design;

using Properties = global::Vallalia.Properties;
using Common = Vallalia.Common;
namespace DrariRia.Controls
{
  internal partial class HauptbetriebOverviewControl : UserControl
  {
    /// <summary>
    /// Pairs a Mandant with its loaded assignments; instances are stored as grid row UserData,
    /// which is how selection is mapped back to a Mandant.
    /// </summary>
    internal class VerrechnungsMandant
    {
      internal VerrechnungsMandant(Mandant mandant, List<VerrechnungskontoZuordnung> verrechnungskonten)
      {
        this._mand = mandant;
        this.Verrechnungskonten = verrechnungskonten;
      }
      internal Mandant Mandant { get { return this._mand; } }
      /// <summary>
      /// Settable, so a caller can replace the whole list; GridDraw walks it directly for
      /// Unterbetriebe.
      /// </summary>
      internal List<VerrechnungskontoZuordnung> Verrechnungskonten { get; set; }
      public override string ToString()
      {
        return this._mand.ToString();
      }
      private readonly Mandant _mand;
    }

    /// <summary>
    /// Drive path set by Init; Display and every manager created here depend on it.
    /// </summary>
    private string          _laufwerk;
    /// <summary>
    /// The Mandant passed to Display, kept so each action can reload the same view.
    /// </summary>
    private Mandant         _mandant;

    private bool _readOnly;
    /// <summary>
    /// Holds the ReadOnly value from before an access-denied load forced the lock; null when no
    /// such lock is active.
    /// </summary>
    private bool? _readOnlyVorSperre;

    /// <summary>
    /// Null when the displayed Mandant is neither a Hauptbetrieb nor linked to one, or after a
    /// denied load; most actions and buttons depend on this being set.
    /// </summary>
    private VerrechnungsMandant       _hauptbetrieb;
    /// <summary>
    /// Column indexes are resolved by the names given in the designer's ColumnInfo, so renaming
    /// those columns breaks this lookup.
    /// </summary>
    private readonly int              _colTree;
    private readonly int              _colText;
    /// <summary>
    /// Readonly and reused: SetUnterbetriebe and the denied-load path clear it instead of replacing
    /// it.
    /// </summary>
    private readonly List<VerrechnungsMandant> _unterbetriebe;

    #region COnstructor
    public HauptbetriebOverviewControl()
    {
      this.InitializeComponent();

      this._colTree = this.betriebeGrid.Cols["Tree"].Index;
      this._colText = this.betriebeGrid.Cols["Text"].Index;
      this._unterbetriebe  = new List<VerrechnungsMandant>();
    }
    #endregion COnstructor
    
    #region Properties
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    private VerrechnungsMandant SelectedVerrechnungsMandant
    {
      get {
        // Walks up from an assignment row to the nearest Mandant row above it. Example:
        // Hauptbetrieb on row 1, its accounts on rows 2–3, an Unterbetrieb on row 4 with accounts
        // on rows 5–6; selecting row 5 returns row 4's Mandant, selecting row 2 returns row 1's.
        if (this.betriebeGrid.Row > -1)
        {
          if (this.betriebeGrid.Rows[this.betriebeGrid.Row].UserData is VerrechnungsMandant)
          {
            return this.betriebeGrid.Rows[this.betriebeGrid.Row].UserData as VerrechnungsMandant;
          }
          if (this.betriebeGrid.Rows[this.betriebeGrid.Row].UserData is VerrechnungskontoZuordnung)
          {
            for (int i = this.betriebeGrid.Row; i >= 0; i--)
            {
              if (this.betriebeGrid.Rows[i].UserData is VerrechnungsMandant)
              {
                return this.betriebeGrid.Rows[i].UserData as VerrechnungsMandant;
              }
            }
          }
        }
        // Also reached when the current row holds neither type, such as the fixed header row.
        return null;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    private VerrechnungskontoZuordnung SelectedVerrechnungskonto
    {
      get
      {
        if (this.betriebeGrid.Row > -1)
        {
          // Null for Mandant rows, so only assignment rows count as a selected account.
          return this.betriebeGrid.Rows[this.betriebeGrid.Row].UserData as VerrechnungskontoZuordnung;
        }
        return null;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    private List<VerrechnungsMandant> VerrechnungsMandanten
    {
      get
      {
        // Builds a new list each call, Hauptbetrieb first, then the Unterbetriebe in load order;
        // only used while _hauptbetrieb is set.
        List<VerrechnungsMandant> mandanten = new List<VerrechnungsMandant>() { this._hauptbetrieb };
        mandanten.AddRange(this._unterbetriebe);
        return mandanten;
      }
    }

    /// <summary>
    /// Ruft einen Wert ab oder legt ihn fest, der angibt, ob die Bearbeitung gesperrt ist.
    /// </summary>
    internal bool ReadOnly
    {
      get { return this._readOnly; }
      set
      {
        // Locks both the toolbar and the grid together; the warning panel is not touched here.
        this._readOnly = value;
        // A value set from outside replaces the one kept back by a denied load.
        this._readOnlyVorSperre = null;

        this.konsolidierungToolStrip.Enabled = !this._readOnly;
        this.betriebeGrid.Enabled            = !this._readOnly;

      }
    }

    internal int UnterbetriebeAnzahl
    {
      get { return this._unterbetriebe.Count; }
    }
    #endregion Properties
    
    #region Public functions
    /// <summary>
    /// Method to init the usercontrol 
    /// </summary>
    public void Init(string laufwerk)
    {
      // Empty strings are rejected the same way as null, and Display repeats this check on the
      // stored value.
      if (String.IsNullOrEmpty(laufwerk))
      {
        throw new NullReferenceException("laufwerk");
      }
      this._laufwerk     = laufwerk;
    }

    /// <summary>
    /// Zeigt die Daten des übergebenen Mandanten an
    /// </summary>
    public void Display(Mandant mandant)
    {
      if (String.IsNullOrEmpty(this._laufwerk))
      {
        throw new NullReferenceException("laufwerk");
      }
      // Panel and lock are reset first so a successful load after a denied one shows the normal
      // state again.
      this.missingFirmenzuordnungVisualStylePanel.Visible = false;
      // A lock left by a denied load is lifted again; the setter drops the kept value.
      if (this._readOnlyVorSperre.HasValue)
      {
        // Example: ReadOnly was false, a denied load stored false and forced true; this call
        // restores false and the setter clears the stored value.
        this.ReadOnly = this._readOnlyVorSperre.Value;
      }
      
      this._mandant = mandant;

      // If this changes the button state, its CheckedChanged and CheckStateChanged handlers run,
      // and the latter calls Display again before this call goes on.
      this.hauptbetriebTsb.Checked = this._mandant.IsHauptbetrieb;

      try
      {
        using (ManagerPool managerPool = new ManagerPool(this._laufwerk))
        {
          // Order matters: SetUnterbetriebe reads the _hauptbetrieb that SetHauptbetrieb just set
          // and returns empty when it is null.
          this.SetHauptbetrieb(managerPool);
          this.SetUnterbetriebe(managerPool);
        }
      }
      catch (AccessDeniedException aEx)
      {
        Trace.TraceError(aEx.ToString());

        this.missingFirmenzuordnungVisualStylePanel.Visible = true;
        this._hauptbetrieb = null;
        this._unterbetriebe.Clear();
        // On repeated denied loads the first kept value wins, so the forced true never overwrites
        // the real earlier setting.
        bool readOnlyVorSperre = this._readOnlyVorSperre ?? this._readOnly;
        this.ReadOnly = true;
        // Set after the setter, because the setter itself clears this field.
        this._readOnlyVorSperre = readOnlyVorSperre;
      }

      // Adding, removing and checking all need a Hauptbetrieb, so these buttons follow its
      // presence after either outcome of the load.
      this.addBetriebTsb.Enabled           = this._hauptbetrieb != null;
      this.removeBetriebTsb.Enabled        = this._hauptbetrieb != null;
      this.checkVerrechnungskontenTsb.Enabled = this._hauptbetrieb != null;

      // Redraws without check icons; icons appear only after the check button is pressed and
      // vanish on the next Display.
      this.GridDraw(false);
    }
    #endregion Public functions
    
    #region Private methods
    private void GridDraw(bool checkVerrechnungskonten)
    {
      // Rows are rebuilt with drawing suspended and shown once at the end.
      this.betriebeGrid.Redraw = false;

      // Cutting the count down to the fixed rows removes every data row from the previous draw.
      this.betriebeGrid.Rows.Count = this.betriebeGrid.Rows.Fixed;

      if (this._hauptbetrieb != null)
      {
        Row row = this.betriebeGrid.AddItem(string.Empty);
        row.UserData = this._hauptbetrieb;
        row.IsNode = true;
        // Tree levels: 0 for the Hauptbetrieb, 1 for its accounts and for each Unterbetrieb, 2 for
        // an Unterbetrieb's accounts; SelectedVerrechnungsMandant relies on this top-down order.
        row.Node.Level = 0;
        row[this._colText] = string.Format("Hauptbetrieb: {0} {1}", this._hauptbetrieb.Mandant.Nummer, this._hauptbetrieb.Mandant.Bezeichnung);
        row.Style = this.betriebeGrid.Styles["HauptbetriebStyle"];
        if (checkVerrechnungskonten)
        {
          row.ImageAndText = true;
          // Green check when the Hauptbetrieb has assignments to every other Mandant of the group,
          // warning icon otherwise.
          this.betriebeGrid.SetCellImage(row.Index, this._colText, this.CompletedVerrechnungskonten(this._hauptbetrieb, this.VerrechnungsMandanten) ? Properties.Resources.CheckedGreen : Properties.Resources.Warning);
        }

        if (this._hauptbetrieb.Verrechnungskonten != null)
        {
          foreach (VerrechnungskontoZuordnung zuordnung in this._hauptbetrieb.Verrechnungskonten)
          {
            Row childRow = this.betriebeGrid.AddItem(string.Empty);
            childRow.UserData = zuordnung;
            childRow.IsNode = true;
            childRow.Node.Level = 1;
            childRow[this._colText] = string.Format("  Kto: {0} ({1})", zuordnung.Verrechnungskonto, zuordnung.Mandant);
          }
        }

        foreach (VerrechnungsMandant verrechnungsMandant in this._unterbetriebe)
        {
          Row unterbetriebRow = this.betriebeGrid.AddItem(string.Empty);
          unterbetriebRow.UserData = verrechnungsMandant;
          unterbetriebRow.IsNode = true;
          unterbetriebRow.Node.Level = 1;
          // The VerrechnungsMandant itself is put in the cell, so its ToString, the Mandant's
          // text, is what shows.
          unterbetriebRow[this._colText] = verrechnungsMandant;
          unterbetriebRow.Style = this.betriebeGrid.Styles["UnterbetriebStyle"];
          if (checkVerrechnungskonten)
          {
            unterbetriebRow.ImageAndText = true;
            this.betriebeGrid.SetCellImage(unterbetriebRow.Index, this._colText, this.CompletedVerrechnungskonten(verrechnungsMandant, this.VerrechnungsMandanten) ? Properties.Resources.CheckedGreen : Properties.Resources.Warning);
          }

          foreach (VerrechnungskontoZuordnung zuordnung in verrechnungsMandant.Verrechnungskonten)
          {
            Row childRow = this.betriebeGrid.AddItem(string.Empty);
            childRow.UserData = zuordnung;
            childRow.IsNode = true;
            childRow.Node.Level = 2;
            childRow[this._colText] = string.Format("  Kto: {0} ({1})", zuordnung.Verrechnungskonto, zuordnung.Mandant);
          }
        }
      }

      this.betriebeGrid.Redraw = true;
    }

    /// <summary>
    /// Three cases: the shown Mandant is itself a Hauptbetrieb, it points to one through
    /// HauptbetriebId, or neither, leaving _hauptbetrieb null.
    /// </summary>
    private void SetHauptbetrieb(ManagerPool pool)
    {
      VerrechnungskontoZuordnungManager zuordnungManager = pool.GetManager<VerrechnungskontoZuordnungManager>();

      if (this._mandant.IsHauptbetrieb)
      {
        List<VerrechnungskontoZuordnung> zuordnungen = zuordnungManager.LoadVerrechnungskontenZuordnungen(this._mandant);
        foreach (VerrechnungskontoZuordnung zuordnung in zuordnungen)
        {
          // Each assignment gets its account and its Mandant loaded, as GridDraw formats both into
          // the row text.
          zuordnungManager.LoadVerrechnungskonto(zuordnung, false);
          zuordnungManager.LoadMandant(zuordnung, false);
          if (zuordnung.Verrechnungskonto != null && zuordnung.Verrechnungskonto.Geloescht)
          {
            // A deleted account is dropped from the assignment so the row shows no account for it.
            zuordnung.Verrechnungskonto = null;
          }
        }
        this._hauptbetrieb = new VerrechnungsMandant(this._mandant, zuordnungen);
      }
      else if (this._mandant.HauptbetriebId > 0)
      {
        // For an Unterbetrieb the whole group is shown from its Hauptbetrieb, so the tree looks
        // the same from any member.
        Mandant hauptbetrieb = pool.GetManager<MandantManager>().LoadMandant<Mandant>(this._mandant.HauptbetriebId);

        List<VerrechnungskontoZuordnung> zuordnungen = zuordnungManager.LoadVerrechnungskontenZuordnungen(hauptbetrieb);
        foreach (VerrechnungskontoZuordnung zuordnung in zuordnungen)
        {
          zuordnungManager.LoadVerrechnungskonto(zuordnung, false);
          zuordnungManager.LoadMandant(zuordnung, false);
          if (zuordnung.Verrechnungskonto != null && zuordnung.Verrechnungskonto.Geloescht)
          {
            zuordnung.Verrechnungskonto = null;
          }
        }
        this._hauptbetrieb = new VerrechnungsMandant(hauptbetrieb, zuordnungen);
      }
      else
      {
        this._hauptbetrieb = null;
      }
    }

    private void SetUnterbetriebe(ManagerPool pool)
    {
      this._unterbetriebe.Clear();

      if (this._hauptbetrieb == null)
      {
        return;
      }
      MandantManager      mandantManager     = pool.GetManager<MandantManager>();
      VerrechnungskontoZuordnungManager zuordnungManager = pool.GetManager<VerrechnungskontoZuordnungManager>();

      // Loads and cleans each member's assignments the same way as for the Hauptbetrieb.
      foreach (Mandant mandant in mandantManager.GetBetriebe(this._hauptbetrieb.Mandant))
      {
        List<VerrechnungskontoZuordnung> zuordnungen = zuordnungManager.LoadVerrechnungskontenZuordnungen(mandant);
        foreach (VerrechnungskontoZuordnung zuordnung in zuordnungen)
        {
          zuordnungManager.LoadVerrechnungskonto(zuordnung, false);
          zuordnungManager.LoadMandant(zuordnung, false);

          if (zuordnung.Verrechnungskonto != null && zuordnung.Verrechnungskonto.Geloescht)
          {
            zuordnung.Verrechnungskonto = null;
          }
        }
        this._unterbetriebe.Add(new VerrechnungsMandant(mandant, zuordnungen));
      }
    }

    private void AddUnterbetrieb()
    {
      if (this._hauptbetrieb == null)
      {
        return;
      }
      // Either of the two consolidation licences is enough; without both the dialog is never
      // shown.
      if (!Common.VallaliaLizenz.KanzleiLizenzOk(this._laufwerk, Common.VallaliaLizenzKey.FibuKonso) && !Common.VallaliaLizenz.KanzleiLizenzOk(this._laufwerk, Common.VallaliaLizenzKey.AbschlussKonso))
      {
        MessageBox.Show(this, "Sie besitzen keine Lizenz für die Konsolidierung.\r\nUnterbetrieb kann nicht hinzugefügt werden.", "Keine Lizenz", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        return;
      }

      string laufwerk = this._laufwerk;
      List<long> excludes   = new List<long>();
      // Only the displayed Mandant's Id is passed as excluded from the selection dialog.
      excludes.Add(this._mandant.Id);

      using (UnterbetriebAuswahlForm auswahlForm = new UnterbetriebAuswahlForm(laufwerk, excludes))
      {
        if (auswahlForm.ShowDialog(this) == DialogResult.OK)
        {
          Mandant mandant = auswahlForm.SelectedMandant;

          // The candidate must carry exactly the group's set of active firm ids, see
          // CheckFirmenfreigabe.
          if (!CheckFirmenfreigabe(mandant))
          {
            MessageBox.Show(this, "Die zu konsolidierenden Mandanten haben unterschiedliche Firmenzuweisungen. Bitte prüfen Sie die Firmenrechte der Mandanten.", "Firmenzuordnung", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
          }
          // The link is written on the selected Mandant and saved; Display then reloads so it
          // appears among the Unterbetriebe.
          mandant.Hauptbetrieb = this._hauptbetrieb.Mandant;

          using (MandantManager manager = new MandantManager(this._laufwerk))
          {
            manager.SaveMandant(mandant);
          }
          this.Display(this._mandant);
        }
      }
    }

    /// <summary>
    /// Compares the candidate's active firm ids with the group's union: counts must match and every
    /// group id must be present. Example: group {1,2}; candidate {2,1} passes, {1} fails on count,
    /// {1,3} fails because 2 is missing.
    /// </summary>
    private bool CheckFirmenfreigabe(Mandant mandant)
    {
      using (ManagerPool pool = new ManagerPool(this._laufwerk))
      {
        List<long> firmenfreigaben = this.CollectFirmenfreigaben(pool);

        if (!mandant.FirmenLoaded)
        {
          pool.GetManager<MandantManager>().LoadFirmen(mandant);
        }

        List<long> firmenIds = mandant.Firmen.ActiveIds.ToList();
        if (firmenfreigaben.Count != firmenIds.Count)
        {
          return false;
        }

        foreach (long firmenId in firmenfreigaben)
        {
          if (!firmenIds.Contains(firmenId))
          {
            return false;
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Requires _hauptbetrieb to be set. Firms are loaded on demand; Unterbetrieb ids are added
    /// only when not already present, Hauptbetrieb ids as they come.
    /// </summary>
    private List<long> CollectFirmenfreigaben(ManagerPool pool)
    {
      List<long> firmenfreigaben = new List<long>();

      if (!this._hauptbetrieb.Mandant.FirmenLoaded)
      {
        pool.GetManager<MandantManager>().LoadFirmen(this._hauptbetrieb.Mandant);
      }

      if (this._hauptbetrieb.Mandant.Firmen.ActiveIds != null)
      {
        firmenfreigaben.AddRange(this._hauptbetrieb.Mandant.Firmen.ActiveIds);
      }

      foreach (VerrechnungsMandant vm in this._unterbetriebe)
      {
        if (!vm.Mandant.FirmenLoaded)
        {
          pool.GetManager<MandantManager>().LoadFirmen(vm.Mandant);
        }
        foreach (long firmenId in vm.Mandant.Firmen.ActiveIds)
        {
          if (!firmenfreigaben.Contains(firmenId))
          {
            firmenfreigaben.Add(firmenId);
          }
        }
      }
      return firmenfreigaben;
    }

    private void RemoveUnterbetrieb()
    {
      VerrechnungsMandant selectedMandant = this.SelectedVerrechnungsMandant;
      // The Hauptbetrieb row can be selected but is never removed here.
      if (selectedMandant == null || selectedMandant == this._hauptbetrieb)
      {
        return;
      }
      using (ManagerPool pool = new ManagerPool(this._laufwerk))
      {
        MandantManager mandantManager = pool.GetManager<MandantManager>();
        // The existing link is loaded, cleared and saved, then all assignments of that Mandant are
        // removed, all within one pool.
        mandantManager.LoadHauptbetrieb(selectedMandant.Mandant, false);
        selectedMandant.Mandant.Hauptbetrieb = null;
        mandantManager.UpdateExisting(selectedMandant.Mandant);
        pool.GetManager<VerrechnungskontoZuordnungManager>().RemoveKontenZuordnungen(selectedMandant.Mandant);
      }
      this.Display(this._mandant);
    }

    /// <summary>
    /// True when vMandant has at least one assignment pointing to each other Mandant of the list.
    /// Example: Hauptbetrieb H with A and B, H assigned only to A: B finds no match, so false. A
    /// list holding only vMandant gives true.
    /// </summary>
    private bool CompletedVerrechnungskonten(VerrechnungsMandant vMandant, List<VerrechnungsMandant> mandanten)
    {
      foreach (VerrechnungsMandant vm in mandanten)
      {
        if (vMandant.Mandant.Id != vm.Mandant.Id)
        {
          if (vMandant.Verrechnungskonten.FindAll(vz => vz.MandantId == vm.Mandant.Id).Count == 0)
          {
            return false;
          }
        }
      }
      return true;
    }
    #endregion Private methods

    #region Events
    private void addBetriebTsb_Click(object sender, EventArgs e)
    {
      this.AddUnterbetrieb();
    }

    private void removeBetriebTsb_Click(object sender, EventArgs e)
    {
      this.RemoveUnterbetrieb();
    }

    private void verrechnungskontenEditTsmi_Click(object sender, EventArgs e)
    {
      VerrechnungsMandant selectedMandant = this.SelectedVerrechnungsMandant;
      if (selectedMandant == null)
      {
        return;
      }
      // The form gets every group Mandant, Hauptbetrieb first, along with the selected Mandant's
      // current assignment list.
      List<Mandant> mandanten = new List<Mandant>() { this._hauptbetrieb.Mandant };
      foreach (VerrechnungsMandant vMandant in this._unterbetriebe)
      {
        mandanten.Add(vMandant.Mandant);
      }
      using (VerrechnungskontenForm form = new VerrechnungskontenForm(this._laufwerk, selectedMandant.Mandant, selectedMandant.Verrechnungskonten, mandanten, true))
      {
        if (form.ShowDialog(this)== DialogResult.OK)
        {
          // Only a confirmed dialog reloads; cancelling leaves the grid as it was.
          this.Display(this._mandant);
        }
      }
    }

    private void verrechnungskontoRemoveTsmi_Click(object sender, EventArgs e)
    {
      VerrechnungskontoZuordnung selected = this.SelectedVerrechnungskonto;
      if (selected == null)
      {
        return;
      }
      using (VerrechnungskontoZuordnungManager manager = new VerrechnungskontoZuordnungManager(this._laufwerk))
      {
        // Deletes just the one selected assignment; the Mandant link is untouched.
        manager.RemoveExisting(selected);
      }
      this.Display(this._mandant);
    }

    private void betriebAddTsmi_Click(object sender, EventArgs e)
    {
      this.AddUnterbetrieb();
    }

    private void betriebRemobeTsmi_Click(object sender, EventArgs e)
    {
      this.RemoveUnterbetrieb();
    }

    private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
    {
      // Both Mandant rows and assignment rows enable editing and removal, since assignment rows
      // resolve to their owning Mandant; the add item stays enabled and AddUnterbetrieb itself
      // returns when no Hauptbetrieb is loaded.
      this.verrechnungskontenEditTsmi.Enabled   = this.SelectedVerrechnungsMandant != null;
      this.verrechnungskontoRemoveTsmi.Enabled   = this.SelectedVerrechnungskonto    != null;
      this.betriebRemobeTsmi.Enabled             = this.SelectedVerrechnungsMandant != null;
    }

    private void checkVerrechnungskontenTsb_Click(object sender, EventArgs e)
    {
      this.GridDraw(true);
    }

    private void hauptbetriebTsb_CheckedChanged(object sender, EventArgs e)
    {
      if (this._mandant != null)
      {
        // Unchecking a Hauptbetrieb that still has Unterbetriebe asks first; on Yes all links are
        // removed through RemoveBetriebe.
        if (this._mandant.IsHauptbetrieb && !this.hauptbetriebTsb.Checked)
        {
          if (this.UnterbetriebeAnzahl > 0)
          {
            if (MessageBox.Show(this, "Möchten Sie wirklich den Hauptbetrieb auflösen und somit alle verknüpften Unterbetriebe entfernen?", "Hauptbetrieb auflösen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
              using (MandantManager manager = new MandantManager(this._laufwerk))
              {
                manager.RemoveBetriebe(this._mandant);
              }
            }
            else
            {
              // Re-checking raises this handler again; that nested run skips the prompt and the
              // flag ends up true.
              this.hauptbetriebTsb.Checked = true;
            }
          }
        }
        // Display, run from CheckStateChanged, reads this flag in SetHauptbetrieb to decide how
        // the group is loaded.
        this._mandant.IsHauptbetrieb = this.hauptbetriebTsb.Checked;
      }
    }

    private void hauptbetriebTsb_CheckStateChanged(object sender, EventArgs e)
    {
      if (this._mandant != null)
      {
        // Reloads the whole view after every state change of the button, including changes made by
        // Display itself.
        this.Display(this._mandant);
      }
    }
    #endregion Events
  }
}
