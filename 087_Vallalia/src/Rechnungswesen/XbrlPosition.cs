/*
 * Represents one XBRL node that collects the GliederungPositionen assigned to it, its child nodes
 * and the Sachkonten of those positions. The accounts are stored once each by id, and KontenAll
 * builds a list of them sorted by number. That list is cached until AddPosition or UpdateKonto
 * clears the cache. Children are added through AddChild, and GetFlatChildList walks them
 * depth-first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Rechnungswesen.Xbrl;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Objektrepräsentation der 
	/// <code>
	/// <rw:GliederungPositionen>
	/// </code>
	/// Knoteninformationen
	/// </summary>
	[DebuggerDisplay("{Xbrl} - {Positionen.Count} - {Konten.Count}")]
	public sealed class XbrlPosition
	{
		private readonly XbrlPositionen						parentList;
		private readonly XBRLName							xbrl;
		private readonly List<GliederungPosition>			positionen;
		private readonly ReadOnlyCollection<GliederungPosition>	positionenReadOnly;
		/// <summary>
		/// Holds the Sachkonten of each position that has an account mapping and at least one
		/// Sachkonto; other positions get no entry here.
		/// </summary>
		private readonly Dictionary<GliederungPosition, List<Konto>>	positionenKonten;
		private readonly List<XbrlPosition>			childList;
		private readonly ReadOnlyCollection<XbrlPosition>	childListReadOnly;
		/// <summary>
		/// Keying by id keeps an account that several positions share to a single entry in
		/// KontenAll.
		/// </summary>
		private readonly Dictionary<long, Konto>				kontenAllByIdDict;

		[NonSerialized]
		private ReadOnlyCollection<Konto>					kontenAllReadOnly;
		
		#region Ctor
		private XbrlPosition()
		{
			positionen = new List<GliederungPosition>();
			positionenReadOnly = new ReadOnlyCollection<GliederungPosition>(positionen);
			positionenKonten = new Dictionary<GliederungPosition, List<Konto>>();
			childList = new List<XbrlPosition>();
			childListReadOnly = new ReadOnlyCollection<XbrlPosition>(childList);
			kontenAllByIdDict = new Dictionary<long, Konto>();
		}

		internal XbrlPosition
			(XbrlPositionen parentList, XBRLName xbrl) : this()
		{
			if(parentList == null)
				throw new ArgumentNullException("parentList");
			
			if(xbrl == null)
				throw new ArgumentNullException("xbrl");


			this.parentList	= parentList;
			this.xbrl = xbrl;
		}
		#endregion Ctor

		#region Properties
		public XbrlPositionen ParentList
		{
			get
			{
				return this.parentList;
			}
		}

		public ReadOnlyCollection<XbrlPosition> ChildList
		{
			get
			{
				return this.childListReadOnly;
			}
		}

		public XBRLName Xbrl
		{
			get
			{
				return this.xbrl;
			}
		}

		public ReadOnlyCollection<GliederungPosition> Positionen
		{
			get
			{
				return this.positionenReadOnly;
			}
		}

		public ReadOnlyCollection<Konto> KontenAll
		{
			get
			{
				// The list is built from the dictionary and sorted by Nummer. Each rebuild wraps a
				// new list, so a collection returned earlier does not change afterwards.
				if(kontenAllReadOnly == null)
				{
					var anzConts = new List<Konto>(kontenAllByIdDict.Values);
					anzConts.Sort((x, y) => x.Nummer.CompareTo(y.Nummer));
					this.kontenAllReadOnly = anzConts.AsReadOnly();
				}

				return this.kontenAllReadOnly;
			}
		}
		#endregion Properties

		#region Indexers
		public GliederungBereich Bereich
		{
			get { return this.Xbrl.Bereich; }
		}
		#endregion Indexers

		#region Methoden
		internal bool AddPosition(GliederungPosition pos)
		{
			if(pos == null)
				throw new ArgumentNullException("pos");

			// A position that is already present returns false and changes nothing, which also
			// keeps positionenKonten.Add from throwing for it.
			if(this.positionen.Contains(pos))
				return false;

			this.positionen.Add(pos);

			if(pos.CurrentDaten.Kontenzuordnung)
			{
				var list = new List<Konto>();
				foreach(var k in pos.CurrentDaten.Konten)
					if(k is Sachkonto)
						list.Add(k);

				if(list.Count > 0)
				{
					this.positionenKonten.Add(pos, list);
					foreach(var k in list)
						if(!ContainsKonto(k.Id))
							this.kontenAllByIdDict.Add(k.Id, k); 	// Darf hier eigentlich nicht vorkommen aber...
				}
			}

			this.kontenAllReadOnly = null;

			return true;
		}

		public bool ContainsKonto(long kontoId)
		{
			return kontenAllByIdDict.ContainsKey(kontoId);
		}

		internal void AddChild(XbrlPosition childPosition)
		{
			if(childPosition == null)
				throw new ArgumentNullException("childPosition");

			this.childList.Add(childPosition);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void UpdateKonto(Konto konto)
		{
			if(konto == null)
				throw new ArgumentNullException("konto");

			// da Konto ein Referenztyp ist muss eh nur die Konto-Eigenschaft der Erfassung
			// aktualisiert werden die ja im selben Speicherbereich stehen.
			foreach(var positionsKonten in this.positionenKonten.Values)
				for(int i = positionsKonten.Count - 1; i >= 0; i--)
					if(positionsKonten[i].Id == konto.Id)
						positionsKonten[i] = konto;

			if(kontenAllByIdDict.ContainsKey(konto.Id))
				kontenAllByIdDict[konto.Id] = konto;

			// Clears the cache so KontenAll returns the replaced objects on its next read.
			this.kontenAllReadOnly = null;
		}

		/// <summary>
		/// Pre-order walk: each child comes before its descendants. For example, A with children B
		/// (which has child D) and C yields B, D, C.
		/// </summary>
		public IEnumerable<XbrlPosition> GetFlatChildList()
		{
			foreach(var xp in this.ChildList)
			{
				yield return xp;

				foreach(var xpC in xp.GetFlatChildList())
					yield return xpC;
			}
		}
		#endregion Methoden
	}
}
