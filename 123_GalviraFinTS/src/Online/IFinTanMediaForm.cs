/*
 * Declares a form that picks one TAN medium from those offered for a contact.
 */
namespace Galvira.FinTS.Online
{
  public interface IFinTanMediaForm
  {
    FinTanMedia GetTanMedia( object aOwnerWindow, FinContact aContact, FinTanMedia[] vTanMedias );
  }
}
