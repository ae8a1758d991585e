/*
 * Keeps one change-tracked record that points at a KalEreignisBase and a KalRessource and holds an
 * alarm time, a confirmation flag and a confirmation time. Each reference is held twice, as the
 * object and as a long id, and paired setters keep the two in step. Assigning an object writes its
 * Id, or 0 for null. Assigning a different id drops an attached object whose Id no longer matches.
 * Property setters other than the load flags set Changed and raise a notification on a real
 * change.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Vallalia;
using Vallalia.ComponentModel;
#pragma warning disable 0162

namespace Vallalia.Kanzlei{
	[Serializable]
	public class KalEreignisAlarm : Vallalia.BaseObject	{

		
		/// <summary>
		/// Loaded related object; it may be null while _kalEreignisBaseId, declared further down,
		/// still holds an id.
		/// </summary>
		private KalEreignisBase _kalEreignisBase;
		private KalRessource _ressource;
		private System.DateTime _alarmzeitpunkt;
		private bool _bestaetigt;
		private System.DateTime _bestaetigtZeitpunkt;

		public KalEreignisAlarm()	{
		}

	[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual  KalEreignisBase KalEreignisBase {
			get {
				return _kalEreignisBase;
			}
			set {
				if(ReferenceEquals(this._kalEreignisBase, value) == false) {
					this._kalEreignisBase = value;
					this.Changed = true; 
					// Going through the KalEreignisBaseId setter keeps the raw id in step and
					// marks it changed. The field already holds value, so that setter's mismatch
					// branch stays idle. A null object writes 0.
					this.KalEreignisBaseId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("KalEreignisBase"));
				}
			}
		}
		/// <summary>
		/// Writes object and raw id directly, so Changed stays as it was and no KalEreignisBaseId
		/// notification fires. The KalEreignisBase notification fires only when
		/// raisePropertyChanged is true.
		/// </summary>
		protected internal void SetKalEreignisBase(KalEreignisBase value, bool raisePropertyChanged) {
			this._kalEreignisBase = value;
			if (value == null) {
				this._kalEreignisBaseId = 0;
			} else {
				this._kalEreignisBaseId = value.Id;
			}
			if(raisePropertyChanged) {
				OnPropertyChanged("KalEreignisBase");
			}
		}

	[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual  KalRessource Ressource {
			get {
				return _ressource;
			}
			set {
				if(ReferenceEquals(this._ressource, value) == false) {
					this._ressource = value;
					this.Changed = true; 
					this.RessourceId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Ressource"));
				}
			}
		}
		protected internal void SetRessource(KalRessource value, bool raisePropertyChanged) {
			this._ressource = value;
			if (value == null) {
				this._ressourceId = 0;
			} else {
				this._ressourceId = value.Id;
			}
			if(raisePropertyChanged) {
				OnPropertyChanged("Ressource");
			}
		}

	
		public virtual  System.DateTime Alarmzeitpunkt {
			get {
				return _alarmzeitpunkt;
			}
	
			set {
				// DateTime comparison looks at ticks only, so a value that differs just in Kind
				// counts as equal and is neither stored nor reported.
				if(this._alarmzeitpunkt != value) {
					this._alarmzeitpunkt = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Alarmzeitpunkt"));
				}
			}
		}

	
	[TypeConverter(typeof(JaNeinConverter))]
		public virtual  bool Bestaetigt {
			get {
				return _bestaetigt;
			}
	
			set {
				if(this._bestaetigt != value) {
					this._bestaetigt = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("Bestaetigt"));
				}
			}
		}

	
		public virtual  System.DateTime BestaetigtZeitpunkt {
			get {
				return _bestaetigtZeitpunkt;
			}
	
			set {
				if(this._bestaetigtZeitpunkt != value) {
					this._bestaetigtZeitpunkt = value;
					this.Changed = true; 
					OnPropertyChanged(new PropertyChangedEventArgs("BestaetigtZeitpunkt"));
				}
			}
		}

	
		private bool _kalEreignisBaseLoaded;
		private long _kalEreignisBaseId;
	[System.ComponentModel.Browsable(false)]
		public bool KalEreignisBaseLoaded{
			get { return this._kalEreignisBaseLoaded; }
			set { this._kalEreignisBaseLoaded = value; }
		}
		public virtual long KalEreignisBaseId
		{
			get
			{
				// An attached object's Id wins over the stored id. With an object of Id 7 attached
				// and _kalEreignisBaseId at 5, this returns 7.
				var kalEreignisBase = this.KalEreignisBase;
				if (kalEreignisBase != null)
				{
					return kalEreignisBase.Id;
				}
				return _kalEreignisBaseId;
			}
			set
			{
				// The early exit compares with the stored field, not with the getter's result.
				if(this._kalEreignisBaseId == value) { return; }
				
				this._kalEreignisBaseId = value;
				OnPropertyChanged("KalEreignisBaseId");
				this.Changed = true; 
				// Trace with an attached object of Id 7 and value 9. The field becomes 9, then
				// clearing KalEreignisBase re-enters this setter with 0, which zeroes the field.
				// The next lines reset the load flag and write 9 back. KalEreignisBaseId is
				// reported three times and KalEreignisBase once.
				if(this._kalEreignisBase != null && this._kalEreignisBase.Id != value)
				{
					KalEreignisBase = null;
					this._kalEreignisBaseLoaded = false;
					this._kalEreignisBaseId = value;
					OnPropertyChanged("KalEreignisBaseId");
				}
			}
		}


		private bool _ressourceLoaded;
		private long _ressourceId;
	[System.ComponentModel.Browsable(false)]
		public bool RessourceLoaded{
			get { return this._ressourceLoaded; }
			set { this._ressourceLoaded = value; }
		}
		public virtual long RessourceId
		{
			get
			{
				var ressource = this.Ressource;
				if (ressource != null)
				{
					return ressource.Id;
				}
				return _ressourceId;
			}
			set
			{
				if(this._ressourceId == value) { return; }
				
				this._ressourceId = value;
				OnPropertyChanged("RessourceId");
				this.Changed = true; 
				if(this._ressource != null && this._ressource.Id != value)
				{
					Ressource = null;
					this._ressourceLoaded = false;
					this._ressourceId = value;
					OnPropertyChanged("RessourceId");
				}
			}
		}

				
		public static bool BaseObjectEquals(KalEreignisAlarm x, KalEreignisAlarm y) {
			return BaseObjectEquals(x, y, true);
		}


		public static bool BaseObjectEquals(KalEreignisAlarm x, KalEreignisAlarm y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			if(object.ReferenceEquals(x, y)) {
				return true;
			}
			if(x == null || y == null) {
				return false;
			}		
			// && binds tighter than ||, so the leading false leaves a plain chain of ANDs.
			// Evaluation stops at the first non-ignored mismatch, and ignoreProperty is asked with
			// id names such as RessourceId, not reference names.
			return false
				|| ((ignoreProperty != null && ignoreProperty("KalEreignisBaseId")) || ((x.KalEreignisBaseId == y.KalEreignisBaseId)))				
				&& ((ignoreProperty != null && ignoreProperty("RessourceId")) || ((x.RessourceId == y.RessourceId)))				
				&& ((ignoreProperty != null && ignoreProperty("Alarmzeitpunkt")) || ((x.Alarmzeitpunkt == y.Alarmzeitpunkt)))				
				&& ((ignoreProperty != null && ignoreProperty("Bestaetigt")) || ((x.Bestaetigt == y.Bestaetigt)))				
				&& ((ignoreProperty != null && ignoreProperty("BestaetigtZeitpunkt")) || ((x.BestaetigtZeitpunkt == y.BestaetigtZeitpunkt)))				
			;
		}
    }
}
