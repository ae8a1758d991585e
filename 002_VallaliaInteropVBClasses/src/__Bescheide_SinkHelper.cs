/*
 * Relays the ListClosed notification of the __Bescheide interface to m_ListClosedDelegate, its
 * only handler slot; the internal constructor limits creation to this assembly and starts the slot
 * as null and the cookie at 0.
 */
namespace Vallalia.Interop.VBClasses {
  using System.Windows.Forms;
  using System.Runtime.InteropServices;
  using System.Runtime.InteropServices.ComTypes;
  using Microsoft.VisualBasic;
  using Microsoft.VisualBasic.CompilerServices;
  #pragma warning disable 0108

  /// <summary>
  /// FHidden hides the type in type-library browsers, and ClassInterfaceType.None means COM sees
  /// only the implemented interface, not a generated class interface.
  /// </summary>
  [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
  [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
  public sealed class __Bescheide_SinkHelper : __Bescheide {
    
    public __Bescheide_ListClosedEventHandler m_ListClosedDelegate;
    
    public int m_dwCookie;

    public void ListClosed() {
      if ((m_ListClosedDelegate != null)) {
        m_ListClosedDelegate();
      }
      ;
    }

    internal __Bescheide_SinkHelper() {
      m_dwCookie = 0;
      m_ListClosedDelegate = null;
    }
  }
}
