/*
 * Stores AfA log entries with their attached files and loads them back by client, by log document
 * or by source file. Saving turns the log file, and the source file if it exists on disk, into
 * documents, writes the entry and removes the local log file. The static overloads only supply a
 * manager from a new or a given ManagerPool. Loading builds SQL from the base class's standard
 * field and from lists and fills each object between BeginInit and EndInit.
 */
using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;
using Vallalia.Kanzlei;
using Vallalia.Data;
using System.Data.Common;

namespace Vallalia.Anlag.Lib
{
    public class AfaAfaLogManager : AfaLogManager
    {
        #region Constructors
        public AfaAfaLogManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaAfaLogManager(ManagerPool pool)
            : base(pool)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Both documents are attached to the entry before InsertNew, and the local log file is
        /// deleted only after the insert returns. A missing source file is skipped, leaving the
        /// entry's QuellDatei as it was.
        /// </summary>
        public void SaveLog(string logPath, string quellDatei, AfaLog log)
        {
            DokumentManager dokMan = GetManager<DokumentManager>();
            AfaLogManager logMan = GetManager<AfaLogManager>();

            //AfaDok          
            log.AfaDok = (DokBase)dokMan.CreateDokument(logPath, DateTime.Now, default(DokumentHerkunft));

            //Quelldatei
            if (System.IO.File.Exists(quellDatei))
                log.QuellDatei = (DokBase)dokMan.CreateDokument(quellDatei, DateTime.Now, default(DokumentHerkunft));

            //Log in DB schreiben
            logMan.InsertNew(log);

            //AfaDok aus lokaler Datei löschen             
            System.IO.File.Delete(logPath);
        }

        public static void SaveLog(string laufwerk, string logPath, string quellDatei, AfaLog log)
        {
            // The pool exists only for this one save and is disposed afterwards, even when the
            // save throws.
            using (ManagerPool pool = new ManagerPool(laufwerk))
            {
                SaveLog(pool, logPath, quellDatei, log);
            }
        }

        public static void SaveLog(ManagerPool pool, string logPath, string quellDatei, AfaLog log)
        {
            // Takes the manager from the given pool, so callers that already hold a pool reuse it
            // instead of opening another.
            AfaAfaLogManager afaManager = pool.GetManager<AfaAfaLogManager>();
            afaManager.SaveLog(logPath, quellDatei, log);
        }

        /// <summary>
        /// alle Logs des Mandanten laden.
        /// </summary>
        /// <param name="mandantId">die Mandanten-ID</param>
        /// <param name="includeDeleted">gelöschte Logs auch laden</param>
        /// <param name="loadDokumente">Logs und Quelldateien auch laden (langsamer)</param>
        /// <returns>Liste der Logs</returns>
        public List<AfaAfaLog> LoadMandantenAfaLogs<T>(long mandantId, bool includeDeleted, bool loadDokumente)
        {
            // Copying into a list runs the deferred query to the end, which disposes its reader
            // before any documents are loaded; the entries are created as AfaAfaLog.
            var logs = new List<AfaAfaLog>(LoadMandantenAfaLogs<AfaAfaLog>(mandantId, includeDeleted));

            if (loadDokumente)
            {
                foreach (AfaAfaLog log in logs)
                {
                    // Done per entry, so loading documents adds two loads for every log.
                    LoadAfaDok(log, true);
                    LoadQuellDatei(log, true);
                }
            }

            return logs;
        }

        /// <summary>
        /// alle Logs des Mandanten laden
        /// </summary>
        /// <typeparam name="T">Typ der zu ladenden Logs</typeparam>
        /// <param name="mandantId">die Mandanten-ID</param>
        /// <param name="includeDeleted">gelöschte Logs auch laden</param>
        /// <returns></returns>
        private IEnumerable<T> LoadMandantenAfaLogs<T>(long mandantId, bool includeDeleted)
            where T : AfaAfaLog, new()
        {
            //zu holende Spalten
            string sqlcmd = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE mandantid = " + mandantId;

            //soll gelöschter Logs auch zurückgegeben werden? durch einen Parameter einstellbar
            if (!includeDeleted)
                sqlcmd = sqlcmd + " AND geloescht = false";
            
            // None of this runs until the caller starts enumerating; the reader then stays open
            // across yields and is disposed when enumeration ends or the enumerator is disposed.
            DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, System.Data.CommandBehavior.SingleResult, sqlcmd);

            using (reader)
            {
                while (reader.Read())
                {
                    // Created through the new() constraint, which runs AfaAfaLog's parameterless
                    // constructor.
                    T log = new T();
                    ((System.ComponentModel.ISupportInitialize)(log)).BeginInit();
                    LoadFromReader(reader, log);
                    ((System.ComponentModel.ISupportInitialize)(log)).EndInit();
                    yield return log;
                }
            }
        }

        /// <summary>
        /// Returns null when no row matches; if several rows match, each replaces the previous one
        /// and the last row read is returned. The result is a plain AfaLog, not an AfaAfaLog.
        /// </summary>
        public AfaLog LoadAfaLogFromAfaDok(long afadokid)
        {
            AfaLog log = null;

            string sqlcmd = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE afadokid = " + afadokid;

            DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, System.Data.CommandBehavior.SingleResult, sqlcmd);

            using (reader)
            {
                while (reader.Read())
                {
                    log = new AfaLog();
                    ((System.ComponentModel.ISupportInitialize)(log)).BeginInit();
                    LoadFromReader(reader, log);
                    ((System.ComponentModel.ISupportInitialize)(log)).EndInit();
                }
            }

            return log;
        }

        /// <summary>
        /// Same lookup as LoadAfaLogFromAfaDok, filtered on the source-file id instead.
        /// </summary>
        public AfaLog LoadAfaLogFromQuellDatei(long quellDateiId)
        {
            AfaLog log = null;

            string sqlcmd = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE quelldateiid = " + quellDateiId;

            DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, System.Data.CommandBehavior.SingleResult, sqlcmd);

            using (reader)
            {
                while (reader.Read())
                {
                    log = new AfaLog();
                    ((System.ComponentModel.ISupportInitialize)(log)).BeginInit();
                    LoadFromReader(reader, log);
                    ((System.ComponentModel.ISupportInitialize)(log)).EndInit();
                }
            }

            return log;
        }

        #endregion
    }
}
