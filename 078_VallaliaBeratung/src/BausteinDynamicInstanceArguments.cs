namespace Vallalia.Beratung
{
    /// <summary>   The delegate used to create an instance of an object. </summary>
    /// <param name="arguments">    The arguments for the instance creation. </param>
    /// <param name="instance">     [out] Reference to the instance created. </param>
    /// <returns>   true if it succeeds, false if it fails. </returns>
    public delegate bool BausteinDynamicInstanceCallback(IBausteinDynamicInstanceArguments arguments, out object instance);
}
