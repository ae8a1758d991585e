namespace Vallalia
{
    using Vallalia.ComponentModel;
    using System.ComponentModel;

    /// <summary>
    ///   Die Suchart des Datensatzes
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum KAMSuchArt
    {        
        /// <summary>
        /// Default for records with no known search type; stays zero so unset fields read as
        /// unknown.
        /// </summary>
        Unbekannt = 0,

        /// <summary>
        /// Op ist eine Aufteilung 
        /// </summary>
        Aufteilung = 1        
    }
}
