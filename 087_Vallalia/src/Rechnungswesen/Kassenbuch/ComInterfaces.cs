using System;
using System.Runtime.InteropServices;
using Vallalia.Data;
using DrariRia;
using Vallalia.STOS;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    /// <summary>Interface zu Kasse für COM-Interop.</summary>
    [ComVisible(true)]
    [Guid("737FFDA0-404E-4D09-B731-7A8F83442CE0")]
    public interface IComKasse
    {
        /// <summary>Mandant.</summary>
        Int32 Mandant { get; }
        /// <summary>Kassenkonto.</summary>
        string Kassenkonto { get; }
        /// <summary>Durchlaufendes Konto.</summary>
        string KontoDurchlaufendePosten { get; }
    }

    /// <summary>Interface zu Kassenbuchung für COM-Interop.</summary>
    [ComVisible(true)]
    [Guid("C366E3CD-847C-4f9e-A324-4AADCE4D857A")]
    public interface IComKasseBuchung
    {
        /// <summary>Mandant.</summary>
        Int32 Mandant { get; }
        /// <summary>Kassenkonto.</summary>
        string Kassenkonto { get; }
        /// <summary>Gegenkonto.</summary>
        string Gegenkonto { get; }
        /// <summary>Kostenstelle.</summary>
        Int32 Kostenstelle { get; }
        /// <summary>Steuerschlüssel.</summary>
        Int32 Steuerschluessel { get; }
        /// <summary>Datum.</summary>
        DateTime Datum { get; }
        /// <summary>Beleg.</summary>
        string Beleg { get; }
        /// <summary>Betrag.</summary>
        decimal Betrag { [return: MarshalAs(UnmanagedType.Currency)] get; }
        /// <summary>Einnahme.</summary>
        bool Einnahme { get; }
        /// <summary>Buchungstext.</summary>
        string Buchungstext { get; }
        /// <summary>Opos-Beleg.</summary>
        string OposBeleg { get; }
        /// <summary>Id.</summary>
        string Id { get; }
        /// <summary>Ust-Id.</summary>
        string UStId { get; }
        /// <summary>Kostenträger.</summary>
        Int32 Kostentraeger { get; }
    }

    /// <summary>Interface für Management für Kasse.</summary>
    [ComVisible(true)]
    [Guid("DC1A023C-3429-4662-BB64-EE409B1DDAF3")]
    public interface IComKasseManagement
    {
        /// <summary>Kasse laden.</summary>
        /// <param name="laufwerk">Laufwerk.</param>
        /// <param name="mandant">Mandant.</param>
        /// <param name="von">Startdatum.</param>
        /// <param name="bis">Stichtag.</param>
        /// <returns>Array mit Kassen.</returns>
        IComKasse[] LoadKassen(string laufwerk, int mandant, DateTime von, DateTime bis);
        /// <summary>Kassenbuchungen laden.</summary>
        /// <param name="laufwerk">Laufwerk.</param>
        /// <param name="mandant">Mandant.</param>
        /// <param name="kassenkonto">Kassenkonto.</param>
        /// <param name="von">Startdatum.</param>
        /// <param name="bis">Stichtag.</param>
        /// <returns>Array mit Kassenbuchungen.</returns>
        IComKasseBuchung[] LoadKasseBuchungen(string laufwerk, int mandant, string kassenkonto, DateTime von, DateTime bis);
        /// <summary>Markiert die Kassenbuchungen als exportiert.</summary>
        /// <param name="laufwerk">Laufwerk.</param>
        /// <param name="kasseBuchungIds">Liste der Ids der zu markierenden Kassenbuchungen.</param>
        void SetKasseBuchungenExportiert(string laufwerk, string[] kasseBuchungIds);
        /// <summary>Markiert die Kassenbuchung als exportiert.</summary>
        /// <param name="laufwerk">Laufwerk.</param>
        /// <param name="kasseBuchungId">Id der zu markierenden Kassenbuchung.</param>
        void SetKasseBuchungenExportiertEinzel(string laufwerk, string kasseBuchungId);
    }
}
