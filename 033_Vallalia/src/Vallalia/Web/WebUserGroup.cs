/*
 * Manages the WebUser members of a group in a dictionary keyed by user id. Each membership change
 * rewrites the inherited UserIds as a sorted array through UpdateUserIds, and marks Changed only
 * when the id set differs. The public UserIds setter works only while Initializing, so outside
 * that phase ids come only from member changes. Error and GetColumnError add an empty-group check
 * and a required, trimmed Name to the base validation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Vallalia.DataObjects.Collections;
using Vallalia.DataObjects.ValueTypes;
using Vallalia.ComponentModel;
using System.ComponentModel;
using System.Linq;
using Vallalia.Linq;

namespace Vallalia.Web
{
	[DebuggerDisplay("{Name,nq} - {MemberCount} member")]
    public class WebUserGroup : WebUserGroupBase
    {
        public WebUserGroup()
        {
            // Ids loaded through UserIds during initialization do not fill this dictionary;
            // members come only from SetMembers and AddMember.
            users = new Dictionary<long, WebUser>();
        }
		public override long ErstelltVonFirmaId
		{
			get
			{
				return base.ErstelltVonFirmaId;
			}
			set
			{
				base.ErstelltVonFirmaId = value;
			}
		}
		/// <summary>
		/// Gets a read-only collection of <see cref="WebUser"/>s that are member of the current <see cref="WebUserGroup"/>.
		/// </summary>
		public IReadOnlyCollection<WebUser> Members { get { return users.Values; } }
        /// <summary>
        /// Members returns a live view of this dictionary's values, which is why SetMembers clears
        /// and refills it rather than replacing it.
        /// </summary>
        private readonly Dictionary<long, WebUser> users;

        public void SetMembers(IEnumerable<WebUser> members)
        {
            // A null sequence results in an empty group.
            Dictionary<long, WebUser> newUsers = new Dictionary<long, WebUser>();
            if (members != null)
            {
                foreach (WebUser user in members)
                {
                    // SetMembers rejects Ids below 1, but AddMember rejects only 0. A duplicate Id
                    // makes Dictionary.Add throw before the current members are replaced.
                    if (user.Id < 1L)
                    {
                        throw new ArgumentException("Es dürfen nur bereits gespeicherte Benutzer einer Gruppe hinzugefügt werden.", nameof(members));
                    }
                    newUsers.Add(user.Id, user);
                }
            }
            users.Clear();
            foreach (KeyValuePair<long, WebUser> pair in newUsers)
            {
                users.Add(pair.Key, pair.Value);
            }
            // This is called even when the new set matches the old one; UpdateUserIds then leaves
            // Changed alone.
            UpdateUserIds();
        }

        public bool AddMember(WebUser user)
        {
            if (user == null) throw new ArgumentNullException(nameof(user));
            // Only 0 is rejected here, so negative ids are accepted.
            if (user.Id == 0L)
                throw new ArgumentException("Nur bereits gespeicherte Web-Benutzer können einer Gruppe hinzugefügt werden.");
            // A user already present returns false, with no update and no Changed.
            if (users.ContainsKey(user.Id))
                return false;
            users.Add(user.Id, user);
            UpdateUserIds();
            return true;
        }

        public bool RemoveMember(long userId)
        {
            // An unknown id returns false and leaves UserIds and Changed untouched.
            if (users.Remove(userId))
            {
                UpdateUserIds();
                return true;
            }
            return false;
        }

        public bool Contains(long userId)
        {
            return users.ContainsKey(userId);
        }

        public virtual int MemberCount
        {
            get { return users.Count; }
        }

        private void UpdateUserIds()
        {
            // Members with ids 7, 3 and 5 give [3, 5, 7]. The comparison sorts the base ids, so a
            // stored [5, 3, 7] counts as equal and is kept. A null base value is always replaced,
            // even by an empty array.
            long[] ids = new long[users.Count];
            users.Keys.CopyTo(ids, 0);
            Array.Sort(ids);
            if (base.UserIds == null || !ids.SequenceEqual(base.UserIds.OrderBy(x => x)))
            {
                base.UserIds = ids;
                Changed = true;
            }
        }

        /// <summary>
        /// All of the user-ids that are member of the current group, legacy backward compatibility.
        /// </summary>
		[Browsable(false)]
		public override long[] UserIds
		{
            get { return base.UserIds; }
			set
			{
				// Outside initialization this throws, so later changes must go through SetMembers,
				// AddMember or RemoveMember.
				if (Initializing)
				{
					base.UserIds = value;
					return;
				}
				throw new InvalidOperationException("Die Benutzer-Ids können nur in der Initialisierungsphase festgelegt werden.");

			}
		}

		public override string Name
		{
			get { return base.Name; }
			// Trimming turns a whitespace-only name into an empty string; null stays null.
			set { base.Name = (value?.Trim()); }
		}


		public override string Error
		{
			get
			{
				StringBuilder message = new StringBuilder();
				// An empty group is reported whatever its name.
				if (users.Count == 0)
				{
					message.AppendLine("Die Gruppe hat keine Mitglieder.");
				}
				// Only Name is checked here. Each message ends with a line break, and a valid
				// group yields an empty string.
				string[] columns = new string[]
				{
					nameof(Name)
				};
				foreach (string column in columns)
				{
					string colMessage = this.GetColumnError(column);
					if (!string.IsNullOrEmpty(colMessage))
					{
						message.AppendLine(colMessage);
					} // end if
				}
				return message.ToString();
			}
		}

		protected override string GetColumnError(String columnName)
        {
            // Because the setter trims, a name of "   " is stored as "" and fails this check;
            // other columns fall through to the base rules.
            if (columnName == nameof(Name) && string.IsNullOrEmpty(Name))
                return "Die Gruppe muss einen eindeutigen Namen haben.";
            return base.GetColumnError(columnName);
        }
	}
}
