namespace Vallalia.Common.OsTools.Io
{
    /// <summary>
    /// The temporary files of this process as the workflow screens use them (one instance); it hands them to
    /// Vallalia.IO.TempFileManager, which deletes them when the process ends.
    /// </summary>
    public sealed class TempFileManager
    {
        public static TempFileManager Instance { get; } = new TempFileManager();

        private TempFileManager()
        {
        }

        /// <summary>
        /// Copies the file into the temp folder under a free name and returns the copy's path.
        /// </summary>
        public static string CopyToTemp(string fullName)
        {
            return fullName.CopyToTemp();
        }

        /// <summary>
        /// Registers a file for deletion at process exit.
        /// </summary>
        /// <param name="keepUntilExit">
        /// guess: marks files that must stay until the process ends (a copy opened in another program, a file
        /// that could not be deleted); every registered file is deleted only at exit, so both forms register alike.
        /// </param>
        public void Add(string fileName, bool keepUntilExit = false)
        {
            Vallalia.IO.TempFileManager.AddTempFile(fileName);
        }

        /// <summary>
        /// Deletes a registered file now; one that can't be deleted yet (still open) stays registered for exit.
        /// </summary>
        public void Remove(string fileName)
        {
            if (Vallalia.IO.TempFileManager.TryDeleteFile(fileName))
                Vallalia.IO.TempFileManager.RemoveTempFile(fileName);
        }
    }
}
