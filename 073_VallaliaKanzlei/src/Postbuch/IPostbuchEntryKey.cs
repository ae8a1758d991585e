/*
 * Identifies a Postbuch entry by its Id together with its Postbuecher book.
 */
namespace Vallalia.Kanzlei.Postbuch
{
public interface IPostbuchEntryKey
{
    int Id { get; }

    Postbuecher Postbuch { get; }
}
}
