/*
 * Static factory methods that check their arguments, build a CheckedSachkonten object for one of
 * three kinds of comparison and wrap it, with the caller's kontenChanged callback, in a new
 * CheckedSachkontenWindow. The window is returned without being shown, so the caller decides how
 * to display it.
 */
using System;
using System.Windows;

namespace Vallalia.Rechnungswesen.Check
{
    using Vallalia.Rechnungswesen.Check.Views;
    using DrariRia;

    public static class CheckedSachkontenUI
    {
        /// <summary>
        /// Throws ArgumentNullException for a null mandant or Wirtschaftsjahr; kontenChanged is not
        /// checked and goes to the window as given.
        /// </summary>
        public static Window CreateWindowMandantKanzlei(Mandant mandant, Wirtschaftsjahr wirtschaftsjahr, Action kontenChanged)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));

            if (wirtschaftsjahr == null)
                throw new ArgumentNullException(nameof(wirtschaftsjahr));

            // Endedatum, Abschlussart and KontenplanId come from the Wirtschaftsjahr, and Id,
            // Nummer and Bezeichnung come from the Mandant; the literal 0 and String.Empty fill
            // the positions between them.
            return new CheckedSachkontenWindow(CheckedSachkonten.CreateCheckMandantKanzlei(wirtschaftsjahr.Endedatum, wirtschaftsjahr.Abschlussart, wirtschaftsjahr.KontenplanId, 0, String.Empty, mandant.Id, mandant.Nummer, mandant.Bezeichnung), kontenChanged);
        }

        /// <summary>
        /// Only the current Mandant's Wirtschaftsjahr supplies date, Abschlussart and Kontenplan.
        /// The compare Mandant needs no year, and its Stellenerweiterung and truncate flag pass
        /// through unchecked.
        /// </summary>
        public static Window CreateWindowMandantMandant(Mandant currentMandant, Wirtschaftsjahr currentMandantWirtschaftsjahr, Mandant compareMandant, Int32 compareMandantKontoStellenerweiterung, Boolean compareMandantKontoStellenerweiterungTruncate, Action kontenChanged)
        {
            if (currentMandant == null)
                throw new ArgumentNullException(nameof(currentMandant));

            if (currentMandantWirtschaftsjahr == null)
                throw new ArgumentNullException(nameof(currentMandantWirtschaftsjahr));

            if (compareMandant == null)
                throw new ArgumentNullException(nameof(compareMandant));

            return new CheckedSachkontenWindow(CheckedSachkonten.CreateCheckMandantMandant(currentMandantWirtschaftsjahr.Endedatum, currentMandantWirtschaftsjahr.Abschlussart, currentMandantWirtschaftsjahr.KontenplanId, 0, String.Empty, currentMandant.Id, currentMandant.Nummer, currentMandant.Bezeichnung, compareMandant.Id, compareMandant.Nummer, compareMandant.Bezeichnung, compareMandantKontoStellenerweiterung, compareMandantKontoStellenerweiterungTruncate), kontenChanged);
        }


        public static Window CreateWindowArchivKanzleiVallalia(Action kontenChanged)
        {
            // With no Mandant or year to read from, this uses today's date and the enum's default
            // value, the member whose underlying value is 0.
            return new CheckedSachkontenWindow(CheckedSachkonten.CreateCheckArchivKanzleiVallalia(DateTime.Today, default(Abschlussarten), 0, 0, String.Empty), kontenChanged);
        }
    }
}
