/*
 * Holds one user record as a BaseObject with change tracking: a Windows security identifier, a
 * Guid, login and display names, initials and a binary rights payload. Each setter writes its
 * field only when the new value differs, then sets the inherited Changed flag and raises
 * PropertyChanged with the property's name. Binding and dirty tracking therefore work only through
 * the properties, not the fields. BaseObjectEquals compares two instances property by property and
 * takes an optional predicate that skips named properties.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security;
using System.Security.Principal;
using Vallalia.Interfaces;
using Vallalia.Framework;
using Vallalia.ComponentModel;
using Vallalia.Utility;
using Vallalia.Common;
using Vallalia.BusinessObjects;
using Vallalia;


namespace DrariRia
{
	/// <summary>
	///  Klasse für ASPUserBase (USR).
	/// </summary>
	[Serializable]
	public class ASPUserBase
		: BaseObject
	{
		#region Fields : base class properties

		private string _sID;
		private Guid _kennung;
		private string _benutzername;
		private string _anzeigename;
		private string _initialen;
		private byte[] _rightsBlob;

		#endregion

		#region Constructors / Destructors

		/// <summary>Initializes a new instance of ASPUserBase.</summary>
		public ASPUserBase()
		{
		}

		#endregion

		#region Properties

		/// <summary>Die Security Identifier des Benutzers (Windows).</summary>
		[Description("Die Security Identifier des Benutzers (Windows).")]
		[Required]
		[ListBrowsable(false)]
		public virtual string SID
		{
			get { return _sID; }
			set
			{
				if (_sID != value)
				{
					_sID = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("SID"));
				}
			}
		}

		/// <summary>Eindeutige Kennung des Benutzers.</summary>
		[Description("Eindeutige Kennung des Benutzers.")]
		[Required]
		[ListBrowsable(false)]
		public virtual Guid Kennung
		{
			get { return _kennung; }
			set
			{
				if (_kennung != value)
				{
					_kennung = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Kennung"));
				}
			}
		}

		/// <summary>Benutzerkennung.</summary>
		[Required]
		public virtual string Benutzername
		{
			get { return _benutzername; }
			set
			{
				if (_benutzername != value)
				{
					_benutzername = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Benutzername"));
				}
			}
		}

		/// <summary>Anzeigename des Benutzers.</summary>
		[Required]
		public virtual string Anzeigename
		{
			get { return _anzeigename; }
			set
			{
				if (_anzeigename != value)
				{
					_anzeigename = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Anzeigename"));
				}
			}
		}

		/// <summary>Initialen des Benutzers.</summary>
		[Required]
		public virtual string Initialen
		{
			get { return _initialen; }
			set
			{
				if (_initialen != value)
				{
					_initialen = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Initialen"));
				}
			}
		}

		/// <summary>Die Berechtigungen des Benutzers im binären Format.</summary>
		public virtual byte[] RightsBlob
		{
			get { return _rightsBlob; }
			set
			{
				// Arrays are compared by reference here. Assigning a new array that holds the same
				// bytes still counts as a change and raises the event; only reassigning the very
				// same array instance does nothing.
				if (_rightsBlob != value)
				{
					_rightsBlob = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("RightsBlob"));
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Used as display text; a null display name yields an empty string rather than null.
		/// </summary>
		public override string ToString()
		{
			return Anzeigename ?? string.Empty;
		}

		#endregion

		#region Equality

		/// <summary>
		/// Shorthand for the full overload with the flag set to true and no properties ignored.
		/// </summary>
		public static bool BaseObjectEquals(ASPUserBase x, ASPUserBase y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(ASPUserBase x, ASPUserBase y, bool treatNullAndEmptyArrayAsEqual,
			Predicate<string> ignoreProperty = null)
		{
			// Covers the same instance and also two nulls, which count as equal. After this check,
			// exactly one null means not equal.
			if (ReferenceEquals(x, y))
				return true;

			if (x == null || y == null)
				return false;

			// Each clause passes when the predicate names that property or when the values match.
			// && stops at the first mismatch, so later names are never passed to the predicate.
			// Example: with ignoreProperty = n => n == "RightsBlob", two users that differ only in
			// their rights payload are equal. The flag is handed to ArrayHelper.Equals and is used
			// only for the byte array.
			return (ignoreProperty != null && ignoreProperty("SID") || x.SID == y.SID)
				   && (ignoreProperty != null && ignoreProperty("Kennung") || x.Kennung == y.Kennung)
				   && (ignoreProperty != null && ignoreProperty("Benutzername") || x.Benutzername == y.Benutzername)
				   && (ignoreProperty != null && ignoreProperty("Anzeigename") || x.Anzeigename == y.Anzeigename)
				   && (ignoreProperty != null && ignoreProperty("Initialen") || x.Initialen == y.Initialen)
				   && (ignoreProperty != null && ignoreProperty("RightsBlob") || Vallalia.Common.ArrayHelper.Equals(x.RightsBlob, y.RightsBlob, treatNullAndEmptyArrayAsEqual));
		}

		#endregion
	}
}
