/*
 * Forwards the Closed notification of the __VorgSchnell interface to m_ClosedDelegate and also
 * holds an int, m_dwCookie, that code holding the helper may set.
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
  public sealed class __VorgSchnell_SinkHelper : __VorgSchnell {
    
    public __VorgSchnell_ClosedEventHandler m_ClosedDelegate;
    
    public int m_dwCookie;

    /// <summary>
    /// With a null delegate the call returns at once; with a handler set, the handler runs on the
    /// caller's thread and any exception it throws propagates out of Closed.
    /// </summary>
    public void Closed() {
      if ((m_ClosedDelegate != null)) {
        m_ClosedDelegate();
      }
      ;
    }

    internal __VorgSchnell_SinkHelper() {
      m_dwCookie = 0;
      m_ClosedDelegate = null;
    }
  }
}
