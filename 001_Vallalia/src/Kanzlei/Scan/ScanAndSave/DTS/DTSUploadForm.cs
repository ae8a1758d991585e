using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Kanzlei.Scan.Portal.Connection;
using DtsCategoryEnum = Vallalia.Portal.Connection.DtsCategoryEnum;
using TransferDocumentBase = Vallalia.Portal.Connection.TransferDocumentBase;
using TransferDocumentDTS = Vallalia.Portal.Connection.TransferDocumentDTS;
using TransferDocuments = Vallalia.Portal.Connection.TransferDocuments;
using TransferStatusEnum = Vallalia.Portal.Connection.TransferStatusEnum;

namespace Vallalia.Kanzlei.Scan.ScanAndSave.DTS
{
	/// <summary>
	/// The upload window of the scan client (not in the first commit; written from its caller frm_ScanAndSave):
	/// sends the documents sorted into the upload tree's category folders to the portal through the scan
	/// client's Transfer and moves each one sent into the archive folder. OK once the run has ended.
	/// </summary>
	internal sealed class DTSUploadForm : PositionedForm
	{
		private readonly DTSProperties _properties;
		private readonly AuthInfo _auth;
		private readonly TransferDocuments _documents = new TransferDocuments();
		private readonly Dictionary<TransferDocumentBase, ListViewItem> _items = new Dictionary<TransferDocumentBase, ListViewItem>();
		private readonly List<TransferDocumentBase> _sent = new List<TransferDocumentBase>();
		private Transfer _transfer;
		private int _errors;

		private ListView documentsLv;
		private Button sendBn;
		private Button cancelBn;
		private Panel buttonPanel;

		public DTSUploadForm(DTSProperties properties, AuthInfo auth)
		{
			_properties = properties ?? throw new ArgumentNullException(nameof(properties));
			_auth = auth ?? throw new ArgumentNullException(nameof(auth));

			InitializeComponent();

			Font = SystemFonts.MessageBoxFont;
			BackColor = VallaliaColorTable.StammBackColor;

			LoadDocuments();
			sendBn.Enabled = _documents.Count > 0;
		}

		/// <summary>The sorted documents: every file of a category folder whose type the category takes.</summary>
		private void LoadDocuments()
		{
			for (var cat = DTSCategoryEnum.Rechnungswesen; cat <= DTSCategoryEnum.LohnUndGehalt; cat++)
			{
				var folder = _properties.GetCategoryUploadPath(cat);
				if (!Directory.Exists(folder)) continue;
				foreach (var file in Directory.GetFiles(folder))
				{
					var typ = _properties.GetItemTypFormFile(file);
					if (!_properties.ItemAllowedInCategory(typ, cat)) continue;
					// The portal numbers its categories as DTSCategoryEnum does.
					var doc = new TransferDocumentDTS(file, (DtsCategoryEnum)(byte)cat, _properties.GetFileTypFromItemTyp(typ));
					_documents.Add(doc);
					var item = new ListViewItem(new[] { doc.Name, cat.ToString(), doc.FileSize.ToString("#,##0"), Properties.Resources.InQueue }) { Tag = doc };
					_items[doc] = item;
					documentsLv.Items.Add(item);
				}
			}
		}

		private void sendBn_Click(object sender, EventArgs e)
		{
			sendBn.Enabled = false;
			_errors = 0;
			_transfer = new Transfer(_auth, _documents, TransferStatusChanged, TransferComplete);
			_transfer.Start();
		}

		private void TransferStatusChanged(TransferDocumentBase doc, TransferStatusEnum status, string message)
		{
			if (Disposing || IsDisposed) return;
			// The transfer reports from its own thread.
			if (InvokeRequired)
			{
				BeginInvoke(new Vallalia.Portal.Connection.TransferStatusChanged(TransferStatusChanged), doc, status, message);
				return;
			}
			if (_items.TryGetValue(doc, out var item))
				item.SubItems[3].Text = message;
			if (status == TransferStatusEnum.FileFinished)
				_sent.Add(doc);
			else if (status == TransferStatusEnum.Error)
				_errors++;
		}

		private void TransferComplete(TransferStatusEnum status)
		{
			if (Disposing || IsDisposed) return;
			if (InvokeRequired)
			{
				BeginInvoke(new Vallalia.Portal.Connection.TransferComplete(TransferComplete), status);
				return;
			}

			// guess: a document sent goes to the archive folder (DTSProperties names it; nothing else fills it),
			// below the name of its category folder, so it is not sent twice.
			foreach (TransferDocumentDTS doc in _sent)
			{
				try
				{
					var folder = Path.Combine(_properties.ArchivDir, _properties.GetCategoryPath((DTSCategoryEnum)(byte)doc.Category));
					Directory.CreateDirectory(folder);
					var dest = Path.Combine(folder, Path.GetFileName(doc.Filename));
					if (File.Exists(dest))
						dest = Path.Combine(folder, DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + "_" + Path.GetFileName(doc.Filename));
					File.Move(doc.Filename, dest);
				}
				catch (Exception ex)
				{
					ExceptionHandler.Show(this, ex);
				}
			}

			if (_errors > 0)
				MessageBox.Show(this, string.Format("{0} Dokument(e) konnten nicht übertragen werden.", _errors), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			DialogResult = DialogResult.OK;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Closing while sending stops the transfer after the current block.
			if (_transfer != null && _transfer.IsRunning)
				_transfer.Stop();
			base.OnFormClosing(e);
		}

		private void InitializeComponent()
		{
			documentsLv = new ListView();
			sendBn = new Button();
			cancelBn = new Button();
			buttonPanel = new Panel();
			buttonPanel.SuspendLayout();
			SuspendLayout();

			documentsLv.Dock = DockStyle.Fill;
			documentsLv.View = View.Details;
			documentsLv.FullRowSelect = true;
			documentsLv.Columns.Add("Dokument", 220);
			documentsLv.Columns.Add("Kategorie", 120);
			documentsLv.Columns.Add("Größe", 80);
			documentsLv.Columns.Add("Status", 180);

			sendBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			sendBn.Location = new Point(416, 9);
			sendBn.Size = new Size(90, 23);
			sendBn.Text = "Senden";
			sendBn.Click += sendBn_Click;

			cancelBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			cancelBn.DialogResult = DialogResult.Cancel;
			cancelBn.Location = new Point(512, 9);
			cancelBn.Size = new Size(90, 23);
			cancelBn.Text = "Abbrechen";

			buttonPanel.Controls.Add(sendBn);
			buttonPanel.Controls.Add(cancelBn);
			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.Size = new Size(610, 42);

			ClientSize = new Size(610, 340);
			Controls.Add(documentsLv);
			Controls.Add(buttonPanel);
			CancelButton = cancelBn;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Upload";
			Name = "DTSUploadForm";
			buttonPanel.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
