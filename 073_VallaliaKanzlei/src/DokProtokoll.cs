using System;
using Vallalia.ApplicationServices;
using System.Collections.Generic;
using Vallalia.Kanzlei;
using Vallalia.DALC;
using Vallalia.BusinessObjects;
using System.Diagnostics;

namespace Vallalia.Kanzlei {
    /// <summary>
    /// Stellt Informationen zu einem Eitrag aus dem <see cref="Vallalia.Kanzlei.DokProtokoll">Dokumentenprotokoll</see> bereit.
    /// </summary>
    [DebuggerDisplay( "Kto: {Konto}, Beleg: {Belegnummer}, Art: {Art}, Status: {Status}" )]
    [Serializable]
    public sealed class DokProtokoll {
        /// <summary>
        /// Erstellt einen neuen <see cref="DokProtokoll"/>-Eintrag.
        /// </summary>
        internal DokProtokoll( UInt32 mandant, Int32 id, ProtokollArt art, Guid stapel, DateTime bearbeitetAm, String bearbeitetVon, ProtokollStatus status,
            String bild, Int32 zeitraum, Int32 buchungsart, IEnumerable<Int32> erfassungsnummern,
            Int32 konto, DateTime belegdatum, String belegnummer, Boolean stapelGeloescht, Int32 idAnhang ) {
                this.mandant = mandant;
                this.id = id;
                this.art = art;
                this.stapel = stapel;
                this.bearbeitetAm = bearbeitetAm;
                this.bearbeitetVon = bearbeitetVon;
                this.status = status;
                this.bild = bild;
                this.zeitraum = zeitraum;
                this.buchungsart = buchungsart;
                // The copy is exposed unchanged through Erfassungsnummern, so callers can still
                // modify it even though the field is readonly.
                this.erfassungsnummern = new List<Int32>( erfassungsnummern );
                this.konto = konto;
                this.belegdatum = belegdatum;
                this.belegnummer = belegnummer;
                this.stapelGeloescht = stapelGeloescht;
                this.idAnhang = idAnhang;
        }

        private readonly UInt32 mandant;
        /// <summary>
        /// Gibt den Mandanten zurück.
        /// </summary>
        [CLSCompliant( false )]
        public UInt32 Mandant {
            get { return mandant; }
        }

        /// <summary>
        /// Gibt die Id zurück.
        /// </summary>
        private readonly Int32 id;
        /// <summary>
        /// Gibt die Id zurück.
        /// </summary>
        public Int32 Id {
            get { return id; }
        }

        /// <summary>
        /// Gibt die Art des Dokumentenprotokolls zurück.
        /// </summary>
        [Serializable]
        public enum ProtokollArt {
            /// <summary>
            /// Ein DTS-Protokolleintrag.
            /// </summary>
            DTS,
            /// <summary>
            /// Ein manueller Scan-Eintrag.
            /// </summary>
            ManuelleVerarbeitung,
            /// <summary>
            /// Ein Eintrag aus einem externen Verzeichnis.
            /// </summary>
            ScanVerzeichnis,
            /// <summary>
            /// Spar-/Festgeldbuch
            /// </summary>
            Sparbucher,
            /// <summary>
            /// Ausgangs-/Eingangsrechnung
            /// </summary>
            BelegmasterRechnung,
            /// <summary>
            /// Kostenbeleg
            /// </summary>
            BelegmasterKostenbeleg
        }

        private readonly ProtokollArt art;
        /// <summary>
        /// Gibt die Art des Dokumentenprotokolls zurück.
        /// </summary>
        public ProtokollArt Art {
            get { return art; }
        }

        private readonly Guid stapel;
        /// <summary>
        /// Gibt die StapelId des gescannten Dokuments zurück.
        /// </summary>
        public Guid Stapel {
            get { return stapel; }
        }

        private readonly DateTime bearbeitetAm;
        /// <summary>
        /// Gibt das Bearbeitungsdatum der Dokuments zurück.
        /// </summary>
        public DateTime BearbeitetAm {
            get { return bearbeitetAm; }
        }

        private readonly String bearbeitetVon;
        /// <summary>
        /// Gibt den Namen des Bearbeiters zurück.
        /// </summary>
        public String BearbeitetVon {
            get { return bearbeitetVon; }
        }

        /// <summary>
        /// Gibt den Status der Dokuments im Dokumentenprotokoll zurück.
        /// </summary>
        [Serializable]
        public enum ProtokollStatus {
            /// <summary>
            /// Unbearbeitet
            /// </summary>
            Unbearbeitet,
            /// <summary>
            /// Verbucht
            /// </summary>
            Verbucht,
            /// <summary>
            /// InfoSystem: Gelöscht
            /// BelegMaster: Gelöscht
            /// </summary>
            Geloescht,
            /// <summary>
            /// InfoSystem: Postbuch
            /// </summary>
            Postbuch,
            /// <summary>
            /// InfoSystem: Kostenbeleg
            /// </summary>
            Kostenbeleg,
            /// <summary>
            /// InfoSystem: Rechnung / Manuell
            /// </summary>
            Manuell,
            /// <summary>
            /// Aufgeteilt
            /// </summary>
            Aufgeteilt,
        }

        private readonly ProtokollStatus status;
        /// <summary>
        /// Gibt den Status der Dokuments im Dokumentenprotokoll zurück.
        /// </summary>
        public ProtokollStatus Status {
            get { return status; }
        }

        private readonly String bild;
        /// <summary>
        /// Der Dateiname des gescannten Dokuments.
        /// </summary>
        public String Bild {
            get { return bild; }
        }

        private readonly Int32 zeitraum;
        /// <summary>
        /// Gibt den Erfassungszeitraum zurück in der die Verbuchung stattgefunden hat.
        /// </summary>
        public Int32 Zeitraum {
            get { return zeitraum; }
        }

        private readonly Int32 buchungsart;
        /// <summary>
        /// Gibt die Buchungsart zurück.
        /// </summary>
        public Int32 Buchungsart {
            get { return buchungsart; }
        }

        private readonly List<Int32> erfassungsnummern;
        /// <summary>
        /// Gibt die Erfassungsnummern zurück.
        /// </summary>
        public List<Int32> Erfassungsnummern {
            get { return erfassungsnummern; }
        }

        private readonly Int32 konto;
        public Int32 Konto {
            get { return konto; }
        }

        private readonly DateTime belegdatum;
        public DateTime Belegdatum {
            get { return belegdatum; }
        }

        private readonly String belegnummer;
        /// <summary>
        /// Gibt die Belegnummer zurück.
        /// </summary>
        public String Belegnummer {
            get { return belegnummer; }
        }

        private readonly Boolean stapelGeloescht;
        public Boolean StapelGeloescht {
            get { return stapelGeloescht; }
        }

        private readonly Int32 idAnhang;
        public Int32 IdAnhang {
            get { return idAnhang; }
        }
    }
}
