/*
 * Links a settings group to a report and a report file, and carries a balance type, an extra
 * criterion, base and inherited setting strings, a selected flag and a print sort index, as a
 * change-tracked BaseObject. Each of the three references is held both as a loaded object and as a
 * long id. The object setters derive the id, and the id setters drop an object whose Id no longer
 * matches. The Set methods write both fields without marking a change. BaseObjectEquals compares
 * the ids rather than the objects, plus the plain values.
 */
using System;
using System.ComponentModel;

using Vallalia.ApplicationServices.BusinessObjectsBaseServices;
using Vallalia.ApplicationServices.Database;
using Vallalia.ComponentModel;
using Vallalia.Interfaces;
using Vallalia.Interfaces.Database;
using Vallalia.Tools;

namespace Vallalia.Rechnungswesen
{
	[Serializable()]
	public class ReportSettingsGroupItemBase : BaseObject
	{
		private ReportSettingsGroupBase _group;
		private ReportBase _report;
		private ReportFileBase _reportFile;
		private BuchungBilanzTypen _bilanzTyp;
		private string _zusatzKrit;
		private string _baseSettings;
		private string _inheritedSettings;
		private bool _selected;
		private int _printSortIdx;
		/// <summary>
		/// Each flag is reset to false here only when its id setter drops a mismatched object.
		/// Setting them raises no event.
		/// </summary>
		[Browsable(false)] public bool GroupLoaded { get; set; }
		[Browsable(false)] public bool ReportLoaded { get; set; }
		[Browsable(false)] public bool ReportFileLoaded { get; set; }
		public ReportSettingsGroupItemBase() : base() { }

		/// <summary>
		/// Group is the only reference marked Required; Report and ReportFile carry the same
		/// cascade attribute without it.
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual ReportSettingsGroupBase Group
		{
			get { return _group; }
			set
			{
				if (_group == value)
					return;
				else
				{
					// The field is assigned before GroupId so that the id setter finds _group.Id
					// equal to the new id and keeps the object. A null group sets the id to 0.
					_group = value;
					Changed = true;
					GroupId = (value == null ? 0 : value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("Group"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual ReportBase Report
		{
			get { return _report; }
			set
			{
				if (_report == value)
					return;
				else
				{
					_report = value;
					Changed = true;
					ReportId = (value == null ? 0 : value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("Report"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual ReportFileBase ReportFile
		{
			get { return _reportFile; }
			set
			{
				if (_reportFile == value)
					return;
				else
				{
					_reportFile = value;
					Changed = true;
					ReportFileId = (value == null ? 0 : value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("ReportFile"));
				}
			}
		}

		public virtual BuchungBilanzTypen BilanzTyp
		{
			get { return _bilanzTyp; }
			set
			{
				if (_bilanzTyp == value)
					return;
				else
				{
					_bilanzTyp = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BilanzTyp"));
				}
			}
		}

		public virtual string ZusatzKrit
		{
			get { return _zusatzKrit; }
			set
			{
				if (_zusatzKrit == value)
					return;
				else
				{
					_zusatzKrit = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZusatzKrit"));
				}
			}
		}

		public virtual string BaseSettings
		{
			get { return _baseSettings; }
			set
			{
				if (_baseSettings == value)
					return;
				else
				{
					_baseSettings = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BaseSettings"));
				}
			}
		}

		public virtual string InheritedSettings
		{
			get { return _inheritedSettings; }
			set
			{
				if (_inheritedSettings == value)
					return;
				else
				{
					_inheritedSettings = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("InheritedSettings"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))] public virtual bool Selected
		{
			get { return _selected; }
			set
			{
				if (_selected == value)
					return;
				else
				{
					_selected = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Selected"));
				}
			}
		}

		[DisplayFormat("0.")] public virtual int PrintSortIdx
		{
			get { return _printSortIdx; }
			set
			{
				if (_printSortIdx == value)
					return;
				else
				{
					_printSortIdx = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PrintSortIdx"));
				}
			}
		}

		private long _groupId;
		public virtual long GroupId
		{
			get
			{
				// Prefers the loaded group's current Id and falls back to the stored id, which is
				// 0 when none was set.
				return Group?.Id ?? _groupId;
			}		// lazy object
			set
			{
				if (_groupId == value) return;
				_groupId = value;
				OnPropertyChanged("GroupId");
				Changed = true;
				// Example: with a group of Id 4 loaded, setting GroupId to 9 drops the group. The
				// Group = null call writes GroupId 0 through this setter, the restore line puts 9
				// back, and listeners see GroupId raised for 9, 0 and 9.
				if (_group != null && _group.Id!=value)
				{	// we change the id => so the loaded object is not valid anymore
					Group = null;				// unload the object (maybe created and assigned by user)
					GroupLoaded = false;	// we do not need a load, if the object is transfered
					_groupId = value;					// so change it back to the current value
					OnPropertyChanged("GroupId");
				}
			}
		}
		/// <summary>
		/// Writes the group and its id straight into the fields, leaving Changed and GroupLoaded
		/// untouched. Group is raised only on request.
		/// </summary>
		protected internal void SetGroup(ReportSettingsGroupBase value, Boolean raisePropertyChanged)
		{
			_group = value;
			if (value == null)
				_groupId = 0;
			else
				_groupId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Group");
		}

		private long _reportId;
		public virtual long ReportId
		{
			get
			{
				// Same lazy scheme as GroupId: the loaded report's Id wins, otherwise the stored
				// id.
				return Report?.Id ?? _reportId;
			}		// lazy object
			set
			{
				if (_reportId == value) return;
				_reportId = value;
				OnPropertyChanged("ReportId");
				Changed = true;
				// A loaded report with another Id is dropped, and the id is restored after the
				// null assignment zeroed it.
				if (_report != null && _report.Id!=value)
				{	// we change the id => so the loaded object is not valid anymore
					Report = null;				// unload the object (maybe created and assigned by user)
					ReportLoaded = false;	// we do not need a load, if the object is transfered
					_reportId = value;					// so change it back to the current value
					OnPropertyChanged("ReportId");
				}
			}
		}
		/// <summary>
		/// Direct field write like SetGroup, without change marking.
		/// </summary>
		protected internal void SetReport(ReportBase value, Boolean raisePropertyChanged)
		{
			_report = value;
			if (value == null)
				_reportId = 0;
			else
				_reportId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Report");
		}

		private long _reportFileId;
		public virtual long ReportFileId
		{
			get
			{
				return ReportFile?.Id ?? _reportFileId;
			}		// lazy object
			set
			{
				if (_reportFileId == value) return;
				_reportFileId = value;
				OnPropertyChanged("ReportFileId");
				Changed = true;
				// Same discard-and-restore step as for the group and the report, so ReportFileId
				// ends at the new value with ReportFileLoaded false.
				if (_reportFile != null && _reportFile.Id!=value)
				{	// we change the id => so the loaded object is not valid anymore
					ReportFile = null;				// unload the object (maybe created and assigned by user)
					ReportFileLoaded = false;	// we do not need a load, if the object is transfered
					_reportFileId = value;					// so change it back to the current value
					OnPropertyChanged("ReportFileId");
				}
			}
		}
		/// <summary>
		/// Direct field write like SetGroup, without change marking.
		/// </summary>
		protected internal void SetReportFile(ReportFileBase value, Boolean raisePropertyChanged)
		{
			_reportFile = value;
			if (value == null)
				_reportFileId = 0;
			else
				_reportFileId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("ReportFile");
		}

		public static bool BaseObjectEquals(ReportSettingsGroupItemBase x, ReportSettingsGroupItemBase y)
		{
			// A null predicate means all nine properties are compared.
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(ReportSettingsGroupItemBase x, ReportSettingsGroupItemBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{

			if (ReferenceEquals(x, y)) return true;

			if ((x == null) || (y == null)) return false;

			// References are compared by id through the getters, so a loaded object and a bare id
			// of the same value count as equal. The base object's Id is not compared.
			if ((!(((ignoreProperty?.Invoke("GroupId")) ?? false)) && (!(x.GroupId == y.GroupId)))) return false;
			if ((!(((ignoreProperty?.Invoke("ReportId")) ?? false)) && (!(x.ReportId == y.ReportId)))) return false;
			if ((!(((ignoreProperty?.Invoke("ReportFileId")) ?? false)) && (!(x.ReportFileId == y.ReportFileId)))) return false;
			if ((!(((ignoreProperty?.Invoke("BilanzTyp")) ?? false)) && (!(x.BilanzTyp == y.BilanzTyp)))) return false;
			if ((!(((ignoreProperty?.Invoke("ZusatzKrit")) ?? false)) && (!(x.ZusatzKrit == y.ZusatzKrit)))) return false;
			if ((!(((ignoreProperty?.Invoke("BaseSettings")) ?? false)) && (!(x.BaseSettings == y.BaseSettings)))) return false;
			if ((!(((ignoreProperty?.Invoke("InheritedSettings")) ?? false)) && (!(x.InheritedSettings == y.InheritedSettings)))) return false;
			if ((!(((ignoreProperty?.Invoke("Selected")) ?? false)) && (!(x.Selected == y.Selected)))) return false;
			if ((!(((ignoreProperty?.Invoke("PrintSortIdx")) ?? false)) && (!(x.PrintSortIdx == y.PrintSortIdx)))) return false;
			return true;

		}	// end of Equals
	} // end of class
}			// end of namespace
