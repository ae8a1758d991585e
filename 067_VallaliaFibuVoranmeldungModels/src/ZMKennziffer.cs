/*
 * Holds one ZM Kennziffer number with its short label and an untyped value. The number is passed
 * in as int and stored as long.
 */
using System;
using System.Diagnostics;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    [Serializable]
    [DebuggerDisplay("Kennziffer: {Kennziffer}")]
    public class ZMKennziffer
    {
        public ZMKennziffer(int kennziffer,  string kurzBezeichnung)
        {
            Kennziffer = kennziffer;
            KurzBezeichnung = kurzBezeichnung;
        }

        public long Kennziffer { get; }
        public string KurzBezeichnung { get; }
        public string KennzeichenKurzBezeichnung
        {
            // For example, 41 with the label "Lieferungen" gives "(41) Lieferungen".
            get { return $"({Kennziffer}) {KurzBezeichnung}"; }
        }

        public object Value { get; set; }
    }
}
