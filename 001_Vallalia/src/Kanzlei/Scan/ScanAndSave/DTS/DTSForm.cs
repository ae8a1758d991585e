using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vallalia.Common;

namespace Vallalia.Kanzlei.Scan.ScanAndSave.DTS
{
	/// <summary>
	/// The sort window of the scan client (not in the first commit; written from its caller frm_ScanAndSave).
	/// Upload: the documents of the working folder's upload tree. Scans and imports land loose in the upload
	/// root (unsorted); the clerk puts each into a category folder its type is allowed in, from where the
	/// upload sends it. Download: the documents received in the download tree. A double-click opens a document.
	/// </summary>
	internal sealed class DTSForm : PositionedForm
	{
		internal enum DTSFormEnum
		{
			Upload,
			Download
		}

		private readonly DTSProperties _properties;
		private readonly DTSFormEnum _mode;

		private ListView documentsLv;
		private ComboBox categoryCb;
		private Button sortBn;
		private Button closeBn;
		private Panel buttonPanel;

		public DTSForm(DTSProperties properties, DTSFormEnum mode)
		{
			_properties = properties ?? throw new ArgumentNullException(nameof(properties));
			_mode = mode;

			InitializeComponent();

			Font = SystemFonts.MessageBoxFont;
			BackColor = VallaliaColorTable.StammBackColor;
			Text = mode == DTSFormEnum.Upload ? "Check" : "Download";

			// Sorting applies to the upload tree only.
			categoryCb.Visible = sortBn.Visible = mode == DTSFormEnum.Upload;
			for (var cat = DTSCategoryEnum.Rechnungswesen; cat <= DTSCategoryEnum.LohnUndGehalt; cat++)
				categoryCb.Items.Add(new CategoryItem(cat));
			if (categoryCb.Items.Count > 0)
				categoryCb.SelectedIndex = 0;

			ReloadDocuments();
		}

		/// <summary>Reads the documents of the window's tree again (after an upload has moved them).</summary>
		public void ReloadDocuments()
		{
			_properties.CheckFolders();
			documentsLv.BeginUpdate();
			try
			{
				documentsLv.Items.Clear();
				var root = _mode == DTSFormEnum.Upload ? _properties.UploadDir : _properties.DownloadDir;
				AddFolder(root, DTSCategoryEnum.Unsortiert);
				for (var cat = DTSCategoryEnum.Rechnungswesen; cat <= DTSCategoryEnum.LohnUndGehalt; cat++)
					AddFolder(_mode == DTSFormEnum.Upload ? _properties.GetCategoryUploadPath(cat) : _properties.GetCategoryDownloadPath(cat), cat);
			}
			finally
			{
				documentsLv.EndUpdate();
			}
		}

		/// <summary>Lists newly scanned or imported documents (they lie in the upload root, unsorted).</summary>
		public void AddNewScannedDocuments(List<string> paths)
		{
			if (paths == null) return;
			foreach (var path in paths)
			{
				if (!File.Exists(path) || Find(path) != null) continue;
				AddDocument(path, DTSCategoryEnum.Unsortiert);
			}
		}

		private void AddFolder(string folder, DTSCategoryEnum cat)
		{
			if (!Directory.Exists(folder)) return;
			foreach (var file in Directory.GetFiles(folder))
			{
				// Unsorted documents count only with a type the upload takes, as in GetUnsortedCount.
				if (cat == DTSCategoryEnum.Unsortiert && _mode == DTSFormEnum.Upload &&
					!_properties.ItemAllowedInCategory(_properties.GetItemTypFormFile(file), cat))
					continue;
				AddDocument(file, cat);
			}
		}

		private void AddDocument(string file, DTSCategoryEnum cat)
		{
			var item = new ListViewItem(new[] { Path.GetFileName(file), CategoryItem.GetName(cat), File.GetLastWriteTime(file).ToString("g") }) { Tag = file };
			documentsLv.Items.Add(item);
		}

		private ListViewItem Find(string path)
		{
			foreach (ListViewItem item in documentsLv.Items)
				if (string.Equals((string)item.Tag, path, StringComparison.OrdinalIgnoreCase))
					return item;
			return null;
		}

		/// <summary>
		/// Moves the selected unsorted documents into the chosen category folder; a document whose type the
		/// category does not take stays where it is and is named in a message.
		/// </summary>
		private void SortSelected()
		{
			var target = categoryCb.SelectedItem as CategoryItem;
			if (target == null || documentsLv.SelectedItems.Count == 0) return;

			var refused = new List<string>();
			foreach (ListViewItem item in documentsLv.SelectedItems)
			{
				var file = (string)item.Tag;
				if (!File.Exists(file)) continue;
				if (!_properties.ItemAllowedInCategory(_properties.GetItemTypFormFile(file), target.Category))
				{
					refused.Add(Path.GetFileName(file));
					continue;
				}
				var folder = _properties.GetCategoryUploadPath(target.Category);
				Directory.CreateDirectory(folder);
				var dest = Path.Combine(folder, Path.GetFileName(file));
				if (string.Equals(dest, file, StringComparison.OrdinalIgnoreCase)) continue;
				// A name already in the category gets a time stamp in front, as the download does.
				if (File.Exists(dest))
					dest = Path.Combine(folder, DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + "_" + Path.GetFileName(file));
				File.Move(file, dest);
			}
			ReloadDocuments();

			if (refused.Count > 0)
				MessageBox.Show(this, string.Format("Diese Dokumente passen nicht in die Kategorie {0}:{1}{2}", target, Environment.NewLine,
					string.Join(Environment.NewLine, refused)), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void documentsLv_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (documentsLv.SelectedItems.Count == 0) return;
			try
			{
				Process.Start((string)documentsLv.SelectedItems[0].Tag);
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}

		private void sortBn_Click(object sender, EventArgs e)
		{
			try
			{
				SortSelected();
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}

		/// <summary>A category in the choice box, shown by its name.</summary>
		private sealed class CategoryItem
		{
			internal CategoryItem(DTSCategoryEnum category)
			{
				Category = category;
			}

			internal DTSCategoryEnum Category { get; }

			public override string ToString() => GetName(Category);

			internal static string GetName(DTSCategoryEnum cat) => DTSDownloadForm.GetCategoryString(cat);
		}

		private void InitializeComponent()
		{
			documentsLv = new ListView();
			categoryCb = new ComboBox();
			sortBn = new Button();
			closeBn = new Button();
			buttonPanel = new Panel();
			buttonPanel.SuspendLayout();
			SuspendLayout();

			documentsLv.Dock = DockStyle.Fill;
			documentsLv.View = View.Details;
			documentsLv.FullRowSelect = true;
			documentsLv.HideSelection = false;
			documentsLv.Columns.Add("Dokument", 260);
			documentsLv.Columns.Add("Kategorie", 160);
			documentsLv.Columns.Add("Datum", 120);
			documentsLv.MouseDoubleClick += documentsLv_MouseDoubleClick;

			categoryCb.DropDownStyle = ComboBoxStyle.DropDownList;
			categoryCb.Location = new Point(8, 10);
			categoryCb.Size = new Size(200, 21);

			sortBn.Location = new Point(214, 9);
			sortBn.Size = new Size(100, 23);
			sortBn.Text = "Zuordnen";
			sortBn.Click += sortBn_Click;

			closeBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			closeBn.DialogResult = DialogResult.Cancel;
			closeBn.Location = new Point(472, 9);
			closeBn.Size = new Size(80, 23);
			closeBn.Text = "Schließen";
			closeBn.Click += (s, e) => Close();

			buttonPanel.Controls.Add(categoryCb);
			buttonPanel.Controls.Add(sortBn);
			buttonPanel.Controls.Add(closeBn);
			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.Size = new Size(560, 42);

			ClientSize = new Size(560, 380);
			Controls.Add(documentsLv);
			Controls.Add(buttonPanel);
			CancelButton = closeBn;
			StartPosition = FormStartPosition.CenterScreen;
			Name = "DTSForm";
			buttonPanel.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
