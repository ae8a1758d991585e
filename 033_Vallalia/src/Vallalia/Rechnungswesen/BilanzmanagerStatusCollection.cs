/*
 * Keeps the Bilanzmanager status entries of one fiscal year, keyed by BilanzmgrStatusItem, and
 * lets callers read or set them either by item or by BilanzergebnisTyp. The BilanzergebnisTyp
 * overloads translate the type to an item first. When no item exists, they return null or do
 * nothing, while the item overloads throw for Unbekannt. The setters update an existing entry in
 * place or create a new one stamped with this collection's fiscal year id, so each item holds at
 * most one entry.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
    [Serializable()]
	public class BilanzmanagerStatusCollection
	{
		private readonly long _wirtschaftsjahrId;
		private readonly Dictionary<BilanzmgrStatusItem, BilanzmanagerStatus> _statusDictionary;

        /// <summary>
        /// The passed dictionary is stored as is, not copied, so entries added through this
        /// collection also appear in the caller's dictionary; null is replaced by a new empty
        /// dictionary.
        /// </summary>
        internal BilanzmanagerStatusCollection(long wirtschaftsjahrId, Dictionary<BilanzmgrStatusItem, BilanzmanagerStatus> statusDictionary)
		{
			this._wirtschaftsjahrId = wirtschaftsjahrId;
			this._statusDictionary = (statusDictionary == null) ? new Dictionary<BilanzmgrStatusItem, BilanzmanagerStatus>() : statusDictionary;
		}

		public long WirtschaftsjahrId
		{
			get { return this._wirtschaftsjahrId; }
		}

		/// <summary>
		/// Returns the dictionary's live Values view, so adding a new item through SetStatus or
		/// SetBuchung while enumerating makes the enumerator throw on its next step.
		/// </summary>
		public IEnumerable<BilanzmanagerStatus> Enumerate
		{
            get { return this._statusDictionary.Values; }
		}

		/// <summary>
		/// Unbekannt is rejected as a caller error; any other item without an entry yields null
		/// rather than an exception.
		/// </summary>
		public BilanzmanagerStatus GetBilanzmanagerStatus(BilanzmgrStatusItem item)
		{
			if (item == BilanzmgrStatusItem.Unbekannt)
				throw new ArgumentException("Unbekannter Status-Item angegeben.", "item");

            BilanzmanagerStatus status;
			if (!this._statusDictionary.TryGetValue(item, out status))
				return null;

			return status;
		}

        /// <summary>
        /// Unlike the item overload, a type without an item, for example FSt or KapSt, returns null
        /// instead of throwing, because the translation yields Unbekannt and the lookup is skipped.
        /// </summary>
        public BilanzmanagerStatus GetBilanzmanagerStatus(BilanzergebnisTyp typ)
		{
			BilanzmgrStatusItem item = TranslateBilanergebnisTyp(typ);
			if (item == BilanzmgrStatusItem.Unbekannt)
				return null;

			return this.GetBilanzmanagerStatus(item);
		}

		private BilanzmgrStatusItem TranslateBilanergebnisTyp(BilanzergebnisTyp typ)
		{
			// Several result types share one step. Both LatenteSteuern types, both GSt, both SolmeRex
			// and both UStVA types map to the same step, so setting one of them changes what the
			// other reads.
			switch (typ)
			{
				case BilanzergebnisTyp.SbAfa:
					return BilanzmgrStatusItem.AfaSb;

                case BilanzergebnisTyp.SbSAfa:
					return BilanzmgrStatusItem.SAfaSb;

                case BilanzergebnisTyp.SbAutoUmb:
					return BilanzmgrStatusItem.AutomatischeUmbuchungenSb;

                case BilanzergebnisTyp.SbLatenteSteuern:
					return BilanzmgrStatusItem.LatenteSteuern;

                case BilanzergebnisTyp.RueckstellungSolmeRex:
					return BilanzmgrStatusItem.RueckstellungSolmeRex;

                case BilanzergebnisTyp.HbAfa:
					return BilanzmgrStatusItem.AfaHb;

                case BilanzergebnisTyp.HbAutoUmb:
					return BilanzmgrStatusItem.AutomatischeUmbuchungenHb;

                case BilanzergebnisTyp.HbLatenteSteuern:
					return BilanzmgrStatusItem.LatenteSteuern;

                case BilanzergebnisTyp.RueckstellungGewSt:
					return BilanzmgrStatusItem.RueckstellungGewSt;

                case BilanzergebnisTyp.HbIAB:
					return BilanzmgrStatusItem.IabHb;

                case BilanzergebnisTyp.SbGSt:
					return BilanzmgrStatusItem.GSt;

                case BilanzergebnisTyp.SbSolmeRex:
					return BilanzmgrStatusItem.SolmeRex;

                case BilanzergebnisTyp.UStVA:
					return BilanzmgrStatusItem.UStVA;

                case BilanzergebnisTyp.USt:
					return BilanzmgrStatusItem.USt;

                case BilanzergebnisTyp.SbErgebnis:
					return BilanzmgrStatusItem.ErgebnisSb;

                case BilanzergebnisTyp.SbErgebnisVerteilt:
					return BilanzmgrStatusItem.ErgebnisVerteiltSb;

                case BilanzergebnisTyp.SbIAB:
					return BilanzmgrStatusItem.IabSb;

                case BilanzergebnisTyp.HbGSt:
					return BilanzmgrStatusItem.GSt;

                case BilanzergebnisTyp.HbSolmeRex:
					return BilanzmgrStatusItem.SolmeRex;

                case BilanzergebnisTyp.Schuldzins:
					return BilanzmgrStatusItem.Schuldzinsen;

                case BilanzergebnisTyp.HbUStVA:
					return BilanzmgrStatusItem.UStVA;

                case BilanzergebnisTyp.HbErgebnis:
					return BilanzmgrStatusItem.ErgebnisHb;

                case BilanzergebnisTyp.HbErgebnisVerteilt:
					return BilanzmgrStatusItem.ErgebnisVerteiltHb;

                case BilanzergebnisTyp.RueckstellungSolmeRexSolz:
					return BilanzmgrStatusItem.RueckstellungSolmeRexSolz;

                case BilanzergebnisTyp.RueckstellungSolmeRexTantiemen:
                    return BilanzmgrStatusItem.RueckstellungSolmeRexTantiemen;

                case BilanzergebnisTyp.HbSAfa:
                    return BilanzmgrStatusItem.SAfaHb;

                // These types, and any type not listed, have no step of their own; the typed
                // overloads treat the resulting Unbekannt as no step, so reads return null and
                // writes are ignored.
                case BilanzergebnisTyp.RueckstellungSolmeRexFordVj:
                case BilanzergebnisTyp.RueckstellungSolmeRexSolzFordVj:
                case BilanzergebnisTyp.FSt:
                case BilanzergebnisTyp.KapSt:
				default:
					return BilanzmgrStatusItem.Unbekannt;
			}
		}

        /// <summary>
        /// The lookup runs before the Add, so Add never meets a duplicate key; an existing entry
        /// only has its Status replaced, and its Changed flag is not touched here.
        /// </summary>
        public void SetStatus(BilanzmgrStatusItem item, BilanzmgrStatus status)
		{
			if (item == BilanzmgrStatusItem.Unbekannt)
				throw new ArgumentException("Unbekannter Status-Item angegeben.", "item");

            BilanzmanagerStatus updateStatus = GetBilanzmanagerStatus(item);
			if (updateStatus != null)
			{
				updateStatus.Status = status;
				return;
			}

			// A new entry takes this collection's fiscal year id so it belongs to the same year as
			// the entries passed to the constructor.
			BilanzmanagerStatus newStatus = new BilanzmanagerStatus();
			newStatus.WirtschaftsjahrId = this._wirtschaftsjahrId;
			newStatus.Item = item;
			newStatus.Status = status;

			this._statusDictionary.Add(newStatus.Item, newStatus);
		}

        /// <summary>
        /// Types without an item are skipped silently; for example SetStatus(FSt, status) leaves
        /// the collection unchanged and raises no error.
        /// </summary>
        public void SetStatus(BilanzergebnisTyp typ, BilanzmgrStatus status)
		{
			BilanzmgrStatusItem item = TranslateBilanergebnisTyp(typ);
			if (item == BilanzmgrStatusItem.Unbekannt)
				return;

			SetStatus(item, status);
		}

        /// <summary>
        /// Marks the step as booked: the status becomes System, and an existing entry is also
        /// flagged Changed, whereas a new entry only gets year, item and status.
        /// </summary>
        public void SetBuchung(BilanzmgrStatusItem item)
		{
			if (item == BilanzmgrStatusItem.Unbekannt)
				throw new ArgumentException("Unbekannter Status-Item angegeben.", "item");

            BilanzmanagerStatus updateStatus = GetBilanzmanagerStatus(item);
			if (updateStatus != null)
			{
				updateStatus.Status = BilanzmgrStatus.System;
                updateStatus.Changed = true;
				return;
			}

			BilanzmanagerStatus newStatus = new BilanzmanagerStatus();
			newStatus.WirtschaftsjahrId = this._wirtschaftsjahrId;
			newStatus.Item = item;
			newStatus.Status = BilanzmgrStatus.System;

			this._statusDictionary.Add(newStatus.Item, newStatus);
		}

        /// <summary>
        /// Same silent skip as the typed SetStatus for types that translate to Unbekannt.
        /// </summary>
        public void SetBuchung(BilanzergebnisTyp typ)
		{
			BilanzmgrStatusItem item = TranslateBilanergebnisTyp(typ);
			if (item == BilanzmgrStatusItem.Unbekannt)
				return;

			SetBuchung(item);
		}
	}
}
