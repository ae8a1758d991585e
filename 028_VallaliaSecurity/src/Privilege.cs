using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Vallalia.Security
{
	/// <summary>
	/// Basis der Berechtigungen. Jede Berechtigung steht als statisches Feld ihrer Klasse und hängt unter ihrer
	/// übergeordneten Berechtigung (<see cref="Parent"/>).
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

		/// <summary>
		/// Die Meldung, wenn die Berechtigung in der Firma <paramref name="firmaName"/> fehlt (Aufrufer: MandantListForm).
		/// </summary>
		public string GetAccessDeniedMessage(string firmaName)
		{
			return "Sie haben keine Berechtigung für \"" + FullName + "\" in der Firma \"" + firmaName + "\".";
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
		public static PrivilegeKey BuildKey(PrivilegeId privilege, long firmaId, long objectId, int bereich)
		{
			Privilege known = GetKnownPrivilege(privilege);
			if (known != null)
				return BuildKey(known, firmaId, objectId, bereich);
			// Die Portalberechtigungen, die die vordefinierten Gruppen sperren (ASP- und Webbenutzer), haben kein Privilege-Objekt:
			// ihr Schlüssel behält, was übergeben wird.
			if (objectId != 0)
				return new PrivilegeKey(objectId, privilege);
			return bereich != 0 ? new PrivilegeKey(privilege, firmaId, bereich) : new PrivilegeKey(privilege, firmaId);
		}

		/// <summary>
		/// Wie <see cref="GetEffectiveRights(IPrivilegeHolder, IEnumerable{IGroup}, Privilege, long, long, int, out string)"/>;
		/// eine Firma eines durch Kennwort geschützten Mandanten bleibt aber verweigert.
		/// </summary>
		public static AccessState GetEffectiveRights(IPrivilegeHolder holder, IEnumerable<IGroup> groups, IDictionary<long, IProtectedMandant> protectedMandanten, Privilege privilege, long firmaId, long objectId, int bereichNr, out string reason)
		{
			if (protectedMandanten != null && firmaId != 0) {
				foreach (IProtectedMandant mandant in protectedMandanten.Values) {
					if (mandant.FirmaIds != null && Array.IndexOf(mandant.FirmaIds, firmaId) >= 0) {
						reason = "Verweigert, denn der Mandant " + mandant.Name + " ist durch ein Kennwort geschützt.";
						return AccessState.Denied;
					}
				}
			}
			return GetEffectiveRights(holder, groups, privilege, firmaId, objectId, bereichNr, out reason);
		}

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
		/// Ermittelt, ob <paramref name="holder"/> die Berechtigung hat: ohne Benutzerkonto verweigert, mit administrativer
		/// Berechtigung erlaubt; sonst gilt die eigene Einstellung (erst für Bereich bzw. Objekt, dann für alle), danach
		/// erlaubt die erste Gruppe, die es erlaubt; eine verweigernde Gruppe oder eine verweigerte übergeordnete
		/// Berechtigung verweigern nur, wenn keine Gruppe erlaubt.
		/// </summary>
		/// <returns><see cref="AccessState.None"/>, wenn nirgends etwas eingestellt ist (implizit erlaubt).</returns>
		public static AccessState GetEffectiveRights(IPrivilegeHolder holder, IEnumerable<IGroup> groups, Privilege privilege, long firmaId, long objectId, int bereichNr, out string reason)
		{
			if (holder == null)
				throw new ArgumentNullException(nameof(holder));
			if (privilege == null)
				throw new ArgumentNullException(nameof(privilege));

			if (!holder.HasRole) {
				reason = string.Format("Implizit verweigert, denn {0} hat kein Benutzerkonto.", holder.Name);
				return AccessState.Denied;
			}

			// Admin itself skips this check, otherwise the recursive call would never end.
			if (privilege.id != PrivilegeId.Admin && GetEffectiveRights(holder, groups, GeneralPrivilege.Admin, firmaId, 0, 0, out _) == AccessState.Allowed) {
				reason = "Implizit erlaubt durch administrative Berechtigung.";
				return AccessState.Allowed;
			}

			PrivilegeKey specific = BuildKey(privilege, firmaId, objectId, bereichNr);
			PrivilegeKey general = BuildKey(privilege, firmaId, 0, 0);
			bool hasSpecific = !general.Equals(specific);
			string alle = privilege.SupportsBereichNr && bereichNr != 0 ? " für alle Bereiche" : " für alle Objekte";

			// 1. Eigene Einstellung, zuerst für den Bereich bzw. das Objekt, dann für alle.
			switch (holder.GetPrivilege(specific)) {
				case AccessState.Allowed:
					reason = "Explizit erlaubt durch Benutzerkonto.";
					return AccessState.Allowed;
				case AccessState.Denied:
					reason = "Verweigert durch Benutzerkonto.";
					return AccessState.Denied;
			}
			if (hasSpecific) {
				switch (holder.GetPrivilege(general)) {
					case AccessState.Allowed:
						reason = "Explizit erlaubt" + alle + " durch Benutzerkonto.";
						return AccessState.Allowed;
					case AccessState.Denied:
						reason = "Verweigert" + alle + " durch Benutzerkonto.";
						return AccessState.Denied;
				}
			}

			// 2. Übergeordnete Berechtigung; ihre Verweigerung gilt nur, wenn keine Gruppe erlaubt.
			bool parentDenied = false;
			string parentReason = null;
			if (privilege.parent != null)
				parentDenied = GetEffectiveRights(holder, groups, privilege.parent, firmaId, objectId, bereichNr, out parentReason) == AccessState.Denied;

			// 3. Gruppen: die erste erlaubende gilt.
			string denial = null;
			if (groups != null) {
				foreach (IGroup group in groups) {
					if (group == null)
						continue;
					switch (group.GetPrivilege(specific)) {
						case AccessState.Allowed:
							reason = "Explizit erlaubt durch Gruppe " + group.Name + ".";
							return AccessState.Allowed;
						case AccessState.Denied:
							denial = (denial == null ? "Verweigert durch Gruppe " : denial + ", ") + group.Name;
							break;
					}
					if (hasSpecific) {
						switch (group.GetPrivilege(general)) {
							case AccessState.Allowed:
								reason = "Erlaubt" + alle + " durch Gruppe " + group.Name + ".";
								return AccessState.Allowed;
							case AccessState.Denied:
								denial = (denial == null ? "Verweigert durch Gruppe " : denial + ", ") + group.Name + alle;
								break;
						}
					}
				}
			}

			if (denial != null) {
				reason = denial + ".";
				return AccessState.Denied;
			}
			if (parentDenied) {
				reason = "Verweigert, weil die übergeordnete Berechtigung " + privilege.parent.Bezeichnung + " verweigert ist: " + parentReason;
				return AccessState.Denied;
			}

			reason = "Implizit erlaubt.";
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
