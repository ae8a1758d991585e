using System.Drawing;
using C1.C1Preview;

namespace Vallalia.Bilanz.Auswertung.Afa
{
    /// <summary>
    /// The asset part (Anlagespiegel) of the older evaluation print. Like the Auswertung2 one, it
    /// renders the section heading and the balance date; no asset list is built from the client yet.
    /// </summary>
    internal static class AfaDruckManager
    {
        internal static void Render(string wmdrive, AuswertungsEinstellungen auswertungsEinstellungen, C1PrintDocument doc, uint mandantNr, uint bilanzGliederung)
        {
            doc.Body.Children.Add(new RenderText("Anlagespiegel", new Font("Arial", 12f, FontStyle.Bold)));
            doc.Body.Children.Add(new RenderText("zum " + auswertungsEinstellungen.BilanzStichtag.ToString("dd.MM.yyyy")));
        }
    }
}
