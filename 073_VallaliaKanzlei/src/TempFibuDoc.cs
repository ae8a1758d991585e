/*
 * Serializable record pairing a file name with its file timestamp.
 */
using System;

namespace Vallalia.Kanzlei
{
	[Serializable()]
	internal class TempFibuDoc
	{
		internal TempFibuDoc()
		{
		}

		public DateTime FileTimeStamp { get; set; }
		public string FileName { get; set; }
	}
}
