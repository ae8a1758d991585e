/*
 * Declares two dual, COM-visible interfaces: a loader that takes a file name and returns a
 * message, and that message as a read-only view of sender, recipient lists, date, subject and a
 * header dictionary.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.ComponentModel;

namespace Vallalia.Net.Mail
{
    /// <summary>
    /// The fixed GUIDs and DispIds are what COM clients bind to, early through the vtable or late
    /// by dispatch id, so changing them breaks existing clients.
    /// </summary>
    [Guid("53D62B17-5E29-417D-B21B-162657E1F5A1"), InterfaceType(ComInterfaceType.InterfaceIsDual), ComVisible(true)]
    public interface IComMailLoader
    {
        [DispId(10)]
        IComMailMessage LoadHeaders(string FileName);
    }

    [Guid("163E2F38-447D-45C8-8CDC-96202CCDB119"), InterfaceType(ComInterfaceType.InterfaceIsDual), ComVisible(true), EditorBrowsable(EditorBrowsableState.Never)]
    public interface IComMailMessage
    {
        [DispId(10)]
        string From { get; }

        [DispId(20)]
        string[] ToAddress { get; }

        [DispId(30)]
        string[] CCAddress { get; }

        [DispId(40)]
        string[] BccAddress { get; }

        [DispId(50)]
        DateTime Date { get; }

        [DispId(60)]
        string Subject { get; }
        
        [DispId(70)]
        IDictionary Headers { get; }
    }
}
