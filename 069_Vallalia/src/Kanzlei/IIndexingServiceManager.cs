/*
 * Defines a WCF service contract for an indexing service. Clients read configuration, status,
 * statistics and protocol data, mostly returned as streams, and submit configuration, indexing,
 * share-renaming, update and worker start or stop requests.
 */
using System;
using System.IO;
using System.ServiceModel;

using Vallalia.Config;
using Vallalia.IO;

namespace Vallalia.Kanzlei {
	[ServiceContract(Namespace = "https://contracts.example/indexing.search")]
	public interface IIndexingServiceManager {
		/// <summary>
		/// Because the parameter is ref, WCF sends the caller's mappings to the service and copies
		/// the service's changed collection back to the caller in the reply.
		/// </summary>
		[OperationContract] void CheckMappings(ref DriveMappingCollection mappings);
		[OperationContract] void RestartService(string adminPassHash);

		/// <summary>
		/// Out parameters come back in the reply. Nullable types let the service leave a count or
		/// flag as null rather than give a value.
		/// </summary>
		[OperationContract] void LoadStammInfo(ref VallaliaInstallConfig installConfig, out int? mandantCount, out int? bereichCount, out bool? pbExists);

		[OperationContract] Version GetServiceVersion();
		[OperationContract] Stream GetConfig();
		[OperationContract] Stream GetConfigStatus();
		[OperationContract] Stream GetDatabaseStatistics(string host, int port, string database);
		[OperationContract] Stream GetDocTypes();
		[OperationContract] Stream GetFileInfo(string fileName, Guid fileUUID);
		[OperationContract] Stream GetFilter();
		[OperationContract] Stream GetFilterStat();
		[OperationContract] string[] GetIndexableExtensions();
		[OperationContract] string GetPlainText(byte[] content, string extension);
		[OperationContract] Stream GetProtocol();
		[OperationContract] Stream GetStatistics(bool includeDocStatistics);
		[OperationContract] bool HasFilterForExtension(string extension);

		[OperationContract] Stream SaveConfig(IndexingServiceConfig config, string adminPassHash);
		[OperationContract] Stream CheckConfig(IndexingServiceConfig config);

		[OperationContract] Stream GetMdbInfos();
		[OperationContract] Stream GetFailedDocuments(PSQLDatabaseKey database, MdbInfo mdbInfo);

		/// <summary>
		/// Marked one-way, so the client call returns once the message is sent and gets no result
		/// or fault back from the service.
		/// </summary>
		[OperationContract(IsOneWay = true)] void StartIndexing(string host, int port, string database, long documentId);
		[OperationContract] int ChangeShareName(PSQLDatabaseKey database, string oldName, string newName, string adminPassHash);

		[OperationContract(IsOneWay = true)] void RemoveIndexedDocs(Stream filterInfos);

		/// <summary>
		/// Success is the bool return value, and any error text comes back through the out
		/// parameter.
		/// </summary>
		[OperationContract] bool StartUpdate(Guid firmaKennung, string winhmdRootUnc, out string error);
		[OperationContract] bool GetLastUpdateResult(out bool rebootNeeded, out string error);

		[OperationContract] void StopAllWorker(string comment);
		[OperationContract] void StartAllWorker(string comment);
	}
}
