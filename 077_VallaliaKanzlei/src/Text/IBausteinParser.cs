using System;
using System.Collections.Generic;

namespace Vallalia.Kanzlei.Text
{
    /// <summary>
    /// Setzt die Texte der Kürzel in ein Textsteuerelement ein; die Implementierung lädt
    /// Txt.RuntimeLoader aus der Text-Control-Bibliothek.
    /// </summary>
    public interface IBausteinParser : IDisposable
    {
        ITxServerTextControl CurrentTextControl { get; set; }

        bool CollectStops { get; set; }

        bool ShowStopDialog { get; set; }

        Dictionary<string, IBausteintext> Stops { get; }

        Dictionary<string, string> StopValues { get; }

        List<ITxTargetArea> GetTargetAreas(ITxServerTextControl textControl);

        List<ITxTargetArea> GetTargetAreas(ITxServerTextControl textControl, int selStart, int selEnd);

        void RebuildTextfields(ITxServerTextControl textControl);

        Dictionary<ITxTargetArea, ITxTextField> ResetAreas(ITxServerTextControl textControl, IEnumerable<ITxTargetArea> areas);

        string TrimEndNewLines(string rtf);

        void RemoveKuerzel(ITxServerTextControl textControl);

        void Purge(ITxServerTextControl textControl);

        void ParseTxTextControl(IBaustein baustein, ITxServerTextControl textControl, bool isBaseDoc);

        void ParseTxTextControl(IBaustein baustein, ITxServerTextControl textControl, bool isBaseDoc, IEnumerable<ITxTextField> extendedTextFields);
    }
}
