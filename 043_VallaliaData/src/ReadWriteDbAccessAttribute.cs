/*
 * Data-free marker attribute for constructors and methods, allowed once per member and inherited.
 */
using System;

namespace Vallalia.Data
{
    [Serializable]
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class ReadWriteDbAccessAttribute : Attribute
    {
        public ReadWriteDbAccessAttribute()
        { }
    }
}
