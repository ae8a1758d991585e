/*
 * Contract for the object that backs one booking entry form;
 * IBuchungBaseManagement.CreateMaskeManagement returns it for a given owner window, keys and
 * booking. It exposes the booking under several typed views together with its parent management.
 * It recalculates and validates the booking, reads and writes single form fields, parses
 * Textbaustein texts and opens selection dialogs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Rechnungswesen.Maske;

namespace Vallalia.Rechnungswesen
{
    public interface IBuchungMaskeBaseManagement
    {
        IBuchungBaseManagement Management { get; }
        BuchungBilanzBase Buchung { get; }
        BuchungBilanz BuchungHaupt { get; }
        BuchungBilanzTeil BuchungTeil { get; }
        IBuchung BuchungInterface { get; }
        BuchungMaskeKeys Keys { get; }
        bool DisableCheckBerechnung { get; set; }

        decimal? BerechnungBrutto(decimal netto, BuchungBilanzBase buchung);
        void CheckBerechnung();
        BuchungBilanzBase CheckBerechnung(BuchungBilanzBase buchung, out List<(bool, string)> infoTexte);
        /// <summary>
        /// Returns the messages found for the booking; faultyField is nullable, so it can report no
        /// field.
        /// </summary>
        List<string> ValidateBuchung(BuchungBilanz buchung, BuchungMaskeSettings maskeSettings, DateTime stichtag, bool checkUStId, out BuchungMaskeControlFields? faultyField);

        /// <summary>
        /// Three overloads: by search name (which also returns the id found), by id, or by raw text
        /// to parse.
        /// </summary>
        bool ParseTextbausteinText(BuchungBilanzBase buchung, string textbausteinSuchname, bool ifNoDataKeepKuerzel, out string parsedText, out long textbausteinId);
        bool ParseTextbausteinText(BuchungBilanzBase buchung, long textbausteinId, bool ifNoDataKeepKuerzel, out string parsedText);
        string ParseTextbausteinText(BuchungBilanzBase buchung, string toParseTextbausteinText, bool ifNoDataKeepKuerzel);

        /// <summary>
        /// Each ref parameter passes a current id in and receives a possibly changed id back.
        /// </summary>
        bool ShowDialogSteuerschluessel(DateTime stichtag, long kontenplanId, ref long steuerschluesselId, out int nummer);
        bool ShowDialogTextbausteine(ref long textbausteinId, out string parsedText);
        bool ShowDialogKostenstelleTraeger(bool isKostentraeger, ref long kostenstelleTraegerId, out long nummer);
        bool ShowDialogKonten(Vallalia.KontenTypen? selectedTypForForwardedTypDialog, bool? muliMandSelection, IEnumerable<Vallalia.KontenTypen> kontentypen, ref long kontoId, ref long kontoMultiId);

        string ReadField(BuchungMaskeControlFields uet, bool formatted);
        /// <summary>
        /// The result is a BuchungMaskeSetResults value.
        /// </summary>
        BuchungMaskeSetResults WriteField(BuchungMaskeControlFields uet, string value);
        bool WriteKontenId(BuchungMaskeControlFields uet, long kontoId, long kontoMultiId);
        /// <summary>
        /// action reports a BuchungMaskeSetIncompleteActions value.
        /// </summary>
        bool WritableKonten(string skontonr, BuchungMaskeControlFields uet, out long kontoId, out long kontoMultiId, out BuchungMaskeSetIncompleteActions action);

        void ShowHelp(bool showFibuHelp, HelpNavigator bereich, string themaId = null);
    }
}
