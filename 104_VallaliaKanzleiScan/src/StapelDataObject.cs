/*
 * A serializable holder for an array of file paths, creatable only inside the assembly. It rejects
 * null but keeps the caller's array itself, so later changes to that array show through Files.
 */
using System;

namespace Vallalia.Kanzlei.Scan
{
    [Serializable()]
    public class StapelDataObject
    {

        public string[] Files
        {
            get { return files; }
        }

        private string[] files;

        internal StapelDataObject(string[] files)
        {
         
            if (files == null)
            {
                throw new ArgumentNullException("files");
            }
            this.files = files;
        }
    }
    
}
