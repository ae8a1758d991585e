/*
 * Lets an administrator decide which user groups and accounts may read or edit a ZIS group and all
 * its subgroups. The form draws the group tree in zisGrid and hands loading and saving to the
 * nested ViewModel, which runs on a worker thread and reports status text through an IProgress
 * that updates statusPanel. The loaded ZisGroupUserList holds one ZisGroupUser per account, each
 * with one ZisGroupPermission per group in the tree. Selecting a tree row points every user at
 * that group's permission, so the user grid's checkboxes edit it. Edits stay in memory until Save
 * writes them in one transaction.
 */
using Vallalia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Interop;
using Vallalia.Properties;
using Vallalia.Security;
using Vallalia.Web;
using BindingSource = System.Windows.Forms.BindingSource;
using UserAccounts = Vallalia.Security.UserAccounts;

namespace DrariRia.Design {
	/// <summary>
	/// Dialog zum Festlegen, welche Benutzer und Gruppen eine ZIS-Gruppe und ihre Untergruppen
	/// lesen oder ändern dürfen. Die Änderungen werden erst beim Speichern übernommen.
	/// </summary>
	internal sealed partial class KundeninfoBerechtigungDialog : PositionedForm {
		/// <summary>
		/// Holds the loaded accounts, the Protected flag and the per-group permissions that the
		/// grid edits.
		/// </summary>
		private readonly ViewModel _viewModel;
		/// <summary>
		/// Created only once a user list exists, so the search handler checks it for null.
		/// </summary>
		private EntityFilter _entityFilter;
		/// <summary>
		/// Stays null when VallaliaMenueWrapper.ASPMandantNummer is 1 or more; saving then skips
		/// the login check and the credential cache.
		/// </summary>
		private readonly UserAgent _agent;

		public KundeninfoBerechtigungDialog(string laufwerk, KundeninfoGruppe group) {
			this.InitializeComponent();
			this.Font = SystemFonts.MessageBoxFont;
			this.Icon = Resources.SecurityLock;
			if (VallaliaMenueWrapper.ASPMandantNummer < 1) {
				this._agent = UserAgent.GetAgent(laufwerk);
			}
			this.InitUsersGrid();

			// Progress<T> captures the UI synchronization context here, so reports from the
			// ViewModel's Task.Run work reach ReportProgress on the UI thread.
			var progress = new Progress<string>(this.ReportProgress);
			this._viewModel = new ViewModel(laufwerk, progress, group);
			this.Text += ": " + this._viewModel.Group.FullName;
		}

		/// <summary>
		/// The tree must be drawn before loading, because LoadCurrentSelectedPermissions reads the
		/// selected zisGrid row.
		/// </summary>
		protected override void OnShown(EventArgs e) {
			base.OnShown(e);
			this.DrawGroups();
			this.LoadCurrentSelectedPermissions();
		}

		/// <summary>
		/// Declared async void as a fire-and-forget UI call. A load failure is shown and the method
		/// then goes on with whatever UserList holds, possibly null.
		/// </summary>
		private async void LoadCurrentSelectedPermissions() {
			var group = this.SelectedGroup;
			if (group != null) {
				try {
					await this._viewModel.LoadPermissionsAsync(group);
				} catch (Exception x) {
					ExceptionHandler.Show(this, x);
				}

				if (_viewModel.UserList != null) {
					// Starts with the permissions of the dialog's main group, not of the selected
					// row.
					this._viewModel.UserList.SetGroupId(this._viewModel.Group.Id);
					this.permissionBindingSource.DataSource = this._viewModel.UserList;

					this._entityFilter = new EntityFilter(this._viewModel.UserList) { SearchText = userSearchPanel.Text };
					this._entityFilter.Apply();

					this.protectedCheckBox.Enabled = this._viewModel.AllowEditing;
					this.protectedCheckBox.Checked = this._viewModel.Protected;
				} else {
					this.permissionBindingSource.DataSource = typeof(ZisGroupUser);
				}

				// The final state: the search panel and checkbox follow AllowEditing, while the
				// grid can be edited only when editing is allowed and access is restricted.
				this.userSearchPanel.Enabled = this.userGrid.AllowEditing =
					this.protectedCheckBox.Enabled = _viewModel.AllowEditing;
				this.userGrid.AllowEditing = this._viewModel.AllowEditing && this._viewModel.Protected;
			}
		}

		public KundeninfoGruppe SelectedGroup {
			get {
				// The fixed header row carries no UserData, so the as cast yields null for it.
				if (this.zisGrid.Row >= 0) {
					return this.zisGrid.Rows[zisGrid.Row].UserData as KundeninfoGruppe;
				}
				return null;
			}
		}

		private void ReportProgress(string statusMsg) {
			// An empty or null message, such as the one sent when loading ends, hides the status
			// panel.
			this.statusPanel.Visible = !string.IsNullOrEmpty(statusMsg);
			this.statusLabel.Text = statusMsg;
		}

		private void DrawGroups() {
			// Trims the grid back to its fixed rows with redraw off, so the tree is rebuilt in one
			// repaint.
			this.zisGrid.Redraw = false;
			this.zisGrid.Rows.Count = zisGrid.Rows.Fixed;
			this.DrawGroup(this._viewModel.Group, 0);
			this.zisGrid.Redraw = true;
		}

		/// <summary>
		/// Adds one tree node per group in depth-first order, with level as the indent. A deleted
		/// group is skipped along with its whole subtree.
		/// </summary>
		private void DrawGroup(KundeninfoGruppe gruppe, int level) {
			if (gruppe == null || gruppe.Geloescht) return;

			Row gruppeRow = this.zisGrid.Rows.Add();
			gruppeRow.Style = this.zisGrid.Styles["GroupStyle"];
			gruppeRow.IsNode = true;
			gruppeRow.Node.Level = level;
			gruppeRow.Node.Collapsed = false;
			gruppeRow[0] = gruppe.Bezeichnung;
			gruppeRow.UserData = gruppe;

			if (gruppe.Childs.Count > 0) {
				foreach (KundeninfoGruppe childGruppe in gruppe.Childs) {
					this.DrawGroup(childGruppe, level + 1);
				}
			}
		}

		/// <summary>
		/// Accounts with Nummer 0 show an empty number cell through the DataMap. Account types
		/// without an ImageMap entry, such as BuiltInGroup, get no icon.
		/// </summary>
		private void InitUsersGrid() {
			this.userGrid.Rows[0].AllowMerging = true;
			this.userGrid.Cols[0].ImageMap = new Dictionary<AccountType, Bitmap> {
				{AccountType.Sachbearbeiter, Resources.user},
				{AccountType.AspUser, Resources.ASPMandant},
				{AccountType.WebUser, Resources.WebUser},
				{AccountType.CustomGroup, Resources.CustomGroup},
				{AccountType.DisabledSachbearbeiter, Resources.DisabledUser},
			};

			Column column = this.userGrid.Cols["Nummer"];
			column.DataMap = new Dictionary<long, string>() { { 0, string.Empty } };
			column.DataType = typeof(long);
			column.TextAlign = TextAlignEnum.RightCenter;
		}

		/// <summary>
		/// Reset and ItemAdded rebuild rows, so group rows get the UserGroup style again after each
		/// rebind or SetGroupId.
		/// </summary>
		private void userGrid_AfterDataRefresh(object sender, ListChangedEventArgs e) {
			switch (e.ListChangedType) {
				case ListChangedType.Reset:
				case ListChangedType.ItemAdded:
					CellStyle style = this.userGrid.Styles["UserGroup"];
					foreach (Row row in this.userGrid.Rows) {
						var permissionRow = row.DataSource as ZisGroupUser;
						if (permissionRow != null) {
							switch (permissionRow.AccountType) {
								case AccountType.BuiltInGroup:
								case AccountType.CustomGroup:
									row.Style = style;
									break;
							}
						}
					}
					this.userGrid.AutoSizeCols("TypeName", "Name", 2);
					break;
			}
		}

		/// <summary>
		/// Typing a letter or digit in the grid moves focus to the search box and replaces its text
		/// with that one character, caret at the end.
		/// </summary>
		private void userGrid_KeyPress(object sender, KeyPressEventArgs e) {
			if (Char.IsLetterOrDigit(e.KeyChar)) {
				e.Handled = true;
				this.userSearchPanel.Focus();
				this.userSearchPanel.Text = e.KeyChar.ToString();
				this.userSearchPanel.SelectionStart = userSearchPanel.TextLength;
			}
		}

		/// <summary>
		/// Switches every user's SelectedGroupPermission to the clicked group and raises a list
		/// reset, so the checkboxes show that group's rights.
		/// </summary>
		private void zisGrid_AfterSelChange(object sender, RangeEventArgs e) {
			var zisGroup = this.SelectedGroup;
			if (zisGroup != null && _viewModel.UserList != null) {
				_viewModel.UserList.SetGroupId(zisGroup.Id);
			}
		}

		/// <summary>
		/// On failure the exception is shown and the dialog stays open. DialogResult is set only
		/// after a successful save.
		/// </summary>
		private async void saveButton_Click(object sender, EventArgs e) {
			try {
				if (this._agent != null && !this._agent.EnsureLoggedIn(this)) {
					return;
				}

				await this._viewModel.SaveAsync();
				this._agent?.ClearCredentialCache();
				this.DialogResult = DialogResult.OK;
			} catch (Exception x) {
				ExceptionHandler.Show(this, x);
			}
		}

		/// <summary>
		/// Does nothing before the first load has built the filter.
		/// </summary>
		private void userSearchPanel_DoSearch(object sender, EventArgs e) {
			if (_entityFilter != null) {
				_entityFilter.SearchText = userSearchPanel.Text;
				_entityFilter.Apply();
			}
		}

		/// <summary>
		/// Only changes the in-memory flag. Save turns it into Denied or None entries on the
		/// "Jeder" group.
		/// </summary>
		private void protectedCheckBox_CheckedChanged(object sender, EventArgs e) {
			this._viewModel.Protected = this.protectedCheckBox.Checked;
			this.userGrid.AllowEditing = _viewModel.AllowEditing && _viewModel.Protected;
		}

		/// <summary>
		/// Runs all database work. LoadPermissions must finish before Save, because Save reads
		/// _accounts and UserList.
		/// </summary>
		internal class ViewModel {
			private readonly string _laufwerk;
			private readonly IProgress<string> _progress;
			private UserAccounts _accounts;
			private IAccount _account;

			internal ViewModel(string laufwerk, IProgress<string> progress, KundeninfoGruppe group) {
				this._laufwerk = laufwerk ?? throw new ArgumentNullException(nameof(laufwerk));
				this._progress = progress;
				this.Group = group;
			}

			internal KundeninfoGruppe Group { get; }

			internal ZisGroupUserList UserList { get; private set; }

			/// <summary>
			/// False until LoadPermissions has set _account. True for a super admin or an admin of
			/// the firm that created the main group.
			/// </summary>
			public bool AllowEditing => (this._account?.IsSuperAdmin ?? false)
			                            || (this._account?.IsAdminOfFirma(this.Group.ErstelltVonFirmaId) ?? false);

			public bool Protected { get; set; }

			internal async Task LoadPermissionsAsync(KundeninfoGruppe group) {
				await Task.Run(() => { this.LoadPermissions(group); });
			}

			/// <summary>
			/// Runs on a worker thread and caches _account and _accounts, so later calls reuse
			/// them. Returns without setting UserList when the user has no Sachbearbeiter.
			/// </summary>
			private void LoadPermissions(KundeninfoGruppe mainGroup) {
				this._progress?.Report("ZIS-Gruppen werden analysiert...");
				var groups = this.GetGroups(mainGroup);

				this._progress?.Report("Benutzerrechte werden geladen...");
				if (this._account == null) {
					this._account = AuthContext.GetAuthenticatedUser(this._laufwerk, true);
				}

				if (this._account?.Sachbearbeiter == null) return;

				if (this._accounts == null) {
					using (var pool = new ManagerPool(this._laufwerk)) {
						this._progress?.Report("Benutzerkonten werden geladen...");
						this._accounts = pool.GetManager<UserManager>().LoadAccounts(true, true, true);
					}
				}

				// Protected ends up true if "Jeder" is denied the read privilege on any group in
				// the tree. The loop stops at the first denial, so an earlier non-denial doesn't
				// reset it.
				foreach (KundeninfoGruppe kig in groups.Values) {
					PrivilegeKey keyWrite = new PrivilegeKey(kig.Id, PrivilegeId.ReadZisGruppenwerte);
					this.Protected = this._accounts.GetBuiltInGroup(BuiltInGroupId.Jeder).GetPrivilege(keyWrite) == AccessState.Denied;
					if (this.Protected) break;
				}

				// List change events stay off while filling and sorting and are turned back on
				// before the list is published.
				var users = new ZisGroupUserList {RaiseListChangedEvents = false};
				var firmen = this._account.GetAllowedFirmen<IFirmaDaten>().ConvertAll(x => x.FirmaId);
				var search = ((Sachbearbeiter)this._account.Sachbearbeiter).Id;
				// Built-in Administratoren and Jeder are never listed. Benutzer and PowerUsers are
				// left out when the user is a super admin or an admin of the active firm, or when
				// the group already has read rights. Other groups stay only if the user is a super
				// admin, belongs to the group, the group has read rights, or it holds a
				// Sachbearbeiter of one of the user's allowed firms.
				foreach (UserGroup group in this._accounts.Groups) {
					bool denied = false;
					List<ZisGroupPermission> permissions = new List<ZisGroupPermission>();
					foreach (var kig in groups.Values) {
						PrivilegeKey keyWrite = new PrivilegeKey(kig.Id, PrivilegeId.ReadZisGruppenwerte);
						PrivilegeKey keyRead = new PrivilegeKey(kig.Id, PrivilegeId.EditZisGruppenwerte);

						switch (group.BuiltInId) {
							case BuiltInGroupId.Administratoren:
							case BuiltInGroupId.Jeder:
								denied = true;
								break;
							case BuiltInGroupId.Benutzer:
							case BuiltInGroupId.PowerUsers:
								if (this._account.IsSuperAdmin
								    || this._account.IsAdminOfActiveFirma
								    || group.Privileges[keyWrite] == AccessState.Granted) {
									denied = true;
								}

								break;
							default:
								if (!this._account.IsSuperAdmin
								    && !group.ContainsSachbearbeiter(search)
								    && group.Privileges[keyWrite] != AccessState.Granted
								    && !group.ContainsSachbearbeiterWithAnyFirma(firmen)) {
									denied = true;
								}

								break;
						}

						// denied is never reset inside the group loop, so the first denial drops
						// the whole account from the list.
						if (denied) break;

						permissions.Add(new ZisGroupPermission(group, kig, group.Privileges[keyWrite] == AccessState.Granted,
							group.Privileges[keyRead] == AccessState.Granted));
					}

					if (!denied) {
						users.Add(group, permissions);
					}
				}

				// Only accounts with a role are listed. Admin Sachbearbeiter are always left out,
				// and disabled ones are dropped unless they can read every group in the tree.
				foreach (IEntity entity in this._accounts.AllAccounts) {
					if (entity.HasRole) {
						bool denied = false;
						List<ZisGroupPermission> permissions = new List<ZisGroupPermission>();
						foreach (var kig in groups.Values) {
							PrivilegeKey keyWrite = new PrivilegeKey(kig.Id, PrivilegeId.ReadZisGruppenwerte);
							PrivilegeKey keyRead = new PrivilegeKey(kig.Id, PrivilegeId.EditZisGruppenwerte);
							bool mayRead = entity.Privileges[keyWrite] == AccessState.Granted;
							if (entity.EntityType == AccountType.DisabledSachbearbeiter && !mayRead) {
								denied = true;
								break;
							}

							if (entity is Sachbearbeiter sb && sb.IsAdmin) {
								denied = true;
								break;
							}

							// An account that stays listed gets a permission row only for groups
							// it may see. Its permission list may end up shorter than the tree, or
							// even empty.
							if (this._account.IsSuperAdmin || mayRead || this.IsAnyFirmaGranted(entity, firmen)) {
								permissions.Add(new ZisGroupPermission(entity, kig, mayRead, entity.Privileges[keyRead] == AccessState.Granted));
							}
						}
						if (!denied) {
							users.Add(entity, permissions);
						}
					}
				}

				users.Sort((x, y) => EntityComparer.ByTypeAndName.Compare(x.Entity, y.Entity));
				users.RaiseListChangedEvents = true;
				_progress?.Report(null);
				this.UserList = users;
			}

			/// <summary>
			/// Collects the main group and all its descendants by Id. A duplicate Id is stored
			/// once, and deleted groups are not filtered here.
			/// </summary>
			private Dictionary<long, KundeninfoGruppe> GetGroups(KundeninfoGruppe mainGroup) {
				Dictionary<long, KundeninfoGruppe> kigs = new Dictionary<long, KundeninfoGruppe>();
				this.GetGroups(mainGroup, ref kigs);
				return kigs;
			}

			private void GetGroups(KundeninfoGruppe group, ref Dictionary<long, KundeninfoGruppe> kigs) {
				if (!kigs.ContainsKey(group.Id)) kigs.Add(group.Id, group);
				foreach (KundeninfoGruppe kig in group.Childs) {
					if (!kigs.ContainsKey(kig.Id)) kigs.Add(kig.Id, kig);
					this.GetGroups(kig, ref kigs);
				}
			}

			/// <summary>
			/// Returns true at the first allowed firm where the account has effective FirmaAccess.
			/// An empty firm list gives false.
			/// </summary>
			private bool IsAnyFirmaGranted(IEntity user, IEnumerable<long> firmen) {
				foreach (var firmaid in firmen) {
					if (this._accounts.GetEffectiveRights(user, GeneralPrivilege.FirmaAccess, firmaid, 0, 0) == AccessState.Granted) {
						return true;
					}
				}
				return false;
			}

			internal async Task SaveAsync() {
				await Task.Run(() => { this.Save(); });
			}

			/// <summary>
			/// All writes share one transaction. Changed flags are reset only after Commit, so
			/// after a failure they stay set and a retry writes the same permissions again.
			/// </summary>
			private void Save() {
				var changedUsers = new List<ZisGroupPermission>();
				using (var dbPool = new ManagerPool(this._laufwerk)) {
					using (var trans = dbPool.StartTransaction()) {
						this._progress?.Report("Berechtigungen setzen für Gruppe \"Jeder\"...");
						var groups = this.GetGroups(this.Group);
						var userGroup = this._accounts.GetBuiltInGroup(BuiltInGroupId.Jeder);
						// A restricted tree denies "Jeder" both privileges on every group.
						// Otherwise the entries go back to None.
						foreach (KundeninfoGruppe kig in groups.Values) {
							((IEntity)userGroup).SetPrivilegeValue(PrivilegeId.ReadZisGruppenwerte,
								0, 0, kig.Id, this.Protected ? AccessState.Denied : AccessState.None);
							((IEntity)userGroup).SetPrivilegeValue(PrivilegeId.EditZisGruppenwerte,
								0, 0, kig.Id, this.Protected ? AccessState.Denied : AccessState.None);
						}

						if (userGroup.Changed) {
							dbPool.GetManager<UserManager>().Save(userGroup);
						}

						this._progress?.Report("Berechtigungen werden gespeichert...");
						foreach (var zisGroupUser in this.UserList) {
							foreach (var zisGroupPermission in zisGroupUser.Permissions) {
								// With no restriction, every explicit grant is removed. Clearing a
								// true flag marks the permission as changed, so it is written as
								// Denied below.
								if (!this.Protected) {
									zisGroupPermission.MayRead = false;
									zisGroupPermission.MayWrite = false;
								}

								if (zisGroupPermission.Changed) {
									// Rights are stored under the creating firm of the main group,
									// with Granted or Denied and never None.
									zisGroupPermission.Entity.SetPrivilegeValue(
										PrivilegeId.ReadZisGruppenwerte, this.Group.ErstelltVonFirmaId, 0, zisGroupPermission.ZisGroup.Id,
										zisGroupPermission.MayRead ? AccessState.Granted : AccessState.Denied);
									zisGroupPermission.Entity.SetPrivilegeValue(
										PrivilegeId.EditZisGruppenwerte, this.Group.ErstelltVonFirmaId, 0, zisGroupPermission.ZisGroup.Id,
										zisGroupPermission.MayWrite ? AccessState.Granted : AccessState.Denied);
									// Each account type has its own manager. An account is written
									// only while its Changed flag is set, after unknown privileges
									// have been removed.
									var changedUserGroup = zisGroupPermission.Entity as UserGroup;
									if (changedUserGroup != null) {
										if (changedUserGroup.Changed) {
											changedUserGroup.Privileges.RemoveUnknown();
											changedUserGroup.Begin();
											changedUsers.Add(zisGroupPermission);
											dbPool.GetManager<UserManager>().Save(changedUserGroup);
										}
									} else {
										var changedWebUser = zisGroupPermission.Entity as WebUser;
										if (changedWebUser != null) {
											if (changedWebUser.Changed) {
												changedWebUser.Privileges.RemoveUnknown();
												changedWebUser.Begin();
												changedUsers.Add(zisGroupPermission);
												dbPool.GetManager<WebUserBaseManager>().UpdateExisting(changedWebUser);
											}
										} else {
											var changedSachbearbeiter = zisGroupPermission.Entity as Sachbearbeiter;
											if (changedSachbearbeiter != null) {
												if (changedSachbearbeiter.Changed) {
													changedSachbearbeiter.Privileges.RemoveUnknown();
													changedSachbearbeiter.Begin();
													changedUsers.Add(zisGroupPermission);
													dbPool.GetManager<SachbearbeiterManager>().UpdateExisting(changedSachbearbeiter);
												}
											} else {
												if (zisGroupPermission.Entity is ASPUser changedAspUser && changedAspUser.Changed) {
													changedAspUser.Privileges.RemoveUnknown();
													changedAspUser.Begin();
													changedUsers.Add(zisGroupPermission);
													dbPool.GetManager<ASPUserBaseManager>().UpdateExisting(changedAspUser);
												}
											}
										}
									}
								}
							}
						}

						trans.Commit();
					}
				}

				changedUsers.ForEach(x => x.Changed = false);
				changedUsers.Clear();
			}
		}

		[Serializable]
		internal class ZisGroupUserList : Vallalia.ComponentModel.BindingListView<ZisGroupUser> {
			/// <summary>
			/// SetGroupId updates the users first and then raises Reset, so bound grids read the
			/// new selection.
			/// </summary>
			internal long SelectedGroupId { get; private set; }

			internal void SetGroupId(long groupid) {
				foreach (var zisGroupUser in this) {
					zisGroupUser.SetSelectedPermission(groupid);
				}

				this.SelectedGroupId = groupid;
				this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
			}

		public void Add(IEntity entity, IEnumerable<ZisGroupPermission> permissions) {
			base.Add(new ZisGroupUser(entity, permissions, this));
		}
		}

		[Serializable]
		[System.Diagnostics.DebuggerDisplay("{AccountType} {Nummer} {Name} MayRead:{SelectedGroupPermissionMayRead} MayWrite:{SelectedGroupPermissionMayWrite}")]
		internal class ZisGroupUser : INotifyPropertyChanged {
			/// <summary>
			/// One instance per listed account. The Selected* properties forward to the permission
			/// of the group chosen in the tree.
			/// </summary>
			private readonly IEntity _entity;
			private readonly IEnumerable<ZisGroupPermission> _permissions;
			private readonly ZisGroupUserList _zisGroupUserList;

			internal ZisGroupUser(IEntity entity, IEnumerable<ZisGroupPermission> permissions, ZisGroupUserList zisGroupUserList) {
				this._entity = entity;
				this._permissions = permissions;
				this._zisGroupUserList = zisGroupUserList;
			}

			[field: NonSerialized]
			public event PropertyChangedEventHandler PropertyChanged;

			public AccountType AccountType => this._entity.EntityType;

			public string TypeName {
				get {
					switch (this._entity.EntityType) {
						case AccountType.Sachbearbeiter:
						case AccountType.DisabledSachbearbeiter:
							return "Sachbearbeiter";
						case AccountType.CustomGroup:
						case AccountType.BuiltInGroup:
							return "Gruppe";
						case AccountType.AspUser:
							return "ASP-Benutzer";
						case AccountType.WebUser:
							return "Web-Benutzer";
					}
					return this._entity.EntityType.ToString();
				}
			}

			public long Nummer => this._entity.Nummer;

			public string Name => this._entity.Name;

			[System.ComponentModel.Browsable(false)]
			public IEntity Entity => this._entity;

			public ZisGroupPermission SelectedGroupPermission { get; private set; }

			[System.ComponentModel.Description("Die Werte und Untergruppen aus der ZIS-Gruppe dürfen gelesen werden.")]
			public bool SelectedGroupPermissionMayRead {
				// Reads false when the account has no permission row for the selected group.
				get => this.SelectedGroupPermission?.MayRead == true;
				// Clearing read also clears write. Granting read also grants read on every
				// ancestor. The child groups are then set to this group's final read and write
				// values.
				set {
					// Like the getter, this setter tolerates a null SelectedGroupPermission and
					// then does nothing.
					if (this.SelectedGroupPermission != null && this.SelectedGroupPermission.MayRead != value) {
						this.SelectedGroupPermission.MayRead = value;
						this.SelectedGroupPermission.Changed = true;
						this.OnPropertyChanged(nameof(SelectedGroupPermissionMayRead));

						if (value == false) {
							this.SelectedGroupPermissionMayWrite = false;
						}

						if (this.SelectedGroupPermission.ZisGroup.Parent != null && this.SelectedGroupPermissionMayRead) {
							this.SetParentsPermissions(this.SelectedGroupPermission.ZisGroup.Parent, true);
						}

						if (this.SelectedGroupPermission.ZisGroup.Childs.Count > 0) {
							this.SetChildPermissions(this.SelectedGroupPermission.ZisGroup, this.SelectedGroupPermissionMayRead,
								this.SelectedGroupPermissionMayWrite);
						}
					}
				}
			}

			[System.ComponentModel.Description("Die Werte aus der ZIS-Gruppe dürfen verändert oder gelöscht werden.")]
			public bool SelectedGroupPermissionMayWrite {
				get => this.SelectedGroupPermission?.MayWrite == true;
				// Example: setting write on group C under B under A sets read and write on C, read
				// on B and A, and read and write on all of C's subgroups.
				set {
					if (this.SelectedGroupPermission != null && this.SelectedGroupPermission.MayWrite != value) {
						this.SelectedGroupPermission.MayWrite = value;
						this.SelectedGroupPermission.Changed = true;
						this.OnPropertyChanged(nameof(SelectedGroupPermissionMayWrite));

						if (value == true) {
							this.SelectedGroupPermissionMayRead = true;
						}

						if (this.SelectedGroupPermission.ZisGroup.Parent != null && this.SelectedGroupPermissionMayRead) {
							this.SetParentsPermissions(this.SelectedGroupPermission.ZisGroup.Parent, true);
						}

						if (this.SelectedGroupPermission.ZisGroup.Childs.Count > 0) {
							this.SetChildPermissions(this.SelectedGroupPermission.ZisGroup, this.SelectedGroupPermissionMayRead,
								this.SelectedGroupPermissionMayWrite);
						}
					}
				}
			}

			[System.ComponentModel.Browsable(false)]
			public IEnumerable<ZisGroupPermission> Permissions => this._permissions;

			public void SetSelectedPermission(long groupId) {
				this.SelectedGroupPermission = this._permissions.FirstOrDefault(permission => permission.ZisGroup.Id == groupId);
			}

			private void OnPropertyChanged(string propertyName) {
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}

			/// <summary>
			/// Walks up the tree and stops at the first ancestor without a permission row. A false
			/// mayRead never removes rights.
			/// </summary>
			private void SetParentsPermissions(KundeninfoGruppe group, bool mayRead) {
				var zisGroupPermission = this.Permissions.FirstOrDefault(x => x.ZisGroup == group);
				if (zisGroupPermission == null) return;

				if (mayRead && zisGroupPermission.MayRead == false) {
					zisGroupPermission.MayRead = true;
				}

				if (group.Parent != null) {
					SetParentsPermissions(group.Parent, mayRead);
				}
			}

			/// <summary>
			/// A null argument leaves that flag alone. Children without a permission row are
			/// skipped, but their subtrees are not visited either.
			/// </summary>
			private void SetChildPermissions(KundeninfoGruppe group, bool? mayRead, bool? mayWrite) {
				foreach (var child in group.Childs) {
					ZisGroupPermission permission = this.Permissions.FirstOrDefault(x => x.ZisGroup == child);
					if (permission == null) continue;
					if (mayRead != null) permission.MayRead = mayRead.Value;
					if (mayWrite != null) permission.MayWrite = mayWrite.Value;
					if (child.Childs.Count > 0) {
						this.SetChildPermissions(child, mayRead, mayWrite);
					}
				}
			}
		}

		/// <summary>
		/// Keeps the rule that write implies read: granting write sets read, and clearing read
		/// clears write. Each change, including these cascades, sets Changed.
		/// </summary>
		[Serializable]
		[System.Diagnostics.DebuggerDisplay("{Entity} {MayWrite} {MayRead}")]
		internal class ZisGroupPermission {
			private bool _mayWrite;
			private bool _mayRead;

			internal ZisGroupPermission(IEntity entity, KundeninfoGruppe zisgroup, bool mayRead, bool mayWrite) {
				this.Entity = entity;
				this.ZisGroup = zisgroup;
				this._mayRead = mayRead;
				this._mayWrite = mayWrite;
			}

			public KundeninfoGruppe ZisGroup { get; }

			[System.ComponentModel.Browsable(false)]
			public IEntity Entity { get; }

			[System.ComponentModel.Description("Die Werte aus der Kundeninfo-Gruppe dürfen verändert oder gelöscht werden.")]
			public bool MayWrite {
				get => this._mayWrite;
				set {
					if (this._mayWrite != value) {
						this._mayWrite = value;
						this.Changed = true;
						if (value == true) {
							this.MayRead = true;
						}
					}
				}
			}

			[System.ComponentModel.Description("Die Werte und Untergruppen aus der Kundeninfo-Gruppe dürfen gelesen werden.")]
			public bool MayRead {
				get => this._mayRead;
				set {
					if (this._mayRead != value) {
						this._mayRead = value;
						this.Changed = true;
						if (value == false) {
							this.MayWrite = false;
						}
					}
				}
			}

			public bool Changed { get; set; }
		}

		internal class EntityFilter : Vallalia.ComponentModel.BindingListView<ZisGroupUser>.ICustomFilter {
			private readonly ZisGroupUserList _users;

			public EntityFilter(ZisGroupUserList entities) {
				this._users = entities;
			}

			/// <summary>
			/// Removes the current filter first, so a changed SearchText replaces the old one
			/// instead of stacking on it.
			/// </summary>
			public void Apply() {
				this._users.RemoveFilter();
				this._users.ApplyCustomFilter(this);
			}

			public string SearchText { get; set; }

			public string Description => string.Empty;

			public bool Include(ZisGroupUser item) {
				return this.MatchesSearchText(item);
			}

			/// <summary>
			/// Empty text matches everything. Otherwise a case-insensitive substring match on the
			/// name, or a prefix match on the number formatted with group separators. Example: in
			/// German culture 1234 becomes "1.234", so "1" matches but "12" does not.
			/// </summary>
			private bool MatchesSearchText(ZisGroupUser item) {
				if (string.IsNullOrEmpty(SearchText)) return true;
				if (item.Name.IndexOf(SearchText, StringComparison.CurrentCultureIgnoreCase) > -1) return true;
				if (item.Nummer > 0) return item.Nummer.ToString("N0").StartsWith(SearchText);
				return false;
			}
		}
	}
}
