/*
 * Represents one cash-book entry as a dual COM interface whose members all have getters only, so
 * COM callers can read an entry but not change it.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    [ComVisible(true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("5A67D803-BCAB-4259-A0A8-3B6356C1B945")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IComKasseBuchung
    {
        [DispId(1)]
        int Mandant { get; }

        [DispId(2)]
        string Kassenkonto { get; }

        [DispId(3)]
        string Gegenkonto { get; }

        [DispId(4)]
        int Kostenstelle { get; }

        [DispId(5)]
        int Steuerschluessel { get; }

        [DispId(6)]
        DateTime Datum { get; }

        [DispId(7)]
        string Beleg { get; }

        /// <summary>
        /// Betrag is marshalled as COM CURRENCY, so it carries at most four decimal places.
        /// </summary>
        [DispId(8)]
        decimal Betrag { [return: MarshalAs(UnmanagedType.Currency)] get; }

        /// <summary>
        /// Einnahme is a separate boolean flag that sits beside the amount.
        /// </summary>
        [DispId(9)]
        bool Einnahme { get; }

        [DispId(10)]
        string Buchungstext { get; }

        [DispId(11)]
        string OposBeleg { get; }        

        /// <summary>
        /// Id is a string rather than a number, unlike Mandant, Kostenstelle and Kostentraeger.
        /// </summary>
        [DispId(12)]
        string Id { get; }
        
        [DispId(13)]
        string UStId { get; }
        
        [DispId(14)]
        int Kostentraeger { get; }
        
    }
}
