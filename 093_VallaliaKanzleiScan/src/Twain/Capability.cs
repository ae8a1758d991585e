/*
 * Managed form of the TWAIN capability record that is passed to DataSourceCapability: the
 * capability id, the container type and a global memory handle. The constructors either ask about
 * a capability with no value or build a one-value container in global memory that holds a short or
 * a frame rectangle. The finalizer frees that memory.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using Vallalia.Kanzlei.Scan.Twain.Dials;

namespace Vallalia.Kanzlei.Scan.Twain {
    // http://source.winehq.org/git/wine.git/blob/HEAD:/dlls/twain_32/dsm.c
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal class Capability {

        /// <summary>
        /// Sequential layout with 2-byte packing matches the native record: two 16-bit fields
        /// followed by the handle.
        /// </summary>
        public UInt16 CapabilityType;
        public UInt16 ItemType;
        public IntPtr Handle;

        public Capability(Capabilities cap) {
            CapabilityType = (UInt16)cap;
            // With no container, the query constructor leaves Handle as zero, so the finalizer
            // frees nothing.
            ItemType = 0xffff/*TWON_DONTCARE16*/;
        }

        public Capability(Capabilities cap, ItemTypes type, Int16 sval) {
            CapabilityType = (UInt16)cap;
            ItemType = 0x0005/*TWON_ONEVALUE*/;
            // A 6-byte block holds a 16-bit item type at offset 0 followed by a 32-bit value at
            // offset 2; the short is widened to 32 bits.
            Handle = UnsafeNativeMethods.GlobalAlloc(0x0042/*GHND*/, 6);
            IntPtr ptr = UnsafeNativeMethods.GlobalLock(Handle);
            Marshal.WriteInt16(ptr,0,(Int16)type);
            Marshal.WriteInt32(ptr,2,sval);
            UnsafeNativeMethods.GlobalUnlock(Handle);
        }

        public Capability(RectangleF frame) { 
            this.CapabilityType = (UInt16)Capabilities.Frames;
            this.ItemType = 0x0005/*TWON_ONEVALUE*/;
            this.Handle = UnsafeNativeMethods.GlobalAlloc(0x0042/*GHND*/, 22);
            IntPtr ptr = UnsafeNativeMethods.GlobalLock(this.Handle);

            Marshal.WriteInt16(ptr, 0, (Int16)ItemTypes.Frame);

            // Left, Top, Right and Bottom go in that order at offsets 2, 6, 10 and 14. Each is
            // split by TW_FIX32 into a 16-bit whole part and a 16-bit fraction.
            TW_FIX32 fix = TW_FIX32.FromFloat(frame.Left);
            Marshal.WriteInt16(ptr, 2, fix.Whole);
            Marshal.WriteInt16(ptr, 4, (short)fix.Frac);

            fix = TW_FIX32.FromFloat(frame.Top);
            Marshal.WriteInt16(ptr, 6, fix.Whole);
            Marshal.WriteInt16(ptr, 8, (short)fix.Frac);

            fix = TW_FIX32.FromFloat(frame.Right);
            Marshal.WriteInt16(ptr, 10, fix.Whole);
            Marshal.WriteInt16(ptr, 12, (short)fix.Frac);

            fix = TW_FIX32.FromFloat(frame.Bottom);
            Marshal.WriteInt16(ptr, 14, fix.Whole);
            Marshal.WriteInt16(ptr, 16, (short)fix.Frac);

            UnsafeNativeMethods.GlobalUnlock(this.Handle);
        }

        /// <summary>
        /// Frees the global block only if a value constructor allocated one.
        /// </summary>
        ~Capability() {
            if (this.Handle != IntPtr.Zero) UnsafeNativeMethods.GlobalFree(this.Handle);
        }

    }
}
