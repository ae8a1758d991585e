/*
 * Editable settings for person-account address blocks: which account, which address value, and
 * whether the group's address data is used. Wert keeps its enum in ParaZahl1. VisibleProperties
 * lists these three fields only for the PersKtoAdr type.
 */
#region Usings

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Vallalia.ComponentModel;
using Vallalia.Beratung.Design;

#endregion

namespace Vallalia.Beratung.Editable
{
	[TypeConverter(typeof(BausteinEditableConverter))]
	internal class BausteinEditablePersKto : BausteinEditableBase
	{
		#region BausteinEditablePersKto

		public BausteinEditablePersKto(Bausteintext kuerzel, string vallaliaLw)
			: base(kuerzel, vallaliaLw)
		{
		}
		#endregion
		#region ParaNummer

		[DisplayName("Personenkonto")]
		[Category("Einstellung")]
		[Description("Welches Personenkonto herangezogen werden sollen.")]
		[PropertyOrder(10)]
		[RefreshProperties(RefreshProperties.All)]
		public override decimal ParaNummer
		{
			get { return base.ParaNummer; }
			set { base.ParaNummer = value; }
		}
		#endregion
		#region Wert

		[Category("Einstellung")]
		[RefreshProperties(RefreshProperties.All)]
		public PersKtoAdrWerte Wert
		{
			// The decimal-to-enum cast truncates fractions (1.9 reads as 1) and throws
			// OverflowException outside the enum's underlying range.
			get { return (PersKtoAdrWerte)ParaZahl1; }
			set { ParaZahl1 = (decimal)value; }
		}
		#endregion
		#region ParaBoolean1

		[Category("Einstellung")]
		[DisplayName("Konzern")]
		[Description("Adressdaten des Konzerns heranziehen.")]
		[RefreshProperties(RefreshProperties.All)]
		public override bool ParaBoolean1
		{
			get { return base.ParaBoolean1; }
			set { base.ParaBoolean1 = value; }
		}
		#endregion
		
		#region VisibleProperties

		public override List<string> VisibleProperties()
		{
			if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.PersKtoAdr)
			{
				List<string> props = GetAllgemeinProperties();

				// These strings name properties of this class, so they must be kept in step with
				// any rename.
				props.Add("ParaNummer");
				props.Add("Wert");
				props.Add("ParaBoolean1");

				return props;
			}
			
			return base.VisibleProperties();
		}
		#endregion
	}
}
