using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Filter;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels
{
	/// <summary>
	/// The type filter of the document pool (not in the first commit; written from its caller
	/// TransferMainWindow and the filter entries under Filter/): one entry per pool type, the
	/// three workflow types in one entry, SkyMaster and KAM with their sub-options.
	/// </summary>
	internal sealed class TransferFilterDokumentList : INotifyPropertyChanged
	{
		private bool isDeactivated;

		internal TransferFilterDokumentList(bool withIsSelectedIsExtern)
		{
			var list = new List<TransferSelectableTyp>();
			foreach (var typ in TransferDokument.GetTypesDokumentenPool())
			{
				switch (typ)
				{
					case TransferDokumentTyp.Workflow_Debitorrechnung:
					case TransferDokumentTyp.Workflow_Kreditorrechnung:
					case TransferDokumentTyp.Workflow_Unsortiert:
						if (!list.OfType<TransferSelectableTypWorkflow>().Any())
							list.Add(new TransferSelectableTypWorkflow(true, true, true, true));
						break;
					case TransferDokumentTyp.SkyMaster:
						list.Add(new TransferSelectableTypSkyMaster(true, true, true, true, false));
						break;
					case TransferDokumentTyp.KAM:
						list.Add(new TransferSelectableTypKAM(true, true, true, withIsSelectedIsExtern));
						break;
					default:
						list.Add(new TransferSelectableTyp(typ, TransferDokument.GetDisplayTyp(typ), true));
						break;
				}
			}
			foreach (var entry in list)
				entry.PropertyChanged += (s, e) => this.OnPropertyChanged(nameof(this.Typen));
			this.Typen = new ReadOnlyCollection<TransferSelectableTyp>(list);
		}

		public ReadOnlyCollection<TransferSelectableTyp> Typen { get; }

		/// <summary>
		/// While set, changes of the entries are not announced (the window sets it while a filter
		/// combo is open).
		/// </summary>
		public bool IsDeactivated
		{
			get => this.isDeactivated;
			set => this.isDeactivated = value;
		}

		/// <summary>
		/// Whether a document passes the filter. isExtern: it is the document the external account
		/// statement view shows; onlyWithoutBetragIds: the SkyMaster documents without an amount.
		/// </summary>
		internal bool IsInFilter(TransferDokument dok, bool isExtern, ICollection<long> withoutBetragIds)
		{
			switch (dok.Typ)
			{
				case TransferDokumentTyp.Workflow_Debitorrechnung:
					return this.Typen.OfType<TransferSelectableTypWorkflow>().Any(x => x.IsSelectedDebitorrechnung);
				case TransferDokumentTyp.Workflow_Kreditorrechnung:
					return this.Typen.OfType<TransferSelectableTypWorkflow>().Any(x => x.IsSelectedKreditorrechnung);
				case TransferDokumentTyp.Workflow_Unsortiert:
					return this.Typen.OfType<TransferSelectableTypWorkflow>().Any(x => x.IsSelectedUnsortiert);
				case TransferDokumentTyp.SkyMaster:
					return this.Typen.OfType<TransferSelectableTypSkyMaster>().Any(x =>
					{
						// With "only without amount" just those documents pass, whatever their kind.
						if (x.OnlyWithoutBetrag)
							return withoutBetragIds != null && withoutBetragIds.Contains(dok.Id);
						return dok.SkyMasterArt == TransferDokumentSkyMasterArt.Debitorrechnung ? x.IsSelectedDebitorrechnung
							: dok.SkyMasterArt == TransferDokumentSkyMasterArt.Kreditorrechnung ? x.IsSelectedKreditorrechnung
							: dok.SkyMasterArt == TransferDokumentSkyMasterArt.Kostenbeleg ? x.IsSelectedKostenbeleg
							: x.IsSelected;
					});
				case TransferDokumentTyp.KAM:
					return this.Typen.OfType<TransferSelectableTypKAM>().Any(x => isExtern && x.WithIsSelectedIsExtern ? x.IsSelectedIsExtern : x.IsSelectedNormal);
				default:
					// A type without an entry (Unknown) is always shown.
					var entry = this.Typen.FirstOrDefault(x => x.Typ == dok.Typ);
					return entry == null || entry.IsSelected;
			}
		}

		/// <summary>
		/// Whether the SkyMaster entry asks for the documents without an amount.
		/// </summary>
		internal bool IsOnlyWithoutBetrag => this.Typen.OfType<TransferSelectableTypSkyMaster>().Any(x => x.OnlyWithoutBetrag);

		public event PropertyChangedEventHandler PropertyChanged;

		internal void OnPropertyChanged(string propertyName)
		{
			if (!this.IsDeactivated)
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
