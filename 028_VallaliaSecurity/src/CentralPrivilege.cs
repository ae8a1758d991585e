/*
 * Defines the fixed set of privileges on central master data as static instances of a sealed
 * Privilege subclass, linked into a tree through their parent argument. EditCentralStamm is the
 * root with a null parent. EditReweArchiv and EditPersonen sit below it and in turn parent the
 * archive privileges (Gliederungen, Konten, Mahnbrief, Info-Brief) and EditMandanten. Each
 * instance passes its PrivilegeId, display name and description to the base constructor, and the
 * CheckedBy attributes name the feature that checks the privilege; EditCentralStamm and
 * EditReweArchiv carry no such attribute. All three Supports properties answer false for every
 * instance.
 */
using System;

namespace Vallalia.Security
{
	/// <summary>
	/// Benutzerberechtigung auf Zentrale Stammdaten.
	/// </summary>
	[Serializable]
	public sealed class CentralPrivilege : Privilege
	{
		#region Enumerations / Konstanten
		/// <summary>
		/// Berechtigung auf zentrale Stammdaten bearbeiten.
		/// </summary>
		public static readonly CentralPrivilege EditCentralStamm = new CentralPrivilege( null, PrivilegeId.EditCentralStamm, "Stammdaten bearbeiten", "Gibt an, ob ein Benutzer die zentralen Stammdaten bearbeiten darf." );
		/// <summary>
		/// Berechtigung auf Archiv bearbeiten.
		/// </summary>
		public static readonly CentralPrivilege EditReweArchiv = new CentralPrivilege( EditCentralStamm, PrivilegeId.EditReweArchiv, "vallalia.rewe - Archiv bearbeiten", "Gibt an, ob ein Benutzer die zentralen Stammdaten für das Rechnungswesen bearbeiten darf." );
		/// <summary>
		/// Banken, Finanzämter, GEmeinden, Länder und Rechtsformen bearbeiten.
		/// </summary>
		[CheckedBy("vallalia.stammdaten - Banken/Finanzämter/Gemeinden/Länder/Rechtsformen")]
		public static readonly CentralPrivilege EditBankFinaGemLnd = new CentralPrivilege( EditCentralStamm, PrivilegeId.EditBankFinaGemLnd, "Zentrale Stammdaten bearbeiten", "Gibt an, ob der Benutzer die Stammdaten der Banken, Behörden, Finanzämtzer, Gemeinden, Länder und die Rechtsformen bearbeiten darf." );
		/// <summary>
		/// Gliederungen des Archives bearbeiten.
		/// </summary>
		[CheckedBy("vallalia.stammdaten - Gliederungen (Archiv)")]
		public static readonly CentralPrivilege EditGliederungen = new CentralPrivilege( EditReweArchiv, PrivilegeId.EditGliederungen, "Gliederungen bearbeiten", "Gibt an, ob der Benutzer Gliederungen anlegen, bearbeiten und löschen darf." );
		/// <summary>
		/// Artikel bearbeiten.
		/// </summary>
		[CheckedBy("vallalia.stammdaten - Artikel")]
		public static readonly CentralPrivilege EditArtikel = new CentralPrivilege( EditCentralStamm, PrivilegeId.EditArtikel, "Artikel bearbeiten", "Gibt an, ob der Benutzer Artikel anlegen, bearbeiten und löschen darf." );
		/// <summary>
		/// Berater bearbeiten.
		/// </summary>
		[CheckedBy("vallalia.stammdaten - Beraterdaten")]
		public static readonly CentralPrivilege EditBeraterdaten = new CentralPrivilege( EditCentralStamm, PrivilegeId.EditBeraterdaten, "Beraterdaten bearbeiten", "Gibt an, ob der Benutzer Beraterdaten anlegen, bearbeiten und löschen darf." );
		/// <summary>
		/// Fachbereiche bearbeiten.
		/// </summary>
		[CheckedBy("vallalia.stammdaten - Fachbereiche")]
		public static readonly CentralPrivilege EditFachbereiche = new CentralPrivilege( EditCentralStamm, PrivilegeId.EditFachbereiche, "Fachbereiche bearbeiten", "Gibt an, ob der Benutzer Fachbereiche anlegen, bearbeiten und löschen darf." );
		/// <summary>
		/// Konten im Archiv bearbeiten.
		/// </summary>
		[CheckedBy("vallalia.stammdaten - Konten (Kanzlei)")]
		public static readonly CentralPrivilege EditKontenArchiv = new CentralPrivilege( EditReweArchiv, PrivilegeId.EditKontenArchiv, "Konten, Kontenpläne und Steuerschlüssel bearbeiten", "Gibt an, ob der Benutzer Kontenpläne, Konten, Steuerschlüssel und Davon-Positionen anlegen, bearbeiten und löschen darf." );
		/// <summary>
		/// Mahnbrief im Archiv bearbeiten.
		/// </summary>
		[CheckedBy("vallalia.stammdaten")]
		public static readonly CentralPrivilege EditMahnbriefArchiv = new CentralPrivilege( EditReweArchiv, PrivilegeId.EditMahnbriefArchiv, "Mahnbrief bearbeiten", "Gibt an, ob der Benutzer Mahnbriefe im Archiv anlegen, bearbeiten und löschen darf." );
		/// <summary>
		/// Info-Brief bearbeiten.
		/// </summary>
		[CheckedBy("vallalia.rewe")]
		public static readonly CentralPrivilege EditInfoBriefArchiv = new CentralPrivilege( EditReweArchiv, PrivilegeId.EditInfoBriefArchiv, "Info-Brief Vorlagen bearbeiten", "Gibt an, ob ein Benutzer zentrale Info-Brief Vorlagen bearbeiten darf." );
		/// <summary>
		/// Personen bearbeiten.
		/// </summary>
		[CheckedBy("vallalia.stammdaten - Personen")]
		public static readonly CentralPrivilege EditPersonen = new CentralPrivilege( EditCentralStamm, PrivilegeId.EditPersonen, "Personenstammdaten bearbeiten", "Gibt an, ob ein Benutzer Personen anlegen, ändern oder löschen darf." );
		/// <summary>
		/// Mandanten bearbeiten.
		/// </summary>
		[CheckedBy("vallalia.stammdaten - Mandanten")]
		public static readonly CentralPrivilege EditMandanten = new CentralPrivilege( EditPersonen, PrivilegeId.EditMandanten, "Mandantenstammdaten bearbeiten", "Gibt an, ob ein Benutzer Mandanten anlegen, ändern oder löschen darf." );
		/// <summary>
		/// View-Designer öffnen.
		/// </summary>
		[CheckedBy("vallalia.stammdaten - ZIS - Zentrales Informationssystem - Designer")]
		public static readonly CentralPrivilege DesignZIS = new CentralPrivilege( EditCentralStamm, PrivilegeId.DesignZIS, "Zentrales Informationssystem (ZIS) einrichten", "Gibt an, ob ein Benutzer das zentrale Informationssystem (ZIS) einrichten darf." );
		/// <summary>
		/// Adressen und Mandanten löschen.
		/// </summary>
		[CheckedBy("vallalia.stammdaten - Mandantendaten löschen")]
		public static readonly CentralPrivilege AddressTerminator = new CentralPrivilege( EditCentralStamm, PrivilegeId.AddressTerminator, "Adressen / Mandanten löschen", "Der Benutzer darf uneingeschränkt Access-Adressen und -Mandanten löschen. Einschränkungen des Benutzers durch Berechtigungen werden ignoriert." );
		#endregion

		/// <summary>
		/// The constructor has no access modifier, so it is private and no code outside this class
		/// can create central privileges; the static fields above are the complete set. Static
		/// field initializers run in textual order, so every parent must be declared above its
		/// children. If EditReweArchiv were moved below EditGliederungen, EditGliederungen would be
		/// built with a null parent at type initialization, the same as the root, and the compiler
		/// would give no error.
		/// </summary>
		CentralPrivilege( Privilege parent, PrivilegeId id, string bezeichnung, string beschreibung ) : base( parent, id, bezeichnung, beschreibung ) { }

		/// <inheritdoc />
		public override bool SupportsBereichNr
		{
			// Answers false for every central privilege, so none of them supports a BereichNr. The
			// value is fixed by the type, not by the instance.
			get { return false; }
		}

		/// <inheritdoc />
		public override bool SupportsFirmaId
		{
			// Likewise false for all instances, so no central privilege supports a FirmaId.
			get { return false; }
		}

		/// <inheritdoc />
		public override bool SupportsObjectId
		{
			// Also false, unlike DocumentPrivilege, which answers true here. With all three values
			// false, central privileges differ from document privileges, which support an object
			// id.
			get { return false; }
		}
	}
}
