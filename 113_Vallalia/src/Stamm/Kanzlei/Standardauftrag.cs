using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Vallalia.Security;
using Vallalia.Common;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Auftrag.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("{Code} {Bezeichnung}")]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Standardauftrag : IComparable<Standardauftrag>, IEquatable<Standardauftrag>
	{
		/// <summary>
		/// Erstellt ein Auftrag-Objekt aus den angegebenen Daten.
		/// </summary>
		/// <param name="code">Code des Auftrags.</param>
		/// <param name="bezeichnung">Bezeichnung des Auftrags.</param>
		/// <param name="halbfertigErlaubt">Halbfertig-Status darf angegeben werden. Ja = true, nein = false</param>
		/// <param name="siegelListe">Siegelliste darf angegeben werden. Ja = true, nein = false</param>
		/// <param name="autoToDos">ToDoKalender-Einträge werden automatisch angelegt. Ja = true, nein = false</param>
		/// <param name="newVorgStatus">Status der am Ende der Vorgangsbearbeitung in der Diagramm-Tabelle setzt. "F" oder "A".</param>
		internal Standardauftrag(string code, string bezeichnung, bool halbfertigErlaubt,
			bool siegelListe, bool autoToDos, string newVorgStatus)
		{
			this.code = code;
			this.bezeichnung = bezeichnung;
			this.halbfertigErlaubt = halbfertigErlaubt;
			this.siegelListe = siegelListe;
			this.autoToDos = autoToDos;
			// Goes through the property so the value is validated and upper-cased.
			this.VorgStatusAbgerechnet = newVorgStatus;
		}

		/// <summary>
		/// Leerer Konstruktor für die Deserialisierung.
		/// </summary>
		protected Standardauftrag()
		{}

		private bool autoToDos;
		private bool siegelListe;
		private bool halbfertigErlaubt;
		private string bezeichnung;
		private string code;
		private string vorgStatusAbgerechnet;
		private Auftragsart art;

		///<summary>Code</summary>
		public string Code
		{
			get{ return code; }
			set{ code = value; }
		}

		///<summary>Bezeichnung</summary>
		public string Bezeichnung
		{
			get{ return bezeichnung; }
			set{ bezeichnung = value; }
		}

		///<summary>Halbfertig-Status darf angegeben werden.</summary>
		public bool HalbfertigErlaubt
		{
			get{ return halbfertigErlaubt; }
			set{ halbfertigErlaubt = value; }
		}

		///<summary>Siegelliste darf angegeben werden.</summary>
		public bool SiegelListe
		{
			get{ return siegelListe; }
			set{ siegelListe = value; }
		}

		///<summary>Für diesen Auftrag wird ein ToDoKalender-Eintrag automatisch angelegt.</summary>
		public bool AutoToDos
		{
			get{ return autoToDos; }
			set{ autoToDos = value; }
		}

		///<summary>Status, der neuen Vorgängen zu diesem Auftrag zugewiesen werden soll.</summary>
		public string VorgStatusAbgerechnet
		{
			get{ return vorgStatusAbgerechnet; }
			set
			{
				// "a" becomes "A", while null or "" becomes "F" and any other value such as "X"
				// throws.
				if(!string.IsNullOrEmpty(value))
				{
					string val = value.ToUpper();
					if(val == "F" || val == "A")
					{
						vorgStatusAbgerechnet = val;
					}
					else
					{
						throw new ArgumentException("Status für neue Vorgänge kann nur 'F' oder 'A' sein.");
					}
				}
				else vorgStatusAbgerechnet = "F";
			}
		}

		///<summary>Auftragsart</summary>
		public Auftragsart Art
		{
			get{ return art; }
			set{ art = value; }
		}

		public VorgangStatus Status
		{ get; set; }

		///<summary>Gibt die Bezeichnung zurück.</summary>
		public override string ToString()
		{
			return Bezeichnung;
		}

		#region Programme
		/// <summary>
		/// Gibt an ob die Programme bereits eingelesen wurden.
		/// </summary>
		public bool ProgrammeLoaded
		{
			// ClearPrograms or AddProgram also mark the programs as loaded, even when none follow.
			get{ return programme != null; }
		}

#region Programme
		private List<AuftragProgrammBase> programme = null;
		private System.Collections.ObjectModel.ReadOnlyCollection<AuftragProgrammBase> roProgramme = null;

		/// <summary>
		/// Gibt die Programme des Auftrags zurück.
		/// </summary>
		/// <remarks>
		/// Setzt voraus, dass die Programme eingelesen wurden.
		/// </remarks>
		public System.Collections.ObjectModel.ReadOnlyCollection<AuftragProgrammBase> Programme
		{
			get
			{
				if(!this.ProgrammeLoaded)
					throw new InvalidOperationException("Die zugeordnete Programme wurden noch nicht eingelesen.");
				// The wrapper is cached. It is a view, so programs added later are visible through
				// it.
				if(roProgramme == null)
					roProgramme = programme.AsReadOnly();
				return roProgramme;
			}
		}
		#endregion

#region Programme suchen
		/// <summary>
		/// Maps a program Id to its position in the programme list. It is filled and cleared only
		/// together with that list.
		/// </summary>
		private Dictionary<AuftragProgramme, int> progIndex;

		/// <summary>
		/// Gibt die Auftragsprogramm Beschreibung für das angegebene Programm zurück.
		/// </summary>
		/// <param name="programm">Programm dessen Beschreibung gesucht werden soll.</param>
		/// <returns>Auftragsprogramm.</returns>
		public AuftragProgrammBase GetProgramm(AuftragProgramme programm)
		{
			AuftragProgrammBase p;
			if(TryGetProgram(programm, out p)) return p;
			// Throws InvalidOperationException if nothing is loaded and
			// AuftragProgNotDefinedException if the program is not assigned.
			throw new AuftragProgNotDefinedException(programm);
		}
		#endregion

#region Programme eintragen
		/// <summary>
		/// Versucht die Auftragsprogramm-Beschreibung für den angegebenen Auftrag und das angegebene
		/// Programm zurückzugeben.
		/// </summary>
		/// <param name="progId">Programm, auf das sich die Beschreibung bezieht.</param>
		/// <param name="programm">Variable für das gefundende Auftragsprogramm-Objekt.</param>
		/// <returns>true wenn das Auftragsprogramm gefunden wurde, andernfalls false.</returns>
		/// <remarks>Setzt voraus, daß die Programme bereits eingelesen wurden.</remarks>
		public bool TryGetProgram(AuftragProgramme progId, out AuftragProgrammBase programm)
		{
			if(!this.ProgrammeLoaded)
				throw new InvalidOperationException("Die zugeordnete Programme wurden noch nicht eingelesen.");
			int index;
			if(progIndex.TryGetValue(progId, out index))
			{
				programm = programme[index];
				return true;
			}
			programm = null;
			return false;
		}

		internal void ClearPrograms()
		{
			// Creates empty collections on first use, which marks the programs as loaded.
			if(programme == null)
			{
				programme = new List<AuftragProgrammBase>();
				progIndex = new Dictionary<AuftragProgramme, int>();
			}
			else
			{
				programme.Clear();
				progIndex.Clear();
			}
		}

		internal void AddProgram(AuftragProgrammBase prog)
		{
			if(prog == null)
				throw new ArgumentNullException("prog");
			// The first call creates both collections, so no duplicate check is needed.
			if(programme == null)
			{
				programme = new List<AuftragProgrammBase>();
				progIndex = new Dictionary<AuftragProgramme, int>();
			}
			else if(progIndex.ContainsKey(prog.Id))
				throw new ArgumentException(string.Format("Programm Nummer {0} wurde bereits dem Auftrag zugeordnet.", prog.Id));
			programme.Add(prog);
			// The index is the position just appended, e.g. the third program gets 2.
			progIndex[prog.Id] = programme.Count-1;
		}
		#endregion

		#endregion

		#region Leistungstypen
		/// <summary>
		/// Gibt an ob die Leistungstypen bereits eingelesen wurden.
		/// </summary>
		public bool LeaLoaded
		{
			get{ return leas != null; }
		}

		private List<Leistungstyp> leas = null;

		/// <summary>
		/// Gibt die Leistungstypen des Auftrags zurück.
		/// </summary>
		/// <remarks>
		/// Setzt voraus, dass die Leistungstypen eingelesen wurden.
		/// </remarks>
		public System.Collections.ObjectModel.ReadOnlyCollection<Leistungstyp> Leistungstypen
		{
			get
			{
				if(leas == null)
					throw new InvalidOperationException("Die zugeordnete Leistungstypen wurden nocht nicht eingelesen.");
				// A new wrapper is created on every read.
				return leas.AsReadOnly();
			}
			
		}

		private Dictionary<int, int> leaIndex;

		internal void ClearLea()
		{
			if(leas == null)
			{
				leas = new List<Leistungstyp>();
				leaIndex = new Dictionary<int, int>();
			}
			else
			{
				leas.Clear();
				leaIndex.Clear();
			}
		}

		internal void AddLea(Leistungstyp lea)
		{
			if(lea == null)
				throw new ArgumentNullException("lea");
			if(leas == null)
			{
				leas = new List<Leistungstyp>();
				leaIndex = new Dictionary<int, int>();
			}
			else if(leaIndex.ContainsKey(lea.Id))
				throw new ArgumentException(string.Format("Leistungstyp Nummer {0} wurde bereits dem Auftrag zugeordnet.", lea.Id));
			leas.Add(lea);
			leaIndex[lea.Id] = leas.Count-1;
		}
		#endregion

		#region Artikel
		/// <summary>
		/// Wahr, wenn die Artikel eingelesen wurden.
		/// </summary>
		public bool ArtikelLoaded
		{
			// This is a separate flag that InitArtikel sets and ClearArtikel does not reset.
			get{ return artikelLoaded; }
			internal set {artikelLoaded = value;}
		}

		private bool artikelLoaded;
		private ArtikelList artikel;

		/// <summary>
		/// Zugordnete Artikel.
		/// </summary>
		[Browsable(false)]
		public ArtikelList Artikel
		{
			get
			{
				// When no articles were initialised, each read returns a fresh empty list, and
				// additions to it are not kept.
				if(artikel == null)
					return new ArtikelList(false, new AngelegenheitCollection());
				else
					return artikel;
			}
		}

		public bool ContainsArtikel(string nummer)
		{
			if(artikel == null) return false;
			return artikel.Contains(nummer);
		}

		/// <summary>
		/// Initialisiert die Artikelliste.
		/// </summary>
		internal void InitArtikel(AngelegenheitCollection angelegenheiten)
		{
			this.artikel = new ArtikelList(false, angelegenheiten);
			this.artikelLoaded = true;
		}
		internal void ClearArtikel()
		{
			if(artikel != null)
				artikel.Clear();
		}
		#endregion

		#region Sachbearbeiter
		/// <summary>
		/// Sind die Sachbearbeiter geladen?
		/// </summary>
		public bool SachbearbeiterLoaded
		{
			get{ return sbNums != null; }
			internal set
			{
				// True creates an empty list and keeps any existing numbers. False discards all
				// numbers.
				if(value)
				{
					if(sbNums == null) sbNums = new List<int>();
				}
				else
				{
					sbNums = null;
				}
			}
		}
		
		/// <summary>
		/// Standardmäßig zugeordnete Sachbearbeiter (Nummern).
		/// </summary>
		[Browsable(false)]
		public IEnumerable<int> Sachbearbeiter
		{
			get
			{
				// Yields nothing when not loaded instead of throwing. The list is read only when
				// the sequence is enumerated.
				if(sbNums == null)
					yield break;
				foreach(int nr in sbNums)
					yield return nr;
			}
		}

		private List<int> sbNums;
		
		protected internal void AddSachbearbeiter(int nummer)
		{
			if(sbNums == null)
				sbNums = new List<int>();
			else if(sbNums.Contains(nummer))
				throw new ArgumentException(string.Format("Sachbearbeiter Nummer {0} ist bereits dem Auftrag zugeordnet", nummer));
			sbNums.Add(nummer);
		}
		#endregion

		#region Prozesse
		public bool ProzesseLoaded
		{
			get{ return prozesse != null; }
		}

		List<AuftragProzessZuordnung> prozesse;

		/// <summary>
		/// Gibt die Prozesse des Auftrags zurück.
		/// </summary>
		/// <remarks>
		/// Setzt voraus, dass die Prozesse eingelesen wurden.
		/// </remarks>
		public System.Collections.ObjectModel.ReadOnlyCollection<AuftragProzessZuordnung> Prozesse
		{
			get
			{
				if(prozesse == null)
					throw new InvalidOperationException("Die zugeordnete Prozesse wurden nocht nicht eingelesen.");
				return prozesse.AsReadOnly();
			}
			
		}

		public bool TryGetProzessZuordnung(int prozessId, out AuftragProzessZuordnung zuordnung)
		{
			return TryGetProzessZuordnung(prozessId, false, out zuordnung);
		}
		
		public bool TryGetProzessZuordnung(int prozessId, bool pm2, out AuftragProzessZuordnung zuordnung)
		{
			if(prozesse == null)
				throw new InvalidOperationException("Die zugeordnete Prozesse wurden nicht eingelesen.");
			// Both the Id and the PM2 flag must match. AddProzess does not reject duplicates, so
			// the first match wins.
			zuordnung = prozesse.Find(delegate(AuftragProzessZuordnung zo){  return zo.Id == prozessId && zo.IsPM2 == pm2;  });
			return zuordnung != null;
		}

		internal void ClearProzesse()
		{
			if(prozesse == null)
				prozesse = new List<AuftragProzessZuordnung>();
			else
				prozesse.Clear();
		}

		internal void AddProzess(AuftragProzessZuordnung prozess)
		{
			if(prozess == null)
				throw new ArgumentNullException("prozess");
			if(prozesse == null)
				prozesse = new List<AuftragProzessZuordnung>();
			prozesse.Add(prozess);
		}
		#endregion

		#region IComparable<Standardauftrag> Members
		///<summary>Vergleichs-Methode</summary>
		///<param name="other">Auftrag deren Vergleich durchgeführt werden soll.</param>
		public int CompareTo(Standardauftrag other)
		{
			// Codes are compared ignoring case, and the description only breaks ties.
			int i = String.Compare(this.Code, other.Code, true);
			if (i != 0) return i;
			return String.Compare(this.Bezeichnung, other.Bezeichnung, true);
		}
		#endregion

		#region IEquatable<Standardauftrag> Members
		public bool Equals(Standardauftrag other)
		{
			if(object.ReferenceEquals(this, other)) return true;
			if(object.ReferenceEquals(other, null)) return false;
			// Equality depends only on the code and ignores case.
			return Strings.Equals(code, other.code, StringComparison.OrdinalIgnoreCase, true);
		}
		#endregion
	}
	
}
