/*
 * Wraps a document service client to load and create documents, unpacking returned objects with
 * TransportCompressor.UnBox and packing uploaded bytes with Box. Load and create each have a
 * variant taking mandantId that calls the service's Checked method. Content streams are returned
 * directly, or fetched through the service's Begin/End pair with the stream handed to a caller
 * delegate. Dispose logs the service client out and drops it, so the instance cannot be used
 * afterwards.
 */
#pragma warning disable 162
using System;
using System.IO;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Kanzlei;

namespace Vallalia.Data.Online.WebDocument
{
  [PublicAPI]
  [Obsolete("Diese Klasse samt DokumentService darf nicht verwendet werden.")]
  public sealed class DocumentClient : IDisposable
  {
    /// <summary>
    /// Receives the loaded content stream and the caller's userState; the stream is valid only
    /// while this runs.
    /// </summary>
    public delegate void DokumentContentStreamCreated(Stream stream, object userState);

    DocumentServiceClient _serviceClient;

    internal DocumentClient(DocumentServiceClient serviceClient)
    {
      _serviceClient = serviceClient;
    }

    public DocumentClient(Web.AspEnvironment environment)
    {
      // Gets the service client from OnlineWebServiceCreator for the given environment.
      _serviceClient = OnlineWebServiceCreator.GetDocumentService(environment);
    }

    [Obsolete("Version mit mandantid verwenden!")]
    public DokBase LoadDokument(long dokumentId)
    {
      return TransportCompressor.UnBox<DokBase>(_serviceClient.LoadDokument(dokumentId));
    }


    public DokBase LoadDokument(long mandantId, long dokumentId)
    {
      return TransportCompressor.UnBox<DokBase>(_serviceClient.LoadDokumentChecked(mandantId, dokumentId));
    }

    [Obsolete("Version mit mandantid verwenden!")]
    public Stream LoadDokumentContent(long dokumentId)
    {
      return _serviceClient.LoadDokumentContent(dokumentId);
    }

    public Stream LoadDokumentContent(long mandantId, long dokumentId)
    {
      return _serviceClient.LoadDokumentContentChecked(mandantId, dokumentId);
    }

    public void AsyncLoadDokumentContent(long mandantId, long dokumentId, DokumentContentStreamCreated streamCreated, object userState)
    {
      // Packs the caller's delegate and state into a two-element array, which the callback unpacks
      // by index.
      _serviceClient.BeginLoadDokumentContentChecked(mandantId, dokumentId, LoadDokumentContentCallback, new object[]{ streamCreated, userState});
    }

    private void LoadDokumentContentCallback(IAsyncResult ar)
    {
      // Index 0 holds the delegate and index 1 the userState, in the order
      // AsyncLoadDokumentContent stores them.
      DokumentContentStreamCreated invoker = (DokumentContentStreamCreated)((object[])ar.AsyncState)[0];
      object userState = ((object[])ar.AsyncState)[1];

      // The using block disposes the stream as soon as the delegate returns, so the delegate must
      // read it fully or copy it before returning.
      using (Stream content = _serviceClient.EndLoadDokumentContentChecked(ar))
      {
        invoker(content, userState);
      }
    }

    [Obsolete("Version mit mandantid verwenden!")]
    public DokBase CreateDokument(string fileName, Guid guid, DateTime lastWriteTime, DokumentHerkunft dokumentHerkunft, long personId, long dokumentMandantId, long fachbereichId, string bezeichnung, bool readOnly, byte[] content)
    {
      return TransportCompressor.UnBox<DokBase>(_serviceClient.CreateDokument(fileName, guid, lastWriteTime, dokumentHerkunft, personId, dokumentMandantId, fachbereichId, bezeichnung, readOnly, TransportCompressor.Box(content)));
    }

    public DokBase CreateDokument(long mandantId, string fileName, Guid guid, DateTime lastWriteTime, DokumentHerkunft dokumentHerkunft, long personId, long dokumentMandantId, long fachbereichId, string bezeichnung, bool readOnly, byte[] content)
    {
      // Zero goes in the slot after dokumentMandantId, the slot that CreateDokumentForMandant
      // fills with wirtschaftsjahrId.
      return TransportCompressor.UnBox<DokBase>(_serviceClient.CreateDokumentChecked(mandantId, fileName, guid, lastWriteTime, dokumentHerkunft, personId, dokumentMandantId, 0, fachbereichId, bezeichnung, readOnly, TransportCompressor.Box<byte[]>(content)));
    }

    public DokBase CreateDokumentForMandant(long mandantId, long wirtschaftsjahrId, string fileName, Guid guid, DateTime lastWriteTime, DokumentHerkunft dokumentHerkunft, string bezeichnung, bool readOnly, byte[] content)
    {
      // Reuses mandantId as the document's mandant, passes zero for personId and for the slot
      // where the other overload passes fachbereichId.
      return TransportCompressor.UnBox<DokBase>(_serviceClient.CreateDokumentChecked(mandantId, fileName, guid, lastWriteTime, dokumentHerkunft, 0, mandantId, wirtschaftsjahrId, 0, bezeichnung, readOnly, TransportCompressor.Box<byte[]>(content)));
    }

    #region IDisposable Members

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (_serviceClient != null)
        {
          _serviceClient.Logout();
        }

        // Nulling the field lets a second Dispose skip Logout.
        _serviceClient = null;
      }
    }
    #endregion
  }
}
