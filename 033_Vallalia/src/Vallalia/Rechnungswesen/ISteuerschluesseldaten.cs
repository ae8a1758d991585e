/*
 * Editable tax key data with rates and five linked accounts; each account comes as a read-only
 * Loaded flag, a settable Id and a settable Konto object, alongside a settable Changed flag.
 */
namespace Vallalia.Rechnungswesen
{
    public interface ISteuerschluesseldaten
    {
        bool Changed { get; set; }

        Steuerbereiche Steuerbereich { get; set; }
        string Bezeichnung { get; set; }
        decimal Steuersatz { get; set; }
        decimal SteuersatzRed { get; set; }

        bool KontoFaelligLoaded { get; }
        long KontoFaelligId { get; set; }
        Konto KontoFaellig { get; set; }
        bool KontoNichtFaelligLoaded { get; }
        long KontoNichtFaelligId { get; set; }
        Konto KontoNichtFaellig { get; set; }
        bool KontoVSTLoaded { get; }
        long KontoVSTId { get; set; }
        Konto KontoVST { get; set; }
        bool KontoUSTLoaded { get; }
        long KontoUSTId { get; set; }
        Konto KontoUST { get; set; }
        bool KontoSkontiLoaded { get; }
        long KontoSkontiId { get; set; }
        Konto KontoSkonti { get; set; }
    }
}
