/*
 * Declares a serializable document-kind enum numbered from 1 and a callback taking a saved flag,
 * template and file names, and caller state.
 */
using System;


namespace Vallalia.Kanzlei.Text
{
    [Serializable]
    internal enum DokumentTyp
    {
        HauptDokument = 1,
        HilfsDokument = 2,
        GliederungsDokument = 3,
    }

    public delegate void EditorClosedCallback(bool saved, String templateName, string fileName, object userState);
}
