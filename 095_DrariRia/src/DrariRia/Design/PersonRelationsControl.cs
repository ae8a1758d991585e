/*
 * Shows a relation tree in a tree grid and loads it lazily. The root relation becomes one
 * collapsed row with a marker child row. Expanding a row replaces the marker with that relation's
 * person or mandant relations, and each of those gets its own marker if it can expand further. The
 * nested ViewModel holds the root, the firm collection and the pending firm release tasks, and
 * turns tasks into the text of the third column. DisplayRelation must run before DisplayTasks, and
 * the shared _init flag keeps grid events raised by the control's own row changes from being
 * handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.ComponentModel.Design;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using DrariRia.Firmenfreigabe;

namespace DrariRia.Design
{
  public class PersonRelationsControl : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Stored in a marker row's UserData; HasPlaceholder tells marker rows apart from relation rows
    /// by this string.
    /// </summary>
    private const string Placeholder = "#PLACEHOLDER#";

    internal class ViewModel
    {
      /// <summary>
      /// Relation types whose rows turn red when they have a non-empty target text; a null or empty
      /// list marks nothing.
      /// </summary>
      private readonly List<Firmenfreigabe.RelationTyp> _markWithRedColor;

      internal ViewModel(Firmenfreigabe.Relation rootRelation, FirmReleaseTasks tasks, FirmaCollection firmen, List<Firmenfreigabe.RelationTyp> markWithRedColor)
      {
        _markWithRedColor = markWithRedColor;
        this.RootRelation = rootRelation;
        this.Firmen = firmen;
        // A null task set becomes an empty one, so GetTargetFirmsRelease can query Tasks without a
        // null check.
        this.Tasks = tasks ?? new FirmReleaseTasks();
      }

      public Firmenfreigabe.Relation RootRelation { get; }
      public FirmReleaseTasks Tasks { get; private set; }
      public FirmaCollection Firmen { get; }

      public void ReplaceTasks(FirmReleaseTasks tasks)
      {
        this.Tasks = tasks;
      }

      /// <summary>
      /// Picks the tasks for the relation's person, mandant or Sachbearbeiter id according to its
      /// type; any other type gives an empty string.
      /// </summary>
      internal string GetTargetFirmsRelease(Firmenfreigabe.Relation pr)
      {
        string result = string.Empty;
        switch (pr.Typ)
        {
          case RelationTyp.PersonToPerson:
            return GetTagetFirmsReleaseString(pr, Tasks.GetPersonTasksByPersonId(pr.PersonId));
          case RelationTyp.PersonToMandant:
            return GetTagetFirmsReleaseString(pr, Tasks.GetMandantTasksByMandantId(pr.MandantId));
          case RelationTyp.PersonToSachbearbeiter:
            return GetTagetFirmsReleaseString(pr, Tasks.GetSachbearbeiterTasksSachbearbeiterId(pr.SachbearbeiterId));
        }

        return result;
      }

      /// <summary>
      /// Collects distinct firm ids to add and to remove. With no additions and CheckFullRelease
      /// true for the removals, returns "&lt;Alle Firmen&gt;". Otherwise lists firm numbers: adds
      /// for firms numbered 10 and 12 plus a removal of 7 give "Firmenfreigabe hinzufügen: 10,12
      /// Firmenfreigabe entfernen: 7", and the final Trim drops the joining space when one part is
      /// empty.
      /// </summary>
      private string GetTagetFirmsReleaseString(Firmenfreigabe.Relation pr, IEnumerable<FirmReleaseTask> tasks)
      {
        List<long> add = new List<long>();
        List<long> remove = new List<long>();
        foreach (FirmReleaseTask task in tasks)
        {
          switch (task.Command)
          {
            case FirmReleaseTaskCommand.Add:
              if (!add.Contains(task.FirmaId)) add.Add(task.FirmaId);
              break;
            case FirmReleaseTaskCommand.Remove:
              if (!remove.Contains(task.FirmaId)) remove.Add(task.FirmaId);
              break;
          }
        }

        if (add.Count == 0 && pr.CheckFullRelease(remove))
        {
          return "<Alle Firmen>";
        }
        string s = string.Empty;
        foreach (var firmId in add)
        {
          // If the collection yields null for an id, an empty number is written in its place.
          var firm = Firmen[firmId];
          s = string.IsNullOrEmpty(s) ? $"Firmenfreigabe hinzufügen: {firm?.Nummer}" : string.Join(",", s, $"{firm?.Nummer}");
        }

        string r = string.Empty;
        foreach (var firmId in remove)
        {
          var firm = Firmen[firmId];
          r = string.IsNullOrEmpty(r) ? $"Firmenfreigabe entfernen: {firm?.Nummer}" : string.Join(",", r, $"{firm?.Nummer}");
        }

        return (s + " " + r).Trim();
      }
      internal bool Mark(RelationTyp relationTyp)
      {
        if (_markWithRedColor == null || _markWithRedColor.Count == 0)
        {
          return false;
        }

        return _markWithRedColor.Contains(relationTyp);
      }
    }

    #region Private fields

    /// <summary>
    /// True while the control is changing rows itself, so relationsGrid_BeforeCollapse ignores the
    /// collapse events those changes raise.
    /// </summary>
    private bool _init;
    /// <summary>
    /// Null until DisplayRelation runs; DisplayTasks throws while it is null.
    /// </summary>
    private ViewModel _viewModel;
    private System.ComponentModel.IContainer components;
    private BaseObjectGrid relationsGrid;

    #endregion

    #region CTOR

    public PersonRelationsControl()
    {
      InitializeComponent();
    }

    #endregion

    /// <summary>
    /// Replaces the whole tree with the given root. Errors are shown through ExceptionHandler
    /// instead of being thrown, and _init is reset either way.
    /// </summary>
    public void DisplayRelation(Firmenfreigabe.Relation relation, FirmReleaseTasks tasks, FirmaCollection firmen, List<Firmenfreigabe.RelationTyp> markWithRedColor)
    {
      try
      {
        _init = true;
        this._viewModel = new ViewModel(relation, tasks, firmen, markWithRedColor);
        DisplayRelations(relation);
      }
      catch (Exception ex)
      {
        ExceptionHandler.Show(this, ex);
      }
      finally
      {
        _init = false;
      }
    }

    /// <summary>
    /// Keeps the loaded rows and their expansion and only recomputes column 2 and the row colours.
    /// </summary>
    public void DisplayTasks(Firmenfreigabe.FirmReleaseTasks tasks)
    {
      if (_viewModel == null)
      {
        throw new InvalidOperationException("Ein Aufruf von DisplayRelation muss zuvor stattfinden.");
      }

      _viewModel.ReplaceTasks(tasks);
      UpdateTarget();
    }

    /// <summary>
    /// Inserts a collapsed marker row one level deeper directly below row, so the grid shows row as
    /// expandable before its children are loaded.
    /// </summary>
    private void CreatePlaceholderRow(Row row)
    {
      Row placeholder = relationsGrid.Rows.Insert(row.Index + 1);
      placeholder.IsNode = true;
      placeholder.Node.Level = row.Node.Level + 1;
      placeholder.Node.Collapsed = true;
      placeholder[0] = "";
      placeholder.UserData = Placeholder;
    }

    /// <summary>
    /// Expects the row below row to be its marker (the caller checks HasPlaceholder) and removes it
    /// first. Each child is inserted directly below row, so children appear in reverse enumeration
    /// order. Relations in banns are skipped, so the tree does not loop back into what is already
    /// shown.
    /// </summary>
    private void AddNodeContent(Row row, List<Relation> banns)
    {
      // Remove placeholder row
      if (!(row.UserData is Relation pr)) return;
      relationsGrid.Rows.Remove(row.Index + 1);
      List<Relation> personRelations = pr.GetPersonRelations().ToList();
      List<Relation> mandantRelations = pr.GetMandantRelations().ToList();
      // The marker is already gone here, so the node stays without children.
      if (personRelations.Count == 0 && mandantRelations.Count == 0)
        return;
      // A mandant relation lists only mandant relations, compared with banns through
      // List.Contains. A child gets a marker only if it has person relations.
      if (pr.Typ == RelationTyp.PersonToMandant)
      {
        foreach (var prx in mandantRelations)
        {
          if (banns.Contains(prx)) continue;
          var prRow = relationsGrid.Rows.Insert(row.Index + 1);
          prRow.IsNode = true;
          prRow.Node.Level = row.Node.Level + 1;
          prRow[0] = prx.GetDescription() ?? "";
          prRow[1] = prx.GetFirmsReleaseDescription() ?? "";
          prRow[2] = _viewModel.GetTargetFirmsRelease(prx) ?? "";
          prRow.UserData = prx;
          if (prx.GetPersonRelations().ToList().Count > 0)
          {
            CreatePlaceholderRow(prRow);
            prRow.Node.Collapsed = true;
          }
        }
      }
      else
      {
        foreach (var prx in personRelations)
        {
          // Skips the relation itself and any child that RelationExistsIn finds in banns.
          if (ReferenceEquals(prx, pr)) continue;
          if (RelationExistsIn(banns, prx)) continue;
          var prRow = relationsGrid.Rows.Insert(row.Index + 1);
          prRow.IsNode = true;
          prRow.Node.Level = row.Node.Level + 1;
          prRow[0] = prx.GetDescription() ?? "";
          prRow[1] = prx.GetFirmsReleaseDescription() ?? "";
          prRow[2] = _viewModel.GetTargetFirmsRelease(prx) ?? "";
          prRow.UserData = prx;
          // These three checks leave the row as a leaf: Sachbearbeiter relations, relations back
          // to the root's person unless of mandant type, and "Eltern" relations below level 1.
          if (prx.Typ == RelationTyp.PersonToSachbearbeiter)
          {
            continue;
          }

          if (prx.PersonId == _viewModel.RootRelation?.PersonId && prx.Typ != RelationTyp.PersonToMandant)
          {
            continue;
          }

          if (prx.RelationsBezeichnung.Contains("Eltern") && prRow.Node.Level > 1)
          {
            continue;
          }

          personRelations = prx.GetPersonRelations().ToList();
          mandantRelations = prx.GetMandantRelations().ToList();
          if (personRelations.Count > 0 || mandantRelations.Count > 0)
          {
            CreatePlaceholderRow(prRow);
            prRow.Node.Collapsed = true;
          }
        }
      }

      relationsGrid.AutoSizeCols(20);
    }

    /// <summary>
    /// Matches on PersonId, MandantId and RelationsBezeichnung, so a different object for the same
    /// relation counts as present.
    /// </summary>
    private bool RelationExistsIn(List<Relation> list, Relation relation)
    {
      foreach (Relation rel in list)
      {
        if (rel.PersonId == relation.PersonId && rel.MandantId == relation.MandantId && rel.RelationsBezeichnung == relation.RelationsBezeichnung)
        {
          return true;
        }
      }
      return false;
    }

    #region Display relations

    /// <summary>
    /// Drops all but the fixed rows and adds the root at level 0; Redraw stays off meanwhile so the
    /// grid repaints once.
    /// </summary>
    private void DisplayRelations(Firmenfreigabe.Relation relation)
    {
      if (relationsGrid.IsDisposed)
      {
        return;
      }

      relationsGrid.Redraw = false;
      relationsGrid.Rows.Count = relationsGrid.Rows.Fixed;
      PrintRelationsRow(relation, 0);
      relationsGrid.AutoSizeCols(50);
      relationsGrid.Redraw = true;
    }
    /// <summary>
    /// Fills columns 0 to 2 with description, firm release and target text, then adds a marker
    /// child and collapses the row.
    /// </summary>
    private void PrintRelationsRow(Relation relation, int lvl)
    {
      Row nodeRow = relationsGrid.Rows.Add();
      nodeRow.IsNode = true;
      nodeRow.Node.Level = lvl;
      nodeRow.UserData = relation;
      nodeRow[0] = relation.GetDescription() ?? "";
      nodeRow[1] = relation.GetFirmsReleaseDescription() ?? "";
      nodeRow[2] = _viewModel.GetTargetFirmsRelease(relation) ?? "";
      CreatePlaceholderRow(nodeRow);
      nodeRow.Node.Collapsed = true;
    }
    #endregion

    /// <summary>
    /// True only when the next row is one level deeper and carries the Placeholder string, that is,
    /// the node has not been expanded yet.
    /// </summary>
    private bool HasPlaceholder(Row nodeRow)
    {
      // Wenn es sich um einen Leaf handelt, gibt es keine Node
      if (!nodeRow.IsNode) return false;
      // Wenn die Zeile die niedrigste Zeile ist kann auch kein Placeholder vorhanden sein.
      if (nodeRow.Index == relationsGrid.Rows.Count - relationsGrid.Rows.Fixed) return false;
      // With one fixed row the check above excludes the last row (5 rows: index 4 equals 5 minus
      // 1), so Index + 1 stays in range.
      Row next = relationsGrid.Rows[nodeRow.Index + 1];
      // Wenn der Level gleich dem der Node ist, dann hat die Node keinen Placeholder
      if (next.Node.Level != nodeRow.Node.Level + 1) return false;
      if (next.UserData is string placeholder && placeholder == Placeholder) return true;
      return false;
    }

    /// <summary>
    /// Recomputes column 2 for every row holding a Relation; marker rows are skipped. Rows turn red
    /// for "Firma-Fibu Mandant" or for a marked type with non-empty target text, and other rows get
    /// a black display colour.
    /// </summary>
    private void UpdateTarget()
    {
      relationsGrid.Redraw = false;
      foreach (Row row in relationsGrid.Rows)
      {
        var pr = row.UserData as Relation;
        if (pr != null)
        {
          string newRelValue = _viewModel.GetTargetFirmsRelease(pr);
          row[2] = newRelValue ?? "";
          if (string.Equals(pr.RelationsBezeichnung, "Firma-Fibu Mandant") || (_viewModel.Mark(pr.Typ) && !string.IsNullOrEmpty(newRelValue)))
          {
            row.StyleDisplay.ForeColor = System.Drawing.Color.Red;
            row.StyleNew.ForeColor = System.Drawing.Color.Red;
          }
          else
          {
            row.StyleDisplay.ForeColor = System.Drawing.Color.Black;
          }
        }
      }

      relationsGrid.Redraw = true;
    }

    #region Button/Fly clicks

    /// <summary>
    /// The grid raises this event when rows expand as well as when they collapse. Only a row still
    /// holding its marker gets its children loaded, and then all target texts and colours are
    /// refreshed. _init stays set meanwhile so the collapses set on the new rows are not handled
    /// again.
    /// </summary>
    private void relationsGrid_BeforeCollapse(object sender, RowColEventArgs e)
    {
      if (_init)
        return;
      _init = true;
      Row row = relationsGrid.Rows[e.Row];
      // Expandig: 
      if (HasPlaceholder(row))
      {
        var banns = GetAllRelationFromParentNodes(row);
        AddNodeContent(row, banns);
      }
      UpdateTarget();
      _init = false;
    }

    /// <summary>
    /// Walks upward from row, including it, collecting the Relation of every node row up to the
    /// first level-0 row. With a single root this covers every relation row above, siblings
    /// included.
    /// </summary>
    private List<Relation> GetAllRelationFromParentNodes(Row row)
    {
      List<Relation> retVal = new List<Relation>();
      for (int i = row.Index; i >= 0; i--)
      {
        Row r = relationsGrid.Rows[i];
        if (!r.IsNode) continue;
        var node = r.UserData as Relation;
        if (node == null) continue;
        retVal.Add(node);
        if (r.Node.Level == 0)
          return retVal;
      }
      return retVal;
    }

    #endregion

    /// <summary>
    /// Toggling Expanded raises BeforeCollapse, so a double-click also loads the children. A Row of
    /// -1 means there is no current row.
    /// </summary>
    private void relationsGrid_DoubleClick(object sender, EventArgs e)
    {
      if (relationsGrid.Row < 0)
        return;
      Row row = relationsGrid.Rows[relationsGrid.Row];
      if (row.Node != null)
        row.Node.Expanded = !row.Node.Expanded;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Column layout and styles come from the resource file. The tree is drawn in column 0, and
    /// both grid handlers are wired here.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PersonRelationsControl));
      this.relationsGrid = new Vallalia.ComponentModel.Design.BaseObjectGrid();
      ((System.ComponentModel.ISupportInitialize)(this.relationsGrid)).BeginInit();
      this.SuspendLayout();
      // 
      // relationsGrid
      // 
      this.relationsGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.relationsGrid.AutoGenerateColumns = false;
      this.relationsGrid.ColumnInfo = resources.GetString("relationsGrid.ColumnInfo");
      this.relationsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.relationsGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
      this.relationsGrid.ExtendLastCol = true;
      this.relationsGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
      this.relationsGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
      this.relationsGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
      this.relationsGrid.Location = new System.Drawing.Point(0, 0);
      this.relationsGrid.Name = "relationsGrid";
      this.relationsGrid.Rows.Count = 1;
      this.relationsGrid.Rows.DefaultSize = 17;
      this.relationsGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
      this.relationsGrid.Size = new System.Drawing.Size(667, 316);
      this.relationsGrid.StyleInfo = resources.GetString("relationsGrid.StyleInfo");
      this.relationsGrid.TabIndex = 36;
      this.relationsGrid.Tree.Column = 0;
      this.relationsGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
      this.relationsGrid.UsePropertyTypeConverters = true;
      this.relationsGrid.BeforeCollapse += new C1.Win.C1FlexGrid.RowColEventHandler(this.relationsGrid_BeforeCollapse);
      this.relationsGrid.DoubleClick += new System.EventHandler(this.relationsGrid_DoubleClick);
      // 
      // PersonRelationsControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.relationsGrid);
      this.Name = "PersonRelationsControl";
      this.Size = new System.Drawing.Size(667, 316);
      ((System.ComponentModel.ISupportInitialize)(this.relationsGrid)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
