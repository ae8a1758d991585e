/*
 * WCF service contract for the workflow client that adds its operations to those inherited from
 * ISupportObjectLock. Every operation except Logout declares an UnauthorizedAccessDetails fault,
 * so an access refusal reaches the client as a typed FaultException<UnauthorizedAccessDetails>.
 * SaveObjekt, OpenDokument and LockObjekt also declare WorkflowExceptionDetail, so callers of
 * these three must handle both fault types. Data moves in three shapes: raw Stream bodies that the
 * caller reads and deserializes itself, Data.TransportBox wrappers, and typed contracts such as
 * WorkflowPrivilege, ObjectLockData and LicenseCheckResult.
 */
using System;
using System.IO;
using System.ServiceModel;
using Vallalia.Web;
using Vallalia.Security;
using Vallalia.Lizenzen;

namespace Vallalia.Workflow.Web
{
    [ServiceContract]
    public interface IWorkflowService : ISupportObjectLock
    {
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Stream GetLoginInfo();

        /// <summary>
        /// ServiceKnownType registers WorkflowUser with the serializer, so WorkflowUser objects
        /// inside the returned WorkflowPrivilege can be sent even where a different declared type
        /// stands.
        /// </summary>
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails)), ServiceKnownType(typeof(WorkflowUser))]
        WorkflowPrivilege LoadMandantPrivileges(AccountType type, long userId, long mandantId);
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        WorkflowPrivilege GetFirmaPrivileges(long firmaId);
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Stream LoadLaender();
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Stream LoadArchivSteuerschluessel();
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Stream GetDokumentContent(long dokumentId);

        /// <summary>
        /// A setting is addressed by mandantId plus four strings, and WriteIni uses the same five
        /// parts.
        /// </summary>
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        string ReadIni(long mandantId, string anwender, string programm, string abschnitt,
            string schluessel, string defaultValue);
        /// <summary>
        /// WriteIni returns nothing, so the only sign of failure is a fault.
        /// </summary>
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        void WriteIni(long mandantId, string anwender, string programm, string abschnitt,
            string schluessel, string value);

        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Data.TransportBox LoadZisHauptGruppen();
        /// <summary>
        /// Both the ids and the result travel as TransportBox, so the caller has to pack the
        /// request and unpack the reply.
        /// </summary>
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Data.TransportBox LoadZisVorlageWerte(Data.TransportBox ids);

        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        bool ExistsBelegnummer(long kontoId, string belegNummer);

        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Data.TransportBox LoadSachkontenMandant(Data.TransportBox wirtschaftsjahr);
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Data.TransportBox LoadKreditoren(long mandantId, DateTime stichtag);
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Data.TransportBox LoadDebitoren(long mandantId, DateTime stichtag);
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Stream GetAktuellesFibuWirtschaftsjahr(long mandantId);
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Stream LoadBanken();

        /// <summary>
        /// The object goes in and comes back as a Stream; a workflow error arrives as a
        /// WorkflowExceptionDetail fault rather than in the returned body.
        /// </summary>
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails)), FaultContract(typeof(WorkflowExceptionDetail))]
        Stream SaveObjekt(Stream item);

        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails)), FaultContract(typeof(WorkflowExceptionDetail))]
        Stream OpenDokument(long workflowObjektId);

        /// <summary>
        /// WCF puts the out parameters isNewer and isArchived into the same reply message as the
        /// returned ObjectLockData, so one round trip delivers all three.
        /// </summary>
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails)), FaultContract(typeof(WorkflowExceptionDetail))]
        ObjectLockData LockObjekt(long workflowObjektId, DateTime timestamp, bool allowArchived, out bool isNewer, out bool isArchived);

        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Stream LoadCities(string isoCode2);
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Stream LoadMandanten();
        /// <summary>
        /// details is a MandantDaten flags value, so several parts can be requested in one call.
        /// For example, SolmeRex | Sachkonten is 1 + 4 = 5.
        /// </summary>
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Stream LoadMandantDetails(long mandantId, MandantDaten details);
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Stream LoadPrueferGruppen(long firmaId);
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Data.TransportBox Transfer(long mandantId, Data.TransportBox buchenArgs);

        /// <summary>
        /// Unlike most operations, this one uses typed request and result contracts instead of a
        /// Stream or a TransportBox.
        /// </summary>
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        CreateTorderelExtfZipResult CreateTorderelExtfZip(CreateTorderelExtfZipRequest request);

        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Stream GetAllUsers(long firmaId);
        /// <summary>
        /// The mandant ids go over the wire as an array, and maxCount is passed as given to the
        /// server.
        /// </summary>
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Stream LoadAll(WorkflowStatus status, long[] mandantIds, int maxCount);

        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        Stream LoadObjekt(long objektId);

        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        long FindMandantProzess(long mandantId);

        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        LicenseCheckResult CheckLicense(WebFeatureId featureId, long mandantId, int anzahl);
        /// <summary>
        /// The DataContractSerializer sends WorkflowLicence by member name, not by its numeric
        /// value, so client and server must share the same names.
        /// </summary>
        [OperationContract, FaultContract(typeof(UnauthorizedAccessDetails))]
        LicenseCheckResult CheckWorkflowLicence(WorkflowLicence license, long mandantId);

        /// <summary>
        /// Because Logout is one-way, the client does not wait for the server and gets no reply or
        /// fault back.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Logout();
    }
}
