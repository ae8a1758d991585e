/*
 * Holds a language text for one culture name, attached to a DavonPositionen record and a
 * Steuerschluesseldaten record, as a change-tracked BaseObject. Both references keep a loaded
 * object alongside a long id. The object setters derive the id (0 for null), and the id setters
 * drop an object whose Id differs. SetDavonPosition and SetSteuerschluessel write both fields
 * without marking a change. BaseObjectEquals compares culture name, text and the two ids.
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
	public class ReweLanguages : BaseObject
	{
		private string _cultureName;
		private string _languageText;
		private DavonPositionen _davonPosition;
		private Steuerschluesseldaten _steuerschluessel;
		[Browsable(false)] public bool DavonPositionLoaded { get; set; }
		[Browsable(false)] public bool SteuerschluesselLoaded { get; set; }
		public ReweLanguages() : base() { }

		/// <summary>
		/// Nothing here checks the culture name against known cultures. The comparison is ordinal
		/// and case-sensitive, so "de-DE" and "de-de" differ.
		/// </summary>
		public virtual string CultureName
		{
			get { return _cultureName; }
			set
			{
				if (_cultureName == value)
					return;
				else
				{
					_cultureName = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("CultureName"));
				}
			}
		}

		public virtual string LanguageText
		{
			get { return _languageText; }
			set
			{
				if (_languageText == value)
					return;
				else
				{
					_languageText = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("LanguageText"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DavonPositionen DavonPosition
		{
			get { return _davonPosition; }
			set
			{
				if (_davonPosition == value)
					return;
				else
				{
					// The field is set before the id, so the id setter sees matching ids and keeps
					// the new object.
					_davonPosition = value;
					Changed = true;
					DavonPositionId = (value == null ? 0 : value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("DavonPosition"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Steuerschluesseldaten Steuerschluessel
		{
			get { return _steuerschluessel; }
			set
			{
				if (_steuerschluessel == value)
					return;
				else
				{
					_steuerschluessel = value;
					Changed = true;
					SteuerschluesselId = (value == null ? 0 : value.Id);
					OnPropertyChanged(new PropertyChangedEventArgs("Steuerschluessel"));
				}
			}
		}

		private long _davonPositionId;
		public virtual long DavonPositionId
		{
			get
			{
				// The loaded object's current Id wins. Otherwise the stored id is returned, which
				// is 0 when unset.
				return DavonPosition?.Id ?? _davonPositionId;
			}		// lazy object
			set
			{
				if (_davonPositionId == value) return;
				_davonPositionId = value;
				OnPropertyChanged("DavonPositionId");
				Changed = true;
				// Example: with a DavonPosition of Id 2 loaded, setting the id to 6 drops the
				// object. Its setter zeroes the id, and the next lines restore 6, clear
				// DavonPositionLoaded and raise DavonPositionId again.
				if (_davonPosition != null && _davonPosition.Id!=value)
				{	// we change the id => so the loaded object is not valid anymore
					DavonPosition = null;				// unload the object (maybe created and assigned by user)
					DavonPositionLoaded = false;	// we do not need a load, if the object is transfered
					_davonPositionId = value;					// so change it back to the current value
					OnPropertyChanged("DavonPositionId");
				}
			}
		}
		/// <summary>
		/// Direct field write: Changed is not set, and DavonPosition is raised only on request.
		/// </summary>
		protected internal void SetDavonPosition(DavonPositionen value, Boolean raisePropertyChanged)
		{
			_davonPosition = value;
			if (value == null)
				_davonPositionId = 0;
			else
				_davonPositionId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("DavonPosition");
		}

		private long _steuerschluesselId;
		public virtual long SteuerschluesselId
		{
			get
			{
				return Steuerschluessel?.Id ?? _steuerschluesselId;
			}		// lazy object
			set
			{
				if (_steuerschluesselId == value) return;
				_steuerschluesselId = value;
				OnPropertyChanged("SteuerschluesselId");
				Changed = true;
				// Same discard-and-restore step as DavonPositionId, applied to the tax key object.
				if (_steuerschluessel != null && _steuerschluessel.Id!=value)
				{	// we change the id => so the loaded object is not valid anymore
					Steuerschluessel = null;				// unload the object (maybe created and assigned by user)
					SteuerschluesselLoaded = false;	// we do not need a load, if the object is transfered
					_steuerschluesselId = value;					// so change it back to the current value
					OnPropertyChanged("SteuerschluesselId");
				}
			}
		}
		/// <summary>
		/// Direct field write like SetDavonPosition, with no change marking.
		/// </summary>
		protected internal void SetSteuerschluessel(Steuerschluesseldaten value, Boolean raisePropertyChanged)
		{
			_steuerschluessel = value;
			if (value == null)
				_steuerschluesselId = 0;
			else
				_steuerschluesselId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Steuerschluessel");
		}

		public static bool BaseObjectEquals(ReweLanguages x, ReweLanguages y)
		{
			// A null predicate means all four properties are compared.
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(ReweLanguages x, ReweLanguages y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{

			if (ReferenceEquals(x, y)) return true;

			if ((x == null) || (y == null)) return false;

			if ((!(((ignoreProperty?.Invoke("CultureName")) ?? false)) && (!(x.CultureName == y.CultureName)))) return false;
			if ((!(((ignoreProperty?.Invoke("LanguageText")) ?? false)) && (!(x.LanguageText == y.LanguageText)))) return false;
			// Both references are compared by id through the getters, so loaded and unloaded
			// references with equal ids match. The base object's Id is not compared.
			if ((!(((ignoreProperty?.Invoke("DavonPositionId")) ?? false)) && (!(x.DavonPositionId == y.DavonPositionId)))) return false;
			if ((!(((ignoreProperty?.Invoke("SteuerschluesselId")) ?? false)) && (!(x.SteuerschluesselId == y.SteuerschluesselId)))) return false;
			return true;

		}	// end of Equals
	} // end of class
}			// end of namespace
