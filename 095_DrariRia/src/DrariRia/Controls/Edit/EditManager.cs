/*
 * Extends PersonManager with editing helpers that run on its connection. The existence checks send
 * a single-row SQL query and report whether any row came back. Saving a person follows a fixed
 * order: first the person row, so its id is known, then each changed contact assignment, then the
 * rest through DataLayerService. The static validation helpers use reflection: RequiredProperties
 * collects the properties marked as required, ValidRequiredPropertyEx judges one value against its
 * type's empty value, and InvalidRequiredPropertiesEx combines the two into the list of failing
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using System.Data.Common;

namespace DrariRia.Controls.Edit
{
    public sealed class EditManager : PersonManager
    {
        internal EditManager(string laufwerk)
            : base(laufwerk)
        { }

        public EditManager(ManagerPool pool)
            : base(pool)
        { }

        internal bool ExistsBeziehung(Beziehungsart beziehungsart)
        {
            // LIMIT 1 together with a single Read yields true as soon as one undeleted relation of
            // this kind exists.
            using (var cursor = Vallalia.Data.VallaliaDataConnector.ExecuteReader(this.Connection, @"SELECT id FROM beziehung WHERE geloescht=FALSE AND artid=@artid LIMIT 1",
                beziehungsart.Id))
            {
                return cursor.Read();
            }
        }

        internal static bool ExistsBeziehung(string laufwerk, Beziehungsart beziehungsart)
        {
            // Opens a manager of its own for the given laufwerk and disposes it once the query has
            // run.
            using (EditManager manager = new EditManager(laufwerk))
            {
                return manager.ExistsBeziehung(beziehungsart);
            }
        }

        internal Dictionary<long, Bundesland> LoadBundeslaender()
        {
            List<long> ids = new List<long>();

            // The first attempt selects undeleted Bundesländer whose kennung is 2.
            using (var cursor = VallaliaDataConnector.ExecuteReader(Connection,
                                                               @"SELECT id FROM bundesland WHERE geloescht = FALSE AND kennung = "
                                                               + 2.ToString()))
            {
                while (cursor.Read())
                {
                    ids.Add(VallaliaSQLValues.GetLong(cursor, 0));
                }
            }
            // Only when that finds nothing, the query falls back to Bundesländer linked through
            // landbundeslaender to the country with ISO code 'de'; the Bundesland, the country and
            // the link row must all be undeleted.
            if (ids.Count == 0)
            {
                using (var cursor = VallaliaDataConnector.ExecuteReader(Connection,
                                                                   @"SELECT bl.id FROM bundesland as bl INNER JOIN land ON land.geloescht = FALSE AND lower(land.isocode2) = 'de' INNER JOIN landbundeslaender as lbl ON lbl.geloescht = FALSE AND lbl.landid = land.id AND lbl.bundeslaenderid = bl.id WHERE bl.geloescht = FALSE"))
                {
                    while (cursor.Read())
                    {
                        ids.Add(VallaliaSQLValues.GetLong(cursor, 0));
                    }
                }
            }
            // LoadList receives only a non-empty id list; otherwise an empty dictionary is
            // returned, never null.
            if (ids.Count > 0)
            {
                return GetManager<BundeslandManager>().LoadList(ids);
            }
            return new Dictionary<long, Bundesland>();
        }

        internal bool ObjectInUse(BaseObject check, BaseObject instance, string listPropertyName)
        {
            // A Bankverbindung is checked against the table list from BankverbindungManager
            // instead of a link table.
            if (check is Bankverbindung)
                return ExistsBankverbindungInSachkonto((Bankverbindung)check);
            var prop = instance.GetType().GetProperty(listPropertyName);

            // The link table name is the declaring type's name followed by the property name, and
            // the key column is the property name plus "id". For example, a property Kontakte
            // declared on a type X gives "SELECT id FROM XKontakte WHERE geloescht = FALSE AND
            // Kontakteid = @id LIMIT 1". Because DeclaringType is used, a property inherited from
            // a base class names the base class's table.
            string stmt = "SELECT id FROM "
                          + prop.DeclaringType.Name + listPropertyName
                          + " WHERE geloescht = FALSE AND "
                          + listPropertyName + "id = @id  LIMIT 1";

            using (var cursor = VallaliaDataConnector.ExecuteReader(Connection, stmt, check.Id))
            {
                return cursor.Read();
            }
        }
        
        private bool ExistsBankverbindungInSachkonto(Bankverbindung bv)
        {
            // Finds out whether an undeleted row with this Bankverbindung's id exists in the FROM
            // clause given by BankverbindungManager.StandardFromList.
            string stmt = "SELECT id FROM "
                          + BankverbindungManager.StandardFromList
                          + " WHERE geloescht = FALSE AND "
                          + "id = @id  LIMIT 1";

            using (var cursor = VallaliaDataConnector.ExecuteReader(Connection, stmt, bv.Id))
            {
                return cursor.Read();
            }
        }
        internal void SavePersonSimple(Person person)
        {
            if (person == null)
                throw new ArgumentNullException("person");

            // zuerst person objekt speichern, ggf. einfügen
            if (person is NatuerlichePerson)
            {
                var mgr = GetManager<NatuerlichePersonManager>();
                // An id of 0 marks a person not yet stored, so it is inserted; a stored person is
                // written only when Changed is set.
                if (person.Id == 0)
                {
                    mgr.InsertNew((NatuerlichePerson)person);
                }
                else if (person.Changed)
                {
                    mgr.UpdateExisting((NatuerlichePerson)person);
                }
            }
            else if (person is JuristischePerson)
            {
                var mgr = GetManager<JuristischePersonManager>();
                if (person.Id == 0)
                {
                    mgr.InsertNew((JuristischePerson)person);
                }
                else if (person.Changed)
                {
                    mgr.UpdateExisting((JuristischePerson)person);
                }
            }
            // dann die KOntakte der Person speichern, ggf. neue Kontakte anlegen
            SavePersonKontakte(person);

            // und nun die restlichen Eckdaten der person speichern und die EditPerson ist durch!
            using (var service = new Vallalia.ComponentModel.DataLayerService(Pool))
            {
                service.Save(person);
            }
            // Reset only after every step has succeeded; an exception above leaves the person
            // marked as changed.
            person.Changed = false;
        }

        /// <summary>
        /// Speichert die Kontakte einer Person, anlegen, ändern, vergessen
        /// </summary>
        /// <param name="person"></param>
        internal void SavePersonKontakte(Person person)
        {
            // The manager is chosen by the person's runtime type, so natural and legal persons
            // store their contact links through their own managers.
            var personMgr = (PersonManager)GetManager(person.GetType());
            var kontaktMgr = GetManager<KontaktManager>();
            foreach (var zuordnung in person.Kontakte)
            {
                // Only new assignments, changed assignments and assignments whose contact changed
                // are touched; all others are skipped.
                if (zuordnung.Changed || zuordnung.Id == 0 || zuordnung.Eigenschaft.Changed)
                {
                    // eine Änderung ist vorgekommen
                    if (zuordnung.Geloescht || zuordnung.Eigenschaft.Geloescht)
                    {
                        // dieser Kontakt wurde gelöscht, die Beziehung Person-Kontakt löschen und wenn möglich auch den Kontakt
                        if (zuordnung.Id != 0)
                        {
                            // The link is removed first; the contact itself is removed only when
                            // ObjectInUse finds no other undeleted link to it. A deleted
                            // assignment with id 0 was never stored and only has its flags cleared
                            // below.
                            personMgr.RemoveKontakte(zuordnung.Id);
                            if (!ObjectInUse(zuordnung.Eigenschaft, person, "Kontakte"))
                                kontaktMgr.RemoveExisting(zuordnung.Eigenschaft);
                        }
                    }
                    else
                    {
                        // nun wird ggf. ein neuer Kontakt eingeführt
                        if (zuordnung.Eigenschaft.Id == 0)
                            kontaktMgr.InsertNew(zuordnung.Eigenschaft);
                        else if (zuordnung.Eigenschaft.Changed)
                            kontaktMgr.UpdateExisting(zuordnung.Eigenschaft);
                        // AddKontakte returns the new link id, which is stored so that a later
                        // save treats the assignment as existing.
                        if (zuordnung.Id == 0)
                        {
                            // Neuanlage
                            zuordnung.Id = personMgr.AddKontakte(zuordnung.GueltigAb, zuordnung.GueltigBis,
                                person.Id, zuordnung.Eigenschaft.Id);

                        }
                    }
                    // Both flags are cleared for every processed entry, including deleted ones, so
                    // the next save skips them.
                    zuordnung.Changed = false;
                    zuordnung.Eigenschaft.Changed = false;
                }
            }
        }

        /// <summary>
        /// Gibt eine Aufstellung über alle Properties eines Instanztypes mit 'Required' Attribut 
        /// im Rückgabewert zurück.
        /// bei 'Required=false' wird diese Property nicht geliefert
        /// </summary>
        /// <param name="instanceType"></param>
        /// <returns></returns>
        public static Dictionary<string, PropertyInfo> RequiredProperties(System.Type instanceType)
        {
            if (instanceType == null)
                throw new ArgumentNullException("instanceType");

            var retval = new Dictionary<string, PropertyInfo>();
            // Uses the public properties of the type; for each, only the first RequiredAttribute
            // found (inherited ones included) counts, and Required=false leaves the property out.
            // The result is keyed by property name.
            foreach (PropertyInfo prop in instanceType.GetProperties())
            {
                var atts = prop.GetCustomAttributes(typeof(Vallalia.ComponentModel.RequiredAttribute), true);
                if (atts.Length > 0)
                {
                    var isReq = ((Vallalia.ComponentModel.RequiredAttribute)atts[0]).Required;
                    if (isReq)
                        retval.Add(prop.Name, prop);
                }
            }
            return retval;
        }

        /// <summary>
        /// prüft eine Objektinstanz nach ungültigen Werten IN DC-Classen. von DB-md-Classen 
        /// sind keine ValidPropertyMethoden bekannt (ebenso von internen Flags im md-Layer).
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="propertyInfo"></param>
        /// <returns>true wenn gültig</returns>
        [Obsolete("Use ValidRequiredPropertyEx")]
        public static bool ValidRequiredProperty(Vallalia.BaseObject instance, PropertyInfo propertyInfo)
        {
            // Forwards unchanged; a BaseObject is simply passed as object.
            return ValidRequiredPropertyEx(instance, propertyInfo);
        }

        /// <summary>
        /// prüft eine Objektinstanz nach ungültigen Werten IN DC-Classen. von DB-md-Classen 
        /// sind keine ValidPropertyMethoden bekannt (ebenso von internen Flags im md-Layer).
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="propertyInfo"></param>
        /// <returns>true wenn gültig</returns>
        public static bool ValidRequiredPropertyEx(object instance, PropertyInfo propertyInfo)
        {
            if (instance == null)
                throw new System.ArgumentNullException("instance");
            if (propertyInfo == null)
                throw new ArgumentNullException("propertyInfo");

            if (propertyInfo.PropertyType.IsValueType)
            {
                // For value types the empty value counts as missing: Guid.Empty, DateTime.MinValue
                // and 0 for short, int and long.
                if (propertyInfo.PropertyType == typeof(Guid))
                {
                    if ((Guid)propertyInfo.GetValue(instance, null) == Guid.Empty)
                        return false;
                }
                else if (propertyInfo.PropertyType == typeof(DateTime))
                {
                    if ((DateTime)propertyInfo.GetValue(instance, null) == DateTime.MinValue)
                        return false;
                }
                else if (propertyInfo.PropertyType == typeof(short))
                {
                    if (Convert.ToInt16(propertyInfo.GetValue(instance, null)) == 0)
                        return false;
                }
                else if (propertyInfo.PropertyType == typeof(int))
                {
                    if (Convert.ToInt32(propertyInfo.GetValue(instance, null)) == 0)
                        return false;
                }
                else if (propertyInfo.PropertyType == typeof(long))
                {
                    if (Convert.ToInt64(propertyInfo.GetValue(instance, null)) == 0)
                        return false;
                }
                else // (other value types, including nullable ones)
                {
                    // Any other value type is compared with its default, so false or 0m is
                    // invalid. For a Nullable property GetValue returns null when no value is set,
                    // which is invalid; a set value arrives boxed as the underlying type, so an
                    // int? holding 0 is also invalid.
                    var val = propertyInfo.GetValue(instance, null);
                    if (val == null || val.Equals(Activator.CreateInstance(val.GetType())))
                        return false;
                }
            }
            else
            {
                // For reference types null is invalid and so is an empty string; any other
                // non-null value passes, except as checked below.
                var propVal = propertyInfo.GetValue(instance, null);
                if (propVal == null)
                    return false;
                if (propVal is string)
                {
                    if (string.IsNullOrEmpty((string)propVal))
                        return false;
                }
                else
                {
                    // Tested against the declared property type: a stichtag assignment without an
                    // Eigenschaft is treated as empty.
                    if (typeof(IStichtagZuordnung).IsAssignableFrom(propertyInfo.PropertyType))
                    {
                        if (((IStichtagZuordnung)propVal).Eigenschaft == null)
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// prüft eine Objektinstanz nach gesetzten ungültigen Required Werten
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        [Obsolete("Use InvalidRequiredPropertiesEx")]
        public static Dictionary<string, PropertyInfo> InvalidRequiredProperties(Vallalia.BaseObject instance)
        {
            return InvalidRequiredPropertiesEx(instance);
        }

        /// <summary>
        /// prüft eine Objektinstanz nach gesetzten ungültigen Required Werten
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static Dictionary<string, PropertyInfo> InvalidRequiredPropertiesEx(object instance)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");

            var retval = new Dictionary<string, PropertyInfo>();
            // The property names arrive already unique from RequiredProperties, so Add cannot meet
            // a duplicate key. A type without required properties gives an empty dictionary.
            var req = RequiredProperties(instance.GetType());
            if (req.Count > 0)
            {
                foreach (var pi in req.Values)
                {
                    if (!ValidRequiredPropertyEx(instance, pi))
                    {
                        retval.Add(pi.Name, pi);
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// liefert den Anzeigenamen einer Property, ersatzweise ihren Namen
        /// </summary>
        /// <param name="prop"></param>
        /// <returns></returns>
        public static string GetDisplayName(PropertyInfo prop)
        {
            if (prop == null)
                throw new ArgumentNullException("prop");

            // Takes the first DisplayNameAttribute, inherited ones included; without one, the
            // plain property name is returned.
            var atts = prop.GetCustomAttributes(typeof(System.ComponentModel.DisplayNameAttribute), true);
            if (atts.Length > 0)
                return ((System.ComponentModel.DisplayNameAttribute)atts[0]).DisplayName;
            return prop.Name;
        }
    }

}
