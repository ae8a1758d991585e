using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;
using Vallalia.Data;
using Vallalia.Messaging;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Finds the processes of persons and clients and files documents in them (tables <c>prozess</c>, <c>prozdok</c>).
    /// </summary>
    public class ProzessManager : ManagerBase<Prozess>
    {
        public ProzessManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ProzessManager(ManagerPool pool)
            : base(pool)
        {
        }

        public ProzessManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>The (not deleted) process of the person, the oldest where there are several; null if none.</summary>
        public Prozess FindPersonProzess(long personId)
        {
            return LoadWhere("personid = @personid", personId).Values.OrderBy(p => p.Id).FirstOrDefault();
        }

        /// <summary>The (not deleted) process of the client, the oldest where there are several; null if none.</summary>
        public Prozess FindMandantProzess(long mandantId)
        {
            return LoadWhere("mandantid = @mandantid", mandantId).Values.OrderBy(p => p.Id).FirstOrDefault();
        }

        /// <summary>
        /// Files the document in the process: it goes into the process's document pool (no position), under
        /// the document's file name and description. Returns the new entries.
        /// </summary>
        /// <remarks>
        /// The evaluation type, fiscal year and key date would pick the positions of the process the
        /// document also belongs to; no position model of the processes is loaded here, so they are not used.
        /// </remarks>
        public List<ProzDok> AddDokumentZuordnungen(Dokument dokument, Prozess prozess, ProzAuswertungstyp auswertungstyp, Wirtschaftsjahr wj, DateTime stichtag)
        {
            if (dokument == null) throw new ArgumentNullException(nameof(dokument));
            if (prozess == null) throw new ArgumentNullException(nameof(prozess));

            ProzDok prozDok = new ProzDok();
            prozDok.ProzessGuid = prozess.ProzessGuid;
            prozDok.PositionGuid = Guid.Empty;
            prozDok.DokumentGuid = dokument.DokumentGuid;
            prozDok.Dateiname = dokument.Dateiname;
            prozDok.Bezeichnung = dokument.Dateibezeichnung;
            prozDok.LastChanges = DateTime.Now;
            prozDok.Dokument = dokument;
            GetManager<ProzDokManager>().InsertNew(prozDok);
            return new List<ProzDok> { prozDok };
        }

        /// <summary>Tells the clients of the drive that documents were filed in processes.</summary>
        public static void BroadcastProzessDokumentCreatedMessage(string laufwerk, List<ProzDok> prozDoks)
        {
            if (prozDoks == null || prozDoks.Count == 0)
                return;
            MessageBroadcaster.BroadcastMessage(laufwerk, new ProzessDokumentCreatedMessage(prozDoks.Select(d => d.ProzessGuid).Distinct().ToArray(), prozDoks.Select(d => d.Id).ToArray()));
        }
    }
}
