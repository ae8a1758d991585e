// Stand-in for the corporate-tax data of the linked VB client (the tax module's stored returns), which this build does not
// have: it reads nothing and finds no amounts, so BuchungBilanzManager.SetRueckstellungen books no provisions from it. It
// stands here and not under stubs/ because its result type (RueckstellungTyp) lives in this library.
using System;
using System.Collections.Generic;

namespace Vallalia.Steuern
{
    /// <summary>Liest die Rückstellungsbeträge aus den Steuerdaten des verknüpften VB-Mandanten (Stand-in: keine Beträge).</summary>
    public static class SolmeRexAnlagManager
    {
        /// <summary>Die Rückstellungsbeträge je Art zum Stichtag; ohne Steuerdaten leer.</summary>
        public static Dictionary<RueckstellungTyp, decimal> LoadRueckstellungenBetrag(string laufwerk, uint vbMandantId, DateTime stichtag)
        {
            return new Dictionary<RueckstellungTyp, decimal>();
        }
    }
}
