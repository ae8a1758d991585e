/*
 * Names an embedded program, where None (0) selects no program.
 */
namespace Vallalia.Rechnungswesen.EmbeddedProcess
{
    public enum EmbeddedPrograms
    {
        None = 0,
        Bundesanzeiger = 1,
        WpfPreview = 2
    }
}
