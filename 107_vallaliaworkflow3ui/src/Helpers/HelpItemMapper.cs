/*
 * Turns help topics into help page ids for IHelpItemMapper, optionally with an anchor after '#'.
 * Topics are lowercased and checked first against a fixed switch, then against a dictionary loaded
 * once from a JSON file in the current directory. A topic found in neither place is added to that
 * dictionary as mapping to itself and the file is rewritten, so the file grows to list every
 * unknown topic the program has asked for.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Vallalia.Common.Ui.Interfaces;
using Newtonsoft.Json;

namespace vallalia.workflow3.ui.Helpers;

internal sealed class HelpItemMapper : IHelpItemMapper
{
    /// <summary>
    /// Filled from the JSON file at construction, or empty when the file is missing; Map adds
    /// entries to it and writes it back whole.
    /// </summary>
    private readonly Dictionary<string, string> _mappings;

    public HelpItemMapper()
    {
        // The relative name resolves against the process's current directory, not the program
        // folder. Invalid JSON makes JsonConvert throw, and the constructor fails with it.
        _mappings = File.Exists("vallalia.workflow3.help.mapppings")
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText("vallalia.workflow3.help.mapppings"))
                        : new Dictionary<string, string>();
    }

    public string Map(string helpTopic, ref string fileName)
    {
        // ToLower uses the current culture and makes matching against the lowercase case labels
        // and file keys case-insensitive; for example, "AboutBox" becomes "aboutbox".
        helpTopic = helpTopic.ToLower();
        // The switch wins over the file, so a file entry for a topic listed here is never read.
        // Several topics share a page, such as both pruefergruppen topics. Numeric topics point to
        // an anchor on a page; for example, "10051" maps to the #10051 section of
        // workflowobjekt_fehler.
        switch (helpTopic)
        {
            case "hmdworkflow3ui_mainwindow":
                return "programmfenster";
            case "workflowdokument":
                return "workflowobjekt";
            case "workflowdokument0":
                return "workflowobjekt_absender";
            case "belegdaten":
            case "workflowdokument2":
                return "workflowobjekt_beleg";
            case "workflowdokument1":
                return "workflowobjekt_pruefergruppe";
            case "workflowdokument3":
                return "workflowobjekt_pruefer";
            case "workflowdokument4":
                return "workflowobjekt_kommentare";
            case "workflowdokument5":
                return "workflowobjekt_verlauf";
            case "10051":
                return "workflowobjekt_fehler#10051";
            case "10061":
                return "workflowobjekt_fehler#10061";
            case "10062":
                return "workflowobjekt_fehler#10062";
            case "10063":
                return "workflowobjekt_fehler#10063";
            case "10064":
                return "workflowobjekt_fehler#10064";
            case "10065":
                return "workflowobjekt_fehler#10065";
            case "10066":
                return "workflowobjekt_fehler#10066";
            case "10067":
                return "workflowobjekt_fehler#10067";
            case "10068":
                return "workflowobjekt_fehler#10068";
            case "10069":
                return "workflowobjekt_fehler#10069";
            case "10070":
                return "workflowobjekt_fehler#10070";
            case "10071":
                return "workflowobjekt_fehler#10071";
            case "10072":
                return "workflowobjekt_fehler#10072";
            case "10073":
                return "workflowobjekt_fehler#10073";
            case "10074":
                return "workflowobjekt_fehler#10074";
            case "postits":
                return "notizen";
            case "hmdworkflow3ui_previewwindow":
                return "vorschaufenster";
            case "10001":
                return "vorschaufenster#10001";
            case "10002":
                return "vorschaufenster#10002";
            case "programmeaufrufen":
                return "programmeaufrufen";
            case "10041":
                return "programmeaufrufen#10041";
            case "10042":
                return "programmeaufrufen#10042";
            case "10043":
                return "programmeaufrufen#10043";
            case "10044":
                return "programmeaufrufen#10044";
            case "10045":
                return "programmeaufrufen#10045";
            case "hmdworkflow3ui_verwaltungsdialog":
                return "verwaltung";
            case "verwaltung1":
                return "verwaltung_allgemein";
            case "verwaltung2":
                return "verwaltung_abschnitte";
            case "verwaltung3":
                return "verwaltung_felder";
            case "verwaltung4":
                return "verwaltung_kostenstellen";
            case "verwaltung5":
                return "verwaltung_cockpits";
            case "optionen":
                return "optionen";
            case "10031":
                return "optionen#10031";
            case "10032":
                return "optionen#10032";
            case "pruefergruppenbearbeiten":
                return "pruefergruppen";
            case "hmdworkflow3ui_pruefergruppenbearbeitendialog":
                return "pruefergruppen";
            case "pruefergruppebearbeiten":
                return "pruefergruppen#gruppe";
            case "pruefergruppenbearbeitenpruefer":
                return "pruefergruppen#pruefer";
            case "textbausteineditor":
                return "textbausteineditor";
            case "hmdworkflow3ui_bausteineverwaltendialog":
                return "textbausteineditor";
            case "hmdworkflow3ui_editocrsettingsdialog":
                return "ocreditor";
            case "hmdworkflow3ui_perskontoauswahldialog":
                return "lieferant_kunde_auswahl";
            case "hmdworkflow3ui_richtexteditwindow":
                return "notizenfenster";
            case "hmdworkflow3ui_kontoauswahldialog":
                return "kontoauswahl";
            case "hmdworkflow3ui_mandantauswahldialog":
                return "mandantenauswahl";
            case "aktionen":
                return "aktionen";
            case "hmdcommonui_thememanager":
            case "hmdcommonui_thememanagerdialog":
                return "themeneditor";
            case "aboutbox":
                return "aboutbox";
            case "hmdcommonui_tipsandtricksdialog":
                return "tipsandtricks";
            case "neuenlieferantanlegen":
                return "neuenlieferantanlegen";
            case "10011":
                return "neuenlieferantanlegen#10011";
            case "10021":
                return "neuenlieferantanlegen#10021";
            case "10022":
                return "neuenlieferantanlegen#10022";
            case "10023":
                return "neuenlieferantanlegen#10023";
            case "automatische_text_erkennung":
                return "automatische_text_erkennung";
        }
        // File entries are consulted only for topics the switch does not handle.
        if (_mappings.TryGetValue(helpTopic, out var helpId))
        {
            return helpId;
        }

        // An unknown topic is recorded mapped to itself and the whole dictionary is rewritten. The
        // page id then equals the lowered topic, e.g. "Foo" yields "foo", and the file can be
        // edited later to point it elsewhere. A failing write is logged and the topic is still returned.
        Trace.TraceWarning($"Helptopic {helpTopic} is unknown");
        _mappings[helpTopic] = helpTopic;
        // Only IO and access errors are caught; any other exception from serializing or writing
        // reaches the caller, with the topic already added in memory.
        try
        {
            File.WriteAllText("vallalia.workflow3.help.mapppings", JsonConvert.SerializeObject(_mappings, Formatting.Indented));
        }
        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
        {
            Trace.TraceWarning($"Help mappings could not be written: {ex.Message}");
        }
        // Because the topic is now in the dictionary, later calls for it return from TryGetValue
        // without writing again.
        return helpTopic;
    }
}
