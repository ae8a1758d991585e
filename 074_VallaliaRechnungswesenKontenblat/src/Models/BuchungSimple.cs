using System.Linq;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// One hit of the search over all bookings: the booking with the fiscal year it belongs to; its account and
    /// counter account are looked up in that year when asked for (opening the account on a double click).
    /// </summary>
    internal sealed class BuchungSimple
    {
        private readonly KontoblattModel _kontoblatt;
        private KontoNode _konto;
        private KontoNode _gegenKonto;

        public BuchungSimple(KontoblattModel kontoblatt, WirtschaftsJahr wirtschaftsJahr, BuchungBilanzBase buchung)
        {
            _kontoblatt = kontoblatt;
            WirtschaftsJahr = wirtschaftsJahr;
            Buchung = buchung;
        }

        [PublicAPI]
        public BuchungBilanzBase Buchung { get; }

        public long Id => Buchung.Id;

        public WirtschaftsJahr WirtschaftsJahr { get; }

        public KontoNode Konto => _konto ?? (_konto = Node(Buchung.KontoId));

        public KontoNode GegenKonto => _gegenKonto ?? (_gegenKonto = Node(Buchung.GKontoId));

        /// <summary>
        /// The account's node in the booking's year; null without an account or year.
        /// </summary>
        private KontoNode Node(long kontoId)
        {
            if (kontoId == 0 || WirtschaftsJahr == null)
            {
                return null;
            }
            var konto = _kontoblatt.DataModel.Konto(WirtschaftsJahr.Wirtschaftsjahr, kontoId);
            return konto != null && WirtschaftsJahr.EnsureNodeLoaded(konto)
                ? WirtschaftsJahr.ChildNodes.OfType<KontoNode>().FirstOrDefault(k => k.Id == kontoId)
                : null;
        }
    }
}
