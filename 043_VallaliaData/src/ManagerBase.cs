using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Vallalia.Data
{
    /// <summary>
    /// Basis aller Verwaltungsklassen (Manager): sie arbeiten über die Verbindung eines <see cref="ManagerPool"/> und damit in
    /// dessen Transaktion.
    /// </summary>
    public abstract class ManagerBase : IDisposable
    {
        private readonly ManagerPool pool;
        private readonly bool ownPool;

        /// <summary>
        /// Erstellt einen Manager mit einem eigenen Pool für das Laufwerk; der Pool wird mit dem Manager freigegeben.
        /// </summary>
        protected ManagerBase(string laufwerk)
            : this(new ManagerPool(laufwerk), true)
        {
        }

        /// <summary>
        /// Erstellt einen Manager, der die Verbindung des Pools verwendet.
        /// </summary>
        protected ManagerBase(ManagerPool pool)
            : this(pool ?? throw new ArgumentNullException(nameof(pool)), false)
        {
        }

        /// <summary>
        /// Erstellt einen Manager auf einer bestehenden Verbindung (Transaktion muss bereits eingerichtet sein).
        /// </summary>
        protected ManagerBase(string laufwerk, VallaliaDbConnection connection)
            : this(new ManagerPool(laufwerk, connection), true)
        {
        }

        private ManagerBase(ManagerPool pool, bool ownPool)
        {
            this.pool = pool;
            this.ownPool = ownPool;
        }

        /// <summary>Der Pool, dessen Verbindung der Manager verwendet.</summary>
        public ManagerPool Pool
        {
            get { return pool; }
        }

        /// <summary>Das zentrale Laufwerk der Installation.</summary>
        public string Laufwerk
        {
            get { return pool.Laufwerk; }
        }

        /// <summary>Die Verbindung des Pools.</summary>
        public VallaliaDbConnection Connection
        {
            get { return pool.Connection; }
        }

        /// <summary>Die Art des Datenbankservers der Verbindung (für die SQL-Schreibweise der Abfragen).</summary>
        public ServerTypes ServerType
        {
            get { return Connection.ServerType; }
        }

        /// <summary>Die Id der Standardfirma des angemeldeten Benutzers.</summary>
        public long StandardFirmaId
        {
            get { return pool.StandardFirmaId; }
        }

        /// <summary>Der Manager des Typs <typeparamref name="T"/> aus demselben Pool.</summary>
        public T GetManager<T>() where T : class
        {
            return pool.GetManager<T>();
        }

        /// <summary>
        /// Der Manager aus demselben Pool, der Objekte des Typs <paramref name="objectType"/> verwaltet: bevorzugt der mit
        /// dem Namen des Typs und "Manager", sonst der am weitesten abgeleitete.
        /// </summary>
        public ManagerBase GetManager(Type objectType)
        {
            if (objectType == null)
                throw new ArgumentNullException(nameof(objectType));
            return pool.GetManager(objectType);
        }

        /// <summary>The type of the manager for <paramref name="objectType"/> (cached), as <see cref="GetManager(Type)"/> picks it.</summary>
        internal static Type ManagerTypeOf(Type objectType)
        {
            Type managerType;
            lock (managerTypes)
            {
                if (!managerTypes.TryGetValue(objectType, out managerType))
                    managerTypes.Add(objectType, managerType = FindManagerType(objectType));
            }
            return managerType;
        }

        private static readonly Dictionary<Type, Type> managerTypes = new Dictionary<Type, Type>();

        private static readonly HashSet<string> schemaDatabases = new HashSet<string>();

        /// <summary>
        /// Legt auf PostgreSQL je Datenbank einmal an, was die SQL der Manager liest (<see cref="EnsureTables"/> jedes Managers,
        /// den der Pool erstellen kann), damit keine Anweisung eine Tabelle liest, bevor ihr Manager geladen oder gespeichert hat.
        /// </summary>
        internal static void EnsureSchema(ManagerPool pool)
        {
            VallaliaDbConnection connection = pool.Connection;
            lock (schemaDatabases)
            {
                if (connection.ServerType != ServerTypes.PostgreSQL || !schemaDatabases.Add(connection.DataSource + "/" + connection.Database))
                    return;
            }
            Type[] types = LoadableTypes(typeof(ManagerBase).Assembly).ToArray();
            Type[] entities = types.Where(t => !t.IsAbstract && !t.ContainsGenericParameters && IsEntity(t)).ToArray();
            foreach (Type managerType in types.Where(t => !t.ContainsGenericParameters && Manages(typeof(ManagerBase), t)))
                ((ManagerBase)Activator.CreateInstance(managerType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { pool }, null)).EnsureTables(entities);
        }

        private static bool IsEntity(Type type)
        {
            try
            {
                return typeof(BaseObject).IsAssignableFrom(type);
            }
            catch (TypeLoadException)
            {
                // Typen, deren Abhängigkeiten fehlen (z. B. WPF unter Mono), sind keine Entitäten.
                return false;
            }
        }

        /// <summary>Legt an, was die SQL des Managers liest (<see cref="ManagerBase{T}"/>: die Tabelle seiner Entitäten).</summary>
        protected virtual void EnsureTables(Type[] entities)
        {
        }

        #region Verweise

        private static readonly Lazy<PropertyInfo[]> allReferences = new Lazy<PropertyInfo[]>(() => LoadableTypes(typeof(BaseObject).Assembly).SelectMany(DeclaredReferences).ToArray());
        private static readonly Dictionary<Type, PropertyInfo[]> referencesTo = new Dictionary<Type, PropertyInfo[]>();

        /// <summary>
        /// Die Verweise auf Objekte des Typs <paramref name="referredType"/>: je Typ mit Manager die dort deklarierten Verweise
        /// (<see cref="IsReference"/>), die ein solches Objekt halten können; die Zeilen stehen in der Tabelle des Managers des
        /// deklarierenden Typs, Spalte <c>Name + "Id"</c>.
        /// </summary>
        internal static PropertyInfo[] ReferencesTo(Type referredType)
        {
            lock (referencesTo)
            {
                if (!referencesTo.TryGetValue(referredType, out PropertyInfo[] references))
                    referencesTo.Add(referredType, references = allReferences.Value.Where(p => p.PropertyType.IsAssignableFrom(referredType) && HasManager(p.DeclaringType)).ToArray());
                return references;
            }
        }

        private static IEnumerable<PropertyInfo> DeclaredReferences(Type type)
        {
            try
            {
                if (!type.IsClass || type.IsGenericTypeDefinition || type == typeof(BaseObject) || !typeof(BaseObject).IsAssignableFrom(type))
                    return Enumerable.Empty<PropertyInfo>();
                return type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(IsReference).ToList();
            }
            catch (TypeLoadException)
            {
                // Typen, deren Abhängigkeiten fehlen (z. B. WPF unter Mono), sind keine Entitäten.
                return Enumerable.Empty<PropertyInfo>();
            }
        }

        /// <summary>Ob die Eigenschaft X ein Verweis ist: ein <see cref="BaseObject"/>, dessen Id in der long-Eigenschaft XId steht.</summary>
        internal static bool IsReference(PropertyInfo property)
        {
            return typeof(BaseObject).IsAssignableFrom(property.PropertyType) && property.GetIndexParameters().Length == 0 && IdProperty(property) != null;
        }

        /// <summary>Die Eigenschaft XId eines Verweises X (<see cref="IsReference"/>).</summary>
        internal static PropertyInfo IdProperty(PropertyInfo reference)
        {
            return reference.ReflectedType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(p => p.Name == reference.Name + "Id" && p.PropertyType == typeof(long));
        }

        /// <summary>Ob es für Objekte des Typs einen Manager gibt (<see cref="ManagerTypeOf"/>).</summary>
        internal static bool HasManager(Type objectType)
        {
            try
            {
                return ManagerTypeOf(objectType) != null;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Die Ids der Zeilen der Tabelle des Managers, deren Spalte <paramref name="idColumn"/> auf <paramref name="id"/> zeigt,
        /// gelöschte nur mit <paramref name="mitGeloeschten"/>; <c>null</c>, wenn es Tabelle oder Spalte (noch) nicht gibt.
        /// </summary>
        internal virtual List<long> LoadReferrerIds(string idColumn, long id, bool mitGeloeschten)
        {
            return null;
        }

        /// <summary>
        /// Die Regel <paramref name="action"/> der Zeilen dieses Managers, deren Verweis <paramref name="idProperty"/> auf das
        /// gelöschte Objekt <paramref name="id"/> zeigt (<see cref="Vallalia.ComponentModel.OnReferredDeletedAttribute"/>).
        /// </summary>
        internal virtual void OnReferredDeleted(PropertyInfo idProperty, long id, Vallalia.ComponentModel.DeleteReferrerAction action)
        {
        }

        /// <summary>
        /// Löscht das Objekt, auf das ein gelöschtes verwiesen hat (<see cref="Vallalia.ComponentModel.OnReferrerDeletedAttribute"/>);
        /// mit <paramref name="nurVerwaist"/> nur, wenn keine nicht gelöschte Zeile mehr darauf verweist.
        /// </summary>
        internal virtual bool RemoveReferred(long id, bool nurVerwaist)
        {
            return false;
        }

        #endregion

        private static Type FindManagerType(Type objectType)
        {
            // Managers of derived entities may manage their base (NatuerlichePersonManager is a PersonManager):
            // the manager named after the type is looked for among the managers of its base types as well.
            for (Type entity = objectType; entity != null && typeof(BaseObject).IsAssignableFrom(entity) && entity != typeof(BaseObject); entity = entity.BaseType)
            {
                Type managed = typeof(ManagerBase<>).MakeGenericType(entity);
                var candidates = LoadableTypes(managed.Assembly).Concat(objectType.Assembly == managed.Assembly ? Type.EmptyTypes : LoadableTypes(objectType.Assembly))
                    .Where(t => t.Name.EndsWith("Manager", StringComparison.Ordinal) && Manages(managed, t)).ToList();
                Type managerType = candidates.FirstOrDefault(t => t.Name == objectType.Name + "Manager")
                    ?? (entity == objectType ? candidates.FirstOrDefault(t => !candidates.Any(o => o != t && t.IsAssignableFrom(o))) : null);
                if (managerType != null)
                    return managerType;
            }
            throw new InvalidOperationException("Kein Manager für " + objectType.FullName + ".");
        }

        private static bool Manages(Type managed, Type type)
        {
            try
            {
                // Nur Manager, die der Pool mit sich selbst erstellen kann (nicht etwa einer, der in einem anderen Manager steckt).
                return !type.IsAbstract && managed.IsAssignableFrom(type)
                    && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(ManagerPool) }, null) != null;
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // Typen, deren Abhängigkeiten fehlen (z. B. WPF unter Mono), verwaltet kein Manager.
                return ex.Types.Where(t => t != null);
            }
        }

        /// <summary>Startet eine Transaktion auf der Verbindung des Pools (<c>null</c>, wenn bereits eine läuft).</summary>
        public VallaliaDbTransaction StartTransaction()
        {
            return pool.StartTransaction();
        }

        /// <summary>Erstellt einen Befehl, der abgebrochen wird, wenn <paramref name="cancellationToken"/> es verlangt.</summary>
        protected DbCommand CreateCommand(string commandText, CancellationToken cancellationToken = default)
        {
            return pool.CreateCommand(commandText, cancellationToken);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && ownPool)
                pool.Dispose();
        }
    }
}
