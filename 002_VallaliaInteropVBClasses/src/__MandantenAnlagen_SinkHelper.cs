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
    public sealed class __MandantenAnlagen_SinkHelper : __MandantenAnlagen
    {
        public __MandantenAnlagen_ProgressEventHandler m_ProgressDelegate;
        public __MandantenAnlagen_StatusEventHandler m_StatusDelegate;

        public int m_dwCookie;

        public void Progress([In()] int Percent)
        {
            if (m_ProgressDelegate != null)
            {
                m_ProgressDelegate(Percent);
            }
        }

        public void Status([In()] [MarshalAs(UnmanagedType.BStr)] String Text)
        {
            if (m_StatusDelegate != null)
            {
                m_StatusDelegate(Text);
            }
        }

        internal __MandantenAnlagen_SinkHelper()
        {
            m_dwCookie = 0;
            m_ProgressDelegate = null;
            m_StatusDelegate = null;
        }
    }
}
