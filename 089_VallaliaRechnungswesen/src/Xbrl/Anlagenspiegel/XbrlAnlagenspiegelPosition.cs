using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Xbrl.Anlagenspiegel
{
	/*
	/// <summary>
	/// Stellt die Bilanzposition im Kontext eines Anlagenspiegels bereit (etwa eine Zeile einer Anlagenspiegelübersicht).
	/// </summary>
	*/
	[Serializable]
	public sealed class XbrlAnlagenspiegelPosition
	{

		/*
		/// <summary>
		/// Initialisiert ein neues Element.
		/// </summary>
		/// <param name="tabelle">Die Tabelle, zu der die Position gehört.</param>
		/// <param name="keyBilanz">Verweis auf die Position in der Bilanz bzw GuV.</param>
		/// <param name="keyAnlagenspiegel">Verweis auf die Position im Anlagenspiegel.</param>
		*/
		internal XbrlAnlagenspiegelPosition(XbrlAnlagenspiegelTabelle tabelle, XBRLName keyBilanz, XBRLName keyAnlagenspiegel)
		{
			// All three references are required, because later members dereference them without
			// null checks.
			if (tabelle == null)
				throw new ArgumentNullException(nameof(tabelle));
			if (keyBilanz == null)
				throw new ArgumentNullException(nameof(keyBilanz));
			if (keyAnlagenspiegel == null)
				throw new ArgumentNullException(nameof(keyAnlagenspiegel));

			Tabelle = tabelle;
			this.KeyBilanz = keyBilanz;
			this.KeyAnlagenspiegel = keyAnlagenspiegel;

			wirtschaftsgueter = new List<XbrlAnlagenspiegelPositionWg>();
			// The read-only wrapper is a view over the same list, so items added by
			// AddWirtschaftsgut show up through Wirtschaftsgueter without rebuilding it.
			wirtschaftsgueterAsReadOnly = new ReadOnlyCollection<XbrlAnlagenspiegelPositionWg>(wirtschaftsgueter);
		}


		/*
		/// <summary>
		/// Die Tabelle im Kontext der Daten aufgerufen wurden.
		/// </summary>
		*/
		public XbrlAnlagenspiegelTabelle Tabelle { get; }

		/*
		/// <summary>
		/// Die Position in der Bilanz (knoten_218 bzw. bilanzanhang_170).
		/// </summary>
		*/
		public XBRLName KeyBilanz { get; }

		/*
		/// <summary>
		/// Die Position im Anlagenspiegel (sk_xxx).
		/// </summary>
		*/
		public XBRLName KeyAnlagenspiegel { get; }

		/*
		/// <summary>
		/// Wahr, wenn die Position in den Childs Elemente beinhaltet.
		/// </summary>
		*/
		public bool HasChilds => KeyAnlagenspiegel.Childs.Count > 0;

		/*
		/// <summary>
		/// Die zugeordnete Aggregationsregel.
		/// </summary>
		*/
		public XBRLAggregationRules AggregationRule => KeyBilanz.AggregationRule;

		
		/*
		/// <summary>
		/// Der eindeutige Verweis auf den Context-Eintrag im XML.
		/// </summary>
		*/
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string XmlContextId
		{
			get
			{
				// The context id is built from the table's tax-balance value key and this
				// position's schedule key. The same pair therefore always yields the same id, for
				// example "ANLSPIEGEL-<wert>-<sk>".
				return "ANLSPIEGEL-" + this.Tabelle.KeyWertSteuerbilanz.NameOriginal + "-" + this.KeyAnlagenspiegel.NameOriginal;
			}//get
		}


		/*
		/// <summary>
		/// Die zugeordneten Wirtschaftsgüter.
		/// </summary>
		*/
		public ReadOnlyCollection<XbrlAnlagenspiegelPositionWg> Wirtschaftsgueter => wirtschaftsgueterAsReadOnly;


		/*
		/// <summary>
		/// Ggf. vorhandene Fehlertexte dieser Position.
		/// </summary>
		*/
		public string ErrorText { get; set; }


		/*
		/// <summary>
		/// Wahr, wenn für die Position oder eines ihrer Kindelemente eine Berechnung (Aggregationsregel) vorgesehen ist.
		/// </summary>
		*/
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool CheckCalculationErrors
		{
			get
			{
				// A rule on the balance item alone is enough. Otherwise only the direct children
				// of the schedule key are checked, not deeper descendants.
				if (this.AggregationRule != XBRLAggregationRules.None)
					return true;

				foreach (XBRLName itm in this.KeyAnlagenspiegel.Childs)
				{
					if (itm.AggregationRule != XBRLAggregationRules.None)
						return true;
				}//next

				return false;
			}//get
		}


		/*
		/// <summary>
		/// Die Wirtschaftsgüter, die der Position zugeordnet sind.
		/// </summary>
		*/
		private readonly List<XbrlAnlagenspiegelPositionWg> wirtschaftsgueter;

		/*
		/// <summary>
		/// Die Wirtschaftsgüter, die der Position zugeordnet sind.
		/// </summary>
		*/
		private readonly ReadOnlyCollection<XbrlAnlagenspiegelPositionWg> wirtschaftsgueterAsReadOnly;

		/*
		/// <summary>
		/// Fügt der Position ein Anlagegut hinzu.
		/// </summary>
		*/
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public XbrlAnlagenspiegelPositionWg AddWirtschaftsgut(long wgId, long WgNummer, string wgBezeichnung, long konsoMandantId, long konsoMandantNr)
		{
			// The new item receives this position as its owner. Duplicates are not checked, so the
			// same asset id can be added more than once.
			var item = new XbrlAnlagenspiegelPositionWg(wgId, WgNummer, wgBezeichnung, konsoMandantId, konsoMandantNr, this);
			this.wirtschaftsgueter.Add(item);


			return item;
		}//AddWirtschaftsgut


		/*
		/// <summary>
		/// Wahr, wenn die Position immer ohne 'Inhalt' (nil) Ausgegeben werden soll.
		/// </summary>
		*/
		internal bool AlwaysNil(XbrlAnlagenspiegelEntwicklung  entwicklung)
		{
			if (entwicklung == null)
				throw new ArgumentNullException(nameof(entwicklung));
			
			// In the two listed taxonomy versions, the bank tangible/intangible table always
			// writes the prior-year book value as nil. Every other version, table or column
			// returns false.
			if (this.KeyBilanz.NamesList.Version == EBilanzVersionen.Gcd_61_ohne_Fehler || this.KeyBilanz.NamesList.Version == EBilanzVersionen.Ktr_14)
			{
				if (entwicklung == this.Tabelle.EntwBuchwertEndeVj && this.Tabelle is XbrlAnlagenspiegelTabelleBankImma)
					return true;
			}//endif
			return false;
		}//AlwaysNil

	}//class XbrlAnlagenspiegelPosition
}//ns
