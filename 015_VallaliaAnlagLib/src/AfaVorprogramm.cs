using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Program an asset was taken over from (Vorprogramm). Keine (0) for assets entered here.
    /// </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum AfaVorprogramm
    {
        Keine = 0,
        Access,
        Addison,
        Agenda,
        Contax,
        Torderel,
        Tsenit,
        Voks,
        QualifizierendePersonengesellschaftB
    }
}
