namespace Vallalia.Rechnungswesen.Sondermeldungen.ViewModels
{
    /// <summary>
    /// One choice of a country's tax rate in the OSS mask (OSSMaskeBuchungModel's rate lists);
    /// a null rate is the empty choice.
    /// </summary>
    public sealed class OSSMaskeLandSteuersatzModel
    {
        public OSSMaskeLandSteuersatzModel(decimal? steuersatz, string bezeichnung)
        {
            this.Steuersatz = steuersatz;
            this.Bezeichnung = bezeichnung;
        }

        public decimal? Steuersatz { get; }

        public string Bezeichnung { get; }

        /// <summary>Text of the choice: the rate with its name, if any.</summary>
        public string Display => this.Steuersatz == null ? string.Empty
            : string.IsNullOrEmpty(this.Bezeichnung) ? this.Steuersatz.Value.ToString("0.##") + " %" : this.Steuersatz.Value.ToString("0.##") + " % " + this.Bezeichnung;
    }
}
