using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using DrariRia;
using Vallalia.Data;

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
