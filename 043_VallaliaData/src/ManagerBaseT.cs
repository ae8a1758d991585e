using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Vallalia.ComponentModel;

namespace Vallalia.Data
{
    /// <summary>
    /// Basis der Verwaltungsklassen einer Entität: lädt, speichert und löscht Objekte des Typs <typeparamref name="T"/>
    /// in der Tabelle der Entität. Die Spalten sind die (klein geschriebenen) öffentlichen Eigenschaften einfacher Typen;
    /// Gelöschte Objekte bleiben mit <c>geloescht = TRUE</c> in der Tabelle.
    /// </summary>
    /// <remarks>
    /// Auf PostgreSQL legt der Manager die Tabelle beim ersten Zugriff an und ergänzt fehlende Spalten (das Schema).
    /// </remarks>
    public abstract class ManagerBase<T> : ManagerBase, IBaseObjectSaver where T : BaseObject
    {
        private static readonly string[] baseColumns = { "Id", "Geloescht", "ErstelltVon", "ErstelltAm", "GeaendertVon", "GeaendertAm", "ErstelltVonFirmaId" };
        private static readonly Dictionary<Type, PropertyInfo[]> columnCache = new Dictionary<Type, PropertyInfo[]>();
        private static readonly HashSet<string> checkedTables = new HashSet<string>();

        protected ManagerBase(string laufwerk)
            : base(laufwerk)
        {
        }

        protected ManagerBase(ManagerPool pool)
            : base(pool)
        {
        }

        protected ManagerBase(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Der Name der Tabelle: der klein geschriebene Name der Klasse, die direkt von <see cref="BaseObject"/> erbt.
        /// </summary>
        protected virtual string TableName
        {
            get { return StandardFromList; }
        }

        /// <summary>Die Tabelle der Entität, wie sie in FROM-Klauseln der von Hand geschriebenen Abfragen steht.</summary>
        public static string StandardFromList
        {
            get
            {
                Type type = typeof(T);
                while (type.BaseType != null && type.BaseType != typeof(BaseObject))
                    type = type.BaseType;
                return type.Name.ToLowerInvariant();
            }
        }

        /// <summary>
        /// Die gespeicherten Spalten der Entität mit der Tabelle davor, in der Reihenfolge, in der
        /// <see cref="LoadFromReader(DbDataReader, T, int)"/> sie liest (die Id zuerst); klein geschrieben und ohne
        /// Anführungszeichen, wie die von Hand geschriebenen Abfragen einzelne Spalten darin ersetzen (z. B. „tabelle.id, “).
        /// </summary>
        public static string StandardFieldList
        {
            get { return string.Join(", ", StandardFields.Select(p => StandardFromList + "." + p.Name.ToLowerInvariant())); }
        }

        /// <summary>Die Zahl der Spalten von <see cref="StandardFieldList"/>.</summary>
        public static int StandardFieldCount
        {
            get { return StandardFields.Length; }
        }

        private static PropertyInfo[] StandardFields
        {
            get { return GetColumns(typeof(T)).OrderBy(p => p.Name == "Id" ? 0 : 1).ToArray(); }
        }

        /// <summary>Liest die Spalten von <see cref="StandardFieldList"/> ab der ersten Spalte in das Objekt.</summary>
        public static int LoadFromReader(DbDataReader reader, T obj)
        {
            return LoadFromReader(reader, obj, 0);
        }

        /// <summary>
        /// Liest die Spalten von <see cref="StandardFieldList"/>, die ab <paramref name="offset"/> im Ergebnis stehen, in
        /// das Objekt; danach gilt es als unverändert.
        /// </summary>
        /// <returns>Die Stelle hinter der letzten gelesenen Spalte.</returns>
        public static int LoadFromReader(IDataReader reader, T obj, int offset)
        {
            if (reader == null)
                throw new ArgumentNullException(nameof(reader));
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            obj.BeginInit();
            foreach (PropertyInfo property in StandardFields)
            {
                if (!reader.IsDBNull(offset))
                    property.SetValue(obj, ToPropertyValue(reader.GetValue(offset), property.PropertyType));
                offset++;
            }
            obj.EndInit();
            obj.Changed = false;
            return offset;
        }

        #region Laden

        /// <summary>
        /// Lädt die Objekte mit den <paramref name="ids"/>, auch gelöschte (die Aufrufer prüfen <see cref="BaseObject.Geloescht"/>),
        /// oder alle nicht gelöschten, wenn keine angegeben sind.
        /// </summary>
        public Dictionary<long, T> LoadList(IEnumerable<long> ids)
        {
            return LoadList(ids, CancellationToken.None);
        }

        /// <inheritdoc cref="LoadList(IEnumerable{long})"/>
        public Dictionary<long, T> LoadList(IEnumerable<long> ids, CancellationToken cancellationToken)
        {
            return Load(typeof(T), IdCondition(ids, out object[] values), values, CreateObject, null, false, cancellationToken);
        }

        /// <summary>Wie <see cref="LoadList(IEnumerable{long})"/>; mit <paramref name="loadListBrowsableProperties"/> nur die in Listen gezeigten Eigenschaften.</summary>
        public Dictionary<long, T> LoadList(IEnumerable<long> ids, bool loadListBrowsableProperties)
        {
            return Load(typeof(T), IdCondition(ids, out object[] values), values, CreateObject, null, loadListBrowsableProperties, CancellationToken.None);
        }

        /// <summary>Lädt die Objekte als <typeparamref name="TResult"/>.</summary>
        public Dictionary<long, TResult> LoadList<TResult>(IEnumerable<long> ids) where TResult : T, new()
        {
            return LoadList<TResult>(ids, null, false);
        }

        /// <summary>Lädt alle nicht gelöschten Objekte als <typeparamref name="TResult"/>.</summary>
        public Dictionary<long, TResult> LoadList<TResult>(CancellationToken cancellationToken) where TResult : T, new()
        {
            return Load(typeof(TResult), IdCondition(null, out object[] values), values, r => new TResult(), null, false, cancellationToken);
        }

        /// <summary>
        /// Lädt die Objekte als <typeparamref name="TResult"/>; <paramref name="instanceCreated"/> erhält jedes geladene Objekt.
        /// Mit <paramref name="loadListBrowsableProperties"/> werden nur die in Listen gezeigten Eigenschaften geladen.
        /// </summary>
        public Dictionary<long, TResult> LoadList<TResult>(IEnumerable<long> ids, InstanceCreatedDelegate<TResult> instanceCreated, bool loadListBrowsableProperties) where TResult : T, new()
        {
            return Load(typeof(TResult), IdCondition(ids, out object[] values), values, r => new TResult(), instanceCreated, loadListBrowsableProperties, CancellationToken.None);
        }

        /// <summary>
        /// Lädt die Objekte zum Stichtag als <typeparamref name="TResult"/>; die Basis kennt keine datierten Daten und lädt sie
        /// wie <see cref="LoadList{TResult}(IEnumerable{long}, InstanceCreatedDelegate{TResult}, bool)"/>.
        /// </summary>
        public virtual Dictionary<long, TResult> LoadList<TResult>(IEnumerable<long> ids, DateTime stichtag, InstanceCreatedDelegate<TResult> instanceCreated = null) where TResult : T, new()
        {
            return LoadList<TResult>(ids, instanceCreated, false);
        }

        /// <inheritdoc cref="LoadList{TResult}(IEnumerable{long}, InstanceCreatedDelegate{TResult}, bool)"/>
        public Dictionary<long, TResult> LoadList<TResult>(IEnumerable<long> ids, InstanceCreatedDelegate<TResult> instanceCreated, bool loadListBrowsableProperties = false, CancellationToken cancellationToken = default) where TResult : T, new()
        {
            return Load(typeof(TResult), IdCondition(ids, out object[] values), values, r => new TResult(), instanceCreated, loadListBrowsableProperties, cancellationToken);
        }

        /// <summary>Lädt ein Objekt mit allem, was es selbst speichert; <c>null</c>, wenn es die Id nicht gibt.</summary>
        public virtual TResult LoadFull<TResult>(long id) where TResult : T, new()
        {
            return LoadList<TResult>(new[] { id }).TryGetValue(id, out TResult result) ? result : null;
        }

        /// <summary>Lädt ein Objekt zum Stichtag; die Basis kennt keine datierten Daten und lädt es wie <see cref="LoadFull{TResult}(long)"/>.</summary>
        public virtual TResult LoadFull<TResult>(long id, DateTime stichtag) where TResult : T, new()
        {
            return LoadFull<TResult>(id);
        }

        /// <summary>
        /// Lädt die Objekte, auf die <paramref name="obj"/> über eine Id verweist (Eigenschaft X mit XId und XLoaded), mit den
        /// Managern desselben Pools; schon geladene nur mit <paramref name="reload"/>. Verweise ohne Manager oder auf nicht
        /// vorhandene Zeilen bleiben, wie sie sind; der Änderungsstand des Objekts bleibt.
        /// </summary>
        public void LoadAllProperties(T obj, bool reload)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            bool changed = obj.Changed;
            PropertyInfo[] properties = obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo property in properties.Where(p => typeof(BaseObject).IsAssignableFrom(p.PropertyType) && p.CanWrite && p.GetIndexParameters().Length == 0))
            {
                PropertyInfo idProperty = properties.FirstOrDefault(p => p.Name == property.Name + "Id" && p.PropertyType == typeof(long));
                PropertyInfo loadedProperty = properties.FirstOrDefault(p => p.Name == property.Name + "Loaded" && p.PropertyType == typeof(bool));
                if (idProperty == null || loadedProperty == null)
                    continue;
                long id = (long)idProperty.GetValue(obj);
                if (id < 1 || ((bool)loadedProperty.GetValue(obj) && !reload))
                    continue;
                ManagerBase manager;
                try
                {
                    manager = GetManager(property.PropertyType);
                }
                catch (InvalidOperationException)
                {
                    continue;
                }
                MethodInfo loadList = manager.GetType().GetMethods().First(m => m.Name == nameof(LoadList) && !m.IsGenericMethodDefinition
                    && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(IEnumerable<long>) }));
                var loaded = (System.Collections.IDictionary)loadList.Invoke(manager, new object[] { new[] { id } });
                object value = loaded.Contains(id) ? loaded[id] : null;
                if (value == null || !property.PropertyType.IsInstanceOfType(value))
                    continue;
                property.SetValue(obj, value);
                if (loadedProperty.CanWrite)
                    loadedProperty.SetValue(obj, true);
            }
            obj.Changed = changed;
        }

        /// <summary>
        /// Lädt die nicht gelöschten Objekte, die <paramref name="condition"/> erfüllen (Platzhalter @Name, Werte der Reihe nach).
        /// </summary>
        protected Dictionary<long, T> LoadWhere(string condition, params object[] values)
        {
            return Load(typeof(T), "geloescht = FALSE AND (" + condition + ")", values, CreateObject, null, false, CancellationToken.None);
        }

        /// <summary>
        /// Lädt die Objekte als <typeparamref name="TResult"/>, die <paramref name="condition"/> erfüllen (Platzhalter @Name, Werte der
        /// Reihe nach); gelöschte nur mit <paramref name="includeDeleted"/>.
        /// </summary>
        protected Dictionary<long, TResult> LoadWhere<TResult>(bool includeDeleted, string condition, params object[] values) where TResult : T, new()
        {
            return Load(typeof(TResult), (includeDeleted ? string.Empty : "geloescht = FALSE AND ") + "(" + condition + ")", values, r => new TResult(), null, false, CancellationToken.None);
        }

        /// <summary>
        /// Erstellt das Objekt für eine Zeile. Bei abstrakten Entitäten (Person, Konto) wählt der abgeleitete Manager hier
        /// den Typ.
        /// </summary>
        protected virtual T CreateObject(DbDataReader reader)
        {
            return (T)Activator.CreateInstance(typeof(T));
        }

        private static string IdCondition(IEnumerable<long> ids, out object[] values)
        {
            long[] list = ids?.Distinct().ToArray() ?? new long[0];
            values = new object[] { list };
            if (list.Length == 0)
                return "geloescht = FALSE";
            return "id IN (" + string.Join(", ", list.Select((id, i) => "@id" + i)) + ")";
        }

        private Dictionary<long, TResult> Load<TResult>(Type type, string condition, object[] values, Func<DbDataReader, TResult> create,
            InstanceCreatedDelegate<TResult> instanceCreated, bool onlyListBrowsable, CancellationToken cancellationToken) where TResult : T
        {
            EnsureTable(type);
            var result = new Dictionary<long, TResult>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT * FROM " + TableName + " WHERE " + condition, values))
            {
                var columnsByType = new Dictionary<Type, Dictionary<string, PropertyInfo>>();
                while (reader.Read())
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    TResult obj = create(reader);
                    if (!columnsByType.TryGetValue(obj.GetType(), out Dictionary<string, PropertyInfo> byName))
                        columnsByType.Add(obj.GetType(), byName = GetColumns(obj.GetType())
                            .Where(p => !onlyListBrowsable || p.Name == "Id" || IsListBrowsable(p)).ToDictionary(p => p.Name.ToLowerInvariant()));
                    obj.BeginInit();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        if (!reader.IsDBNull(i) && byName.TryGetValue(reader.GetName(i).ToLowerInvariant(), out PropertyInfo property))
                            property.SetValue(obj, ToPropertyValue(reader.GetValue(i), property.PropertyType));
                    }
                    obj.EndInit();
                    obj.Changed = false;
                    result[obj.Id] = obj;
                    instanceCreated?.Invoke(obj);
                }
            }
            return result;
        }

        private static bool IsListBrowsable(PropertyInfo property)
        {
            var attribute = (ListBrowsableAttribute)Attribute.GetCustomAttribute(property, typeof(ListBrowsableAttribute));
            return attribute == null || attribute.Browsable;
        }

        private static object ToPropertyValue(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
                return value;
            if (target.IsEnum)
                return Enum.ToObject(target, Convert.ToInt64(value));
            return Convert.ChangeType(value, target);
        }

        #endregion

        #region Speichern

        /// <summary>Die kleinste Id, die <see cref="InsertNew"/> vergibt; kleinere gehören vordefinierten Objekten.</summary>
        protected virtual long FirstId
        {
            get { return 1; }
        }

        /// <summary>Speichert ein neues Objekt und setzt seine Id.</summary>
        public void InsertNew(T obj)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            EnsureTable(obj.GetType());
            if (obj.Id == 0 && FirstId > 1)
                obj.Id = Math.Max(FirstId, VallaliaDataConnector.ExecuteScalarLong(Connection, "SELECT COALESCE(MAX(id), 0) + 1 FROM " + TableName));
            obj.Stamp(Environment.UserName, DateTime.Now);
            var columns = GetColumns(obj.GetType()).Where(p => p.Name != "Id" || obj.Id != 0).ToList();
            string sql = "INSERT INTO " + TableName + " (" + string.Join(", ", columns.Select(p => Quote(p.Name))) + ") VALUES ("
                + string.Join(", ", columns.Select(p => "@" + p.Name)) + ") RETURNING id";
            obj.Id = VallaliaDataConnector.ExecuteScalarLong(Connection, sql, columns.Select(p => ToDbValue(p, GetColumnValue(p, obj))).ToArray());
            WriteHistory(obj);
            obj.Changed = false;
        }

        /// <summary>Schreibt die Werte eines gespeicherten Objekts zurück.</summary>
        /// <exception cref="VallaliaDbException">Die Zeile des Objekts gibt es nicht.</exception>
        public void UpdateExisting(T obj)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            EnsureTable(obj.GetType());
            obj.Stamp(Environment.UserName, DateTime.Now);
            var columns = GetColumns(obj.GetType()).Where(p => p.Name != "Id").ToList();
            string sql = "UPDATE " + TableName + " SET " + string.Join(", ", columns.Select(p => Quote(p.Name) + " = @" + p.Name)) + " WHERE id = @Id";
            var values = columns.Select(p => ToDbValue(p, GetColumnValue(p, obj))).Concat(new object[] { obj.Id }).ToArray();
            if (VallaliaDataConnector.ExecuteNonQuery(Connection, sql, values) == 0)
                throw new VallaliaDbException(typeof(T).Name + " " + obj.Id + " gibt es nicht in " + TableName + ".");
            WriteHistory(obj);
            obj.Changed = false;
        }

        /// <summary>Speichert ein Objekt: neu, geändert oder zum Löschen markiert.</summary>
        public virtual void Save(T obj)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            if (obj.IsNew)
            {
                if (!obj.Geloescht)
                    InsertNew(obj);
            }
            else if (obj.Geloescht)
                RemoveExisting(obj);
            else if (obj.Changed)
                UpdateExisting(obj);
        }

        /// <summary>Speichert die Objekte der Reihe nach.</summary>
        public void Save(IEnumerable<T> objs)
        {
            if (objs == null)
                throw new ArgumentNullException(nameof(objs));
            foreach (T obj in objs.ToList())
                Save(obj);
        }

        /// <summary>Markiert das Objekt mit der Id als gelöscht und wendet die Löschregeln seiner Verweise an (<see cref="ApplyDeleteRules"/>).</summary>
        /// <returns><c>true</c>, wenn es das Objekt gab und es nicht schon gelöscht war.</returns>
        public virtual bool RemoveExisting(long id)
        {
            if (!SetGeloescht(id, true))
                return false;
            ApplyDeleteRules(id);
            return true;
        }

        /// <summary>
        /// Die Löschregeln für das eben als gelöscht markierte Objekt: Zeilen, die mit <see cref="OnReferredDeletedAttribute"/>
        /// Cascade auf es verweisen, löscht ihr eigener Manager (mit deren Regeln), bei SetNull wird ihr Verweis geleert; ein
        /// Objekt, auf das es mit <see cref="OnReferrerDeletedAttribute"/> Cascade verweist, wird gelöscht, bei CascadeOrphaned nur,
        /// wenn keine andere nicht gelöschte Zeile mehr darauf verweist. Schon gelöschte Objekte werden nicht erneut behandelt;
        /// daran enden Zyklen.
        /// </summary>
        private void ApplyDeleteRules(long id)
        {
            if (!LoadList(new[] { id }).TryGetValue(id, out T obj))
                return;
            foreach (PropertyInfo reference in ReferencesTo(obj.GetType()))
            {
                var rule = (OnReferredDeletedAttribute)Attribute.GetCustomAttribute(reference, typeof(OnReferredDeletedAttribute));
                if (rule != null && rule.Action != DeleteReferrerAction.NoAction)
                    GetManager(reference.DeclaringType).OnReferredDeleted(IdProperty(reference), id, rule.Action);
            }
            foreach (PropertyInfo reference in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(IsReference))
            {
                var rule = (OnReferrerDeletedAttribute)Attribute.GetCustomAttribute(reference, typeof(OnReferrerDeletedAttribute));
                long referredId = (long)IdProperty(reference).GetValue(obj);
                if (rule != null && rule.Action != DeleteReferredAction.NoAction && referredId > 0 && HasManager(reference.PropertyType))
                    GetManager(reference.PropertyType).RemoveReferred(referredId, rule.Action == DeleteReferredAction.CascadeOrphaned);
            }
        }

        internal override List<long> LoadReferrerIds(string idColumn, long id, bool mitGeloeschten)
        {
            // Auf PostgreSQL bricht eine fehlgeschlagene Abfrage die offene Transaktion ab, daher dort vorher nachsehen; andere
            // Server (Access kennt information_schema nicht) melden eine fehlende Tabelle oder Spalte mit einem Fehler.
            bool postgre = Connection.ServerType == ServerTypes.PostgreSQL;
            if (postgre && VallaliaDataConnector.ExecuteScalarLong(Connection, "SELECT COUNT(*) FROM information_schema.columns WHERE table_name = @Tabelle AND column_name = @Spalte",
                TableName, idColumn.ToLowerInvariant()) == 0)
                return null;
            var ids = new List<long>();
            try
            {
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT id FROM " + TableName + " WHERE " + Quote(idColumn) + " = @Id"
                    + (mitGeloeschten ? string.Empty : " AND geloescht = FALSE") + " ORDER BY id", id))
                {
                    while (reader.Read())
                        ids.Add(Convert.ToInt64(reader.GetValue(0)));
                }
            }
            catch (DbException) when (!postgre)
            {
                return null;
            }
            return ids;
        }

        internal override void OnReferredDeleted(PropertyInfo idProperty, long id, DeleteReferrerAction action)
        {
            List<long> referrers = LoadReferrerIds(idProperty.Name, id, action == DeleteReferrerAction.SetNull) ?? new List<long>();
            if (action == DeleteReferrerAction.SetNull && referrers.Count > 0)
                VallaliaDataConnector.ExecuteNonQuery(Connection, "UPDATE " + TableName + " SET " + Quote(idProperty.Name) + " = @Leer WHERE " + Quote(idProperty.Name) + " = @Id",
                    ToDbValue(idProperty, 0L), id);
            else if (action == DeleteReferrerAction.Cascade)
                referrers.ForEach(referrer => RemoveExisting(referrer));
        }

        internal override bool RemoveReferred(long id, bool nurVerwaist)
        {
            if (nurVerwaist && LoadList(new[] { id }).TryGetValue(id, out T obj)
                && ReferencesTo(obj.GetType()).Any(r => GetManager(r.DeclaringType).LoadReferrerIds(r.Name + "Id", id, false)?.Count > 0))
                return false;
            return RemoveExisting(id);
        }

        /// <summary>Markiert das Objekt als gelöscht.</summary>
        /// <returns><c>true</c>, wenn es das Objekt gab und es nicht schon gelöscht war.</returns>
        public bool RemoveExisting(T obj)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            bool removed = RemoveExisting(obj.Id);
            obj.Geloescht = true;
            obj.Changed = false;
            return removed;
        }

        bool IBaseObjectSaver.RemoveExisting(BaseObject obj)
        {
            return RemoveExisting((T)obj);
        }

        /// <summary>Holt ein gelöschtes Objekt zurück.</summary>
        public void Undelete(long id)
        {
            SetGeloescht(id, false);
        }

        private bool SetGeloescht(long id, bool geloescht)
        {
            EnsureTable(typeof(T));
            return VallaliaDataConnector.ExecuteNonQuery(Connection, "UPDATE " + TableName + " SET geloescht = @Geloescht WHERE id = @Id AND geloescht <> @Bisher",
                geloescht, id, geloescht) > 0;
        }

        private static object ToDbValue(object value)
        {
            return value is DateTime date && date == DateTime.MinValue ? null : value;
        }

        /// <summary>Der Wert der Eigenschaft für ihre Spalte; eine abgeleitete Klasse gibt für berechnete Eigenschaften null.</summary>
        protected virtual object GetColumnValue(PropertyInfo property, T obj)
        {
            return property.GetValue(obj);
        }

        /// <summary>Der Wert einer Spalte beim Speichern; ein Manager, dessen Abfragen eine leere Id als NULL lesen, setzt ihn hier.</summary>
        protected virtual object ToDbValue(PropertyInfo property, object value)
        {
            return ToDbValue(value);
        }

        #endregion

        #region Zuordnungen zum Stichtag

        /// <summary>
        /// Lädt die datierten Zuordnungen der Objekte <paramref name="ids"/> aus der Tabelle <paramref name="besitzerTabelle"/>
        /// zur Eigenschaft <paramref name="eigenschaft"/>: Tabelle <c>besitzertabelle + eigenschaft</c> mit den Spalten
        /// <c>besitzertabelle + "id"</c>, <c>eigenschaft + "id"</c>, gueltigab, gueltigbis, geloescht. Die zugeordneten
        /// Objekte lädt der Aufrufer (nur <see cref="StichtagZuordnung{T}.EigenschaftId"/> ist gesetzt).
        /// </summary>
        /// <param name="nurAmStichtag">Nur die am <paramref name="stichtag"/> gültigen Zuordnungen (Annahme aus den Aufrufern).</param>
        /// <param name="ohneGeloeschte">Gelöschte Zuordnungen weglassen; sonst kommen sie mit <c>Geloescht</c> (Annahme aus den Aufrufern).</param>
        /// <returns>Je Besitzer-Id, die eine Zuordnung hat, ihre Zuordnungen nach Beginn.</returns>
        protected Dictionary<long, StichtagZuordnungCollection<TEigenschaft>> LoadZuordnungCollection<TEigenschaft>(IEnumerable<long> ids, DateTime stichtag,
            bool nurAmStichtag, string besitzerTabelle, string eigenschaft, bool ohneGeloeschte = false, CancellationToken cancellationToken = default(CancellationToken))
            where TEigenschaft : BaseObject
        {
            var result = new Dictionary<long, StichtagZuordnungCollection<TEigenschaft>>();
            long[] list = ids?.Distinct().ToArray() ?? new long[0];
            if (list.Length == 0)
                return result;
            string tabelle = EnsureZuordnungTable(besitzerTabelle, eigenschaft);
            string besitzerSpalte = Quote(besitzerTabelle + "id");
            var sql = new StringBuilder("SELECT id, " + besitzerSpalte + ", " + Quote(eigenschaft + "id") + ", gueltigab, gueltigbis, geloescht FROM " + tabelle
                + " WHERE " + besitzerSpalte + " IN (" + string.Join(", ", list.Select((id, i) => "@id" + i)) + ")");
            var values = new List<object> { list };
            if (ohneGeloeschte)
                sql.Append(" AND geloescht = FALSE");
            if (nurAmStichtag)
            {
                sql.Append(" AND (gueltigab IS NULL OR gueltigab <= @Stichtag) AND (gueltigbis IS NULL OR gueltigbis >= @Stichtag2)");
                values.Add(stichtag.Date);
                values.Add(stichtag.Date);
            }
            sql.Append(" ORDER BY gueltigab, id");
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql.ToString(), values.ToArray()))
            {
                while (reader.Read())
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    var zuordnung = new StichtagZuordnung<TEigenschaft>(reader.IsDBNull(2) ? 0 : Convert.ToInt64(reader.GetValue(2)),
                        reader.IsDBNull(3) ? DateTime.MinValue : reader.GetDateTime(3), reader.IsDBNull(4) ? DateTime.MaxValue : reader.GetDateTime(4));
                    zuordnung.Id = Convert.ToInt64(reader.GetValue(0));
                    zuordnung.Geloescht = !reader.IsDBNull(5) && reader.GetBoolean(5);
                    zuordnung.Changed = false;
                    long besitzer = Convert.ToInt64(reader.GetValue(1));
                    if (!result.TryGetValue(besitzer, out StichtagZuordnungCollection<TEigenschaft> collection))
                        result.Add(besitzer, collection = new StichtagZuordnungCollection<TEigenschaft>());
                    collection.Add(zuordnung);
                }
            }
            return result;
        }

        /// <summary>Speichert eine datierte Zuordnung (siehe <see cref="LoadZuordnungCollection{TEigenschaft}"/>).</summary>
        /// <returns>Die Id der Zuordnung.</returns>
        protected long AddZuordnung(string besitzerTabelle, string eigenschaft, long besitzerId, long eigenschaftId, DateTime gueltigAb, DateTime gueltigBis)
        {
            string tabelle = EnsureZuordnungTable(besitzerTabelle, eigenschaft);
            return VallaliaDataConnector.ExecuteScalarLong(Connection, "INSERT INTO " + tabelle + " (" + Quote(besitzerTabelle + "id") + ", " + Quote(eigenschaft + "id")
                + ", gueltigab, gueltigbis) VALUES (@Besitzer, @Eigenschaft, @GueltigAb, @GueltigBis) RETURNING id",
                besitzerId, eigenschaftId, gueltigAb <= DateTime.MinValue ? null : (object)gueltigAb, gueltigBis >= DateTime.MaxValue.Date ? null : (object)gueltigBis);
        }

        /// <summary>Setzt Eigenschaft und Zeitraum einer datierten Zuordnung (siehe <see cref="AddZuordnung"/>).</summary>
        protected void ModifyZuordnung(string besitzerTabelle, string eigenschaft, long id, long eigenschaftId, DateTime gueltigAb, DateTime gueltigBis)
        {
            string tabelle = EnsureZuordnungTable(besitzerTabelle, eigenschaft);
            VallaliaDataConnector.ExecuteNonQuery(Connection, "UPDATE " + tabelle + " SET " + Quote(eigenschaft + "id") + " = @Eigenschaft, gueltigab = @GueltigAb, gueltigbis = @GueltigBis WHERE id = @Id",
                eigenschaftId, gueltigAb <= DateTime.MinValue ? null : (object)gueltigAb, gueltigBis >= DateTime.MaxValue.Date ? null : (object)gueltigBis, id);
        }

        /// <summary>Markiert eine datierte Zuordnung als gelöscht.</summary>
        /// <returns><c>true</c>, wenn es sie gab und sie nicht schon gelöscht war.</returns>
        protected bool RemoveZuordnung(string besitzerTabelle, string eigenschaft, long id)
        {
            string tabelle = EnsureZuordnungTable(besitzerTabelle, eigenschaft);
            return VallaliaDataConnector.ExecuteNonQuery(Connection, "UPDATE " + tabelle + " SET geloescht = TRUE WHERE id = @Id AND geloescht = FALSE", id) > 0;
        }

        /// <summary>Legt auf PostgreSQL die Tabelle der datierten Zuordnungen <paramref name="besitzerTabelle"/> + <paramref name="eigenschaft"/> an.</summary>
        protected string EnsureZuordnungTable(string besitzerTabelle, string eigenschaft)
        {
            string tabelle = (besitzerTabelle + eigenschaft).ToLowerInvariant();
            if (Connection.ServerType == ServerTypes.PostgreSQL)
                VallaliaDataConnector.ExecuteNonQuery(Connection, "CREATE TABLE IF NOT EXISTS " + tabelle + " (id bigserial PRIMARY KEY, " + Quote(besitzerTabelle + "id")
                    + " bigint, " + Quote(eigenschaft + "id") + " bigint, gueltigab timestamp, gueltigbis timestamp, geloescht boolean NOT NULL DEFAULT FALSE)");
            return tabelle;
        }

        #endregion

        #region Historie

        /// <summary>
        /// Ob jede gespeicherte Fassung eines Objekts in der Historientabelle <see cref="StandardHistoryFromList"/> bleibt
        /// (Spalte <c>&lt;tabelle&gt;id</c> mit der Id des Objekts, dann seine Spalten).
        /// </summary>
        protected virtual bool WritesHistory
        {
            get { return false; }
        }

        /// <summary>Die Historientabelle der Entität: der Tabellenname mit „history“ dahinter.</summary>
        public static string StandardHistoryFromList
        {
            get { return StandardFromList + "history"; }
        }

        /// <summary>
        /// Die Spalten einer Fassung in der Reihenfolge, in der <see cref="LoadFromHistoryReader(IDataReader, T, int)"/> sie
        /// liest: die Id des Objekts, dann seine übrigen Spalten.
        /// </summary>
        public static string StandardHistoryFieldList
        {
            get
            {
                return string.Join(", ", new[] { StandardHistoryFromList + "." + Quote(HistoryParentColumn) }
                    .Concat(StandardFields.Where(p => p.Name != "Id").Select(p => StandardHistoryFromList + "." + Quote(p.Name))));
            }
        }

        private static string HistoryParentColumn
        {
            get { return StandardFromList + "id"; }
        }

        /// <summary>
        /// Liest eine Fassung (die Spalten von <see cref="StandardHistoryFieldList"/> ab <paramref name="offset"/>) in das Objekt;
        /// seine Id ist die des Objekts, dessen Fassung es ist.
        /// </summary>
        /// <returns>Die Stelle hinter der letzten gelesenen Spalte.</returns>
        public static int LoadFromHistoryReader(IDataReader reader, T obj, int offset = 0)
        {
            if (reader == null)
                throw new ArgumentNullException(nameof(reader));
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            obj.BeginInit();
            if (!reader.IsDBNull(offset))
                obj.Id = Convert.ToInt64(reader.GetValue(offset));
            offset++;
            foreach (PropertyInfo property in StandardFields.Where(p => p.Name != "Id"))
            {
                if (!reader.IsDBNull(offset))
                    property.SetValue(obj, ToPropertyValue(reader.GetValue(offset), property.PropertyType));
                offset++;
            }
            obj.EndInit();
            obj.Changed = false;
            return offset;
        }

        private void WriteHistory(T obj)
        {
            if (!WritesHistory || Connection.ServerType != ServerTypes.PostgreSQL)
                return;
            var columns = StandardFields.Where(p => p.Name != "Id").ToList();
            string sql = "INSERT INTO " + StandardHistoryFromList + " (" + Quote(HistoryParentColumn) + ", "
                + string.Join(", ", columns.Select(p => Quote(p.Name))) + ") VALUES (@Parent, "
                + string.Join(", ", columns.Select(p => "@" + p.Name)) + ")";
            VallaliaDataConnector.ExecuteNonQuery(Connection, sql, new object[] { obj.Id }.Concat(columns.Select(p => ToDbValue(GetColumnValue(p, obj)))).ToArray());
        }

        #endregion

        #region Schema

        /// <summary>
        /// Die gespeicherten Eigenschaften eines Typs: die öffentlichen les- und schreibbaren Eigenschaften einfacher Typen;
        /// von <see cref="BaseObject"/> nur Id, Löschkennzeichen und Protokollfelder. Die Kennzeichen „…Loaded“, ob ein
        /// Bezug geladen ist, und „Changed…“, ob ein Teil geändert ist, gehören zum Objekt im Speicher und werden nicht gespeichert.
        /// </summary>
        private static PropertyInfo[] GetColumns(Type type)
        {
            lock (columnCache)
            {
                if (!columnCache.TryGetValue(type, out PropertyInfo[] columns))
                {
                    columns = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Where(p => p.CanRead && p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType))
                        .Where(p => p.DeclaringType != typeof(BaseObject) || baseColumns.Contains(p.Name))
                        .Where(p => !(p.PropertyType == typeof(bool) && (p.Name.EndsWith("Loaded", StringComparison.Ordinal) || p.Name.StartsWith("Changed", StringComparison.Ordinal))))
                        .GroupBy(p => p.Name.ToLowerInvariant())
                        .Select(g => g.OrderByDescending(p => Depth(p.DeclaringType)).First())
                        .ToArray();
                    columnCache.Add(type, columns);
                }
                return columns;
            }
        }

        private static int Depth(Type type)
        {
            int depth = 0;
            for (; type != null; type = type.BaseType)
                depth++;
            return depth;
        }

        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                || type == typeof(Guid) || type == typeof(byte[]);
        }

        private static string ColumnType(Type type)
        {
            bool nullable = Nullable.GetUnderlyingType(type) != null;
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
                return "integer";
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return nullable ? "boolean" : "boolean NOT NULL DEFAULT FALSE";
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16: return "smallint";
                case TypeCode.UInt16:
                case TypeCode.Int32: return "integer";
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64: return "bigint";
                case TypeCode.Single: return "real";
                case TypeCode.Double: return "double precision";
                case TypeCode.Decimal: return "numeric";
                case TypeCode.DateTime: return "timestamp";
                case TypeCode.Char:
                case TypeCode.String: return "text";
            }
            return type == typeof(Guid) ? "uuid" : "bytea";
        }

        private static string Quote(string name)
        {
            return "\"" + name.ToLowerInvariant() + "\"";
        }

        /// <summary>Die Tabelle von <typeparamref name="T"/> mit den Spalten jeder davon abgeleiteten Entität.</summary>
        protected override void EnsureTables(Type[] entities)
        {
            foreach (Type type in entities.Where(t => t != typeof(T) && typeof(T).IsAssignableFrom(t)).Prepend(typeof(T)))
                EnsureTable(type);
        }

        /// <summary>
        /// Legt auf PostgreSQL die Tabelle an, wenn es sie noch nicht gibt, und ergänzt die Spalten, die
        /// <paramref name="type"/> speichert.
        /// </summary>
        private void EnsureTable(Type type)
        {
            if (Connection.ServerType != ServerTypes.PostgreSQL)
                return;
            string key = Connection.DataSource + "/" + Connection.Database + "/" + TableName + "/" + type.FullName;
            lock (checkedTables)
            {
                if (checkedTables.Contains(key))
                    return;
            }
            var sql = new StringBuilder("CREATE TABLE IF NOT EXISTS " + TableName + " (id bigserial PRIMARY KEY);");
            foreach (PropertyInfo column in GetColumns(type).Where(p => p.Name != "Id"))
                sql.Append(" ALTER TABLE " + TableName + " ADD COLUMN IF NOT EXISTS " + Quote(column.Name) + " " + ColumnType(column.PropertyType) + ";");
            if (WritesHistory)
                sql.Append(HistoryTableSql(StandardHistoryFromList));
            VallaliaDataConnector.ExecuteNonQuery(Connection, sql.ToString());
            lock (checkedTables)
            {
                checkedTables.Add(key);
            }
        }

        /// <summary>
        /// Legt auf PostgreSQL die Historientabelle <paramref name="tabelle"/> (mit dem Schema davor, wenn sie eines nennt) in
        /// der Form an, die <see cref="WritesHistory"/> führt: eine eigene Id, die Id des Objekts (<c>&lt;tabelle&gt;id</c>),
        /// dann seine Spalten.
        /// </summary>
        protected void EnsureHistoryTable(string tabelle)
        {
            if (Connection.ServerType != ServerTypes.PostgreSQL)
                return;
            string schema = tabelle.Contains(".") ? "CREATE SCHEMA IF NOT EXISTS " + tabelle.Substring(0, tabelle.IndexOf('.')) + ";" : "";
            VallaliaDataConnector.ExecuteNonQuery(Connection, schema + HistoryTableSql(tabelle));
        }

        private static string HistoryTableSql(string tabelle)
        {
            var sql = new StringBuilder(" CREATE TABLE IF NOT EXISTS " + tabelle + " (id bigserial PRIMARY KEY, " + Quote(HistoryParentColumn) + " bigint);");
            foreach (PropertyInfo column in StandardFields.Where(p => p.Name != "Id"))
                sql.Append(" ALTER TABLE " + tabelle + " ADD COLUMN IF NOT EXISTS " + Quote(column.Name) + " " + ColumnType(column.PropertyType) + ";");
            return sql.ToString();
        }

        #endregion
    }
}
