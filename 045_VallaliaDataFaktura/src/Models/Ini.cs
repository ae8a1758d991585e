using System;
using System.Collections.Generic;
using DrariRia;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// Die Faktura-Konfiguration eines Mandanten, wie sie LoadConfig liefert und SaveConfig speichert: die allgemeinen,
    /// die benutzerbezogenen und die wirtschaftsjahrbezogenen Einstellungen. Aus den Aufrufern geschrieben
    /// (062 RuntimeEnvironment, SettingsDialog, RechnungenListControl, DemoControl).
    /// </summary>
    [Serializable]
    public class Ini
    {
        public Mandant Mandant { get; set; }

        public AllgemeineEinstellungen AllgemeineEinstellungen { get; set; }

        public UserBezogeneEinstellungen UserBezogeneEinstellungen { get; set; }

        public List<WjBezogeneEinstellung> WjBezogeneEinstellungen { get; set; } = new List<WjBezogeneEinstellung>();

        /// <summary>Die Einstellung des Wirtschaftsjahres, in das das Datum fällt; null, wenn keines passt.</summary>
        public WjBezogeneEinstellung GetWjBezogeneEinstellung(DateTime datum)
        {
            return WjBezogeneEinstellungen?.Find(x => x.Wirtschaftsjahr != null && x.Wirtschaftsjahr.IsDatumInWj(datum));
        }
    }
}
