using System;
using System.Collections.Generic;
using Vallalia.ComponentModel;
using System.Windows.Forms;
using DrariRia.Design;
using Vallalia.Steuern;

namespace DrariRia
{
	/// <summary>
	/// Die Klasse bietet Zugriff auf die Personendialoge.
	/// </summary>
	public static class PersonEditor
	{
		/// <summary>
		/// Editiert eine Person ohne zusätzliche Prüfungen (PersonDokumentActivator, EditGesellschafterControl).
		/// </summary>
		public static bool Edit(IWin32Window owner, string laufwerk, ref Person person, string propertyNameSelect)
		{
			return Edit(owner, laufwerk, ref person, propertyNameSelect, null);
		}

		/// <summary>
		/// Editiert eine neue natürliche Person, ohne zu selektierende Property und zusätzliche Prüfungen (EditMandantControl).
		/// </summary>
		public static NatuerlichePerson CreateNewNatuerlichePerson(IWin32Window owner, string laufwerk)
		{
			return CreateNewNatuerlichePerson(owner, laufwerk, null, null, DateTime.MinValue);
		}

		/// <summary>
		/// Editiert eine neue juristische Person, ohne zu selektierende Property und zusätzliche Prüfungen (EditMandantControl).
		/// </summary>
		public static JuristischePerson CreateNewJuristischePerson(IWin32Window owner, string laufwerk)
		{
			return CreateNewJuristischePerson(owner, laufwerk, null, null, DateTime.MinValue);
		}

		/// <summary>
		/// Editiert eine Person.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="person">Zu editierende Person.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige der Person selektiert werden soll.</param>
		/// <param name="extraValidators">Zusaetzliche Pruefungen, die bei einem OK ausgeführt werden.</param>
		/// <returns>true, falls OK bzw. false, falls ESC.</returns>
		public static bool Edit(IWin32Window owner, string laufwerk, ref Person person, string propertyNameSelect,
			IEnumerable<IBaseObjectValidator> extraValidators)
		{
			// Passing DateTime.MinValue as the validation reference date means no explicit
			// reference date was chosen; each overload adds exactly one default and forwards to
			// the next, ending in the full overload.
			return (Edit(owner, laufwerk, ref person, propertyNameSelect, extraValidators, DateTime.MinValue));
		}

		/// <summary>
		/// Editiert eine Person.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="person">Zu editierende Person.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige der Person selektiert werden soll.</param>
		/// <param name="extraValidators">Zusaetzliche Pruefungen, die bei einem OK ausgeführt werden.</param>
		/// <param name="validatorStichtag">Stichtag für Validierung</param>
		/// <returns>true, falls OK bzw. false, falls ESC.</returns>
		public static bool Edit(IWin32Window owner, string laufwerk, ref Person person, string propertyNameSelect,
			IEnumerable<IBaseObjectValidator> extraValidators, DateTime validatorStichtag)
		{
			// A null tab-text dictionary keeps the default tab page captions of the person form.
			return (Edit(owner, laufwerk, ref person, propertyNameSelect, extraValidators, validatorStichtag, null));
		}

		/// <summary>
		/// Editiert eine Person.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="person">Zu editierende Person.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige der Person selektiert werden soll.</param>
		/// <param name="extraValidators">Zusaetzliche Pruefungen, die bei einem OK ausgeführt werden.</param>
		/// <param name="validatorStichtag">Stichtag für Validierung</param>
		/// <param name="tabTexte">Texte, die die Tabpages im Personenstamm ersetzt. Schlüssel: Name der Page (z.B. Anschriften), Wert: der Text</param>
		/// <returns>true, falls OK bzw. false, falls ESC.</returns>
		public static bool Edit(IWin32Window owner, string laufwerk, ref Person person, string propertyNameSelect,
			IEnumerable<IBaseObjectValidator> extraValidators, DateTime validatorStichtag, IDictionary<string, string> tabTexte)
		{
			// Familienstand is not pre-set to "ledig" unless the caller asks for it explicitly.
			return (Edit(owner, laufwerk, ref person, propertyNameSelect, extraValidators, validatorStichtag, tabTexte, false));
		}

		/// <summary>
		/// Editiert eine Person.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="person">Zu editierende Person.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige der Person selektiert werden soll.</param>
		/// <param name="extraValidators">Zusaetzliche Pruefungen, die bei einem OK ausgeführt werden.</param>
		/// <param name="validatorStichtag">Stichtag für Validierung</param>
		/// <param name="tabTexte">Texte, die die Tabpages im Personenstamm ersetzt. Schlüssel: Name der Page (z.B. Anschriften), Wert: der Text</param>
		/// <param name="useLedigAsDefaultFamilienstand">Flag 'true', wenn bei Neuangabe einer Eigenschaft der Familienstand 'ledig' vorbelegt werden soll</param>
		/// <returns>true, falls OK bzw. false, falls ESC.</returns>
		public static bool Edit(IWin32Window owner, string laufwerk, ref Person person, string propertyNameSelect,
			IEnumerable<IBaseObjectValidator> extraValidators, DateTime validatorStichtag, IDictionary<string, string> tabTexte,
			bool useLedigAsDefaultFamilienstand)
		{
			// The central drive is checked before the person so that a missing drive is reported
			// even when the person is also null.
			if (String.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
			if (person == null)
				throw new ArgumentNullException("person", "Keine Person zum bearbeiten angegeben.");

			// The form is built from the person's Id, not from the passed object, so the dialog
			// edits its own loaded copy. The caller's object is replaced only after OK.
			using (PersonForm dlg = new PersonForm(laufwerk, (person.Id), propertyNameSelect, extraValidators, string.Empty,
				false, validatorStichtag, tabTexte, useLedigAsDefaultFamilienstand))
			{
				// This must run before ShowDialog so the duplicate check sees the person's current
				// property ids from the moment the form opens.
				SetCheckPersonendaten(dlg, person);

				if (dlg.ShowDialog(owner) == DialogResult.OK)
				{
					// On OK the ref parameter is replaced by the dialog's instance, which may be a
					// different object from the one passed in. On cancel the caller keeps the
					// original reference untouched.
					person = dlg.Person;
					return (true);
				}
			}
			return (false);
		}

		/// <summary>
		/// Editiert eine neue natürliche Person.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige der Person selektiert werden soll.</param>
		/// <param name="extraValidators">Zusaetzliche Pruefungen, die bei einem OK ausgeführt werden.</param>
		/// <param name="validatorStichtag">Stichtag für Validierung</param>
		/// <returns>Neue Natürliche Person; null, falls kein OK.</returns>
		public static NatuerlichePerson CreateNewNatuerlichePerson(IWin32Window owner, string laufwerk, string propertyNameSelect,
			IEnumerable<IBaseObjectValidator> extraValidators, DateTime validatorStichtag)
		{
			if (String.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.");

			// A fresh unsaved NatuerlichePerson is passed as an object because it has no Id the
			// form could load. The passed validatorStichtag is used as the reference date.
			Person person = new NatuerlichePerson();

			// No SetCheckPersonendaten call is made for a new person, since it has no property ids
			// to compare against yet.
			using (PersonForm dlg = new PersonForm(laufwerk, person, propertyNameSelect, extraValidators, string.Empty,
				false, validatorStichtag))
			{
				if (dlg.ShowDialog(owner) == DialogResult.OK)
				{
					person = dlg.Person;
					// The cast assumes the dialog returns the same kind of person it was given. A
					// different subtype would throw InvalidCastException here.
					return ((NatuerlichePerson)person);
				}
			}
			return (null);
		}

		/// <summary>
		/// Editiert eine neue juristische Person.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige der Person selektiert werden soll.</param>
		/// <param name="extraValidators">Zusaetzliche Pruefungen, die bei einem OK ausgeführt werden.</param>
		/// <param name="validatorStichtag">Stichtag für Validierung</param>
		/// <returns>Neue Juristische Person; null, falls kein OK.</returns>
		public static JuristischePerson CreateNewJuristischePerson(IWin32Window owner, string laufwerk, string propertyNameSelect,
			IEnumerable<IBaseObjectValidator> extraValidators, DateTime validatorStichtag)
		{
			if (String.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.");

			// The handling matches CreateNewNatuerlichePerson, except that the new person is a
			// JuristischePerson.
			Person person = new JuristischePerson();

			using (PersonForm dlg = new PersonForm(laufwerk, person, propertyNameSelect, extraValidators, string.Empty,
				false, validatorStichtag))
			{
				if (dlg.ShowDialog(owner) == DialogResult.OK)
				{
					person = dlg.Person;
					return ((JuristischePerson)person);
				}
			}
			return (null);
		}

		/// <summary>
		/// Gibt den Dialog als neue Betriebsstätte Kontakt aus
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige der Person selektiert werden soll.</param>
		/// <param name="extraValidators">Zusaetzliche Pruefungen, die bei einem OK ausgeführt werden.</param>
		/// <param name="validatorStichtag">Stichtag für Validierung</param>
		/// <returns>Neue Juristische Person; null, falls kein OK.</returns>
		public static JuristischePerson CreateBetriebsstaetteKontakt(IWin32Window owner, string laufwerk, string propertyNameSelect,
			IEnumerable<IBaseObjectValidator> extraValidators, DateTime validatorStichtag)
		{
			if (String.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.");

			Person person = new JuristischePerson();

			using (var dlg = new PersonForm(laufwerk, person, propertyNameSelect, extraValidators, string.Empty,
				false, validatorStichtag))
			{
				// The flag must be set before ShowDialog so the form opens in its Betriebsstaette
				// contact mode. Apart from this flag, the method is the same as
				// CreateNewJuristischePerson.
				dlg.IsBetriebsstaette = true;
				if (dlg.ShowDialog(owner) == DialogResult.OK)
				{
					person = dlg.Person;
					return ((JuristischePerson)person);
				}
			}
			return (null);
		}

		/// <summary>
		/// Setzt den aktuellen Zustand der Daten, zwecks Unterstützung der Funktion "Diese Daten nach ex. Personen prüfen".
		/// </summary>
		/// <param name="dlg">Der Dialog, in die die Daten gesetzt werden sollen</param>
		/// <param name="person">Die Daten, die gesetzt werden sollen.</param>
		private static void SetCheckPersonendaten(PersonForm dlg, Person person)
		{
			// For a natural person the spouse's property id is passed along, or 0 when there is no
			// spouse. A legal person always passes 0 as the second id. Any other Person subtype
			// leaves the dialog's current data unset.
			if (person is NatuerlichePerson)
			{
				var natuerlichePerson = (NatuerlichePerson)person;
				dlg.SetCurrentDaten(natuerlichePerson.Daten.EigenschaftId,
					(natuerlichePerson.Ehegatte != null) ? (natuerlichePerson.Ehegatte.Daten.EigenschaftId) : 0);
			}
			else if (person is JuristischePerson)
			{
				dlg.SetCurrentDaten(((JuristischePerson)person).Daten.EigenschaftId, 0);
			}
		}

		#region Person-Unterdialoge

		/// <summary>
		/// Editiert ein Kind einer Person.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="person">Zu editierende Person.</param>
		/// <param name="kind">Kind, welches ggf. ausgewaehlt und/oder editiert werden soll.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige der Person selektiert werden soll.</param>
		/// <param name="extraValidators">Zusaetzliche Pruefungen, die bei einem OK ausgeführt werden.</param>
		/// <param name="alternativTitle">Bei ungleich null wird dieser String im Titel des Dialogs für die Person angezeigt,
		/// anstatt der Personbeschreibung.</param>
		/// <returns>true, falls OK bzw. false, falls ESC.</returns>
		public static bool EditKind(IWin32Window owner, string laufwerk, ref Person person, ref Kind kind,
			string propertyNameSelect, IEnumerable<IBaseObjectValidator> extraValidators, string alternativTitle)
		{
			// This forwards with DateTime.MinValue as the validation reference date.
			return (EditKind(owner, laufwerk, ref person, ref kind, propertyNameSelect, extraValidators, alternativTitle, DateTime.MinValue));
		}

		/// <summary>
		/// Editiert ein Kind einer Person.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="person">Zu editierende Person.</param>
		/// <param name="kind">Kind, welches ggf. ausgewaehlt und/oder editiert werden soll.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige der Person selektiert werden soll.</param>
		/// <param name="extraValidators">Zusaetzliche Pruefungen, die bei einem OK ausgeführt werden.</param>
		/// <param name="alternativTitle">Bei ungleich null wird dieser String im Titel des Dialogs für die Person angezeigt,
		/// anstatt der Personbeschreibung.</param>
		/// <param name="validatorStichtag">Stichtag für Validierung</param>
		/// <returns>true, falls OK bzw. false, falls ESC.</returns>
		public static bool EditKind(IWin32Window owner, string laufwerk, ref Person person, ref Kind kind,
			string propertyNameSelect, IEnumerable<IBaseObjectValidator> extraValidators, string alternativTitle,
			DateTime validatorStichtag)
		{
			if (String.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
			if (person == null)
				throw new ArgumentNullException("person", "Keine Person zum bearbeiten angegeben.");

			// The tab is fixed to "Kinder", so here propertyNameSelect selects a property within
			// the child and is not used as the page name. The same pattern applies to the other
			// sub-dialogs with their own tab names.
			using (PersonForm dlg = new PersonForm(laufwerk, (person.Id), "Kinder", extraValidators, alternativTitle, false,
				validatorStichtag))
			{
				SetCheckPersonendaten(dlg, person);

				// When kind is null, the dialog opens on the children page with nothing
				// pre-selected.
				if (kind != null)
					dlg.ShowKind((kind.PersonId), propertyNameSelect);

				if (dlg.ShowDialog(owner) == DialogResult.OK)
				{
					person = dlg.Person;
					// After OK, the ref parameter takes whatever is selected when the dialog
					// closes, which may differ from the child passed in or be null.
					kind = dlg.SelectedKind;
					return (true);
				}
			}
			return (false);
		}

		/// <summary>
		/// Editiert die Bankverbindung einer Person.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="person">Zu editierende Person.</param>
		/// <param name="bankverbindung">Bankverbindung, die ggfs. selektiert werden soll.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige der Person selektiert werden soll.</param>
		/// <param name="extraValidators">Zusaetzliche Pruefungen, die bei einem OK ausgeführt werden.</param>
		/// <param name="alternativTitle">Bei ungleich null wird dieser String im Titel des Dialogs für die Person angezeigt,
		/// anstatt der Personbeschreibung.</param>
		/// <returns>true, falls OK bzw. false, falls ESC.</returns>
		public static bool EditBankverbindung(IWin32Window owner, string laufwerk, ref Person person,
			ref Bankverbindung bankverbindung, string propertyNameSelect, IEnumerable<IBaseObjectValidator> extraValidators,
			string alternativTitle)
		{
			// This forwards with DateTime.MinValue as the validation reference date.
			return (EditBankverbindung(owner, laufwerk, ref person, ref bankverbindung, propertyNameSelect, extraValidators,
				alternativTitle, DateTime.MinValue));
		}

		/// <summary>
		/// Editiert die Bankverbindung einer Person.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="person">Zu editierende Person.</param>
		/// <param name="bankverbindung">Bankverbindung, die ggfs. selektiert werden soll.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige der Person selektiert werden soll.</param>
		/// <param name="extraValidators">Zusaetzliche Pruefungen, die bei einem OK ausgeführt werden.</param>
		/// <param name="alternativTitle">Bei ungleich null wird dieser String im Titel des Dialogs für die Person angezeigt,
		/// anstatt der Personbeschreibung.</param>
		/// <param name="validatorStichtag">Stichtag für Validierung</param>
		/// <returns>true, falls OK bzw. false, falls ESC.</returns>
		public static bool EditBankverbindung(IWin32Window owner, string laufwerk, ref Person person,
			ref Bankverbindung bankverbindung, string propertyNameSelect, IEnumerable<IBaseObjectValidator> extraValidators,
			string alternativTitle, DateTime validatorStichtag)
		{
			if (String.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
			if (person == null)
				throw new ArgumentNullException("person", "Keine Person zum bearbeiten angegeben.");

			using (PersonForm dlg = new PersonForm(laufwerk, (person.Id), "Bankverbindungen", extraValidators,
				alternativTitle, false, validatorStichtag))
			{
				SetCheckPersonendaten(dlg, person);

				if (bankverbindung != null)
					dlg.ShowBankverbindung((bankverbindung.Id), propertyNameSelect);

				if (dlg.ShowDialog(owner) == DialogResult.OK)
				{
					person = dlg.Person;
					// As with children, the selection at close replaces the passed bank account
					// and may differ from it.
					bankverbindung = dlg.SelectedBankverbindung;
					return (true);
				}
			}
			return (false);
		}

		/// <summary>
		/// Editiert einen Kontakt einer Person.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="person">Zu editierende Person.</param>
		/// <param name="kontakt">Kontakt, welcher ggfs. selektiert werden soll.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige der Person selektiert werden soll.</param>
		/// <param name="extraValidators">Zusaetzliche Pruefungen, die bei einem OK ausgeführt werden.</param>
		/// <param name="alternativTitle">Bei ungleich null wird dieser String im Titel des Dialogs für die Person angezeigt,
		/// anstatt der Personbeschreibung.</param>
		/// <param name="allowKeine">Falls true, kann statt einer Auswahl oder Hinzufuegung des Kontaktes "Keine" ausgewählt
		/// werden.</param>
		/// <returns>true, falls OK bzw. false, falls ESC.</returns>
		public static bool EditKontakt(IWin32Window owner, string laufwerk, ref Person person, ref Kontakt kontakt,
			string propertyNameSelect, IEnumerable<IBaseObjectValidator> extraValidators, string alternativTitle, bool allowKeine)
		{
			// This forwards with DateTime.MinValue as the validation reference date.
			return (EditKontakt(owner, laufwerk, ref person, ref kontakt, propertyNameSelect, extraValidators, alternativTitle,
				allowKeine, DateTime.MinValue));
		}

		/// <summary>
		/// Editiert einen Kontakt einer Person.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="person">Zu editierende Person.</param>
		/// <param name="kontakt">Kontakt, welcher ggfs. selektiert werden soll.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige der Person selektiert werden soll.</param>
		/// <param name="extraValidators">Zusaetzliche Pruefungen, die bei einem OK ausgeführt werden.</param>
		/// <param name="alternativTitle">Bei ungleich null wird dieser String im Titel des Dialogs für die Person angezeigt,
		/// anstatt der Personbeschreibung.</param>
		/// <param name="allowKeine">Falls true, kann statt einer Auswahl oder Hinzufuegung des Kontaktes "Keine" ausgewählt
		/// werden.</param>
		/// <param name="validatorStichtag">Stichtag für Validierung</param>
		/// <returns>true, falls OK bzw. false, falls ESC.</returns>
		public static bool EditKontakt(IWin32Window owner, string laufwerk, ref Person person, ref Kontakt kontakt,
			string propertyNameSelect, IEnumerable<IBaseObjectValidator> extraValidators, string alternativTitle, bool allowKeine,
			DateTime validatorStichtag)
		{
			if (String.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
			if (person == null)
				throw new ArgumentNullException("person", "Keine Person zum bearbeiten angegeben.");

			using (PersonForm dlg = new PersonForm(laufwerk, (person.Id), "Kontakte", extraValidators, alternativTitle,
				allowKeine, validatorStichtag))
			{
				SetCheckPersonendaten(dlg, person);

				if (kontakt != null)
					dlg.ShowKontakt((kontakt.Id), propertyNameSelect);

				if (dlg.ShowDialog(owner) == DialogResult.OK)
				{
					person = dlg.Person;

					// Choosing "Keine" still closes with OK and returns true, but sets kontakt to
					// null. Callers must treat true together with null as an explicit choice of no
					// contact.
					if (dlg.PressedKeine)
						kontakt = null;
					else
						kontakt = dlg.SelectedKontakt;
					return (true);
				}
			}
			return (false);
		}

		/// <summary>
		/// Editiert eine Steuerpflicht einer Person.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="person">Zu editierende Person.</param>
		/// <param name="steuerpflicht">Steuerpflicht, die selektiert werden soll.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige der Person selektiert werden soll.</param>
		/// <param name="extraValidators">Zusaetzliche Pruefungen, die bei einem OK ausgeführt werden.</param>
		/// <param name="alternativTitle">Bei ungleich null wird dieser String im Titel des Dialogs für die Person angezeigt,
		/// anstatt der Personbeschreibung.</param>
		/// <returns>true, falls OK bzw. false, falls ESC.</returns>
		public static bool EditSteuerpflicht(IWin32Window owner, string laufwerk, ref Person person,
			ref Steuerpflicht steuerpflicht, string propertyNameSelect, IEnumerable<IBaseObjectValidator> extraValidators,
			string alternativTitle)
		{
			// This forwards with DateTime.MinValue as the validation reference date.
			return (EditSteuerpflicht(owner, laufwerk, ref person, ref steuerpflicht, propertyNameSelect, extraValidators,
				alternativTitle, DateTime.MinValue));
		}

		/// <summary>
		/// Editiert eine Steuerpflicht einer Person.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="person">Zu editierende Person.</param>
		/// <param name="steuerpflicht">Steuerpflicht, die selektiert werden soll.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige der Person selektiert werden soll.</param>
		/// <param name="extraValidators">Zusaetzliche Pruefungen, die bei einem OK ausgeführt werden.</param>
		/// <param name="alternativTitle">Bei ungleich null wird dieser String im Titel des Dialogs für die Person angezeigt,
		/// anstatt der Personbeschreibung.</param>
		/// <param name="validatorStichtag">Stichtag für Validierung</param>
		/// <returns>true, falls OK bzw. false, falls ESC.</returns>
		public static bool EditSteuerpflicht(IWin32Window owner, string laufwerk, ref Person person,
			ref Steuerpflicht steuerpflicht, string propertyNameSelect, IEnumerable<IBaseObjectValidator> extraValidators,
			string alternativTitle, DateTime validatorStichtag)
		{
			if (String.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
			if (person == null)
				throw new ArgumentNullException("person", "Keine Person zum bearbeiten angegeben.");

			using (PersonForm dlg = new PersonForm(laufwerk, (person.Id), "Steuerpflichten", extraValidators,
				alternativTitle, false, validatorStichtag))
			{
				SetCheckPersonendaten(dlg, person);

				if (steuerpflicht != null)
					dlg.ShowSteuerpflicht((steuerpflicht.Id), propertyNameSelect);

				if (dlg.ShowDialog(owner) == DialogResult.OK)
				{
					person = dlg.Person;
					// After OK, the selected tax liability replaces the one passed in.
					steuerpflicht = dlg.SelectedSteuerpflicht;
					return (true);
				}
			}
			return (false);
		}
		
		/// <summary>
		/// Editiert die Anschrift einer Person.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="person">Zu editierende Person.</param>
		/// <param name="anschrift">Anschrift, die selektiert werden soll.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige der Person selektiert werden soll.</param>
		/// <param name="extraValidators">Zusaetzliche Pruefungen, die bei einem OK ausgeführt werden.</param>
		/// <param name="alternativTitle">Bei ungleich null wird dieser String im Titel des Dialogs für die Person angezeigt,
		/// anstatt der Personbeschreibung.</param>
		/// <returns>true, falls OK bzw. false, falls ESC.</returns>
		public static bool EditAnschrift(IWin32Window owner, string laufwerk, ref Person person, ref Anschrift anschrift,
			string propertyNameSelect, IEnumerable<IBaseObjectValidator> extraValidators, string alternativTitle)
		{
			// This forwards with DateTime.MinValue as the validation reference date.
			return (EditAnschrift(owner, laufwerk, ref person, ref anschrift, propertyNameSelect, extraValidators, alternativTitle,
				DateTime.MinValue));
		}

		/// <summary>
		/// Editiert die Anschrift einer Person.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="laufwerk">Zentrallaufwerk des diesen Dialog ausfuehrenden Clients.</param>
		/// <param name="person">Zu editierende Person.</param>
		/// <param name="anschrift">Anschrift, die selektiert werden soll.</param>
		/// <param name="propertyNameSelect">Property, die bei der Anzeige der Person selektiert werden soll.</param>
		/// <param name="extraValidators">Zusaetzliche Pruefungen, die bei einem OK ausgeführt werden.</param>
		/// <param name="alternativTitle">Bei ungleich null wird dieser String im Titel des Dialogs für die Person angezeigt,
		/// anstatt der Personbeschreibung.</param>
		/// <param name="validatorStichtag">Stichtag für Validierung</param>
		/// <returns>true, falls OK bzw. false, falls ESC.</returns>
		public static bool EditAnschrift(IWin32Window owner, string laufwerk, ref Person person, ref Anschrift anschrift,
			string propertyNameSelect, IEnumerable<IBaseObjectValidator> extraValidators, string alternativTitle,
			DateTime validatorStichtag)
		{
			if (String.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
			if (person == null)
				throw new ArgumentNullException("person", "Keine Person zum bearbeiten angegeben.");

			using (PersonForm dlg = new PersonForm(laufwerk, (person.Id), "Anschriften", extraValidators, alternativTitle,
				false, validatorStichtag))
			{
				SetCheckPersonendaten(dlg, person);

				if (anschrift != null)
					dlg.ShowAnschrift((anschrift.Id), propertyNameSelect);

				if (dlg.ShowDialog(owner) == DialogResult.OK)
				{
					person = dlg.Person;
					// After OK, the selected address replaces the one passed in.
					anschrift = dlg.SelectedAnschrift;
					return (true);
				}
			}
			return (false);
		}

		#endregion
	}
}
