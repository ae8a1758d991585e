using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Belegung der Tantiemezeile
    /// </summary>
    public enum KontoTantieme
    {
        /// <summary>
        /// Unbekannt is the implicit zero, so an unassigned line reads as unknown.
        /// </summary>
        Unbekannt,
        Aufwand,
        Forderung,
        Rueckstellung
    }

    /// <summary>
    /// Zu welchem Personentyp ein Konto gehört.
    /// </summary>
    /// 
    [Serializable()]
    public enum PersKontenTyp
    {
        /// <summary>
        /// No member is zero, so a default value matches neither debtor nor creditor.
        /// </summary>
        Debitor = 1,
        Kreditor = 2,
    }

    /// <summary>
    /// Belegung der Gewinnverteilungskonten
    /// </summary>
    public enum GewinnverteilungskontoArt
    {
        Unbekannt,
        Jahresueberschusskonto,
        Jahresfehlbetragkonto
    }
}
