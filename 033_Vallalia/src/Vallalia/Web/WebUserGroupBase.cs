using System;
using System.ComponentModel;
using Vallalia;

namespace Vallalia.Web
{
	/// <summary>
	/// Stored data of a group of web portal users (WebUserGroupBase): its name and the ids of its
	/// members.
	/// </summary>
	[Serializable]
	public class WebUserGroupBase : BaseObject
	{
		#region Fields

		private string _name;
		private long[] _userIds;

		#endregion Fields


		#region Constructors

		public WebUserGroupBase()
		{
		}

		#endregion Constructors


		#region Properties

		public virtual string Name
		{
			get { return _name; }
			set
			{
				if (_name != value)
				{
					_name = value;
					Changed = true;
					OnPropertyChanged("Name");
				}
			}
		}

		/// <summary>
		/// 	Gets or sets the ids of the web users that belong to the group.
		/// </summary>
		public virtual long[] UserIds
		{
			get { return _userIds; }
			set
			{
				// Compared by reference: a new array always counts as a change.
				if (_userIds != value)
				{
					_userIds = value;
					Changed = true;
					OnPropertyChanged("UserIds");
				}
			}
		}

		#endregion Properties


		#region Methods

		public override string ToString()
		{
			return Name ?? string.Empty;
		}

		public static bool BaseObjectEquals(WebUserGroupBase x, WebUserGroupBase y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(WebUserGroupBase x, WebUserGroupBase y, bool treatNullAndEmptyArrayAsEqual,
			Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
				return true;

			if (x == null || y == null)
				return false;

			return (ignoreProperty != null && ignoreProperty("Name") || x.Name == y.Name)
				   && (ignoreProperty != null && ignoreProperty("UserIds") || Vallalia.Common.ArrayHelper.Equals(x.UserIds, y.UserIds, treatNullAndEmptyArrayAsEqual));
		}

		#endregion Methods
	}
}
