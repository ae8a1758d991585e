/*
 * Adapts a Bereich to IBereich by forwarding Nummer and Name to the wrapped instance each time
 * they are read.
 */
using Vallalia.Kanzlei;
using vallalia.workflow3.ui.Interfaces;

namespace vallalia.workflow3online.Models
{
    internal sealed class BereichWrapper : IBereich
    {
        private readonly Bereich _bereich;

        public BereichWrapper(Bereich bereich)
        {
            _bereich = bereich;
        }

        public int Nummer => _bereich.Nummer;
        public string Name => _bereich.Name;
    }
}
