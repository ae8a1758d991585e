using System;
using System.ComponentModel;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Zero is invoice, so unset clients pay by invoice.
    /// </summary>
    [Serializable()]
    public enum Zahlungsmethoden : byte
    {
        Rechnung = 0,
        Lastschrift,
        Abbuchung
    }

    [Serializable()]
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum RechnungVersandart
    {
        /// <summary>
        /// Post has no description and is shown by name; zero is unknown.
        /// </summary>
        [Description("unbekannt")]
        Unknown = 0,

        /// <summary>
        /// Rechnungen werden in Druckausgabe mit dem Hauspostdienst verschickt
        /// </summary>
        Post,
        /// <summary>
        /// Rechnungen werden über einen EDBilling Zugang an die EDBilling-Datenbank
        /// eines Rechenzentrums gesendet, von wo aus sie von der Hausbank abgebucht
        /// und an die Mandanten versendet werden
        /// </summary>
        [Description("edbilling")]
        EDBilling,

        /// <summary>
        /// Rechnungen werden lokal gedruckt und als Postausgang in einer Mail an den Mandanten weitergeleitet. 
        /// Der Versand der Mail übernimmt ein lokaler Mail-Dienst (Exchange, Notes, etc.).
        /// </summary>
        [Description("eRechung")]
        ERechnung,

        /// <summary>
        /// Rechnungen werden in die NET-Archiv-Rechnungsverwaltung hochgeladen, von wo aus sie 
        /// automatisch vom NET-Archiv als Postausgang in einer Mail an den Mandanten weitergeleitet 
        /// werden.
        /// </summary>
        [Description("vallalia.e-rechnung")]
        NetArchiv,

        /// <summary>
        /// Geändertes NetArchiv über Mail an e-Archiv
        /// </summary>
        Mail,

        // guess: the electronic and manual kinds offered by 095 EditPersonControl, appended
        Elektronisch,
        ElektronischBrief,
        ElektronischFax,
        ElektronischPoststelle,
        Manuell
    }
    
}
