/*
 * Provides a WinForms base container for data-entry controls. It paints a header bar with bold
 * title text, an optional collapse/expand glyph and an optional 4 px strip at the bottom for
 * dragging the height. DisplayRectangle and GetPreferredSize are shifted so that child controls
 * sit below the header. Setting ReadOnly walks the child tree once the control has loaded at run
 * time, disabling or locking editable controls and recording each one it changed in
 * readOnlyControls, so that clearing ReadOnly restores only those. Colours left empty are
 * inherited from the nearest EditBaseControl ancestor or taken from the colour table. Binding
 * helpers enumerate every Binding in the subtree to flag or clear missing required values, strike
 * out deleted references and focus the control bound to a given property.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.C1FlexGrid;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Data;


namespace DrariRia.Controls.Edit
{
	/// <summary>
	/// Basissteuerelement für die Steuerelemente die Stammdateneingaben zulassen sollen
	/// </summary>
	[DesignerCategory("code")]
	[Designer(typeof(ScrollableControlDesigner), typeof(IDesigner))]
	[Description("Basissteuerelement für die Steuerelemente die Stammdateneingaben zulassen sollen")]
	public class EditBaseControl : UserControl
	{
		#region Private Member
		private bool headline = true;
        /// <summary>
        /// -1 means "not measured yet"; HeaderHeight fills it lazily and OnFontChanged resets it to
        /// -1 so the next read measures again.
        /// </summary>
        private int headerHeight = -1;
        private bool readOnly;
		private bool indentable;
		private int textIndent;
        /// <summary>
        /// True means collapsed: the control is shrunk to HeaderHeight and shows only its header
        /// bar.
        /// </summary>
        private bool indentState;
        private bool mouseSizeable;
        /// <summary>
        /// Height and AutoSize as they were just before collapsing; expanding writes both back.
        /// </summary>
        private int indentOrgHeight;
        private bool indentOrgAutoSize;
        private bool keyActionEnterLikeTab;
        /// <summary>
        /// The readOnly value last pushed down to the children; SetReadOnly does nothing while
        /// readOnly still equals it, so repeated or redundant changes never walk the tree twice.
        /// </summary>
        private bool lastReadOnly;
        /// <summary>
        /// Set only by OnLoad outside design mode; until then SetReadOnly is a no-op, and a
        /// ReadOnly value assigned during initialisation is applied once at load.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// Color.Empty in any of these four fields means "inherit": the matching getter then asks
        /// the nearest EditBaseControl ancestor and finally VallaliaColorTable.
        /// </summary>
        private Color backColorHeadline = Color.Empty;
        private Color foreColorHeadline = Color.Empty;
        private Color backColor = Color.Empty;
		private Color foreColor = Color.Empty;
		private string laufwerk;
		/// <summary>
		/// Null means no Stichtag was given to Init; the Stichtag getter then returns the current
		/// time on every read.
		/// </summary>
		private DateTime? stichtag;
		private bool changed;

		/// <summary>
		/// When not empty, OnPaint draws Images.Error at the right end of the header;
		/// InvalidBindingFieldsEx resets it to empty at the start of each check.
		/// </summary>
		private string unknowPropErrorText;

		/// <summary>
		/// Combo boxes that the read-only pass switched from DrawMode.Normal to owner draw, so the
		/// editable pass can switch them back and detach the draw handler.
		/// </summary>
		private readonly List<ComboBox> readOnlyComboBoxes = new List<ComboBox>();
		/// <summary>
		/// Every control whose ReadOnly, AllowEditing or Enabled state this control changed,
		/// including controls found inside nested panels, group boxes and tab pages; clearing
		/// ReadOnly iterates only this flat list.
		/// </summary>
		private readonly List<Control> readOnlyControls = new List<Control>();
		/// <summary>
		/// Strike-out copy of Font, created lazily by FontDeleted and disposed in Dispose.
		/// </summary>
		private Font fontDeleted;
		/// <summary>
		/// Both services are cached after the first successful FindService lookup; a null result is
		/// not cached, so the lookup is tried again on the next read.
		/// </summary>
		private IBaseObjectValidatorService validatorService;
		private DataLayerService dataService;

        /// <summary>
        /// Cursor in place before the sizing strip switched it to HSplit; mouse move and leave
        /// restore it.
        /// </summary>
        private Cursor lastCursor;
		/// <summary>
		/// Last screen position handled while dragging, used to skip move events that did not
		/// change the position.
		/// </summary>
		private Point lastMousePosition;
		/// <summary>
		/// True from a mouse press inside SizingRect until any mouse release.
		/// </summary>
		private bool isSizing;
		private const int imgSize = 16;
		/// <summary>
		/// Gap in pixels between the indent glyph area and the header text.
		/// </summary>
		private const int distImgTextSize = 3;
        #endregion
        #region [Public] Events
		/// <summary>
		/// Das Ereignis wird aufgerufen wenn sich der ReadOnly Status geändert hat.
		/// </summary>
		[Category("Design")]
		[Description("Das Ereignis wird aufgerufen wenn sich der ReadOnly Status geändert hat.")]
        public event EventHandler ReadOnlyChanged;

		/// <summary>
		/// Das Ereignis wird aufgerufen wenn sich der Indentable Status geändert hat.
		/// </summary>
		[Category("Design")]
		[Description("Das Ereignis wird aufgerufen wenn sich der Indentable Status geändert hat.")]
		public event EventHandler IndentableChanged;

		/// <summary>
		/// Das Ereignis wird aufgerufen wenn sich der IndentState Status geändert hat, Indentable muss dafür <c>true</c> sein.
		/// </summary>
		[Category("Design")]
		[Description("Das Ereignis wird aufgerufen wenn sich der IndentState Status geändert hat, Indentable muss dafür true sein.")]
		public event EventHandler IndentStateChanged;



        /// <summary>
		/// Das Ereignis wird ausgelöst wenn sich der Changed Status geändert hat.
		/// </summary>
		[Category("Data"), Description("Das Ereignis wird ausgelöst wenn sich der Changed Status geändert hat.")]
		public event EventHandler ChangedChanged;
        #endregion
		/// <summary>
		/// Konstruktor
		/// </summary>
		#region Construktor
		public EditBaseControl()
		{
			// The header glyph is invalidated on every mouse move, enter and leave, so painting
			// into an off-screen buffer keeps those frequent repaints from flickering.
			this.DoubleBuffered = true;
            readOnlyControls = new List<Control>();
		}
		#endregion
        #region [Public] Felder/Eigenschaften

		/// <summary>
		/// Überschrift anzeigen
		/// </summary>
		[DefaultValue(true)]
		[Category("Design"), Description("Überschrift anzeigen")]
		public virtual bool Headline
		{
			get { return headline;}
			set
			{
				// Turning the headline on or off changes HeaderHeight between 0 and its measured
				// value, which moves DisplayRectangle; a relayout is therefore needed as well as a
				// repaint.
				if (headline != value)
				{
					headline = value;
					this.Invalidate();
					this.PerformLayout();
				}
			}
		}

		/// <summary>
		/// Lesemodus
		/// </summary>
		[DefaultValue(false)]
		[Category("Design"), Description("Lesemodus")]
		public virtual bool ReadOnly
		{
			get { return readOnly; }
			set
			{
				if (readOnly != value)
				{
					// The field is set before SetReadOnly runs because the walk reads readOnly;
					// before load the walk returns at once, but ReadOnlyChanged is raised in every
					// case.
					readOnly = value;
					// Leserecht bzw. Schreibrecht für alle Informationen setzen
					SetReadOnly(this);
					OnReadOnlyChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Einrückbar (Überschrift muss hier für gesetzt sein)
		/// </summary>
		[DefaultValue(false)]
		[Category("Design"), Description("Einrückbar (Überschrift muss hier für gesetzt sein)")]
		public virtual bool Indentable
		{
			// Reports false whenever Headline is off, even if the field is true, because the glyph
			// lives in the header; the setter compares against the raw field only.
			get { return indentable && this.Headline; }
			set
			{
				if (indentable != value)
				{
					indentable = value;
					this.Invalidate();
					this.PerformLayout();
					OnIndentableChanged(EventArgs.Empty);
				}
			}
		}

		[Browsable(false)]
		public int IndentableImageArea	
		{
			// Fixed at 19 px and not derived from IndentRectangle, which is 20 px wide.
			get { return 19; }
		}

		/// <summary>
		/// Angabe ob der Text eingerückt werden soll (setzt <see cref="TextIndentLikeIndentableImage"/> auf <c>false</c>)
		/// </summary>
		[DefaultValue(0)]
		[Description("Angabe ob der Text eingerückt werden soll (setzt TextIndentLikeIndentableImage auf false)")]
		public int TextIndent
		{
			get { return textIndent; }
			set
			{
				// Only a repaint is needed, because the indent shifts the header text in OnPaint
				// and does not affect DisplayRectangle.
				if (textIndent != value)
				{
					textIndent = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gibt an ob mit der Maus die Höhe des Controls zur Laufzeit geändert werden kann.
		/// </summary>
		[DefaultValue(false)]
		[Category("Design"), Description("Gibt an ob mit der Maus die Höhe des Controls zur Laufzeit geändert werden kann.")]
		public bool MouseSizeable
		{
			get { return mouseSizeable; }
			set { mouseSizeable = value; }
		}

		/// <summary>
		/// Der Zustand ob das Control gerade eingerückt ist (mit der Überschriftenleiste angezeigt wird, die Indentable Eigenschaft muss entsprechend gesetzt sein).
		/// </summary>
		/// <remarks>
		/// Kann dafür genutzt werden den Zustand einer Eigenschaft / Komponente von einem Bauteil auf ein anderes Baulteil signal-asynchron zu übertragen.
		/// </remarks>
		[DefaultValue(false)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IndentState
		{
			get { return indentState; }
			set
			{
				// Ignored entirely while Indentable is false, so setting true on a control without
				// a headline or without Indentable changes nothing and raises no event.
				if (!this.Indentable)
					return;
				if (indentState != value)
				{
					indentState = value;
					if (value == false)
					{
						// Expanding restores the height first and then AutoSize, both saved when
						// the control collapsed.
						this.Height = indentOrgHeight;
						this.AutoSize = indentOrgAutoSize;
                    }
					else
					{
						// Collapsing saves the current size settings and turns AutoSize off before
						// shrinking, because an auto-sized control takes its height from its
						// preferred size rather than from the assignment of HeaderHeight.
						indentOrgHeight = this.Height;
						indentOrgAutoSize = this.AutoSize;
						this.AutoSize = false;
						this.Height = this.HeaderHeight;
					}
					this.Invalidate();
					OnIndentStateChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Entertaste hat gleichen Verhalten wie Tab (durch Controls springen)
		/// </summary>
		[DefaultValue(false)]
		[Category("Design"), Description("Entertaste hat gleichen Verhalten wie Tab (durch Controls springen)")]
		public bool KeyActionEnterLikeTab
		{
			get { return keyActionEnterLikeTab; }
			set { keyActionEnterLikeTab = value; }
		}
        #endregion
        #region [Public] Override Felder/Eigenschaften

        /// <summary>
        /// ob sich die Größe des <see cref="Control"/> an dessen Inhalt orientiert
        /// </summary>
        [Description("ob sich die Größe des Steuerelement an dessen Inhalt orientiert")]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override bool AutoSize
        {
            // Passes straight through to the base; the override exists only to carry the designer
            // and serialization attributes above.
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }

	    /// <summary>
		/// Überschrift
		/// </summary>
		[Description("Überschrift")]
		[Bindable(true)]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			// The header title; each change raises OnTextChanged, which repaints only the header
			// area.
			get { return base.Text; }
			set { base.Text = value; }
		}

        /// <summary>
        /// Höhe der Überschrift
        /// </summary>
        [Browsable(false)]
		public int HeaderHeight
		{
			get 
			{
			    // Without a headline the header takes no space, so DisplayRectangle,
			    // GetPreferredSize and the sizing bounds all drop it.
			    if (!Headline)
			        return 0;
			    if(headerHeight == -1)
			        headerHeight = TextRenderer.MeasureText("qW", this.Font).Height + 6;
			    return headerHeight;
			}
		}


		/// <remarks>
		/// Der interne Bereich unterhalb der Überschrift
		/// </remarks>
		public override Rectangle DisplayRectangle
		{
			get
			{
				Rectangle result = base.DisplayRectangle;
				// The scroll position as AutoScrollPosition gives it (the base rectangle's location): Mono's
				// AutoScrollPosition reads this overridden DisplayRectangle and so would recurse without end.
				Point scrollPosition = result.Location;
				// Y is overwritten rather than offset, discarding the base scroll offset; that
				// offset is added back further down only when AutoScroll is on. Example: a 200x150
				// base rectangle, header 19 and Padding 3 on all sides give X 3, Y 22, width 194
				// and height 125.
				result.Y = this.HeaderHeight;
				result.Height = result.Height - this.HeaderHeight;
				result.Y += this.Padding.Top;
				result.X += this.Padding.Left;
				// The padding of both sides is subtracted from the width (left and right) and
				// from the height (top and bottom).
				result.Width = result.Width - (this.Padding.Left + this.Padding.Right);
				result.Height = result.Height - (this.Padding.Top + this.Padding.Bottom);
				if (this.AutoScroll)
				{
					result.Y += scrollPosition.Y;
					result.X += scrollPosition.X;
				}
				// While the bottom sizing strip is offered, its 4 px are also removed from the
				// height (125 becomes 121 in the example) so that children do not cover the strip.
				Rectangle rcSz = this.SizingRect;
				if (!rcSz.IsEmpty)
				{
					result.Height -= rcSz.Height;
				}
				return result;
			}
		}

		/// <remarks>
		/// Der Bereich der für die Ein- bzw. Ausrückfunktion vorgesehen ist.
		/// </remarks>
		[Browsable(false)]
		public Rectangle IndentRectangle
		{
			get
			{
				// An empty rectangle makes every Contains check in the mouse handlers fail, so
				// glyph clicks and hover redraws stop when Indentable is off.
				if (!this.Indentable)
				{
					return Rectangle.Empty;
				}
				// The 20 px wide clickable area at the left of the header; OnPaint draws the 16x16
				// glyph at offset (1,1) inside it.
				return new Rectangle(0, 0, 20, this.HeaderHeight);
			}
		}
        /// <remarks>
        /// Der Bereich für die Größenänderung durch den User.
        /// </remarks>
		private Rectangle SizingRect
		{
			get
			{
				if (this.MouseSizeable)
				{
					// The strip is offered unless the control is indentable and currently
					// collapsed, so a collapsed control cannot be dragged open.
					if (!this.Indentable || (this.Indentable && !this.IndentState))
					{
						// A 4 px band along the bottom edge, spanning the full width in client
						// coordinates.
						return new Rectangle(0, this.Size.Height - 4, this.Size.Width, 4);
					}
				}
				return Rectangle.Empty;
			}
		}
		/// <summary>
		/// Hintergrundfarbe der Überschriftenzeile
		/// </summary>
		[Category("Appearance"), Description("Hintergrundfarbe der Überschriftenzeile")]
		public virtual Color BackColorHeadline
		{
			get
			{
				// An empty colour asks the nearest EditBaseControl ancestor, which may inherit in
				// turn, and falls back to the colour table only at the top of that chain.
				if (this.backColorHeadline.IsEmpty)
				{
					EditBaseControl parent = ParentEditBase();
					if (parent != null)
						return parent.BackColorHeadline;
					return VallaliaColorTable.StammHeadlineBackColor;
				}
				return this.backColorHeadline;
			}
			set
			{
				if (this.backColorHeadline != value)
				{
					this.backColorHeadline = value;
					// Children are invalidated too, because nested EditBaseControls that inherit
					// this colour must repaint with it.
					this.Invalidate(this.Bounds, true);
				}
			}
		}

		/// <summary>
		/// Schriftfarbe der Überschriftenzeile
		/// </summary>
		[Category("Appearance"), Description("Schriftfarbe der Überschriftenzeile")]
		public virtual Color ForeColorHeadline
		{
			get
			{
				if (this.foreColorHeadline.IsEmpty)
				{
					EditBaseControl parent = ParentEditBase();
					if (parent != null)
						return parent.ForeColorHeadline;
					return VallaliaColorTable.StammHeadlineForeColor;
				}
				return this.foreColorHeadline;
			}
			set
			{
				if (this.foreColorHeadline != value)
				{
					this.foreColorHeadline = value;
					this.Invalidate(this.Bounds, true);
				}
			}
		}

		/// <summary>
		/// Hintergrundfarbe
		/// </summary>
		[DebuggerNonUserCode, DebuggerHidden]
		[Category("Appearance"), Description("Hintergrundfarbe")]
		public override Color BackColor
		{
			get
			{
				// Resolved in the same way as the headline colours: own value, then the nearest
				// EditBaseControl ancestor, then the colour table.
				if (this.backColor.IsEmpty)
				{
					EditBaseControl parent = ParentEditBase();
					if (parent != null)
						return parent.BackColor;
					return VallaliaColorTable.StammBackColor;
				}
				return this.backColor;
			}
			set
			{
				if (this.backColor != value)
				{
					this.backColor = value;
					// Raised by hand because the value is kept in a private field and
					// base.BackColor is never assigned, so the base class would not otherwise
					// report the change.
					this.OnBackColorChanged(EventArgs.Empty);
					this.Invalidate(this.Bounds, true);
				}
			}
		}

		/// <summary>
		/// Schriftfarbe
		/// </summary>
		[Category("Appearance"), Description("Schriftfarbe")]
		public override Color ForeColor
		{
			get
			{
				if (this.foreColor.IsEmpty)
				{
					EditBaseControl parent = ParentEditBase();
					if (parent != null)
						return parent.ForeColor;
					return VallaliaColorTable.StammForeColor;
				}
				return this.foreColor;
			}
			set
			{
				if (this.foreColor != value)
				{
					this.foreColor = value;
					// Raised by hand for the same reason as in BackColor, because the colour lives
					// in the private field only.
					this.OnForeColorChanged(EventArgs.Empty);
					this.Invalidate(this.Bounds, true);
				}
			}
		}
		#endregion
        #region [Public] Eigenschaften
        /// <summary>
        /// Wert ob sich die Daten geändert haben.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool Changed
        {
            get { return changed; }
            set
            {
                // ChangedChanged fires only on a real transition, so assigning the same value
                // again raises no event.
                if (changed != value)
                {
                    changed = value;
                    this.OnChangedChanged(EventArgs.Empty);
                }
            }
        }


        /// <summary>
        /// Legt den Stichtag fest der für Berechnung oder einmalig verwendete Daten verwendet werden soll.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual DateTime Stichtag
		{
			// Without an Init value DateTime.Now is read again on every access, so two reads can
			// differ.
			get { return this.stichtag ?? DateTime.Now; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual DateTime? StichtagInit
		{
			// Exposes the raw Init value, so callers can tell "no Stichtag given" (null) apart
			// from a given date.
			get { return this.stichtag; }
		}


		/// <summary>
		/// Legt das Laufwerk fest
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string Laufwerk
		{
			// Stays null until one of the Init overloads has run.
			get { return this.laufwerk; }
		}
        #endregion
        #region [Public] Felder/Eigenschaften

        [Browsable(false)]
        public Font FontDeleted
		{
			get
			{
				// Built on first use; OnFontChanged rebuilds it, so it follows the current Font.
				if (fontDeleted == null)
					CreateDeletedFont();
				return fontDeleted;
			}
		}
		#endregion
		#region [Private,Internal] Methoden
		/// <summary>
		/// Walks up the Parent chain past any other kind of container and returns the nearest
		/// EditBaseControl ancestor, or null at the top of the tree.
		/// </summary>
		EditBaseControl ParentEditBase()
		{
			Control parent = this;
			while ((parent = parent.Parent) != null)
			{
				EditBaseControl parentBase = parent as EditBaseControl;
				if (parentBase != null)
				{
					return parentBase;
				}
			};
			return null;
		}
		#endregion
		#region [Internal] Methoden
		/// <summary>
		/// These Reset and ShouldSerialize pairs follow the designer naming convention for the
		/// colour properties.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ResetBackColorHeadline()
		{
			this.BackColorHeadline = Color.Empty;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual bool ShouldSerializeBackColorHeadline()
		{
			// Looks at the raw field, so a colour that is only inherited is not written into
			// designer code.
			return !this.backColorHeadline.IsEmpty;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ResetForeColorHeadline()
		{
			this.ForeColorHeadline = Color.Empty;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual bool ShouldSerializeForeColorHeadline()
		{
			return !this.foreColorHeadline.IsEmpty;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ResetBackColor()
		{
			// Setting Empty does not clear the colour but returns it to inheritance from the
			// ancestor or the colour table.
			this.BackColor = Color.Empty;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual bool ShouldSerializeBackColor()
		{
			return !this.backColor.IsEmpty;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ResetForeColor()
		{
			this.ForeColor = Color.Empty;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual bool ShouldSerializeForeColor()
		{
			return !this.foreColor.IsEmpty;
		}
		#endregion
        #region [Protected] Methoden

        /// <summary>
		/// Handle das 'Load' Event wenn der Prozess gestartet wird. 
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
            base.OnLoad(e);
            // The flag is set only at run time, so the designer never disables or locks children;
            // the following SetReadOnly then applies a ReadOnly value that was set before loading.
            if (!this.DesignMode)
            {
                this.isLoaded = true;

                // Leserecht bzw. Schreibrecht für alle Informationen setzen
                SetReadOnly(this);
            }
		}


		/// <summary>
		/// Process a command key.
		/// </summary>
		/// <param name="msg">Message recieved for processing.</param>
		/// <param name="keyData">Keys that were pressed.</param>
		/// <returns>Result of the operation.</returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// keyData includes modifier keys, so only a plain Return is intercepted; Shift+Return
			// and similar combinations go to the base handling unchanged.
			if (this.KeyActionEnterLikeTab && keyData == Keys.Return)
			{
                var control = this.ActiveControl;
				if(control != null)
                {
					// Descends through nested containers to the innermost focused control; if a
					// container has no active control the variable becomes null and the loop ends.
					while (control is ContainerControl && control != ((ContainerControl)control).ActiveControl)
					{
						control = ((ContainerControl)control).ActiveControl;
					}
					if (control != null && ProcessKeyActionEnter(control))
					{
						// Arguments are forward, tab stops only, nested and wrap; the base handler
						// is skipped here, and if no next control is found the key is reported as
						// unhandled.
						return SelectNextControl(control, true, true, true, true);
					}
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Decides whether Return moves focus for the given control: a button is clicked first, and
		/// true is returned in every case; returning false leaves the key to the base
		/// ProcessCmdKey.
		/// </summary>
		protected virtual bool ProcessKeyActionEnter(Control control)
		{
			if (control is Button)
			{
				((Button)control).PerformClick();
            }

			return true;
		}



		private void SetReadOnly(Control control)
		{
			// Only the whole control is walked, always starting from this; layout is suspended
			// during the walk and performed once afterwards.
			if (!isLoaded || this.lastReadOnly == this.readOnly) 
				return;
			this.SuspendLayout();
			this.lastReadOnly = this.readOnly;
			SetReadOnlyInternal(control);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void SetReadOnlyInternal(Control control)
		{
			// Going read-only walks the direct children and recurses into containers; going
			// editable iterates a copy of readOnlyControls instead, because entries are removed
			// from the list inside the loop.
			var controls = new ArrayList(control.Controls);
			if (!this.readOnly)
				controls = new ArrayList(this.readOnlyControls);

			foreach (Control crtControl in controls)
			{
				// Labels are never touched, so they keep their normal enabled appearance.
				if (crtControl is Label)
					continue;

                if (crtControl is TextBoxBase)
				{
					var tb = (TextBoxBase)crtControl;
					// Going read-only skips boxes that are already read-only and leaves them
					// unrecorded, so the editable pass will not unlock them; going editable
					// touches only recorded boxes.
					if (readOnly && tb.ReadOnly || !readOnly && !readOnlyControls.Contains(crtControl))
						continue;

					tb.ReadOnly = this.readOnly;
					if (this.readOnly)
						this.readOnlyControls.Add(crtControl);
					else
						this.readOnlyControls.Remove(crtControl);
				}

				else if (crtControl is UpDownBase)
				{
					var udb = (UpDownBase)crtControl;
					if (readOnly && udb.ReadOnly || !readOnly && !readOnlyControls.Contains(crtControl))
						continue;

					udb.ReadOnly = this.readOnly;
					if (this.readOnly)
						this.readOnlyControls.Add(crtControl);
					else
						this.readOnlyControls.Remove(crtControl);
				}

				else if (crtControl is C1FlexGrid)
				{
					// A grid is locked through AllowEditing rather than Enabled, so it can still
					// be scrolled; a grid with editing already off is neither recorded nor later
					// unlocked.
					var fg = (C1FlexGrid)crtControl;
					if (readOnly && !fg.AllowEditing || !readOnly && !readOnlyControls.Contains(crtControl))
						continue;

					fg.AllowEditing = !this.readOnly;
					if (this.readOnly)
						this.readOnlyControls.Add(crtControl);
					else
						this.readOnlyControls.Remove(crtControl);
				}

				else if (crtControl is EditBaseControl)
				{
					// A nested EditBaseControl is switched through its own ReadOnly property,
					// which runs that control's own walk over its children once it has loaded.
					var eb = (EditBaseControl)crtControl;
					if (readOnly && eb.ReadOnly || !readOnly && !readOnlyControls.Contains(crtControl))
						continue;

					eb.ReadOnly = this.readOnly;
					if (this.readOnly)
						this.readOnlyControls.Add(crtControl);
					else
						this.readOnlyControls.Remove(crtControl);
				}

				else if (crtControl is ContainerControl || crtControl is Panel || crtControl is GroupBox)
				{
					this.SetReadOnlyInternal(crtControl);
				}
				else if (crtControl is TabControl)
				{
					var tc = crtControl as TabControl;
					// Every tab page is walked, not only the selected one.
					foreach (TabPage tp in tc.TabPages)
					{
						this.SetReadOnlyInternal(tp);
					}
				}

                else if (crtControl is ComboBox)
                {
                    ComboBox comp = (ComboBox)crtControl;
                    // Combos that are already disabled are left alone on the read-only pass; on
                    // the editable pass this check does not apply.
                    if (readOnly && !comp.Enabled)
                        continue;

                    //We try to make it readonly for drawmode normal combos 
                    if (readOnly && comp.DrawMode == DrawMode.Normal)
                    {
                        comp.DrawMode = DrawMode.OwnerDrawFixed;
                        comp.DrawItem += readOnlyCombo_DrawItem;
                        readOnlyComboBoxes.Add(comp);
                    }
                    else if (!readOnly && readOnlyComboBoxes.Contains(comp))
                    {
                        comp.DrawMode = DrawMode.Normal;
                        comp.DrawItem -= readOnlyCombo_DrawItem;
                        readOnlyComboBoxes.Remove(comp);
                    }

                    // Enabled is toggled when going read-only, or when going editable only if this
                    // control had disabled the combo before.
                    if (readOnly || readOnlyControls.Contains(crtControl))
                    {
                        crtControl.Enabled = !readOnly;
                        if (readOnly)
                            readOnlyControls.Add(crtControl);
                        else
                            readOnlyControls.Remove(crtControl);
                    }
                }
				else if (!readOnly || crtControl.Enabled)
                {
                    if (!readOnly && !readOnlyControls.Contains(crtControl))
                        continue;
                    crtControl.Enabled = !readOnly;
                    if (readOnly)
                        readOnlyControls.Add(crtControl);
                    else
                        readOnlyControls.Remove(crtControl);
                }
            }
		}

		/// <summary>
		/// Owner-draw handler for locked combos: it fills the item bounds with the Control system
		/// colour and draws the combo's current Text left-aligned and vertically centred, whatever
		/// item is requested.
		/// </summary>
		private void readOnlyCombo_DrawItem(object sender, DrawItemEventArgs e)
		{
			ComboBox combo = ((ComboBox)sender);

            using (SolidBrush brush = new SolidBrush(SystemColors.Control))
                e.Graphics.FillRectangle(brush, e.Bounds);

            var text = combo.Text;
			if(!string.IsNullOrEmpty(text))
                using(var brush = new SolidBrush(SystemColors.WindowText))
                using (var sf = new StringFormat())
                {
                    sf.Alignment = StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Center;
                    e.Graphics.DrawString(text, e.Font, brush, e.Bounds, sf);
                }
		}

		protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (Headline)
            {
                // Only the header shows the text, so only that area is repainted.
                this.Invalidate(this.HeaderRectangle);
            }
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
			if (Headline)
			{
				Rectangle rc = this.HeaderRectangle;
				// The fill stops one pixel short of the header height, leaving the bottom row
				// unpainted.
				rc.Height--;
				using (SolidBrush brush = new SolidBrush(BackColorHeadline))
				{
					e.Graphics.FillRectangle(brush, rc);
				}
				if (this.Indentable)
				{
					// OnPaint receives no mouse data, so the hover state is taken from the current
					// cursor position; the enter, move and leave handlers invalidate the glyph
					// area so that this check runs again.
					Point mp = this.PointToClient(Control.MousePosition);
                    
					bool isOverImg = this.IndentRectangle.Contains(mp);
					// A collapsed control shows the expand glyph and an expanded one the collapse
					// glyph, each with a hover variant.
					if (this.IndentState)
					{
						if (isOverImg)
							e.Graphics.DrawImage(Images.expand_hover2, 
								new Rectangle(1, 1, 16, 16), new Rectangle(0, 0, 16, 16), GraphicsUnit.Pixel);
						else
							e.Graphics.DrawImage(Images.expand2,
								new Rectangle(1, 1, 16, 16), new Rectangle(0, 0, 16, 16), GraphicsUnit.Pixel);
					}
					else
					{
						if (isOverImg)
							e.Graphics.DrawImage(Images.collapse_hover2,
								new Rectangle(1, 1, 16, 16), new Rectangle(0, 0, 16, 16), GraphicsUnit.Pixel);
						else
							e.Graphics.DrawImage(Images.collapse2,
								new Rectangle(1, 1, 16, 16), new Rectangle(0, 0, 16, 16), GraphicsUnit.Pixel);
					}
					// Text starts after the glyph area, then a gap of 3 px, then TextIndent.
					// Example: Padding.Left 0, width 200, indentable and TextIndent 5 give X 28
					// and width 175; the gap is not taken off the width.
					rc.X += this.IndentRectangle.Width;
					rc.Width -= this.IndentRectangle.Width;
				}
				rc.X += distImgTextSize;
				rc.X += TextIndent;
				rc.Width -= TextIndent;
				// A bold copy of the font is created and disposed on every paint; the text stays
				// on one line and is cut with an ellipsis.
				using (Font font = new Font(this.Font, FontStyle.Bold))
				using (SolidBrush brush = new SolidBrush(this.ForeColorHeadline))
				using (StringFormat sf = new StringFormat())
				{
					sf.Alignment = StringAlignment.Near;
					sf.LineAlignment = StringAlignment.Center;
					sf.FormatFlags |= StringFormatFlags.NoWrap;
					sf.Trimming = StringTrimming.EllipsisCharacter;
					e.Graphics.DrawString(this.Text, font, brush, rc, sf);
				}
				if (!string.IsNullOrEmpty(this.unknowPropErrorText))
				{
					var img = Images.Error;
					// The error image is placed in pixel units against the right edge of the
					// control at the top of the header.
					e.Graphics.PageUnit = GraphicsUnit.Pixel;
					e.Graphics.DrawImage(img, this.Width - img.Width, 0);
				}
			}
            // The base paint runs last, so Paint event handlers draw over the header.
            base.OnPaint(e);
        }
        
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (this.Headline)
            {
                // The header depends on the width, because the text ellipsis and the right-aligned
                // error image move, so the header is repainted on every resize.
                var r = this.HeaderRectangle;
                if (!r.IsEmpty)
                {
                    this.Invalidate(r);
                }
            }
        }
        
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (this.Indentable)
            {
                // A single click inside the glyph area toggles collapse; IndentState ignores the
                // request if Indentable has turned false in the meantime.
                if (this.IndentRectangle.Contains(e.X, e.Y))
                {
                    this.IndentState = !this.IndentState;
                }
            }
        }
        
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (this.Indentable && this.Headline && e.Y < this.HeaderHeight)
            {
                // A double click anywhere else in the header toggles as well; the glyph area is
                // excluded so that only OnMouseClick acts there.
                if (!this.IndentRectangle.Contains(e.X, e.Y))
                {
                    this.IndentState = !this.IndentState;
                }
            }
        }
        
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (this.Indentable)
            {
                // Repaints the glyph so the hover image appears.
                this.Invalidate(this.IndentRectangle);
            }
        }
        
        protected override void OnMouseMove(MouseEventArgs e)
        {
            var rc = this.SizingRect;
            
            if (!rc.IsEmpty)
            {
                // While dragging, the screen position is compared with the last one handled, then
                // converted to client coordinates; the height becomes the cursor's Y only below
                // the header. Example: header 19 and cursor at client Y 120 set Height to 120,
                // while Y 10 is ignored.
                if (this.isSizing)
                {
                    var pt = Control.MousePosition;
                    if (this.lastMousePosition != pt)
                    {
                        this.lastMousePosition = new Point(pt.X, pt.Y);
                        pt = this.PointToClient(pt);
                        if (pt.Y > this.HeaderHeight)
                            this.Height = pt.Y;
                    }
                }
                else if (rc.Contains(e.X, e.Y))
                {
                    // Over the strip the cursor becomes HSplit and the previous cursor is saved
                    // once; moving off the strip puts the saved cursor back.
                    if (this.Cursor != Cursors.HSplit)
                    {
                        this.lastCursor = this.Cursor;
                        this.Cursor = Cursors.HSplit;
                    }
                }
                else if (this.Cursor != this.lastCursor)
                {
                    this.Cursor = this.lastCursor;
                }
            }
            base.OnMouseMove(e);
            if (this.Indentable)
            {
                // Repaints the glyph on every move so the hover image follows the mouse.
                this.Invalidate(this.IndentRectangle);
            }
        }
        
        protected override void OnMouseDown(MouseEventArgs e)
        {
            var rc = this.SizingRect;
            // Dragging starts only when the press lands inside the strip; any other press clears a
            // stale drag flag.
            if (!rc.IsEmpty && rc.Contains(e.X, e.Y))
            {
                this.isSizing = true;
            }
            else
            {
                this.isSizing = false;
            }
            base.OnMouseDown(e);
        }
        
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Every release ends a drag, wherever the mouse is.
            this.isSizing = false;
            base.OnMouseUp(e);
        }
        
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Restores the cursor in case the mouse left while it showed HSplit over the strip.
            if (this.Cursor != this.lastCursor)
            {
                this.Cursor = this.lastCursor;
            }
            if (this.Indentable)
            {
                this.Invalidate(this.IndentRectangle);
            }
        }
        
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // A new font changes the measured header height and the strike-out font; the relayout
            // moves the children to the new DisplayRectangle.
            this.headerHeight = -1;
            this.CreateDeletedFont();
            this.PerformLayout();
        }
        
        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            // DisplayRectangle includes the scroll offset while the header is painted at a fixed
            // place, so the whole control is repainted at once after scrolling.
            this.Refresh();
        }
        
        private Rectangle HeaderRectangle
        {
            get
            {
                if(Headline)
                    return new Rectangle(this.Padding.Left, this.Padding.Top, this.Width, this.HeaderHeight);
                return Rectangle.Empty;
            }
        }
        private void CreateDeletedFont()
        {
            this.fontDeleted = new Font(this.Font, FontStyle.Strikeout);
        }
        
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size size = base.GetPreferredSize(proposedSize);
            // Adds the header so that AutoSize leaves room for it above the children; it adds 0
            // when Headline is off.
            size.Height += this.HeaderHeight;
            return size;
        }
        
        /// <summary>
        /// Returns the object a binding actually edits: the current item of a BindingSource (which
        /// can be null), null for a data source given as a Type, and otherwise the data source
        /// itself. Callers compare the result by reference.
        /// </summary>
        protected object GetBindingObject(Binding binding)
        {
            if (binding == null)
                throw new ArgumentNullException("binding");

            var result = binding.DataSource;
            var bs = result as BindingSource;
            if (bs != null)
                result = bs.Current;
            else if (result is Type)
                return null;

            return result;
        }

        protected IEnumerable<Binding> GetBindings()
        {
			// Lazily yields every binding in the subtree, depth first, with each control's own
			// bindings before those of its children, including bindings inside nested
			// EditBaseControls.
			foreach (Binding binding in GetBindings(this))
				yield return binding;
        }

		private IEnumerable<Binding> GetBindings(Control control)
		{
			foreach (Binding binding in control.DataBindings)
				yield return binding;
			foreach (Control childControl in control.Controls)
				foreach (Binding binding in GetBindings(childControl))
					yield return binding;
		}

		/// <summary>
		/// Prüft alle Felder die gebunden wurden ob diese Notwendige Informationen besitzen.
		/// </summary>
		/// <param name="errorProvider">Gets/Sets the valid cause</param>
		/// <param name="instance">BaseObject die abgefragt wird</param>
		[Obsolete("Use InvalidBindingFieldsEx")]
		public bool InvalidBindingFields(ErrorProvider errorProvider, BaseObject instance)
		{
			// Forwards to InvalidBindingFieldsEx with the same arguments.
			return this.InvalidBindingFieldsEx(errorProvider, instance);
		}

		/// <summary>
		/// Prüft alle Felder die gebunden wurden ob diese Notwendige Informationen besitzen.
		/// </summary>
		/// <param name="errorProvider">Gets/Sets the valid cause</param>
		/// <param name="instance">BaseObject die abgefragt wird</param>
		public bool InvalidBindingFieldsEx(ErrorProvider errorProvider, object instance)
		{
			// Checks every binding, whether or not its control is visible.
			return this.InvalidBindingFieldsEx(errorProvider, instance, false);
		}
        
        internal bool InvalidBindingFieldsEx(ErrorProvider errorProvider, object instance, bool onlyVisible)
        {
            // Reset without a repaint, so a header error image disappears only at the next paint.
            unknowPropErrorText = string.Empty;
            if (errorProvider == null)
                throw new ArgumentNullException("errorProvider");
            if (instance == null)
                throw new ArgumentNullException("instance");

			bool invalid = false;
            // The dictionary holds the instance's unfilled required properties, keyed by the
            // property name that is matched against BindingField.
            Dictionary<string, PropertyInfo> requiredProperties = EditManager.InvalidRequiredPropertiesEx(instance);
            if (requiredProperties.Count > 0)
            {
                foreach (Binding binding in this.GetBindings())
                {
                    if (!onlyVisible || binding.Control.Visible)
                    {
                        if (GetBindingObject(binding) == instance)
                        {
                            PropertyInfo prop;
                            if (requiredProperties.TryGetValue(binding.BindingMemberInfo.BindingField, out prop))
                            {
                                // Removed after the first match, so if two controls are bound to
                                // the same property only the first one found gets the error.
                                requiredProperties.Remove(prop.Name);
                                // Existing errors on other controls are not cleared here;
                                // ClearInvalidBindingErrorsEx does that.
                                errorProvider.SetError(binding.Control, "Angaben fehlen.");
                                invalid = true;
                            }
                        }
                    }
                }
                // With onlyVisible false, any unfilled required property makes the result true
                // even if no bound control was found; with onlyVisible true, the result is true
                // only if a visible control was flagged.
                if (!onlyVisible)
                    return true;
            }
            return invalid;
        }
        
        [Obsolete("Use ClearInvalidBindingErrorsEx")]
        public void ClearInvalidBindingErrors(ErrorProvider errorProvider, BaseObject instance)
        {
            this.ClearInvalidBindingErrorsEx(errorProvider, instance);
        }

        public void ClearInvalidBindingErrorsEx(ErrorProvider errorProvider, object instance)
        {
            if (errorProvider == null)
                throw new ArgumentNullException("errorProvider");
            if (instance == null)
                throw new ArgumentNullException("instance");

            // Clears the error text on every control bound to this exact instance by reference,
            // whether or not it was flagged.
            foreach (Binding binding in this.GetBindings())
            {
                if (GetBindingObject(binding) == instance)
                    errorProvider.SetError(binding.Control, string.Empty);
            }
        }

        /// <summary>
        /// For every TextBox bound to a member whose type derives from BaseObject, applies the
        /// strike-out font when the referenced object is marked Geloescht and the normal font
        /// otherwise.
        /// </summary>
        protected void StyleDeletedBindingFields()
        {
            Type t = typeof(BaseObject);
            foreach (Binding binding in GetBindings())
            {
                object instance = GetBindingObject(binding);
                if (instance != null && binding.Control is TextBox)
                {
                    // GetProperty is looked up with the whole BindingMember, so a dotted member
                    // path finds no property and that binding is skipped.
                    PropertyInfo property = instance.GetType().GetProperty(binding.BindingMemberInfo.BindingMember);
                    if (property != null && t.IsAssignableFrom(property.PropertyType))
                    {
                        BaseObject baseInstance = property.GetValue(instance, null) as BaseObject;
                        if (baseInstance != null && baseInstance.Geloescht)
                            binding.Control.Font = this.FontDeleted;
                        else
                            binding.Control.Font = this.Font;
                    }
                }
            }
        }

        /// <summary>
        /// Setzt den Focus auf das Eingabefeld, welches an den übergebenen BaseObject und dessen angegebenen Addon gebunden wurde.
        /// </summary>
        /// <param name="instance">BaseObject für das Binding</param>
        /// <param name="propertyName">Name des Feldes im BaseObject, für Parameter werden die Bezeichungen der Datenbankparameter genutzt</param>
        /// <returns></returns>
        public virtual bool SelectBindingField(object instance, string propertyName)
        {
	        if (instance == null)
		        throw new ArgumentNullException("instance");
	        if (string.IsNullOrEmpty(propertyName))
		        throw new ArgumentNullException("propertyName");

            foreach (Binding binding in this.GetBindings())
            {
                // Only active bindings are considered; the member name must match exactly and
                // case-sensitively, and the first binding that matches wins.
                if (binding.IsBinding)
                {
                    if (string.Equals(binding.BindingMemberInfo.BindingMember, propertyName) && GetBindingObject(binding) == instance)
                    {
                        Control control = binding.Control;
                        this.BringParentToFront(control);
                        // A control that cannot take focus itself passes focus to the next tab
                        // stop on its form.
                        if (control.CanSelect && control.TabStop)
                            control.Select();
                        else
                            control.FindForm().SelectNextControl(control, true, true, true, true);
                        return true;
                    }
                }
            }
           
            // Nothing matched: a trace warning is written and false is returned instead of
            // throwing.
            Trace.TraceWarning("Für das Objekt {0} {1}, Eigenschaft {2} konnte kein gebundenes Steuerungselement ermittelt werden.", 
	            instance.ToString(),
	            instance.GetType().Name,
	            propertyName);
	            
            return false;
        }

        /// <summary>
        /// Walks up from the control's parent: a TabPage is made the selected tab of its TabControl
        /// so that the control becomes visible, and other ancestors are selected or focused where
        /// possible.
        /// </summary>
        private void BringParentToFront(Control c)
        {
            for (Control p = c.Parent; p != null; p = p.Parent)
            {
                TabPage tp = p as TabPage;
                if (tp != null)
                {
                    ((TabControl)tp.Parent).SelectedTab = tp;
                }
                else if (p.CanSelect)
                    p.Select();
                else if (p.CanFocus)
                    p.Focus();
            }
        }

        /// <summary>
        /// Legt den Stichtag und Laufwerk fest.
        /// </summary>
        /// <param name="laufwerk">Laufwerk</param>
        /// <param name="stichtag">gültiger Stichtag</param>
        public void Init(string laufwerk, DateTime? stichtag)
        {
	        // Forwards with no connection.
	        Init(laufwerk, stichtag, null);
        }

        /// <summary>
        /// Legt das Laufwerk fest (ohne Stichtag: es gilt der aktuelle Zeitpunkt).
        /// </summary>
        /// <param name="laufwerk">Laufwerk</param>
        public void Init(string laufwerk)
        {
            // Forwards with no Stichtag, so Stichtag reports the current time.
            Init(laufwerk, null, null);
        }

        /// <summary>
        /// Legt den Stichtag und Laufwerk fest.
        /// </summary>
        /// <param name="laufwerk">Laufwerk</param>
        /// <param name="stichtag">gültiger Stichtag</param>
		/// <param name="connection">Datenbankverbindungsobjekt</param>
		public virtual void Init(string laufwerk, DateTime? stichtag, VallaliaDbConnection connection)
        {
            // An empty or null laufwerk is rejected; this method keeps only laufwerk and stichtag,
            // not the connection.
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentNullException("laufwerk");

            this.laufwerk = laufwerk;
            this.stichtag = stichtag;
        }
        #endregion
        #region [Protected] Eigenschaften
        protected IBaseObjectValidatorService ValidatorService
        {
            get
            {
                // Looked up from this control upwards through the Site chain on first use.
                if (validatorService == null)
                    validatorService = this.FindService<IBaseObjectValidatorService>();
                return validatorService;
            }
        }

        protected DataLayerService DataService
        {
            get
            {
                if (dataService == null)
                    dataService = this.FindService<DataLayerService>();
                return dataService;
            }
        }

        private T FindService<T>()
        {
            // Starts at this control and asks each sited control up the Parent chain for the
            // service; the first non-null answer wins, and default(T) is returned if there is
            // none.
            Control c = this;
            do
            {
                ISite site = c.Site;
                if (site != null)
                {
                    T service = (T)site.GetService(typeof(T));
                    if (service != null)
                        return service;
                }
                c = c.Parent;
            }
            while (c != null);
            return default(T);
        }
        #endregion
        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> 
        /// and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; 
        /// false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The strike-out font is owned by this control and is released only on explicit
            // disposal.
            if (disposing)
            {
                if (fontDeleted != null)
                {
                    fontDeleted.Dispose();
                    fontDeleted = null;
                }
            }
        }

        #region OnEvents
        /// <summary>
		/// Löst das ReadOnlyChanged Event aus.
		/// </summary>
		/// <param name="e">Ereignisobjekt</param>
		protected virtual void OnReadOnlyChanged(EventArgs e)
		{
            // Handlers run only through these methods, so an override that does not call the base
            // stops the matching event from being raised.
            if (this.ReadOnlyChanged != null)
                this.ReadOnlyChanged(this, e);
		}

		/// <summary>
		/// Löst das IndentableChanged Event aus.
		/// </summary>
		/// <param name="e">Ereignisobjekt</param>
		protected virtual void OnIndentableChanged(EventArgs e)
		{
            if (this.IndentableChanged != null)
                this.IndentableChanged(this, e);
		}

		/// <summary>
		/// Löst das IndentStateChanged Event aus.
		/// </summary>
		/// <param name="e">Ereignisobjekt</param>
		protected virtual void OnIndentStateChanged(EventArgs e)
		{
            if (this.IndentStateChanged != null)
                this.IndentStateChanged(this, e);
		}

	

        /// <summary>
		/// Löst das ChangedChanged Event aus.
		/// </summary>
		/// <param name="e">Ereignisobjekt</param>
		protected virtual void OnChangedChanged(EventArgs e)
		{
            if (this.ChangedChanged != null)
                this.ChangedChanged(this, e);
		}
		#endregion
    }
}
