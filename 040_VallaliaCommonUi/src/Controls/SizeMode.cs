/*
 * Sizing choices in which Normal is an alias of None. Both are 0, so they compare equal and
 * ToString may show either name.
 */
namespace Vallalia.Common.Ui.Controls
{
    public enum SizeMode
    {
        None,
        Normal = None,
        Uniform,
        UniformStretch
    }
}
