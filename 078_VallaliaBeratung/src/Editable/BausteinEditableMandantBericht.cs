/*
 * Editable settings for client report building blocks, shown in a property grid through
 * BausteinEditableConverter. The register and legal-form choices are stored as enum values in the
 * generic ParaZahl1 and ParaZahl2 slots. VisibleProperties picks which of them the grid lists,
 * based on the block's type.
 */
#region Usings

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

using Vallalia.ComponentModel;
using Vallalia.Beratung.Design;

#endregion

namespace Vallalia.Beratung.Editable
{
	[TypeConverter(typeof(BausteinEditableConverter))]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class BausteinEditableMandantBericht : BausteinEditableBase
	{
		#region BausteinEditableMandantBericht

		public BausteinEditableMandantBericht(Bausteintext kuerzel, string vallaliaLw)
			: base(kuerzel, vallaliaLw)
		{
		}

		#endregion

		#region ParaNummer

		[PropertyOrder(10)]
		[Editor(typeof(BerichtZusatzdatenEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(BerichtZusatzdatenConverter))]
		[RefreshProperties(RefreshProperties.All)]
		public override decimal ParaNummer
		{
			get { return base.ParaNummer; }
			set { base.ParaNummer = value; }
		}
		#endregion
		#region RegisterWerte

		[DisplayName("Register")]
		[RefreshProperties(RefreshProperties.All)]
		public MdRegisterWerte RegisterWerte
		{
			// The decimal is cast to the enum, which truncates any fraction (2.7 gives 2); a value
			// outside the enum's underlying range throws OverflowException.
			get { return (MdRegisterWerte)ParaZahl1; }
			set { ParaZahl1 = (decimal)value; }
		}
		#endregion
		#region RechtsformWerte

		[DisplayName("Rechtsform")]
		[RefreshProperties(RefreshProperties.All)]
		public MdRechtsformWerte RechtsformWerte
		{
			get { return (MdRechtsformWerte)ParaZahl2; }
			set { ParaZahl2 = (decimal)value; }
		}
		#endregion

		#region VisibleProperties

		public override List<string> VisibleProperties()
		{
			// Register-entry blocks add only RegisterWerte and legal-form blocks add only
			// RechtsformWerte to the general properties; any other type falls back to the base
			// list.
			if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.MdBerRegistereintrag)
			{
				List<string> props = GetAllgemeinProperties();

				props.Add("RegisterWerte");

				return props;
			}
			else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.MdBerRechtsform)
			{
				List<string> props = GetAllgemeinProperties();

				props.Add("RechtsformWerte");

				return props;
			}

			return base.VisibleProperties();
		}
		#endregion
	}
}
