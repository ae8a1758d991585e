/*
 * Provides an editable validity range (start and end date) for the property grid. It works on a
 * copy of a ZeitraumAngabe and writes both dates back to the original only in EndEdit.
 * DateTime.MinValue as start and DateTime.MaxValue as end mark an open side, and the VonSet,
 * BisSet, Restricted and Unrestricted flags read and set these markers. Each setter raises
 * PropertyChanged with an empty name, which bindings treat as all properties having changed.
 * MyConverter shows the markers as empty text.
 */
using System;
using System.ComponentModel;
using System.Text;
using Vallalia;
using Vallalia.ComponentModel.Design;

namespace Vallalia.ComponentModel {
	/// <summary>
	/// Kapselt Property-Gültigkeiten, indem IStichtagZuordnung-Properties darauf gesetzt werden können.
	/// </summary>
	[Editor(typeof(GueltigkeitEditor), typeof(System.Drawing.Design.UITypeEditor))]
	internal class Gueltigkeit : IEditableObject, INotifyPropertyChanged {
		#region IStichtagZuordnung-Behaviour

		private readonly ZeitraumAngabe origZeitraum;
		private readonly ZeitraumAngabe myZeitraum;
		/// <summary>
		/// An IStichtagZuordnung that is not a ZeitraumAngabe arrives as null and is rejected by
		/// the other constructor.
		/// </summary>
		internal Gueltigkeit(IStichtagZuordnung zuordnung) : this(zuordnung as ZeitraumAngabe) {
		}

		internal Gueltigkeit(ZeitraumAngabe zeitraum) {
			if (zeitraum == null) throw new ArgumentNullException("zeitraum");
			this.origZeitraum = zeitraum;
			this.myZeitraum = (ZeitraumAngabe)this.origZeitraum.Clone(true);
		}

		/// <summary>
		/// Die Gültigkeitsangabe als Datum.
		/// </summary>
		[TypeConverter(typeof(MyConverter))]
		public DateTime Bis {
			get { return this.myZeitraum.GueltigBis; }
			set {
				this.myZeitraum.GueltigBis = value;
				this.OnPropertyChanged(string.Empty);
			}
		}
		
		/// <summary>
		/// Die Gültigkeitsangabe als Datum.
		/// </summary>
		[TypeConverter(typeof(MyConverter))]
		public DateTime Von {
			get { return this.myZeitraum.GueltigAb; }
			set {
				this.myZeitraum.GueltigAb = value;
				this.OnPropertyChanged(string.Empty);
			}
		}

		/// <summary>
		/// Interner Schalter, damit das Grid Datum von einer Eigenschaft unterscheidet, die eben keins hat.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool VonSet {
			get { return this.myZeitraum.GueltigAb > DateTime.MinValue; }
			set {
				if (!value) {
					this.myZeitraum.GueltigAb = DateTime.MinValue;
					this.OnPropertyChanged(string.Empty);
				}
			}
		}
		
		/// <summary>
		/// Interner Schalter, damit das Grid Datum von einer Eigenschaft unterscheidet, die eben keins hat.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool BisSet {
			// Any end on or after the date part of MaxValue counts as open, which matches ToString
			// and MyConverter.
			get { return this.myZeitraum.GueltigBis < DateTime.MaxValue.Date; }
			set {
				if (!value) {
					this.myZeitraum.GueltigBis = DateTime.MaxValue;
					this.OnPropertyChanged(string.Empty);
				}
			}
		}
		
		/// <summary>
		/// Nur, wenn es von oder bis gibt, ist <see cref="IStichtagZuordnung">die Eigenschaft</see> eingeschränkt.
		/// </summary>
		public bool Restricted {
			get { return this.VonSet || this.BisSet; }
			set {
				// Setting true only turns a fully open range into one that starts today. Setting
				// false changes nothing; Unrestricted is what clears the range.
				if (value && !this.VonSet && !this.BisSet) {
					this.myZeitraum.GueltigAb = DateTime.Today;
					this.OnPropertyChanged(string.Empty);
				}
			}
		}
		
		public bool Unrestricted {
			get { return !this.Restricted; }
			set {
				if (value && this.Restricted) {
					this.myZeitraum.GueltigAb = DateTime.MinValue;
					this.myZeitraum.GueltigBis = DateTime.MaxValue;
					this.OnPropertyChanged(string.Empty);
				}
			}
		}
		
		public override string ToString() {
			return ToString(this.myZeitraum.GueltigAb, this.myZeitraum.GueltigBis);
		}
		
		internal static string ToString(DateTime gueltigAb, DateTime gueltigBis) {
			if (gueltigAb == DateTime.MinValue && gueltigBis >= DateTime.MaxValue.Date) {
				return "ohne Einschränkung";
			}
			var sb = new StringBuilder();
			// A start after today reads "ab <date>", otherwise "seit <date>". A set end appends
			// "bis <date>", so a past start with an end gives "seit <start> bis <end>", and an
			// open start with an end gives only "bis <end>".
			if (gueltigAb > DateTime.MinValue) {
				if (gueltigAb.Date > DateTime.Today) {
					sb.AppendFormat("ab {0:d}", gueltigAb);
				} else {
					sb.AppendFormat("seit {0:d}", gueltigAb);
				}
			}
			if (gueltigBis < DateTime.MaxValue.Date) {
				if (sb.Length > 0)
					sb.Append(" ");
				sb.AppendFormat("bis {0:d}", gueltigBis);
			}
			
			return sb.ToString();
		}
		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string propertyName) {
			if (this.PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region IEditableObject Members

		/// <summary>
		/// Edits already go to the copy alone, and only EndEdit moves them to the original.
		/// </summary>
		public void BeginEdit() {
		}

		public void CancelEdit() {
		}

		public void EndEdit() {
			this.origZeitraum.GueltigAb = this.myZeitraum.GueltigAb;
			this.origZeitraum.GueltigBis = this.myZeitraum.GueltigBis;
		}

		#endregion

		#region Datum-Handling

		internal class MyConverter : DateConverter {
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
				if (destinationType == typeof(string) && value is DateTime) {
					var d = (DateTime)value;
					// Dates strictly between the two markers are shown as short dates. The markers
					// themselves become an empty cell.
					if (d > DateTime.MinValue && d < DateTime.MaxValue.Date)
						return d.ToShortDateString();
					else
						return string.Empty;
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
		#endregion
	}
}
