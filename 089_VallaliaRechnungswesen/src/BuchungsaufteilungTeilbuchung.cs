/*
 * Represents one part booking of a split booking, seeded from the main booking it belongs to. The
 * constructor copies the main booking's classification fields inside a BeginInit/EndInit bracket.
 * The overload then assigns Id and TemporaryGuid in a second bracket. The interface implementation
 * gets paid open items by forwarding to a delegate the caller supplies.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class BuchungsaufteilungTeilbuchung
        :   BuchungBilanz,
            IBuchungBilanzModel,
            IBuchungSearchDate
    {
        /// <summary>
        /// Not serialized, so after deserialization the field is null until it is set again, and
        /// the interface method returns null.
        /// </summary>
        [NonSerialized]
        private Func<long, IEnumerable<(long Belegnummer, BuchungZusatzinfoOpos Opos)>> getPayedOposForKonto;

        public BuchungsaufteilungTeilbuchung(BuchungBilanz hauptbuchung)
            :   base()
        {
            this.BeginInit();
            this.HauptBuchungId = hauptbuchung?.Id ?? throw new ArgumentNullException(nameof(hauptbuchung));
            this.Eingangsbuchung = hauptbuchung;
            this.Initialize(hauptbuchung);
            this.EndInit();
        }

        public BuchungsaufteilungTeilbuchung(BuchungBilanz hauptbuchung, long id, Guid temporaryGuid)
            :   this(hauptbuchung)
        {
            this.BeginInit();

            this.Id = id;
            this.TemporaryGuid = temporaryGuid;

            this.EndInit();
        }

        public BuchungBilanz Eingangsbuchung { get; }

        public Func<long, IEnumerable<(long Belegnummer, BuchungZusatzinfoOpos Opos)>> GetPayedOposForKonto
        {
            get => this.getPayedOposForKonto;
            set => this.getPayedOposForKonto = value;
        }

        /// <summary>
        /// Copies only these fields; amounts, the counter account and Id stay as the base
        /// constructor left them.
        /// </summary>
        private void Initialize(BuchungBilanz hauptbuchung)
        {
            this.MandantId        = hauptbuchung.MandantId;
            this.WirtschaftsjahrId = hauptbuchung.WirtschaftsjahrId;
            this.KontoId          = hauptbuchung.KontoId;
            this.Typ              = hauptbuchung.Typ;
            this.BetragTyp        = hauptbuchung.BetragTyp;
            this.Buchungscode     = hauptbuchung.Buchungscode;
            this.Quelle           = hauptbuchung.Quelle;
            this.SbExport         = hauptbuchung.SbExport;
            this.Ueberleitungsart = hauptbuchung.Ueberleitungsart;
            this.Belegdatum       = hauptbuchung.Belegdatum;
        }

        #region IBuchungBilanzModel
        /// <summary>
        /// Tuple element names differ from the delegate's, but the values pass through unchanged.
        /// </summary>
        IEnumerable<(long BuchungId, BuchungZusatzinfoOpos BuchungZusatzinfoOpos)> IBuchungBilanzModel.GetPayedOposForKonto(long kontoId)
            => this.GetPayedOposForKonto?.Invoke(kontoId);
        /// <summary>
        /// Always null: a part booking offers no unsaved payment plans.
        /// </summary>
        IList<OposZahlungsplan> IBuchungBilanzModel.GetUnsavedOposZahlungsPlaeneForKonto(long kontoId) => null;
        #endregion
    }
}
