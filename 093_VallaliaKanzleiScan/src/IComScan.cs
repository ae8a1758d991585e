/*
 * COM contract for late-bound clients, who pass their window handle as an int; the DispIds fix
 * each method's dispatch number.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Vallalia.Kanzlei.Scan
{
    [ComVisible(true)]
    [Guid("FA394138-148D-401a-A21C-9409CD8FF470")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IComScan
    {
        [DispId(10)]
        string ScanDocument(int HWnd);
        [DispId(20)]
        bool MergeDocs(string PathName, int HWnd,
                            out string OutputFileName, out string[] FilesToDelete);
    }
}
