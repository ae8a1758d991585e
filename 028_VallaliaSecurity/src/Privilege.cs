using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Vallalia.Security
{
	/// <summary>
	/// Basis der Berechtigungen. Jede Berechtigung steht als statisches Feld ihrer Klasse und hängt unter ihrer
	/// übergeordneten Berechtigung (<see cref="Parent"/>); eine verweigerte übergeordnete Berechtigung verweigert alle
	/// darunter.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("{Id} {Bezeichnung}")]
	public abstract class Privilege
	{
		private static readonly object syncRoot = new object();
		private static readonly Dictionary<PrivilegeId, Privilege> known = new Dictionary<PrivilegeId, Privilege>();
		private static bool allTypesInitialized;

		private readonly Privilege parent;
		private readonly PrivilegeId id;
		private readonly string bezeichnung;
		private readonly string beschreibung;

		protected Privilege(Privilege parent, PrivilegeId id, string bezeichnung, string beschreibung)
		{
			this.parent = parent;
			this.id = id;
			this.bezeichnung = bezeichnung;
			this.beschreibung = beschreibung;
			lock (syncRoot) {
				known[id] = this;
			}
		}

		public PrivilegeId Id
		{
			get { return id; }
		}

		public Privilege Parent
		{
			get { return parent; }
		}

		public string Bezeichnung
		{
			get { return bezeichnung; }
		}

		public string Beschreibung
		{
			get { return beschreibung; }
		}

		/// <summary>
		/// Die Bezeichnungen von der obersten Berechtigung bis zu dieser, z. B. "Stammdaten bearbeiten / Artikel bearbeiten".
		/// </summary>
		public string FullName
		{
			get { return parent == null ? bezeichnung : parent.FullName + " / " + bezeichnung; }
		}

		/// <summary>
		/// Gibt an, ob die Berechtigung je Vorgangsbereich vergeben wird.
		/// </summary>
		public abstract bool SupportsBereichNr { get; }

		/// <summary>
		/// Gibt an, ob die Berechtigung je Firma vergeben wird.
		/// </summary>
		public abstract bool SupportsFirmaId { get; }

		/// <summary>
		/// Gibt an, ob die Berechtigung je Objekt (z. B. Mandant) vergeben wird.
		/// </summary>
		public abstract bool SupportsObjectId { get; }

		/// <summary>
		/// Die Mehrzahl der Objekte, für die die Berechtigung einzeln vergeben wird, oder null.
		/// </summary>
		protected virtual string ObjectNamePlural
		{
			get { return null; }
		}

		/// <summary>
		/// Die Meldung, wenn die Berechtigung fehlt.
		/// </summary>
		public virtual string GetAccessDeniedMessage(int bereichNr)
		{
			string msg = "Sie haben keine Berechtigung für \"" + FullName + "\"";
			if (SupportsBereichNr && bereichNr > 0)
				msg += " im Vorgangsbereich " + bereichNr;
			else if (SupportsObjectId && ObjectNamePlural != null)
				msg += " für diese " + ObjectNamePlural;
			return msg + ".";
		}

		public override string ToString()
		{
			return FullName;
		}

		/// <summary>
		/// Gibt die Berechtigung mit der Id zurück oder null, wenn es keine gibt.
		/// </summary>
		public static Privilege GetKnownPrivilege(PrivilegeId id)
		{
			EnsureAllTypesInitialized();
			lock (syncRoot) {
				known.TryGetValue(id, out Privilege privilege);
				return privilege;
			}
		}

		/// <summary>
		/// Der Schlüssel, unter dem die Berechtigung für Firma, Objekt oder Bereich abgelegt ist. Werte, die die Berechtigung
		/// nicht unterscheidet, fließen nicht ein.
		/// </summary>
		public static PrivilegeKey BuildKey(Privilege privilege, long firmaId, long objectId, int bereich)
		{
			if (privilege == null)
				throw new ArgumentNullException(nameof(privilege));
			if (privilege.SupportsObjectId && objectId != 0)
				return new PrivilegeKey(objectId, privilege.Id);
			long firma = privilege.SupportsFirmaId ? firmaId : 0;
			if (privilege.SupportsBereichNr && bereich != 0)
				return new PrivilegeKey(privilege.Id, firma, bereich);
			return new PrivilegeKey(privilege.Id, firma);
		}

		/// <summary>
		/// Ermittelt, ob <paramref name="holder"/> die Berechtigung hat. Eine eigene Einstellung des Benutzers gilt vor denen
		/// seiner Gruppen; von den Gruppen erlaubt eine genügt, sonst verweigert eine verweigernde. Eine Einstellung für das
		/// einzelne Objekt oder den Bereich gilt vor der für die ganze Firma. Ist eine übergeordnete Berechtigung verweigert,
		/// ist es auch diese.
		/// </summary>
		/// <returns><see cref="AccessState.None"/>, wenn nirgends etwas eingestellt ist.</returns>
		public static AccessState GetEffectiveRights(IPrivilegeHolder holder, IEnumerable<IGroup> groups, Privilege privilege, long firmaId, long objectId, int bereichNr, out string reason)
		{
			if (holder == null)
				throw new ArgumentNullException(nameof(holder));
			if (privilege == null)
				throw new ArgumentNullException(nameof(privilege));

			if (privilege.parent != null) {
				AccessState parentState = GetEffectiveRights(holder, groups, privilege.parent, firmaId, objectId, bereichNr, out reason);
				if (parentState == AccessState.Denied) {
					reason = "Übergeordnete Berechtigung: " + reason;
					return AccessState.Denied;
				}
			}

			var keys = new List<PrivilegeKey>(2);
			keys.Add(BuildKey(privilege, firmaId, objectId, bereichNr));
			PrivilegeKey general = BuildKey(privilege, firmaId, 0, 0);
			if (!general.Equals(keys[0]))
				keys.Add(general);

			foreach (PrivilegeKey key in keys) {
				AccessState own = holder.GetPrivilege(key);
				if (own != AccessState.None) {
					reason = string.Format("{0} für {1} eingestellt.", own == AccessState.Allowed ? "Erlaubt" : "Verweigert", holder.Name);
					return own;
				}

				string denyingGroup = null;
				if (groups != null) {
					foreach (IGroup group in groups) {
						if (group == null)
							continue;
						AccessState state = group.GetPrivilege(key);
						if (state == AccessState.Allowed) {
							reason = "Erlaubt für die Gruppe " + group.Name + ".";
							return AccessState.Allowed;
						}
						if (state == AccessState.Denied && denyingGroup == null)
							denyingGroup = group.Name;
					}
				}
				if (denyingGroup != null) {
					reason = "Verweigert für die Gruppe " + denyingGroup + ".";
					return AccessState.Denied;
				}
			}

			reason = "Nicht eingestellt.";
			return AccessState.None;
		}

		/// <summary>
		/// Die Berechtigungen stehen als statische Felder ihrer Klassen; deren Initialisierung trägt sie ein.
		/// </summary>
		private static void EnsureAllTypesInitialized()
		{
			if (allTypesInitialized)
				return;
			Type[] types;
			try {
				types = typeof(Privilege).Assembly.GetTypes();
			}
			catch (System.Reflection.ReflectionTypeLoadException ex) {
				types = ex.Types;
			}
			foreach (Type type in types) {
				if (type == null)
					continue;
				if (type.IsSubclassOf(typeof(Privilege)) && !type.IsAbstract)
					RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			}
			allTypesInitialized = true;
		}
	}
}
