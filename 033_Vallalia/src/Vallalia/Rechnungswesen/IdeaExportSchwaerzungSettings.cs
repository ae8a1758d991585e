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
using Vallalia.Ipro.EventLogger;
using Vallalia.Ipro.Client.Core;
using Vallalia.Ipro.EventLoggerLib;

	
	
	/// <remarks>
	/// Einstellungen der Schwärzung beim IDEA-Export
	/// </remarks>
	/// <summary>
	/// Einstellungen der Schwärzung beim IDEA-Export
	/// </summary>
	[Serializable()]
	public class IdeaExportSchwaerzungSettings : BaseObject
	{
		#region Fields

		private Mandant _mandant;
		private string _jsonSchwaerzungsDetails;
		
		private bool _mandantLoaded;
		private long _mandantId;

		#endregion Fields
		
		#region Constructors

		/// <summary>
		/// Default instance with no client and null JSON text.
		/// </summary>
		public IdeaExportSchwaerzungSettings()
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
		[OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		[DefaultValue(null)]
		public virtual Mandant Mandant
		{
			get
			{
				return _mandant;
			}
			set
			{
				if(_mandant != value)
				{
					_mandant = value;
					Changed = true;
					
					// Null clears MandantId to 0; the id update happens before the "Mandant"
					// event.
					MandantId = value != null ? value.Id : (long)0;

			
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		/// <remarks>
		/// JsonSchwaerzungsDetails
		/// </remarks>
		/// <summary>
		/// JsonSchwaerzungsDetails
		/// </summary>
		[Required()]
		public virtual string JsonSchwaerzungsDetails
		{
			get
			{
				return _jsonSchwaerzungsDetails;
			}
			set
			{
				// The JSON is compared as raw text. Differently formatted but equivalent JSON
				// counts as a change.
				if(_jsonSchwaerzungsDetails != value)
				{
					_jsonSchwaerzungsDetails = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("JsonSchwaerzungsDetails"));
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
				// The cached id is used only while no client object is attached.
				return Mandant == null ? _mandantId : Mandant.Id; 
			}
			set
			{
				if ((long)_mandantId == (long)value)
				{
					return;
				}
				
				_mandantId = value;

				OnPropertyChanged("MandantId");
				
				Changed = true;

				// If the id no longer matches the attached client, the client is dropped and the
				// id is written back after the null assignment reset it to 0.
				if (_mandant != null && _mandant.Id != value){
					Mandant = null;
					_mandantLoaded = false;
				
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}
			}
		}


		/// <summary>
		/// Loader hook; it never sets Changed and never raises "MandantId".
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

		#endregion Properties
		
		#region Methods

		/// <summary>
		/// Compares two objects of type IdeaExportSchwaerzungSettings and return true if they are equal.
		/// </summary>
		/// <param name="x">
		/// An object of type IdeaExportSchwaerzungSettings.
		/// </param>
		/// <param name="y">
		/// An object of type IdeaExportSchwaerzungSettings.
		/// </param>
		/// <returns>
		/// 	<c>true</c> if objects of type IdeaExportSchwaerzungSettings are equal; otherwise, <c>false</c>.
		/// </returns>				
		public static bool BaseObjectEquals(IdeaExportSchwaerzungSettings x, IdeaExportSchwaerzungSettings y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Compares two objects of type IdeaExportSchwaerzungSettings and return true if they are equal.
		/// </summary>
		/// <param name="x">
		/// An object of type IdeaExportSchwaerzungSettings.
		/// </param>
		/// <param name="y">
		/// An object of type IdeaExportSchwaerzungSettings.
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
		/// 	<c>true</c> if objects of type IdeaExportSchwaerzungSettings are equal; otherwise, <c>false</c>.
		/// </returns>				
		public static bool BaseObjectEquals(IdeaExportSchwaerzungSettings x, IdeaExportSchwaerzungSettings y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}
			
			if (x == null || y == null)
			{
				return false;
			}
						
			if ((ignoreProperty == null || !ignoreProperty("MandantId")) && x.MandantId != y.MandantId)
			{
				return false;
			}
				
			// Settings are equal only when the JSON strings are identical character for character.
			if ((ignoreProperty == null || !ignoreProperty("JsonSchwaerzungsDetails")) && x.JsonSchwaerzungsDetails != y.JsonSchwaerzungsDetails)
			{
				return false;
			}
				

			return true;
		}
		
		#endregion Methods
	}
}
#pragma warning restore 1591
