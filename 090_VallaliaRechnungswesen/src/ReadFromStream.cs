/*
 * Callback type that receives a stream together with a caller-supplied state object.
 */
using System.IO;

namespace Vallalia.Rechnungswesen
{
    public delegate void ReadFromStream(Stream stream, object UserState);
}
