/*
 * Supplies a remoting HeaderHandler delegate; the method shown returns null.
 */
using System.Runtime.Remoting.Messaging;

namespace DrariRia.Update
{
  public static class StammdatenUpdateHeaderHandler
  {
    public static HeaderHandler HeaderHandlerDelegate()
    {
      return null;
    }
  }
}
