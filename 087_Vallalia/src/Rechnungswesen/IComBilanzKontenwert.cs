/*
 * Describes one account row for COM callers. The row holds an account number, a type, a name and
 * several amounts named in Soll/Haben pairs plus EB. Every decimal is marshalled as COM CURRENCY,
 * a scaled 64-bit integer with four decimal places.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Vallalia.Rechnungswesen
{
    [ComVisible(true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("110710D3-CFE6-44CB-A006-5E0991C3D580")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IComBilanzKontenwert
    {
        [DispId(1)]
        int KontoNummer { get; set; }

        /// <summary>
        /// Typ is a 16-bit short, so COM sees it as a 2-byte integer, unlike the 32-bit
        /// KontoNummer.
        /// </summary>
        [DispId(2)]
        short Typ { get; set; }

        [DispId(3)]
        decimal JvzSoll { [return: MarshalAs(UnmanagedType.Currency)] get; [param: MarshalAs(UnmanagedType.Currency)] set; }

        [DispId(4)]
        decimal JvzHaben { [return: MarshalAs(UnmanagedType.Currency)] get; [param: MarshalAs(UnmanagedType.Currency)] set; }

        [DispId(5)]
        decimal UmbSoll { [return: MarshalAs(UnmanagedType.Currency)] get; [param: MarshalAs(UnmanagedType.Currency)] set; }

        [DispId(6)]
        decimal UmbHaben { [return: MarshalAs(UnmanagedType.Currency)] get; [param: MarshalAs(UnmanagedType.Currency)] set; }

        [DispId(7)]
        decimal EB { [return: MarshalAs(UnmanagedType.Currency)] get; [param: MarshalAs(UnmanagedType.Currency)] set; }

        [DispId(8)]
        string KontoBezeichnung { get; set; }

        /// <summary>
        /// Saldo has only a getter, so COM callers can read it but never set it through this
        /// interface.
        /// </summary>
        [DispId(9)]
        decimal Saldo { [return: MarshalAs(UnmanagedType.Currency)] get; }
    }
}
