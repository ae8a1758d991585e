/*
 * Describes a program outside the built-in collection: setting FullFileName swaps the base default
 * image for the file's own icon when the file exists. The overrides report it as always available,
 * needing no Mandant and creating no Gegenstandswert.
 */
using System.Drawing;
using System.IO;
using Vallalia.Common;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Beschreibt einen Auftrag, der keinem Programm der ZR/eFA-Kollektion entspricht, der aber
    /// trotzdem aufgenommen werden soll.
    /// </summary>
    public class CustomAuftragProgramm : AuftragProgrammBase
    {
        private string fullFileName;
        private string parameter;

        #region public properties
        public string FullFileName
        {
            get { return this.fullFileName; }
            set
            {
                // Assigning the same path again skips the file check and icon lookup.
                if (value != this.fullFileName)
                {
                    this.fullFileName = value;
                    // A missing file still stores the path but keeps the previous Image, initially
                    // the base constructor's application icon.
                    if ( File.Exists (this.fullFileName))
                    {
                        Bitmap icon = Vallalia.Common.Win32.GetFileIcon (this.fullFileName, false);
                        // A null icon also keeps the current image.
                        if ( icon != null )
                            this.Image = icon;
                    }
                }
            }
        }

        public string Parameter
        {
            get {
                return this.parameter;
            }
            set {
                this.parameter = value;
            }
        }
		
		#endregion
        #region implementation of base class virtuals
        public override bool Available
        {
            get { return true; }
        }

        public override bool NeedsMandant
        {
            get { return false; }
        }

        public override bool CreatesGegenstandswert
        {
            get { return false; }
        }
        #endregion
    }
}
