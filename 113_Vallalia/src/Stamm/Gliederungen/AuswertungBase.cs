using System;
using System.Collections.Generic;
using System.Diagnostics;
using Vallalia.Data;

namespace Vallalia.Stamm.Gliederungen
{
    /// <summary>
    /// Header of a stored evaluation (a row of AuswertungBezeichnung) as AuswertungManager reads
    /// and writes it. The balance sheet and the BWA carry their own positions.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Nummer} {Bezeichnung}")]
    public class AuswertungBase
    {
        /// <summary>Number of the evaluation (column Auswertung).</summary>
        [CLSCompliant(false)]
        public uint Nummer { get; internal set; }

        public string Bezeichnung { get; set; }

        /// <summary>Number of the evaluation's chart of accounts.</summary>
        [CLSCompliant(false)]
        public uint Kontenplan { get; set; }

        /// <summary>Account check code (0 = none, 1 to 3 = every account must be assigned).</summary>
        [CLSCompliant(false)]
        public uint Kontenpruefung { get; set; }

        /// <summary>ID of the capital line, 0 for none.</summary>
        [CLSCompliant(false)]
        public uint GZKapital { get; set; }

        /// <summary>ID of the annual deficit line, 0 for none.</summary>
        [CLSCompliant(false)]
        public uint GZJahresfehlbetrag { get; set; }

        /// <summary>ID of the annual surplus line, 0 for none.</summary>
        [CLSCompliant(false)]
        public uint GZJahresueberschuss { get; set; }

        public AbschlussArt AbschlussArt { get; internal set; }

        public bool SolmerexStandard { get; internal set; }

        public bool BilMoG { get; internal set; }

        /// <summary>Number of the corresponding outline, 0 for none.</summary>
        [CLSCompliant(false)]
        public uint KorrespGliederung { get; internal set; }

        /// <summary>True when the evaluation was read from a client database.</summary>
        public bool IsMandantAuswertung { get; internal set; }

        [CLSCompliant(false)]
        public uint Mandantennummer { get; internal set; }

        /// <summary>The client's closing type; set only when the evaluation was loaded with its client.</summary>
        public MandantAbschluss? Mandantabschluss { get; internal set; }

        /// <summary>
        /// Checks that every ledger account of the client is assigned to at least one position.
        /// </summary>
        /// <returns>True when all are assigned; otherwise nichtZugeordnet lists the others.</returns>
        internal bool PruefenKontenzuordnung<T>(IEnumerable<T> positionen, VallaliaDbConnection conMand, Mandant mandant, out List<ulong> nichtZugeordnet) where T : PositionBase
        {
            if (mandant == null)
                throw new ArgumentNullException("mandant");

            nichtZugeordnet = new List<ulong>();
            // guess: code 0 means no check (AccessGliederungImportManager maps it to none)
            if (this.Kontenpruefung == 0)
                return true;

            Konten sachkonten = mandant.Rechnungswesen.SachkontenGeladen || conMand == null
                ? mandant.Rechnungswesen.Sachkonten
                : KontenManager.GetKontenMandant(Vallalia.Config.Winmenue.ZentralesLaufwerk, conMand, mandant.Nummer);

            foreach (Konto konto in sachkonten)
            {
                bool found = false;
                foreach (T pos in positionen)
                {
                    if (pos.Konten != null && pos.Konten.ExistKonto(konto.Nummer))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    nichtZugeordnet.Add(konto.Nummer);
            }
            return nichtZugeordnet.Count == 0;
        }
    }
}
