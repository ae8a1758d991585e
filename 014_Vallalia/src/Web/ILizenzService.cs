/*
 * WCF contract for the licence service that LizenzServiceClient calls through a channel.
 * Operations marked with the LicenseTransactionError fault contract can send typed faults, which
 * the client maps to LicenseTransactionException. Two operations declare string faults, and the
 * rest declare none. Stream results come back to the client as Stream instances.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Permissions;
using System.ServiceModel;
using Vallalia.Lizenzen;

namespace Vallalia.Web
{
    /// <summary>
    /// The contract namespace is part of the message identity, so client and service must use the
    /// same value.
    /// </summary>
    [ServiceContract(Namespace = "http://www.vallalia-software.com")]
	public interface ILizenzService
    {
		/// <summary>
		/// The init bytes are the encoded block from LizenzServiceClient.GetInitData: kanzlei id
		/// plus today's date.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(LicenseTransactionError))]
		LicenseTransaction StartTransaction(Guid kennung, byte[] init, string userName);

		[OperationContract]
		[FaultContract(typeof(LicenseTransactionError))]
		TransactionResponse PrepareTransaction(TransactionMessage message);

		[OperationContract]
		[FaultContract(typeof(LicenseTransactionError))]
		TransactionResponse Commit(TransactionMessage message);

		[OperationContract]
		[FaultContract(typeof(LicenseTransactionError))]
		LicenseRequestResponse GetLicenseForUser(LicenseRequestMessage message);

		[OperationContract]
		[FaultContract(typeof(LicenseTransactionError))]
		bool CancelTransaction(Guid kanzleiKennung, Guid transactionId);

		[OperationContract]
		[FaultContract(typeof(LicenseTransactionError))]
		Stream GetUserOverview(Guid kanzleiKennung, byte[] init, string userName);

		[OperationContract]
		[FaultContract(typeof(LicenseTransactionError))]
		Stream GetUserGroupOverview(Guid kanzleiKennung, byte[] init, string userName, DateTime stichtag, Guid firmaId, long[] remoteUserIds, bool includeGebuehren);

		[OperationContract]
		[FaultContract(typeof(LicenseTransactionError))]
		Stream GetVertrag(Guid kanzleiKennung);

		/// <summary>
		/// Declares string faults instead of LicenseTransactionError. LizenzServiceClient does not
		/// call it.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(string))]
		void UploadSkyAsp(string key, string content);

		[OperationContract]
		string GetPauschalenServiceUri();

		[OperationContract]
		List<LizenzPauschale> LoadPauschalen(string adresscode);

		[OperationContract]
		LizenzPauschale LoadPauschale(int id);

		[OperationContract]
		bool EndPauschale(int pauschaleId, DateTime ende);

        [OperationContract]
        bool StartUpdatePauschalen();

		[OperationContract]
		Kunde GetKunde(Guid lizenzKennung);

		[OperationContract]
		[FaultContract(typeof(LicenseTransactionError))]
		string GenerateResetPasswordCode(string adresscode, int ticketNr, long mdId, int mdNummer, string passHash, string angefordertVon, string ausgestelltVon);

		[OperationContract]
		[FaultContract(typeof(LicenseTransactionError))]
		string GenerateETLResetPasswordCode(byte[] licFile, int ticketNr, long mdId, int mdNummer, string passHash, string angefordertVon, string ausgestelltVon);

		/// <summary>
		/// Returns the concrete LizenzAdresse type, which the client re-exposes as ILizenzAdresse.
		/// </summary>
		[OperationContract]
		LizenzAdresse[] GetAdressenList();
		
		[OperationContract]
		Dictionary<Guid, string> GetAdresscodes();

		[OperationContract]
		[FaultContract(typeof(string))]
		Stream GetSkyASPStat(int jahr, int monat);
		
        [OperationContract]
        bool StartUpdateStatistik(DateTime von, DateTime bis);

    }

	/// <summary>
	/// Members after Ok take implicit values in declaration order, from InvalidKanzleiKennung = 2
	/// to UserExpired = 5. Inserting a member in between renumbers them.
	/// </summary>
	public enum LicenseRequestResponseCode
	{
		None = 0,
		Ok = 1,
		InvalidKanzleiKennung,
		KanzleiDisabled,
		UnknownWebUser,
		UserExpired,
	}
}
