using System;

namespace Vallalia.Data.Faktura.Annotations
{
    /// <summary>Specifies what is considered to be used implicitly when marked with <code>MeansImplicitUseAttribute</code> or <code>UsedImplicitlyAttribute</code>.</summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default and Itself share the value 1, so a flags test cannot tell them apart.
        /// </summary>
        Default = 1,
        Itself = 1,
        /// <summary>Members of entity marked with attribute are considered used</summary>
        Members = 2,
        /// <summary>Entity marked with attribute and all its members considered used</summary>
        WithMembers = Itself | Members,
    }
}
