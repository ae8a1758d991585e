using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;
using Vallalia.Data;
using Vallalia.Messaging;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Findet die Prozesse von Personen und Mandanten und legt Dokumente in ihnen ab (Tabellen <c>prozess</c>, <c>prozdok</c>).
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

        /// <summary>Der (nicht gelöschte) Prozess der Person, bei mehreren der älteste; null, wenn es keinen gibt.</summary>
        public Prozess FindPersonProzess(long personId)
        {
            return LoadWhere("personid = @personid", personId).Values.OrderBy(p => p.Id).FirstOrDefault();
        }

        /// <summary>Der (nicht gelöschte) Prozess des Mandanten, bei mehreren der älteste; null, wenn es keinen gibt.</summary>
        public Prozess FindMandantProzess(long mandantId)
        {
            return LoadWhere("mandantid = @mandantid", mandantId).Values.OrderBy(p => p.Id).FirstOrDefault();
        }

        /// <summary>
        /// Legt das Dokument im Prozess ab: in dessen Dokumentenpool (ohne Position), unter Dateiname und
        /// Beschreibung des Dokuments. Gibt die neuen Einträge zurück.
        /// </summary>
        /// <remarks>
        /// Auswertungsart, Wirtschaftsjahr und Stichtag würden die Positionen des Prozesses wählen, zu denen das
        /// Dokument auch gehört; ein Positionsmodell der Prozesse wird hier nicht geladen, sie bleiben ungenutzt.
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

        /// <summary>
        /// Ordnet den Vorgang dem Element des Prozesses zu (Tabelle <c>proznotiz</c>).
        /// </summary>
        public ProzNotiz AddVorgangZuordnung(Guid prozessGuid, Guid elementGuid, long notizId)
        {
            var zuordnung = new ProzNotiz { ProzessGuid = prozessGuid, ElementGuid = elementGuid, NotizId = notizId };
            GetManager<ProzNotizManager>().InsertNew(zuordnung);
            return zuordnung;
        }

        /// <summary>Meldet den Clients des Laufwerks, dass Dokumente in Prozessen abgelegt wurden.</summary>
        public static void BroadcastProzessDokumentCreatedMessage(string laufwerk, List<ProzDok> prozDoks)
        {
            if (prozDoks == null || prozDoks.Count == 0)
                return;
            MessageBroadcaster.BroadcastMessage(laufwerk, new ProzessDokumentCreatedMessage(prozDoks.Select(d => d.ProzessGuid).Distinct().ToArray(), prozDoks.Select(d => d.Id).ToArray()));
        }
    }
}
