/*
 * Presents a text block in a property grid, exposing its generic parameter slots under evaluation
 * names. ParaText1 holds the chosen evaluation, ParaText2 its settings and the hidden ParaText3
 * the base settings. Changing ParaText1 clears ParaText2. For AuswLatenteSteuern blocks,
 * VisibleProperties replaces ParaZahl1 with the typed LatAuswertung.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Beratung.Design;
using System.Drawing.Design;
using System.ComponentModel;

namespace Vallalia.Beratung.Editable
{
  [EditorBrowsable(EditorBrowsableState.Never)]
	[TypeConverter(typeof(BausteinEditableConverter))]
	public class BausteinEditableAuswertung : BausteinEditableBase
	{
		public BausteinEditableAuswertung(Bausteintext kuerzel, string vallaliaLw)
			: base(kuerzel, vallaliaLw)
		{
		}

		[Category("Auswertung")]
		[DisplayName("Auswertung")]
		[Description("Definiert die Auswertung die geladen werden soll")]
		[Editor(typeof(AuswertungSelectEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ExclusiveValuesConverter))]
		[RefreshProperties(RefreshProperties.All)]
		public override string ParaText1
		{
			get
			{
				return base.ParaText1;
			}
			set
			{
				// Settings are cleared only when the evaluation really changes, so settings chosen
				// for one evaluation do not stay attached to another. RefreshProperties.All makes
				// the grid show the emptied value.
				if (base.ParaText1 != value)
				{
					base.ParaText1 = value;
					this.ParaText2 = String.Empty;
				}
			}
		}

		[Category("Auswertung")]
		[DisplayName("Einstellungen")]
		[Description("Filterung/Ansichteinschränkungen für die Auswertung")]
		[Editor(typeof(AuswertungSettingsEditor), typeof(UITypeEditor))]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(ExclusiveValuesConverter))]
		public override string ParaText2
		{
			get
			{
				return base.ParaText2;
			}
			set
			{
				base.ParaText2 = value;
			}
		}
		[Browsable(false)]
		public override string ParaText3
		{
			get
			{
				return base.ParaText3;
			}
			set
			{
				base.ParaText3 = value;
			}
		}


		/// <summary>
		/// The three wrappers go through the overridable ParaText properties, so setting a new
		/// AuswertungGuid also clears AuswertungInhSettings.
		/// </summary>
		[Browsable(false)]
		public string AuswertungGuid
		{
			get
			{
				return this.ParaText1;
			}
			set
			{
				this.ParaText1 = value;
			}
		}
		[Browsable(false)]
		public string AuswertungInhSettings
		{
			get
			{
				return this.ParaText2;
			}
			set
			{
				this.ParaText2 = value;
			}
		}
		[Browsable(false)]
		public string AuswertungBaseSettings
		{
			get
			{
				return this.ParaText3;
			}
			set
			{
				this.ParaText3 = value;
			}
		}

		public override decimal ParaZahl1
		{
			get
			{
				return base.ParaZahl1;
			}
			set
			{
				base.ParaZahl1 = value;
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[Category("Parameter")]
		[DisplayName("Auswertungstyp")]
		public Vallalia.Rechnungswesen.LatenteSteuernAuswertungen LatAuswertung
		{
			get
			{
				// The decimal slot is cast to the enum. A stored 2 reads as the member with value
				// 2, and any fractional part is dropped.
				return (Vallalia.Rechnungswesen.LatenteSteuernAuswertungen)this.ParaZahl1;
			}
			set
			{
				this.ParaZahl1 = (decimal)value;
			}
		}

		public override List<string> VisibleProperties()
		{
			if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AuswLatenteSteuern)
			{
				// For latent-tax blocks, the raw number field is hidden and the enum editor is
				// shown in its place.
				var vis = base.VisibleProperties();
				vis.Remove("ParaZahl1");
				vis.Add("LatAuswertung");
				return vis;
			}
			else
				return base.VisibleProperties();
		}
	}
}
