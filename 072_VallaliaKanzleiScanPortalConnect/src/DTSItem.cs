using System.Collections.Generic;
using System.IO;
using DTSCategoryEnum = Vallalia.Portal.Connection.DTSCategoryEnum;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
	/// <summary>
	/// A document that DtsDocsTransfer uploads: its file, category and file type, and the errors the
	/// upload met. Written from that caller, only the members it uses.
	/// </summary>
	public class DTSItem
	{
		public DTSItem(string filepath, DTSCategoryEnum category, string itemTypString)
		{
			Filepath = filepath;
			Category = category;
			ItemTypString = itemTypString;
		}

		public string Filepath { get; }

		/// <summary>The file name without its folder, as the portal stores it.</summary>
		public string Name => Path.GetFileName(Filepath);

		/// <summary>The extension with its dot, in lower case (".xml").</summary>
		public string Extension => Path.GetExtension(Filepath).ToLowerInvariant();

		public DTSCategoryEnum Category { get; }

		/// <summary>The file type sent to the portal as "filetype".</summary>
		public string ItemTypString { get; }

		public List<string> Errors { get; } = new List<string>();
	}
}
