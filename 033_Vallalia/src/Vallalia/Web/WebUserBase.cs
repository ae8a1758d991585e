using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;

namespace Vallalia.Web
{
	/// <summary>
	/// Stored data of a user of the web portal (WebUserBase): the portal and the user id there, the
	/// display name and initials, the Kennung and the serialized rights.
	/// </summary>
	[Serializable]
	public class WebUserBase : BaseObject
	{
		#region Fields

		private int _portal;
		private string _portalUserId;
		private Guid _kennung;
		private string _displayName;
		private string _initialen;
		private byte[] _rightsBlob;

		#endregion Fields


		#region Constructors

		public WebUserBase()
		{
		}

		#endregion Constructors


		#region Properties

		/// <summary>
		/// 	Gets or sets the number of the portal the user signs in to.
		/// </summary>
		public virtual int Portal
		{
			get { return _portal; }
			set
			{
				if (_portal != value)
				{
					_portal = value;
					Changed = true;
					OnPropertyChanged("Portal");
				}
			}
		}

		/// <summary>
		/// 	Gets or sets the id of the user within the portal.
		/// </summary>
		[Required(true)]
		public virtual string PortalUserId
		{
			get { return _portalUserId; }
			set
			{
				if (_portalUserId != value)
				{
					_portalUserId = value;
					Changed = true;
					OnPropertyChanged("PortalUserId");
				}
			}
		}

		/// <summary>
		/// 	Gets or sets the Kennung of the user.
		/// </summary>
		[Browsable(false)]
		public virtual Guid Kennung
		{
			get { return _kennung; }
			set
			{
				if (_kennung != value)
				{
					_kennung = value;
					Changed = true;
					OnPropertyChanged("Kennung");
				}
			}
		}

		/// <summary>
		/// 	Gets or sets the name shown for the user.
		/// </summary>
		[Required(true)]
		public virtual string DisplayName
		{
			get { return _displayName; }
			set
			{
				if (_displayName != value)
				{
					_displayName = value;
					Changed = true;
					OnPropertyChanged("DisplayName");
				}
			}
		}

		/// <summary>
		/// 	Gets or sets the initials of the user.
		/// </summary>
		public virtual string Initialen
		{
			get { return _initialen; }
			set
			{
				if (_initialen != value)
				{
					_initialen = value;
					Changed = true;
					OnPropertyChanged("Initialen");
				}
			}
		}

		/// <summary>
		/// 	Gets or sets the rights of the user in binary form.
		/// </summary>
		[Browsable(false)]
		public virtual byte[] RightsBlob
		{
			get { return _rightsBlob; }
			set
			{
				// Compared by reference, like the other rights blobs.
				if (_rightsBlob != value)
				{
					_rightsBlob = value;
					Changed = true;
					OnPropertyChanged("RightsBlob");
				}
			}
		}

		#endregion Properties


		#region Methods

		public override string ToString()
		{
			return DisplayName ?? string.Empty;
		}

		public static bool BaseObjectEquals(WebUserBase x, WebUserBase y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(WebUserBase x, WebUserBase y, bool treatNullAndEmptyArrayAsEqual,
			Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
				return true;

			if (x == null || y == null)
				return false;

			return (ignoreProperty != null && ignoreProperty("Portal") || x.Portal == y.Portal)
				   && (ignoreProperty != null && ignoreProperty("PortalUserId") || x.PortalUserId == y.PortalUserId)
				   && (ignoreProperty != null && ignoreProperty("Kennung") || x.Kennung == y.Kennung)
				   && (ignoreProperty != null && ignoreProperty("DisplayName") || x.DisplayName == y.DisplayName)
				   && (ignoreProperty != null && ignoreProperty("Initialen") || x.Initialen == y.Initialen)
				   && (ignoreProperty != null && ignoreProperty("RightsBlob") || Vallalia.Common.ArrayHelper.Equals(x.RightsBlob, y.RightsBlob, treatNullAndEmptyArrayAsEqual));
		}

		#endregion Methods
	}
}
