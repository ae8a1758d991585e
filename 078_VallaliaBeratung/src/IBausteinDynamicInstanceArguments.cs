/*
 * Exposes the dynamic value loader that the instance arguments carry.
 */
namespace Vallalia.Beratung {
    public interface IBausteinDynamicInstanceArguments {

        IBausteinDynamicValueLoader DynamicTypLoader { get; }
    }
}
