/*
 * Keeps each entity type in its own XML file and offers whole-list reads, reads by id, saves and
 * soft deletes through one shared instance. Each read, save and delete first calls
 * CreateInitialDatabaseIfNotExist, which seeds a missing file from a string resource of the
 * configured assembly or from an empty list document. XML conversion and file access go through
 * XmlSerializeProvider, with the root element named after the type plus "List". A save rewrites
 * the whole file from the list read just before it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace Vallalia.Core
{
    public sealed class XmlDatabaseProvider
    {
        // Lazy properties are thread-safe by default
        private static readonly Lazy<XmlDatabaseProvider> lazy =
            new Lazy<XmlDatabaseProvider>(() => new XmlDatabaseProvider());

        // Configurable path to database file location on if stored on disk 
        private string _xmlDatabasePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
        
        // Assembly for logic retrieving initial XML embedded data
        private Assembly _assembly;

        // Deliver generic empty schemed XML if need be
        private readonly string _emptyXml = "<?xml version = \"1.0\" encoding=\"utf-8\" ?><{0}List/>";

        public static XmlDatabaseProvider Instance
        {
            get
            {
                return lazy.Value;
            }
        }

        // Overwrite default Documents location path to store XML database files
        public void SetDatabasePathAndFilename(string xmlDatabasePath)
        {
            _xmlDatabasePath = xmlDatabasePath;
        }

        // Enable assembly to use when the database xml file is not already stored
        public void SetAssemblyName(Assembly assembly)
        {
            _assembly = assembly;
        }

        public List<TEntity> Read<TEntity>() where TEntity : IDataEntity
        {
            CreateInitialDatabaseIfNotExist<TEntity>();

            // No filter on Geloescht is applied, so soft-deleted records are returned too.
            var entities = XmlSerializeProvider.Instance.DeserializeFromFile<TEntity>(
                GetDatabaseFilename<TEntity>(), typeof(TEntity).Name + "List");
            
            if (entities == null)
            {
                return new List<TEntity>();
            }
            return entities;
        }
        
        public TEntity Read<TEntity>(long id) where TEntity : IDataEntity
        {
            CreateInitialDatabaseIfNotExist<TEntity>();

            return GetEntityFromDatabase<TEntity>(id);
        }

        public bool Delete<TEntity>(long id) where TEntity : IDataEntity
        {
            CreateInitialDatabaseIfNotExist<TEntity>();

            var entityFromDatabase = GetEntityFromDatabase<TEntity>(id);
            // Deletion is soft: the record stays in the file with Geloescht set. False means there
            // is no record with this id, or that record is already flagged.
            if (entityFromDatabase == null || entityFromDatabase.Geloescht) return false;

            entityFromDatabase.Geloescht = true;
            return Save(entityFromDatabase);
        }

        public void DeleteFile<TEntity>() where TEntity : IDataEntity
        {
            // Nothing is seeded here; the next read or save recreates the file from the resource
            // or as an empty list.
            var filenameWithPath = GetDatabaseFilename<TEntity>();
            if (File.Exists(filenameWithPath))
            {
                File.Delete(filenameWithPath);
            }
        }

        public bool Save<TEntity>(TEntity entity) where TEntity : IDataEntity
        {
            CreateInitialDatabaseIfNotExist<TEntity>();

            var entities = Read<TEntity>();
            // The stored record with this id is taken out of the freshly read list; when no record
            // has this id, nothing is removed.
            entities.Remove(entities.FirstOrDefault(x => x.Id == entity.Id));
            
            // The first match was just removed, so this fires only when the file already held two
            // or more records with this id.
            if (entities.Any(x => x.Id == entity.Id))
                throw new XmlDatabaseProviderObjectIsNotUniqueException($"Die Entität kann nicht hinzugefügt werden, es gibt bereits eine Entität in der Datenbank mit der Id {entity.Id}.");

            // An updated record therefore moves to the end of the file.
            entities.Add(entity);

            XmlSerializeProvider.Instance.Serialize(entities, GetDatabaseFilename<TEntity>(), typeof(TEntity).Name + "List");

            return true;
        }

        private string GetXmlResource<TEntity>()
        {
            if (_assembly == null) return string.Empty;

            // Seed data is looked up under the entity type's simple name.
            ResourceManager rm = new ResourceManager(string.Empty, _assembly);
            return rm.GetString(typeof(TEntity).Name);
        }

        private TEntity GetEntityFromDatabase<TEntity>(long id) where TEntity : IDataEntity
        {
            // Reads the whole file for each lookup. When several records share an id, the first in
            // file order wins, and null means no match.
            return Read<TEntity>().FirstOrDefault(x => x.Id == id);
        }

        private void CreateInitialDatabaseIfNotExist<TEntity>()
        {
            var filenameWithPath = GetDatabaseFilename<TEntity>();

            if (!File.Exists(filenameWithPath))
            {
                var xmlToDeserialize = GetXmlResource<TEntity>();

                if (string.IsNullOrEmpty(xmlToDeserialize))
                {
                    xmlToDeserialize = _emptyXml.Replace("{0}", typeof(TEntity).Name);
                }
                
                // Seed XML is parsed and rewritten rather than copied, so malformed resource text
                // fails here with XmlSerializeProviderException before any file is created.
                var datacontianer = XmlSerializeProvider.Instance.Deserialize<TEntity>(xmlToDeserialize, typeof(TEntity).Name + "List");

                XmlSerializeProvider.Instance.Serialize(datacontianer, filenameWithPath, typeof(TEntity).Name + "List");
            }
        }

        private string GetDatabaseFilename<TEntity>()
        {
            // With the default path and a type named Customer, this gives the Personal folder, a
            // backslash and CustomerTestXmlDatabase.xml.
            return _xmlDatabasePath + typeof(TEntity).Name + "TestXmlDatabase.xml";
        }
    }

    public class XmlDatabaseProviderObjectNotFoundException : Exception
    {
        public XmlDatabaseProviderObjectNotFoundException()
        {
        }

        public XmlDatabaseProviderObjectNotFoundException(string message)
            : base(message)
        {
        }

        public XmlDatabaseProviderObjectNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    public class XmlDatabaseProviderObjectIsNotUniqueException : Exception
    {
        public XmlDatabaseProviderObjectIsNotUniqueException()
        {
        }

        public XmlDatabaseProviderObjectIsNotUniqueException(string message)
            : base(message)
        {
        }

        public XmlDatabaseProviderObjectIsNotUniqueException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
