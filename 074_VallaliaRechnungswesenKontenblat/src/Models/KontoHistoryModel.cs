/*
 * Snapshot of an account's identity, taken from a KontoNode together with a booking kind, and
 * exposed through INamedItem.
 */
using Vallalia.Rechnungswesen.Lib;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models {
    internal class KontoHistoryModel : INamedItem {
        [PublicAPI]
        public KontoHistoryModel(KontoNode kontoNode, long buchungsArt) {
            BuchungsArt = buchungsArt;
            WirtschaftsJahr = kontoNode.WirtschaftsJahr;
            Id = kontoNode.Id;
            DisplayNummer = kontoNode.DisplayNummer;
            Nummer = kontoNode.Nummer;
            Name = kontoNode.Name;
            Typ = kontoNode.KontoTyp;
        }
        public KontoTyp Typ { get; protected set; }
        [PublicAPI]
        public virtual long Id { get; protected set; }

        public string DisplayNummer { get; protected set; }

        public long Nummer { get; protected set; }

        public string Name { get; protected set; }

        /// <summary>
        /// Formats the fiscal year's end as dd.MM.yyyy, so WirtschaftsJahr must be set before this
        /// is read.
        /// </summary>
        public virtual string Description => $"per {WirtschaftsJahr.Ende:dd.MM.yyyy}";
        public virtual WirtschaftsJahr WirtschaftsJahr { get; set; }

        public long BuchungsArt { get; protected set; }
    }
}
