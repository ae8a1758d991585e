using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Repositories;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// The history of the open item of a posting: every posting of the account with the same
    /// document number, from the open-item repository. Not in the first commit; written from its
    /// callers (KontoDisplayModel, OposVerlaufDialog).
    /// </summary>
    internal sealed class OposVerlaufModel : INotifyPropertyChanged
    {
        private readonly Window _owner;
        private readonly KontoblattModel _kontoblatt;

        public OposVerlaufModel(Window owner, KontoblattModel kontoblatt, Buchung buchung)
        {
            _owner = owner;
            _kontoblatt = kontoblatt;
            Buchung = buchung;
            using (var repository = DataFactoryRegistrar.ResolveRepository<IOposBelegRepository>())
            {
                Details = repository.GetDetailedOposBookings(buchung.WirtschaftsJahr.Wirtschaftsjahr.MandantId, buchung.BuchungBilanz.KontoId, buchung.BelegNummer, true)?.ToList()
                          ?? new List<OposErfassungDetail>();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Buchung Buchung { get; }

        public List<OposErfassungDetail> Details { get; }

        /// <summary>A double click on the document column shows the posting's documents.</summary>
        public bool CellDoubleClicked(OposErfassungDetail detail, string columnName)
        {
            if (columnName != nameof(OposErfassungDetail.HasDocument) || !detail.HasDocument || detail.Dokumente == null)
            {
                return false;
            }
            var dataModel = _kontoblatt.DataModel;
            var owner = _owner.ToFormsWin32Window();
            dataModel.UpdateDokumentViewerByDocuments(owner, detail.Dokumente.Select(d => new PreviewDoc(d, dataModel.SaveDocumentToTemp(d))).ToList(), this, Buchung.WirtschaftsJahr.Wirtschaftsjahr);
            dataModel.ShowDocumentViewer(owner);
            return true;
        }
    }
}
