/*
 * Relays three separate closing notifications of the __Rechnung interface, MainClosed,
 * PauschalenClosed and JournalClosed, each to its own delegate field, so a handler set for one
 * notification never runs for the others.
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
  public sealed class __Rechnung_SinkHelper : __Rechnung {
    
    public __Rechnung_MainClosedEventHandler m_MainClosedDelegate;
    
    public __Rechnung_PauschalenClosedEventHandler m_PauschalenClosedDelegate;
    
    public __Rechnung_JournalClosedEventHandler m_JournalClosedDelegate;
    
    public int m_dwCookie;

    /// <summary>
    /// Each of the three methods checks only its own delegate, so a missing handler for one
    /// notification leaves the other two working.
    /// </summary>
    public void MainClosed() {
      if ((m_MainClosedDelegate != null)) {
        m_MainClosedDelegate();
      }
      ;
    }

    public void PauschalenClosed() {
      if ((m_PauschalenClosedDelegate != null)) {
        m_PauschalenClosedDelegate();
      }
      ;
    }

    public void JournalClosed() {
      if ((m_JournalClosedDelegate != null)) {
        m_JournalClosedDelegate();
      }
      ;
    }

    /// <summary>
    /// All three handler slots start as null, so every notification is a no-op until a delegate is
    /// assigned to its slot.
    /// </summary>
    internal __Rechnung_SinkHelper() {
      m_dwCookie = 0;
      m_MainClosedDelegate = null;
      m_PauschalenClosedDelegate = null;
      m_JournalClosedDelegate = null;
    }
  }
}
