using System;

namespace Vallalia.Rechnungswesen.Messaging {
	/// <summary>Datenklasse für Dashboard-Abstimmungsinformationsnachrichten.</summary>
	[Serializable()]
	public sealed class ReweMessageDataMandantDashboard : IReweMessageData {
		/// <summary>Erzeugt eine neue Instanz dieser Klasse.</summary>
		/// <param name="typ">Typenangabe (Dashboard, Fibu).</param>
		/// <param name="program">Programm/Modul, welches die Nachricht sendet.</param>
		/// <param name="bis">Das Datum des letzten aktuellen Datums, welches auf der Seite verwendet wird.</param>
		/// <param name="actions">Die Aktionen, welche die Nachrichten auslösen.</param>
		public ReweMessageDataMandantDashboard(ReweMessageType typ, ReweMessageDataMandantDashboardPrograms program, DateTime bis, ReweMessageDataMandantDashboardActions actions) {
			// Only the two dashboard message types are accepted, and undefined program or action
			// values are rejected, so every instance can be merged by type.
			if(ReweMessageType.MandantDashboardMsgDashboard != typ && ReweMessageType.MandantDashboardMsgFibu != typ) throw new ArgumentException("Ungültige Typenangabe", "typ");
			if(ReweMessageDataMandantDashboardPrograms.Unknown == program) throw new ArgumentException("Unbekannt Programm/Modul angabe.", "program");
			if(ReweMessageDataMandantDashboardActions.None == actions) throw new ArgumentException("Unbekannt Aktionsangabe.", "actions");
			this.Typ = typ;
			this.Program = program;
			this.Bis = bis;
			this.Actions = actions;
		}

		/// <summary>Typenangabe (Dashboard, Fibu).</summary>
		public ReweMessageType Typ { get; private set; }

		/// <summary>Programm/Modul, welches die Nachricht sendet.</summary>
		public ReweMessageDataMandantDashboardPrograms Program { get; private set; }

		/// <summary>Das Datum des letzten aktuellen Datums, welches auf der Seite verwendet wird.</summary>
		public DateTime Bis { get; private set; }

		/// <summary>Die Aktionen, die sich hinter den zusammengefassten Nachrichten verbergen. </summary>
		public ReweMessageDataMandantDashboardActions Actions { get; private set; }

		#region Interface von IReweMessageData => Explizite Implementierung für IReweMessageData

		/// <summary>Optimiert dieses Objekte für die Versendung der Nachricht.</summary>
		void IReweMessageData.Optimize() {
			// Dieser Datentyp erfordert hier keine Optimierung.
		}

		/// <summary>Fügt alle Daten in <paramref name="mergeDatas"/> in dieses Objekt ein.</summary>
		/// <param name="mergeDatas">Die Daten, die in dieses Objekt betragen. Wird hier mitgegeben damit 
		/// das Threading beim aufrufen schon erledigt ist!</param>
		void IReweMessageData.Merge(IReweMessageData mergeDatas) {
			// The type is compared before the class, so a message of another class with the same
			// type only fails at the cast.
			if(null == mergeDatas) throw new ArgumentNullException("mergeDatas");
			if(mergeDatas.Typ != this.Typ) throw new ArgumentException("Die übergebenen Daten passen nicht zum Typ des aktuellen Objektes.", "mergeDatas");
			ReweMessageDataMandantDashboard mergeData = mergeDatas as ReweMessageDataMandantDashboard;
			if(null == mergeData) throw new ArgumentException("Die übergebenen Daten passen nicht zur Klasse des aktuellen Objektes.", "mergeDatas");
			((IReweMessageData)this).Optimize();
			mergeDatas.Optimize();
			lock(this) { // Terminate any other thread usage until the lock is released.
				// The later message's date replaces the current one, whatever the order of the two
				// dates. The actions are OR-combined, so no flag is lost.
				this.Bis = mergeData.Bis;
				this.Actions |= mergeData.Actions;
			}
		}
		#endregion // Interface von IReweMessageData => Explizite Implementierung für IReweMessageData
	}
}
