/*
 * Handler signatures for Mandant change and selection, each with its own args type.
 */
namespace Vallalia.Stamm {
  public delegate void MandantChangedEventHandler(object sender, MandantChangedEventArgs e);
  public delegate void MandantSelectedEventHandler(object sender, MandantSelectedEventArgs e);
}
