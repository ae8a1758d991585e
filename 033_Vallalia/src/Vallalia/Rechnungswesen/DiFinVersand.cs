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

	
	
	/// <remarks>
	/// DiFin Versand
	/// </remarks>
	/// <summary>
	/// DiFin Versand
	/// </summary>
	[Serializable()]
	public class DiFinVersand : BaseObject
	{
		#region Fields

		private Wirtschaftsjahr _wirtschaftsjahr;
		private DiFinTeilnahme _diFinTeilnahme;
		private EBilanzVersionen _versandversion;
		private bool _versandIsEUER;
		private long _zeitstempel;
		
		private bool _wirtschaftsjahrLoaded;
		private long _wirtschaftsjahrId;
		private bool _diFinTeilnahmeLoaded;
		private long _diFinTeilnahmeId;

		#endregion Fields
		
		#region Constructors

		/// <summary>
		/// Default instance: no year or participation, ids 0, the default version value,
		/// VersandIsEUER false and Zeitstempel 0.
		/// </summary>
		public DiFinVersand()
			: base()
		{
		}
			
		#endregion Constructors
		
		#region Properties

		/// <remarks>
		/// Wirtschaftsjahr
		/// </remarks>
		/// <summary>
		/// Wirtschaftsjahr
		/// </summary>
		[Required()]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Wirtschaftsjahr Wirtschaftsjahr
		{
			get
			{
				return _wirtschaftsjahr;
			}
			set
			{
				if(_wirtschaftsjahr != value)
				{
					_wirtschaftsjahr = value;
					Changed = true;
					
					// Keeps WirtschaftsjahrId consistent with the reference. Null maps to 0, and
					// the id setter runs before the "Wirtschaftsjahr" event is raised.
					WirtschaftsjahrId = value != null ? value.Id : (long)0;

			
					OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));
				}
			}
		}

		/// <remarks>
		/// DiFin Teilnahme
		/// </remarks>
		/// <summary>
		/// DiFin Teilnahme
		/// </summary>
		[Required()]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DiFinTeilnahme DiFinTeilnahme
		{
			get
			{
				return _diFinTeilnahme;
			}
			set
			{
				if(_diFinTeilnahme != value)
				{
					_diFinTeilnahme = value;
					Changed = true;
					
					// A submission follows its participation by id. Replacing or clearing the
					// participation rewrites DiFinTeilnahmeId, or sets it to 0.
					DiFinTeilnahmeId = value != null ? value.Id : (long)0;

			
					OnPropertyChanged(new PropertyChangedEventArgs("DiFinTeilnahme"));
				}
			}
		}

		/// <remarks>
		/// Version
		/// </remarks>
		/// <summary>
		/// Version
		/// </summary>
		public virtual EBilanzVersionen Versandversion
		{
			get
			{
				return _versandversion;
			}
			set
			{
				if(_versandversion != value)
				{
					_versandversion = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Versandversion"));
				}
			}
		}

		/// <remarks>
		/// Ist EÜR
		/// </remarks>
		/// <summary>
		/// Ist EÜR
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool VersandIsEUER
		{
			get
			{
				return _versandIsEUER;
			}
			set
			{
				if(_versandIsEUER != value)
				{
					_versandIsEUER = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("VersandIsEUER"));
				}
			}
		}

		/// <remarks>
		/// Zeitstempel
		/// </remarks>
		/// <summary>
		/// Zeitstempel
		/// </summary>
		[DisplayFormat("0.")]
		public virtual long Zeitstempel
		{
			get
			{
				return _zeitstempel;
			}
			set
			{
				// The timestamp is a plain long compared by value; any change to it counts as a
				// change to the record.
				if(_zeitstempel != value)
				{
					_zeitstempel = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Zeitstempel"));
				}
			}
		}

		/// <remarks>
		/// Wirtschaftsjahr loaded
		/// </remarks>
		/// <summary>
		/// Wirtschaftsjahr loaded
		/// </summary>
		[Browsable(false)]
		public bool WirtschaftsjahrLoaded
		{
			get
			{
				return _wirtschaftsjahrLoaded;
			}
			set
			{
				_wirtschaftsjahrLoaded = value;
			}
		}

		/// <remarks>
		/// Wirtschaftsjahr
		/// </remarks>
		/// <summary>
		/// Wirtschaftsjahr
		/// </summary>
		public virtual long WirtschaftsjahrId
		{
			get 
			{
				// The loaded year's Id takes precedence, and the stored id is used only when no
				// year is attached.
				return Wirtschaftsjahr == null ? _wirtschaftsjahrId : Wirtschaftsjahr.Id; 
			}
			set
			{
				if ((long)_wirtschaftsjahrId == (long)value)
				{
					return;
				}
				
				_wirtschaftsjahrId = value;

				OnPropertyChanged("WirtschaftsjahrId");
				
				Changed = true;

				// If the id is changed to one other than the loaded year's, the year is detached
				// and marked unloaded. The id is written back because nulling the reference set it
				// to 0.
				if (_wirtschaftsjahr != null && _wirtschaftsjahr.Id != value){
					Wirtschaftsjahr = null;
					_wirtschaftsjahrLoaded = false;
				
					_wirtschaftsjahrId = value;
					OnPropertyChanged("WirtschaftsjahrId");
				}
			}
		}


		/// <summary>
		/// Loader hook; it syncs the reference and id without flagging a change, and never raises
		/// "WirtschaftsjahrId".
		/// </summary>
		protected internal void SetWirtschaftsjahr(Wirtschaftsjahr value, bool raisePropertyChanged)
		{
			_wirtschaftsjahr = value;
			if (value == null){
				_wirtschaftsjahrId = (long)0;
			
			}
			else{
				_wirtschaftsjahrId = value.Id;
			
			}
			if(raisePropertyChanged){
				OnPropertyChanged("Wirtschaftsjahr");
			}
		
		}

		/// <remarks>
		/// DiFin Teilnahme loaded
		/// </remarks>
		/// <summary>
		/// DiFin Teilnahme loaded
		/// </summary>
		[Browsable(false)]
		public bool DiFinTeilnahmeLoaded
		{
			get
			{
				return _diFinTeilnahmeLoaded;
			}
			set
			{
				_diFinTeilnahmeLoaded = value;
			}
		}

		/// <remarks>
		/// DiFin Teilnahme
		/// </remarks>
		/// <summary>
		/// DiFin Teilnahme
		/// </summary>
		public virtual long DiFinTeilnahmeId
		{
			get 
			{
				return DiFinTeilnahme == null ? _diFinTeilnahmeId : DiFinTeilnahme.Id; 
			}
			set
			{
				if ((long)_diFinTeilnahmeId == (long)value)
				{
					return;
				}
				
				_diFinTeilnahmeId = value;

				OnPropertyChanged("DiFinTeilnahmeId");
				
				Changed = true;

				// Same detach rule for the participation. Example: with a loaded participation of
				// Id 3, assigning 4 clears it and leaves DiFinTeilnahmeId at 4.
				if (_diFinTeilnahme != null && _diFinTeilnahme.Id != value){
					DiFinTeilnahme = null;
					_diFinTeilnahmeLoaded = false;
				
					_diFinTeilnahmeId = value;
					OnPropertyChanged("DiFinTeilnahmeId");
				}
			}
		}


		/// <summary>
		/// Loader hook for the participation; Changed stays untouched.
		/// </summary>
		protected internal void SetDiFinTeilnahme(DiFinTeilnahme value, bool raisePropertyChanged)
		{
			_diFinTeilnahme = value;
			if (value == null){
				_diFinTeilnahmeId = (long)0;
			
			}
			else{
				_diFinTeilnahmeId = value.Id;
			
			}
			if(raisePropertyChanged){
				OnPropertyChanged("DiFinTeilnahme");
			}
		
		}

		#endregion Properties
		
		#region Methods

		/// <summary>
		/// Compares two objects of type DiFinVersand and return true if they are equal.
		/// </summary>
		/// <param name="x">
		/// An object of type DiFinVersand.
		/// </param>
		/// <param name="y">
		/// An object of type DiFinVersand.
		/// </param>
		/// <returns>
		/// 	<c>true</c> if objects of type DiFinVersand are equal; otherwise, <c>false</c>.
		/// </returns>				
		public static bool BaseObjectEquals(DiFinVersand x, DiFinVersand y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Compares two objects of type DiFinVersand and return true if they are equal.
		/// </summary>
		/// <param name="x">
		/// An object of type DiFinVersand.
		/// </param>
		/// <param name="y">
		/// An object of type DiFinVersand.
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
		/// 	<c>true</c> if objects of type DiFinVersand are equal; otherwise, <c>false</c>.
		/// </returns>				
		public static bool BaseObjectEquals(DiFinVersand x, DiFinVersand y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Both references and all three value fields take part in the comparison.
			// Versandversion and Zeitstempel are compared by value.
			if (ReferenceEquals(x, y))
			{
				return true;
			}
			
			if (x == null || y == null)
			{
				return false;
			}
						
			if ((ignoreProperty == null || !ignoreProperty("WirtschaftsjahrId")) && x.WirtschaftsjahrId != y.WirtschaftsjahrId)
			{
				return false;
			}
				
			if ((ignoreProperty == null || !ignoreProperty("DiFinTeilnahmeId")) && x.DiFinTeilnahmeId != y.DiFinTeilnahmeId)
			{
				return false;
			}
				
			if ((ignoreProperty == null || !ignoreProperty("Versandversion")) && x.Versandversion != y.Versandversion)
			{
				return false;
			}
				
			if ((ignoreProperty == null || !ignoreProperty("VersandIsEUER")) && x.VersandIsEUER != y.VersandIsEUER)
			{
				return false;
			}
				
			if ((ignoreProperty == null || !ignoreProperty("Zeitstempel")) && x.Zeitstempel != y.Zeitstempel)
			{
				return false;
			}
				

			return true;
		}
		
		#endregion Methods
	}
}
#pragma warning restore 1591
