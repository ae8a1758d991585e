#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The Guid is the interface identity COM uses to bind this type, so it must match the COM side
    /// exactly; any change breaks the binding. InterfaceIsIDispatch sends each call through
    /// IDispatch by dispatch ID rather than through a vtable slot.
    /// </summary>
    [ComImport()]
    [Guid("957EEA54-CE97-4F1D-A832-F26DD9E41580")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface __VorgSchnell
    {
        /// <summary>
        /// ComImport interface members have no managed body, which is why InternalCall is set, and
        /// the DispId is the only key that ties this method to the COM member, not its name or
        /// position.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Closed();
    }
    
    /// <summary>
    /// ComVisible(false) keeps the delegate out of anything exported to COM; it matches the
    /// parameterless signature of Closed above.
    /// </summary>
    [ComVisible(false)]
    public delegate void __VorgSchnell_ClosedEventHandler();

    [ComImport()]
    [Guid("548B7829-FE5D-4B2E-ACAB-5EF25389071C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface __PbMain
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Closed();
    }
    
    [ComVisible(false)]
    public delegate void __PbMain_ClosedEventHandler();

    [ComImport()]
    [Guid("E0C51B32-1CD9-4722-9BC7-5B96FC5DB687")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface __MandantenAnlagen
    {
        /// <summary>
        /// Progress has dispatch ID 1 and Status ID 2 here, the reverse of the numbering in
        /// __VorgangAnlagenCreator below, so the two interfaces are not interchangeable even though
        /// their members share names and signatures.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Progress([In()] int Percent);
        
        /// <summary>
        /// Text is marshaled as a BSTR, the COM length-prefixed string type, and In marks it as
        /// passed only from caller to callee.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Status([In()] [MarshalAs(UnmanagedType.BStr)] String Text);
    }
    
    /// <summary>
    /// Percent is passed as a plain 32-bit int; nothing here limits its range.
    /// </summary>
    [ComVisible(false)]
    public delegate void __MandantenAnlagen_ProgressEventHandler([In()] int Percent);
    
    [ComVisible(false)]
    public delegate void __MandantenAnlagen_StatusEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] String Text);

    [ComImport()]
    [Guid("4CF94D24-2A99-4584-971A-C10059826996")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface __CLStarter
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Closed();
    }
    
    [ComVisible(false)]
    public delegate void __CLStarter_ClosedEventHandler();

    [ComImport()]
    [Guid("25B1FCF2-4F83-4B45-B62C-CDDB904C5EC2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface __Rechnung
    {
        /// <summary>
        /// Unlike the single-member interfaces, this one has three parameterless members with
        /// dispatch IDs 1, 2 and 3, and each has its own delegate below.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void MainClosed();
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        void PauschalenClosed();
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(3)]
        void JournalClosed();
    }
    
    [ComVisible(false)]
    public delegate void __Rechnung_MainClosedEventHandler();
    
    [ComVisible(false)]
    public delegate void __Rechnung_PauschalenClosedEventHandler();
    
    [ComVisible(false)]
    public delegate void __Rechnung_JournalClosedEventHandler();

    [ComImport()]
    [Guid("0C6A1E52-3BDB-4F03-883B-93C77D3C104F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface __Vorjahresvergleich
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Closed();
    }
    
    [ComVisible(false)]
    public delegate void __Vorjahresvergleich_ClosedEventHandler();

    [ComImport()]
    [Guid("69FD4AE8-FCE4-487B-A9B0-115AC2669EFA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface __Vorgangsverwaltung
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Closed();
    }
    
    [ComVisible(false)]
    public delegate void __Vorgangsverwaltung_ClosedEventHandler();

    [ComImport()]
    [Guid("C978BAC4-B0FA-4BE4-A9AF-F16197E202B9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface __VorgangAnlagenCreator
    {
        /// <summary>
        /// Status takes dispatch ID 1 and Progress ID 2, so a caller that dispatches by ID must use
        /// these numbers and not the ones from __MandantenAnlagen.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Status([In()] [MarshalAs(UnmanagedType.BStr)] String Text);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Progress([In()] int Percent);
    }
    
    /// <summary>
    /// Mirrors Status above, with the same BSTR marshaling on Text, so a handler receives the text
    /// as a managed string.
    /// </summary>
    [ComVisible(false)]
    public delegate void __VorgangAnlagenCreator_StatusEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] String Text);
    
    [ComVisible(false)]
    public delegate void __VorgangAnlagenCreator_ProgressEventHandler([In()] int Percent);

    [ComImport()]
    [Guid("1422624B-8DED-4F96-B185-E9704CC97771")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface __Serienbrief
    {
        /// <summary>
        /// This is the only member with two parameters; both are In-only booleans, and their order,
        /// Sent before ErrorOccured, is part of the dispatch call and must stay the same.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void TextMailClosed([In()] bool Sent, [In()] bool ErrorOccured);
    }
    
    /// <summary>
    /// The delegate repeats the two booleans in the same order as TextMailClosed, so a handler gets
    /// Sent first and ErrorOccured second.
    /// </summary>
    [ComVisible(false)]
    public delegate void __Serienbrief_TextMailClosedEventHandler([In()] bool Sent, [In()] bool ErrorOccured);

    [ComImport()]
    [Guid("8D5BDE5E-2A02-459E-94F4-41803BF73723")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface __Fibu
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Closed();
    }
    
    [ComVisible(false)]
    public delegate void __Fibu_ClosedEventHandler();

    [ComImport()]
    [Guid("B3580C86-52CC-477D-B041-81FB129A0992")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface __CLDirectStarter
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Closed();
    }
    
    [ComVisible(false)]
    public delegate void __CLDirectStarter_ClosedEventHandler();

    [ComImport()]
    [Guid("742DC8E3-9DD6-4D25-8D32-E880EE865328")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface __Bescheide
    {
        /// <summary>
        /// This member is named ListClosed rather than Closed, so code that looks for a member
        /// called Closed across these interfaces will not find one here.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void ListClosed();
    }
    
    [ComVisible(false)]
    public delegate void __Bescheide_ListClosedEventHandler();

    [ComImport()]
    [Guid("791EE943-3741-4F25-B611-D24A45A845A5")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface __Fristverlaengerungen
    {
        /// <summary>
        /// Same shape as the other single-member interfaces: dispatch ID 1 and no parameters; only
        /// the GUID tells it apart from them.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Closed();
    }
    
    /// <summary>
    /// Like the other delegates, it is hidden from COM and takes no arguments, matching Closed
    /// above.
    /// </summary>
    [ComVisible(false)]
    public delegate void __Fristverlaengerungen_ClosedEventHandler();
}
