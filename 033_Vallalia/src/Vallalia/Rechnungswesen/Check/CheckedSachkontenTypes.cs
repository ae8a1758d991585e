/*
 * Kinds of account check, with zero meaning none selected.
 */
namespace Vallalia.Rechnungswesen.Check
{
    public enum CheckedSachkontenTypes
    {
        None = 0,
        MandantKanzlei = 1,
        MandantMandant = 2,
        ArchivKanzleiVallalia = 3
    }
}
