/*
 * Exposes the stored integer VZRData as a Veranlagungszeitraum through VZR. The VZRData override
 * stores only changed values, then signals a change of VZR through OnPropertyChanged so bindings
 * on VZR stay current.
 */
#pragma warning disable CA2237
using System;
using System.ComponentModel;

namespace Vallalia.Kanzlei {
    /// <summary>
    /// Repräsentiert einen Unterauftrag des <see cref="MandantAuftrag"/>.
    /// </summary>
    [Serializable]
    public class UnterAuftrag : UAuftragBase {

	public Veranlagungszeitraum VZR {
	    get => Veranlagungszeitraum.FromInt32(VZRData);
	    set => VZRData = value.Value;
	}

	[Browsable(false)]
	public override int VZRData {
	    get => base.VZRData;
	    set {
		if (base.VZRData != value) {
		    base.VZRData = value;
		    OnPropertyChanged(nameof(VZR));
		}
	    }
	}
    }
}
