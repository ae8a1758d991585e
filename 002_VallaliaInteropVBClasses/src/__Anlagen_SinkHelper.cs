#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sink advised at the component's connection point; each event calls the delegate of the subscription.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class __Anlagen_SinkHelper : __Anlagen
    {
        public __Anlagen_ClosedEventHandler m_ClosedDelegate;

        public int m_dwCookie;

        public void Closed()
        {
            if (m_ClosedDelegate != null)
            {
                m_ClosedDelegate();
            }
        }

        internal __Anlagen_SinkHelper()
        {
            m_dwCookie = 0;
            m_ClosedDelegate = null;
        }
    }
}
