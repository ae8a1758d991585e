/*
 * Loads a version-specific XBRL taxonomy file into an ordered, parent-linked list of XBRLName
 * positions and adds internal positions of its own. A static factory picks the nested subclass and
 * file name for an EBilanzVersionen value, and the private constructor checks its arguments and
 * calls ReadFile when the file exists. ReadFile parses each TAXO category and lets the subclass
 * filter by section and by key through ReadFileSection and ReadFileKey. It passes each accepted
 * item to AddToList, which links the item to its parent by level and files it by category.
 * Internal rebooking, exclusion, GCD and Anlagenspiegel positions go into the same list in order,
 * and the subclass supplies the version-specific lookups declared as abstract members.
 */
using Vallalia;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Vallalia.Rechnungswesen.Xbrl
{
	
	/// <summary>
	/// BASISKLASSE: Liste von zulässigen Bilanzpositionen (Taxonomie).
	/// </summary>
	[Serializable]
	public abstract partial class XBRLNames
		: System.Collections.Generic.IEnumerable<Vallalia.Rechnungswesen.Xbrl.XBRLName>
	{
		#region Variablen

		public const string PathSeperator = "/";

		private DateTime creationDate;
		/// <summary>
		/// Every accepted position in insertion order. AddToList relies on this order to find
		/// parents, and Count and the indexer read from it.
		/// </summary>
		private readonly List<Vallalia.Rechnungswesen.Xbrl.XBRLName> items;
		/// <summary>
		/// The same positions split by category, each list in the order AddToList received them.
		/// </summary>
		private readonly Dictionary<XBRLCategoryTypes, List<Vallalia.Rechnungswesen.Xbrl.XBRLName>> itemsCat;
		/// <summary>
		/// Per category, the first file position seen for each section. Internal rebooking and
		/// generated keys are added through AddToList only and never land here.
		/// </summary>
		private readonly Dictionary<XBRLCategoryTypes, Dictionary<XBRLSections, Vallalia.Rechnungswesen.Xbrl.XBRLName>> firstSectionKeys;
		/// <summary>
		/// Every non-empty AggregationTarget string of any added position, collected in AddToList;
		/// duplicates collapse into one entry.
		/// </summary>
		private readonly HashSet<string> isAggregationTarget;
		/// <summary>
		/// Internal positions that exist at most once, keyed by their XbrlKeyIntern value.
		/// CreateKeyVallaliaInternNoEBilanz fills it and InternNoEBilanz reads it.
		/// </summary>
		private readonly Dictionary<XbrlKeyIntern, XBRLName> internSingleKeys;
		/// <summary>
		/// Every rebooking position created, grouped by category, so one category can hold both a
		/// Bilanz and a GuV rebooking.
		/// </summary>
		private readonly Dictionary<XBRLCategoryTypes, List<Vallalia.Rechnungswesen.Xbrl.XBRLName>> internRebookings;
		private readonly Dictionary<XBRLCategoryTypes, Dictionary<string, Vallalia.Rechnungswesen.Xbrl.XBRLName>> tryGetXbrlCachedNames;
		private readonly Dictionary<XBRLCategoryTypes, Dictionary<string, Vallalia.Rechnungswesen.Xbrl.XBRLName>> tryGetXbrlCachedNamesOriginal;

		#endregion

		#region Konstruktor

		/// <summary>
		/// Private, so only the nested version classes can derive from this class. ReadFile runs
		/// inside this base constructor, before any derived constructor body, so the
		/// ReadFileSection and ReadFileKey overrides it calls must not rely on state a derived
		/// constructor sets. Both arguments must be non-empty, otherwise ArgumentException is
		/// thrown.
		/// </summary>
		private XBRLNames(string path, string fileName)
		{
			if (string.IsNullOrEmpty(path))
				throw new ArgumentException("Keinen Pfad angegeben.", nameof(path));

			if (string.IsNullOrEmpty(fileName))
				throw new ArgumentException("Keinen Dateinamen angegeben.", nameof(fileName));

			this.items = new List<Vallalia.Rechnungswesen.Xbrl.XBRLName>();
			this.itemsCat = new Dictionary<XBRLCategoryTypes, List<Vallalia.Rechnungswesen.Xbrl.XBRLName>>();
			this.internSingleKeys = new Dictionary<XbrlKeyIntern, XBRLName>();
			this.internRebookings = new Dictionary<XBRLCategoryTypes, List<Vallalia.Rechnungswesen.Xbrl.XBRLName>>();
			this.firstSectionKeys = new Dictionary<XBRLCategoryTypes, Dictionary<XBRLSections, Vallalia.Rechnungswesen.Xbrl.XBRLName>>();
			this.isAggregationTarget = new HashSet<string>();
			this.tryGetXbrlCachedNames = new Dictionary<XBRLCategoryTypes, Dictionary<string, Vallalia.Rechnungswesen.Xbrl.XBRLName>>();
			this.tryGetXbrlCachedNamesOriginal = new Dictionary<XBRLCategoryTypes, Dictionary<string, Vallalia.Rechnungswesen.Xbrl.XBRLName>>();

			string file = Path.Combine(path, fileName);

			// A missing file is not an error. The instance stays empty, with Count 0, CreationDate
			// at DateTime.MinValue and InternNoEBilanz null.
			if (File.Exists(file))
			{
				this.ReadFile(file);
			}
		}

		#endregion

		#region Properties
		protected bool IsInitializing { get; set; }

		public int Count
		{
			get { return this.items.Count; }
		}

		/// <summary>
		/// Positions in insertion order; an index outside 0..Count-1 throws as List&lt;T&gt; does.
		/// </summary>
		public XBRLName this[int index]
		{
			get { return this.items[index]; }
		}

		/// <summary>
		/// Stays DateTime.MinValue unless the XBRL element carried a creationdate attribute.
		/// </summary>
		public DateTime CreationDate
		{
			get { return this.creationDate; }
		}

		/// <summary>
		/// Returns null until ReadFile has found a single XBRL element, because only that branch
		/// creates the exclusion position.
		/// </summary>
		public XBRLName InternNoEBilanz
		{
			get
			{
				if (!this.internSingleKeys.TryGetValue(XbrlKeyIntern.NoEBilanz, out XBRLName xbrl)) return null;
				return xbrl;
			}
		}

		#endregion

		#region Methoden

		/// <summary>
		/// Builds the taxonomy folder below the given drive root and hands it to
		/// GetXbrlNamesByPath. For example, laufwerk X:\ gives X:\WINHMD\DATEN\xbrl on Windows.
		/// </summary>
		public static XBRLNames GetXbrlNames(string laufwerk, EBilanzVersionen version)
		{
			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));

			return GetXbrlNamesByPath(Path.Combine(laufwerk, "WINHMD", "DATEN", "xbrl"), version);
		}

		/// <summary>
		/// Each supported version maps to one nested subclass and its file name. This list must
		/// stay in step with GetElsterDatenart, which covers the same ten versions.
		/// </summary>
		[Obsolete("GetXbrlNames mit Laufwerk verwenden.")]
		[EditorBrowsable((EditorBrowsableState.Never))]
		public static XBRLNames GetXbrlNamesByPath(string path, Vallalia.EBilanzVersionen version)
		{
			if (string.IsNullOrEmpty(path))
				throw new ArgumentException("Keinen Pfad angegeben.", nameof(path));

			switch (version)
			{
				case EBilanzVersionen.E507A:
					return new Vallalia.Rechnungswesen.Xbrl.XBRLNames.XBRLNames51(path, "de_xbrl.hbf");
				case EBilanzVersionen.E507R21:
					return new Vallalia.Rechnungswesen.Xbrl.XBRLNames.XBRLNames52(path, "de_xbrl_52.hbf");
				case EBilanzVersionen.E507R22:
					return new Vallalia.Rechnungswesen.Xbrl.XBRLNames.XBRLNames53(path, "de_xbrl_53.hbf");
				case EBilanzVersionen.E507R32:
					return new Vallalia.Rechnungswesen.Xbrl.XBRLNames.XBRLNames54(path, "de_xbrl_54.hbf");
				case EBilanzVersionen.E509A:
					return new Vallalia.Rechnungswesen.Xbrl.XBRLNames.XBRLNames60(path, "de_xbrl_60.hbf");
				case EBilanzVersionen.E509R15:
					return new Vallalia.Rechnungswesen.Xbrl.XBRLNames.XBRLNames61(path, "de_xbrl_61.hbf");
				case EBilanzVersionen.E509R16:
					return new Vallalia.Rechnungswesen.Xbrl.XBRLNames.XBRLNames62(path, "de_xbrl_62.hbf");
				case EBilanzVersionen.E509R21:
					return new Vallalia.Rechnungswesen.Xbrl.XBRLNames.XBRLNames63(path, "de_xbrl_63.hbf");
				case EBilanzVersionen.E509R31:
					return new Vallalia.Rechnungswesen.Xbrl.XBRLNames.XBRLNames64(path, "de_xbrl_64.hbf");
				case EBilanzVersionen.E509R32:
					return new Vallalia.Rechnungswesen.Xbrl.XBRLNames.XBRLNames65(path, "de_xbrl_65.hbf");
				// Any version not listed above throws ArgumentException.
				default:
					throw new ArgumentException("Version " + version.ToString() + " wird noch nicht unterstützt.");
			}
		}

		public abstract Vallalia.EBilanzVersionen Version { get; }

		/// <summary>
		/// Forwards to DrariRia.Wirtschaftsjahr, as GetVersionWj and GetEBilanzVersion do, so the
		/// rules for version periods and dates live there and not in this class.
		/// </summary>
		public static bool IsEBilanzVersionActive(EBilanzVersionen version)
		{
			return DrariRia.Wirtschaftsjahr.IsEBilanzVersionActive(version);
		}

		public static void GetVersionWj(EBilanzVersionen version, out DateTime von, out DateTime bis)
		{
			DrariRia.Wirtschaftsjahr.GetEBilanzVersionZeitraum(version, out von, out bis);
		}

		public static bool GetEBilanzVersion(DateTime stichtag, out Vallalia.EBilanzVersionen version)
		{
			return DrariRia.Wirtschaftsjahr.GetEBilanzVersion(stichtag, out version);
		}

		/// <summary>
		/// Returns the data-type string for the ten versions GetXbrlNamesByPath can load; for
		/// example, E509R32 gives Bilanz_6.5. Any other version throws ArgumentException.
		/// </summary>
		public static string GetElsterDatenart(EBilanzVersionen version)
		{
			switch (version)
			{
				case EBilanzVersionen.E507A:
					return "Bilanz_5.1";
				case EBilanzVersionen.E507R21:
					return "Bilanz_5.2";
				case EBilanzVersionen.E507R22:
					return "Bilanz_5.3";
				case EBilanzVersionen.E507R32:
					return "Bilanz_5.4";
				case EBilanzVersionen.E509A:
					return "Bilanz_6.0";
				case EBilanzVersionen.E509R15:
					return "Bilanz_6.1";
				case EBilanzVersionen.E509R16:
					return "Bilanz_6.2";
				case EBilanzVersionen.E509R21:
					return "Bilanz_6.3";
				case EBilanzVersionen.E509R31:
					return "Bilanz_6.4";
				case EBilanzVersionen.E509R32:
					return "Bilanz_6.5";
				default:
					throw new ArgumentException("Version " + version.ToString() + " wird noch nicht unterstützt.");
			}
		}

		/// <summary>
		/// Fills the collections from one taxonomy file and must run only once per instance.
		/// Category positions come first, in file order, with rebooking and GCD keys placed between
		/// them. The exclusion position and the Anlagenspiegel positions follow, and then a pass
		/// over the finished list.
		/// </summary>
		protected virtual void ReadFile(string file)
		{
			var xmldoc = new XmlDocument();

			// The .hbf extension is matched case-insensitively and read through XbrlFile, whose
			// Load yields the XML text. Any other extension is loaded as plain XML.
			if (string.Equals(Path.GetExtension(file), ".hbf", StringComparison.OrdinalIgnoreCase))
			{
				using (var xbrl = new XbrlFile(file, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					xmldoc.LoadXml(xbrl.Load());
				}
			}
			else
			{
				xmldoc.Load(file);
			}

			XmlNodeList xmlnods = xmldoc.GetElementsByTagName("XBRL");

			// With zero or several XBRL elements nothing is read and no internal positions are
			// added, which leaves the instance empty.
			if (xmlnods.Count == 1)
			{
				XmlNode xmlnodXBRL = xmlnods[0];

				foreach (XmlAttribute xatt in xmlnodXBRL.Attributes)
				{
					if (xatt.Name == "creationdate")
					{
						// Parsed with the German culture the file's dates are written in (as the
						// dd.MM.yyyy label dates below), whatever the culture of the machine.
						this.creationDate = DateTime.Parse(xatt.Value, CultureInfo.GetCultureInfo("de-DE"));
					}
				}

				// Only TAXO children count, matched case-insensitively; other child nodes are
				// skipped.
				foreach (XmlNode xmlnodTAXO in xmlnodXBRL.ChildNodes)
				{
					if (string.Equals(xmlnodTAXO.Name, "TAXO", StringComparison.OrdinalIgnoreCase))
					{
						// Every TAXO element must carry a Category attribute naming one of the
						// five known categories, compared case-insensitively. An unknown name
						// throws InvalidOperationException and ends the whole read.
						string categorie = xmlnodTAXO.Attributes["Category"].Value;

						XBRLCategoryTypes cat = XBRLCategoryTypes.Unknown;

						if (string.Equals(categorie, "gcd", StringComparison.OrdinalIgnoreCase))
						{
							cat = XBRLCategoryTypes.GCD;
						}
						else if (string.Equals(categorie, "gaap", StringComparison.OrdinalIgnoreCase))
						{
							cat = XBRLCategoryTypes.GAAP;
						}
						else if (string.Equals(categorie, "bra", StringComparison.OrdinalIgnoreCase))
						{
							cat = XBRLCategoryTypes.BRA;
						}
						else if (string.Equals(categorie, "fi", StringComparison.OrdinalIgnoreCase))
						{
							cat = XBRLCategoryTypes.FI;
						}
						else if (string.Equals(categorie, "euer", StringComparison.OrdinalIgnoreCase))
						{
							cat = XBRLCategoryTypes.EUER;
						}
						else
						{
							throw new InvalidOperationException("Category '" + categorie + "' noch unbehandelt.");
						}

						// Holds a rebooking position that has been created but not yet added. It
						// is reset for each category, so a pending one never carries over into the
						// next TAXO.
						XBRLName xbrlGuvBilHbs = null;

						// Each child element is one position. Its element name becomes the name
						// and its inner text the label.
						foreach (XmlNode xmlnodInh in xmlnodTAXO.ChildNodes)
						{
							// Defaults for attributes the element omits. The section defaults to
							// GCD, and NameOriginal defaults to the element name unless an org
							// attribute overrides it.
							int ebene = 0;
							XBRLRequirements required = XBRLRequirements.None;
							bool nillable = false;
							bool fehlbetrag = false;

							XBRLNotPermittedForFlags notpermfor = XBRLNotPermittedForFlags.None;
							XBRLTypes dtype = XBRLTypes.None; // dtype
							XBRLItemTypes itype = XBRLItemTypes.Unknown;
							string original = xmlnodInh.Name;
							int? min = null;
							int? max = null;
							XBRLAggregationRules arule = XBRLAggregationRules.None;
							string atarget = null;
							// --- xbrl 6 (5.4) ---
							XBRLSections typeSection = XBRLSections.GCD;
							XBRLPeriodTypes ptype = XBRLPeriodTypes.None;

							XBRLBalanceTypes btype = XBRLBalanceTypes.Unknown;
							XBRLTypeOperatingResults tor = XBRLTypeOperatingResults.Unknown;
							XBRLLegalForms lfo = XBRLLegalForms.None;
							XBRLBranchen branchen = XBRLBranchen.Undefiniert;
							DateTime labelvon = DateTime.MinValue;
							DateTime labelbis = DateTime.MinValue;
							bool istUeberschrift = false;
							XBRLKindOfFinancialInstitutions kindOfFinancialInstitutions = XBRLKindOfFinancialInstitutions.None;
							string labelEn = string.Empty;
							string labelFr = string.Empty;

							// Unknown attribute names are ignored, so files with extra attributes
							// still load.
							foreach (XmlAttribute xatt in xmlnodInh.Attributes)
							{
								switch (xatt.Name)
								{
									case "Level":
										// Numeric attributes go through int.Parse, so a
										// non-integer value throws FormatException and stops the
										// read. The nil, fpos and abstr flags are true only for
										// the value 1.
										ebene = int.Parse(xatt.Value);
										break;
									case "nil":
										nillable = int.Parse(xatt.Value) == 1;
										break;
									case "req":
										// Enum values are cast from the integer without a range
										// check, so a number with no named member passes through
										// unchanged.
										required = (XBRLRequirements)(int.Parse(xatt.Value));
										break;
									case "notperm":
										notpermfor = (XBRLNotPermittedForFlags)(int.Parse(xatt.Value));
										break;
									case "fpos":
										fehlbetrag = int.Parse(xatt.Value) == 1;
										break;
									case "dtype":
										dtype = (XBRLTypes)(int.Parse(xatt.Value));
										break;
									case "itype":
										itype = (XBRLItemTypes)(int.Parse(xatt.Value));
										break;
									case "ptype":
										ptype = (XBRLPeriodTypes)(int.Parse(xatt.Value));
										break;
									case "org":
										original = xatt.Value;
										break;
									case "mino":
										min = int.Parse(xatt.Value);
										break;
									case "maxo":
										max = int.Parse(xatt.Value);
										break;
									case "ar":
										arule = (XBRLAggregationRules)(int.Parse(xatt.Value));
										break;
									case "at":
										atarget = xatt.Value;
										break;
									case "bt":
										btype = (XBRLBalanceTypes)(int.Parse(xatt.Value));
										break;
									case "tor":
										tor = (XBRLTypeOperatingResults)(int.Parse(xatt.Value));
										break;
									case "lfo":
										lfo = (XBRLLegalForms)(int.Parse(xatt.Value));
										break;
									case "br":
										branchen = (XBRLBranchen)(long)(int.Parse(xatt.Value));
										break;
									case "sec":
										typeSection = (XBRLSections)(int.Parse(xatt.Value));
										break;
									case "fis":
										// Valid-from and valid-to dates must match dd.MM.yyyy
										// exactly. An unparsable value leaves DateTime.MinValue,
										// the same as a missing one.
										if (!DateTime.TryParseExact(xatt.Value, new string[] { "dd.MM.yyyy" }, null, DateTimeStyles.None, out labelvon))
										{
											labelvon = DateTime.MinValue;
										}
										break;
									case "fit":
										if (!DateTime.TryParseExact(xatt.Value, new string[] { "dd.MM.yyyy" }, null, DateTimeStyles.None, out labelbis))
										{
											labelbis = DateTime.MinValue;
										}
										break;
									case "abstr":
										istUeberschrift = int.Parse(xatt.Value) == 1;
										break;
									case "kfin":
										kindOfFinancialInstitutions = (XBRLKindOfFinancialInstitutions)int.Parse(xatt.Value);
										break;
									case "labelen":
										labelEn = xatt.Value;
										break;
									case "labeldestd":
										labelFr = xatt.Value;
										break;
								}
							}

							// The subclass decides by section whether a position is wanted before
							// anything is built, and a rejected element leaves no trace.
							if (this.ReadFileSection(typeSection))
							{
								XBRLName xn = new XBRLName(this,
										cat,
										typeSection,
										xmlnodInh.Name,
										xmlnodInh.InnerText,
										ebene,
										required,
										nillable,
										notpermfor,
										fehlbetrag,
										dtype,
										itype,
										original,
										min,
										max,
										arule,
										ptype,
										btype,
										tor,
										lfo,
										branchen,
										labelvon, labelbis, XbrlKeyIntern.None, istUeberschrift, kindOfFinancialInstitutions,
										labelEn,
										labelFr,
										atarget);
								// Second filter, on the built position. Only accepted positions
								// are added and can open a Bilanz or GuV area.
								if (ReadFileKey(xn))
								{
									// A position starts a balance-sheet or income-statement side
									// in three cases: when it is such an area itself, when it is a
									// Bilanz or GuV start in the special-cases tax-profit section,
									// or when it is an EUER position at level 1 of the operating
									// or tax profit section.
									bool isBeginnBilanzSeite = xn.IsBereichBilanz || xn.IsBereichGuv;

									if (!isBeginnBilanzSeite && xn.SectionType == XBRLSections.SteuerlicheGewinnBesondereFaelle)
									{
										isBeginnBilanzSeite = this.IsBeginnBilanz(xn) || this.IsBeginnGuv(xn);
									}
									else if (!isBeginnBilanzSeite && xn.CategoryType == XBRLCategoryTypes.EUER)
									{
										if (xn.SectionType == XBRLSections.BetrieblicherGewinnVerlust || xn.SectionType == XBRLSections.SteuerlicheGewinn)
										{
											isBeginnBilanzSeite = xn.Ebene == 1;
										}
									}

									// The pending rebooking position goes directly after the run
									// of start positions. Trace: start A, start B, then C, which
									// is not a start, gives A, B, rebooking, C, so AddToList can
									// choose A or B as its parent by level.
									if (xbrlGuvBilHbs != null && !isBeginnBilanzSeite)
									{
										this.AddToList(xbrlGuvBilHbs);
										xbrlGuvBilHbs = null;
									}

									this.AddToList(xn);

									// Only the first accepted position of each section per
									// category is kept; later positions in the same section are
									// ignored here.
									if (!this.firstSectionKeys.TryGetValue(cat, out Dictionary<XBRLSections, XBRLName> firsts)) this.firstSectionKeys.Add(cat, firsts = new Dictionary<XBRLSections, XBRLName>());
									if (!firsts.ContainsKey(xn.SectionType)) firsts.Add(xn.SectionType, xn);

									// One rebooking position is created per run of start
									// positions; a start right after another does not create a
									// second one.
									if (xbrlGuvBilHbs == null && isBeginnBilanzSeite)
									{
										xbrlGuvBilHbs = this.CreateKeyVallaliaInternRebooking(xn);
									}

									// Generated GCD keys go in right after their source position,
									// so their parent search begins at it.
									foreach (XBRLName xknext in this.CreateVallaliaInternGCdKeys(xn))
									{
										this.AddToList(xknext);
									}
								}
							}
						}
					}
				}

				// Added after all categories under the VallaliaIntern category. The category
				// change stops the parent search, so this position stays a root. ReadFile must run
				// only once, because registering the key twice would throw on the duplicate.
				this.AddToList(this.CreateKeyVallaliaInternNoEBilanz());

				// Anlagenspiegel positions come last, after the exclusion position.
				foreach (XBRLName xknext in this.CreateKeyVallaliaInternAnlagenspiegel())
				{
					this.AddToList(xknext);
				}

				this.ClearCache();

				// Groups every position by NameOriginal, across all categories and including
				// internal positions, so a name used in several categories maps to all of its
				// positions. CheckQuerCategories receives this map.
				Dictionary<string, List<Vallalia.Rechnungswesen.Xbrl.XBRLName>> namestoXbrl = new Dictionary<string, List<Vallalia.Rechnungswesen.Xbrl.XBRLName>>();

				foreach (XBRLName xbrlX in this)
				{
					if (!namestoXbrl.TryGetValue(xbrlX.NameOriginal, out List<Vallalia.Rechnungswesen.Xbrl.XBRLName> xbrls))
					{
						namestoXbrl.Add(xbrlX.NameOriginal, xbrls = new List<Vallalia.Rechnungswesen.Xbrl.XBRLName>());
					}

					xbrls.Add(xbrlX);
				}

				// Walks the finished list from the last position to the first, calling
				// CheckQuerCategories and then CheckXmlParent for each one.
				for (int i = this.Count - 1; i >= 0; i--)
				{
					XBRLName xbrl = this[i];

					CheckQuerCategories(xbrl, namestoXbrl);
					CheckXmlParent(xbrl);
				}

				this.ClearCache();
			}
		}

		/// <summary>
		/// Appends a position, links it to its parent and indexes it. The parent is the nearest
		/// earlier position of the same category with a lower level. The search stops at the first
		/// category change, so a parent never comes from another category. Trace: levels 1, 2, 3
		/// followed by a new 2 scan back past the 3 and the 2 and take the 1. A level-0 position
		/// finds no parent as long as no level is negative.
		/// </summary>
		private void AddToList(XBRLName xbrl)
		{
			XBRLName xbrlParent = null;

			// --- Parent nach founde ---
			for (int i = items.Count - 1; i >= 0; i--)
			{
				XBRLName xbrlChk = items[i];

				if (xbrl.CategoryType != xbrlChk.CategoryType)
					break;

				// --- der hat 'Ebene' u. weniger, sonst uninteressant ---
				if (xbrlChk.Ebene < xbrl.Ebene)
				{
					// --- ist der letzte möglich
					xbrlParent = xbrlChk;
					break;
				}
			}

			// Added only after the search, so the position cannot match itself.
			this.items.Add(xbrl);

			if (xbrlParent != null)
			{
				xbrlParent.AddChild(xbrl);
			}

			// --- nach categories ---
			if (!this.itemsCat.TryGetValue(xbrl.CategoryType, out List<Vallalia.Rechnungswesen.Xbrl.XBRLName> cat)) this.itemsCat.Add(xbrl.CategoryType, cat = new List<Vallalia.Rechnungswesen.Xbrl.XBRLName>());
			// Keeps the per-category list in the same relative order as items.
			cat.Add(xbrl);

			// --- register alle Ziele mit nicht leer ---
			if (!string.IsNullOrEmpty(xbrl.AggregationTarget))
				isAggregationTarget.Add(xbrl.AggregationTarget);

			ClearCache();
		}

		#region XbrlKeyIntern1

		/// <summary>
		/// Builds the rebooking hint position for an area start but does not add it; ReadFile adds
		/// it later. Its name is the key plus a suffix and its NameOriginal is the bare key. Its
		/// level is 2 for Bilanz and GuV and one deeper than the triggering position otherwise.
		/// </summary>
		private XBRLName CreateKeyVallaliaInternRebooking(XBRLName xbrlWhoWantsCreate)
		{
			string key = string.Empty;
			const string text = "Hinweis: bitte umbuchen bzw. Korrektur";
			string labelEn = string.Empty;
			string labelFr = string.Empty;

			int ebene = 2;
			XBRLBalanceTypes btype = XBRLBalanceTypes.Debit;
			string kenn = string.Empty;
			XBRLBranchen branche = XBRLBranchen.Kerntaxonomie;

			// Bilanz and GuV sections, including their RechKredV forms, take the fixed level 2 and
			// keep the core taxonomy branch.
			if (xbrlWhoWantsCreate.SectionType == XBRLSections.Bilanz || xbrlWhoWantsCreate.SectionType == XBRLSections.BilanzRechKredV)
			{
				key = KeyVallaliaInternRebookingBilanz;
				ebene = 2;
			}
			else if (xbrlWhoWantsCreate.SectionType == XBRLSections.GewinnUndVerlustrechnung || xbrlWhoWantsCreate.SectionType == XBRLSections.GewinnUndVerlustrechnungRechKredV)
			{
				key = KeyVallaliaInternRebookingGuV;
				ebene = 2;
			}
			else if (xbrlWhoWantsCreate.SectionType == XBRLSections.SteuerlicheGewinnBesondereFaelle)
			{
				// In the special-cases tax-profit section the name gets the suffix _____1, which
				// keeps it apart from the plain Bilanz or GuV rebooking key. A position that
				// starts neither side throws ArgumentException.
				if (this.IsBeginnBilanz(xbrlWhoWantsCreate))
				{
					key = KeyVallaliaInternRebookingBilanz;
					ebene = xbrlWhoWantsCreate.Ebene + 1;
					kenn = "_____1";
				}
				else if (this.IsBeginnGuv(xbrlWhoWantsCreate))
				{
					key = KeyVallaliaInternRebookingGuV;
					ebene = xbrlWhoWantsCreate.Ebene + 1;
					kenn = "_____1";
				}
				else
				{
					throw new ArgumentException("Steuerl. Gew. für besondere Fälle Key '" + xbrlWhoWantsCreate.Path + "' nicht erlaubt.", nameof(xbrlWhoWantsCreate));
				}
			}
			else if (xbrlWhoWantsCreate.CategoryType == XBRLCategoryTypes.EUER && xbrlWhoWantsCreate.SectionType == XBRLSections.BetrieblicherGewinnVerlust)
			{
				// EUER positions get their own keys and leave the branch undefined instead of
				// using the core taxonomy. These are tested after the section checks above, so an
				// EUER position in a Bilanz or GuV section takes those branches.
				key = KeyVallaliaInternRebookingEUERbetrieblich;
				ebene = xbrlWhoWantsCreate.Ebene + 1;
				branche = XBRLBranchen.Undefiniert;
			}
			else if (xbrlWhoWantsCreate.CategoryType == XBRLCategoryTypes.EUER && xbrlWhoWantsCreate.SectionType == XBRLSections.SteuerlicheGewinn)
			{
				key = KeyVallaliaInternRebookingEUERsteuerlich;
				ebene = xbrlWhoWantsCreate.Ebene + 1;
				branche = XBRLBranchen.Undefiniert;
			}
			else
			{
				// Any other section throws. ReadFile calls this only for start positions, so this
				// branch is reached only by a start position in a section not handled above.
				throw new ArgumentException("Section " + xbrlWhoWantsCreate.SectionType.ToString() + " nicht erlaubt.", nameof(xbrlWhoWantsCreate));
			}

			// Fixed attributes: nillable, flagged as a shortfall position, monetary, instant,
			// debit and neutral, marked XbrlKeyIntern.Rebooking, with empty English and second
			// labels and no aggregation target.
			XBRLName xbrl = new XBRLName(this
					, xbrlWhoWantsCreate.CategoryType
					, xbrlWhoWantsCreate.SectionType
					, key + kenn
					, text
					, ebene
					, XBRLRequirements.None
					, true
					, XBRLNotPermittedForFlags.None
					, true
					, XBRLTypes.Monetary
					, XBRLItemTypes.Item
					, key
					, null
					, null
					, XBRLAggregationRules.None
					, XBRLPeriodTypes.Instant
					, btype
					, XBRLTypeOperatingResults.Neutral
					, XBRLLegalForms.None
					, branche, DateTime.MinValue, DateTime.MinValue, XbrlKeyIntern.Rebooking, false, XBRLKindOfFinancialInstitutions.None, labelEn, labelFr, null);

			// Registered for its category when created, before ReadFile adds it to the list.
			if (!this.internRebookings.TryGetValue(xbrlWhoWantsCreate.CategoryType, out List<Vallalia.Rechnungswesen.Xbrl.XBRLName> xbrls)) this.internRebookings.Add(xbrlWhoWantsCreate.CategoryType, xbrls = new List<Vallalia.Rechnungswesen.Xbrl.XBRLName>());
			xbrls.Add(xbrl);

			return xbrl;
		}

		#endregion

		#region XbrlKeyIntern2

		/// <summary>
		/// Builds the single exclusion position: category VallaliaIntern, section Anhang, level 0,
		/// string type, marked XbrlKeyIntern.NoEBilanz. It is registered in internSingleKeys under
		/// its VallaliaIntern value so that InternNoEBilanz can find it.
		/// </summary>
		private XBRLName CreateKeyVallaliaInternNoEBilanz()
		{
			string key = KeyVallaliaInternNoEBilanz;
			const string text = "vallalia - Ausschlussposition";
			string labelEn = string.Empty;
			string labelFr = string.Empty;

			int ebene = 0;
			XBRLBalanceTypes btype = XBRLBalanceTypes.Unknown;

			XBRLName xbrl = new XBRLName(this
					, XBRLCategoryTypes.VallaliaIntern
					, XBRLSections.Anhang
					, key
					, text
					, ebene
					, XBRLRequirements.None
					, true
					, XBRLNotPermittedForFlags.None
					, false
					, XBRLTypes.String
					, XBRLItemTypes.Item
					, key
					, null
					, null
					, XBRLAggregationRules.None
					, XBRLPeriodTypes.Instant
					, btype
					, XBRLTypeOperatingResults.Neutral
					, XBRLLegalForms.None
					, XBRLBranchen.Kerntaxonomie, DateTime.MinValue, DateTime.MinValue, XbrlKeyIntern.NoEBilanz, false, XBRLKindOfFinancialInstitutions.None, labelEn, labelFr, null);

			// --- namen registrieren ---
			this.internSingleKeys.Add(xbrl.VallaliaIntern, xbrl);

			return xbrl;
		}

		#endregion
		#region nur abstract

		/// <summary>
		/// ReadFile's first filter: decides per section, before a position is built, whether this
		/// version reads it.
		/// </summary>
		protected abstract bool ReadFileSection(XBRLSections sectionTyp);

		/// <summary>
		/// ReadFile's second filter, on the built position. Returning false drops the position,
		/// which then starts no rebooking and yields no GCD keys.
		/// </summary>
		protected abstract bool ReadFileKey(XBRLName xbrl);

		/// <summary>
		/// This overload pair, like the other pairs below, maps in both directions between a key
		/// enum and its position.
		/// </summary>
		public abstract XBRLName GetXbrlKeyGcd(XbrlKeyGcd key);

		public abstract XbrlKeyGcd GetXbrlKeyGcd(XBRLName name);

		[EditorBrowsable((EditorBrowsableState.Never))]
		public abstract string GetXmlXLink(XBRLCategoryTypes category);

		[EditorBrowsable((EditorBrowsableState.Never))]
		public abstract string GetXmlXmlNsName(XBRLCategoryTypes category, bool onlyGaap);

		[EditorBrowsable((EditorBrowsableState.Never))]
		public abstract string GetXmlXmlNs(XBRLCategoryTypes category, bool fullname);

		public abstract bool ConvertXmlValue(XBRLName xbrl, string currentValue, out string newValue);

		[EditorBrowsable((EditorBrowsableState.Never))]
		public abstract bool SpecialXmlHandling(XBRLName name, XmlTextWriter xmlWriter, int year, bool onlyGaap);

		public abstract XBRLName GetXbrlKeyKke(XbrlKeyKke key);

		public abstract XbrlKeyKke GetXbrlKeyKke(XBRLName name);

		public abstract XBRLName GetXbrlKeyStGewBes(XbrlKeyStGewBes key);

		public abstract XbrlKeyStGewBes GetXbrlKeyStGewBes(XBRLName name);

		public abstract XBRLName GetXbrlKeyFiscal(XbrlKeyFiscal key, XBRLCategoryTypes cat);

		public abstract XbrlKeyFiscal GetXbrlKeyFiscal(XBRLName name);

		public abstract bool IgnoreField(XBRLName xbrl, DateTime stichtag);

		public abstract XBRLName GetXbrlRechtsform(Rechtsformen rechtsform, bool fuerFruehereRechtsform);

		public abstract Rechtsformen GetXbrlRechtsform(XBRLName name);

		public abstract string GetXbrlBranche(XBRLBranchen key);

		public abstract XBRLBranchen GetXbrlBranche(string nameOriginal);

		public abstract XBRLName GetXbrlZuordnungEinkunftsart(ZuordnungZurEinkunftsart art);

		public abstract ZuordnungZurEinkunftsart GetXbrlZuordnungEinkunftsart(XBRLName name);

		[EditorBrowsable((EditorBrowsableState.Never))]
		public abstract bool KeysUeberleitungBereich(Vallalia.Rechnungswesen.Xbrl.XBRLName xn, out XBRLName keySeqBeginn, out XBRLName keyPosName, out XBRLName keyValueAkt, out XBRLName keyValueVj);

		[EditorBrowsable((EditorBrowsableState.Never))]
		public abstract bool KeysUeberleitungsart(BuchungUeberleitungsarten art, out XBRLName keyArt, out XBRLName keyArtChoice);

		[EditorBrowsable((EditorBrowsableState.Never))]
		public abstract Dictionary<XBRLSections, string[]> GetSectionBerichtsbetandteile(Vallalia.Rechnungswesen.Xbrl.XBRLCategoryTypes category);

		[EditorBrowsable((EditorBrowsableState.Never))]
		public abstract XBRLLegalForms GetRechtsformLegalForm(string rechtsformNameOriginal);

		[EditorBrowsable((EditorBrowsableState.Never))]
		public abstract Vallalia.Rechnungswesen.Xbrl.XBRLKindOfFinancialInstitutions GetKindOfFinancialInstitutions(string kindOfFinancialNameOriginal);

		[EditorBrowsable((EditorBrowsableState.Never))]
		public abstract bool IsStGewJahresfehlbetrag(XBRLName xn);

		[EditorBrowsable((EditorBrowsableState.Never))]
		public abstract bool IsStGewBruttoVerlustNachNetto(XBRLName xn);

		[EditorBrowsable((EditorBrowsableState.Never))]
		public abstract bool StGewVorzeichenwechsel(XBRLName xn);

		[EditorBrowsable((EditorBrowsableState.Never))]
		public abstract bool StGew40Prozent(XBRLName xn);

		#endregion


		#endregion
	}
}
