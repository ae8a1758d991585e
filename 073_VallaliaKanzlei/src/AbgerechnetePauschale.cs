using System;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Eine abgerechnete Pauschale mit ihrem Pauschalenstammsatz.
    /// Aus dem Aufrufer (PauschalenManager.LoadAbgerechneteJahresPauschalen) geschrieben.
    /// </summary>
    [Serializable]
    public class AbgerechnetePauschale : AbgerechnetePauschaleBase
    {
        private readonly PauschaleBase pauschale = new PauschaleBase();

        /// <summary>Der Pauschalenstammsatz, den der Manager beim Lesen füllt.</summary>
        public PauschaleBase Pauschale
        {
            get { return pauschale; }
        }
    }
}
