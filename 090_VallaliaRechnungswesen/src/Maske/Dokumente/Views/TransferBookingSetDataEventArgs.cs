using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.Views
{
	/// <summary>
	/// The booking is to take data from a document (not in the first commit; written from its
	/// callers TransferMainWindow and TransferDokumentDatenWindow).
	/// </summary>
	public sealed class TransferBookingSetDataEventArgs : EventArgs
	{
		/// <summary>
		/// Why the data is handed on.
		/// </summary>
		public enum SetDataTypes
		{
			/// <summary>a document was selected: create a booking from it</summary>
			CreateBooking,
			/// <summary>the account of the selected document was changed</summary>
			KontoChanged,
		}

		public TransferBookingSetDataEventArgs(TransferDokumentModel dokument, SetDataTypes setDataType, List<BuchungVorschlag> buchungVorschlaege)
		{
			this.Dokument = dokument;
			this.SetDataType = setDataType;
			this.BuchungVorschlaege = buchungVorschlaege ?? new List<BuchungVorschlag>();
		}

		public TransferDokumentModel Dokument { get; }

		public SetDataTypes SetDataType { get; }

		public List<BuchungVorschlag> BuchungVorschlaege { get; }
	}
}
