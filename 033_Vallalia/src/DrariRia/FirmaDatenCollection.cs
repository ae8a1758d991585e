/*
 * Bindable list of per-company entries that keeps a dictionary from FirmaId to entry next to the
 * list, so lookup, removal and activation by id need no scan. Every insert, replace, remove and
 * clear goes through the overridden item methods. These reject null entries, FirmaId 0 and
 * duplicate ids before either store changes. Three comma-joined texts of the active entries are
 * built lazily and cached; every ListChanged notification and every clear drops the caches.
 * ForCurrentUser narrows the list to the companies the signed-in account may access.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Vallalia;
using Vallalia.ComponentModel.Design;
using Vallalia.Security;
using System.Linq;
using System.Collections;
using System.Diagnostics;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using Vallalia.Framework.Firma;

namespace DrariRia 
{
    [Serializable()]
    public class FirmaDatenCollection<T> : Vallalia.ComponentModel.BindingListView<T> where T : IFirmaDaten
    {
        /// <summary>
        /// Must match the list at all times; only InsertItem, SetItem, RemoveItem and ClearItems change it.
        /// </summary>
        private readonly Dictionary<long, T> dict;
        /// <summary>
        /// Cached texts; null means stale and forces a rebuild on the next read. They are not
        /// serialized, so after deserialization they come back null and are rebuilt.
        /// </summary>
        [NonSerialized()]
        private string firmaNrClip = null;
        [NonSerialized()]
        private string adminClip = null;
        [NonSerialized()]
        private string firmaIdClip = null;

        public FirmaDatenCollection()
        {
            dict = new Dictionary<long, T>();
        }

        public FirmaDatenCollection(IEnumerable<T> firmen)
            : this()
        {
            // List-change events are off during the bulk add, so no per-item ListChanged is raised
            // while filling. Each item still passes the InsertItem checks, so a duplicate or
            // unsaved entry in the source throws.
            RaiseListChangedEvents = false;
            foreach (T item in firmen)
            {
                Add(item);
            }
            RaiseListChangedEvents = true;
        }

        public bool Contains(long firmaId)
        {
            return dict.ContainsKey(firmaId);
        }

        /// <summary>
        /// Entfernt die Firmendaten anhand der FirmaId aus der Auflistung.
        /// </summary>
        /// <param name="firmaId">Die FirmaId</param>
        /// <returns>True, wenn die Firmendaten entfernt werden konnten, andernfalls false.</returns>
        public bool Remove(long firmaId)
        {
            T item;
            // Finds the entry by id, then removes that object through the inherited Remove. That
            // call locates its position and ends in RemoveItem, which drops the dictionary key
            // too. An unknown id returns false and changes nothing.
            var result = dict.TryGetValue(firmaId, out item);
            if (result)
            {
                Remove(item);
            }
            return result;
        }

        public T this[long firmaid]
        {
            // Throws KeyNotFoundException for an unknown id. An int argument binds to the
            // inherited position indexer instead, so pass a long to look up by FirmaId.
            get { return dict[firmaid]; }
        }

        public bool TryGetValue(long firmaId, out T value)
        {
            return dict.TryGetValue(firmaId, out value);
        }

        public void SortByFirmenNr()
        {
            // Sorts the inner list directly, so the index needs no update because it is keyed by
            // id, not position. A reset is raised afterwards, so bound views and the cached lists follow.
            base.List.Sort((a, b) => a.FirmenNr.CompareTo(b.FirmenNr));
            ResetBindings();
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public IEnumerable<T> Aktive
        {
            get
            {
                // Lazy: the filter runs again on each enumeration, in the current list order.
                // Entries that are deleted but still active are included.
                foreach (var item in List)
                {
                    if (item.Aktiv)
                    {
                        yield return item;
                    }
                }
            }
        }

        public IEnumerable<long> ActiveIds
        {
            get
            {
                foreach(var item in this.Aktive)
                {
                    yield return item.FirmaId;
                }
            }
        }

        public bool IsAktiv(long firmaId)
        {
            T item;
            if (!dict.TryGetValue(firmaId, out item))
                return false;
            return item.Aktiv;

        }

        /// <summary>
        /// Returns true only when the id exists and the flag actually changes; assigning the value
        /// it already has returns false.
        /// </summary>
        public bool SetAktiv(long firmaId, bool aktiv)
        {
            T item;
            if (dict.TryGetValue(firmaId, out item) && item.Aktiv != aktiv)
            {
                item.Aktiv = aktiv;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gib zurück, ob die Sammlung mind. einen aktiven Eintrag enthält.
        /// </summary>
        public bool ContainsAktive
        {
            get
            {
                return this.Aktive.Any();
            }
        }

        public bool SetAktiv(long firmaId, bool aktiv, bool admin)
        {
            // T is only constrained to IFirmaDaten, so IAdmin support is checked at run time. The
            // check runs first and throws even when the id is unknown.
            if (!typeof(IAdmin).IsAssignableFrom(typeof(T)))
            {
                throw new NotSupportedException("Die Klasse " 
                    + typeof(T).Name + " implementiert nicht die Schnittstelle " + typeof(IAdmin).Name + ".");
            }

            var result = false;
            T sbFirma;
            if (dict.TryGetValue(firmaId, out sbFirma))
            {
                if (sbFirma.Aktiv != aktiv)
                {
                    sbFirma.Aktiv = aktiv;
                    result = true;
                }
                // An inactive entry cannot stay admin: aktiv=false with admin=true stores
                // IsAdmin=false. The result is true if either flag changed.
                admin &= aktiv;
                var sbFirma2 = (IAdmin)sbFirma; 
                if (sbFirma2.IsAdmin != admin)
                {
                    sbFirma2.IsAdmin = admin;
                    result = true;
                }
            }

            return result;
        }

        public void SetSingleAktiv()
        {
            // Counts entries that are not deleted; entries that do not implement IDeletableObject
            // always count. Only when exactly one remains is it made active. With three entries of
            // which two are deleted, the third becomes active; with two undeleted entries nothing
            // changes.
            int i = 0;
            foreach(var item in dict.Values)
            {
                var dFirma = item as IDeletableObject;
                if(dFirma != null)
                {
                    if (!dFirma.Geloescht)
                    {
                        i++;
                    }
                }
                else
                {
                    i++;
                }
            }

            if(i == 1)
            {
                foreach (var item in dict.Values)
                {
                    var dFirma = item as IDeletableObject;
                    if (dFirma != null)
                    {
                        if (!dFirma.Geloescht)
                        {
                            item.Aktiv = true;
                        }
                    }
                    else
                    {
                        item.Aktiv = true;
                    }
                }
            }
        }

        public void SetAbteilungen(AbteilungCollection abteilungen)
        {
            if (abteilungen == null)
            {
                throw new ArgumentNullException("abteilungen");
            }

            // Only SBFirmen entries with a positive AbteilungId are touched, and only when the
            // given collection returns an Abteilung for that id. Every other entry keeps what it
            // has.
            foreach (var sbf in this.OfType<SBFirmen>())
            {
                if (sbf.AbteilungId > 0)
                {
                    Abteilung abteilung = abteilungen.GetAbteilung(sbf.AbteilungId);
                    if (abteilung != null)
                    {
                        ((ISupportInitialize)sbf).BeginInit();
                        sbf.Abteilung = abteilung;
                        sbf.AbteilungLoaded = true;
                        ((ISupportInitialize)sbf).EndInit();
                    }
                }
            }
        }

        /// <summary>
        /// Liefert die Liste der aktiven FirmenNr's durch Komma getrennt.
        /// </summary>
        public virtual string FirmaNrClip
        {
            get
            {
                // Rebuilt only when the cache is null. Deleted entries are skipped, the FirmenNr
                // of each active entry is appended with a comma, and the last comma is cut off:
                // active numbers 3 and 7 give "3,7". With no active entries the result is an empty
                // string, which is cached like any other result.
                if (firmaNrClip == null)
                {
                    if (this.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder(this.Count * 10);

                        foreach (T item in this)
                        {
                            var di = item as IDeletableObject;
                            if (di != null)
                            {
                                if (di.Geloescht)
                                {
                                    continue;
                                }
                            }

                            if (item.Aktiv)
                            {
                                sb.Append(item.FirmenNr);
                                sb.Append(",");
                            }
                        }

                        if (sb.Length > 0)
                        {
                            firmaNrClip = sb.ToString(0, sb.Length - 1);
                        }
                        else
                        {
                            firmaNrClip = string.Empty;
                        }
                    }
                    else
                    {
                        firmaNrClip = string.Empty;
                    }
                }
                return firmaNrClip;
            }
        }

        public virtual string FirmaIdClip
        {
            get
            {
                // Built the same way as FirmaNrClip but from FirmaId values, and without skipping
                // deleted entries, so an active deleted entry is listed here but not there.
                if (firmaIdClip == null)
                {
                    if (this.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder();

                        foreach (T item in this)
                        {
                            if (item.Aktiv)
                            {
                                sb.Append(item.FirmaId);
                                sb.Append(",");
                            }
                        }

                        if (sb.Length > 0)
                        {
                            firmaIdClip = sb.ToString(0, sb.Length - 1);
                        }
                        else
                        {
                            firmaIdClip = string.Empty;
                        }
                    }
                    else
                    {
                        firmaIdClip = string.Empty;
                    }
                }
                return firmaIdClip;
            }
        }

        public virtual string FirmaAdminClip
        {
            get
            {
                if (adminClip == null)
                {
                    // Lists the FirmenNr of entries that are both active and admin. For a T
                    // without IAdmin the text is always empty.
                    if (typeof(IAdmin).IsAssignableFrom(typeof(T)))
                    {
                        if (this.Count > 0)
                        {
                            StringBuilder sb = new StringBuilder();

                            foreach (T item in this)
                            {
                                if (item.Aktiv)
                                {
                                    var admin = (IAdmin)item;
                                    if (admin.IsAdmin)
                                    {
                                        sb.Append(item.FirmenNr);
                                        sb.Append(",");
                                    }
                                }
                            }

                            if (sb.Length > 0)
                            {
                                adminClip = sb.ToString(0, sb.Length - 1);
                            }
                            else
                            {
                                adminClip = string.Empty;
                            }
                        }
                        else
                        {
                            adminClip = string.Empty;
                        }
                    }
                    else
                    {
                        adminClip = string.Empty;
                    }
                }
                return adminClip;
            }
        }

        public bool ContainsAdmin
        {
            get
            {
                // Unlike the admin text, this ignores Aktiv: an inactive entry with IsAdmin set
                // still yields true.
                if (typeof(IAdmin).IsAssignableFrom(typeof(T))
                    && this.Count > 0)
                {
                    foreach (T item in this)
                    {
                        var admin = (IAdmin)item;
                        if (admin.IsAdmin)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InsertItem(int index, T item)
        {
            // Every check runs before either store changes, so a rejected item leaves the list and
            // the dictionary as they were.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (item.FirmaId == 0)
            {
                throw new ArgumentException("Die Auflistung darf keine nicht-gespeicherte Firmen enthalten.");
            }

            if (Contains(item.FirmaId))
            {
                throw new ArgumentException("Eine Firma mit der angegebene Id ist bereits enthalten.", "item");
            }

            dict.Add(item.FirmaId, item);
            base.InsertItem(index, item);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void SetItem(int index, T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (item.FirmaId == 0)
            {
                throw new ArgumentException("Die Auflistung darf keine nicht-gespeicherte Firmen enthalten.");
            }

            T old = base[index];
            // An entry may be replaced by one with the same id; a different id is refused only if
            // another entry already holds it. Example: index 2 holds id 5. Writing id 5 there
            // succeeds, while writing id 9 when id 9 sits at index 4 throws.
            if (item.FirmaId != old.FirmaId && Contains(item.FirmaId))
            {
                throw new ArgumentException("Eine Firma mit der angegebene Id ist bereits enthalten.", "item");
            }

            base.SetItem(index, item);
            // The old key is dropped and the new one stored after the list change; in the same-id
            // case this simply re-adds the key.
            dict.Remove(old.FirmaId);
            dict[item.FirmaId] = item;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void RemoveItem(int index)
        {
            // Read before removal, because afterwards the index no longer points at this entry and
            // its id is needed to drop the dictionary key.
            T item = base[index];
            base.RemoveItem(index);
            dict.Remove(item.FirmaId);
        }

        /// <summary>
        /// Handler.
        /// </summary>
        /// <param name="e">The <see cref="E:System.ComponentModel.BindingList`1.ListChanged" /> event data.</param>
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            // Caches are cleared before the event goes out, so handlers that read the texts get
            // rebuilt values. Besides ClearItems this is the only place that clears them, so a
            // change that raises no ListChanged leaves the old text.
            firmaNrClip = null;
            firmaIdClip = null;
            adminClip = null;

            base.OnListChanged(e);

            // When the change names the property SbNrFirma and the entry's Nummer is positive, the
            // entry is made active. Setting Aktiv may raise another ListChanged, but that one
            // names a different property, so this branch does not run again.
            if (e.NewIndex > -1 && e.PropertyDescriptor != null
                && string.Equals(e.PropertyDescriptor.Name, "SbNrFirma", StringComparison.Ordinal))
            {
                T item = base[e.NewIndex];
                if (item.Nummer > 0)
                {
                    item.Aktiv = true;
                }
            }
        }

        protected override void ClearItems()
        {
            // The dictionary and the caches are emptied after the base clear, so both stores end
            // empty and no stale text survives.
            base.ClearItems();
            dict.Clear();
            firmaNrClip = null;
            firmaIdClip = null;
            adminClip = null;
        }

        public int GetNummerForFirmaId(long firmaId, bool includeInactive)
        {
            T fd;
            // Returns -1 for an unknown id or a null entry, -2 for an inactive entry when
            // includeInactive is false, and Nummer otherwise. The | operator evaluates both flags,
            // which gives the same result as || here.
            if (!dict.TryGetValue(firmaId, out fd) || fd == null)
            {
                return -1;
            }

            if (fd.Aktiv | includeInactive)
            {
                return (fd.Nummer);
            }
            else
            {
                return -2;
            }
        }

        /// <summary>
        /// Gibt eine Auflistung mit den Firmendaten zurück, auf welche der aktuelle Benutzer Zugriff hat.
        /// </summary>
        /// <returns>Eine Teilauflistung der aktuellen Auflistung.</returns>
        /// <remarks>
        /// Der Superadmin erhält uneingeschränkt alle enthaltenen Firmendaten zurück.
        /// </remarks>
        public FirmaDatenCollection<T> ForCurrentUser(string laufwerk)
        {
            var authMode = AuthContext.Mode;
            IAccount acc;
            // Integrated and user-name sign-in look up the account without the drive argument;
            // every other mode passes laufwerk. A null account throws AccessDeniedException.
            if (authMode == AuthenticationMode.IntegrierteAnmeldung || 
                authMode == AuthenticationMode.BenutzerName)
            {
                acc = AuthContext.GetAuthenticatedUser();
            }
            else
            {
                acc = AuthContext.GetAuthenticatedUser(laufwerk, false);
            }
            if (acc == null)
            {
                throw new AccessDeniedException("Kein Benutzer angemeldet.");
            }

            // A super admin gets every entry; any other account gets only the entries whose
            // FirmaId carries FirmaAccess for it. Either way the result is a new collection with
            // its own index, so removing from it leaves this one unchanged.
            if (acc.IsSuperAdmin)
            {
                return new FirmaDatenCollection<T>(this);
            }
            else
            {
                return new FirmaDatenCollection<T>(FindAll(x => acc.CheckPermission((Privilege)GeneralPrivilege.FirmaAccess, x.FirmaId, 0, 0)));
            }
        }
    }
}
