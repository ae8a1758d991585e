// Aus den Aufrufern abgeleitet (Views/OSSBuchungKorrekturenWindow, ViewModels/OSSMaskeBuchungModel):
// der erste Stand enthält die Klasse nicht. Anzeige der drei OSS-Beträge eines Landes (Steuer, Skonto, Steuer auf Skonto),
// wie sie BuchungZusatzInfoSondermeldungOSS.CalcLandBetraege hält.
namespace Vallalia.Rechnungswesen.Sondermeldungen.ViewModels
{
    /// <summary>
    /// Die berechneten OSS-Beträge eines Landes.
    /// </summary>
    internal sealed class OSSCalcLandBetraegeModel
    {
        /// <summary>
        /// Erstellt eine neue Instanz aus den drei Beträgen.
        /// </summary>
        internal OSSCalcLandBetraegeModel(decimal steuerbetrag, decimal skontobetrag, decimal skontosteuerbetrag)
        {
            this.Steuerbetrag = steuerbetrag;
            this.Skontobetrag = skontobetrag;
            this.Skontosteuerbetrag = skontosteuerbetrag;
        }

        /// <summary>
        /// Erstellt eine neue Instanz aus den gespeicherten Beträgen der Buchung.
        /// </summary>
        internal OSSCalcLandBetraegeModel(BuchungZusatzInfoSondermeldungOSS.CalcLandBetraege betraege)
            : this(betraege.Steuerbetrag, betraege.Skontobetrag, betraege.Skontosteuerbetrag)
        {
        }

        /// <summary>Der Steuerbetrag.</summary>
        public decimal Steuerbetrag { get; }

        /// <summary>Der Skontobetrag.</summary>
        public decimal Skontobetrag { get; }

        /// <summary>Die Steuer auf den Skonto.</summary>
        public decimal Skontosteuerbetrag { get; }
    }
}
