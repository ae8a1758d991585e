/*
 * Editable settings for miscellaneous building blocks such as logo, cost-centre and text-module
 * blocks, with fields for size, liquidity, account lists, linked text and a chart. Each property
 * relabels or reinterprets one of the generic Para slots: LogoHerkunft is stored in ParaZahl3,
 * SolmeRexWert in ParaZahl5 and TextbausteinSource in ParaZahl6, each as the decimal of the enum
 * value. VisibleProperties chooses the extra fields per block type. RefreshProperties.All on every
 * grid-visible property makes the property grid re-read all values after any edit.
 */
#region Usings

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing.Design;

using Vallalia.ComponentModel;
using Vallalia.Beratung.Design;

#endregion

namespace Vallalia.Beratung.Editable
{
	[TypeConverter(typeof(BausteinEditableConverter))]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class BausteinEditableSonstiges : BausteinEditableBase
	{
		#region BausteinEditableSonstiges

		public BausteinEditableSonstiges(Bausteintext kuerzel, string vallaliaLw)
			: base(kuerzel, vallaliaLw)
		{
		}

		#endregion

		#region ParaZahl1

		/// <summary>
		/// Width and height are given in millimetres.
		/// </summary>
		[DisplayName("Breite")]
		[Description("Die Breite in mm.")]
		[RefreshProperties(RefreshProperties.All)]
		public override decimal ParaZahl1
		{
			get { return base.ParaZahl1; }
			set { base.ParaZahl1 = value; }
		}
		#endregion
		#region ParaZahl2

		[DisplayName("Höhe")]
		[Description("Die Höhe in mm.")]
		[RefreshProperties(RefreshProperties.All)]
		public override decimal ParaZahl2
		{
			get { return base.ParaZahl2; }
			set { base.ParaZahl2 = value; }

		}
		#endregion
		#region ParaBoolean1

		[DisplayName("Liquidität ohne Clearing")]
		[Description("Ob die Liquidität ohne Clearing Werte ausgewiesen werden soll.")]
		[RefreshProperties(RefreshProperties.All)]
		public override bool ParaBoolean1
		{
			get { return base.ParaBoolean1; }
			set { base.ParaBoolean1 = value; }
		}
		#endregion
		#region ParaText2

		[DisplayName("Kontenwerte für Forderungen")]
		[Description("Wenn die Forderungen nicht über die OPOS ermittelt werden soll, die Konten angeben welche den Wert bereitstellen.")]
		[TypeConverter(typeof(ExpandConverter))]
		[ExpandConverter.ExpandDefinition(typeof(ExpandKontenFindungDefinition))]
		[RefreshProperties(RefreshProperties.All)]
		public override string ParaText2
		{
			get { return base.ParaText2; }
			set { base.ParaText2 = value; }
		}
		#endregion
		#region ParaText3

		[DisplayName("Kontenwerte für Verbindlichkeiten")]
		[Description("Wenn die Verbindlichkeiten nicht über die OPOS ermittelt werden soll, die Konten angeben welche den Wert bereitstellen.")]
		[TypeConverter(typeof(ExpandConverter))]
		[ExpandConverter.ExpandDefinition(typeof(ExpandKontenFindungDefinition))]
		[RefreshProperties(RefreshProperties.All)]
		public override string ParaText3
		{
			get { return base.ParaText3; }
			set { base.ParaText3 = value; }
		}
		#endregion
		#region LogoHerkunft

		[DisplayName("Herkunft Logo")]
		[Description("Definiert welches Logo angezeigt wird.")]
		[RefreshProperties(RefreshProperties.All)]
		public LogoHerkunft LogoHerkunft
		{
			// Stored in ParaZahl3 as the decimal of the enum value, so a member with value 2 is
			// saved as 2m; reading casts back and truncates any fraction.
			get { return (LogoHerkunft)ParaZahl3; }
			set { base.ParaZahl3 = (decimal)value; }
		}
		#endregion
		#region ParaText1

		[Editor(typeof(VerknuepfungEditor), typeof(UITypeEditor))]
		[DisplayName("Text")]
		[Description("Definieren Sie den Text mit den verknüpften Bausteinen.")]
		[RefreshProperties(RefreshProperties.All)]
		public override string ParaText1
		{
			get { return base.ParaText1; }
			set { base.ParaText1 = value; }
		}
		#endregion
		#region ParaText4

		[Editor(typeof(DiagrammEditor), typeof(UITypeEditor))]
		[DisplayName("Diagramm")]
		[Description("Diagramm einrichten")]
		[RefreshProperties(RefreshProperties.All)]
		public override string ParaText4
		{
			get { return base.ParaText4; }
			set { base.ParaText4 = value; }
		}
		#endregion
		#region SolmeRexWert

		[Category("Sonstiges")]
		[DisplayName("Wert")]
		[RefreshProperties(RefreshProperties.All)]
		public KostenstellenWerte SolmeRexWert
		{
			// Same pattern on ParaZahl5: the grid shows this under the label Wert, while the code
			// and VisibleProperties refer to it as SolmeRexWert.
			get { return (KostenstellenWerte)ParaZahl5; }
			set { base.ParaZahl5 = (decimal)value; }
		}

		#endregion
		#region ParaBoolean2

		[RefreshProperties(RefreshProperties.All)]
		[Category("Sonstiges")]
		[DisplayName("Zusatztext")]
		[Description("Bestimmt ob der Zusatz 'Kostenstelle'/'Kostenträger' vorgesetzt werden soll.")]
		public override bool ParaBoolean2 { get => base.ParaBoolean2; set => base.ParaBoolean2 = value; }
		#endregion
		#region ParaText5

		[RefreshProperties(RefreshProperties.All)]
		[Category("Sonstiges")]
		[DisplayName("Selektion")]
		[Description("Selektionsfilter")]
		public override string ParaText5 { get => base.ParaText5; set => base.ParaText5 = value; }
		#endregion
		#region ParaZahl6

		/// <summary>
		/// Hidden so that ParaZahl6 is edited only through TextbausteinSource, which stores its
		/// enum value there.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override decimal ParaZahl6 { get => base.ParaZahl6; set => base.ParaZahl6 = value; }
		#endregion
		#region TextbausteinSource

		[RefreshProperties(RefreshProperties.All)]
		[Category("Sonstiges")]
		[DisplayName("Herkunft")]
		[Description("Textbausteinherkunft")]
		public TextbausteinSources TextbausteinSource { get => (TextbausteinSources)ParaZahl6; set => ParaZahl6 = (decimal)value; }
		#endregion

		#region VisibleProperties

		/// <summary>
		/// Logo blocks add LogoHerkunft, cost-centre blocks add the value and the prefix flag, and
		/// text-module blocks add the selection filter and the source; every other type uses the
		/// base list unchanged.
		/// </summary>
		public override List<string> VisibleProperties()
		{
			if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.SonstLogo)
			{
				List<string> props = GetAllgemeinProperties();

				props.Add("LogoHerkunft");

				return props;
			}
			else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.SonstKostenstelle)
			{
				List<string> props = GetAllgemeinProperties();

				props.Add("SolmeRexWert");
				// ParaBoolean2 is listed by its property name, not by its display name Zusatztext,
				// because the strings must match property names of this class.
				props.Add("ParaBoolean2");

				return props;
			}
			else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.SonstTextbausteine)
			{
				List<string> props = GetAllgemeinProperties();

				props.Add("ParaText5");
				props.Add("TextbausteinSource");

				return props;
			}

			return base.VisibleProperties();
		}
		#endregion
	}
}
