/*
 * Extracts plain text from files through an indexing service on one background worker thread and
 * reports each outcome to a COM event sink. Initialize must succeed first, since it creates the
 * service client, captures a synchronization context and stores the sink. StartIndexFile queues
 * jobs that ThreadWorker drains into ProcessFile, which extracts text, may write a .txt or .err
 * file, may index it per company identifier, then posts the result through the context. A lazily
 * created TempFibuDocManager, guarded by syncRoot like the queue, serves indexing, cleanup and
 * Find.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Vallalia.Config;
using Vallalia.Kanzlei;
using Vallalia.Security;

namespace Vallalia
{
	[Guid("2B015387-E151-4BB2-A8F1-E434DE38AF8F")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("Vallalia.IndexingServiceComClient")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IndexingServiceComClient : StandardOleMarshalObject, IIndexingServiceComClient
	{
		/// <summary>
		/// The sink passed to Initialize; TextContentReady receives the source file name, a result
		/// code and optional content.
		/// </summary>
		[ComImport, Guid("8441BED5-FEC9-47AF-AF4F-929F07BE6D08")]
		private interface ComEventHandler
		{
			[DispId(0x60030000)]
			void TextContentReady([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In] int Result, [In, MarshalAs(UnmanagedType.BStr)] string Content);
		}

		/// <summary>
		/// These numeric values reach the sink unchanged through the int cast in
		/// RaiseTextContentReady.
		/// </summary>
		[Guid("8D6A368E-1F09-4CE8-B0C4-80E7F5FBA51A")]
		private enum IndexingServiceClientResult
		{
			None = 0,
			Ok = 1,
			FileNotFound = 2,
			NoFilterForExtension = 4,
			ServiceBusy = 5,
			CantWriteToDestination = 6,
			Error = 0x64
		}

		/// <summary>
		/// One queued request; the readonly inputs are fixed at enqueue time, while Result, Content
		/// and the three millisecond timings are filled in on the worker thread.
		/// </summary>
		private class Job
		{
			public readonly string SourceFileName;
			public readonly string DestFileName;
			public readonly string RealExtension;
			public readonly Guid MandKennung;

			internal Job(string sourceFileName, string realExtension, string destFileName, Guid rewId)
			{
				SourceFileName = sourceFileName;
				RealExtension = realExtension;
				DestFileName = destFileName;
				MandKennung = rewId;
			}

			public IndexingServiceClientResult Result
			{
				get;
				set;
			}

			public string Content
			{
				get;
				set;
			}

			public long IndexingTime
			{
				get;
				set;
			}

			public long SaveAsFileTime
			{
				get;
				set;
			}

			public long TSVectorTime
			{
				get;
				set;
			}
		}

		/// <summary>
		/// Guards queue and manager, which the caller, the worker thread and thread-pool cleanups
		/// all touch.
		/// </summary>
		private readonly object syncRoot;
		private Thread workerThread;
		private IndexingServiceClient client;
		private AutoResetEvent wakeUp;
		private Queue<Job> queue;
		private SynchronizationContext ctx;
		private bool isDisposing;
		private ComEventHandler handler;
		private TempFibuDocManager manager;
		private string laufwerk;
		private bool visualStylesEnabled;

		[Obsolete("Nur interne Verwendung.", true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IndexingServiceComClient()
		{
			this.syncRoot = new object();
			EnableVisualStyles();
		}

		/// <summary>
		/// Returns false without creating a client when the license or indexing configuration check
		/// fails, so later StartIndexFile calls throw InvalidOperationException.
		/// </summary>
		bool IIndexingServiceComClient.Initialize(string laufwerk, object clientEventHandler)
		{
			Kanzlei.ArgChecker.CheckLaufwerk(laufwerk, writeable: false);
			if (!Vallalia.Common.VallaliaLizenz.KanzleiLizenzOk(laufwerk, Common.VallaliaLizenzKey.VallaliaSearch))
			{
				return false;
			}

			this.laufwerk = laufwerk;

			VallaliaCfg cfg = new VallaliaCfg(laufwerk);
			if (!cfg.DocIndexingConfigured)
			{
				return false;
			}
			this.client = new IndexingServiceClient(cfg);

			if (SynchronizationContext.Current == null)
			{
				// Without a current context a WindowsFormsSynchronizationContext is created, so
				// posted results still run on this thread's message loop.
				this.ctx = new WindowsFormsSynchronizationContext();
			}
			else
			{
				ctx = SynchronizationContext.Current;
				Trace.TraceInformation("Using current {0}", ctx.GetType());
			}
			UserAgent ua = UserAgent.GetAgent(laufwerk);
			ua.EnsureLoggedIn();

			this.handler = (ComEventHandler)clientEventHandler;

			return true;
		}

		/// <summary>
		/// Chains to StartIndexFile with no extension override, destination or company identifier,
		/// so the text comes back only through the event.
		/// </summary>
		void IIndexingServiceComClient.StartGetTextContent(string fileName)
		{
			((IIndexingServiceComClient)this).StartProcessFile(fileName, null, null);
		}

		void IIndexingServiceComClient.StartProcessFile(string fileName, string realExtension, string destinationBaseFileName)
		{
			((IIndexingServiceComClient)this).StartIndexFile(fileName, realExtension, destinationBaseFileName, null);
		}

		void IIndexingServiceComClient.ClearQueue()
		{
			lock (syncRoot)
			{
				if (queue != null)
				{
					queue.Clear();
				}
			}
		}

		/// <summary>
		/// Setting isDisposing before waking the worker lets ThreadWorker leave its wait; the join
		/// waits at most 500 ms, and a job still running afterwards is dropped by the isDisposing
		/// checks in ProcessFile.
		/// </summary>
		void IIndexingServiceComClient.Dispose()
		{
			if (isDisposing)
			{
				return;
			}
			isDisposing = true;

			((IIndexingServiceComClient)this).ClearQueue();

			if (wakeUp != null)
			{
				wakeUp.Set();
			}
			if (workerThread != null)
			{
				workerThread.Join(500);
			}
			if (handler != null)
			{
				if (Marshal.IsComObject(handler))
				{
					Marshal.ReleaseComObject(handler);
				}
				handler = null;
			}
			lock (syncRoot)
			{
				if (manager != null)
				{
					manager.Dispose();
					manager = null;
				}
			}
		}

		string IIndexingServiceComClient.EnsureMandKennung(string rewMdbFullName)
		{
			Guid kennung = Vallalia.IO.UUIDFile.LoadOrCreate(rewMdbFullName);
			return kennung.ToString();
		}

		/// <summary>
		/// Validates on the calling thread, so bad input surfaces as an exception to the COM caller
		/// rather than as an event; an empty mandKennung becomes Guid.Empty, which later skips
		/// indexing.
		/// </summary>
		void IIndexingServiceComClient.StartIndexFile(string fileName, string realExtension, string destinationBaseFileName, string mandKennung)
		{
			if (isDisposing)
			{
				throw new ObjectDisposedException(GetType().Name);
			}
			if (String.IsNullOrEmpty(fileName))
			{
				throw new ArgumentException("Kein Dateiname angegeben.", nameof(fileName));
			}
			if (client == null)
			{
				throw new InvalidOperationException(GetType().Name + " wurde nicht initialisiert.");
			}
			if (!File.Exists(fileName))
			{
				throw new FileNotFoundException("Die zu verarbeitende Datei wurde nicht gefunden.", fileName);
			}

			Guid rewId;
			if (String.IsNullOrEmpty(mandKennung))
			{
				rewId = Guid.Empty;
			}
			else
			{
				try
				{
					rewId = new Guid(mandKennung);
				}
				catch (FormatException)
				{
					throw new ArgumentException("Ungültige Mandantenkennung.", nameof(mandKennung));
				}
				catch (OverflowException)
				{
					throw new ArgumentException("Ungültige Mandantenkennung.", nameof(mandKennung));
				}
			}

			if (queue == null)
			{
				queue = new Queue<Job>();
			}
			// The event is created before the thread starts, so ThreadWorker's WaitOne never sees
			// null.
			if (workerThread == null)
			{
				this.wakeUp = new AutoResetEvent(initialState: false);
				workerThread = new Thread(new ThreadStart(ThreadWorker))
				{
					IsBackground = true
				};
				workerThread.Start();
			}
			lock (syncRoot)
			{
				queue.Enqueue(new Job(fileName, realExtension, destinationBaseFileName, rewId));
			}

			// Several signals before the worker wakes collapse into one, which the drain loop in
			// ThreadWorker covers.
			wakeUp.Set();
		}

		/// <summary>
		/// Removes a company's stored documents that no longer match the .txt files in
		/// keepFilesFromDirectory and returns the manager's count; without the directory or any
		/// .txt files in it, all of that company's documents are removed.
		/// </summary>
		int IIndexingServiceComClient.PerformCleanUp(string mandKennung, string keepFilesFromDirectory)
		{
			if (String.IsNullOrEmpty(mandKennung))
			{
				throw new ArgumentException("Keine Mandantenkennung angegeben.", nameof(mandKennung));
			}
			Guid mkGuid = new Guid(mandKennung);
			Dictionary<string, FileInfo> fileList = null;
			if (!String.IsNullOrEmpty(keepFilesFromDirectory))
			{
				DirectoryInfo di = new DirectoryInfo(Environment.ExpandEnvironmentVariables(keepFilesFromDirectory));
				if (di.Exists)
				{
					var files = di.GetFiles("*.txt");
					fileList = new Dictionary<string, FileInfo>(files.Length, StringComparer.OrdinalIgnoreCase);
					foreach (var fi in files)
					{
						fileList.Add(fi.Name, fi);
					}
				}
			}

			lock (syncRoot)
			{
				if (manager == null)
				{
					manager = new TempFibuDocManager(laufwerk);
				}

				if (fileList == null || fileList.Count == 0)
				{
					return manager.RemoveMandDocs(mkGuid);
				}
				else
				{
					List<TempFibuDoc> docs = new List<TempFibuDoc>(manager.EnumerateTempFibuDocs(mkGuid));
					if (docs.Count == 0)
					{
						return 0;
					}

					List<string> fileNames = new List<string>(docs.Count);
					foreach (var doc in docs)
					{
						if (fileList.TryGetValue(doc.FileName, out var fi))
						{
							TimeSpan difference = fi.LastWriteTime - doc.FileTimeStamp;
							difference = difference.Duration();
							// Differences up to 500 ms either way count as unchanged; e.g. a file
							// written 300 ms after the stored stamp is kept, one written 2 s later
							// is removed.
							if (difference.TotalMilliseconds > 500)
							{
								// Datei hat sich verändert.
								fileNames.Add(doc.FileName);
							}
						}
						else
						{
							// Datei existiert nicht mehr
							fileNames.Add(doc.FileName);
						}
					}

					if (fileNames.Count > 0)
					{
						if (fileNames.Count == docs.Count)
						{
							// Alle Dateien müssen aktualisiert werden.
							return manager.RemoveMandDocs(mkGuid);
						}
						return manager.RemoveMandDocs(mkGuid, fileNames);
					}
					return 0;
				}
			}
		}

		/// <summary>
		/// Ranks the company's stored documents against the amount and purpose arrays; an
		/// AccessDeniedException yields an empty array instead of an error.
		/// </summary>
		IFibuFindResult[] IIndexingServiceComClient.Find(string mandKennung, ref decimal[] betrag, ref string[] verwendungszweck)
		{
			if (String.IsNullOrEmpty(mandKennung))
			{
				throw new ArgumentException("Keine Mandantenkennung angegeben.", nameof(mandKennung));
			}
			Guid mkGuid = new Guid(mandKennung);

			lock (syncRoot)
			{
				if (manager == null)
				{
					manager = new TempFibuDocManager(laufwerk);
				}
				Stopwatch sw = Stopwatch.StartNew();
				try
				{
					return manager.GetRank(mkGuid, verwendungszweck, betrag).ToArray();
				}
				catch (AccessDeniedException)
				{
					return new IFibuFindResult[0];
				}
				finally
				{
					Trace.TraceInformation("Suche nach {0} Betrag/Verwendungszweck Kombinationen in {1} MS durchgeführt.", verwendungszweck.Length, sw.ElapsedMilliseconds);
				}
			}
		}

		/// <summary>
		/// Returns at once; the arguments travel boxed in an object array that
		/// CleanUpOldFilesWorker unpacks in the same order.
		/// </summary>
		void IIndexingServiceComClient.StartCleanUpOldFiles(int maxAgeInDays, bool closeConnection)
		{
			ThreadPool.QueueUserWorkItem(new WaitCallback(CleanUpOldFilesWorker), new object[] { maxAgeInDays, closeConnection });
		}

		private void CleanUpOldFilesWorker(object state)
		{
			object[] ar = (object[])state;
			int maxAgeInDays = (int)ar[0];
			bool closeConnection = (bool)ar[1];

			try
			{
				lock (syncRoot)
				{
					if (manager == null)
					{
						manager = new TempFibuDocManager(laufwerk);
					}

					int count = manager.DeleteOldDocs(maxAgeInDays);
					// The next Find, PerformCleanUp or indexing call recreates the manager after
					// this dispose.
					if (closeConnection)
					{
						manager.Dispose();
						manager = null;
					}
					Trace.TraceInformation("{0} alte Dateien gelöscht. Die Datenbankverbindung wurde {1}geschlossen.", count, closeConnection ? String.Empty : "nicht ");
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError("Fehler beim Löschen der alten Dokumente: {0}", ex.ToString());
			}
		}

		/// <summary>
		/// Runs on the context captured in Initialize. Content is passed only when there was no
		/// destination or the job failed, so a successfully written file is reported with null
		/// content.
		/// </summary>
		private void RaiseTextContentReady(object state)
		{
			if (isDisposing)
			{
				return;
			}

			Job job = (Job)state;
			try
			{
				ComEventHandler handler = this.handler;
				if (handler != null)
				{
					handler.TextContentReady(
						job.SourceFileName,
						(int)job.Result,
						String.IsNullOrEmpty(job.DestFileName) || job.Result != IndexingServiceClientResult.Ok ? job.Content : null);
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError("EventHandler TextContentReady caused an error: {0}", ex.ToString());
			}
		}

		/// <summary>
		/// Sleeps until signalled, then drains the queue; the lock covers only the dequeue, so new
		/// jobs can be enqueued while a file is processed.
		/// </summary>
		private void ThreadWorker()
		{
			Thread.CurrentThread.Name = "Indexing Service Client Worker Thread";
			try
			{
				do
				{
					wakeUp.WaitOne();
					if (isDisposing)
					{
						break;
					}

					while (true)
					{
						Job job;
						lock (syncRoot)
						{
							if (queue.Count == 0)
							{
								break;
							}
							job = queue.Dequeue();
						}

						ProcessFile(job);
					}
				} while (!isDisposing);
			}
			catch (ThreadAbortException)
			{
				Trace.TraceWarning("{0} was aborted.", Thread.CurrentThread.Name);
			}
		}

		/// <summary>
		/// Runs extraction, file writing and indexing in that order, timing each, and stops without
		/// reporting once isDisposing is set.
		/// </summary>
		private void ProcessFile(Job job)
		{
			int tryCount = 0;
			Stopwatch sw = Stopwatch.StartNew();
			while (true)
			{
				try
				{
					string extension;
					if (String.IsNullOrEmpty(job.RealExtension))
					{
						extension = Path.GetExtension(job.SourceFileName);
					}
					else
					{
						extension = job.RealExtension;
					}
					// An unsupported extension ends the job with NoFilterForExtension and an
					// explanatory message, without reading the file.
					if (!client.HasFilterForExtension(extension))
					{
						job.Result = IndexingServiceClientResult.NoFilterForExtension;
						job.Content = extension + " Dateien können vom Dokumentenindizierungsdienst nicht verarbeitet werden.";
					}
					else
					{
						byte[] fileData = File.ReadAllBytes(job.SourceFileName);
						job.Content = client.GetPlainText(fileData, extension);
						job.Result = IndexingServiceClientResult.Ok;
					}
				}
				catch (TooManyRequestsException ex)
				{
					if (isDisposing)
					{
						break;
					}
					// Allows 10 attempts with 5 s pauses: failures 1 to 9 sleep and retry, the
					// tenth sets ServiceBusy, so a busy service holds the worker about 45 s.
					if (++tryCount < 10)
					{
						Thread.Sleep(5 * 1000);
						continue;
					}
					job.Result = IndexingServiceClientResult.ServiceBusy;
					job.Content = ex.Message;
				}
				catch (FileNotFoundException ex)
				{
					job.Result = IndexingServiceClientResult.FileNotFound;
					job.Content = ex.Message;
				}
				catch (System.IO.IOException ex)
				{
					job.Result = IndexingServiceClientResult.Error;
					if (ex.InnerException != null)
					{
						job.Content = ex.InnerException.Message;
					}
					else
					{
						job.Content = ex.Message;
					}
				}
				catch (Exception ex)
				{
					job.Result = IndexingServiceClientResult.Error;
					job.Content = ex.Message;
				}
				// Reached after success or any handled failure; only the retry path skips it via
				// continue.
				break;
			}

			if (isDisposing)
			{
				return;
			}

			job.IndexingTime = sw.ElapsedMilliseconds;
			sw.Reset();
			sw.Start();

			if (!String.IsNullOrEmpty(job.DestFileName))
			{
				string fullDestFileName = Path.GetFullPath(job.DestFileName);
				if (job.Result == IndexingServiceClientResult.Ok)
				{
					// Success writes to the destination plus .txt and failure messages to plus
					// .err, so the outcome shows in the file name.
					fullDestFileName = fullDestFileName + ".txt";
				}
				else
				{
					fullDestFileName = fullDestFileName + ".err";
				}

				try
				{
					Directory.CreateDirectory(Path.GetDirectoryName(fullDestFileName));
					File.WriteAllText(fullDestFileName, job.Content, Encoding.Default);
				}
				catch (Exception ex)
				{
					// This result also rules out indexing below, which requires Ok.
					job.Result = IndexingServiceClientResult.CantWriteToDestination;
					job.Content = ex.Message;
				}

				job.SaveAsFileTime = sw.ElapsedMilliseconds;
				sw.Reset();
				sw.Start();
			}

			if (isDisposing)
			{
				return;
			}

			// Indexing needs a company identifier, a destination file, a successful extraction and non-empty text.
			if (job.MandKennung != Guid.Empty && !String.IsNullOrEmpty(job.DestFileName) && job.Result == IndexingServiceClientResult.Ok && !String.IsNullOrEmpty(job.Content))
			{
				try
				{
					SaveTSVector(job);
				}
				catch (Exception ex)
				{
					job.Result = IndexingServiceClientResult.Error;
					job.Content = ex.Message;
				}
				job.TSVectorTime = sw.ElapsedMilliseconds;
				sw.Reset();
				sw.Start();
			}

			Trace.TraceInformation("{0} verarbeitet in {1}/{2}/{3} MS.", job.SourceFileName, job.IndexingTime, job.SaveAsFileTime, job.TSVectorTime);
			try
			{
				// Exceptions from Post are swallowed so the worker thread keeps running.
				ctx.Post(RaiseTextContentReady, job);
			}
			catch
			{
			}
		}

		private void SaveTSVector(Job job)
		{
			lock (syncRoot)
			{
				if (isDisposing)
				{
					return;
				}
				if (manager == null)
				{
					manager = new TempFibuDocManager(laufwerk);
				}
				// Indexes the .txt name that ProcessFile wrote for this job.
				manager.AddOrUpdateFile(job.MandKennung, job.DestFileName + ".txt");
			}
		}

		private void EnableVisualStyles()
		{
			if (!visualStylesEnabled)
			{
				visualStylesEnabled = true;
				Application.EnableVisualStyles();
				try
				{
					// This call throws InvalidOperationException once the process has created a
					// window, so in a host already showing UI it is skipped.
					Application.SetCompatibleTextRenderingDefault(false);
				}
				catch (InvalidOperationException)
				{
					// ignored
				}
			}
		}
	}
}
