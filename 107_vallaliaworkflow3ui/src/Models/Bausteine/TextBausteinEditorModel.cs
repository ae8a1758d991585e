using System;
using Vallalia.ComponentModel;

namespace vallalia.workflow3.ui.Models.Bausteine
{
    /// <summary>
    /// What the text block dialog (BausteineVerwaltenDialog) edits: one list of chosen bricks and
    /// the entry selected in it, which Delete and a drop on the bin remove.
    /// </summary>
    internal sealed class TextBausteinEditorModel : PropertyChangedNotifierObject
    {
        private ITextbaustein _current;

        public TextBausteinEditorModel(TextBausteinModel baustein)
        {
            Baustein = baustein ?? throw new ArgumentNullException(nameof(baustein));
        }

        public TextBausteinModel Baustein { get; }

        public ITextbaustein Current
        {
            get => _current;
            set
            {
                _current = value;
                OnPropertyChanged(nameof(Current));
            }
        }

        public void DeleteCurrent()
        {
            if (_current != null && Baustein.AuswahlFelder.Remove(_current))
                Current = null;
        }
    }
}
