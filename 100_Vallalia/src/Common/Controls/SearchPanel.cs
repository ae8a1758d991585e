using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Resources;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Vallalia.Common.Controls {
	/// <summary>
	/// Stellt ein Suchfeld im Suchleisten-Stil dar.
	/// </summary>
	[DesignerCategory( "Code" )]
	[Description( "Ein Explorer-Style Suchfeld." )]
	[DefaultEvent( "DoSearch" )]
	[DefaultProperty( "CueBanner" )]
	[ToolboxBitmap( typeof( SearchPanel ), "SearchToolStripItem.png" )]
	[Designer( typeof( ControlDesigner ) )]
	public class SearchPanel : Panel {
		/// <summary>
		/// Glyph für die Suchen-Schaltfläche.
		/// </summary>
		private static readonly Image SearchGlyph;

		/// <summary>
		/// Glyph für die Zurücksetzen-Schaltfläche.
		/// </summary>
		private static readonly Image ResetGlyph;

		/// <summary>
		/// Interne Steuerelement: Suchfeld
		/// </summary>
		private readonly TextBoxEx textBox;

		/// <summary>
		/// Interne Steuerelement: Suchen-/Zurücksetzen-Schaltfläche.
		/// </summary>
		private readonly Button button;

		/// <summary>
		/// Verzögerungstimer zum automatischem Suchen.
		/// </summary>
		private readonly Timer searchTimer;

		/// <summary>
		/// Base64-encoded PNG for the search button glyph, decoded once in the static constructor
		/// into SearchGlyph.
		/// </summary>
		private const string searchGlyphData =
			"iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAGXRFWHRTb2Z0d2FyZQBBZG9iZSBJ\r\n" +
			"bWFnZVJlYWR5ccllPAAAAjZJREFUeNpi/PHjBwMlgAWPHBMQ2wGxGhD/AuKbQHycWANc/v5nKFr7\r\n" +
			"5LPk9U+/BNiYGP9q87F99JPm2QqUA+GTMIWMWLzgdP/Tr9q6Uy8MHn7+JYAsoS3E8brFXOKCMAdL\r\n" +
			"JZB7FuZMFGf//fe/pGn3I/0nDz4LqP5nfJ+rIngxTZH/isyv/59v3P4o2rjnsR5QnTeyP5GBzaYr\r\n" +
			"byUePP8qqMDF8n5WgNKJUF3hohgD0YqZAUrHhJgYvl1+8En8yvOvLkC1CtgMULvx5IsAw48/DK7K\r\n" +
			"/E+YmRgnAMX2gfzNy868zEqG5xlI7tKjzwLQwMUw4A/Lv3//GH78Zvj27TczkC+IJMfx/dtvFpAc\r\n" +
			"K8P/fyC12Aw4a6HE/5rh52+GLSeeKr36+DMFKJYPxMU3n36JOnLppSzz7z//rFQF3gLFLmKLRkM+\r\n" +
			"DqY/LL9///347idHfNcxB2NVIfU/f/8znb39TuLP33/MkY4K16WFOFcC1b5Fj8a4i3feplbOOGX+\r\n" +
			"7ecfVmlR7k9PX3/lg0myMjP9DXVSupXmpzkFyJ0DTVxwF8Sdv/Eytax/r/m3H79ZjbUkX/SXOJ5/\r\n" +
			"9e4r2+U7r/hYWZj/GWqIfxTg5VgNVLsIphnmAqWzVx8vLGhda/7t+y9WU135F1PrQ88zMzOBEssj\r\n" +
			"IFaCBtgdIP6KLSkb7zl4VvTtiwes5oaqyJovwgIWb24CuoAbiLOmzFx47suXr9uAbH1QuBCLkQMR\r\n" +
			"lPOOAPE/UrIzQIABADg3FG3iYdVHAAAAAElFTkSuQmCC";

		/// <summary>
		/// Base64-encoded PNG for the reset button glyph, decoded once in the static constructor
		/// into ResetGlyph.
		/// </summary>
		private const string resetGlyphData =
			"iVBORw0KGgoAAAANSUhEUgAAAAsAAAALCAMAAACecocUAAAABGdBTUEAALGOfPtRkwAAACBjSFJN\r\n" +
			"AACHDwAAjA8AAP1SAACBQAAAfXkAAOmLAAA85QAAGcxzPIV3AAADAFBMVEUAAAAkTXsoW4ssaZww\r\n" +
			"dqxUbo80gbl9kap/l7JlpNCBn7uEp8WGr8+ItdaKutvY2Nji4uLj4+Pl5eXw8PDy8vL29vb6+vr7\r\n" +
			"+/v+/v7///8AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA\r\n" +
			"AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA\r\n" +
			"AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA\r\n" +
			"AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA\r\n" +
			"AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA\r\n" +
			"AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA\r\n" +
			"AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA\r\n" +
			"AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA\r\n" +
			"AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA\r\n" +
			"AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA\r\n" +
			"AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA\r\n" +
			"AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA\r\n" +
			"AAAAAAAAAAAAAAAAAADLoOM+AAABAHRSTlP/////////////////////////////////////////\r\n" +
			"////////////////////////////////////////////////////////////////////////////\r\n" +
			"////////////////////////////////////////////////////////////////////////////\r\n" +
			"////////////////////////////////////////////////////////////////////////////\r\n" +
			"//////////////////////////////////////////////////////////////////////8AU/cH\r\n" +
			"JQAAAAlwSFlzAAAOwgAADsIBFShKgAAAABh0RVh0U29mdHdhcmUAcGFpbnQubmV0IDQuMC42/Ixj\r\n" +
			"3wAAAFhJREFUGFdFi0kWgCAMQ3FAQQSZh/sfNLa4MHlp/yIR+CUwxqDPV6Br19Cc7sTFHrZSCjHi\r\n" +
			"vZMj9wFvNuPnFvVayZW5qUU9lMYsTw9/SuaUA3VDTnP7CXgBZXk7d1jPyHYAAAAASUVORK5CYII=";

		private Color borderColor = SystemColors.ButtonShadow;
		/// <summary>
		/// Remembers the colour last set through BackColor so that re-enabling restores it after
		/// OnEnabledChanged painted the disabled colour.
		/// </summary>
		private Color backColor;

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="SearchPanel"/>-Klasse.
		/// </summary>
		public SearchPanel() {
			textBox = new TextBoxEx();
			button = new Button();

			// Layout is suspended while both child controls are added and positioned;
			// ResumeLayout(true) then runs OnLayout once with the final sizes.
			SuspendLayout();
			BackColor = SystemColors.Window;
			Controls.Add( button );
			Controls.Add( textBox );
			// DefaultSize derives from FontHeight, so the panel's height follows the font; the
			// button height below reads Height and must come after this line.
			Size = DefaultSize;

			textBox.Anchor = AnchorStyles.None;
			textBox.BorderStyle = BorderStyle.None;
			textBox.Location = new Point( 3, 3 );
			textBox.Margin = new Padding( 0 );
			textBox.Size = new Size( 81, 12 );
			textBox.TabIndex = 0;
			textBox.ShowCueWithFocus = true;
			textBox.TextChanged += OnTextBoxTextChanged;
			textBox.KeyPress += OnTextBoxKeyPress;

			button.Anchor = AnchorStyles.None;
			button.FlatAppearance.BorderSize = 0;
			button.FlatStyle = FlatStyle.Flat;
			button.Image = SearchGlyph;
			button.Location = new Point( 83, 1 );
			button.Margin = new Padding( 0 );
			// Button height is the panel height minus a one-pixel border at top and bottom;
			// OnLayout recomputes it on every resize.
			button.Size = new Size( 16, Height - 2 );
			button.TabIndex = 1;
			button.Click += OnButtonClick;
			button.TabStop = false;

			// Every text change restarts this timer, so DoSearch fires only once typing has paused
			// for the interval, 400 ms by default.
			searchTimer = new Timer { Interval = 400 };
			searchTimer.Tick += OnSearchTimerTick;

			ResumeLayout( true );
		}

		/// <summary>
		/// Wird ausgelöst, wenn der Benutzer die Enter-Taste drückt oder die Suchen- bzw. Löschen-Schaltfläche betätigt, oder die automatische zeitbasierte Suche ausgelöst wird.
		/// </summary>
		[Description( "Wird ausgelöst, wenn der Benutzer die Enter-Taste drückt oder die Suchen- bzw. Löschen-Schaltfläche betätigt, oder die automatische zeitbasierte Suche ausgelöst wird." )]
		public event EventHandler DoSearch;


		/// <summary>
		/// Ruft die textliche Zusatzinformation ab, die in das Suchfeld eingebettet wird, oder legt sie fest.
		/// </summary>
		[Description( "Sets the textual cue, or tip, that is displayed by the edit control to prompt the user for information." )]
		[DefaultValue( "" )]
		public string CueBanner {
			get { return textBox.CueBanner; }
			set { textBox.CueBanner = value; }
		}

		/// <summary>
		/// Die Verzögerung in Millisekunden, nach dem das Ereignis DoSearch durch Änderung vom Text automatisch ausgelöst wird.
		/// </summary>
		[DefaultValue( 400 )]
		[Description( "Die Verzögerung in Millisekunden, nach dem das Ereignis DoSearch durch Änderung vom Text automatisch ausgelöst wird." )]
		public int AutoSearchDelay {
			// Forwards straight to Timer.Interval, which throws for values of zero or less.
			get { return searchTimer.Interval; }
			set { searchTimer.Interval = value; }
		}

		/// <summary>
		/// Nicht unterstützt.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[DefaultValue( "" )]
		[Description( "Der Suchtext." )]
		[Browsable( false )]
		public override string Text {
			get { return textBox.Text; }
			set { textBox.Text = value; }
		}

		/// <summary>
		/// Gibt die Anzahl von Zeichen im Text des Steuerelements zurück.
		/// </summary>
		[Browsable( false )]
		public int TextLength {
			get { return textBox.TextLength; }
		}

		/// <summary>
		/// Ruft die Position des ersten ausgewählten Zeichenes im gegenwärtigen Text des Steuerelements ab oder legt sie fest.
		/// </summary>
		[Browsable( false )]
		public int SelectionStart {
			get { return textBox.SelectionStart; }
			set { textBox.SelectionStart = value; }
		}

		/// <summary>
		/// Wählt den gesamten Text im Suchfeld aus.
		/// </summary>
		public void SelectAll() {
			textBox.SelectAll();
		}

		/// <summary>
		/// Ruft den Rahmenstil des Text-Steuerelements ab oder legt diesen fest.
		/// </summary>
		[Browsable( false )]
		[DefaultValue( BorderStyle.FixedSingle )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public new BorderStyle BorderStyle {
			// The frame is always drawn in OnPaint, so this property always reports FixedSingle
			// and ignores writes.
			get { return BorderStyle.FixedSingle; }
			set { }
		}

		/// <summary>
		/// Die Farbe der Umrandung.
		/// </summary>
		[DefaultValue( typeof( Color ), "ButtonShadow" )]
		[Description( "Die Farbe der Umrandung." )]
		public Color BorderColor {
			get { return borderColor; }
			set {
				borderColor = value;
				Invalidate( false );
			}
		}

		/// <summary>
		/// Wird ausgelöst, wenn sich der Wert der Enabled-Eigenschaft geändert hat. 
		/// </summary>
		/// <param name="e">Ein <see cref="EventArgs"/> das die Ereignisdaten enthält.</param>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected override void OnEnabledChanged( EventArgs e ) {
			base.OnEnabledChanged( e );
			// Änderung der Zeichen tut es allein nicht...
			textBox.Visible = Enabled;
			// Writes base.BackColor directly so the disabled colour does not overwrite the
			// remembered backColor field.
			base.BackColor = Enabled ? backColor : SystemColors.Control;
		}

		/// <summary>
		/// Ruft die Hintergrundfarbe für das Steuerelement ab oder legt sie fest.
		/// </summary>
		[DebuggerNonUserCode]
		public override Color BackColor {
			[DebuggerStepThrough]
			get { return base.BackColor; }
			[DebuggerStepThrough]
			set {
				base.BackColor = value;
				backColor = value;
			}
		}

		/// <summary>
		/// Nicht unterstützt.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public new Color DefaultBackColor {
			// Hides Control.DefaultBackColor so the reported default follows the Enabled state.
			get { return Enabled ? SystemColors.Window : SystemColors.Control; }
		}

		/// <summary>
		/// Ruft einen Wert ab, der angibt, ob das Steuerelement oder eins seiner untergeordneten Steuerelemente den Eingabefokus hat.
		/// </summary>
		public override bool Focused {
			// Also counts as focused while the inner text box holds the focus, since OnGotFocus
			// passes focus on to it.
			get { return base.Focused || textBox.Focused; }
		}

		/// <summary>
		/// Ruft die Koordinaten der Clientgröße der Anzeige ab.
		/// </summary>
		public override Rectangle DisplayRectangle {
			get {
				Rectangle r = base.DisplayRectangle;
				// Shrinks the client area by one pixel per side so child layout keeps clear of the
				// border drawn in OnPaint.
				r.Inflate( -1, -1 );
				return r;
			}
		}

		/// <summary>
		/// Wird ausgelöst, wenn das Steuerelement neu gezeichnet wird.
		/// </summary>
		/// <param name="e">Ein <see cref="PaintEventArgs"/> das die Ereignisdaten enthält.</param>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected override void OnPaint( PaintEventArgs e ) {
			base.OnPaint( e );

			using( var p = new Pen( borderColor ) ) {
				// Width - 1 and Height - 1 keep the one-pixel frame inside the client area; e.g. a
				// 100x20 panel draws from (0,0) to (99,19).
				e.Graphics.DrawRectangle( p, 0, 0, Width - 1, Height - 1 );
			}
		}

		/// <summary>
		/// Wird ausgelöst, wenn das Steuerelement den Fokus erhält.
		/// </summary>
		/// <param name="e">Ereignisdaten</param>
		protected override void OnGotFocus( EventArgs e ) {
			// Focus is always passed to the text box, so the panel itself never keeps the caret.
			textBox.Focus();
		}

		/// <summary>
		/// Verarbeitet den Tastendruck von bestimmten speziellen Tasten.
		/// </summary>
		/// <param name="keyData">Einer der <see cref="Keys"/>-Werte, der die zu verarbeitende Taste darstellt.</param>
		/// <returns><b>true</b> wenn das Zeichen verarbeitet wurde; andernfalls <b>false</b>.</returns>
		protected override bool ProcessDialogKey( Keys keyData ) {
			// Escape on an empty box falls through to the base handling, so a dialog can still use
			// it, for example to close.
			if( keyData == Keys.Escape && textBox.TextLength > 0 ) {
				// TxtSearch.Clear würde auch PerformClick anstoßen.
				textBox.ResetText();
				// The button click clears nothing further here because the text is already empty;
				// it refocuses the box and raises DoSearch.
				button.PerformClick();
				return true;
			}
			return base.ProcessDialogKey( keyData );
		}

		/// <summary>
		/// Gibt die von <see cref="SearchPanel"/> verwendeten Ressourcen frei.
		/// </summary>
		/// <param name="disposing"><b>true</b>, wenn verwaltete Ressourcen gelöscht werden sollen, andernfalls <b>false</b>.</param>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				searchTimer.Stop();
				searchTimer.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Wird ausgelöst, wenn das Layout der untergeordneten Komponenten neu aufgebaut wird.
		/// </summary>
		/// <param name="levent">(optional) Informationen zu dieser Layoutänderung.</param>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected override void OnLayout( LayoutEventArgs levent ) {
			base.OnLayout( levent );
			// Only reacts to layout of the panel itself, not of its children, so resizing the
			// button or text box inside this block does not retrigger it.
			if( levent.AffectedControl == this ) {
				SuspendLayout();
				button.Top = 1;
				// The button is pinned to the right edge, one pixel inside the border.
				button.Left = ClientSize.Width - button.Width - 1;
				button.Height = ClientSize.Height - 2;
				textBox.Left = 3;
				// Centres the borderless text box vertically; e.g. ClientSize.Height 20 and
				// textBox.Height 13 give Top = 3.
				textBox.Top = ( ClientSize.Height - textBox.Height ) / 2;
				// The text box fills the space between the left inset and the button, leaving a
				// one-pixel gap.
				textBox.Width = button.Left - textBox.Left - 1;
				ResumeLayout();
			}
		}

		/// <summary>
		/// Ruft den Abstand zwischen den unteren und den oberen Rändern eines Steuerelements ab, der vorhanden sein muss, um es anzuzeigen, bzw. legt diesen Wert fest.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override Size MinimumSize {
			// Minimum and maximum heights match DefaultSize, so the height is fixed by the font;
			// the setter ignores values. A maximum width of 0 means no width limit.
			get { return new Size( 32, FontHeight + 3 + SystemInformation.BorderSize.Height * 4 ); }
			set { }
		}

		/// <summary>
		/// Ruft den Abstand zwischen den unteren und den oberen Rändern eines Steuerelements ab, der vorhanden sein muss, um es anzuzeigen, bzw. legt diesen Wert fest.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override Size MaximumSize {
			get { return new Size( 0, FontHeight + 3 + SystemInformation.BorderSize.Height * 4 ); }
			set { }
		}

		protected override Size DefaultSize {
			// Height is the font height plus 3 pixels plus four system border heights; e.g.
			// FontHeight 13 and a border of 1 give 100x20.
			get { return new Size( 100, FontHeight + 3 + SystemInformation.BorderSize.Height * 4 ); }
		}

		/// <summary>
		/// Wird ausgelöst, wenn sich der Wert der Eigenschaft <see cref="Control.FontHeight"/> ändert.
		/// </summary>
		/// <param name="e">Ein <see cref="EventArgs"/>, das die Ereignisdaten enthält.</param>
		protected override void OnFontChanged( EventArgs e ) {
			base.OnFontChanged( e );
			// Bei Font-Änderung MinimumSize neu setzen, da es sich von FontHeight ableitet.
			base.MinimumSize = MinimumSize;
		}


		/// <summary>
		/// Handles the <see cref="Control.Click">Click</see> event of the #btnSearch element.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		private void OnButtonClick( object sender, EventArgs e ) {
			// Because the button shows the reset glyph whenever text exists, a click clears the
			// text; with an empty box it only searches.
			if( textBox.TextLength > 0 ) {
				textBox.ResetText();
			}
			textBox.Focus();
			OnDoSearch( EventArgs.Empty );
		}

		/// <summary>
		/// Handles the <see cref="Control.TextChanged">TextChanged</see> event of the #txtSearch element.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		private void OnTextBoxTextChanged( object sender, EventArgs e ) {
			// The glyph shows reset while there is text to clear and search otherwise.
			button.Image = textBox.TextLength > 0 ? ResetGlyph : SearchGlyph;
			OnTextChanged( e );
			// Disabling and re-enabling restarts the countdown, so each keystroke pushes the
			// automatic search back by the full interval.
			searchTimer.Enabled = false; // Auch wenn das Ereignis auf "false" prüft, zählt nur ein Enabled=true. Seltsam.
			searchTimer.Enabled = true;
		}

		/// <summary>
		/// Handles the <see cref="Control.KeyPress">KeyPress</see> event of the #txtSearch element.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <see cref="KeyPressEventArgs"/> that contains the event data.</param>
		private void OnTextBoxKeyPress( object sender, KeyPressEventArgs e ) {
			// Enter and Escape arrive as control characters whose codes equal the Keys values, so
			// this cast matches them.
			switch( (Keys)e.KeyChar ) {
				case Keys.Enter:
					// Marking the key handled stops the default beep for Enter in a single-line
					// text box, even when no search runs.
					e.Handled = true;
					if( textBox.TextLength > 0 ) {
						OnDoSearch( EventArgs.Empty );
					}
					break;
				case Keys.Escape:
					// Wenn keine Suche initiiert wird, keinen Signalton hören.
					e.Handled = true;
					if( textBox.TextLength > 0 ) {
						// Setting Text raises TextChanged and restarts the timer; OnDoSearch right
						// after stops it again, so only one search runs.
						textBox.Text = string.Empty;
						OnDoSearch( EventArgs.Empty );
					}
					break;
			}
		}

		/// <summary>
		/// Handles the <see cref="Timer.Tick">Tick</see> event of the #searchTimer element.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		private void OnSearchTimerTick( object sender, EventArgs e ) {
			OnDoSearch( EventArgs.Empty );
		}

		/// <summary>
		/// Wird beim Auslösen von <see cref="DoSearch"/> aufgerufen.
		/// </summary>
		/// <param name="e">Ereignisargumente.</param>
		private void OnDoSearch( EventArgs e ) {
			// Stops any pending automatic search so a search triggered manually is not repeated by
			// the timer.
			searchTimer.Enabled = false;

			if( DoSearch != null ) {
				// Keeps the previous glyph and shows the search glyph while the handlers run;
				// Refresh paints it at once, because the UI thread is busy until they return.
				Image oldImage = button.Image; // Andere Glyph während Suche zeigen.
				try {
					button.Image = SearchGlyph;
					button.Refresh();
					DoSearch( this, e );
				} finally {
					// Restored in finally so a throwing handler does not leave the search glyph
					// showing.
					button.Image = oldImage;
				}
			}
		}

		/// <summary>
		/// Static constructor.
		/// </summary>
		static SearchPanel() {
			// Image.FromStream can need its stream for the image's lifetime; these glyphs are used
			// after the stream is disposed.
			using( var memStream = new MemoryStream( Convert.FromBase64String( searchGlyphData ) ) ) {
				SearchGlyph = Image.FromStream( memStream );
			}
			using( var memStream = new MemoryStream( Convert.FromBase64String( resetGlyphData ) ) ) {
				ResetGlyph = Image.FromStream( memStream );
			}
		}
	}
}
