/*
 * Editable settings for tax building blocks, which point at a year, sheet, column and row and pick
 * a tax kind and a value type. Steuerart and Wertetyp expose ParaZahl1 and ParaZahl5 as enums. The
 * raw decimals are hidden from the grid, so each slot is edited only through its enum. A dedicated
 * BausteinEditableSteuernConverter is used in place of the common converter.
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
	[TypeConverter(typeof(BausteinEditableSteuernConverter))]
	internal class BausteinEditableSteuern : BausteinEditableBase
	{
		#region BausteinEditableSteuern

		public BausteinEditableSteuern(Bausteintext kuerzel, string vallaliaLw)
			: base(kuerzel, vallaliaLw)
		{
		}
		#endregion

		#region ParaJahr

		[PropertyOrder(10)]
		[RefreshProperties(RefreshProperties.All)]
		public override decimal ParaJahr
		{
			get { return base.ParaJahr; }
			set { base.ParaJahr = value; }
		}
		#endregion
		#region ParaZahl1

		[Browsable(false)]
		[RefreshProperties(RefreshProperties.All)]
		public override decimal ParaZahl1
		{
			get { return base.ParaZahl1; }
			set { base.ParaZahl1 = value; }
		}
		#endregion
		#region Steuerart
 
		[Category("Parameter")]
		[RefreshProperties(RefreshProperties.All)]
		public BausteinSteuerarten Steuerart 
		{ 
			// Decimal-to-enum cast: fractions are truncated, so 3.9 reads as 3, and values beyond
			// the enum's underlying range throw OverflowException.
			get { return (BausteinSteuerarten)ParaZahl1;}
			set { ParaZahl1 = (decimal)value; } 
		}
		#endregion

		#region ParaZahl2

		[DisplayName("Blatt")]
		[RefreshProperties(RefreshProperties.All)]
		public override decimal ParaZahl2
		{
			get { return base.ParaZahl2; }
			set { base.ParaZahl2 = value; }
		}
		#endregion
		#region ParaZahl3

		[DisplayName("Spalte")]
		[RefreshProperties(RefreshProperties.All)]
		public override decimal ParaZahl3
		{
			get { return base.ParaZahl3; }
			set { base.ParaZahl3 = value; }
		}
		#endregion
		#region ParaZahl4

		[DisplayName("Zeile")]
		[RefreshProperties(RefreshProperties.All)]
		public override decimal ParaZahl4
		{
			get { return base.ParaZahl4; }
			set { base.ParaZahl4 = value; }
		}
		#endregion

		#region ParaZahl5

		[Browsable(false)]
		[RefreshProperties(RefreshProperties.All)]
		public override decimal ParaZahl5
		{
			get { return base.ParaZahl5; }
			set { base.ParaZahl5 = value; }
		}
		#endregion
		#region Wertetyp

		[Category("Parameter")]
		[RefreshProperties(RefreshProperties.All)]
		public BausteinSteuerWert Wertetyp 
		{ 
			get { return (BausteinSteuerWert)ParaZahl5; }
			set { ParaZahl5 = (decimal)value; }
		}
		#endregion

		#region VisibleProperties

		public override List<string> VisibleProperties()
		{
			// Unlike the other block classes, this appends the two enum properties to the base
			// list for every block type, with no type check; if the base list already names them,
			// they are added again.
			List<string> lst = base.VisibleProperties();
			lst.Add("Steuerart");
			lst.Add("Wertetyp");
			return lst;
		}
		#endregion
	}
}
