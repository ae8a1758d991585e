/*
 * Declares a sink that takes icon-tagged messages plus separate trace text.
 */
namespace Galvira.FinTS.Online
{
  public interface IFinDocket
  {
    void Append( FinDocketIcon nIcon, string sText );
    void TraceAppend( string sText );
    void TraceAppendLine( string sText );
  }
}
