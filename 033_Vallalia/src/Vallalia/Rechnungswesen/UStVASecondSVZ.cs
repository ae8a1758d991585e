/*
 * Holds one persistable record derived from BaseObject: a required Mandant, source and target
 * years, an SVZArt kind, an optional Meldung, several yes/no flags, free text, decimal amounts, a
 * month count and a rhythm. Each setter acts only when the new value differs; it then sets Changed
 * and raises PropertyChanged with the property's name. Mandant and Meldung each pair an object
 * reference with a long id, and their setters keep the two in step. BaseObjectEquals compares two
 * records field by field, using the ids in place of the referenced objects.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;
using System.Drawing.Design;
using System.Xml.Serialization;
using Vallalia.Framework;
using Vallalia.Framework.Security;
namespace Vallalia.Rechnungswesen
{
	[Serializable()]
	public class UStVASecondSVZ : BaseObject
	{
		#region Public Constructors

		/// <summary>
		/// Leaves every field at its default: references null, ids 0, numbers 0, flags false, text
		/// null.
		/// </summary>
		public UStVASecondSVZ() {}

		#endregion Public Constructors

		#region Public Properties

		#region Mandant

		private DrariRia.Mandant _mandant;

		[DefaultValue(null)]
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual  DrariRia.Mandant Mandant
		{
			get { return _mandant; }

			set
			{
				if (_mandant != value)
				{
					_mandant = value;
					Changed = true;
					MandantId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		#endregion Mandant

		#region VAJahrQuelle

		private short _vAJahrQuelle;

		[DisplayFormat("0.")]
		[Required(true)]
		public virtual  short VAJahrQuelle
		{
			get { return _vAJahrQuelle; }

			set
			{
				if (_vAJahrQuelle != value)
				{
					_vAJahrQuelle = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("VAJahrQuelle"));
				}
			}
		}

		#endregion VAJahrQuelle

		#region VAJahrZiel

		private short _vAJahrZiel;

		[DisplayFormat("0.")]
		[Required(true)]
		public virtual  short VAJahrZiel
		{
			get { return _vAJahrZiel; }

			set
			{
				if (_vAJahrZiel != value)
				{
					_vAJahrZiel = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("VAJahrZiel"));
				}
			}
		}

		#endregion VAJahrZiel

		#region SVZArt

		private UStVASecondSVZArt _sVZArt;

		[Required(true)]
		public virtual  UStVASecondSVZArt SVZArt
		{
			get { return _sVZArt; }

			set
			{
				if (_sVZArt != value)
				{
					_sVZArt = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SVZArt"));
				}
			}
		}

		#endregion SVZArt

		#region Meldung

		private UStVASecondMeldung _meldung;

		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual  UStVASecondMeldung Meldung
		{
			get { return _meldung; }

			set
			{
				if (_meldung != value)
				{
					_meldung = value;
					Changed = true;
					MeldungId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Meldung"));
				}
			}
		}

		#endregion Meldung

		#region Berichtigung

		private bool _berichtigung;

		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual  bool Berichtigung
		{
			get { return _berichtigung; }

			set
			{
				if (_berichtigung != value)
				{
					_berichtigung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Berichtigung"));
				}
			}
		}

		#endregion Berichtigung

		#region Verrechnung

		private bool _verrechnung;

		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual  bool Verrechnung
		{
			get { return _verrechnung; }

			set
			{
				if (_verrechnung != value)
				{
					_verrechnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Verrechnung"));
				}
			}
		}

		#endregion Verrechnung

		#region Einzugsermaechtigung

		private bool _einzugsermaechtigung;

		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual  bool Einzugsermaechtigung
		{
			get { return _einzugsermaechtigung; }

			set
			{
				if (_einzugsermaechtigung != value)
				{
					_einzugsermaechtigung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Einzugsermaechtigung"));
				}
			}
		}

		#endregion Einzugsermaechtigung

		#region ErgaenzendeAngaben

		private string _ergaenzendeAngaben;

		public virtual  string ErgaenzendeAngaben
		{
			get { return _ergaenzendeAngaben; }

			set
			{
				// String inequality compares by value, so the same text in a new instance is no
				// change, but switching between null and an empty string is one.
				if (_ergaenzendeAngaben != value)
				{
					_ergaenzendeAngaben = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ErgaenzendeAngaben"));
				}
			}
		}

		#endregion ErgaenzendeAngaben

		#region BetragSchaetzung

		private decimal _betragSchaetzung;

		[DisplayFormat("0.")]
		public virtual  decimal BetragSchaetzung
		{
			get { return _betragSchaetzung; }

			set
			{
				// Decimal comparison is numeric, so setting 1.00m over a stored 1.0m raises
				// nothing and leaves Changed untouched.
				if (_betragSchaetzung != value)
				{
					_betragSchaetzung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BetragSchaetzung"));
				}
			}
		}

		#endregion BetragSchaetzung

		#region BetragSchaetzungElftel

		private decimal _betragSchaetzungElftel;

		[DisplayFormat("0.")]
		public virtual  decimal BetragSchaetzungElftel
		{
			get { return _betragSchaetzungElftel; }

			set
			{
				if (_betragSchaetzungElftel != value)
				{
					_betragSchaetzungElftel = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BetragSchaetzungElftel"));
				}
			}
		}

		#endregion BetragSchaetzungElftel

		#region AnzahlMonate

		private short _anzahlMonate;

		[DisplayFormat("0.")]
		public virtual  short AnzahlMonate
		{
			get { return _anzahlMonate; }

			set
			{
				if (_anzahlMonate != value)
				{
					_anzahlMonate = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AnzahlMonate"));
				}
			}
		}

		#endregion AnzahlMonate

		#region BetragElftelGemeldet

		private decimal _betragElftelGemeldet;

		[DisplayFormat("0.")]
		public virtual  decimal BetragElftelGemeldet
		{
			get { return _betragElftelGemeldet; }

			set
			{
				if (_betragElftelGemeldet != value)
				{
					_betragElftelGemeldet = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BetragElftelGemeldet"));
				}
			}
		}

		#endregion BetragElftelGemeldet

		#region BetragBemessung

		private decimal _betragBemessung;

		[DisplayFormat("0.")]
		public virtual  decimal BetragBemessung
		{
			get { return _betragBemessung; }

			set
			{
				if (_betragBemessung != value)
				{
					_betragBemessung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BetragBemessung"));
				}
			}
		}

		#endregion BetragBemessung

		#region VARhythmus

		private UStVARhythmus _vARhythmus;

		public virtual  UStVARhythmus VARhythmus
		{
			get { return _vARhythmus; }

			set
			{
				if (_vARhythmus != value)
				{
					_vARhythmus = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("VARhythmus"));
				}
			}
		}

		#endregion VARhythmus

		#region IsSchaetzung

		private bool _isSchaetzung;

		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual  bool IsSchaetzung
		{
			get { return _isSchaetzung; }

			set
			{
				if (_isSchaetzung != value)
				{
					_isSchaetzung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IsSchaetzung"));
				}
			}
		}

		#endregion IsSchaetzung

		#region IsNeugruendung

		private bool _isNeugruendung;

		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual  bool IsNeugruendung
		{
			get { return _isNeugruendung; }

			set
			{
				if (_isNeugruendung != value)
				{
					_isNeugruendung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IsNeugruendung"));
				}
			}
		}
		#endregion IsNeugruendung

		#endregion Public Properties

		#region Virtual ID Properties

		#region Mandant

		/// <summary>
		/// Cleared only when MandantId detaches a mismatched object; every other write comes
		/// through the public property from outside this class.
		/// </summary>
		private bool _mandantLoaded = false;


		[Browsable(false)]
		public   bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}


		private long _mandantId = 0;

		public virtual  long MandantId
		{
			// Prefers the attached object's Id and falls back to the stored id when no object is
			// attached. For example, if only id 12 was set, Mandant is null and 12 is returned.
			get
			{
				return (Mandant != null) ? Mandant.Id : _mandantId;
			}

			set
			{

				// Writing the id already stored does nothing: no event and no Changed.
				if(_mandantId == value ) {
					return;
				}

				_mandantId = value;
				OnPropertyChanged("MandantId");
				Changed = true;
				// A different id detaches the attached object through the Mandant setter. That
				// setter writes MandantId = 0 back through here, so the requested id is stored
				// again afterwards. Trace with Id 5 attached and 9 written: _mandantId becomes 9,
				// Mandant becomes null, the nested call sets 0, then 9 is restored. "MandantId" is
				// raised three times and "Mandant" once.
				if(_mandant != null && _mandant.Id != value) {
					this.Mandant = null;
					_mandantLoaded = false;
				_mandantId = value;
				OnPropertyChanged("MandantId");
				}
			}
		}

		/// <summary>
		/// Sets the object and its id straight into the fields, bypassing both setters. Changed is
		/// not set, "MandantId" is never raised, and _mandantLoaded is left as it is. "Mandant" is
		/// raised only when raisePropertyChanged is true.
		/// </summary>
		protected internal void SetMandant(DrariRia.Mandant value,bool raisePropertyChanged)
		{
			_mandant = value;
			if(value == null) { _mandantId = 0; } else
			{ _mandantId = value.Id; }
			if(raisePropertyChanged) {
				OnPropertyChanged("Mandant");
			}
		}


		#endregion Mandant



		#region Meldung

		/// <summary>
		/// Cleared only by MeldungId when it detaches a Meldung whose Id differs from the new id.
		/// </summary>
		private bool _meldungLoaded = false;


		[Browsable(false)]
		public   bool MeldungLoaded
		{
			get { return _meldungLoaded; }
			set { _meldungLoaded = value; }
		}


		private long _meldungId = 0;

		public virtual  long MeldungId
		{
			// Works like MandantId: returns the attached Meldung's Id, or the stored id when none
			// is attached.
			get
			{
				return (Meldung != null) ? Meldung.Id : _meldungId;
			}

			set
			{

				// Follows the same sequence as MandantId. A new id that differs from the attached
				// Meldung's Id sets Meldung to null, which writes 0 through here. The requested id
				// is then stored and announced again.
				if(_meldungId == value ) {
					return;
				}

				_meldungId = value;
				OnPropertyChanged("MeldungId");
				Changed = true;
				if(_meldung != null && _meldung.Id != value) {
					this.Meldung = null;
					_meldungLoaded = false;
				_meldungId = value;
				OnPropertyChanged("MeldungId");
				}
			}
		}

		/// <summary>
		/// Like SetMandant, this fills both fields without marking Changed and raises "Meldung"
		/// only on request.
		/// </summary>
		protected internal void SetMeldung(Vallalia.Rechnungswesen.UStVASecondMeldung value,bool raisePropertyChanged)
		{
			_meldung = value;
			if(value == null) { _meldungId = 0; } else
			{ _meldungId = value.Id; }
			if(raisePropertyChanged) {
				OnPropertyChanged("Meldung");
			}
		}


		#endregion Meldung

		#endregion Virtual ID Properties

		#region BaseObject Equals and Compare Helper
#pragma warning disable 1591,612
		/// <summary>
		/// Delegates to the full overload with true and no ignore predicate, so every listed
		/// property is compared.
		/// </summary>
		public static bool BaseObjectEquals(UStVASecondSVZ x, UStVASecondSVZ y)
		{
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// The same reference, including two nulls, counts as equal; exactly one null counts as
		/// unequal. Properties are then checked in a fixed order, and a property is skipped when
		/// the predicate returns true for its name. The references are checked through MandantId
		/// and MeldungId, so two records that point at different instances with the same Id are
		/// equal. The predicate therefore receives "MandantId", not "Mandant". Changed and the
		/// Loaded flags are not compared.
		/// </summary>
		public static bool BaseObjectEquals(UStVASecondSVZ x, UStVASecondSVZ y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{

			if (object.ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;
			// Example: if x and y differ only in BetragBemessung, with 100 against 101, a
			// predicate returning true for "BetragBemessung" lets every level pass and yields
			// true.
			if((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId) {
			if((ignoreProperty != null && ignoreProperty("VAJahrQuelle")) || x.VAJahrQuelle == y.VAJahrQuelle) {
			if((ignoreProperty != null && ignoreProperty("VAJahrZiel")) || x.VAJahrZiel == y.VAJahrZiel) {
			if((ignoreProperty != null && ignoreProperty("SVZArt")) || x.SVZArt == y.SVZArt) {
			if((ignoreProperty != null && ignoreProperty("MeldungId")) || x.MeldungId == y.MeldungId) {
			if((ignoreProperty != null && ignoreProperty("Berichtigung")) || x.Berichtigung == y.Berichtigung) {
			if((ignoreProperty != null && ignoreProperty("Verrechnung")) || x.Verrechnung == y.Verrechnung) {
			if((ignoreProperty != null && ignoreProperty("Einzugsermaechtigung")) || x.Einzugsermaechtigung == y.Einzugsermaechtigung) {
			if((ignoreProperty != null && ignoreProperty("ErgaenzendeAngaben")) || x.ErgaenzendeAngaben == y.ErgaenzendeAngaben) {
			if((ignoreProperty != null && ignoreProperty("BetragSchaetzung")) || x.BetragSchaetzung == y.BetragSchaetzung) {
			if((ignoreProperty != null && ignoreProperty("BetragSchaetzungElftel")) || x.BetragSchaetzungElftel == y.BetragSchaetzungElftel) {
			if((ignoreProperty != null && ignoreProperty("AnzahlMonate")) || x.AnzahlMonate == y.AnzahlMonate) {
			if((ignoreProperty != null && ignoreProperty("BetragElftelGemeldet")) || x.BetragElftelGemeldet == y.BetragElftelGemeldet) {
			if((ignoreProperty != null && ignoreProperty("BetragBemessung")) || x.BetragBemessung == y.BetragBemessung) {
			if((ignoreProperty != null && ignoreProperty("VARhythmus")) || x.VARhythmus == y.VARhythmus) {
			if((ignoreProperty != null && ignoreProperty("IsSchaetzung")) || x.IsSchaetzung == y.IsSchaetzung) {
			if((ignoreProperty != null && ignoreProperty("IsNeugruendung")) || x.IsNeugruendung == y.IsNeugruendung) {
				// Reached only when every property was either equal or ignored.
				return true;
			}
			}
			}
			}
			}
			}
			}
			}
			}
			}
			}
			}
			}
			}
			}
			}
			}
			// Reached as soon as any compared property differs, because the nested ifs stop at the
			// first mismatch.
			return false;
		}
#pragma warning restore 1591,612
		#endregion equals helper
	}
}
