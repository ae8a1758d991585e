namespace DrariRia
{
    using Vallalia.Common;
    using Vallalia.ComponentModel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
	/// Liste von Sachbearbeitern.
	/// </summary>
    /// <typeparam name="T">Erforderlich, da sonst nicht serialisierbar. muss von Sachbearbeiter abgeleitet sein.</typeparam>
	[Serializable]
    public class SachbearbeiterCollection<T> : Vallalia.ComponentModel.BindingListView<T>
        where T : Sachbearbeiter
    {
        /// <summary>
        /// Passes true to the base list for every constructor; all three constructors must keep the
        /// same flag so the collections behave alike.
        /// </summary>
        public SachbearbeiterCollection() : base(true)
        {
            // NOP
        }

        /// <summary>
        /// Copies the sequence into a new list, so later changes to the source are not seen here.
        /// </summary>
        public SachbearbeiterCollection(IEnumerable<T> sachbearbeiter) : base(new List<T>(sachbearbeiter), true)
        {
            // NOP
        }

        public SachbearbeiterCollection(List<T> sachbearbeiter) : base(sachbearbeiter, true)
        {
            // NOP
        }

        public T FindWithFirmaNummer(long firmaId, int sbNummer)
        {
            return this.FindWithFirmaNummer(firmaId, sbNummer, true);
        }

        /// <summary>
        /// Checks the company-specific number first; a clerk with no own number for that company
        /// (below 1) falls back to the global SBNummer. The first match in list order wins.
        /// </summary>
        public T FindWithFirmaNummer(long firmaId, int sbNummer, bool includeDeleted)
        {
            foreach (var sb in List)
            {
                if (!sb.Geloescht || includeDeleted)
                {
                    var nummer = sb.NummerForFirma(firmaId, includeDeleted);

                    if (nummer == sbNummer)
                    {
                        return sb;
                    }

                    if (nummer < 1 && sb.SBNummer == sbNummer)
                    {
                        // Alle SB-Datensätze ohne eigene SB-Nummer ("global") werden anhand der globalen Nummer gefiltert.
                        return sb;
                    }
                }
            }

            return null;
        }

        public T FindWithNummer(int sbnummer)
        {
            return this.FindWithNummer(sbnummer, true);
        }

        public T FindWithNummer(int sbnummer, bool includeDeleted)
        {
            return this.FindWithNummer(sbnummer, includeDeleted, 0);
        }

        /// <summary>
        /// An ignoreId of 0 disables the exclusion, so 0 can never be used to skip a real record.
        /// </summary>
        public T FindWithNummer(int sbnummer, bool includeDeleted, long ignoreId = 0)
        {
            return Find(x => (ignoreId == 0 || x.Id != ignoreId) && (includeDeleted || !x.Geloescht) && x.SBNummer == sbnummer);
        }

        /// <summary>
		/// Sucht einen Sachbearbeiter anhand seines Namens.
		/// </summary>
		/// <param name="vorname">Vorname des Sachbearbeiters. Null für einen leeren Vornamen.</param>
		/// <param name="name">Name des Sachbearbeiters. Null für einen leeren Namen.</param>
		/// <returns>Den Sachbearbeiter. Wenn kein oder mehr als ein Sachbearbeiter gefunden wird, ist das Ergebnis null.</returns>
        public T FindByName(string vorname, string name)
        {
            // Null and empty names count as equal, so FindByName(null, "Meyer") matches a record
            // whose Vorname is "" or null.
            var result = FindAll(sb =>
			{
				bool match = true;

				if (string.IsNullOrEmpty(name))
				{
					match = string.IsNullOrEmpty(sb.Name);
				}
				else
				{
					match = string.Equals(sb.Name, name, StringComparison.CurrentCultureIgnoreCase);
				}

				if (!match)
				{
					return false;
				}

				// Vorname kann leer sein
				if (string.IsNullOrEmpty(vorname))
				{
					match = string.IsNullOrEmpty(sb.Vorname);
				}
				else
				{
					match = string.Equals(sb.Vorname, vorname, StringComparison.CurrentCultureIgnoreCase);
				}

				return match;
			});

            // Duplicates are treated as no match: two clerks with the same name give null, not the
            // first one.
            if (result.Count == 1)
            {
                return result[0];
            }

            return null;
        }

        public T FindById(long id)
        {
            return Find(sb => sb.Id == id);
        }

        /// <summary>
        /// Does not skip deleted clerks, unlike GetForFirmen with includeDeleted false.
        /// </summary>
        public IEnumerable<T> GetForFirma(long firmaId)
        {
            foreach (var sb in List)
            {
                if (sb.Firmen.IsAktiv(firmaId))
                {
                    yield return sb;
                }
            }
        }

        public IEnumerable<T> GetForFirmen(IEnumerable<long> firmenIds, bool includeDeleted, bool includeNoRole)
        {
            if (firmenIds == null)
            {
                throw new ArgumentNullException("firmen");
            }

            // Copied once so the sequence is not enumerated again for every clerk; an empty list
            // yields nothing rather than every clerk.
            var firmArray = new List<long>(firmenIds);

            if (firmArray.Count == 0)
            {
                yield break;
            }

            foreach (var sb in List)
            {
                if (!includeDeleted && sb.Geloescht)
                {
                    continue;
                }

                if (!includeNoRole && !sb.HasRole)
                {
                    continue;
                }

                foreach (var firmaId in firmArray)
                {
                  if(sb.Firmen.IsAktiv(firmaId))
                  {
                      // Break stops after the first active company, so a clerk released for
                      // several of the given companies is returned only once.
                      yield return sb;
                      break;
                  }
                }
            }
        }

        public IEnumerable<T> GetNotDeleted()
        {
            foreach (var item in Items)
            {
                if (!item.Geloescht)
                {
                    yield return item;
                }
            }
        }

        public bool Contains(long sachbearbeiterId)
        {
            return Exists(item => item.Id == sachbearbeiterId);
        }

        public void SortByNummer()
        {
            this.Sort((sb1, sb2) => sb1.SBNummer.CompareTo(sb2.SBNummer));
        }

        public void SortByName()
        {
            Sort((sb1, sb2) => StringComparer.CurrentCultureIgnoreCase.Compare(sb1.NameVorname, sb2.NameVorname));

            // Sets SortDescriptions after sorting so bound views show NameVorname as ascending;
            // SortByNummer does not set them.
            this.SortDescriptions = new ListSortDescriptionCollection(new[] { new ListSortDescription(this.GetProperty(nameof(Sachbearbeiter.NameVorname)), ListSortDirection.Ascending) });
        }

        /// <summary>
        /// Marked obsolete as an error so a long argument cannot silently select this lookup by Id
        /// instead of the int position indexer.
        /// </summary>
        [Obsolete("Stattdessen FindById verwenden (int Indexer geht auch auf diese Implementierung)", true)]
        public new T this[long sbId] => FindById(sbId);

        /// <summary>
        /// Sucht einen Sachbearbeiter anhand der übergeben userId.
        /// </summary>
        /// <param name="userId">Die userId muss im Format "(s|S)b[0-9]+" vorliegen, wobei der nummerische Teil die Id des Sachbearbeiters ist.</param>
        /// <returns>Den Sachbearbeiter oder null, falls userId null oder im falschen Format ist oder wenn kein Sachbearbeiter gefunden wird.</returns>
        public T FindFromUserId(string userId)
        {
            if (string.IsNullOrEmpty(userId))
            {
                return null;
            }

            // Length above 2 rules out a bare "sb"; the rest must parse as a long, so "sb12" looks
            // up Id 12 and "sbx" gives null.
            if (userId.Length > 2 &&
                userId.StartsWith("sb", StringComparison.OrdinalIgnoreCase) &&
                long.TryParse(userId.Substring(2), out var sbId))
            {
                return FindById(sbId);
            }

            return null;
        }

        /// <summary>
        /// Ermittelt anhand der übergebenen userId die Initialen
        /// </summary>
        /// <param name="userId">Die userId muss im Format "(s|S)b[0-9]+" vorliegen, wobei der nummerische Teil die Id des Sachbearbeiters ist.</param>
        /// <returns>Die Initialen des Sachbearbeiters oder "??", wenn userId null oder im falschen Format ist oder wenn kein Sachbearbeiter mit der Id gefunden wird.</returns>
        public string GetInitialsFromUserId(string userId)
        {
            if (string.IsNullOrEmpty(userId))
            {
                return "??";
            }
            var sb = FindFromUserId(userId);
            if (sb == null)
            {
                return "??";
            }

            return sb.Initialen;
        }

        public bool ContainsNotDeleted
        {
            get
            {
                foreach (var sb in this.Items)
                {
                    if (!sb.Geloescht)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Sucht einen Sachbearbeiter anhand des Suchtextes in den übergebenen sachbearbeiter.
        /// Der Suchtext ist in der Regel eine Sachbearbeiternummer, die anhand des ganzen Textes verglichen wird oder die Initialen.
        /// Falls der Suchtext nur aus Zahlen besteht, dann handelt es sich um eine Personalnummer (im Gegensatz zu den Initialen sind auseschliesslich Buchstaben, aber auch gemischte Sequenzen möglich (z. B. "l5s")).
        /// Ausserdem kein Treffer, wenn mehr als ein Datensatz gefunden wird.
        /// </summary>
        /// <typeparam name="U">Von Sachbearbeiter abgeleitete Klasse.</typeparam>
        /// <param name="text">Der Suchtext.</param>
        /// <param name="sachbearbeiter">Die zu durchsuchenden Werten.</param>
        /// <returns>WÖrde ein Paramter null sein, wird ArgumentException bzw. ArgumentNullException geworfen.</returns>
        public static U Find<U>(string text, IEnumerable<U> sachbearbeiter)
                where U : Sachbearbeiter
        {
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentException("Kein Suchtext angegeben.", nameof(text));
            }

            if (sachbearbeiter == null)
            {
                throw new ArgumentNullException(nameof(sachbearbeiter));
            }

            var result = new List<U>();

            // Falls der Suchtext nur aus Zahlen besteht, dann handelt es sich um die Sachbearbeitternummer, andernfalls um die Initialenn.
            if (Strings.OnlyNumbers(text) && int.TryParse(text, out var nummer) && nummer > 0)
            {
                foreach (var sb in sachbearbeiter)
                {
                    if (sb.SBNummer == nummer)
                    {
                        result.Add(sb);
                    }
                }
            }
            else
            {
                foreach (var sb in sachbearbeiter)
                {
                    if (string.Equals(sb.Initialen, text, StringComparison.OrdinalIgnoreCase))
                    {
                        result.Add(sb);
                    }
                }
            }

            // Wenn die Initialen nicht gefunden werden, wird nach dem Suchtext anhand des passenden Teils des NameVorname gesucht.
            if (result.Count == 1)
            {
                return result[0];
            }

            // Several exact hits return null at once, without trying the name search.
            if (result.Count > 1)
            {
                return null;
            }

            // Name search runs only when neither number nor initials matched; it is a substring
            // match, so "mey" finds "Meyer, Hans", but only if it is the single hit.
            var textLow = text.ToLower();
            foreach (var sb in sachbearbeiter)
            {
                if (!string.IsNullOrEmpty(sb.NameVorname) && sb.NameVorname.ToLower().Contains(textLow))
                {
                    result.Add(sb);
                }
            }

            if (result.Count == 1)
            {
                return result[0];
            }

            return null;
        }
    }
}
