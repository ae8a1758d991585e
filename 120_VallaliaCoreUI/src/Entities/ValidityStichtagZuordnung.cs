/*
 * Pairs a validity period from ValidityZeitraumangabe with one entity of type T, or with only that
 * entity's id, and records which of the entity's properties changed. The Eigenschaft setter
 * subscribes to the entity's PropertyChanged event. OnEigenschaftPropertyChanged then stores each
 * relevant change in a dictionary keyed by property name, taking the old value from a clone made
 * at construction. The dictionary is emptied when the entity reports IsDirty false or when
 * ResetChangedPropertiesFromEigenschaft is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Vallalia.Core.UI;
using Vallalia.Core.UI.Entities;
using Vallalia.Core.UI.Extensions;

namespace Vallalia.Core.UI.Entities
{
	[Serializable]
	public class ValidityStichtagZuordnung<T> : ValidityZeitraumangabe, IValidityStichtagZuordnung<T>, IComparable, ICloneable where T : IPresentationEntity, ICloneable, System.ComponentModel.INotifyPropertyChanged
	{
		#region Fields

		private T _eigenschaft;

		/// <summary>
		/// Snapshot taken at construction; every recorded OldValue is read from it, so it holds the
		/// value before the first change, not the previous one.
		/// </summary>
		private T _eigenschaftOriginal;

		private long _eigenschaftId;

		private bool _eigenschaftWired;

		private List<string> _exclusionChangedPropertiesFromEigenschaft = new List<string>();

		private System.Collections.Generic.IDictionary<string, ChangedPropertyWithValues> _changedPropertiesFromEigenschaft =
			new System.Collections.Generic.Dictionary<string, ChangedPropertyWithValues>();

		#endregion Fields

		#region Konstruktoren

		/// <summary>
		/// PARAMETERLOSER KONSTRUKTOR WGY. WCF!!!
		/// </summary>
		public ValidityStichtagZuordnung() { }

		#endregion

		#region Eigenschaften

		/// <summary>
		/// Gets a new Guid only in the constructors that take an entity; the other constructors
		/// leave Guid.Empty.
		/// </summary>
		public Guid UniqueId { get; private set; }

		public IReadOnlyDictionary<string, ChangedPropertyWithValues> GetChangedPropertiesFromEigenschaft()
		{
			return _changedPropertiesFromEigenschaft as IReadOnlyDictionary<string, ChangedPropertyWithValues>;
		}

		#endregion Eigenschaften

		#region Konstruktoren

		/// <summary>
		/// Konstruktor für neue Eigenschaft
		/// </summary>
		/// <param name="eigenschaft"></param>
		public ValidityStichtagZuordnung(T eigenschaft)
		{
			if (eigenschaft == null)
			{
				throw new ArgumentNullException(nameof(_eigenschaft));
			}

			// Goes through the setter. An entity with Id 42 stores 42 and sets IsDirty; an entity
			// with Id 0 leaves the id at 0 and sets IsDirty through the Id-0 branch.
			Eigenschaft = eigenschaft;
			_eigenschaftOriginal = (T)eigenschaft.Clone();
			UniqueId = Guid.NewGuid();

			ResetChangedPropertiesFromEigenschaft();
		}

		internal ValidityStichtagZuordnung(long propertyId, DateTime gueltigAb, DateTime gueltigBis)
			: this(gueltigAb, gueltigBis)
		{
			_eigenschaftId = propertyId;
		}

		internal ValidityStichtagZuordnung(T eigenschaft, DateTime gueltigAb, DateTime gueltigBis)
			: this(gueltigAb, gueltigBis)
		{
			if (eigenschaft == null)
			{
				throw new ArgumentNullException(nameof(_eigenschaft));
			}

			// Assigns the field directly, bypassing the setter, so EigenschaftId and IsDirty are
			// not touched and no notification is raised.
			_eigenschaft = eigenschaft;
			_eigenschaftOriginal = (T)eigenschaft.Clone();
			_eigenschaftId = eigenschaft.Id;
			UniqueId = Guid.NewGuid();

			ResetChangedPropertiesFromEigenschaft();
		}

		internal ValidityStichtagZuordnung(DateTime gueltigAb, DateTime gueltigBis)
		{
			GueltigAb = gueltigAb;
			GueltigBis = gueltigBis;

			ResetChangedPropertiesFromEigenschaft();
		}

		#endregion

		#region private Methoden

		private void UnwireEigenschaft()
		{
			if (_eigenschaft != null)
			{
				_eigenschaft.PropertyChanged -= OnEigenschaftPropertyChanged;
			}

			_eigenschaftWired = false;
		}

		private void WireEigenschaft()
		{
			if (_eigenschaft != null)
			{
				_eigenschaft.PropertyChanged += OnEigenschaftPropertyChanged;
				_eigenschaftWired = true;
			}
		}

		private void OnEigenschaftPropertyChanged(object sender,
			System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Looks the property up on the sender's runtime type; both values are kept as ToString
			// text, and a missing property or a null value gives null.
			PropertyInfo propertyInfo = sender.GetType().GetProperty(e.PropertyName, BindingFlags.Public | BindingFlags.Instance);
			var newValue = propertyInfo?.GetValue(sender)?.ToString();
			var oldValue = propertyInfo?.GetValue(_eigenschaftOriginal)?.ToString();
			var displayName = propertyInfo.GetDisplayNameAttributeValue();

			// Skips bookkeeping names and any name that starts or ends with Id, so ParentId and
			// Identifier are both ignored, as is any exact name on the exclusion list.
			if (e.PropertyName == "IgnoreValidation" || e.PropertyName == nameof(HasErrors) ||
				e.PropertyName == nameof(GetEntitaetsErrors) || e.PropertyName == nameof(Geloescht) ||
				e.PropertyName.StartsWith("Id") || e.PropertyName.EndsWith("Id") ||
				_exclusionChangedPropertiesFromEigenschaft.Any(x => x == e.PropertyName))
			{
				return;
			}
			// HINWEIS: In dieser Methode steht weiter unten ein Fall, bei dem sich die Property IsDirty im Aufruf ändert
			// --> diese wird aber nicht in die Liste aufgenommen.

			if (e.PropertyName == nameof(IsDirty))
			{
				// The entity becoming clean again drops all recorded changes; becoming dirty
				// records nothing.
				if (!Eigenschaft.IsDirty)
				{
					ResetChangedPropertiesFromEigenschaft();
				}
			}
			else
			{
				// The indexer overwrites any earlier entry, so editing a property from A to B and
				// then to C leaves OldValue A and NewValue C.
				_changedPropertiesFromEigenschaft[e.PropertyName] =
					new ChangedPropertyWithValues { PropertyName = e.PropertyName, NewValue = newValue, OldValue = oldValue, DisplayName = displayName };
			}
		}

		#endregion private Methoden

		#region Öffentliche Methoden

		public void ResetChangedPropertiesFromEigenschaft()
		{
			_changedPropertiesFromEigenschaft.Clear();
		}

		/// <summary>
		/// Names that have no entry are skipped, because Dictionary.Remove just returns false for
		/// them.
		/// </summary>
		public void RemoveChangedPropertiesFromEigenschaft(params string[] propertyNames)
		{
			if (propertyNames == null)
			{
				throw new ArgumentNullException(nameof(propertyNames));
			}

			foreach (var key in propertyNames)
			{
				_changedPropertiesFromEigenschaft.Remove(key);
			}
		}

		#endregion

		#region Öffentliche Eigenschaften

		public long EigenschaftId
		{
			get
			{
				// The entity's own Id takes precedence; the stored id is used only when the pair
				// has no entity.
				if (_eigenschaft != null)
				{
					return _eigenschaft.Id;
				}

				return _eigenschaftId;
			}
			protected internal set
			{
				// Setting an id that differs from the entity's own drops the entity, because id
				// and entity must agree; the dropped entity is unsubscribed first.
				if (value != _eigenschaftId)
				{
					if (_eigenschaft != null && _eigenschaft.Id != value)
					{
						UnwireEigenschaft();
						_eigenschaft = default(T);
						ResetChangedPropertiesFromEigenschaft();
					}

					_eigenschaftId = value;
					IsDirty = true;
				}
			}
		}

		public T Eigenschaft
		{
			get
			{
				return _eigenschaft;
			}
			protected set
			{
				// With no current entity, the assignment always proceeds, even for null; an entity
				// that Equals the current one changes nothing.
				if (_eigenschaft == null || !_eigenschaft.Equals(value))
				{
					if (_eigenschaftWired)
					{
						UnwireEigenschaft();
					}

					_eigenschaft = value;
					WireEigenschaft();

					// Assigning null leaves nothing subscribed and resets the id to 0 through the
					// EigenschaftId setter.
					if (value == null)
					{
						EigenschaftId = 0;
					}
					else
					{
						EigenschaftId = value.Id;
						if (value.Id == 0)
						{
							IsDirty = true;
						}
					}

					NotifyPropertyChanged();

				}
			}
		}

		#endregion Öffentliche Eigenschaften

		#region public Methoden

		internal string EigenschaftToString()
		{
			if (Eigenschaft == null)
				return null;
			return Eigenschaft.ToString();
		}

		/// <summary>
		/// Orders pairs by their entities' ToString, ignoring case in the current culture; a pair
		/// without an entity gives null, which sorts first, and an argument of another type yields
		/// -1.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			var stichtag = obj as ValidityStichtagZuordnung<T>;

			if (stichtag == null)
			{
				return -1;
			}

			return StringComparer.CurrentCultureIgnoreCase.Compare(EigenschaftToString(), stichtag.EigenschaftToString());

		}

		/// <summary>
		/// MemberwiseClone copies the event subscription state; the change dictionary and exclusion
		/// list get their own copies, and assigning a cloned entity then rewires the copy to its own
		/// entity. Throws if Eigenschaft is null.
		/// </summary>
		public new object Clone()
		{
			var view = (ValidityStichtagZuordnung<T>)MemberwiseClone();

			//Neue Referenzen
			view._changedPropertiesFromEigenschaft =
				new System.Collections.Generic.Dictionary<string, ChangedPropertyWithValues>(_changedPropertiesFromEigenschaft);
			view._exclusionChangedPropertiesFromEigenschaft = new List<string>(_exclusionChangedPropertiesFromEigenschaft);
			view.Eigenschaft = (T)Eigenschaft.Clone();

			return view;
		}

		/// <summary>
		/// <see cref="IValidationBindable.GetChildModels"/>
		/// </summary>
		/// <returns></returns>
		public override IEnumerable<Vallalia.Core.UI.ViewModels.IBindable> GetChildModels()
		{
			foreach (var childModel in base.GetChildModels())
			{
				yield return childModel;
			}

			if (Eigenschaft != null)
				yield return Eigenschaft;
		}

		#endregion

		/// <summary>
		/// An empty array throws; otherwise the list is replaced, not extended, so each call must
		/// give the full set of excluded names.
		/// </summary>
		public void SetExclusionChangedPropertiesFromEigenschaft(params string[] propertNames)
		{
			if (propertNames != null && propertNames.Length == 0)
			{
				throw new InvalidOperationException("Bitte geben Sie eine gültige, gefüllte Liste mit Propertynamen an.");
			}

			_exclusionChangedPropertiesFromEigenschaft.Clear();
			_exclusionChangedPropertiesFromEigenschaft.AddRange(propertNames);
		}
	}
}
