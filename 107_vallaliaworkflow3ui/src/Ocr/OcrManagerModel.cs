/*
 * Editing model for the OCR settings held by an OcrManager. The constructor copies each of the
 * manager's pattern lists into its own observable collection of EditableString items. Until Save
 * runs, edits to these collections do not reach the manager. Save writes every collection into the
 * Ini settings, each encoded against its matching defaults list, and then has the manager reload.
 * The Default properties expose OcrManager's static default lists so the UI can show or restore
 * them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using vallalia.workflow3.ui.Models;
using Vallalia.Common.Ui.Utils;

namespace vallalia.workflow3.ui.Ocr;

internal sealed class OcrManagerModel
{
    /// <summary>
    /// Source of the initial lists and the object told to reload after saving; it is not modified
    /// directly here.
    /// </summary>
    private readonly OcrManager _ocrManager;

    /// <summary>
    /// Each collection is a snapshot taken once here, because ObservableCollection copies the
    /// sequence it is given. Calling ocrManager.LoadSettings later does not refresh an existing
    /// instance, so a fresh model is needed to show reloaded values.
    /// </summary>
    internal OcrManagerModel(
        OcrManager ocrManager,
        OptionsModel optionsModel
    )
    {
        _ocrManager = ocrManager;
        OptionsModel = optionsModel;

        // The nine regex lists wrap their items with true as the second EditableString argument;
        // only FormateDatums below passes false.
        RegexUstIds = new ObservableCollection<EditableString>(
            _ocrManager.RegexUstIds.Select(i => new EditableString(i, true))
        );

        RegexBelegNummern = new ObservableCollection<EditableString>(
            _ocrManager.RegexBelegNummern.Select(i => new EditableString(i, true))
        );

        RegexIbans = new ObservableCollection<EditableString>(
            _ocrManager.RegexIbans.Select(i => new EditableString(i, true))
        );

        RegexEmails = new ObservableCollection<EditableString>(
            _ocrManager.RegexEmails.Select(i => new EditableString(i, true))
        );

        RegexTelephones = new ObservableCollection<EditableString>(
            _ocrManager.RegexTelephones.Select(i => new EditableString(i, true))
        );

        RegexBetraege = new ObservableCollection<EditableString>(
            _ocrManager.RegexBetraege.Select(i => new EditableString(i, true))
        );

        RegexDatums = new ObservableCollection<EditableString>(
            _ocrManager.RegexDatums.Select(i => new EditableString(i, true))
        );

        RegexStrassenRaten = new ObservableCollection<EditableString>(
            _ocrManager.RegexStrassenRaten.Select(i => new EditableString(i, true))
        );

        RegexPlzRaten = new ObservableCollection<EditableString>(
            _ocrManager.RegexPlzRaten.Select(i => new EditableString(i, true))
        );

        // This is the one collection built with false, so its items are set up differently from
        // the regex lists above.
        FormateDatums = new ObservableCollection<EditableString>(
            _ocrManager.FormateDatums.Select(i => new EditableString(i, false))
        );
    }

    public ObservableCollection<EditableString> RegexUstIds { get; }
    public ObservableCollection<EditableString> RegexBelegNummern { get; }
    public ObservableCollection<EditableString> RegexIbans { get; }
    public ObservableCollection<EditableString> RegexEmails { get; }
    public ObservableCollection<EditableString> RegexTelephones { get; }
    public ObservableCollection<EditableString> RegexBetraege { get; }
    public ObservableCollection<EditableString> RegexDatums { get; }
    public ObservableCollection<EditableString> RegexStrassenRaten { get; }
    public ObservableCollection<EditableString> RegexPlzRaten { get; }
    public ObservableCollection<EditableString> FormateDatums { get; }
    public OptionsModel OptionsModel { get; }

    /// <summary>
    /// These ten getters read static members of OcrManager directly, with no copy made here.
    /// </summary>
    public List<string> DefaultBetraege => OcrManager.ValueFormatsDefaults;

    public List<string> DefaultDatums => OcrManager.DateFormatsDefaults;

    public List<string> DefaultIbans => OcrManager.IbanFormatsDefaults;

    public List<string> DefaultUstIds => OcrManager.UstidFormatsDefaults;

    public List<string> DefaultBelegNummern => OcrManager.BelegFormatDefaults;

    public List<string> DefaultEmails => OcrManager.EmailFormatsDefaults;

    public List<string> DefaultTelephones => OcrManager.TelephoneFormatsDefaults;

    public List<string> DefaultStrassenRaten => OcrManager.StrassenRatenDefaults;

    public List<string> DefaultPlzRaten => OcrManager.PlzRatenDefaults;

    public List<string> DefaultFormateDatums => OcrManager.DateTimeFormatsDefaults;

    /// <summary>
    /// Reached through the chain OptionsModel.WorkflowModel.SystemModel, so each link must be
    /// non-null whenever Save runs, or Save throws.
    /// </summary>
    private Ini Ini => OptionsModel.WorkflowModel.SystemModel.Ini;

    /// <summary>
    /// Each collection is projected to its strings, then passed to Encode together with the
    /// defaults list of the same kind. For example, the Iban entries pair with IbanFormatsDefaults.
    /// The result is assigned to the matching Ini property.
    /// </summary>
    public bool Save()
    {
        // UstId
        Ini.OcrRegexUstIds = RegexUstIds
            .Select(i => i.Value)
            .ToList()
            .Encode(OcrManager.UstidFormatsDefaults);

        // Beleg     
        Ini.OcrRegexBelegNummern = RegexBelegNummern
            .ToList()
            .Select(i => i.Value)
            .Encode(OcrManager.BelegFormatDefaults);

        // Iban      
        Ini.OcrRegexIbans = RegexIbans
            .ToList()
            .Select(i => i.Value)
            .Encode(OcrManager.IbanFormatsDefaults);

        // Email     
        Ini.OcrRegexEmails = RegexEmails
            .ToList()
            .Select(i => i.Value)
            .Encode(OcrManager.EmailFormatsDefaults);

        // Telefon   
        Ini.OcrRegexTelephones = RegexTelephones
            .ToList()
            .Select(i => i.Value)
            .Encode(OcrManager.TelephoneFormatsDefaults);

        // Betrag    
        Ini.OcrRegexBetraege = RegexBetraege
            .ToList()
            .Select(i => i.Value)
            .Encode(OcrManager.ValueFormatsDefaults);

        // Datum     
        Ini.OcrRegexDatums = RegexDatums
            .ToList()
            .Select(i => i.Value)
            .Encode(OcrManager.DateFormatsDefaults);

        // Strasse   
        Ini.OcrRegexStrassenRaten = RegexStrassenRaten
            .ToList()
            .Select(i => i.Value)
            .Encode(OcrManager.StrassenRatenDefaults);

        // Plz       
        Ini.OcrRegexPlzRaten = RegexPlzRaten
            .ToList()
            .Select(i => i.Value)
            .Encode(OcrManager.PlzRatenDefaults);

        // Formate Datum
        Ini.OcrFormateDatums = FormateDatums
            .ToList()
            .Select(i => i.Value)
            .Encode(OcrManager.DateTimeFormatsDefaults);

        // This must run after all Ini assignments so the manager rereads the values just written;
        // calling it earlier would load the old settings.
        _ocrManager.LoadSettings();

        // The method has no false path; when it returns normally, the result is always true, and
        // any failure surfaces as an exception.
        return true;
    }
}
