/*
 * COM-visible read-only record interface whose members each carry a fixed DispId spaced by ten, so
 * late-bound COM clients bind by these numbers and the fixed Guid; changing either breaks existing
 * clients. Id values are decimals returned as COM Currency through MarshalAs on their getters.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Vallalia.Rechnungswesen
{
    /// <summary>Stellt die Eigenschaften eines einzelnen Datensatzes in der View 'vw_OESS_NiederlWarenl_VIEW' dar.</summary>
    [Guid("EDC97A21-6095-47D7-B23E-33316EADFD00")]
    [ComVisible(true)]
    public interface IOssNiederlWarenl
    {
        #region Stammdatenanteil: Felder der 'vw_OESS_NiederlWarenl_VIEW'

        /// <summary>
        /// Id der Anschrift der Einrichtung.
        /// </summary>
        [Description("Id der Anschrift der Einrichtung.")]
        [DispId(10)]
        decimal AnschriftId { [return: MarshalAs(UnmanagedType.Currency)] get; }

        [Description("Art der Einrichtung")]
        [DispId(20)]
        int Art { get; }

        /// <summary>
        /// GueltigAb and GueltigBis are non-nullable DateTime values, so an unset date cannot be
        /// null and must be some DateTime value.
        /// </summary>
        [Description("Wenn festgelegt, ab wann die Einrichtung verwendet werden darf")]
        [DispId(30)]
        DateTime GueltigAb { get; }

        [Description("Wenn festgelegt, bis wann die Einrichtung verwendet werden darf")]
        [DispId(40)]
        DateTime GueltigBis { get; }

        [Description("Handelsname")]
        [DispId(50)]
        string Handelsname { get; }

        /// <summary>
        /// Marshalled as Currency like AnschriftId, so COM sees the same type for both Ids.
        /// </summary>
        [Description("Id des Mandanten zu dem die Einrichtung gehört")]
        [DispId(60)]
        decimal MandantId { [return: MarshalAs(UnmanagedType.Currency)] get; }

        [Description("lfd. Nr. der Einrichtung")]
        [DispId(70)]
        int Nummer { get; }

        [Description("Steuernummer, sofern die Niederlassung/Einrichtung über keine USt-IdNr verfügt")]
        [DispId(80)]
        string StNr { get; }

        [Description("USt-IdNr mit Länderkennung")]
        [DispId(90)]
        string UStIdNr { get; }

        [Description("Liefert: Handelsname (Land)")]
        [DispId(100)]
        string HandelsnameLand { get; }

        #endregion

    }
}
