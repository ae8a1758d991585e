/*
 * Turns a call to Closed on the __Fibu interface into a call of the delegate held in
 * m_ClosedDelegate, so a handler set on the helper runs whenever the interface method is invoked.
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
  public sealed class __Fibu_SinkHelper : __Fibu {
    
    public __Fibu_ClosedEventHandler m_ClosedDelegate;
    
    public int m_dwCookie;

    public void Closed() {
      if ((m_ClosedDelegate != null)) {
        m_ClosedDelegate();
      }
      ;
    }

    /// <summary>
    /// Starts with no handler and a cookie of 0; because the constructor is internal, only code in
    /// this assembly can create one.
    /// </summary>
    internal __Fibu_SinkHelper() {
      m_dwCookie = 0;
      m_ClosedDelegate = null;
    }
  }
}
