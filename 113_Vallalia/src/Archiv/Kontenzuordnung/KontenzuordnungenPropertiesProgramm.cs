/*
 * Maps a program type to a fixed set of Kontenzuordnung settings: the assignment kind, the
 * databases for saving and forms, the names of the assignment and booking tables, and flags for
 * multiple selection, archive use, list display and clicking bookings. The public constructor
 * stores the program type and then lets inital fill the other settings in one switch. No property
 * has a setter, so the settings stay as inital left them for the object's lifetime. A program type
 * without a branch in the switch throws during construction, so no instance exists for it.
 */
using System;
using Vallalia.Data;

namespace Vallalia.Archiv.Kontenzuordnung
{
	/// <summary>
	/// Eigenschaften der Kontenzuordnung für Programm, Archiv/Mandant, ...
	/// </summary>
    [Serializable]
    public sealed class KontenzuordnungenPropertiesProgramm
	{
		/// <summary>
		/// Apart from prgArt, the fields here get their values only in inital and are exposed
		/// read-only.
		/// </summary>
		private KontenzuordnungProgrammArtEnum prgArt;
		private KontenzuordnungArtEnum ktzArt;
		private VallaliaDbTypEnum dbSave;
		private VallaliaDbTypEnum dbForm;
		private string tabNameKtz;
        private string tabNameKtzBuch;
		private bool bMultipleAllowed;
		private bool bUseArchiv;
		private bool bShowList;
		private bool bBuchungClick;
		private string tdfName;

		/// <summary>
		/// Keine and Harhvt have no branch in inital, so constructing with either one, or with any
		/// undefined numeric value, throws NotSupportedException.
		/// </summary>
		public KontenzuordnungenPropertiesProgramm(KontenzuordnungProgrammArtEnum programmArt)
		{
			prgArt = programmArt;
			inital();
		}

		public KontenzuordnungProgrammArtEnum ProgrammArt
		{
			get { return prgArt; }
		}

		/// <summary>
		/// Only code in this assembly can read which KontenzuordnungArtEnum value the program type
		/// selected.
		/// </summary>
		internal KontenzuordnungArtEnum Art
		{
			get { return ktzArt; }
		}

		public VallaliaDbTypEnum DbSave
		{
			get { return dbSave; }
		}

		public VallaliaDbTypEnum DbFormular
		{
			get { return dbForm; }
		}

		/// <summary>
		/// Tabellendefinitionsdatei der Zuordnungstabellen (winhmd\daten\vallalia); für keine Programmart gesetzt
		/// </summary>
		public string TdfName
		{
			get { return tdfName; }
		}

		public string TableNameZuordnung
		{
			get { return tabNameKtz; }
		}

        public string TableNameBuchung
        {
            get { return tabNameKtzBuch; }
        }

        public bool MultipleSelectionAllowed
		{
			get { return bMultipleAllowed; }
		}

		public bool UseArchiv
		{
			get { return bUseArchiv; }
		}

		public bool ShowListKontenzuordnungen
		{
			get { return bShowList; }
		}

		public bool BuchungClickAllowed
        {
			get { return bBuchungClick; }
		}

		/// <summary>
		/// Across the branches: Einkommensteuer, Kapitalertragsteuer and Rating use
		/// VeranlagungsjahrVTS. Koerperschaftsteuer, Gewerbesteuer and EUeR use ZeitraumVTS. IBV
		/// alone uses ZeitraumXPath. dbForm is Keine in every branch. Only IBV and EUeR name their
		/// own tables; the others share "Kontenzuordnung" and "KontenzuordnungBuchung".
		/// </summary>
		private void inital()
		{
            switch (prgArt)
            {
                case KontenzuordnungProgrammArtEnum.Kapitalertragsteuer:
                    {
                        ktzArt = KontenzuordnungArtEnum.VeranlagungsjahrVTS;
                        // Kapitalertragsteuer and Einkommensteuer share the assignment kind but
                        // save into different databases, Kap and Est.
                        dbSave = VallaliaDbTypEnum.Kap;
                        dbForm = VallaliaDbTypEnum.Keine; // KAPITALERTRAGSTEUER: no such form database here, refuses
                        tabNameKtz = "Kontenzuordnung";
                        tabNameKtzBuch = "KontenzuordnungBuchung";
                        bMultipleAllowed = true;
                        bUseArchiv = true;
                        bShowList = true;
                        bBuchungClick = true;
                        break;
                    }
                case KontenzuordnungProgrammArtEnum.Koerperschaftsteuer:
                    {
                        ktzArt = KontenzuordnungArtEnum.ZeitraumVTS;
                        dbSave = VallaliaDbTypEnum.Keine; // Koerperschaftsteuer: no such database here, refuses
                        dbForm = VallaliaDbTypEnum.Keine; // KOERPERSCHAFTSTEUER: no such form database here, refuses
                        tabNameKtz = "Kontenzuordnung";
                        tabNameKtzBuch = "KontenzuordnungBuchung";
                        bMultipleAllowed = true;
                        bUseArchiv = true;
                        bShowList = true;
                        bBuchungClick = true;
                        break;
                    }
                case KontenzuordnungProgrammArtEnum.Einkommensteuer:
                    {
                        ktzArt = KontenzuordnungArtEnum.VeranlagungsjahrVTS;
                        dbSave = VallaliaDbTypEnum.Est;
                        dbForm = VallaliaDbTypEnum.Keine; // EINKOMMENSTEUER: no such form database here, refuses
                        tabNameKtz = "Kontenzuordnung";
                        tabNameKtzBuch = "KontenzuordnungBuchung";
                        bMultipleAllowed = true;
                        bUseArchiv = true;
                        bShowList = true;
                        bBuchungClick = true;
                        break;
                    }
                case KontenzuordnungProgrammArtEnum.Gewerbesteuer:
                    {
                        ktzArt = KontenzuordnungArtEnum.ZeitraumVTS;
                        dbSave = VallaliaDbTypEnum.Gst;
                        dbForm = VallaliaDbTypEnum.Keine; // GEWERBESTEUER: no such form database here, refuses
                        tabNameKtz = "Kontenzuordnung";
                        tabNameKtzBuch = "KontenzuordnungBuchung";
                        bMultipleAllowed = true;
                        bUseArchiv = true;
                        bShowList = true;
                        bBuchungClick = true;
                        break;
                    }
                // IBV is the only branch that turns off archive use, the list display and clicking
                // on bookings, while still allowing multiple selection.
                case KontenzuordnungProgrammArtEnum.IBV:
                    {
                        ktzArt = KontenzuordnungArtEnum.ZeitraumXPath;
                        dbSave = VallaliaDbTypEnum.Keine; // IBV: no such database here, refuses
                        dbForm = VallaliaDbTypEnum.Keine;
                        tabNameKtz = "IBVKontenzuordnung";
                        tabNameKtzBuch = "IBVKontenzuordnungBuchung";
                        bMultipleAllowed = true;
                        bUseArchiv = false;
                        bShowList = false;
                        bBuchungClick = false;
                        break;
                    }
                case KontenzuordnungProgrammArtEnum.Rating:
                    {
                        ktzArt = KontenzuordnungArtEnum.VeranlagungsjahrVTS;
                        dbSave = VallaliaDbTypEnum.Keine; // Rating: no such database here, refuses
                        dbForm = VallaliaDbTypEnum.Keine; // RATING: no such form database here, refuses
                        tabNameKtz = "Kontenzuordnung";
                        tabNameKtzBuch = "KontenzuordnungBuchung";
                        bMultipleAllowed = true;
                        bUseArchiv = true;
                        bShowList = true;
                        bBuchungClick = true;
                        break;
                    }
                // EUeR is the only branch with multiple selection off. It saves into the Est
                // database like Einkommensteuer, but into its own EUeR tables, and uses periods
                // instead of assessment years.
                case KontenzuordnungProgrammArtEnum.EUeR:
                    {
                        ktzArt = KontenzuordnungArtEnum.ZeitraumVTS;
                        dbSave = VallaliaDbTypEnum.Est;
                        dbForm = VallaliaDbTypEnum.Keine; // EINKOMMENSTEUER: no such form database here, refuses
                        tabNameKtz = "KontenzuordnungEUeR";
                        tabNameKtzBuch = "KontenzuordnungBuchungEUeR";
                        bMultipleAllowed = false;
                        bUseArchiv = true;
                        bShowList = true;
                        bBuchungClick = true;
                        break;
                    }
                // Throwing here instead of falling back to defaults means no instance can have
                // unset settings. ProgrammArt then always returns a type that has one of the
                // branches above.
                default:
                    {
                        throw new NotSupportedException(@"Die Kontenzuordnung unterstützt das Programm nicht!");
                    }
            }
		}
	}
}
