#pragma warning disable 1591

namespace Vallalia.Rechnungswesen
{
	using System;
	using System.ComponentModel;
	using Vallalia.ComponentModel;
	using System.Windows.Forms;
	
	using Vallalia.Ipro;
	using Vallalia.Ipro.Core;
	using Vallalia.Ipro.Reporting;
	using Vallalia.Ipro.Core.Globalization;
	using Vallalia.Ipro.AuthLib;
	using Vallalia.Framework.Application;
	using Vallalia.Framework.TypeHelper;
	using Vallalia.Kanzlei;
	using DrariRia;
	using NTLib.Diagnostics;
	using Vallalia.Ipro.Collections.Observable;
	using Vallalia.Interop.PKCS12;
	using Vallalia.Framework.Application.Collections;
using Vallalia.Interop;
using System.Data.Entity;
using Vallalia.Framework.Application.Expressions;
using Vallalia.Framework.Application.Desktop;
using Vallalia.Framework.Application.Json;
using Vallalia.Framework.Application.Json.Converters;
using Vallalia.Framework.Application.Threading;
using Vallalia.Framework.Application.ComponentModel;
using System.ComponentModel.Design;
using Vallalia.Framework.Application.Data;
using Vallalia.Framework.EncryptionLib;
using Vallalia.Framework.ExceptionHandler;
using Vallalia.Ipro.ObjectSerializer;
using Vallalia.Ipro.EventLogger;
using Vallalia.Ipro.Client.Core;
using Vallalia.Ipro.EventLoggerLib;

	
	
	/// <remarks>
	/// DiFin Teilnahmeerklärung
	/// </remarks>
	/// <summary>
	/// DiFin Teilnahmeerklärung
	/// </summary>
	[Serializable()]
	[global::Vallalia.ComponentModel.DokumentActivator("Vallalia.Jahresabschluss.AbschlussPro.DiFinTeilnahmeDokumentActivator, Vallalia.Jahresabschluss, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]
	public class DiFinTeilnahme : BaseObject
	{
		#region Fields

		private Mandant _mandant;
		private Bankverbindung _bankverbindung;
		private DokBase _dokumentTeilnahme;
		private bool _nimmtTeil;
		
		private bool _mandantLoaded;
		private long _mandantId;
		private bool _bankverbindungLoaded;
		private long _bankverbindungId;
		private bool _dokumentTeilnahmeLoaded;
		private long _dokumentTeilnahmeId;

		string temporaryDocumentName;
		string temporaryDbSaveFile;
		bool temporaryDbRemoveFile;

		#endregion Fields
		
		#region Constructors

		/// <summary>
		/// Default instance: every reference is null, every id is 0 and NimmtTeil is false until a
		/// loader or the setters fill them in.
		/// </summary>
		public DiFinTeilnahme()
			: base()
		{
		}
			
		#endregion Constructors
		
		#region Properties

		/// <remarks>
		/// Mandant
		/// </remarks>
		/// <summary>
		/// Mandant
		/// </summary>
		[Required()]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Mandant Mandant
		{
			get
			{
				return _mandant;
			}
			set
			{
				// Setting the same instance again is a no-op, so Changed stays as it is and no
				// event is raised.
				if(_mandant != value)
				{
					_mandant = value;
					Changed = true;
					
					// The id is kept in step with the reference, and clearing the reference stores
					// 0 rather than keeping the old id. The MandantId setter runs before the
					// "Mandant" event is raised, so listeners see both values already updated.
					MandantId = value != null ? value.Id : (long)0;

			
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		/// <remarks>
		/// Bankverbindung
		/// </remarks>
		/// <summary>
		/// Bankverbindung
		/// </summary>
		[Required()]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Bankverbindung Bankverbindung
		{
			get
			{
				return _bankverbindung;
			}
			set
			{
				if(_bankverbindung != value)
				{
					_bankverbindung = value;
					Changed = true;
					
					BankverbindungId = value != null ? value.Id : (long)0;

			
					OnPropertyChanged(new PropertyChangedEventArgs("Bankverbindung"));
				}
			}
		}

		/// <remarks>
		/// Dokument DiFin Teilnahmeerklärung
		/// </remarks>
		/// <summary>
		/// Dokument DiFin Teilnahmeerklärung
		/// </summary>
		[FullDisplayName("DiFin Teilnahmeerklärung")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual DokBase DokumentTeilnahme
		{
			get
			{
				return _dokumentTeilnahme;
			}
			set
			{
				if(_dokumentTeilnahme != value)
				{
					_dokumentTeilnahme = value;
					Changed = true;
					
					DokumentTeilnahmeId = value != null ? value.Id : (long)0;

			
					OnPropertyChanged(new PropertyChangedEventArgs("DokumentTeilnahme"));
				}
			}
		}

		/// <remarks>
		/// Teilnahme
		/// </remarks>
		/// <summary>
		/// Teilnahme
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool NimmtTeil
		{
			get
			{
				return _nimmtTeil;
			}
			set
			{
				if(_nimmtTeil != value)
				{
					_nimmtTeil = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("NimmtTeil"));
				}
			}
		}

		/// <remarks>
		/// Mandant loaded
		/// </remarks>
		/// <summary>
		/// Mandant loaded
		/// </summary>
		[Browsable(false)]
		public bool MandantLoaded
		{
			get
			{
				return _mandantLoaded;
			}
			set
			{
				_mandantLoaded = value;
			}
		}

		/// <remarks>
		/// Mandant
		/// </remarks>
		/// <summary>
		/// Mandant
		/// </summary>
		public virtual long MandantId
		{
			get 
			{
				// While a reference is set, its Id wins over the cached field. With no reference,
				// the raw id stands alone, as after loading only the key.
				return Mandant == null ? _mandantId : Mandant.Id; 
			}
			set
			{
				// Returning early keeps an unchanged id from marking the record as changed or
				// raising events.
				if ((long)_mandantId == (long)value)
				{
					return;
				}
				
				_mandantId = value;

				OnPropertyChanged("MandantId");
				
				Changed = true;

				// An id that no longer matches the referenced object drops the reference, so the
				// two never disagree. Example: with Mandant.Id 5, setting 7 clears Mandant and
				// marks it unloaded, and MandantId then reads 7.
				if (_mandant != null && _mandant.Id != value){
					Mandant = null;
					_mandantLoaded = false;
				
					// Clearing Mandant above writes 0 through this setter, so the requested id is
					// stored again and announced a second time.
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}
			}
		}


		/// <summary>
		/// Used by loading code. It sets the reference and id together without touching Changed, so
		/// a freshly loaded record does not look edited. It raises "Mandant" only on request and
		/// never raises "MandantId".
		/// </summary>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;
			if (value == null){
				_mandantId = (long)0;
			
			}
			else{
				_mandantId = value.Id;
			
			}
			if(raisePropertyChanged){
				OnPropertyChanged("Mandant");
			}
		
		}

		/// <remarks>
		/// Bankverbindung loaded
		/// </remarks>
		/// <summary>
		/// Bankverbindung loaded
		/// </summary>
		[Browsable(false)]
		public bool BankverbindungLoaded
		{
			get
			{
				return _bankverbindungLoaded;
			}
			set
			{
				_bankverbindungLoaded = value;
			}
		}

		/// <remarks>
		/// Bankverbindung
		/// </remarks>
		/// <summary>
		/// Bankverbindung
		/// </summary>
		public virtual long BankverbindungId
		{
			get 
			{
				return Bankverbindung == null ? _bankverbindungId : Bankverbindung.Id; 
			}
			set
			{
				if ((long)_bankverbindungId == (long)value)
				{
					return;
				}
				
				_bankverbindungId = value;

				OnPropertyChanged("BankverbindungId");
				
				Changed = true;

				// Same rule as for MandantId: a mismatched id drops the loaded Bankverbindung, and
				// the requested id is restored after the null assignment wrote 0.
				if (_bankverbindung != null && _bankverbindung.Id != value){
					Bankverbindung = null;
					_bankverbindungLoaded = false;
				
					_bankverbindungId = value;
					OnPropertyChanged("BankverbindungId");
				}
			}
		}


		/// <summary>
		/// Loader hook; it never sets Changed, unlike the Bankverbindung setter.
		/// </summary>
		protected internal void SetBankverbindung(Bankverbindung value, bool raisePropertyChanged)
		{
			_bankverbindung = value;
			if (value == null){
				_bankverbindungId = (long)0;
			
			}
			else{
				_bankverbindungId = value.Id;
			
			}
			if(raisePropertyChanged){
				OnPropertyChanged("Bankverbindung");
			}
		
		}

		/// <remarks>
		/// Dokument DiFin Teilnahmeerklärung loaded
		/// </remarks>
		/// <summary>
		/// Dokument DiFin Teilnahmeerklärung loaded
		/// </summary>
		[Browsable(false)]
		public bool DokumentTeilnahmeLoaded
		{
			get
			{
				return _dokumentTeilnahmeLoaded;
			}
			set
			{
				_dokumentTeilnahmeLoaded = value;
			}
		}

		/// <remarks>
		/// Dokument DiFin Teilnahmeerklärung
		/// </remarks>
		/// <summary>
		/// Dokument DiFin Teilnahmeerklärung
		/// </summary>
		public virtual long DokumentTeilnahmeId
		{
			get 
			{
				return DokumentTeilnahme == null ? _dokumentTeilnahmeId : DokumentTeilnahme.Id; 
			}
			set
			{
				if ((long)_dokumentTeilnahmeId == (long)value)
				{
					return;
				}
				
				_dokumentTeilnahmeId = value;

				OnPropertyChanged("DokumentTeilnahmeId");
				
				Changed = true;

				// A mismatched id releases the document reference. The document is optional, so 0
				// here simply means no declaration is attached.
				if (_dokumentTeilnahme != null && _dokumentTeilnahme.Id != value){
					DokumentTeilnahme = null;
					_dokumentTeilnahmeLoaded = false;
				
					_dokumentTeilnahmeId = value;
					OnPropertyChanged("DokumentTeilnahmeId");
				}
			}
		}


		/// <summary>
		/// Loader hook for the declaration document; it leaves Changed untouched.
		/// </summary>
		protected internal void SetDokumentTeilnahme(DokBase value, bool raisePropertyChanged)
		{
			_dokumentTeilnahme = value;
			if (value == null){
				_dokumentTeilnahmeId = (long)0;
			
			}
			else{
				_dokumentTeilnahmeId = value.Id;
			
			}
			if(raisePropertyChanged){
				OnPropertyChanged("DokumentTeilnahme");
			}
		
		}

		#endregion Properties
		
		#region Methods

		/// <summary>
		/// Compares two objects of type DiFinTeilnahme and return true if they are equal.
		/// </summary>
		/// <param name="x">
		/// An object of type DiFinTeilnahme.
		/// </param>
		/// <param name="y">
		/// An object of type DiFinTeilnahme.
		/// </param>
		/// <returns>
		/// 	<c>true</c> if objects of type DiFinTeilnahme are equal; otherwise, <c>false</c>.
		/// </returns>				
		public static bool BaseObjectEquals(DiFinTeilnahme x, DiFinTeilnahme y)
		{
			// The default overload treats null and empty arrays as equal and ignores no property.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Compares two objects of type DiFinTeilnahme and return true if they are equal.
		/// </summary>
		/// <param name="x">
		/// An object of type DiFinTeilnahme.
		/// </param>
		/// <param name="y">
		/// An object of type DiFinTeilnahme.
		/// </param>
		/// <param name="treatNullAndEmptyArrayAsEqual">
		/// Represents the value of treating an empty array as null if this argument is set to true; Otherwise, an empty array represents different with null.
		/// </param>
		/// <param name="ignoreProperty">
		/// Represents a property which is about to ignore during the comparison, is used when a specific property should be ignored during the comparison.
		/// 
		/// If the value of this argument is null no one property will be ignored and all properties will be included in the comparison.
		/// 
		/// 
		/// Example:
		/// ignoreProperty = new Predicate[string](delegate(string propertyName)
		/// {
		///		return propertyName == "BankName" || propertyName == "Blz";
		/// });
		/// </param>
		/// <returns>
		/// 	<c>true</c> if objects of type DiFinTeilnahme are equal; otherwise, <c>false</c>.
		/// </returns>				
		public static bool BaseObjectEquals(DiFinTeilnahme x, DiFinTeilnahme y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Fields are compared by id rather than by the referenced objects, so two records that
			// point to the same keys are equal even if only one has its references loaded. The
			// temporary file and document properties are not compared at all.
			if (ReferenceEquals(x, y))
			{
				return true;
			}
			
			// Reached only when exactly one side is null, since two nulls already matched as the
			// same reference.
			if (x == null || y == null)
			{
				return false;
			}
						
			if ((ignoreProperty == null || !ignoreProperty("MandantId")) && x.MandantId != y.MandantId)
			{
				return false;
			}
				
			if ((ignoreProperty == null || !ignoreProperty("BankverbindungId")) && x.BankverbindungId != y.BankverbindungId)
			{
				return false;
			}
				
			if ((ignoreProperty == null || !ignoreProperty("DokumentTeilnahmeId")) && x.DokumentTeilnahmeId != y.DokumentTeilnahmeId)
			{
				return false;
			}
				
			if ((ignoreProperty == null || !ignoreProperty("NimmtTeil")) && x.NimmtTeil != y.NimmtTeil)
			{
				return false;
			}
				

			return true;
		}
		
		#endregion Methods

		/// <summary>
		/// Working values for a document save. They mark the record as changed but take no part in
		/// the equality comparison.
		/// </summary>
		public string TemporaryDbSaveFile {
			get {
				return temporaryDbSaveFile;
			}
			set {
				if (temporaryDbSaveFile != value) {
					temporaryDbSaveFile = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("TemporaryDbSaveFile"));
				}
			}
		}

		public bool TemporaryDbRemoveFile {
			get {
				return temporaryDbRemoveFile;
			}
			set {
				if (temporaryDbRemoveFile != value) {
					temporaryDbRemoveFile = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("TemporaryDbRemoveFile"));
				}
			}
		}

		public string TemporaryDocumentName {
			get { return temporaryDocumentName; }
			set {
				// SetProperty reports whether the value differed, and only then is the record
				// flagged as changed.
				bool isChanged = SetProperty(ref temporaryDocumentName, value, "TemporaryDocumentName");
				if (isChanged) { Changed = true; }
			}
		}
	}
}
#pragma warning restore 1591
