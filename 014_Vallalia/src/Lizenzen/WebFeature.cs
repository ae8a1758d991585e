/*
 * Holds one entry of a hierarchical feature catalogue: its name, order window, prices and count
 * limits per category A to D, granted privileges, and its dependencies on other features and on
 * Programmdefinition entries. Features form a tree through Parent and the children list; AddChild,
 * RemoveChild and the internal Parent setter keep both sides consistent, and each parent forwards
 * its children's PropertyChanged events. Every setter that changes a value sets Changed and raises
 * PropertyChanged, and the cached display strings are cleared by their matching setters.
 * BeginSave, CancelSave and CommitSave bracket a save so that Id can be restored. IDataErrorInfo
 * reports both per-property errors and ordering errors between the category values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using Vallalia.ComponentModel;
using Vallalia.Intern.Model;
using Vallalia.Intern.Querying;
using Vallalia.Security;

namespace Vallalia.Lizenzen
{
	/// <summary>
	/// Eine Funktion, die mit Features von Online-Programmen oder deren einzelnen Unterfunktionen vergleichbar ist.
	/// </summary>
	[Serializable, DataContract(IsReference = true)]
	[DebuggerDisplay("{Name} Children: {children == null ? 0 : children.Count}")]
	[TypeConverter("Vallalia.Intern.Lizenzen.Design.WebFeatureConverter, Vallalia.Intern.Lizenzverwaltung, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
	public class WebFeature : INotifyPropertyChanged, IDependsFromProg, IDataErrorInfo
	{
		/// <summary>
		/// The numeric prefixes make the property grid, which sorts categories alphabetically, show
		/// general, price and history categories in this order.
		/// </summary>
		private const string CatNameAllgemein = "1. Allgemein";
		private const string CatNamePreise = "2. Preisgestaltung";
		private const string CatNameHistory = "3. Änderungshistorie";
		#region Serialized data fields
		/// <summary>
		/// Only fields carrying DataMember take part in data contract serialization; IsReference on
		/// the class lets the parent, children and dependency links that point back to each other
		/// serialize as references.
		/// </summary>
		[DataMemberAttribute]
		private readonly WebFeatureCollection collection;
		[DataMemberAttribute]
		private int id;
		[DataMemberAttribute]
		private List<WebFeature> dependencies;
		[DataMemberAttribute]
		private List<Programmdefinition> progDependencies;
		[DataMemberAttribute]
		private List<WebFeature> children;
		[DataMemberAttribute]
		private WebFeature parent;
		[DataMemberAttribute]
		private string name;
		[DataMemberAttribute]
		private DateTime bestellbarAb;
		[DataMemberAttribute]
		private DateTime bestellbarBis;
		[DataMemberAttribute]
		private bool mandantenbezogen;
		[DataMemberAttribute]
		private bool countLimit;
		[DataMemberAttribute]
		private decimal zusatzPreisA;
		[DataMemberAttribute]
		private decimal zusatzPreisB;
		[DataMemberAttribute]
		private decimal zusatzPreisC;
		[DataMemberAttribute]
		private decimal zusatzPreisD;
		[DataMemberAttribute]
		private decimal preisA;
		[DataMemberAttribute]
		private decimal preisB;
		[DataMemberAttribute]
		private decimal preisC;
		[DataMemberAttribute]
		private decimal preisD;
		[DataMemberAttribute]
		private int maxCountB;
		[DataMemberAttribute]
		private int maxCountC;
		[DataMemberAttribute]
		private int maxCountD;
		[DataMemberAttribute]
		private string beschreibung;
		[DataMemberAttribute]
		private string homePageLink;
		[DataMemberAttribute]
		private string limitDescription;
		[DataMemberAttribute]
		private PrivilegeId[] privilegeIds;
		/// <summary>
		/// These fields have no DataMember, so the data contract serializer skips them, but they
		/// are not NonSerialized either, so formatters that rely on the Serializable attribute
		/// still write them.
		/// </summary>
		private DateTime erstelltAm;
		private string erstelltVon;
		private DateTime geaendertAm;
		private string geaendertVon;
		/// <summary>
		/// savedId holds Id between BeginSave and CancelSave, and saving suppresses the Changed
		/// notification while set.
		/// </summary>
		private int savedId;
		private bool saving;
		/// <summary>
		/// parentId is only read by the ParentId getter while Parent is null.
		/// </summary>
		private int parentId;
		private bool changed;
		#endregion
		#region Clip fields
		/// <summary>
		/// Cached display texts for the property grid; null means stale, and each getter rebuilds
		/// its text on the next read.
		/// </summary>
		[NonSerialized]
		private string featureDepClip, progDepClip, privilegeClip;
		#endregion
		#region Non serialized data fields
		/// <summary>
		/// Resolved form of privilegeIds; it is not serialized and is rebuilt on demand by the
		/// Privileges getter.
		/// </summary>
		[NonSerialized]
		private List<Privilege> privileges;
		#endregion
		#region Events
		/// <summary>
		/// Marking the backing field NonSerialized keeps subscribed handlers, such as a parent's
		/// OnChildPropertyChanged, out of the serialized graph.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion Events
		#region Construction
		public WebFeature(WebFeatureCollection collection)
			: base()
		{
			// An open-ended end date; with bestellbarAb left at DateTime.MinValue a new feature is
			// Bestellbar at once.
			bestellbarBis = DateTime.MaxValue;
			this.collection = collection;
		}
		#endregion Construction
		#region Properties
		[Browsable(false)]
		public WebFeatureCollection Collection { get { return collection; } }
		[Browsable(false)]
		public int ParentId
		{
			// A linked Parent wins over the stored number, so after the Parent setter runs both
			// sides agree.
			get { return Parent == null ? parentId : Parent.Id; }
			set
			{
				if (parentId != value)
				{
					parentId = value;
					Changed = true;
					OnPropertyChanged("ParentId");
				}
			}
		}
		[Description("Die eindeutige, interne Nummer des Programms. Nicht änderbar.")]
		[ReadOnly(true)]
		[Category(CatNameAllgemein)]
		public int Id
		{
			get { return id; }
			// Unlike the other setters this one neither sets Changed nor raises PropertyChanged;
			// CancelSave relies on it to restore the saved value.
			set { id = value; }
		}
		[Description("Gibt an, ab wann Lizenzen für dieses Programm bestellt werden können.")]
		[DisplayName("Bestellbar ab")]
		[TypeConverter(typeof(DatumConverter)), Category(CatNameAllgemein)]
		[DefaultValue(typeof(DateTime), "1/1/1")]
		public DateTime BestellbarAb
		{
			get { return bestellbarAb; }
			set
			{
				if (bestellbarAb != value)
				{
					bestellbarAb = value;
					Changed = true;
					OnPropertyChanged("BestellbarAb");
				}
			}
		}
		[Description("Gibt an, ab wann Lizenzen für dieses Programm nicht mehr bestellt werden können.")]
		[DisplayName("Bestellbar bis")]
		[TypeConverter(typeof(DatumConverter)), Category(CatNameAllgemein)]
		[DefaultValue(typeof(DateTime), "12/31/9999 12:59:59.99999999")]
		public DateTime BestellbarBis
		{
			get { return bestellbarBis; }
			set
			{
				if (bestellbarBis != value)
				{
					bestellbarBis = value;
					Changed = true;
					OnPropertyChanged("BestellbarBis");
				}
			}
		}
		[Description("Bezeichnung des Programms oder Funktion.")]
		[Category(CatNameAllgemein)]
		[Required(true)]
		public string Name
		{
			get { return name; }
			set
			{
				if (name != value)
				{
					name = value;
					Changed = true;
					OnPropertyChanged("Name");
				}
			}
		}
		[Description("Kurze Beschreibung des Produktes oder der Funktion."), Category(CatNameAllgemein)]
		[Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
		[Required(true)]
		public string Beschreibung
		{
			get { return beschreibung; }
			set
			{
				if (beschreibung != value)
				{
					beschreibung = value;
					Changed = true;
					OnPropertyChanged("Beschreibung");
				}
			}
		}
		[Category(CatNameAllgemein)]
		[DisplayName("Homepage")]
		[Description("Ein Hyperlink zum Homepage des Produktes.")]
		public string HomePageLink
		{
			get { return homePageLink; }
			set
			{
				if (homePageLink != value)
				{
					homePageLink = value;
					Changed = true;
					OnPropertyChanged("HomePageLink");
				}
			}
		}
		[Description("Gibt an, ob dieses Programm pro Mandant lizenziert werden muss.")]
		[TypeConverter(typeof(JaNeinConverter)), Category(CatNameAllgemein)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Mandantenbezogen
		{
			get { return mandantenbezogen; }
		
		set { if (mandantenbezogen != value) { mandantenbezogen = value; Changed = true; OnPropertyChanged("Mandantenbezogen"); } }
		}
		[Category(CatNameAllgemein)]
		[DisplayName("Anzahl-Beschränkung")]
		[Description("Gibt an, ob eine Lizenz für dieses Programm eine maximale Anzahl durchführbarer Aktionen enthält.")]
		[TypeConverter(typeof(JaNeinConverter))]
		[RefreshProperties(RefreshProperties.All)]
		public bool CountLimit
		{
			get { return countLimit; }
			set { if (value != countLimit) { countLimit = value; Changed = true; OnPropertyChanged("CountLimit"); } }
		}
		[Category(CatNameAllgemein)]
		[DisplayName("Beschreibung der Anzahl-Beschränkung")]
		[Description("Die Beschreibung der Beschränkung, z.B. Maximale Anzahl Erfassungen pro Monat. Kann leer gelassen werden, wenn nur die Preise sich unterscheiden, aber keine Einschränkungen (alle 0) gibt.")]
		public string LimitDescription
		{
			get { return limitDescription; }
			set
			{
				if (limitDescription != value)
				{
					// The length is checked against 100 before the field is assigned, and only
					// when the value actually differs.
					ArgChecker.CheckMaxLength(value, "value", 100);
					limitDescription = value;
					Changed = true;
					OnPropertyChanged("LimitDescription");
				}
			}
		}
		[Description("Das übergeordnete Programm.")]
		[Editor("Vallalia.Intern.Lizenzen.Design.WebFeatureUITypeEditor, Vallalia.Intern.Lizenzverwaltung, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8", typeof(UITypeEditor))]
		[DisplayName("Übergeordnetes Programm")]
		[DefaultValue(null)]
		[Category(CatNameAllgemein)]
		[TypeConverter(typeof(TypeConverter))]
		public WebFeature Parent
		{
			get { return parent; }
			// Internal so that AddChild and RemoveChild stay in charge of both ends of the link;
			// assigning goes through ParentId, which may raise its own ParentId notification
			// before this one.
			internal set
			{
				if (parent != value)
				{
					parent = value;
					if (parent == null)
						ParentId = 0;
					else
						ParentId = parent.Id;
					Changed = true;
					OnPropertyChanged("Parent");
				}
			}
		}
		[Browsable(false)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public IEnumerable<int> PrivilegeIds
		{
			get
			{
				if (privilegeIds == null)
					yield break;
				// Each enum value is cast to int, so callers see plain numbers.
				foreach (PrivilegeId id in privilegeIds) yield return (int)id;
			}
		
		// Assigning null clears both the resolved list and the id array; otherwise ids are
		// resolved one by one and the array is rebuilt from the resolved privileges, so an id for
		// which GetKnownPrivilege returns null is dropped after the trace warning. Example:
		// passing 1 and 2 where only 1 resolves leaves privilegeIds holding just 1.
		set
		{
			if (value == null)
			{
				privileges = null;
				privilegeIds = null;
			}
			else
			{
				if (privileges == null)
					privileges = new List<Privilege>();
				else privileges.Clear();
				foreach (int id in value)
				{
					Privilege rechtEntity = Privilege.GetKnownPrivilege((PrivilegeId)id);
					if (rechtEntity == null)
						Trace.TraceWarning("Unbekannte Berechtigung für {0}: {1}", Name, id);
					else
						privileges.Add(rechtEntity);
				}
				privilegeIds = privileges.Select(x => x.Id).ToArray();
			}
			Changed = true;
			// The cached PrivilegeClip text is cleared so the next read rebuilds it from the new
			// list.
			privilegeClip = null;
			OnPropertyChanged("PrivilegeClip");
		}
		}
		[Browsable(false)]
		public ReadOnlyCollection<Privilege> Privileges
		{
			get
			{
				// Lazy rebuild after deserialization, where privileges is null but privilegeIds
				// may be set; going through the PrivilegeIds setter also sets Changed and raises a
				// PrivilegeClip notification.
				if (privileges == null)
				{
					if (privilegeIds != null)
						PrivilegeIds = privilegeIds.Cast<int>();
					else
						privileges = new List<Privilege>();
				}
				return privileges.AsReadOnly();
			}
		}
		[DisplayName("Berechtigungen")]
		[Description("Die Berechtigungen, die einem Web-Benutzer für dieses Programm automatisch erteilt werden sollen.")]
		[Category(CatNameAllgemein)]
		[Editor("Vallalia.Intern.Lizenzen.Design.WebFeatureUITypeEditor, Vallalia.Intern.Lizenzverwaltung, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8", typeof(UITypeEditor))]
		public string PrivilegeClip
		{
			get
			{
				if (privilegeClip == null)
					privilegeClip = string.Join(", ", Privileges.Select(x => x.Bezeichnung));
				return privilegeClip;
			}
		}
		[Category(CatNamePreise)]
		[DisplayName("Standardpreis Kategorie A")]
		[Description("Standardpreis für Mandanten der Kategorie A. Gilt für alle Kategorien, wenn keine Größeneinschränkung aktiv ist.")]
		[DisplayFormat("C2"), TypeConverter(typeof(DisplayFormatConverter))]
		public decimal PreisA
		{
			get { return preisA; }
			set
			{
				if (preisA != value)
				{
					preisA = value;
					Changed = true;
					OnPropertyChanged("PreisA");
				}
			}
		}
		[Category(CatNamePreise)]
		[DisplayName("Standardpreis Kategorie B")]
		[Description("Standardpreis für Mandanten der Kategorie B")]
		[DisplayFormat("C2"), TypeConverter(typeof(DisplayFormatConverter))]
		public decimal PreisB
		{
			get { return preisB; }
			set
			{
				if (preisB != value)
				{
					preisB = value;
					Changed = true;
					OnPropertyChanged("PreisB");
				}
			}
		}
		[Category(CatNamePreise)]
		[DisplayName("Standardpreis Kategorie C")]
		[Description("Standardpreis für Mandanten der Kategorie C")]
		[DisplayFormat("C2"), TypeConverter(typeof(DisplayFormatConverter))]
		public decimal PreisC
		{
			get { return preisC; }
			set
			{
				if (preisC != value)
				{
					preisC = value;
					Changed = true;
					OnPropertyChanged("PreisC");
				}
			}
		}
		[Category(CatNamePreise)]
		[DisplayName("Standardpreis Kategorie D")]
		[Description("Standardpreis für Mandanten der Kategorie D")]
		[DisplayFormat("C2"), TypeConverter(typeof(DisplayFormatConverter))]
		public decimal PreisD
		{
			get { return preisD; }
			set
			{
				if (preisD != value)
				{
					preisD = value;
					Changed = true;
					OnPropertyChanged("PreisD");
				}
			}
		}
		[Category(CatNamePreise)]
		[DisplayName("Zusatzpreis Kategorie A")]
		[Description("Zusatzpreis je weiterer Mandant der Kategorie A")]
		[DisplayFormat("C2"), TypeConverter(typeof(DisplayFormatConverter))]
		public decimal ZusatzPreisA
		{
			get { return zusatzPreisA; }
			set
			{
				if (zusatzPreisA != value)
				{
					zusatzPreisA = value;
					Changed = true;
					OnPropertyChanged("ZusatzPreisA");
				}
			}
		}
		[Category(CatNamePreise)]
		[DisplayName("Zusatzpreis Kategorie B")]
		[Description("Zusatzpreis je weiterer Mandant der Kategorie B")]
		[DisplayFormat("C2"), TypeConverter(typeof(DisplayFormatConverter))]
		public decimal ZusatzPreisB
		{
			get { return zusatzPreisB; }
			set
			{
				if (zusatzPreisB != value)
				{
					zusatzPreisB = value;
					Changed = true;
					OnPropertyChanged("ZusatzPreisB");
				}
			}
		}
		[Category(CatNamePreise)]
		[DisplayName("Zusatzpreis Kategorie C")]
		[Description("Zusatzpreis je weiterer Mandant der Kategorie C")]
		[DisplayFormat("C2"), TypeConverter(typeof(DisplayFormatConverter))]
		public decimal ZusatzPreisC
		{
			get { return zusatzPreisC; }
			set
			{
				if (zusatzPreisC != value)
				{
					zusatzPreisC = value;
					Changed = true;
					OnPropertyChanged("ZusatzPreisC");
				}
			}
		}
		[Category(CatNamePreise)]
		[DisplayName("Zusatzpreis Kategorie D")]
		[Description("Zusatzpreis je weiterer Mandant der Kategorie D")]
		[DisplayFormat("C2"), TypeConverter(typeof(DisplayFormatConverter))]
		public decimal ZusatzPreisD
		{
			get { return zusatzPreisD; }
			set
			{
				if (zusatzPreisD != value)
				{
					zusatzPreisD = value;
					Changed = true;
					OnPropertyChanged("ZusatzPreisD");
				}
			}
		}
		[Category(CatNamePreise)]
		[DisplayName("Maximale Anzahl B")]
		[Description("Maximale Anzahl der durchführbaren Aktionen für Mandanten der Kategorie B")]
		[DisplayFormat("N0"), TypeConverter(typeof(DisplayFormatConverter))]
		public int MaxCountB
		{
			get { return maxCountB; }
			set
			{
				if (maxCountB != value)
				{
					maxCountB = value;
					Changed = true;
					OnPropertyChanged("MaxCountB");
				}
			}
		}
		[Category(CatNamePreise)]
		[DisplayName("Maximale Anzahl C")]
		[Description("Maximale Anzahl der durchführbaren Aktionen für Mandanten der Kategorie C")]
		[DisplayFormat("N0"), TypeConverter(typeof(DisplayFormatConverter))]
		public int MaxCountC
		{
			get { return maxCountC; }
			set
			{
				if (maxCountC != value)
				{
					maxCountC = value;
					Changed = true;
					OnPropertyChanged("MaxCountC");
				}
			}
		}
		[Category(CatNamePreise)]
		[DisplayName("Maximale Anzahl D")]
		[Description("Maximale Anzahl der durchführbaren Aktionen für Mandanten der Kategorie D")]
		[DisplayFormat("N0"), TypeConverter(typeof(DisplayFormatConverter))]
		public int MaxCountD
		{
			get { return maxCountD; }
			set
			{
				if (maxCountD != value)
				{
					maxCountD = value;
					Changed = true;
					OnPropertyChanged("MaxCountD");
				}
			}
		}
		[Description("Erstellungsdatum dieses Programms.")]
		[DisplayName("Erstellt am")]
		[ReadOnly(true), Category(CatNameHistory)]
		public DateTime ErstelltAm
		{
			get { return erstelltAm; }
			// The audit properties are plain assignments: they do not touch Changed and raise no
			// notification.
			set { erstelltAm = value; }
		}
		[Description("Name des Sachbearbeiters, der dieses Programm erstellt hat.")]
		[DisplayName("Erstellt von")]
		[ReadOnly(true), Category(CatNameHistory)]
		public string ErstelltVon
		{
			get { return erstelltVon; }
			set { erstelltVon = value; }
		}
		[Description("Datum der letzten Änderung.")]
		[DisplayName("Geändert am")]
		[ReadOnly(true), Category(CatNameHistory)]
		public DateTime GeaendertAm
		{
			get { return geaendertAm; }
			set { geaendertAm = value; }
		}
		[Description("Name des Sachbearbeiters, der dieses Programm zuletzt geändert hat.")]
		[DisplayName("Geändert von")]
		[ReadOnly(true), Category(CatNameHistory)]
		public string GeaendertVon
		{
			get { return geaendertVon; }
			set { geaendertVon = value; }
		}
		[Browsable(false)]
		public bool Changed
		{
			get { return changed; }
			// Set by every data setter; during a save the flag still changes but the Changed
			// notification is held back.
			set
			{
				if (changed != value)
				{
					changed = value;
					if (!saving)
						OnPropertyChanged("Changed");
				}
			}
		}
		[Browsable(false)]
		public bool Bestellbar { get { return BestellbarAb <= DateTime.Today && DateTime.Today <= BestellbarBis; } }
		/// <summary>
		/// Counts the steps up to the root: a root feature is 0, its child 1, a grandchild 2.
		/// </summary>
		public int Level { get { return Parent == null ? 0 : Parent.Level + 1; } }
		#endregion Properties
		#region Methods
		/// <summary>
		/// Returns an empty sequence rather than null when no dependencies were ever added.
		/// </summary>
		public IEnumerable<WebFeature> GetFeatureDependencies()
		{
			if (dependencies == null)
				yield break;
			foreach (WebFeature dep in dependencies)
				yield return dep;
		}
		public void AddDependency(Programmdefinition programm)
		{
			// A null argument and a duplicate are rejected; the list is only created on the first
			// add, so a first add cannot be a duplicate.
			if (programm == null)
				throw new ArgumentNullException("programm");
			if (progDependencies == null)
				progDependencies = new List<Programmdefinition>();
			else if (progDependencies.Contains(programm))
				throw new ArgumentException("Das Programm " + programm.Bezeichnung + " ist bereits in der Liste der Abhängigkeiten.");
			progDependencies.Add(programm);
			Changed = true;
		}
		/// <summary>
		/// true yields only entries whose Hauptprogramm is null, false only those whose
		/// Hauptprogramm is set.
		/// </summary>
		public IEnumerable<Programmdefinition> GetProgDependencies(bool hauptprogramme)
		{
			if (progDependencies == null)
				yield break;
			foreach (Programmdefinition prog in progDependencies)
				if (hauptprogramme && prog.Hauptprogramm == null ||
					!hauptprogramme && prog.Hauptprogramm != null)
					yield return prog;
		}
		/// <summary>
		/// Collects the direct program dependencies and whatever each program's own AddDependencies
		/// adds, without duplicates.
		/// </summary>
		public List<Programmdefinition> GetAllProgDependencies()
		{
			List<Programmdefinition> dependencies = new List<Programmdefinition>();
			List<Programmdefinition> checkedProgs = new List<Programmdefinition>();
			AddDependencies(dependencies, checkedProgs);
			return dependencies;
		}
		/// <summary>
		/// checkedProgs makes sure each program is expanded at most once, while deps collects every
		/// program seen; a program already in checkedProgs is added to deps if missing but not
		/// expanded again.
		/// </summary>
		private void AddDependencies(List<Programmdefinition> deps, List<Programmdefinition> checkedProgs)
		{
			if (progDependencies == null) return;
			foreach (Programmdefinition prog in progDependencies)
			{
				if (!deps.Contains(prog)) deps.Add(prog);
				if (!checkedProgs.Contains(prog))
				{
					checkedProgs.Add(prog);
					prog.AddDependencies(deps, checkedProgs);
				}
			}
		}
		public void AddDependency(WebFeature feature)
		{
			if (feature == null)
				throw new ArgumentNullException("feature");
			// The own parent is refused because GetAllFeatureDependencies already counts the
			// parent chain as a dependency.
			if (feature == Parent)
				throw new ArgumentException("Ein übergeordnetes Feature kann nicht als Abhängigkeit hinzugefügt werden.");
			if (dependencies == null)
				dependencies = new List<WebFeature>();
			else if (dependencies.Contains(feature))
				throw new ArgumentException("Das Feature " + feature.Name + " ist bereits in der Liste der Abhängigkeiten.");
			dependencies.Add(feature);
			Changed = true;
		}
		/// <summary>
		/// Returns false both when no list exists and when the feature was not in it; Changed is
		/// set only on an actual removal.
		/// </summary>
		internal bool RemoveDependency(WebFeature dependency)
		{
			if (dependencies == null)
				return false;
			if (dependencies.Remove(dependency))
			{
				Changed = true;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Without a dependency list and with recurse, the parent chain is walked: ParentId is
		/// compared, then the parent repeats the test. With a list, each dependency's Id is
		/// compared and, when recurse is set, its own dependencies are searched; after that only
		/// ParentId is compared, without asking the parent.
		/// </summary>
		public bool IsDependingOnFeature(int dependencyId, bool recurse)
		{
			if (dependencies == null)
			{
				if (recurse && Parent != null)
				{
					if (ParentId == dependencyId)
						return true;
					return Parent.IsDependingOnFeature(dependencyId, true);
				}
				return false;
			}
			foreach (WebFeature child in dependencies)
			{
				if (child.Id == dependencyId)
					return true;
				if (recurse && child.IsDependingOnFeature(dependencyId, true))
					return true;
			}
			if (recurse && ParentId == dependencyId)
				return true;
			return false;
		}
		/// <summary>
		/// Compares by the equality of Programmdefinition, not by Nummer; see
		/// ContainsProgDependency for the number-based test.
		/// </summary>
		public bool ContainsDependency(Programmdefinition programm)
		{
			if (progDependencies == null)
				return false;
			return progDependencies.Contains(programm);
		}
		public List<WebFeature> GetAllFeatureDependencies()
		{
			List<WebFeature> dependencies = new List<WebFeature>();
			List<WebFeature> checkedFeatures = new List<WebFeature>();
			AddDependencies(dependencies, checkedFeatures);
			// The feature itself can only appear here when its dependencies lead back to it, and
			// it is removed so the result never lists itself.
			dependencies.Remove(this);
			return dependencies;
		}
		/// <summary>
		/// Marks itself as visited, then adds the parent and walks up through it, so every ancestor
		/// counts as a dependency; after that each direct dependency is added and expanded once,
		/// using checkedFeatures to stop at features already visited.
		/// </summary>
		private void AddDependencies(List<WebFeature> deps, List<WebFeature> checkedFeatures)
		{
			checkedFeatures.Add(this);
			if (parent != null)
			{
				if (!deps.Contains(parent)) deps.Add(parent);
				parent.AddDependencies(deps, checkedFeatures);
			}
			if (dependencies == null) return;
			foreach (WebFeature feature in dependencies)
			{
				if (!deps.Contains(feature)) deps.Add(feature);
				if (!checkedFeatures.Contains(feature))
				{
					checkedFeatures.Add(feature);
					feature.AddDependencies(deps, checkedFeatures);
				}
			}
		}
		#region IDependsFromProg Members
		/// <summary>
		/// True when programm is a direct dependency or when any direct dependency reports through
		/// its own DependsOn that it depends on programm.
		/// </summary>
		bool IDependsFromProg.DependsOn(Programmdefinition programm)
		{
			if (progDependencies == null)
				return false;
			foreach (Programmdefinition dep in progDependencies)
			{
				if (dep == programm)
					return true;
				if (dep.DependsOn(programm))
					return true;
			}
			return false;
		}
		#endregion IDependsFromProg Members
		[Editor("Vallalia.Intern.Lizenzen.Design.WebFeatureUITypeEditor, Vallalia.Intern.Lizenzverwaltung, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8", typeof(UITypeEditor))]
		[DisplayName("Abhängigkeiten")]
		[Description("Die Liste der Online-Programme, die für dieses Programm ebenfalls lizenziert werden müssen.")]
		[Category(CatNameAllgemein)]
		public string FeatureDependecies
		{
			get
			{
				if (featureDepClip == null)
				{
					if (dependencies == null || dependencies.Count == 0)
						featureDepClip = string.Empty;
					else
					{
						StringBuilder sb = new StringBuilder();
						foreach (WebFeature fDep in dependencies)
						{
							sb.Append(fDep.Name);
							sb.Append(";");
						}
						// Safe because this branch only runs with at least one dependency, so the
						// builder is never empty here.
						featureDepClip = sb.ToString(0, sb.Length - 1);
					}
				}
				return featureDepClip;
			}
		}
		[Editor("Vallalia.Intern.Lizenzen.Design.WebFeatureUITypeEditor, Vallalia.Intern.Lizenzverwaltung, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8", typeof(UITypeEditor))]
		[DisplayName("Voraussetzungen Kanzleiprogramme")]
		[Description("Die Liste der Kanzlei-Programme, die für dieses Programm ebenfalls lizenziert werden müssen.")]
		[Category(CatNameAllgemein)]
		public string ProgDependencies
		{
			get
			{
				if (progDepClip == null)
				{
					if (progDependencies == null || progDependencies.Count == 0)
						progDepClip = string.Empty;
					else
					{
						StringBuilder sb = new StringBuilder();
						foreach (Programmdefinition pDep in progDependencies)
						{
							sb.Append(pDep.Bezeichnung);
							sb.Append(";");
						}
						// Same format as FeatureDependecies, built from Bezeichnung and cached
						// until SetDependencies clears progDepClip.
						progDepClip = sb.ToString(0, sb.Length - 1);
					}
				}
				return progDepClip;
			}
		}
		/// <summary>
		/// Replaces the program dependency list; passing null leaves it empty, or null if it never
		/// existed, and the list is still marked changed.
		/// </summary>
		public void SetDependencies(IEnumerable<Programmdefinition> dependencies)
		{
			if (progDependencies != null)
				progDependencies.Clear();
			if (dependencies != null)
			{
				if (progDependencies == null)
					progDependencies = new List<Programmdefinition>(dependencies);
				else
					progDependencies.AddRange(dependencies);
			}
			progDepClip = null;
			Changed = true;
			OnPropertyChanged("ProgDependencies");
		}
		/// <summary>
		/// Replaces the feature dependency list, skipping null entries, the feature itself, its
		/// Parent and any of its descendants; the descendants are gathered into a list first so
		/// each Contains test does not walk the tree again.
		/// </summary>
		public void SetDependencies(IEnumerable<WebFeature> dependencies)
		{
			if (this.dependencies != null)
				this.dependencies.Clear();
			if (dependencies != null)
			{
				if (this.dependencies == null)
					this.dependencies = new List<WebFeature>();
				List<WebFeature> children = new List<WebFeature>(GetAllChildren());
				foreach (WebFeature dep in dependencies)
				{
					if (dep != null && dep != this && dep != Parent && !children.Contains(dep))
						this.dependencies.Add(dep);
				}
			}
			featureDepClip = null;
			Changed = true;
			OnPropertyChanged("FeatureDependecies");
		}
		/// <summary>
		/// Matches only entries whose Hauptprogramm is null and whose Nummer equals programmId;
		/// ContainsUnterprogDependency below does the opposite test on Hauptprogramm.
		/// </summary>
		public bool ContainsProgDependency(int programmId)
		{
			if (progDependencies == null)
				return false;
			return progDependencies.Exists(x => x.Hauptprogramm == null && x.Nummer == programmId);
		}
		public bool ContainsUnterprogDependency(int programmId)
		{
			if (progDependencies == null)
				return false;
			return progDependencies.Exists(x => x.Hauptprogramm != null && x.Nummer == programmId);
		}
		/// <summary>
		/// Fügt diesem Feature ein untergeordnetes Feature hinzu.
		/// </summary>
		/// <param name="child">Das untergeordnete Feature.</param>
		public void AddChild(WebFeature child)
		{
			// Order matters: the child is detached from its old parent before being added here,
			// its Parent is set afterwards, and only then is this feature subscribed to its events
			// and the list re-sorted.
			if (child == null)
				throw new ArgumentNullException("child");
			if (child == Parent)
				throw new ArgumentException("Das Feature " + child.Name + " kann nicht gleichzeitig übergeordnet und untergeordnet sein.");
			if (children == null)
				children = new List<WebFeature>();
			else if (children.Contains(child))
				throw new ArgumentException("Das Feature " + child.Name + " ist bereits unter " + Name + ".");
			if (child.Parent != null)
				child.Parent.RemoveChild(child);
			children.Add(child);
			child.Parent = this;
			child.PropertyChanged += OnChildPropertyChanged;
			SortChildren();
		}
		/// <summary>
		/// Re-sorts when a child's Name changes and passes every event on with the child as sender,
		/// so a listener on a root also hears changes from deeper descendants through each level's
		/// forwarding.
		/// </summary>
		private void OnChildPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Name")
				SortChildren();
			PropertyChanged?.Invoke(sender, e);
		}
		private void SortChildren()
		{
			// Sorts by the name field using the current culture, ignoring case.
			children.Sort((x, y) => StringComparer.CurrentCultureIgnoreCase.Compare(x.name, y.name));
		}
		/// <summary>
		/// Entfernt einen untergeordneten Parent.
		/// </summary>
		/// <param name="child">Der untergeordnete Parent.</param>
		public bool RemoveChild(WebFeature child)
		{
			// The child's Parent is cleared only if it still points to this feature, so removing a
			// child that has already been attached elsewhere does not break its new link.
			if (children == null)
				return false;
			else
			{
				if (children.Remove(child))
				{
					if (child.parent == this)
						child.Parent = null;
					child.PropertyChanged -= OnChildPropertyChanged;
					return true;
				}
				else return false;
			}
		}
		/// <summary>
		/// Gibt alle Parents zurück, die dem Parent untergeordnet sind, rekursiv.
		/// </summary>
		public IEnumerable<WebFeature> GetAllChildren()
		{
			// Depth-first pre-order: each child comes before its own descendants, for example A,
			// A1, A2, B.
			if (children == null)
				yield break;
			foreach (WebFeature child in children)
			{
				yield return child;
				foreach (WebFeature subchild in child.GetAllChildren())
					yield return subchild;
			}
		}
		/// <summary>
		/// Liest die Liste der untergeordneten Parents. Es werden keine rekursive.
		/// Parents, die dem Parent untergeordnet sind, enthalten.
		/// </summary>
		public IEnumerable<WebFeature> GetChildren()
		{
			if (children == null)
				yield break;
			foreach (WebFeature child in children)
				yield return child;
		}
		/// <summary>
		/// With CountLimit the category selects the price, otherwise category is ignored and the A
		/// prices apply to everyone, so an unknown category only throws when CountLimit is set. The
		/// first Mandant pays the base price, further ones the ZusatzPreis if Mandantenbezogen,
		/// else 0. Example: CountLimit set, category 'C', firstMand false, Mandantenbezogen true
		/// gives ZusatzPreisC.
		/// </summary>
		public decimal GetPrice(char category, bool firstMand)
		{
			if (CountLimit)
				switch (category)
				{
					case 'A':
						return firstMand ? PreisA : (Mandantenbezogen ? ZusatzPreisA : 0);
					case 'B':
						return firstMand ? PreisB : (Mandantenbezogen ? ZusatzPreisB : 0);
					case 'C':
						return firstMand ? PreisC : (Mandantenbezogen ? ZusatzPreisC : 0);
					case 'D':
						return firstMand ? PreisD : (Mandantenbezogen ? ZusatzPreisD : 0);
					default:
						throw new ArgumentException("Die Kategorie eines Mandanten kann nur A B C oder D sein.", "category");
				}
			return firstMand ? PreisA : (Mandantenbezogen ? ZusatzPreisA : 0);
		}
		/// <summary>
		/// -1 means no limit is active; with a limit, category A always gets 0 and B to D return
		/// their own maximum, while any other character throws.
		/// </summary>
		public int GetCountLimit(char category)
		{
			if (!CountLimit)
				return -1;
			switch (category)
			{
				case 'A': return 0;
				case 'B': return MaxCountB;
				case 'C': return MaxCountC;
				case 'D': return MaxCountD;
				default:
					throw new ArgumentException(string.Format("Mandantenkategorie {0} ist unbekannt.",
						category), "category");
			}
		}
		public override string ToString()
		{
			return Name;
		}
		#endregion Methods
		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		/// <summary>
		/// A second call while saving is ignored, so savedId keeps the Id from the first call.
		/// </summary>
		internal void BeginSave()
		{
			if (saving)
				return;
			saving = true;
			savedId = Id;
		}
		/// <summary>
		/// Restores the Id taken by BeginSave; the saving flag stays set until CommitSave.
		/// </summary>
		internal void CancelSave()
		{
			if (saving)
			{
				Id = savedId;
			}
		}
		internal void CommitSave()
		{
			saving = false;
		}
		#region IDataErrorInfo Members

		/// <summary>
		/// Only an absolute URI passes, so a value without a scheme is rejected.
		/// </summary>
		private static bool VerifyLink(string homePageLink)
		{
			return Uri.TryCreate(homePageLink, UriKind.Absolute, out Uri result);
		}
		/// <summary>
		/// Collects the messages of the seven listed properties, then, when CountLimit is set,
		/// checks that prices and maximum counts do not rise from A to D. Example: PreisA 10 and
		/// PreisB 20 add the message for A being below B. Trim drops the last line break, so no
		/// errors give an empty string.
		/// </summary>
		string IDataErrorInfo.Error
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (string propName in new string[] { "Name", "Beschreibung", "HomePageLink",
					"LimitDescription", "MaxCountB", "MaxCountC", "MaxCountD" })
				{
					string err = ((IDataErrorInfo)this)[propName];
					if (!string.IsNullOrEmpty(err))
						sb.AppendLine(err);
				}
				if (CountLimit)
				{
					if (PreisA < PreisB)
						sb.AppendLine("Preis für Kategorie A ist kleiner, als für Kategorie B.");
					if (PreisB < PreisC)
						sb.AppendLine("Preis für Kategorie B ist kleiner, als für Kategorie C.");
					if (PreisC < PreisD)
						sb.AppendLine("Preis für Kategorie C ist kleiner, als für Kategorie D.");
					// The ZusatzPreis order is only checked when further Mandanten are priced at
					// all.
					if (Mandantenbezogen)
					{
						if (ZusatzPreisA < ZusatzPreisB)
							sb.AppendLine("Preis für zusätzliche Mandanten der Kategorie A ist kleiner, als für Kategorie B.");
						if (ZusatzPreisB < ZusatzPreisC)
							sb.AppendLine("Preis für zusätzliche Mandanten der Kategorie B ist kleiner, als für Kategorie C.");
						if (ZusatzPreisC < ZusatzPreisD)
							sb.AppendLine("Preis für zusätzliche Mandanten der Kategorie C ist kleiner, als für Kategorie D.");
					}
					if (MaxCountB < MaxCountC)
						sb.AppendLine("Maximale Anzahl für Kategorie B ist kleiner, als für Kategorie C.");
					if (MaxCountC < MaxCountD)
						sb.AppendLine("Maximale Anzahl für Kategorie C ist kleiner, als für Kategorie D.");
				}
				return sb.ToString().Trim();
			}
		}

		string IDataErrorInfo.this[string columnName]
		{
			get
			{
				switch (columnName)
				{
					case "Name":
						if (string.IsNullOrEmpty(Name))
							return "Name fehlt.";
						break;
					case "Beschreibung":
						if (string.IsNullOrEmpty(Beschreibung))
							return "Produktbeschreibung fehlt.";
						break;
					case "HomePageLink":
						if (!string.IsNullOrEmpty(HomePageLink) && !VerifyLink(HomePageLink))
							return "Der Link zum Homepage ist inkorrekt.";
						break;
					// A missing description is only an error when at least one of MaxCountB,
					// MaxCountC or MaxCountD is above 0, because with all counts at 0 only the
					// prices differ.
					case "LimitDescription":
						if (CountLimit && string.IsNullOrEmpty(LimitDescription))
							if (MaxCountB > 0 || MaxCountC > 0 || MaxCountD > 0)
								return "Beschreibung der Beschränkung fehlt.";
						break;
					case "MaxCountB":
						if (CountLimit && MaxCountB < 0)
							return "Maximale Anzahl für Kategorie B darf nicht negativ sein. Für 'keine Einschränkung' 0 eingeben.";
						break;
					case "MaxCountC":
						if (CountLimit && MaxCountC < 0)
							return "Maximale Anzahl für Kategorie C darf nicht negativ sein. Für 'keine Einschränkung' 0 eingeben.";
						break;
					case "MaxCountD":
						if (CountLimit && MaxCountD < 0)
							return "Maximale Anzahl für Kategorie D darf nicht negativ sein. Für 'keine Einschränkung' 0 eingeben.";
						break;
				}
				// Any property not listed here, and any listed one without a problem, yields an
				// empty string.
				return string.Empty;
			}
		}
		#endregion IDataErrorInfo Members
	}
}
