/*
 * Holds one travel record: a Verkehrsmittel and Richtung value, free-text and date fields for
 * hotel, flight, rental car and rail, and three references (KalEreignis, HotelAnschrift,
 * Ressource). Each reference is kept in two forms: the loaded object and its Int64 key. The
 * reference setter writes the key through the Id property, and the Id setter drops a held object
 * whose Id no longer matches. Every public setter that changes a value sets Changed and raises
 * PropertyChanged. The Set* methods store a reference without marking the record changed.
 * BaseObjectEquals compares the plain fields and the three keys, never the referenced objects.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.VallaliaObject;
using Vallalia;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Serializable, so all fields below are written out, including the cached reference objects
	/// and the Loaded flags. Changed and OnPropertyChanged come from BaseObject.
	/// </summary>
	[System.Serializable]
	public class KalEreignisReisedaten : Vallalia.BaseObject
	{
		#region members

		private Vallalia.Verkehrsmittel _verkehrsmittel;
		private Vallalia.KalReiseRichtung _richtung;
		private KalEreignisBase _kalEreignis;
		private DrariRia.Anschrift _hotelAnschrift;
		private string _hotelBemerkung;
		private string _fluggesellschaft;
		private string _flugnummer;
		private string _flugBemerkung;
		/// <summary>
		/// DateTime fields start as DateTime.MinValue until a value is assigned; they are never
		/// null.
		/// </summary>
		private System.DateTime _flugDatumUhrzeit;
		private string _leihwagenFirma;
		private string _leihwagenUebernahmeOrt;
		private string _leihwagenRueckgabeOrt;
		private string _leihwagenbemerkung;
		private string _bahnhofName;
		private string _bahnZugNummer;
		private string _bahnPlatznummer;
		private string _bahnBemerkung;
		private System.DateTime _bahnDatumUhrzeit;
		private KalRessource _ressource;
		/// <summary>
		/// Each reference has three fields: the object, a Loaded flag and an Int64 key. The key is
		/// the only part that still carries the reference once the object is dropped or before it
		/// is loaded.
		/// </summary>
		private bool _kalEreignisLoaded;
		private System.Int64 _kalEreignisId;
		private bool _hotelAnschriftLoaded;
		private System.Int64 _hotelAnschriftId;
		private bool _ressourceLoaded;
		private System.Int64 _ressourceId;


		#endregion members

		/// <summary>
		/// Initializes a new instance of class <see cref="KalEreignisReisedaten"/>.
		/// </summary>
		public KalEreignisReisedaten()
		{
		}

		#region Verkehrsmittel
		[Vallalia.ComponentModel.Required(true)]
		public virtual Vallalia.Verkehrsmittel Verkehrsmittel
		{
			get
			{
				return _verkehrsmittel;
			}
			set
			{
				// Setters in this form act only when the value really differs, so assigning the
				// current value neither sets Changed nor raises an event. For string properties !=
				// compares characters, so a new string instance with the same text is not a
				// change. The same pattern repeats for every plain property below.
				if (_verkehrsmittel != value)
				{
					_verkehrsmittel = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Verkehrsmittel"));
				}
			}
		}
		#endregion Verkehrsmittel

		#region Richtung
		[Vallalia.ComponentModel.Required(true)]
		public virtual Vallalia.KalReiseRichtung Richtung
		{
			get
			{
				return _richtung;
			}
			set
			{
				if (_richtung != value)
				{
					_richtung = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Richtung"));
				}
			}
		}
		#endregion Richtung

		#region KalEreignis
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Kanzlei.KalEreignisBase KalEreignis
		{
			get
			{
				return _kalEreignis;
			}
			set
			{
				// Compares by reference, so assigning a different instance that carries the same
				// Id still counts as a change and fires events.
				if (object.ReferenceEquals(_kalEreignis, value) == false)
				{
					// The field must be set before KalEreignisId is written. The Id setter then
					// finds _kalEreignis.Id equal to the new key and keeps the object instead of
					// dropping it.
					_kalEreignis = value;

					Changed = true;
					// A null object turns into key 0. With a non-null value this also raises the
					// "KalEreignisId" change before the "KalEreignis" change below.
					KalEreignisId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("KalEreignis"));
				}
			}
		}
		#endregion KalEreignis

		#region HotelAnschrift
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.Anschrift HotelAnschrift
		{
			get
			{
				return _hotelAnschrift;
			}
			set
			{
				if (object.ReferenceEquals(_hotelAnschrift, value) == false)
				{
					_hotelAnschrift = value;

					Changed = true;
					HotelAnschriftId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("HotelAnschrift"));
				}
			}
		}
		#endregion HotelAnschrift

		#region HotelBemerkung
		public virtual string HotelBemerkung
		{
			get
			{
				return _hotelBemerkung;
			}
			set
			{
				if (_hotelBemerkung != value)
				{
					_hotelBemerkung = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HotelBemerkung"));
				}
			}
		}
		#endregion HotelBemerkung

		#region Fluggesellschaft
		public virtual string Fluggesellschaft
		{
			get
			{
				return _fluggesellschaft;
			}
			set
			{
				if (_fluggesellschaft != value)
				{
					_fluggesellschaft = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Fluggesellschaft"));
				}
			}
		}
		#endregion Fluggesellschaft

		#region Flugnummer
		public virtual string Flugnummer
		{
			get
			{
				return _flugnummer;
			}
			set
			{
				if (_flugnummer != value)
				{
					_flugnummer = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Flugnummer"));
				}
			}
		}
		#endregion Flugnummer

		#region FlugBemerkung
		public virtual string FlugBemerkung
		{
			get
			{
				return _flugBemerkung;
			}
			set
			{
				if (_flugBemerkung != value)
				{
					_flugBemerkung = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FlugBemerkung"));
				}
			}
		}
		#endregion FlugBemerkung

		#region FlugDatumUhrzeit
		/// <summary>
		/// DateTime != compares ticks only. Two values with the same ticks but a different Kind are
		/// treated as equal and do not mark a change.
		/// </summary>
		public virtual System.DateTime FlugDatumUhrzeit
		{
			get
			{
				return _flugDatumUhrzeit;
			}
			set
			{
				if (_flugDatumUhrzeit != value)
				{
					_flugDatumUhrzeit = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FlugDatumUhrzeit"));
				}
			}
		}
		#endregion FlugDatumUhrzeit

		#region LeihwagenFirma
		public virtual string LeihwagenFirma
		{
			get
			{
				return _leihwagenFirma;
			}
			set
			{
				if (_leihwagenFirma != value)
				{
					_leihwagenFirma = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LeihwagenFirma"));
				}
			}
		}
		#endregion LeihwagenFirma

		#region LeihwagenUebernahmeOrt
		public virtual string LeihwagenUebernahmeOrt
		{
			get
			{
				return _leihwagenUebernahmeOrt;
			}
			set
			{
				if (_leihwagenUebernahmeOrt != value)
				{
					_leihwagenUebernahmeOrt = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LeihwagenUebernahmeOrt"));
				}
			}
		}
		#endregion LeihwagenUebernahmeOrt

		#region LeihwagenRueckgabeOrt
		public virtual string LeihwagenRueckgabeOrt
		{
			get
			{
				return _leihwagenRueckgabeOrt;
			}
			set
			{
				if (_leihwagenRueckgabeOrt != value)
				{
					_leihwagenRueckgabeOrt = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LeihwagenRueckgabeOrt"));
				}
			}
		}
		#endregion LeihwagenRueckgabeOrt

		#region Leihwagenbemerkung
		public virtual string Leihwagenbemerkung
		{
			get
			{
				return _leihwagenbemerkung;
			}
			set
			{
				if (_leihwagenbemerkung != value)
				{
					_leihwagenbemerkung = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Leihwagenbemerkung"));
				}
			}
		}
		#endregion Leihwagenbemerkung

		#region BahnhofName
		public virtual string BahnhofName
		{
			get
			{
				return _bahnhofName;
			}
			set
			{
				if (_bahnhofName != value)
				{
					_bahnhofName = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BahnhofName"));
				}
			}
		}
		#endregion BahnhofName

		#region BahnZugNummer
		public virtual string BahnZugNummer
		{
			get
			{
				return _bahnZugNummer;
			}
			set
			{
				if (_bahnZugNummer != value)
				{
					_bahnZugNummer = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BahnZugNummer"));
				}
			}
		}
		#endregion BahnZugNummer

		#region BahnPlatznummer
		public virtual string BahnPlatznummer
		{
			get
			{
				return _bahnPlatznummer;
			}
			set
			{
				if (_bahnPlatznummer != value)
				{
					_bahnPlatznummer = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BahnPlatznummer"));
				}
			}
		}
		#endregion BahnPlatznummer

		#region BahnBemerkung
		public virtual string BahnBemerkung
		{
			get
			{
				return _bahnBemerkung;
			}
			set
			{
				if (_bahnBemerkung != value)
				{
					_bahnBemerkung = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BahnBemerkung"));
				}
			}
		}
		#endregion BahnBemerkung

		#region BahnDatumUhrzeit
		public virtual System.DateTime BahnDatumUhrzeit
		{
			get
			{
				return _bahnDatumUhrzeit;
			}
			set
			{
				if (_bahnDatumUhrzeit != value)
				{
					_bahnDatumUhrzeit = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BahnDatumUhrzeit"));
				}
			}
		}
		#endregion BahnDatumUhrzeit

		#region Ressource
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Kanzlei.KalRessource Ressource
		{
			get
			{
				return _ressource;
			}
			set
			{
				if (object.ReferenceEquals(_ressource, value) == false)
				{
					_ressource = value;

					Changed = true;
					RessourceId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("Ressource"));
				}
			}
		}
		#endregion Ressource

		#region KalEreignisLoaded
		/// <summary>
		/// Plain flag with no Changed and no event. The KalEreignisId setter clears it whenever it
		/// drops the held object.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool KalEreignisLoaded
		{
			get
			{
				return _kalEreignisLoaded;
			}
			set
			{
				_kalEreignisLoaded = value;
			}
		}
		#endregion KalEreignisLoaded

		#region KalEreignisId

		public virtual System.Int64 KalEreignisId
		{
			get
			{
				// Prefers the live object's Id over the stored key. If the held object's Id
				// changes after assignment, this getter reports the new Id even though
				// _kalEreignisId still holds the old one.
				return (KalEreignis != null ? KalEreignis.Id : _kalEreignisId);
			}
			set
			{
				// Compares against the stored key, not the getter. The key is written and
				// announced first; the held object is discarded only if its Id disagrees with the
				// new key.
				if (_kalEreignisId != value)
				{
					_kalEreignisId = value;
					OnPropertyChanged("KalEreignisId");

					Changed = true;
					if (_kalEreignis != null && _kalEreignis.Id != value)
					{
						// Example: the stored key is 3 and a KalEreignis with Id 3 is held, then
						// KalEreignisId = 5. The key becomes 5. Setting KalEreignis = null
						// re-enters this setter with 0, which resets _kalEreignisId to 0 and
						// raises both events.
						KalEreignis = null;
						_kalEreignisLoaded = false;
						// Restores the requested key, here 5, after the nested call through the
						// KalEreignis setter reset it to 0. The second event reports the final
						// value.
						_kalEreignisId = value;
						OnPropertyChanged("KalEreignisId");
					}
				}
			}
		}

		/// <summary>
		/// Stores the object and its key directly, without the public setters. Changed is never set
		/// and the Id setter's drop logic is skipped. A null value gives key 0. An event is raised
		/// only for "KalEreignis", and only when raisePropertyChanged is true.
		/// </summary>
		protected internal void SetKalEreignis(Vallalia.Kanzlei.KalEreignisBase value, bool raisePropertyChanged)
		{
			_kalEreignis = value;
			if (value == null)
				_kalEreignisId = 0;
			else
				_kalEreignisId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("KalEreignis");
		}
		#endregion KalEreignisId

		#region HotelAnschriftLoaded
		[System.ComponentModel.Browsable(false)]
		public bool HotelAnschriftLoaded
		{
			get
			{
				return _hotelAnschriftLoaded;
			}
			set
			{
				_hotelAnschriftLoaded = value;
			}
		}
		#endregion HotelAnschriftLoaded

		#region HotelAnschriftId

		/// <summary>
		/// Works like KalEreignisId for HotelAnschrift. A mismatching key drops the held Anschrift
		/// through its setter, clears _hotelAnschriftLoaded and restores the key after the nested
		/// reset to 0.
		/// </summary>
		public virtual System.Int64 HotelAnschriftId
		{
			get
			{
				return (HotelAnschrift != null ? HotelAnschrift.Id : _hotelAnschriftId);
			}
			set
			{
				if (_hotelAnschriftId != value)
				{
					_hotelAnschriftId = value;
					OnPropertyChanged("HotelAnschriftId");

					Changed = true;
					if (_hotelAnschrift != null && _hotelAnschrift.Id != value)
					{
						HotelAnschrift = null;
						_hotelAnschriftLoaded = false;
						_hotelAnschriftId = value;
						OnPropertyChanged("HotelAnschriftId");
					}
				}
			}
		}

		/// <summary>
		/// Same as SetKalEreignis for HotelAnschrift: no Changed flag, and the optional event is
		/// named "HotelAnschrift".
		/// </summary>
		protected internal void SetHotelAnschrift(DrariRia.Anschrift value, bool raisePropertyChanged)
		{
			_hotelAnschrift = value;
			if (value == null)
				_hotelAnschriftId = 0;
			else
				_hotelAnschriftId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("HotelAnschrift");
		}
		#endregion HotelAnschriftId

		#region RessourceLoaded
		[System.ComponentModel.Browsable(false)]
		public bool RessourceLoaded
		{
			get
			{
				return _ressourceLoaded;
			}
			set
			{
				_ressourceLoaded = value;
			}
		}
		#endregion RessourceLoaded

		#region RessourceId

		/// <summary>
		/// Works like KalEreignisId for Ressource, including the nested reset to 0 and the restore
		/// of the requested key.
		/// </summary>
		public virtual System.Int64 RessourceId
		{
			get
			{
				return (Ressource != null ? Ressource.Id : _ressourceId);
			}
			set
			{
				if (_ressourceId != value)
				{
					_ressourceId = value;
					OnPropertyChanged("RessourceId");

					Changed = true;
					if (_ressource != null && _ressource.Id != value)
					{
						Ressource = null;
						_ressourceLoaded = false;
						_ressourceId = value;
						OnPropertyChanged("RessourceId");
					}
				}
			}
		}

		/// <summary>
		/// Same as SetKalEreignis for Ressource: no Changed flag, and the optional event is named
		/// "Ressource".
		/// </summary>
		protected internal void SetRessource(Vallalia.Kanzlei.KalRessource value, bool raisePropertyChanged)
		{
			_ressource = value;
			if (value == null)
				_ressourceId = 0;
			else
				_ressourceId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Ressource");
		}
		#endregion RessourceId

		/// <summary>
		/// Hides the base overload with `new`, so it is chosen only when both arguments are typed
		/// as this class. It compares with treatNullAndEmptyArrayAsEqual true and nothing ignored.
		/// </summary>
		new public static bool BaseObjectEquals(Vallalia.Kanzlei.KalEreignisReisedaten x, Vallalia.Kanzlei.KalEreignisReisedaten y)
		{
			return KalEreignisReisedaten.BaseObjectEquals(x, y, true, null);
		}

		new public static bool BaseObjectEquals(Vallalia.Kanzlei.KalEreignisReisedaten x, Vallalia.Kanzlei.KalEreignisReisedaten y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			// The same instance or two nulls give true; exactly one null gives false.
			if(object.ReferenceEquals(x, y))
				return true;
			if(object.ReferenceEquals(x, null) || object.ReferenceEquals(y, null))
				return false;
			// The nested ifs reach the single return true only if every listed property matches or
			// is skipped by ignoreProperty. References are compared through their Id properties,
			// so two unsaved objects with key 0 count as equal. Example: with ignoreProperty = n
			// => n == "Flugnummer", two records differing only in Flugnummer return true.
			if((ignoreProperty != null && ignoreProperty("Verkehrsmittel")) || x.Verkehrsmittel == y.Verkehrsmittel)
			if((ignoreProperty != null && ignoreProperty("Richtung")) || x.Richtung == y.Richtung)
			if((ignoreProperty != null && ignoreProperty("KalEreignisId")) || x.KalEreignisId == y.KalEreignisId)
			if((ignoreProperty != null && ignoreProperty("HotelAnschriftId")) || x.HotelAnschriftId == y.HotelAnschriftId)
			if((ignoreProperty != null && ignoreProperty("HotelBemerkung")) || x.HotelBemerkung == y.HotelBemerkung)
			if((ignoreProperty != null && ignoreProperty("Fluggesellschaft")) || x.Fluggesellschaft == y.Fluggesellschaft)
			if((ignoreProperty != null && ignoreProperty("Flugnummer")) || x.Flugnummer == y.Flugnummer)
			if((ignoreProperty != null && ignoreProperty("FlugBemerkung")) || x.FlugBemerkung == y.FlugBemerkung)
			if((ignoreProperty != null && ignoreProperty("FlugDatumUhrzeit")) || x.FlugDatumUhrzeit == y.FlugDatumUhrzeit)
			if((ignoreProperty != null && ignoreProperty("LeihwagenFirma")) || x.LeihwagenFirma == y.LeihwagenFirma)
			if((ignoreProperty != null && ignoreProperty("LeihwagenUebernahmeOrt")) || x.LeihwagenUebernahmeOrt == y.LeihwagenUebernahmeOrt)
			if((ignoreProperty != null && ignoreProperty("LeihwagenRueckgabeOrt")) || x.LeihwagenRueckgabeOrt == y.LeihwagenRueckgabeOrt)
			if((ignoreProperty != null && ignoreProperty("Leihwagenbemerkung")) || x.Leihwagenbemerkung == y.Leihwagenbemerkung)
			if((ignoreProperty != null && ignoreProperty("BahnhofName")) || x.BahnhofName == y.BahnhofName)
			if((ignoreProperty != null && ignoreProperty("BahnZugNummer")) || x.BahnZugNummer == y.BahnZugNummer)
			if((ignoreProperty != null && ignoreProperty("BahnPlatznummer")) || x.BahnPlatznummer == y.BahnPlatznummer)
			if((ignoreProperty != null && ignoreProperty("BahnBemerkung")) || x.BahnBemerkung == y.BahnBemerkung)
			if((ignoreProperty != null && ignoreProperty("BahnDatumUhrzeit")) || x.BahnDatumUhrzeit == y.BahnDatumUhrzeit)
			if((ignoreProperty != null && ignoreProperty("RessourceId")) || x.RessourceId == y.RessourceId)
				return true;
			// Reached as soon as any compared property differs and is not ignored.
			return false;
		}
	}

}
