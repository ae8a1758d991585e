namespace Vallalia.Kanzlei.Text20
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Printing;
	using System.IO;
	using System.Windows.Forms;
	using System.Windows.Forms.VisualStyles;

	using Vallalia.Beratung;
	using Vallalia.Common;
	using Vallalia.Kanzlei.Bausteine;
	using Vallalia.Kanzlei.Bausteine.Controls;
	using Vallalia.Kanzlei.Properties;
	using Vallalia.Kanzlei.Text;
	using Vallalia.Kanzlei.Txt;

	using ITxTextField = Vallalia.Kanzlei.Text.ITxTextField;

	[DescriptionAttribute("Das vallalia TextControl für den Report")]
	[DesignerCategory("code")]
	public class VallaliaTextControl20 : Control, IVallaliaTextControlBase
	{
		#region Private Fields

		private ITxTextControl internalControl;
		private ButtonBar20 buttonBar;
		private RulerBar20 rulerBar;
		private RulerBar20 verticalRulerBar;
		private StatusBar20 statusBar;
		private string text;
		private Font font;
		private bool allowDrop;
		private bool allowUndo = true;
		private bool textFieldsDeleteable;
		private bool documentTargetAreaEditable = true;
		private bool documentTargetAreaCheckChanged;
		private bool spellCheckerEnabled;
		private bool hyphenationEnabled;
		private bool readOnly;
		private bool viewNormal;
		private Size pageSize;
		private bool landscape;
		private Margins pageMargins;

		private readonly List<NativeWindowBausteinUserAction> bausteinUserActions;
		private ToolTip bausteinUserTooltip;
		private BausteinUserActionNavigator bausteinUserActionNavigator;
		private readonly ProfessionalColorTable colorTable;
		private readonly VallaliaColorTable vallaliaColorTable;
		private Image bausteinUserImageIcon = Resources.EntityDataModel_ComplexTypeProperty_16x16;
		private Image bausteinUserImageBn = Resources.EntityDataModel_ComplexTypeProperty_12x12;

		#endregion Private Fields

		#region Public Events

		[DescriptionAttribute("Indicates that the contents of a document have been changed.")]
		public event EventHandler Changed;
		[DescriptionAttribute("Occurs when the current input position has been moved to a position that belongs to a text field.")]
		public event EventHandler TextFieldEntered;
		[DescriptionAttribute("Occurs when the current input position has left a text field.")]
		public event EventHandler TextFieldLeft;
		[DescriptionAttribute("Occurs when a text field has been clicked on that represents a link to a target in the document.")]
		public event EventHandler<DocumentLinkEventArgs> DocumentLinkClicked;
		[DescriptionAttribute("Das Ereignis wird ausgelöst bevor ein berechneten Targetbereich wieder zurück zu einem Textfeld gewandelt werden soll..")]
		public event EventHandler<BeforeRebuildTargetAreaEventArgs> BeforeRebuildTargetArea;

		[DescriptionAttribute("Das Ereignis wird ausgelöst wenn ein ParseBaustein20 angefordert wird.")]
		public event EventHandler<GetParseBausteinEventArgs> GetParseBaustein;

		[DescriptionAttribute("Das Ereignis wird ausgelöst wenn ein Aktion welche GetParseBaustein auslöste beendet wurde.")]
		public event EventHandler<EventArgs> FinishedParseBaustein;

		#endregion Public Events

		#region Constructor

		/// <summary>
		/// Loads the text component through RuntimeLoader. If the type is missing, the instance
		/// cannot be created, or there is a license failure, the control shows an error label
		/// instead, and internalControl stays null.
		/// </summary>
		public VallaliaTextControl20()
		{
			bool initedOk = false;
			string message = "TextControl konnte nicht geladen werden.";

			this.bausteinUserActions = new List<NativeWindowBausteinUserAction>();

			try
			{
				Type type = RuntimeLoader.GetTypeTextControl();
				if (type == null)
				{
					// The early returns leave initedOk false, so the finally block adds the error
					// label.
					return;
				}

				Control ctrl = Activator.CreateInstance(type, true) as Control;
				this.internalControl = ctrl as ITxTextControl;
				if (this.internalControl == null)
				{
					return;
				}

				// eigene Rückrufe etc anhängen...
				this.internalControl.DocumentLinkClickedCallback = new TxDocumentLinkClickedCallback(this.DocumentLinkClickedCallback);
				this.internalControl.BeforeRebuildTargetAreaCallback = new TxBeforeRebuildTargetAreaCallback(this.BeforeRebuildTargetAreaCallback);
				this.internalControl.Changed += new EventHandler(this.internalControl_Changed);
				this.internalControl.TextFieldEntered += new EventHandler(this.internalControl_TextFieldEntered);
				this.internalControl.TextFieldLeft += new EventHandler(this.internalControl_TextFieldLeft);

				this.Controls.Add(ctrl);
				ctrl.Dock = DockStyle.Fill;

				ToolStripProfessionalRenderer renderer = ToolStripManager.Renderer as ToolStripProfessionalRenderer;
				if (renderer != null)
					this.colorTable = renderer.ColorTable;
				else
					this.colorTable = new ProfessionalColorTable();
				// This is null unless the renderer's color table is the project's own table. The
				// drawing code then falls back to the standard ProfessionalColorTable colors.
				this.vallaliaColorTable = this.colorTable as VallaliaColorTable;

				this.bausteinUserTooltip = new ToolTip();
				this.bausteinUserTooltip.ShowAlways = true;

				// The navigator starts hidden and is shown only after CheckBausteinUserActions has
				// run.
				this.bausteinUserActionNavigator = new BausteinUserActionNavigator(this, new Point(25, 5));
				this.bausteinUserActionNavigator.Visible = false;
				this.Controls.Add(this.bausteinUserActionNavigator);

				// initedOk must be set before returning. Otherwise the finally block would lay the
				// error label over a working editor.
				initedOk = true;
				return;
			}
			catch (System.Reflection.TargetInvocationException inner)
			{
				// Only a license failure inside the constructor is swallowed, with a specific
				// message. Every other construction error propagates to the caller.
				if (inner.InnerException is System.ComponentModel.LicenseException)
				{
					message = "TXT Lizenzfehler.\r\nIm Designer erlaubt, wenn es zur Laufzeit auftritt Rückmeldung machen.";
				}
				else
				{
					throw;
				}
			}
			finally
			{
				if (initedOk == false)
				{
					Label error = new Label();
					error.BorderStyle = BorderStyle.FixedSingle;
					error.Text = message;
					error.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
					error.Dock = DockStyle.Fill;
					Controls.Add(error);
				}
			}
		}

		#endregion Constructor

		#region Public Properties

		[BrowsableAttribute(false)]
		public ITxTextControl InternalControl
		{
			get { return this.internalControl; }
		}
		[BrowsableAttribute(false)]
		public bool IsInternalControlLoaded
		{
			get { return this.internalControl != null; }
		}
		ITxServerTextControl IVallaliaTextControlBase.InternalControl
		{
			get { return this.InternalControl; }
		}

		/// <summary>
		/// Each mirrored property writes both the inner control and a backing field. The backing
		/// value is returned only while no inner control is loaded, for example in the designer or
		/// after a load failure.
		/// </summary>
		public override string Text
		{
			get
			{
				if (this.internalControl != null)
				{
					return this.internalControl.Text;
				}

				return this.text;
			}

			set
			{
				if (this.internalControl != null)
				{
					this.internalControl.Text = value;
				}

				this.text = value;
			}
		}

		public new Font Font
		{
			get
			{
				if (this.internalControl != null)
				{
					return this.internalControl.Font;
				}

				return this.font;
			}

			set
			{
				if (this.internalControl != null)
				{
					this.internalControl.Font = value;
				}

				this.font = value;
			}
		}

		[BrowsableAttribute(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Size PageSize
		{
			get
			{
				if (this.internalControl != null)
				{
					return this.internalControl.PageSize;
				}

				return this.pageSize;
			}

			set
			{
				if (this.internalControl != null)
				{
					this.internalControl.PageSize = value;
				}

				this.pageSize = value;
			}
		}

		[BrowsableAttribute(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Landscape
		{
			get
			{
				if (this.internalControl != null)
				{
					return this.internalControl.Landscape;
				}

				return this.landscape;
			}

			set
			{
				if (this.internalControl != null)
				{
					this.internalControl.Landscape = value;
				}

				this.landscape = value;
			}
		}

		[BrowsableAttribute(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Margins PageMargins
		{
			get
			{
				if (this.internalControl != null)
				{
					return this.internalControl.PageMargins;
				}

				return this.pageMargins;
			}

			set
			{
				if (this.internalControl != null)
				{
					this.internalControl.PageMargins = value;
				}

				this.pageMargins = value;
			}
		}

		/// <summary>
		/// The members that forward without a null check need a loaded inner control. Check
		/// IsInternalControlLoaded first when loading may have failed.
		/// </summary>
		[BrowsableAttribute(false)]
		public int Pages
		{
			get
			{
				return this.internalControl.Pages;
			}
		}

		public override bool AllowDrop
		{
			get
			{
				if (this.internalControl != null)
				{
					return this.internalControl.AllowDrop;
				}

				return this.allowDrop;
			}

			set
			{
				if (this.internalControl != null)
				{
					this.internalControl.AllowDrop = value;
				}

				this.allowDrop = value;
			}
		}

		[DefaultValueAttribute(null)]
		public ButtonBar20 ButtonBar
		{
			get { return this.buttonBar; }
			set
			{
				if (this.internalControl != null)
				{
					this.internalControl.ButtonBar = value != null
						? value.InternalControl
						: null;
				}

				this.buttonBar = value;
			}
		}

		[DefaultValueAttribute(null)]
		public RulerBar20 RulerBar
		{
			get { return this.rulerBar; }
			set
			{
				if (this.internalControl != null)
				{
					this.internalControl.RulerBar = value != null
						? value.InternalControl
						: null;
				}

				this.rulerBar = value;
			}
		}

		[DefaultValueAttribute(null)]
		public RulerBar20 VerticalRulerBar
		{
			get { return this.verticalRulerBar; }
			set
			{
				if (this.internalControl != null)
				{
					this.internalControl.VerticalRulerBar = value != null
						? value.InternalControl
						: null;
				}

				this.verticalRulerBar = value;
			}
		}

		[DefaultValueAttribute(null)]
		public StatusBar20 StatusBar
		{
			get { return this.statusBar; }
			set
			{
				if (this.internalControl != null)
				{
					this.internalControl.StatusBar = value != null
						? value.InternalControl
						: null;
				}

				this.statusBar = value;
			}
		}

		[DefaultValueAttribute(true)]
		public bool AllowUndo
		{
			get
			{
				if (this.internalControl != null)
				{
					return this.internalControl.AllowUndo;
				}

				return this.allowUndo;
			}

			set
			{
				if (this.internalControl != null)
				{
					this.internalControl.AllowUndo = value;
				}

				this.allowUndo = value;
			}
		}

		[BrowsableAttribute(false)]
		public bool CanUndo
		{
			get { return this.internalControl.CanUndo; }
		}

		[BrowsableAttribute(false)]
		public bool CanRedo
		{
			get { return this.internalControl.CanRedo; }
		}

		[BrowsableAttribute(false)]
		public bool CanCopy
		{
			get { return this.internalControl.CanCopy; }
		}

		[BrowsableAttribute(false)]
		public bool CanPaste
		{
			get { return this.internalControl.CanPaste; }
		}

		public bool TextFieldsDeleteable
		{
			get
			{
				if (this.internalControl != null)
				{
					return this.internalControl.TextFieldsDeleteable;
				}

				return this.textFieldsDeleteable;
			}

			set
			{
				if (this.internalControl != null)
				{
					this.internalControl.TextFieldsDeleteable = value;
				}

				this.textFieldsDeleteable = value;
			}
		}

		[DefaultValueAttribute(true)]
		public bool DocumentTargetAreaEditable
		{
			get
			{
				if (this.internalControl != null)
				{
					return this.internalControl.DocumentTargetAreaEditable;
				}

				return this.documentTargetAreaEditable;
			}

			set
			{
				if (this.internalControl != null)
				{
					this.internalControl.DocumentTargetAreaEditable = value;
				}

				this.documentTargetAreaEditable = value;
			}
		}

		[DefaultValueAttribute(false)]
		public bool DocumentTargetAreaCheckChanged
		{
			get
			{
				if (this.internalControl != null)
				{
					return this.internalControl.DocumentTargetAreaCheckChanged;
				}

				return this.documentTargetAreaCheckChanged;
			}

			set
			{
				if (this.internalControl != null)
				{
					this.internalControl.DocumentTargetAreaCheckChanged = value;
				}

				this.documentTargetAreaCheckChanged = value;
			}
		}

		[BrowsableAttribute(false)]
		public bool BlockedArea
		{
			get { return this.internalControl.BlockedArea; }
		}

		[BrowsableAttribute(false)]
		public ITxSectionCollection Sections
		{
			get { return this.internalControl.Sections; }
		}

		[BrowsableAttribute(false)]
		public TxTextFieldCollection20 TextFields
		{
			// A new wrapper is created on every access.
			get { return new TxTextFieldCollection20(this.internalControl.TextFields); }
		}

		[BrowsableAttribute(false)]
		public IEnumerable<TxTextField20> ExtendedTextFields
		{
			// Enumeration is lazy. Each field is wrapped as it is reached, so the result reflects
			// the document at the time it is iterated.
			get
			{
				foreach (ITxTextField @field in this.internalControl.ExtendedTextFields)
				{
					yield return new TxTextField20(@field);
				}
			}
		}

		[BrowsableAttribute(false)]
		public TxSelection20 Selection
		{
			get { return new TxSelection20(this.internalControl.Selection); }
		}

		[DefaultValueAttribute(false), Description("Aktiviert die Rechtsschreibprüfung")]
		public bool SpellCheckerEnabled
		{
			get
			{
				if (this.internalControl != null)
				{
					return this.internalControl.SpellCheckerEnabled;
				}

				return this.spellCheckerEnabled;
			}

			set
			{
				if (this.internalControl != null)
				{
					this.internalControl.SpellCheckerEnabled = value;
				}

				this.spellCheckerEnabled = value;
			}
		}

		[DefaultValueAttribute(false), Description("Aktiviert die Silbentrennung")]
		public bool HyphenationEnabled
		{
			get
			{
				if (this.internalControl != null)
				{
					return this.internalControl.HyphenationEnabled;
				}

				return this.hyphenationEnabled;
			}

			set
			{
				if (this.internalControl != null)
				{
					this.internalControl.HyphenationEnabled = value;
				}

				this.hyphenationEnabled = value;
			}
		}

		[DefaultValueAttribute(false), Description("Bestimmt ob das TextControl nur lesend angezeigt werden soll")]
		public bool ReadOnly
		{
			get
			{
				if (this.internalControl != null)
				{
					return this.internalControl.ReadOnly;
				}

				return this.readOnly;
			}

			set
			{
				if (this.internalControl != null)
				{
					this.internalControl.ReadOnly = value;
				}

				this.readOnly = value;
			}
		}

		[DefaultValueAttribute(false), Description("Gets or sets the mode in which Text Control displays its contents.")]
		public bool ViewNormal
		{
			get
			{
				if (this.internalControl != null)
				{
					return this.internalControl.ViewNormal;
				}

				return this.viewNormal;
			}

			set
			{
				if (this.internalControl != null)
				{
					this.internalControl.ViewNormal = value;
				}

				this.viewNormal = value;
			}
		}

		[BrowsableAttribute(false)]
		public ITxTableCollection Tables
		{
			get { return this.internalControl.Tables; }
		}

		[BrowsableAttribute(false)]
		public ITxHeaderFooterCollection HeadersAndFooters
		{
			get { return this.internalControl.HeadersAndFooters; }
		}

		[BrowsableAttribute(false)]
		public ITxDocumentLinkCollection DocumentLinks
		{
			get { return this.internalControl.DocumentLinks; }
		}

		[BrowsableAttribute(false)]
		public ITxDocumentTargetCollection DocumentTargets
		{
			get { return this.internalControl.DocumentTargets; }
		}

		[BrowsableAttribute(false)]
		public ITxLineCollection Lines
		{
			get { return this.internalControl.Lines; }
		}

		#endregion Public Properties

		#region Public Methods

		public ITxPageCollection GetPages()
		{
			return this.internalControl.GetPages();
		}

		public void SpellCheckDialog()
		{
			this.internalControl.SpellCheckDialog();
		}

		public void Undo()
		{
			this.internalControl.Undo();
		}

		public void Redo()
		{
			this.internalControl.Redo();
		}

		public void Cut()
		{
			this.internalControl.Cut();
		}

		public void Copy()
		{
			this.internalControl.Copy();
		}

		public void Paste()
		{
			this.internalControl.Paste();
		}

		public void ClearUndo()
		{
			this.internalControl.ClearUndo();
		}

		public void Select(int start, int length)
		{
			this.internalControl.Select(start, length);
		}

		public void SetInputPosition(Point location) => this.internalControl.SetInputPosition(location);

		public void SetInputPosition(int textPosition) => this.internalControl.SetInputPosition(textPosition);

		public void SetInputPosition(int textPosition, bool insideTextField) => this.internalControl.SetInputPosition(textPosition, insideTextField);

		public void SetInputPosition(bool insideTextField) => this.internalControl.SetInputPosition(insideTextField);

		public void SetInputPosition(int page, int line, int column) => this.internalControl.SetInputPosition(page, line, column);

		public bool AddSection(bool newPage)
		{
			return this.internalControl.AddSection(newPage);
		}

		public void SectionFormatDialog(int activeTab)
		{
			this.internalControl.SectionFormatDialog(activeTab);
		}

		public DialogResult TableFormatDialog()
		{
			return this.internalControl.TableFormatDialog();
		}

		public void TableInsertDialog()
		{
			this.internalControl.TableInsertDialog();
		}

		public void PrintPreview(string docName)
		{
			this.internalControl.PrintPreview(docName);
		}

		/// <summary>
		/// Print-Option des TextControls benutzen (um unnötige Informationsprotokolle zu verhindern)
		/// </summary>
		/// <param name="docName"></param>
		public void PrintEx(string docName)
		{
			this.internalControl.PrintEx(docName);
		}

		/// <summary>
		/// Drucken an ein definiertes Printdocument welches man selber erstellt hat.
		/// </summary>
		/// <param name="pd"></param>
		public void Print(PrintDocument pd)
		{
			if (pd == null)
			{
				throw new ArgumentNullException("pd");
			}

			this.internalControl.Print(pd);
		}

		public int Find(string text, int start)
		{
			return this.internalControl.Find(text, start);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void InsertKuerzel(int kuerzelNr)
		{
			this.internalControl.InsertKuerzel(kuerzelNr);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool InsertTextfield(string text)
		{
			return this.internalControl.InsertTextfield(text);
		}

		/// <summary>
		/// Liefert die Rechteckinformation des letzen im Control vorhandenen Zeichens.
		/// </summary>
		/// <returns></returns>
		public Rectangle GetLastTextCharBounds()
		{
			return this.internalControl.GetLastTextCharBounds();
		}

		#endregion Public Methods

		#region Hilfsmittel für die Anwender-Interaktionen von Berichtsbausteinen

		/// <summary>
		/// Subclasses the inner editor's window so the floating button for one field or target area
		/// follows painting and scrolling. Exactly one of fromField and fromTargetArea is set, by
		/// the constructor that was used.
		/// </summary>
		private sealed class NativeWindowBausteinUserAction : NativeWindow, IDisposable
		{
			#region Private Fields

			private VallaliaTextControl20 textControl;
			private Control internalControl;

			private readonly string bausteinkuerzel;
			private readonly ReadOnlyCollection<string> bausteinkuerzelVernuepfte;

			private Text.ITxTextField fromField;
			private Text.ITxTargetArea fromTargetArea;

			private BausteinUserActionButton userButton;
			private NativeWindowBausteinUserActionButtonClicked buttonClicked;

			#endregion Private Fields

			#region Constructors

			private NativeWindowBausteinUserAction(VallaliaTextControl20 textControl
					, Vallalia.Beratung.Bausteintext baustein
					, IEnumerable<Vallalia.Beratung.Bausteintext> verknuepfteBausteine
					, Image bausteinUserImage
					, ToolTip bausteinUserTooltip
					, NativeWindowBausteinUserActionButtonClicked buttonClicked)
			{
				this.textControl = textControl;
				// This is null when the inner object is not a WinForms control. The window is then
				// never hooked, and no button is created.
				this.internalControl = textControl.internalControl as Control;

				this.bausteinkuerzel = baustein.CompleteText;
				this.buttonClicked = buttonClicked;

				string buttonTip = string.Empty;
				List<string> bausteinkuerzelVernuepfteList = new List<string>();
				List<string> verknuepfteBausteineTypen = new List<string>();
				// A null list is treated as empty. The tooltip lists the distinct type
				// descriptions of the links, or the Baustein's own type description when there are
				// none.
				foreach (Vallalia.Beratung.Bausteintext vBaustein in verknuepfteBausteine ?? new Bausteintext[0])
				{
					bausteinkuerzelVernuepfteList.Add(vBaustein.CompleteText);
					if (!verknuepfteBausteineTypen.Contains(vBaustein.Objekt.Typ.Beschreibung))
						verknuepfteBausteineTypen.Add(vBaustein.Objekt.Typ.Beschreibung);
				}
				this.bausteinkuerzelVernuepfte = new ReadOnlyCollection<string>(bausteinkuerzelVernuepfteList);

				if (verknuepfteBausteineTypen.Count == 0)
					buttonTip = baustein.Objekt.Typ.Beschreibung;
				else
					buttonTip = string.Join(", ", verknuepfteBausteineTypen.ToArray());

				if (this.internalControl != null)
				{
					// WindowProze attach
					this.AssignHandle(this.internalControl.Handle);

					// Zusatz-Control anzeigen
					userButton = new BausteinUserActionButton(textControl, bausteinUserImage);
					userButton.Click += userButton_Click;
					// The button is parented to the outer control rather than the editor, so
					// BringToFront keeps it above the docked editor.
					userButton.Parent = textControl;
					userButton.BringToFront();

					bausteinUserTooltip.SetToolTip(userButton, buttonTip);
				}
			}

			internal NativeWindowBausteinUserAction(VallaliaTextControl20 textControl
					, Text.ITxTextField field
					, Vallalia.Beratung.Bausteintext baustein
					, IEnumerable<Vallalia.Beratung.Bausteintext> verknuepfteBausteine
					, Image bausteinUserImage
					, ToolTip bausteinUserTooltip
					, NativeWindowBausteinUserActionButtonClicked buttonClicked)
				: this(textControl, baustein, verknuepfteBausteine
						, bausteinUserImage, bausteinUserTooltip, buttonClicked)
			{
				this.fromField = field;
				this.SetButtonPosition();
			}

			internal NativeWindowBausteinUserAction(VallaliaTextControl20 textControl
					, Text.ITxTargetArea targetArea
					, Vallalia.Beratung.Bausteintext baustein
					, Image bausteinUserImage
					, ToolTip bausteinUserTooltip
					, NativeWindowBausteinUserActionButtonClicked buttonClicked)
				: this(textControl, baustein, new Bausteintext[0]
						, bausteinUserImage, bausteinUserTooltip, buttonClicked)
			{
				this.fromTargetArea = targetArea;
				this.SetButtonPosition();
			}

			#endregion Constructors

			#region Destructors

			/// <summary>
			/// The finalizer runs the same cleanup, including ReleaseHandle.
			/// </summary>
			~NativeWindowBausteinUserAction()
			{
				this.Dispose(false);
			}

			#endregion Destructors

			#region Public Properties

			internal Text.ITxTextField FromField
			{
				get { return this.fromField; }
			}

			internal Text.ITxTargetArea FromTargetArea
			{
				get { return this.fromTargetArea; }
			}

			public string Bausteinkuerzel
			{
				get { return this.bausteinkuerzel; }
			}

			public ReadOnlyCollection<string> BausteinkuerzelVernuepfte
			{
				get { return this.bausteinkuerzelVernuepfte; }
			}

			/// <summary>
			/// A Start below 0 means the field is no longer in the document. For target areas both
			/// the begin and end markers must still be present.
			/// </summary>
			internal bool IsValid
			{
				get
				{
					if (this.fromField == null && this.fromTargetArea == null)
					{
						return false;
					}

					if (this.fromField != null)
					{
						if (this.fromField.Start < 0)
						{
							return false;
						}
					}
					else
					{
						if (((Text.ITxTextField)this.fromTargetArea.Begin.Target).Start < 0
							|| ((Text.ITxTextField)this.fromTargetArea.End.Target).Start < 0)
						{
							return false;
						}
					}

					return true;
				}
			}

			#endregion Public Properties

			#region Protected Methods

			/// <summary>
			/// After paint and scroll messages the button is repositioned, because the document
			/// coordinates of the field have moved. The base call comes first so the editor's state
			/// is current.
			/// </summary>
			protected override void WndProc(ref Message m)
			{
				if (internalControl == null)
				{
					base.WndProc(ref m);
					return;
				}

				switch (m.Msg)
				{
					case (int)WinMsgs.WM_PAINT:
					case (int)WinMsgs.WM_HSCROLL:
					case (int)WinMsgs.WM_VSCROLL:
						base.WndProc(ref m);
						this.SetButtonPosition();
						break;

					default:
						base.WndProc(ref m);
						break;
				}
			}

			#endregion Protected Methods

			#region Private Methods

			/// <summary>
			/// Places the button next to its field, or near the left edge of its target area. It
			/// hides and disables the button when the anchor is gone or off screen.
			/// </summary>
			private void SetButtonPosition()
			{
				if (this.userButton == null)
				{
					return;
				}

				if (this.IsValid == false)
				{
					this.userButton.Visible = false;
					this.userButton.Enabled = false;
					return;
				}

				Point targetPoint = Point.Empty;

				// Wenn nur ein Feld für den Baustein vorliegt, zeigen wir den Helfer gleich angrenzend des Feldes an.
				if (this.fromField != null)
				{
					Rectangle bounds = this.fromField.Bounds;
					targetPoint = this.textControl.InternalControl.DocumentPointToClient(
							new Point(bounds.Right, bounds.Top));
				}
				// Bei einem BausteinTargetBereich versuchen wir, den Helfer möglichst  am Rand des Reportfensters anzeigen zu lassen.
				else if (this.fromTargetArea != null)
				{
					Point startTP = this.textControl.InternalControl.DocumentPointToClient(this.fromTargetArea.Begin.Target.Bounds.Location);
					Point endTP = this.textControl.InternalControl.DocumentPointToClient(new Point(0, this.fromTargetArea.End.Target.Bounds.Bottom));
					// A strip 1 px wide spanning the area's vertical extent is clipped to the
					// editor bounds, so only the visible part of the area counts.
					Rectangle tb = new Rectangle(1, startTP.Y, 1, endTP.Y - startTP.Y);
					Rectangle cb = internalControl.Bounds;
					cb.Intersect(tb);
					// A visible part of 5 px or less gets no button.
					if (cb.IsEmpty == false
						&& cb.Y >= 0 && cb.Height > 5)
					{
						// Visible parts taller than 20 px center the button vertically. For
						// example, a clip from y=100 with height 60 places it at y=130. Shorter
						// parts put it at the top.
						if (cb.Height > 20)
							targetPoint = new Point(20, cb.Y + cb.Height / 2);
						else
							targetPoint = new Point(20, cb.Y);
					}
				}

				// Point.Empty doubles as "no target found". An anchor at exactly 0,0 is therefore
				// treated as hidden.
				if (targetPoint.IsEmpty == false
					&& ((this.internalControl.Bounds.Contains(this.userButton.Location)
						|| this.internalControl.Bounds.Contains(targetPoint))))
				{
					// The button is still moved when only its old location was inside the bounds,
					// so it leaves the view instead of staying stuck at the last visible spot.
					bool visible = this.internalControl.Bounds.Contains(targetPoint);
					this.userButton.Visible = visible;
					this.userButton.Enabled = visible;
					// The -6 offset centers the button on the anchor. A 12×12 image gives a 15×15
					// button, which is roughly centered by this offset.
					this.userButton.Location = new Point(targetPoint.X - 6, targetPoint.Y - 6);
				}
				else
				{
					this.userButton.Visible = false;
					this.userButton.Enabled = false;
				}
			}

			#endregion Private Methods

			#region Methods

			internal void Focus()
			{
				if (this.userButton != null)
				{
					this.userButton.Focus();
				}
			}

			#endregion Methods

			#region Events

			private void userButton_Click(object sender, EventArgs e)
			{
				// A button whose field has been removed does nothing, even when it is still
				// clickable.
				if (this.IsValid == false)
				{
					return;
				}

				if (this.buttonClicked != null)
				{
					this.buttonClicked(this);
				}
			}

			#endregion Events

			#region IDisposable Members

			public void Dispose()
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Disposal is the same for both paths. Unhooking the click and detaching the parent
			/// keeps the outer control from holding or painting a dead button.
			/// </summary>
			private void Dispose(bool disposing)
			{
				if (this.userButton != null)
				{
					this.userButton.Click -= new EventHandler(this.userButton_Click);
					this.userButton.Parent = null;
					if (!this.userButton.IsDisposed)
					{
						this.userButton.Dispose();
					}
				}

				this.userButton = null;
				this.buttonClicked = null;

				// The handle is released only when it was assigned, which happens only when
				// internalControl was set in the constructor.
				if (this.internalControl != null)
				{
					this.ReleaseHandle();
				}

				this.textControl = null;
				this.internalControl = null;

				this.fromField = null;
				this.fromTargetArea = null;
			}

			#endregion IDisposable Members
		}

		/// <summary>
		/// Erstellt ein nicht sichtbare BausteinUserActionNavigator  mit dem man vor und zurück springen kann.
		/// </summary>
		private sealed class BausteinUserActionNavigator : Control
		{
			#region Private Fields

			private VallaliaTextControl20 textControl;
			private readonly Point startPosition;
			private readonly Dictionary<DrawObjects, Rectangle> objectCoordinates;
			private readonly Dictionary<DrawObjects, Image> objectImages;
			private DrawObjects mouseHover;
			private Point lastMouseDownPosition;
			private string lastTooltip = string.Empty;

			#endregion Private Fields

			#region Constructors

			internal BausteinUserActionNavigator(VallaliaTextControl20 textControl, Point startPosition)
			{
				this.textControl = textControl;
				this.startPosition = startPosition;
				this.Location = startPosition;
				this.Size = new Size(200, 25);
				this.Padding = new Padding(2, 2, 2, 2);
				this.BackColor = SystemColors.Window;
				this.ForeColor = SystemColors.WindowText;

				this.objectCoordinates = new Dictionary<DrawObjects, Rectangle>();
				// The bar is 200×25 here, so its layout is computed now. OnSizeChanged computes it
				// again on every resize.
				this.ButtonPositions();

				this.objectImages = new Dictionary<DrawObjects, Image>();
				this.objectImages.Add(DrawObjects.Icon, textControl.bausteinUserImageIcon);
				this.objectImages.Add(DrawObjects.ButtonUp, Resources.arrow_up);
				this.objectImages.Add(DrawObjects.ButtonDown, Resources.arrow_down);
				this.objectImages.Add(DrawObjects.ButtonClose, Resources.CloseButton);
			}

			#endregion Constructors

			#region Internal Properties

			internal Point StartPosition
			{
				get { return this.startPosition; }
			}

			#endregion Internal Properties

			#region Private Methods

			/// <summary>
			/// Springt das Nativ-Fenster zum letzen noch vorhandenden Textfeld eines Berichtsbausteins (towards-top).
			/// </summary>
			/// <param name="selStart">current position</param>
			/// <returns>true hat geklappt</returns>
			private bool GoToPrevious(int selStart)
			{
				if (selStart < 0)
				{
					return false;
				}

				NativeWindowBausteinUserAction baustein = null;
				Int32 selStartMax = -1;
				foreach (NativeWindowBausteinUserAction currBaustein in this.textControl.bausteinUserActions)
				{
					if (currBaustein.IsValid == false)
					{
						continue;
					}

					int currentStart = -1;
					if (currBaustein.FromField != null)
					{
						currentStart = currBaustein.FromField.Start;
					}
					else if (currBaustein.FromTargetArea != null)
					{
						currentStart = ((Text.ITxTextField)currBaustein.FromTargetArea.Begin.Target).Start;
					}

					if (currentStart > -1 && currentStart < selStart)
					{
						if (baustein == null)
						{
							baustein = currBaustein;
							selStartMax = currentStart;
						}
						else if (currentStart > selStartMax)
						{
							baustein = currBaustein;
							selStartMax = currentStart;
						}
					}
				}

				if (baustein != null)
				{
					if (baustein.FromField != null)
					{
						baustein.FromField.ScrollTo();
						this.textControl.Select(baustein.FromField.Start, 0);
						this.textControl.Refresh();
						// Focus moves to the action's button, so it is drawn highlighted as the
						// current jump target.
						baustein.Focus();
					}
					else if (baustein.FromTargetArea != null)
					{
						baustein.FromTargetArea.Begin.Target.ScrollTo();
						this.textControl.Select(baustein.FromTargetArea.Begin.Target.Start, 0);
						this.textControl.Refresh();
						baustein.Focus();
					}

					return true;
				}

				return false;
			}

			/// <summary>
			/// Springt das Nativ-Fenster zum das erste vorhandene Textfeld eines Berichtsbausteins (towards-bottom)
			/// </summary>
			/// <param name="selStart">current position</param>
			/// <returns>true hat geklappt</returns>
			private bool GoToNext(int selStart)
			{
				NativeWindowBausteinUserAction baustein = null;
				Int32 selStartMax = -1;
				foreach (NativeWindowBausteinUserAction currBaustein in this.textControl.bausteinUserActions)
				{
					if (currBaustein.IsValid == false)
					{
						continue;
					}

					int currentStart = -1;
					if (currBaustein.FromField != null)
					{
						currentStart = currBaustein.FromField.Start;
					}
					else if (currBaustein.FromTargetArea != null)
					{
						currentStart = ((Text.ITxTextField)currBaustein.FromTargetArea.Begin.Target).Start;
					}

					if (currentStart > -1 && currentStart > selStart)
					{
						if (baustein == null)
						{
							baustein = currBaustein;
							selStartMax = currentStart;
						}
						else if (currentStart < selStartMax)
						{
							baustein = currBaustein;
							selStartMax = currentStart;
						}
					}
				}

				if (baustein != null)
				{
					if (baustein.FromField != null)
					{
						baustein.FromField.ScrollTo();
						this.textControl.Select(baustein.FromField.Start, 0);
						this.textControl.Refresh();
						baustein.Focus();
					}
					else if (baustein.FromTargetArea != null)
					{
						baustein.FromTargetArea.Begin.Target.ScrollTo();
						this.textControl.Select(baustein.FromTargetArea.Begin.Target.Start, 0);
						this.textControl.Refresh();
						baustein.Focus();
					}

					return true;
				}

				return false;
			}

			#endregion Private Methods

			#region Internal Methods

			internal void ResetInfos()
			{
				this.Invalidate();
			}

			#endregion Internal Methods

			#region Control-Methods zum eigentlichen Zeichnen

			/// <summary>
			/// Die ButtonObjekte
			/// </summary>
			private enum DrawObjects
			{
				None,
				Icon,
				ButtonUp,
				ButtonDown,
				Text,
				ButtonClose
			}

			/// <summary>
			/// Die Koordinaten der Objekte
			/// </summary>
			private void ButtonPositions()
			{
				// This check is needed because the base constructor's size changes call
				// OnSizeChanged before the dictionary exists.
				if (this.objectCoordinates == null)
				{
					return;
				}

				this.objectCoordinates.Clear();

				int objectSize = 20;
				int y = this.Height / 2 - objectSize / 2;

				this.objectCoordinates.Add(DrawObjects.Icon, new Rectangle(4, y, objectSize, objectSize));
				this.objectCoordinates.Add(DrawObjects.ButtonUp, new Rectangle(this.objectCoordinates[DrawObjects.Icon].Right + 2, y, objectSize, objectSize));
				this.objectCoordinates.Add(DrawObjects.ButtonDown, new Rectangle(this.objectCoordinates[DrawObjects.ButtonUp].Right + 2, y, objectSize, objectSize));

				this.objectCoordinates.Add(DrawObjects.ButtonClose, new Rectangle(this.Width - objectSize - 3, y, objectSize, objectSize));
				int textWidth = this.objectCoordinates[DrawObjects.ButtonClose].Left - this.objectCoordinates[DrawObjects.ButtonDown].Right - 6;
				this.objectCoordinates.Add(DrawObjects.Text, new Rectangle(
						this.objectCoordinates[DrawObjects.ButtonDown].Right + 2, 0, textWidth, this.Height));
			}

			protected override void OnSizeChanged(EventArgs e)
			{
				base.OnSizeChanged(e);
				this.ButtonPositions();
				this.Invalidate();
			}

			/// <summary>
			/// The area is inflated by 1 px so the 2 px hover border is repainted completely.
			/// </summary>
			private void Invalidate(DrawObjects dro)
			{
				Rectangle bounds = this.objectCoordinates[dro];
				bounds.Inflate(1, 1);
				this.Invalidate(bounds);
			}

			protected override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);
				this.lastMouseDownPosition = Point.Empty;

				if (e.Button == MouseButtons.Left)
				{
					foreach (DrawObjects key in this.objectCoordinates.Keys)
					{
						if (this.objectCoordinates[key].Contains(e.X, e.Y))
						{
							// Only a press on the icon starts a drag. Every other press clears the
							// drag anchor.
							if (key == DrawObjects.Icon)
							{
								this.lastMouseDownPosition = new Point(e.X, e.Y);
							}

							break;
						}
					}
				}
			}

			protected override void OnMouseUp(MouseEventArgs e)
			{
				base.OnMouseUp(e);
				this.lastMouseDownPosition = Point.Empty;
			}

			protected override void OnMouseClick(MouseEventArgs e)
			{
				base.OnMouseClick(e);

				foreach (DrawObjects key in this.objectCoordinates.Keys)
				{
					if (this.objectCoordinates[key].Contains(e.X, e.Y))
					{
						switch (key)
						{
							case DrawObjects.ButtonUp:
								// When nothing lies above the caret, this wraps around and
								// searches again from the end of the document.
								if (!GoToPrevious(this.textControl.InternalControl.Selection.Start))
								{
									var pg = this.textControl.GetPages()[this.textControl.Pages];
									if (pg != null)
									{
										GoToPrevious(pg.Start + pg.Length);
									}
								}
								break;

							case DrawObjects.ButtonDown:
								if (!GoToNext(this.textControl.InternalControl.Selection.Start))
								{
									// When nothing lies below the caret, this wraps around and
									// searches from position 0. An action starting exactly at 0 is
									// not reached this way, because the search needs a start
									// strictly greater than selStart.
									GoToNext(0);
								}
								break;

							case DrawObjects.ButtonClose:
								this.textControl.ClearBausteinUserActions();
								break;
						}

						break;
					}
				}
			}

			protected override void OnMouseMove(MouseEventArgs e)
			{
				base.OnMouseMove(e);

				if (this.lastMouseDownPosition.IsEmpty == false)
				{
					// The mouse offset since the press is added to the bar's location. It is then
					// clamped so the bar stays completely inside the outer control.
					Point newPosition = new Point(e.X - this.lastMouseDownPosition.X, e.Y - this.lastMouseDownPosition.Y);
					newPosition = new Point(this.Location.X + newPosition.X, this.Location.Y + newPosition.Y);

					// Die PopupPosition NICHT in die Vergrößerung und den anderen Bereichen Zeichnen
					if (newPosition.X + this.Width > this.textControl.Width)
					{
						newPosition.X = this.textControl.Width - this.Width;
					}
					if (newPosition.Y + this.Height > this.textControl.Height)
					{
						newPosition.Y = this.textControl.Height - this.Height;
					}
					if (newPosition.X < 0)
					{
						newPosition.X = 0;
					}
					if (newPosition.Y < 0)
					{
						newPosition.Y = 0;
					}

					this.Location = newPosition;
				}

				string tooltip = string.Empty;
				DrawObjects newMouseHoverObject = DrawObjects.None;
				Cursor cursor = Cursors.Default;

				foreach (DrawObjects key in this.objectCoordinates.Keys)
				{
					if (this.objectCoordinates[key].Contains(e.X, e.Y))
					{
						switch (key)
						{
							case DrawObjects.Icon:
								tooltip = "Berichtsbausteine welche Nutzerinteraktionen zulassen.";
								cursor = Cursors.NoMove2D;
								break;

							case DrawObjects.ButtonUp:
								tooltip = "Zum vorherigen Berichtsbaustein springen";
								cursor = Cursors.Hand;
								newMouseHoverObject = key;
								break;

							case DrawObjects.ButtonDown:
								tooltip = "Zum nächsten Berichtsbaustein springen";
								cursor = Cursors.Hand;
								newMouseHoverObject = key;
								break;

							case DrawObjects.ButtonClose:
								tooltip = "Schließen";
								cursor = Cursors.Hand;
								newMouseHoverObject = key;
								break;
						}

						break;
					}
				}

				if (cursor != this.Cursor)
				{
					this.Cursor = cursor;
				}

				// The tooltip is re-shown only when its text changes, which avoids flicker on
				// every mouse move.
				if (this.lastTooltip != tooltip)
				{
					this.textControl.bausteinUserTooltip.Hide(this);
					this.textControl.bausteinUserTooltip.Show(tooltip, this);
					this.lastTooltip = tooltip;
				}

				// Only the old and new hover cells are repainted, not the whole bar.
				if (newMouseHoverObject != this.mouseHover)
				{
					if (this.mouseHover != DrawObjects.None)
					{
						this.Invalidate(this.mouseHover);
					}

					this.mouseHover = newMouseHoverObject;

					if (this.mouseHover != DrawObjects.None)
					{
						this.Invalidate(this.mouseHover);
					}
				}
			}

			protected override void OnMouseLeave(EventArgs e)
			{
				base.OnMouseLeave(e);

				if (this.mouseHover != DrawObjects.None)
				{
					this.mouseHover = DrawObjects.None;
					base.Invalidate();
				}
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				this.DrawBackground(e.Graphics, DrawObjects.None);
				if (this.mouseHover == DrawObjects.ButtonUp
					|| this.mouseHover == DrawObjects.ButtonDown
					|| this.mouseHover == DrawObjects.ButtonClose)
				{
					this.DrawBackground(e.Graphics, this.mouseHover);
				}

				base.OnPaint(e);

				this.DrawContent(e.Graphics);
			}

			private void DrawBackground(Graphics g, DrawObjects mouseObject)
			{
				if (textControl != null)
				{
					Rectangle bounds = new Rectangle(0, 0, this.Width, this.Height);
					Color cBegin, cMiddle, cEnd;
					if (mouseObject != DrawObjects.None)
					{
						// A hover background fills only the hovered cell, drawn on top of the full
						// bar background.
						bounds = this.objectCoordinates[this.mouseHover];
						if (textControl.vallaliaColorTable != null)
						{
							cBegin = textControl.vallaliaColorTable.FlexGridHeaderHoverGradientBegin;
							cMiddle = textControl.vallaliaColorTable.FlexGridHeaderHoverGradientMiddle;
							cEnd = textControl.vallaliaColorTable.FlexGridHeaderHoverGradientEnd;
						}
						else
						{
							cBegin = textControl.colorTable.ButtonSelectedGradientBegin;
							cMiddle = textControl.colorTable.ButtonSelectedGradientMiddle;
							cEnd = textControl.colorTable.ButtonSelectedGradientEnd;
						}
					}
					else
					{
						if (textControl.vallaliaColorTable != null)
						{
							cBegin = textControl.vallaliaColorTable.FlexGridHeaderGradientBegin;
							cMiddle = textControl.vallaliaColorTable.FlexGridHeaderGradientMiddle;
							cEnd = textControl.vallaliaColorTable.FlexGridHeaderGradientEnd;
						}
						else
						{
							cBegin = textControl.colorTable.ToolStripGradientBegin;
							cMiddle = textControl.colorTable.ToolStripGradientMiddle;
							cEnd = textControl.colorTable.ToolStripGradientEnd;
						}
					}
					cBegin = g.GetNearestColor(cBegin);
					cMiddle = g.GetNearestColor(cMiddle);
					cEnd = g.GetNearestColor(cEnd);

					Rectangle gradientRect = bounds;
					gradientRect.Height -= 1;

					ColorBlend blend = new ColorBlend(3);
					blend.Positions = new[] { 0.0F, .50F, 1.0F };
					blend.Colors = new[] { cBegin, cMiddle, cEnd };

					using (LinearGradientBrush gradientBrush = new LinearGradientBrush(
							gradientRect, cBegin, cEnd, LinearGradientMode.Vertical))
					{
						gradientBrush.InterpolationColors = blend;
						g.FillRectangle(gradientBrush, gradientRect);
					}

					using (Pen separatorPen = new Pen(textControl.colorTable.SeparatorLight))
					{
						g.DrawLine(separatorPen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 1);
					}

					using (Pen separatorPen2 = new Pen(textControl.colorTable.SeparatorDark))
					{
						g.DrawLine(separatorPen2, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
					}

					Color cSep;
					if (textControl.vallaliaColorTable != null)
					{
						cSep = textControl.vallaliaColorTable.FlexGridHeaderBorder;
					}
					else
					{
						cSep = textControl.colorTable.ToolStripBorder;
					}
					using (Pen separatorPen3 = new Pen(cSep))
					{
						g.DrawLine(separatorPen3, gradientRect.Left, gradientRect.Bottom, gradientRect.Right - 1, gradientRect.Bottom);
					}
				}
			}

			private void DrawContent(Graphics g)
			{
				foreach (DrawObjects dro in Enum.GetValues(typeof(DrawObjects)))
				{
					if (dro == DrawObjects.Icon
						|| dro == DrawObjects.ButtonUp
						|| dro == DrawObjects.ButtonDown
						|| dro == DrawObjects.ButtonClose)
					{
						Image img = this.objectImages[dro];
						Rectangle imgTarget = this.objectCoordinates[dro];
						// The image is centered by shrinking the cell. A 20 px cell with a 16 px
						// image shrinks by 2 on each side.
						imgTarget.Inflate(-((imgTarget.Width - img.Width) / 2), -((imgTarget.Height - img.Height) / 2));
						g.DrawImage(img, imgTarget, new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);

						if (dro == DrawObjects.ButtonUp
							|| dro == DrawObjects.ButtonDown
							|| dro == DrawObjects.ButtonClose)
						{
							Rectangle buttonBounds = this.objectCoordinates[dro];
							Color cBorder = VisualStyleInformation.TextControlBorder;
							if (this.mouseHover == dro)
							{
								buttonBounds.Inflate(-1, -1);
								cBorder = VisualStyleInformation.ControlHighlightHot;
							}

							using (Pen buttonPen = new Pen(cBorder, (this.mouseHover == dro ? 2 : 1)))
							{
								g.DrawRectangle(buttonPen, buttonBounds);
							}
						}
					}
					else if (dro == DrawObjects.Text)
					{
						// The count includes every action, valid or not.
						string text = this.textControl.bausteinUserActions.Count + " Bausteine";
						using (StringFormat sf = new StringFormat())
						{
							sf.Alignment = StringAlignment.Near;
							sf.LineAlignment = StringAlignment.Center;
							g.DrawString(text, this.Font, SystemBrushes.WindowText,
									this.objectCoordinates[dro], sf);
						}
					}
				}
			}

			#endregion Control-Methods zum eigentlichen Zeichnen

			#region IDisposable

			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					this.textControl = null;
				}

				base.Dispose(disposing);
			}

			#endregion IDisposable
		}

		/// <summary>
		/// The small clickable marker placed beside a field or target area. It is selectable so the
		/// navigator can focus it, but it is kept out of the tab order.
		/// </summary>
		private sealed class BausteinUserActionButton : Control
		{
			#region Private Fields

			private VallaliaTextControl20 textControl = null;

			private Image image;

			private bool mouseHover;

			#endregion Private Fields

			#region Internal Constructors

			internal BausteinUserActionButton(VallaliaTextControl20 textControl, Image image)
			{
				this.textControl = textControl;
				this.image = image;

				this.Text = string.Empty;

				this.BackgroundImage = image;
				this.BackgroundImageLayout = ImageLayout.Center;
				this.Text = String.Empty;
				// The button is 3 px larger than its image, which leaves room for the border drawn
				// around it.
				this.Size = new Size(image.Size.Width + 3, image.Size.Height + 3);

				this.Cursor = Cursors.Hand;
				this.TabStop = false;
				this.SetStyle(ControlStyles.Selectable, true);
			}

			#endregion Internal Constructors

			#region Eigene

			protected override void OnMouseEnter(EventArgs e)
			{
				base.OnMouseEnter(e);
				this.mouseHover = true;
				this.Invalidate();
			}

			protected override void OnMouseLeave(EventArgs e)
			{
				base.OnMouseLeave(e);
				this.mouseHover = false;
				this.Invalidate();
			}

			protected override void OnEnter(EventArgs e)
			{
				base.OnEnter(e);
				this.Invalidate();
			}

			protected override void OnLeave(EventArgs e)
			{
				base.OnLeave(e);
				this.Invalidate();
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				this.DrawBackground(e.Graphics);

				base.OnPaint(e);

				this.DrawContent(e.Graphics);
			}

			private void DrawBackground(Graphics g)
			{
				if (textControl != null)
				{
					Rectangle bounds = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
					Color cBegin, cMiddle, cEnd;

					// Focus is drawn like hover, which shows which button the navigator jumped to.
					if (this.mouseHover || this.Focused)
					{
						if (textControl.vallaliaColorTable != null)
						{
							cBegin = textControl.vallaliaColorTable.FlexGridHeaderHoverGradientBegin;
							cMiddle = textControl.vallaliaColorTable.FlexGridHeaderHoverGradientMiddle;
							cEnd = textControl.vallaliaColorTable.FlexGridHeaderHoverGradientEnd;
						}
						else
						{
							cBegin = textControl.colorTable.ButtonSelectedGradientBegin;
							cMiddle = textControl.colorTable.ButtonSelectedGradientMiddle;
							cEnd = textControl.colorTable.ButtonSelectedGradientEnd;
						}
					}
					else
					{
						if (textControl.vallaliaColorTable != null)
						{
							cBegin = textControl.vallaliaColorTable.FlexGridHeaderGradientBegin;
							cMiddle = textControl.vallaliaColorTable.FlexGridHeaderGradientMiddle;
							cEnd = textControl.vallaliaColorTable.FlexGridHeaderGradientEnd;
						}
						else
						{
							cBegin = textControl.colorTable.ToolStripGradientBegin;
							cMiddle = textControl.colorTable.ToolStripGradientMiddle;
							cEnd = textControl.colorTable.ToolStripGradientEnd;
						}
					}
					cBegin = g.GetNearestColor(cBegin);
					cMiddle = g.GetNearestColor(cMiddle);
					cEnd = g.GetNearestColor(cEnd);

					Rectangle gradientRect = bounds;
					gradientRect.Height -= 1;

					ColorBlend blend = new ColorBlend(3);
					blend.Positions = new[] { 0.0F, .50F, 1.0F };
					blend.Colors = new[] { cBegin, cMiddle, cEnd };

					using (LinearGradientBrush gradientBrush = new LinearGradientBrush(
							gradientRect, cBegin, cEnd, LinearGradientMode.Vertical))
					{
						gradientBrush.InterpolationColors = blend;
						g.FillRectangle(gradientBrush, gradientRect);
					}

					using (Pen separatorPen = new Pen(textControl.colorTable.SeparatorLight))
					{
						g.DrawLine(separatorPen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 1);
					}

					using (Pen separatorPen2 = new Pen(textControl.colorTable.SeparatorDark))
					{
						g.DrawLine(separatorPen2, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
					}

					Color cSep;
					if (textControl.vallaliaColorTable != null)
					{
						cSep = textControl.vallaliaColorTable.FlexGridHeaderBorder;
					}
					else
					{
						cSep = textControl.colorTable.ToolStripBorder;
					}
					using (Pen separatorPen3 = new Pen(cSep))
					{
						g.DrawLine(separatorPen3, gradientRect.Left, gradientRect.Bottom, gradientRect.Right - 1, gradientRect.Bottom);
					}
				}
			}

			private void DrawContent(Graphics g)
			{
				Rectangle imgRect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
				imgRect.Inflate(-((imgRect.Width - image.Width) / 2), -((imgRect.Height - image.Height) / 2));
				g.DrawImage(this.image, imgRect, new Rectangle(0, 0, this.image.Width, this.image.Height), GraphicsUnit.Pixel);

				Rectangle buttonBounds = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
				Color cBorder = VisualStyleInformation.TextControlBorder;
				if (this.mouseHover || this.Focused)
				{
					buttonBounds.Inflate(-1, -1);
					cBorder = VisualStyleInformation.ControlHighlightHot;
				}

				using (Pen buttonPen = new Pen(cBorder, (this.mouseHover || this.Focused ? 2 : 1)))
				{
					g.DrawRectangle(buttonPen, buttonBounds);
				}
			}

			#endregion Eigene

			#region IDisposable

			protected override void Dispose(bool disposing)
			{
				base.Dispose(disposing);
				if (disposing)
				{
					this.textControl = null;
					this.image = null;
				}
			}

			#endregion IDisposable
		}

		/// <summary>
		/// The callback from a button to the outer control, which gives it the action that was
		/// clicked.
		/// </summary>
		private delegate void NativeWindowBausteinUserActionButtonClicked(NativeWindowBausteinUserAction nativeWindowBaustein);

		#endregion Hilfsmittel für die Anwender-Interaktionen von Berichtsbausteinen

		/// <summary>
		/// Prüft ob in einem Bericht sich welche Anwender-Interaktionen von Berichtsbausteinen befinden.
		/// </summary>
		public void CheckBausteinUserActions()
		{
			// Existing buttons are disposed before the handler is asked for a Baustein. If no
			// Baustein arrives, the control is left with no buttons and a hidden navigator.
			this.ClearBausteinUserActions();

			GetParseBausteinEventArgs e = new GetParseBausteinEventArgs();
			this.OnGetParseBaustein(e);

			try
			{
				if (e.Baustein == null)
				{
					return;
				}

				// A using block on null is legal in C#. The Baustein is therefore disposed only
				// when the handler set DisposeBaustein, and otherwise stays owned by the caller.
				using (e.DisposeBaustein ? e.Baustein : null)
				{
					this.CheckBausteinUserActions(e.Baustein);
				}

				// After a successful check the navigator is always visible, so this snaps it back
				// to its start position after any earlier drag.
				if (this.bausteinUserActionNavigator.Visible)
				{
					this.bausteinUserActionNavigator.Location = this.bausteinUserActionNavigator.StartPosition;
				}
			}
			finally
			{
				this.OnFinishedParseBaustein(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Rebuilds one button per report field or target area whose Baustein the user can
		/// recalculate. It shows a wait cursor and always restores the previous cursor afterwards.
		/// </summary>
		private void CheckBausteinUserActions(ParseBaustein20 baustein)
		{
			Cursor oldCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			try
			{
				// This clear is repeated because the method is also called directly after a
				// recalculation, without going through the public overload.
				this.ClearBausteinUserActions();

				#region Felder auf Berichtsbausteine überprüfen

				// The fields are copied into a list first, so the enumeration is finished before
				// buttons are created and attached to the inner control.
				foreach (TxTextField20 abstractField in new List<TxTextField20>(this.ExtendedTextFields))
				{
					Vallalia.Beratung.Bausteintext fieldBausteintext = Vallalia.Beratung.Bausteintext.InValid;

					// The Baustein code is looked for first in the field text and then in the
					// field name. A "#" in either one is required before any lookup is tried.
					if (string.IsNullOrEmpty(abstractField.Text) == false
						&& abstractField.Text.Contains("#"))
					{
						Vallalia.Beratung.Baustein.TryGetBaustein(abstractField.Text
								, baustein.Kuerzel
								, Vallalia.Beratung.TextTyp.SonstigerText
								, out fieldBausteintext);
					}

					if (fieldBausteintext.IsValid == false
						&& string.IsNullOrEmpty(abstractField.Name) == false
						&& abstractField.Name.Contains("#"))
					{
						Vallalia.Beratung.Baustein.TryGetBaustein(abstractField.Name
								, baustein.Kuerzel
								, Vallalia.Beratung.TextTyp.SonstigerText
								, out fieldBausteintext);
					}

					if (fieldBausteintext.IsValid)
					{
						string tmpErr;

						// Stop and SonstVerknuepfung types are accepted without IsSelectable.
						// Every other type must be selectable for this Baustein.
						if (fieldBausteintext.Objekt.Typ == Vallalia.Beratung.BausteinKuerzelTyp.Stop
								|| fieldBausteintext.Objekt.Typ == Vallalia.Beratung.BausteinKuerzelTyp.SonstVerknuepfung
								|| fieldBausteintext.Objekt.IsSelectable(baustein, fieldBausteintext, out tmpErr))
						{
							List<Vallalia.Beratung.Bausteintext> validVerknuepfungen = new List<Vallalia.Beratung.Bausteintext>();
							if (fieldBausteintext.Objekt.Typ == Vallalia.Beratung.BausteinKuerzelTyp.SonstVerknuepfung)
							{
								Vallalia.Beratung.BausteinKuerzelSonstiges sv = fieldBausteintext.Objekt as Vallalia.Beratung.BausteinKuerzelSonstiges;
								if (sv == null)
								{
									// A SonstVerknuepfung whose object is not a
									// BausteinKuerzelSonstiges gets no button.
									continue;
								}

								foreach(Vallalia.Beratung.Bausteintext bst in sv.GetVerknuepfungBausteine(baustein, fieldBausteintext))
								{
									if(bst.Objekt.Typ == Vallalia.Beratung.BausteinKuerzelTyp.Stop
										|| bst.Objekt.IsSelectable(baustein, bst, out tmpErr))
									{
										validVerknuepfungen.Add(bst);
									}
								}

								// A linked Baustein where none of its links is a Stop or
								// selectable gets no button, because clicking it would have
								// nothing to recalculate.
								if(validVerknuepfungen.Count == 0)
								{
									continue;
								}
							}

							this.bausteinUserActions.Add(new NativeWindowBausteinUserAction(this, abstractField.InternalField
									, fieldBausteintext
									, validVerknuepfungen
									, this.bausteinUserImageBn, this.bausteinUserTooltip, this.BausteinUserActionsButtonClicked));
						}
					}
				}

				#endregion Felder auf Berichtsbausteine überprüfen

				#region Targetbereiche auf Berichtsbausteine überprüfen

				// Target areas are already computed regions. They get a button only when their
				// code resolves and is selectable, and they never carry linked Bausteine.
				foreach (Text.ITxTargetArea area in baustein.InternalParser.GetTargetAreas(this.internalControl))
				{
					Vallalia.Beratung.Bausteintext bausteintext = Vallalia.Beratung.Bausteintext.InValid;
					string tmpErr;
					if (Vallalia.Beratung.Baustein.TryGetBaustein(area.Kuerzel, baustein.Kuerzel
							, Vallalia.Beratung.TextTyp.SonstigerText, out bausteintext)
						&& bausteintext.IsValid
						&& bausteintext.Objekt.IsSelectable(baustein, bausteintext, out tmpErr))
					{
						this.bausteinUserActions.Add(new NativeWindowBausteinUserAction(this, area
								, bausteintext
								, this.bausteinUserImageBn, this.bausteinUserTooltip, this.BausteinUserActionsButtonClicked));
					}
				}

				#endregion Targetbereiche auf Berichtsbausteine überprüfen

				// The navigator is shown even when no button was created. Its text then reads "0
				// Bausteine".
				this.bausteinUserActionNavigator.ResetInfos();
				this.bausteinUserActionNavigator.Visible = true;
				this.bausteinUserActionNavigator.BringToFront();
			}
			finally
			{
				this.Cursor = oldCursor;
			}
		}

		/// <summary>
		/// Setzt die TextControl-Anzeige zurück bezüglich der Anwenderinteraktionen.
		/// </summary>
		public void ClearBausteinUserActions()
		{
			// Each action is disposed before the list is cleared, so that window hooks and buttons
			// are released.
			if (this.bausteinUserActions != null)
			{
				foreach (NativeWindowBausteinUserAction action in this.bausteinUserActions)
				{
					action.Dispose();
				}
				this.bausteinUserActions.Clear();
			}

			if (this.bausteinUserActionNavigator != null)
			{
				this.bausteinUserActionNavigator.Visible = false;
			}
		}

		/// <summary>
		/// Handles a click on one of the small buttons. It collects every field and target area
		/// that shares the clicked Baustein's selection, lets the parser recalculate them together,
		/// and then rebuilds all buttons.
		/// </summary>
		private void BausteinUserActionsButtonClicked(NativeWindowBausteinUserAction nativeWindowBaustein)
		{
			if (nativeWindowBaustein.IsValid == false)
			{
				return;
			}

			// Recalculation changes document text, so it is refused in read-only mode.
			if (this.ReadOnly)
			{
				MessageBox.Show(this
						, "Die neue Berechnung der Bausteine ist nur im Bearbeitungsmodus möglich."
						, "Kein Bearbeitungsmodus", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			// Locked Bausteine are refused only while change checking is on. With
			// DocumentTargetAreaCheckChanged off, an uneditable target area does not block
			// recalculation.
			if (this.DocumentTargetAreaCheckChanged
				&& this.DocumentTargetAreaEditable == false)
			{
				MessageBox.Show(this
						, "Sie müssen die Berichtsbausteine für die Bearbeitung/Berechnung freigeben."
						, "Berichtsbausteine sind gesperrt", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}


			GetParseBausteinEventArgs e = new GetParseBausteinEventArgs();
			this.OnGetParseBaustein(e);

			try
			{
				if (e.Baustein == null)
				{
					return;
				}

				using (e.DisposeBaustein ? e.Baustein : null)
				{
					#region Ermittlung der zutreffenden Targetbereiche oder Textfeldern

					Vallalia.Beratung.Bausteintext buBaustein;
					// The clicked Baustein is resolved again against the Baustein supplied now. If
					// it no longer resolves, nothing happens, but FinishedParseBaustein still
					// fires.
					if (Vallalia.Beratung.Baustein.TryGetBaustein(nativeWindowBaustein.Bausteinkuerzel
							, e.Baustein.Kuerzel, Vallalia.Beratung.TextTyp.SonstigerText, out buBaustein) == false)
					{
						return;
					}

					List<Text.ITxTextField> targetFields = new List<Text.ITxTextField>();
					List<Text.ITxTargetArea> targetAreas = new List<Text.ITxTargetArea>();

					// A Stop Baustein recalculates only its own field or area.
					if (buBaustein.Objekt.Typ == Vallalia.Beratung.BausteinKuerzelTyp.Stop)
					{
						#region Ist STOP
						if (nativeWindowBaustein.FromField != null)
							targetFields.Add(nativeWindowBaustein.FromField);
						else if (nativeWindowBaustein.FromTargetArea != null)
							targetAreas.Add(nativeWindowBaustein.FromTargetArea);
						#endregion Ist STOP
					}
					else if (buBaustein.Objekt.Typ == Vallalia.Beratung.BausteinKuerzelTyp.SonstVerknuepfung)
					{
						#region Ist ein verknüpfter Stop-Baustein

						// Alle Textfelder ermitteln welche mit den Bausteinen verknüpft sind in
						// denen der von uns gerade ausgewählte BuBaustein steht.
						foreach (string vrBsKuerzel in nativeWindowBaustein.BausteinkuerzelVernuepfte)
						{
							Vallalia.Beratung.Bausteintext vrBaustein;
							if (Vallalia.Beratung.Baustein.TryGetBaustein(vrBsKuerzel
									, e.Baustein.Kuerzel, Vallalia.Beratung.TextTyp.SonstigerText, out vrBaustein) == false)
							{
								continue;
							}

							foreach (NativeWindowBausteinUserAction currAction in this.bausteinUserActions)
							{
								Vallalia.Beratung.Bausteintext cBaustein;
								// The clicked button itself is skipped here and appended after the
								// loop, so it always lands in the list exactly once.
								if (currAction == nativeWindowBaustein
									|| Vallalia.Beratung.Baustein.TryGetBaustein(currAction.Bausteinkuerzel
											, e.Baustein.Kuerzel, Vallalia.Beratung.TextTyp.SonstigerText, out cBaustein)==false)
								{
									continue;
								}

								if (cBaustein.Objekt.Typ == Vallalia.Beratung.BausteinKuerzelTyp.SonstVerknuepfung)
								{
									bool had = false;
									foreach (string vrKuerzel in currAction.BausteinkuerzelVernuepfte)
									{
										Vallalia.Beratung.Bausteintext vBst;
										if (Vallalia.Beratung.Baustein.TryGetBaustein(vrKuerzel
												, e.Baustein.Kuerzel, Vallalia.Beratung.TextTyp.SonstigerText, out vBst) == false)
										{
											continue;
										}

										if (vBst.Objekt.Typ == Vallalia.Beratung.BausteinKuerzelTyp.Stop)
										{
											continue;
										}

										if(vBst.Objekt.SameSelection(e.Baustein, vBst, vrBaustein))
										{
											had = true;
											break;
										}
									}

									if (had == false)
										continue;
								}
								else
								{
									if (cBaustein.Objekt.Typ == Vallalia.Beratung.BausteinKuerzelTyp.Stop
										|| vrBaustein.Objekt.SameSelection(e.Baustein, vrBaustein, cBaustein)==false)
										continue;
								}

								if (currAction.FromField != null)
								{
									// Contains guards against duplicates, because one action can
									// match several of the clicked button's links.
									if (targetFields.Contains(currAction.FromField) == false)
										targetFields.Add(currAction.FromField);
								}
								else if (currAction.FromTargetArea != null)
								{
									if (targetAreas.Contains(currAction.FromTargetArea) == false)
										targetAreas.Add(currAction.FromTargetArea);
								}
							}
						}

						#region Den von uns ausgewählten Baustein in die Liste übernehmen

						if (nativeWindowBaustein.FromField != null)
							targetFields.Add(nativeWindowBaustein.FromField);
						else if (nativeWindowBaustein.FromTargetArea != null)
							targetAreas.Add(nativeWindowBaustein.FromTargetArea);
						#endregion Den von uns ausgewählten Baustein in die Liste übernehmen
						#endregion Ist ein verknüpfter Stop-Baustein
					}
					else
					{
						#region Alle anderen Bausteintypen

						// Alle Textfelder des Baustein-Typs finden...

						string initValue = string.Empty;
						if(nativeWindowBaustein.FromTargetArea != null
							&& string.IsNullOrEmpty(nativeWindowBaustein.FromTargetArea.ValueSelektionKey)==false)
						{
							initValue = nativeWindowBaustein.FromTargetArea.ValueSelektionKey;
						}

						// Über Baustein-Typ-Dialog die gewünschte Verknüpfung eruieren
						if (buBaustein.Objekt.SelectionDialog(e.Baustein, buBaustein, ref initValue) == false)
						{
							return;
						}

						foreach (NativeWindowBausteinUserAction currAction in this.bausteinUserActions)
						{
							#region Ermittlung nach felder oder targets

							// Alle Bausteine mit dem gleichen Kürzel wählen, werbei man berücksichtigt ob diese als
							// Einzellbaustein oder als verknüpfter Baustein vorliegen.
							if (currAction != nativeWindowBaustein)
							{
								if (currAction.IsValid == false)
								{
									continue;
								}

								IEnumerable<string> bsKuerzel;
								// A button with no links is compared by its own code. A linked
								// button is compared through its linked codes only.
								if (currAction.BausteinkuerzelVernuepfte.Count == 0)
								{
									// Einzellbaustein
									bsKuerzel = new[] { currAction.Bausteinkuerzel };
								}
								else
								{
									// Verknüpfter Baustein
									bsKuerzel = currAction.BausteinkuerzelVernuepfte;
								}

								bool had = false;
								foreach(string vBsKz in bsKuerzel)
								{
									Vallalia.Beratung.Bausteintext vBst;
									if(Vallalia.Beratung.Baustein.TryGetBaustein(vBsKz
											, e.Baustein.Kuerzel, Vallalia.Beratung.TextTyp.SonstigerText, out vBst))
									{
										if(buBaustein.Objekt.SameSelection(e.Baustein, buBaustein, vBst))
										{
											had = true;
											break;
										}
									}
								}

								if (had == false)
									continue;
							}

							#region Feld oder Targetarea auswählen

							if (currAction.FromField != null)
							{
								targetFields.Add(currAction.FromField);
							}
							else if (currAction.FromTargetArea != null)
							{
								targetAreas.Add(currAction.FromTargetArea);
							}

							#endregion Feld oder Targetarea auswählen
							#endregion Ermittlung nach felder oder targets
						}

						#endregion Alle anderen Bausteintypen
					}

					#endregion Ermittlung der zutreffenden Targetbereiche oder Textfeldern

					#region Main-Task

					// Target areas cannot be parsed directly. ResetAreas turns them back into
					// start fields with correct from and to tags, and these are added to the
					// fields to parse.
					if (targetAreas.Count > 0)
					{
						// Der Trick hier ist, dass wir uns die ResetArae()-Felder holen.
						// Durch den Reset werden auch die überspannten Felder wieder mit korrektem von und bis-Tag versehen.
						Dictionary<Text.ITxTargetArea, Text.ITxTextField> resetedStartFields
								= e.Baustein.InternalParser.ResetAreas(this.InternalControl, targetAreas);
						targetFields.AddRange(resetedStartFields.Values);
					}
					if (targetFields.Count > 0)
					{
						// The stop dialog is forced on for this parse only. The caller's setting
						// is restored in the finally block, even if parsing throws.
						bool tmp = e.Baustein.ShowStopDialog;
						e.Baustein.ShowStopDialog = true;

						Cursor oldCursor = this.Cursor;
						this.Cursor = Cursors.WaitCursor;
						try
						{
							e.Baustein.InternalParser.ParseTxTextControl(e.Baustein, this.InternalControl, true, targetFields);
						}
						finally
						{
							e.Baustein.ShowStopDialog = tmp;
							this.Cursor = oldCursor;
						}

						// Jetzt alles neue Berechnen
						this.CheckBausteinUserActions(e.Baustein);
					}

					#endregion Main-Task
				}
			}
			finally
			{
				this.OnFinishedParseBaustein(EventArgs.Empty);
			}
		}

		#region Rückrufe von ITxTextControl

		private void internalControl_Changed(object sender, EventArgs e)
		{
			this.OnChanged(e);
		}

		private void internalControl_TextFieldEntered(object sender, EventArgs e)
		{
			this.OnTextFieldEntered(e);
		}

		private void internalControl_TextFieldLeft(object sender, EventArgs e)
		{
			this.OnTextFieldLeft(e);
		}

		public void AppendFromString(string stringData, bool isRtf, bool startWithNewSection)
		{
			this.internalControl.AppendFromString(stringData, isRtf, startWithNewSection);
		}

		public void AppendFromBinaryInternFormat(byte[] bytes, bool unicode, bool startWithNewSection)
		{
			this.internalControl.AppendFromBinaryInternFormat(bytes, unicode, startWithNewSection);
		}

		public void LoadFromString(string stringData, bool isRtf)
		{
			this.internalControl.LoadFromString(stringData, isRtf);
		}

		public void LoadFromStringHtml(string htmlData)
		{
			this.internalControl.LoadFromStringHtml(htmlData);
		}

		public void LoadFromFileRtf(string rtfFilename)
		{
			this.internalControl.LoadFromFileRtf(rtfFilename);
		}

		public void LoadFromFileHtml(string file)
		{
			this.internalControl.LoadFromFileHtml(file);
		}

		public void LoadFromBinaryInternFormat(bool unicode, byte[] bytes)
		{
			this.internalControl.LoadFromBinaryInternFormat(unicode, bytes);
		}

		public void LoadFromStreamRtf(FileStream fileStream)
		{
			this.internalControl.LoadFromStreamRtf(fileStream);
		}

		public void LoadFromStreamDoc(FileStream fileStream)
		{
			this.internalControl.LoadFromStreamDoc(fileStream);
		}

		public void LoadFromStreamHtml(FileStream fileStream)
		{
			this.internalControl.LoadFromStreamHtml(fileStream);
		}

		public void LoadFromStreamPdf(FileStream fileStream)
		{
			this.internalControl.LoadFromStreamPdf(fileStream);
		}

		public void SaveToStreamPdf(FileStream pdfStream, bool asPdfa)
		{
			this.internalControl.SaveToStreamPdf(pdfStream, asPdfa);
		}

		public void SaveToStreamRtf(FileStream fileStream)
		{
			this.InternalControl.SaveToStreamRtf(fileStream);
		}

		public void SaveToStreamDoc(FileStream fileStream)
		{
			this.InternalControl.SaveToStreamDoc(fileStream);
		}

		public void SaveToFilePdf(string pdfFileName, bool asPdfa)
		{
			this.internalControl.SaveToFilePdf(pdfFileName, asPdfa);
		}

		public void SaveToFileHtml(string htmlFileName, string imageSavePath)
		{
			this.internalControl.SaveToFileHtml(htmlFileName, imageSavePath);
		}

		public void SaveToFileRtf(string rtfFileName)
		{
			this.internalControl.SaveToFileRtf(rtfFileName);
		}

		public void SaveToString(out string stringData, bool asRtf)
		{
			this.internalControl.SaveToString(out stringData, asRtf);
		}

		public void SaveToBinaryInternFormat(bool unicode, out byte[] bytes)
		{
			this.internalControl.SaveToBinaryInternFormat(unicode, out bytes);
		}

		#endregion Rückrufe von ITxTextControl

		#region Eigene Rückrufe

		protected virtual void OnChanged(EventArgs e)
		{
			if (this.Changed != null)
			{
				this.Changed(this, e);
			}
		}

		protected virtual void OnTextFieldEntered(EventArgs e)
		{
			if (this.TextFieldEntered != null)
			{
				this.TextFieldEntered(this, e);
			}
		}

		protected virtual void OnTextFieldLeft(EventArgs e)
		{
			if (this.TextFieldLeft != null)
			{
				this.TextFieldLeft(this, e);
			}
		}

		private void DocumentLinkClickedCallback(ITxDocumentLink link)
		{
			this.OnDocumentLinkClicked(new DocumentLinkEventArgs(link));
		}

		public virtual void OnDocumentLinkClicked(DocumentLinkEventArgs e)
		{
			if (this.DocumentLinkClicked != null)
			{
				this.DocumentLinkClicked(this, e);
			}
		}

		/// <summary>
		/// Forwards cancel from the inner control through a public event. A handler can veto
		/// turning a computed area back into a field.
		/// </summary>
		private void BeforeRebuildTargetAreaCallback(ITxTargetArea area, ref bool cancel)
		{
			BeforeRebuildTargetAreaEventArgs e = new BeforeRebuildTargetAreaEventArgs(cancel, area);
			OnBeforeRebuildTargetArea(e);
			cancel = e.Cancel;
		}

		public virtual void OnBeforeRebuildTargetArea(BeforeRebuildTargetAreaEventArgs e)
		{
			if (this.BeforeRebuildTargetArea != null)
			{
				this.BeforeRebuildTargetArea(this, e);
			}
		}

		public virtual void OnGetParseBaustein(GetParseBausteinEventArgs e)
		{
			if (this.GetParseBaustein != null)
			{
				this.GetParseBaustein(this, e);
			}
		}

		public virtual void OnFinishedParseBaustein(EventArgs e)
		{
			if (this.FinishedParseBaustein != null)
			{
				this.FinishedParseBaustein(this, e);
			}
		}

		#endregion Eigene Rückrufe

		#region IDisposable

		/// <summary>
		/// ClearBausteinUserActions runs before the inner control is disposed, so the buttons
		/// release their window hooks on the editor while its handle still exists.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing == true)
			{
				this.ClearBausteinUserActions();

				if (this.internalControl != null)
				{
					// unlisten and DISPOSE
					this.internalControl.DocumentLinkClickedCallback = null;
					this.internalControl.BeforeRebuildTargetAreaCallback = null;
					this.internalControl.Changed -= internalControl_Changed;
					this.internalControl.TextFieldEntered -= internalControl_TextFieldEntered;
					this.internalControl.TextFieldLeft -= internalControl_TextFieldLeft;

					if (this.internalControl.IsDisposed == false)
					{
						this.internalControl.Dispose();
					}
				}

				this.internalControl = null;
				this.bausteinUserImageIcon = null;
				this.bausteinUserImageBn = null;
				if (this.bausteinUserTooltip != null)
				{
					this.bausteinUserTooltip.Dispose();
				}
				this.bausteinUserTooltip = null;

				// These bars are only dropped, not disposed, because their lifetime belongs to
				// whoever assigned them.
				this.buttonBar = null;
				this.rulerBar = null;
				this.verticalRulerBar = null;
				this.statusBar = null;
			}
		}

		#endregion IDisposable
	}
}
