/*
 * Holds one profit-distribution record: two linked objects (a GesellschafterBase and a
 * Wirtschaftsjahr), a BuchungBilanzTypen value, a set of decimal amounts with a few Edited flags,
 * and three GewinnverteilungFelder values. Every public setter stores the value only when it
 * differs from the current one, then sets Changed and raises PropertyChanged, so listeners and the
 * Changed flag see only real changes. Each linked object is paired with an Int64 id. The object
 * setter pushes the new id through the id setter, and the id setter drops a loaded object whose Id
 * no longer matches. BaseObjectEquals compares two records by id and value, property by property,
 * and can skip named properties.
 */
namespace Vallalia.Rechnungswesen
{
	using System;
	[Serializable]
	public class Gewinnverteilung : BaseObject
	{
		/// <summary>
		/// Linked objects. Their ids live in _gesellschafterId and _wirtschaftsjahrId further down,
		/// and the id getters prefer the object's own Id whenever an object is present.
		/// </summary>
		private DrariRia.GesellschafterBase _gesellschafter;
		private DrariRia.Wirtschaftsjahr _wirtschaftsjahr;
		private BuchungBilanzTypen _buchungBilanzTyp;
		/// <summary>
		/// Plain amount fields, each exposed through a property with the same change-check pattern.
		/// Only Vorabgewinn, VerteilungNachAnteil, Entnahme and Einlagen have a companion Edited
		/// flag. Nothing in this class writes those flags from the amount setters, so callers must
		/// keep each pair consistent themselves.
		/// </summary>
		private decimal _vorabgewinn;
		private bool _vorabgewinnEdited;
		private decimal _verteilungNachAnteil;
		private bool _verteilungNachAnteilEdited;
		private decimal _entnahme;
		private bool _entnahmeEdited;
		private decimal _einlagen;
		private bool _einlagenEdited;
		private decimal _taetigkeitsverguetung;
		private decimal _tantieme;
		private decimal _darlehensverzinsung;
		private decimal _gebrauchsueberlassung;
		private decimal _sonstigeVerguetung;
		private decimal _anteileAnRuecklVeraend;
		private decimal _anteilAmRestlJahresBilanzErg;
		private decimal _quote;
		/// <summary>
		/// Three GewinnverteilungFelder values, stored as given and compared with != and == both in
		/// their setters and in BaseObjectEquals.
		/// </summary>
		private GewinnverteilungFelder _userEdit;
		private GewinnverteilungFelder _betraegeAusStammdaten;
		private GewinnverteilungFelder _prozenteAusStammdaten;

		#region Properties

		[Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.GesellschafterBase Gesellschafter
		{
			get
			{
				return _gesellschafter;
			}
			set
			{
				// The check is by reference, so assigning a different instance with the same Id
				// still counts as a change: Changed is set and events are raised.
				if (!object.ReferenceEquals(_gesellschafter, value))
				{
					_gesellschafter = value;
					this.Changed = true;
					// Going through the GesellschafterId setter rather than the field keeps the id
					// in step. For example, if the stored id is 3 and an object with Id 7 is
					// assigned, the id becomes 7 and "GesellschafterId" is raised before
					// "Gesellschafter". Assigning null drives the id to 0.
					this.GesellschafterId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Gesellschafter"));
				}
			}
		}

		[Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual DrariRia.Wirtschaftsjahr Wirtschaftsjahr
		{
			get
			{
				return _wirtschaftsjahr;
			}
			set
			{
				if (!object.ReferenceEquals(_wirtschaftsjahr, value))
				{
					_wirtschaftsjahr = value;
					this.Changed = true;
					// Same id synchronisation as for Gesellschafter: a null value sets
					// WirtschaftsjahrId to 0, otherwise it takes the object's Id.
					this.WirtschaftsjahrId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Wirtschaftsjahr"));
				}
			}
		}

		public virtual BuchungBilanzTypen BuchungBilanzTyp
		{
			get
			{
				return _buchungBilanzTyp;
			}
			set
			{
				if (!_buchungBilanzTyp.Equals(value))
				{
					_buchungBilanzTyp = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BuchungBilanzTyp"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
		public virtual decimal Vorabgewinn
		{
			get
			{
				return _vorabgewinn;
			}
			set
			{
				// decimal.Equals compares numeric value and ignores scale. Setting 5.00m over a
				// stored 5.0m is therefore no change: the field keeps 5.0m and Changed stays
				// untouched.
				if (!_vorabgewinn.Equals(value))
				{
					_vorabgewinn = value;
					// Changed is set before the event fires, so PropertyChanged handlers already
					// see the record as modified.
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Vorabgewinn"));
				}
			}
		}

		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool VorabgewinnEdited
		{
			get
			{
				return _vorabgewinnEdited;
			}
			set
			{
				if (!_vorabgewinnEdited.Equals(value))
				{
					_vorabgewinnEdited = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VorabgewinnEdited"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
		public virtual decimal VerteilungNachAnteil
		{
			get
			{
				return _verteilungNachAnteil;
			}
			set
			{
				if (!_verteilungNachAnteil.Equals(value))
				{
					_verteilungNachAnteil = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VerteilungNachAnteil"));
				}
			}
		}

		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool VerteilungNachAnteilEdited
		{
			get
			{
				return _verteilungNachAnteilEdited;
			}
			set
			{
				if (!_verteilungNachAnteilEdited.Equals(value))
				{
					_verteilungNachAnteilEdited = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("VerteilungNachAnteilEdited"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
		public virtual decimal Entnahme
		{
			get
			{
				return _entnahme;
			}
			set
			{
				if (!_entnahme.Equals(value))
				{
					_entnahme = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Entnahme"));
				}
			}
		}

		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool EntnahmeEdited
		{
			get
			{
				return _entnahmeEdited;
			}
			set
			{
				if (!_entnahmeEdited.Equals(value))
				{
					_entnahmeEdited = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("EntnahmeEdited"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
		public virtual decimal Einlagen
		{
			get
			{
				return _einlagen;
			}
			set
			{
				if (!_einlagen.Equals(value))
				{
					_einlagen = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Einlagen"));
				}
			}
		}

		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool EinlagenEdited
		{
			get
			{
				return _einlagenEdited;
			}
			set
			{
				if (!_einlagenEdited.Equals(value))
				{
					_einlagenEdited = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("EinlagenEdited"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
		public virtual decimal Taetigkeitsverguetung
		{
			get
			{
				return _taetigkeitsverguetung;
			}
			set
			{
				if (!_taetigkeitsverguetung.Equals(value))
				{
					_taetigkeitsverguetung = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Taetigkeitsverguetung"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
		public virtual decimal Tantieme
		{
			get
			{
				return _tantieme;
			}
			set
			{
				if (!_tantieme.Equals(value))
				{
					_tantieme = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Tantieme"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
		public virtual decimal Darlehensverzinsung
		{
			get
			{
				return _darlehensverzinsung;
			}
			set
			{
				if (!_darlehensverzinsung.Equals(value))
				{
					_darlehensverzinsung = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Darlehensverzinsung"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
		public virtual decimal Gebrauchsueberlassung
		{
			get
			{
				return _gebrauchsueberlassung;
			}
			set
			{
				if (!_gebrauchsueberlassung.Equals(value))
				{
					_gebrauchsueberlassung = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Gebrauchsueberlassung"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
		public virtual decimal SonstigeVerguetung
		{
			get
			{
				return _sonstigeVerguetung;
			}
			set
			{
				if (!_sonstigeVerguetung.Equals(value))
				{
					_sonstigeVerguetung = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SonstigeVerguetung"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
		public virtual decimal AnteileAnRuecklVeraend
		{
			get
			{
				return _anteileAnRuecklVeraend;
			}
			set
			{
				if (!_anteileAnRuecklVeraend.Equals(value))
				{
					_anteileAnRuecklVeraend = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnteileAnRuecklVeraend"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormatAttribute("0.00")]
		public virtual decimal AnteilAmRestlJahresBilanzErg
		{
			get
			{
				return _anteilAmRestlJahresBilanzErg;
			}
			set
			{
				if (!_anteilAmRestlJahresBilanzErg.Equals(value))
				{
					_anteilAmRestlJahresBilanzErg = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnteilAmRestlJahresBilanzErg"));
				}
			}
		}

		/// <summary>
		/// Unlike the amounts, Quote carries an eight-decimal display format. The setter stores the
		/// decimal as given, with no rounding to that format.
		/// </summary>
		[Vallalia.ComponentModel.DisplayFormatAttribute("0.00000000")]
		public virtual decimal Quote
		{
			get
			{
				return _quote;
			}
			set
			{
				if (!_quote.Equals(value))
				{
					_quote = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Quote"));
				}
			}
		}

		public virtual GewinnverteilungFelder UserEdit
		{
			get
			{
				return _userEdit;
			}
			set
			{
				// GewinnverteilungFelder is compared with the != operator here, whereas the other
				// value setters use Equals.
				if (_userEdit != value)
				{
					_userEdit = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UserEdit"));
				}
			}
		}

		public virtual GewinnverteilungFelder BetraegeAusStammdaten
		{
			get
			{
				return _betraegeAusStammdaten;
			}
			set
			{
				if (_betraegeAusStammdaten != value)
				{
					_betraegeAusStammdaten = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BetraegeAusStammdaten"));
				}
			}
		}

		public virtual GewinnverteilungFelder ProzenteAusStammdaten
		{
			get
			{
				return _prozenteAusStammdaten;
			}
			set
			{
				if (_prozenteAusStammdaten != value)
				{
					_prozenteAusStammdaten = value;
					this.Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ProzenteAusStammdaten"));
				}
			}
		}

		#endregion

		#region ILoadable propertys


		private bool _gesellschafterLoaded = false;
		/// <summary>
		/// Browsable(false) keeps the flag out of property grids. Within this class the only write
		/// to it is the reset to false in the GesellschafterId setter, when the loaded object no
		/// longer matches the id.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool GesellschafterLoaded
		{ 
			get { return _gesellschafterLoaded; }
			set { _gesellschafterLoaded = value; }
		}

		private Int64 _gesellschafterId = 0;
		/// <summary>
		/// While an object is attached, its Id wins over _gesellschafterId. The two normally agree
		/// because both setters keep them in step, but SetGesellschafter and direct field writes
		/// bypass that.
		/// </summary>
		public virtual Int64 GesellschafterId
		{
			get
			{
				if (this.Gesellschafter != null)
				{
					return this.Gesellschafter.Id;
				}
				else
				{
					return _gesellschafterId;
				}
			}
			set
			{
				// Only the stored id is compared here. If _gesellschafterId already equals value,
				// the method returns at once and a loaded object with a different Id is left in
				// place.
				if (_gesellschafterId == value)
				{
					return;
				}
				_gesellschafterId = value;
				this.OnPropertyChanged("GesellschafterId");
				Changed = true;
				
                // A loaded object whose Id differs from the new id is dropped. Setting
                // Gesellschafter to null re-enters this setter with 0, which zeroes
                // _gesellschafterId, raises "GesellschafterId" and marks Changed, and only then
                // raises "Gesellschafter".
                if (_gesellschafter != null && _gesellschafter.Id != value)
                    {
                    Gesellschafter = null;
                    _gesellschafterLoaded = false;
                    // This restores the id that the nested null assignment overwrote with 0.
                    // Trace: stored id and object Id are 7 and the new id is 9. The id becomes 9,
                    // the object is cleared (the id drops to 0), the Loaded flag is reset, and the
                    // id is set back to 9.
                    ;_gesellschafterId = value;
                    this.OnPropertyChanged("GesellschafterId");
                    };                
			}
		}

		/// <summary>
		/// Sets object and id together without marking Changed and without passing through either
		/// setter. The Loaded flag is therefore left as it is, and "GesellschafterId" is never
		/// raised.
		/// </summary>
		protected internal void SetGesellschafter(DrariRia.GesellschafterBase value, Boolean raisePropertyChanged)
		{
			_gesellschafter = value;

			if (value == null)
			{
				_gesellschafterId = 0;
			}
			else
			{
				_gesellschafterId = value.Id;
			}


			// Only "Gesellschafter" is raised, and only when the caller asks for it, so a silent
			// set produces no notification at all.
			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("Gesellschafter");
			}
		}
		/// <summary>
		/// Same Loaded-flag pattern as for Gesellschafter. It is reset to false only when
		/// WirtschaftsjahrId is changed to an id that differs from the attached object's Id.
		/// </summary>
		private bool _wirtschaftsjahrLoaded = false;
		[System.ComponentModel.Browsable(false)]
		public bool WirtschaftsjahrLoaded
		{ 
			get { return _wirtschaftsjahrLoaded; }
			set { _wirtschaftsjahrLoaded = value; }
		}

		private Int64 _wirtschaftsjahrId = 0;
		/// <summary>
		/// Prefers the attached Wirtschaftsjahr's Id over the stored one, as GesellschafterId does.
		/// </summary>
		public virtual Int64 WirtschaftsjahrId
		{
			get
			{
				if (this.Wirtschaftsjahr != null)
				{
					return this.Wirtschaftsjahr.Id;
				}
				else
				{
					return _wirtschaftsjahrId;
				}
			}
			set
			{
				if (_wirtschaftsjahrId == value)
				{
					return;
				}
				_wirtschaftsjahrId = value;
				this.OnPropertyChanged("WirtschaftsjahrId");
				Changed = true;
				
                // Mirrors the Gesellschafter case: the object is cleared (which zeroes the id
                // through a nested call), the Loaded flag is reset, and the new id is written
                // back.
                if (_wirtschaftsjahr != null && _wirtschaftsjahr.Id != value)
                    {
                    Wirtschaftsjahr = null;
                    _wirtschaftsjahrLoaded = false;
                    ;_wirtschaftsjahrId = value;
                    this.OnPropertyChanged("WirtschaftsjahrId");
                    };                
			}
		}

		/// <summary>
		/// Writes object and id directly, without Changed and without touching
		/// WirtschaftsjahrLoaded. "Wirtschaftsjahr" is raised only on request.
		/// </summary>
		protected internal void SetWirtschaftsjahr(DrariRia.Wirtschaftsjahr value, Boolean raisePropertyChanged)
		{
			_wirtschaftsjahr = value;

			if (value == null)
			{
				_wirtschaftsjahrId = 0;
			}
			else
			{
				_wirtschaftsjahrId = value.Id;
			}


			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("Wirtschaftsjahr");
			}
		}
			

		#endregion
		
		#region Equals operators

        /// <summary>
        /// Convenience overload: no property is ignored, and treatNullAndEmptyArrayAsEqual is
        /// passed as true.
        /// </summary>
        public static bool BaseObjectEquals(Gewinnverteilung x, Gewinnverteilung y)
        {
			return BaseObjectEquals(x, y, true);
		}
		/// <summary>
		/// Compares two records property by property in declaration order and returns false at the
		/// first mismatch. ignoreProperty receives each property name as a string. When it returns
		/// true, that property is skipped.
		/// </summary>
		public static bool BaseObjectEquals(Gewinnverteilung x, Gewinnverteilung y, bool treatNullAndEmptyArrayAsEqual,Predicate<String> ignoreProperty = null)
		{

			// Covers both the same instance and both arguments being null, so two nulls compare as
			// equal.
			if (ReferenceEquals(x, y))
			{
				return true;
			}
			
			
			// Exactly one side is null at this point, and such a pair is never equal.
			if (x == null || y==null )
				return false;
			
			
			if(ignoreProperty == null || !ignoreProperty("GesellschafterId"))
            {
				// Linked objects are compared by id through the id getters. A record with a loaded
				// Gesellschafter and one holding only the same id therefore count as equal.
				if (!(x.GesellschafterId == y.GesellschafterId))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("WirtschaftsjahrId"))
            {
				if (!(x.WirtschaftsjahrId == y.WirtschaftsjahrId))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("BuchungBilanzTyp"))
            {
				if (!(x.BuchungBilanzTyp == y.BuchungBilanzTyp))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("Vorabgewinn"))
            {
				// decimal == compares value, not scale, so 1.0m and 1.00m match. The same holds
				// for every amount below.
				if (!(x.Vorabgewinn == y.Vorabgewinn))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("VorabgewinnEdited"))
            {
				if (!(x.VorabgewinnEdited == y.VorabgewinnEdited))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("VerteilungNachAnteil"))
            {
				if (!(x.VerteilungNachAnteil == y.VerteilungNachAnteil))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("VerteilungNachAnteilEdited"))
            {
				if (!(x.VerteilungNachAnteilEdited == y.VerteilungNachAnteilEdited))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("Entnahme"))
            {
				if (!(x.Entnahme == y.Entnahme))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("EntnahmeEdited"))
            {
				if (!(x.EntnahmeEdited == y.EntnahmeEdited))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("Einlagen"))
            {
				if (!(x.Einlagen == y.Einlagen))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("EinlagenEdited"))
            {
				if (!(x.EinlagenEdited == y.EinlagenEdited))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("Taetigkeitsverguetung"))
            {
				if (!(x.Taetigkeitsverguetung == y.Taetigkeitsverguetung))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("Tantieme"))
            {
				if (!(x.Tantieme == y.Tantieme))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("Darlehensverzinsung"))
            {
				if (!(x.Darlehensverzinsung == y.Darlehensverzinsung))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("Gebrauchsueberlassung"))
            {
				if (!(x.Gebrauchsueberlassung == y.Gebrauchsueberlassung))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("SonstigeVerguetung"))
            {
				if (!(x.SonstigeVerguetung == y.SonstigeVerguetung))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("AnteileAnRuecklVeraend"))
            {
				if (!(x.AnteileAnRuecklVeraend == y.AnteileAnRuecklVeraend))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("AnteilAmRestlJahresBilanzErg"))
            {
				if (!(x.AnteilAmRestlJahresBilanzErg == y.AnteilAmRestlJahresBilanzErg))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("Quote"))
            {
				// Quote is compared exactly, with no tolerance. A difference in the eighth decimal
				// place already makes the records unequal.
				if (!(x.Quote == y.Quote))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("UserEdit"))
            {
				if (!(x.UserEdit == y.UserEdit))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("BetraegeAusStammdaten"))
            {
				if (!(x.BetraegeAusStammdaten == y.BetraegeAusStammdaten))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("ProzenteAusStammdaten"))
            {
				if (!(x.ProzenteAusStammdaten == y.ProzenteAusStammdaten))
				{
					return false;
				}

			}
			// Reached only if every property that was not skipped matched. If ignoreProperty skips
			// every name, any two non-null records are equal.
			return true;
		}

        #endregion
    }
}
