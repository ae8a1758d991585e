/*
 * Models a work item on top of NotizBase, and owns its child collections: persons, attachments,
 * assigned clerks, comments, reminders and time entries. The constructor wraps its defaults in
 * BeginInitialize/EndInitialize, which mutes list-change events on all six collections and then
 * re-enables them and clears every change flag, so loaded or default data is not counted as
 * pending. Several properties reinterpret base fields: MonatJahr is a packed year-month, and
 * Id1/Id2 carry origin-specific keys whose meaning depends on Herkunft. The current user's own
 * reminder and own clerk record drive Wiedervorlage and Prioritaet. HasPendingChanges and
 * GetPendingChanges summarize unsaved changes across the object and its collections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Kanzlei.BicConnector;
using Vallalia.Kommunikation;
using Vallalia.Kanzlei.ProzessDaten;
using Vallalia.Kanzlei.Pro;
using Vallalia.Kanzlei.WebPortal;
using Vallalia.Kanzlei.Postbuch;
using DrariRia;
using Vallalia.Rechte;
using Vallalia.Stamm.Kanzlei;
using Vallalia.Stamm;
using Vallalia.Workflow;
using Postbuecher = global::Vallalia.Kanzlei.Postbuch.Postbuecher;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Stellt einen Arbeitsvorgang dar.
	/// </summary>
	[Serializable]
	public class Notiz : NotizBase
	{
		// Fields

		private readonly UnknownPersonCollection personen;
		private readonly NotizAnhangCollection attachments;
		private readonly VorgangSachbearbeiterCollection sachbearbeiter;
		/// <summary>
		/// Not readonly and null until assigned from outside; the ErstelltVon setter uses it to
		/// resolve ErstelltVonSb.
		/// </summary>
		private DrariRia.SachbearbeiterCollection alleSachbearbeiter;
		private readonly NotizKommentarCollection kommentare;
		private readonly NotizErinnerungCollection erinnerungen;
		private readonly LeaErfassungCollection leaErfassungen;
		/// <summary>
		/// Reminder of the current user; while set, its PropertyChanged is forwarded as a
		/// Wiedervorlage notification.
		/// </summary>
		private NotizErinnerungBase ownErinnerung;
		/// <summary>
		/// Clerk record of the current user; Prioritaet reads and writes through it.
		/// </summary>
		private VorgangSachbearbeiter ownSbDaten;
		private NotizReadState isRead;

		private Sachbearbeiter erstelltVonSb;
		/// <summary>
		/// Cache for ErstelltVonName; it is not serialized, is reset whenever ErstelltVonSb is
		/// assigned, and is rebuilt lazily.
		/// </summary>
		[NonSerialized]
		private string erstelltVonName;

		/// <summary>
		/// Null means the origin display has not been computed; UpdateHerkunft fills this field and
		/// herkunftLinkable together.
		/// </summary>
		[NonSerialized]
		private string herkunftText;
		[NonSerialized]
		private bool herkunftLinkable;

		public Notiz()
		{
			this.personen = new UnknownPersonCollection();
			this.attachments = new NotizAnhangCollection(this);
			this.sachbearbeiter = new VorgangSachbearbeiterCollection(this);
			this.kommentare = new NotizKommentarCollection();
			this.erinnerungen = new NotizErinnerungCollection(this);
			this.leaErfassungen = new LeaErfassungCollection();

			// Setting the default status inside the initialize bracket matters, because
			// EndInitialize clears the change flags and the default Offen then does not show up as
			// a pending change.
			this.BeginInitialize();
			this.Status = NotizStatus.Offen;
			this.EndInitialize();
		}

		[DefaultValue(NotizStatus.Offen)]
		[Description("Bearbeitungstatus des Vorgangs")]
		public override NotizStatus Status
		{
			get
			{
				return base.Status;
			}
			set
			{
				base.Status = value;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int MonatJahr
		{
			get
			{
				return base.MonatJahr;
			}
			set
			{
				// Zeitraum is derived from this value, so a notification for it is raised only
				// when the packed value actually changes.
				if (value != base.MonatJahr)
				{
					base.MonatJahr = value;
					OnPropertyChanged(nameof(Zeitraum));
				}
			}
		}

		public MonatJahr Zeitraum
		{
			get
			{
				return Vallalia.Stamm.Kanzlei.MonatJahr.FromJahrMonat(this.MonatJahr);
			}
			set
			{
				// Routing through MonatJahr keeps the Zeitraum change notification in one place.
				this.MonatJahr = value.ToJahrMonat();
			}
		}

		public string FachbereichBezeichnung
		{
			get
			{
				if (this.Fachbereich == null)
				{
					return null;
				}

				return this.Fachbereich.Bezeichnung;
			}
		}

		public UnknownPersonCollection Personen
		{
			get
			{
				return this.personen;
			}
		}

		public NotizAnhangCollection Attachments
		{
			get
			{
				return this.attachments;
			}
		}

		public bool AttachmentsLoaded { get; set; }

		public NotizKommentarCollection Kommentare
		{
			get
			{
				return this.kommentare;
			}
		}

		public bool KommentareLoaded { get; set; }

		public bool SachbearbeiterLoaded { get; protected internal set; }

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public VorgangSachbearbeiterCollection Sachbearbeiter
		{
			get
			{
				return this.sachbearbeiter;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public SachbearbeiterCollection AlleSachbearbeiter
		{
			get
			{
				return this.alleSachbearbeiter;
			}
			protected internal set
			{
				this.alleSachbearbeiter = value;
			}
		}

		public Sachbearbeiter Zustaendiger
		{
			get
			{
				return (Sachbearbeiter)base.ZustSB;
			}
			set
			{
				base.ZustSB = value;

				// A newly assigned responsible clerk is also added to the participating clerks if
				// no entry with that Id exists; assigning null clears ZustSB but removes no one
				// from the list.
				if (value != null && !this.sachbearbeiter.Contains(value.Id))
				{
					this.sachbearbeiter.Add(value, false);
				}
			}
		}

		[DisplayName("Zuständiger")]
		[Description("Name des zuständigen Sachbearbeiters")]
		public string ZustaendigerName
		{
			get
			{
				if (base.ZustSB == null)
				{
					return null;
				}

				return this.Zustaendiger.NameVorname;
			}
		}

		/// <summary>
		/// Hidden and obsolete with error=true, so callers must compile against Zustaendiger; the
		/// base implementation is still reached through base.ZustSB.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[Obsolete("Eingenschaft Zustdaendiger verwenden.", true)]
		public override SbBase ZustSB
		{
			get
			{
				return base.ZustSB;
			}
			set
			{
				base.ZustSB = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override bool Changed
		{
			get
			{
				return base.Changed;
			}
			set
			{
				base.Changed = value;
			}
		}

		[Browsable(false)]
		public bool HasPendingChanges
		{
			get
			{
				// The task list counts only when AufgabeLoaded is set, so a list that was never
				// loaded never makes the work item dirty.
				return this.Changed || this.personen.Changed ||
					this.Sachbearbeiter.ContainsChangedItems ||
					this.attachments.Changed || this.kommentare.HasPendingChanges ||
					this.Erinnerungen.HasPendingChanges ||
					(this.AufgabeLoaded && this.Aufgabenliste.HasPendingChanges);
			}
		}

		/// <summary>
		/// Returns German labels for each changed area in a fixed order, with attachment entries
		/// last; an empty array means nothing is pending.
		/// </summary>
		public string[] GetPendingChanges()
		{
			var result = new List<string>();

			if (this.Changed)
			{
				result.Add("Vorgangdaten");
			}

			if (this.personen.Changed)
			{
				result.Add("beteiligte Personen");
			}

			if (this.Sachbearbeiter.ContainsChangedItems)
			{
				result.Add("beteiligte Sachbearbeiter");
			}

			if (this.Kommentare.HasPendingChanges)
			{
				result.Add("Kommentar(e) hinzufügen");
			}

			if (this.Erinnerungen.HasPendingChanges)
			{
				result.Add("Wiedervorlage");
			}

			if (this.AufgabeLoaded && this.Aufgabenliste.HasPendingChanges)
			{
				result.Add("Aufgabenstatus");
			}

			// The five buckets are pre-sized to the attachment count, because each attachment
			// lands in at most one of them.
			var addList = new List<NotizAnhang>(this.attachments.Count);
			var deleteList = new List<NotizAnhang>(this.attachments.Count);
			var renameList = new List<NotizAnhang>(this.attachments.Count);
			var undeletedList = new List<NotizAnhang>(this.attachments.Count);
			var updateSendDateList = new List<NotizAnhang>(this.attachments.Count);

			foreach (var att in this.attachments)
			{
				// Classification per attachment: not yet stored means add; stored and Changed
				// means delete, send-info update or restore; stored and unchanged but with a
				// changed document means rename. Attachments that match none of these are not
				// listed.
				if (!att.InDatabase)
				{
					addList.Add(att);
				}
				else if (att.Changed)
				{
					if (att.Geloescht)
					{
						deleteList.Add(att);
					}
					else if (att.VersandAm > DateTime.MinValue)
					{
						updateSendDateList.Add(att);
					}
					else
					{
						undeletedList.Add(att);
					}
				}
				else if (att.DokumentChanged)
				{
					renameList.Add(att);
				}
			}

			if (addList.Count > 0)
			{
				// Each bucket collapses to a single count line above five entries: 6 new files
				// give "6 Dokumente hinzufügen", while 5 give five lines of the form "<name>
				// hinzufügen".
				if (addList.Count > 5)
				{
					result.Add(addList.Count + " Dokumente hinzufügen");
				}
				else
				{
					foreach (var att in addList)
					{
						result.Add(att.FileName + " hinzufügen");
					}
				}
			}

			if (deleteList.Count > 0)
			{
				if (deleteList.Count > 5)
				{
					result.Add(deleteList.Count + " Dokumente entfernen");
				}
				else
				{
					foreach (var att in deleteList)
					{
						result.Add(att.FileName + " entfernen");
					}
				}
			}

			if (renameList.Count > 0)
			{
				if (renameList.Count > 5)
				{
					result.Add(renameList.Count + " Dokumente umbenennen");
				}
				else
				{
					foreach (var att in renameList)
					{
						result.Add(att.FileName + " umbenennen");
					}
				}
			}

			if (undeletedList.Count > 0)
			{
				if (undeletedList.Count > 5)
				{
					result.Add(undeletedList.Count + " Dokumente wiederherstellen");
				}
				else
				{
					foreach (var att in undeletedList)
					{
						result.Add(att.FileName + " wiederherstellen");
					}
				}
			}

			if (updateSendDateList.Count > 0)
			{
				if (updateSendDateList.Count > 5)
				{
					result.Add(updateSendDateList.Count + " Versandinformationen speichern");
				}
				else
				{
					foreach (var att in updateSendDateList)
					{
						result.Add("Versandinformation von " + att.FileName + " speichern");
					}
				}
			}

			return result.ToArray();
		}

		[DefaultValue(NotizReadState.Unknown)]
		public NotizReadState IsRead
		{
			get
			{
				return this.isRead;
			}
			set
			{
				if (this.isRead != value)
				{
					this.isRead = value;
					OnPropertyChanged(nameof(IsRead));
				}
			}
		}

		public void SetFachbereich(Fachbereiche fachbereich, bool raisePropertyChanged)
		{
			base.SetFachbereich(fachbereich, raisePropertyChanged);
		}

		[Description("Erfassungszeitpunkt des Vorgangs")]
		public override DateTime ErstelltAm
		{
			get
			{
				return base.ErstelltAm;
			}
			set
			{
				base.ErstelltAm = value;
			}
		}

		[ReadOnly(true)]
		public override string ErstelltVon
		{
			get
			{
				return base.ErstelltVon;
			}
			set
			{
				base.ErstelltVon = value;

				// When AlleSachbearbeiter is still null, ErstelltVonSb keeps its previous value,
				// so the clerk list must be assigned before ErstelltVon for the creator to be
				// resolved.
				if (this.AlleSachbearbeiter != null)
				{
					this.ErstelltVonSb = this.AlleSachbearbeiter.FindFromUserId(value);
				}
			}
		}

		public Sachbearbeiter ErstelltVonSb
		{
			get
			{
				return this.erstelltVonSb;
			}
			protected internal set
			{
				// Clears the cached name so that ErstelltVonName is rebuilt from the new clerk.
				this.erstelltVonSb = value;
				this.erstelltVonName = null;
			}
		}

		public virtual string ErstelltVonName
		{
			get
			{
				// Computed once and cached: an unsaved item (Id <= 0) yields "Ihnen", a saved item
				// without a resolved clerk yields "unbekannt", and otherwise the clerk's full
				// name. The cache is kept until ErstelltVonSb is set again.
				if (this.erstelltVonName == null)
				{
					if (this.Id > 0)
					{
						if (ErstelltVonSb == null)
						{
							this.erstelltVonName = "unbekannt";
						}
						else
						{
							this.erstelltVonName = this.ErstelltVonSb.Person.GetFullName();
						}
					}
					else
					{
						this.erstelltVonName = "Ihnen";
					}
				}

				return this.erstelltVonName;
			}
		}

		public virtual NotizErinnerungCollection Erinnerungen
		{
			get
			{
				return this.erinnerungen;
			}
		}

		public NotizErinnerungBase OwnErinnerung
		{
			get
			{
				return this.ownErinnerung;
			}
			// Moves the PropertyChanged subscription from the old reminder to the new one, so that
			// only the current reminder raises Wiedervorlage notifications.
			internal set
			{
				if (this.ownErinnerung != null)
				{
					this.ownErinnerung.PropertyChanged -= OnOwnErinnerungChanged;
				}

				this.ownErinnerung = value;

				if (this.ownErinnerung != null)
				{
					this.ownErinnerung.PropertyChanged += OnOwnErinnerungChanged;
				}
			}
		}

		/// <summary>
		/// A reminder is created only when none exists and the date is real (&gt; MinValue). With a
		/// date, the reminder is updated and undeleted if it differs or was deleted. With MinValue,
		/// it is marked deleted only if it had a date. Example: no reminder plus MinValue returns
		/// without raising anything.
		/// </summary>
		public void SetOwnErinnerung(Sachbearbeiter ownSb, DateTime erinnernAm)
		{
			if (ownSb == null)
			{
				throw new ArgumentNullException(nameof(ownSb));
			}

			var changed = false;

			if (this.ownErinnerung == null && erinnernAm > DateTime.MinValue)
			{
				this.OwnErinnerung = this.Erinnerungen.GetSbErinnerung(ownSb, true);
				changed = true;
			}

			if (this.ownErinnerung == null)
			{
				return;
			}

			if (erinnernAm > DateTime.MinValue)
			{
				if (this.ownErinnerung.ErinnernAm != erinnernAm || this.ownErinnerung.Geloescht)
				{
					this.ownErinnerung.ErinnernAm = erinnernAm;
					this.ownErinnerung.Geloescht = false;
					changed = true;
				}
			}
			else if (this.ownErinnerung.ErinnernAm > DateTime.MinValue)
			{
				this.ownErinnerung.Geloescht = true;
				changed = true;
			}

			if (changed)
			{
				// An empty property name is the common binding convention for "all properties
				// changed".
				OnPropertyChanged(String.Empty);
			}
		}

		private void OnOwnErinnerungChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(nameof(this.Wiedervorlage));
		}

		public DateTime Wiedervorlage
		{
			// Yields MinValue when there is no own reminder or when it is marked deleted.
			get
			{
				NotizErinnerungBase err = this.OwnErinnerung;
				if (err == null || err.Geloescht)
				{
					return DateTime.MinValue;
				}

				return err.ErinnernAm;
			}
			set
			{
				// Unlike SetOwnErinnerung, this setter never creates a reminder; without one, the
				// assignment is ignored. A real date raises a change even when it equals the
				// stored one.
				if (this.ownErinnerung == null)
				{
					return;
				}

				var changed = false;

				if (value > DateTime.MinValue)
				{
					this.ownErinnerung.ErinnernAm = value;
					this.ownErinnerung.Geloescht = false;
					changed = true;
				}
				else if (this.ownErinnerung.ErinnernAm > DateTime.MinValue)
				{
					this.ownErinnerung.Geloescht = true;
					changed = true;
				}

				if (changed)
				{
					OnPropertyChanged(String.Empty);
				}
			}
		}

		[Description("Die Priorität dieses Vorgangs für Sie")]
		public override VorgangPrioritaet Prioritaet
		{
			get
			{
				// Without an own clerk record, the priority reads as Mittel and assignments are
				// ignored.
				if (this.ownSbDaten == null)
				{
					return VorgangPrioritaet.Mittel;
				}

				return this.ownSbDaten.Prioritaet;
			}
			set
			{
				if (this.ownSbDaten == null)
				{
					return;
				}

				if (this.ownSbDaten.Prioritaet != value)
				{
					this.ownSbDaten.Prioritaet = value;

					// Changing the priority revives a deleted own record, and ResetBindings makes
					// bound views re-read the clerk list.
					if (this.ownSbDaten.Geloescht)
					{
						this.ownSbDaten.Geloescht = false;
						this.sachbearbeiter.ResetBindings();
					}

					OnPropertyChanged(nameof(Prioritaet));
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		public VorgangSachbearbeiter OwnSbDaten
		{
			get
			{
				return this.ownSbDaten;
			}
			set
			{
				// Null is ignored and keeps the previous record; a record whose SachbearbeiterId
				// is not yet listed is added to Sachbearbeiter.
				if (value != null)
				{
					this.ownSbDaten = value;

					if (!this.Sachbearbeiter.Contains(value.SachbearbeiterId))
					{
						this.sachbearbeiter.Add(value);
					}

					OnPropertyChanged(nameof(Prioritaet));
				}
			}
		}

		public DateTime DisplayDate
		{
			get
			{
				// Shows the active reminder date when there is one, otherwise the creation time.
				DateTime wv = Wiedervorlage;
				if (wv > DateTime.MinValue)
				{
					return wv;
				}

				return ErstelltAm;
			}
		}

		[Description("Betreff des Vorgangs")]
		public override string Betreff
		{
			get
			{
				return base.Betreff;
			}
			set
			{
				// Longer subjects are cut to their first 255 characters; a 300-character value
				// keeps characters 0 to 254.
				if (value != null && value.Length > 255)
				{
					base.Betreff = value.Substring(0, 255);
				}
				else
				{
					base.Betreff = value;
				}
			}
		}

		[Description("Die ursprüngliche Herkunft dieses Vorgangs")]
		public override NotizHerkunft Herkunft
		{
			get
			{
				return base.Herkunft;
			}
			set
			{
				// A new origin invalidates the cached origin text and link flag.
				base.Herkunft = value;
				this.ResetHerkunft();
			}
		}

		[Browsable(false)]
		public Postbuecher Postbuch
		{
			get
			{
				// Id2 holds the post book only for Posteingang and a packed year-month only for
				// Auftrag; both setters do nothing for other origins, so Herkunft must be set
				// first.
				if (Herkunft == NotizHerkunft.Posteingang)
				{
					return (Postbuecher)base.Id2;
				}

				return Postbuecher.Undefined;
			}
			set
			{
				if (Herkunft == NotizHerkunft.Posteingang)
				{
					this.Id2 = (int)value;
				}
			}
		}

		[Browsable(false)]
		public MonatJahr AuftragVZR
		{
			get
			{
				if (this.Herkunft == NotizHerkunft.Auftrag)
				{
					return Vallalia.Stamm.Kanzlei.MonatJahr.FromJahrMonat(this.Id2);
				}

				return Vallalia.Stamm.Kanzlei.MonatJahr.Empty;
			}
			set
			{
				if (this.Herkunft == NotizHerkunft.Auftrag)
				{
					this.Id2 = value.ToJahrMonat();
				}
			}
		}

		[Browsable(false)]
		public int AuftragBereichNr
		{
			get
			{
				if (this.Herkunft == NotizHerkunft.Auftrag)
				{
					// For Auftrag, Id1 holds the area number; other origins give 0 here.
					return this.Id1;
				}

				return 0;
			}
		}

		public string HerkunftText
		{
			get
			{
				// Both origin getters use the null text as the recompute trigger; every branch of
				// UpdateHerkunft assigns a non-null text.
				if (this.herkunftText == null)
				{
					this.UpdateHerkunft();
				}

				return this.herkunftText;
			}
		}

		public bool HerkunftLinkable
		{
			get
			{
				if (this.herkunftText == null)
				{
					this.UpdateHerkunft();
				}

				return this.herkunftLinkable;
			}
		}

		public LeaErfassungCollection LeaErfassungen
		{
			get
			{
				return this.leaErfassungen;
			}
		}

		public bool LeaErfassungenLoaded { get; set; }

		[TypeConverter(typeof(Vallalia.ComponentModel.StundenConverter))]
		public TimeSpan LeaZeit
		{
			get
			{
				return this.leaErfassungen.TotalTime;
			}
		}

		/// <summary>
		/// Syncs the address-based persons with the given set: it removes persons whose address is
		/// not in it (persons without an address stay) and adds the missing ones. Events are muted
		/// during the sync and a single ResetBindings follows it.
		/// </summary>
		public void UpdateAdressen(ICollection<Vallalia.Stamm.BereichAdresse> collection)
		{
			if (collection == null)
			{
				throw new ArgumentNullException(nameof(collection));
			}

			this.Personen.RaiseListChangedEvents = false;

			this.Personen.RemoveAll(delegate (UnknownPerson person)
			{
				return person.Adresse != null && !collection.Contains(person.Adresse);
			});

			foreach (var adr in collection)
			{
				if (!this.Personen.Contains(adr))
				{
					this.AddAdresse(adr);
				}
			}

			this.Personen.RaiseListChangedEvents = true;
			this.Personen.ResetBindings();
		}

		public VorgangAufgabenListe Aufgabenliste
		{
			get
			{
				return (VorgangAufgabenListe)base.Aufgabe;
			}
			set
			{
				base.Aufgabe = value;
				// AufgabeLoaded follows nullity, which decides whether HasPendingChanges and
				// GetPendingChanges consult the list.
				base.AufgabeLoaded = value != null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		[Obsolete("Eigenschaft Aufgabenliste verwenden.", true)]
		public override ProzAufgabenList Aufgabe
		{
			get
			{
				return base.Aufgabe;
			}
			set
			{
				// Rejects other list types so that the cast in Aufgabenliste cannot fail for
				// values set here.
				if (value != null && !typeof(VorgangAufgabenListe).IsInstanceOfType(value))
				{
					throw new ArgumentException("Die Aufgabe muss vom Typ " + typeof(VorgangAufgabenListe).Name + " sein.");
				}

				base.Aufgabe = value;
				base.AufgabeLoaded = value != null;
			}
		}

		#region Legacy Methods

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Description("Name der Standardperson des Vorgangs")]
		public string FirstPersonName
		{
			get
			{
				// Returns the name of the first standard person; otherwise the first non-empty
				// name; otherwise an empty string.
				var comp = String.Empty;

				foreach (var person in this.Personen)
				{
					if (person.IsStandard)
					{
						return person.Name;
					}
					else if (comp == String.Empty && !String.IsNullOrEmpty(person.Name))
					{
						comp = person.Name;
					}
				}

				return comp;
			}
		}

		#endregion

		protected override void BeginInitialize()
		{
			base.BeginInitialize();

			this.personen.RaiseListChangedEvents = false;
			this.attachments.RaiseListChangedEvents = false;
			this.kommentare.RaiseListChangedEvents = false;
			this.erinnerungen.RaiseListChangedEvents = false;
			this.leaErfassungen.RaiseListChangedEvents = false;
			this.sachbearbeiter.RaiseListChangedEvents = false;
		}

		protected override void EndInitialize()
		{
			this.personen.RaiseListChangedEvents = true;
			this.attachments.RaiseListChangedEvents = true;
			this.kommentare.RaiseListChangedEvents = true;
			this.erinnerungen.RaiseListChangedEvents = true;
			this.leaErfassungen.RaiseListChangedEvents = true;
			this.sachbearbeiter.RaiseListChangedEvents = true;

			// Change flags are cleared after events are re-enabled and before the base finishes,
			// so that freshly initialized data is not reported as pending.
			this.ClearPendingChanges();

			base.EndInitialize();
		}

		/// <summary>
		/// Resets all change tracking that HasPendingChanges consults; time entries are tracked by
		/// neither method.
		/// </summary>
		protected internal void ClearPendingChanges()
		{
			this.Changed = false;
			this.personen.Changed = false;
			this.sachbearbeiter.ClearPendingChanges();
			this.attachments.Changed = false;
			this.kommentare.ClearPendingChanges();
			this.erinnerungen.Changed = false;

			if (this.Aufgabenliste != null)
			{
				this.Aufgabenliste.ClearPendingChanges();
			}
		}

		internal UnknownPerson AddPerson(NotizPerson person)
		{
			return this.personen.Add(person);
		}

		public UnknownPerson AddAdresse(Vallalia.Stamm.BereichAdresse adresse)
		{
			if (adresse == null)
			{
				throw new ArgumentNullException(nameof(adresse));
			}

			// Returns null for an address that is already present, so callers must handle a null
			// result.
			if (this.Personen.Contains(adresse))
			{
				return null;
			}

			// The entry stores only the area number and address code; the address object itself
			// goes to the collection's Add.
			var person = new NotizAdresse
			{
				Notiz = this,
				BereichNr = adresse.BereichNr,
				Adresscode = adresse.Adresscode
			};

			return this.Personen.Add(adresse, person);
		}

		public UnknownPerson AddPerson(DrariRia.Person person)
		{
			if (person == null)
			{
				throw new ArgumentNullException(nameof(person));
			}

			if (this.Personen.Contains(person))
			{
				return null;
			}

			var np = new NotizPerson { Notiz = this, Person = person };
			return this.Personen.Add(np);
		}

		private void ResetHerkunft()
		{
			// Clearing the text makes the next read of either origin property call UpdateHerkunft.
			this.herkunftText = null;
			this.herkunftLinkable = false;

			OnPropertyChanged(nameof(HerkunftText));
			OnPropertyChanged(nameof(HerkunftLinkable));
		}

		private void UpdateHerkunft()
		{
			// Builds the display text and link flag per origin; most origins are linkable only
			// with a positive Id1, for example Bescheide with Id1 42 gives "Bescheid 42",
			// linkable. Auftrag needs an area number, a year-month, an address code and an order
			// code.
			switch (this.Herkunft)
			{
				case NotizHerkunft.Posteingang:
					this.herkunftText = "Postbuch " + PostbuecherConverter.GetKuerzel(this.Postbuch) + "/" + this.Id1;
					this.herkunftLinkable = this.Id1 > 0;
					break;

				case NotizHerkunft.Kalender:
					this.herkunftText = "vallalia.infosystem";
					this.herkunftLinkable = this.Id1 > 0;
					break;

				case NotizHerkunft.Telefonmodul:
					this.herkunftText = "Telefonmodul";
					this.herkunftLinkable = false;
					break;

				case NotizHerkunft.Bescheide:
					this.herkunftText = "Bescheid " + this.Id1;
					this.herkunftLinkable = this.Id1 > 0;
					break;

				case NotizHerkunft.Auftrag:
					this.herkunftText = "Mandantenauftrag " + this.Auftragscode + "/" + this.AuftragVZR;
					this.herkunftLinkable = this.AuftragBereichNr > 0 && !this.AuftragVZR.IsEmpty &&
						!String.IsNullOrEmpty(this.Adresscode) && !String.IsNullOrEmpty(this.Auftragscode);
					break;

				case NotizHerkunft.Ticket:
					this.herkunftText = "Ticket #" + this.Id1;
					this.herkunftLinkable = this.Id1 > 0;
					break;

				case NotizHerkunft.Manuell:
					this.herkunftText = "manuell";
					this.herkunftLinkable = false;
					break;

				default:
					this.herkunftText = "unbekannt";
					this.herkunftLinkable = false;
					break;
			}
		}
	}
}
