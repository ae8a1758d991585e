using System;

namespace Vallalia.Data.Faktura.Annotations
{
    /// <summary>Specifies the kind of program element that's implicitly used.</summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// 7 is Access, Assign and InstantiatedWithFixedConstructorSignature combined. It excludes
        /// InstantiatedNoFixedConstructorSignature (8).
        /// </summary>
        Default = 7,
        /// <summary>Only entity marked attribute will be considered as used</summary>
        Access = 1,
        /// <summary>Indicates implicit assignment or instantiation of 'Entity'</summary>
        Assign = 2,
        /// <summary>
        /// Indicates implicit instantiation of a type using fixed constructor signature.
        /// That means any unused constructor parameters won't be reported as such.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,
        /// <summary>
        /// Indicates implicit instantiation of a type.
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8,
    }
}
