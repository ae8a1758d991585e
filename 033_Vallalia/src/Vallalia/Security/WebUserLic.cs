using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.Web;

namespace Vallalia.Security
{
	[Serializable]
	public class WebUserLic : BaseObject
	{
		#region Fields

		private WebUserBase _user;

		private string _lizenz;

		private bool _userLoaded;

		private long _userId;

		#endregion Fields


		#region Constructors

		public WebUserLic()
		{
		}

		#endregion Constructors


		#region Properties

		/// <summary>
		/// 	Gets or sets the value of the WebUser
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		[DefaultValue(null)]
		public virtual WebUserBase User
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _user; }
			set
			{
				if (!ReferenceEquals(_user, value))
				{
					_user = value;

					// Set changed flag
					Changed = true;

					// Keep the internal Id property in sync
					UserId = value != null ? value.Id : 0;

					// Raise change event
					OnPropertyChanged("User");
				}
			}
		}


		/// <summary>
		/// 	Gets or sets the value of the Lizenz
		/// </summary>
		public virtual string Lizenz
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _lizenz; }
			set
			{
				if (_lizenz != value)
				{
					_lizenz = value;

					// Set changed flag
					Changed = true;

					// Raise change event
					OnPropertyChanged("Lizenz");
				}
			}
		}

		/// <summary>
		/// Gibt an, ob der Benutzer geladen wurde.
		/// </summary>
		[Browsable(false)]
		public bool UserLoaded
		{
			get { return _userLoaded; }
			set { _userLoaded = value; }
		}

		#endregion Properties

		#region Methods

        public virtual long UserId
        {
            get
            {
                if (this.User == null)
                {
                    return _userId;
                }

                return this.User.Id;
            }

            set
            {
                if (_userId == value)
                {
                    return;
                }

                _userId = value;
                OnPropertyChanged(nameof(UserId));
                Changed = true;

                if (_user != null && _user.Id != value)
                {
                    User = null;
                    _userLoaded = false;
                    _userId = value;
                    OnPropertyChanged(nameof(UserId));
                }
            }
        }


        /// <summary>
        /// Internal method that allows to manipulate fields belonging to the User without causing any change events to be raised.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="raisePropertyChanged">if set to <c>true</c> raise property changed event.</param>
        protected internal void SetUser(WebUserBase value, bool raisePropertyChanged)
        {
            this._user = value;
            if (value == null)
            {
                _userId = 0;
            }
            else
            {
                _userId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged(nameof(User));
            }
        }

        #endregion Methods

        #region Static methods

        /// <summary>
        /// 	Checks if two instances of the class are equal to each other, basically the equivalent of <see cref = "System.Object.Equals(object,object)" /> .
        /// </summary>
        /// <param name = "x">The first object.</param>
        /// <param name = "y">The second object.</param>
        /// <returns>True if both instances are equal, otherwise false.</returns>
        public static bool BaseObjectEquals(WebUserLic x, WebUserLic y)
		{
			return BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual: true, ignoreProperty: null);
		}

		/// <summary>
		/// Checks if two instances of the class are equal to each other, basically the equivalent of <see cref="System.Object.Equals(object,object)"/>.
		/// </summary>
		/// <param name="x">The first object.</param>
		/// <param name="y">The second object.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">if set to <c>true</c> a <see langword="null"/> value and an empty array are treated as equal arguments.</param>
		/// <param name="ignoreProperty">If provided, the predicate is applied to each property. If the predicate evaluates to true the property is ignored and not part of the equality check.</param>
		/// <returns>True if both instances are equal, otherwise false.</returns>
		public static bool BaseObjectEquals(WebUserLic x, WebUserLic y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Reference type equality check
			if (ReferenceEquals(x, y))
			{
				return true;
			}

			// Null check
			if (((object)x == null) || ((object)y == null))
			{
				return false;
			}

			return

				((ignoreProperty != null && ignoreProperty("UserId")) || (x.UserId == y.UserId)) &&

				// Lizenz compare (case sensitive string)
				((ignoreProperty != null && ignoreProperty("Lizenz")) || (x.Lizenz == y.Lizenz));
		}

		#endregion Static methods
	}
}
