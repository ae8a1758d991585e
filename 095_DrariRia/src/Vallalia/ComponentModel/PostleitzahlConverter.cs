/*
 * Converts postal-code text for the property grid and offers the codes loaded from the host's
 * DataService as suggestions that need not be used. The BaseObjectDesignerHost is either passed to
 * Default or fetched from the first context that provides it; while no host is known, these
 * features stay off. Converting a string looks up matching places and, on exactly one match,
 * writes it into the Anschrift's Ort. The text itself is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using DrariRia;

namespace Vallalia.ComponentModel {
	internal class PostleitzahlConverter : TypeConverter {
		private BaseObjectDesignerHost host;
		private TypeConverter.StandardValuesCollection postleitzahlen;

		internal static PostleitzahlConverter Default(BaseObjectDesignerHost host) {
			return new PostleitzahlConverter { host = host};
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
			// The host is looked up on the first call that has a context; standard values are
			// offered only once a host is known.
			if (context != null && host == null) {
				GetHost(context);
			}
			return (host != null);
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
			// Returning false lets users enter codes that are not in the list.
			return false;
		}

		public override StandardValuesCollection GetStandardValues(
			ITypeDescriptorContext context) {

			// The list is loaded once and then cached. Without a host it stays null and null is
			// returned, so a later call tries again.
			if (postleitzahlen == null) {
				if(host == null && context != null) {
					GetHost(context);
				}

				if(host != null) {
					LoadPostleitzahlen();
				}
			}
			return postleitzahlen;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {

			if (host == null) {
				GetHost(context);
			}

			if(sourceType == typeof(String) && host != null) {
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			if (host == null) {
				GetHost(context);
			}
			String text = value as String;
			if (host != null && !String.IsNullOrEmpty(text) && context != null) {
				Anschrift anschrift;
				FlattenedPropertyDescriptor fpd = context.PropertyDescriptor as FlattenedPropertyDescriptor;
				if (fpd != null) {
					anschrift = fpd.Zuordnung.Eigenschaft as Anschrift;
				} else {
					anschrift = context.Instance as Anschrift;
				}
				if (anschrift != null) {
					List<string> list = host.DataService.FindOrt(text);
					// Ort is set only on a single match and only when the text differs from the
					// current PLZ, ignoring case. Re-entering the same code therefore leaves a
					// hand-edited Ort as it is.
					if (list.Count == 1 && !String.Equals(anschrift.PLZ, text, StringComparison.OrdinalIgnoreCase)) {
						anschrift.Ort = list[0];
					}
				}
				// The converter returns the input string itself, not an object of another type.
				return value;
			}
			return base.ConvertFrom(context, culture, value);
		}


		private void LoadPostleitzahlen() {
			this.postleitzahlen = new TypeConverter.StandardValuesCollection(host.DataService.LoadPostleitzahlen());
		}

		private void GetHost(ITypeDescriptorContext context) {
			if (host == null && context != null) {
				this.host = context.GetService(typeof(BaseObjectDesignerHost)) as BaseObjectDesignerHost;
			}
		}
	}
}
