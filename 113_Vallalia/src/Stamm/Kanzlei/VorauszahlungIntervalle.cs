/*
 * Vierteljaehrlich is 0, so it is the default value.
 */
using System;

namespace Vallalia.Stamm.Kanzlei
{

    [Serializable]
    public enum VorauszahlungIntervalle
    {
        Vierteljaehrlich = 0,
        Halbjaehrlich = 6,
        Jaehrlich = 12,
    }
}
