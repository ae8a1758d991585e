using System;
using System.Runtime.InteropServices;

namespace Vallalia
{
	/// <summary>
	/// COM interface of <see cref="IndexingServiceComClient"/>; written from the members the class
	/// implements.
	/// </summary>
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IIndexingServiceComClient
	{
		bool Initialize(string laufwerk, object clientEventHandler);

		void StartGetTextContent(string fileName);

		void StartProcessFile(string fileName, string realExtension, string destinationBaseFileName);

		void ClearQueue();

		void Dispose();

		string EnsureMandKennung(string rewMdbFullName);

		void StartIndexFile(string fileName, string realExtension, string destinationBaseFileName, string mandKennung);

		int PerformCleanUp(string mandKennung, string keepFilesFromDirectory);

		IFibuFindResult[] Find(string mandKennung, ref decimal[] betrag, ref string[] verwendungszweck);

		void StartCleanUpOldFiles(int maxAgeInDays, bool closeConnection);
	}
}
