/*
 * Holds one settable Guid, FileId, and has only a parameterless constructor.
 */
using System;
using Newtonsoft.Json;

namespace Vallalia.Portal.Connection.Api
{
    public class FileMetadataResponse
    {
        public Guid FileId { get; set; }

        public FileMetadataResponse()
        {
        }
    }
}
