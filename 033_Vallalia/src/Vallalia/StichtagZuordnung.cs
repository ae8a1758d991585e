/*
 * Links a BaseObject, by reference or by id alone, to a validity period inherited from
 * ZeitraumAngabe, and passes that object's PropertyChanged events on to subscribers of
 * EigenschaftPropertyChanged. The object is subscribed to lazily, only when it is set and at least
 * one handler is attached, and eigenschaftWired tracks this. The Eigenschaft and EigenschaftId
 * setters keep the reference and the id consistent and mark the assignment Changed. Instances sort
 * by the linked object's text.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;

namespace Vallalia {
	internal static class NullDate {
		public static readonly DateTime Value = DateTime.FromOADate(0.0);
	}

	[Serializable]
	[DebuggerDisplay("Gültig von {GueltigAb} bis {GueltigBis}: {Eigenschaft} Gelöscht: {Geloescht}")]
	[TypeConverter("Vallalia.ComponentModel.StichtagZuordnungConverter, DrariRia.Design, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
	[Editor("Vallalia.ComponentModel.Design.StichtagZuordnungEditor, DrariRia.Design, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8", typeof(UITypeEditor))]
	[RefreshProperties(RefreshProperties.All)]
	public class StichtagZuordnung<T> : ZeitraumAngabe, IComparable, IStichtagZuordnungInternal, IStichtagZuordnung where T : BaseObject {
		private T eigenschaft;
		private long eigenschaftId;

		/// <summary>
		/// Wiring state and handlers are NonSerialized, so a deserialized instance starts unwired
		/// and has no subscribers.
		/// </summary>
		[NonSerialized]
		private bool eigenschaftWired;
		[NonSerialized]
		private PropertyChangedEventHandler eigenschaftPropertyChanged;
		public event PropertyChangedEventHandler EigenschaftPropertyChanged {
			add {
				eigenschaftPropertyChanged += value;
				// Only the first handler subscribes to the object, and only if one is set;
				// otherwise the Eigenschaft setter wires it later.
				if(!eigenschaftWired)
					WireEigenschaft();
			}
			remove {
				eigenschaftPropertyChanged -= value;
				// The subscription to the object is dropped once the last handler is removed.
				if(eigenschaftWired && eigenschaftPropertyChanged == null)
					UnwireEigenschaft();
			}
		}

		private void UnwireEigenschaft() {
			if(eigenschaft != null)
				((INotifyPropertyChanged)eigenschaft).PropertyChanged -= OnEigenschaftPropertyChanged;
			eigenschaftWired = false;
		}
		private void WireEigenschaft() {
			// Without an object there is nothing to subscribe to, and without handlers there is
			// nothing to forward to.
			if(eigenschaft != null && eigenschaftPropertyChanged != null) {
				((INotifyPropertyChanged)eigenschaft).PropertyChanged += OnEigenschaftPropertyChanged;
				eigenschaftWired = true;
			}
		}
		private void OnEigenschaftPropertyChanged(object sender, PropertyChangedEventArgs e) {
			// The linked object is passed on as the sender, not this assignment.
			eigenschaftPropertyChanged?.Invoke(sender, e);
		}

		/// <summary>Erstellt ein neues Objekt.</summary>
		public StichtagZuordnung() { }
		internal StichtagZuordnung(T eigenschaft) {
			if (eigenschaft == null) throw new ArgumentNullException("eigenschaft");

			this.eigenschaft = eigenschaft;
			this.eigenschaftId = eigenschaft.Id;
		}
		/// <summary>
		/// Only the id is known here, so Eigenschaft stays null and EigenschaftId returns the
		/// stored id.
		/// </summary>
		internal StichtagZuordnung(long propertyId, DateTime gueltigAb, DateTime gueltigBis) : this(gueltigAb, gueltigBis) {
			this.eigenschaftId = propertyId;
		}
		internal StichtagZuordnung(T eigenschaft, DateTime gueltigAb, DateTime gueltigBis) : this(gueltigAb, gueltigBis) {
			if (eigenschaft == null) throw new ArgumentNullException("eigenschaft");

			this.eigenschaft = eigenschaft;
			this.eigenschaftId = eigenschaft.Id;
		}
		internal StichtagZuordnung(DateTime gueltigAb, DateTime gueltigBis) {
			this.GueltigAb = gueltigAb;
			this.GueltigBis = gueltigBis;
		}

		/// <summary>Die eindeutige Objekt-ID des verknüpften Geschäftsobjekts.</summary>
		public long EigenschaftId {
			// A linked object's current Id takes precedence over the stored id, so an object that
			// receives its Id after assignment reports the new Id.
			get { return eigenschaft?.Id ?? eigenschaftId; }
			protected internal set { 
				// A differing value drops a linked object whose Id no longer matches, so the
				// reference and the id cannot disagree.
				if(value != eigenschaftId) {
					if(eigenschaft != null && eigenschaft.Id != value) {
						if(eigenschaftWired)
							UnwireEigenschaft();
						eigenschaft = null;
					}
					eigenschaftId = value;
					Changed = true;
				}
			}
		}

		/// <summary>Verknüpfung zu einem Geschäftsobjekt, das mit den Daten verknüpft werden soll.</summary>
		public T Eigenschaft {
			get { return eigenschaft; }
			internal set {
				if(!ReferenceEquals(eigenschaft, value)) {
					if(eigenschaftWired)
						UnwireEigenschaft();
					eigenschaft = value;
					WireEigenschaft();
					if(value == null)
						EigenschaftId = 0;
					else {
						EigenschaftId = value.Id;
						// A new object with Id 0 over a stored id of 0 changes no id, so Changed
						// would otherwise stay unset.
						if(value.Id == 0)
							Changed = true;
					}
					OnPropertyChanged("Eigenschaft");
				}
			}
		}

		internal string EigenschaftToString() { return Eigenschaft?.ToString(); }
		BaseObject IStichtagZuordnung.Eigenschaft { get { return Eigenschaft; } set { Eigenschaft = (T)value; } }
		/// <summary>
		/// Unlike the public getter, this reads the stored id and not the linked object's Id.
		/// </summary>
		long IStichtagZuordnungInternal.EigenschaftId { get { return eigenschaftId; } set { EigenschaftId = value; } }


		int IComparable.CompareTo(object obj) {
			var isz = obj as StichtagZuordnung<T>;
			// This instance sorts before null or any object that is not a StichtagZuordnung<T>.
			if(isz == null) return -1;
			// The comparison ignores case, so a text of "A" sorts before "b", and a null text
			// sorts first.
			return StringComparer.CurrentCultureIgnoreCase.Compare(EigenschaftToString(), isz.EigenschaftToString());
		}
	}
}
