using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO.Pipes;

using C1.C1Zip;
using Vallalia.Framework;
using Vallalia.Framework.Messaging;
using System.Drawing.Imaging;
using Vallalia.DirectCopy.DctCompress;

namespace Vallalia.DirectCopy
{
	/// <summary>
	/// Datei auf einem Remote-Client
	/// </summary>
	[ComVisible(true)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RemoteFile : IRemoteFile
	{
		#region Verwendete Felder
		
		/// <summary>
		/// Neither field is set in this class, so both properties return null unless something
		/// assigns them.
		/// </summary>
		String localfilename;
		String remotefilename;

		#endregion

		#region [Properties]
		/// <summary>
		/// lokaler Dateiname (aus TEMP Verzeichnis)
		/// </summary>
		public String Filename { get { return localfilename; } }

		/// <summary>
		/// Originale Datei-Mane aud dem Client Computer.
		/// </summary>
		public String RemoteFilename { get { return remotefilename; } }
		#endregion
	}

}
