/*
 * Declares a form that picks one TAN procedure from those offered for a contact.
 */
namespace Galvira.FinTS.Online
{
  public interface IFinTanProcForm
  {
    FinTanProcInfo GetTanProc( object aOwnerWindow, FinContact aContact, FinTanProcInfo[] vTanProcs );
  }
}
