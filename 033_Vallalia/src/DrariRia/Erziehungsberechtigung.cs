/*
 * Records who holds custody rights for a pupil: the pupil, an optional natural father, natural
 * mother, adoptive parents, authority and guardian, a yes/no flag for each party, and a start
 * date. Each of the six references is kept twice, as a loaded object and as a long Id. The object
 * setter, the Id setter and the protected internal Set method keep the two in step. The Id getters
 * prefer the loaded object's Id. BaseObjectEquals compares those Ids rather than the objects, so a
 * loaded instance and an unloaded one with the same keys compare equal.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security;
using System.Security.Principal;
using Vallalia.Interfaces;
using Vallalia.Framework;
using Vallalia.ComponentModel;
using Vallalia.Utility;
using Vallalia.Common;
using Vallalia.BusinessObjects;
using Vallalia;



namespace DrariRia
{
	/// <summary>
	///  Klasse für Erziehungsberechtigung (ERZ).
	/// </summary>
	[Serializable]
	public class Erziehungsberechtigung
		: BaseObject
	{

		#region Fields : base class properties

		/// <summary>
		/// Paired with _personId and _personLoaded below; the same triple of object, Id and Loaded
		/// flag exists for each of the six references.
		/// </summary>
		private NatuerlichePerson _person;

		private NatuerlichePerson _leiblicherVater;

		private NatuerlichePerson _leiblicheMutter;

		private NatuerlichePerson _adoptivEltern;

		private OeffEinrichtung _behoerde;

		private NatuerlichePerson _vormund;

		private bool _erziehungsberechtigungLeiblVater;

		private bool _erziehungsberechtigungLeiblMutter;

		private bool _erziehungsberechtigungAdoptiveltern;

		private bool _erziehungsberechtigungBehoerde;

		private bool _erziehungsberechtigungVormund;

		private DateTime _gueltigAb;

		#endregion

		/// <summary>
		/// Loaded flags and stored Ids for each reference. The Id field is the fallback the getter
		/// returns while the object reference is null.
		/// </summary>
		private bool _personLoaded;
		private long _personId;

		private bool _leiblicherVaterLoaded;
		private long _leiblicherVaterId;

		private bool _leiblicheMutterLoaded;
		private long _leiblicheMutterId;

		private bool _adoptivElternLoaded;
		private long _adoptivElternId;

		private bool _behoerdeLoaded;
		private long _behoerdeId;

		private bool _vormundLoaded;
		private long _vormundId;

		#region Constructors / Destructors

		/// <summary>Initializes a new instance of Erziehungsberechtigung.</summary>
		public Erziehungsberechtigung()
		{
		}

		#endregion

		#region Properties

		/// <summary>Der zu erziehende Schüler (Person).</summary>
		[DefaultValue(null)]
		[Required]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual NatuerlichePerson Person
		{
			get { return _person; }
			set
			{
				// Reference comparison: assigning a different object that has the same Id still
				// counts as a change and raises the event.
				if (!ReferenceEquals(_person, value))
				{
					_person = value;
					Changed = true;
					// Routes through the Id setter so that the key follows the object, with null
					// mapping to 0. If the new object's Id equals the stored Id, the Id setter
					// returns early and raises no PersonId event. Because _person already holds
					// the new value, the mismatch branch in the Id setter does not fire.
					PersonId = value != null ? value.Id : 0;

					OnPropertyChanged(new PropertyChangedEventArgs("Person"));
				}
			}
		}

		/// <summary>Der leibliche Vater des Schülers.</summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual NatuerlichePerson LeiblicherVater
		{
			get { return _leiblicherVater; }
			set
			{
				if (!ReferenceEquals(_leiblicherVater, value))
				{
					_leiblicherVater = value;
					Changed = true;
					// Same pattern as Person: the key follows the object and becomes 0 when the
					// object is cleared.
					LeiblicherVaterId = value != null ? value.Id : 0;

					OnPropertyChanged(new PropertyChangedEventArgs("LeiblicherVater"));
				}
			}
		}

		/// <summary>Die leibliche Mutter des Schülers.</summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual NatuerlichePerson LeiblicheMutter
		{
			get { return _leiblicheMutter; }
			set
			{
				if (!ReferenceEquals(_leiblicheMutter, value))
				{
					_leiblicheMutter = value;
					Changed = true;
					LeiblicheMutterId = value != null ? value.Id : 0;

					OnPropertyChanged(new PropertyChangedEventArgs("LeiblicheMutter"));
				}
			}
		}

		/// <summary>Die Adoptiveltern des Schülers.</summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual NatuerlichePerson AdoptivEltern
		{
			get { return _adoptivEltern; }
			set
			{
				if (!ReferenceEquals(_adoptivEltern, value))
				{
					_adoptivEltern = value;
					Changed = true;
					AdoptivElternId = value != null ? value.Id : 0;

					OnPropertyChanged(new PropertyChangedEventArgs("AdoptivEltern"));
				}
			}
		}

		/// <summary>Die Behörde die erziehungsberechtigt ist.</summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual OeffEinrichtung Behoerde
		{
			get { return _behoerde; }
			set
			{
				if (!ReferenceEquals(_behoerde, value))
				{
					_behoerde = value;
					Changed = true;
					BehoerdeId = value != null ? value.Id : 0;

					OnPropertyChanged(new PropertyChangedEventArgs("Behoerde"));
				}
			}
		}

		/// <summary>Der Vormund der erziehungsberichtigt ist.</summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual NatuerlichePerson Vormund
		{
			get { return _vormund; }
			set
			{
				if (!ReferenceEquals(_vormund, value))
				{
					_vormund = value;
					Changed = true;
					VormundId = value != null ? value.Id : 0;

					OnPropertyChanged(new PropertyChangedEventArgs("Vormund"));
				}
			}
		}

		/// <summary>Zeigt die Art der Erziehungsberechtigung des Leiblichen Vaters ja/nein .</summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool ErziehungsberechtigungLeiblVater
		{
			// The flags are independent of the references. A flag can be true while the matching
			// reference is null, and nothing in this class ties them together.
			get { return _erziehungsberechtigungLeiblVater; }
			set
			{
				if (_erziehungsberechtigungLeiblVater != value)
				{
					_erziehungsberechtigungLeiblVater = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("ErziehungsberechtigungLeiblVater"));
				}
			}
		}

		/// <summary>Zeigt die Art der Erziehungsberechtigung der Leiblichen Mutter ja/nein .</summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool ErziehungsberechtigungLeiblMutter
		{
			get { return _erziehungsberechtigungLeiblMutter; }
			set
			{
				if (_erziehungsberechtigungLeiblMutter != value)
				{
					_erziehungsberechtigungLeiblMutter = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("ErziehungsberechtigungLeiblMutter"));
				}
			}
		}

		/// <summary>Zeigt die Art der Erziehungsberechtigung der Adoptiveltern ja/nein .</summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool ErziehungsberechtigungAdoptiveltern
		{
			get { return _erziehungsberechtigungAdoptiveltern; }
			set
			{
				if (_erziehungsberechtigungAdoptiveltern != value)
				{
					_erziehungsberechtigungAdoptiveltern = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("ErziehungsberechtigungAdoptiveltern"));
				}
			}
		}

		/// <summary>Zeigt die Art der Erziehungsberechtigung der Behördel ja/nein .</summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool ErziehungsberechtigungBehoerde
		{
			get { return _erziehungsberechtigungBehoerde; }
			set
			{
				if (_erziehungsberechtigungBehoerde != value)
				{
					_erziehungsberechtigungBehoerde = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("ErziehungsberechtigungBehoerde"));
				}
			}
		}

		/// <summary>Zeigt die Art der Erziehungsberechtigung des Vormundes ja/nein .</summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool ErziehungsberechtigungVormund
		{
			get { return _erziehungsberechtigungVormund; }
			set
			{
				if (_erziehungsberechtigungVormund != value)
				{
					_erziehungsberechtigungVormund = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("ErziehungsberechtigungVormund"));
				}
			}
		}

		/// <summary>Die Erziehungsberechtigung ist gültig ab ...</summary>
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime GueltigAb
		{
			get { return _gueltigAb; }
			set
			{
				// Compared as full DateTime values, so a different time of day counts as a change
				// even though the display format shows only the date.
				if (_gueltigAb != value)
				{
					_gueltigAb = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("GueltigAb"));
				}
			}
		}

		#endregion

		#region Navigation properties

		[Browsable(false)]
		public bool PersonLoaded
		{
			// The Person setter never touches this flag. Only the PersonId setter clears it, and
			// only when the new key no longer matches the loaded object.
			get { return _personLoaded; }
			set { _personLoaded = value; }
		}

		public virtual long PersonId
		{
			// While an object is loaded, its Id takes precedence over the stored field, so the
			// getter follows the object even if its Id changes after assignment.
			get { return Person != null ? Person.Id : _personId; }
			set
			{
				if (_personId == value)
					return;

				// The field is written before the event is raised, so handlers that read PersonId
				// see the new key when no object is loaded.
				_personId = value;
				OnPropertyChanged("PersonId");
				Changed = true;

				// A loaded person whose Id differs is dropped. Example: Person has Id 5 and
				// PersonId is set to 7. Person = null runs the Person setter, which sets PersonId
				// to 0 and so overwrites _personId. The following lines restore 7, clear the
				// loaded flag and raise PersonId again, leaving key 7 with no object.
				if (_person != null && _person.Id != value)
				{
					Person = null;
					_personLoaded = false;
					// Needed because clearing Person reset the field to 0. When the new key is
					// itself 0, the nested setter returned early, and this line simply writes 0
					// again.
					_personId = value;
					OnPropertyChanged("PersonId");
				}
			}
		}

		/// <summary>
		/// Sets the object and the key together without going through the Id setter, so Changed,
		/// the Loaded flag and any PersonId event are left alone. The Person event is raised only
		/// on request.
		/// </summary>
		protected internal void SetPerson(NatuerlichePerson value, bool raisePropertyChanged)
		{
			_person = value;

			if (value == null)
				_personId = 0;
			else
    			_personId = value.Id;

			if (raisePropertyChanged)
    			OnPropertyChanged("Person");
		}

		[Browsable(false)]
		public bool LeiblicherVaterLoaded
		{
			// Cleared only by LeiblicherVaterId, when the key no longer matches the loaded object.
			get { return _leiblicherVaterLoaded; }
			set { _leiblicherVaterLoaded = value; }
		}

		public virtual long LeiblicherVaterId
		{
			// Same precedence as PersonId: a loaded father's Id overrides the stored field.
			get { return LeiblicherVater != null ? LeiblicherVater.Id : _leiblicherVaterId; }
			set
			{
				if (_leiblicherVaterId == value)
					return;

				_leiblicherVaterId = value;
				OnPropertyChanged("LeiblicherVaterId");
				Changed = true;

				// Same drop-and-restore sequence as PersonId. Clearing LeiblicherVater resets the
				// key to 0, so the requested value is written back afterwards.
				if (_leiblicherVater != null && _leiblicherVater.Id != value)
				{
					LeiblicherVater = null;
					_leiblicherVaterLoaded = false;
					_leiblicherVaterId = value;
					OnPropertyChanged("LeiblicherVaterId");
				}
			}
		}

		/// <summary>
		/// Counterpart of SetPerson for the father: it leaves Changed and the Loaded flag untouched
		/// and raises the event only on request.
		/// </summary>
		protected internal void SetLeiblicherVater(NatuerlichePerson value, bool raisePropertyChanged)
		{
			_leiblicherVater = value;

			if (value == null)
				_leiblicherVaterId = 0;
			else
    			_leiblicherVaterId = value.Id;

			if (raisePropertyChanged)
    			OnPropertyChanged("LeiblicherVater");
		}

		[Browsable(false)]
		public bool LeiblicheMutterLoaded
		{
			get { return _leiblicheMutterLoaded; }
			set { _leiblicheMutterLoaded = value; }
		}

		public virtual long LeiblicheMutterId
		{
			// A loaded mother's Id overrides the stored field.
			get { return LeiblicheMutter != null ? LeiblicheMutter.Id : _leiblicheMutterId; }
			set
			{
				if (_leiblicheMutterId == value)
					return;

				_leiblicheMutterId = value;
				OnPropertyChanged("LeiblicheMutterId");
				Changed = true;

				// Clearing LeiblicheMutter sets the key to 0 through its setter, so the following
				// lines restore the requested Id.
				if (_leiblicheMutter != null && _leiblicheMutter.Id != value)
				{
					LeiblicheMutter = null;
					_leiblicheMutterLoaded = false;
					_leiblicheMutterId = value;
					OnPropertyChanged("LeiblicheMutterId");
				}
			}
		}

		/// <summary>
		/// Writes object and key directly, so Changed is not set.
		/// </summary>
		protected internal void SetLeiblicheMutter(NatuerlichePerson value, bool raisePropertyChanged)
		{
			_leiblicheMutter = value;

			if (value == null)
				_leiblicheMutterId = 0;
			else
    			_leiblicheMutterId = value.Id;

			if (raisePropertyChanged)
    			OnPropertyChanged("LeiblicheMutter");
		}

		[Browsable(false)]
		public bool AdoptivElternLoaded
		{
			get { return _adoptivElternLoaded; }
			set { _adoptivElternLoaded = value; }
		}

		public virtual long AdoptivElternId
		{
			// A loaded adoptive-parents Id overrides the stored field.
			get { return AdoptivEltern != null ? AdoptivEltern.Id : _adoptivElternId; }
			set
			{
				if (_adoptivElternId == value)
					return;

				_adoptivElternId = value;
				OnPropertyChanged("AdoptivElternId");
				Changed = true;

				// Same drop-and-restore sequence: the nested setter zeroes the key, and it is
				// written back afterwards.
				if (_adoptivEltern != null && _adoptivEltern.Id != value)
				{
					AdoptivEltern = null;
					_adoptivElternLoaded = false;
					_adoptivElternId = value;
					OnPropertyChanged("AdoptivElternId");
				}
			}
		}

		/// <summary>
		/// Writes object and key directly, so Changed is not set.
		/// </summary>
		protected internal void SetAdoptivEltern(NatuerlichePerson value, bool raisePropertyChanged)
		{
			_adoptivEltern = value;

			if (value == null)
				_adoptivElternId = 0;
			else
    			_adoptivElternId = value.Id;

			if (raisePropertyChanged)
    			OnPropertyChanged("AdoptivEltern");
		}

		[Browsable(false)]
		public bool BehoerdeLoaded
		{
			get { return _behoerdeLoaded; }
			set { _behoerdeLoaded = value; }
		}

		public virtual long BehoerdeId
		{
			// Behoerde is an OeffEinrichtung rather than a NatuerlichePerson, but its Id is
			// handled in the same way.
			get { return Behoerde != null ? Behoerde.Id : _behoerdeId; }
			set
			{
				if (_behoerdeId == value)
					return;

				_behoerdeId = value;
				OnPropertyChanged("BehoerdeId");
				Changed = true;

				// Clearing Behoerde zeroes the key through its setter, so the requested Id is
				// restored afterwards.
				if (_behoerde != null && _behoerde.Id != value)
				{
					Behoerde = null;
					_behoerdeLoaded = false;
					_behoerdeId = value;
					OnPropertyChanged("BehoerdeId");
				}
			}
		}

		/// <summary>
		/// Writes object and key directly, so Changed is not set.
		/// </summary>
		protected internal void SetBehoerde(OeffEinrichtung value, bool raisePropertyChanged)
		{
			_behoerde = value;

			if (value == null)
				_behoerdeId = 0;
			else
    			_behoerdeId = value.Id;

			if (raisePropertyChanged)
    			OnPropertyChanged("Behoerde");
		}

		[Browsable(false)]
		public bool VormundLoaded
		{
			get { return _vormundLoaded; }
			set { _vormundLoaded = value; }
		}

		public virtual long VormundId
		{
			// A loaded guardian's Id overrides the stored field.
			get { return Vormund != null ? Vormund.Id : _vormundId; }
			set
			{
				if (_vormundId == value)
					return;

				_vormundId = value;
				OnPropertyChanged("VormundId");
				Changed = true;

				// Clearing Vormund zeroes the key through its setter, so the requested Id is
				// restored afterwards.
				if (_vormund != null && _vormund.Id != value)
				{
					Vormund = null;
					_vormundLoaded = false;
					_vormundId = value;
					OnPropertyChanged("VormundId");
				}
			}
		}

		/// <summary>
		/// Writes object and key directly, so Changed is not set.
		/// </summary>
		protected internal void SetVormund(NatuerlichePerson value, bool raisePropertyChanged)
		{
			_vormund = value;

			if (value == null)
				_vormundId = 0;
			else
    			_vormundId = value.Id;

			if (raisePropertyChanged)
    			OnPropertyChanged("Vormund");
		}

		#endregion

		#region Equality

		/// <summary>
		/// Shorthand with the flag true and nothing ignored. The flag has no effect here because no
		/// arrays are compared.
		/// </summary>
		public static bool BaseObjectEquals(Erziehungsberechtigung x, Erziehungsberechtigung y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(Erziehungsberechtigung x, Erziehungsberechtigung y, bool treatNullAndEmptyArrayAsEqual,
			Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
				return true;

			if (x == null || y == null)
				return false;

			// Keys are compared through the Id getters, so loaded objects contribute their own Id.
			// Example: x with a loaded Vormund of Id 9 and y with only VormundId 9 stored are
			// equal on that clause. The predicate receives the Id property names, such as
			// "PersonId", not "Person".
			return (ignoreProperty != null && ignoreProperty("PersonId") || x.PersonId == y.PersonId)
				   && (ignoreProperty != null && ignoreProperty("LeiblicherVaterId") || x.LeiblicherVaterId == y.LeiblicherVaterId)
				   && (ignoreProperty != null && ignoreProperty("LeiblicheMutterId") || x.LeiblicheMutterId == y.LeiblicheMutterId)
				   && (ignoreProperty != null && ignoreProperty("AdoptivElternId") || x.AdoptivElternId == y.AdoptivElternId)
				   && (ignoreProperty != null && ignoreProperty("BehoerdeId") || x.BehoerdeId == y.BehoerdeId)
				   && (ignoreProperty != null && ignoreProperty("VormundId") || x.VormundId == y.VormundId)
				   && (ignoreProperty != null && ignoreProperty("ErziehungsberechtigungLeiblVater") || x.ErziehungsberechtigungLeiblVater == y.ErziehungsberechtigungLeiblVater)
				   && (ignoreProperty != null && ignoreProperty("ErziehungsberechtigungLeiblMutter") || x.ErziehungsberechtigungLeiblMutter == y.ErziehungsberechtigungLeiblMutter)
				   && (ignoreProperty != null && ignoreProperty("ErziehungsberechtigungAdoptiveltern") || x.ErziehungsberechtigungAdoptiveltern == y.ErziehungsberechtigungAdoptiveltern)
				   && (ignoreProperty != null && ignoreProperty("ErziehungsberechtigungBehoerde") || x.ErziehungsberechtigungBehoerde == y.ErziehungsberechtigungBehoerde)
				   && (ignoreProperty != null && ignoreProperty("ErziehungsberechtigungVormund") || x.ErziehungsberechtigungVormund == y.ErziehungsberechtigungVormund)
				   && (ignoreProperty != null && ignoreProperty("GueltigAb") || x.GueltigAb == y.GueltigAb);
		}

		#endregion
	}
}
