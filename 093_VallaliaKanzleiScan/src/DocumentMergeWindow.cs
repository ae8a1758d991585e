/*
 * Loads every image file of a directory on a background worker and shows each page as a selectable
 * thumbnail in a flow panel, with a zoomed, rotatable preview of the current page. Multi-page
 * images are split into single-page TIFF files written beside the source, and the source file is
 * then deleted. The worker hands each picture to the UI thread through ReportProgress with a
 * ReportItem. On OK, the selected pages whose TrennBlatt is false are combined by
 * ImageManager.GetMultipageTiff, and MergeDocuments returns that file name and the selected files
 * to the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Vallalia.Common;

namespace Vallalia.Kanzlei.Scan
{
	internal class DocumentMergeWindow : PositionedForm
	{
		private System.ComponentModel.IContainer components = null;
		private SplitContainer split;
		private FlowLayoutPanel flowPanel;
		private PictureBox preview;
		private Button okButton;
		private Button button2;
		private ToolStrip toolStrip1;
		private ToolStripButton tsmRotateLeft;
		private ToolStripButton tsmRotateRight;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel tssStatus;
		private ToolStripProgressBar tspProgress;
		private BackgroundWorker worker;
		private SelectablePictureBox selected;

		/// <summary>
		/// The constructor is private, so instances come only from MergeDocuments.
		/// </summary>
		private DocumentMergeWindow(string directory)
		{
			InitializeComponent();
			this.directory = directory;
			this.filesToDelete = new List<string>();
		}

		/// <summary>
		/// Loading starts only after Refresh has painted the form, so the window is visible while
		/// the worker runs.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			this.Refresh();
			LoadDirectory();
		}

		/// <summary>
		/// The preview thumbnail is sized to the preview box, so it is rebuilt once a resize ends.
		/// </summary>
		protected override void OnResizeEnd(EventArgs e)
		{
			base.OnResizeEnd(e);
			UpdatePreview();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			// Waits for the worker to stop, so no further progress report adds controls to a
			// disposed form.
			if (disposing)
				CancelWorker();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.split = new SplitContainer();
			this.flowPanel = new FlowLayoutPanel();
			this.preview = new PictureBox();
			this.toolStrip1 = new ToolStrip();
			this.tsmRotateLeft = new ToolStripButton();
			this.tsmRotateRight = new ToolStripButton();
			this.okButton = new Button();
			this.button2 = new Button();
			this.folderBrowserDialog = new FolderBrowserDialog();
			this.statusStrip1 = new StatusStrip();
			this.tssStatus = new ToolStripStatusLabel();
			this.tspProgress = new ToolStripProgressBar();
			this.worker = new BackgroundWorker();
			this.split.Panel1.SuspendLayout();
			this.split.Panel2.SuspendLayout();
			this.split.SuspendLayout();
			((ISupportInitialize)(this.preview)).BeginInit();
			this.toolStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// split
			// 
			this.split.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.split.BorderStyle = BorderStyle.Fixed3D;
			this.split.Location = new Point(12, 12);
			this.split.Name = "split";
			this.split.Panel1.Controls.Add(this.flowPanel);
			this.split.Panel2.Controls.Add(this.preview);
			this.split.Panel2.Controls.Add(this.toolStrip1);
			this.split.Size = new Size(857, 464);
			this.split.SplitterDistance = 358;
			this.split.TabIndex = 0;
			// 
			// flowPanel
			// 
			this.flowPanel.AutoScroll = true;
			this.flowPanel.BackColor = SystemColors.Window;
			this.flowPanel.Dock = DockStyle.Fill;
			this.flowPanel.Location = new Point(0, 0);
			this.flowPanel.Name = "flowPanel";
			this.flowPanel.Padding = new Padding(10);
			this.flowPanel.Size = new Size(354, 460);
			this.flowPanel.TabIndex = 0;
			this.flowPanel.MouseClick += new MouseEventHandler(this.flowPanel_MouseClick);
			// 
			// preview
			// 
			this.preview.BackColor = SystemColors.Window;
			this.preview.Dock = DockStyle.Fill;
			this.preview.Location = new Point(0, 25);
			this.preview.Name = "preview";
			this.preview.Size = new Size(491, 435);
			this.preview.SizeMode = PictureBoxSizeMode.Zoom;
			this.preview.TabIndex = 0;
			this.preview.TabStop = false;
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new ToolStripItem[] {
				this.tsmRotateLeft,
				this.tsmRotateRight});
			this.toolStrip1.Location = new Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new Size(491, 25);
			this.toolStrip1.TabIndex = 1;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// tsmRotateLeft
			// 
			this.tsmRotateLeft.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tsmRotateLeft.Image = Properties.Resources.shape_rotate_anticlockwise;
			this.tsmRotateLeft.ImageTransparentColor = Color.Magenta;
			this.tsmRotateLeft.Name = "tsmRotateLeft";
			this.tsmRotateLeft.Size = new Size(23, 22);
			this.tsmRotateLeft.Text = "Gegen den Uhrzeigersinn drehen";
			this.tsmRotateLeft.Click += new EventHandler(this.tsmRotateLeft_Click);
			// 
			// tsmRotateRight
			// 
			this.tsmRotateRight.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.tsmRotateRight.Image = Properties.Resources.shape_rotate_clockwise;
			this.tsmRotateRight.ImageTransparentColor = Color.Magenta;
			this.tsmRotateRight.Name = "tsmRotateRight";
			this.tsmRotateRight.Size = new Size(23, 22);
			this.tsmRotateRight.Text = "Im Uhrzeigersinn drehen";
			this.tsmRotateRight.Click += new EventHandler(this.tsmRotateRight_Click);
			// 
			// okButton
			// 
			this.okButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.okButton.ImageAlign = ContentAlignment.MiddleLeft;
			this.okButton.Location = new Point(713, 482);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "O&k";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new EventHandler(this.okButton_Click);
			// 
			// button2
			// 
			this.button2.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.button2.DialogResult = DialogResult.Cancel;
			this.button2.Location = new Point(794, 482);
			this.button2.Name = "button2";
			this.button2.Size = new Size(75, 23);
			this.button2.TabIndex = 2;
			this.button2.Text = "Abbrechen";
			this.button2.UseVisualStyleBackColor = true;
			// 
			// folderBrowserDialog
			// 
			this.folderBrowserDialog.ShowNewFolderButton = false;
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new ToolStripItem[] {
				this.tssStatus,
				this.tspProgress});
			this.statusStrip1.Location = new Point(0, 508);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new Size(881, 22);
			this.statusStrip1.TabIndex = 3;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// tssStatus
			// 
			this.tssStatus.Name = "tssStatus";
			this.tssStatus.Size = new Size(764, 17);
			this.tssStatus.Spring = true;
			this.tssStatus.Text = "Status";
			this.tssStatus.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// tspProgress
			// 
			this.tspProgress.Name = "tspProgress";
			this.tspProgress.Size = new Size(100, 16);
			// 
			// worker
			// 
			this.worker.WorkerReportsProgress = true;
			this.worker.WorkerSupportsCancellation = true;
			this.worker.DoWork += new DoWorkEventHandler(this.worker_DoWork);
			this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
			this.worker.ProgressChanged += new ProgressChangedEventHandler(this.worker_ProgressChanged);
			// 
			// DocumentMergeWindow
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(881, 530);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.split);
			this.Font = new Font("Tahoma", 8.25F);
			this.InitializeSize = false;
			this.Name = "DocumentMergeWindow";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Show;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Dokumente zusammenfassen";
			this.split.Panel1.ResumeLayout(false);
			this.split.Panel2.ResumeLayout(false);
			this.split.Panel2.PerformLayout();
			this.split.ResumeLayout(false);
			((ISupportInitialize)(this.preview)).EndInit();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Yields boxes in panel order. The cast assumes that every control in flowPanel is a
		/// SelectablePictureBox.
		/// </summary>
		private IEnumerable<SelectablePictureBox> SelectedImages
		{
			get
			{
				foreach (SelectablePictureBox pb in flowPanel.Controls)
				{
					if (pb.Selected)
						yield return pb;
				}
			}
		}

		private void LoadDirectory()
		{
			// A second call while loading is running is ignored rather than queued.
			if (!worker.IsBusy)
			{
				flowPanel.Controls.Clear();
				worker.RunWorkerAsync(directory);
				tssStatus.Text = String.Format("Verzeichnis {0} wird eingelesen...", directory);
				tspProgress.Value = 0;
				tspProgress.Visible = true;
			}
		}

		/// <summary>
		/// The preview holds its own thumbnail copy, so the old one is disposed before it is
		/// replaced. The size comes from ImageHelper.GetScaledSize, applied to the selected image's
		/// size and the preview size.
		/// </summary>
		private void UpdatePreview()
		{
			using (GetWorkerStatus()){
			if (preview.Image != null)
			{
				preview.Image.Dispose();
				preview.Image = null;
			}

			if (selected != null)
			{
				Size s = ImageHelper.GetScaledSize(selected.Image.Size, preview.Size);
				preview.Image = selected.Image.GetThumbnailImage(s.Width, s.Height, g, IntPtr.Zero);
			}}
		}

		private void ClearSelection()
		{
			foreach (SelectablePictureBox pb in flowPanel.Controls)
			{
				pb.Selected = false;
			}
			selected = null;
			UpdatePreview();
		}

		/// <summary>
		/// CancelAsync only requests a stop. The DoEvents loop keeps the UI thread pumping until
		/// IsBusy is false, so ProgressChanged and RunWorkerCompleted can still run.
		/// </summary>
		private void CancelWorker()
		{
			if (worker.IsBusy)
				worker.CancelAsync();
			while (worker.IsBusy)
				Application.DoEvents();
		}

		private static List<String> GetAllowedExtensions()
		{
			return new List<string>(new string[] { ".tif", ".tiff", ".jpg", ".jpeg", ".gif", ".png", ".bmp" });
		}

		void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			var dir = e.Argument.ToString();

			List<String> extensions = GetAllowedExtensions();
			BackgroundWorker bw = sender as BackgroundWorker;

			bool isSelected = false;
			bool hasTrennBlatt = false;
			float proz = 0;

			int imageCount = 0;
			if (Directory.Exists(dir))
			{
				var files = Directory.GetFiles(dir);
				// This is the percent per directory entry. With 4 files it is 25, so the third
				// entry (imageCount 2) reports 50. With no files it is infinity, but the loop body
				// never runs.
				proz = 100 / (float)files.Length;
				foreach (var file in files)
				{
					if (bw.CancellationPending)
					{
						e.Cancel = true;
						return;
					}
					// Computed before the file is handled, and imageCount also counts entries that
					// are not images.
					var currentProgress = (int)(imageCount * proz);

					if (extensions.Contains(Path.GetExtension(file).ToLower()))
					{
						try
						{
							Image img = Image.FromFile(file, true);
							int framecount = img.GetFrameCount(FrameDimension.Page);
							if (framecount > 1)
							{
								bw.ReportProgress(currentProgress, new ReportItem(ReportStatus.ImageSplitStart, null));
								for (int i = 0; i < framecount; i++)
								{
									img.SelectActiveFrame(FrameDimension.Page, i);

									// The file time and page index make each split page's name distinct. Pages
									// are written beside the source, after GetFiles has run, so
									// this pass does not list them.
									string tgt = Path.Combine(dir, String.Format("{0}_{1}_{2}.{3}", Path.GetFileNameWithoutExtension(file), DateTime.Now.ToFileTimeUtc(), i, "tif"));
									img.Save(tgt);

									//use a memory stream as temporary object
									//to prevent locking of source file
									var ms = new MemoryStream();
									img.Save(ms, ImageFormat.Tiff);
									var im = Image.FromStream(ms);

									SelectablePictureBox pbTemp = new SelectablePictureBox()
									{
										Image = im,
										FileName = tgt
									};

									// Pages are preselected until isSelected becomes true. This
									// happens at the first TrennBlatt page that follows a
									// non-TrennBlatt page. For the pages A (normal), B
									// (TrennBlatt) and C, both A and B start selected and C does
									// not.
									if (!isSelected)
										pbTemp.Selected = true;

									if (hasTrennBlatt && (!isSelected && pbTemp.TrennBlatt))
										isSelected = true;

									if (!pbTemp.TrennBlatt)
										hasTrennBlatt = true;
									

									// This is the percentage within the current file, for the wait
									// dialog's bar. With 4 frames, frame 2 reports 50.
									bw.ReportProgress((int)(((100f / framecount)) * i), new ReportItem(ReportStatus.ImageSplitAdd, pbTemp));
								}
								bw.ReportProgress(currentProgress, new ReportItem(ReportStatus.ImageSplitEnd, null));
								img.Dispose();
								// The source is deleted only after every page has been saved as
								// its own file and the image has been disposed.
								File.Delete(file);
							}
							else
							{
								SelectablePictureBox pbTemp = new SelectablePictureBox()
								{
									Image = img,
									FileName = file
								};
								if (!isSelected)
									pbTemp.Selected = true;

								if (hasTrennBlatt && (!isSelected && pbTemp.TrennBlatt))
									isSelected = true;

								if (!pbTemp.TrennBlatt)
									hasTrennBlatt = true;

								bw.ReportProgress(currentProgress, new ReportItem(ReportStatus.ImageAdd, pbTemp));
							}
						}
						catch (Exception ex)
						{
							// A failing file is reported and skipped, and the loop goes on with
							// the next entry.
							ExceptionHandler.Show(ex, String.Format("Bild {0} ist fehlerhaft.", file));
						}
					}
					imageCount++;
				}
			}
		}

		/// <summary>
		/// This runs on the UI thread. ShowDialog for ImageSplitStart does not return until the
		/// ImageSplitEnd report closes the form. The ImageSplitAdd reports in between are handled
		/// inside that modal loop, and they are dropped if no wait form exists.
		/// </summary>
		void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (!(e.UserState is ReportItem)) return;
			var state = e.UserState as ReportItem;
			switch (state.ReportStatus)
			{
				case ReportStatus.ImageAdd:
				{
					SelectablePictureBox pb = state.SelectablePictureBox;
					tspProgress.Value = e.ProgressPercentage;
					pb.SelectionChanged += pb_SelectionChanged;
					flowPanel.Controls.Add(pb);
				}
				break;
				case ReportStatus.ImageSplitStart:
					if (load == null)
						load = new LoadForm();
					load.ProgressBar.Value = 0;
					load.Text = "Bitte warten, mehrseitiges Bildokument wird aufgeteilt...";
					load.ShowDialog(this);
					break;
				case ReportStatus.ImageSplitEnd:
					if (load != null)
					{
						load.Close();
						load.Dispose();
						load = null;
					}
					break;
				case ReportStatus.ImageSplitAdd:
					if (load != null)
					{
						SelectablePictureBox pb = state.SelectablePictureBox;
						load.ProgressBar.Value = e.ProgressPercentage;
						pb.SelectionChanged += pb_SelectionChanged;
						flowPanel.Controls.Add(pb);
					}
					break;
			}
		}

		void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				ExceptionHandler.Show(this, e.Error);
				tssStatus.Text = "Vorgang fehlerhaft...";
			}
			else if(e.Cancelled)
			{
				tssStatus.Text = "Vorgang abgebrochen...";
			}
			else{
				tssStatus.Text = "Fertig.";
			}
			tspProgress.Visible = false;
		}

		private FolderBrowserDialog folderBrowserDialog;
		/// <summary>
		/// Without a modifier key, ClearSelection clears every box, so the toggle leaves only pb
		/// selected and makes it the anchor. Shift marks the range between the anchor and pb, in
		/// panel order and including both ends. Control adds pb and makes it the new anchor. Any
		/// other key combination only refreshes the preview.
		/// </summary>
		void pb_SelectionChanged(object sender, EventArgs e)
		{
			SelectablePictureBox pb = sender as SelectablePictureBox;
			switch(ModifierKeys)
			{
				case Keys.None:
					ClearSelection();
					pb.Selected = !pb.Selected;
					selected = pb;
					break;
				case Keys.Shift:
					//clear alle, bis pb gefunden wird
					bool bScroll = false;
					if (selected == null)
					{
						ClearSelection();
						selected = pb;
						pb.Selected = true;
					}
					else
					{
						foreach (SelectablePictureBox sPb in flowPanel.Controls)
						{
							// bScroll flips at each end of the range. When pb is the anchor
							// itself, it never flips, and only that box stays selected.
							if (sPb == selected || sPb == pb)
							{
								sPb.Selected = true;
								if (selected != pb)
									bScroll = !bScroll;
							}
							else
								sPb.Selected = bScroll;
						}
					}
					break;
				case Keys.Control:
					pb.Selected = true;
					selected = pb;
					break;
			}
			UpdatePreview();
		}

		/// <summary>
		/// A click on empty panel space clears the selection and the preview.
		/// </summary>
		void flowPanel_MouseClick(object sender, MouseEventArgs e)
		{
			ClearSelection();
			selected = null;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// The worker is stopped first, so the panel's contents no longer change while the
			// selection is read.
			CancelWorker();
			List<SelectablePictureBox> items = new List<SelectablePictureBox>(SelectedImages);
			// With nothing selected, the method returns and the dialog stays open.
			if (items.Count == 0) return;

			filesToDelete.Clear();
			filesToDelete.Capacity = items.Count;
			var images = new List<Image>(items.Count);
			foreach (SelectablePictureBox pb in items)
			{
				string tmp = pb.FileName;
				// TrennBlatt pages are added to the files to delete but are left out of the merged
				// image.
				filesToDelete.Add(tmp);
				if (!pb.TrennBlatt)
					images.Add(pb.Image);
			}

			try
			{
				using (GetWorkerStatus())
				{
					if (images.Count > 0)
						outputFileName = ImageManager.GetMultipageTiff(images.ToArray());
					else
						outputFileName = null;

					// The merged pages are disposed once GetMultipageTiff has returned.
					foreach (var image in images)
					{
						image.Dispose();
					}
					if (images.Count > 0)
					{
						DialogResult = DialogResult.OK;
					}
					else
					{
						// When only TrennBlatt pages were selected, their images and files are
						// removed here and the dialog ends with Cancel.
						foreach (var pb in items)
							pb.Image.Dispose();
						foreach (var file in filesToDelete)
						{
							File.Delete(file);
						}
						DialogResult = DialogResult.Cancel;
					}
				}
			}
			catch(Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}

		private readonly String directory;

		private String outputFileName;
		private readonly List<string> filesToDelete;

		/// <summary>
		/// Returns true only when the dialog closes with OK. The caller then receives the merged
		/// file and every selected file, TrennBlatt pages included, and is responsible for deleting
		/// them.
		/// </summary>
		public static bool MergeDocuments(IWin32Window owner, String path, out string mergedFileName, out string[] delete)
		{
			using (DocumentMergeWindow f = new DocumentMergeWindow(path))
			{
				if (f.ShowDialog(owner) == DialogResult.OK)
				{
					mergedFileName = f.outputFileName;
					delete = f.filesToDelete.ToArray();
					return true;
				}
			}
			mergedFileName = null;
			delete = null;
			return false;
		}

		private void tsmRotateLeft_Click(object sender, EventArgs e)
		{
			if (preview.Image != null)
			{
				using (GetWorkerStatus())
				{
					// Both the preview copy and the thumbnail's own image are rotated, so the
					// merge on OK uses the turned page. Rotate270 turns the image 90 degrees
					// anticlockwise.
					preview.Image.RotateFlip(RotateFlipType.Rotate270FlipNone);
					preview.Refresh();
					selected.Image.RotateFlip(RotateFlipType.Rotate270FlipNone);
					selected.Refresh();
				}
			}
		}

		private void tsmRotateRight_Click(object sender, EventArgs e)
		{
			if (preview.Image != null)
			{
				using (GetWorkerStatus())
				{
					// Rotate90 turns the image 90 degrees clockwise, applied to the preview and to
					// the selected thumbnail alike.
					preview.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
					preview.Refresh();
					selected.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
					selected.Refresh();
				}
			}
		}

		private LoadForm load;
		/// <summary>
		/// The abort callback always returns false, so building a thumbnail is never cut short.
		/// </summary>
		private static Image.GetThumbnailImageAbort g = () => false;
	}
}
