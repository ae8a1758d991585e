using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Galvira.FinTS;
using Galvira.FinTS.Forms;
using Galvira.Sepa;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Dialog für eine SEPA-Überweisung (HKCCS): Absenderkonto wählen, Empfänger, Betrag und Verwendungszweck
	/// prüfen und den Auftrag mit TAN an die Bank senden.
	/// </summary>
	internal sealed class SepaRemittanceDialog : Form
	{
		private readonly SepaRemittanceData data;
		private readonly GiroManager.CheckAccount checkAccountDelegate;
		private readonly ComboBox absenderBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 420 };
		private readonly TextBox nameBox = new TextBox { Width = 420, MaxLength = 70 };
		private readonly TextBox ibanBox = new TextBox { Width = 420, MaxLength = 34 };
		private readonly TextBox bicBox = new TextBox { Width = 420, MaxLength = 11 };
		private readonly TextBox betragBox = new TextBox { Width = 140, TextAlign = HorizontalAlignment.Right };
		private readonly TextBox zweckBox = new TextBox { Width = 420, MaxLength = 140 };

		/// <summary>
		/// Die Absender stammen aus den Kontoständen (nur Konten, die für Überweisungen freigegeben sind), sonst aus
		/// den freigegebenen Konten aller Zugänge; angeboten werden nur Konten, deren Bank den Auftrag zulässt.
		/// </summary>
		public SepaRemittanceDialog(string laufwerk, int mandantNr, SepaRemittanceData data,
			IEnumerable<AccountBalance> accounts, GiroManager.CheckAccount checkAccountDelegate)
		{
			this.data = data ?? throw new ArgumentNullException(nameof(data));
			this.checkAccountDelegate = checkAccountDelegate;
			Text = "SEPA-Überweisung";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;

			IEnumerable<ContactAccount> absender = accounts != null
				? accounts.Where(b => b.RemittAllowed).Select(b => b.Account)
				: GiroManager.LoadAllAccounts().Where(a => a.AvailableForSepa);
			foreach (ContactAccount account in absender)
			{
				if (new FinSepaSingRemittBuilder(account.Contact).IsSupported && GiroPadForm.IsJobAllowed(account, FinSegmentType.SingleSepaRemittance))
					absenderBox.Items.Add(account);
			}
			if (absenderBox.Items.Count > 0)
				absenderBox.SelectedIndex = 0;
			nameBox.Text = data.PayeeName;
			ibanBox.Text = data.IBAN;
			bicBox.Text = data.BIC;
			betragBox.Text = data.Amount == 0m ? string.Empty : data.Amount.ToString("N2");
			zweckBox.Text = data.PaymtPurpose;

			var okButton = new Button { Text = "Senden", DialogResult = DialogResult.None };
			var abbrechenButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
			okButton.Click += OkButton_Click;
			AcceptButton = okButton;
			CancelButton = abbrechenButton;

			var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
			AddRow(table, "Absenderkonto:", absenderBox);
			AddRow(table, "Empfänger:", nameBox);
			AddRow(table, "IBAN:", ibanBox);
			AddRow(table, "BIC:", bicBox);
			AddRow(table, "Betrag (EUR):", betragBox);
			AddRow(table, "Verwendungszweck:", zweckBox);
			var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
			buttons.Controls.Add(abbrechenButton);
			buttons.Controls.Add(okButton);
			table.Controls.Add(buttons, 1, table.RowCount);
			Controls.Add(table);
		}

		/// <summary>Das Absenderkonto der gesendeten Überweisung; null, solange nichts gesendet ist.</summary>
		public ContactAccount Absender { get; private set; }

		internal IList<ContactAccount> Absenderkonten { get { return absenderBox.Items.Cast<ContactAccount>().ToList(); } }

		/// <summary>
		/// Die Überweisungsdaten als SEPA-Einzelüberweisung (pain.001) vom Konto account.
		/// </summary>
		internal FinOrder CreateOrder(ContactAccount account)
		{
			FinAcct acct = account.AcctInfo.Acct;
			var payment = new SepaCreditTransferPaymentInformation
			{
				DebtorName = acct.HolderName,
				DebtorAccountIBAN = new SepaIBAN(acct.IBAN),
				DebtorAgentBIC = new SepaBIC(acct.BIC)
			};
			payment.TransactionInformations.Add(new SepaCreditTransferTransactionInformation
			{
				InstructedAmount = data.Amount,
				CreditorName = data.PayeeName,
				CreditorAccountIBAN = new SepaIBAN(data.IBAN),
				CreditorAgentBIC = new SepaBIC(data.BIC),
				RemittanceInformation = data.PaymtPurpose
			});
			var initiation = new SepaCreditTransferPaymentInitiation { InitiatingPartyName = acct.HolderName };
			initiation.PaymentInformations.Add(payment);
			var document = new SepaDocument(new SepaMessageInfo("pain.001.001.03"), initiation);
			return new FinSepaSingRemittBuilder(account.Contact).Build(acct, document);
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			var account = absenderBox.SelectedItem as ContactAccount;
			decimal betrag = 0m;
			string fehler = null;
			if (account == null)
				fehler = "Es ist kein Konto für Überweisungen freigegeben.";
			else if (nameBox.Text.Trim().Length == 0 || ibanBox.Text.Trim().Length == 0)
				fehler = "Bitte geben Sie Empfänger und IBAN an.";
			else if (!decimal.TryParse(betragBox.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out betrag) || betrag <= 0m)
				fehler = "Bitte geben Sie einen Betrag größer als 0 an.";
			if (fehler != null)
			{
				MessageBox.Show(this, fehler, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			data.PayeeName = nameBox.Text.Trim();
			data.IBAN = ibanBox.Text.Replace(" ", string.Empty).ToUpperInvariant();
			data.BIC = bicBox.Text.Trim().ToUpperInvariant();
			data.Amount = Math.Round(betrag, 2);
			data.PaymtPurpose = zweckBox.Text.Trim();

			string errorMessage = null, errorTitle = Text;
			if (checkAccountDelegate != null && !checkAccountDelegate(account, ref errorMessage, ref errorTitle))
			{
				if (!string.IsNullOrEmpty(errorMessage))
					MessageBox.Show(this, errorMessage, errorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Die FinTS-Bibliothek meldet an, fragt PIN und TAN ab und zeigt ihr Protokoll.
			FinOrder order = CreateOrder(account);
			FinScriptSendOrder.Execute(this, account.Contact, order, null);
			if (order.Success)
			{
				Absender = account;
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private static void AddRow(TableLayoutPanel table, string label, Control control)
		{
			int row = table.RowCount++;
			table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
			table.Controls.Add(control, 1, row);
		}
	}
}
