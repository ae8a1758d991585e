using System;
using System.ComponentModel;
using Vallalia.BusinessObjects;
using DrariRia;

namespace Vallalia.ComponentModel
{
	class BundeslandTextConverter : TypeConverter
	{
		private BaseObjectDesignerHost host;

		/// <summary>
		/// Gibt an, ob der Editor für diese Eigenschaft
		/// eine Auflistung von Standardwerten unterstützt
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			GetHost(context);
			return host != null;
		}

		/// <summary>
		/// Gibt an, ob eine persönliche Eigenschaftssuche in der Standardwerte-Auflistung
		/// enthalten ist.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			if (context == null)
				return false;

			Anschrift a = context.Instance as Anschrift;
			if (a == null)
				return false;

			GetHost(context);
			if (host != null && a.Land != null)
		    {
				// The list is exclusive only for German addresses (ISO code "de",
				// case-insensitive); other countries allow free text.
				return String.Equals(a.Land.ISOCode2, "de", StringComparison.OrdinalIgnoreCase);
		    }

			return base.GetStandardValuesExclusive(context);
		}

		/// <summary>
		/// Gibt die Standardwerte an, die für den
		/// angegebenen Kontext zulässig sind.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Always uses the base values; only the support and exclusivity checks depend on the
			// host.
			return base.GetStandardValues(context);
		}

		private void GetHost(ITypeDescriptorContext context)
		{
			// The first host found stays cached for the lifetime of this converter instance.
			if (host == null && context != null)
				host = context.GetService(typeof(BaseObjectDesignerHost)) as BaseObjectDesignerHost;
		}
	}
}
