using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galvira.FinTS;
using Galvira.FinTS.Forms;
using Galvira.FinTS.Online;
using Galvira.Swift;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Online-Banking-Pad: zeigt die Konten der FinTS-Zugänge, ruft ihre Kontostände im Hintergrund ab und zeigt die
	/// Umsätze des gewählten Kontos für einen Zeitraum.
	/// </summary>
	internal sealed class GiroPadForm : Form
	{
		private readonly string laufwerk;
		private readonly int mandantNr;
		private readonly List<ContactAccount> accounts;
		private List<AccountBalance> balances = new List<AccountBalance>();
		private readonly DataGridView kontenGrid = NewGrid();
		private readonly DataGridView saldenGrid = NewGrid();
		private readonly DataGridView umsatzGrid = NewGrid();
		private readonly ToolStripButton saldenButton = new ToolStripButton("Kontostände abrufen");
		private readonly ToolStripDateTimePicker vonPicker = new ToolStripDateTimePicker();
		private readonly ToolStripDateTimePicker bisPicker = new ToolStripDateTimePicker();
		private readonly BackgroundWorker worker = new BackgroundWorker();
		private FinDocketForm docket;

		public GiroPadForm(string laufwerk, int mandantNr)
		{
			this.laufwerk = laufwerk;
			this.mandantNr = mandantNr;
			Text = "Online-Banking";
			Size = new Size(900, 640);
			StartPosition = FormStartPosition.CenterParent;
			CredentialForm = new FinCredentialForm();

			kontenGrid.ReadOnly = false;
			AddColumn(kontenGrid, "Zugang", "Zugang");
			AddColumn(kontenGrid, "AcctNo", "Kontonummer");
			AddColumn(kontenGrid, "AcctTypeClass", "Kontoart");
			AddColumn(kontenGrid, "AccountType", "Bezeichnung");
			var sepaColumn = new DataGridViewCheckBoxColumn { DataPropertyName = "AvailableForSepa", HeaderText = "Für Überweisungen freigegeben" };
			kontenGrid.Columns.Add(sepaColumn);
			kontenGrid.CellFormatting += (s, e) =>
			{
				if (e.Value is FinAcctTypeClass)
				{
					e.Value = FinAcctTypeClassConverter.ConvertToString((FinAcctTypeClass)e.Value);
					e.FormattingApplied = true;
				}
			};
			// Das Häkchen gilt sofort, nicht erst beim Verlassen der Zelle.
			kontenGrid.CurrentCellDirtyStateChanged += (s, e) => kontenGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
			kontenGrid.CellValueChanged += (s, e) => { if (e.RowIndex >= 0 && e.ColumnIndex == sepaColumn.Index) GiroManager.SaveAccounts(accounts); };

			AddColumn(saldenGrid, "Zugang", "Zugang");
			AddColumn(saldenGrid, "AcctNo", "Kontonummer");
			AddColumn(saldenGrid, "AcctName", "Bezeichnung");
			AddColumn(saldenGrid, "CurrentBal", "Kontostand").DefaultCellStyle.Format = "N2";
			AddColumn(saldenGrid, "Currency", "Währung");
			AddColumn(saldenGrid, "BookingDateTime", "Stand");
			// Die Umsätze zeigen ihre Spalten mit den DisplayName-Attributen.
			umsatzGrid.AutoGenerateColumns = true;

			vonPicker.Format = DateTimePickerFormat.Short;
			vonPicker.Value = DateTime.Today.AddDays(-30);
			vonPicker.Checked = true;
			bisPicker.Format = DateTimePickerFormat.Short;
			var umsatzButton = new ToolStripButton("Umsätze abrufen");
			var ueberweisungButton = new ToolStripButton("Überweisung...");
			saldenButton.Click += (s, e) => RefreshBalances();
			umsatzButton.Click += (s, e) => ShowMovements();
			ueberweisungButton.Click += (s, e) => GiroManager.ShowRemittanceDialog(this, this.laufwerk, this.mandantNr, new SepaRemittanceData(), balances.Count > 0 ? balances : null);
			var toolStrip = new ToolStrip();
			toolStrip.Items.AddRange(new ToolStripItem[] { saldenButton, new ToolStripSeparator(), new ToolStripLabel("Umsätze von"), vonPicker,
				new ToolStripLabel("bis"), bisPicker, umsatzButton, new ToolStripSeparator(), ueberweisungButton });

			var unten = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
			unten.Panel1.Controls.Add(saldenGrid);
			unten.Panel2.Controls.Add(umsatzGrid);
			var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
			split.Panel1.Controls.Add(kontenGrid);
			split.Panel2.Controls.Add(unten);
			Controls.Add(split);
			Controls.Add(toolStrip);

			worker.DoWork += (s, e) => { RunBalanceOrders((BalanceOrderArgs)e.Argument); e.Result = e.Argument; };
			worker.RunWorkerCompleted += Worker_RunWorkerCompleted;

			accounts = GiroManager.LoadAllAccounts();
			kontenGrid.DataSource = accounts;
		}

		/// <summary>Fragt PIN und TAN ab; vorgegeben ist das Formular der FinTS-Bibliothek.</summary>
		internal IFinCredentialForm CredentialForm { get; set; }

		internal List<ContactAccount> Accounts { get { return accounts; } }

		/// <summary>
		/// Ein Kontostandsauftrag je Konto, dessen Bank den Auftrag anbietet und für das er in den Benutzerparametern
		/// zugelassen ist, nach Zugängen gruppiert.
		/// </summary>
		internal BalanceOrderArgs CreateBalanceOrders(IFinDocket docket)
		{
			var orders = new Dictionary<FinContact, Dictionary<FinAcctBal, ContactAccount>>();
			foreach (ContactAccount account in accounts)
			{
				var builder = new FinAcctBalBuilder(account.Contact);
				if (!builder.IsSupported || !IsJobAllowed(account, FinSegmentType.AccountBalance))
					continue;
				Dictionary<FinAcctBal, ContactAccount> contactOrders;
				if (!orders.TryGetValue(account.Contact, out contactOrders))
					orders.Add(account.Contact, contactOrders = new Dictionary<FinAcctBal, ContactAccount>());
				contactOrders.Add(builder.Build(account.AcctInfo.Acct), account);
			}
			return new BalanceOrderArgs(docket, orders);
		}

		/// <summary>Führt die Aufträge aus (im Hintergrund); je beantwortetem Auftrag ein Kontostand.</summary>
		internal void RunBalanceOrders(BalanceOrderArgs args)
		{
			FinOnlineBanking banking = CreateBanking(args.Docket);
			foreach (var contactOrders in args.Orders)
			{
				SendOrders(banking, contactOrders.Key, contactOrders.Value.Keys.ToArray());
				foreach (var order in contactOrders.Value)
				{
					if (order.Key.Response != null)
						args.Balances.Add(new AccountBalance(order.Value, order.Key.Response));
				}
			}
		}

		/// <summary>Auftrag für den Kontoauszug (MT940) des Kontos; null, wenn die Bank keine Auszüge anbietet.</summary>
		internal static FinAcctStmtOrder CreateStatementOrder(ContactAccount account)
		{
			var builder = new FinAcctStmtBuilder(account.Contact);
			return builder.IsSupported ? builder.Build(account.AcctInfo.Acct, FinAcctStmtFormat.MT940, 0, 0, 0, null) : null;
		}

		/// <summary>
		/// Die Umsätze der gelieferten Auszüge, deren Buchungsdatum im Zeitraum liegt (ohne Grenze, wo keine
		/// angegeben ist).
		/// </summary>
		internal static List<AccountMovement> ReadMovements(FinAcctStmtOrder order, DateTime? von, DateTime? bis)
		{
			var result = new List<AccountMovement>();
			foreach (FinAcctStmt stmt in order.AcctStmts)
			{
				if (stmt.StmtFormat != FinAcctStmtFormat.MT940 || stmt.StmtBuffer == null)
					continue;
				foreach (SwiftStatementLine line in SwiftStatementReader.ReadMT940(stmt.StmtBuffer.ToString()))
				{
					DateTime date = line.EntryDate.ToDateTime();
					if ((von == null || date >= von.Value.Date) && (bis == null || date <= bis.Value.Date))
						result.Add(new AccountMovement(line));
				}
			}
			return result;
		}

		/// <summary>
		/// Meldet an, sendet die Aufträge eines Zugangs und meldet wieder ab, wie FinScriptSendOrder der
		/// FinTS-Bibliothek, aber im Hintergrund-Thread des Abrufs (FinScript zeigt sein Protokoll und wartet im
		/// UI-Thread): eine TAN wird bei PIN/TAN-Zugängen für die Aufträge verlangt, für die die Bank sie fordert.
		/// Nach dem ersten gescheiterten Auftrag wird keiner mehr gesendet.
		/// </summary>
		internal static FinOnlineBankingResult SendOrders(FinOnlineBanking banking, FinContact contact, params FinOrder[] orders)
		{
			FinOnlineBankingResult result = banking.BeginDialog(contact, null);
			if (result != FinOnlineBankingResult.Success)
				return result;
			try
			{
				foreach (FinOrder order in orders)
				{
					result = banking.SendOrder(order, contact.IsPinTan && contact.BPD.TanRequired(order.OrderType) > 0);
					if (result != FinOnlineBankingResult.Success)
						break;
				}
			}
			finally
			{
				banking.TermDialog();
			}
			return result;
		}

		/// <summary>
		/// True, wenn die Benutzerparameter den Auftrag (Segmentkennung, siehe <see cref="FinSegmentType"/>) für das
		/// Konto zulassen (Kontoinformation HIUPD, erlaubte Geschäftsvorfälle ab Datenelementgruppe 11).
		/// </summary>
		internal static bool IsJobAllowed(ContactAccount account, string segmentType)
		{
			FinSegment upd = account.AcctInfo.HIUPD;
			for (int deg = 11; deg <= upd.MaxDEG; deg++)
			{
				if (upd.GetStringElement(deg, 1) == segmentType)
					return true;
			}
			return false;
		}

		internal FinOnlineBanking CreateBanking(IFinDocket docket)
		{
			return new FinOnlineBanking(docket, CredentialForm, null, null);
		}

		private void RefreshBalances()
		{
			if (worker.IsBusy)
				return;
			docket = new FinDocketForm();
			docket.InitDocket("Kontostände abrufen");
			docket.ShowDocket(this);
			saldenButton.Enabled = false;
			worker.RunWorkerAsync(CreateBalanceOrders(docket));
		}

		private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			saldenButton.Enabled = true;
			bool success = false;
			if (e.Error != null)
			{
				docket.Append(FinDocketIcon.Fatal, e.Error.Message);
			}
			else
			{
				var args = (BalanceOrderArgs)e.Result;
				balances = args.Balances;
				saldenGrid.DataSource = balances;
				success = balances.Count == args.Orders.Sum(o => o.Value.Count);
			}
			// Nach Erfolg schließt das Protokoll; sonst bleibt es offen, bis der Benutzer es schließt.
			if (success)
				docket.Dispose();
			else
				docket.Finish();
			docket = null;
		}

		private void ShowMovements()
		{
			var account = kontenGrid.CurrentRow == null ? null : kontenGrid.CurrentRow.DataBoundItem as ContactAccount;
			if (account == null)
			{
				MessageBox.Show(this, "Bitte wählen Sie ein Konto aus.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			FinAcctStmtOrder order = CreateStatementOrder(account);
			if (order == null)
			{
				MessageBox.Show(this, "Die Bank bietet keine Kontoauszüge an.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			FinScriptSendOrder.Execute(this, account.Contact, order, null);
			umsatzGrid.DataSource = order.Success
				? ReadMovements(order, vonPicker.Checked ? vonPicker.Value : (DateTime?)null, bisPicker.Checked ? bisPicker.Value : (DateTime?)null)
				: new List<AccountMovement>();
		}

		private static DataGridView NewGrid()
		{
			return new DataGridView
			{
				Dock = DockStyle.Fill,
				AutoGenerateColumns = false,
				ReadOnly = true,
				AllowUserToAddRows = false,
				AllowUserToDeleteRows = false,
				SelectionMode = DataGridViewSelectionMode.FullRowSelect,
				AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells
			};
		}

		private static DataGridViewColumn AddColumn(DataGridView grid, string property, string header)
		{
			var column = new DataGridViewTextBoxColumn { DataPropertyName = property, HeaderText = header, ReadOnly = true };
			grid.Columns.Add(column);
			return column;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				worker.Dispose();
				(CredentialForm as IDisposable)?.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
