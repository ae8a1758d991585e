using System;

namespace Vallalia.Core.UI
{
    public static class WeakReferenceExtensions
    {
        /// <summary>
        /// Das referenzierte Objekt oder null, wenn es nicht mehr lebt.
        /// </summary>
        public static T TargetOrDefault<T>(this WeakReference<T> reference) where T : class
        {
            return reference != null && reference.TryGetTarget(out var target) ? target : null;
        }
    }
}
