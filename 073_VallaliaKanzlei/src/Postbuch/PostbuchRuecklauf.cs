/*
 * Ruecklauf options; Nein is 0, so it is the enum's default value.
 */
namespace Vallalia.Kanzlei.Postbuch
{
public enum PostbuchRuecklauf
{
    Nein = 0,
    Telefonat = 1,
    Post = 2
}
}
