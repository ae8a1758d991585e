/*
 * Filter input: a selection text and an optional OPOS number range.
 */
namespace Vallalia.Data.Rechnungswesen.Models
{
    public class OposFilterModel
    {
        public string Selektion { get; set; }
        public long? OposNumberFrom { get; set; }
        public long? OposNumberTo { get; set; }
    }
}
