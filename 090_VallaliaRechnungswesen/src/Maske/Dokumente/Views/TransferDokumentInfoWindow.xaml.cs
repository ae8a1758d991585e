/*
 * Shows a transfer document's details in a window bound to itself: SetDokument loads the
 * document's history list when not yet loaded and rebinds, and closing drops the document and
 * binding and sets IsClosed.
 */
using System;
using System.Windows.Input;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Utils;
using Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.Views
{
	/// <summary>
	/// Interaction logic for TransferDokumentInfoWindow.xaml
	/// </summary>
	internal partial class TransferDokumentInfoWindow : WindowBaseExt
	{
		public TransferDokumentInfoWindow()
		{
			this.CloseWindowCommand = new DelegateCommand(x => this.Close());
			InitializeComponent();
		}

		public TransferDokumentModel Dokument { get; private set; }
		public bool IsClosed { get; private set; }

		public void SetDokument(TransferDokumentModel dokument)
		{
			this.Dokument = dokument ?? throw new ArgumentNullException(nameof(dokument));
			if (!this.Dokument.KAMInfoHistoryListLoaded)
			{
				this.Dokument.LoadKAMInfoHistoryList();
			}

			// Clearing first forces bindings to refresh when the window is already its own
			// DataContext, since assigning the same value raises no change.
			this.DataContext = null;
			this.DataContext = this;
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			if (this.DataContext != null)
			{
				this.Dokument = null;
				this.DataContext = null;
			}
			// Set whether or not a document was ever assigned.
			this.IsClosed = true;
		}

		public ICommand CloseWindowCommand { get; private set; }
	}
}
