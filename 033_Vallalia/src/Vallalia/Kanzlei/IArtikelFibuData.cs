/*
 * Accounting settings of an item, mostly grouped in triples: a long id, the resolved object and a
 * nullable number. There are four Sachkonto triples and two Kostenstelle triples, plus two
 * Steuerschluessel pairs that have no number. Through IFirmenbezogen the interface also brings in
 * Id, the owning firm id, IsGlobal and change notification.
 */
using Vallalia.Rechnungswesen;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
    public interface IArtikelFibuData : INotifyPropertyChanged, IFirmenbezogen
    {
        string Nummer { get; set; }
        string Bezeichnung { get; set; }

        /// <summary>
        /// The id is a plain long while the Nr is nullable, so an unset number reads as null rather
        /// than 0.
        /// </summary>
        long ErlKtoId { get; set; }
        Sachkonto ErlKto { get; set; }
        long? ErlKtoNr { get; set; }

        long ErlKto13bId { get; set; }
        Sachkonto ErlKto13b { get; set; }
        long? ErlKtoNr13b { get; set; }

        long ErlKtoAuslandId { get; set; }
        Sachkonto ErlKtoAusland { get; set; }
        long? ErlKtoNrAusland { get; set; }

        long ErlKtoEGId { get; set; }
        Sachkonto ErlKtoEG { get; set; }
        long? ErlKtoNrEG { get; set; }

        long SolmeRexId { get; set; }
        Kostenstelle SolmeRex { get; set; }
        long? SolmeRexNr { get; set; }

        long KTrId { get; set; }
        Kostenstelle KTr { get; set; }
        long? KTrNr { get; set; }

        /// <summary>
        /// The tax keys have only an id and an object, with no nullable number.
        /// </summary>
        long SteuerschluesselId { get; set; }
        Steuerschluessel Steuerschluessel { get; set; }

        long Steuerschluessel13bId { get; set; }
        Steuerschluessel Steuerschluessel13b { get; set; }
    }
}
