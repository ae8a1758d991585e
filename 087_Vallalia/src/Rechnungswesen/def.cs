/*
 * Shared Rechnungswesen declarations. ErfassungsTypen and the IComBilanzErgebnis result interface
 * are exposed to COM, and BalanceIndexColumnType is a combinable set of index column flags.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Unbekannt is zero, so an unset value reads as unknown.
    /// </summary>
    [ComVisible(true)]
    public enum ErfassungsTypen
    {
        Unbekannt = 0,
        Handelsbilanz = 1,
        Steuerbilanz = 2,
        Fibu = 3
    }

    /// <summary>
    /// Each member is its own bit, so members combine. For example, Ueberweisungspfad | Selektion
    /// is 0x9, and None (0) means no column at all.
    /// </summary>
    [Flags]
    public enum BalanceIndexColumnType
    {
        None = 0x0,
        [Description("Überweisungspfad")]
        Ueberweisungspfad = 0x1,
        [Description("Lastschriftpfad")]
        Lastschriftpfad = 0x2,
        [Description("KAM Bankverbindung")]
        KamBankverbindung = 0x4,
        [Description("Selektion")]
        Selektion = 0x8
    }

    /// <summary>
    /// Dual COM interface with a fixed Guid and DispIds 1 to 27. Late-bound callers address members
    /// by DispId and early-bound callers by member order, so changing the Guid, the DispIds or the
    /// order breaks existing COM clients.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("1B30E11E-2D7A-4ABB-A49C-7C96828E9740")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IComBilanzErgebnis
    {
        /// <summary>
        /// A decimal marshalled as COM Currency is a 64-bit integer scaled by 10,000, so it carries
        /// at most four decimal places, and a value outside that range cannot be converted.
        /// </summary>
        [DispId(1)]
        decimal SbAfa { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(2)]
        decimal SbSAfa { [return: MarshalAs(UnmanagedType.Currency)] get; }

        [DispId(3)]
        decimal SbAutoUmb { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(4)]
        decimal SbLatenteSteuern { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(5)]
        decimal SbIAB { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(6)]
        decimal SbGSt { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(7)]
        decimal SbSolmeRex { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(8)]
        decimal SbErgebnis { [return: MarshalAs(UnmanagedType.Currency)] get; }
        /// <summary>
        /// This double carries no Currency scaling, so it can hold more than four decimals but not
        /// exact decimal values.
        /// </summary>
        [DispId(9)]
        double SbErgebnisVerteilt { get; }

        [DispId(10)]
        decimal HbAfa { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(11)]
        decimal HbSAfa { [return: MarshalAs(UnmanagedType.Currency)] get; }

        [DispId(12)]
        decimal HbAutoUmb { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(13)]
        decimal HbLatenteSteuern { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(14)]
        decimal HbIAB { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(15)]
        decimal HbGSt { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(16)]
        decimal HbSolmeRex { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(17)]
        decimal HbErgebnis { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(18)]
        decimal HbErgebnisVerteilt { [return: MarshalAs(UnmanagedType.Currency)] get; }

        /// <summary>
        /// Reserve amounts follow the Sb and Hb groups at DispIds 19 to 24, with USt and UStVA at
        /// 25 and 26.
        /// </summary>
        [DispId(19)]
        decimal RueckstellungSolmeRex { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(20)]
        decimal RueckstellungGSt { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(21)]
        decimal RueckstellungSolmeRexSolz { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(22)]
        decimal RueckstellungSolmeRexTantiemen { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(23)]
        decimal RueckstellungSolmeRexFordVj { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(24)]
        decimal RueckstellungSolmeRexSolzFordVj { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(25)]
        decimal USt { [return: MarshalAs(UnmanagedType.Currency)] get; }
        [DispId(26)]
        decimal UStVA { [return: MarshalAs(UnmanagedType.Currency)] get; }

        /// <summary>
        /// Besides the double SbErgebnisVerteilt, this is the only member returned without Currency marshalling.
        /// </summary>
        [DispId(27)]
        bool AbschlussCheckStatus { get; }
    }
}
