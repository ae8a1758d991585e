/*
 * Editable settings for open-item building blocks: the person account number, an account
 * selection, and a table layout chosen by block type. The account-finding mode is fixed to
 * KontenFindung.Kontenbereich.Erkennung, so only the selection string is edited.
 */
#region Usings

using System.ComponentModel;
using System.Linq;

using Vallalia.Beratung.Tabellarisch;
using Vallalia.Beratung.Design;
using Vallalia.ComponentModel;

#endregion

namespace Vallalia.Beratung.Editable
{
	[TypeConverter(typeof(BausteinEditableConverter))]
	internal class BausteinEditableOPOS : BausteinEditableBase
	{
		#region BausteinEditableOPOS

		public BausteinEditableOPOS(Bausteintext kuerzel, string vallaliaLw)
			: base(kuerzel, vallaliaLw)
		{
		}
		#endregion

		#region ParaNummer

		[DisplayName("Personenkonto")]
		[Description("Welches Personenkonto herangezogen werden sollen.")]
		[PropertyOrder(10)]
		[RefreshProperties(RefreshProperties.All)]
		public override decimal ParaNummer
		{
			get { return base.ParaNummer; }
			set { base.ParaNummer = value; }
		}

		#endregion
		#region ParaKontenDefinition

		[Category("Auswahl"), DisplayName("Auswahl")]
		[PropertyOrder(11)]
		[RefreshProperties(RefreshProperties.All)]
		public override string ParaKontenDefinition
		{
			get { return base.ParaKontenDefinition; }
			set
			{
				base.ParaKontenDefinition = value;
			}
		}
		#endregion
		#region ParaKontenFindung

		[Browsable(false)]
		[RefreshProperties(RefreshProperties.All)]
		public override string ParaKontenFindung
		{
			// Always returns the same value, and the setter discards its input, so nothing
			// assigned here changes what this block reports; the property is also hidden from the
			// grid.
			get { return KontenFindung.Kontenbereich.Erkennung; }
			set { }
		}
		#endregion
		
		#region GetTabellenDefinition

		protected internal override TabellenDefinition GetTabellenDefinition()
		{
			// Each of the three open-item types gets its own table definition built around this
			// object; all other types use the base definition.
			if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.OPOSAltersreport)
				return new TabelleOPOSAltersreport(this);
			else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.OPOSMhngTabelle)
				return new TabelleOPOSMhngTabelle(this);
			else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.OPOSTabelle)
				return new TabelleOPOSTabelle(this);

			return base.GetTabellenDefinition();
		}
		#endregion
	}
}
