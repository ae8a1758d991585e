/*
 * Holds one IDataFactory per DataAccessType in a concurrent map and exposes the first registered
 * factory as Current. Register adds a factory, and GetDataFactory looks one up by type, yielding
 * null when it is absent. The parameterless ResolveRepository and CreateUnitOfWork forward to
 * Current, so Register must run before them. The obsolete overloads are marked as compile errors.
 */
#region Using Directives

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using Vallalia.Linq;

#endregion

namespace Vallalia.Data
{
    /// <summary>
    /// Library um eine DataFactory als statische Instanz verwaltbar zu machen.
    /// </summary>
    public static class DataFactoryRegistrar
    {
        #region Membervariablen

        /// <summary>
        /// The map is keyed by each factory's own AccessType, so one access type holds at most one
        /// factory.
        /// </summary>
        private static readonly ConcurrentDictionary<DataAccessType, IDataFactory> __registeredDataFactories = new ConcurrentDictionary<DataAccessType, IDataFactory>();

        #endregion

        #region Eigenschaften

        public static IDataFactory Current { get; private set; }

        #endregion

        #region Statische Methoden

        public static void Register(this IDataFactory factory)
        {
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));

            // TryAdd checks for a duplicate and inserts in one atomic step. A second Postgres
            // factory, for example, throws here and leaves the first one registered.
            if (!__registeredDataFactories.TryAdd(factory.AccessType, factory))
                throw new InvalidOperationException($"Eine DataFactory für {factory.AccessType} ist bereits registriert.");
            // Only the first successful registration becomes Current. Factories of other types
            // added later are not made Current here and are reached through GetDataFactory.
            if (Current == null)
                Current = factory;
        }

        [Obsolete("Register(IDataFactory) verwenden.", true)]
        public static void Register(this IDataFactory factory, bool ignoreIfExists)
        {
            Register(factory);
        }

        public static IDataFactory GetDataFactory(DataAccessType accessType)
        {
            if (!__registeredDataFactories.TryGetValue(accessType, out IDataFactory result))
                return null;

            return result;
        }

        [Obsolete("GetDataFactory(DataAccessType) verwenden.", true)]
        public static IDataFactory GetDataFactory(DataAccessType accessType, bool noExceptionWhenNotExists)
        {
            return GetDataFactory(accessType);
        }

        [Obsolete("Nicht verwenden.", true)]
        public static void SetActiveFactory(DataAccessType accessType)
        {
            if (Current != null && Current.AccessType == accessType)
                return;

            if (!__registeredDataFactories.ContainsKey(accessType))
                throw new VallaliaDataException($"Der Datenzugriff für {accessType} wurde nicht registriert.");

            Current = __registeredDataFactories[accessType];
        }

        [Obsolete("Nicht verwenden.", true)]
        public static void Unregister(DataAccessType accessType)
        {
            if (__registeredDataFactories.TryRemove(accessType, out IDataFactory old))
                old.Dispose();
        }

        [Obsolete("Nicht verwenden.", true)]
        public static void Unregister()
        {
            __registeredDataFactories.ForEach(x => { x.Value?.Dispose(); });
            __registeredDataFactories.Clear();
            Current = null;
        }

        public static T ResolveRepository<T>(IUnitOfWork unitOfWork = null)
            where T : IRepository
        {
            // Current is dereferenced directly, so calling this before any Register throws a
            // NullReferenceException instead of returning default.
            return Current.ResolveRepository<T>(unitOfWork);
        }

        public static T ResolveRepository<T>(this IDataFactory factory, IUnitOfWork unitOfWork = null)
            where T : IRepository
        {
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));

            return factory.ResolveRepository<T>(unitOfWork);
        }

        public static IUnitOfWork CreateUnitOfWork()
        {
            // Unlike ResolveRepository, this returns null when no factory has been registered.
            return Current?.CreateUnitOfWork();
        }

        #endregion
    }
}
