/*
 * Four handler signatures, one each for Konto add, change, remove and select events, each with its
 * own args type.
 */
namespace Vallalia.Stamm {
  public delegate void KontoAddEventHandler(object sender, KontoAddEventArgs e);
  public delegate void KontoChangedEventHandler(object sender, KontoChangedEventArgs e);
  public delegate void KontoRemoveEventHandler(object sender, KontoRemoveEventArgs e);
  public delegate void KontoSelectedEventHandler(object sender, KontoSelectedEventArgs e);
}
