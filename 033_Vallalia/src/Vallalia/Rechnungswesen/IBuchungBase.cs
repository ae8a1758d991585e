/*
 * Core booking contract joining IBaseObject, IDeletableObject and IBuchungSearchDate with the
 * account, amount, cost and tax fields of one booking. Related objects come in pairs of a
 * reference and its long Id, such as Konto and KontoId. Typ, Belegdatum, Leistungsdatum and
 * Rechnungseingang are read-only in IBuchungSearchDate and redeclared here with setters, so one
 * public property in an implementing class serves both interfaces.
 */
using System;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    public interface IBuchungBase : IBaseObject, IDeletableObject, IBuchungSearchDate
    {
        long Id { get; set; }
        SollHabenKennzeichen SollHaben { get; set; }
        Konto Konto { get; set; }
        long KontoId { get; set; }
        Konto GKonto { get; set; }
        long GKontoId { get; set; }
        decimal Betrag { get; set; }

        #region Buchungsdetails

        BuchungBilanzTypen Typ { get; set; }
        BuchungswertKennzeichen BetragTyp { get; set; }
        Buchungscodes Buchungscode { get; set; }
        Kostenstelle Kostenstelle { get; set; }
        long KostenstelleId { get; set; }
        /// <summary>
        /// Kostentraeger is typed as Kostenstelle, so both use one class.
        /// </summary>
        Kostenstelle Kostentraeger { get; set; }
        long KostentraegerId { get; set; }
        Steuerschluessel Steuerschluessel { get; set; }
        long SteuerschluesselId { get; set; }
        BuchungBilanzBase HauptBuchung { get; set; }
        string Zusatztext { get; set; }

        #endregion

        #region Zusatzdaten

        DateTime Belegdatum { get; set; }
        long MandantId { get; set; }
        long WirtschaftsjahrId { get; set; }
        Wirtschaftsjahr Wirtschaftsjahr { get; set; }
        string Belegnummer { get; set; }
        string Belegnummer2 { get; set; }
        bool SbExport { get; set; }
        Buchungsquellen Quelle { get; set; }
        BuchungUeberleitungsarten Ueberleitungsart { get; set; }
        DateTime Faelligdatum { get; set; }
        short UStVA13B { get; set; }
        DateTime Leistungsdatum { get; set; }
        DateTime Rechnungseingang { get; set; }

        #endregion
    }
}
