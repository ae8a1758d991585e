/*
 * Carries the parsed Error of a failed API request alongside the usual WebException message and
 * inner exception, and ToString prints both.
 */
using System;
using System.Net;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
   public class TorderelRequestException : WebException
   {
      public TorderelRequestException(Error error, string message, Exception innerException)
         : base(message, innerException)
      {
         Error = error;
      }

      public Error Error { get; }

      public override string ToString()
      {
         return string.Format("Error: {0} InnerException: {1}", Error, InnerException);
      }
   }
}
