/*
 * Presents a heading block in the property grid, mapping the numeric ParaZahl1 slot to a
 * UeberschriftArten value named Art. SonstUeberschrift blocks show only the general properties
 * plus Art.
 */
using System.Collections.Generic;
using System.Linq;
using Vallalia.Beratung.Design;
using System.ComponentModel;

namespace Vallalia.Beratung.Editable
{
	[TypeConverter(typeof(BausteinEditableConverter))]
	public class BausteinEditableUeberschrift : BausteinEditableBase
	{
		public BausteinEditableUeberschrift(Bausteintext kuerzel, string vallaliaLw)
			: base(kuerzel, vallaliaLw)
		{
		}

		[Category("Parameter")]
		[DisplayName("Art")]
		[Description("Überschriftsart")]
		[RefreshProperties(RefreshProperties.All)]
		public UeberschriftArten Art
		{
			get
			{
				// The value is cast through int, so a stored fraction is truncated before it
				// becomes the enum value.
				return (UeberschriftArten)(int)base.ParaZahl1;
			}
			set
			{
				base.ParaZahl1 = (int)value;
			}
		}


		public override List<string> VisibleProperties()
		{
			if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.SonstUeberschrift)
			{
				var vis = this.GetAllgemeinProperties();
				vis.Add("Art");
				return vis;
			}
			else
				return base.VisibleProperties();
		}
	}
}
