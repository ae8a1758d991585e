/*
 * Serializable container for reports, a long-to-Guid map named HeaderFooters and report files,
 * with hand-written serialization. GetObjectData writes each collection as a count followed by
 * numbered entries. The deserialization constructor reads them back in the same three blocks and
 * the same order.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using Vallalia.Rechnungswesen.Design;

namespace DrariRia.Update.Report
{
	[Serializable, EditorBrowsable(EditorBrowsableState.Never)]
	public class ReportFileDatas : ISerializable
	{
		private readonly List<ReportBaseEx> reports;
		private readonly Dictionary<long, Guid> headerFooters;
		private readonly List<Vallalia.Rechnungswesen.Design.ReportFile> reportFiles;

		internal ReportFileDatas()
		{
			this.reports = new List<ReportBaseEx>();
			this.headerFooters = new Dictionary<long, Guid>();
			this.reportFiles = new List<Vallalia.Rechnungswesen.Design.ReportFile>();
		}

		/// <summary>
		/// Chains to the parameterless constructor so the three collections exist before entries
		/// are added. GetInt32 throws when a count name is missing, so every name read here must
		/// also be written by GetObjectData.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ReportFileDatas(SerializationInfo info, StreamingContext context) : this()
		{
			{
				int count = info.GetInt32("rCount");
				for(int i = 0; i < count; i++) {
					ReportBaseEx r = (ReportBaseEx) info.GetValue("r" + i.ToString(), typeof(ReportBaseEx));
					this.reports.Add(r);
				}
			}
			{
				int count = info.GetInt32("hfCount");
				for(int i = 0; i < count; i++) {
					// Entries are added with Dictionary.Add, so a stream holding the same key
					// twice makes deserialization throw.
					KeyValuePair<long, Guid> r = (KeyValuePair<long, Guid>) info.GetValue("hf" + i.ToString(), typeof(KeyValuePair<long, Guid>));
					this.headerFooters.Add(r.Key, r.Value);
				}
			}
			{
				int count = info.GetInt32("fileCount");
				for(int i = 0; i < count; i++) {
					Vallalia.Rechnungswesen.Design.ReportFile r = (Vallalia.Rechnungswesen.Design.ReportFile) info.GetValue("file" + i.ToString(), typeof(Vallalia.Rechnungswesen.Design.ReportFile));
					this.reportFiles.Add(r);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Example: two reports are stored as rCount = 2 plus the names r0 and r1. The hf and
			// file entries follow the same scheme, and the counter restarts at 0 for each block.
			info.AddValue("rCount", this.reports.Count);
			int counter = 0;
			foreach(ReportBaseEx rbe in this.reports) {
				info.AddValue("r" + counter.ToString(), rbe, typeof(ReportBaseEx));
				counter++;
			}

			info.AddValue("hfCount", this.headerFooters.Count);
			counter = 0;
			foreach(KeyValuePair<long, Guid> kvp in this.headerFooters) {
				info.AddValue("hf" + counter.ToString(), kvp, typeof(KeyValuePair<long, Guid>));
				counter++;
			}

			info.AddValue("fileCount", this.reportFiles.Count);
			counter = 0;
			foreach(Vallalia.Rechnungswesen.Design.ReportFile rf in this.reportFiles) {
				info.AddValue("file" + counter.ToString(), rf, typeof(Vallalia.Rechnungswesen.Design.ReportFile));
				counter++;
			}
		}

		[CLSCompliant(false)]
		public List<ReportBaseEx> Reports { get { return this.reports; } }

		public Dictionary<long, Guid> HeaderFooters { get { return this.headerFooters; } }

		[CLSCompliant(false)]
		public List<Vallalia.Rechnungswesen.Design.ReportFile> ReportFiles { get { return this.reportFiles; } }

	}
}
