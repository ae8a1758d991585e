/*
 * Handles documents through a DocumentServiceClient resolved with ResolveWebservice. Loading
 * content, and creating and listing Mandant documents, go to the service. Creating, opening and
 * removing plain documents throw NotImplementedException. Byte content is boxed with
 * TransportCompressor.Box before sending and results are unboxed, except the content stream, which
 * is returned exactly as the client yields it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Vallalia.BusinessObjects;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Kanzlei;
using DrariRia;
using Vallalia.Data.Online.WebDocument;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
	public class DocumentRepository : OnlineRepositoryBase, IDocumentRepository
	{
		public DocumentRepository(OnlineDataFactory dataFactory)
			: base(dataFactory)
		{
		}

		public Dokument CreateDocument(string filePath, string fileName, DokumentHerkunft herkunft, long personId, long mandantId, long fachbereichId, string dateiBezeichnung, bool isReadOnly)
		{
			throw new NotImplementedException();
		}

		public void OpenDocument(long documentId, bool asReadOnly)
		{
			throw new NotImplementedException();
		}

		public bool RemoveDocument(DokBase document)
		{
			throw new NotImplementedException();
		}

		public bool RemoveDocument(long documentId)
		{
			throw new NotImplementedException();
		}

		public Stream LoadDokumentContent(long mandantId, long dokumentId)
		{
			// Calls LoadDokumentContentChecked and passes its Stream straight through, with no
			// TransportCompressor step.
			return this.ResolveWebservice<DocumentServiceClient>().LoadDokumentContentChecked(mandantId, dokumentId);
		}

		public MandantDokument CreateMandantDokument(long mandantId, byte[] fileContent, string filename, DateTime dateiDatum, DokumentHerkunft herkunft, string dateiBezeichnung, bool readOnly, long wirtschaftsjahrId)
		{
			// Only fileContent travels boxed; the name, date, origin, description, read-only flag
			// and Wirtschaftsjahr id are passed as plain values.
			return TransportCompressor.UnBox<MandantDokument>(ResolveWebservice<DocumentServiceClient>().CreateMandantDokument(mandantId, TransportCompressor.Box(fileContent), filename, dateiDatum, herkunft, dateiBezeichnung, readOnly, wirtschaftsjahrId));
		}

		public List<MandantDokument> LoadMandantDokumente(long mandantId, IEnumerable<long> wirtschaftsjahrIds, bool doksOhneWj, IEnumerable<DokumentHerkunft> herkuenfte, bool loadDokument)
		{
			// Null filters stay null through the ?. operators instead of becoming empty arrays.
			// For example, wirtschaftsjahrIds = null sends null, while an empty list sends a
			// zero-length array, so the service receives the two cases differently.
			return TransportCompressor.UnBox<List<MandantDokument>>(ResolveWebservice<DocumentServiceClient>().LoadMandantDokumente(mandantId, wirtschaftsjahrIds?.ToArray(), doksOhneWj, herkuenfte?.ToArray(), loadDokument));
		}
	}
}
