/*
 * Serves file-system requests arriving on the VL.DCC channel, and ProcessRequestCore dispatches
 * each request by its type. Drive and directory listings run on thread-pool threads and are
 * recorded in pendingRequests, so a later CancelRequestMessage can flag them. File operations are
 * handled inline, inside the dispatch call. An OpenFileRequest opens a FileStream and stores it
 * under its own Id; later read, write, seek, flush, length, position and close requests name that
 * Id as MainRequestId and fetch the stream through GetFileStream. Handlers answer with a typed
 * reply or, on an exception, with a VirtualChannelErrorMessage under the request's own Id.
 */
using Vallalia.Net.IO;
using Vallalia.Net.Messages;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Vallalia.Net
{
    public class DirectCopyClientChannel : ClientVirtualChannel
    {
        /// <summary>
        /// Static, so one lock is shared by every DirectCopyClientChannel instance. It guards
        /// pendingRequests and the stream lookup in GetFileStream.
        /// </summary>
        private static readonly object syncRoot = new object();
        /// <summary>
        /// Created lazily by AddPendingRequest and keyed by request Id. An entry lives from
        /// dispatch until the worker's finally block removes it.
        /// </summary>
        private Dictionary<int, VirtualChannelRequestMessage> pendingRequests;
        /// <summary>
        /// Created lazily by the first successful open. It maps an open request's Id to its stream
        /// until a close request removes the entry.
        /// </summary>
        private Dictionary<int, FileStream> prozessFileRequests;

        public DirectCopyClientChannel() : base("VL.DCC", ChannelOption.CHANNEL_OPTION_ENCRYPT_RDP | ChannelOption.CHANNEL_OPTION_PRI_MED | ChannelOption.CHANNEL_OPTION_COMPRESS | ChannelOption.CHANNEL_OPTION_REMOTE_CONTROL_PERSISTENT) 
        {
            
        }

        #region Overrides of ClientVirtualChannel

        /// <summary>
        /// The CancelRequestMessage check comes first. A request matching none of these types, or a
        /// null request, is ignored without a reply.
        /// </summary>
        protected override void ProcessRequestCore(VirtualChannelRequestMessage request)
        {
            if (request is CancelRequestMessage cancelRequest)
            {
                this.CancelRequest(cancelRequest.RequestId);
            }
            else if (request is DriveInfoRequest)
            {
                // The request is recorded before the work item is queued, so a cancel arriving
                // while the worker runs finds it. A duplicate Id makes Dictionary.Add throw before
                // anything is queued.
                this.AddPendingRequest(request);
                ThreadPool.QueueUserWorkItem(this.ProcessDriveInfoRequest, request);
            }
            else if (request is DirectoryListRequest)
            {
                this.AddPendingRequest(request);
                ThreadPool.QueueUserWorkItem(this.ProcessDirListRequest, request);
            }
            else if (request is OpenFileRequest ofrq)
            {
                this.ProzessFileRequest(ofrq);
            }
            else if (request is ReadFileRequest rfrq)
            {
                this.ProzessReadFileRequest(rfrq);
            }
            else if (request is CloseFileRequest cfrq)
            {
                this.ProzessCloseFileRequest(cfrq);
            }
            else if (request is WriteFileRequest wfrq)
            {
                this.ProzessWriteFileRequest(wfrq);
            }
            else if (request is SeekFileRequest sfrq)
            {
                this.ProzessSeekFileRequest(sfrq);
            }
            else if (request is FlushFileRequest ffrq)
            {
                this.ProzessFlushFileRequest(ffrq);
            }
            else if (request is LengthFileRequest lfrq)
            {
                this.ProzessLengthFileRequest(lfrq);
            }
            else if (request is SetLengthFileRequest slfrq)
            {
                this.ProzessSetLengthFileRequest(slfrq);
            }
            else if (request is PositionFileRequest pfrq)
            {
                this.ProzessPositionFileRequest(pfrq);
            }
            else if (request is TransferSaveFileRequest tsfrq)
            {
                this.ProzessTransferSaveFileRequest(tsfrq);
            }
            else if (request is PathAccessRequest parq)
            {
                this.ProzessPathAccessRequest(parq);
            }

        }

        #endregion

        #region Request processing

        /// <summary>
        /// Probes write access by creating a temporary file in the path, named from the current
        /// time to hundredths of a second, and deleting it again. Success replies true. An access
        /// denial sends an error message followed by a false reply, two messages under the same Id.
        /// Any other exception sends only the error message.
        /// </summary>
        private void ProzessPathAccessRequest(PathAccessRequest parq)
        {
            try
            {
                // Testen des Schreibzugriffs auf den Pfad
                string testFil = System.IO.Path.Combine(parq.Path, DateTime.Now.ToString("yyyyMMdd_HHmmss_ff") + ".tmp");
                using (StreamWriter sw = File.CreateText(testFil))
                {
                    sw.WriteLine("Permission check...");
                }
                File.Delete(testFil);

                SendReply(new PathAccessReply(parq.Id, true));
            }
            catch (UnauthorizedAccessException)
            {
                SendReply(new VirtualChannelErrorMessage(parq.Id, new UnauthorizedAccessException(String.Format("Der Zugriff auf {0} wurde verweigert.", parq.Path))));
                SendReply(new PathAccessReply(parq.Id, false));
            }
            catch (Exception ex)
            {
                SendReply(new VirtualChannelErrorMessage(parq.Id, ex));
            }
        }

        /// <summary>
        /// Reports the stream's current position without moving it.
        /// </summary>
        private void ProzessPositionFileRequest(PositionFileRequest pfrq)
        {
            try
            {
                var fs = this.GetFileStream(pfrq.MainRequestId);

                var prfrpl = new PositionFileReply(pfrq.Id, fs.Position);
                this.SendReply(prfrpl);
            }
            catch (Exception ex)
            {
                VirtualChannelErrorMessage ErrorMessage = new VirtualChannelErrorMessage(pfrq.Id, ex);
                this.SendReply(ErrorMessage);
            }
        }

        /// <summary>
        /// Reports the stream's current length in bytes.
        /// </summary>
        private void ProzessLengthFileRequest(LengthFileRequest lfrq)
        {
            try
            {
                var fs = this.GetFileStream(lfrq.MainRequestId);

                var prfrpl = new LengthFileReply(lfrq.Id, fs.Length);
                this.SendReply(prfrpl);
            }
            catch (Exception ex)
            {
                VirtualChannelErrorMessage ErrorMessage = new VirtualChannelErrorMessage(lfrq.Id, ex);
                this.SendReply(ErrorMessage);
            }
        }

        /// <summary>
        /// Works without an open stream: FileMode.Create creates the file or truncates an existing
        /// one, and the whole Binary array is written in one call. The reply is sent only after the
        /// using block has closed the file.
        /// </summary>
        private void ProzessTransferSaveFileRequest(TransferSaveFileRequest tsfrq)
        {
            try
            {
                using (FileStream fs = new FileStream(tsfrq.FilePath, FileMode.Create))
                {
                    fs.Write(tsfrq.Binary, 0, tsfrq.Binary.Length);
                    fs.Flush();
                }
                var prfrpl = new TransferSaveFileReply(tsfrq.Id);
                this.SendReply(prfrpl);
            }
            catch (Exception ex)
            {
                VirtualChannelErrorMessage ErrorMessage = new VirtualChannelErrorMessage(tsfrq.Id, ex);
                this.SendReply(ErrorMessage);
            }
        }

        /// <summary>
        /// Flushes the open stream's buffered data to the file before replying.
        /// </summary>
        private void ProzessFlushFileRequest(FlushFileRequest ffrq)
        {
            try
            {
                this.GetFileStream(ffrq.MainRequestId).Flush();

                var ffrpl = new FlushFileReply(ffrq.Id);
                this.SendReply(ffrpl);
            }
            catch (Exception ex)
            {
                VirtualChannelErrorMessage ErrorMessage = new VirtualChannelErrorMessage(ffrq.Id, ex);
                this.SendReply(ErrorMessage);
            }
        }

        /// <summary>
        /// Sets the stream's length, which truncates or extends the file.
        /// </summary>
        private void ProzessSetLengthFileRequest(SetLengthFileRequest slfrq)
        {
            try
            {
                this.GetFileStream(slfrq.MainRequestId).SetLength(slfrq.Length);

                var slfrpl = new SetLengthFileReply(slfrq.Id);
                this.SendReply(slfrpl);
            }
            catch (Exception ex)
            {
                VirtualChannelErrorMessage ErrorMessage = new VirtualChannelErrorMessage(slfrq.Id, ex);
                this.SendReply(ErrorMessage);
            }
        }

        /// <summary>
        /// The reply carries the position that Seek returns, measured from the start of the file.
        /// For example, Offset -10 with SeekOrigin.End on a 100-byte file gives 90.
        /// </summary>
        private void ProzessSeekFileRequest(SeekFileRequest sfrq)
        {
            try
            {
                long position = this.GetFileStream(sfrq.MainRequestId).Seek(sfrq.Offset, sfrq.Origin);

                var sfrpl = new SeekFileReply(sfrq.Id, position);
                this.SendReply(sfrpl);
            }
            catch (Exception ex)
            {
                VirtualChannelErrorMessage ErrorMessage = new VirtualChannelErrorMessage(sfrq.Id, ex);
                this.SendReply(ErrorMessage);
            }
        }

        /// <summary>
        /// Writes Count bytes from Buffer starting at Offset, then passes the request's buffer into
        /// the reply.
        /// </summary>
        private void ProzessWriteFileRequest(WriteFileRequest wfrq)
        {
            try
            {
                FileStream fs = this.GetFileStream(wfrq.MainRequestId);
                fs.Write(wfrq.Buffer, wfrq.Offset, wfrq.Count);


                var wfrpl = new WriteFileReply(wfrq.Id, wfrq.Buffer);
                this.SendReply(wfrpl);
            }
            catch (Exception ex)
            {
                VirtualChannelErrorMessage ErrorMessage = new VirtualChannelErrorMessage(wfrq.Id, ex);
                this.SendReply(ErrorMessage);
            }
        }

        /// <summary>
        /// On success no reply is sent; only a failure produces a message. The stream is closed
        /// before its entry is removed.
        /// </summary>
        private void ProzessCloseFileRequest(CloseFileRequest cfrq)
        {
            try
            {
                var fs = this.GetFileStream(cfrq.MainRequestId);
                fs.Close();
                prozessFileRequests.Remove(cfrq.MainRequestId);
            }
            catch (Exception ex)
            {
                VirtualChannelErrorMessage ErrorMessage = new VirtualChannelErrorMessage(cfrq.Id, ex);
                this.SendReply(ErrorMessage);
            }
        }

        /// <summary>
        /// The reply carries the number of bytes Read actually returned, which drops below
        /// Buffersize near the end of the file and is 0 at the end.
        /// </summary>
        private void ProzessReadFileRequest(ReadFileRequest rfrq)
        {
            try
            {
                var fs = this.GetFileStream(rfrq.MainRequestId);
                long totalLen = fs.Length;
                long curPos = fs.Position;
                int repBytes;
                byte[] buf = new byte[rfrq.Buffersize];
                repBytes = fs.Read(buf, rfrq.Offset, rfrq.Buffersize);

                ReadFileReply rfrpl = new ReadFileReply(rfrq.Id, repBytes, buf);

                this.SendReply(rfrpl);
            }
            catch (Exception ex)
            {
                VirtualChannelErrorMessage ErrorMessage = new VirtualChannelErrorMessage(rfrq.Id, ex);
                this.SendReply(ErrorMessage);
            }
        }

        /// <summary>
        /// Looks up the stream under syncRoot and throws KeyNotFoundException for an unknown Id.
        /// Before any file has been opened the dictionary is null, so the lookup throws instead.
        /// Every caller turns either exception into an error reply.
        /// </summary>
        private FileStream GetFileStream(int p)
        {
            lock (syncRoot)
            {
                FileStream fs = null;
                prozessFileRequests.TryGetValue(p, out fs);
                if(fs == null)
                {
                    throw new KeyNotFoundException();
                }
                return fs;
            }
        }

        /// <summary>
        /// The FileStream is constructed first, so a failed open adds nothing to the dictionary.
        /// The reply carries the file's length at open time, and the request's own Id becomes the
        /// key later requests use as MainRequestId.
        /// </summary>
        private void ProzessFileRequest(OpenFileRequest ofrq)
        {
            try
            {
                var fs =  new FileStream(ofrq.Path, ofrq.Mode, ofrq.Access, ofrq.Share, ofrq.BufferSize);
                if(prozessFileRequests == null)
                {
                    prozessFileRequests = new Dictionary<int, FileStream>();
                }
                prozessFileRequests.Add(ofrq.Id, fs);

                OpenFileReply oer = new OpenFileReply(ofrq.Id, fs.Length);
                this.SendReply(oer);
            }
            catch (Exception ex)
            {
                VirtualChannelErrorMessage ErrorMessage = new VirtualChannelErrorMessage(ofrq.Id, ex);
                this.SendReply(ErrorMessage);
            }
        }

        /// <summary>
        /// Adds the specified request to the cancellation list.
        /// </summary>
        private void AddPendingRequest(VirtualChannelRequestMessage request)
        {
            lock (syncRoot)
            {
                if (this.pendingRequests == null)
                    this.pendingRequests = new Dictionary<int, VirtualChannelRequestMessage>();

                this.pendingRequests.Add(request.Id, request);
            }
        }

        /// <summary>
        /// Cancels the specified request.
        /// </summary>
        private bool CancelRequest(int requestId)
        {
            // Only sets the request's Cancelled flag; the worker keeps running and checks the flag
            // before it sends. Returns false when the Id is unknown, for example after the worker
            // has already finished and removed it.
            lock (syncRoot)
            {
                if (this.pendingRequests != null && this.pendingRequests.TryGetValue(requestId, out var request))
                {
                    request.Cancelled = true;
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Removes the specified request.
        /// </summary>
        private bool RemoveRequest(int requestId)
        {
            // Called from each worker's finally block, so an entry is dropped however the worker
            // ends.
            lock (syncRoot)
            {
                if (this.pendingRequests != null)
                    return this.pendingRequests.Remove(requestId);
                else
                    return false;
            }
        }
        #endregion

        #region Drive Info Processing

        /// <summary>
        /// Runs on a thread-pool thread with the request as state.
        /// </summary>
        private void ProcessDriveInfoRequest(object state)
        {
            DriveInfoRequest request = (DriveInfoRequest)state;

            try
            {
                DriveInfo[] drives = DriveInfo.GetDrives();

                List<RemoteDriveInfo> sendDrives = new List<RemoteDriveInfo>(drives.Length);

                // A drive whose conversion throws is skipped, so the reply may list fewer drives
                // than GetDrives returned.
                foreach (DriveInfo di in drives)
                {
                    try
                    {
                        sendDrives.Add(new RemoteDriveInfo(di));
                    }
                    catch
                    {
                        //is drive ready
                    }
                }

                // Cancellation is checked only after all drives are collected, and it suppresses
                // the reply rather than the work.
                if (!request.Cancelled)
                {
                    DriveInfoReplyMessage reply = new DriveInfoReplyMessage(request.Id, sendDrives);
                    this.SendReply(reply);
                }
            }
            catch (Exception ex)
            {
                if (!request.Cancelled)
                {
                    VirtualChannelErrorMessage errorMessage = new VirtualChannelErrorMessage(request.Id, ex);
                    this.SendReply(errorMessage);
                }
            }
            finally
            {
                this.RemoveRequest(request.Id);
            }
        }
        #endregion

        #region Directory List Processing

        /// <summary>
        /// Streams directory entries in batches of 50. The first message is flagged First, middle
        /// messages None, and the last one Last. Example: 120 entries send 50 (First), 50 (None),
        /// then 20 (Last). Exactly 50 entries send one message flagged First|Last.
        /// </summary>
        private void ProcessDirListRequest(object state)
        {
            DirectoryListRequest request = (DirectoryListRequest)state;

            try
            {
                List<RemoteFileSystemInfo> sendContent = new List<Net.IO.RemoteFileSystemInfo>(50);
                DataFlag flag = DataFlag.First;

                foreach (RemoteFileSystemInfo fsi in FileSystemBrowser.EnumerateFileSystemEntries(request.Id, request.DirectoryName))
                {
                    // A full batch is sent only when a 51st entry arrives. This keeps the final
                    // batch for the code after the loop, which can still set Last on it.
                    if (sendContent.Count == 50)
                    {
                        // A cancel seen between batches ends the worker without a final message;
                        // the finally block still removes the request.
                        if (request.Cancelled)
                            return;
                        
                        this.SendReply(new DirectoryListReplyMessage(request.Id, flag, sendContent.ToArray()));

                        if (flag == DataFlag.First)
                            flag = DataFlag.None;

                        sendContent.Clear();
                    }

                    sendContent.Add(fsi);
                }

                if (!request.Cancelled)
                {
                    // An empty directory still gets one empty message flagged First|Last, because
                    // the flag is still First. When the last batch was already sent full and
                    // nothing remains, no further message follows.
                    if (sendContent.Count > 0 || flag == DataFlag.First)
                    {
                        if (flag == DataFlag.First)
                            flag = DataFlag.First | DataFlag.Last;
                        else
                            flag = DataFlag.Last;

                        this.SendReply(new DirectoryListReplyMessage(request.Id, flag, sendContent.ToArray()));
                    }
                }
            }
            catch (Exception ex)
            {
                if (!request.Cancelled)
                {
                    VirtualChannelErrorMessage errorMessage = new VirtualChannelErrorMessage(request.Id, ex);
                    this.SendReply(errorMessage);
                }
            }
            finally
            {
                this.RemoveRequest(request.Id);
            }
        }
        #endregion
    }
}
