/*
 * Computes which workflow permissions an account holds for one company or client scope and stores
 * them as a serializable ulong bit set, so later checks are cheap flag tests. Each bit of the
 * private Permissions enum is tied by PrivilegeAttribute to one or more PrivilegeId values. The
 * constructor reflects over these, asks Privilege.GetEffectiveRights about each one, and sets a
 * bit only when every one of its privileges applies to the scope and is not denied. ForFirma and
 * ForMandant choose the scope and resolve the account through GetAccount. CheckPermission maps a
 * single PrivilegeId back to its bit through a lazily built static dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;

using Vallalia.Rechnungswesen;
using Vallalia.Security;

namespace Vallalia.Workflow
{
	/// <summary>
	/// Scenario: Berechtigungen vom Rechenzentrum (Datenkonverter, Systemprüfer) sollen maximale Berechtigungen haben.
	/// Dabei reicht es nicht, einfach alle Berechtigungen, die überhaupt vorhanden sind, allen zuzuweisen,
	/// da letztere in einzelnen Firmen deaktiviert sein können und dann in diesem Firmenkonto nicht angezeigt werden sollen.
	/// Daher werden die Berechtigungen hier berechnet. Weil das Berechnen etwas zeitaufwändig ist, wird der WorkflowPrivilege-Status "statisch" exportiert.
	/// </summary>
	[Serializable]
	[DataContract]
	[DebuggerDisplay("{(Permissions)permissions}")]
	public sealed class WorkflowPrivilege
	{
		/// <summary>
		/// Each member is one bit of the stored ulong, from 1 up to 1UL &lt;&lt; 38; from bit 31
		/// on, the 1UL literal keeps the shift out of int range. A member with several Privilege
		/// attributes, such as AlleRechnungenBuchen, is granted only if all of them pass.
		/// </summary>
		[Flags]
		private enum Permissions : ulong
		{
			[Privilege(PrivilegeId.WorkflowStart)]
			Start = 1,
			[Privilege(PrivilegeId.WorkflowErfassen)]
			Erfassen = 1 << 1,
			[Privilege(PrivilegeId.WorkflowDokumente)]
			Dokumente = 1 << 2,
			[Privilege(PrivilegeId.WorkflowRechnungen)]
			Rechnungen = 1 << 3,
			[Privilege(PrivilegeId.WorkflowWeiterberechnungen)]
			Weiterbrechnung = 1 << 4,
			[Privilege(PrivilegeId.WorkflowGutschriften)]
			Gutschriften = 1 << 5,
			[Privilege(PrivilegeId.WorkflowFrmEigeneManuelleAendern)]
			EigeneBearbeiten = 1 << 6,
			[Privilege(PrivilegeId.WorkflowFrmDokumenteEigene)]
			EigeneDokumente = 1 << 7,
			[Privilege(PrivilegeId.WorkflowFrmDokumenteEigeneAender)]
			EigeneDokumenteAendern = 1 << 8,
			[Privilege(PrivilegeId.WorkflowFrmDokumenteEigenePruefe)]
			EigeneDokumentePruefen = 1 << 9,
			[Privilege(PrivilegeId.WorkflowFrmDokumenteEigeneStornieren)]
			EigeneDokumenteStornieren = 1 << 10,
			[Privilege(PrivilegeId.WorkflowFrmRechnungenEigene)]
			EigeneRechnungen = 1 << 11,
			[Privilege(PrivilegeId.WorkflowFrmRechnungenEigeneAender)]
			EigeneRechnungenAendern = 1 << 12,
			[Privilege(PrivilegeId.WorkflowFrmRechnungenEigenePrueferWeiter)]
			EigeneRechnungenPruefen = 1 << 13,
			[Privilege(PrivilegeId.WorkflowFrmRechnungenEigeneStornieren)]
			EigeneRechnungenStornieren = 1 << 14,
			[Privilege(PrivilegeId.WorkflowErfbarAllgManuelleAendern)]
			AlleBearbeiten = 1 << 15,
			[Privilege(PrivilegeId.WorkflowDokumenteErfassung)]
			AlleDokumente = 1 << 16,
			[Privilege(PrivilegeId.WorkflowFrmDokumenteAendern)]
			AlleDokumenteAendern = 1 << 17,
			[Privilege(PrivilegeId.WorkflowXmlAufbereitenUebertragen)]
			AlleDokumenteInsPostbuch = 1 << 18,
			[Privilege(PrivilegeId.WorkflowFrmDokStornieren)]
			AlleDokumenteStornieren = 1 << 19,
			[Privilege(PrivilegeId.WorkflowDokumenteArchiv)]
			AlleDokumenteArchiv = 1 << 20,
			[Privilege(PrivilegeId.WorkflowRechnungenErfassung)]
			AlleRechnungen = 1 << 21,
			[Privilege(PrivilegeId.WorkflowFrmRechnungenAendern)]
			AlleRechnungenAendern = 1 << 22,
			[Privilege(PrivilegeId.WorkflowFrmRechnungenPrueferWeiter)]
			[Privilege(PrivilegeId.WorkflowUebertragenAusfuehren)]
			AlleRechnungenBuchen = 1 << 23,
			[Privilege(PrivilegeId.WorkflowFrmRechnungenZahlung)]
			AlleRechnungenBezahlen = 1 << 24,
			[Privilege(PrivilegeId.WorkflowFrmRechnungenStornieren)]
			AlleRechnungenStornieren = 1 << 25,
			[Privilege(PrivilegeId.WorkflowRechnungenArchiv)]
			AlleRechnungenArchiv = 1 << 26,
			[Privilege(PrivilegeId.WorkflowKontoblatt)]
			StartKontoblatt = 1 << 27,
			[Privilege(PrivilegeId.WorkflowUebertragenAusfuehren)]
			Buchen = 1 << 28,
			[Privilege(PrivilegeId.WorkflowPruefergruppeVerwalten)]
			WorkflowVerwalten = 1 << 29,
			[Privilege(PrivilegeId.WorkflowPruefergruppeBearbeiten)]
			WorkflowPrueferGruppenBearbeiten = 1 << 30,
			[Privilege(PrivilegeId.WorkflowDokVerwalten)]
			WorkflowOpenDoc = 1UL << 31,
			[Privilege(PrivilegeId.WorkflowErstellenAlsKopieAhnlich)]
			WorkflowSaveAs = 1UL << 32,
			[Privilege(PrivilegeId.WorkflowDokumenteVaultSend)]
			WorkflowSend = 1UL << 33,
			[Privilege(PrivilegeId.WorkflowStartDms)]
			[Privilege(PrivilegeId.WorkflowSuchen)]
			StartVallaliaSearch = 1UL << 34,
			[Privilege(PrivilegeId.WorkflowAlleZahlungsdaten)]
			[Privilege(PrivilegeId.WorkflowKontowechselSep)]
			StartGiro = 1UL << 35,
			[Privilege(PrivilegeId.WorkflowBpsHaende)]
			[Privilege(PrivilegeId.WorkflowLoeschAlleKonten)]
			StartVallaliaMandant = 1UL << 36,
			[Privilege(PrivilegeId.WorkflowGegConViaCockpitBearb)]
			EditPersonen = 1UL << 37,
			[Privilege(PrivilegeId.WorkflowConfigEinstellungen)]
			Expertenoptionen = 1UL << 38
		}

		/// <summary>
		/// AllowMultiple lets one permission bit depend on several privileges. The attribute is
		/// read by reflection in both the constructor and GetPermission.
		/// </summary>
		[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
		private sealed class PrivilegeAttribute : Attribute
		{
			internal PrivilegeAttribute(PrivilegeId privilege)
			{
				Privilege = privilege;
			}

			public PrivilegeId Privilege
			{
				get;
			}
		}

		/// <summary>
		/// Holds the granted bits as a raw ulong; it is the only instance state, so a computed
		/// instance can be exported and restored without evaluating rights again.
		/// </summary>
		[DataMember]
		private readonly ulong permissions;
		/// <summary>
		/// Reverse lookup from PrivilegeId to bit, built on first use by GetPermission and shared
		/// by all instances.
		/// </summary>
		private static Dictionary<PrivilegeId, Permissions> mapping;

		/// <summary>
		/// Leaves permissions at zero, as used for Empty, where every property returns false.
		/// </summary>
		private WorkflowPrivilege()
		{
		}

		/// <summary>
		/// Snapshots the account's groups with ToArray, so the evaluation below works on one fixed
		/// group list.
		/// </summary>
		private WorkflowPrivilege(IAccount account, long firmaId, long mandantId)
			: this(account, account.Groups.ToArray(), firmaId, mandantId)
		{
		}

		/// <summary>
		/// Both account and groups must be non-null, or ArgumentNullException is thrown. The public
		/// factories pass zero for whichever scope ID is not in use.
		/// </summary>
		private WorkflowPrivilege(IPrivilegeHolder account, IEnumerable<IGroup> groups, long firmaId, long mandantId)
		{
			if (account == null)
			{
				throw new ArgumentNullException("account");
			}

			if (groups == null)
			{
				throw new ArgumentNullException("groups");
			}

			// GetFields also returns the enum's hidden value__ instance field, whose type is
			// ulong, so the type check below keeps only the named members.
			FieldInfo[] fields = typeof(Permissions).GetFields();
			Permissions permissions = 0;
			foreach (FieldInfo field in fields)
			{
				if (field.FieldType != typeof(Permissions))
				{
					continue;
				}

				// A bit starts out visible and is dropped at the first privilege that fails. A
				// member with no Privilege attribute would therefore stay visible.
				bool visible = true;
				foreach (PrivilegeAttribute attr in field.GetCustomAttributes(typeof(PrivilegeAttribute), false))
				{
					Privilege privilege = Privilege.GetKnownPrivilege(attr.Privilege);
					// Because && binds tighter than ||, a privilege is evaluated only when it
					// supports the given scope: firma with firmaId > 0, or object with mandantId >
					// 0. Example: ForMandant(42) passes firmaId 0, so a privilege that supports
					// only firma IDs falls through to the drop below.
					if (privilege.SupportsFirmaId && firmaId > 0
					|| privilege.SupportsObjectId && mandantId > 0)
					{
						string reason;
						// Any state other than Denied keeps the bit alive and moves on to the
						// bit's next privilege.
						if (Privilege.GetEffectiveRights(account, groups, privilege, firmaId, mandantId, 0, out reason) != AccessState.Denied)
						{
							continue;
						}

						visible = false;
						break;
					}

					// Reached when the privilege does not apply to this scope, which also drops
					// the bit.
					visible = false;
					break;
				}

				if (visible)
				{
					// GetValue(null) reads the static enum constant, which is unboxed back to
					// Permissions and OR-ed into the set.
					permissions |= (Permissions)field.GetValue(null);
				}
			}

			this.permissions = (ulong)permissions;
		}

		/// <summary>
		/// Resolves the account from the authentication context before evaluating; GetAccount
		/// throws for a missing drive or an unknown mode.
		/// </summary>
		private WorkflowPrivilege(string? laufwerk, long firmaId, long mandantId)
			: this(GetAccount(laufwerk), firmaId, mandantId)
		{
		}

		/// <summary>
		/// Evaluates the company scope with mandantId 0, so only privileges that support a firma ID
		/// can be granted; a firmaId of 0 or less yields no bits.
		/// </summary>
		public static WorkflowPrivilege ForFirma(long firmaId, string? laufwerk = null)
		{
			return new WorkflowPrivilege(laufwerk, firmaId, 0);
		}

		/// <summary>
		/// Mirror of ForFirma for a client: firmaId is 0, so only privileges supporting an object
		/// ID count, and a mandantId of 0 or less yields no bits.
		/// </summary>
		public static WorkflowPrivilege ForMandant(long mandantId, string? laufwerk = null)
		{
			return new WorkflowPrivilege(laufwerk, 0, mandantId);
		}

		/// <summary>
		/// Uses the given holder and groups directly, so the authentication context and laufwerk
		/// lookup are not consulted.
		/// </summary>
		public static WorkflowPrivilege ForMandant(IPrivilegeHolder account, IEnumerable<IGroup> groups, long mandantId)
		{
			return new WorkflowPrivilege(account, groups, 0, mandantId);
		}

		/// <summary>
		/// The classic clerk and file logons need the installation drive to find the user; the web
		/// user logon ignores it.
		/// </summary>
		private static IAccount GetAccount(string? laufwerk)
		{
			IAccount ret;
			switch (AuthContext.Mode)
			{
				case AuthenticationMode.ClassicSachbearbeiter:
				case AuthenticationMode.ClassicFileFallback:
					if (string.IsNullOrEmpty(laufwerk))
					{
						throw new ArgumentException("Kein Installationslaufwerk angegeben.");
					}
					ret = AuthContext.GetAuthenticatedUser(laufwerk!, false);
					break;
				case AuthenticationMode.WebUser:
					ret = AuthContext.GetAuthenticatedUser();
					break;
				// Any other mode throws rather than producing an empty permission set.
				default:
					throw new NotImplementedException(string.Format("Authentifizierungsmodus {0} unbekannt.", AuthContext.Mode));
			}

			return ret;
		}

		/// <summary>
		/// Each property tests one stored bit and never re-evaluates rights, so results reflect the
		/// state at construction.
		/// </summary>
		public bool Start => HasFlag(Permissions.Start);
		public bool Erfassen => HasFlag(Permissions.Erfassen);
		public bool Dokumente => HasFlag(Permissions.Dokumente);
		public bool Rechnungen => HasFlag(Permissions.Rechnungen);
		public bool Weiterberechnung => HasFlag(Permissions.Weiterbrechnung);
		public bool Gutschriften => HasFlag(Permissions.Gutschriften);
		public bool EigeneBearbeiten => HasFlag(Permissions.EigeneBearbeiten);
		public bool EigeneDokumente => HasFlag(Permissions.EigeneDokumente);
		public bool EigeneDokumenteAendern => HasFlag(Permissions.EigeneDokumenteAendern);
		public bool EigeneDokumentePruefen => HasFlag(Permissions.EigeneDokumentePruefen);
		public bool EigeneDokumenteStornieren => HasFlag(Permissions.EigeneDokumenteStornieren);
		public bool EigeneRechnungen => HasFlag(Permissions.EigeneRechnungen);
		public bool EigeneRechnungenAendern => HasFlag(Permissions.EigeneRechnungenAendern);
		public bool EigeneRechnungenPruefen => HasFlag(Permissions.EigeneRechnungenPruefen);
		public bool EigeneRechnungenStornieren => HasFlag(Permissions.EigeneRechnungenStornieren);
		public bool AlleBearbeiten => HasFlag(Permissions.AlleBearbeiten);
		public bool AlleDokumente => HasFlag(Permissions.AlleDokumente);
		public bool AlleDokumenteAendern => HasFlag(Permissions.AlleDokumenteAendern);
		public bool AlleDokumenteInsPostbuch => HasFlag(Permissions.AlleDokumenteInsPostbuch);
		public bool AlleDokumenteStornieren => HasFlag(Permissions.AlleDokumenteStornieren);
		public bool AlleDokumenteArchiv => HasFlag(Permissions.AlleDokumenteArchiv);
		public bool AlleRechnungen => HasFlag(Permissions.AlleRechnungen);
		public bool AlleRechnungenAendern => HasFlag(Permissions.AlleRechnungenAendern);
		public bool AlleRechnungenBuchen => HasFlag(Permissions.AlleRechnungenBuchen);
		public bool AlleRechnungenBezahlen => HasFlag(Permissions.AlleRechnungenBezahlen);
		public bool AlleRechnungenStornieren => HasFlag(Permissions.AlleRechnungenStornieren);
		public bool AlleRechnungenArchiv => HasFlag(Permissions.AlleRechnungenArchiv);
		public bool StartKontoblatt => HasFlag(Permissions.StartKontoblatt);
		public bool WorkflowPrueferGruppenBearbeiten => HasFlag(Permissions.WorkflowPrueferGruppenBearbeiten);
		public bool WorkflowOpenDoc => HasFlag(Permissions.WorkflowOpenDoc);
		public bool WorkflowSaveAs => HasFlag(Permissions.WorkflowSaveAs);
		public bool WorkflowSend => HasFlag(Permissions.WorkflowSend);
		public bool StartVallaliaSearch => HasFlag(Permissions.StartVallaliaSearch);
		public bool StartGiro => HasFlag(Permissions.StartGiro);
		public bool WorkflowVerwalten => HasFlag(Permissions.WorkflowVerwalten);
		public bool StartVallaliaMandant => HasFlag(Permissions.StartVallaliaMandant);

		[Obsolete("Prüfen, denn das kann nicht die richtige Berechtigung sein.")]
		public bool EditPersonen => HasFlag(Permissions.EditPersonen);

		public bool Expertenoptionen => HasFlag(Permissions.Expertenoptionen);

		/// <summary>
		/// Maps the privilege's Id to its bit through GetPermission. A null privilege throws
		/// ArgumentNullException, and an Id tied to no bit throws NotImplementedException rather
		/// than returning false.
		/// </summary>
		public bool CheckPermission(MandantPrivilege privilege)
		{
			if (privilege == null)
			{
				throw new ArgumentNullException("privilege");
			}

			Permissions right = GetPermission(privilege.Id);
			return HasFlag(right);
		}

		/// <summary>
		/// Shared instance with no bits set, so every property returns false.
		/// </summary>
		static readonly public WorkflowPrivilege Empty = new();

		/// <summary>
		/// Builds mapping once with double-checked locking on typeof(PrivilegeAttribute), then
		/// answers every call from it. When two bits carry the same PrivilegeId, as
		/// WorkflowUebertragenAusfuehren does on AlleRechnungenBuchen and Buchen, the field that
		/// reflection returns first keeps the entry and the later one is skipped.
		/// </summary>
		private static Permissions GetPermission(PrivilegeId privilegeId)
		{
			if (mapping == null)
			{
				lock (typeof(PrivilegeAttribute))
				{
					if (mapping == null)
					{
						FieldInfo[] fields = typeof(Permissions).GetFields();
						var map = new Dictionary<PrivilegeId, Permissions>(fields.Length);
						foreach (FieldInfo field in fields)
						{
							if (field.FieldType != typeof(Permissions))
							{
								continue;
							}

							foreach (PrivilegeAttribute attr in field.GetCustomAttributes(typeof(PrivilegeAttribute), false))
							{
								if (!map.ContainsKey(attr.Privilege))
								{
									map.Add(attr.Privilege, (Permissions)field.GetValue(null));
								}
							}
						}

						// The dictionary is completely filled before Volatile.Write publishes it,
						// so a thread that sees a non-null mapping sees a complete map.
						Volatile.Write(ref mapping, map);
					}
				}
			}

			if (!mapping.TryGetValue(privilegeId, out Permissions flag))
			{
				throw new NotImplementedException(string.Format("Berechtigung {0} ist nicht implementiert.", privilegeId));
			}

			return flag;
		}

		/// <summary>
		/// Enum.HasFlag is true when every bit of flag is set in permissions; each flag passed here
		/// is a single bit, so this tests exactly that bit.
		/// </summary>
		private bool HasFlag(Permissions flag)
		{
			return ((Permissions)permissions).HasFlag(flag);
		}
	}
}
