/*
 * Passes the Closed notification of the __CLStarter interface on to m_ClosedDelegate and does
 * nothing while that field is null, which is its state right after the internal constructor runs.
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
  public sealed class __CLStarter_SinkHelper : __CLStarter {
    
    /// <summary>
    /// Assigning with = replaces any earlier handler, while += combines handlers so that Closed
    /// calls each of them in turn.
    /// </summary>
    public __CLStarter_ClosedEventHandler m_ClosedDelegate;
    
    public int m_dwCookie;

    public void Closed() {
      if ((m_ClosedDelegate != null)) {
        m_ClosedDelegate();
      }
      ;
    }

    internal __CLStarter_SinkHelper() {
      m_dwCookie = 0;
      m_ClosedDelegate = null;
    }
  }
}
