/*
 * Holds one permission link between a LaufzettelTableBase, one of its LaufzettelRowSettings and a
 * LaufzettelSbGroup. Each link is kept twice, as an object and as a long Id. Setting an object
 * property stores it, marks the instance Changed, pushes the new Id (0 for null) through the
 * matching Id property and then raises PropertyChanged. Setting an Id that disagrees with an
 * attached object detaches that object and clears its Loaded flag. The protected Set methods write
 * both fields without touching Changed, and BaseObjectEquals compares the three Ids.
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
using Vallalia.Interfaces;
using Vallalia.Kanzlei;
using DrariRia;
using DrariRia.Design;

namespace Vallalia.Kanzlei
{
	#region BusinessObject

	#region LaufzettelRowPermission

	[Serializable]
	public class LaufzettelRowPermission : BaseObject
	{

		#region Variablen

		/// <summary>
		/// Each object field pairs with an Id field below; while the object is non-null the Id
		/// getters report the object's Id, so the Id field is only read when nothing is attached.
		/// </summary>
		private LaufzettelTableBase _laufzettel;
		private LaufzettelRowSettings _laufzettelZeile;
		private LaufzettelSbGroup _sbGruppe;
		/// <summary>
		/// The Loaded flags are plain stores; within this class only the Id setters write them, and
		/// only ever to false.
		/// </summary>
		private bool _laufzettelLoaded;
		private long _laufzettelId;
		private bool _laufzettelZeileLoaded;
		private long _laufzettelZeileId;
		private bool _sbGruppeLoaded;
		private long _sbGruppeId;
		#endregion


		#region Konstruktoren

		public LaufzettelRowPermission()
		{
		}
		#endregion


		#region Eigenschaften

        /// <summary>
        /// Repräsentiert den Laufzettel oder das Formular in dem die Zeile dargestellt
        /// wird.
        /// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual LaufzettelTableBase Laufzettel
		{
			get
			{
				return _laufzettel;
			}
			// The field is assigned before LaufzettelId is called, so the Id setter finds the
			// attached object already matching and does not detach it again; the Laufzettel event
			// is raised after the LaufzettelId event.
			set
			{
				if (_laufzettel != value)
				{
					_laufzettel = value;
					this.Changed = true;
					this.LaufzettelId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Laufzettel"));
				}
			}
		}

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual LaufzettelRowSettings LaufzettelZeile
		{
			get
			{
				return _laufzettelZeile;
			}
			set
			{
				if (_laufzettelZeile != value)
				{
					_laufzettelZeile = value;
					this.Changed = true;
					this.LaufzettelZeileId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("LaufzettelZeile"));
				}
			}
		}

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual LaufzettelSbGroup SbGruppe
		{
			get
			{
				return _sbGruppe;
			}
			set
			{
				if (_sbGruppe != value)
				{
					_sbGruppe = value;
					this.Changed = true;
					this.SbGruppeId = value == null ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("SbGruppe"));
				}
			}
		}

		[Browsable(false)]
		public bool LaufzettelLoaded
		{
			get
			{
				return _laufzettelLoaded;
			}
			set
			{
				_laufzettelLoaded = value;
			}
		}


		public virtual long LaufzettelId
		{
			get
			{
				// Example: with a Laufzettel of Id 5 attached, this returns 5 whatever
				// _laufzettelId holds.
				return Laufzettel != null ? Laufzettel.Id : _laufzettelId;
			}
			set
			{
				// Compares with the stored field, not the getter, so writing the value already in
				// _laufzettelId raises nothing and leaves Changed as it was.
				if (_laufzettelId == value) return;

				_laufzettelId = value;
				OnPropertyChanged("LaufzettelId");
				Changed = true;

				// Example: with a Laufzettel of Id 5 attached, setting 7 stores 7. Then Laufzettel
				// = null calls LaufzettelId = 0, which overwrites the field with 0. The next lines
				// clear the Loaded flag, write 7 back and raise LaufzettelId again.
				if (_laufzettel != null && _laufzettel.Id != value)
				{
					Laufzettel = null;
					_laufzettelLoaded = false;
					_laufzettelId = value;
					OnPropertyChanged("LaufzettelId");
				}
			}
		}

		/// <summary>
		/// Replaces the object and syncs _laufzettelId in one step, without setting Changed,
		/// without the Id setter's detach logic and without touching LaufzettelLoaded; only the
		/// Laufzettel event is raised, and only on request.
		/// </summary>
		protected internal void SetLaufzettel(LaufzettelTableBase value, bool raisePropertyChanged)
		{
			_laufzettel = value;
			if (value == null)
				_laufzettelId = 0;
			else
				_laufzettelId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Laufzettel");
		}

		[Browsable(false)]
		public bool LaufzettelZeileLoaded
		{
			get
			{
				return _laufzettelZeileLoaded;
			}
			set
			{
				_laufzettelZeileLoaded = value;
			}
		}


		public virtual long LaufzettelZeileId
		{
			get
			{
				return LaufzettelZeile != null ? LaufzettelZeile.Id : _laufzettelZeileId;
			}
			set
			{
				// Same scheme as LaufzettelId: a differing attached LaufzettelZeile is detached,
				// and the new Id is rewritten after that detach zeroed it.
				if (_laufzettelZeileId == value) return;

				_laufzettelZeileId = value;
				OnPropertyChanged("LaufzettelZeileId");
				Changed = true;

				if (_laufzettelZeile != null && _laufzettelZeile.Id != value)
				{
					LaufzettelZeile = null;
					_laufzettelZeileLoaded = false;
					_laufzettelZeileId = value;
					OnPropertyChanged("LaufzettelZeileId");
				}
			}
		}

		/// <summary>
		/// Counterpart of SetLaufzettel for the row-settings link; Changed stays untouched.
		/// </summary>
		protected internal void SetLaufzettelZeile(LaufzettelRowSettings value, bool raisePropertyChanged)
		{
			_laufzettelZeile = value;
			if (value == null)
				_laufzettelZeileId = 0;
			else
				_laufzettelZeileId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("LaufzettelZeile");
		}

		[Browsable(false)]
		public bool SbGruppeLoaded
		{
			get
			{
				return _sbGruppeLoaded;
			}
			set
			{
				_sbGruppeLoaded = value;
			}
		}


		public virtual long SbGruppeId
		{
			get
			{
				return SbGruppe != null ? SbGruppe.Id : _sbGruppeId;
			}
			set
			{
				// Same detach-and-restore sequence as the other Id setters, applied to SbGruppe.
				if (_sbGruppeId == value) return;

				_sbGruppeId = value;
				OnPropertyChanged("SbGruppeId");
				Changed = true;

				if (_sbGruppe != null && _sbGruppe.Id != value)
				{
					SbGruppe = null;
					_sbGruppeLoaded = false;
					_sbGruppeId = value;
					OnPropertyChanged("SbGruppeId");
				}
			}
		}

		/// <summary>
		/// Counterpart of SetLaufzettel for the group link.
		/// </summary>
		protected internal void SetSbGruppe(LaufzettelSbGroup value, bool raisePropertyChanged)
		{
			_sbGruppe = value;
			if (value == null)
				_sbGruppeId = 0;
			else
				_sbGruppeId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("SbGruppe");
		}


		#endregion


		#region Methoden

		/// <summary>
		/// Delegates with the flag set to true and no ignore predicate, so all three Ids are
		/// compared.
		/// </summary>
		public static bool BaseObjectEquals(LaufzettelRowPermission x, LaufzettelRowPermission y)
		{
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Returns true for the same instance or two nulls, and false if only one side is null.
		/// Otherwise it compares LaufzettelId, LaufzettelZeileId and SbGruppeId through their
		/// getters, so an attached object's Id counts. A property is skipped when ignoreProperty
		/// returns true for its name. Example: ignoring "SbGruppeId", two permissions with equal
		/// Laufzettel and LaufzettelZeile Ids but different groups are equal.
		/// </summary>
		public static bool BaseObjectEquals(LaufzettelRowPermission x, LaufzettelRowPermission y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;

			if ((ignoreProperty != null && ignoreProperty("LaufzettelId") || x.LaufzettelId == y.LaufzettelId))
			{
				if ((ignoreProperty != null && ignoreProperty("LaufzettelZeileId") || x.LaufzettelZeileId == y.LaufzettelZeileId))
				{
					if ((ignoreProperty != null && ignoreProperty("SbGruppeId") || x.SbGruppeId == y.SbGruppeId))
					{
						return true;
					}
				}
			}

			return false;
		}


		#endregion
	}
	#endregion
	#endregion
}
