#pragma warning disable 1591
namespace Vallalia.Common.Controls
{

  using System;
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.Data;
  using System.Diagnostics;
  using System.Diagnostics.CodeAnalysis;
  using System.Text;
  using System.Drawing;
  using System.Drawing.Design;
  using System.Drawing.Printing;
  using System.Drawing.Drawing2D;
  using System.Drawing.Text;
  using System.Reflection;
  using System.Security.Permissions;
  using System.Windows.Forms;
  using System.IO;
  using C1.Win.C1FlexGrid;
  using C1.Win.C1FlexGrid.Util.BaseControls;
  using BorderStyleEnum = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum;

  /// <summary>
  /// C1FlexGrid mit Schnickschnack-Header
  /// </summary>
  [System.Windows.Forms.Docking(System.Windows.Forms.DockingBehavior.Ask)]
  [System.Drawing.ToolboxBitmap(typeof(C1.Win.C1FlexGrid.C1FlexGrid), "C1FlexGrid.png")]
  [System.ComponentModel.LicenseProviderAttribute(typeof(System.ComponentModel.LicenseProvider))]
  [System.ComponentModel.DesignerCategory("Code")]
  [System.ComponentModel.Description("C1FlexGrid mit Schnickschnack-Header")]
  public class ProfessionalFlexGrid : C1.Win.C1FlexGrid.C1FlexGrid
  {
    private static readonly char[] invalidSheetNameChars = new char[] { ':', '*', '?', '\\', '/', '[', ']' };
    private const int maxSheetNameLength = 31;

    private object queryStartDragEvent;
    private MouseEventArgs delayedMouseDownEventArgs;
    private Rectangle nodragRect;
    private VallaliaColorTable vallaliaColorTable;
    private DragMode dragMode;
    private DrawModeEnum drawMode;
    private RenderModes renderMode;
    private TypeConverter[] converters;
    private TypeDescriptorContext[] contexts;
    private PropertyDescriptor[] propertyDescriptors;
    private bool isBound;
    private bool usePropertyTypeConverters;
    private bool useTypeConvertersInEditor;
    private bool reselectWithRightMouse;
    private ProfessionalFlexGrid.RangeInfo lastRangeInfo;
    private ProfessionalColorTable colorTable;
    private int initCounter;
    private static readonly Bitmap ascendingGlyph;
    private static readonly Bitmap descendingGlyph;
    private SortGlyphType sortGlyphType;
    private bool showSort;
    private ErrorProvider editorErrorProvider;

    /// <summary>
    /// Initialisiert die statischen Felder
    /// </summary>
    static ProfessionalFlexGrid()
    {
      using (var ms = new MemoryStream(Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAYAAAADCAYAAACwAX77AAAAHUlEQVQI12NgQIADDAwMDgxoACYIwwyMUMEGdJUAj6QDwuDjHOMAAAAASUVORK5CYII=")))
      {
        using (var image = Bitmap.FromStream(ms))
          ascendingGlyph = new Bitmap(image);
      }

      using (var ms = new MemoryStream(Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAYAAAADCAYAAACwAX77AAAAH0lEQVQI12NkYGA4wIAG/v//D2c7wPD///8xFKIIAgCRxQw5kSp5vwAAAABJRU5ErkJggg==")))
      {
        using (var image = Bitmap.FromStream(ms))
          descendingGlyph = new Bitmap(image);
      }
    }

    /// <summary>
    /// Initialisiert die grundlegenden Eigenschaften und registriert die Events
    /// </summary>
    public ProfessionalFlexGrid()
    {
      this.RenderMode = RenderModes.Professional;
      this.BorderStyle = BorderStyleEnum.XpThemes;

      this.queryStartDragEvent = new object();

      // This static event holds a reference to the grid until Dispose removes the handler; a grid
      // that is never disposed stays alive through it.
      ToolStripManager.RendererChanged += new EventHandler(this.ToolStripManager_RendererChanged);

      this.InitColors();
      // The field copies the base value so the new ShowSort property starts in step with the base
      // grid.
      this.showSort = base.ShowSort;
      this.sortGlyphType = SortGlyphType.Top;
    }

    /// <summary>
    /// Occurs when a drag operation is about to be started.
    /// </summary>
    [Description("Wird ausgelöst, wenn DragMode Advanced ist um eine Drag&Drop Operation zu starten.")]
    [Category("DragDrop")]
    public event EventHandler<QueryStartDragEventArgs> QueryStartDrag
    {
      add
      {
        this.Events.AddHandler(this.queryStartDragEvent, value);
      }
      remove
      {
        this.Events.RemoveHandler(this.queryStartDragEvent, value);
      }
    }

    #region properties

    /// <summary>
    /// Gets or sets a value indicating the type of border that is drawn around the control at run time.
    /// </summary>
    /// <value>XpThemes</value>
    [DefaultValue(typeof(BorderStyleEnum), "XpThemes"), DebuggerNonUserCode]
    public override BorderStyleEnum BorderStyle
    {
      [DebuggerStepThrough]
      get { return base.BorderStyle; }
      set { base.BorderStyle = value; }
    }

    /// <summary>
    /// Gets or sets the render mode used to draw the frozen cells (legacy style or professional style)
    /// </summary>
    /// <value>RenderModes.Professional</value>
    [DefaultValue(RenderModes.Professional)]
    [Description("Gibt an, wie die fixed rows gezeichnet werden.")]
    [Category("Appearance")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public virtual RenderModes RenderMode
    {
      get
      {
        return this.renderMode;
      }
      set
      {
        this.renderMode = value;
        // Professional rendering needs owner draw, because the header gradient is painted in
        // OnOwnerDrawCell. Switching to any other DrawMode resets renderMode to Standard, so the
        // two properties stay consistent.
        if (value == RenderModes.Professional)
          this.DrawMode = DrawModeEnum.OwnerDraw;
      }
    }

    /// <summary>
    /// Gets or sets the drawing mode for the grid. 
    /// </summary>
    /// <remarks>
    /// When in owner-draw, the grid generates events before 
    /// starting the drawing of values, backgrounds, frames, 
    /// and the grid in general. 
    /// This allows creating arbitrarily complex, data driven,
    /// visually interesting grids,
    /// such as Task Gantt charts.
    /// </remarks>
    /// <value>Standard</value>
    [Category("Behavior")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public virtual DrawModeEnum DrawMode
    {
      get
      {
        return base.DrawMode;
      }
      set
      {
        this.drawMode = value;
        base.DrawMode = value;
        if (value != DrawModeEnum.OwnerDraw)
        {
          this.renderMode = RenderModes.Standard;
          this.Invalidate();
        }
      }
    }

    /// <summary>
    /// Returns the default draw mode
    /// </summary>
    /// <value>Standard</value>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public DrawModeEnum DefaultDrawMode
    {
      get
      {
        if (this.renderMode == RenderModes.Professional)
          return DrawModeEnum.OwnerDraw;
        return DrawModeEnum.Standard;
      }
    }

    /// <summary>
    /// Gets or sets a value that determines if the user can drag data from the control. Use Advanced with QueryStartDrag event.
    /// </summary>
    /// <value>Manual</value>
    [DefaultValue(DragMode.Manual)]
    [Description("Gets or sets a value that determines if the user can drag data from the control. Use Advanced with QueryStartDrag event.")]
    [Category("Behavior")]
    public DragMode DragMode
    {
      get
      {
        return this.dragMode;
      }
      set
      {
        switch (value)
        {
          case DragMode.Manual:
          case DragMode.Automatic:
            // Manual and Automatic are passed on by casting, which relies on both enums sharing
            // these numeric values. Advanced is handled by this class, so the base is set to
            // Manual to keep it from starting its own drag.
            base.DragMode = (DragModeEnum)value;
            break;
          case DragMode.Advanced:
            base.DragMode = DragModeEnum.Manual;
            break;
          default:
            throw new InvalidEnumArgumentException("value", (int)value, typeof(DragMode));
        }

        this.dragMode = value;
      }
    }

    // ShowSort (und wer da sonst immer neu geschrieben wird ;-)
    /// <summary>
    /// Gibt an, ob in den Spaltenüberschriften die Sortierung dargestellt werden soll.
    /// </summary>
    /// <value>true</value>
    [DefaultValue(true)]
    [Category("Appearance")]
    [Description("Gibt an, ob in den Spaltenüberschriften die Sortierung dargestellt werden soll.")]
    public new bool ShowSort
    {
      get { return this.showSort; }
      set
      {
        if (this.showSort != value)
        {
          this.showSort = value;
          // With any glyph type other than Default, the base sort arrow is kept off so it is not
          // drawn alongside the custom glyph.
          if (this.sortGlyphType == SortGlyphType.Default)
          {
            base.ShowSort = value;
          }
          else
          {
            base.ShowSort = false;
          }
        }
      }
    }

    /// <summary>
    /// Gibt an, welches Glyph gezeichnet werden soll, wenn ShowSort true ist.
    /// </summary>
    /// <value>Top</value>
    [DefaultValue(SortGlyphType.Top)]
    [Category("Appearance")]
    [Description("Gibt an, welches Glyph gezeichnet werden soll, wenn ShowSort true ist.")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public virtual SortGlyphType SortGlyphType
    {
      get
      {
        return this.sortGlyphType;
      }

      set
      {
        if (value != this.sortGlyphType)
        {

          // The switch reads the new value, so the base ShowSort is adjusted for the new glyph
          // type. Any type outside Default and Top throws before it is stored.
          switch (value)
          {
            case SortGlyphType.Default:
              if (ShowSort)
                base.ShowSort = true;
              break;
            case SortGlyphType.Top:
              base.ShowSort = false;
              break;
            default:
              throw new System.ComponentModel.InvalidEnumArgumentException("value", (int)value, typeof(SortGlyphType));
          }
          this.sortGlyphType = value;
        }
      }
    }
    #endregion properties

    #region Methods
    /// <summary>
    /// Hilfsmethode zum automatischen Anpassen der Spaltenbreite an den Inhalt;
    /// löst eine Exception aus, falls Spalte mit dem angegebenen Namen nicht gefunden wird
    /// </summary>
    /// <param name="colName">Name der Spalte</param>
    /// <param name="extraSpace">Zusätzliche Breite</param>
    public void AutoSizeCol(string colName, int extraSpace = 4)
    {
      var col = this.Cols[colName];
      if (col == null)
        throw new ArgumentException("Eine Spalte mit dem Namen '" + colName + "' wurde nicht gefunden.", "colName");
      this.AutoSizeCol(col.Index, extraSpace);
    }

    /// <summary>
    /// Hilfsmethode zum automatischen Anpassen der Spaltenbreite an den Inhalt von mehreren Spalten;
    /// löst eine Exception aus, falls Spalte mit dem angegebenen Namen nicht gefunden wird
    /// </summary>
    /// <param name="leftCol">Name der ersten Spalte</param>
    /// <param name="rightCol">Name der letzten Spalte</param>
    /// <param name="extraSpace">Zusätzliche Breite</param>
    public void AutoSizeCols(string leftCol, string rightCol, int extraSpace)
    {
      var left = this.Cols[leftCol];
      if (left == null)
        throw new ArgumentException("Eine Spalte mit dem Namen '" + leftCol + "' wurde nicht gefunden.", "leftCol");

      var right = this.Cols[rightCol];
      if (right == null)
        throw new ArgumentException("Eine Spalte mit dem Namen '" + rightCol + "' wurde nicht gefunden.", "rightCol");

      this.AutoSizeCols(left.Index, right.Index, extraSpace);
    }

    /// <summary>
    /// Hilfsmethode zum automatischen Anpassen der Spaltenbreite an den Inhalt von mehreren Spalten.
    /// Die im Designer festgelegten Spaltenbreiten wurden dabei ignoriert (falls ignoreFixedSizeCols=true)
    /// </summary>
    /// <param name="leftCol">Name der ersten Spalte</param>
    /// <param name="rightCol">Name der letzten Spalte</param>
    /// <param name="ignoreFixedRows">true falls Zeile mit ColAutoSize Überschriften ignoriert wurde</param>
    /// <param name="ignoreFixedSizeCols">true falls Spalten mit fixer Breite ignoriert wurden (benötigt wenn Spalte für den StrechLastColumn-Retter angepasst werden muss)</param>
    /// <param name="extraSpace">Zusätzliche Breite</param>
    /// <param name="flags">Optionen für das Anpassen</param>
    public void AutoSizeCols(string leftCol, string rightCol, bool ignoreFixedRows, bool ignoreFixedSizeCols, int extraSpace = 0, AutoSizeFlags flags = AutoSizeFlags.None)
    {
      var left = this.Cols[leftCol];
      if (left == null)
        throw new ArgumentException("Eine Spalte mit dem Namen '" + leftCol + "' wurde nicht gefunden.", "leftCol");

      var right = this.Cols[rightCol];
      if (right == null)
        throw new ArgumentException("Eine Spalte mit dem Namen '" + rightCol + "' wurde nicht gefunden.", "rightCol");

      this.AutoSizeCols(left.Index, right.Index, ignoreFixedRows, ignoreFixedSizeCols, extraSpace, flags);
    }

    /// <summary>
    /// Hilfsmethode zum automatischen Anpassen der Spaltenbreite an den Inhalt von mehreren Spalten.
    /// Die im Designer festgelegten Spaltenbreiten wurden dabei ignoriert (falls ignoreFixedSizeCols=true)
    /// </summary>
    /// <param name="leftCol">Index der ersten Spalte</param>
    /// <param name="rightCol">Index der letzten Spalte</param>
    /// <param name="ignoreFixedRows">true falls Zeile mit ColAutoSize Überschriften ignoriert wurde</param>
    /// <param name="ignoreFixedSizeCols">true falls Spalten mit fixer Breite ignoriert wurden (benötigt wenn Spalte für den StrechLastColumn-Retter angepasst werden muss)</param>
    /// <param name="extraSpace">Zusätzliche Breite</param>
    /// <param name="flags">Optionen für das Anpassen</param>
    public void AutoSizeCols(int leftCol, int rightCol, bool ignoreFixedRows, bool ignoreFixedSizeCols, int extraSpace = 0, AutoSizeFlags flags = AutoSizeFlags.None)
    {
      // Nothing is sized when there are no rows, or when the header rows are ignored and there are
      // only header rows.
      if (this.Rows.Count <= (ignoreFixedRows ? this.Rows.Fixed : 0))
        return;

      int r1 = ignoreFixedRows ? this.Rows.Fixed : 0;
      int r2 = this.Rows.Count - 1;
      // Columns are sized one at a time so columns without AllowResizing keep their width; the
      // base call would size the whole range at once.
      if (ignoreFixedSizeCols)
      {
        bool oldRedraw = this.Redraw;
        if (oldRedraw)
          this.Redraw = false;
        int maxWidth = -1;
        // The upper bound is clamped to the last column, so a rightCol past the end is tolerated.
        for (int i = leftCol; i <= Math.Min(rightCol, this.Cols.Count - 1); i++)
        {
          var col = this.Cols[i];
          if (col.AllowResizing)
          {
            if (col.Visible || ((flags & AutoSizeFlags.IgnoreHidden) != AutoSizeFlags.IgnoreHidden))
            {
              this.AutoSizeCols(r1, i, r2, i, extraSpace, flags);
              if (col.Width > maxWidth)
                maxWidth = col.Width;
            }
          }
        }
        // With SameSize, every resizable column in the range is set to the widest width measured;
        // maxWidth stays -1 when nothing was measured, which skips this step.
        if (maxWidth > -1 && (flags & AutoSizeFlags.SameSize) == AutoSizeFlags.SameSize)
        {
          for (int i = leftCol; i <= Math.Min(rightCol, this.Cols.Count - 1); i++)
          {
            var col = this.Cols[i];
            if (col.AllowResizing)
            {
              col.Width = maxWidth;
            }
          }
        }
        if (oldRedraw)
          this.Redraw = true;
      }
      else
      {
        base.AutoSizeCols(r1, leftCol, r2, rightCol, extraSpace, flags);
      }
    }

    #endregion

    #region ISupportInitialize

    /// <summary>
    /// Overrides C1FlexGrid.BeginInit() to implement InitCounter
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void BeginInit()
    {
      this.initCounter++;
      base.BeginInit();
    }

    /// <summary>
    /// ShowSort is set false if Initializing is false and base.ShowSort is true; in any case calls base.EndInit();
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void EndInit()
    {
      this.initCounter--;
      // Once the outermost EndInit is reached the base sort arrow is turned off again for custom
      // glyph types, because the designer may have set base.ShowSort during initialisation. Nested
      // BeginInit calls are counted so only the last EndInit applies it.
      if (!this.Initializing && this.showSort)
      {
        if (this.sortGlyphType != SortGlyphType.Default)
        {
          base.ShowSort = false;
        }
      }
      base.EndInit();
    }

    /// <summary>
    /// Returns true if BeginInit() has been called, false if EndInit() was called or no BeginInit() wasn't called yet
    /// </summary>
    [Browsable(false)]
    public bool Initializing
    {
      get { return this.initCounter > 0; }
    }
    #endregion ISupportInitialize

    #region GetDataDisplay

    /// <summary>
    /// Overrides C1FlexGrid.GetDataDisplay() to use the TypeConverters of the bound properties if enabled.
    /// </summary>
    /// <param name="row">The row.</param>
    /// <param name="col">The col.</param>
    /// <param name="img">The img.</param>
    /// <param name="chk">The chk.</param>
    /// <returns></returns>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DebuggerNonUserCode]
    public override string GetDataDisplay(int row, int col, out Image img, out CheckEnum chk)
    {
      string result = base.GetDataDisplay(row, col, out img, out chk);
      if (this.DesignMode)
        return result;

      // Only data rows are converted: Rows.Fixed - 1 is the last header row. Null shows as empty
      // text and strings are shown unchanged; only other values go through the column's converter.
      if (this.isBound && this.usePropertyTypeConverters && row > this.Rows.Fixed - 1)
      {
        object obj = this.GetData(row, col);
        string text;
        if (obj == null)
        {
          result = string.Empty;
        }
        else if ((text = (obj as string)) != null)
        {
          result = text;
        }
        else
        {
          TypeConverter converter = this.GetConverter(col);
          if (converter != null)
          {
            TypeDescriptorContext context = this.contexts[col];
            // The shared context is re-pointed at the current row's item before each conversion,
            // so a converter that inspects Instance sees the object of the row being drawn.
            // Unbound rows use UserData as the instance.
            context.Instance = (this.DataSource == null) ? this.Rows[row].UserData : this.Rows[row].DataSource;
            result = converter.ConvertToString(context, obj);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Gibt an, ob die TypeConverter der gebundenen Eigenschaften verwendet werden sollen.
    /// </summary>
    /// <value>false</value>
    [Description("Gibt an, ob die TypeConverter der gebundenen Eigenschaften verwendet werden sollen.")]
    [Category("Behavior")]
    [DefaultValue(false)]
    [DebuggerNonUserCode]
    public bool UsePropertyTypeConverters
    {
      get
      {
        return this.usePropertyTypeConverters;
      }

      set
      {
        this.usePropertyTypeConverters = value;
      }
    }

    /// <summary>
    /// Gibt an, ob die TypeConverter der gebundenen Eigenschaften im Editiermodus verwendet werden sollen.
    /// </summary>
    /// <value>false</value>
    [Description("Gibt an, ob die TypeConverter der gebundenen Eigenschaften im Editiermodus verwendet werden sollen. Es ist empfhelenswert, EditorErrorProvider ebenfalls zu setzen.")]
    [Category("Behavior")]
    [DefaultValue(false)]
    [DebuggerNonUserCode]
    public virtual bool UseTypeConvertersInEditor
    {
      get
      {
        return this.useTypeConvertersInEditor;
      }

      set
      {
        this.useTypeConvertersInEditor = value;
      }
    }

    /// <summary>
    /// Ein ErrorProvider, mit der im Edit-Modus Eingabefehler angezeigt werden, wenn UseTypeConvertersInEdit true ist.
    /// </summary>
    /// <value>null</value>
    [Description("Ein ErrorProvider, mit der im Edit-Modus Eingabefehler angezeigt werden, wenn UseTypeConvertersInEdit true ist.")]
    [Category("Behavior")]
    [DefaultValue(null)]
    public ErrorProvider EditorErrorProvider
    {
      get
      {
        return this.editorErrorProvider;
      }

      set
      {
        this.editorErrorProvider = value;
      }
    }

    /// <summary>
    /// Gibt an, ob mit der rechten Maustaste die Selektion neu gesetzt wird, falls nur eine Zeile markiert ist.
    /// </summary>
    /// <value>false</value>
    [Description("Gibt an, ob mit der rechten Maustaste die Selektion neu gesetzt wird, falls nur eine Zeile markiert ist.")]
    [Category("Behavior")]
    [DefaultValue(false)]
    [DebuggerNonUserCode]
    public bool ReselectWithRightMouse
    {
      get
      {
        return this.reselectWithRightMouse;
      }

      set
      {
        this.reselectWithRightMouse = value;
      }
    }
    #endregion GetDataDisplay

    #region Cursor

    /// <summary>
    /// Overrides Control.OnParentCursorChanged() and calls OnCursorChanged to raise CursorChanged event.
    /// </summary>
    /// <param name="e">The EventArgs</param>
    protected override void OnParentCursorChanged(EventArgs e)
    {
      base.OnParentCursorChanged(e);
      this.OnCursorChanged(e);
    }

    /// <summary>
    /// Overrides Control.Cursor. If Cursor is not set and control has a parent, 
    /// parent's cursor will be returned. If no parent is set and control is located on a form the
    /// the cursor of the form will be returned.
    /// Otherwise DefaultCursor is returned.
    /// </summary>
    /// <value></value>
    [DebuggerNonUserCode]
    public override Cursor Cursor
    {
      [DebuggerStepThrough]
      get
      {
        Cursor result = base.Cursor;
        Cursor defaultCursor = this.DefaultCursor;
        if (result != defaultCursor)
          return result;
        if (this.Parent != null)
          return this.Parent.Cursor;

        if (this.Site != null)
        {
          AmbientProperties amb = (AmbientProperties)this.Site.GetService(typeof(AmbientProperties));
          if (amb != null && amb.Cursor != null)
          {
            return amb.Cursor;
          }
        }
        return defaultCursor;
      }
      [DebuggerStepThrough]
      set
      {
        if (value == this.DefaultCursor)
        {
          this.ResetCursor();
          value = null;
        }

        if (value != base.Cursor)
          base.Cursor = value;
      }
    }
    #endregion Cursor

    #region public static methods

    /// <summary>
    /// Zeichnet ein Sortier-Glyph in die Column-Header-Zelle
    /// </summary>
    /// <param name="graphics">Graphics.</param>
    /// <param name="cellRectangle">Bounds.</param>
    /// <param name="descending">True; wenn absteigend, sonst aufsteigend</param>
    public static void DrawSortGlyp(System.Drawing.Graphics graphics, System.Drawing.Rectangle cellRectangle, bool descending)
    {
      if (graphics == null)
        throw new ArgumentNullException("graphics");

      // The glyph is centred within the cell, leaving a one-pixel margin on each side, e.g. a 40
      // pixel wide cell at x 10 with a 6 pixel glyph gives x = 10 + 1 + (40 - 2 - 6) / 2 = 27.
      int x = cellRectangle.Left + 1 + (cellRectangle.Width - 2 - ascendingGlyph.Width) / 2;
      graphics.DrawImageUnscaled(descending ? descendingGlyph : ascendingGlyph, x, cellRectangle.Top + 1);
    }

    /// <summary>Filters the proposed string according to specification mentioned in http://support.microsoft.com/kb/321456/en-us to substitute characters like / ? : and so on
    /// </summary>
    /// <param name="proposedName">String.</param>
    /// <returns>System.String.</returns>
    public static string FilterExcelSheelName(string proposedName)
    {
      if (string.IsNullOrEmpty(proposedName))
        return null;

      var sb = new StringBuilder(maxSheetNameLength);
      foreach (var alphabet in proposedName)
      {
        // Forbidden characters are dropped rather than replaced, and the result is cut to 31
        // characters; a name made only of forbidden characters yields an empty string, while null
        // or empty input returns null.
        if (System.Array.IndexOf(invalidSheetNameChars, alphabet) > -1)
          continue;
        sb.Append(alphabet);
        if (sb.Length >= maxSheetNameLength)
          break;
      }
      return sb.ToString();
    }

    #endregion public static methods

    #region protected methods, operators, and event handlers

    #region virtual/override methods

    protected virtual void OnQueryStartDrag(QueryStartDragEventArgs e)
    {
      EventHandler<QueryStartDragEventArgs> handler = this.Events[this.queryStartDragEvent] as EventHandler<QueryStartDragEventArgs>;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Overrides C1FlexGrid.OnBindingContextChanged() to implement caching TypeConverters.
    /// </summary>
    /// <param name="e">The e.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerNonUserCode]
    protected override void OnBindingContextChanged(EventArgs e)
    {
      this.converters = null;
      this.isBound = this.DataSource != null;
      base.OnBindingContextChanged(e);
    }

    /// <summary>
    /// Overrides C1FlexGrid.OnGridChanged() to implement caching of TypeConverters.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The GridChangedEventArgs.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerNonUserCode]
    protected override void OnGridChanged(object sender, GridChangedEventArgs e)
    {
      if (e != null)
      {
        if (e.GridChangedType == GridChangedTypeEnum.ColumnInfo)
        {
          this.converters = null;
          this.isBound = this.DataSource != null;
        }
      }
      base.OnGridChanged(sender, e);
    }

    /// <summary>
    /// Overrides Control.DefaultSize.
    /// </summary>
    /// <value>250 x 80</value>
    [DebuggerNonUserCode]
    protected override System.Drawing.Size DefaultSize
    {
      get
      {
        return new System.Drawing.Size(250, 80);
      }
    }

    /// <summary>
    /// Overrides Control.OnThemeChanged() and calls this.InitColors()
    /// </summary>
    [DebuggerNonUserCode]
    protected override void OnThemeChanged()
    {
      base.OnThemeChanged();
      this.InitColors();
    }

    /// <summary>
    /// Overrides C1FlexGrid.OnOwnerDrawCell() and modifies the rendering of frozen cells
    /// </summary>
    /// <param name="e">OwnerDrawCellEventArgs</param>
    [DebuggerNonUserCode]
    protected override void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
    {
      // Only header cells are custom-painted in Professional mode, and not during measuring
      // passes, which need no painting.
      if (e != null && this.renderMode == RenderModes.Professional && e.Row < this.Rows.Fixed && !e.Measuring)
      {
        Color startColor;
        Color endColor;
        Color middleColor;

        var range = this.GetMergedRange(e.Row, e.Col);
        // The hovered or pressed header cell is recognised by comparing its merged range with the
        // one last recorded by CheckHeader. The pressed gradient uses the checked colours with
        // begin and end swapped, so it appears inverted.
        if (this.lastRangeInfo != null && range.Equals(this.lastRangeInfo.Range))
        {
          if (this.lastRangeInfo.MouseDown)
          {
            startColor = this.colorTable.ButtonCheckedGradientEnd;
            middleColor = this.colorTable.ButtonCheckedGradientMiddle;
            endColor = this.colorTable.ButtonCheckedGradientBegin;
          }
          else if (this.vallaliaColorTable != null)
          {
            startColor = this.vallaliaColorTable.FlexGridHeaderHoverGradientBegin;
            middleColor = this.vallaliaColorTable.FlexGridHeaderHoverGradientMiddle;
            endColor = this.vallaliaColorTable.FlexGridHeaderHoverGradientEnd;
          }
          else
          {
            startColor = this.colorTable.ButtonSelectedGradientBegin;
            middleColor = this.colorTable.ButtonSelectedGradientMiddle;
            endColor = this.colorTable.ButtonSelectedGradientEnd;
          }
        }
        else if (this.vallaliaColorTable != null)
        {
          startColor = this.vallaliaColorTable.FlexGridHeaderGradientBegin;
          middleColor = this.vallaliaColorTable.FlexGridHeaderGradientMiddle;
          endColor = this.vallaliaColorTable.FlexGridHeaderGradientEnd;
        }
        else
        {
          startColor = this.colorTable.ToolStripGradientBegin;
          middleColor = this.colorTable.ToolStripGradientMiddle;
          endColor = this.colorTable.ToolStripGradientEnd;
        }
        // Colours are snapped to the device's nearest colour so the gradient looks the same on
        // reduced-colour displays.
        startColor = e.Graphics.GetNearestColor(startColor);
        middleColor = e.Graphics.GetNearestColor(middleColor);
        endColor = e.Graphics.GetNearestColor(endColor);

        var rect = e.Bounds;
        // The fill stops one pixel short of the bottom, leaving room for the border line drawn
        // below.
        rect.Height -= 1;

        ColorBlend blend = new ColorBlend(3);
        blend.Positions = new float[] { 0.0f, 0.5f, 1.0f };
        blend.Colors = new Color[] { startColor, middleColor, endColor };

        //	Fill the whole cell and frame the bottom line
        using (LinearGradientBrush brush = new LinearGradientBrush(rect, startColor, endColor, LinearGradientMode.Vertical))
        {
          brush.InterpolationColors = blend;
          e.Graphics.FillRectangle(brush, rect);
        }

        using (Pen separatorPen = new Pen(this.colorTable.SeparatorLight))
          e.Graphics.DrawLine(separatorPen, e.Bounds.Left, e.Bounds.Top, e.Bounds.Left, e.Bounds.Bottom - 1);

        using (Pen separatorPen = new Pen(this.colorTable.SeparatorDark))
          e.Graphics.DrawLine(separatorPen, e.Bounds.Right - 1, e.Bounds.Top, e.Bounds.Right - 1, e.Bounds.Bottom - 1);

        Color borderColor;
        if (this.vallaliaColorTable != null)
        {
          borderColor = this.vallaliaColorTable.FlexGridHeaderBorder;
        }
        else
        {
          borderColor = this.colorTable.ToolStripBorder;
        }
        using (Pen borderPen = new Pen(borderColor))
          e.Graphics.DrawLine(borderPen, rect.Left, rect.Bottom, rect.Right - 1, rect.Bottom);

        // draw text
        e.DrawCell(DrawCellFlags.Content);

        // draw sort glyph
        if (this.ShowSort && this.SortColumn != null && e.Col == this.SortColumn.Index && rect.Width >= 3 * 2 + 2)
        {
          switch (sortGlyphType)
          {
            case SortGlyphType.Default:
              break;
            case SortGlyphType.Top:
              bool desc = (this.SortColumn.Sort & SortFlags.Descending) != 0;
              ProfessionalFlexGrid.DrawSortGlyp(e.Graphics, rect, desc);
              break;
          }
        }
        // Handled stops the base from painting over the custom header.
        e.Handled = true;
      }

      base.OnOwnerDrawCell(e);
    }

    /// <summary>
    /// Overrides C1FlexGrid.OnMouseDown() and implements Drag&Drop events with DragMode property
    /// </summary>
    /// <param name="e">The MouseEventArgs.</param>
    [DebuggerNonUserCode]
    protected override void OnMouseDown(MouseEventArgs e)
    {
      if (e != null)
      {
        this.CheckHeader(e);

        if (this.reselectWithRightMouse && e.Button == MouseButtons.Right)
        {
          int mouseRow = this.MouseRow;
          // Moves the cursor row to the right-clicked row only when a single row is selected and
          // the click is on a data row, so an existing multi-row selection survives a right click,
          // e.g. for a context menu.
          if (mouseRow > this.Rows.Fixed - 1 && this.Row != mouseRow && this.RowSel == this.Row)
          {
            this.Row = mouseRow;
          }
        }
      }

      // Any press still held back from an earlier click is flushed first, so a new press never
      // overwrites one that the base grid has not yet seen.
      this.RaiseDelayedMouseDown();

      // e is dereferenced here without the null check above, so this path expects a non-null e.
      // Only a single click on a point inside the current selection, with Advanced mode and at
      // least one QueryStartDrag handler, is held back; a double click or a press outside the
      // selection goes straight to the base grid.
      if (this.DragMode == DragMode.Advanced && e.Clicks == 1 && this.Events[this.queryStartDragEvent] != null)
      {
        var hti = this.HitTest(e.Location);

        bool selectionContainsPoint;
        switch (this.SelectionMode)
        {
          case SelectionModeEnum.Default:
          case SelectionModeEnum.Cell:
          case SelectionModeEnum.CellRange:
            selectionContainsPoint = this.Selection.Contains(hti.Row, hti.Column);
            break;
          case SelectionModeEnum.Column:
          case SelectionModeEnum.ColumnRange:
            selectionContainsPoint = this.Selection.ContainsCol(hti.Column);
            break;
          case SelectionModeEnum.Row:
          case SelectionModeEnum.RowRange:
          case SelectionModeEnum.ListBox:
            selectionContainsPoint = this.Selection.ContainsRow(hti.Row);
            break;
          default:
            selectionContainsPoint = false;
            break;
        }

        if (selectionContainsPoint)
        {
          // Holding the press back instead of passing it on keeps the multi-cell selection intact,
          // because the base grid would otherwise collapse the selection to the clicked cell
          // before the drag could begin.
          this.delayedMouseDownEventArgs = e;

          var dragSize = SystemInformation.DragSize;
          // Centre the system drag rectangle on the press point, e.g. a 4 x 4 drag size at (100,
          // 50) gives a rectangle from (98, 48) to (102, 52).
          this.nodragRect = new Rectangle(e.Location, dragSize);
          this.nodragRect.Offset(-dragSize.Width / 2, -dragSize.Height / 2);

          return;
        }
      }

      // if we get here just let the default event handler handle it
      base.OnMouseDown(e);
    }

    /// <summary>
    /// Overrides C1FlexGrid.OnMouseMove() and implements Drag&Drop with DragMode property
    /// </summary>
    /// <param name="e">The MouseEventArgs.</param>
    [DebuggerNonUserCode]
    protected override void OnMouseMove(MouseEventArgs e)
    {
      if (e != null)
        this.CheckHeader(e);

      // A drag starts only when a held-back mouse-down exists, a button is still pressed and the
      // pointer has left the no-drag rectangle centred on the press point. Small jitter inside
      // that rectangle never starts a drag.
      if (this.delayedMouseDownEventArgs != null && e.Button != MouseButtons.None && !this.nodragRect.Contains(e.Location))
      {
        using (var workerStatus = new WorkerStatus(null, this, null))
        {
          workerStatus.Cursor = Cursors.WaitCursor;

          var args = new QueryStartDragEventArgs(e);
          this.OnQueryStartDrag(args);
          if (args.AllowedEffects != DragDropEffects.None)
          {
            // Cleared before DoDragDrop so the held-back press is not replayed to the base grid
            // after the drag; the base grid never sees this mouse-down, which keeps it from
            // changing the selection.
            this.delayedMouseDownEventArgs = null;

            this.DoDragDrop(args.DataObject, args.AllowedEffects);

            // The data object is disposed here only if it implements IDisposable; DoDragDrop
            // blocks until the drop finishes, so it is no longer in use.
            IDisposable dataObject = args.DataObject as IDisposable;
            if (dataObject != null)
            {
              dataObject.Dispose();
            }

            return;
          }
          else
          {
            // The handler declined the drag (AllowedEffects is None), so the held-back press is
            // forwarded now and the grid behaves as if it had been a normal click.
            this.RaiseDelayedMouseDown();
          }
        }
      }

      base.OnMouseMove(e);
    }

    /// <summary>
    /// Overrides C1FlexGrid.OnMouseUp() and checks if HeaderMouseUp needs to be triggered
    /// </summary>
    /// <param name="e">The MouseEventArgs.</param>
    [DebuggerNonUserCode]
    protected override void OnMouseUp(MouseEventArgs e)
    {
      // Releasing the button without moving far enough is a plain click: the held-back press is
      // delivered before the base handles the mouse-up, keeping the down/up order intact.
      this.RaiseDelayedMouseDown();
      this.CheckHeader(e);
      base.OnMouseUp(e);
    }

    /// <summary>
    /// Overrides C1FlexGrid.OnMouseLeave() and checks if HeaderMouseLeave needs to be triggered.
    /// </summary>
    /// <param name="e">EventArgs</param>
    [DebuggerNonUserCode]
    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);
      // Forgetting the hovered range on leave clears the hover highlight.
      this.lastRangeInfo = null;
      this.InvalidateHeader();
    }

    /// <summary>
    /// Overrides C1FlexGrid.SetDataEdit(), which gets called after OnSetupEditor and before OnValidateEdit();
    /// </summary>
    /// <param name="row">The row.</param>
    /// <param name="col">The col.</param>
    /// <param name="data">The data.</param>
    /// <param name="coerce">If true, the data will be converted as necessary to the type of the column.</param>
    /// <returns>
    /// false to suppress exceptions in C1FlexGrid.SetData()
    /// </returns>
    protected override bool SetDataEdit(int row, int col, object data, bool coerce)
    {
      // Returning true here skips the base store for columns whose converter can parse strings;
      // for these columns the value is written in OnValidateEdit through the property descriptor
      // instead.
      if (this.UseTypeConvertersInEditor && this.isBound && coerce)
      {
        TypeConverter converter = GetConverter(col);
        if (converter != null && converter.CanConvertFrom(typeof(string)))
        {
          return true;
        }
      }

      return base.SetDataEdit(row, col, data, coerce);
    }

    /// <summary>
    /// OnSetupEditor: base.OnSetupEditor(e) is called, then editor is filled with data using the TypeConverter of the bound property if <see cref="UseTypeConvertersInEditor"/> IsTrue
    /// </summary>
    /// <param name="e">RowColEventArgs</param>
    protected override void OnSetupEditor(RowColEventArgs e)
    {
      base.OnSetupEditor(e);

      if (this.editorErrorProvider != null)
      {
        // Clears an error left over from the previous edit before the editor is reused for a new
        // cell.
        this.editorErrorProvider.SetError(this.Editor, (string)null);
      }

      if (this.UseTypeConvertersInEditor)
      {
        try
        {
          TypeConverter converter = GetConverter(e.Col);
          if (converter != null && converter.CanConvertTo(typeof(string)))
          {
            TypeDescriptorContext context = this.contexts[e.Col];
            if (this.DataSource == null)
            {
              context.Instance = this.Rows[e.Row].UserData;
            }
            else
            {
              context.Instance = this.Rows[e.Row].DataSource;
            }
            // The editor starts with the property value formatted by the converter in the current
            // UI culture, not the grid's display text. Any failure is only traced, so the editor
            // keeps the text the base set up.
            this.Editor.Text = converter.ConvertToString(context, System.Globalization.CultureInfo.CurrentUICulture, this.propertyDescriptors[e.Col].GetValue(context.Instance));
          }
        }
        catch (Exception ex)
        {
          // The error is only traced, so a converter failure never stops the editor from opening.
          System.Diagnostics.Trace.TraceError("OnSetupEditor: " + ex);
        }
      }
    }

    /// <summary>
    /// OnValidateEdit: base.OnValidateEdit(e) is called after Editor.Text ist converted back to it's DataType
    /// </summary>
    /// <param name="e">ValidateEditEventArgs</param>
    protected override void OnValidateEdit(ValidateEditEventArgs e)
    {
      // Check-box cells are excluded because they have no editor text to parse.
      if (this.UseTypeConvertersInEditor && e.Checkbox == CheckEnum.None)
      {
        TypeConverter converter = GetConverter(e.Col);
        if (converter != null && converter.CanConvertFrom(typeof(string)))
        {
          try
          {
            TypeDescriptorContext context = this.contexts[e.Col];
            if (this.DataSource == null)
            {
              context.Instance = this.Rows[e.Row].UserData;
            }
            else
            {
              context.Instance = this.Rows[e.Row].DataSource;
            }
            object data = converter.ConvertFrom(context, System.Globalization.CultureInfo.CurrentUICulture, this.Editor.Text);

            // The parsed value is written directly to the bound property; the base validation is
            // not called for this path.
            this.propertyDescriptors[e.Col].SetValue(context.Instance, data);
          }
          catch (TargetInvocationException ex)
          {
            if (this.editorErrorProvider != null)
            {
              this.editorErrorProvider.SetError(this.Editor, ex.InnerException.Message);
            }
            e.Cancel = true;
          }
          catch (Exception ex)
          {
            if (this.editorErrorProvider != null)
            {
              this.editorErrorProvider.SetError(this.Editor, ex.Message);
            }
            e.Cancel = true;
          }
        }
        else
        {
          base.OnValidateEdit(e);
        }
      }
      else
      {
        base.OnValidateEdit(e);
      }
    }

    /// <summary>
    /// Handles OnKeyDown for Alt+Down to start edit and open up combo box
    /// </summary>
    /// <param name="e">The KeyEventArgs.KeyEventArgs.</param>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      if (e.Modifiers == Keys.Alt && e.KeyCode == Keys.Down)
      {
        int row = this.Row;
        int col = this.Col;
        RowColEventArgs args = new RowColEventArgs(row, col);
        // Alt+Down opens the editor only for cells with a DataMap or a drop-down list; a ComboList
        // containing "..." is a button list and is skipped. BeforeEdit and StartEdit handlers can
        // still cancel.
        this.OnBeforeEdit(args);

        if (!args.Cancel)
        {
          CellStyle cs = this.GetCellStyleDisplay(row, col);
          if (cs != null)
          {
            // don't spin the cells with ...
            if (cs.DataMap != null || !string.IsNullOrEmpty(cs.ComboList) && cs.ComboList.IndexOf("...") == -1)
            {
              e.Handled = true;
              this.OnStartEdit(args);
              if (!args.Cancel)
              {
                this.StartEditing();
              }
            }
          }
        }
      }
      base.OnKeyDown(e);
    }

    /// <summary>
    /// Unregisters from ToolStripManager.Renderer if disposing is true
    /// </summary>
    /// <param name="disposing"></param>
    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);

      if (disposing)
      {
        // A new delegate instance is enough to remove the handler, because delegates with the same
        // target and method compare equal.
        ToolStripManager.RendererChanged -= new EventHandler(this.ToolStripManager_RendererChanged);
      }
    }

    #endregion virtual/override methods

    #region WndProc overrides

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerNonUserCode]
    protected override void WndProc(ref Message m)
    {
      int msg = m.Msg;
      if (msg == Win32.WM_MOUSEWHEEL)
      {
        // The wheel message is unpacked by hand and OnMouseWheel is raised directly instead of
        // passing the message to the base window procedure. Truncating to int keeps the low 32
        // bits on 64-bit processes, where WParam and LParam are pointer-sized.
        int wParam = unchecked((int)m.WParam.ToInt64());
        int lParam = unchecked((int)m.LParam.ToInt64());
        // The high word of wParam is the signed wheel delta; the cast to short restores the sign,
        // e.g. 0xFF88 becomes -120 for one notch toward the user.
        int delta = unchecked((short)((wParam >> 16) & 0xffff));

        // The low and high words of lParam hold the sign-extended screen position, which is
        // converted to client coordinates before being passed on.
        int x = unchecked((short)(lParam & 0xffff));
        int y = unchecked((short)((lParam >> 0x10) & 0xffff));
        Point clientPoint = this.PointToClient(new Point(x, y));
        MouseEventArgs e = new MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, clientPoint.X, clientPoint.Y, delta);
        this.OnMouseWheel(e);
      }
      else
      {
        base.WndProc(ref m);
      }
    }

    #endregion WndProc overrides
    #endregion protected methods, operators, and event handlers

    #region private methods, operators, and event handlers

    /// <summary>
    /// if RenderMode is not Professional CheckHeader returns; otherwise it is checked if MouseDown or MouseUp happened while hovering a column header
    /// </summary>
    /// <param name="e">MouseEventArgs</param>
    [DebuggerNonUserCode]
    private void CheckHeader(MouseEventArgs e)
    {
      if (this.renderMode == RenderModes.Professional)
      {
        ProfessionalFlexGrid.RangeInfo currentRangeInfo = this.GetRangeInfo(e);
        // Headers are repainted only when the hovered range or the left-button state changes,
        // which avoids a repaint on every mouse move.
        if (!currentRangeInfo.Equals(this.lastRangeInfo))
        {
          this.lastRangeInfo = currentRangeInfo;
          this.InvalidateHeader();
        }
      }
    }

    /// <summary>
    /// Gets the ProfessionalColorTable of the current ToolStripManager renderer;
    /// if it is a VallaliaColorTable, its colors are used for the empty area, the alternate rows and the header
    /// </summary>
    [DebuggerNonUserCode]
    private void InitColors()
    {
      // Any renderer that is not a ToolStripProfessionalRenderer falls back to a fresh
      // ProfessionalColorTable, so colorTable is never null after this call.
      var toolStripProfessionalRenderer = ToolStripManager.Renderer as ToolStripProfessionalRenderer;
      if (toolStripProfessionalRenderer != null)
      {
        this.colorTable = toolStripProfessionalRenderer.ColorTable;
      }
      else
      {
        // Standard renderer; not ToolStripProfessionalRenderer... 
        // find out which theme Windows colors are using as default
        this.colorTable = new ProfessionalColorTable();
      }

      this.vallaliaColorTable = this.colorTable as VallaliaColorTable;
      if (this.vallaliaColorTable != null)
      {
        // The empty-area colour is left alone when it is one of the two system defaults, so only a
        // previously customised empty area follows the theme.
        if (this.Styles.EmptyArea.BackColor != SystemColors.Window && this.Styles.EmptyArea.BackColor != SystemColors.AppWorkspace)
          this.Styles.EmptyArea.BackColor = this.vallaliaColorTable.FlexGridEmptyArea;

        if (this.Styles.Alternate.BackColor != this.Styles.Normal.BackColor)
          this.Styles.Alternate.BackColor = this.vallaliaColorTable.FlexGridAlternate;
      }

      this.InvalidateHeader();
    }

    /// <summary>
    /// Gets the information (RangeInfo) for the MouseEventArgs bounds
    /// </summary>
    /// <param name="e">MouseEventArgs</param>
    /// <returns>RangeInfo</returns>
    [DebuggerNonUserCode]
    private RangeInfo GetRangeInfo(MouseEventArgs e)
    {
      // The hit test uses the current pointer position, not e.Location.
      var hti = this.HitTest();
      return new RangeInfo(this.GetMergedRange(hti.Row, hti.Column), (e.Button & MouseButtons.Left) == MouseButtons.Left);
    }

    /// <summary>
    /// Invalidates all the columns and forces owner drawing the header cells.
    /// </summary>
    [DebuggerNonUserCode]
    private void InvalidateHeader()
    {
      // Invalidates every header row across all columns; when Rows.Fixed is 0 the last row index
      // is -1.
      this.Invalidate(0, 0, this.Rows.Fixed - 1, this.Cols.Count - 1);
    }

    /// <summary>
    /// Builds the converter, context and property descriptor caches lazily, one slot per column,
    /// the first time any column is asked for. The caches are reset to null whenever the binding
    /// context or column info changes, so the arrays always match the column count of the last
    /// build.
    /// </summary>
    private TypeConverter GetConverter(int col)
    {
      if (this.converters == null)
      {
        this.converters = new TypeConverter[this.Cols.Count];
        this.contexts = new TypeDescriptorContext[this.Cols.Count];
        this.propertyDescriptors = new PropertyDescriptor[this.Cols.Count];

        PropertyDescriptorCollection properties = System.Windows.Forms.ListBindingHelper.GetListItemProperties(this.DataSource, this.DataMember, null);
        for (int i = 0; i < this.Cols.Count; i++)
        {
          // Columns are matched to bound properties by column name, case-sensitive; columns
          // without a matching property keep null in all three arrays.
          PropertyDescriptor prop = this.propertyDescriptors[i] = properties.Find(this.Cols[i].Name, false);
          if (prop != null)
          {
            var att = prop.Attributes[typeof(System.ComponentModel.TypeConverterAttribute)] as TypeConverterAttribute;
            // A property whose TypeConverter attribute is the default one gets no converter, so
            // the grid's own formatting is used for it; only an explicitly assigned converter that
            // can produce strings is cached.
            if (att.IsDefaultAttribute() || TypeConverterAttribute.Default.Equals(att))
            {
              this.converters[i] = null;
            }
            else
            {
              TypeConverter converter;
              if ((converter = prop.Converter) != null && converter.CanConvertTo(typeof(string)))
              {
                this.converters[i] = converter;
              }
              else
              {
                this.converters[i] = null;
              }
            }
            if (this.converters[i] != null)
            {
              // A context is created only where a converter was cached. The callers index contexts
              // and propertyDescriptors only after GetConverter returned non-null for that column,
              // which keeps them from reading a null slot. Read-only properties and columns
              // without AllowEditing make OnComponentChanging return false.
              this.contexts[i] = new TypeDescriptorContext(this.Container, prop, prop.IsReadOnly || !this.Cols[i].AllowEditing);
            }
          }
        }
      }
      // A column index beyond the cached length, e.g. a column added after the cache was built but
      // before it was reset, yields null rather than an out-of-range exception.
      if (col < this.converters.Length)
      {
        return this.converters[col];
      }
      return null;
    }

    private void ToolStripManager_RendererChanged(object sender, EventArgs e)
    {
      this.InitColors();
    }

    /// <summary>
    /// Replays the mouse-down that was held back in OnMouseDown to the base grid exactly once: the
    /// field is cleared before the call so a re-entrant call cannot replay it twice. Returns true
    /// only when a held-back event was actually forwarded.
    /// </summary>
    private bool RaiseDelayedMouseDown()
    {
      MouseEventArgs mouseEventArgs = this.delayedMouseDownEventArgs;
      this.delayedMouseDownEventArgs = null;
      if (mouseEventArgs != null)
      {
        base.OnMouseDown(mouseEventArgs);
        return true;
      }

      return false;
    }

    /// <summary>
    /// The designer serialises Cursor only when it differs from the default arrow.
    /// </summary>
    private bool ShouldSerializeCursor()
    {
      return this.Cursor != null && this.Cursor != Cursors.Default;
    }

    #endregion private methods, operators, and event handlers

    #region inner classes, structs,  and enums
    private class RangeInfo : IEquatable<RangeInfo>
    {
      private bool mouseDown;
      private CellRange range;

      internal RangeInfo(CellRange range, bool mouseDown)
      {
        this.range = range;
        this.mouseDown = mouseDown;
      }

      public bool MouseDown
      {
        get { return this.mouseDown; }
      }

      public CellRange Range
      {
        get { return this.range; }
      }

      /// <summary>
      /// Two infos are equal only when the button state and all four range bounds match; null never
      /// equals.
      /// </summary>
      public bool Equals(RangeInfo other)
      {
        return other != null && this.mouseDown == other.mouseDown && this.range.r1 == other.range.r1 && this.range.r2 == other.range.r2 && this.range.c1 == other.range.c1 && this.range.c2 == other.range.c2;
      }
    }

    /// <summary>
    /// TypeDescriptorContext
    /// </summary>
    [DebuggerDisplay("{PropertyDescriptor.Name}")]
    sealed class TypeDescriptorContext : ITypeDescriptorContext, IServiceProvider
    {
      private readonly bool isReadOnly;

      internal TypeDescriptorContext(IContainer container, PropertyDescriptor propertyDescriptor, bool isReadOnly)
      {
        this.Container = container;
        this.PropertyDescriptor = propertyDescriptor;
        this.isReadOnly = isReadOnly;
      }

      public IContainer Container { get; private set; }

      public PropertyDescriptor PropertyDescriptor { get; private set; }

      public object Instance { get; set; }

      public object GetService(Type serviceType)
      {
        // No services are offered to converters through this context.
        return null;
      }

      public void OnComponentChanged()
      {
      }

      /// <summary>
      /// Returning false tells a converter that the value must not be changed, for read-only
      /// properties or columns.
      /// </summary>
      public bool OnComponentChanging()
      {
        return !this.isReadOnly;
      }
    }
    #endregion inner classes, structs,  and enums
  }
}
#pragma warning restore 1591
