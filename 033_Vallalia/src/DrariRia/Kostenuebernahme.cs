/*
 * Holds a record that ties one required person to up to four cost bearers, each paired with a
 * short percentage, plus a start date, with edits tracked through the inherited Changed flag and
 * property-change events. Each reference is kept twice, as an attached object and as a raw long
 * Id, so a record can carry a key before the related object is attached. The object setters push
 * the new Id into the Id setters, and an Id setter given a value that no longer matches the
 * attached object detaches it and clears its Loaded flag. The Set methods fill both halves without
 * marking the record changed, and BaseObjectEquals compares records by Ids and plain values rather
 * than by attached objects.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Vallalia.Framework;
using Vallalia.ComponentModel;
using Vallalia.Framework.Data;
using Vallalia;

namespace DrariRia
{
	#region Kostenuebernahme

	[Serializable]
	public class Kostenuebernahme : BaseObject
	{
		#region Constructors 
		public Kostenuebernahme()
		{
		}
		#endregion

		#region Member Variables
		private NatuerlichePerson _person;
		private OeffEinrichtung _kostentraeger1;
		private short _prozent1;
		private OeffEinrichtung _kostentraeger2;
		private short _prozent2;
		private OeffEinrichtung _kostentraeger3;
		private short _prozent3;
		private OeffEinrichtung _kostentraeger4;
		private short _prozent4;
		private DateTime _gueltigAb;
		/// <summary>
		/// Each Loaded flag and raw Id pairs with the reference field of the same name; the raw Id
		/// is what the Id getters return while no object is attached, and the setters store 0 for a
		/// null reference.
		/// </summary>
		private bool _personLoaded;
		private long _personId;
		private bool _kostentraeger1Loaded;
		private long _kostentraeger1Id;
		private bool _kostentraeger2Loaded;
		private long _kostentraeger2Id;
		private bool _kostentraeger3Loaded;
		private long _kostentraeger3Id;
		private bool _kostentraeger4Loaded;
		private long _kostentraeger4Id;
		#endregion

		#region Public Properties

		[RequiredAttribute(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual NatuerlichePerson Person
		{
  			get { return _person; }
			set
			{
				// Reference comparison, so assigning the same instance does nothing, while a
				// different instance with equal content still counts as a change.
				if (!object.ReferenceEquals(_person, value))
				{
					// The field is assigned before PersonId is updated because the PersonId setter
					// detaches any attached person whose Id differs from the new value; with a new
					// person of Id 7, PersonId becomes 7 and the check 7 != 7 fails, so the new
					// person stays attached.
					_person = value;
					Changed = true;
					// A null person stores Id 0; if the raw Id already equals the new one, the
					// PersonId setter returns at once and raises no PersonId event.
					PersonId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Person"));
				}
			}
		}

		[DefaultValue((string)null)]
		public virtual OeffEinrichtung Kostentraeger1
		{
  			get { return _kostentraeger1; }
			set
			{
				// Same pattern as Person: reference check, field first, then the Id, so a new
				// object whose Id matches stays attached.
				if (!object.ReferenceEquals(_kostentraeger1, value))
				{
					_kostentraeger1 = value;
					Changed = true;
					Kostentraeger1Id = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Kostentraeger1"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual short Prozent1
		{
  			get { return _prozent1; }
			set
			{
				// Accepts any short value, negatives included, with no range check; only an actual
				// change sets Changed and raises the event.
				if (_prozent1 != value)
				{
					_prozent1 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Prozent1"));
				}
			}
		}

		[DefaultValue((string)null)]
		public virtual OeffEinrichtung Kostentraeger2
		{
  			get { return _kostentraeger2; }
			set
			{
				if (!object.ReferenceEquals(_kostentraeger2, value))
				{
					_kostentraeger2 = value;
					Changed = true;
					Kostentraeger2Id = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Kostentraeger2"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual short Prozent2
		{
  			get { return _prozent2; }
			set
			{
				if (_prozent2 != value)
				{
					_prozent2 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Prozent2"));
				}
			}
		}

		[DefaultValue((string)null)]
		public virtual OeffEinrichtung Kostentraeger3
		{
  			get { return _kostentraeger3; }
			set
			{
				if (!object.ReferenceEquals(_kostentraeger3, value))
				{
					_kostentraeger3 = value;
					Changed = true;
					Kostentraeger3Id = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Kostentraeger3"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual short Prozent3
		{
  			get { return _prozent3; }
			set
			{
				if (_prozent3 != value)
				{
					_prozent3 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Prozent3"));
				}
			}
		}

		[DefaultValue((string)null)]
		public virtual OeffEinrichtung Kostentraeger4
		{
  			get { return _kostentraeger4; }
			set
			{
				if (!object.ReferenceEquals(_kostentraeger4, value))
				{
					_kostentraeger4 = value;
					Changed = true;
					Kostentraeger4Id = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Kostentraeger4"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual short Prozent4
		{
  			get { return _prozent4; }
			set
			{
				if (_prozent4 != value)
				{
					_prozent4 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Prozent4"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime GueltigAb
		{
  			get { return _gueltigAb; }
			set
			{
				// DateTime inequality compares ticks only, so a value differing just in Kind
				// counts as unchanged.
				if (_gueltigAb != value)
				{
					_gueltigAb = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GueltigAb"));
				}
			}
		}

		/// <summary>
		/// Plain flag without side effects; within this class it is only ever reset to false, by
		/// the PersonId setter when it detaches a mismatching person.
		/// </summary>
		[Browsable(false)]
		public bool PersonLoaded { get { return _personLoaded; } set { _personLoaded = value; } }

		/// <summary> 
		/// 1:n relation PersonId to NatuerlichePerson.Id
		/// </summary>
		public virtual long PersonId {
			// An attached person's Id wins over the stored _personId, so an Id the person gains
			// after attachment shows through without touching the field.
			get { return (this.Person != null) ? this.Person.Id : _personId; }
			set
			{
				// Compares against the raw field, not the getter, so while a person is attached, a
				// value equal to the person's Id but different from _personId is still stored.
				if (_personId==value) return;
				_personId = value;
				OnPropertyChanged("PersonId");
				Changed = true;

				// Drops a person whose Id no longer matches. Trace: _person.Id 5, set 7; _personId
				// becomes 7, then Person = null re-enters this setter with 0, setting _personId to
				// 0 and raising PersonId and Person.
				if (_person != null && _person.Id != value)
				{
					this.Person = null;
					_personLoaded = false;
					// Restores the requested Id, because the nested Person = null call wrote 0
					// into _personId; without this the example above would end with PersonId 0
					// instead of 7.
					_personId = value;
					OnPropertyChanged("PersonId");
				}
			}
		}

		/// <summary>
		/// Writes object and Id directly, bypassing the Person setter: Changed is not set,
		/// PersonLoaded is untouched, no PersonId event is raised and no detach check runs.
		/// </summary>
		protected internal void SetPerson(DrariRia.NatuerlichePerson value, bool raisePropertyChanged)
		{
			_person = value;
			if (value == null)
			{
				_personId = 0;
			}
			else
			{
				_personId = value.Id;
			}
			// Only the Person event can be raised here; PersonId listeners get no notice even when
			// the Id changed.
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Person");
			}
		}

		[Browsable(false)]
		public bool Kostentraeger1Loaded { get { return _kostentraeger1Loaded; } set { _kostentraeger1Loaded = value; } }

		/// <summary> 
		/// 1:n relation Kostentraeger1Id to OeffEinrichtung.Id
		/// </summary>
		public virtual long Kostentraeger1Id {
			get { return (this.Kostentraeger1 != null) ? this.Kostentraeger1.Id : _kostentraeger1Id; }
			set
			{
				if (_kostentraeger1Id==value) return;
				_kostentraeger1Id = value;
				OnPropertyChanged("Kostentraeger1Id");
				Changed = true;

				// Same detach steps as in PersonId: drop the stale object, clear
				// Kostentraeger1Loaded and restore the Id that the nested null assignment reset to
				// 0.
				if (_kostentraeger1 != null && _kostentraeger1.Id != value)
				{
					this.Kostentraeger1 = null;
					_kostentraeger1Loaded = false;
					_kostentraeger1Id = value;
					OnPropertyChanged("Kostentraeger1Id");
				}
			}
		}

		protected internal void SetKostentraeger1(DrariRia.OeffEinrichtung value, bool raisePropertyChanged)
		{
			_kostentraeger1 = value;
			if (value == null)
			{
				_kostentraeger1Id = 0;
			}
			else
			{
				_kostentraeger1Id = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Kostentraeger1");
			}
		}

		[Browsable(false)]
		public bool Kostentraeger2Loaded { get { return _kostentraeger2Loaded; } set { _kostentraeger2Loaded = value; } }

		/// <summary> 
		/// 1:n relation Kostentraeger2Id to OeffEinrichtung.Id
		/// </summary>
		public virtual long Kostentraeger2Id {
			get { return (this.Kostentraeger2 != null) ? this.Kostentraeger2.Id : _kostentraeger2Id; }
			set
			{
				if (_kostentraeger2Id==value) return;
				_kostentraeger2Id = value;
				OnPropertyChanged("Kostentraeger2Id");
				Changed = true;

				if (_kostentraeger2 != null && _kostentraeger2.Id != value)
				{
					this.Kostentraeger2 = null;
					_kostentraeger2Loaded = false;
					_kostentraeger2Id = value;
					OnPropertyChanged("Kostentraeger2Id");
				}
			}
		}

		protected internal void SetKostentraeger2(DrariRia.OeffEinrichtung value, bool raisePropertyChanged)
		{
			_kostentraeger2 = value;
			if (value == null)
			{
				_kostentraeger2Id = 0;
			}
			else
			{
				_kostentraeger2Id = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Kostentraeger2");
			}
		}

		[Browsable(false)]
		public bool Kostentraeger3Loaded { get { return _kostentraeger3Loaded; } set { _kostentraeger3Loaded = value; } }

		/// <summary> 
		/// 1:n relation Kostentraeger3Id to OeffEinrichtung.Id
		/// </summary>
		public virtual long Kostentraeger3Id {
			get { return (this.Kostentraeger3 != null) ? this.Kostentraeger3.Id : _kostentraeger3Id; }
			set
			{
				if (_kostentraeger3Id==value) return;
				_kostentraeger3Id = value;
				OnPropertyChanged("Kostentraeger3Id");
				Changed = true;

				if (_kostentraeger3 != null && _kostentraeger3.Id != value)
				{
					this.Kostentraeger3 = null;
					_kostentraeger3Loaded = false;
					_kostentraeger3Id = value;
					OnPropertyChanged("Kostentraeger3Id");
				}
			}
		}

		protected internal void SetKostentraeger3(DrariRia.OeffEinrichtung value, bool raisePropertyChanged)
		{
			_kostentraeger3 = value;
			if (value == null)
			{
				_kostentraeger3Id = 0;
			}
			else
			{
				_kostentraeger3Id = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Kostentraeger3");
			}
		}

		[Browsable(false)]
		public bool Kostentraeger4Loaded { get { return _kostentraeger4Loaded; } set { _kostentraeger4Loaded = value; } }

		/// <summary> 
		/// 1:n relation Kostentraeger4Id to OeffEinrichtung.Id
		/// </summary>
		public virtual long Kostentraeger4Id {
			get { return (this.Kostentraeger4 != null) ? this.Kostentraeger4.Id : _kostentraeger4Id; }
			set
			{
				if (_kostentraeger4Id==value) return;
				_kostentraeger4Id = value;
				OnPropertyChanged("Kostentraeger4Id");
				Changed = true;

				if (_kostentraeger4 != null && _kostentraeger4.Id != value)
				{
					this.Kostentraeger4 = null;
					_kostentraeger4Loaded = false;
					_kostentraeger4Id = value;
					OnPropertyChanged("Kostentraeger4Id");
				}
			}
		}

		protected internal void SetKostentraeger4(DrariRia.OeffEinrichtung value, bool raisePropertyChanged)
		{
			_kostentraeger4 = value;
			if (value == null)
			{
				_kostentraeger4Id = 0;
			}
			else
			{
				_kostentraeger4Id = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Kostentraeger4");
			}
		}
		#endregion

		#region BaseObject members

		/// <summary>
		/// Passes true and no ignore predicate to the full overload.
		/// </summary>
		public static bool BaseObjectEquals(DrariRia.Kostenuebernahme x, DrariRia.Kostenuebernahme y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(DrariRia.Kostenuebernahme x, DrariRia.Kostenuebernahme y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			// The same instance or two nulls are equal; exactly one null is unequal.
			if (object.ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;

			// A short-circuiting && chain: after the first mismatch, neither later comparisons nor
			// ignoreProperty run; the predicate gets each property name and returning true skips
			// that comparison.
			bool equal = true;
			// References are compared through their Id getters, so a record with an attached
			// person of Id 5 equals one holding only the raw Id 5.
			equal = equal && ((ignoreProperty != null && ignoreProperty("PersonId")) || x.PersonId == y.PersonId);
			equal = equal && ((ignoreProperty != null && ignoreProperty("Kostentraeger1Id")) || x.Kostentraeger1Id == y.Kostentraeger1Id);
			equal = equal && ((ignoreProperty != null && ignoreProperty("Prozent1")) || x.Prozent1 == y.Prozent1);
			equal = equal && ((ignoreProperty != null && ignoreProperty("Kostentraeger2Id")) || x.Kostentraeger2Id == y.Kostentraeger2Id);
			equal = equal && ((ignoreProperty != null && ignoreProperty("Prozent2")) || x.Prozent2 == y.Prozent2);
			equal = equal && ((ignoreProperty != null && ignoreProperty("Kostentraeger3Id")) || x.Kostentraeger3Id == y.Kostentraeger3Id);
			equal = equal && ((ignoreProperty != null && ignoreProperty("Prozent3")) || x.Prozent3 == y.Prozent3);
			equal = equal && ((ignoreProperty != null && ignoreProperty("Kostentraeger4Id")) || x.Kostentraeger4Id == y.Kostentraeger4Id);
			equal = equal && ((ignoreProperty != null && ignoreProperty("Prozent4")) || x.Prozent4 == y.Prozent4);
			// DateTime == looks at ticks and ignores Kind.
			equal = equal && ((ignoreProperty != null && ignoreProperty("GueltigAb")) || x.GueltigAb == y.GueltigAb);
			return equal;
		}

		#endregion
	}
	#endregion
}
