using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;

namespace Vallalia.ComponentModel {

	/// <summary>
	/// Beschreibt eine <see cref="PropertyDescriptor">Eigenschaft</see> für einen <see cref="StichtagZuordnung">StichtagZuordnungA</see>&lt;T&gt;, von welcher T-Sorte die Liste
	/// <see cref="StichtagZuordnung.Eigenschaften">Eigenschaften</see> handelt.
	/// </summary>
	[DebuggerDisplay("Collection: {collectionType} {collection}, Elements: {elementType}")]
	internal class StichtagZuordnungDescriptor : PropertyDescriptor, IDisposable {
		
		#region Fields

		private readonly IStichtagZuordnung zuordnung;
		private readonly IStichtagZuordnungCollection collection;
		private readonly Type collectionType;
		private readonly Type elementType;
		private readonly BaseObject collectionOwner;
		private readonly PropertyDescriptor collectionDescriptor;
		private readonly int index;
		private string displayName;
		private bool wired;
		#endregion

		#region Ctr
		/// <summary>
		/// The property name is the type name of the assigned Eigenschaft, or of the element type
		/// while no Eigenschaft is assigned. RefreshProperties.All
		/// makes the grid requery the whole list after a change. The zuordnung's change events are
		/// hooked at once, so callers must Dispose the descriptor to detach them.
		/// </summary>
		internal StichtagZuordnungDescriptor(BaseObject collectionOwner, PropertyDescriptor collectionDescriptor, IStichtagZuordnungCollection collection, IStichtagZuordnung zuordnung, int index) : base(GetPropertyName(collection, zuordnung), new Attribute[] { RefreshPropertiesAttribute.All }) {
			if (collection == null) throw new ArgumentNullException("collection");
			if (zuordnung == null) throw new ArgumentNullException("zuordnung");
			if (collectionOwner == null) throw new ArgumentNullException("collectionOwner");
			if (collectionDescriptor == null) throw new ArgumentNullException("collectionDescriptor");

			this.zuordnung = zuordnung;
			this.index = index;
			this.collection = collection;
			this.collectionType = collection.GetType();
			// Precondition: the collection's runtime type is generic. Its first type argument
			// names the element type used for the fallback display name.
			this.elementType = this.collectionType.GetGenericArguments()[0];
			this.collectionOwner = collectionOwner;
			this.collectionDescriptor = collectionDescriptor;
			this.WireZuordnung();
		}

		/// <summary>
		/// Detaches the handlers when Dispose was never called.
		/// </summary>
		~StichtagZuordnungDescriptor() {
			this.Dispose(false);
		}

		private static string GetPropertyName(IStichtagZuordnungCollection collection, IStichtagZuordnung zuordnung) {
			if (zuordnung.Eigenschaft != null) return zuordnung.Eigenschaft.GetType().Name;
			return collection.GetType().GetGenericArguments()[0].Name;
		}

		#endregion
		#region Eigenschaften
		/// <summary>
		/// Das Objekt, dem die Sammlung gehört.
		/// </summary>
		public BaseObject CollectionOwner {
			get { return this.collectionOwner; }
		}
		#endregion
		#region Overrides


		/// <summary>
		/// Wenn sich der Name, oder der Wert ändert, kommt diese Property nicht alleine, brauchts die niemand,
		/// dafür wird der Zwischeneintrag angepaßt.
		/// </summary>
		public override string DisplayName {
			get {
				// The name is cached. It is rebuilt only after a change event or ResetValue has
				// cleared it.
				if (this.displayName == null) {
					this.BuildDisplayName();
				}
				return this.displayName;
			}
		}

		/// <summary>
		/// Die Zwischeneinträge haben keine Beschreibung.
		/// </summary>
		public override string Description {
			get { return string.Empty; }
		}

		/// <summary>
		/// Für die Dauer der Inlineanzeige läßt er sich expanden.
		/// </summary>
		public override TypeConverter Converter {
			get { return StichtagZuordnungConverter.Expandable; }
		}

		/// <summary>
		/// Der UITypeEditor ist nicht nur hilfreich, sondern wird vom ExpandableObjectConverter auch benötigt,
		/// wenn der noch im expand-plus-Bereich eine UITypeEditor:Styles.Modal-Aufforderung hereinbekommt. Das reagiert
		/// über diesen IUITypeEditor hier.
		/// </summary>
		/// <param name="editorBaseType"></param>
		/// <returns></returns>
		public override object GetEditor(Type editorBaseType) {
			return new UITypeEditor();
		}

		/// <summary>
		/// True.
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>
		public override bool CanResetValue(object component) {
			return true;
		}

		/// <summary>
		/// Der Typ der Sammlung das übergeordneten Elements.
		/// </summary>
		public override Type ComponentType {
			get { return this.collectionType; }
		}

		/// <summary>
		/// Der Wert ist der StichtagZuordnungA&lt;T&gt; als zugeordnetes Element.
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>
		public override object GetValue(object component) {
			return this.zuordnung;
		}

		/// <summary>
		/// false.
		/// </summary>
		public override bool IsReadOnly {
			get { return false; }
		}

		/// <summary>
		/// Es ist die StichtagZuordnungA&lt;T&gt;
		/// </summary>
		public override Type PropertyType {
			get { return this.zuordnung.GetType(); }
		}

		/// <summary>
		/// Setzt den Anzeigenamen zurück. Bereits gespeicherte Zuordnungen werden als gelöscht markiert,
		/// neue Zuordnungen werden aus der Sammlung entfernt.
		/// </summary>
		/// <param name="component"></param>
		public override void ResetValue(object component) {
			this.displayName = null;

			// A stored zuordnung (Id > 0) stays in the collection and is only marked deleted. An
			// unsaved one (Id 0 or below) is removed outright.
			if (zuordnung.Id > 0) {
				this.zuordnung.Geloescht = true;
			} else {
				this.collection.Remove(this.zuordnung);
			}
		}

		/// <summary>
		/// Hier nicht erlaubt.
		/// </summary>
		/// <param name="component"></param>
		/// <param name="value"></param>
		public override void SetValue(object component, object value) {
			throw new NotSupportedException();
		}

		/// <summary>
		/// Nur serialisieren, wenn der Zuordnung eine Eigenschaft zugewiesen ist.
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>
		public override bool ShouldSerializeValue(object component) {
			return (this.zuordnung.Eigenschaft != null);
		}

		#region Equalability

		public override int GetHashCode() {
			// Hash and Equals identify the slot (owner, collection property, collection, index),
			// not the zuordnung object. Equals also needs matching base member data, e.g. the same
			// name.
			return this.collectionOwner.GetHashCode() ^ this.collectionDescriptor.GetHashCode() ^ this.collection.GetHashCode() ^ this.index.GetHashCode();
		}

		public override bool Equals(object obj) {
			if (object.ReferenceEquals(this, obj)) return true;
			StichtagZuordnungDescriptor that = obj as StichtagZuordnungDescriptor;
			if (that == null) return false;
			return base.Equals(obj) && object.ReferenceEquals(this.collectionOwner, that.collectionOwner) && object.ReferenceEquals(this.collection, that.collection) && this.index == that.index && this.collectionDescriptor.Equals(that.collectionDescriptor);
		}
		#endregion
		#endregion

		#region Internals

		internal IStichtagZuordnungCollection Collection {
			get { return this.collection; }
		}

		/// <summary>
		/// Die übergeordnete Eigenschaft ist hier die <see cref="IStichtagZuordnungCollection">Sammlung</see> selbst.
		/// </summary>
		internal PropertyDescriptor ParentProperty {
			get { return this.collectionDescriptor; }
		}
		#endregion

		#region Displayname-BaseObjectConverter Handling

		private void BuildDisplayName() {
			// Without an Eigenschaft, the element type's display name is shown.
			if (this.zuordnung.Eigenschaft == null)
				this.displayName = BaseObjectConverter.GetDisplayName(this.elementType);
			else
				this.displayName = this.zuordnung.Eigenschaft.ToString();
		}
		#endregion

		#region Änderungsüberwachung

		private void WireZuordnung() {
			// Guards against subscribing twice. The zuordnung must implement
			// INotifyPropertyChanged, or the cast throws.
			if (this.wired) return;
			((INotifyPropertyChanged)this.zuordnung).PropertyChanged += this.OnZuordnungChanged;
			this.zuordnung.EigenschaftPropertyChanged += this.OnZuordnungChanged;
			this.wired = true;
		}

		private void UnwireZuordnung() {
			if (this.wired) {
				((INotifyPropertyChanged)this.zuordnung).PropertyChanged -= this.OnZuordnungChanged;
				this.zuordnung.EigenschaftPropertyChanged -= this.OnZuordnungChanged;
				this.wired = false;
			}
		}

		/// <summary>
		/// Any change of the zuordnung or its Eigenschaft can alter the shown name, so only the
		/// cache is cleared.
		/// </summary>
		private void OnZuordnungChanged(object sender, PropertyChangedEventArgs e) {
			this.displayName = null;
		}
		#endregion

		#region IDisposable Members

		protected virtual void Dispose(bool disposing) {
			this.UnwireZuordnung();
		}

		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

	}
}
