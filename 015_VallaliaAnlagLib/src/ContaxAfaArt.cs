using Vallalia.Rechnungswesen;
using System;
using System.Diagnostics;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Auflistung der AfaArten, die sich bei Contax befindet
    /// </summary>
    [System.Serializable]
    [DebuggerDisplay("VallaliaGuid: {VallaliaGuid} VallaliaBez: {VallaliaAfa}")]
    public class ContaxAfaArt
    {
        /// <summary>
        /// Afa - Nummer bei Contax
        /// </summary>
        public int ContaxAfaNr { get; set; }

        Rechnungswesen.AfaArt vallaliaAfaArt;
        /// <summary>
        /// Die Vallalia Afa - Art
        /// </summary>
        public Vallalia.Rechnungswesen.AfaArt VallaliaAfaArt
        {
            // The setter keeps vallaliaGuid in step with the assigned object; there is no separate
            // setter for the Guid.
            get { return vallaliaAfaArt; }
            set
            {
                vallaliaAfaArt = value;
                // Assigning null resets the Guid to Guid.Empty, so VallaliaGuid never refers to a
                // type that is no longer set.
                vallaliaGuid = value != null ? value.AfaArtGuid : Guid.Empty;
            }
        }

        Guid vallaliaGuid;
        /// <summary>
        /// Guid der VallaliaAfaArt
        /// </summary>
        public Guid VallaliaGuid
        {
            get { return vallaliaGuid; }
        }

        /// <summary>
        /// Bezeichnung der VALLALIA - Afa - Art
        /// </summary>
        public string VallaliaAfa
        {
            get 
            {
                // Returns an empty string instead of null so the description can be bound or
                // displayed without a null check.
                if (vallaliaAfaArt == null)
                    return string.Empty;
                return vallaliaAfaArt.Bezeichnung;
            }
        }
    
        /// <summary>
        /// Der AfaProzentsatz, der vom System übernommen worden ist.
        /// </summary>
        public decimal AfaProzente { get; set; }

        /// <summary>
        /// Monate der AFA - Art
        /// </summary>
        public int AfaMonate { get; set; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ContaxAfaArt()
        {

        }
    }
}
