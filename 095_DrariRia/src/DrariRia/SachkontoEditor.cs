using System;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Rechnungswesen;
using DrariRia.Design;
using DrariRia.Import;

namespace DrariRia
{
	/// <summary>
	/// Die Klasse bietet Zugriff auf die Sachkontenstamm-Dialoge.
	/// </summary>
	public static class SachkontoEditor
	{
		/// <summary>
		/// Definiert das Prozedur, welches vorher ausgeführt wird, das Dialog Sachkonto anlegen erscheint
		/// </summary>
		/// <param name="sachkonto">Sachkonto</param>
		public delegate void PrepareSachkontoBefore(Sachkonto sachkonto);

		#region Editieren von Sachkonten

		/// <summary>
		/// Editiert ein Sachkonto.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="sachkonto">Zu editierendes Sachkonto.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige des Sachkontos selektiert werden soll.</param>
		/// <returns>true, falls OK bzw. false, falls ESC.</returns>
		public static bool Edit(IWin32Window owner, string laufwerk, ref Sachkonto sachkonto, string propertyNameSelect)
		{
			if (String.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			if (sachkonto == null)
				throw new ArgumentNullException("sachkonto", "Kein Sachkonto zum bearbeiten angegeben.");

			// The account is loaded by Id into the form, and after OK the ref parameter is
			// replaced by the form's instance.
			using (KontenindexForm dlg = new KontenindexForm(laufwerk, (sachkonto.Id), propertyNameSelect, false))
			{
				if (dlg.ShowDialog(owner) == DialogResult.OK)
				{
					sachkonto = dlg.Sachkonto;
					return (true);
				}
			}
			return (false);
		}

		/// <summary>
		/// Editiert eine Kontozuordnung eines Sachkontos.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="sachkonto">Zu editierendes Sachkonto.</param>
		/// <param name="kontenplanNr">Nr des Kontenplans der Kontozuordnung.</param>
		/// <returns>true, falls OK bzw. false, falls ESC.</returns>
		public static bool EditKontenzuordnung(IWin32Window owner, string laufwerk, ref Sachkonto sachkonto,
			long kontenplanNr)
		{
			if (String.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			// Both checks repeat the ones in Edit, so they fail before the property name is built.
			if (sachkonto == null)
				throw new ArgumentNullException("sachkonto", "Kein Sachkonto zum bearbeiten angegeben.");

			// Jumping to an account assignment is just Edit with a special property name built
			// from the chart-of-accounts number.
			return (Edit(owner, laufwerk, ref sachkonto, GetPropertyNameSelectForKontenplan(kontenplanNr)));
		}

		/// <summary>
		/// Zeigt Sachkonten Übernahme Vorprogramm an.
		/// </summary>
		/// <returns>Status Übernahme</returns>
		/// <param name="owner">Owner.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="archivKz">Archiv Kz.</param>
		/// <param name="mandantId">Mandant Id.</param>
		/// <param name="von">Von.</param>
		/// <param name="bis">Bis.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static SachkontenUebernahme SachkontenUebernahmeVorprogramm(IWin32Window owner, string laufwerk,
			ArchivKennzeichnen archivKz, long mandantId, DateTime von, DateTime bis)
		{
			return (SachkontenUebernahmeVorprogramm(owner, laufwerk, archivKz, mandantId, von, bis, null));
		}

		/// <summary>
		/// Zeigt Sachkonten Übernahme Vorprogramm an.
		/// </summary>
		/// <returns>Status Übernahme</returns>
		/// <param name="owner">Owner.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="archivKz">Archiv Kz.</param>
		/// <param name="mandantId">Mandant Id.</param>
		/// <param name="von">Von.</param>
		/// <param name="bis">Bis.</param>
		/// <param name="mandantVorprogramm">Mandant des Vorprogramms.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static SachkontenUebernahme SachkontenUebernahmeVorprogramm(IWin32Window owner, string laufwerk,
			ArchivKennzeichnen archivKz, long mandantId, DateTime von, DateTime bis,
			Vallalia.Stamm.Mandant mandantVorprogramm)
		{
			if (String.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			// Exactly one of mandantId and archivKz must be non-zero. Both zero and both set are
			// rejected.
			if (mandantId == (0) && archivKz == (0))
				throw new ArgumentException("Weder Mandant noch Archiv angegeben.");
			if (mandantId != (0) && archivKz != (0))
				throw new ArgumentException("Mandant und Archiv angegeben, es geht nur eines von beidem.");

			// The list form opens for either the client or the archive. The true and 0 arguments
			// are passed through unchanged.
			using (KontenindexListForm dlg = new KontenindexListForm(laufwerk, mandantId, archivKz, true, 0))
			{
				// The takeover popup must be set up before ShowDialog so the period and the
				// predecessor client are known when the form shows. A null mandantVorprogramm
				// comes from the shorter overload.
				dlg.SetUebernahmeAusVorprogrammPopup(von, bis, mandantVorprogramm);
				// The dialog result is ignored here. The outcome is reported only through
				// StatusUebernahme, which is read even after cancel.
				dlg.ShowDialog(owner);

				return (dlg.StatusUebernahme);
			}
		}
		#endregion

		#region Balanceübernahme aus Vorprogramm

		/// <summary>
		/// Zeigt Dialog an, wo Informationen über UebernahmeVorprogrammEigenschaften werden eingestellt.
		/// </summary>
		/// <param name="owner">Owning form.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="balance">Balanceindexe.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[CLSCompliant(false)]
		public static bool DialogUebernahmeVorprogrammEigenschaften(IWin32Window owner, string laufwerk,
			Vallalia.Rechnungswesen.BalanceIndexe balance)
		{
			if (String.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			if (balance == null)
				throw new ArgumentNullException("balance");

			using (KontenindexBalanceForm dlg = new KontenindexBalanceForm(laufwerk, balance))
				return (dlg.ShowDialog(owner) == DialogResult.OK);
		}

		#endregion

		#region Anlegen bzw. Editieren von Mandanten-Sachkonten

		/// <summary>
		/// Legt ein neues Sachkonto an.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="mandantId">Id des Mandanten zum Sachkonto.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige des Sachkontos selektiert werden soll.</param>
		/// <param name="prepareSachkontoBefore">Sachkontenanlage ohne Nummer wird erstellt und 
		/// dieses wird vorher an prepareSachkontoBefore übergeben, bevor der Dialog geöffnet wird                        
		/// </param>
		/// <returns>Das erstellte Sachkonto bei OK; andernfalls null.</returns>
		public static Sachkonto CreateMandant(IWin32Window owner, string laufwerk, long mandantId, string propertyNameSelect,
			SachkontoEditor.PrepareSachkontoBefore prepareSachkontoBefore)
		{
			if (String.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			if (mandantId <= (0))
				throw new ArgumentException("Keine oder ungültige madnanten-Id angegeben.", "mandantId");

			// The new account is created with number 0, meaning none has been assigned yet, and is
			// bound to the given client.
			Sachkonto sachkonto = KontenindexForm.CreateSachkonto((0), mandantId);

			// The callback may pre-fill the account before the form copies it in. An exception in
			// the callback propagates before any dialog is created.
			if (prepareSachkontoBefore != null)
				prepareSachkontoBefore(sachkonto);

			using (KontenindexForm dlg = new KontenindexForm(laufwerk, sachkonto, propertyNameSelect, false))
			{
				if (dlg.ShowDialog(owner) == DialogResult.OK)
					return (dlg.Sachkonto);
			}

			return (null);
		}
		#endregion

		#region Allgemeine Hilfsmethoden

		/// <summary>
		/// Ermittelt den Namen einer Property, auf welche beim Anzeigen bzw. Editieren eines Sachkontos direkt auf ein
		/// Kontenplansegment gesprungen werden soll.
		/// </summary>
		/// <param name="kontenplanNr">Nr des Kontenplans, dessen Kontenzuordnung angesprungen werden soll.</param>
		/// <returns>Name der Property, die beim Laden des Sachkontos expandiert werden soll.</returns>
		public static string GetPropertyNameSelectForKontenplan(long kontenplanNr)
		{
			// This builds, for example, "Kontenzuordnung:4" for chart-of-accounts number 4. The
			// prefix must match what KontenindexForm expects when expanding the property.
			return ("Kontenzuordnung:" + kontenplanNr);
		}
		#endregion
	}
}
