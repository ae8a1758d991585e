/*
 * Declares a COM privilege collection that answers a right check with a RightMask and can be
 * walked with foreach.
 */
namespace Vallalia.Security.Interop
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [TypeLibType((short) 0x10d0), Guid("23793DF6-FBAA-4644-A2AC-0FDB548D6389"), ComImport]
    public interface _PrivilegeCollection : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030001)]
        RightMask CheckRight([In] int RightID, [Optional, In] int BereichNr, [Optional, In] int MandantNummer);
        /// <summary>
        /// DispId -4 is DISPID_NEWENUM. The custom marshaler wraps the enumerator returned by the
        /// COM object as a .NET IEnumerator, and new hides IEnumerable.GetEnumerator with this
        /// marshaled version.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4), TypeLibFunc((short) 0x40)][return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }
}
