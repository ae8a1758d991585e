using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Vallalia.Common.Controls {
	/// <summary>
	/// Stellt ein Suchfeld im Suchleisten-Stil dar, eingebettet in eine ToolStripControlHost Klasse damit es in einem <see cref="ToolStrip"/> angezeigt werden kann.
	/// </summary>
	[DesignerCategory( "Code" )]
	[Description( "Ein Explorer-Style Suchfeld." )]
	[DefaultEvent( "DoSearch" )]
	[DefaultProperty( "CueBanner" )]
	[ToolboxBitmap( typeof( SearchToolStripItem ), "SearchToolStripItem.png" )]
	[ToolStripItemDesignerAvailability( ToolStripItemDesignerAvailability.All )]
	public sealed class SearchToolStripItem : ToolStripControlHost {
		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="SearchToolStripItem"/>-Klasse.
		/// </summary>
		public SearchToolStripItem() : base( new SearchPanel() ) {
			// The control passed to the base constructor is kept typed, so the wrapper members
			// need no cast.
			panel = (SearchPanel)Control;
			panel.BorderColor = ProfessionalColors.ButtonPressedBorder;
			// Automatic sizing is turned off so the item keeps its 100-pixel default width instead
			// of the hosted control's preferred width; the AutoSize override below always reports
			// false.
			base.AutoSize = false;
		}

		private readonly SearchPanel panel;

		/// <summary>
		/// Wird ausgelöst, wenn der Benutzer die Enter-Taste drückt oder die Suchen- bzw. Löschen-Schaltfläche betätigt, oder die automatische zeitbasierte Suche ausgelöst wird.
		/// </summary>
		[Description( "Wird ausgelöst, wenn der Benutzer die Enter-Taste drückt oder die Suchen- bzw. Löschen-Schaltfläche betätigt, oder die automatische zeitbasierte Suche ausgelöst wird." )]
		public event EventHandler DoSearch {
			// Handlers are attached to the hosted panel, so the sender they receive is the
			// SearchPanel, not this item.
			add { panel.DoSearch += value; }
			remove { panel.DoSearch -= value; }
		}


		/// <summary>
		/// Ruft die textliche Zusatzinformation ab, die in das Suchfeld eingebettet wird, oder legt sie fest.
		/// </summary>
		[Description( "Sets the textual cue, or tip, that is displayed by the edit control to prompt the user for information." )]
		[DefaultValue( "" )]
		public string CueBanner {
			get { return panel.CueBanner; }
			set { panel.CueBanner = value;}
		}

		/// <summary>
		/// Die Verzögerung in Millisekunden, nach dem das Ereignis DoSearch durch Änderung vom Text automatisch ausgelöst wird.
		/// </summary>
		[DefaultValue( 400 )]
		[Description( "Die Verzögerung in Millisekunden, nach dem das Ereignis DoSearch durch Änderung vom Text automatisch ausgelöst wird." )]
		public int AutoSearchDelay {
			get { return panel.AutoSearchDelay; }
			set { panel.AutoSearchDelay = value; }
		}

		/// <summary>
		/// Nicht unterstützt.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[DefaultValue( "" )]
		[Description( "Der Suchtext." )]
		[Browsable( false )]
		public override string Text {
			get { return panel.Text; }
			set { panel.Text = value; }
		}

		/// <summary>
		/// Gibt die Anzahl von Zeichen im Text des Steuerelements zurück.
		/// </summary>
		[Browsable( false )]
		public int TextLength {
			get { return panel.TextLength; }
		}

		/// <summary>
		/// Ruft die Position des ersten ausgewählten Zeichenes im gegenwärtigen Text des Steuerelements ab oder legt sie fest.
		/// </summary>
		[Browsable( false )]
		public int SelectionStart {
			get { return panel.SelectionStart; }
			set { panel.SelectionStart = value; }
		}

		/// <summary>
		/// Diese Member ist nicht vorhanden.
		/// </summary>
		[Browsable( false )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[DefaultValue( "" )]
		public new string ToolTipText {
			// The item shows no tooltip; reads always return empty and writes are ignored.
			get { return string.Empty; }
			set { }
		}

		/// <summary>
		/// Ruft einen Wert ab, der angibt, ob das Element automatisch in der Größe geändert wird, um ausreichend Platz für seinen Inhalt zu bieten.
		/// </summary>
		[Browsable( false )]
		[DefaultValue( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public new bool AutoSize {
			get { return false; }
		}

		protected override Size DefaultSize {
			get {
				// Only the width is fixed at 100; the height comes from the base default.
				var s = base.DefaultSize;
				return new Size(100, s.Height);
			}
		}

		/// <summary>
		/// Ruft einen Wert ab, der angibt, ob die <see cref="ToolStripItem"/> ausgewählt werden kann.
		/// </summary>
		public override bool CanSelect {
			get { return true; }
		}

		/// <summary>
		/// Ruft einen Wert ab, der angibt, ob die <see cref="ToolStripItem"/> ausgewählt ist.
		/// </summary>
		public override bool Selected {
			// Selection and focus follow whether focus is anywhere inside the panel, including its
			// text box.
			get { return panel.ContainsFocus; }
		}

		/// <summary>
		/// Ruft einen Wert ab, der angibt, ob das Steuerelement oder eins seiner untergeordneten Steuerelemente den Eingabefokus hat.
		/// </summary>
		public override bool Focused {
			get { return panel.ContainsFocus; }
		}

		/// <summary>
		/// Gibt die von <see cref="SearchToolStripItem"/> verwendeten Ressourcen frei.
		/// </summary>
		/// <param name="disposing"><b>true</b>, wenn verwaltete Ressourcen gelöscht werden sollen, andernfalls <b>false</b>.</param>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				// The hosted panel is disposed explicitly before the base dispose runs.
				panel.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Wird ausgelöst, wenn das Steuerelement den Fokus erhält.
		/// </summary>
		/// <param name="e">Ereignisdaten</param>
		protected override void OnGotFocus( EventArgs e ) {
			// Passes focus to the panel, which forwards it to its text box.
			panel.Focus();
		}
	}
}
