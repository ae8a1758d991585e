using System;
using System.Collections.Generic;
using Vallalia.Stamm;
using Vallalia.Stamm.Gliederungen;
using Vallalia.Data;

namespace Vallalia.Fibu.Berechnung
{
    /// <summary>Klasse zum Erstellen einer <see cref="BwaInterface"/> Instanz (wie der BilanzInterfaceManager für Bilanzen).</summary>
    public sealed class BwaInterfaceManager : IDisposable
    {
        /// <summary>
        /// Erstellt eine Instanz des <see cref="BwaInterfaceManager"/>.
        /// </summary>
        /// <param name="vallaliaLw">Name des Vallalia Basis Verzeichnisses.</param>
        /// <param name="connectionPool">Optionaler Verbindungspool. Falls NULL angegeben wird, wird ein eigener erstellt.</param>
        public BwaInterfaceManager(string vallaliaLw, VallaliaConnectionPool connectionPool)
        {
            if (string.IsNullOrEmpty(vallaliaLw)) throw new ArgumentNullException("vallaliaLw");
            this.vallaliaLw = vallaliaLw;

            // A pool passed in is never disposed here.
            this.connectionPool = connectionPool;
            if (this.connectionPool == null)
            {
                this.connectionPool = new VallaliaConnectionPool(vallaliaLw);
                ownConnectionPool = true;
            }
        }

        /// <summary>Lädt die gewünschte BWA-Schnittstelle.</summary>
        /// <param name="mandantNr">Mandantennummer.</param>
        /// <param name="gliederung">Nummer der gewünschten BWA-Gliederung.</param>
        /// <returns>Die Schnittstelle. NULL falls die Gliederung nicht gefunden wurde.</returns>
        public BwaInterface LoadBwaInterface(uint mandantNr, uint gliederung)
        {
            if (mandantNr == 0) throw new ArgumentException("Keinen Mandanten angegeben.");
            if (gliederung == 0) throw new ArgumentException("Keine Gliederung angegeben.");

            var key = Tuple.Create(mandantNr, gliederung);
            BwaInterface bi;
            if (interfaces.TryGetValue(key, out bi))
                return bi;

            // A failed load is cached as null too.
            AuswertungBWA auswertung = LoadAuswertung(mandantNr, gliederung);
            if (auswertung != null)
                bi = new BwaInterface(vallaliaLw, mandantNr, auswertung);
            interfaces.Add(key, bi);
            return bi;
        }

        /// <summary>Lädt die gewünschte BWA-Auswertung.</summary>
        /// <param name="mandantNr">Mandantennummer.</param>
        /// <param name="gliederung">Nummer der gewünschten BWA-Gliederung.</param>
        /// <returns>Die BWA-Auswertung. NULL falls keine gefunden wurde.</returns>
        public AuswertungBWA LoadAuswertung(uint mandantNr, uint gliederung)
        {
            if (mandantNr == 0) throw new ArgumentException("Keinen Mandanten angegeben.");
            if (gliederung == 0) throw new ArgumentException("Keine Gliederung angegeben.");

            var key = Tuple.Create(mandantNr, gliederung);
            AuswertungBWA bwa;
            if (auswertungen.TryGetValue(key, out bwa))
                return bwa;

            Mandant mand = MandantenManager.LoadMandant<Mandant>(connectionPool.GetOrg(0), mandantNr);
            if (mand != null)
            {
                // The positions resolve their accounts from the client's ledger accounts.
                VallaliaDbConnection connMand = connectionPool.GetMand(mandantNr);
                MandantenManager.LoadSachkonten(vallaliaLw, connMand, connectionPool.GetOrg(0), connectionPool.GetRew(), mand);
                bwa = AuswertungManager.GetBWAAuswertung(connMand, mand, gliederung);
            }
            auswertungen.Add(key, bwa);
            return bwa;
        }

        /// <summary>Gibt alle verwendeten Ressourcen frei.</summary>
        public void Dispose()
        {
            foreach (BwaInterface bi in interfaces.Values)
            {
                if (bi != null)
                    bi.Dispose();
            }
            interfaces.Clear();
            auswertungen.Clear();

            if (ownConnectionPool && connectionPool != null)
                connectionPool.Dispose();
            connectionPool = null;
        }

        private readonly string vallaliaLw;
        private VallaliaConnectionPool connectionPool;
        private readonly bool ownConnectionPool;
        private readonly Dictionary<Tuple<uint, uint>, BwaInterface> interfaces = new Dictionary<Tuple<uint, uint>, BwaInterface>();
        private readonly Dictionary<Tuple<uint, uint>, AuswertungBWA> auswertungen = new Dictionary<Tuple<uint, uint>, AuswertungBWA>();
    }
}
