/*
 * WCF contract for reading and changing LizenzPauschale records and managing their PDFs, under the
 * default contract namespace.
 */
using Vallalia.Lizenzen;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Vallalia.Web
{
    [ServiceContract]
    public interface IPauschalenService
    {
        /// <summary>
        /// Reports a configuration problem through the error out parameter together with the bool
        /// result.
        /// </summary>
        [OperationContract]
        bool VerifyConfig(out string error);

        [OperationContract]
        List<LizenzPauschale> LoadPauschalen(string adresscode);

        [OperationContract]
        LizenzPauschale LoadPauschale(int id);

        [OperationContract]
        void SetPauschalenBetrag(int id, decimal betrag);

        [OperationContract]
        bool EndPauschale(int id, DateTime ende);

        [OperationContract]
        void SavePdf(SavePdfRequest request);

        [OperationContract]
        int CleanUpPdfs();
    }
}
