using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Text is 0 and so is the default data type; the numbers follow declaration order, so new
    /// types belong only at the end.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum KundeninfoDatentyp
    {
        Text = 0,
        Numerisch,
        Datum,

        [Description("Ja / Nein")]
        JaNein,
        Auswahl,
        Sachbearbeiter,

        [Description("Adresse / Person")]
        Adresse,
        Mandant,
        Dokument,
        Formel,

        /// <summary>
        /// EigenePerson pairs with KundeninfoEigenePerson, which lists the fields that can be
        /// picked for it.
        /// </summary>
        [Description("Eigene Person")]
        EigenePerson,
        Artikel,
        Leistungstyp,
        Leistungsgruppe,

        [Description("Workflow-Prüfer-Gruppe")]
        WorkflowPrueferGruppe,
        Mehrfachauswahl,
        SachbearbeiterWKB,
        WorkflowWKB,
        WorkflowPruefer,
        Datenkombination, // guess: appended for 113 KundeninfoCalc (a value put together from other values; each person gets an item for it)
    }
}
