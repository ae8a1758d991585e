/*
 * Editable settings for period building blocks: year, month, a date format, and two flags about
 * the start of the evaluation. The overrides only add grid attributes around the base values. They
 * fix the display order from 11 to 15 and open ParaFormat in FormatEditor. With no
 * VisibleProperties override, the list of visible property names comes unchanged from the base
 * class.
 */
#region Usings

using System;
using System.ComponentModel;
using System.Drawing.Design;

using Vallalia.ComponentModel;
using Vallalia.Beratung.Design;

#endregion

namespace Vallalia.Beratung.Editable
{
	[TypeConverter(typeof(BausteinEditableConverter))]
	internal class BausteinEditableZeitraeume : BausteinEditableBase
	{
		#region BausteinEditableZeitraeume

		public BausteinEditableZeitraeume(Bausteintext kuerzel, string vallaliaLw)
			: base(kuerzel, vallaliaLw)
		{
		}
		#endregion
		#region ParaJahr

		[PropertyOrder(11)]
		[RefreshProperties(RefreshProperties.All)]
		public override decimal ParaJahr
		{
			get { return base.ParaJahr; }
			set { base.ParaJahr = value; }
		}
		#endregion
		#region ParaMonat

		[PropertyOrder(12)]
		[RefreshProperties(RefreshProperties.All)]
		public override decimal ParaMonat
		{
			get { return base.ParaMonat; }
			set { base.ParaMonat = value; }
		}
		#endregion
		#region ParaFormat

		/// <summary>
		/// The Format attribute restricts FormatEditor to date-time formats, so the stored format
		/// string is applied to a date.
		/// </summary>
		[Editor(typeof(FormatEditor), typeof(UITypeEditor))]
		[FormatEditor.Format(FormatEditor.FormatTyp.DateTime)]
		[PropertyOrder(13)]
		[RefreshProperties(RefreshProperties.All)]
		public override string ParaFormat
		{
			get { return base.ParaFormat; }
			set { base.ParaFormat = value; }
		}
		#endregion
		#region ParaBoolean1

		[PropertyOrder(14)]
		[RefreshProperties(RefreshProperties.All)]
		[Category("Parameter")]
		[DisplayName("Optional Beginn Ausw.")]
		[Description("Falls bei der Auswertung optionales Beginndatum angegeben wurde wird dieses ausgewiesen, sonst Beginn Wj")]
		public override bool ParaBoolean1
		{
			get { return base.ParaBoolean1; }
			set { base.ParaBoolean1 = value; }
		}
		#endregion
		#region ParaBoolean2

		[PropertyOrder(15)]
		[RefreshProperties(RefreshProperties.All)]
		[Category("Parameter")]
		[DisplayName("Über Beginnzeitraum +/-")]
		[Description("Bestimmt ob die Zeitraum/Monats +/- Ermittlung über Beginnzeitraum beginnen soll.")]
		public override bool ParaBoolean2
		{
			get { return base.ParaBoolean2; }
			set { base.ParaBoolean2 = value; }
		}
		#endregion
	}
}
