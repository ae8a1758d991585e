/*
 * Lists the transfer states of an EDBilling record, each with a German display text that the
 * descriptive enum converter shows instead of the member name.
 */
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum EDBillingState
    {
        [Description("Nicht übertragen")]
        None,
        [Description("Wird übertragen")]
        Enqueued,
        [Description("Übertragen")]
        Transferred,
        [Description("Verarbeitet")]
        Processed,
        [Description("Fehlgeschlagen")]
        Failed
    }
}
