using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using DrariRia;
using Vallalia.Data;
using Vallalia.SearchProviders;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Der Dienst der Stammdaten-Editoren für den Datenzugriff: lädt und speichert beliebige <see cref="BaseObject"/>s über
	/// die Manager eines <see cref="ManagerPool"/>.
	/// </summary>
	public class DataLayerService : IDisposable
	{
		private ManagerPool pool;
		private readonly bool ownsPool;

		/// <summary>Erstellt den Dienst mit einem eigenen Pool für das Laufwerk (wird mit dem Dienst freigegeben).</summary>
		public DataLayerService(string laufwerk)
		{
			this.pool = new ManagerPool(laufwerk);
			this.ownsPool = true;
		}

		/// <summary>Erstellt den Dienst auf einem Pool des Aufrufers.</summary>
		public DataLayerService(ManagerPool pool)
		{
			if (pool == null) throw new ArgumentNullException("pool");
			this.pool = pool;
		}

		/// <summary>Der Pool, über dessen Manager der Dienst arbeitet.</summary>
		public ManagerPool Pool
		{
			get
			{
				if (pool == null) throw new ObjectDisposedException(GetType().Name);
				return pool;
			}
		}

		#region Laden

		/// <summary>
		/// Lädt die Objekte des Typs mit den Ids (keine Ids: alle nicht gelöschten), in der Reihenfolge der Ids.
		/// </summary>
		public IList GetList(Type type, IEnumerable<long> ids)
		{
			if (type == null) throw new ArgumentNullException("type");
			List<long> idList = ids == null ? new List<long>() : ids.ToList();
			IDictionary loaded = (IDictionary)Invoke(GetManager(type), "LoadList", new[] { typeof(IEnumerable<long>) }, idList);
			var result = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
			if (idList.Count == 0)
			{
				foreach (object item in loaded.Values)
					result.Add(item);
			}
			else
			{
				foreach (long id in idList.Distinct())
				{
					if (loaded.Contains(id))
						result.Add(loaded[id]);
				}
			}
			return result;
		}

		/// <summary>
		/// Lädt den Wert der Eigenschaft <paramref name="propertyName"/> (ein Verweis auf ein anderes Objekt, gespeichert in
		/// <c>propertyName + "Id"</c>), wenn er noch nicht geladen ist.
		/// </summary>
		public void LoadPropertyValue(BaseObject instance, string propertyName)
		{
			LoadPropertyValue(instance, propertyName, false);
		}

		/// <summary>
		/// Lädt den Wert der Eigenschaft <paramref name="propertyName"/>; ist er schon geladen, nur mit
		/// <paramref name="reload"/> erneut.
		/// </summary>
		public void LoadPropertyValue(BaseObject instance, string propertyName, bool reload)
		{
			if (instance == null) throw new ArgumentNullException("instance");
			Type type = instance.GetType();
			PropertyInfo property = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
			PropertyInfo idProperty = type.GetProperty(propertyName + "Id", BindingFlags.Public | BindingFlags.Instance);
			if (property == null || idProperty == null || !typeof(BaseObject).IsAssignableFrom(property.PropertyType) || !property.CanWrite)
				throw new NotSupportedException(type.Name + "." + propertyName + " ist kein Verweis, den der Datendienst laden kann.");
			if (!reload && property.GetValue(instance, null) != null)
				return;
			long id = Convert.ToInt64(idProperty.GetValue(instance, null));
			if (id == 0)
				return;
			bool changed = instance.Changed;
			IList values = GetList(property.PropertyType, new[] { id });
			property.SetValue(instance, values.Count > 0 ? values[0] : null, null);
			instance.Changed = changed;
		}

		/// <summary>
		/// Lädt die Objekte des Typs mit den Ids in ihrer Fassung zum Zeitpunkt <paramref name="timeStamp"/>, wo der Manager
		/// des Typs Daten zum Stichtag kennt (<c>LoadList(IEnumerable&lt;long&gt;, DateTime)</c>), sonst wie
		/// <see cref="GetList(Type, IEnumerable{long})"/>.
		/// </summary>
		public IList GetList(Type type, DateTime timeStamp, IEnumerable<long> ids)
		{
			if (type == null) throw new ArgumentNullException("type");
			ManagerBase manager = GetManager(type);
			MethodInfo method = manager.GetType().GetMethod("LoadList", BindingFlags.Public | BindingFlags.Instance, null, new[] { typeof(IEnumerable<long>), typeof(DateTime) }, null);
			if (method == null)
				return GetList(type, ids);
			List<long> idList = ids == null ? new List<long>() : ids.ToList();
			IDictionary loaded = (IDictionary)Invoke(manager, "LoadList", new[] { typeof(IEnumerable<long>), typeof(DateTime) }, idList, timeStamp);
			var result = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
			foreach (long id in idList.Distinct())
			{
				if (loaded.Contains(id))
					result.Add(loaded[id]);
			}
			return result;
		}

		/// <summary>
		/// Lädt den Wert der Eigenschaft: eine Zuordnung zum Stichtag oder eine Liste davon über die Methode
		/// <c>"Load" + Name der Eigenschaft</c>(Objekt, erneut laden) des Managers des Objekts (z.B.
		/// <see cref="PersonManager.LoadKontakte"/>), einen Verweis über <c>Name + "Id"</c> (siehe
		/// <see cref="LoadPropertyValue(BaseObject, string, bool)"/>). Mit <paramref name="skipIfChached"/> bleibt ein schon
		/// geladener Wert; Eigenschaften, die nichts davon sind, bleiben, wie sie sind.
		/// </summary>
		public void LoadPropertyValue(BaseObject instance, PropertyDescriptor property, bool skipIfChached)
		{
			if (instance == null) throw new ArgumentNullException("instance");
			if (property == null) throw new ArgumentNullException("property");
			if (instance.Id == 0)
				return;
			bool changed = instance.Changed;
			ManagerBase manager = GetManager(instance.GetType());
			MethodInfo load = manager.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m =>
				m.Name == "Load" + property.Name && !m.IsGenericMethodDefinition && m.GetParameters().Length == 2
				&& m.GetParameters()[0].ParameterType.IsInstanceOfType(instance) && m.GetParameters()[1].ParameterType == typeof(bool));
			if (load != null)
			{
				try
				{
					load.Invoke(manager, new object[] { instance, !skipIfChached });
				}
				catch (TargetInvocationException ex) when (ex.InnerException != null)
				{
					throw ex.InnerException;
				}
			}
			else if (typeof(BaseObject).IsAssignableFrom(property.PropertyType) && instance.GetType().GetProperty(property.Name + "Id") != null)
			{
				LoadPropertyValue(instance, property.Name, !skipIfChached);
			}
			instance.Changed = changed;
		}

		/// <summary>
		/// Lädt die Verweise der Objekte, die eine Liste zeigt (<see cref="ListBrowsableAttribute"/>), soweit sie noch nicht
		/// geladen sind.
		/// </summary>
		public void LoadListBrowsableProperties(IEnumerable<BaseObject> objects)
		{
			if (objects == null)
				return;
			foreach (BaseObject instance in objects)
			{
				if (instance == null || instance.Id == 0)
					continue;
				foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(instance.GetType(), new Attribute[] { ListBrowsableAttribute.Yes }))
				{
					if (typeof(BaseObject).IsAssignableFrom(property.PropertyType) && instance.GetType().GetProperty(property.Name + "Id") != null)
						LoadPropertyValue(instance, property, skipIfChached: true);
				}
			}
		}

		/// <summary>
		/// Alle gespeicherten Zuordnungen der Eigenschaft <paramref name="propertyName"/> des Objekts, wie sie der Manager des
		/// Objekts lädt (<c>"Load" + Name der Eigenschaft</c>), unabhängig von den Änderungen am Objekt selbst. Eine einzelne
		/// Zuordnung kommt als Liste mit ihr (ohne zugeordnetes Objekt: leer).
		/// </summary>
		public IStichtagZuordnungCollection LoadAllZuordnungen(BaseObject owner, string propertyName)
		{
			if (owner == null) throw new ArgumentNullException("owner");
			PropertyDescriptor property = TypeDescriptor.GetProperties(owner.GetType())[propertyName];
			if (property == null)
				throw new MissingMemberException(owner.GetType().Name, propertyName);
			Type elementType = property.PropertyType.IsGenericType ? property.PropertyType.GetGenericArguments()[0] : typeof(BaseObject);
			if (typeof(IStichtagZuordnung).IsAssignableFrom(elementType) && elementType.IsGenericType)
				elementType = elementType.GetGenericArguments()[0];
			var result = (IStichtagZuordnungCollection)Activator.CreateInstance(typeof(StichtagZuordnungCollection<>).MakeGenericType(elementType));
			if (owner.Id == 0)
				return result;
			BaseObject stored = (BaseObject)Activator.CreateInstance(owner.GetType());
			stored.Id = owner.Id;
			LoadPropertyValue(stored, property, skipIfChached: false);
			object value = property.GetValue(stored);
			if (value is IStichtagZuordnungCollection collection)
				return collection;
			if (value is IStichtagZuordnung zuordnung && zuordnung.Eigenschaft != null)
				((IList)result).Add(zuordnung);
			return result;
		}

		/// <summary>
		/// Markiert die gespeicherte Zuordnung mit der Id als gelöscht, über die Methode <c>"Remove" + Name der
		/// Eigenschaft</c>(Id) des Managers des Objekts (z.B. <see cref="PersonManager.RemoveKontakte"/>).
		/// </summary>
		public void RemoveZuordnung(BaseObject owner, string propertyName, long zuordnungId)
		{
			if (owner == null) throw new ArgumentNullException("owner");
			if (zuordnungId == 0)
				return;
			Invoke(GetManager(owner.GetType()), "Remove" + propertyName, new[] { typeof(long) }, zuordnungId);
		}

		/// <summary>
		/// Die Anschriften der Person (alle Arten, ohne Doppelte) vom Typ <paramref name="anschriftType"/>, zur Auswahl einer
		/// Anschrift für eine ihrer Eigenschaften.
		/// </summary>
		public IList GetAnschriften(NatuerlichePerson person, Type anschriftType)
		{
			if (person == null) throw new ArgumentNullException("person");
			var result = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(anschriftType));
			if (person.Id != 0)
				Pool.GetManager<PersonManager>().LoadAnschriften(person, false, false);
			foreach (AnschriftTypes typ in Enum.GetValues(typeof(AnschriftTypes)))
			{
				Anschrift anschrift = person.GetAnschrift(typ);
				if (anschrift != null && anschriftType.IsInstanceOfType(anschrift) && !result.Contains(anschrift))
					result.Add(anschrift);
			}
			return result;
		}

		/// <summary>Die nicht gelöschten Kontakte der Person vom Typ <paramref name="kontaktType"/>.</summary>
		public IList GetKontakte(NatuerlichePerson person, Type kontaktType)
		{
			if (person == null) throw new ArgumentNullException("person");
			var result = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(kontaktType));
			if (person.Id != 0)
				Pool.GetManager<PersonManager>().LoadKontakte(person, false);
			foreach (StichtagZuordnung<Kontakt> zuordnung in person.Kontakte)
			{
				if (!zuordnung.Geloescht && kontaktType.IsInstanceOfType(zuordnung.Eigenschaft) && !result.Contains(zuordnung.Eigenschaft))
					result.Add(zuordnung.Eigenschaft);
			}
			return result;
		}

		/// <summary>Die Orte zur Postleitzahl aus den gespeicherten Anschriften (<see cref="AnschriftManager.FindOrt"/>).</summary>
		public List<string> FindOrt(string plz)
		{
			return Pool.GetManager<AnschriftManager>().FindOrt(plz);
		}

		/// <summary>Die Postleitzahlen der gespeicherten Anschriften, als Vorschläge.</summary>
		public ICollection LoadPostleitzahlen()
		{
			return Pool.GetManager<AnschriftManager>().LoadPostleitzahlen();
		}

		#endregion

		#region Suche

		// The providers a property type is looked up in (SupportsSearch, Find).
		private static readonly Type[] searchProviderTypes = { typeof(LandSearchProvider), typeof(BundeslandSearchProvider) };
		private readonly Dictionary<Type, SearchProvider> searchProviders = new Dictionary<Type, SearchProvider>();

		/// <summary>Der Suchanbieter des Typs <paramref name="providerType"/> (einer je Dienst).</summary>
		public SearchProvider GetSearchProvider(Type providerType)
		{
			if (providerType == null) throw new ArgumentNullException("providerType");
			SearchProvider provider;
			if (!searchProviders.TryGetValue(providerType, out provider))
				searchProviders.Add(providerType, provider = (SearchProvider)Activator.CreateInstance(providerType, this));
			return provider;
		}

		private SearchProvider FindSearchProvider(Type objectType)
		{
			return searchProviderTypes.Select(GetSearchProvider).FirstOrDefault(p => p.Supports(objectType));
		}

		/// <summary>Ob ein Objekt für die Eigenschaft über einen Suchtext gefunden werden kann.</summary>
		public bool SupportsSearch(BaseObject instance, PropertyDescriptor property)
		{
			return instance != null && property != null && !property.IsReadOnly && FindSearchProvider(property.PropertyType) != null;
		}

		/// <summary>Die Ids der Objekte für die Eigenschaft, die der Suchtext findet.</summary>
		public IEnumerable<long> Find(BaseObject instance, PropertyDescriptor property, string searchText)
		{
			if (!SupportsSearch(instance, property))
				throw new NotSupportedException("Für " + (property == null ? "?" : property.Name) + " gibt es keine Suche.");
			return FindSearchProvider(property.PropertyType).FindIds(property.PropertyType, searchText);
		}

		#endregion

		#region Verweise

		/// <summary>
		/// Die Verweise auf das Objekt: je Typ mit Manager und Eigenschaft, die ein Objekt seines Typs über
		/// <c>Name + "Id"</c> hält, die Ids der Zeilen (gelöschte eingeschlossen), die auf dieses Objekt zeigen. Typen, deren
		/// Tabelle es noch nicht gibt, verweisen nicht.
		/// </summary>
		public BaseObjectReferences GetReferences(BaseObject instance)
		{
			if (instance == null) throw new ArgumentNullException("instance");
			var result = new List<ReferrerCollection>();
			if (instance.Id != 0)
			{
				foreach (PropertyInfo property in ManagerBase.ReferencesTo(instance.GetType()))
				{
					List<long> ids = GetManager(property.DeclaringType).LoadReferrerIds(property.Name + "Id", instance.Id, true);
					if (ids != null)
						result.Add(new ReferrerCollection(property.DeclaringType, TypeDescriptor.GetProperties(property.DeclaringType)[property.Name], ids));
				}
			}
			return new BaseObjectReferences(instance, result);
		}

		/// <summary>Lädt die verweisenden Objekte (<see cref="GetReferences"/>).</summary>
		public void LoadReferences(ReferrerCollection referrers)
		{
			if (referrers == null) throw new ArgumentNullException("referrers");
			referrers.SetReferrers(referrers.Count == 0 ? (IList)new List<BaseObject>() : GetList(referrers.ReferrerType, referrers.Ids));
		}

		#endregion

		#region Speichern

		/// <summary>
		/// Speichert das Objekt: Mandanten und Personen mit allem, was ihre Manager mit ihnen speichern, andere Objekte
		/// über den Manager ihres Typs.
		/// </summary>
		[ReadWriteDbAccess]
		public void Save(BaseObject instance)
		{
			if (instance == null) throw new ArgumentNullException("instance");
			if (instance is Mandant mandant)
				Pool.GetManager<MandantManager>().SaveMandant(mandant);
			else if (instance is Person person)
				Pool.GetManager<PersonManager>().SavePerson(person);
			else
			{
				using (DbTransaction txn = Pool.Connection.StartTransaction())
				{
					ManagerBase manager = GetManager(instance.GetType());
					Invoke(manager, "Save", new[] { ManagedType(manager) }, instance);
					if (txn != null)
						txn.Commit();
				}
			}
		}

		/// <summary>
		/// Die geänderten und neuen Objekte, die das Objekt selbst und seine Verweise (auch in Zuordnungen zum Stichtag und
		/// in Listen) halten, je mit dem Objekt und der Eigenschaft, die sie halten.
		/// </summary>
		public static List<IChangedBaseObject> GetChangedInstances(BaseObject instance)
		{
			var result = new List<IChangedBaseObject>();
			if (instance != null)
				CollectChanged(null, null, instance, result, new HashSet<BaseObject>());
			return result;
		}

		private static void CollectChanged(BaseObject parent, PropertyDescriptor parentDescriptor, BaseObject value, List<IChangedBaseObject> result, HashSet<BaseObject> seen)
		{
			if (!seen.Add(value))
				return;
			if (value.Changed || value.IsNew)
				result.Add(new ChangedBaseObject(parent, parentDescriptor, value));
			foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(value.GetType()))
			{
				if (descriptor.PropertyType.IsValueType || descriptor.PropertyType == typeof(string))
					continue;
				bool reference = typeof(BaseObject).IsAssignableFrom(descriptor.PropertyType);
				bool list = typeof(IEnumerable).IsAssignableFrom(descriptor.PropertyType);
				if (!reference && !list)
					continue;
				object child;
				try
				{
					child = descriptor.GetValue(value);
				}
				catch (Exception)
				{
					// Eine Eigenschaft, die ohne geladene Daten nicht lesbar ist, hält keine Änderungen.
					continue;
				}
				if (child is BaseObject childObject)
				{
					CollectChanged(value, descriptor, childObject, result, seen);
					if (childObject is IStichtagZuordnung zuordnung && zuordnung.Eigenschaft is BaseObject eigenschaft)
						CollectChanged(childObject, descriptor, eigenschaft, result, seen);
				}
				else if (list && child is IEnumerable items && !(child is byte[]))
				{
					foreach (object item in items)
					{
						if (item is BaseObject itemObject)
						{
							CollectChanged(value, descriptor, itemObject, result, seen);
							if (itemObject is IStichtagZuordnung zuordnung && zuordnung.Eigenschaft is BaseObject eigenschaft)
								CollectChanged(itemObject, descriptor, eigenschaft, result, seen);
						}
					}
				}
			}
		}

		private sealed class ChangedBaseObject : IChangedBaseObject
		{
			public ChangedBaseObject(BaseObject parentObject, PropertyDescriptor parentDescriptor, BaseObject value)
			{
				ParentObject = parentObject;
				ParentDescriptor = parentDescriptor;
				Value = value;
			}

			public BaseObject ParentObject { get; private set; }
			public PropertyDescriptor ParentDescriptor { get; private set; }
			public BaseObject Value { get; private set; }
		}

		#endregion

		#region Manager

		/// <summary>Der Manager des Pools für Objekte des Typs (jeder Manager des Pools findet ihn).</summary>
		private ManagerBase GetManager(Type objectType)
		{
			return Pool.GetManager<MandantManager>().GetManager(objectType);
		}

		private static Type ManagedType(ManagerBase manager)
		{
			for (Type type = manager.GetType(); type != null; type = type.BaseType)
			{
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ManagerBase<>))
					return type.GetGenericArguments()[0];
			}
			throw new InvalidOperationException(manager.GetType().Name + " verwaltet keinen Typ.");
		}

		private static object Invoke(ManagerBase manager, string name, Type[] parameterTypes, params object[] args)
		{
			MethodInfo method = manager.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance, null, parameterTypes, null);
			if (method == null)
				throw new MissingMethodException(manager.GetType().Name, name);
			try
			{
				return method.Invoke(manager, args);
			}
			catch (TargetInvocationException ex) when (ex.InnerException != null)
			{
				throw ex.InnerException;
			}
		}

		#endregion

		/// <summary>
		/// Wann und von wem das gelöschte Objekt zuletzt geändert wurde: das Markieren als gelöscht schreibt keine eigenen
		/// Angaben, so gelten die letzten Änderungsangaben des Objekts (sonst die der Anlage).
		/// </summary>
		public DeletionInfo GetDeletionInfo(BaseObject instance)
		{
			if (instance == null)
				throw new ArgumentNullException(nameof(instance));
			return instance.GeaendertAm != DateTime.MinValue
				? new DeletionInfo(instance.GeaendertAm, instance.GeaendertVon)
				: new DeletionInfo(instance.ErstelltAm, instance.ErstelltVon);
		}

		public void Dispose()
		{
			if (ownsPool && pool != null)
				pool.Dispose();
			pool = null;
		}
	}
}
