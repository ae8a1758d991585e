/*
 * Models a catalogue of programs, each with optional sub-programs and prerequisite programs,
 * together with the keyed collection that owns them. ProgrammdefinitionCollection stores entries
 * by number and sets each entry's Collection back-reference on Add. AddUnterprogramm gives a
 * program its own child collection and links the child back through Hauptprogramm. Prerequisites
 * live in two dictionaries keyed by number, one for top-level programs and one for sub-programs.
 * They can be recorded as bare numbers with AddDependency(int, bool) and later bound to objects by
 * the collection's ResolveDependencies, which walks the whole tree and drops numbers it cannot
 * find; SetClean resets status across a tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Vallalia.Lizenzen
{
	/// <summary>
	/// Definitionseintrag eines Programms
	/// </summary>
	[Serializable(), DebuggerDisplay("{Nummer} {Bezeichnung} ASP: {ASP}"), DataContract(IsReference = true)]
	public class Programmdefinition : Vallalia.Intern.Lizenzen.IProgrammdefinition, INotifyPropertyChanged, IDependsFromProg
	{
		[DataMember]
		private bool anzeigen;
		[DataMember]
		private string bezeichnung;
		[DataMember]
		private int nummer;
		/// <summary>
		/// Used by Parent only while no Hauptprogramm object is linked.
		/// </summary>
		[DataMember]
		private int parent;
		[DataMember]
		private ProgrammdefinitionCollection childs;
		[DataMember]
		private bool asp;
		/// <summary>
		/// Owning collection, set by ProgrammdefinitionCollection.Add; the Nummer duplicate check
		/// and ResolveDependencies both rely on it.
		/// </summary>
		[DataMember]
		private ProgrammdefinitionCollection collection;
		/// <summary>
		/// Prerequisites that are top-level programs, keyed by number; a null value is a number
		/// recorded but not yet resolved.
		/// </summary>
		[DataMember]
		private Dictionary<int, Programmdefinition> progDependencies;
		[DataMember]
		private Programmdefinition hauptprogramm;
		/// <summary>
		/// Prerequisites that are sub-programs, keyed by sub-program number, with the same null
		/// convention.
		/// </summary>
		[DataMember]
		private Dictionary<int, Programmdefinition> unterprogDependencies;

		/// <summary>
		/// Not DataMember, so status and activeCount are outside the data contract.
		/// </summary>
		private ProgDefStatus status;
		private int activeCount;

		/// <summary>
		/// Cached result of DependencyClip; null means it must be rebuilt on next read.
		/// </summary>
		[NonSerialized()]
		private string dependencyClip;

		[field: NonSerialized()]
		public event PropertyChangedEventHandler PropertyChanged;

		public Programmdefinition()
		{
			// A fresh definition starts as New, which Modified already reports as modified.
			this.status = ProgDefStatus.New;
		}

		public Programmdefinition(int nummer, string bezeichnung, int parentProgramm, bool anzeigen) : this()
		{
			this.nummer = nummer;
			this.bezeichnung = bezeichnung;
			this.parent = parentProgramm;
			this.anzeigen = anzeigen;
		}

		#region properties

		[Browsable(false)]
		public bool Anzeigen
		{
			get => anzeigen;
			set => anzeigen = value;
		}

		[Description("Bezeichnung des Programms oder der Funktion. Kann verändert werden, wenn ein Produktname sich ändert.")]
		public virtual string Bezeichnung
		{
			get => bezeichnung;
			set
			{
				if (bezeichnung != value)
				{
					bezeichnung = value;
					OnPropertyChanged(nameof(Bezeichnung));
				}
			}
		}

		[Description("Die eindeutige Nummer des Programms. Kann nach Speichern nicht mehr geändert werden.")]
		public int Nummer
		{
			get => nummer;
			set
			{
				if (nummer != value)
				{
					// Rejects a number already used in the owning collection: renaming 12 to 7
					// throws when 7 exists. The notification also lets programs that depend on
					// this one re-key their entry.
					if (collection != null && collection.Contains(value))
					{
						throw new System.ArgumentException("Ein Hauptrogramm mit der Nummer " + value.ToString() + " existiert bereits.");
					}

					nummer = value;
					OnPropertyChanged(nameof(Nummer));
				}
			}
		}

		public int Parent
		{
			// A linked Hauptprogramm wins over the stored number, so after AddUnterprogramm the
			// value follows the parent's current Nummer.
			get => Hauptprogramm != null ? Hauptprogramm.Nummer : parent;
			set => parent = value;
		}

		public Programmdefinition Hauptprogramm
		{
			get => hauptprogramm;
			set => hauptprogramm = value;
		}

		public virtual bool ASP
		{
			get => asp;
			set
			{
				if (asp != value)
				{
					asp = value;
					OnPropertyChanged(nameof(ASP));
				}
			}
		}

		public ProgrammdefinitionCollection Collection
		{
			get => collection;
			internal set => collection = value;
		}

		[Browsable(false)]
		public ProgrammdefinitionCollection Unterprogramme => childs;

		IEnumerable<Intern.Lizenzen.IProgrammdefinition> Intern.Lizenzen.IProgrammdefinition.Unterprogramme
		{
			// Yields nothing when there are no children, whereas the public Unterprogramme
			// property returns null in that case.
			get
			{
				if (childs != null)
					foreach (Programmdefinition d in childs)
						yield return d;
			}
		}

		#endregion

		#region unterprogramme

		public void AddUnterprogramm(Programmdefinition pd)
		{
			// The child collection is created on first use; Add sets the child's Collection to it
			// and throws on a duplicate number before the parent link is set.
			if (childs == null)
				childs = new ProgrammdefinitionCollection();
			childs.Add(pd);
			pd.Hauptprogramm = this;
		}

		/// <summary>
		/// prüft ob ein Unterprogramm mit der angegebenen Nummer existiert
		/// </summary>
		/// <param name="nummer">Nummer des Unterprogramms</param>
		/// <returns>true falls vorhanden</returns>
		public bool ContainsUnterprogramm(int nummer)
		{
			return childs != null && childs.Contains(nummer);
		}

		/// <summary>
		/// True when at least one direct child has ASP set; grandchildren are not checked.
		/// </summary>
		public bool HasASPChildren
		{
			get
			{
				if (childs == null)
					return false;

				foreach (Programmdefinition p in childs)
					if (p.ASP) return true;

				return false;
			}
		}

		#endregion

		#region status

		[Browsable(false)]
		public bool Modified
		{
			// Anything other than Clean, including New, counts as modified. The setter can only
			// move Clean to Modified and never clears the state.
			get => status != ProgDefStatus.Clean;
			private set
			{
				if (value && status == ProgDefStatus.Clean)
					Status = ProgDefStatus.Modified;
			}
		}

		[Browsable(false)]
		public ProgDefStatus Status
		{
			get => status;
			set
			{
				// Status changes raise no notification.
				if (status != value)
				{
					status = value;
				}
			}
		}

		public int ActiveCount
		{
			get => activeCount;
			set => activeCount = value;
		}

		#endregion

		#region voraussetzungen

		/// <summary>
		/// fügt ein Programm oder Unterprogramm als Abhängigkeit hinzu
		/// </summary>
		/// <param name="program">Das abhängige Programm</param>
		public void AddDependency(Programmdefinition program)
		{
			if (program == null)
				throw new ArgumentNullException("programm");
			if (program == this)
				throw new ArgumentException("Ein Programm kann nicht von sich selber abhängig sein.", nameof(program));

			// The target's kind decides the dictionary: programs without Hauptprogramm go to
			// progDependencies, sub-programs to unterprogDependencies. A later program with the
			// same number replaces the earlier one.
			if (program.Hauptprogramm == null)
			{
				if (progDependencies == null)
					progDependencies = new Dictionary<int, Programmdefinition>();
				progDependencies[program.Nummer] = program;
			}
			else
			{
				if (unterprogDependencies == null)
					unterprogDependencies = new Dictionary<int, Programmdefinition>();
				unterprogDependencies[program.Nummer] = program;
			}

			// Removing before adding keeps a single handler per dependency even when the same
			// program is added twice; the handler re-keys the entry when the dependency's Nummer
			// changes.
			program.PropertyChanged -= new PropertyChangedEventHandler(OnDependencyPropertyChanged);
			program.PropertyChanged += new PropertyChangedEventHandler(OnDependencyPropertyChanged);
			// Invalidates the cached clip; unlike SetDependencies, no notification is raised here.
			dependencyClip = null;
		}

		public bool ContainsDependency(Programmdefinition item)
		{
			if (item == null)
				return false;

			// Checks only the dictionary for the item's kind and only by number, so a different
			// object with the same number also matches.
			if (item.Hauptprogramm == null)
				return progDependencies?.ContainsKey(item.Nummer) == true;
			else
				return unterprogDependencies?.ContainsKey(item.Nummer) == true;
		}

		public string DependencyClip
		{
			get
			{
				if (dependencyClip == null)
				{
					int i = (progDependencies == null ? 0 : progDependencies.Count) + (unterprogDependencies == null ? 0 : unterprogDependencies.Count);

					if (i == 0)
						dependencyClip = string.Empty;
					else
					{
						List<string> names = new List<string>(i);
						if (progDependencies != null)
						{
							foreach (Programmdefinition prog in progDependencies.Values)
								names.Add(prog.Bezeichnung);
						}
						if (unterprogDependencies != null)
						{
							foreach (Programmdefinition prog in unterprogDependencies.Values)
								names.Add(prog.Bezeichnung);
						}

						// Names from both dictionaries are sorted together, e.g. dependencies
						// named "B" and "A" give "A; B"; with no dependencies the result is an
						// empty string.
						names.Sort();
						dependencyClip = string.Join("; ", names.ToArray());
					}
				}
				return dependencyClip;
			}
		}

		/// <summary>
		/// prüft ob diese Programmnummer von dem angegebenen Programm (rekursiv) abhängt
		/// </summary>
		/// <param name="prog">Programm</param>
		/// <returns>true falls die Programmnummer direkt oder als Unterabhängigkeit abhängig ist</returns>
		public bool DependsOn(Programmdefinition prog)
		{
			if (prog == null)
				throw new ArgumentNullException(nameof(prog));

			// A direct match by number in the dictionary for the target's kind is tried first,
			// then a depth-first search through each prerequisite's own prerequisites, so A
			// needing B and B needing C makes A.DependsOn(C) true.
			if (prog.Hauptprogramm == null)
			{
				if (progDependencies != null && progDependencies.ContainsKey(prog.Nummer))
					return true;
			}
			else
			{
				if (unterprogDependencies != null && unterprogDependencies.ContainsKey(prog.Nummer))
					return true;
			}

			if (progDependencies != null)
			{
				foreach (Programmdefinition p in progDependencies.Values)
				{
					if (p.DependsOn(prog)) return true;
				}
			}
			if (unterprogDependencies != null)
			{
				foreach (Programmdefinition p in unterprogDependencies.Values)
				{
					if (p.DependsOn(prog)) return true;
				}
			}

			return false;
		}

		#endregion

		/// <summary>
		/// fügt eine Abhängigkeit als Programm oder Unterprogramm hinzu. muß anschließend mit <see cref="ProgrammdefinitionCollection.ResolveDependencies"/> aufgelöst werden.
		/// </summary>
		/// <param name="nummer">Nummer des Programms</param>
		/// <param name="hauptprogramm">true für ein Programm, false für ein Unterprogramm</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddDependency(int nummer, bool hauptprogramm)
		{
			// Records only the number with a null placeholder; ResolveDependencies later replaces
			// it with the object or removes it.
			if (hauptprogramm)
			{
				if (progDependencies == null)
					progDependencies = new Dictionary<int, Programmdefinition>();
				progDependencies[nummer] = null;
			}
			else
			{
				if (unterprogDependencies == null)
					unterprogDependencies = new Dictionary<int, Programmdefinition>();
				unterprogDependencies[nummer] = null;
			}
		}

		protected internal void ResolveDependencies()
		{
			// The owning collection is needed to look the numbers up.
			if (collection == null)
				throw new InvalidOperationException("Die Auflistung, der das Programm gehört, wurde nicht angegeben.");

			if (progDependencies != null)
			{
				// A sub-program resolves against its parent's collection, the top-level programs,
				// since both dictionaries refer to entries at or below that level.
				if (Hauptprogramm == null)
				{
					foreach (Programmdefinition pdef in Collection)
					{
						if (progDependencies.ContainsKey(pdef.Nummer))
							progDependencies[pdef.Nummer] = pdef;
					}
				}
				else
				{
					foreach (Programmdefinition pdef in Hauptprogramm.Collection)
					{
						if (progDependencies.ContainsKey(pdef.Nummer))
							progDependencies[pdef.Nummer] = pdef;
					}
				}
				//entferne nicht aufgelöste abhängigkeiten
				List<int> progToDel = new List<int>();
				// Unresolved keys are gathered first and removed afterwards because a dictionary
				// cannot be changed while it is being enumerated.
				foreach (KeyValuePair<int, Programmdefinition> kvp in progDependencies)
				{
					if (kvp.Value == null)
					{
						progToDel.Add(kvp.Key);
					}
				}
				foreach (int i in progToDel)
				{
					progDependencies.Remove(i);
				}
			}

			if (unterprogDependencies != null)
			{
				// Sub-program numbers are searched among the children of every top-level program;
				// when children of different programs share a number, the one found last is kept.
				foreach (Programmdefinition pdef in (Hauptprogramm == null ? Collection : Hauptprogramm.Collection))
				{
					if (pdef.Unterprogramme != null)
					{
						foreach (Programmdefinition subDef in pdef.Unterprogramme)
						{
							if (unterprogDependencies.ContainsKey(subDef.Nummer))
								unterprogDependencies[subDef.Nummer] = subDef;
						}
					}
				}

				//entferne nicht aufgelöste abhängigkeiten
				List<int> progToDel = new List<int>();
				foreach (KeyValuePair<int, Programmdefinition> kvp in unterprogDependencies)
				{
					if (kvp.Value == null)
					{
						progToDel.Add(kvp.Key);
					}
				}
				foreach (int i in progToDel)
				{
					unterprogDependencies.Remove(i);
				}
			}


			// Children resolve their own dictionaries through their child collection, whose owner
			// was set by Add.
			if (Unterprogramme != null)
				Unterprogramme.ResolveDependencies();
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected void OnDependencyPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Programmdefinition pd = (Programmdefinition)sender;
			// When a watched dependency changes Nummer its entry is still under the old key, so it
			// is found by reference, removed and stored again under the new number. The loop
			// breaks right after Remove because enumerating a changed dictionary would throw. Only
			// progDependencies is re-keyed here.
			if (e.PropertyName == "Nummer" && progDependencies != null)
			{
				//bool für Ersatz der Nummer. Der alte Eintrag wird aus der Auflistung gelöscht, der Key ist schon geändert
				bool foundAndDeleted = false;
				foreach (KeyValuePair<int, Programmdefinition> item in progDependencies)
				{
					if (null != item.Value && item.Value == pd)
					{
						foundAndDeleted = true;
						progDependencies.Remove(item.Key);
						break;
					}
				}
				if (foundAndDeleted) //Erneuere den Eintrag
				{
					progDependencies[pd.nummer] = pd;
				}
			}
		}

		public void SetDependencies(IEnumerable<Programmdefinition> dependencies)
		{
			if (progDependencies != null)
				progDependencies.Clear();
			if (unterprogDependencies != null)
				unterprogDependencies.Clear();

			// The sequence must not be null. Each item goes through AddDependency, so a
			// self-reference throws and handlers are attached; the clip is then reset and
			// announced.
			foreach (Programmdefinition p in dependencies)
				AddDependency(p);

			dependencyClip = null;
			OnPropertyChanged(nameof(DependencyClip));
		}

		public int[] GetHPDependencyIDs()
		{
			// Null when the dictionary was never created, and an empty array when it exists but is
			// empty, e.g. after SetDependencies with an empty list.
			if (progDependencies == null)
				return null;

			int[] ret = new int[progDependencies.Count];
			progDependencies.Keys.CopyTo(ret, 0);
			return ret;
		}

		public int[] GetUPDependencyIDs()
		{
			// Same null versus empty rule as GetHPDependencyIDs.
			if (unterprogDependencies == null)
				return null;

			int[] ret = new int[unterprogDependencies.Count];
			unterprogDependencies.Keys.CopyTo(ret, 0);
			return ret;
		}

		internal void AddDependencies(List<Programmdefinition> deps, List<Programmdefinition> checkedProgs)
		{
			// Collects all transitive prerequisites into deps, each once. checkedProgs records
			// programs whose prerequisites were already expanded, so a cycle such as A to B to A
			// ends instead of recursing forever.
			foreach (Dictionary<int, Programmdefinition> dics in new Dictionary<int, Programmdefinition>[] { progDependencies, unterprogDependencies })
			{
				if (dics != null)
					foreach (Programmdefinition dep in dics.Values)
					{
						if (!deps.Contains(dep)) deps.Add(dep);

						if (!checkedProgs.Contains(dep))
						{
							checkedProgs.Add(dep);
							dep.AddDependencies(deps, checkedProgs);
						}
					}
			}
		}
	}

	/// <summary>
	/// Auflistung der Programmdefinitionen
	/// </summary>
	[Serializable(), DataContract(IsReference = true)]
	public class ProgrammdefinitionCollection : IEnumerable<Programmdefinition>
	{
		/// <summary>
		/// Keyed by each entry's Nummer at the time it was added.
		/// </summary>
		[DataMember()]
		private readonly Dictionary<int, Programmdefinition> items;

		public ProgrammdefinitionCollection()
		{
			this.items = new Dictionary<int, Programmdefinition>();
		}

		#region suchfunktionen

		public bool Contains(int nummer)
		{
			return items.ContainsKey(nummer);
		}

		public bool ContainsUnterprogramm(int nummer)
		{
			// Looks one level down only, at the direct children of each program here.
			foreach (Programmdefinition def in this)
			{
				if (def.ContainsUnterprogramm(nummer))
					return true;
			}
			return false;
		}

		/// <summary>
		/// holt eine einzelne Programmdefinition
		/// </summary>
		/// <param name="nummer">Nummer des Programms</param>
		/// <returns>Programm oder null</returns>
		public Programmdefinition GetProgram(int nummer)
		{
			// Linear scan comparing each entry's current Nummer; null when none matches.
			foreach (Programmdefinition prog in this)
			{
				if (prog.Nummer == nummer)
					return prog;
			}
			return null;
		}

		/// <summary>
		/// Returns the first match in dictionary enumeration order, which the dictionary does not
		/// guarantee.
		/// </summary>
		public Programmdefinition FindUnterprogramm(int nummer)
		{
			foreach (Programmdefinition prog in this)
			{
				ProgrammdefinitionCollection children = prog.Unterprogramme;
				if (children != null)
				{
					Programmdefinition res = children.GetProgram(nummer);
					if (res != null)
						return res;
				}
			}
			return null;
		}

		#endregion

		public int Count => items.Count;

		/// <summary>
		/// Returns null when every entry passes, otherwise one line per problem; numbers below 1
		/// and empty names are reported for programs and their direct children.
		/// </summary>
		public string GetErrors()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			foreach (Programmdefinition pd in this)
			{
				if (pd.Nummer < 1) sb.AppendLine("Ein Hauptprogramm braucht eine eindeutige Nummer.");
				if (string.IsNullOrEmpty(pd.Bezeichnung)) sb.AppendLine("Ein Hauptprogramm braucht eine Bezeichnung.");

				if (pd.Unterprogramme != null)
				{
					foreach (Programmdefinition sub in pd.Unterprogramme)
					{
						if (sub.Nummer < 1) sb.AppendLine("Ein Unterprogramm braucht eine eindeutige Nummer.");
						if (string.IsNullOrEmpty(sub.Bezeichnung)) sb.AppendLine("Ein Unterprogramm braucht eine Bezeichnung.");
					}
				}
			}

			if (sb.Length > 0)
				return sb.ToString();
			else
				return null;
		}

		public void Add(Programmdefinition item)
		{
			if (item == null)
				throw new ArgumentNullException(nameof(item));

			// Duplicates are rejected before the back-reference is set, so a rejected item keeps
			// its previous Collection.
			if (Contains(item.Nummer))
			{
				throw new ArgumentException("Ein Programm mit der Nummer " + item.Nummer.ToString() + " ist bereits vorhanden.");
			}

			item.Collection = this;
			items.Add(item.Nummer, item);
		}

		public bool Remove(Programmdefinition def)
		{
			if (def == null)
				return false;

			// Removes by number, so whatever entry is stored under def's number goes even if it is
			// a different object; def.Collection is left as it was.
			if (items.Remove(def.Nummer))
				return true;

			return false;
		}

		/// <summary>
		/// Each program resolves its own dictionaries and then its children, so one call covers the
		/// whole tree.
		/// </summary>
		public void ResolveDependencies()
		{
			foreach (Programmdefinition pdef in this)
			{
				pdef.ResolveDependencies();
			}
		}

		/// <summary>
		/// Setzt alle Einträge und untergeordneten Einträge auf Clean
		/// </summary>
		public void SetClean()
		{
			// Recurses into every level of sub-programs.
			foreach (Programmdefinition prog in this)
			{
				prog.Status = ProgDefStatus.Clean;
				if (prog.Unterprogramme != null)
					prog.Unterprogramme.SetClean();
			}
		}

		#region IEnumerable implementation

		public IEnumerator<Programmdefinition> GetEnumerator()
		{
			return items.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}
}
