using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Art eines Abschlussdokuments, das einer Gliederung oder Gliederungsposition zugeordnet ist
    /// (<see cref="Vallalia.Rechnungswesen.GliederungDokument.Typ"/>). Der Wert wird als Zahl gespeichert.
    /// Kein Code unterscheidet bisher weitere Arten; neue Arten werden hinten angefügt.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum GliederungDokumentTypen
    {
        [Description("Dokument")]
        Dokument = 0,
    }
}
