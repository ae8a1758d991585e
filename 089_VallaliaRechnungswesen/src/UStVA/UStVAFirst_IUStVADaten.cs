/*
 * Contract exposing a settable Wirtschaftsjahr for UStVA data.
 */
using DrariRia;



namespace Vallalia.Rechnungswesen.UStVA
{

    #region First_IUStVADaten

    public interface UStVAFirst_IUStVADaten
    {
        Wirtschaftsjahr Wirtschaftsjahr { get; set; }
    }

    #endregion

}
