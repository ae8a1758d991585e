/*
 * COM-visible, serializable payment kinds with explicit values, so the integers seen by COM
 * clients and serialized data stay fixed.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Bescheide
{
[Guid("87C7C636-CE6D-30A3-8EEB-27B065B9400F")]
[ComVisible(true)]
[Serializable]
[EditorBrowsable(EditorBrowsableState.Never)]
public enum Zahlungstypen
{
    None = 0,
    NachzahlungErstattung = 1,
    Vorauszahlung = 2,
    NachtrVorauszahlung = 3,
}
}
