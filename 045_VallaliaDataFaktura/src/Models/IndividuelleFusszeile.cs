using System;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// A footer of three columns of the sender's own text. Written from its caller (062's
    /// SettingsDialog, which shows its markers while the footer has content).
    /// </summary>
    [Serializable]
    public class IndividuelleFusszeile
    {
        public string SpalteEins { get; set; }

        public string SpalteZwei { get; set; }

        public string SpalteDrei { get; set; }

        public bool HasContent => !string.IsNullOrEmpty(SpalteEins) || !string.IsNullOrEmpty(SpalteZwei) || !string.IsNullOrEmpty(SpalteDrei);
    }
}
