/*
 * Links a client to a MandantEstJahre built from it; the constants give the public year bounds
 * 2005 and 2017.
 */
namespace Vallalia.Stamm
{
    /// <summary>
    /// Zuordnung Mandant zur Einkommenssteuer und Jahresdaten
    /// </summary>
    public class MandantenEST
    {
        private readonly MandantEstJahre estjahre;
        private readonly Mandant mand;
        public const int MIN_JAHR = 2005;
        public const int MAX_JAHR = 2017;

        public MandantenEST(Mandant Mand)
        {
            estjahre = new MandantEstJahre(Mand);
            mand = Mand;
        }

        public MandantEstJahre Jahre
        {
            get { return estjahre; }
        }
    }
}
