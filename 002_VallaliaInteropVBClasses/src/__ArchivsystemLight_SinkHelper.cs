/*
 * Forwards a no-argument closing notification, received through the __ArchivsystemLight interface,
 * to the delegate stored in m_ClosedDelegate; a new helper has no delegate, so the call does
 * nothing until one is assigned.
 */
namespace Vallalia.Interop.VBClasses {
  using System.Windows.Forms;
  using System.Runtime.InteropServices;
  using System.Runtime.InteropServices.ComTypes;
  using Microsoft.VisualBasic;
  using Microsoft.VisualBasic.CompilerServices;
  
  
  #pragma warning disable 0108

  
  [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
  [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
  public sealed class __ArchivsystemLight_SinkHelper : __ArchivsystemLight {
    
    public __ArchivsystemLight_ClosedEventHandler m_ClosedDelegate;
    
    public int m_dwCookie;

    /// <summary>
    /// The null check makes the call a no-op when no handler is set, and an exception thrown by a
    /// handler reaches the caller.
    /// </summary>
    public void Closed() {
      if ((m_ClosedDelegate != null)) {
        m_ClosedDelegate();
      }
      ;
    }

    internal __ArchivsystemLight_SinkHelper() {
      m_dwCookie = 0;
      m_ClosedDelegate = null;
    }
  }
}
