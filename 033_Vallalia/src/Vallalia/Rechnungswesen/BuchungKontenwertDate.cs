using System;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// A <see cref="BuchungKontenwertDate"/> is the date for 
    /// a <see cref="BuchungBilanzBase"/> decision dependent on <see cref="BuchungBilanzBase.Typ"/>.
    /// </summary>
    [Serializable]
    public sealed class BuchungKontenwertDate
    {
        #region Constructors

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="BuchungKontenwertDate"/>-Klasse.
        /// </summary>
        /// <param name="bb">Ein Buchungsobjekt.</param>
        /// <exception cref="ArgumentNullException"><paramref name="bb" /> ist null.</exception>
        internal BuchungKontenwertDate(BuchungBilanzBase bb)
        {
            if (bb == null)
                throw new ArgumentNullException(nameof(bb));

            // Only Finanzbuchhaltung bookings choose between dates; every other type always uses
            // the Belegdatum and the booking's own WirtschaftsjahrId.
            if (bb.Typ == BuchungBilanzTypen.Finanzbuchhaltung)
            {
                // Leistungsdatum wins when set and carries its own fiscal-year id, which can
                // differ from the booking's WirtschaftsjahrId when the service date falls in
                // another fiscal year.
                if (bb.Leistungsdatum > NullDate.Value)
                {
                    Datum = bb.Leistungsdatum;
                    DatumWirtschaftsjahrId = bb.LeistungsdatumWirtschaftsjahrId;
                }
                else if (bb.Periodendatum > NullDate.Value)
                {
                    Datum = bb.Periodendatum;
                    DatumWirtschaftsjahrId = bb.WirtschaftsjahrId;
                }
                else
                {
                    Datum = bb.Belegdatum;
                    DatumWirtschaftsjahrId = bb.WirtschaftsjahrId;
                }
            }
            else
            {
                Datum = bb.Belegdatum;
                DatumWirtschaftsjahrId = bb.WirtschaftsjahrId;
            }
        }
        #endregion



        #region Öffentliche Eigenschaften

        /// <summary>
        /// Datum, das einem Kontenwert entspricht.
        /// </summary>
        public DateTime Datum { get; }

        /// <summary>
        /// <see cref="ObjectId"/> der <see cref="DrariRia.Wirtschaftsjahr"/>-Entität, zu dem
        /// das Datum gehört (siehe <see cref="Datum"/>).
        /// </summary>
        public long DatumWirtschaftsjahrId { get; }

        #endregion
    }
}
