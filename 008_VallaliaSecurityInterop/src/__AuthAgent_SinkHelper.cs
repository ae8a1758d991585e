/*
 * Receives the agent's LoggedInUserChanged callback through __AuthAgent and forwards it to one
 * managed delegate. Both public fields start cleared, and only code in this assembly can construct
 * the sink.
 */
namespace Vallalia.Security.Interop {
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(((short)(16)))]
    public sealed class __AuthAgent_SinkHelper : __AuthAgent {
        
        // Event-Handler
        public __AuthAgent_LoggedInUserChangedEventHandler m_LoggedInUserChangedDelegate;
        
        // Felder
        public int m_dwCookie;
        
        internal __AuthAgent_SinkHelper() {
            m_dwCookie = 0;
            m_LoggedInUserChangedDelegate = null;
        }
        
        // Methoden
        public void LoggedInUserChanged() {
            // Without an attached handler the callback is dropped instead of throwing
            // NullReferenceException.
            if ((m_LoggedInUserChangedDelegate != null)) {
                m_LoggedInUserChangedDelegate();
                return;
            }
        }
    }

}
