/*
 * Models the accounts of a COM-based user manager as editable objects: groups with cached member
 * lists, individual users with a password check, and privileges scoped to a Mandant. UserManager
 * wraps one COM instance created for a given drive. It pings that instance before most operations
 * and recreates it when the connection has dropped. It passes COM errors through ExceptionHelper
 * so callers see AccessDeniedException or UserManagerException. Group and AspUser take a snapshot
 * in BeginEdit that CancelEdit restores from. Group raises IdChanged when UserManager.CreateGroup
 * assigns the id returned by COM.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using Vallalia.Security;
using Vallalia.Security.Interop;
using Microsoft.Win32;

namespace Vallalia.Security {
    [Serializable]
    public sealed class Group : Account, IEditableObject {
        /// <summary>
        /// Fixed at construction; the EntityType setter throws rather than changing it.
        /// </summary>
        private AccountTypes entityType;
        /// <summary>
        /// Members keyed by user Id, which keeps AddMember from adding the same user twice.
        /// </summary>
        private Dictionary<int, Sachbearbeiter> members;
        private readonly bool builtIn;
        private readonly bool isAdminGroup;
        private readonly bool isSBGroup;
        [NonSerialized]
        private ReadOnlyCollection<Sachbearbeiter> roMembers;
        [NonSerialized]
        private Group origCopy;
        [NonSerialized]
        private EventHandler idChanged;

        public Group () {
            // A new custom group starts with Id unset until UserManager.CreateGroup(Group) writes
            // the id returned by COM.
            members = new Dictionary<int, Sachbearbeiter>();
            entityType = AccountTypes.CustomGroup;
        }

        internal Group (Interop.Group group) {
            Id = group.ID;
            Name = group.GroupName;
            if (group.BuiltIn) {
                entityType = AccountTypes.BuiltInGroup;
                builtIn = true;
            } else {
                entityType = AccountTypes.CustomGroup;
            }
            // Group id 1 is flagged as the admin group and id 3 as the Sachbearbeiter group.
            // UserManager.IsMemberOf also treats id 3 as containing every user.
            switch (group.ID) {
                case 1:
                    isAdminGroup = true;
                    break;
                case 3:
                    isSBGroup = true;
                    break;
            }
            // Privileges come from the COM group; the member dictionary starts empty and is not
            // loaded here.
            SetPrivileges(group.GetPrivilegies());
            members = new Dictionary<int, Sachbearbeiter>();
        }

        internal event EventHandler IdChanged {
            add { idChanged += value; }
            remove { idChanged -= value; }
        }

        private void OnIdChanged () {
            if (idChanged != null) { idChanged(this, EventArgs.Empty); }
        }

        public override AccountTypes EntityType {
            get { return entityType; }
            internal set { throw new InvalidOperationException(); }
        }

        public override int Id {
            get { return base.Id; }
            // Raises IdChanged only on an actual change, so assigning the same id again notifies
            // no one.
            internal set {
                if (base.Id != value) {
                    base.Id = value;
                    OnIdChanged();
                }
            }
        }

        public ReadOnlyCollection<Sachbearbeiter> Members {
            get {
                if (roMembers == null) {
                    // Copies the values so the cached list is independent of later dictionary
                    // changes, then sorts it with AccountComparer<Sachbearbeiter>.ByName.
                    List<Sachbearbeiter> result = new List<Sachbearbeiter>(members.Values);
                    result.Sort(AccountComparer<Sachbearbeiter>.ByName);
                    roMembers = result.AsReadOnly();
                }
                return roMembers;
            }
        }

        public bool BuiltIn {
            get { return builtIn; }
        }

        public bool IsSachbearbeiterGroup {
            get { return isSBGroup; }
        }

        public bool IsAdminGroup {
            get { return isAdminGroup; }
        }

        internal override RightFlags GetPrivilege (PrivilegeKey key) {
            // The admin group answers Allowed for every key, regardless of what its own privilege
            // table holds.
            if (isAdminGroup) { return RightFlags.Allowed; }// No need to check the privileges.
            return base.GetPrivilege(key);
        }

        internal override bool IsGroup {
            get { return true; }
        }

        [Obsolete("GroupCollection verwenden.")]
        internal void AddMember (Sachbearbeiter user) {
            if (!members.ContainsKey(user.Id)) {
                members.Add(user.Id, user);
                // Dropping the cache before raising PropertyChanged ensures listeners that read
                // Members get the new list.
                roMembers = null;
                OnPropertyChanged("Members");
            }
        }

        [Obsolete("GroupCollection verwenden.")]
        internal bool RemoveMember (int userId) {
            if (members.Remove(userId)) {
                roMembers = null;
                OnPropertyChanged("Members");
                return true;
            }
            return false;
        }

        internal bool ContainsMember (int userId) {
            return members.ContainsKey(userId);
        }

        /// <summary>
        /// Builds an array in dictionary enumeration order, so the id order is not sorted. An empty
        /// group yields a zero-length array, which SaveGroupMembers passes on to COM.
        /// </summary>
        internal int[] GetMemberIDs () {
            int[] result = new int[members.Count];
            int index = 0;
            foreach (Sachbearbeiter user in members.Values) {
                result[index++] = user.Id;
            }
            return result;
        }

        protected override string Error {
            get { return String.Empty; }
        }

        /// <summary>
        /// Only "Name" is validated, and only for null or empty; every other column reports no
        /// error.
        /// </summary>
        protected override string ColumnError (string columnName) {
            switch (columnName) {
                case "Name":
                    if (String.IsNullOrEmpty(Name)) {
                        return "Bitte einen Namen eingeben.";
                    }
                    break;
            }
            return String.Empty;
        }

        void IEditableObject.BeginEdit () {
            if (this.origCopy == null) {
                // MemberwiseClone would share the members dictionary, so the snapshot gets its own
                // copy. Without it, edits after BeginEdit would change the snapshot too.
                Group origCopy = (Group)MemberwiseClone();
                origCopy.members = new Dictionary<int, Sachbearbeiter>(this.members);
                origCopy.roMembers = null;
                this.origCopy = origCopy;
            }
        }

        void IEditableObject.CancelEdit () {
            if (origCopy != null) {
                // Clears the current dictionary and replaces it with a copy of the snapshot's, so
                // the snapshot itself stays intact for repeated cancels.
                this.members.Clear();
                this.members = new Dictionary<int, Sachbearbeiter>(origCopy.members);
                this.roMembers = null;
                this.Name = origCopy.Name;
                // An empty property name signals that all properties may have changed.
                OnPropertyChanged(String.Empty);
            }
        }

        void IEditableObject.EndEdit () {
            this.origCopy = null;
        }
    }

    public class AccessDeniedException : ApplicationException {
        public AccessDeniedException (string message)
            : base(message) { }
    }

    internal static class ExceptionHelper {
        private const int VBObjectError = unchecked((int)0x80040000);

        /// <summary>
        /// Returns a replacement exception for the caller to throw. Listed COM codes map to
        /// AccessDeniedException or UserManagerException without an inner exception. Any other
        /// COMException becomes a UserManagerException wrapping the original. SecurityException
        /// becomes AccessDeniedException. Every other exception is returned as it is.
        /// </summary>
        internal static Exception TranslateException (Exception ex) {
            COMException exception = ex as COMException;
            if (exception != null) {
                switch(exception.ErrorCode) {
                    case -2147221404:
                    case -2147221403:
                        return new AccessDeniedException(ex.Message);
                    case 5:
                        return new UserManagerException(ex.Message);
                    case 70:  // Permission denied
                        return new AccessDeniedException(ex.Message);
                    case 17:
                    case 425:
                        return new UserManagerException(ex.Message);
                }
                return new UserManagerException(ex.Message, ex);
            }
            if (ex is SecurityException) {
                return new AccessDeniedException(ex.Message);
            }
            return ex;
        }
    }


    public class UserManager : IDisposable {
        /// <summary>
        /// Kept so InitializeComInstance can recreate the COM object for the same drive after a
        /// disconnect.
        /// </summary>
        private readonly string laufwerk;

        private Interop.UserManager userManager;

        public UserManager (string laufwerk) {
            if (String.IsNullOrEmpty(laufwerk)) {
                throw new ArgumentException("Kein Laufwerk angegeben.");
            }
            this.laufwerk = laufwerk;
            // COM creation errors reach the caller already translated by ExceptionHelper.
            InitializeComInstance();
        }

        [Flags]
        [Serializable]
        public enum LogLevels { None = 0, Error = 1, Warning = 2, Information = 4, All = 7 }
        [Flags]
        [Serializable]
        public enum LogModes { Disabled = 0, ToFile = 1, ToEventLog = 2, Both = 3 }

        public LogModes LogMode {
            get {
                CheckState();
                return (LogModes)userManager.LogMode;
            }
            set {
                CheckState();
                userManager.LogMode = (int)value;
            }
        }

        public LogLevels LogLevel {
            get {
                CheckState();
                return (LogLevels)userManager.LogLevel;
            }
            set {
                CheckState();
                userManager.LogLevel = (int)value;
            }
        }

        public Accounts GetAccounts () {
            CheckState();
            // Fetches groups and Sachbearbeiter from COM in two calls and hands both to Accounts.
            return new Accounts(userManager.GetGroups(), userManager.GetSachbearbeiter());
        }

        public int CreateGroup (string groupName) {
            // The name is checked before CheckState, so invalid input never pings or reconnects.
            if (String.IsNullOrEmpty(groupName)) {
                throw new ArgumentException("Eine Gruppe muss einen Namen haben.");
            }
            CheckState();
            try {
                return userManager.CreateGroup(groupName).ID;
            } catch (Exception ex) {
                throw ExceptionHelper.TranslateException(ex);
            }
        }

        public void CreateGroup (Group group) {
            if (group == null) {
                throw new ArgumentNullException("group");
            }
            CheckState();
            try {
                // Assigning Id fires IdChanged on the group when the new id differs from the old
                // one.
                group.Id = userManager.CreateGroup(group.Name).ID;
            } catch (Exception ex) {
                throw ExceptionHelper.TranslateException(ex);
            }
        }

        public void RenameGroup (int groupId, string newName) {
            CheckState();
            try {
                userManager.RenameGroup(groupId, newName);
            } catch (Exception ex) {
                throw ExceptionHelper.TranslateException(ex);
            }
        }

        public void SaveGroupMembers (Group group) {
            if (group == null) {
                throw new ArgumentNullException("group");
            }
            CheckState();
            try {
                int[] userIds = group.GetMemberIDs();
                // Replaces the stored membership with the group's current in-memory member ids.
                // The array is passed by ref as the COM method requires.
                userManager.SetMembers(group.Id, ref userIds);
            } catch (Exception ex) {
                throw ExceptionHelper.TranslateException(ex);
            }
        }

        public void AddToGroup (int userId, int groupId) {
            CheckState();
            try {
                userManager.AddToGroup(userId, groupId);
            } catch (Exception ex) {
                throw ExceptionHelper.TranslateException(ex);
            }
        }

        public bool IsMemberOf (int userId, int groupId) {
            CheckState();
            // Group 3 is answered locally as containing every user, without a COM call.
            if (groupId == 3) {
                return true;
            } else {
                return userManager.get_IsMemberOf(userId, groupId);
            }
        }

        public void DeleteGroup (int groupId) {
            try {
                userManager.DeleteGroup(groupId);
            } catch (Exception ex) {
                throw ExceptionHelper.TranslateException(ex);
            }
        }

        public void CreateUser (int sbNummer) {
            CheckState();
            try {
                userManager.CreateUser(sbNummer);
            } catch (Exception ex) {
                throw ExceptionHelper.TranslateException(ex);
            }
        }

        public void DeleteUser (int userId) {
            try {
                userManager.DeleteUser(userId);
            } catch (Exception ex) {
                throw ExceptionHelper.TranslateException(ex);
            }
        }

        public void InitializeUserDb () {
            CheckState();
            try {
                userManager.InitializeUserDb();
            } catch (Exception ex) {
                throw ExceptionHelper.TranslateException(ex);
            }
        }

        public void SaveAccountPrivileges (Account account) {
            if (account == null) {
                throw new ArgumentNullException("account");
            }
            CheckState();
            // Tells COM whether account.Id refers to a group or a user.
            bool groupSelected = account.IsGroup;
            // Flattens the privilege dictionary into one PrivilegeValue per entry. For example, an
            // account with two entries produces a two-element array, each holding its Bereich,
            // Mandant, right id and mask.
            Interop.PrivilegeValue[] privileges = new Interop.PrivilegeValue[account.Privileges.Count];
            int index = 0;
            foreach (KeyValuePair<PrivilegeKey, RightFlags> item in account.Privileges) {
                Interop.PrivilegeValue priv = new Interop.PrivilegeValue();
                priv.BereichNr = item.Key.Bereich;
                priv.MandNummer = item.Key.Mandant;
                priv.RightID = (int)item.Key.Id;
                priv.Mask = item.Value;
                privileges[index++] = priv;
            }
            try {
                userManager.SetPrivileges(account.Id, groupSelected, ref privileges);
            } catch (Exception ex) {
                throw ExceptionHelper.TranslateException(ex);
            }
        }

        public bool ShowChangePasswordDialog (IWin32Window owner, Account account, bool adminMode) {
            if (account == null) {
                throw new ArgumentNullException("account");
            }
            // Groups are rejected before any form is created.
            if (account.IsGroup) {
                throw new ArgumentException("Benutzergruppen haben keine Kennwörter.", "account");
            }
            // The form receives this manager; the using block disposes it after the dialog closes,
            // and only DialogResult.OK counts as success.
            using (ChangePasswordForm form = new ChangePasswordForm(this, account, adminMode)) {
                return form.ShowDialog(owner) == DialogResult.OK;
            }
        }

        internal Sachbearbeiter GetUser (int userId) {
            // Scans every Sachbearbeiter from COM linearly and returns null when no Nummer matches
            // userId.
            foreach (Interop.Sachbearbeiter sbObj in userManager.GetSachbearbeiter()) {
                if (sbObj.Nummer == userId) {
                    return new Sachbearbeiter(sbObj);
                }
            }
            return null;
        }

        internal void ChangeUserPassword (int userId, string oldPassword, string newPassword) {
            CheckState();
            userManager.ChangePassword(userId, oldPassword, newPassword);
        }

        internal void SetUserPassword (int userId, string newPassword) {
            CheckState();
            userManager.SetPassword(userId, newPassword);
        }
        
        /// <summary>
        /// Runs before most operations. It throws ObjectDisposedException once the instance is
        /// gone. It pings the COM object and recreates it for the two disconnect codes. Any other
        /// COM error is rethrown with its original stack.
        /// </summary>
        private void CheckState () {
            if (userManager == null) {
                throw new ObjectDisposedException("UserManager");
            }
            try {
                userManager.Ping();
            } catch (COMException ex) {
                switch (ex.ErrorCode) {
                    case unchecked((int)0x80010108): // The object invoked has disconnected from its clients
                    case unchecked((int)0x800706BA): // The RPC server is unavailable
                        InitializeComInstance();
                        break;
                    default:
                        throw;
                }
            }
        }

        /// <summary>
        /// Releases any previous instance first so that a reconnect does not keep the dead object
        /// alive.
        /// </summary>
        private void InitializeComInstance () {
            if (userManager != null) {
                Marshal.ReleaseComObject(userManager);
                userManager = null;
            }
            try {
                userManager = new UserManagerClass();
                userManager.Initialize(laufwerk);
            } catch (Exception ex) {
                // On failure the field is left null, so any later call that goes through
                // CheckState throws ObjectDisposedException until a new UserManager is created.
                if (userManager != null) {
                    Marshal.ReleaseComObject(userManager);
                    userManager = null;
                }
                throw ExceptionHelper.TranslateException(ex);
            }
        }

        public void Dispose () {
            // The null check makes repeated Dispose calls harmless.
            if (userManager != null) {
                Marshal.ReleaseComObject(userManager);
                userManager = null;
            }
        }
    }

    public sealed class MandantPrivilege : Privilege {
        /// <summary>
        /// The private constructor means the static instances below are the only MandantPrivilege
        /// objects.
        /// </summary>
        private MandantPrivilege (Privilege parent, PrivilegeIDs id, string bezeichnung, string beschreibung)
            : base(parent, id, bezeichnung, beschreibung) { }

        internal override bool SupportsBereichNr {
            get { return false; }
        }

        internal override bool SupportsMandantNr {
            get { return true; }
        }

        /// <summary>
        /// Static fields initialize in textual order. MandantAccess must stay above the privileges
        /// that name it as parent, and All must stay below all three, or they would capture null.
        /// </summary>
        public static readonly MandantPrivilege MandantAccess = new MandantPrivilege(null,
            PrivilegeIDs.MandantAccess, "Mandantenzugriff",
            "Gibt an, ob ein Benutzer mit einem Mandanten überhaupt arbeiten darf. Löst das Mandantenpasswort ab."
        );
        /// <summary>
        /// Children of MandantAccess, linked through the parent argument.
        /// </summary>
        public static readonly MandantPrivilege FibuAuswertungen = new MandantPrivilege(MandantAccess,
            PrivilegeIDs.FibuAuswertungen, "Fibu-Auswertungen",
            "Gibt an, ob ein Benutzer die Fibu-Auswertungen öffnen darf."
        );
        public static readonly MandantPrivilege BilanzAuswertungen = new MandantPrivilege(MandantAccess,
            PrivilegeIDs.BilanzAuswertungen, "Bilanz-Auswertungen",
            "Gibt an, ob ein Benutzer die Bilanz-Auswertungen öffnen darf."
        );

        public static readonly MandantPrivilege[] All = new MandantPrivilege[] {
            MandantAccess, FibuAuswertungen, BilanzAuswertungen
        };
    }

    [Serializable]
    public sealed class AspUser : Account, IEditableObject {
        private AccountTypes entityType;
        private bool hasPassword;
        private bool ausgetreten;

        [NonSerialized]
        private AspUser origCopy;

        private AspUser () { }

        internal AspUser (Interop.Sachbearbeiter sachbearbeiter) {
            Id = sachbearbeiter.Nummer;
            Name = sachbearbeiter.Name;
            // IsUser selects User, which is what makes HasAccount true; otherwise the entry is a
            // plain Sachbearbeiter.
            if (sachbearbeiter.IsUser) {
                entityType = AccountTypes.User;
            } else {
                entityType = AccountTypes.Sachbearbeiter;
            }
            hasPassword = sachbearbeiter.HasPassword;
            ausgetreten = sachbearbeiter.Ausgetreten;
            SetPrivileges(sachbearbeiter.GetPrivilegies());
        }

        public bool HasAccount {
            get { return entityType == AccountTypes.User; }
        }

        public override AccountTypes EntityType {
            get { return entityType; }
            internal set {
                if (entityType != value) {
                    entityType = value;
                    OnPropertyChanged("EntityType");
                }
            }
        }

        protected override string Error {
            get {
                // Only accounts of type User need a password; a User without one reports a
                // message, while Sachbearbeiter entries never report an error.
                if (HasAccount) {
                    if (hasPassword) {
                        return String.Empty;
                    }
                    return "Benutzer hat kein Kennwort";
                }
                return String.Empty;
            }
        }

        protected override string ColumnError (string columnName) {
            switch (columnName) {
                case "Name":
                    // The missing-password message is attached to the Name column so that a bound
                    // grid shows it there.
                    return Error;
                default:
                    return String.Empty;
            }
        }

        internal override bool IsGroup {
            get { return false; }
        }

        void IEditableObject.BeginEdit () {
            if (origCopy == null) {
                // A shallow clone is enough for the fields that CancelEdit restores.
                origCopy = (AspUser)MemberwiseClone();
            }
        }

        /// <summary>
        /// The account type and the name are rolled back, and the snapshot is dropped.
        /// </summary>
        void IEditableObject.CancelEdit () {
            if (origCopy != null) {
                // Goes through the EntityType setter, so PropertyChanged fires only when the type
                // actually differs.
                EntityType = origCopy.EntityType;
                Name = origCopy.Name;
                origCopy = null;
            }
        }

        void IEditableObject.EndEdit () {
            origCopy = null;
        }
    }

    internal static class VallaliaConfig {
        internal const string GeneralKeyName = @"Software\vallalia\Allgemein";

        internal static string ZentralesLaufwerk {
            get {
                // Opens the current user's key read-only; the using block closes it.
                using (RegistryKey localKey = Registry.CurrentUser.OpenSubKey(GeneralKeyName, false)) {
                    if (localKey != null) {
                        // Returns null when the key or the value is missing, or when the value is
                        // not a string.
                        return localKey.GetValue("ZentralesLaufwerk") as string;
                    }
                }
                return null;
            }
        }
    }

    [Serializable]
    public enum AccountTypes {
        /// <summary>Gibt nicht genügend Informationen über den Typ an.</summary>
        None = 0,
        /// <summary>Gibt an, ein Konto für einen Sachbearbeiter ist.</summary>
        Sachbearbeiter = 1,
        /// <summary>Gibt an, ein Konto für einen Benutzer ist. Ein Sachbearbeiter.</summary>
        User = 2,
        /// <summary>Gibt an, dass ein Konto für eine eingebaute Benutzergruppe ist.</summary>
        BuiltInGroup = 3,
        /// <summary>Gibt an, dass ein Konto von einem Administrator erstellt wurde.</summary>
        CustomGroup = 4,
        /// <summary>
        /// The AspUser constructor never assigns this value; it sets either User or Sachbearbeiter.
        /// </summary>
        AspUser = 10
    }
}
