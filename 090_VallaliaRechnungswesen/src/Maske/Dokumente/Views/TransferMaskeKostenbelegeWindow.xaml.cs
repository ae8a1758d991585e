/*
 * A WPF dialog that lists cost receipts, each paired with a decimal amount, previews the selected
 * receipt and lets the user confirm it, confirm without one, or cancel. Every selection change
 * goes through the SelectedDokument setter, which notifies bindings and rebuilds the preview from
 * a temp file supplied by Management. On load, thumbnails are built on background tasks in
 * batches, each asking Management for temp files under a shared lock. Closing removes the temp
 * files under that same lock and clears Management, and IsDisposed then stops thumbnail loading,
 * preview and ShowDokument.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.Views
{
	/// <summary>
	/// Interaktionslogik für TransferMaskeKostenbelegeWindow.xaml
	/// </summary>
	public partial class TransferMaskeKostenbelegeWindow : WindowBaseExt, INotifyPropertyChanged
	{
		/// <summary>
		/// Batch size for thumbnail loading: 7 receipts give batches of 3, 3 and 1, each on its own
		/// task.
		/// </summary>
		private const int PageCountToLoad = 3;

		/// <summary>
		/// Makes CreateTempFiles in thumbnail tasks and the temp-file removal in OnClosed mutually
		/// exclusive.
		/// </summary>
		private readonly object tempFilesLock = new object();

		public TransferMaskeKostenbelegeWindow(
			ITransferDokumentManagement management, List<KeyValuePair<TransferDokument, decimal>> belege)
		{
			// A null DialogResult marks cancel; both confirm commands return true, and the caller
			// tells them apart by whether SelectedDokumentMaske is null.
			CloseWindowCancelCommand = new DelegateCommand(x =>
			{
				DialogResult = null;
				Close();
			});

			CloseWindowWithDokCommand = new DelegateCommand(x =>
			{
				if (SelectedDokument == null)
				{
					this.MsgBox("Keinen Kostenbeleg zum verbuchen ausgewählt.", y => { });
					return;
				}

				SelectedDokumentMaske = SelectedDokument.TransferDokument;
				DialogResult = true;
				Close();
			});

			CloseWindowWithoutDokCommand = new DelegateCommand(x =>
			{
				SelectedDokumentMaske = null;
				DialogResult = true;
				Close();
			});

			SelectNextDokumentCommand = new DelegateCommand(x =>
			{
				// With no selection, or one not in the list, this jumps to the first receipt; on
				// the last receipt nothing changes, e.g. with 4 receipts and i = 3.
				var i = SelectedDokument == null ? -1 : Kostenbelege.IndexOf(SelectedDokument);
				if (i < 0)
				{
					SelectedDokument = Kostenbelege.FirstOrDefault();
					return;
				}

				if (i < Kostenbelege.Count - 1) // -1 = letztes
				{
					SelectedDokument = Kostenbelege[i + 1];
				}
			});

			SelectPreviousDokumentCommand = new DelegateCommand(x =>
			{
				var i = SelectedDokument == null ? -1 : Kostenbelege.IndexOf(SelectedDokument);
				if (i < 0)
				{
					SelectedDokument = Kostenbelege.FirstOrDefault();
					return;
				}

				// Stops at the first receipt; with no selection it also goes to the first, not the
				// last.
				if (i > 0)
				{
					SelectedDokument = Kostenbelege[i - 1];
				}
			});

			ShowDokumentCommand = new DelegateCommand<object>(x =>
			{
				if (x is TransferMaskeKostenbelegModel model)
				{
					if (IsDisposed)
					{
						return;
					}

					SelectedDokument = model;
					ShowDokument();
				}
			});

			if (management == null)
				throw new ArgumentNullException(nameof(management));

			// Each pair becomes a model of document and amount; a null list throws through the ??
			// throw branch.
			Kostenbelege =
				belege?.Select(x => new TransferMaskeKostenbelegModel(x.Key, x.Value))?.ToList()?.AsReadOnly() ??
				throw new ArgumentNullException(nameof(belege));

			Management = management;

			InitializeComponent();
			// Bindings resolve against the window itself.
			DataContext = this;
		}

		internal ITransferDokumentManagement Management { get; private set; }

		#region KlaerfallBelege

		public System.Collections.ObjectModel.ReadOnlyCollection<TransferMaskeKostenbelegModel> Kostenbelege { get; private set; }



		public System.Windows.Size DokumenteThumbSize => new System.Windows.Size(50, 50);

		#endregion

		/// <summary>
		/// Management is non-null from the constructor on and is nulled only in OnClosed, so this
		/// turns true once and stays true.
		/// </summary>
		internal bool IsDisposed => Management == null;

		#region selected Dokument
		private TransferMaskeKostenbelegModel selectedDokument;

		public TransferMaskeKostenbelegModel SelectedDokument
		{
			get { return selectedDokument; }
			set
			{
				if (selectedDokument != value)
				{
					selectedDokument = value;
					OnPropertyChanged(nameof(SelectedDokument));
					// Runs only on a real change, so setting the same model again does not rebuild
					// the preview.
					CheckPreview();
				}
			}
		}

		#endregion

		public TransferDokument SelectedDokumentMaske { get; private set; }

		private void ShowDokument()
		{
			if (IsDisposed)
			{
				return;
			}

			if (SelectedDokument == null)
			{
				return;
			}

			Management.OpenDokument(true, SelectedDokument.TransferDokument.DokumentId, 0);
		}

		private void CheckPreview()
		{
			if (IsDisposed)
			{
				return;
			}

			var model = SelectedDokument;
			// Requests the temp file for this one id; no selection or no returned path clears the
			// preview instead.
			if (model != null && Management.CreateTempFiles(new[] { model.TransferDokument.DokumentId })
				    .TryGetValue(model.TransferDokument.DokumentId, out var filePath))
			{
				// Preview anzeigen....
				previewControl.ShowPreview(filePath, false);
			}
			else
			{
				previewControl.ShowPreview(string.Empty, true);
			}

			// Den Fokus wieder auf dem Grid setzen, sonst geht die Navigation über Strg/Pos1/Del verloren
			kostenGrid.Focus();
		}

		#region LoadData

		protected override void WindowLoaded()
		{
			base.WindowLoaded();
			LoadDatas();
			// With an empty list the value stays null, the setter sees no change and CheckPreview
			// is not called.
			SelectedDokument = Kostenbelege.FirstOrDefault();

			// Den Fokus wieder auf dem Grid setzen wenn das Fenster erzeugt wird.
			// Nach dem einblenden des Fensters wird der Fokus von Grid auf die Preview, dadurch geht die Navigation über Strg/Pos1/Del verloren
			kostenGrid.Focus();
		}

		private void LoadDatas()
		{
			// The do-while runs once even for an empty list; that empty batch ends early in
			// LoadThumbnails. Started tasks are not awaited.
			var loadAllUnits = Kostenbelege.ToList();
			do
			{
				if (IsDisposed)
				{
					break;
				}

				// Jetzt bei den unteren Dokumenten (unsichtbare) die Thumps laden
				var load = loadAllUnits.Take(PageCountToLoad).ToList();

				// Each iteration builds a new list, so every task captures its own batch.
				System.Threading.Tasks.Task.Factory.StartNew(() => { LoadThumbnails(load); });

				loadAllUnits = loadAllUnits.Skip(PageCountToLoad).ToList();
			} while (loadAllUnits.Count > 0);
		}

		private void LoadThumbnails(IEnumerable<TransferMaskeKostenbelegModel> load)
		{
			if (load == null || load.Count() == 0)
			{
				return;
			}

			var tempFilesCreated = true;
			System.Windows.Media.ImageSource alternate = null;
			// IsDisposed is rechecked inside the lock, so a batch reaching this point after
			// OnClosed gets null and exits.
			var dokumentPaths = WithTempFilesLock(() => IsDisposed ? null : (tempFilesCreated ? Management.CreateTempFiles(load.Select(x => x.TransferDokument.DokumentId)) : new Dictionary<long, string>()));
			if (dokumentPaths == null)
			{
				return;
			}

			foreach (var dokument in load)
			{
				if (IsDisposed)
				{
					return;
				}

				System.Windows.Media.ImageSource thumbnail = null;

				// Thumbnail noch aus den Temporary Files holen
				if (tempFilesCreated && dokumentPaths.TryGetValue(dokument.TransferDokument.DokumentId, out var dokumentPath))
				{
					thumbnail = WpfImageThumbnailManager.ThumbImage(Dispatcher, dokumentPath, DokumenteThumbSize);
				}

				// The fallback image is created at most once per batch and shared by every receipt
				// in it that has no thumbnail.
				thumbnail = thumbnail ?? alternate ?? (alternate =
					WpfImageThumbnailManager.CreateAlternate(Dispatcher, string.Empty, string.Empty,
						DokumenteThumbSize));

				dokument.Thumbnail = thumbnail;
			}
		}

		private T WithTempFilesLock<T>(Func<T> action)
		{
			lock (tempFilesLock)
			{
				return action();
			}
		}

		#endregion

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			// DataContext is cleared at the end, so this cleanup runs only on the first call.
			if (DataContext != null)
			{
				previewControl.ShowPreview(string.Empty, true);

				// Holding the lock keeps any batch from being inside CreateTempFiles while files
				// are removed; batches that enter later see IsDisposed.
				lock (tempFilesLock)
				{
					Management.RemoveTempFiles();

					Management = null;
				}
				DataContext = null;

				GC.Collect();
				// A no-op callback at ApplicationIdle priority blocks until the dispatcher has
				// processed its pending higher-priority work.
				Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new DispatcherOperationCallback(o => null), null);
			}
		}


		public ICommand CloseWindowCancelCommand { get; private set; }

		public ICommand CloseWindowWithDokCommand { get; private set; }

		public ICommand CloseWindowWithoutDokCommand { get; private set; }

		public ICommand ShowDokumentCommand { get; private set; }


		public ICommand SelectNextDokumentCommand { get; private set; }


		public ICommand SelectPreviousDokumentCommand { get; private set; }

		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
