using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Vallalia.Rechnungswesen.Messaging {
	/// <summary>Dateninhalt und Steuerung des Nachrichteninhaltes einer Nachricht zur Aktuallisierung von Buchungen.</summary>
	[Serializable()]
	public sealed class ReweMessageDataBuchungen : IReweMessageData {
		/// <summary>
		/// Limit per type for the number of booking IDs sent. Larger lists are sent empty, and an
		/// empty list means the receiver must reload everything for that type.
		/// </summary>
		private const int maxSendingBuchungIds = 200;

		#region Datenhalter für die Referenzen

		private readonly Dictionary<BuchungBilanzTypen, Int64[]> _typWithBuchungIds;
		#endregion // Datenhalter für die Referenzen

		#region Konstruktoren

		/// <summary>Erzeugt eine Instanz dieser Klasse.</summary>
		public ReweMessageDataBuchungen(ReweMessageType typ, IDictionary<BuchungBilanzTypen, List<Int64>> typWithbuchungIds) {
			// Added-or-changed and deleted are separate types, and Merge rejects a different Typ,
			// so the two are never mixed.
			if(ReweMessageType.BuchungenAddedOrChanged != typ && ReweMessageType.BuchungenDeleted != typ) throw new ArgumentException("Ungültige Typenangabe", "typ");
			if(null == typWithbuchungIds) throw new ArgumentNullException("typWithbuchungIds");
			this.Typ = typ;
			// Removes duplicate IDs per type. A null list becomes an empty array, which later
			// means "everything for this type".
			this._typWithBuchungIds = new Dictionary<BuchungBilanzTypen, long[]>(typWithbuchungIds.ToDictionary(x => x.Key, x => x.Value?.Distinct()?.ToArray() ?? Array.Empty<Int64>())); // Jede Buchung muss für jede Art nur einmal vorkommen.
			this.TypWithBuchungIds = new ReadOnlyDictionary<BuchungBilanzTypen, Int64[]>(this._typWithBuchungIds);
		}
		#endregion // Konstruktoren

		/// <summary>Typenangabe.<para>Wird von der Common-Infrastruktur benötigt.</para></summary>
		public ReweMessageType Typ { get; private set; }

		/// <summary>Enthält alle Buchungsart-Ids mit den entsprechenden BuchungIds, welche von äderungen betroffen sind.</summary>
		public ReadOnlyDictionary<BuchungBilanzTypen, Int64[]> TypWithBuchungIds { get; private set; }

		#region Interface von IReweMessageData => Explizite Implementierung für IReweMessageData

		/// <summary>Optimiert dieses Objekte für die Versendung der Nachricht.</summary>
		/// <remarks>
		/// Die Nachrichtenübertragung ist durch eine globale Größenbeschränkung limitiert! Enthält ein Typ zu viele 
		/// BuchungIds, werden diese nicht mitgesendet.
		/// </remarks>
		void IReweMessageData.Optimize() {
			lock(this) {
				// Copies the keys first, because the loop writes to the dictionary it reads from.
				foreach(var buchungART in this.TypWithBuchungIds.Keys.ToList())
					if(this.TypWithBuchungIds[buchungART].Length > ReweMessageDataBuchungen.maxSendingBuchungIds)
						this._typWithBuchungIds[buchungART] = Array.Empty<Int64>();
			}
		}

		/// <summary>Fügt alle Daten in <paramref name="mergeDatas"/> in dieses Objekt ein.</summary>
		/// <param name="mergeDatas">Die Daten, die in dieses Objekt betragen. Wird hier mitgegeben damit 
		/// das Threading beim aufrufen schon erledigt ist!</param>
		void IReweMessageData.Merge(IReweMessageData mergeDatas) {
			if(null == mergeDatas) throw new ArgumentNullException("mergeDatas");
			if(mergeDatas.Typ != this.Typ) throw new ArgumentException("Die übergebenen Daten passen nicht zum Typ des aktuellen Objektes.", "mergeDatas");
			ReweMessageDataBuchungen mergeData = mergeDatas as ReweMessageDataBuchungen;
			if(null == mergeData) throw new ArgumentException("Die übergebenen Daten passen nicht zur Klasse des aktuellen Objektes.", "mergeDatas");
			((IReweMessageData)this).Optimize();
			mergeDatas.Optimize();
			lock(this) { // Terminate any other thread usage until the lock is released.
				lock(mergeData) {
					foreach(var mergeKey in mergeData.TypWithBuchungIds.Keys.ToList()) {
						if(!this.TypWithBuchungIds.ContainsKey(mergeKey))
							this._typWithBuchungIds.Add(mergeKey, mergeData.TypWithBuchungIds[mergeKey]);
						else {
							// Hinzufügen wenn es unter den Maximalwert passt.
							var newValues = new List<Int64>();
							// Union only when both sides have between 1 and 199 IDs. An empty side
							// means "everything" and must stay empty.
							if(this.TypWithBuchungIds[mergeKey].Length > 0 && this.TypWithBuchungIds[mergeKey].Length < ReweMessageDataBuchungen.maxSendingBuchungIds &&
								mergeData.TypWithBuchungIds[mergeKey].Length > 0 && mergeData.TypWithBuchungIds[mergeKey].Length < ReweMessageDataBuchungen.maxSendingBuchungIds) {
								// Die BuchungIds zusammenführen und übergeben
								newValues = this.TypWithBuchungIds[mergeKey].Union(mergeData.TypWithBuchungIds[mergeKey]).Distinct().ToList();
								// Example: 199 and 10 distinct IDs give 209, which is over 200, so
								// the list is emptied.
								if(newValues.Count > ReweMessageDataBuchungen.maxSendingBuchungIds) {
									// Beide Inhalte summiert ist für diese Nachricht und diese Art(z.B. BWA) zu groß! Daher keine Buchungen mitsenden.
									// Es wird dann einfach die BWA neu erstellt!
									newValues.Clear();
								}
							}
							// When the merged list is too large, or either side was empty or at
							// the limit, an empty array is stored, meaning "everything changed"
							// for this type.
							this._typWithBuchungIds[mergeKey] = newValues.ToArray();
						}
					}
				}
			}
		}
		#endregion // Interface von IReweMessageData => Explizite Implementierung für IReweMessageData
	}
}
