/*
 * Implements IDocumentRepository on the OnlineRepositoryBase that the other online repositories
 * use. It is built from an OnlineDataFactory, which the constructor passes on to the base class
 * unchanged.
 */
using System;
using Vallalia.Data.Online;
using Vallalia.Data.Stammdaten;
using Vallalia.Kanzlei;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
	public class DocumentRepository : OnlineRepositoryBase, IDocumentRepository
    {
        /// <summary>
        /// Konstruktor 
        /// </summary>
        /// <param name="dataFactory"></param>
        public DocumentRepository(OnlineDataFactory dataFactory)
            : base(dataFactory)
        {
        }

        public Vallalia.Kanzlei.Dokument CreateDocument(string filePath, string fileName, DokumentHerkunft herkunft, long personId, long mandantId, long fachbereichId, string dateiBezeichnung, bool isReadOnly)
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
    }
}
