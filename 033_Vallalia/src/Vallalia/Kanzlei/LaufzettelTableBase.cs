/*
 * Ties a Laufzettel table to its TableBase and, optionally, to its first LaufzettelRowSettings.
 * Both links are kept as object and long Id. The setters mark Changed, forward the Id (0 for null)
 * and raise PropertyChanged. The Id setters detach an attached object whose Id differs, and
 * SetTabelle and SetFirstPermissionRow write object and Id without setting Changed.
 * BaseObjectEquals compares the two Ids.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Vallalia.ApplicationServices;
using Vallalia.ApplicationServices.Data;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;
using Vallalia.Data;
using Vallalia.Kanzlei;

namespace Vallalia.Kanzlei
{
	#region BusinessObject

	#region LaufzettelTableBase

	[Serializable]
	public class LaufzettelTableBase : BaseObject
	{

		#region Variablen

		private TableBase _tabelle;
		/// <summary>
		/// Unlike Tabelle, FirstPermissionRow carries no Required attribute and is marked SetNull
		/// instead of Cascade, so an Id of 0 here is an expected state.
		/// </summary>
		private LaufzettelRowSettings _firstPermissionRow;
		private bool _tabelleLoaded;
		private long _tabelleId;
		private bool _firstPermissionRowLoaded;
		private long _firstPermissionRowId;
		#endregion


		#region Konstruktoren

		public LaufzettelTableBase()
		{
		}
		#endregion


		#region Eigenschaften

        /// <summary>
        /// Stellt die Tabelle dar in der die Zeilen aktuell angelegt werden sollen.
        /// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual TableBase Tabelle
		{
			get
			{
				return _tabelle;
			}
			set
			{
				if (_tabelle != value)
				{
					_tabelle = value;
					this.Changed = true;
					this.TabelleId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Tabelle"));
				}
			}
		}

        /// <summary>
        /// Stellt die erste Zeile mit Berechtigungseinstellungen dar.
        /// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual LaufzettelRowSettings FirstPermissionRow
		{
			get
			{
				return _firstPermissionRow;
			}
			// Setting null forwards 0 to FirstPermissionRowId; a non-null row forwards its Id,
			// which matches the field just set and so does not trigger a detach.
			set
			{
				if (_firstPermissionRow != value)
				{
					_firstPermissionRow = value;
					this.Changed = true;
					this.FirstPermissionRowId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("FirstPermissionRow"));
				}
			}
		}

		[Browsable(false)]
		public bool TabelleLoaded
		{
			get
			{
				return _tabelleLoaded;
			}
			set
			{
				_tabelleLoaded = value;
			}
		}


		public virtual long TabelleId
		{
			get
			{
				// Example: with a Tabelle of Id 10 attached, this returns 10 even if _tabelleId
				// was set to something else by SetTabelle earlier.
				return Tabelle != null ? Tabelle.Id : _tabelleId;
			}
			set
			{
				if (_tabelleId == value) return;

				_tabelleId = value;
				OnPropertyChanged("TabelleId");
				Changed = true;

				// Example: with a Tabelle of Id 10 attached, setting 11 stores 11. Tabelle = null
				// then zeroes the field through TabelleId = 0, and the next lines restore 11 and
				// clear TabelleLoaded.
				if (_tabelle != null && _tabelle.Id != value)
				{
					Tabelle = null;
					_tabelleLoaded = false;
					_tabelleId = value;
					OnPropertyChanged("TabelleId");
				}
			}
		}

		/// <summary>
		/// Silent assignment: Changed and TabelleLoaded are not touched, and only the Tabelle event
		/// may be raised.
		/// </summary>
		protected internal void SetTabelle(TableBase value, bool raisePropertyChanged)
		{
			_tabelle = value;
			if (value == null)
				_tabelleId = 0;
			else
				_tabelleId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Tabelle");
		}

		[Browsable(false)]
		public bool FirstPermissionRowLoaded
		{
			get
			{
				return _firstPermissionRowLoaded;
			}
			set
			{
				_firstPermissionRowLoaded = value;
			}
		}


		public virtual long FirstPermissionRowId
		{
			get
			{
				return FirstPermissionRow != null ? FirstPermissionRow.Id : _firstPermissionRowId;
			}
			set
			{
				if (_firstPermissionRowId == value) return;

				_firstPermissionRowId = value;
				OnPropertyChanged("FirstPermissionRowId");
				Changed = true;

				// Same detach-and-restore sequence as TabelleId, for the first row link.
				if (_firstPermissionRow != null && _firstPermissionRow.Id != value)
				{
					FirstPermissionRow = null;
					_firstPermissionRowLoaded = false;
					_firstPermissionRowId = value;
					OnPropertyChanged("FirstPermissionRowId");
				}
			}
		}

		/// <summary>
		/// Counterpart of SetTabelle for the first-row link.
		/// </summary>
		protected internal void SetFirstPermissionRow(LaufzettelRowSettings value, bool raisePropertyChanged)
		{
			_firstPermissionRow = value;
			if (value == null)
				_firstPermissionRowId = 0;
			else
				_firstPermissionRowId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("FirstPermissionRow");
		}


		#endregion


		#region Methoden

		public static bool BaseObjectEquals(LaufzettelTableBase x, LaufzettelTableBase y)
		{
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Returns true for one instance or two nulls and false for a single null. Otherwise
		/// TabelleId and then FirstPermissionRowId must match unless ignored by name. Example: two
		/// tables on the same TableBase, one with no first row (Id 0), differ unless
		/// "FirstPermissionRowId" is ignored.
		/// </summary>
		public static bool BaseObjectEquals(LaufzettelTableBase x, LaufzettelTableBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;

			if ((ignoreProperty != null && ignoreProperty("TabelleId") || x.TabelleId == y.TabelleId))
			{
				if ((ignoreProperty != null && ignoreProperty("FirstPermissionRowId") || x.FirstPermissionRowId == y.FirstPermissionRowId))
				{
					return true;
				}
			}

			return false;
		}


		#endregion
	}
	#endregion
	#endregion
}
