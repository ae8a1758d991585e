using System;
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen {
    /// <summary>
    /// Default = 0 leaves the sort order to the list's standard behavior.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum BuchungListeOrderBy {
        [Description("Standard")]
        Default = 0,
        Nummer = 1,
        Betrag = 2,
        Belegnummer = 3,
        Belegdatum = 4,
        Buchungstext = 5,
        [Description("Steuerschlüssel")]
        Steuerschluessel = 6,
        Kostenstelle = 7,
        [Description("Kostenträger")]
        Kostentraeger = 8,
        [Description("USt-Id")]
        UStId = 9,
        [Description("OSS (One-Stop-Shop)")]
        OSS = 10,
        HgbNr = 11, // guess: appended for 088 BuchungBilanzManager.LoadBuchungenSql.cs
        HBBetrag = 12, // guess: appended for 088 BuchungBilanzManager.LoadBuchungenSql.cs
        Datum = 13, // guess: appended for 088 BuchungBilanzManager.LoadBuchungenSql.cs
        UstVASegement = 14, // guess: appended for 088 BuchungBilanzManager.LoadBuchungenSql.cs
        OssLand = 15, // guess: appended for 088 BuchungBilanzManager.LoadBuchungenSql.cs
        Faelligdatum = 16, // guess: appended for 090 DauerbuchungenListControl (end of validity of a recurring booking)
    }
}
