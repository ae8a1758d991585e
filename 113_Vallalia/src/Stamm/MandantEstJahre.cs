namespace Vallalia.Stamm
{
    /// <summary>
    /// Per-year income-tax data of one client (the income-tax counterpart of MandantGstJahre).
    /// </summary>
    public class MandantEstJahre
    {
        private readonly Mandant mand;

        public MandantEstJahre(Mandant Mand)
        {
            mand = Mand;
        }
    }
}
