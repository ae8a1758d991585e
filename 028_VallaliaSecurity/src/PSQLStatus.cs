namespace Vallalia.Security {

  /// <summary>Different status of the last login</summary>
  public enum PSQLStatus {
    /// <summary>No loginstate known</summary>
    None = 0,
    /// <summary>Login succeeded but permissions in current firma are insufficient (Sysadmin in other firmas)</summary>
    KeineFirmen = 1,
    /// <summary>Login failed</summary>
    KeineSachbearbeiter = 2,
    /// <summary>Login succeeded but permissions in current firma are insufficient (no firmas)</summary>
    FirmaUnbekannt = 3,
    /// <summary>Login failed</summary>
    DoppelteSbNummer = 4,
    /// <summary>Login failed (password/account unknown)</summary>
    SbNummerUnbekannt = 5,
    /// <summary>Login failed, already authorized</summary>
    Abgemeldet = 6,

    /// <summary>Login succeeded.</summary>
    Ok = 10,

    /// <summary>Sql server connection not initialized properly (central config not found or wrong)</summary>
    Unconfigured = 11,
    /// <summary>Restore admin account password</summary>
    InvalidAdminPassword = 12,
    /// <summary>Login Failed by unspecified reason</summary>
    Error = 13,

    // guess: the next three (numbers too) are named by EditFirmaControl, nothing here sets them yet.
    /// <summary>Logged on as the global master account</summary>
    Master = 14,
    /// <summary>Logged on for maintenance</summary>
    Maintain = 15,
    /// <summary>Logged on while the data structure needs an upgrade</summary>
    UpgradeRequired = 16,
  }
}
