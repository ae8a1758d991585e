using System;

namespace Vallalia.Steuern.EUeR
{
    /// <summary>
    /// Aufzählung Status
    /// </summary>
    [Serializable]
    public enum EUeRMandantStatusEnum : Byte
    {
        /// <summary>
        /// The success value is 0, so an unset status reads as EStMandantGefunden; every other
        /// value is an error case.
        /// </summary>
        EStMandantGefunden = 0,
        KeineZuordnung = 1, // keine Verknüpfung in der Mandantenklasse
        OhneEStMandant = 2, // Es ist ein Arbeitsmandant zugeordnet, aber der Ziel EST OL-Mandant ist nicht angegeben
        UngueltigeZuordnung = 3, // Definition eines EStMandanten ist falsch.
        KeinFibuMandant = 4 // Es ist kein Fibu-Mandant zugeordnet, aber Check aktiviert
    }
}
