/*
 * Records one change to a field of a FullBescheid as old and new text and presents it as a tax
 * event through ISteuerEreignis. The readable description is built lazily and cached in a
 * non-serialized field. Every setter that feeds the description clears the cache, so the next read
 * rebuilds it. Year and tax case are read from the owning Bescheid, which
 * FullBescheid.AddAenderung sets.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Vallalia.KanzleiLib;

namespace Vallalia.Kanzlei.Bescheide
{
	[Serializable]
	public class BescheidAenderung : ISteuerEreignis
	{
		private FullBescheid bescheid;
		/// <summary>
		/// Cache for the interface description. It is not serialized, so it is null after
		/// deserialization and is rebuilt on the first read.
		/// </summary>
		[NonSerialized]
		private string beschreibung;
		private string oldValue, newValue;
		//Felder aus DB
		private int id;
		private int bescheidId;
		private int sbNummer;
		private DateTime datum;
		private string kommentar;
		private BescheidAenderungen aenderung;

		#region Properties

		[Browsable(false)]
		public int Id
		{
			get { return this.id; }
			set { this.id = value; }
		}

		public string Kommentar
		{
			get { return this.kommentar; }
			set { this.kommentar = value; }
		}

		public DateTime Datum
		{
			get { return this.datum; }
			set { this.datum = value; }
		}

		public int SbNummer
		{
			get { return this.sbNummer; }
			internal set { this.sbNummer = value; }
		}

		public int BescheidId
		{
			get { return this.bescheidId; }
			internal set { this.bescheidId = value; }
		}

		[Browsable(false)]
		public FullBescheid Bescheid
		{
			get { return this.bescheid; }
			internal set { this.bescheid = value; }
		}

		public virtual BescheidAenderungen Aenderung
		{
			get { return this.aenderung; }
			set
			{
				this.aenderung = value;
				this.beschreibung = null;
			}
		}

		public virtual string NewValue
		{
			get { return this.newValue; }
			set
			{
				this.newValue = value;
				this.beschreibung = null;
			}
		}

		public virtual string OldValue
		{
			get { return this.oldValue; }
			set
			{
				this.oldValue = value;
				this.beschreibung = null;
			}
		}


		#endregion

		/// <summary>
		/// Requires Bescheid to be set, because the cast and the call go through it directly.
		/// Steuerfall below instead falls back to 0 when Bescheid or its Typ is null.
		/// </summary>
		int ISteuerEreignis.Jahr => ((ISteuerEreignis)this.bescheid).Jahr;

		Stamm.Kanzlei.Steuerfaelle ISteuerEreignis.Steuerfall => this.Bescheid?.Typ?.Steuerfall ?? 0;

		string ISteuerEreignis.Beschreibung
		{
			get
			{
				if (beschreibung == null)
				{
					// Example: with OldValue "A" and NewValue "B" the text is the converted
					// Aenderung name followed by " geändert von 'A' auf 'B'". A null or empty side
					// leaves out its part.
					this.beschreibung = TypeDescriptor.GetConverter(typeof(BescheidAenderungen)).ConvertToString(this.Aenderung) + " geändert";
					if (!string.IsNullOrEmpty(this.OldValue))
					{
						this.beschreibung += " von '" + this.OldValue + "'";
					}
					if (!string.IsNullOrEmpty(this.NewValue))
					{
						this.beschreibung += " auf '" + this.NewValue + "'";
					}
				}
				return beschreibung;
			}
		}

		string ISteuerEreignis.Status => string.Empty;

		Image ISteuerEreignis.Symbol => Resources.Edit;

		bool ISteuerEreignis.Erledigt => false;
	}
}
