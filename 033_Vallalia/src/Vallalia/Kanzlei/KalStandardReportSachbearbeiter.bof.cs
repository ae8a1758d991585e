/*
 * Ties one KalStandardReports entry to one DrariRia.SbBase, keeping each side as an optional
 * object plus a long Id. The object setters push the object's Id into the Id setters. An Id setter
 * that contradicts the attached object drops the object and clears its Loaded flag. The Set
 * methods attach without marking Changed, and BaseObjectEquals compares the two Ids.
 */
using System;
using System.ComponentModel;

using Vallalia;
using Vallalia.BaseObjectAttributes;
using Vallalia.ComponentModel;
using Vallalia.Utility;
using DrariRia;

namespace Vallalia.Kanzlei
{
	[Serializable()]
	public class KalStandardReportSachbearbeiter : BaseObject
	{
		private KalStandardReports _kalStandardReport;
		private DrariRia.SbBase _sachbearbeiter;
		private bool _kalStandardReportLoaded;
		private long _kalStandardReportId;
		private bool _sachbearbeiterLoaded;
		private long _sachbearbeiterId;
	
		public KalStandardReportSachbearbeiter()
		{
		}
		
		[Required(true)]
		[DefaultValue(null)]
		public virtual KalStandardReports KalStandardReport
		{
			get
			{
				return _kalStandardReport;
			}
			set
			{
				if ((_kalStandardReport != value))
				{
					_kalStandardReport = value;
					Changed = true;
					// Assigning the field first means KalStandardReportId finds a matching Id and
					// keeps the report; null gives 0.
					KalStandardReportId = (value == null) ? 0 : ((KalStandardReports)value).Id;
					OnPropertyChanged(new PropertyChangedEventArgs("KalStandardReport"));
				}
			}
		}
		
		[Required(true)]
		[DefaultValue(null)]
		public virtual DrariRia.SbBase Sachbearbeiter
		{
			get
			{
				return _sachbearbeiter;
			}
			set
			{
				if ((_sachbearbeiter != value))
				{
					_sachbearbeiter = value;
					Changed = true;
					SachbearbeiterId = (value == null) ? 0 : ((DrariRia.SbBase)value).Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
				}
			}
		}
		
		[Browsable(false)]
		public bool KalStandardReportLoaded
		{
			get
			{
				return _kalStandardReportLoaded;
			}
			protected internal set
			{
				_kalStandardReportLoaded = value;
			}
		}
		
		public long KalStandardReportId
		{
			get
			{
				// The attached report's Id takes precedence; the stored value is used only while
				// no report is attached.
				if (KalStandardReport == null)
				return _kalStandardReportId;
				else
				return KalStandardReport.Id;
			}
			set
			{
				if ((_kalStandardReportId != value))
				{
					_kalStandardReportId = value;
					Changed = true;
					// Example: a report with Id 10 is attached and the value is 12. The report is
					// dropped, which sends 0 back through this setter, KalStandardReportLoaded
					// becomes false, and 12 is restored.
					if (_kalStandardReport != null && _kalStandardReport.Id != value)
					{
						KalStandardReport = null;
						KalStandardReportLoaded = false;
						_kalStandardReportId = value;
					}
				}
			}
		}
			
		/// <summary>
		/// Syncs the report and its Id directly, skipping the property setters, so Changed is not
		/// set and the Loaded flag keeps its value.
		/// </summary>
		protected internal void SetKalStandardReport(KalStandardReports value, bool raisePropertyChanged)
		{
			_kalStandardReport = value;
			if (value == null)
			_kalStandardReportId = 0;
			else
			_kalStandardReportId = value.Id;
			if (raisePropertyChanged)
			OnPropertyChanged(new PropertyChangedEventArgs("KalStandardReport"));
		}
			
		[Browsable(false)]
		public bool SachbearbeiterLoaded
		{
			get
			{
				return _sachbearbeiterLoaded;
			}
			protected internal set
			{
				_sachbearbeiterLoaded = value;
			}
		}
		
		public long SachbearbeiterId
		{
			get
			{
				if (Sachbearbeiter == null)
				return _sachbearbeiterId;
				else
				return Sachbearbeiter.Id;
			}
			set
			{
				if ((_sachbearbeiterId != value))
				{
					_sachbearbeiterId = value;
					Changed = true;
					// Same handling as the report Id: a mismatching attached object is cleared,
					// re-entry writes 0, and the requested Id is written back.
					if (_sachbearbeiter != null && _sachbearbeiter.Id != value)
					{
						Sachbearbeiter = null;
						SachbearbeiterLoaded = false;
						_sachbearbeiterId = value;
					}
				}
			}
		}
			
		protected internal void SetSachbearbeiter(DrariRia.SbBase value, bool raisePropertyChanged)
		{
			_sachbearbeiter = value;
			if (value == null)
			_sachbearbeiterId = 0;
			else
			_sachbearbeiterId = value.Id;
			// PropertyChanged is raised only on request; the Id itself never raises one.
			if (raisePropertyChanged)
			OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
		}
			
		public static bool BaseObjectEquals(KalStandardReportSachbearbeiter x, KalStandardReportSachbearbeiter y)
		{
			// Null arguments throw ArgumentNullException; the result rests on the report and
			// Sachbearbeiter Id getters.
			if (x == null)
			throw new ArgumentNullException("x");
			if (y == null)
			throw new ArgumentNullException("y");
			return x.KalStandardReportId == y.KalStandardReportId && x.SachbearbeiterId == y.SachbearbeiterId;
		}
	}
}
