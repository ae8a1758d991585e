/*
 * Holds account master data on top of Kontodaten: references to a person, two Sachkonto objects,
 * five bank connections, a country, a Personenkonto called Konzern and a Mahnbrief template, plus
 * payment terms with up to five discount tiers and a set of yes/no flags. Every setter compares
 * the old and new value, stores it, sets the inherited Changed flag and raises PropertyChanged.
 * Each object reference is mirrored by a long Id and a Loaded flag. Assigning the object writes
 * its Id, assigning a different Id drops an object that no longer matches, and the protected
 * internal Set methods fill both fields without setting Changed. BaseObjectEquals compares two
 * instances property by property, taking references by Id rather than by object identity.
 */
using System;
using System.ComponentModel;

using Vallalia.ComponentModel;
using Vallalia.DirectoryServices;

namespace Vallalia.Rechnungswesen
{
	#region Generated Code
	/// <summary>
	/// Erweiterung der Kontodaten um Kreditordaten.
	/// </summary>
	/// <seealso cref="Vallalia.Rechnungswesen.Kontodaten">Schlüsselattribute und -eigenschaften</seealso>
	[Serializable()]
	public class Personenkontodaten : Vallalia.Rechnungswesen.Kontodaten
	{
		#region Fields

#pragma warning disable 0169
		/// <summary>
		/// Backing field of Person. The Person setter and SetPerson keep it in step with _personId,
		/// and the PersonId getter reads its Id whenever it is not null.
		/// </summary>
		private DrariRia.Person _person;
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// Backing field of SammelKonto, paired with _sammelKontoId and _sammelKontoLoaded further
		/// down.
		/// </summary>
		private Vallalia.Rechnungswesen.Sachkonto _sammelKonto;
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// Backing field of Sachkonto. It has the same type as _sammelKonto but is a separate
		/// reference with its own Id and Loaded flag.
		/// </summary>
		private Vallalia.Rechnungswesen.Sachkonto _sachkonto;
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// Stored directly. Unlike the object references it has no Id or Loaded companion, and
		/// BaseObjectEquals compares it as it is.
		/// </summary>
		private Vallalia.Zahlungskennzeichen _zahlungsart;
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// Stored as a short, so it holds -32768 to 32767; the setter checks no range.
		/// </summary>
		private short _nettotage;
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// First of five day/rate pairs (_skontotageN with _skontosatzN). Each pair is stored and
		/// compared on its own, and no order between the tiers is enforced.
		/// </summary>
		private short _skontotage1;
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// Discount rate of tier one as a decimal. The setter accepts any value, including zero or
		/// negative ones.
		/// </summary>
		private decimal _skontosatz1;
#pragma warning restore 0169

#pragma warning disable 0169
		private short _skontotage2;
#pragma warning restore 0169

#pragma warning disable 0169
		private decimal _skontosatz2;
#pragma warning restore 0169

#pragma warning disable 0169
		private short _skontotage3;
#pragma warning restore 0169

#pragma warning disable 0169
		private decimal _skontosatz3;
#pragma warning restore 0169

#pragma warning disable 0169
		private short _skontotage4;
#pragma warning restore 0169

#pragma warning disable 0169
		private decimal _skontosatz4;
#pragma warning restore 0169

#pragma warning disable 0169
		private short _skontotage5;
#pragma warning restore 0169

#pragma warning disable 0169
		private decimal _skontosatz5;
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// First of five bank connection slots. Each slot has its own Id and Loaded flag below and
		/// is compared by Id in BaseObjectEquals.
		/// </summary>
		private DrariRia.Bankverbindung _bankverbindung1;
#pragma warning restore 0169

#pragma warning disable 0169
		private DrariRia.Bankverbindung _bankverbindung2;
#pragma warning restore 0169

#pragma warning disable 0169
		private DrariRia.Bankverbindung _bankverbindung3;
#pragma warning restore 0169

#pragma warning disable 0169
		private DrariRia.Bankverbindung _bankverbindung4;
#pragma warning restore 0169

#pragma warning disable 0169
		private DrariRia.Bankverbindung _bankverbindung5;
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// Country reference, mirrored by _landId and _landLoaded.
		/// </summary>
		private DrariRia.Land _land;
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// Reference to a Personenkonto held under the name Konzern, mirrored by _konzernId.
		/// </summary>
		private Vallalia.Rechnungswesen.Personenkonto _konzern;
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// Decimal amount compared by value in BaseObjectEquals; no range is checked when it is
		/// set.
		/// </summary>
		private decimal _kreditorBetragSkontosperre;
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// Template reference, mirrored by _mahnbriefVorlageId and _mahnbriefVorlageLoaded.
		/// </summary>
		private Vallalia.Kanzlei.DokBase _mahnbriefVorlage;
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// Start of the plain bool flags. Each one is false on a new instance and is compared
		/// directly in BaseObjectEquals.
		/// </summary>
		private bool _mahnsperre;
#pragma warning restore 0169

#pragma warning disable 0169
		private bool _fremdwaehrung;
#pragma warning restore 0169

#pragma warning disable 0169
		private Vallalia.LastschriftArten _lastschriftArt;
#pragma warning restore 0169

#pragma warning disable 0169
		private bool _istBevorzugteZahlung;
#pragma warning restore 0169

#pragma warning disable 0169
		private bool _mhngOhneZinsen;
#pragma warning restore 0169

#pragma warning disable 0169
		private bool _mhngOhneGebuehr;
#pragma warning restore 0169

#pragma warning disable 0169
		private bool _isFactoring;
#pragma warning restore 0169

#pragma warning disable 0169
		/// <summary>
		/// Free text. Null and empty string count as different values, both in the setter and in
		/// BaseObjectEquals, because string != compares content and null is unequal to "".
		/// </summary>
		private string _obligonummer;
#pragma warning restore 0169

#pragma warning disable 0169
		private bool _steuerbefreit;
#pragma warning restore 0169

		/// <summary>
		/// Each reference has a Loaded flag and an Id field. Within this class the flag is only
		/// ever cleared, when an Id setter discards an object whose Id no longer matches.
		/// </summary>
		private bool _personLoaded;
		/// <summary>
		/// Id kept even while _person is null. The Person setter and SetPerson write 0 for a null
		/// person.
		/// </summary>
		private long _personId;

		/// <summary>
		/// Same flag-and-Id pairing for SammelKonto.
		/// </summary>
		private bool _sammelKontoLoaded;
		private long _sammelKontoId;

		/// <summary>
		/// Same flag-and-Id pairing for Sachkonto.
		/// </summary>
		private bool _sachkontoLoaded;
		private long _sachkontoId;

		/// <summary>
		/// Flag-and-Id pairs for the five bank slots follow, one pair per slot.
		/// </summary>
		private bool _bankverbindung1Loaded;
		private long _bankverbindung1Id;

		private bool _bankverbindung2Loaded;
		private long _bankverbindung2Id;

		private bool _bankverbindung3Loaded;
		private long _bankverbindung3Id;

		private bool _bankverbindung4Loaded;
		private long _bankverbindung4Id;

		private bool _bankverbindung5Loaded;
		private long _bankverbindung5Id;

		/// <summary>
		/// Flag-and-Id pair for Land.
		/// </summary>
		private bool _landLoaded;
		private long _landId;

		/// <summary>
		/// Flag-and-Id pair for Konzern.
		/// </summary>
		private bool _konzernLoaded;
		private long _konzernId;

		/// <summary>
		/// Flag-and-Id pair for MahnbriefVorlage.
		/// </summary>
		private bool _mahnbriefVorlageLoaded;
		private long _mahnbriefVorlageId;

		#endregion

		/// <summary>
		/// Erstellt eine neue <see cref="Personenkontodaten"/>-Instanz.
		/// </summary>
		public Personenkontodaten() : base()
		{
		}

		#region OneToMany Properties

				
		/// <summary>
		/// Die Person die zu diesem Personenkonto gehört
		/// </summary>
		/// <remarks>
		/// Siehe <see cref="Person"/>
		/// (OneToMany_RelationObjectProperty)
		/// </remarks>
		[System.ComponentModel.Description("Die Person die zu diesem Personenkonto gehört")]
		[Vallalia.ComponentModel.ListBrowsable(false)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.Person Person
		{
			// Returns only the cached object. It loads nothing when null, even if PersonId holds a
			// non-zero Id.
			get { return _person; }
			set
			{
				// Reference comparison, so assigning a different instance with the same Id still
				// counts as a change and marks the record changed.
				if (!Object.ReferenceEquals(_person, value))
				{
					_person = value;
					// Changed is set before any event is raised, so handlers of the events below
					// already see the record as modified.
					this.Changed = true;
					// Keeps the Id in step through the PersonId setter. Because _person already
					// holds the new object, that setter's mismatch branch stays off. Example:
					// assigning a person with Id 42 over one with Id 7 sets _personId to 42,
					// raises PersonId, then Person.
					this.PersonId = value == null ? 0 : value.Id;
					// Raised last, after both the object field and the Id are updated.
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Person"));
				}
			}
		}



		/// <summary>
		/// Das Sammelkonto für dieses Personenkonto
		/// </summary>
		/// <remarks>
		/// Siehe <see cref="Vallalia.Rechnungswesen.Sachkonto"/>
		/// (OneToMany_RelationObjectProperty)
		/// </remarks>
		[System.ComponentModel.Description("Das Sammelkonto für dieses Personenkonto")]
		[Vallalia.ComponentModel.ListBrowsable(false)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Sachkonto SammelKonto
		{
			get { return _sammelKonto; }
			set
			{
				// Assigning the same instance again is a no-op: Changed is not set and no event is
				// raised.
				if (!Object.ReferenceEquals(_sammelKonto, value))
				{
					_sammelKonto = value;
					this.Changed = true;
					// Null maps to Id 0, so clearing SammelKonto also raises SammelKontoId if the
					// old Id was non-zero.
					this.SammelKontoId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SammelKonto"));
				}
			}
		}



		/// <remarks>
		/// Siehe <see cref="Vallalia.Rechnungswesen.Sachkonto"/>
		/// (OneToMany_RelationObjectProperty)
		/// </remarks>
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Sachkonto Sachkonto
		{
			get { return _sachkonto; }
			set
			{
				// Same reference test as Person. Sachkonto and SammelKonto may hold the same
				// Sachkonto instance without any check between them.
				if (!Object.ReferenceEquals(_sachkonto, value))
				{
					_sachkonto = value;
					this.Changed = true;
					// Goes through SachkontoId's setter, which raises SachkontoId only when the Id
					// actually differs.
					this.SachkontoId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Sachkonto"));
				}
			}
		}



		/// <summary>
		/// Zahlungsart dieses Personenkontos für den Zahlungsverkehr
		/// </summary>
		/// <remarks>
		/// Siehe <see cref="Vallalia.Zahlungskennzeichen"/>
		/// (OneToMany_RelationObjectProperty)
		/// </remarks>
		[System.ComponentModel.Category("Zahlungsverkehr")]
		[System.ComponentModel.Description("Zahlungsart dieses Personenkontos für den Zahlungsverkehr")]
		[Vallalia.ComponentModel.ListBrowsable(false)]
		public virtual Vallalia.Zahlungskennzeichen Zahlungsart
		{
			get { return _zahlungsart; }
			set
			{
				// Compared with !=; no Id is written, since this member has no Id companion.
				if (_zahlungsart != value)
				{
					_zahlungsart = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Zahlungsart"));
				}
			}
		}



		#endregion

		#region Standard Properties



		/// <summary>
		/// Nettotage für die Fälligkeit von Rechnungen
		/// </summary>
		/// <remarks>
		/// (Prop_DisplayFormat)
		/// </remarks>
		[System.ComponentModel.Category("Zahlungsverkehr")]
		[System.ComponentModel.Description("Nettotage für die Fälligkeit von Rechnungen")]
		[Vallalia.ComponentModel.ListBrowsable(false)]
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual short Nettotage
		{
			get { return _nettotage; }
			set
			{
				// Writing an equal value is a no-op, with no Changed flag and no event.
				if (_nettotage != value)
				{
					_nettotage = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Nettotage"));
				}
			}
		}



		/// <remarks>
		/// (Prop_DisplayFormat)
		/// </remarks>
		[System.ComponentModel.Category("Zahlungsverkehr")]
		[Vallalia.ComponentModel.ListBrowsable(false)]
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual short Skontotage1
		{
			get { return _skontotage1; }
			set
			{
				// Day count of tier one, checked and stored like Nettotage.
				if (_skontotage1 != value)
				{
					_skontotage1 = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Skontotage1"));
				}
			}
		}



		/// <remarks>
		/// (Prop_DisplayFormat)
		/// </remarks>
		[System.ComponentModel.Category("Zahlungsverkehr")]
		[Vallalia.ComponentModel.ListBrowsable(false)]
		[Vallalia.ComponentModel.DisplayFormat("N0")]
		public virtual decimal Skontosatz1
		{
			get { return _skontosatz1; }
			set
			{
				// Decimal != compares numerically, so setting 2.00m over 2.0m counts as equal and
				// is ignored.
				if (_skontosatz1 != value)
				{
					_skontosatz1 = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Skontosatz1"));
				}
			}
		}



		/// <remarks>
		/// (Prop_DisplayFormat)
		/// </remarks>
		[System.ComponentModel.Category("Zahlungsverkehr")]
		[Vallalia.ComponentModel.ListBrowsable(false)]
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual short Skontotage2
		{
			get { return _skontotage2; }
			set
			{
				// Day count of tier two, with no check against tier one.
				if (_skontotage2 != value)
				{
					_skontotage2 = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Skontotage2"));
				}
			}
		}



		/// <remarks>
		/// (Prop_DisplayFormat)
		/// </remarks>
		[System.ComponentModel.Category("Zahlungsverkehr")]
		[Vallalia.ComponentModel.ListBrowsable(false)]
		[Vallalia.ComponentModel.DisplayFormat("N0")]
		public virtual decimal Skontosatz2
		{
			get { return _skontosatz2; }
			set
			{
				// Rate of tier two; the same numeric decimal comparison as tier one applies.
				if (_skontosatz2 != value)
				{
					_skontosatz2 = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Skontosatz2"));
				}
			}
		}



		/// <remarks>
		/// (Prop_DisplayFormat)
		/// </remarks>
		[System.ComponentModel.Category("Zahlungsverkehr")]
		[Vallalia.ComponentModel.ListBrowsable(false)]
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual short Skontotage3
		{
			get { return _skontotage3; }
			set
			{
				// Day count of tier three.
				if (_skontotage3 != value)
				{
					_skontotage3 = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Skontotage3"));
				}
			}
		}



		/// <remarks>
		/// (Prop_DisplayFormat)
		/// </remarks>
		[System.ComponentModel.Category("Zahlungsverkehr")]
		[Vallalia.ComponentModel.ListBrowsable(false)]
		[Vallalia.ComponentModel.DisplayFormat("N0")]
		public virtual decimal Skontosatz3
		{
			get { return _skontosatz3; }
			set
			{
				// Rate of tier three.
				if (_skontosatz3 != value)
				{
					_skontosatz3 = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Skontosatz3"));
				}
			}
		}



		/// <remarks>
		/// (Prop_DisplayFormat)
		/// </remarks>
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual short Skontotage4
		{
			// This tier carries no Category or ListBrowsable attributes, unlike tiers one to
			// three; storage and change handling are the same.
			get { return _skontotage4; }
			set
			{
				if (_skontotage4 != value)
				{
					_skontotage4 = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Skontotage4"));
				}
			}
		}



		/// <remarks>
		/// (Prop_DisplayFormat)
		/// </remarks>
		[Vallalia.ComponentModel.DisplayFormat("N2")]
		public virtual decimal Skontosatz4
		{
			// Its DisplayFormat attribute gives "N2" where the other rates use "N0"; the setter
			// stores the decimal unchanged either way.
			get { return _skontosatz4; }
			set
			{
				if (_skontosatz4 != value)
				{
					_skontosatz4 = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Skontosatz4"));
				}
			}
		}



		/// <remarks>
		/// (Prop_DisplayFormat)
		/// </remarks>
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual short Skontotage5
		{
			get { return _skontotage5; }
			set
			{
				// Day count of tier five, the last tier this class holds.
				if (_skontotage5 != value)
				{
					_skontotage5 = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Skontotage5"));
				}
			}
		}



		/// <remarks>
		/// (Prop_DisplayFormat)
		/// </remarks>
		[Vallalia.ComponentModel.DisplayFormat("N0")]
		public virtual decimal Skontosatz5
		{
			get { return _skontosatz5; }
			set
			{
				// Rate of tier five.
				if (_skontosatz5 != value)
				{
					_skontosatz5 = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Skontosatz5"));
				}
			}
		}



		#endregion

		#region OneToMany Properties

				
		/// <remarks>
		/// Siehe <see cref="DrariRia.Bankverbindung"/>
		/// (OneToMany_RelationObjectProperty)
		/// </remarks>
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[Vallalia.ComponentModel.OnReferrerDeleted(Vallalia.ComponentModel.DeleteReferredAction.CascadeOrphaned)]		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.Bankverbindung Bankverbindung1
		{
			// Returns only the cached object; Bankverbindung1Id still answers from its field while
			// this is null.
			get { return _bankverbindung1; }
			set
			{
				// Reference test; a new instance with the same Id still marks the record changed.
				if (!Object.ReferenceEquals(_bankverbindung1, value))
				{
					_bankverbindung1 = value;
					this.Changed = true;
					// Writing the Id through its property keeps _bankverbindung1Id and the
					// Bankverbindung1Id event in step with the object.
					this.Bankverbindung1Id = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bankverbindung1"));
				}
			}
		}



		/// <remarks>
		/// Siehe <see cref="DrariRia.Bankverbindung"/>
		/// (OneToMany_RelationObjectProperty)
		/// </remarks>
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[Vallalia.ComponentModel.OnReferrerDeleted(Vallalia.ComponentModel.DeleteReferredAction.CascadeOrphaned)]		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.Bankverbindung Bankverbindung2
		{
			get { return _bankverbindung2; }
			set
			{
				// Same reference test for slot two. Nothing prevents two slots from holding the
				// same bank connection.
				if (!Object.ReferenceEquals(_bankverbindung2, value))
				{
					_bankverbindung2 = value;
					this.Changed = true;
					// Null clears the slot's Id to 0.
					this.Bankverbindung2Id = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bankverbindung2"));
				}
			}
		}



		/// <remarks>
		/// Siehe <see cref="DrariRia.Bankverbindung"/>
		/// (OneToMany_RelationObjectProperty)
		/// </remarks>
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[Vallalia.ComponentModel.OnReferrerDeleted(Vallalia.ComponentModel.DeleteReferredAction.CascadeOrphaned)]		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.Bankverbindung Bankverbindung3
		{
			get { return _bankverbindung3; }
			set
			{
				// Reference test for slot three.
				if (!Object.ReferenceEquals(_bankverbindung3, value))
				{
					_bankverbindung3 = value;
					this.Changed = true;
					// Null clears the slot's Id to 0.
					this.Bankverbindung3Id = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bankverbindung3"));
				}
			}
		}



		/// <remarks>
		/// Siehe <see cref="DrariRia.Bankverbindung"/>
		/// (OneToMany_RelationObjectProperty)
		/// </remarks>
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[Vallalia.ComponentModel.OnReferrerDeleted(Vallalia.ComponentModel.DeleteReferredAction.CascadeOrphaned)]		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.Bankverbindung Bankverbindung4
		{
			get { return _bankverbindung4; }
			set
			{
				// Reference test for slot four.
				if (!Object.ReferenceEquals(_bankverbindung4, value))
				{
					_bankverbindung4 = value;
					this.Changed = true;
					// Null clears the slot's Id to 0.
					this.Bankverbindung4Id = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bankverbindung4"));
				}
			}
		}



		/// <remarks>
		/// Siehe <see cref="DrariRia.Bankverbindung"/>
		/// (OneToMany_RelationObjectProperty)
		/// </remarks>
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[Vallalia.ComponentModel.OnReferrerDeleted(Vallalia.ComponentModel.DeleteReferredAction.CascadeOrphaned)]		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.Bankverbindung Bankverbindung5
		{
			get { return _bankverbindung5; }
			set
			{
				// Reference test for slot five.
				if (!Object.ReferenceEquals(_bankverbindung5, value))
				{
					_bankverbindung5 = value;
					this.Changed = true;
					// Null clears the slot's Id to 0.
					this.Bankverbindung5Id = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bankverbindung5"));
				}
			}
		}



		/// <remarks>
		/// Siehe <see cref="DrariRia.Land"/>
		/// (OneToMany_RelationObjectProperty)
		/// </remarks>
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.Land Land
		{
			get { return _land; }
			set
			{
				// Reference test for the country object.
				if (!Object.ReferenceEquals(_land, value))
				{
					_land = value;
					this.Changed = true;
					// A null country resets LandId to 0 through its setter.
					this.LandId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Land"));
				}
			}
		}



		/// <remarks>
		/// Siehe <see cref="Vallalia.Rechnungswesen.Personenkonto"/>
		/// (OneToMany_RelationObjectProperty)
		/// </remarks>
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Personenkonto Konzern
		{
			get { return _konzern; }
			set
			{
				// Reference test for the Konzern account.
				if (!Object.ReferenceEquals(_konzern, value))
				{
					_konzern = value;
					this.Changed = true;
					// Writes the Id of the assigned Personenkonto, or 0 for null.
					this.KonzernId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Konzern"));
				}
			}
		}



		/// <remarks>
		/// (Prop_DisplayFormat)
		/// </remarks>
		[Vallalia.ComponentModel.DisplayFormat("N0")]
		public virtual decimal KreditorBetragSkontosperre
		{
			get { return _kreditorBetragSkontosperre; }
			set
			{
				// Decimal compared numerically; an equal amount raises no event.
				if (_kreditorBetragSkontosperre != value)
				{
					_kreditorBetragSkontosperre = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KreditorBetragSkontosperre"));
				}
			}
		}



		/// <summary>
		/// Die Mahnbriefvorlage, die bei der Mahnung verwendet werden soll
		/// </summary>
		/// <remarks>
		/// Siehe <see cref="Vallalia.Kanzlei.DokBase"/>
		/// (OneToMany_RelationObjectProperty)
		/// </remarks>
		[Vallalia.ComponentModel.FullDisplayName("Mahnbriefvorlage")]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[Vallalia.ComponentModel.OnReferrerDeleted(Vallalia.ComponentModel.DeleteReferredAction.CascadeOrphaned)]		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Kanzlei.DokBase MahnbriefVorlage
		{
			get { return _mahnbriefVorlage; }
			set
			{
				// Reference test for the template object.
				if (!Object.ReferenceEquals(_mahnbriefVorlage, value))
				{
					_mahnbriefVorlage = value;
					this.Changed = true;
					// Null resets MahnbriefVorlageId to 0 through its setter.
					this.MahnbriefVorlageId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MahnbriefVorlage"));
				}
			}
		}



		/// <summary>
		/// Dieses Personenkonto darf nicht gemahnt werden
		/// </summary>
		/// <remarks>
		/// (Prop_TypeConverter)
		/// </remarks>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Mahnsperre
		{
			get { return _mahnsperre; }
			set
			{
				// The JaNeinConverter attribute affects only TypeConverter-based conversion; the
				// value stays a plain bool.
				if (_mahnsperre != value)
				{
					_mahnsperre = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mahnsperre"));
				}
			}
		}



		/// <summary>
		/// Personenkonto ist in Fremdwährung geführt
		/// </summary>
		/// <remarks>
		/// (Prop_TypeConverter)
		/// </remarks>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Fremdwaehrung
		{
			get { return _fremdwaehrung; }
			set
			{
				// Plain bool flag with the same change handling.
				if (_fremdwaehrung != value)
				{
					_fremdwaehrung = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Fremdwaehrung"));
				}
			}
		}



		/// <summary>
		/// Gibt an, wenn Einzugsermächtigung vorliegt.
		/// </summary>
		/// <remarks>
		/// Siehe <see cref="Vallalia.LastschriftArten"/>
		/// (OneToMany_RelationObjectProperty)
		/// </remarks>
		public virtual Vallalia.LastschriftArten LastschriftArt
		{
			get { return _lastschriftArt; }
			set
			{
				// Stored directly, with no Id or Loaded companion, like Zahlungsart.
				if (_lastschriftArt != value)
				{
					_lastschriftArt = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LastschriftArt"));
				}
			}
		}



		/// <remarks>
		/// (Prop_TypeConverter)
		/// </remarks>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool IstBevorzugteZahlung
		{
			get { return _istBevorzugteZahlung; }
			set
			{
				// Plain bool flag.
				if (_istBevorzugteZahlung != value)
				{
					_istBevorzugteZahlung = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IstBevorzugteZahlung"));
				}
			}
		}



		/// <remarks>
		/// (Prop_TypeConverter)
		/// </remarks>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool MhngOhneZinsen
		{
			get { return _mhngOhneZinsen; }
			set
			{
				// Plain bool flag.
				if (_mhngOhneZinsen != value)
				{
					_mhngOhneZinsen = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MhngOhneZinsen"));
				}
			}
		}



		/// <remarks>
		/// (Prop_TypeConverter)
		/// </remarks>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool MhngOhneGebuehr
		{
			get { return _mhngOhneGebuehr; }
			set
			{
				// Plain bool flag.
				if (_mhngOhneGebuehr != value)
				{
					_mhngOhneGebuehr = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MhngOhneGebuehr"));
				}
			}
		}



		/// <summary>
		/// Dieses Personenkonto ist für Factoring bestimmt
		/// </summary>
		/// <remarks>
		/// (Prop_TypeConverter)
		/// </remarks>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool IsFactoring
		{
			get { return _isFactoring; }
			set
			{
				// Plain bool flag.
				if (_isFactoring != value)
				{
					_isFactoring = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsFactoring"));
				}
			}
		}



		/// <summary>
		/// Carries no attributes, unlike most properties here.
		/// </summary>
		public virtual string Obligonummer
		{
			get { return _obligonummer; }
			set
			{
				// String != compares content, so assigning an equal string in a new instance
				// raises no event; null to "" does count as a change.
				if (_obligonummer != value)
				{
					_obligonummer = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Obligonummer"));
				}
			}
		}



		/// <remarks>
		/// (Prop_TypeConverter)
		/// </remarks>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Steuerbefreit
		{
			get { return _steuerbefreit; }
			set
			{
				// Plain bool flag.
				if (_steuerbefreit != value)
				{
					_steuerbefreit = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Steuerbefreit"));
				}
			}
		}



		#endregion

		#region Loaded Flags

		/// <summary>
		/// TRUE, wenn alle Daten für die Property <see cref="Person"/>
		/// bereits geladen worden sind.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool PersonLoaded
		{
			// Reads the flag as stored.
			get { return this._personLoaded; }
			// Writes the flag as given, with no event and without touching Changed.
			set	{  this._personLoaded = value; }
		}

		/// <summary>
		/// ID der Person
		/// </summary>
		public virtual long PersonId
		{
			get
			{
				// Prefers the loaded object's Id over the stored field, so the two can only
				// disagree while Person is null.
				return Person == null ? _personId : Person.Id;
			}
			set
			{
				// Compares against the field, not the getter, so only a change of the stored Id
				// goes on.
				if (_personId != value)
				{
					// Stored first so that the mismatch test below works against the new Id.
					_personId = value;
					// This event is raised before Changed is set in the next step.
					this.OnPropertyChanged("PersonId");
					this.Changed = true;
					// A loaded object whose Id differs from the new value is discarded; an object
					// with the same Id is kept.
					if (this._person != null && this._person.Id != value)
					{
						// Runs the Person setter, which nests a PersonId = 0 call. For a non-zero
						// value that resets _personId to 0 and raises PersonId and Person.
						this.Person = null;
						// Cleared once the object is dropped, so the flag no longer reports data
						// for the old person as loaded.
						this._personLoaded = false;
						// Restores the requested Id that the nested setter overwrote. Example:
						// Person holds Id 7 and PersonId is set to 9. The field becomes 9, Person
						// = null drops it to 0, and this line puts back 9.
						_personId = value;
						// Third PersonId event on this path, so the last one listeners get carries
						// the restored value.
						OnPropertyChanged("PersonId");
					}
				}
			}
		}
		
		/// <summary>
		/// Writes the object and Id fields directly and bypasses both setters. Changed is not set,
		/// no PersonId event fires, PersonLoaded is left as it is, and the Person event fires only
		/// when raisePropertyChanged is true.
		/// </summary>
		protected internal void SetPerson(DrariRia.Person value, bool raisePropertyChanged)
		{
			this._person = value;
			// Objekt null?
			if (value == null)
			{
				// Dann ID auf null setzen
				this._personId = 0;
			}
			else
			{
				// Ansonsten ID globales Propertyfeldwert anpassen.
				this._personId = value.Id;
			}
			// Property-Change-Event feuern?
			if (raisePropertyChanged)
			{
				// Das PropertyChanged-Event feuern.
				this.OnPropertyChanged("Person");
			}
		}

		/// <summary>
		/// TRUE, wenn alle Daten für die Property <see cref="SammelKonto"/>
		/// bereits geladen worden sind.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool SammelKontoLoaded
		{
			// Reads the flag as stored.
			get { return this._sammelKontoLoaded; }
			// Writes the flag without an event or Changed.
			set	{  this._sammelKontoLoaded = value; }
		}

		/// <summary>
		/// ID des Sammelkontos
		/// </summary>
		public virtual long SammelKontoId
		{
			get
			{
				// The loaded object's Id wins; the field is used only while SammelKonto is null.
				return SammelKonto == null ? _sammelKontoId : SammelKonto.Id;
			}
			set
			{
				// An unchanged Id does nothing.
				if (_sammelKontoId != value)
				{
					_sammelKontoId = value;
					this.OnPropertyChanged("SammelKontoId");
					this.Changed = true;
					// Only an object with a different Id is dropped.
					if (this._sammelKonto != null && this._sammelKonto.Id != value)
					{
						// The nested SammelKonto setter resets the field to 0 for a non-zero value
						// and raises both events.
						this.SammelKonto = null;
						// Cleared after the mismatched object is dropped.
						this._sammelKontoLoaded = false;
						// Puts back the requested Id that the nested setter overwrote.
						_sammelKontoId = value;
						OnPropertyChanged("SammelKontoId");
					}
				}
			}
		}
		
		/// <summary>
		/// Direct write of object and Id, the same as SetPerson: no Changed flag, no Id event, and
		/// the Loaded flag untouched.
		/// </summary>
		protected internal void SetSammelKonto(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
		{
			this._sammelKonto = value;
			// Objekt null?
			if (value == null)
			{
				// Dann ID auf null setzen
				this._sammelKontoId = 0;
			}
			else
			{
				// Ansonsten ID globales Propertyfeldwert anpassen.
				this._sammelKontoId = value.Id;
			}
			// Property-Change-Event feuern?
			if (raisePropertyChanged)
			{
				// Das PropertyChanged-Event feuern.
				this.OnPropertyChanged("SammelKonto");
			}
		}

		/// <summary>
		/// TRUE, wenn alle Daten für die Property <see cref="Sachkonto"/>
		/// bereits geladen worden sind.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool SachkontoLoaded
		{
			get { return this._sachkontoLoaded; }
			set	{  this._sachkontoLoaded = value; }
		}

		/// <summary>
		/// ID des Sachkontos
		/// </summary>
		public virtual long SachkontoId
		{
			get
			{
				// The loaded object's Id wins over the stored field.
				return Sachkonto == null ? _sachkontoId : Sachkonto.Id;
			}
			set
			{
				// An unchanged Id does nothing.
				if (_sachkontoId != value)
				{
					_sachkontoId = value;
					this.OnPropertyChanged("SachkontoId");
					this.Changed = true;
					// Only a mismatched object is discarded.
					if (this._sachkonto != null && this._sachkonto.Id != value)
					{
						// The nested setter drops the object and zeroes the field.
						this.Sachkonto = null;
						this._sachkontoLoaded = false;
						// Restores the requested Id after the nested reset.
						_sachkontoId = value;
						OnPropertyChanged("SachkontoId");
					}
				}
			}
		}
		
		/// <summary>
		/// Direct write of object and Id, with no Changed flag.
		/// </summary>
		protected internal void SetSachkonto(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
		{
			this._sachkonto = value;
			// Objekt null?
			if (value == null)
			{
				// Dann ID auf null setzen
				this._sachkontoId = 0;
			}
			else
			{
				// Ansonsten ID globales Propertyfeldwert anpassen.
				this._sachkontoId = value.Id;
			}
			// Property-Change-Event feuern?
			if (raisePropertyChanged)
			{
				// Das PropertyChanged-Event feuern.
				this.OnPropertyChanged("Sachkonto");
			}
		}

		/// <summary>
		/// TRUE, wenn alle Daten für die Property <see cref="Bankverbindung1"/>
		/// bereits geladen worden sind.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool Bankverbindung1Loaded
		{
			get { return this._bankverbindung1Loaded; }
			set	{  this._bankverbindung1Loaded = value; }
		}

		/// <summary>
		/// ID der Bankverbindung
		/// </summary>
		public virtual long Bankverbindung1Id
		{
			get
			{
				// The Id comes from the object when one is set.
				return Bankverbindung1 == null ? _bankverbindung1Id : Bankverbindung1.Id;
			}
			set
			{
				// An unchanged Id does nothing.
				if (_bankverbindung1Id != value)
				{
					_bankverbindung1Id = value;
					this.OnPropertyChanged("Bankverbindung1Id");
					this.Changed = true;
					// Drops the slot's object only if its Id differs.
					if (this._bankverbindung1 != null && this._bankverbindung1.Id != value)
					{
						// The nested setter zeroes the Id before it is restored below.
						this.Bankverbindung1 = null;
						this._bankverbindung1Loaded = false;
						// Restores the requested Id.
						_bankverbindung1Id = value;
						OnPropertyChanged("Bankverbindung1Id");
					}
				}
			}
		}
		
		/// <summary>
		/// Fills slot one directly; Bankverbindung1Loaded is left unchanged.
		/// </summary>
		protected internal void SetBankverbindung1(DrariRia.Bankverbindung value, bool raisePropertyChanged)
		{
			this._bankverbindung1 = value;
			// Objekt null?
			if (value == null)
			{
				// Dann ID auf null setzen
				this._bankverbindung1Id = 0;
			}
			else
			{
				// Ansonsten ID globales Propertyfeldwert anpassen.
				this._bankverbindung1Id = value.Id;
			}
			// Property-Change-Event feuern?
			if (raisePropertyChanged)
			{
				// Das PropertyChanged-Event feuern.
				this.OnPropertyChanged("Bankverbindung1");
			}
		}

		/// <summary>
		/// TRUE, wenn alle Daten für die Property <see cref="Bankverbindung2"/>
		/// bereits geladen worden sind.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool Bankverbindung2Loaded
		{
			get { return this._bankverbindung2Loaded; }
			set	{  this._bankverbindung2Loaded = value; }
		}

		/// <summary>
		/// ID der Bankverbindung
		/// </summary>
		public virtual long Bankverbindung2Id
		{
			get
			{
				// The Id comes from the object when one is set.
				return Bankverbindung2 == null ? _bankverbindung2Id : Bankverbindung2.Id;
			}
			set
			{
				if (_bankverbindung2Id != value)
				{
					_bankverbindung2Id = value;
					this.OnPropertyChanged("Bankverbindung2Id");
					this.Changed = true;
					// Drops the slot's object only if its Id differs.
					if (this._bankverbindung2 != null && this._bankverbindung2.Id != value)
					{
						this.Bankverbindung2 = null;
						this._bankverbindung2Loaded = false;
						// Restores the Id after the nested reset.
						_bankverbindung2Id = value;
						OnPropertyChanged("Bankverbindung2Id");
					}
				}
			}
		}
		
		/// <summary>
		/// Fills slot two directly, with no Changed flag.
		/// </summary>
		protected internal void SetBankverbindung2(DrariRia.Bankverbindung value, bool raisePropertyChanged)
		{
			this._bankverbindung2 = value;
			// Objekt null?
			if (value == null)
			{
				// Dann ID auf null setzen
				this._bankverbindung2Id = 0;
			}
			else
			{
				// Ansonsten ID globales Propertyfeldwert anpassen.
				this._bankverbindung2Id = value.Id;
			}
			// Property-Change-Event feuern?
			if (raisePropertyChanged)
			{
				// Das PropertyChanged-Event feuern.
				this.OnPropertyChanged("Bankverbindung2");
			}
		}

		/// <summary>
		/// TRUE, wenn alle Daten für die Property <see cref="Bankverbindung3"/>
		/// bereits geladen worden sind.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool Bankverbindung3Loaded
		{
			get { return this._bankverbindung3Loaded; }
			set	{  this._bankverbindung3Loaded = value; }
		}

		/// <summary>
		/// ID der Bankverbindung
		/// </summary>
		public virtual long Bankverbindung3Id
		{
			get
			{
				// The Id comes from the object when one is set.
				return Bankverbindung3 == null ? _bankverbindung3Id : Bankverbindung3.Id;
			}
			set
			{
				if (_bankverbindung3Id != value)
				{
					_bankverbindung3Id = value;
					this.OnPropertyChanged("Bankverbindung3Id");
					this.Changed = true;
					// Drops the slot's object only if its Id differs.
					if (this._bankverbindung3 != null && this._bankverbindung3.Id != value)
					{
						this.Bankverbindung3 = null;
						this._bankverbindung3Loaded = false;
						// Restores the Id after the nested reset.
						_bankverbindung3Id = value;
						OnPropertyChanged("Bankverbindung3Id");
					}
				}
			}
		}
		
		/// <summary>
		/// Fills slot three directly, with no Changed flag.
		/// </summary>
		protected internal void SetBankverbindung3(DrariRia.Bankverbindung value, bool raisePropertyChanged)
		{
			this._bankverbindung3 = value;
			// Objekt null?
			if (value == null)
			{
				// Dann ID auf null setzen
				this._bankverbindung3Id = 0;
			}
			else
			{
				// Ansonsten ID globales Propertyfeldwert anpassen.
				this._bankverbindung3Id = value.Id;
			}
			// Property-Change-Event feuern?
			if (raisePropertyChanged)
			{
				// Das PropertyChanged-Event feuern.
				this.OnPropertyChanged("Bankverbindung3");
			}
		}

		/// <summary>
		/// TRUE, wenn alle Daten für die Property <see cref="Bankverbindung4"/>
		/// bereits geladen worden sind.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool Bankverbindung4Loaded
		{
			get { return this._bankverbindung4Loaded; }
			set	{  this._bankverbindung4Loaded = value; }
		}

		/// <summary>
		/// ID der Bankverbindung
		/// </summary>
		public virtual long Bankverbindung4Id
		{
			get
			{
				// The Id comes from the object when one is set.
				return Bankverbindung4 == null ? _bankverbindung4Id : Bankverbindung4.Id;
			}
			set
			{
				if (_bankverbindung4Id != value)
				{
					_bankverbindung4Id = value;
					this.OnPropertyChanged("Bankverbindung4Id");
					this.Changed = true;
					// Drops the slot's object only if its Id differs.
					if (this._bankverbindung4 != null && this._bankverbindung4.Id != value)
					{
						this.Bankverbindung4 = null;
						this._bankverbindung4Loaded = false;
						// Restores the Id after the nested reset.
						_bankverbindung4Id = value;
						OnPropertyChanged("Bankverbindung4Id");
					}
				}
			}
		}
		
		/// <summary>
		/// Fills slot four directly, with no Changed flag.
		/// </summary>
		protected internal void SetBankverbindung4(DrariRia.Bankverbindung value, bool raisePropertyChanged)
		{
			this._bankverbindung4 = value;
			// Objekt null?
			if (value == null)
			{
				// Dann ID auf null setzen
				this._bankverbindung4Id = 0;
			}
			else
			{
				// Ansonsten ID globales Propertyfeldwert anpassen.
				this._bankverbindung4Id = value.Id;
			}
			// Property-Change-Event feuern?
			if (raisePropertyChanged)
			{
				// Das PropertyChanged-Event feuern.
				this.OnPropertyChanged("Bankverbindung4");
			}
		}

		/// <summary>
		/// TRUE, wenn alle Daten für die Property <see cref="Bankverbindung5"/>
		/// bereits geladen worden sind.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool Bankverbindung5Loaded
		{
			get { return this._bankverbindung5Loaded; }
			set	{  this._bankverbindung5Loaded = value; }
		}

		/// <summary>
		/// ID der Bankverbindung
		/// </summary>
		public virtual long Bankverbindung5Id
		{
			get
			{
				// The Id comes from the object when one is set.
				return Bankverbindung5 == null ? _bankverbindung5Id : Bankverbindung5.Id;
			}
			set
			{
				if (_bankverbindung5Id != value)
				{
					_bankverbindung5Id = value;
					this.OnPropertyChanged("Bankverbindung5Id");
					this.Changed = true;
					// Drops the slot's object only if its Id differs.
					if (this._bankverbindung5 != null && this._bankverbindung5.Id != value)
					{
						this.Bankverbindung5 = null;
						this._bankverbindung5Loaded = false;
						// Restores the Id after the nested reset.
						_bankverbindung5Id = value;
						OnPropertyChanged("Bankverbindung5Id");
					}
				}
			}
		}
		
		/// <summary>
		/// Fills slot five directly, with no Changed flag.
		/// </summary>
		protected internal void SetBankverbindung5(DrariRia.Bankverbindung value, bool raisePropertyChanged)
		{
			this._bankverbindung5 = value;
			// Objekt null?
			if (value == null)
			{
				// Dann ID auf null setzen
				this._bankverbindung5Id = 0;
			}
			else
			{
				// Ansonsten ID globales Propertyfeldwert anpassen.
				this._bankverbindung5Id = value.Id;
			}
			// Property-Change-Event feuern?
			if (raisePropertyChanged)
			{
				// Das PropertyChanged-Event feuern.
				this.OnPropertyChanged("Bankverbindung5");
			}
		}

		/// <summary>
		/// TRUE, wenn alle Daten für die Property <see cref="Land"/>
		/// bereits geladen worden sind.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool LandLoaded
		{
			get { return this._landLoaded; }
			set	{  this._landLoaded = value; }
		}

		/// <summary>
		/// ID des Landes
		/// </summary>
		public virtual long LandId
		{
			get
			{
				// The country object's Id wins over the stored field.
				return Land == null ? _landId : Land.Id;
			}
			set
			{
				if (_landId != value)
				{
					_landId = value;
					this.OnPropertyChanged("LandId");
					this.Changed = true;
					// Drops the country object only if its Id differs.
					if (this._land != null && this._land.Id != value)
					{
						this.Land = null;
						this._landLoaded = false;
						// Restores the Id after the nested Land = null reset.
						_landId = value;
						OnPropertyChanged("LandId");
					}
				}
			}
		}
		
		/// <summary>
		/// Fills the country directly; LandLoaded is left unchanged.
		/// </summary>
		protected internal void SetLand(DrariRia.Land value, bool raisePropertyChanged)
		{
			this._land = value;
			// Objekt null?
			if (value == null)
			{
				// Dann ID auf null setzen
				this._landId = 0;
			}
			else
			{
				// Ansonsten ID globales Propertyfeldwert anpassen.
				this._landId = value.Id;
			}
			// Property-Change-Event feuern?
			if (raisePropertyChanged)
			{
				// Das PropertyChanged-Event feuern.
				this.OnPropertyChanged("Land");
			}
		}

		/// <summary>
		/// TRUE, wenn alle Daten für die Property <see cref="Konzern"/>
		/// bereits geladen worden sind.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool KonzernLoaded
		{
			get { return this._konzernLoaded; }
			set	{  this._konzernLoaded = value; }
		}

		/// <summary>
		/// ID des Personenkontos
		/// </summary>
		public virtual long KonzernId
		{
			get
			{
				// The Konzern object's Id wins over the stored field.
				return Konzern == null ? _konzernId : Konzern.Id;
			}
			set
			{
				if (_konzernId != value)
				{
					_konzernId = value;
					this.OnPropertyChanged("KonzernId");
					this.Changed = true;
					// Drops the Konzern object only if its Id differs.
					if (this._konzern != null && this._konzern.Id != value)
					{
						this.Konzern = null;
						this._konzernLoaded = false;
						// Restores the Id after the nested reset.
						_konzernId = value;
						OnPropertyChanged("KonzernId");
					}
				}
			}
		}
		
		/// <summary>
		/// Fills Konzern directly, with no Changed flag.
		/// </summary>
		protected internal void SetKonzern(Vallalia.Rechnungswesen.Personenkonto value, bool raisePropertyChanged)
		{
			this._konzern = value;
			// Objekt null?
			if (value == null)
			{
				// Dann ID auf null setzen
				this._konzernId = 0;
			}
			else
			{
				// Ansonsten ID globales Propertyfeldwert anpassen.
				this._konzernId = value.Id;
			}
			// Property-Change-Event feuern?
			if (raisePropertyChanged)
			{
				// Das PropertyChanged-Event feuern.
				this.OnPropertyChanged("Konzern");
			}
		}

		/// <summary>
		/// TRUE, wenn alle Daten für die Property <see cref="MahnbriefVorlage"/>
		/// bereits geladen worden sind.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool MahnbriefVorlageLoaded
		{
			get { return this._mahnbriefVorlageLoaded; }
			set	{  this._mahnbriefVorlageLoaded = value; }
		}

		/// <summary>
		/// ID der Mahnbriefvorlage
		/// </summary>
		public virtual long MahnbriefVorlageId
		{
			get
			{
				// The template object's Id wins over the stored field.
				return MahnbriefVorlage == null ? _mahnbriefVorlageId : MahnbriefVorlage.Id;
			}
			set
			{
				if (_mahnbriefVorlageId != value)
				{
					_mahnbriefVorlageId = value;
					this.OnPropertyChanged("MahnbriefVorlageId");
					this.Changed = true;
					// Drops the template object only if its Id differs.
					if (this._mahnbriefVorlage != null && this._mahnbriefVorlage.Id != value)
					{
						this.MahnbriefVorlage = null;
						this._mahnbriefVorlageLoaded = false;
						// Restores the Id after the nested reset.
						_mahnbriefVorlageId = value;
						OnPropertyChanged("MahnbriefVorlageId");
					}
				}
			}
		}
		
		/// <summary>
		/// Fills the template directly; MahnbriefVorlageLoaded is left unchanged.
		/// </summary>
		protected internal void SetMahnbriefVorlage(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
		{
			this._mahnbriefVorlage = value;
			// Objekt null?
			if (value == null)
			{
				// Dann ID auf null setzen
				this._mahnbriefVorlageId = 0;
			}
			else
			{
				// Ansonsten ID globales Propertyfeldwert anpassen.
				this._mahnbriefVorlageId = value.Id;
			}
			// Property-Change-Event feuern?
			if (raisePropertyChanged)
			{
				// Das PropertyChanged-Event feuern.
				this.OnPropertyChanged("MahnbriefVorlage");
			}
		}

		#endregion
		#region Public methods

		/// <summary>
		/// Gibt die Fibu-Bezeichnung des aktuellen Objekts zurück.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// string.Concat over a one-element array turns a null BezeichnungFibu into an empty
			// string, so this never returns null.
			return string.Concat(new object[]
			{
				this.BezeichnungFibu
			});
		}

		/// <summary>Führt einen Vergleich zwischen den Properties der Objekte x und y aus
		/// und gibt TRUE oder FALE zurück, sobald alle diese Properties übereinstimmen.</summary>
		public static new bool BaseObjectEquals(Personenkontodaten x, Personenkontodaten y)
		{
			// Calls this class's four-argument overload with treatNullAndEmptyArrayAsEqual true
			// and no ignore predicate. The new modifier hides a two-argument version in the base.
			return BaseObjectEquals(x, y, true, null);
		}
		/// <summary>Führt einen Vergleich zwischen den Properties der Objekte x und y aus
		/// und gibt TRUE oder FALE zurück, sobald alle diese Properties übereinstimmen.</summary>
		public static bool BaseObjectEquals(Personenkontodaten x, Personenkontodaten y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			// Fall aus: Objektreferenz ist identisch!
			if (Object.ReferenceEquals(x, y))
			{
				// Also covers x and y both being null, which count as equal.
				return true;
			}

			// Fall aus: Eines der Objekte ist null!
			if (Object.ReferenceEquals(x, null)
				|| Object.ReferenceEquals(y, null))
			{
				// Sobald nur eine der beiden Objektreferenzen
				// null ist, kann die Aussage zurückgegeben werden.
				return false;
			}

			// Fall aus: Eines der Elementvergleiche ist unterschiedlich!

			// Sobald ein skalarer Wert unterschiedlich ist,
			// kann die Aussage getroffen werden, die Objekte sind unterschiedlich.


			if (!BaseObjectEquals((Kontodaten)x, (Kontodaten)y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
			{
				// The base comparison runs first and is passed ignoreProperty, so names from the
				// predicate also skip inherited properties.
				return false;
			}

			// A property is skipped when ignoreProperty returns true for its exact name, here
			// "PersonId" and not "Person"; with a null predicate every property is compared.
			// Comparing Ids means different instances with the same Id, or a record that only
			// holds the Id, count as equal.
			if (!(ignoreProperty != null && ignoreProperty("PersonId")) && x.PersonId != y.PersonId)
			{
				return false;
			}

			// Compared by Id, like PersonId.
			if (!(ignoreProperty != null && ignoreProperty("SammelKontoId")) && x.SammelKontoId != y.SammelKontoId)
			{
				return false;
			}

			// Compared by Id, separately from SammelKontoId.
			if (!(ignoreProperty != null && ignoreProperty("SachkontoId")) && x.SachkontoId != y.SachkontoId)
			{
				return false;
			}

			// Compared with != directly, as there is no Id for it.
			if (!(ignoreProperty != null && ignoreProperty("Zahlungsart")) && x.Zahlungsart != y.Zahlungsart)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("Nettotage")) && x.Nettotage != y.Nettotage)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("Skontotage1")) && x.Skontotage1 != y.Skontotage1)
			{
				return false;
			}

			// Decimal comparison is numeric, so 3.0m and 3.00m match.
			if (!(ignoreProperty != null && ignoreProperty("Skontosatz1")) && x.Skontosatz1 != y.Skontosatz1)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("Skontotage2")) && x.Skontotage2 != y.Skontotage2)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("Skontosatz2")) && x.Skontosatz2 != y.Skontosatz2)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("Skontotage3")) && x.Skontotage3 != y.Skontotage3)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("Skontosatz3")) && x.Skontosatz3 != y.Skontosatz3)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("Skontotage4")) && x.Skontotage4 != y.Skontotage4)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("Skontosatz4")) && x.Skontosatz4 != y.Skontosatz4)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("Skontotage5")) && x.Skontotage5 != y.Skontotage5)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("Skontosatz5")) && x.Skontosatz5 != y.Skontosatz5)
			{
				return false;
			}

			// Slots are compared position by position. Two records holding the same connections in
			// swapped slots differ.
			if (!(ignoreProperty != null && ignoreProperty("Bankverbindung1Id")) && x.Bankverbindung1Id != y.Bankverbindung1Id)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("Bankverbindung2Id")) && x.Bankverbindung2Id != y.Bankverbindung2Id)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("Bankverbindung3Id")) && x.Bankverbindung3Id != y.Bankverbindung3Id)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("Bankverbindung4Id")) && x.Bankverbindung4Id != y.Bankverbindung4Id)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("Bankverbindung5Id")) && x.Bankverbindung5Id != y.Bankverbindung5Id)
			{
				return false;
			}

			// Compared by Id.
			if (!(ignoreProperty != null && ignoreProperty("LandId")) && x.LandId != y.LandId)
			{
				return false;
			}

			// Compared by Id.
			if (!(ignoreProperty != null && ignoreProperty("KonzernId")) && x.KonzernId != y.KonzernId)
			{
				return false;
			}

			// Numeric decimal comparison.
			if (!(ignoreProperty != null && ignoreProperty("KreditorBetragSkontosperre")) && x.KreditorBetragSkontosperre != y.KreditorBetragSkontosperre)
			{
				return false;
			}

			// Compared by Id.
			if (!(ignoreProperty != null && ignoreProperty("MahnbriefVorlageId")) && x.MahnbriefVorlageId != y.MahnbriefVorlageId)
			{
				return false;
			}

			// Bool flags compare directly.
			if (!(ignoreProperty != null && ignoreProperty("Mahnsperre")) && x.Mahnsperre != y.Mahnsperre)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("Fremdwaehrung")) && x.Fremdwaehrung != y.Fremdwaehrung)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("LastschriftArt")) && x.LastschriftArt != y.LastschriftArt)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("IstBevorzugteZahlung")) && x.IstBevorzugteZahlung != y.IstBevorzugteZahlung)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("MhngOhneZinsen")) && x.MhngOhneZinsen != y.MhngOhneZinsen)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("MhngOhneGebuehr")) && x.MhngOhneGebuehr != y.MhngOhneGebuehr)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("IsFactoring")) && x.IsFactoring != y.IsFactoring)
			{
				return false;
			}

			// String content comparison; treatNullAndEmptyArrayAsEqual reaches only the base
			// comparison, so null and "" differ here.
			if (!(ignoreProperty != null && ignoreProperty("Obligonummer")) && x.Obligonummer != y.Obligonummer)
			{
				return false;
			}

			if (!(ignoreProperty != null && ignoreProperty("Steuerbefreit")) && x.Steuerbefreit != y.Steuerbefreit)
			{
				// Last check. Getting past it means every property that was not ignored matched.
				return false;
			}

			// Fall aus: Beide Objekte sind identisch!

			// Wenn keiner der Vergleiche FALSE zurückgegeben hat,
			// gib die Aussage zurück, dass die Objekte gleich sind!
			return true;
		}
		#endregion
	}
	#endregion
}
