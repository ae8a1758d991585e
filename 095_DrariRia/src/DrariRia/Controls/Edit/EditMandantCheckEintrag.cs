/*
 * Wraps each entry of a Mandant's check list in an editable row that carries a category, a display
 * text and a help text, for binding in an edit control. GetCheckEintragListe builds the fixed set
 * of rows in a set order. Each row's constructor looks up the MandantCheckEintrag for its type in
 * mandant.MandantCheckListe, and creates and registers one if none exists, so building the list
 * can add entries to the mandant. IstOK and Nein read and write straight through to that shared
 * entry and raise PropertyChanged only when the value really changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia;

namespace DrariRia.Controls.Edit
{
    internal sealed class EditMandantCheckEintrag : INotifyPropertyChanged
    {
        private readonly string category;
        private readonly string displayText;
        private readonly string helpText;
        private readonly bool allowNein;
        /// <summary>
        /// The entry stored in the mandant's MandantCheckListe. The wrapper edits this same object,
        /// so changes to IstOK and Nein end up in the mandant's data.
        /// </summary>
        private readonly MandantCheckEintrag checkEintrag;

        /// <summary>
        /// The constructor is private, so rows come only from GetCheckEintragListe.
        /// </summary>
        private EditMandantCheckEintrag(Mandant mandant, MandantCheckEintragType checkType, string category, string displayText, string helpText, bool allowNein)
        {
            if (mandant == null)
                throw new ArgumentNullException("mandant");

            // Undefiniert is rejected so that it never becomes a key in MandantCheckListe.
            if (checkType == MandantCheckEintragType.Undefiniert)
                throw new ArgumentException("Keinen Eintragstypen angegeben.", "checkType");

            this.category = category;
            this.displayText = displayText;
            this.helpText = helpText;
            this.allowNein = allowNein;

            // If the dictionary already holds an entry for checkType, that entry is reused.
            // Otherwise a new one is added under its type, and a later construction for the same
            // mandant and type finds it instead of hitting a duplicate-key error in Add.
            if (!mandant.MandantCheckListe.TryGetValue(checkType, out checkEintrag))
            {
                checkEintrag = new MandantCheckEintrag();
                checkEintrag.Mandant = mandant;
                checkEintrag.CheckType = checkType;

                // Changed is reset only after Mandant and CheckType are assigned, so a freshly
                // created entry starts out marked as unchanged.
                checkEintrag.Changed = false;

                mandant.MandantCheckListe.Add(checkEintrag.CheckType, checkEintrag);
            }
        }

        public string Category
        {
            get { return category; }
        }

        public string DisplayText
        {
            get { return displayText; }
        }

        public string HelpText
        {
            get { return helpText; }
        }

        /// <summary>
        /// The type converter decides how components that honour TypeConverter, such as a property
        /// grid, show and parse this bool.
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public bool IstOK
        {
            get { return checkEintrag.IstOK; }
            set
            {
                // The comparison skips both the write and the event when the value is unchanged,
                // so bindings are not notified of sets that change nothing.
                if (checkEintrag.IstOK != value)
                {
                    checkEintrag.IstOK = value;
                    OnPropertyChanged("IstOK");
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public bool Nein
        {
            get { return checkEintrag.Nein; }
            set
            {
                if (checkEintrag.Nein != value)
                {
                    checkEintrag.Nein = value;
                    OnPropertyChanged("Nein");
                }
            }
        }

        /// <summary>
        /// AllowNein is fixed for each row: true for every master-data, Geschäftsführer and
        /// Gesellschafter row, and false for the two Programme rows. Nothing in this class stops
        /// Nein from being set when it is false.
        /// </summary>
        public bool AllowNein
        {
            get { return allowNein; }
        }

        /// <summary>
        /// Returns 21 rows: 8 for Allgemeine Stammdaten, 3 for Geschäftsführer, 8 for
        /// Gesellschafter and 2 for Programme, in the order they are added. Each call creates new
        /// wrapper objects, but on a repeat call they wrap the same dictionary entries.
        /// </summary>
        internal static List<EditMandantCheckEintrag> GetCheckEintragListe(Mandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException("mandant");

            // The initial empty value is always overwritten before cat is first used.
            string cat = string.Empty;
            List<EditMandantCheckEintrag> editCheckEintrage = new List<EditMandantCheckEintrag>();

            cat = "Allgemeine Stammdaten";
            // KernDaten
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.MandantAdresse, cat, "Adresse", "Adresse aktuell und komplett", true));
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.MandantSteuerNr, cat, "Steuernummer", string.Empty, true));
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.MandantRechtsform, cat, "Rechtsform", string.Empty, true));
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.MandantTelefon, cat, "Telefonnummer", string.Empty, true));
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.MandantGewerbeanmeldung, cat, "Gewerbeanmeldung", "Datum", true));
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.MandantGruendungsdatum, cat, "Gründungsdatum", string.Empty, true));
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.MandantRegistergericht, cat, "Registergericht", "Registernr. z.B. Handelsregister", true));
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.MandantAmtsgericht, cat, "Amtsgericht", "Ort", true));

            cat = "Geschäftsführer";
            // Geschäftsführer
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.GeschaeftsfuehrerAdresse, cat, "Adresse", "ACHTUNG: Name allein reicht nicht", true));
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.GeschaeftsfuehrerEintritt, cat, "Eintrittsdatum", string.Empty, true));
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.GeschaeftsfuehrerAustritt, cat, "Austrittsdatum", string.Empty, true));

            cat = "Gesellschafter";
            // Gesellschafter
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.GesellschafterAdresse, cat, "Adresse", "ACHTUNG: Name allein reicht nicht", true));
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.GesellschafterEintritt, cat, "Eintrittsdatum", string.Empty, true));
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.GesellschafterAustritt, cat, "Austrittsdatum", string.Empty, true));
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.GesellschafterKapitalAnteil, cat, "Anteil Kapital", string.Empty, true));
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.GesellschafterKapitalEinbezahlt, cat, "davon einbezahltes Kapital", string.Empty, true));
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.GesellschafterKonten, cat, "Gesellschafterkonten", 
                "keine Überschneidungen \r\n" +
                "ACHTUNG: bei mehr als 9 Gesellschaftern kommt eine Programmautomatik, die alle Gesellschafterkonten selbst vergibt", true));

            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.GesellschafterSteuerId, cat, "Steuer-Id", string.Empty, true));
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.GesellschafterSteuerNr, cat, "Steuernr.", string.Empty, true));

            // The Programme rows pass false for allowNein, unlike every row before them.
            cat = "Programme";
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.ProgrammeANLAG, cat, "vallalia.anlag", "auf vallalia.anlag umgestellt? \r\nsonst ist ab dem WJ 2012 keine E-Bilanz möglich", false));
            editCheckEintrage.Add(new EditMandantCheckEintrag(mandant, MandantCheckEintragType.ProgrammeIAB, cat, "IAB aus vallalia.anlag", "IAB auf vallalia.anlag umgestellt?", false));

            return editCheckEintrage;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Passes the property name as a plain string, so it must match the property's name exactly
        /// for bindings to react. When nothing is subscribed, nothing is raised.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
