using DrariRia.Models;
using System;
using System.Collections.Generic;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Sortiert in der Reihenfolge der Vallalia - Fibu <see cref="DrariRia.Models.AuftragProgramme"/> - Werte
    /// Andere <see cref="AuftragProgrammBase"/> werden danach
    /// alphabetisch nach <see cref="AuftragProgrammBase.Bezeichnung"/> sortiert
    /// </summary>
    class AuftragProgrammComparer : Comparer<AuftragProgrammBase>
    {
        /// <summary>
        /// Private constructor: callers share the single instance in Standard.
        /// </summary>
        private AuftragProgrammComparer()
        {
        }

        /// <summary>
        /// Die aufgeführten Werte und Reihenfolge in <see cref="AuftragProgramme"/>
        /// </summary>
        /// <remarks>
        /// Nicht aufgeführte <see langword="enum"/> - Werte werden nach den aufgeführten Werten alphabetisch nach <see cref="AuftragProgrammBase.Bezeichnung"/> sortiert.
        /// </remarks>
        private static readonly List<AuftragProgramme> stdOrder = new List<AuftragProgramme>()
        {
            AuftragProgramme.Fibu          ,AuftragProgramme.NetFibu        ,AuftragProgramme.EDFibu        ,  AuftragProgramme.FibuAuswertungen,
            AuftragProgramme.FibuOptimierung,AuftragProgramme.Kontoblatt    ,AuftragProgramme.UstVA         ,  AuftragProgramme.Kassenbuch      ,
            AuftragProgramme.Kasse          ,AuftragProgramme.ESTpro        ,AuftragProgramme.Einkommensteuer, AuftragProgramme.LStErm           ,
            AuftragProgramme.EigHmZulage    ,AuftragProgramme.GrundsteuerDigital, AuftragProgramme.SteuerControl  ,AuftragProgramme.Abschluss       ,
            AuftragProgramme.Jahresabschluss, AuftragProgramme.Mandantencheck,AuftragProgramme.Anlagenbuchhaltung,AuftragProgramme.Bericht         ,
            AuftragProgramme.Koerperschaftsteuer,AuftragProgramme.KoerperschaftsteuerStBil
                                            ,AuftragProgramme.Gewerbesteuer  ,AuftragProgramme.Umsatzsteuer  ,AuftragProgramme.FestStErk          ,
            AuftragProgramme.KapErtrSt      ,AuftragProgramme.Konsolidierung ,AuftragProgramme.BerManNet     ,AuftragProgramme.BerManVB           ,
            AuftragProgramme.Rating         ,AuftragProgramme.AIOBWA         ,AuftragProgramme.VermAufstellung,AuftragProgramme.Vorausberechnung   ,
            AuftragProgramme.ProzessMgr     ,AuftragProgramme.ProzessMgrII   ,AuftragProgramme.Debitorenkonto, AuftragProgramme.DataSafe          ,
            AuftragProgramme.Wissensmanager ,AuftragProgramme.BilanzManager  ,AuftragProgramme.MSWord        ,AuftragProgramme.OpenOffice         ,
            AuftragProgramme.MSExcel        ,AuftragProgramme.MSPPt          ,AuftragProgramme.MSFrontPg      , AuftragProgramme.MSAccess
        };

        /// <summary>
        /// <see cref="AuftragProgrammComparer"/> Singletone; <see cref="AuftragProgramme.Fibu"/> <see cref="AuftragProgrammBase.Bezeichnung"/> zuerst
        /// </summary>
        public static readonly AuftragProgrammComparer Standard = new AuftragProgrammComparer();

        /// <summary>
        /// compare() auf <paramref name="x"/> und <paramref name="y"/>, unter Berücksichtigung von <see cref="stdOrder"/> - Indexe und
        /// <see cref="AuftragProgrammBase.Bezeichnung"/>
        /// </summary>
        public override int Compare(AuftragProgrammBase x, AuftragProgrammBase y)
        {
            // Reference or operator equality, which also covers both being null; an item must
            // compare equal to itself for sorting to stay consistent.
            if (x == y)
            {
                return 0;
            }

            // Null sorts before any program, matching the default comparers; the y check below
            // keeps this antisymmetric.
            if (x is null)
            {
                return -1;
            }

            if (y is null)
            {
                return +1;
            }

            // IndexOf scans the list linearly and returns -1 for an Id that stdOrder does not
            // contain.
            var (indX, indY) = (
                stdOrder.IndexOf(x.Id),
                stdOrder.IndexOf(y.Id));

            // Both indices are equal when both Ids share one listed position or both are unlisted
            // (-1 == -1), so unlisted programs fall back to the name order and sort among
            // themselves alphabetically, ignoring case under the current culture.
            if (indX == indY)  /* Fibu && Fibu = z.B. 0 == 0 */
            {
                return StringComparer.CurrentCultureIgnoreCase.Compare(x.Bezeichnung, y.Bezeichnung);
            }
            else if (indX == -1)
            {
                // Only x is unlisted, so it goes after every listed program.
                return +1;
            }
            if (indY == -1)
            {
                return -1;
            }
            // Both are listed here, so the position in stdOrder decides; for example Fibu (0)
            // comes before UstVA (6).
            return indX.CompareTo(indY);
        }
    }
}
