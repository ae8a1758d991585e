/*
 * Empty serializable message; receivers can tell it apart only by its type.
 */
namespace Vallalia.Dts
{
    using System;
    using Vallalia.ApplicationServices;

    [Serializable]
    internal sealed class ShowDownloadWindowMessage : ApplicationMessage
    {

    }
}
