/*
 * Mutable error record implementing IError, whose ToString joins all four fields into one log
 * line.
 */
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Interfaces;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    [System.Serializable]
    public class Error : IError
    {
        public string Uri { get; set; }
        public string RequestId { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }

        public override string ToString()
        {
            // Fields come out in a fixed order and null ones print as empty, e.g. "RequestId: r1
            // Code: 400 Description: bad Uri: /x".
            return $"RequestId: {RequestId} Code: {Code} Description: {Description} Uri: {Uri}";
        }
    }
}
