using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Maske
{
    public enum BuchungenLoeschenSortierenDoOutsideActionTypes
    {
        /// <summary>
        /// Default value; no outside action is requested.
        /// </summary>
        Unknown,
        /// <summary>
        /// Das Kontoblatt des ausgewählten Hauptkontos öffnen.
        /// </summary>
        ShowKontoblattKonto,
        /// <summary>
        /// Das Kontoblatt des ausgewählten Gegenkontos öffnen.
        /// </summary>
        ShowKontoblattGegenkonto,
        /// <summary>
        /// Die Buchungsdokumentbuchungsmaske zur ausgewählten Buchungszeile öffnen.
        /// </summary>
        ShowBuchungsdokumente
    }
}
