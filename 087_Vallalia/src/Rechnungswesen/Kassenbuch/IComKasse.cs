/*
 * Exposes a cash register's data to COM clients: client number, cash account and the account for
 * transit items, each with a getter only.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    [ComVisible(true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("9CC21D22-18F1-421F-90A0-4DA6760C491D")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IComKasse
    {
        [DispId(1)]
        int Mandant { get; }

        [DispId(2)]
        string Kassenkonto { get; }

        [DispId(3)]
        string KontoDurchlaufendePosten { get; }
    }
}
