/*
 * Holds a form group record identified by a GUID and described by a Bezeichnung. Its setters
 * assign only on a real change, then set Changed and raise PropertyChanged with the property name.
 */
using System;
using System.ComponentModel;
using Vallalia.Data;
using Vallalia.ComponentModel;
using Vallalia.Persistence;
using Vallalia.Common;
namespace Vallalia.Kanzlei
{
	[Serializable()]
	public class WertespeicherGruppenFormularBase : BaseObject
	{
		#region ----- fields -----
		private Guid _formularGruppenGuid;
		private string _bezeichnung;
		#endregion
		#region ----- constructors and destructors -----
		public WertespeicherGruppenFormularBase() { }
		#endregion
		#region ----- properties -----
		/// <summary>
		/// Unlike Bezeichnung this GUID carries no Required attribute, and nothing here generates
		/// it, so a new instance starts with Guid.Empty.
		/// </summary>
		public virtual Guid FormularGruppenGuid
		{
			get { return _formularGruppenGuid; }
			set
			{
				if (_formularGruppenGuid != value)
				{
					_formularGruppenGuid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("FormularGruppenGuid"));
				}
			}
		}

		[Required(true)]
		public virtual string Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}
		#endregion
		#region ----- methods -----
		/// <summary>
		/// Returns an empty string rather than null when Bezeichnung is unset, so display code can
		/// use the result directly.
		/// </summary>
		public override string ToString()
		{
			return this.Bezeichnung ?? string.Empty;
		}
		public static bool BaseObjectEquals(WertespeicherGruppenFormularBase x, WertespeicherGruppenFormularBase y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		/// <summary>
		/// The same reference or two nulls give true, and one null gives false. Otherwise the GUID
		/// and then Bezeichnung are compared, skipping any that ignoreProperty names.
		/// </summary>
		public static bool BaseObjectEquals(WertespeicherGruppenFormularBase x, WertespeicherGruppenFormularBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			bool result = true;
			if ((ignoreProperty == null || !ignoreProperty("FormularGruppenGuid")) && !(result = (x.FormularGruppenGuid == y.FormularGruppenGuid))) return false;
			if ((ignoreProperty == null || !ignoreProperty("Bezeichnung")) && !(result = (x.Bezeichnung == y.Bezeichnung))) return false;
			return result;
		}
		#endregion
	}
}
