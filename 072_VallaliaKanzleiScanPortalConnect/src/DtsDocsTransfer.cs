/*
 * Uploads a list of DTS items to the portal on a background thread, sending one multipart POST per
 * item and reporting through two callbacks. Start launches Working, which reads the upload timeout
 * and then calls UploadDtsBeleg for each item in turn. A failure on one item is recorded in that
 * item's Errors list and reported as Error, and the loop moves on to the next item. The stop flag
 * set by Stop or Abort is read only inside the upload loop. All callbacks run on the worker
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Vallalia.Kanzlei.Scan.Portal.Connection.Properties;
using DTSCategoryEnum = Vallalia.Portal.Connection.DTSCategoryEnum;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    // Inside the namespace, so 104's Vallalia.Kanzlei.Scan.Portal.TransferStatusEnum does not hide it.
    using TransferStatusEnum = Vallalia.Portal.Connection.TransferStatusEnum;
	public class DtsDocsTransfer
	{
		private readonly List<DTSItem> _transDocs;
		private readonly DtsDocTransferComplete _transComplete;
		private readonly DtsDocTransferStatusChanged _transChanged;
		private readonly AuthInfo _authInfo;

		private Thread _thread;
		private bool _finished;
		private bool _stopped;

		public DtsDocsTransfer(AuthInfo auth, List<DTSItem> transfer, DtsDocTransferStatusChanged change, DtsDocTransferComplete complete)
		{
			_transDocs = transfer;
			_transComplete = complete;
			_transChanged = change;
			_authInfo = auth;
		}

		#region Control

		public void Start()
		{
			// Working clears _thread when it ends, so a finished instance can be started again,
			// but a running one cannot.
			if (_thread != null) return;
			// The caller's UI culture is copied so that Resources texts and the lang query
			// parameter match the caller's language.
			_thread = new Thread(Working) {CurrentUICulture = Thread.CurrentThread.CurrentUICulture, Priority = ThreadPriority.BelowNormal, IsBackground = true };
			_thread.Start();
		}

		public void Stop()
		{
			// Only UploadDtsBeleg reads this flag, and only after each chunk it writes.
			_stopped = true;
		}
		public bool IsStopped { get { lock (this) { return _stopped; } } }
		public bool IsFinished { get { return _finished; } }
		/// <summary>
		/// This reports false as soon as a stop is requested, even while the thread is still alive.
		/// </summary>
		public bool IsRunning { get { return _thread != null && _thread.IsAlive && !_stopped && !_finished; } }

		public void Join()
		{
			// A local copy is taken because Working sets _thread to null when it ends, which could
			// happen between the check and the Join.
			var thread = _thread;
			if (thread != null && thread.IsAlive)
				thread.Join();
		}

		public void Abort()
		{
			if (_thread == null || !_thread.IsAlive) return;
			_stopped = true;
			_thread.Abort();
		}

		#endregion

		#region thread routine

		private void Working()
		{
			_finished = false;

			if (_transDocs != null)
			{
				// The default is 120000 ms, or two minutes, and is used when the setting throws.
				var uploadtimeout = 120000;
				try
				{
					uploadtimeout = Settings.DtsUploadTimeout();
				}
				catch (Exception e)
				{
					Trace.TraceError("DTSDocTransfer -> Error: " + e.Message + " InnerException:" + e.InnerException);
				}

				foreach (var doc in _transDocs)
				{
					_transChanged(doc, TransferStatusEnum.FileUploading, Resources.PrepareTransfer);
					try
					{
						UploadDtsBeleg(doc, uploadtimeout);
					}
					catch (Exception e)
					{
						// Exceptions that escape UploadDtsBeleg, such as a file that cannot be
						// opened, are reported here for that item only.
						doc.Errors.Add(e.Message);
						_transChanged(doc, TransferStatusEnum.Error, e.ToString());
					}
				}
			}

			// This is called with Finished even when items failed. Per-item results are only in
			// each item's Errors list and status callbacks.
			_transComplete(TransferStatusEnum.Finished);
			_finished = true;
			_thread = null;
		}

		private void UploadDtsBeleg(DTSItem doc, int uploadtimeout)
		{
			var length = 0;
			var iLength = 0;
			var errors = false;
			using (var file = new FileStream(doc.Filepath, FileMode.Open, FileAccess.Read, FileShare.Delete))
			{
				// The boundary is the current tick count in hex, so each upload gets a fresh
				// marker.
				var boundary = "----------" + DateTime.Now.Ticks.ToString("x");
				var header = new StringBuilder();
				var fileinfo = new FileInfo(doc.Filepath);

				AddParameter(header, boundary, "portal", _authInfo.Kanzlei);
				AddParameter(header, boundary, "sessID", _authInfo.SessionId);

				AddParameter(header, boundary, "filename", doc.Name);
				// A file larger than Int32.MaxValue is sent with filesize 0, while ContentLength
				// still uses its full length.
				if (file.Length <= Int32.MaxValue) iLength = Convert.ToInt32(file.Length);
				AddParameter(header, boundary, "filesize", iLength.ToString());
				AddParameter(header, boundary, "filetype", doc.ItemTypString);
				AddParameter(header, boundary, "extension", fileinfo.Extension);
				// A DTAUS item whose Extension is ".xml" is sent as art 12. Every other item sends
				// its category's numeric byte value.
				if (doc.Category == DTSCategoryEnum.DTAUS && doc.Extension == ".xml")
					AddParameter(header, boundary, "art", "12");
				else
					AddParameter(header, boundary, "art", ((byte)doc.Category).ToString());

				header.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"file\"; ");
				header.Append("filename=\"" + doc.Name + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
				var postHeader = Encoding.UTF8.GetBytes(header.ToString());
				var boundaryBytes = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
				// The portal's client scripts, as Transfer reaches upload_dts.php.
				var url = Properties.Settings.Default.PortalServer;

				var request = WebRequest.Create(string.Format("{0}/{1}?lang={2}", url, "upload_dts.php", Thread.CurrentThread.CurrentUICulture.IetfLanguageTag)); //upload_dts.php
				request.Method = "POST";
				request.ContentType = "multipart/form-data; boundary=" + boundary;
				// This must equal the three writes exactly. For example, a 600-byte header, a
				// 10,000-byte file and a 16-byte trailer give 10,616.
				request.ContentLength = postHeader.Length + file.Length + boundaryBytes.Length;
				request.Timeout = uploadtimeout;

				try
				{
					using (var uploadStream = request.GetRequestStream())
					{
						uploadStream.Write(postHeader, 0, postHeader.Length);

						var buffer = new byte[8192];
						int count;
						while ((count = file.Read(buffer, 0, buffer.Length)) > 0)
						{
							uploadStream.Write(buffer, 0, count);

							length += count;
							// Progress is reported after each chunk of up to 8192 bytes. A
							// 20,000-byte file reports 8,192, then 16,384, then 20,000.
							_transChanged(doc, TransferStatusEnum.FileUploading, Resources.FileTransfer + " " + length.ToString("#,##0") + " Bytes");
							if (_stopped)
							{
								request.Abort();
								// Returning here skips the response and sends no final status for
								// this item.
								return;
							}
						}
						uploadStream.Write(boundaryBytes, 0, boundaryBytes.Length);
						uploadStream.Flush();
					}
				}
				catch (Exception e)
				{
					doc.Errors.Add(e.Message);
					_transChanged(doc, TransferStatusEnum.Error, e.ToString());
					errors = true;
					// Returning here skips reading the response and the FileFinished status.
					return;
				}
				file.Flush();
				file.Close();

				var responseString = new StringBuilder();
				try
				{
					using (var response = (HttpWebResponse)request.GetResponse())
					{
						using (var streamReader = (new StreamReader(response.GetResponseStream(), Encoding.UTF8)))
						{
							while (streamReader.Peek() != -1)
							{
								// ReadLine drops the line breaks, so multi-line replies are joined
								// into one string.
								responseString.Append(streamReader.ReadLine());
							}
						}
					}
				}
				catch (Exception e)
				{
					doc.Errors.Add(e.Message);
					_transChanged(doc, TransferStatusEnum.Error, e.ToString());
					errors = true;
				}

				// A reply starting with "FEHLER:" is handled here. The text after the
				// seven-character prefix is trimmed and both stored in Errors and reported.
				if (responseString.Length > 7 && responseString.ToString(0, 7).Equals("FEHLER:", StringComparison.CurrentCultureIgnoreCase))
				{
					doc.Errors.Add(responseString.ToString(7, responseString.Length - 7).TrimStart());
					_transChanged(doc, TransferStatusEnum.Error, responseString.ToString(7, responseString.Length - 7).TrimStart());
					errors = true;
				}
				else if (responseString.Length > 0)
				{
					_transChanged(doc, TransferStatusEnum.Error, responseString.ToString());
					errors = true;
				}
			}
			if (!errors) _transChanged(doc, TransferStatusEnum.FileFinished, Resources.FileTransferred);
		}

		#endregion

		/// <summary>
		/// Writes one form-data part: the boundary line, a Content-Disposition naming the key, a
		/// blank line, then the value as given.
		/// </summary>
		private static void AddParameter(StringBuilder header, string boundary, string key, string value)
		{
			header.Append("--" + boundary + "\r\n");
			header.Append("Content-Disposition: form-data; name=\"" + key + "\"\r\n\r\n");
			header.Append(value + "\r\n");
		}
	}
}
