/*
 * Lets the user pick one account from a list as the main account (Hauptkonto) and derive new index
 * numbers for the other editable accounts from it and a chosen Fachbereich. The constructor checks
 * that exactly one of client or archive is given and builds the Fachbereich combobox; OnShown then
 * loads the accounts for the given ids and fills the grid in the order of those ids. Dragging a
 * row onto the Hauptkonto area, or using the context menu, calls SetHauptkonto, which takes that
 * account out of the list and listens for changes to its Fachbereich. Each Fachbereich change
 * rewrites NeueIndexnummer for every editable row, and Speichern reloads the accounts, applies the
 * numbers and the Fachbereich, checks the format and saves them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Rechnungswesen;
using Vallalia.ComponentModel;
using System.ComponentModel;
using C1.Win.C1FlexGrid;
using System.IO;
using System.Drawing;
using Vallalia.Common.Controls;
using DrariRia.Update.Konten;
using static DrariRia.Update.UpdateFile;
using Vallalia.Common;

namespace DrariRia.Design
{
	/// <summary>
	/// Formular zur fachbezogene Neunummerierung der Konten einer Mandantenkontenliste/Archivkontenliste
	/// </summary>
	internal partial class KontenindexFachIdxNummerierungForm : PositionedForm
	{
		#region Fields
		private readonly string laufwerk;
		private readonly long mandantId;
		private readonly ArchivKennzeichnen archiv;
		private readonly long kontenplanNr;
		/// <summary>
		/// The order of these ids sets the grid order through DisplayKontoComparer and, for large
		/// lists, the order in which LoadSachkonten picks accounts.
		/// </summary>
		private readonly List<long> kontenIds;
		private readonly Vallalia.ComponentModel.BindingListView<DisplayKonto> kontenList;
		private readonly DisplayKontoComparer kontenListComparer;
		/// <summary>
		/// Holds one DisplayEnum per Fachbereich value; the same instances fill the combobox, so
		/// the Format handler can return an item the combobox finds in its own list.
		/// </summary>
		private readonly Dictionary<Kontenfachbereiche, DisplayEnum> kontenfachbereiche;
		/// <summary>
		/// Set in OnShown only for the vallalia archive after the user agrees; otherwise it stays
		/// null.
		/// </summary>
		private KontenFileDatas vallaliaKontenFile;
		/// <summary>
		/// Content passed in by the caller; when present it is used instead of reading konten.hbf
		/// from disk.
		/// </summary>
		private readonly KontenFileDatas vallaliaKontenFileFromConst;
		/// <summary>
		/// Cached so kontenGrid_GetCellErrorInfo can limit error text to the new index number cell.
		/// </summary>
		private readonly Column colNeueIndexnummer;
		private System.ComponentModel.IContainer components;
		private Vallalia.Common.Controls.ProfessionalFlexGrid kontenGrid;
		private DrariRia.Controls.Edit.EditBaseControl hauptkontoEditControl;
		private System.Windows.Forms.Label hauptkontoLb;
		private System.Windows.Forms.TextBox hauptkontoTxt;
		private System.Windows.Forms.Label hauptkontoTitleLb;
		private DrariRia.Controls.Edit.EditBaseControl kontenEditControl;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label hauptkontoFachbereichLb;
		private System.Windows.Forms.ComboBox hauptkontoFachbereichCb;
		private Vallalia.ComponentModel.DragDropManager dragDropManager;
		private System.Windows.Forms.Button speichernBn;
		private System.Windows.Forms.Button abbrBn;
		private System.Windows.Forms.Label hauptkontoFachbreichInfoLb;
		private System.Windows.Forms.BindingSource hauptkontoBindingSource;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem setHauptkontoStripMenu;
		#endregion

		#region ctor
		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="laufwerk">wie üblich</param>
		/// <param name="mandantId">wie üblich</param>
		/// <param name="archiv">wie üblich</param>
		/// <param name="kontenplanNr">wie üblich</param>
		/// <param name="kontenIds">wie üblich</param>
		/// <param name="vallaliaKontenFile">wie üblich</param>
		public KontenindexFachIdxNummerierungForm(string laufwerk, long mandantId, ArchivKennzeichnen archiv, long kontenplanNr, List<long> kontenIds, KontenFileDatas vallaliaKontenFile)
		{
			InitializeComponent();

			// Exactly one source must be given: a client id or an archive flag, never both and
			// never neither.
			if (mandantId == 0 && archiv == ArchivKennzeichnen.None)
				throw new ArgumentException("Weder Mandant noch Archiv angegeben.");

			if (mandantId != 0 && archiv != ArchivKennzeichnen.None)
				throw new ArgumentException("Mandant und Archiv angegeben, es geht nur eines von beidem.");

			// An empty id list is rejected here; OnShown also closes the form when fewer than two
			// accounts could be loaded.
			if (kontenIds == null || kontenIds.Count == 0)
				throw new ArgumentException("Keine Konten-ids angegeben.", "kontenIds");

			// Needs the controls created by InitializeComponent, so it must follow that call.
			this.CreateBindings();

			this.Font = SystemFonts.MessageBoxFont;
			this.CancelButton = this.abbrBn;

			this.laufwerk = laufwerk;
			this.mandantId = mandantId;
			this.archiv = archiv;
			this.kontenplanNr = kontenplanNr;
			this.kontenIds = kontenIds;
			this.vallaliaKontenFileFromConst = vallaliaKontenFile;
			this.colNeueIndexnummer = this.kontenGrid.Cols["NeueIndexnummer"] ;

			this.kontenListComparer = new DisplayKontoComparer(kontenIds);
			this.kontenList = new Vallalia.ComponentModel.BindingListView<DisplayKonto>();

			this.kontenGrid.DataSource = this.kontenList;

			// The designer title holds a {0} placeholder, filled here with the kind of account
			// list; for any other archive value the placeholder stays in the title.
			if (mandantId != 0)
				this.Text = string.Format(this.Text, "Mandantensachkonten");
			else if (archiv == ArchivKennzeichnen.Kanzlei)
				this.Text = string.Format(this.Text, "Kanzlei - Archivsachkonten");
			else if (archiv == ArchivKennzeichnen.Vallalia)
				this.Text = string.Format(this.Text, "vallalia - ArchivSachkonten");

			// Hauptkonto fachbereiche
			this.kontenfachbereiche = new Dictionary<Kontenfachbereiche, DisplayEnum>();
			List<DisplayEnum> fachbereiche = new List<DisplayEnum>();

			DescriptiveEnumConverter fachbereicheConverter = new DescriptiveEnumConverter(typeof(Kontenfachbereiche));
			foreach (Kontenfachbereiche fks in Enum.GetValues(typeof(Kontenfachbereiche)))
			{
				// The display text is the Fachbereich number, a dash, and the description from
				// DescriptiveEnumConverter.
				DisplayEnum enumFachbereich = new DisplayEnum()
				{
					Wert = fks,
					Bezeichnung = SachkontoFormatNummer.GetFachbereichNr(fks) + " - " + fachbereicheConverter.ConvertToString(fks)
				};

				this.kontenfachbereiche.Add(fks, enumFachbereich);
				fachbereiche.Add(enumFachbereich);
			}

			this.hauptkontoFachbereichCb.DataSource = fachbereiche;
		}
		#endregion

		#region CurrentHauptkonto
		private DisplayHauptkonto CurrentHauptkonto
		{
			// The designer sets DataSource to the DisplayHauptkonto type, so this cast yields null
			// until SetHauptkonto assigns an instance.
			get { return this.hauptkontoBindingSource.DataSource as DisplayHauptkonto; }
		}
		#endregion // CurrentHauptkonto

		#region CreateBindings
		/// <summary>
		/// Erzeugt DataBindings für die Steuerelemente im Hauptkontobereich.
		/// </summary>
		private void CreateBindings()
		{
			this.hauptkontoBindingSource.BeginInit();

			// Shows the Hauptkonto text in the read-only box.
			this.hauptkontoTxt.DataBindings.Add("Text", this.hauptkontoBindingSource, "KontoDisplay", false, DataSourceUpdateMode.OnPropertyChanged);

			// With formatting enabled, Parse and Format fire and translate between the
			// Kontenfachbereiche value on the Hauptkonto and the DisplayEnum item in the combobox.
			Binding fachbereichBinding = this.hauptkontoFachbereichCb.DataBindings.Add("SelectedItem", this.hauptkontoBindingSource, "Fachbereich", true, DataSourceUpdateMode.OnPropertyChanged);
			fachbereichBinding.Parse += this.hauptkontoFachbereichBinding_Parse;
			fachbereichBinding.Format += this.hauptkontoFachbereichBinding_Format;

			this.hauptkontoBindingSource.EndInit();
		}
		#endregion // CreateBindings

		#region OnShown
		/// <summary>
		/// Event OnShown
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// Paints the form before the blocking load below, so it is not left half-drawn while
			// loading.
			this.Refresh();

			try
			{
				this.Cursor = Cursors.WaitCursor;

				Dictionary<long, Sachkonto> sachkonten;

				// The konten.hbf check applies only to the vallalia archive. If the check is
				// declined or the file is missing, vallaliaKontenFile stays null and no account is
				// blocked for that reason.
				if (this.archiv == ArchivKennzeichnen.Vallalia)
				{
					if (MessageBox.Show(this, "Soll für das vallalia-Archiv zusätzlich die Konten.hbf geladen werden zur Prüfung welche Konten bereits ausgeliefert sein könnten?", "konten.hbf Prüfung?",
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						if (this.vallaliaKontenFileFromConst != null)
						{
							this.vallaliaKontenFile = this.vallaliaKontenFileFromConst;
						}
						else
						{
							string path = DrariRia.Update.UpdateFile.Konten.GetFileName(this.laufwerk);
							if (!File.Exists(path))
							{
								MessageBox.Show(this, "konten.hbf wurde nicht gefunden.", "konten.hbf nicht vorhanden",
									MessageBoxButtons.OK, MessageBoxIcon.Information);
							}
							else
							{
								// The file is opened for reading with FileShare.ReadWrite, read
								// once, and closed by the using block.
								using (KontenFile datei = new KontenFile(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
								{
									this.vallaliaKontenFile = datei.GetContentData();
								}
							}
						}
					}
				}

				sachkonten = this.LoadSachkonten();

				// Every loaded account must belong to this form's client and archive; a mismatch
				// throws, and the catch block reports it and closes the form. For an archive the
				// client id is 0, so the accounts must carry MandantId 0 too.
				foreach (Sachkonto konto in sachkonten.Values)
				{
					if (konto.MandantId != this.mandantId)
						throw new InvalidOperationException(string.Format("Ungültige Mandanten-Id Angaben zwischen Sachkonto und Formular ({0} vs {1}).", konto.MandantId, this.mandantId));

					if (konto.ArchivKz != this.archiv)
						throw new InvalidOperationException(string.Format("Ungültige Archiv Angaben zwischen Sachkonto und Formular ({0} vs {1}).", konto.ArchivKz, this.archiv));
				}

				if (sachkonten.Count == 0)
				{
					MessageBox.Show(this, "Es konnten keine Konten geladen werden.", "Keine Konten geladen", MessageBoxButtons.OK, MessageBoxIcon.Information);
					this.Close();
					return;
				}

				// At least two accounts are needed, because one becomes the Hauptkonto and the
				// rest are renumbered.
				if (sachkonten.Count == 1)
				{
					MessageBox.Show(this, "Es wurde nur ein Konto geladen.\r\nBearbeitung erst ab mindestens 2 Konten möglich.", "Nur eine Konto geladen", MessageBoxButtons.OK, MessageBoxIcon.Information);
					this.Close();
					return;
				}

				// Notifications stay off during the bulk add and sort, and a single ResetBindings
				// refreshes the grid afterwards.
				this.kontenList.RaiseListChangedEvents = false;

				foreach (Sachkonto konto in sachkonten.Values)
				{
					// All rows start selected; archived accounts and those found in konten.hbf are
					// still read-only through DisplayKonto.
					this.kontenList.Add(new DisplayKonto(konto, this.kontenplanNr, this.vallaliaKontenFile, true));
				}

				// Puts the rows into the order of kontenIds.
				this.kontenList.Sort(this.kontenListComparer);

				this.kontenList.RaiseListChangedEvents = true;
				this.kontenList.ResetBindings();
			}
			catch (Exception ex)
			{
				// Any failure while loading is shown and the form closes; finally always restores
				// the cursor.
				ExceptionHandler.Show(this, ex);
				this.Close();
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}
		#endregion // OnShown

		#region LoadSachkonten
		/// <summary>
		/// Lädt alle Sachkonten, mit Zuordnungen.
		/// <para>
		/// Die IDs sind nach dem Laden geprüft.
		/// </para>
		/// </summary>
		/// <returns>alle Sachkonten</returns>
		private Dictionary<long, Sachkonto> LoadSachkonten()
		{
			Dictionary<long, Sachkonto> sk = new Dictionary<long, Sachkonto>();

			using (SachkontenManager sm = new SachkontenManager(this.laufwerk))
			{
				// Fewer than 100 ids are loaded directly by id; for larger lists all accounts of
				// the client or archive are loaded once and filtered here.
				if (this.kontenIds.Count < 100)
				{
					sk = sm.LoadSachkonten(this.kontenIds);
				}
				else
				{
					// A positive client id selects the client accounts; otherwise the archive flag
					// decides.
					Sachkonten allAvamarKonten = this.mandantId > 0 ? sm.LoadSachkontenMandant(this.mandantId) : sm.LoadSachkontenArchiv(this.archiv);
					foreach (long recordId in this.kontenIds)
					{
						Sachkonto konto = allAvamarKonten.FindKontoById(recordId);
						// Ids without a matching account are skipped and duplicate ids are added
						// once, so the result can hold fewer entries than kontenIds.
						if (konto != null && !sk.ContainsKey(konto.Id))
							sk.Add(konto.Id, konto);
					}
				}

				if (sk.Count > 0)
				{
					// Assignments are loaded only when at least one account was found.
					sm.LoadKontenzuordnungen(sk.Values, false);
				}
			}

			return sk;
		}
		#endregion // LoadSachkonten

		#region ClickAction
		#region Abbrechen
		private void abbrBn_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region Speichern
		private void speichernBn_Click(object sender, EventArgs e)
		{
			// Without a Hauptkonto nothing is renumbered or saved.
			if (this.CurrentHauptkonto == null)
			{
				MessageBox.Show(this, "Kein Hauptkonto für die Indexnummernverteilung angegeben.", "Kein Hauptkonto", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			// Saving works on freshly loaded accounts, not on the Sachkonto objects held by the
			// grid rows, which stay unchanged.
			Dictionary<long, Sachkonto> sachkonten = this.LoadSachkonten();

			foreach (DisplayKonto displayKonto in this.kontenList)
			{
				// Read-only and deselected rows keep their stored number and Fachbereich, but they
				// are still written by the save below.
				if (displayKonto.IsReadonly)
					continue;

				Sachkonto sachkonto;
				// A row whose account is not found in the reload is skipped without a message.
				if (sachkonten.TryGetValue(displayKonto.Konto.Id, out sachkonto))
				{
					if (String.IsNullOrEmpty(displayKonto.NeueIndexnummer))
					{
						// One missing number stops the whole save; accounts already changed in
						// this loop are changed only in memory, since SaveSachkonten runs after
						// the loop.
						MessageBox.Show(this, "Es fehlt die neue Indexnummernangabe für '" + displayKonto.KontoNummer + " " + displayKonto.KontoBezeichnung + "'.", "Kein neue Indexnummernangabe", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}

					// neue Nummer und FB zuweisen
					sachkonto.Fachbereich = this.CurrentHauptkonto.Fachbereich;
					// The Fachbereich is set before the number, so the format check gets the
					// account with both new values.
					sachkonto.Nummer = displayKonto.NeueIndexnummer;

					string errorStr;
					if (!SachkontoFormatNummer.CheckFormatIndexnummer(sachkonto, sachkonto.Nummer, out errorStr))
					{
						MessageBox.Show(this, "Fehlerhaftes Format bei '" + displayKonto.KontoNummer + " " + displayKonto.KontoBezeichnung + "'\r\n\r\n" +
							"Formatfehler:\r\n" +
							errorStr, "Fehlerhaftes Indexnummernformat", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
				}
			}

			using (SachkontenManager sm = new SachkontenManager(this.laufwerk))
			{
				// Writes every loaded account, including the Hauptkonto and the skipped read-only
				// ones, whose values were not altered here.
				sm.SaveSachkonten(sachkonten.Values);
			}

			// OK tells the caller that the save took place; the other close paths do not set it.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		#endregion

		#region SetHauptkonto
		/// <summary>
		/// Setzt ein Hauptkonto
		/// </summary>
		/// <param name="dk">Das Konto das Hauptkonto werden soll werden</param>
		private void SetHauptkonto(DisplayKonto dk)
		{
			if (this.CurrentHauptkonto != null)
			{
				// Unsubscribes the old Hauptkonto first, so its later changes no longer rewrite
				// the list.
				this.CurrentHauptkonto.PropertyChanged -= this.currentHauptkonto_PropertyChanged;

				// The list's notification setting is restored afterwards, and bindings are reset
				// only when notifications are on.
				bool before = this.kontenList.RaiseListChangedEvents;
				this.kontenList.RaiseListChangedEvents = false;
				// The previous Hauptkonto returns as a new, selected row with an empty new index
				// number, and sorting puts it back at its place in kontenIds order.
				this.kontenList.Add(new DisplayKonto(this.CurrentHauptkonto.Konto, this.kontenplanNr, this.vallaliaKontenFile, true));
				this.kontenList.Sort(this.kontenListComparer);
				this.kontenList.RaiseListChangedEvents = before;
				if (this.kontenList.RaiseListChangedEvents)
					this.kontenList.ResetBindings();
			}

			// The new DisplayHauptkonto starts with the account's current Fachbereich; the list is
			// renumbered only when that value later changes.
			this.hauptkontoBindingSource.DataSource = new DisplayHauptkonto(dk);

			if (this.CurrentHauptkonto != null)
				this.CurrentHauptkonto.PropertyChanged += this.currentHauptkonto_PropertyChanged;

			// Removing the row keeps the Hauptkonto itself out of renumbering and out of the
			// Speichern loop.
			if (dk != null)
				this.kontenList.Remove(dk);
		}
		#endregion

		#region setHauptkontoStripMenu_Click
		/// <summary>
		/// Ctxmenu Setzt ein Konto als Hauptkonto
		/// </summary>
		private void setHauptkontoStripMenu_Click(object sender, EventArgs e)
		{
			// Uses the grid's current row; a Row below zero means no row is current.
			DisplayKonto dk = this.kontenGrid.Row < 0 ? null : this.kontenGrid.Rows[this.kontenGrid.Row].DataSource as DisplayKonto;
			if (dk == null)
				return;

			this.SetHauptkonto(dk);
		}
		#endregion
		#endregion // ClickAction

		#region Fachbereich Hauptkonto
		#region hauptkontoFachbereichCb_SelectionChangeCommitted
		/// <summary>
		/// FB für Hauptkonto manuelle ausgewählt
		/// </summary>
		private void hauptkontoFachbereichCb_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// Moving focus to the text box and back makes the combobox validate, which commits the
			// chosen item through the binding to the Hauptkonto and so triggers renumbering.
			this.hauptkontoTxt.Focus();
			this.hauptkontoFachbereichCb.Focus();
		}
		#endregion

		#region kontenGrid_GetCellErrorInfo
		/// <summary>
		/// Zeigt bei schreibgeschützten Konten den Grund als Fehlertext an
		/// </summary>
		private void kontenGrid_GetCellErrorInfo(object sender, GetErrorInfoEventArgs e)
		{
			if (e.Row < 0 || e.Col < 0)
				return;

			// Only the new index number cell gets error text; read-only rows show the reason they
			// cannot be edited, while deselected rows carry no reason text.
			if (e.Col == this.colNeueIndexnummer.Index)
			{
				DisplayKonto dk = this.kontenGrid.Rows[e.Row].DataSource as DisplayKonto;
				if (dk != null && dk.IsReadonly)
				{
					e.ErrorText = dk.ReadonlyText;
				}
			}
		}
		#endregion // kontenGrid_GetCellErrorInfo

		#region currentHauptkonto_PropertyChanged
		/// <summary>
		/// Bei FB Änderung des Hauptkontos werden die nummern der verbleibenden Konten geändert
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">EventArgs</param>
		private void currentHauptkonto_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			DisplayHauptkonto hk = this.CurrentHauptkonto;
			if (hk == null)
				return;

			// Only Fachbereich changes renumber, and the name comparison ignores case.
			if (!string.Equals(e.PropertyName, "Fachbereich", StringComparison.OrdinalIgnoreCase))
				return;

			string horPart;
			string vertPart;

			// Only the horizontal part of the Hauptkonto's index number is used; it becomes the
			// prefix of every new number.
			SachkontoFormatNummer.GetIndexnummerNummern(hk.Konto.Nummer, out horPart, out vertPart);

			foreach (DisplayKonto dk in this.kontenList)
			{
				if (!dk.IsReadonly)
				{
					// The sub-number is built from the account number for the current plan or, if
					// that is empty, from the current index number.
					string orgKontonummer = dk.Konto.GetKontonummer(this.kontenplanNr);
					if (String.IsNullOrEmpty(orgKontonummer))
						orgKontonummer = dk.Konto.Nummer;

					// Overwrites any number typed by hand: the result is horPart, then
					// NummernTrenner, then the sub-number for the new Fachbereich, so all rows
					// share the Hauptkonto's prefix.
					dk.NeueIndexnummer = horPart + SachkontoFormatNummer.NummernTrenner + 
						SachkontoFormatNummer.CreateIndexUnternummer(hk.Fachbereich, orgKontonummer);
				}
			}
		}
		#endregion // currentHauptkonto_PropertyChanged

		#region fachbereichBinding_Format
		/// <summary>
		/// Wandelt fachbereich Wert in DisplayEnum
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">ConvertEventArgs</param>
		private void hauptkontoFachbereichBinding_Format(object sender, ConvertEventArgs e)
		{
			DisplayEnum de;
			// Returns the cached DisplayEnum instance so SelectedItem matches an item in the
			// combobox list; any other value passes through unchanged.
			if (e.Value is Kontenfachbereiche && this.kontenfachbereiche.TryGetValue((Kontenfachbereiche)e.Value, out de))
				e.Value = de;
		}
		#endregion

		#region fachbereichBinding_Parse
		/// <summary>
		/// Wandelt DisplayEnum in den DataSourx Wert
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">ConvertEventArgs</param>
		private void hauptkontoFachbereichBinding_Parse(object sender, ConvertEventArgs e)
		{
			// Turns the chosen item back into the enum value stored on the Hauptkonto.
			if (e.Value is DisplayEnum)
				e.Value = (Kontenfachbereiche)((DisplayEnum)e.Value).Wert;
		}
		#endregion
		#endregion // Fachbereich Hauptkonto

		#region DragDrop
		#region dragDropManager_StartDragDrop
		private void dragDropManager_StartDragDrop(object sender, DragDropManager.StartDragDropEventArgs e)
		{
			// Cancelled by default; only a current row bound to a DisplayKonto starts a move drag,
			// with its description as the drag text.
			e.Cancel = true;

			DisplayKonto dk = this.kontenGrid.Row < 0 ? null : this.kontenGrid.Rows[this.kontenGrid.Row].DataSource as DisplayKonto;
			if (dk == null)
				return;

			e.DisplayText = dk.KontoBezeichnung;
			e.Effect = DragDropEffects.Move;
			e.DragDropObject = dk;
			e.Cancel = false;
		}
		#endregion	// dragDropManager_StartDragDrop

		#region dragDropManager_DropControlDragOver
		private void dragDropManager_DropControlDragOver(object sender, DragDropManager.DropControlDragEventArgs e)
		{
			// The drop is refused unless the data is a DisplayKonto still in kontenList, which
			// excludes the current Hauptkonto and outside data.
			e.Effect = DragDropEffects.None;

			if (!e.Data.GetDataPresent(typeof(DisplayKonto)))
				return;

			DisplayKonto dk = e.Data.GetData(typeof(DisplayKonto)) as DisplayKonto;
			if (dk == null || !this.kontenList.Contains(dk))
				return;

			e.Effect = e.AllowedEffect;
		}
		#endregion	// dragDropManager_DropControlDragOver

		#region dragDropManager_DropControlDragDrop
		private void dragDropManager_DropControlDragDrop(object sender, DragDropManager.DropControlDragEventArgs e)
		{
			// Repeats the drag-over checks before making the row the Hauptkonto.
			if (!e.Data.GetDataPresent(typeof(DisplayKonto)))
				return;

			DisplayKonto dk = e.Data.GetData(typeof(DisplayKonto)) as DisplayKonto;
			if (dk == null || !this.kontenList.Contains(dk))
				return;

			this.SetHauptkonto(dk);
		}
		#endregion	// dragDropManager_DropControlDragDrop
		#endregion // DragDrop

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			// components holds the container-owned parts created in InitializeComponent, such as
			// the binding source and the drag-drop manager.
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion	// Dispose

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KontenindexFachIdxNummerierungForm));
			Vallalia.ComponentModel.DragDropManager.DragCtrl dragCtrl1 = new Vallalia.ComponentModel.DragDropManager.DragCtrl();
			Vallalia.ComponentModel.DragDropManager.DropCtrl dropCtrl1 = new Vallalia.ComponentModel.DragDropManager.DropCtrl();
			Vallalia.ComponentModel.DragDropManager.DropCtrl dropCtrl2 = new Vallalia.ComponentModel.DragDropManager.DropCtrl();
			Vallalia.ComponentModel.DragDropManager.DropCtrl dropCtrl3 = new Vallalia.ComponentModel.DragDropManager.DropCtrl();
			Vallalia.ComponentModel.DragDropManager.DropCtrl dropCtrl4 = new Vallalia.ComponentModel.DragDropManager.DropCtrl();
			Vallalia.ComponentModel.DragDropManager.DropCtrl dropCtrl5 = new Vallalia.ComponentModel.DragDropManager.DropCtrl();
			Vallalia.ComponentModel.DragDropManager.DropCtrl dropCtrl6 = new Vallalia.ComponentModel.DragDropManager.DropCtrl();
			Vallalia.ComponentModel.DragDropManager.DropCtrl dropCtrl7 = new Vallalia.ComponentModel.DragDropManager.DropCtrl();
			this.kontenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.setHauptkontoStripMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.hauptkontoEditControl = new DrariRia.Controls.Edit.EditBaseControl();
			this.hauptkontoFachbreichInfoLb = new System.Windows.Forms.Label();
			this.hauptkontoFachbereichLb = new System.Windows.Forms.Label();
			this.hauptkontoFachbereichCb = new System.Windows.Forms.ComboBox();
			this.hauptkontoLb = new System.Windows.Forms.Label();
			this.hauptkontoTxt = new System.Windows.Forms.TextBox();
			this.hauptkontoTitleLb = new System.Windows.Forms.Label();
			this.kontenEditControl = new DrariRia.Controls.Edit.EditBaseControl();
			this.panel1 = new System.Windows.Forms.Panel();
			this.speichernBn = new System.Windows.Forms.Button();
			this.abbrBn = new System.Windows.Forms.Button();
			this.dragDropManager = new Vallalia.ComponentModel.DragDropManager(this.components);
			this.hauptkontoBindingSource = new System.Windows.Forms.BindingSource(this.components);
			((System.ComponentModel.ISupportInitialize)(this.kontenGrid)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			this.hauptkontoEditControl.SuspendLayout();
			this.kontenEditControl.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.hauptkontoBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// kontenGrid
			// 
			this.kontenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.kontenGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.kontenGrid.AutoGenerateColumns = false;
			this.kontenGrid.AutoResize = false;
			this.kontenGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
			this.kontenGrid.ColumnInfo = resources.GetString("kontenGrid.ColumnInfo");
			this.kontenGrid.ContextMenuStrip = this.contextMenuStrip;
			this.kontenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.kontenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.kontenGrid.Location = new System.Drawing.Point(0, 19);
			this.kontenGrid.Name = "kontenGrid";
			this.kontenGrid.ReselectWithRightMouse = true;
			this.kontenGrid.Rows.Count = 1;
			this.kontenGrid.Rows.DefaultSize = 17;
			this.kontenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.kontenGrid.ShowErrors = true;
			this.kontenGrid.Size = new System.Drawing.Size(604, 230);
			this.kontenGrid.StyleInfo = resources.GetString("kontenGrid.StyleInfo");
			this.kontenGrid.TabIndex = 0;
			this.kontenGrid.GetCellErrorInfo += new C1.Win.C1FlexGrid.GetErrorInfoEventHandler(this.kontenGrid_GetCellErrorInfo);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setHauptkontoStripMenu});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(194, 26);
			// 
			// setHauptkontoStripMenu
			// 
			this.setHauptkontoStripMenu.Name = "setHauptkontoStripMenu";
			this.setHauptkontoStripMenu.Size = new System.Drawing.Size(193, 22);
			this.setHauptkontoStripMenu.Text = "Als Hauptkonto setzen";
			this.setHauptkontoStripMenu.Click += new System.EventHandler(this.setHauptkontoStripMenu_Click);
			// 
			// hauptkontoEditControl
			// 
			this.hauptkontoEditControl.Controls.Add(this.hauptkontoFachbreichInfoLb);
			this.hauptkontoEditControl.Controls.Add(this.hauptkontoFachbereichLb);
			this.hauptkontoEditControl.Controls.Add(this.hauptkontoFachbereichCb);
			this.hauptkontoEditControl.Controls.Add(this.hauptkontoLb);
			this.hauptkontoEditControl.Controls.Add(this.hauptkontoTxt);
			this.hauptkontoEditControl.Controls.Add(this.hauptkontoTitleLb);
			this.hauptkontoEditControl.Dock = System.Windows.Forms.DockStyle.Top;
			this.hauptkontoEditControl.Location = new System.Drawing.Point(0, 0);
			this.hauptkontoEditControl.Name = "hauptkontoEditControl";
			this.hauptkontoEditControl.Size = new System.Drawing.Size(604, 133);
			this.hauptkontoEditControl.TabIndex = 1;
			this.hauptkontoEditControl.Text = "Hauptkonto";
			// 
			// hauptkontoFachbreichInfoLb
			// 
			this.hauptkontoFachbreichInfoLb.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.hauptkontoFachbreichInfoLb.Location = new System.Drawing.Point(81, 109);
			this.hauptkontoFachbreichInfoLb.Name = "hauptkontoFachbreichInfoLb";
			this.hauptkontoFachbreichInfoLb.Size = new System.Drawing.Size(511, 21);
			this.hauptkontoFachbreichInfoLb.TabIndex = 5;
			this.hauptkontoFachbreichInfoLb.Text = "Achtung, alle Konten in der Liste bekommen den ausgewählten Fachbereich gesetzt.";
			// 
			// hauptkontoFachbereichLb
			// 
			this.hauptkontoFachbereichLb.AutoSize = true;
			this.hauptkontoFachbereichLb.Location = new System.Drawing.Point(12, 88);
			this.hauptkontoFachbereichLb.Name = "hauptkontoFachbereichLb";
			this.hauptkontoFachbereichLb.Size = new System.Drawing.Size(66, 13);
			this.hauptkontoFachbereichLb.TabIndex = 4;
			this.hauptkontoFachbereichLb.Text = "Fachbereich";
			// 
			// hauptkontoFachbereichCb
			// 
			this.hauptkontoFachbereichCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.hauptkontoFachbereichCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.hauptkontoFachbereichCb.FormattingEnabled = true;
			this.hauptkontoFachbereichCb.Location = new System.Drawing.Point(84, 85);
			this.hauptkontoFachbereichCb.Name = "hauptkontoFachbereichCb";
			this.hauptkontoFachbereichCb.Size = new System.Drawing.Size(508, 21);
			this.hauptkontoFachbereichCb.TabIndex = 3;
			this.hauptkontoFachbereichCb.SelectionChangeCommitted += new System.EventHandler(this.hauptkontoFachbereichCb_SelectionChangeCommitted);
			// 
			// hauptkontoLb
			// 
			this.hauptkontoLb.AutoSize = true;
			this.hauptkontoLb.Location = new System.Drawing.Point(12, 62);
			this.hauptkontoLb.Name = "hauptkontoLb";
			this.hauptkontoLb.Size = new System.Drawing.Size(63, 13);
			this.hauptkontoLb.TabIndex = 2;
			this.hauptkontoLb.Text = "Hauptkonto";
			// 
			// hauptkontoTxt
			// 
			this.hauptkontoTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.hauptkontoTxt.Location = new System.Drawing.Point(84, 59);
			this.hauptkontoTxt.Name = "hauptkontoTxt";
			this.hauptkontoTxt.ReadOnly = true;
			this.hauptkontoTxt.Size = new System.Drawing.Size(508, 20);
			this.hauptkontoTxt.TabIndex = 1;
			this.hauptkontoTxt.TabStop = false;
			// 
			// hauptkontoTitleLb
			// 
			this.hauptkontoTitleLb.Dock = System.Windows.Forms.DockStyle.Top;
			this.hauptkontoTitleLb.Location = new System.Drawing.Point(0, 19);
			this.hauptkontoTitleLb.Name = "hauptkontoTitleLb";
			this.hauptkontoTitleLb.Size = new System.Drawing.Size(604, 37);
			this.hauptkontoTitleLb.TabIndex = 0;
			this.hauptkontoTitleLb.Text = "Ziehen Sie ein Konto über diesen Bereich oder wählen Sie eines mit der rechten Ma" +
    "ustaste aus.\r\nAnhand dieses Hauptkontos werden die Indexnummern der anderen ver" +
    "bleibenden Konto generiert.";
			// 
			// kontenEditControl
			// 
			this.kontenEditControl.Controls.Add(this.kontenGrid);
			this.kontenEditControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.kontenEditControl.Location = new System.Drawing.Point(0, 133);
			this.kontenEditControl.Name = "kontenEditControl";
			this.kontenEditControl.Size = new System.Drawing.Size(604, 249);
			this.kontenEditControl.TabIndex = 2;
			this.kontenEditControl.Text = "Konten";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.speichernBn);
			this.panel1.Controls.Add(this.abbrBn);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 382);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(604, 40);
			this.panel1.TabIndex = 3;
			// 
			// speichernBn
			// 
			this.speichernBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.speichernBn.Location = new System.Drawing.Point(436, 6);
			this.speichernBn.Name = "speichernBn";
			this.speichernBn.Size = new System.Drawing.Size(75, 23);
			this.speichernBn.TabIndex = 1;
			this.speichernBn.Text = "Speichern";
			this.speichernBn.UseVisualStyleBackColor = true;
			this.speichernBn.Click += new System.EventHandler(this.speichernBn_Click);
			// 
			// abbrBn
			// 
			this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.abbrBn.Location = new System.Drawing.Point(517, 6);
			this.abbrBn.Name = "abbrBn";
			this.abbrBn.Size = new System.Drawing.Size(75, 23);
			this.abbrBn.TabIndex = 0;
			this.abbrBn.Text = "Abbrechen";
			this.abbrBn.UseVisualStyleBackColor = true;
			this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
			// 
			// dragDropManager
			// 
			dragCtrl1.Control = this.kontenGrid;
			this.dragDropManager.DragControls.Add(dragCtrl1);
			dropCtrl1.Control = this.hauptkontoEditControl;
			dropCtrl2.Control = this.hauptkontoLb;
			dropCtrl3.Control = this.hauptkontoTitleLb;
			dropCtrl4.Control = this.hauptkontoTxt;
			dropCtrl5.Control = this.hauptkontoFachbereichLb;
			dropCtrl6.Control = this.hauptkontoFachbereichCb;
			dropCtrl7.Control = this.hauptkontoFachbreichInfoLb;
			this.dragDropManager.DropControls.Add(dropCtrl1);
			this.dragDropManager.DropControls.Add(dropCtrl2);
			this.dragDropManager.DropControls.Add(dropCtrl3);
			this.dragDropManager.DropControls.Add(dropCtrl4);
			this.dragDropManager.DropControls.Add(dropCtrl5);
			this.dragDropManager.DropControls.Add(dropCtrl6);
			this.dragDropManager.DropControls.Add(dropCtrl7);
			this.dragDropManager.ParentControl = this;
			this.dragDropManager.StartDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.StartDragDropEventArgs>(this.dragDropManager_StartDragDrop);
			this.dragDropManager.DropControlDragOver += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs>(this.dragDropManager_DropControlDragOver);
			this.dragDropManager.DropControlDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs>(this.dragDropManager_DropControlDragDrop);
			// 
			// hauptkontoBindingSource
			// 
			this.hauptkontoBindingSource.DataSource = typeof(DrariRia.Design.KontenindexFachIdxNummerierungForm.DisplayHauptkonto);
			// 
			// KontenindexFachIdxNummerierungForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(604, 422);
			this.Controls.Add(this.kontenEditControl);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.hauptkontoEditControl);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(620, 460);
			this.Name = "KontenindexFachIdxNummerierungForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Kontenindex fachbezogene Re-Nummerierung ({0})";
			((System.ComponentModel.ISupportInitialize)(this.kontenGrid)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			this.hauptkontoEditControl.ResumeLayout(false);
			this.hauptkontoEditControl.PerformLayout();
			this.kontenEditControl.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.hauptkontoBindingSource)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion	// Designer generated code
	}
}
