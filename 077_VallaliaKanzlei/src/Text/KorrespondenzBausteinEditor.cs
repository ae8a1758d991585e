/*
 * Manages an editing session over correspondence text blocks: those held in a Fachbereich's two
 * template group trees (Korr and Ber) and those assigned to no group, plus a list of removed
 * blocks. Init loads the data once through a ManagerPool opened on the given drive. StartEdit
 * stores Clone(false) copies of the groups and of the unassigned and removed lists. EndEdit keeps
 * the current state and drops those copies, while CancelEdit puts the copies back into the live
 * lists. Changed, AllBausteine and ChangedBausteine are recomputed on each read by walking the
 * groups returned by GetFlatVorlagenGruppen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Kanzlei.Text
{
	/// <summary>
	/// Verwaltet die Bearbeitung von Korrespondenzbausteinen, die in Fachbereichsvorlagen zugeordnet sind, sowie
	/// von nicht zugeordneten Bausteinen.
	/// </summary>
	public sealed class KorrespondenzBausteinEditor
	{
		public enum SaveModes
		{
			/// <summary>
			/// Editieren und Speicherung übernehmen
			/// </summary>
			EditAndSave = 0,
			/// <summary>
			/// Editieren, aber Speicherung nicht übernehmen
			/// </summary>
			EditOnly = 1,
		}

		private readonly string laufwerk;
		private readonly DrariRia.Fachbereich fachbereich;
		private readonly SaveModes saveMode;

		/// <summary>
		/// Blocks outside any template group, filled by Init and handed out as the live list, so
		/// callers change it directly.
		/// </summary>
		private readonly List<Vallalia.Kanzlei.KorrBaustein> unassignedBausteine = new List<KorrBaustein>();
		/// <summary>
		/// Any entry here makes Changed return true, whatever the entry holds.
		/// </summary>
		private readonly List<Vallalia.Kanzlei.KorrBaustein> removedBausteine = new List<KorrBaustein>();

		/// <summary>
		/// These four backup lists are filled only by StartEdit, emptied by EndEdit and CancelEdit,
		/// and copied back into the live lists by CancelEdit.
		/// </summary>
		private readonly BindingListView<DrariRia.FBVorlagenGruppeKorrBaustein> backupKorrGroups = new BindingListView<FBVorlagenGruppeKorrBaustein>();
		private readonly BindingListView<DrariRia.FBVorlagenGruppeBerBaustein> backupBerGroups = new BindingListView<FBVorlagenGruppeBerBaustein>();
		private readonly List<Vallalia.Kanzlei.KorrBaustein> backupUnassigned = new List<KorrBaustein>();
		private readonly List<Vallalia.Kanzlei.KorrBaustein> backupRemoved = new List<KorrBaustein>();

		/// <summary>
		/// Set only after all loads in Init have returned and never reset, so a second Init call
		/// throws.
		/// </summary>
		private bool isInitialized = false;
		private bool inEdit = false;


		#region Konstruktion

		public KorrespondenzBausteinEditor(string laufwerk, SaveModes saveMode)
			: this(laufwerk, null, saveMode)
		{
		}

		public KorrespondenzBausteinEditor(string laufwerk, DrariRia.Fachbereich fachbereich, SaveModes saveMode)
		{
			// A null Fachbereich is accepted, as the two-argument constructor passes it, and then
			// only unassigned and removed blocks are handled.
			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			this.laufwerk = laufwerk;
			this.fachbereich = fachbereich;
			this.saveMode = saveMode;
		}

		#endregion

		#region Eigenschaften

		public string Laufwerk
		{
			get { return this.laufwerk; }
		}

		public DrariRia.Fachbereich Fachbereich
		{
			get { return this.fachbereich; }
		}

		public SaveModes SaveMode
		{
			get { return this.saveMode; }
		}


		/// <summary>
		/// Gibt <c>true</c> zurück, wenn seit der letzten Bearbeitung bzw. dem Zurücksetzen der Bearbeitung Änderungen
		/// vorgenommen wurden.
		/// </summary>
		public bool Changed
		{
			get
			{
				// Geänderte, nicht zugeordnete Bausteine prüfen...
				if (removedBausteine.Count > 0)
					return true;

				foreach (KorrBaustein b in unassignedBausteine)
				{
					// Id 0 counts as a change on its own, so a newly added block with Changed
					// false still makes the whole result true.
					if ((b.Id == 0) || (b.Changed))
						return true;
				}

				// Checks each template group, each membership entry in it and the block that entry
				// points to, returning on the first Id 0 or Changed flag found.
				if (fachbereich != null)
				{
					// Geänderte Vorlagen prüfen...
					foreach (FBVorlagenGruppeKorrBaustein fbg in DrariRia.Fachbereich.GetFlatVorlagenGruppen(fachbereich.VorlagenKorrBausteine))
					{
						if ((fbg.Id == 0) || (fbg.Changed))
							return true;
						foreach (FBKorrBaustein fbk in fbg.KorrBausteine)
						{
							if ((fbk.Id == 0) || (fbk.Changed) ||
								(fbk.Baustein.Id == 0) || (fbk.Baustein.Changed))
								return true;
						}
					}
					// Geänderte Vorlagen prüfen...
					foreach (FBVorlagenGruppeBerBaustein fbg in DrariRia.Fachbereich.GetFlatVorlagenGruppen(fachbereich.VorlagenBerBausteine))
					{
						if ((fbg.Id == 0) || (fbg.Changed))
							return true;
						// Entries in Ber groups are also read as FBKorrBaustein, so they get the
						// same four checks as Korr groups.
						foreach (FBKorrBaustein fbk in fbg.BerBausteine)
						{
							if ((fbk.Id == 0) || (fbk.Changed) ||
								(fbk.Baustein.Id == 0) || (fbk.Baustein.Changed))
								return true;
						}
					}
				}
				return false;
			}
		}


		public List<Vallalia.Kanzlei.KorrBaustein> UnassignedBausteine
		{
			get { return this.unassignedBausteine; }
		}


		public ReadOnlyCollection<Vallalia.Kanzlei.KorrBaustein> AllBausteine
		{
			get
			{
				// Builds a new list on every read: unassigned blocks first, then blocks of Korr
				// groups, then of Ber groups, with no duplicates removed.
				List<KorrBaustein> b = new List<KorrBaustein>();
				b.AddRange(unassignedBausteine);
				if (fachbereich != null)
				{
					foreach (FBVorlagenGruppeKorrBaustein g in DrariRia.Fachbereich.GetFlatVorlagenGruppen(fachbereich.VorlagenKorrBausteine))
					{
						foreach (FBKorrBaustein fb in g.KorrBausteine)
							b.Add(fb.Baustein);
					}
					foreach (FBVorlagenGruppeBerBaustein g in DrariRia.Fachbereich.GetFlatVorlagenGruppen(fachbereich.VorlagenBerBausteine))
					{
						foreach (FBKorrBaustein fb in g.BerBausteine)
							b.Add(fb.Baustein);
					}
				}
				return b.AsReadOnly();
			}
		}

		public ReadOnlyCollection<Vallalia.Kanzlei.KorrBaustein> ChangedBausteine
		{
			get
			{
				List<KorrBaustein> b = new List<KorrBaustein>();
				// Applies the same Id 0 or Changed test, but only to blocks; changed groups,
				// changed membership entries and removed blocks are not included.
				foreach (KorrBaustein kb in this.AllBausteine)
				{
					if ((kb.Id == 0) || (kb.Changed))
						b.Add(kb);
				}
				return b.AsReadOnly();
			}
		}

		public List<Vallalia.Kanzlei.KorrBaustein> RemovedBausteine
		{
			get { return this.removedBausteine; }
		}

		public bool IsInitialized
		{
			get { return isInitialized; }
		}

		public bool InEdit
		{
			get { return inEdit; }
		}


		#endregion
		#region Initialisierung

		/// <summary>
		/// Initialisierung
		/// </summary>
		public void Init()
		{
			if (isInitialized)
				throw new InvalidOperationException("Wurde bereits initialisiert.");

			// Clearing first means the loaded unassigned blocks are the only ones in the list
			// afterwards.
			unassignedBausteine.Clear();
			backupKorrGroups.Clear();
			backupBerGroups.Clear();
			backupUnassigned.Clear();
			removedBausteine.Clear();
			backupRemoved.Clear();


			// The pool is disposed when the using block ends, so the managers it hands out are
			// used only inside it.
			using (Vallalia.ManagerPool manager = new Vallalia.ManagerPool(this.laufwerk))
			{
				// A Fachbereich with Id 0 gets no template loading; its in-memory groups stay as
				// they are.
				if ((this.fachbereich != null) && (this.fachbereich.Id != 0))
				{
					// Vorlagen des Fachbereichs laden...
					FachbereichManager fbm = manager.GetManager<FachbereichManager>();
					// Each template list is loaded only if its Loaded flag is still false.
					if (!this.fachbereich.VorlagenKorrBausteineLoaded)
					{
						// Fachbereich-Vorlagengruppen des Fachbereichs laden...
						fbm.LoadVorlagenKorrBausteine(this.fachbereich);
					}
					if (!this.fachbereich.VorlagenBerBausteineLoaded)
					{
						// Fachbereich-Vorlagengruppen des Fachbereichs laden...
						fbm.LoadVorlagenBerBausteine(this.fachbereich);
					}
				}

				// Nicht zugeordnete Bausteine laden
				KorrBausteinManager kbm;
				kbm = manager.GetManager<KorrBausteinManager>();
				this.unassignedBausteine.AddRange(kbm.LoadUnassignedBausteine());
			}

			isInitialized = true;
		}

		#endregion
		#region Bearbeitung

		/// <summary>
		/// Bearbeitung beginnen
		/// </summary>
		public void StartEdit()
		{
			// Only a running edit is checked here; StartEdit does not require Init to have run.
			if (inEdit)
				throw new InvalidOperationException("Bearbeitung wurde bereits gestartet.");

			// Bearbeitungsliste initialisieren...
			backupKorrGroups.Clear();
			backupBerGroups.Clear();
			backupUnassigned.Clear();
			backupRemoved.Clear();
			if (fachbereich != null)
			{
				// Only the top-level groups are iterated here and copied with Clone(false).
				foreach (FBVorlagenGruppeKorrBaustein g in this.fachbereich.VorlagenKorrBausteine)
					backupKorrGroups.Add((FBVorlagenGruppeKorrBaustein) g.Clone(false));
				foreach (FBVorlagenGruppeBerBaustein g in this.fachbereich.VorlagenBerBausteine)
					backupBerGroups.Add((	FBVorlagenGruppeBerBaustein) g.Clone(false));
			}
			foreach (KorrBaustein kb in this.unassignedBausteine)
				backupUnassigned.Add((KorrBaustein) kb.Clone(false));
			foreach (KorrBaustein kb in this.removedBausteine)
				backupRemoved.Add((KorrBaustein) kb.Clone(false));
			inEdit = true;
		}

		/// <summary>
		/// Bearbeitung beenden und übernehmen.
		/// </summary>
		public void EndEdit()
		{
			// Discards the copies without saving anything; the live lists keep all edits, and
			// inEdit is not checked first.
			backupKorrGroups.Clear();
			backupBerGroups.Clear();
			backupUnassigned.Clear();
			backupRemoved.Clear();
			inEdit = false;
		}

		/// <summary>
		/// Bearbeitung beenden und zurücksetzen.
		/// </summary>
		public void CancelEdit()
		{
			// Fachbereich...
			if (fachbereich != null)
			{
				bool oldRaiseEvents;

				// List change events are switched off so Clear and AddRange raise no per-item
				// notifications; ResetBindings afterwards signals the whole list once, after the
				// previous setting is restored.
				oldRaiseEvents = fachbereich.VorlagenKorrBausteine.RaiseListChangedEvents;
				fachbereich.VorlagenKorrBausteine.RaiseListChangedEvents = false;
				fachbereich.VorlagenKorrBausteine.Clear();
				fachbereich.VorlagenKorrBausteine.AddRange(backupKorrGroups);
				foreach (FBVorlagenGruppe g in DrariRia.Fachbereich.GetFlatVorlagenGruppen(fachbereich.VorlagenKorrBausteine))
				{
					// The restored copies are attached to the live Fachbereich again, and their
					// Changed flag is saved and written back so that setting the owner does not
					// alter it.
					bool changed = g.Changed;
					g.Fachbereich = fachbereich;
					g.Changed = changed;
				}
				fachbereich.VorlagenKorrBausteine.RaiseListChangedEvents = oldRaiseEvents;
				fachbereich.VorlagenKorrBausteine.ResetBindings();

				oldRaiseEvents = fachbereich.VorlagenBerBausteine.RaiseListChangedEvents;
				fachbereich.VorlagenBerBausteine.RaiseListChangedEvents = false;
				fachbereich.VorlagenBerBausteine.Clear();
				fachbereich.VorlagenBerBausteine.AddRange(backupBerGroups);
				foreach (FBVorlagenGruppe g in DrariRia.Fachbereich.GetFlatVorlagenGruppen(fachbereich.VorlagenBerBausteine))
				{
					bool changed = g.Changed;
					g.Fachbereich = fachbereich;
					g.Changed = changed;
				}
				fachbereich.VorlagenBerBausteine.RaiseListChangedEvents = oldRaiseEvents;
				fachbereich.VorlagenBerBausteine.ResetBindings();
			}

			// Übrige Bausteine...
			this.unassignedBausteine.Clear();
			this.unassignedBausteine.AddRange(this.backupUnassigned);
			this.removedBausteine.Clear();
			this.removedBausteine.AddRange(this.backupRemoved);

			// Sicherung löschen...
			backupKorrGroups.Clear();
			backupBerGroups.Clear();
			backupUnassigned.Clear();
			backupRemoved.Clear();

			inEdit = false;
		}



		#endregion
	}
}
