/*
 * Turns text typed into a Land property into the matching DrariRia.Land object. It uses the data
 * service of a BaseObjectDesignerHost taken from the descriptor context. Without such a host,
 * CanConvertFrom defers to the base converter and ConvertFrom returns null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia;
using Vallalia.SearchProviders;
using DrariRia;

namespace Vallalia.ComponentModel {
	internal class LandConverter : BaseObjectConverter {

		/// <summary>
		/// The host is cached from the first context that supplies one and reused for later calls,
		/// even with other contexts.
		/// </summary>
		private BaseObjectDesignerHost host;

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
			return base.GetProperties(context, value, attributes);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			GetHost(context);
			if (this.host != null && sourceType == typeof(string)) {
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {

			GetHost(context);
			if (this.host != null && value is string && context != null) {
				var k = (string)value;
				if (string.IsNullOrEmpty(k)) return null;
				List<long> ids = new List<long>(this.host.DataService.GetSearchProvider(typeof(LandSearchProvider)).FindIds(typeof(DrariRia.Land), k));
				DateTime dt = DateTime.Now;
				bool getts = false;
				BaseObject bo = FindOwner(context);
				// When the owning object carries a timestamp, the Land is loaded as of that time;
				// otherwise the undated list is used.
				if (bo != null && bo.TimeStampSpecified) {
					dt = bo.TimeStamp;
					getts = true;
				}
				// Only an unambiguous match is returned. Zero or several ids, or a list that is
				// not exactly one entry long, give null.
				if (ids.Count == 1) {
					System.Collections.IList al;
					if (getts) al = this.host.DataService.GetList(typeof(DrariRia.Land), dt, ids);
					else al = this.host.DataService.GetList(typeof(DrariRia.Land), ids);
					if (al.Count == 1)
						return al[0];
				}
			}
			return null;
		}

		private static BaseObject FindOwner(ITypeDescriptorContext context) {
			if (context == null) return null;
			BaseObject bo = context.Instance as BaseObject;
			if (bo == null) return null;
			// For a zuordnung, the timestamp comes from its assigned Eigenschaft.
			IStichtagZuordnung sz = bo as IStichtagZuordnung;
			if (sz != null) return sz.Eigenschaft;
			return bo;
		}

		private void GetHost(ITypeDescriptorContext context) {
			if (this.host == null && context != null)
				this.host = context.GetService(typeof(BaseObjectDesignerHost)) as BaseObjectDesignerHost;
		}
	}
}
