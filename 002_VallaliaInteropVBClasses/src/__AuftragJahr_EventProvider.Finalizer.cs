using System;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
    internal sealed partial class __AuftragJahr_EventProvider
    {
        /// <summary>
        /// Unadvises every sink still connected and releases the connection point; Dispose calls it.
        /// </summary>
        private new void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    return;
                }

                try
                {
                    foreach (__AuftragJahr_SinkHelper helper in m_aEventSinkHelpers)
                    {
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    }

                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
                catch (Exception)
                {
                }

                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }
}
