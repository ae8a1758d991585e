namespace Vallalia.Beratung
{
    /// <summary>
    /// Art einer dynamisch geladenen Bausteinsammlung; nennt die Assembly, die ihre Definition und
    /// ihren Werte-Lader enthält (BausteinDynamicManager lädt sie über diesen Namen).
    /// </summary>
    public sealed class BausteinDynamicTyp
    {
        /// <summary>
        /// Die Steuer-Bausteine.
        /// </summary>
        public static readonly BausteinDynamicTyp Steuern2 = new BausteinDynamicTyp("Vallalia.Beratung.Steuern2");

        private readonly string assemblyName;

        private BausteinDynamicTyp(string assemblyName)
        {
            this.assemblyName = assemblyName;
        }

        public string AssemblyName
        {
            get { return assemblyName; }
        }

        public override string ToString()
        {
            return assemblyName;
        }
    }
}
