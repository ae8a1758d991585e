/*
 * Holds a named evaluation with a JSON filter string and a child collection Cols, and reports
 * validation errors through IDataErrorInfo. Cols is created on first read with this record as
 * owner, and ColsLoaded records whether its contents were loaded. Only Bezeichnung is validated: a
 * null or empty value produces an error message, which Error collects.
 */
using System;
using System.Text;

using System.Security.Permissions;
using System.Xml.Serialization;

using System.ComponentModel;
using Vallalia;

namespace DrariRia
{
	[Serializable()]
	public class KundeninfoAuswertung : BaseObject, IDataErrorInfo
	{
		private string _bezeichnung;
		private string _filterJsonString;

		
		private KundeninfoAuswertungColsCollection cols;
		private bool colsLoaded;
		
		public KundeninfoAuswertung() : base()
		{
		}
		
		#region Properties

		[Vallalia.ComponentModel.RequiredAttribute(true)]
		public virtual string Bezeichnung
		{
			get {return _bezeichnung;}
			set
			{
				if(_bezeichnung != value)
				{
					_bezeichnung = value;
					this.Changed = true;
					
					OnPropertyChanged("Bezeichnung");
				}
			}
		}
		
		public virtual string FilterJsonString
		{
			get {return _filterJsonString;}
			set
			{
				if(_filterJsonString != value)
				{
					_filterJsonString = value;
					this.Changed = true;
					
					OnPropertyChanged("FilterJsonString");
				}
			}
		}
		
		#endregion Properties

	#region StaticEqualsMethod

		/// <summary>
		/// Equals-Methdoe für diesen Stammsatz
		/// </summary>
		public new static bool BaseObjectEquals(KundeninfoAuswertung x, KundeninfoAuswertung y)
		{
			return BaseObjectEquals(x, y, true);
		}
		
		/// <summary>
		/// Equals logic for this object
		/// </summary>
		public new static bool BaseObjectEquals(KundeninfoAuswertung x, KundeninfoAuswertung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (Object.ReferenceEquals(x, y))
			{	
				return true;
			}
			if (((object)x == null) || ((object)y == null))
			{
				return false;
			}
			
			// Cols is not part of the comparison, only the two scalar properties.
			return (((ignoreProperty != null) && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung)) 
				&& (((ignoreProperty != null) && ignoreProperty("FilterJsonString")) || (x.FilterJsonString == y.FilterJsonString)) 
			;
		}
	#endregion StaticEqualsMethod

	#region EagerReferrers

		public KundeninfoAuswertungColsCollection Cols
		{
			get
			{
				
				if(cols == null)
				{
					// Created lazily with this record as owner, so the getter never returns null
					// and later reads get the same instance.
					cols = new KundeninfoAuswertungColsCollection(this);
				}
				
				return cols;
			}
		}

		public virtual bool ColsLoaded
		{
			get
			{
				return colsLoaded;
			}
			protected internal set
			{
				if(colsLoaded != value)
				{
					colsLoaded = value;
					// An empty property name tells INotifyPropertyChanged listeners that all
					// properties may have changed.
					OnPropertyChanged(String.Empty);
				}
			}
		}
		
		
	#endregion EagerReferrers

	#region ValidationAndGroupingRegion
		public override string Error
		{
			get
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				// Only names listed here feed Error; a newly validated property has to be added
				// both here and in the indexer.
				string[] props = new string[]{"Bezeichnung"};
				
				foreach(var prop in props)
				{
					string propError = ((IDataErrorInfo)this)[prop];
					
					if(!String.IsNullOrEmpty(propError))
					{
						sb.AppendLine(propError);
					}
				}
				
				// Trim removes the newline AppendLine adds, so one error yields exactly
				// "Bezeichnung fehlt." and no errors yield an empty string.
				return sb.ToString().Trim();
				
			}
		}
		
		string IDataErrorInfo.this[string columnName]
		{
			get { 
				
				// IsNullOrEmpty lets a whitespace-only name such as " " pass validation.
				if(columnName == "Bezeichnung" && (String.IsNullOrEmpty(Bezeichnung)))
				{
					return "Bezeichnung fehlt.";
				}
				
				
				return String.Empty;
				
			}
		}
		
	#endregion ValidationAndGroupingRegion
	}
}
