/*
 * Pairs a transfer document with an amount for a cost-voucher view. Both are fixed at
 * construction, while the Thumbnail image can be replaced later by code in the assembly and is
 * announced through PropertyChanged.
 */
using Vallalia.Kanzlei;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels
{
	public class TransferMaskeKostenbelegModel : INotifyPropertyChanged
	{
		internal TransferMaskeKostenbelegModel(TransferDokument transferDokument, decimal betrag)
		{
			// A null document throws ArgumentNullException, so TransferDokument is never null
			// after construction.
			TransferDokument = transferDokument ?? throw new ArgumentNullException(nameof(transferDokument));
			Betrag = betrag;
		}

		public TransferDokument TransferDokument { get; }
		public decimal Betrag { get; }

		public string SkyMasterStapelId => TransferDokument?.SkyMasterId;

		private ImageSource thumbnail;
		public ImageSource Thumbnail
		{
			get => thumbnail;
			internal set
			{
				// Equals here is object.Equals, so assigning null over null or the same image
				// raises nothing.
				if (!Equals(thumbnail, value))
				{
					thumbnail = value;
					OnPropertyChanged();
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Protected and virtual, so derived classes can raise the notice for their own properties
		/// or change how it is raised.
		/// </summary>
		protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
