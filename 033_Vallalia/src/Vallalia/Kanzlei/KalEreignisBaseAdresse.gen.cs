/*
 * Holds one change-tracked record that links a KalEreignisBase with a DrariRia.Person and stores
 * three further long values and one string. Both links keep an object and a long id in step.
 * Assigning an object writes its Id, or 0 for null. Assigning an id that differs from the attached
 * object's Id drops the object but keeps the id. Value and reference setters act only on a real
 * change, then set Changed and raise notifications. The Set methods write object and id without
 * setting Changed.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Vallalia;
using Vallalia.ComponentModel;
#pragma warning disable 0162

namespace Vallalia.Kanzlei{
	[Serializable]
	public class KalEreignisBaseAdresse : Vallalia.BaseObject	{

		
		private KalEreignisBase _kalEreignis;
		private DrariRia.Person _person;
		private long _vorgangIdVorprogramm;
		private string _adresscodeVorprogramm;
		private long _vorgangsBereichVorprogramm;
		private long _terminIdVorprogramm;

		public KalEreignisBaseAdresse()	{
		}

	/// <summary>
	/// KalEreignis is the only reference here marked Required. Both references are declared with
	/// DeleteReferrerAction.Cascade.
	/// </summary>
	[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual  KalEreignisBase KalEreignis {
			get {
				return _kalEreignis;
			}
			set {
				if(ReferenceEquals(this._kalEreignis, value) == false) {
					this._kalEreignis = value;
					this.Changed = true; 
					// Writes the object's Id, or 0 for null, through the KalEreignisId setter.
					// That setter marks the id changed and, with _kalEreignis already set, leaves
					// the object in place.
					this.KalEreignisId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("KalEreignis"));
				}
			}
		}
		/// <summary>
		/// Sets both halves without touching Changed. The KalEreignis notification fires only when
		/// raisePropertyChanged is true.
		/// </summary>
		protected internal void SetKalEreignis(KalEreignisBase value, bool raisePropertyChanged) {
			this._kalEreignis = value;
			if (value == null) {
				this._kalEreignisId = 0;
			} else {
				this._kalEreignisId = value.Id;
			}
			if(raisePropertyChanged) {
				OnPropertyChanged("KalEreignis");
			}
		}

	[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual  DrariRia.Person Person {
			get {
				return _person;
			}
			set {
				if(ReferenceEquals(this._person, value) == false) {
					this._person = value;
					this.Changed = true; 
					this.PersonId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Person"));
				}
			}
		}
		protected internal void SetPerson(DrariRia.Person value, bool raisePropertyChanged) {
			this._person = value;
			if (value == null) {
				this._personId = 0;
			} else {
				this._personId = value.Id;
			}
			if(raisePropertyChanged) {
				OnPropertyChanged("Person");
			}
		}

	[DisplayFormat("0.")]
		public virtual  long VorgangIdVorprogramm {
			get {
				return _vorgangIdVorprogramm;
			}
	
			set {
				if(this._vorgangIdVorprogramm != value) {
					this._vorgangIdVorprogramm = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("VorgangIdVorprogramm"));
				}
			}
		}

	
		/// <summary>
		/// Compared by string content; null and an empty string count as different values.
		/// </summary>
		public virtual  string AdresscodeVorprogramm {
			get {
				return _adresscodeVorprogramm;
			}
	
			set {
				if(this._adresscodeVorprogramm != value) {
					this._adresscodeVorprogramm = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("AdresscodeVorprogramm"));
				}
			}
		}

	[DisplayFormat("0.")]
		public virtual  long VorgangsBereichVorprogramm {
			get {
				return _vorgangsBereichVorprogramm;
			}
	
			set {
				if(this._vorgangsBereichVorprogramm != value) {
					this._vorgangsBereichVorprogramm = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("VorgangsBereichVorprogramm"));
				}
			}
		}

	[DisplayFormat("0.")]
		public virtual  long TerminIdVorprogramm {
			get {
				return _terminIdVorprogramm;
			}
	
			set {
				if(this._terminIdVorprogramm != value) {
					this._terminIdVorprogramm = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("TerminIdVorprogramm"));
				}
			}
		}

	
		/// <summary>
		/// The flag stays false unless set from outside; the KalEreignisId mismatch branch resets
		/// it.
		/// </summary>
		private bool _kalEreignisLoaded;
		private long _kalEreignisId;
	[System.ComponentModel.Browsable(false)]
		public bool KalEreignisLoaded{
			get { return this._kalEreignisLoaded; }
			set { this._kalEreignisLoaded = value; }
		}
		public virtual long KalEreignisId
		{
			get
			{
				// The attached object's Id wins; the stored id answers only while KalEreignis is
				// null.
				var kalEreignis = this.KalEreignis;
				if (kalEreignis != null)
				{
					return kalEreignis.Id;
				}
				return _kalEreignisId;
			}
			set
			{
				// The exit compares with the stored field, so an unchanged id triggers no
				// notification and no Changed flag.
				if(this._kalEreignisId == value) { return; }
				
				this._kalEreignisId = value;
				OnPropertyChanged("KalEreignisId");
				this.Changed = true; 
				// Example: an attached object of Id 10 and value 11. The field becomes 11, then
				// KalEreignis = null calls back with 0 and zeroes it. The flag is then cleared and
				// 11 restored, leaving KalEreignis null and KalEreignisId 11.
				if(this._kalEreignis != null && this._kalEreignis.Id != value)
				{
					KalEreignis = null;
					this._kalEreignisLoaded = false;
					this._kalEreignisId = value;
					OnPropertyChanged("KalEreignisId");
				}
			}
		}


		private bool _personLoaded;
		private long _personId;
	[System.ComponentModel.Browsable(false)]
		public bool PersonLoaded{
			get { return this._personLoaded; }
			set { this._personLoaded = value; }
		}
		public virtual long PersonId
		{
			get
			{
				var person = this.Person;
				if (person != null)
				{
					return person.Id;
				}
				return _personId;
			}
			set
			{
				if(this._personId == value) { return; }
				
				this._personId = value;
				OnPropertyChanged("PersonId");
				this.Changed = true; 
				// Same sequence for Person. Clearing the object zeroes _personId through the
				// nested setter call, which is why the value is written back below.
				if(this._person != null && this._person.Id != value)
				{
					Person = null;
					this._personLoaded = false;
					this._personId = value;
					OnPropertyChanged("PersonId");
				}
			}
		}

				
		/// <summary>
		/// The two-argument form passes true and compares every property.
		/// </summary>
		public static bool BaseObjectEquals(KalEreignisBaseAdresse x, KalEreignisBaseAdresse y) {
			return BaseObjectEquals(x, y, true);
		}


		public static bool BaseObjectEquals(KalEreignisBaseAdresse x, KalEreignisBaseAdresse y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			if(object.ReferenceEquals(x, y)) {
				return true;
			}
			if(x == null || y == null) {
				return false;
			}		
			// Reads through the id getters, so an attached object's Id counts, not the object
			// identity. Evaluation stops at the first non-ignored mismatch, and ignoreProperty
			// sees names such as PersonId.
			return false
				|| ((ignoreProperty != null && ignoreProperty("KalEreignisId")) || ((x.KalEreignisId == y.KalEreignisId)))				
				&& ((ignoreProperty != null && ignoreProperty("PersonId")) || ((x.PersonId == y.PersonId)))				
				&& ((ignoreProperty != null && ignoreProperty("VorgangIdVorprogramm")) || ((x.VorgangIdVorprogramm == y.VorgangIdVorprogramm)))				
				&& ((ignoreProperty != null && ignoreProperty("AdresscodeVorprogramm")) || ((x.AdresscodeVorprogramm == y.AdresscodeVorprogramm)))				
				&& ((ignoreProperty != null && ignoreProperty("VorgangsBereichVorprogramm")) || ((x.VorgangsBereichVorprogramm == y.VorgangsBereichVorprogramm)))				
				&& ((ignoreProperty != null && ignoreProperty("TerminIdVorprogramm")) || ((x.TerminIdVorprogramm == y.TerminIdVorprogramm)))				
			;
		}
    }
}
