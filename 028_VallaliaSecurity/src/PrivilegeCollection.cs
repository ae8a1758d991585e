/*
 * Stores an AccessState per PrivilegeKey (privilege id plus firm id) in a dictionary, where an
 * absent key reads as AccessState.None. Add rejects duplicates, the indexer setter overwrites and
 * turns None into removal, and RemoveAll and RemoveUnknown prune by privilege id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Vallalia.Security
{
    [Serializable]
    [DebuggerDisplay("{Count}")]
    public class PrivilegeCollection : IEnumerable<KeyValuePair<PrivilegeKey, AccessState>>
    {
        private readonly Dictionary<PrivilegeKey, AccessState> values;

        public PrivilegeCollection()
        {
            values = new Dictionary<PrivilegeKey, AccessState>();
        }


        public void Add(PrivilegeId privilege, long firmaId, AccessState value)
        {
            // Builds the key from id and firm id, for example Rewe with firm 42, then takes the
            // overload below with its null check.
            Add(new PrivilegeKey(privilege, firmaId), value);
        }

        public void Add(PrivilegeKey key, AccessState value)
        {
            if (key == null)
                throw new ArgumentNullException("key");
            
            // Dictionary.Add throws ArgumentException when the key is already present; unlike the
            // setter, this stores AccessState.None as given.
            values.Add(key, value); 
        }


        public AccessState this[PrivilegeKey key]
        {
            get
            {
                if (key == null)
                    throw new ArgumentNullException("key");

                AccessState value;
                if (values.TryGetValue(key, out value))
                    return value;
                else
                    return AccessState.None;
            }
            set
            {
                if (key == null)
                    throw new ArgumentNullException("key");

                // None is kept by removing the entry, so the getter still reads it back as None.
                if (value == AccessState.None)
                    values.Remove(key);
                else
                    values[key] = value;
            }   
        }

        public bool Remove(PrivilegeKey key)
        {
            return values.Remove(key);
        }

        public void RemoveAll(PrivilegeId privilegeId)
        {
            // Matches are gathered first because removing from a Dictionary while enumerating its
            // Keys throws InvalidOperationException. The firm part is ignored, so every firm's
            // entry for the id goes.
            var keys = new List<PrivilegeKey>(values.Count);
            foreach (var k in values.Keys)
            {
                if (k.Privilege == privilegeId)
                    keys.Add(k);
            }

            foreach (var k in keys)
                values.Remove(k);
        }



        public void Clear()
        {
            values.Clear();
        }

        public int Count
        {
            get { return values.Count; }
        }

        /// <summary>
        /// Entfernt die nicht mehr berücksichtigten Berechtigungen
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void RemoveUnknown()
        {
            var keys = new List<PrivilegeKey>(values.Count);

            foreach (var k in values.Keys)
            {
                // Drops keys whose id Privilege.GetKnownPrivilege maps to null, in the same two
                // passes as RemoveAll.
                if (Privilege.GetKnownPrivilege(k.Privilege) == null)
                    keys.Add(k);
            }

            foreach (var k in keys)
                values.Remove(k);
        }



        IEnumerator<KeyValuePair<PrivilegeKey, AccessState>> IEnumerable<KeyValuePair<PrivilegeKey, AccessState>>.GetEnumerator()
        {
            return values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return values.GetEnumerator();
        }
    }
}
