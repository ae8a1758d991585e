/*
 * Deletes subfolders of an archive folder on a background thread once they have been recorded for
 * more than a given number of days. The record is a text file "archiv.dat" in the same folder,
 * with one "name;timestamp" line per subfolder. Each run loads the file, adds unseen subfolders
 * stamped with the current time, deletes the expired ones and drops their entries, then rewrites
 * the file. Start launches a run, Join waits for it, and Abort sets the stop flag that the loops
 * check between items before it ends the thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Vallalia.Stapelscan.V2.Models
{
    internal class StackArchivCleaner
    {
        private readonly string _archivPath;
        private readonly int _archivDays;
        private readonly string _archivDatPath;
        /// <summary>
        /// Maps a subfolder name to the time it was first recorded; Start clears it and the worker
        /// refills it from archiv.dat.
        /// </summary>
        private readonly Dictionary<string, DateTime> _archivDatContent;

        private Thread _thread;
        private bool _finished;
        private bool _stopped;

        internal StackArchivCleaner(string archivPath, int archivDays)
        {
            _archivPath = archivPath;
            _archivDays = archivDays;
            _archivDatPath = Path.Combine(archivPath, "archiv.dat");
            _archivDatContent = new Dictionary<string, DateTime>();
        }

        // Public
        public void Start()
        {
            // A second Start while a run is active does nothing; the thread field is cleared when
            // a run completes or is aborted.
            if (_thread != null)
            {
                return;
            }
            // With no archive folder, no thread starts and archiv.dat is not touched.
            if (!Directory.Exists(_archivPath))
            {
                return;
            }
            _archivDatContent.Clear();
            _stopped = false;

            // As a background thread it does not keep the process alive at exit.
            _thread = new Thread(Working) { Priority = ThreadPriority.BelowNormal, IsBackground = true };

            _thread.Start();
        }

        // Private
        private void Working()
        {
            _finished = false;
            if (File.Exists(_archivDatPath))
            {
                try
                {
                    using (var reader = File.OpenText(_archivDatPath))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            // A line with more than one separator splits into more than two parts
                            // and is skipped, as are unparsable timestamps; for duplicate names
                            // the first line wins.
                            var data = line.Split(new string[] { ";" },
                                StringSplitOptions.RemoveEmptyEntries);
                            DateTime dateTime;
                            if (data.Length == 2 &&
                                !_archivDatContent.ContainsKey(data[0]) &&
                                DateTime.TryParse(data[1], out dateTime))
                            {
                                _archivDatContent.Add(data[0], dateTime);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // A read failure is only traced; entries read before it stay loaded and the
                    // run continues.
                    Trace.TraceError(e.ToString());
                }
            }

            // When stopped during loading, nothing is deleted and archiv.dat is not rewritten.
            if (!_stopped)
            {
                // add new directories to dictionary
                foreach (string dir in Directory.GetDirectories(_archivPath))
                {
                    if (_stopped)
                    {
                        break;
                    }
                    var directoryInfo = new DirectoryInfo(dir);
                    if (!_archivDatContent.ContainsKey(directoryInfo.Name))
                    {
                        // A new subfolder's retention period starts at this run, not at its
                        // creation time.
                        _archivDatContent.Add(directoryInfo.Name, DateTime.Now);
                    }
                }

                // delete old directories
                var deleteUid = new List<string>();
                DateTime now = DateTime.Now;
                foreach (var item in _archivDatContent)
                {
                    if (_stopped)
                    {
                        break;
                    }
                    // With _archivDays = 30, an entry recorded 30.5 days ago gives TotalDays 30.5
                    // > 30 and is deleted, while one recorded exactly 30 days ago is kept; an
                    // expired entry whose folder is already gone is simply dropped.
                    if ((now - item.Value).TotalDays > _archivDays)
                    {
                        string dirPath = Path.Combine(_archivPath, item.Key);
                        try
                        {
                            if (Directory.Exists(dirPath))
                            {
                                Directory.Delete(dirPath, true);
                            }
                            deleteUid.Add(item.Key);
                        }
                        catch (Exception e)
                        {
                            // A failed delete keeps the entry, so the next run tries again.
                            Trace.TraceError(e.ToString());
                        }
                    }
                }

                // delete entry in archiv.dat
                foreach (var uid in deleteUid)
                {
                    _archivDatContent.Remove(uid);
                }

                // The file is rewritten on every completed run, even when nothing changed.
                WriteArchivDat();
            }

            _finished = true;
            _thread = null;
        }

        private void WriteArchivDat()
        {
            try
            {
                using (var writer = File.CreateText(_archivDatPath))
                {
                    foreach (var item in _archivDatContent)
                    {
                        // The timestamp uses DateTime's default culture-dependent text form, which
                        // DateTime.TryParse in Working reads back.
                        writer.WriteLine("{0};{1}", item.Key, item.Value);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
            }
        }

        // Get
        public bool IsStopped
        {
            get
            {
                lock (this)
                {
                    return _stopped;
                }
            }
        }
        public bool IsFinished => _finished;
        /// <summary>
        /// True only while a live thread exists that is neither stopped nor finished.
        /// </summary>
        public bool IsRunning => _thread != null && _thread.IsAlive && !_stopped && !_finished;

        public void Join()
        {
            // Copied to a local first because the worker sets _thread to null at the end of its
            // run.
            var thread = _thread;
            if (thread != null && thread.IsAlive)
            {
                thread.Join();
            }
        }

        public void Abort()
        {
            var thread = _thread;
            if (thread == null || !thread.IsAlive)
            {
                return;
            }
            // The flag is set before the abort, so the loops in Working stop at their next check.
            _stopped = true;
            thread.Abort();
            thread.Join();
            _thread = null;
        }
    }
}
