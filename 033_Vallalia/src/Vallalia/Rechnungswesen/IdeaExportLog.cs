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
	/// IDEA Export Log
	/// </remarks>
	/// <summary>
	/// IDEA Export Log
	/// </summary>
	[Serializable()]
	public class IdeaExportLog : BaseObject
	{
		#region Fields

		private Mandant _mandant;
		private string _exportPfad;
		private string _exportPw;
		private IdeaPruefungsTyp _pruefungsTyp;
		private string _details;
		
		private bool _mandantLoaded;
		private long _mandantId;

		#endregion Fields
		
		#region Constructors

		/// <summary>
		/// Default instance: no client, id 0, null strings and the default check type.
		/// </summary>
		public IdeaExportLog()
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
					
					// Keeps MandantId in step with the client reference; a null client gives 0.
					MandantId = value != null ? value.Id : (long)0;

			
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		/// <remarks>
		/// Exportpfad
		/// </remarks>
		/// <summary>
		/// Exportpfad
		/// </summary>
		public virtual string ExportPfad
		{
			get
			{
				return _exportPfad;
			}
			set
			{
				if(_exportPfad != value)
				{
					_exportPfad = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("ExportPfad"));
				}
			}
		}

		/// <remarks>
		/// Exportpasswort
		/// </remarks>
		/// <summary>
		/// Exportpasswort
		/// </summary>
		public virtual string ExportPw
		{
			get
			{
				return _exportPw;
			}
			set
			{
				// The password is handled like any other string. A change marks the record as
				// changed, and it takes part in the equality check.
				if(_exportPw != value)
				{
					_exportPw = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("ExportPw"));
				}
			}
		}

		/// <remarks>
		/// Prüfungsp/frm.
		/// </remarks>
		/// <summary>
		/// Prüfungsp/frm.
		/// </summary>
		[Required()]
		public virtual IdeaPruefungsTyp PruefungsTyp
		{
			get
			{
				return _pruefungsTyp;
			}
			set
			{
				if(_pruefungsTyp != value)
				{
					_pruefungsTyp = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("PruefungsTyp"));
				}
			}
		}

		/// <remarks>
		/// Details
		/// </remarks>
		/// <summary>
		/// Details
		/// </summary>
		[Required()]
		public virtual string Details
		{
			get
			{
				return _details;
			}
			set
			{
				if(_details != value)
				{
					_details = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Details"));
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
				// An attached client's Id overrides the cached id.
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

				// A conflicting id detaches the client and marks it unloaded. The id is then
				// restored, because nulling the reference wrote 0.
				if (_mandant != null && _mandant.Id != value){
					Mandant = null;
					_mandantLoaded = false;
				
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}
			}
		}


		/// <summary>
		/// Loader hook; it sets the client and id without flagging a change.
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
		/// Compares two objects of type IdeaExportLog and return true if they are equal.
		/// </summary>
		/// <param name="x">
		/// An object of type IdeaExportLog.
		/// </param>
		/// <param name="y">
		/// An object of type IdeaExportLog.
		/// </param>
		/// <returns>
		/// 	<c>true</c> if objects of type IdeaExportLog are equal; otherwise, <c>false</c>.
		/// </returns>				
		public static bool BaseObjectEquals(IdeaExportLog x, IdeaExportLog y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Compares two objects of type IdeaExportLog and return true if they are equal.
		/// </summary>
		/// <param name="x">
		/// An object of type IdeaExportLog.
		/// </param>
		/// <param name="y">
		/// An object of type IdeaExportLog.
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
		/// 	<c>true</c> if objects of type IdeaExportLog are equal; otherwise, <c>false</c>.
		/// </returns>				
		public static bool BaseObjectEquals(IdeaExportLog x, IdeaExportLog y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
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
				
			// String fields use ordinal ==, so null and "" count as different here even though
			// treatNullAndEmptyArrayAsEqual is true.
			if ((ignoreProperty == null || !ignoreProperty("ExportPfad")) && x.ExportPfad != y.ExportPfad)
			{
				return false;
			}
				
			if ((ignoreProperty == null || !ignoreProperty("ExportPw")) && x.ExportPw != y.ExportPw)
			{
				return false;
			}
				
			if ((ignoreProperty == null || !ignoreProperty("PruefungsTyp")) && x.PruefungsTyp != y.PruefungsTyp)
			{
				return false;
			}
				
			if ((ignoreProperty == null || !ignoreProperty("Details")) && x.Details != y.Details)
			{
				return false;
			}
				

			return true;
		}
		
		#endregion Methods
	}
}
#pragma warning restore 1591
