using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Vallalia.Rechnungswesen.Messaging {
	/// <summary>Dateninhalt und Steuerung des Nachrichteninhaltes einer Nachricht zur Aktuallisierung von Kontenwerten.</summary>
	[Serializable()]
	public sealed class ReweMessageDataKontenwerte : IReweMessageData {
		/// <summary>
		/// Limit per type for the number of account IDs sent. Larger lists are sent empty, and an
		/// empty list means the receiver must reload everything for that type.
		/// </summary>
		private const int maxSendingKontenIds = 200;

		#region Datenhalter für die Referenzen

		private readonly Dictionary<KontenwertArt, Int64[]> _artWithKontenIds;
		#endregion // Datenhalter für die Referenzen

		#region Konstruktoren

		/// <summary>Erzeugt eine Instanz dieser Klasse.</summary>
		public ReweMessageDataKontenwerte(ReweMessageType typ, IDictionary<KontenwertArt, List<Int64>> artWithKontenIds) {
			if(ReweMessageType.KontenwerteChanged != typ) throw new ArgumentException("Ungültige Typenangabe", "typ");
			if(null == artWithKontenIds) throw new ArgumentNullException("artWithKontenIds");
			this.Typ = typ;
			// Removes duplicate IDs per type. A null list becomes an empty array, which later
			// means "everything for this type".
			this._artWithKontenIds = new Dictionary<KontenwertArt, long[]>(artWithKontenIds.ToDictionary(x => x.Key, x => x.Value?.Distinct()?.ToArray() ?? Array.Empty<Int64>())); // Jedes Konto muss für jede Art nur einmal vorkommen.
			this.ArtWithKontenIds = new ReadOnlyDictionary<KontenwertArt, Int64[]>(this._artWithKontenIds);
		}
		#endregion // Konstruktoren

		/// <summary>Typenangabe.<para>Wird von der Common-Infrastruktur benötigt.</para></summary>
		public ReweMessageType Typ { get; private set; }

		/// <summary>Enthält alle Kontenart-Ids mit den entsprechenden KontoIds, welche von äderungen betroffen sind.</summary>
		public ReadOnlyDictionary<KontenwertArt, Int64[]> ArtWithKontenIds { get; private set; }

		#region Interface von IReweMessageData => Explizite Implementierung für IReweMessageData

		/// <summary>Optimiert dieses Objekte für die Versendung der Nachricht.</summary>
		/// <remarks>
		/// Die Nachrichtenübertragung ist durch eine globale Größenbeschränkung limitiert! Enthält eine Art zu viele 
		/// KontoIds, werden diese nicht mitgesendet.
		/// </remarks>
		void IReweMessageData.Optimize() {
			lock(this) {
				// Copies the keys first, because the loop writes to the dictionary it reads from.
				foreach(var kontenART in this.ArtWithKontenIds.Keys.ToList())
					if(this.ArtWithKontenIds[kontenART].Length > ReweMessageDataKontenwerte.maxSendingKontenIds)
						this._artWithKontenIds[kontenART] = Array.Empty<Int64>();
			}
		}

		/// <summary>Fügt alle Daten in <paramref name="mergeDatas"/> in dieses Objekt ein.</summary>
		/// <param name="mergeDatas">Die Daten, die in dieses Objekt betragen. Wird hier mitgegeben damit 
		/// das Threading beim aufrufen schon erledigt ist!</param>
		void IReweMessageData.Merge(IReweMessageData mergeDatas) {
			if(null == mergeDatas) throw new ArgumentNullException("mergeDatas");
			if(mergeDatas.Typ != this.Typ) throw new ArgumentException("Die übergebenen Daten passen nicht zum Typ des aktuellen Objektes.", "mergeDatas");
			ReweMessageDataKontenwerte mergeData = mergeDatas as ReweMessageDataKontenwerte;
			if(null == mergeData) throw new ArgumentException("Die übergebenen Daten passen nicht zur Klasse des aktuellen Objektes.", "mergeDatas");
			((IReweMessageData)this).Optimize();
			mergeDatas.Optimize();
			lock(this) { // Terminate any other thread usage until the lock is released.
				lock(mergeData) {
					foreach(var mergeKey in mergeData.ArtWithKontenIds.Keys.ToList()) {
						if(!this.ArtWithKontenIds.ContainsKey(mergeKey))
							this._artWithKontenIds.Add(mergeKey, mergeData.ArtWithKontenIds[mergeKey]);
						else {
							// Hinzufügen wenn es unter den Maximalwert passt.
							var newValues = new List<Int64>();
							// Union only when both sides have between 1 and 199 IDs. An empty side
							// means "everything" and must stay empty, so newValues stays empty
							// here.
							if(this.ArtWithKontenIds[mergeKey].Length > 0 && this.ArtWithKontenIds[mergeKey].Length < ReweMessageDataKontenwerte.maxSendingKontenIds &&
								mergeData.ArtWithKontenIds[mergeKey].Length > 0 && mergeData.ArtWithKontenIds[mergeKey].Length < ReweMessageDataKontenwerte.maxSendingKontenIds) {
								// Die KontoIds zusammenführen und übergeben
								newValues = this.ArtWithKontenIds[mergeKey].Union(mergeData.ArtWithKontenIds[mergeKey]).Distinct().ToList();
								// Example: 150 and 120 distinct IDs give 270, which is over 200,
								// so the list is emptied. Exactly 200 is kept.
								if(newValues.Count > ReweMessageDataKontenwerte.maxSendingKontenIds) {
									// Beide Inhalte summiert ist für diese Nachricht und diese Art(z.B. BWA) zu groß! Daher keine KontenIDs mitsenden.
									// Es wird dann einfach die BWA neu erstellt!
									newValues.Clear();
								}
							}
							// Example: 150 plus 120 distinct IDs gives 270, which is over the
							// limit, so the array becomes empty and the receiver reloads
							// everything for that type.
							this._artWithKontenIds[mergeKey] = newValues.ToArray();
						}
					}
				}
			}
		}
		#endregion // Interface von IReweMessageData => Explizite Implementierung für IReweMessageData
	}
}
