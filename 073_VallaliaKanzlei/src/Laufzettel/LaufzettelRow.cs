using Vallalia.Data;
using Vallalia.IndexingService.Data;
using Vallalia.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Kanzlei.Laufzettel
{
	/// <summary>
	/// Zeile eines <see cref="LaufzettelTable"/>.
	/// </summary>
	[Serializable]
	public class LaufzettelRow : TableRow
	{
		#region Fields

		/// <summary>
		/// Einstellungen der Zeile. 
		/// </summary>
		private LaufzettelRowSettings settings;

		/// <summary>
		/// SB-Gruppen, die Karten sehen dürfen.
		/// </summary>
		private readonly List<LaufzettelSbGruppe> sbGruppen;

		/// <summary>
		/// Liste geändert.
		/// </summary>
		private bool changedSbGruppen;
		
		/// <summary>
		/// Original-Zeile, wenn Kopie aus Wiederholungsbereich.
		/// </summary>
		private LaufzettelRow zeileOriginal;

		#endregion

		#region LaufRow - Constructors

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="LaufzettelRow"/> Klasse.
		/// </summary>
		/// <remarks>
		/// Initialisiert eine neue <see cref="LaufzettelRow"/>, welche die Standardwerte enthält.
		/// </remarks>
		public LaufzettelRow()
		{
			// Settings goes through the property setter so the settings object gets this row as
			// its back-reference.
			this.Settings = new LaufzettelRowSettings();
			this.sbGruppen = new List<LaufzettelSbGruppe>();
		}

		#endregion

		#region LaufRow - Properties

		/// <summary>
		/// Gibt die Original-Zeile an, wenn Kopie aus Wiederholungsbereich.
		/// </summary>
		public LaufzettelRow ZeileOriginal
		{
			get { return this.zeileOriginal; }

			internal set { this.zeileOriginal = value; }
		}

		/// <summary>
		/// Gibt an, ob die Zeile dynamisch verwaltet wird.
		/// </summary>
		public bool IsDynamicRow
		{
			// Only copies made from a repeat area have an original, so that is what makes a row
			// dynamic.
			get { return this.ZeileOriginal != null; }
		}

		/// <summary>
		/// Gibt an, ob es die letzte dynamisch verwaltete Zeile ist.
		/// </summary>
		public bool LastDynamicRow
		{
			get
			{
				LaufzettelTable tbl = (LaufzettelTable)this.Tabelle;

				// This is the last copy when the table ends after it, or when the next row comes
				// from another original; Reihenfolge is taken as a zero-based index.
				return this.ZeileOriginal != null && (this.Reihenfolge + 1 == tbl.RowCount || !(tbl.Rows[this.Reihenfolge + 1].ZeileOriginal == this.ZeileOriginal));
			}
		}

		/// <summary>
		/// Gibt an, ob die Zeile ein Wiederholungsbereich (horizontal) ist.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public bool Wiederholungsbereich
		{
			get { return this.Settings.Wiederholungsbereich; }
			set { this.Settings.Wiederholungsbereich = value; }
		}

		/// <summary>
		/// Gibt an, ob die Zeile ein Statuszeile ist.
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public bool Statuszeile
		{
			get { return this.Settings.Statuszeile; }
			set { this.Settings.Statuszeile = value; }
		}

		/// <summary>
		/// Gibt an, ob die <see cref="SbGruppen"/> seit dem Anmelden geändert wurde.
		/// </summary>
		/// <remarks>
		/// Nach dem Speichern muss die Eigenschaft auf <see langword="false"/> gesetzt werden.
		/// </remarks>
		public bool ChangedSbGruppen
		{
			get { return this.changedSbGruppen; }
			set { this.changedSbGruppen = value; }
		}

		/// <summary>
		/// Gibt die Einstellungen der Zeile an, welche typisch für <see cref="LaufzettelVorlageEingangtageZeile">Eingang</see> und <see cref="LaufzettelVorlageHistoryZeile">Historie</see> sind.
		/// </summary>
		public LaufzettelRowSettings Settings
		{
			get { return this.settings; }
            internal set
            {
                this.settings = value; 
                // Linking the row and slip would set Changed, so the earlier flag is saved and
                // restored so that linking does not look like an edit.
                bool isChanged = this.settings.Changed;
                this.settings.Zeile = this;
                // Before the row belongs to a table there is no slip to link; the Tabelle setter
                // links it later.
                if (this.Tabelle != null)
                {
                    this.settings.Laufzettel = ((LaufzettelTable)(this.Tabelle)).Laufzettel;
                }
                this.settings.Changed = isChanged;
            }
		}

		/// <summary>
		/// Gibt die Tabelle an, in der sich die Zeile befindet.
		/// </summary>
		public override TableBase Tabelle
		{
			get { return base.Tabelle; }
			set
			{
				// Assumes the table is a LaufzettelTable that is not null; a null table or one of
				// another type throws.
				base.Tabelle = value;

                // Keeps the Changed flag so that moving the row into a table does not mark its
                // settings as edited.
                bool isChanged = this.settings.Changed;
                this.settings.Laufzettel = ((LaufzettelTable)(this.Tabelle)).Laufzettel;
                this.settings.Changed = isChanged;
			}
		}

		/// <summary>
		/// Gibt die Bezeichnungen aller Sachbearbeitergruppen an.
		/// </summary>
		public string SbGruppenClip
		{
			get
			{
				string ret = String.Empty;

				foreach (LaufzettelSbGruppe sbG in this.sbGruppen)
				{
					ret = Vallalia.Common.Strings.AppendText(ret, ", ") + sbG.Bezeichnung;
				}

				return ret;
			}
		}

		/// <summary>
		/// Gibt alle Sachbearbeitergruppen an.
		/// </summary>
		public ReadOnlyCollection<LaufzettelSbGruppe> SbGruppen
		{
			// A read-only view is given back so changes must go through ResetSbGruppen, which sets
			// the change flag.
			get { return this.sbGruppen.AsReadOnly(); }
		}

		#endregion

		#region LaufRow - Functions

		/// <summary>
		/// Bestimmt, ob der Sachbearbeiter in den Sachbearbeitergruppen enthalten ist.
		/// </summary>
		/// <param name="sachbearbeiter">Sachbearbeiter.</param>
		/// <returns><see langword="true"/>, wenn der Sachbearbeiter enthalten ist.</returns>
		public bool ContainsSachbearbeiter(DrariRia.Sachbearbeiter sachbearbeiter)
		{
			if (sachbearbeiter == null)
			{
				throw new ArgumentNullException("sachbearbeiter");
			}

			// Empty groups deny access, so a row with no groups contains no clerk.
			foreach (LaufzettelSbGruppe sbGruppe in this.sbGruppen)
			{
				if (sbGruppe.ContainsSachbearbeiter(sachbearbeiter))
				{
					return true;
				}
			}

			return false;
		}

        /// <summary>
        /// Setzt die Sachbearbeitergruppen.
        /// </summary>
        /// <param name="collection"><see cref="IEnumerable{T}"/> der Sachbearbeitergruppen, welche die Karte sehen dürfen.</param>
        public void ResetSbGruppen(IEnumerable<LaufzettelSbGruppe> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            // Replaces the list instead of merging. The caller's collection is copied, so changing
            // it later has no effect.
            List<LaufzettelSbGruppe> neu = new List<LaufzettelSbGruppe>(collection);
            this.sbGruppen.Clear();
            this.sbGruppen.AddRange(neu);

            // Stays true until the caller resets it after saving; the event refreshes the joined
            // group names.
            this.changedSbGruppen = true;
            this.OnPropertyChanged("SbGruppenClip");
        }

		#endregion
	}
}
