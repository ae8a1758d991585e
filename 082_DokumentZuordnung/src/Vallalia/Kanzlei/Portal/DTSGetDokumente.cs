using System.Collections.Generic;
using Vallalia.Portal.Connection.Tacho;

namespace Vallalia.Kanzlei.Portal
{
    /// <summary>
    /// The list of a client's documents on the portal in one category. Not in the first commit; written from its
    /// caller 001 frm_Mandant (the dashboard data): it asks the portal through the Tacho version of this class
    /// (083 DtsGetDokumente) for this session and hands the entries on as this namespace's documents.
    /// </summary>
    public class DTSGetDokumente
    {
        private readonly AuthInfo _auth;

        public DTSGetDokumente(AuthInfo auth)
        {
            _auth = auth;
        }

        public List<DTSDownloadDokument> GetMandantDownloadListSync(DTSKategorie cat, bool archiv)
        {
            var auth = new Vallalia.Portal.Connection.AuthInfo { SessionId = _auth.SessionID, Kanzlei = _auth.PortalID };
            var list = new List<DTSDownloadDokument>();
            // The categories carry the portal's numbers in both enums.
            foreach (var doc in new DtsGetDokumente(auth).GetMandantDownloadListSync((DtsKategorie)(byte)cat, archiv))
                list.Add(new DTSDownloadDokument { DokumentID = doc.DokumentId, Datum = doc.Datum, Dateiname = doc.Dateiname });
            return list;
        }
    }
}
