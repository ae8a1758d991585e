using System.Drawing;
using C1.C1Preview;

namespace Vallalia.Bilanz.Auswertung2.Afa
{
    /// <summary>
    /// The asset part (Anlagespiegel) of the evaluation print. A BilanzAuswertung carries no asset
    /// data, so only the section heading and its date are rendered.
    /// </summary>
    internal static class AfaDruckManager
    {
        internal static void Render(AuswertungsEinstellungen auswertungsEinstellungen, BilanzAuswertung auswertung, C1PrintDocument doc)
        {
            doc.Body.Children.Add(new RenderText("Anlagespiegel", new Font("Arial", 12f, FontStyle.Bold)));
            doc.Body.Children.Add(new RenderText("zum " + auswertung.Stichtag.ToString("dd.MM.yyyy")));
        }
    }
}
