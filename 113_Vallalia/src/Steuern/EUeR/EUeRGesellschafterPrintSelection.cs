/*
 * Wraps one Gesellschafter and holds eight print flags for it. The renderer's partner overload
 * reads Nummer and these flags to decide which forms to render for that partner.
 */
namespace Vallalia.Steuern.EUeR
{
    using DrariRia;

    public class EUeRGesellschafterPrintSelection
    {
        private readonly Gesellschafter _gesellschafter;

        public EUeRGesellschafterPrintSelection(Gesellschafter gesellschafter)
        {
            this._gesellschafter = gesellschafter;
        }

        public int Nummer => this._gesellschafter.Nummer;

        public string Name => this._gesellschafter.Person.ToString();

        public bool AnlagSe1 { get; set; }
        public bool AnlagSe2 { get; set; }
        public bool Er1 { get; set; }
        public bool Er2 { get; set; }
        public bool Se1 { get; set; }
        public bool Se2 { get; set; }
        public bool Se3 { get; set; }
        public bool Se4 { get; set; }
        /// <summary>
        /// True when at least one of the eight flags is set.
        /// </summary>
        public bool HasSelection => (this.AnlagSe1 || this.AnlagSe2 || this.Er1 || this.Er2 || this.Se1 || this.Se2 || this.Se3 || this.Se4);
    }
}
