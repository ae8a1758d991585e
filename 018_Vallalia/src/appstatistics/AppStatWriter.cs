namespace Vallalia.Common
{
    /// <summary>
    /// Records the use of a program function in the usage statistics of a drive (feature number, clerk number,
    /// count); writes through <see cref="vallalia.appstatistics.Statistics"/>.
    /// </summary>
    public static class AppStatWriter
    {
        public static void Collect(string laufwerk, int feature, int sachbearbeiter, int menge = 1)
        {
            vallalia.appstatistics.Statistics.Instance.Collect(laufwerk, feature, sachbearbeiter, menge);
        }

        public static void Collect(string laufwerk, int feature, uint sachbearbeiter, int menge = 1)
        {
            vallalia.appstatistics.Statistics.Instance.Collect(laufwerk, feature, sachbearbeiter, menge);
        }
    }
}
