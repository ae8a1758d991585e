using System;

namespace Vallalia.Rechnungswesen.Maske.Dokumente
{
	/// <summary>
	/// A limited use of the document pool (not in the first commit; written from its callers
	/// TransferMainWindow.InformCreateLimitedUse and BuchungMaskeControlsManagement). While it lives,
	/// selecting a document hands no booking data on; disposing it ends the limited use.
	/// </summary>
	public sealed class TransferDokumentLimitedUse : IDisposable
	{
		private Action<TransferDokumentLimitedUse> ended;

		internal TransferDokumentLimitedUse(string infoText, Action<TransferDokumentLimitedUse> ended)
		{
			this.InfoText = infoText;
			this.ended = ended;
		}

		/// <summary>
		/// What the pool is used for (shown to a second caller that is refused).
		/// </summary>
		public string InfoText { get; }

		public void Dispose()
		{
			// Ends the use only once.
			var action = this.ended;
			this.ended = null;
			action?.Invoke(this);
		}
	}
}
