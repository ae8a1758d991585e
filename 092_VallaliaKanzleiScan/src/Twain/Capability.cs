using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Permissions;
using Vallalia.Kanzlei.Scan.Twain.Dials;

namespace Vallalia.Kanzlei.Scan.Twain { 


/// <summary>
/// Structure and Unmanaged memory wrapper for a TWAIN capability
/// </summary>
internal sealed class Capability  : CriticalFinalizerObject, IDisposable {
    /// <summary>
    /// TW_CAPABILITY structure.
    /// Used when getting and setting capabilities of the data source.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal class TW_CAPABILITY {
        /// <summary>
        /// The capability to retrieve/set
        /// </summary>
        public readonly Capabilities CapabilityType;
        /// <summary>
        /// One of the TWON_CONTAINER values.
        /// If the handle is not-NULL, it points to a container, otherwise
        /// it should be ignored.
        /// </summary>
        public readonly ContainerType ContainerType;
        /// <summary>
        /// Handle to a container to get/set values from/to. The structure of this container
        /// is defined by the ContainerType.
        /// </summary>
        public IntPtr ContainerHandle;

        public TW_CAPABILITY(Capabilities cap, ContainerType containerType) {

            CapabilityType = cap;
            ContainerType = containerType;
        }
    }

    internal readonly TW_CAPABILITY TwainCap;

    private TwainMemManager memManager;

    /// <summary>
    /// The finalizer frees the container memory if Dispose was never called.
    /// </summary>
    ~Capability(){
        Dispose(false);
    }

    private Capability(TwainMemManager memManager, Capabilities cap, ContainerType type) {
        // A memory manager is required because it both allocates and frees the container.
        this.memManager = memManager ?? throw new ArgumentNullException("memManager");
        TwainCap = new TW_CAPABILITY(cap, type);
    }

    /// <summary>
    /// No container is allocated here; the handle stays zero, which suits a query of the
    /// capability.
    /// </summary>
    public Capability(TwainMemManager memManager, Capabilities cap) : this(memManager, cap, ContainerType.DontCare) {

    }

    /// <summary>
    /// Initializes a new instance of the Capability class using a Container Type of CONTAINER_ONEVALUE
    /// </summary>
    /// <param name="memManager"></param>
    /// <param name="cap"></param>
    /// <param name="value"></param>
    public Capability(TwainMemManager memManager, Capabilities cap, bool value) : this(memManager, cap, ContainerType.OneValue) {

        var container = new TW_ONEVALUE(value);

        // The container is allocated with the TWAIN memory manager and must be locked while the
        // structure is written; unlocking in finally keeps it from staying locked if writing
        // fails.
        TwainCap.ContainerHandle = memManager.AllocMem( Marshal.SizeOf( typeof(TW_ONEVALUE) ) );
        var ptr = memManager.LockMem(TwainCap.ContainerHandle);
        try {
            Marshal.StructureToPtr(container, ptr, false);
        }
        finally{
            memManager.UnlockMem(TwainCap.ContainerHandle);
        }
    }
    

    /// <summary>
    /// Constructs a new instance with a CONTAINER_ONEVALUE (TW_ONEVALUE) container based on the given short
    /// </summary>
    /// <param name="memManager"></param>
    /// <param name="cap"></param>
    /// <param name="value"></param>
    public Capability(TwainMemManager memManager, Capabilities cap, ushort value) : this(memManager, cap, ContainerType.OneValue) {
        
        var container = new TW_ONEVALUE( value);

        this.TwainCap.ContainerHandle = memManager.AllocMem( Marshal.SizeOf( typeof(TW_ONEVALUE) ) );
        var ptr = memManager.LockMem(TwainCap.ContainerHandle);
        try {
            Marshal.StructureToPtr(container, ptr, false);
        }
        finally{
            memManager.UnlockMem(TwainCap.ContainerHandle);
        }
    }

    /// <summary>
    /// Constructs a new instance with a CONTAINER_ONEVALUE (TW_ONEVALUE) container based on the given float
    /// </summary>
    /// <param name="memManager"></param>
    /// <param name="cap"></param>
    /// <param name="value"></param>
    public Capability(TwainMemManager memManager, Capabilities cap, float value) : this(memManager, cap, ContainerType.OneValue) {


        var container = new TW_ONEVALUE( value );

        this.TwainCap.ContainerHandle = memManager.AllocMem( Marshal.SizeOf( typeof(TW_ONEVALUE) ) );
        var ptr = memManager.LockMem(TwainCap.ContainerHandle);
        try {
            Marshal.StructureToPtr(container, ptr, false);
        }
        finally{
            memManager.UnlockMem(TwainCap.ContainerHandle);
        }

    }

    /// <summary>
    /// Constructs a new instance with a CONTAINER_ ONEVALUE container
    /// </summary>
    public Capability(TwainMemManager memManager, System.Drawing.RectangleF frame) : this(memManager, Capabilities.Frames, ContainerType.OneValue) {


        // The frame is placed in a one-value container.
        var container = new TW_FRAME( frame );

        TwainCap.ContainerHandle = memManager.AllocMem( Marshal.SizeOf(typeof( TW_FRAME )) );
        var ptr = memManager.LockMem(TwainCap.ContainerHandle);
        try {
            Marshal.StructureToPtr(container, ptr, false);
        }
        finally{
            memManager.UnlockMem(TwainCap.ContainerHandle);
        }
    }

    public ContainerType ContainerType => TwainCap.ContainerType;

    internal IntPtr ContainerHandle => TwainCap.ContainerHandle;

    private void Dispose( bool disposing ) {
        // After Dispose(true) the manager is null, so a second call does nothing.
        if (memManager == null)return;

        if( TwainCap.ContainerHandle != IntPtr.Zero ) {
            memManager.FreeMem( TwainCap.ContainerHandle);
            TwainCap.ContainerHandle = IntPtr.Zero;
        }

        // The manager is cleared only on an explicit Dispose; from the finalizer, only the memory
        // is freed.
        if (disposing) memManager = null;
    }
    // IDisposable
    void IDisposable.Dispose() {
        this.Dispose( true );
        GC.SuppressFinalize( this );
    }
}
}
