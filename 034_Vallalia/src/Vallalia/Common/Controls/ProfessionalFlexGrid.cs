/*
 * Extends the C1FlexGrid with a gradient-painted header, its own sort glyph, a drag start that
 * waits for the mouse to move, and display and editing of bound properties through their type
 * converters. Mouse events call CheckHeader, which records the header range under the pointer in
 * lastRangeInfo. OnOwnerDrawCell reads that range, and colors from a ProfessionalColorTable that
 * is reloaded whenever the ToolStrip renderer or the theme changes. In Advanced drag mode, a press
 * on a selected cell is held in delayedMouseDownEventArgs; moving past the drag rectangle raises
 * QueryStartDrag, and other paths hand the held press to the base grid. GetConverter builds
 * per-column arrays on first use; they are dropped when the data source or binding context changes
 * and are shared by GetDataDisplay, OnSetupEditor and OnValidateEdit.
 */
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using C1.Win.C1FlexGrid.Util.BaseControls;
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;


namespace Vallalia.Common.Controls
{
	[Docking(DockingBehavior.Ask)]
	[ToolboxBitmap(typeof(C1FlexGrid), "C1FlexGrid.png")]
	[LicenseProvider(typeof(LicenseProvider))]
	[DesignerCategory("Code")]
	[Description("C1FlexGrid mit Schnickschnack-Header")]
	public class ProfessionalFlexGrid : C1FlexGrid
	{
		/// <summary>
		/// Characters that FilterExcelSheelName drops from a proposed sheet name.
		/// </summary>
		static readonly char[] invalidSheetNameChars = new char[] { ':', '*', '?', '\\', '/', '[', ']' };
		/// <summary>
		/// Upper bound on the length of the name FilterExcelSheelName returns.
		/// </summary>
		const int maxSheetNameLength = 31;

		/// <summary>
		/// Per-instance key under which QueryStartDrag handlers are stored in the Events list.
		/// </summary>
		readonly object queryStartDragEvent;
		/// <summary>
		/// A mouse-down held back from the base grid. It is non-null only from a press on a
		/// selected cell until a drag starts or the press is replayed.
		/// </summary>
		MouseEventArgs delayedMouseDownEventArgs;
		/// <summary>
		/// A rectangle of SystemInformation.DragSize centered on the held press. A drag is only
		/// considered once the pointer leaves it.
		/// </summary>
		Rectangle nodragRect;
		/// <summary>
		/// The DragMode value set on this class; the base grid receives a mapped value instead.
		/// </summary>
		DragMode dragMode;
		DrawModeEnum drawMode;
		RenderModes renderMode;
		/// <summary>
		/// Merged header range under the mouse and whether the left button is down; null after the
		/// mouse leaves the control.
		/// </summary>
		RangeInfo lastRangeInfo;
		ProfessionalColorTable colorTable;
		VallaliaColorTable vallaliaColorTable;
		/// <summary>
		/// Arrays indexed by column, filled together by GetConverter; converters being null means
		/// all of them must be rebuilt.
		/// </summary>
		TypeConverter[] converters;
		TypeDescriptorContext[] contexts;
		PropertyDescriptor[] propertyDescriptors;

		/// <summary>
		/// Set from DataSource != null whenever the binding context or data source changes.
		/// </summary>
		bool isBound;
		bool usePropertyTypeConverters;
		bool useTypeConvertersInEditor;
		bool reselectWithRightMouse;
		/// <summary>
		/// Nesting depth of BeginInit/EndInit calls; Initializing is true while it is above zero.
		/// </summary>
		int initCounter;
		static readonly Bitmap ascendingGlyph;
		static readonly Bitmap descendingGlyph;
		SortGlyphType sortGlyphType;
		/// <summary>
		/// The ShowSort value that was requested; it can differ from base.ShowSort when this class
		/// draws the glyph itself.
		/// </summary>
		bool showSort;

		ErrorProvider editorErrorProvider;
		bool useVallaliaColors;

		///<summary>Eine für Drag&Drop erweiterete und individuell drawbare 
		///Tabelle.</summary>
		public ProfessionalFlexGrid()
		{
			// Setting Professional here also switches DrawMode to OwnerDraw, which the header
			// painting needs.
			RenderMode = RenderModes.Professional;
			this.BorderStyle = BorderStyleEnum.XpThemes;
			this.queryStartDragEvent = new object();
			// This is a static event, so the handler is removed in Dispose; otherwise the event
			// would keep the grid reachable.
			ToolStripManager.RendererChanged += ToolStripManager_RendererChanged;

			InitColors();
			// Starts from the base grid's default so that ShowSort reports the same initial value.
			showSort = base.ShowSort;
			sortGlyphType = SortGlyphType.Top;
		}

		/// <summary>
		/// Decodes the two embedded base64 images once for all grids. Each is copied into a new
		/// Bitmap so the stream and the decoded image can be disposed right away.
		/// </summary>
		static ProfessionalFlexGrid()
		{
			using (var stream = new MemoryStream(Convert.FromBase64String(
				"iVBORw0KGgoAAAANSUhEUgAAAAYAAAADCAYAAACwAX77AAAAHUlEQVQI12NgQIADDAwMDgxoACYIwwyMUMEGdJUAj6QDwuDjHOMAAAAASUVORK5CYII=")))
			{
				using (var image = Image.FromStream(stream))
					ascendingGlyph = new Bitmap(image);
			}
			using (var stream = new MemoryStream(Convert.FromBase64String(
				"iVBORw0KGgoAAAANSUhEUgAAAAYAAAADCAYAAACwAX77AAAAH0lEQVQI12NkYGA4wIAG/v//D2c7wPD///8xFKIIAgCRxQw5kSp5vwAAAABJRU5ErkJggg==")))
			{
				using (var image = Image.FromStream(stream))
					descendingGlyph = new Bitmap(image);
			}
		}

		///<summary>This event is raised when the user initiates a drag and drop operation with the mouse
		///(<see cref="DragMode"/> = Advanced).</summary>
		[Category("DragDrop"), Description("Wird ausgelöst, wenn DragMode Advanced ist um eine Drag&Drop Operation zu starten.")]
		public event EventHandler<QueryStartDragEventArgs> QueryStartDrag
		{
			// OnMouseDown checks this key for a non-null entry, so Advanced dragging only starts
			// when at least one handler is attached.
			add { Events.AddHandler(queryStartDragEvent, value); }
			remove { Events.RemoveHandler(queryStartDragEvent, value); }
		}

		/// <summary>
		/// Overridden so the designer's default matches the XpThemes value set in the constructor.
		/// </summary>
		[DefaultValue(BorderStyleEnum.XpThemes)]
		[DebuggerNonUserCode()]
		public override BorderStyleEnum BorderStyle
		{
			[DebuggerStepThrough()]
			get { return base.BorderStyle; }
			set { base.BorderStyle = value; }
		}

		///<summary>The render mode of the fixed rows.</summary>
		[DefaultValue(RenderModes.Professional), Description("Gibt an, wie die fixed rows gezeichnet werden.")]
		[Category("Appearance"), RefreshProperties(RefreshProperties.Repaint)]
		public virtual RenderModes RenderMode
		{
			get { return renderMode; }
			set
			{
				// Choosing Professional forces owner drawing. Choosing Standard leaves DrawMode as
				// it is.
				renderMode = value;
				if (value == RenderModes.Professional)
				{
					DrawMode = DrawModeEnum.OwnerDraw;
				}
			}
		}

		[Category("Behavior"), RefreshProperties(RefreshProperties.Repaint)]
		public virtual DrawModeEnum DrawMode
		{
			get { return base.DrawMode; }
			set
			{
				// Any mode other than OwnerDraw drops the professional header back to Standard and
				// repaints, because that header can only be painted while owner drawing.
				drawMode = value;
				base.DrawMode = value;
				if (value != DrawModeEnum.OwnerDraw)
				{
					renderMode = RenderModes.Standard;
					Invalidate();
				}
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public DrawModeEnum DefaultDrawMode => renderMode == RenderModes.Professional ? DrawModeEnum.OwnerDraw : DrawModeEnum.Normal;

		///<summary>Gets or sets a value that determines if the user can drag data from the control. Use
		///Advanced with QueryStartDrag event.</summary>
		[DefaultValue(Vallalia.Common.Controls.DragMode.Manual), Description("Gets or sets a value that determines if the user can drag data from the control. Use Advanced with QueryStartDrag event.")]
		[Category("Behavior")]
		public new DragMode DragMode
		{
			get { return dragMode; }
			set
			{
				// Advanced maps to the base grid's Manual mode because this class starts the drag
				// itself in its mouse handlers. An unknown value throws before the field changes.
				base.DragMode = value switch
				{
					DragMode.Manual => DragModeEnum.Manual,
					DragMode.Automatic => DragModeEnum.Automatic,
					DragMode.Advanced => DragModeEnum.Manual,
					_ => throw new InvalidEnumArgumentException(nameof(value), (int)value, typeof(DragMode)),
				};
				dragMode = value;
			}
		}

		[DefaultValue(true), Category("Appearance")]
		[Description("Gibt an, ob in den Spaltenüberschriften die Sortierung dargestellt werden soll.")]
		public bool ShowSort
		{
			get { return showSort; }
			set
			{
				// The base grid only shows its own sort indicator when SortGlyphType is Default.
				// With Top, the base flag stays off and OnOwnerDrawCell paints the glyph instead.
				if (showSort != value)
				{
					showSort = value;
					if (sortGlyphType == SortGlyphType.Default)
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

		[DefaultValue(SortGlyphType.Top), Category("Appearance")]
		[Description("Gibt an, welches Glyph gezeichnet werden soll, wenn ShowSort true ist.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual SortGlyphType SortGlyphType
		{
			get { return sortGlyphType; }
			set
			{
				// Example: with ShowSort true, switching from Top to Default turns the base
				// indicator on. Switching to Default with ShowSort false leaves base.ShowSort
				// unchanged. An unknown value throws and the field keeps its old value.
				if (value != sortGlyphType)
				{
					switch (value)
					{
						case SortGlyphType.Default:
							if (showSort)
								base.ShowSort = true;
							break;
						case SortGlyphType.Top:
							base.ShowSort = false;
							break;
						default:
							throw new InvalidEnumArgumentException(nameof(value), (int)value, typeof(SortGlyphType));
					}
					sortGlyphType = value;
				}
			}
		}

		[Category("Appearance"), DefaultValue(false), RefreshProperties(RefreshProperties.Repaint)]
		[Description("Gibt an, ob für die EmptyArea und Alternate Styles die entsprechende Einträge aus VallaliaColorTable verwendet werden sollen.")]
		public bool UseVallaliaColors
		{
			get { return useVallaliaColors; }
			set
			{
				// During initialization the colors are applied later in EndInit. Setting false
				// does not restore the previous colors.
				useVallaliaColors = value;
				if (value && !Initializing)
					ApplyVallaliaColors();
			}
		}

		/// <summary>
		/// Resolves the column name to its index; an unknown name throws ArgumentException.
		/// </summary>
		public void AutoSizeCol(string colName, int extraSpace = 4)
		{
			Column col = this.Cols[colName];
			if (col == null)
				throw new ArgumentException("Eine Spalte mit dem Namen '" + colName + "' wurde nicht gefunden.", nameof(colName));
			AutoSizeCol(col.Index, extraSpace);
		}

		public void AutoSizeCols(string leftCol, string rightCol, int extraSpace)
		{
			Column col1 = this.Cols[leftCol];
			if (col1 == null)
				throw new ArgumentException("Eine Spalte mit dem Namen '" + leftCol + "' wurde nicht gefunden.", nameof(leftCol));
			Column col2 = this.Cols[rightCol];
			if (col2 == null)
				throw new ArgumentException("Eine Spalte mit dem Namen '" + rightCol + "' wurde nicht gefunden.", nameof(rightCol));
			AutoSizeCols(col1.Index, col2.Index, extraSpace);
		}

		public void AutoSizeCols(string leftCol, string rightCol, bool ignoreFixedRows, bool ignoreFixedSizeCols, int extraSpace = 0, AutoSizeFlags flags = AutoSizeFlags.None)
		{
			Column col1 = this.Cols[leftCol];
			if (col1 == null)
				throw new ArgumentException("Eine Spalte mit dem Namen '" + leftCol + "' wurde nicht gefunden.", nameof(leftCol));
			Column col2 = this.Cols[rightCol];
			if (col2 == null)
				throw new ArgumentException("Eine Spalte mit dem Namen '" + rightCol + "' wurde nicht gefunden.", nameof(rightCol));
			AutoSizeCols(col1.Index, col2.Index, ignoreFixedRows, ignoreFixedSizeCols, extraSpace, flags);
		}

		/// <summary>
		/// Returns early when no rows are left to measure; for example, with one fixed row,
		/// Rows.Count 1 and ignoreFixedRows true, nothing is sized.
		/// </summary>
		public void AutoSizeCols(int leftCol, int rightCol, bool ignoreFixedRows, bool ignoreFixedSizeCols, int extraSpace = 0, AutoSizeFlags flags = AutoSizeFlags.None)
		{
			if (Rows.Count <= (ignoreFixedRows ? Rows.Fixed : 0))
				return;
			int topRow = ignoreFixedRows ? Rows.Fixed : 0;
			int bottomRow = Rows.Count - 1;
			// In this branch only columns with AllowResizing are sized, one at a time. Hidden
			// columns are skipped only when IgnoreHidden is set, and rightCol is clamped to the
			// last column. Redraw is suspended and turned back on only if it was on before.
			if (ignoreFixedSizeCols)
			{
				bool redraw = Redraw;
				if (redraw)
				{
					Redraw = false;
				}
				int maxWidth = -1;
				for (int col = leftCol; col <= Math.Min(rightCol, Cols.Count - 1); col++)
				{
					Column colInfo = Cols[col];
					if (colInfo.AllowResizing)
					{
						if (colInfo.Visible || (flags & AutoSizeFlags.IgnoreHidden) != AutoSizeFlags.IgnoreHidden)
						{
							AutoSizeCols(topRow, col, bottomRow, col, extraSpace, flags);
							if (colInfo.Width > maxWidth)
								maxWidth = colInfo.Width;
						}
					}
				}
				// Set all resizable columns to the width of the widest one
				if (maxWidth > -1 && (flags & AutoSizeFlags.SameSize) == AutoSizeFlags.SameSize)
				{
					// Example: resizable columns measured at 60 and 90 both end up 90 wide.
					for (int col = leftCol; col <= Math.Min(rightCol, Cols.Count - 1); col++)
					{
						Column colInfo = Cols[col];
						if (colInfo.AllowResizing)
						{
							colInfo.Width = maxWidth;
						}
					}
				}
				if (redraw)
				{
					Redraw = true;
				}
			}
			else
			{
				// Sizes the whole block in one call, non-resizable columns included.
				AutoSizeCols(topRow, leftCol, bottomRow, rightCol, extraSpace, flags);
			}
		}

		/// <summary>
		/// Takes its colors from VallaliaColorTable's static members, whatever renderer is
		/// currently active.
		/// </summary>
		public void ApplyVallaliaColors()
		{
			Styles.EmptyArea.BackColor = VallaliaColorTable.GridEmptyArea;
			Styles.Alternate.BackColor = VallaliaColorTable.GridAlternate;
		}

		public override void BeginInit()
		{
			// Counts nesting so that only the outermost EndInit performs the deferred work.
			initCounter++;
			base.BeginInit();
		}

		public override void EndInit()
		{
			initCounter--;
			// Once initialization is complete, turns the base indicator off again when this class
			// draws the glyph, whatever order the properties were assigned in during
			// initialization.
			if (!Initializing && showSort && sortGlyphType != SortGlyphType.Default)
			{
				base.ShowSort = false;
			}
			base.EndInit();
			// Applied after base.EndInit so the styles loaded during initialization are
			// overwritten.
			if (!Initializing && UseVallaliaColors)
				ApplyVallaliaColors();
		}

		///<summary>True, wenn der container des controls noch nicht initialisiert wurde.</summary>
		[Browsable(false)]
		public bool Initializing => initCounter > 0;

		#region GetDataDisplay
		[EditorBrowsable(EditorBrowsableState.Advanced), DebuggerNonUserCode()]
		public override string GetDataDisplay(int row, int col, out Image img, out CheckEnum chk)
		{
			// Starts from the base text and replaces it only for bound, non-fixed rows. Null
			// becomes an empty text and strings pass through unchanged; other values go through
			// the column's converter when one exists, and without one the base text is kept.
			string value = base.GetDataDisplay(row, col, out img, out chk);
			if (DesignMode)
			{
				return value;
			}
			if (isBound && usePropertyTypeConverters)
			{
				if (row > Rows.Fixed - 1)
				{
					object data = GetData(row, col);
					if (data == null)
					{
						value = string.Empty;
					}
					else if (data is string _data)
					{
						value = _data;
					}
					else
					{
						TypeConverter converter = GetConverter(col);
						if (converter != null)
						{
							TypeDescriptorContext typeDescriptorContext = contexts[col];
							// The context is shared by every row of the column, so Instance is set
							// to this row's bound object, or to UserData when unbound, just before
							// each conversion.
							typeDescriptorContext.Instance = DataSource != null ? Rows[row].DataSource : ((RowCol)Rows[row]).UserData;
							value = converter.ConvertToString(typeDescriptorContext, data);

						}
					}
				}
			}
			return value;
		}
		#endregion
		#region UsePropertyTypeConverters
		[Category("Behavior")]
		[Description("Gibt an, ob die TypeConverter der gebundenen Eigenschaften verwendet werden sollen.")]
		[DefaultValue(false), DebuggerNonUserCode()]
		public bool UsePropertyTypeConverters
		{
			get { return usePropertyTypeConverters; }
			set { usePropertyTypeConverters = value; }
		}
		#endregion
		#region UseTypeConvertersInEdit
		[Category("Behavior")]
		[Description("Gibt an, ob die TypeConverter der gebundenen Eigenschaften im Editiermodus verwendet werden sollen. Es ist empfhelenswert, EditorErrorProvider ebenfalls zu setzen.")]
		[DefaultValue(false), DebuggerNonUserCode()]
		public virtual bool UseTypeConvertersInEditor
		{
			get { return useTypeConvertersInEditor; }
			set { useTypeConvertersInEditor = value; }
		}
		#endregion
		#region EditorErrorProvider
		[Category("Behavior")]
		[Description("Ein ErrorProvider, mit der im Edit-Modus Eingabefehler angezeigt werden, wenn UseTypeConvertersInEdit true ist.")]
		[DefaultValue(null)]
		public ErrorProvider EditorErrorProvider
		{
			get { return editorErrorProvider; }
			set { editorErrorProvider = value; }
		}
		#endregion
		#region ReselectWithRightMouse
		[Category("Behavior")]
		[Description("Gibt an, ob mit der rechten Maustaste die Selektion neu gesetzt wird, falls nur eine Zeile markiert ist.")]
		[DefaultValue(false), DebuggerNonUserCode()]
		public bool ReselectWithRightMouse
		{
			get { return reselectWithRightMouse; }
			set { reselectWithRightMouse = value; }
		}
		#endregion

		/// <summary>
		/// Raises CursorChanged as well, because the Cursor getter falls back to the parent's
		/// cursor.
		/// </summary>
		protected override void OnParentCursorChanged(EventArgs e)
		{
			base.OnParentCursorChanged(e);
			OnCursorChanged(e);
		}

		[DebuggerNonUserCode()]
		public override Cursor Cursor
		{
			[DebuggerStepThrough()]
			get
			{
				// Lookup order: own cursor, then the parent's, then an ambient cursor from the
				// site, then DefaultCursor.
				Cursor localCursor = base.Cursor;
				Cursor defaultCursor = DefaultCursor;
				if (localCursor != defaultCursor)
				{
					return localCursor;
				}
				if (Parent != null)
				{
					return Parent.Cursor;
				}
				if (Site != null)
				{
					AmbientProperties ambient = (AmbientProperties)Site.GetService(typeof(AmbientProperties));
					if (ambient != null && ambient.Cursor != null)
					{
						return ambient.Cursor;
					}
				}
				return defaultCursor;
			}
			[DebuggerStepThrough()]
			set
			{
				// Assigning the default cursor resets the local one, so the getter inherits again
				// instead of storing the default.
				if (value == DefaultCursor)
				{
					ResetCursor();
					value = null;
				}

				if (value != base.Cursor)
				{
					base.Cursor = value;
				}
			}
		}

		public static void DrawSortGlyp(Graphics graphics, Rectangle cellRectangle, bool descending)
		{
			if (graphics == null)
				throw new ArgumentNullException(nameof(graphics));
			// Centers the glyph between one-pixel borders: for a cell at Left 0 and Width 40 with
			// a glyph w pixels wide, posX = 1 + (38 - w) / 2. The glyph is placed one pixel below
			// the top.
			int posX = cellRectangle.Left + 1 + (cellRectangle.Width - 2 - ascendingGlyph.Width) / 2;
			graphics.DrawImageUnscaled(descending ? descendingGlyph : ascendingGlyph, posX, cellRectangle.Top + 1);
		}

		///<summary>Filtert einen vorgeschlagenen Sheetnamen. Wird kein Name vorgeschlagen, wird null zurückgegeben.</summary>
		public static string FilterExcelSheelName(string proposedName)
		{
			// Null or empty input gives null. Otherwise invalid characters are removed and the
			// result is cut at 31 characters: "a/b:c" becomes "abc", and input made only of
			// invalid characters becomes an empty string.
			if (string.IsNullOrEmpty(proposedName))
				return null;
			StringBuilder stringBuilder = new StringBuilder(maxSheetNameLength);
			foreach (char c in proposedName)
			{
				if (Array.IndexOf(invalidSheetNameChars, c) > -1) continue;
				stringBuilder.Append(c);
				if (stringBuilder.Length >= maxSheetNameLength)
					break;
			}
			return stringBuilder.ToString();
		}

		protected virtual void OnQueryStartDrag(QueryStartDragEventArgs e)
		{
			((EventHandler<QueryStartDragEventArgs>)Events[queryStartDragEvent])?.Invoke(this, e);
		}

		#region OnBindingContextChanged
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode()]
		protected override void OnBindingContextChanged(EventArgs e)
		{
			// Drops the converter cache so the next GetConverter call rebuilds it for the new
			// binding.
			converters = null;
			isBound = DataSource != null;
			base.OnBindingContextChanged(e);
		}
		#endregion
		#region OnGridChanged
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode()]
		protected override void OnGridChanged(object sender, GridChangedEventArgs e)
		{
			// Only a data source change invalidates the cache; other grid changes leave it in
			// place.
			if (e != null && e.GridChangedType == GridChangedTypeEnum.DataSource)
			{
				converters = null;
				isBound = DataSource != null;
			}
			base.OnGridChanged(sender, e);
		}
		#endregion
		[DebuggerNonUserCode()]
		protected override Size DefaultSize => new Size(250, 80);

		#region OnThemeChanged, OnOwnerDrawCell
		[DebuggerNonUserCode()]
		protected override void OnThemeChanged()
		{
			base.OnThemeChanged();
			// Colors are reloaded because the theme change can alter the renderer's color table.
			InitColors();
		}

		[DebuggerNonUserCode()]
		protected override void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
			// Only fixed header rows are painted here, and not during measuring passes; every
			// other cell goes straight to the base grid.
			if (e != null && renderMode == RenderModes.Professional && e.Row < Rows.Fixed && !e.Measuring)
			{
				Color topGradient, middleGradient, bottomGradient;
				CellRange range = GetMergedRange(e.Row, e.Col);
				if (lastRangeInfo != null && range.Equals(lastRangeInfo.Range))
				{
					// A hovered, pressed cell uses the checked gradient with its ends swapped (End
					// at the top, Begin at the bottom) for a pressed look. A hovered cell uses the
					// hover colors, and all other cells use the normal header colors. The Vallalia
					// table is preferred whenever the renderer supplies one.
					if (lastRangeInfo.MouseDown)
					{
						topGradient = colorTable.ButtonCheckedGradientEnd;
						middleGradient = colorTable.ButtonCheckedGradientMiddle;
						bottomGradient = colorTable.ButtonCheckedGradientBegin;
					}
					else
					{
						if (vallaliaColorTable != null)
						{
							topGradient = vallaliaColorTable.FlexGridHeaderHoverGradientBegin;
							middleGradient = vallaliaColorTable.FlexGridHeaderHoverGradientMiddle;
							bottomGradient = vallaliaColorTable.FlexGridHeaderHoverGradientEnd;
						}
						else
						{
							topGradient = colorTable.ButtonSelectedGradientBegin;
							middleGradient = colorTable.ButtonSelectedGradientMiddle;
							bottomGradient = colorTable.ButtonSelectedGradientEnd;
						}
					}
				}
				else
				{
					if (vallaliaColorTable != null)
					{
						topGradient = vallaliaColorTable.FlexGridHeaderGradientBegin;
						middleGradient = vallaliaColorTable.FlexGridHeaderGradientMiddle;
						bottomGradient = vallaliaColorTable.FlexGridHeaderGradientEnd;
					}
					else
					{
						topGradient = colorTable.ToolStripGradientBegin;
						middleGradient = colorTable.ToolStripGradientMiddle;
						bottomGradient = colorTable.ToolStripGradientEnd;
					}
				}
				// Maps the colors to ones the device can show, which matters at low color depths.
				topGradient = e.Graphics.GetNearestColor(topGradient);
				middleGradient = e.Graphics.GetNearestColor(middleGradient);
				bottomGradient = e.Graphics.GetNearestColor(bottomGradient);
				Rectangle cellRect = e.Bounds;
				// Leaves the bottom pixel row for the border line drawn at cellRect.Bottom.
				cellRect.Height -= 1;
				// The three-stop blend, at positions 0, 0.5 and 1, replaces the brush's two-color
				// gradient so the middle color sits at half height.
				ColorBlend colorBlend = new ColorBlend(3)
				{
					Positions = new float[] { 0, 0.5f, 1 },
					Colors = new Color[] { topGradient, middleGradient, bottomGradient }
				};
				using (LinearGradientBrush b = new LinearGradientBrush(cellRect, topGradient, bottomGradient, LinearGradientMode.Vertical))
				{
					b.InterpolationColors = colorBlend;
					e.Graphics.FillRectangle(b, cellRect);
				}

				// A light line on the left edge and a dark line on the right edge separate
				// neighboring header cells.
				using (Pen p = new Pen(colorTable.SeparatorLight))
				{
					e.Graphics.DrawLine(p, e.Bounds.Left, e.Bounds.Top, e.Bounds.Left, e.Bounds.Bottom - 1);
				}
				using (Pen p = new Pen(colorTable.SeparatorDark))
				{
					e.Graphics.DrawLine(p, e.Bounds.Right - 1, e.Bounds.Top, e.Bounds.Right - 1, e.Bounds.Bottom - 1);
				}
				using (Pen p = new Pen(vallaliaColorTable != null ? vallaliaColorTable.FlexGridHeaderBorder : colorTable.ToolStripBorder))
				{
					e.Graphics.DrawLine(p, cellRect.Left, cellRect.Bottom, cellRect.Right - 1, cellRect.Bottom);
				}
				// The text is drawn over the gradient. The glyph follows only on the sort column,
				// only with Top style and only when the cell is at least 8 pixels wide.
				e.DrawCell(DrawCellFlags.Text);
				if (showSort && SortColumn != null && e.Col == SortColumn.Index && cellRect.Width >= 8 && sortGlyphType == SortGlyphType.Top)
				{
					bool descending = (SortColumn.Sort & SortFlags.Descending) != 0;
					DrawSortGlyp(e.Graphics, cellRect, descending);
				}
				// Stops the base grid from painting over the custom header.
				e.Handled = true;
			}
			base.OnOwnerDrawCell(e);
		}
		#endregion
		#region OnMouseDown, OnMouseMove, OnMouseUp, OnMouseLeave

		[DebuggerNonUserCode()]
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e != null)
			{
				// Updated before anything else so the header shows the pressed state at once.
				CheckHeader(e);
				if (reselectWithRightMouse)
				{
					if (e.Button == MouseButtons.Right)
					{
						int row = MouseRow;
						// A right click moves the current row only when a single row is selected
						// and the click lands on a different non-fixed row.
						if (row > Rows.Fixed - 1 && Row != row && RowSel == Row)
						{
							Row = row;
						}
					}
				}
			}
			// Any press still held from earlier is handed to the base grid first, so it is never
			// lost.
			RaiseDelayedMouseDown();
			if (DragMode == Vallalia.Common.Controls.DragMode.Advanced && e.Clicks == 1 && Events[queryStartDragEvent] != null)
			{
				bool selected;
				HitTestInfo hitTestInfo = HitTest(e.Location);
				// What counts as "selected" depends on the selection mode: cell modes test the
				// cell, column modes the column, and row or list modes the row.
				switch (SelectionMode)
				{
					case SelectionModeEnum.Default:
					case SelectionModeEnum.Cell:
					case SelectionModeEnum.CellRange:
						selected = Selection.Contains(hitTestInfo.Row, hitTestInfo.Column);
						break;
					case SelectionModeEnum.Column:
					case SelectionModeEnum.ColumnRange:
						selected = Selection.ContainsCol(hitTestInfo.Column);
						break;
					case SelectionModeEnum.Row:
					case SelectionModeEnum.RowRange:
					case SelectionModeEnum.ListBox:
						selected = Selection.ContainsRow(hitTestInfo.Row);
						break;
					default:
						selected = false;
						break;
				}

				if (selected)
				{
					// The press is kept from the base grid so that the selection stays in place
					// while the user may start a drag.
					delayedMouseDownEventArgs = e;
					Size dragSize = SystemInformation.DragSize;
					nodragRect = new Rectangle(e.Location, dragSize);
					nodragRect.Offset(-dragSize.Width / 2, -dragSize.Height / 2);
					return;
				}
			}

			base.OnMouseDown(e);
		}

		[DebuggerNonUserCode()]
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (e != null)
				CheckHeader(e);
			// Acts only while a button is still held and the pointer has left nodragRect.
			if (delayedMouseDownEventArgs != null && e.Button != MouseButtons.None)
			{
				if (!nodragRect.Contains(e.Location))
				{
					// Handlers run under a wait cursor because building the data object may take
					// time.
					using (var waitingCursor = new global::Vallalia.Common.WorkerStatus(null, this, null))
					{
						waitingCursor.Cursor = Cursors.WaitCursor;
						QueryStartDragEventArgs e2 = new QueryStartDragEventArgs(e);
						OnQueryStartDrag(e2);
						if (e2.AllowedEffects != DragDropEffects.None)
						{
							// When a handler allows effects, the held press is discarded and
							// DoDragDrop runs. An IDisposable data object is disposed afterwards,
							// and the base move handling is skipped.
							delayedMouseDownEventArgs = null;

							DoDragDrop(e2.DataObject, e2.AllowedEffects);

							if (e2.DataObject is IDisposable dataObject)
								dataObject.Dispose();

							return;
						}
						else
						{
							// With no allowed effects the held press is replayed, so the base grid
							// selects as if no drag had been attempted.
							RaiseDelayedMouseDown();
						}
					}
				}
			}
			
			base.OnMouseMove(e);
		}

		[DebuggerNonUserCode()]
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// A click without a drag still reaches the base grid as a press before its release.
			RaiseDelayedMouseDown();
			CheckHeader(e);
			base.OnMouseUp(e);
		}

		[DebuggerNonUserCode()]
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// Clears the hover so the header returns to its normal colors.
			lastRangeInfo = null;
			InvalidateHeader();
		}
		#endregion
		#region SetDataEdit, OnSetupEditor, OnValidateEdit
		protected override bool SetDataEdit(int row, int col, object data, bool coerce)
		{
			// When converters handle editing, success is reported without calling the base, so the
			// value written by OnValidateEdit through the property descriptor stays in place.
			if (UseTypeConvertersInEditor && isBound && coerce)
			{
				TypeConverter converter = GetConverter(col);
				if (converter != null && converter.CanConvertFrom(typeof(string)))
				{
					return true;
				}
			}
			return base.SetDataEdit(row, col, data, coerce);
		}

		protected override void OnSetupEditor(RowColEventArgs e)
		{
			base.OnSetupEditor(e);
			if (editorErrorProvider != null)
				editorErrorProvider.SetError(Editor, null);
			if (UseTypeConvertersInEditor)
			{
				try
				{
					TypeConverter converter = GetConverter(e.Col);
					if (converter != null && converter.CanConvertTo(typeof(string)))
					{
						TypeDescriptorContext typeDescriptorContext = contexts[e.Col];
						typeDescriptorContext.Instance = DataSource != null ? Rows[e.Row].DataSource : ((RowCol)Rows[e.Row]).UserData;
						// Fills the editor with the converter's text for the property value read
						// from the bound object, using CurrentUICulture. Failures are only traced,
						// and the editor keeps its base text.
						Editor.Text = converter.ConvertToString(typeDescriptorContext, CultureInfo.CurrentUICulture, propertyDescriptors[e.Col].GetValue(typeDescriptorContext.Instance));
					}
				}
				catch (Exception ex)
				{
					Trace.TraceError("OnSetupEditor: " + ex);
				}
			}
		}

		protected override void OnValidateEdit(ValidateEditEventArgs e)
		{
			// Checkbox cells and columns without a string-capable converter go through the base
			// validation.
			if (UseTypeConvertersInEditor && e.Checkbox == CheckEnum.None)
			{
				TypeConverter converter = GetConverter(e.Col);
				if (converter != null && converter.CanConvertFrom(typeof(string)))
				{
					try
					{
						object value;
						TypeDescriptorContext typeDescriptorContext = contexts[e.Col];
						typeDescriptorContext.Instance =DataSource != null ? Rows[e.Row].DataSource : ((RowCol)Rows[e.Row]).UserData;
						// Parses the editor text and writes it straight to the property. On
						// success, base.OnValidateEdit is not called.
						value = converter.ConvertFrom(typeDescriptorContext, CultureInfo.CurrentUICulture, Editor.Text);
						propertyDescriptors[e.Col].SetValue(typeDescriptorContext.Instance, value);
					}
					catch (TargetInvocationException ex)
					{
						if (editorErrorProvider != null)
							editorErrorProvider.SetError(Editor, ex.InnerException.Message);
						// Cancelling keeps the editor open until the input converts.
						e.Cancel = true;
					}
					catch (Exception ex)
					{
						if (editorErrorProvider != null)
							editorErrorProvider.SetError(Editor, ex.Message);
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

		#endregion
		#region OnKeyDown
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Alt+Down opens the editor for cells with a DataMap or a ComboList without "...".
			// Both BeforeEdit and StartEdit can cancel it, and base.OnKeyDown still runs.
			if (e.Modifiers == Keys.Alt && e.KeyCode == Keys.Down)
			{
				int row = Row;
				int col = Col;
				RowColEventArgs args = new RowColEventArgs(row, col);
				OnBeforeEdit(args);
				if (!args.Cancel)
				{
					CellStyle cellStyle = GetCellStyleDisplay(row, col);
					if (cellStyle != null && (cellStyle.DataMap != null || (!string.IsNullOrEmpty(cellStyle.ComboList) && cellStyle.ComboList.IndexOf("...") == -1)))
					{
						e.Handled = true;
						OnStartEdit(args);
						if (!args.Cancel)
							StartEditing();
					}
				}
			}
			base.OnKeyDown(e);
		}
		#endregion

		#region Dispose
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				// Removes the static subscription made in the constructor.
				ToolStripManager.RendererChanged -= ToolStripManager_RendererChanged;
			}
		}
		#endregion
		#region WndProc
		[DebuggerNonUserCode(), EditorBrowsable(EditorBrowsableState.Never)]
		protected override void WndProc(ref Message m)
		{
			const int WM_MOUSEWHEEL = 0x020A;
			// Wheel messages are turned into OnMouseWheel calls here and never reach the base
			// WndProc.
			if (m.Msg == WM_MOUSEWHEEL)
			{
				unchecked
				{
					// unchecked and ToInt64 truncation keep the casts from failing on 64-bit
					// handles.
					int wParam = (int)m.WParam.ToInt64();
					int lParam = (int)m.LParam.ToInt64();
					// The high word of wParam holds the signed wheel delta.
					int tilt_huge_or_tiny = (short)((wParam >> 16) & 0xFFFF);
					// The message carries sign-extended screen coordinates, which are converted
					// to client coordinates before being passed on.
					int mouse_x = (short)(lParam & 0xFFFF);
					int mouse_y = (short)((lParam >> 16) & 0xFFFF);
					Point clientPoint = PointToClient(new Point(mouse_x, mouse_y));
					MouseEventArgs args = new MouseEventArgs(MouseButtons.None, 0, clientPoint.X, clientPoint.Y, tilt_huge_or_tiny);
					OnMouseWheel(args);
				}
			}
			else
			{
				base.WndProc(ref m);
			}
		}
		#endregion
		#region CheckHeader
		[DebuggerNonUserCode()]
		void CheckHeader(MouseEventArgs e)
		{
			// Repaints the header only when the hovered range or button state changes, not on
			// every mouse move.
			if (renderMode == RenderModes.Professional)
			{
				RangeInfo rangeInfo = GetRangeInfo(e);
				if (!rangeInfo.Equals(lastRangeInfo))
				{
					lastRangeInfo = rangeInfo;
					InvalidateHeader();
				}
			}
		}
		#endregion
		#region InitColors
		[DebuggerNonUserCode()]
		void InitColors()
		{
			// Uses the renderer's table when the renderer is a professional one; otherwise falls
			// back to a default ProfessionalColorTable.
			if (ToolStripManager.Renderer is ToolStripProfessionalRenderer _renderer)
			{
				colorTable = _renderer.ColorTable;
			}
			else
			{
				colorTable = new ProfessionalColorTable();
			}
			vallaliaColorTable = colorTable as VallaliaColorTable;
			if (vallaliaColorTable != null)
			{
				// EmptyArea is recolored only when its color is neither Window nor AppWorkspace,
				// and Alternate only when it differs from Normal.
				if (Styles.EmptyArea.BackColor != SystemColors.Window && Styles.EmptyArea.BackColor!=SystemColors.AppWorkspace)
				{
					Styles.EmptyArea.BackColor = vallaliaColorTable.FlexGridEmptyArea;
				}
				if (Styles.Alternate.BackColor != Styles.Normal.BackColor)
				{
					Styles.Alternate.BackColor = vallaliaColorTable.FlexGridAlternate;
				}
			}
			InvalidateHeader();
		}
		#endregion

		#region GetRangeInfo
		[DebuggerNonUserCode()]
		RangeInfo GetRangeInfo(MouseEventArgs e)
		{
			// HitTest() without arguments uses the current mouse position. Taking the merged range
			// makes a whole merged header cell highlight together.
			HitTestInfo hitTestInfo = HitTest();
			return new RangeInfo(GetMergedRange(hitTestInfo.Row, hitTestInfo.Column), (e.Button & MouseButtons.Left) == MouseButtons.Left);
		}
		#endregion
		#region InvalidateHeader
		[DebuggerNonUserCode()]
		void InvalidateHeader()
		{
			// Invalidates the fixed rows across all columns.
			Invalidate(0, 0, Rows.Fixed - 1, Cols.Count - 1);
		}
		#endregion
		#region GetConverter
		TypeConverter GetConverter(int col)
		{
			// Built on first use and sized to Cols.Count at that moment. Columns are matched to
			// properties by Cols[c].Name.
			if (converters == null)
			{
				converters = new TypeConverter[Cols.Count];
				contexts = new TypeDescriptorContext[Cols.Count];
				propertyDescriptors = new PropertyDescriptor[Cols.Count];
				PropertyDescriptorCollection collection = ListBindingHelper.GetListItemProperties(DataSource, DataMember, null);
				for (int c = 0; c < Cols.Count; c++)
				{
					PropertyDescriptor propertyDescriptor = collection.Find(Cols[c].Name, false);
					propertyDescriptors[c] = propertyDescriptor;
					if (propertyDescriptor != null)
					{
						TypeConverterAttribute converterAttribute = propertyDescriptor.Attributes[typeof(TypeConverterAttribute)] as TypeConverterAttribute;
						// Properties without an explicit, non-default TypeConverterAttribute get
						// no converter, so plain properties keep the grid's own formatting.
						if (converterAttribute.IsDefaultAttribute() || TypeConverterAttribute.Default.Equals(converterAttribute))
						{
							converters[c] = null;
						}
						else
						{
							TypeConverter converter = propertyDescriptor.Converter;
							if (converter != null && converter.CanConvertTo(typeof(string)))
							{
								converters[c] = converter;
							}
							else
							{
								converters[c] = null;
							}
						}
						if (converters[c] != null)
						{
							// Contexts exist only for converted columns. A context is read-only
							// when the property is read-only or the column does not allow editing.
							contexts[c] = new TypeDescriptorContext(Container, propertyDescriptor, propertyDescriptor.IsReadOnly || !Cols[c].AllowEditing);
						}
					}
				}
			}
			// A column index beyond the cached length, such as a column added after the cache was
			// built, gets no converter.
			return col < converters.Length ? converters[col] : null;
		}
		#endregion
		#region ToolStripManager_RendererChanged
		void ToolStripManager_RendererChanged(object sender, EventArgs e)
		{
			// Runs for every grid whenever any code changes the global ToolStrip renderer.
			InitColors();
		}
		#endregion
		#region RaiseDelayedMouseDown
		bool RaiseDelayedMouseDown()
		{
			// The field is cleared before the base call so a re-entrant call cannot replay the
			// same press twice. Returns whether a press was replayed.
			MouseEventArgs mouseDownEventArgs = delayedMouseDownEventArgs;
			delayedMouseDownEventArgs = null;
			if (mouseDownEventArgs != null)
			{
				base.OnMouseDown(mouseDownEventArgs);
				return true;
			}
			return false;
		}

		#endregion
		
		/// <summary>
		/// Designer convention: the cursor is serialized only when it is set and is not the default
		/// arrow.
		/// </summary>
		bool ShouldSerializeCursor()
			=> Cursor != null && Cursor != Cursors.Default;

		///<summary>Header-Info.</summary>
		class RangeInfo : IEquatable<RangeInfo>
		{
			/// <summary>
			/// Compared by CheckHeader so header repaints only happen when the hovered range or
			/// button state changes.
			/// </summary>
			readonly bool mouseDown;    // true, if mouse button is pressed.
			CellRange range;   // CellRange for Header-merged cell

			///<summary>Konstr. mit Bereich und Maustastenstatus.</summary>
			internal RangeInfo(CellRange range, bool mouseDown)
			{
				this.range = range;
				this.mouseDown = mouseDown;
			}

			public bool MouseDown => mouseDown;
			public CellRange Range => range;

			public bool Equals(RangeInfo other)
			{
				// Value equality on the button state and the four range corners; a null argument
				// is never equal.
				return other != null && mouseDown == other.mouseDown && range.r1 == other.range.r1 && range.r2 == other.range.r2 && range.c1 == other.range.c1 && range.c2 == other.range.c2;
			}
		}

		///<summary>Contextelement für typeConverter.</summary>
		[DebuggerDisplay("{PropertyDescriptor.Name}")]
		sealed class TypeDescriptorContext : ITypeDescriptorContext
		{
			/// <summary>
			/// One instance per converted column. Instance is reassigned for each row before every
			/// conversion.
			/// </summary>
			readonly bool isReadOnly;

			internal TypeDescriptorContext(IContainer container, PropertyDescriptor propertyDescriptor, bool isReadOnly)
			{
				Container = container;
				PropertyDescriptor = propertyDescriptor;
				this.isReadOnly = isReadOnly;
			}

			public IContainer Container { get; private set; }
			public PropertyDescriptor PropertyDescriptor { get; private set; }
			public object Instance { get; set; }
			/// <summary>
			/// Provides no services to the converters.
			/// </summary>
			public object GetService(Type serviceType)
			{
				return null;
			}

			public void OnComponentChanged()
			{
			}

			public bool OnComponentChanging()
			{
				// Returns false for read-only contexts, which tells converters that changes are
				// not allowed.
				return !isReadOnly;
			}
		}
	}

}
