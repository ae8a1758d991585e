using System;
using System.Collections.Generic;
using System.Reflection;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Takes care of loading bausteindynamic assemblies and initializing them.
    /// </summary>
    internal static class BausteinDynamicManager
    {
        private static Type ibDefType = typeof(IBausteinDynamicDefinition);
        private static Type ibLoaderType = typeof(IBausteinDynamicValueLoader);

        //not versionized but loaded versionsized definitions, there is no case where they are loaded multiple places at once
        private static Dictionary<string, IBausteinDynamicDefinition> loadedDefinitions = 
            new Dictionary<string, IBausteinDynamicDefinition>();
        private static Dictionary<string, IBausteinDynamicValueLoader> loadedValueLoader =
            new Dictionary<string, IBausteinDynamicValueLoader>();

        private static Dictionary<string, Assembly> loadedAssemblies =
            new Dictionary<string, Assembly>();


        /// <summary>
        /// Failed loads are cached as null, so a missing assembly is not probed again until
        /// ClearCache; only FileNotFoundException is absorbed, other load errors propagate.
        /// </summary>
        private static Assembly FindAssembly(string assemblyName)
        {
            Assembly asm;
            if (!loadedAssemblies.TryGetValue(assemblyName, out asm))
            {
                try
                {
                    AssemblyName asmName = new AssemblyName(assemblyName);
                    asm = Assembly.Load(asmName);
                }
                catch (System.IO.FileNotFoundException)
                {
                    asm = null;
                }
                loadedAssemblies.Add(assemblyName, asm);
            }
            return asm;
        }

        /// <summary>
        /// The first type assignable to the interface is instantiated with the given constructor
        /// arguments; no match returns null. Types that cannot be loaded make GetTypes throw.
        /// </summary>
        private static object LoadInstance(Assembly assembly, Type typeOf, params object[] args)
        {
            Type[] assemblyTypes = assembly.GetTypes();
            foreach (Type aType in assemblyTypes)
            {
                if (typeOf.IsAssignableFrom(aType))
                {
                    return Activator.CreateInstance(aType, args);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the shared instance of the BausteinDynamicDefinition of the given type
        /// or null if something goes wrong.
        /// </summary>
        internal static IBausteinDynamicDefinition LoadBausteinDynamicDefinition(BausteinDynamicTyp dynamicTyp)
        {
            IBausteinDynamicDefinition dynDef;
            // Cached per assembly name, not per BausteinDynamicTyp, so the instance built with the
            // first caller's dynamicTyp is shared by every later caller of the same assembly.
            if (!loadedDefinitions.TryGetValue(dynamicTyp.AssemblyName, out dynDef))
            {
                Assembly asm = FindAssembly(dynamicTyp.AssemblyName);
                if (asm != null)
                    dynDef = LoadInstance(asm, ibDefType, dynamicTyp) as IBausteinDynamicDefinition;
                loadedDefinitions.Add(dynamicTyp.AssemblyName, dynDef);
            }
            return dynDef;
        }

        /// <summary>
        /// Returns the shared instance of the BausteinDynamicValueLoader of the given type
        /// or null if something goes wrong.
        /// </summary>
        internal static IBausteinDynamicValueLoader LoadBausteinDynamicValueLoader(
            BausteinDynamicTyp dynamicTyp, Baustein baustein)
        {
            IBausteinDynamicValueLoader loader;
            // The loader is cached per assembly name and keeps the first caller's baustein and
            // callback; later calls with another baustein get that same instance.
            if (!loadedValueLoader.TryGetValue(dynamicTyp.AssemblyName, out loader))
            {
                Assembly asm = FindAssembly(dynamicTyp.AssemblyName);
                if (asm != null)
                    loader = LoadInstance(asm, ibLoaderType, dynamicTyp, baustein, 
                        new BausteinDynamicInstanceCallback(baustein.GetBausteinDynamicInstance)) as IBausteinDynamicValueLoader;
                loadedValueLoader.Add(dynamicTyp.AssemblyName, loader);
            }
            return loader;
        }

        /// <summary>
        /// Clears the cache for not versionized assemblies, which means, all versionized
        /// assemblies will be fresh.
        /// </summary>
        internal static void ClearCache()
        {
            // Loaders are disposed before the cache is cleared, since the instances are shared and
            // owned here; definitions are dropped without disposal. Clearing the assembly cache
            // also lets failed names be retried.
            loadedDefinitions.Clear();
            foreach (IBausteinDynamicValueLoader loader in loadedValueLoader.Values)
            {
                if (loader != null)
                    loader.Dispose();
            }
            loadedValueLoader.Clear();
            loadedAssemblies.Clear();
        }
    }
}
