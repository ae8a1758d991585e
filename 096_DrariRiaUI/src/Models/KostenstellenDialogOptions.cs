/*
 * Options for the cost-centre dialog, with one extra display switch.
 */
namespace DrariRia.UI.Models
{
    public sealed class KostenstellenDialogOptions : DialogOptionsBase
    {
        public bool CanShowStellenAndTraeger { get; set; }
    }
}
