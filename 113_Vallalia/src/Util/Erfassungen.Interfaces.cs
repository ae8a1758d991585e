/*
 * Declares the contracts for Erfassung, Opos and Konto objects twice over. One set is hidden from
 * COM and uses unsigned integer types; the other is made of dual COM interfaces that use Int32
 * instead and pass every decimal as COM CURRENCY. IKonto sits on top: GetErfassungen and GetOpos
 * return the collections for a dtVon/dtBis range, IOpose holds IOposBeleg entries, and each
 * IOposBeleg holds IOpos entries. The Com types mirror that chain. Every collection reports its
 * size through a Count() method, not a property.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;

namespace Vallalia.Util
{
	#region CS
	/// <summary>
	/// CLSCompliant(false) declares that the members use UInt32 and UInt64, which lie outside the
	/// CLS. ComVisible(false) keeps the interface out of COM exports even though it carries a Guid.
	/// </summary>
	[System.Runtime.InteropServices.Guid("A662542D-5EDD-4080-8FA3-5F5EDDB32EF2")]
    [ComVisible(false)]
    [CLSCompliant(false)]
	public interface IErfassung
    {
        #region Properties
        VallaliaErfType Art { get; set;}
        String Belegnummer { get; set; }
        String Belegnummer2 { get; set; }
        VallaliaErfBereich Bereich { get; set; }
        decimal BetragHaben { get; set; }
        decimal BetragSoll { get; set; }
        DateTime Datum { get; set; }
        /// <summary>
        /// Gegenkonto is decimal here and in IErfassungCom, where it crosses as CURRENCY, so its
        /// integer part must stay within ±922,337,203,685,477.
        /// </summary>
        decimal Gegenkonto { get; set; }
        /// <summary>
        /// UInt32 reaches 4,294,967,295, but IErfassungCom.Nummer is Int32 and ends at
        /// 2,147,483,647, so larger numbers have no COM form. Steuerschluessel and Zeitraumsnummer
        /// pair up the same way.
        /// </summary>
        UInt32 Nummer { get; set; }
        UInt32 Steuerschluessel { get; set; }
        decimal Steuerprozent { get; set; }
        string Text { get; set; }
        UInt32 Zeitraumsnummer { get; set; }
        VallaliaKontenArt Gegenkontenart { get; set; }
        UInt64 Kostenstelle { get; set; }
        UInt64 Kostentraeger { get; set; }
        bool HasAnlagen { get; set; }
        String AbstimmKzKommentar { get; set; }
        String KorrekturKommentar { get; set; }
        String TextBausteinSuchname { get; set; }
        UInt32 AbstimmNr { get; set; }
        UInt64 KorrHerkunft { get; set; }
        string KorrPCName { get; set; }
        string KorrSBName { get; set; }
        DateTime KorrDatum { get; set; }
        UInt32 MaxKorrZaehler { get; set; }
        Int32 OposZaehler { get; set; }
        Int32 BlattnummerKontodruck { get; set; }
        bool StBExport { get; set; }
        UInt32 AbstimmungZrOriginal { get; set; }
        DateTime Datum2 { get; set; }
        VallaliaSollHaben KzSollHaben { get; set; }
        UInt64 MandantMUeB { get; set; }
        decimal Menge { get; set; }
        decimal BetragNf { get; set; }
        UInt64 KontoNrSteuerNf { get; set; }
        UInt32 KzBrutto { get; set; }
        Int32 KzHerkunft { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Dual interface: clients can call through IDispatch or bind early to the vtable, so member
    /// order and Guid must stay fixed once clients are compiled against them. It exposes 12 of the
    /// 38 IErfassung properties.
    /// </summary>
    [Guid("C07E6529-0EB5-4abe-9689-0F05FEA70F52")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IErfassungCom
    {
        #region Properties
        VallaliaErfType Art { get; set; }
        string Belegnummer { get; set; }
        VallaliaErfBereich Bereich { get; set; }
        /// <summary>
        /// MarshalAs sits on both accessors so that reads and writes both convert between decimal
        /// and CURRENCY. CURRENCY is a 64-bit integer scaled by 10,000 that holds four decimal
        /// places, so 12.34 travels as 123400.
        /// </summary>
        Decimal BetragHaben { [return: MarshalAs(UnmanagedType.Currency)] get; [param: MarshalAs(UnmanagedType.Currency)] set; }
        Decimal BetragSoll { [return: MarshalAs(UnmanagedType.Currency)] get; [param: MarshalAs(UnmanagedType.Currency)] set; }
        DateTime Datum { get; set; }
        decimal Gegenkonto { [return: MarshalAs(UnmanagedType.Currency)] get; [param: MarshalAs(UnmanagedType.Currency)] set; }
        Int32 Nummer { get; set; }
        Int32 Steuerschluessel { get; set; }
        decimal Steuerprozent { [return: MarshalAs(UnmanagedType.Currency)] get; [param: MarshalAs(UnmanagedType.Currency)] set; }
        string Text { get; set; }
        Int32 Zeitraumsnummer { get; set; }
        #endregion Properties
    }

	/// <summary>
	/// Keyed by ErfIdx: Item and Remove take that key, and GetErfassung returns a Dictionary with
	/// the same key type. GetEnumerator is non-generic, so foreach yields object values that are
	/// cast to the loop variable's type at run time.
	/// </summary>
	[Guid("40D58B58-529C-45a5-803A-487D4EEA6D32")]
    [ComVisible(false)]
    [CLSCompliant(false)]
	public interface IErfassungen
	{
        IEnumerator GetEnumerator();
        Int32 Count();
        void Add(IErfassung item);
        void Remove(ErfIdx key);
        IErfassung Item(ErfIdx key);
        Dictionary<ErfIdx,IErfassung> GetErfassung(UInt32 Nummer, VallaliaErfBereich erfBereich, UInt32 Zeitraum);
    }

    /// <summary>
    /// COM mirror of the collection: items are IErfassungCom and keys are Int32 instead of ErfIdx.
    /// </summary>
    [Guid("16C83D6A-4B45-4230-8E9D-9F1864F4ADF0")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IErfassungenCom
    {
        IEnumerator GetEnumerator();
        Int32 Count();
        void Add( IErfassungCom item);
        void Remove( Int32 key);
        IErfassungCom Item( Int32 key);
    }
    #endregion


    #region OPOS

    /// <summary>
    /// Mahnzaehler, Skontozaehler, Zaehler, Quelle and Erfassungsnummer are uint here but Int32 in
    /// IOposCom, so values above 2,147,483,647 cannot cross to COM.
    /// </summary>
    [Guid("344E6B11-BEA2-431a-B337-599A4D90A786")]
    [ComVisible(false)]
    [CLSCompliant(false)]
    public interface IOpos
    {
        string Belegnummer { get; set; } 
        decimal BetragHaben { get; set; } 
        decimal BetragSoll { get; set; } 
        DateTime Datum { get; set; } 
        uint Erfassungsnummer { get; set; } 
        DateTime Faellig { get; set; } 
        decimal Gegenkonto { get; set; } 
        bool KzSkonto { get; set; } 
        uint Mahnzaehler { get; set; } 
        decimal MaxSkontoBetrag { get; set; } 
        uint Quelle { get; set; } 
        uint Skontozaehler { get; set; } 
        DateTime SkontoZiel { get; set; } 
        uint Zaehler { get; set; } 
    }

    /// <summary>
    /// Entries are keyed by uint here and by Int32 in IOposBelegCom. Ausgeglichen, Saldo and
    /// Belegnummer have getters only.
    /// </summary>
    [ComVisible(false)]
    [CLSCompliant(false)]
    [Guid("425D08FA-3B1E-4cff-9C4D-A1EA55D2E360")]
    public interface IOposBeleg
    {
        System.Collections.IEnumerator GetEnumarator();
        Int32 Count();
        IOpos Item(uint key);
        void Remove(uint key);
        void Add(IOpos item);
        Boolean Ausgeglichen { get; }
        decimal Saldo { get; }
        String Belegnummer { get; }
    }

    /// <summary>
    /// Keyed by string on both sides, unlike every other collection in this file. Entries are
    /// IOposBeleg here, or IOposBelegCom in IOposeCom.
    /// </summary>
    [ComVisible(false)]
    [CLSCompliant(false)]
    [Guid("1B10773B-5D14-4488-BBE2-28DC49193B97")]
    public interface IOpose
    {
        System.Collections.IEnumerator GetEnumerator();
        Int32 Count();
        void Add(IOposBeleg item);
        IOposBeleg Item(string key);
        void Remove(string key);
    }
  
    [Guid("9B5EEED2-33FD-4767-8429-FAE1DE381461")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IOposBelegCom
    {
        System.Collections.IEnumerator GetEnumarator();
        Int32 Count();
        IOposCom Item(Int32 key);
        void Remove(Int32 key);
        void Add(IOposCom item);
        Boolean Ausgeglichen { get; }
        decimal Saldo { [return: MarshalAs(UnmanagedType.Currency)] get; }
        String Belegnummer { get; }
    }

    [Guid("E2F026F3-D2C1-46a9-995E-D442C33003E4")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IOposCom
    {
        string Belegnummer { get; set; }
        decimal BetragHaben { [return: MarshalAs(UnmanagedType.Currency)] get; [param: MarshalAs(UnmanagedType.Currency)] set; }
        decimal BetragSoll { [return: MarshalAs(UnmanagedType.Currency)] get; [param: MarshalAs(UnmanagedType.Currency)] set; }
        DateTime Datum { get; set; }
        Int32 Erfassungsnummer { get; set; }
        DateTime Faellig { get; set; }
        decimal Gegenkonto { [return: MarshalAs(UnmanagedType.Currency)] get; [param: MarshalAs(UnmanagedType.Currency)] set; }
        Boolean KzSkonto { get; set; }
        Int32 Mahnzaehler { get; set; }
        decimal MaxSkontoBetrag { [return: MarshalAs(UnmanagedType.Currency)] get; [param: MarshalAs(UnmanagedType.Currency)] set; }
        Int32 Quelle { get; set; }
        Int32 Skontozaehler { get; set; }
        DateTime SkontoZiel { get; set; }
        Int32 Zaehler { get; set; }
    }

    [Guid("CCA24584-4289-46be-8512-CF2C70F6A8F8")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IOposeCom
    {
        System.Collections.IEnumerator GetEnumerator();
        Int32 Count();
        void Add(IOposBelegCom item);
        IOposBelegCom Item(string key);
        void Remove(string key);
    }

    #endregion

    #region Konten

    /// <summary>
    /// Only SteuerBereich can be set here, while IKontoCom has a setter on every property. Balances
    /// come from GetSaldo, its overload with an int werteFelder, GetSollSaldo and GetHabenSaldo;
    /// IKontoCom offers only the three-argument GetSaldo.
    /// </summary>
    [Guid("507E1EE0-CF50-4a0a-A189-44A03C481796")]
    [ComVisible(false)]
    [CLSCompliant(false)]
    public interface IKonto
    {
        /// <summary>
        /// ulong reaches 18,446,744,073,709,551,615, but IKontoCom.Nummer and the IKontenCom keys
        /// are CURRENCY, whose integer range ends at 922,337,203,685,477. Larger account numbers
        /// cannot be passed to COM.
        /// </summary>
        ulong Nummer { get; }
        VallaliaKontenArt Art { get; }
        String BezeichnungBilanz { get; }
        String BezeichnungFibu { get; }
        String FremdbezeichnungBilanz { get; }
        String FremdbezeichnungFibu { get; }
        VallaliaKontenTyp Typ { get; }
        bool IstSammelkonto();
        IErfassungen GetErfassungen(DateTime dtVon, DateTime dtBis);
        IOpose GetOpos(DateTime dtVon, DateTime dtBis);
        decimal GetSaldo(VallaliaErfBereich bereich, DateTime dtVon, DateTime dtBis);
        decimal GetSaldo(VallaliaErfBereich bereich, int werteFelder, DateTime dtVon, DateTime dtBis);
        decimal GetSollSaldo(VallaliaErfBereich bereich, DateTime dtVon, DateTime dtBis);
        decimal GetHabenSaldo(VallaliaErfBereich bereich, DateTime dtVon, DateTime dtBis);
        Steuerbereich SteuerBereich { get; set; }
    }

    [Guid("B307CCFD-D868-4a14-84FE-8F4CE91CA89D")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IKontoCom
    {
        decimal Nummer { [return: MarshalAs(UnmanagedType.Currency)] get; [param: MarshalAs(UnmanagedType.Currency)] set; }
        VallaliaKontenArt Art { get; set; }
        String BezeichnungBilanz { get; set; }
        String BezeichnungFibu { get; set; }
        String FremdbezeichnungBilanz { get; set; }
        String FremdBezeichnungFibu { get; set; }
        VallaliaKontenTyp Typ { get; set; }
        bool IstSammelkonto();
        IErfassungenCom GetErfassungen(DateTime dtVon, DateTime dtBis);
        IOposeCom GetOpos(DateTime dtVon, DateTime dtBis);
        [return: MarshalAs(UnmanagedType.Currency)]
        decimal GetSaldo(VallaliaErfBereich bereich, DateTime dtVon, DateTime dtBis);
    }

    /// <summary>
    /// Item and Remove take a ulong KontoNr, the type of IKonto.Nummer; IKontenCom takes a CURRENCY
    /// decimal instead.
    /// </summary>
    [Guid("266A0CF4-6315-490f-B4AB-3AF6F4F9FB1F")]
    [ComVisible(false)]
    [CLSCompliant(false)]
    public interface IKonten
    {
        IEnumerator GetEnumerator();
        Int32 Count();
        void Add( IKonto konto);
        IKonto Item( ulong KontoNr);
        void Remove( ulong KontoNr);
    }

    [Guid("C82C1C6E-1D0F-4c5f-99FB-7C665D3259AF")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IKontenCom
    {
        IEnumerator GetEnumerator();
        Int32 Count();
        void Add(IKontoCom konto);
        IKontoCom Item([MarshalAs(UnmanagedType.Currency)] decimal KontoNr);
        void Remove([MarshalAs(UnmanagedType.Currency)]decimal KontoNr);
    }

    #endregion
}
