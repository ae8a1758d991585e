/*
 * Holds a file's name, last write time and size as a plain serializable record. The values come
 * from the constructor or the setters and are stored without any check.
 */
using System;



namespace Vallalia.Common
{
	[Serializable ()]
	public class FileDataObjectItem
	{
		private string fileName;

		private DateTime writeTime;

		private long fileSize;

		public FileDataObjectItem()
		{
		}

		public FileDataObjectItem(string fileName, DateTime writeTime, long fileSize)
		{
			this.fileName = fileName;
			this.writeTime = writeTime;
			this.fileSize = fileSize;
		}

		/// <summary>
		/// Only this property is virtual, so a subclass can override the file name while the time
		/// and size stay fixed.
		/// </summary>
		public virtual string FileName
		{
			get { return this.fileName; }
			set { this.fileName = value; }
		}

		public DateTime WriteTime
		{
			get { return this.writeTime; }
			set { this.writeTime = value; }
		}

		public long FileSize
		{
			get { return this.fileSize; }
			set { this.fileSize = value; }
		}

	}
}
