using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using Vallalia.Applications;

namespace Vallalia.Data {
    /// <summary>
    /// Abstrakte Basisklasse der Datenfabrik.
    /// </summary>
    public abstract class DataFactoryBase : IDataFactory, IDisposable {

        /// <summary>
        /// Die Liste aller verwalteten Repositories.
        /// </summary>
        protected ConcurrentDictionary<Type, Type> RegisteredRepositories { get; } = new ConcurrentDictionary<Type, Type>();


        /// <summary>
        /// Der verwendete Datenzugriffstyp der Datenfabrik.
        /// </summary>
        public abstract DataAccessType AccessType { get; }

        /// <summary>
        /// Erzeugt eine neue Unit of Work für die Datenfabrik.
        /// </summary>
        /// <returns>Die neue Unit of Work.</returns>
        public abstract IUnitOfWork CreateUnitOfWork();

        /// <summary>
        /// Initialisiert die Datenfabrik mit dem übergebenen Applikationsmodel      
        /// </summary>
        /// <param name="model">Das zu verwendende Anwendungsmodel.</param>
        protected DataFactoryBase(IApplicationModel model)
            => ApplicationModel = model ?? throw new ArgumentNullException(nameof(model));

        /// <summary>
        /// Das verwendete Anwendungsmodel.
        /// </summary>
        public virtual IApplicationModel ApplicationModel { get; }


        /// <summary>
        /// Das verwendete Anwendungsszenario.
        /// </summary>
        public ApplicationScenario ApplicationScenario
            => ApplicationModel?.ApplicationScenario ?? ApplicationScenario.Undefinied;

        /// <summary>
        /// Liefert alle registrierten Repositories.
        /// </summary>
        public IEnumerable<Type> GetRegisteredRepositories => RegisteredRepositories.Values;

        /// <summary>
        /// Fügt eine Repository-Implementierung zur Datenfabrik hinzu.
        /// </summary>
        /// <param name="interfaceType">Der Interface-Typ des Repositories.</param>
        /// <param name="classType">Der Repository-Typ, welcher das Repository repräsentiert.</param>
        /// <exception cref="ArgumentNullException">Falls der gewünschte Interface- oder Repository-Typ leer ist.</exception>
        /// <exception cref="ArgumentException">Falls der gewünschte Interface- oder Repository-Typ kein Interface oder Repository ist.</exception>
        public void AddRepository(Type interfaceType, Type classType) {
            // Typen prüfen
            if (interfaceType == null) {
                throw new ArgumentNullException(nameof(interfaceType));
            }

            if (classType == null) {
                throw new ArgumentNullException(nameof(classType));
            }

            // Only interfaces are accepted as keys because ResolveRepository looks up by its
            // generic interface type.
            if (!interfaceType.IsInterface) {
                throw new ArgumentException("Das zu registrierende Interface ist kein Interface: " + interfaceType.FullName);
            }
            if (!typeof(IRepository).IsAssignableFrom(interfaceType)) {
                throw new ArgumentException("Die zu registrierende Schnittstelle muss das IRepository-Interface implementieren: " + interfaceType.FullName);
            }
            if (!typeof(IRepository).IsAssignableFrom(classType)) {
                throw new ArgumentException("Der zu registrierende Typ muss das IRepository-Interface implementieren: " + classType.FullName);
            }

            // Klasse prüfen
            if (!classType.IsClass || classType.IsAbstract) {
                throw new ArgumentException("Der zu registrierende Typ muss eine Klasse sein, die nicht abstrakt ist: " + classType.FullName);
            }

            if (!interfaceType.IsAssignableFrom(classType)) {
                throw new ArgumentException($"Die Klasse '{classType.FullName}' implementiert nicht das Interface '{interfaceType.FullName}'.");
            }

            // Each class must also carry the marker interface of this factory's AccessType. An
            // unknown access type throws NotSupportedException here rather than ArgumentException.
            if(!GetInterfaceByAccessType().IsAssignableFrom(classType)) {
                throw new ArgumentException($"Die Klasse '{classType.FullName}' implementiert nicht das Interface '{interfaceType.FullName}' für den {nameof(AccessType)} '{AccessType}'.");
            }
            // The first registration for an interface wins. A second AddRepository call for the
            // same interface is ignored without error and keeps the earlier class.
            RegisteredRepositories.TryAdd(interfaceType, classType);
        }

        /// <summary>
        /// Leert die Liste der registrierten Repositories.
        /// </summary>
        public void ClearRepositories()
            => RegisteredRepositories.Clear();


        /// <summary>
        /// Löst ein Repository-Interface in die konkrete Repository-Implementierung auf und instanziert diese.
        /// </summary>
        /// <typeparam name="T">Das zu suchende Repository-Interface.</typeparam>
        /// <returns>Die konkrete Repository-Implementierung für das Interface.</returns>
        /// <exception cref="ArgumentException">Falls die gewünschte Schnittstelle kein Interface ist oder ein verbotenes Repository-Interface liefert.</exception>
        /// <exception cref="VallaliaDataException">Falls das Repository für die Schnittstelle nicht gefunden werden kann.</exception>
        public T ResolveRepository<T>() where T : IRepository
            => ResolveRepository<T>(null);

        /// <summary>
        /// Löst ein Repository-Interface in die konkrete Repository-Implementierung auf und instanziert diese.
        /// </summary>
        /// <typeparam name="T">Das zu suchende Repository-Interface.</typeparam>
        /// <param name="unitOfWork">Die zu verwendende Unit of Work oder <c>null</c>.</param>
        /// <returns>Die konkrete Repository-Implementierung für das Interface.</returns>
        /// <exception cref="ArgumentException">Falls die gewünschte Schnittstelle kein Interface ist, ein verbotenes Repository-Interface liefert oder der Zugriffstyp der Datenfabrik bzw. unit of Work nicht identisch ist.</exception>
        /// <exception cref="VallaliaDataException">Falls das Repository für die Schnittstelle nicht gefunden werden kann.</exception>
        public T ResolveRepository<T>(IUnitOfWork unitOfWork) where T : IRepository {
            // Typprüfung
            if (!typeof(T).IsInterface) {
                throw new ArgumentException("Der generische Typ muss zwingend ein Interface sein.");
            }

            // GetInterfaces also lists inherited interfaces, so indirect derivation from
            // IRepository is enough. IRepository itself fails here because it does not list
            // itself.
            if (!typeof(T).GetInterfaces().Contains(typeof(IRepository))) {
                throw new ArgumentException($"Der generische Typ muss zwingend von {nameof(IRepository)} ableiten.");
            }

            // A null unit of work skips this check.
            if (unitOfWork != null && AccessType != unitOfWork.AccessType) {
                throw new ArgumentException("Der Datenzugriffstyp muss für die DataFactory bzw. UnitOfWork identisch sein.");
            }

            var repositoryType = typeof(T);
            if (repositoryType == typeof(IRepository)) {
                throw new VallaliaDataException($"Das angeforderte Interface darf nicht von {nameof(IRepository)} sein.");
            }

            // The backend marker interfaces cannot be resolved themselves; only concrete
            // repository interfaces built on them can.
            if (repositoryType == typeof(IAccessRepository)) {
                throw new VallaliaDataException($"Das angeforderte Interface darf nicht von {nameof(IAccessRepository)} sein.");
            }

            if (repositoryType == typeof(IOnlineRepository)) {
                throw new VallaliaDataException($"Das angeforderte Interface darf nicht von {nameof(IOnlineRepository)} sein.");
            }

            if (repositoryType == typeof(IPostgresRepository)) {
                throw new VallaliaDataException($"Das angeforderte Interface darf nicht von {nameof(IPostgresRepository)} sein.");
            }

            if (repositoryType == typeof(IFakeRepository)) {
                throw new VallaliaDataException($"Das angeforderte Interface darf nicht von {nameof(IFakeRepository)} sein.");
            }

            Type classType = null;
            try {
                // A cache hit skips the assembly search. A miss registers what it finds, so the
                // next call for the same interface hits the cache.
                classType = RegisteredRepositories.TryGetValue(typeof(T), out var registeredType) ? registeredType : TryToFindAndRegisterRepository(typeof(T));

                // The implementation needs a public constructor that takes this factory as its
                // single argument. Otherwise the general catch below wraps the failure.
                var result = (T)Activator.CreateInstance(classType, this);
                // Called even when unitOfWork is null.
                result.SetUnitOfWork(unitOfWork);

                return result;
            }
            catch (InvalidOperationException ex) {
                // InvalidOperationException comes from SingleOrDefault, for example when two types
                // in the backend assembly implement the interface or two signed loaded assemblies
                // share the name.
                throw new VallaliaDataException($"Das Repository für das Interface {typeof(T).FullName} lässt sich nicht instanzieren.", ex);
            }
            catch (VallaliaDataException) {
                throw;
            }
            catch (ReflectionTypeLoadException ex) {
                // Loader messages are appended one per line, each prefixed with "- ". The original
                // exception is not attached.
                throw new VallaliaDataException($"Das Repository {classType?.FullName} lässt sich nicht für das Interface {typeof(T).FullName} instanzieren."
                        + string.Join(string.Empty, ex.LoaderExceptions.Select(x => "\n- " + x.Message)));
            }
            catch (Exception ex){
                throw new VallaliaDataException($"Das Repository {classType?.FullName} lässt sich nicht für das Interface {typeof(T).FullName} instanzieren.", ex);
            }
        }

        private Type TryToFindAndRegisterRepository(Type typeInterface) {
            // Only assemblies that pass CheckAssemblySign count as already loaded.
            static Assembly GetLoadedAssemblyByName(string name) => AppDomain.CurrentDomain.GetAssemblies().SingleOrDefault(assembly => assembly.GetName().Name == name && CheckAssemblySign(assembly));
            Assembly LoadAssemblyByName(string name) {
                // Only the application base directory is searched, for a file named after the
                // assembly plus ".dll".
                var locationPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".dll");

                if (!File.Exists(locationPath)) {
                    return null;
                }

                try {
                    var assembly = Assembly.LoadFile(locationPath);

                    // An assembly that fails the signature check is treated like a missing file,
                    // so the caller reports it as not found.
                    return CheckAssemblySign(assembly) ? assembly : null;
                } catch (Exception ex) {
                    // This exception passes through the VallaliaDataException rethrow in
                    // ResolveRepository unchanged.
                    throw new VallaliaDataException($"Die Assembly '{locationPath}' konnte nicht geladen werden.", ex);
                }
            }


            // Example: an interface defined in Vallalia.Data resolved by a Postgres factory is
            // looked up in Vallalia.Data.Postgres.
            var assemblyName = GetAssemblyNameByInterface(typeInterface);
            var classType = (GetLoadedAssemblyByName(assemblyName) ?? LoadAssemblyByName(assemblyName)
                       ?? throw new VallaliaDataException("Die konkrete Implementierung vom Interface " + typeInterface.FullName + " konnte nicht in der Assembly '" + assemblyName + "' gefunden werden.")).GetTypes()
                                     .SingleOrDefault(x => x.IsClass && !x.IsAbstract && x.GetInterfaces().Contains(typeInterface));


            if (classType == null) {
                return null;
            }

            // The found class goes through the same checks as a manual registration. An
            // ArgumentException here ends up wrapped by ResolveRepository.
            AddRepository(typeInterface, classType);

            return classType;
        }


        /// <summary>
        /// Maps the access type to the marker interface every registered class must implement.
        /// </summary>
        private Type GetInterfaceByAccessType()
            => AccessType switch
            {
                DataAccessType.Access => typeof(IAccessRepository),
                DataAccessType.Postgres => typeof(IPostgresRepository),
                DataAccessType.Online => typeof(IOnlineRepository),
                DataAccessType.Fake => typeof(IFakeRepository),
                _ => throw new NotSupportedException($"Der Zugriffstyp '{AccessType}' ist falsch bzw. wird nicht unterstützt."),
            };
        internal static bool CheckAssemblySign(Assembly assembly) {

            if (assembly == null) {
                return false;
            }

            // Token bytes become lowercase hex pairs. Only a match with the constant counts as
            // signed, with case ignored.
            var tokenString = string.Join(string.Empty, assembly.GetName().GetPublicKeyToken().Select(b => b.ToString("x2")));
            return "3d2226e8d0d9d6a8".Equals(tokenString, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// Access has no naming convention, so automatic lookup throws and Access repositories must
        /// be registered with AddRepository beforehand.
        /// </summary>
        private string GetAssemblyNameByInterface(Type typeInterface) {
            var assemblyName = typeInterface.Assembly.GetName().Name;
            return AccessType switch
            {
                DataAccessType.Postgres => assemblyName + ".Postgres",
                DataAccessType.Online => assemblyName + ".Online",
                DataAccessType.Fake => assemblyName + ".Fake",
                _ => throw new NotSupportedException($"Der Zugriffstyp '{AccessType}' wird nicht unterstützt. Schnittstellen müssen manuell registriert werden."),
            };
        }

        #region IDisposable
        /// <summary>
        /// Gibt Ressourcen frei.
        /// </summary>
        public void Dispose() {
            // Dispose(true) runs before SuppressFinalize so that the finalizer does not call
            // Dispose again for an instance already disposed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Gibt Ressourcen frei.
        /// </summary>
        /// <param name="disposing">Ein Wert, der angibt, ob die verwalteten Ressourcen freigegeben werden sollen (entfernte Implementierung). </param>
        protected virtual void Dispose(bool disposing) {
        }
        /// <summary>
        /// Beschreibt den Destruktor.
        /// </summary>
        ~DataFactoryBase() {
            // Passes false because other managed objects may already be finalized at this point.
            // Overrides must not touch them in that case.
            Dispose(false);
        }
        #endregion 

    }
}
