/*
 * Contract for an object that exposes an error file name and its list of error strings.
 */
using Vallalia.Portal.Connection.Uploader;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vallalia.Portal.Connection
{
    public interface IFileErrorUpload
    {
        string ErrorFileName { get; }
        List<string> Errors { get; }
    }
}
