/*
 * Lets the user pick one spreadsheet function from a two-level list and return its name with empty
 * parentheses. When the form is first shown, setFunctionGroup builds the group objects and fills
 * each with FunctionName entries through setFunction; every entry is also added to the shared
 * "Alle" group. Choosing a group refills the function list through listFunction, and choosing a
 * function writes its syntax and help text into the info box. The caller reads Selected after the
 * OK button or a double-click on the function list has set DialogResult.OK and closed the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Vallalia.Kanzlei.Excel
{
    internal partial class FormFunction : Vallalia.Common.PositionedForm
    {
        public FormFunction()
        {
            // Must run before the font change below, because the designer code creates the
            // controls that inherit this font.
            this.InitializeComponent();

            // Replaces the designer font with the system message-box font; the designer set
            // AutoScaleMode to Font, so the layout is scaled against this font rather than the
            // designed 6x13 dimensions.
            this.Font = SystemFonts.MessageBoxFont;
        }

        /// <summary>
        /// Name der gewählten Funktion
        /// </summary>
        public string Selected
        {
            get
            {
                // The cast yields null when nothing is selected, which happens before the lists
                // are filled or if the selection was cleared.
                FunctionName f = this.listFunc.SelectedItem as FunctionName;
                // Only the bare Name is returned, never the syntax in Aufbau: the entry built with
                // "ROUND" and "ROUND(Zahl; Anzahl_Stellen)" gives "ROUND()", and no selection
                // gives an empty string.
                if ( f != null ) return f.Name + "()";
                else return "";
            }
        }

        #region Event-Handler
        protected override void OnShown( EventArgs e )
        {
            base.OnShown(e);
            // Paints the form before the lists are built, so the dialog is visible while the wait
            // cursor is shown.
            this.Refresh();
            // Filling happens here rather than in the constructor, so it runs when the form is
            // shown, not when it is created.
            this.setFunctionGroup();
        }

        private void bnAbbr_Click(object sender, EventArgs e)
        {
            // Closes without assigning DialogResult, so the caller does not get OK and should not
            // rely on Selected.
            this.Close();
        }

        /// <summary>
        /// The designer also wires the function list's DoubleClick to this handler, so a
        /// double-click confirms the same way as the button.
        /// </summary>
        private void bnOK_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so the caller sees OK once the form has closed.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void listGroup_SelectedValueChanged(object sender, EventArgs e)
        {
            // Fires both for user clicks and for the programmatic selection at the end of
            // setFunctionGroup.
            this.listFunction();
        }
        #endregion

        #region Funktionsgruppen setzen
        /// <summary>
        /// Funktionsgruppen setzen
        /// </summary>
        private void setFunctionGroup()
        {
            // The wait cursor stays on until every group has been built and added.
            this.Cursor = Cursors.WaitCursor;
            // Only the list items are removed; each call creates fresh group objects, so functions
            // are never added twice to the same group.
            this.listGroup.Items.Clear();

            // "Alle"
            FunctionGroup fgAll = new FunctionGroup(
                "Alle",
                FunctionGroups.All);
            // "Alle" is never passed to setFunction as the current group; it is filled only as the
            // second argument of the calls below and ends up holding all 34 functions.
            this.listGroup.Items.Add(fgAll);

            // Finanzmathematik
            FunctionGroup fg = new FunctionGroup(
                "Finanzmathematik",
                FunctionGroups.Finanz);
            this.listGroup.Items.Add(fg);
            // After this call the finance group holds 4 entries and "Alle" holds the same 4
            // objects.
            this.setFunction(fg, fgAll);

            // Information
            fg = new FunctionGroup(
                "Information",
                FunctionGroups.Information);
            this.listGroup.Items.Add(fg);
            this.setFunction(fg, fgAll);

            // Logik
            fg = new FunctionGroup(
                "Logik",
                FunctionGroups.Logic);
            this.listGroup.Items.Add(fg);
            this.setFunction(fg, fgAll);

            // Mathematik & Trigonometrie
            fg = new FunctionGroup(
                "Math. & Trigonom.", 
                FunctionGroups.Math_Trig);
            this.listGroup.Items.Add(fg);
            this.setFunction(fg, fgAll);

            // Textfunktionen
            fg = new FunctionGroup(
                "Text",
                FunctionGroups.Text);
            this.listGroup.Items.Add(fg);
            this.setFunction(fg, fgAll);

            // Datumwerte
            fg = new FunctionGroup(
                "Datum",
                FunctionGroups.Datum);
            this.listGroup.Items.Add(fg);
            this.setFunction(fg, fgAll);


            this.Cursor = Cursors.Default;
            // listGroup is sorted, so Items[0] is the alphabetically first name, which is "Alle"
            // among the seven names used here; a group name sorting before it would change the
            // preselected group. The assignment raises SelectedValueChanged and so fills the
            // function list.
            this.listGroup.SelectedItem = this.listGroup.Items[0];
        }

        /// <summary>
        /// Funktionen einer Funktionsgruppe setzen
        /// </summary>
        /// <param name="fgAkt">aktuelle Funktionsgruppe</param>
        /// <param name="fgAll">"alle" Funktionsgruppe</param>
        private void setFunction(FunctionGroup fgAkt, FunctionGroup fgAll)
        {
            // Each FunctionName object is added to two groups, so both groups share the same
            // instance.
            FunctionName f;

            // There is no case for FunctionGroups.All, so a group of that kind receives no
            // functions here.
            switch (fgAkt.Art)
            {
                // Twelve functions: PI, RAND, ABS, EVEN, INT, SIGN, SQRT, SUM, MOD, ROUND,
                // ROUNDDOWN and SUMPRODUCT.
                case FunctionGroups.Math_Trig:
                    // Argument order is name, syntax, display text, help, which differs from the
                    // field order of FunctionName.
                    f = new FunctionName("PI", "PI()", "PI",
                        "Liefert den Wert von pi zurück (3.14159265358979)");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("RAND", "RAND()", "Zufallszahl",
                        "Liefert eine Zufallszahl zwischen 0 und 1.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("ABS", "ABS(Zahl)", "Absolutwert",
                        "Liefert den Absolutwert einer Zahl.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("EVEN", "EVEN(Zahl)", "Gerade",
                        "Rundet eine Zahl auf die nächste gerade ganz Zahl.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("INT", "INT(Zahl)", "Ganzzahl",
                        "Rundet eine Zahl auf die nächst kleinere ganz Zahl.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("SIGN", "SIGN(Zahl)", "Vorzeichen",
                        "Liefert das Vorzeichen einer Zahl.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("SQRT", "SQRT(Zahl)", "Wurzel",
                        "Liefert die Quadratwurzel einer Zahl.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("SUM", "SUM(Zahl1; Zahl2;...)", "Summe",
                        "Summiert die Argumente.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("MOD", "MOD(Zahl; Devisor)", "Rest",
                        "Liefert den Rest einer Division.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("ROUND", "ROUND(Zahl; Anzahl_Stellen)", "Runden",
                        "Rundet eine Zahl auf eine bestimmte Anzahl an Dezimalstellen.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("ROUNDDOWN", "ROUNDDOWN(Zahl; Anzahl_Stellen)", "Ab Runden",
                        "Rundet eine Zahl auf eine bestimmte Anzahl an Dezimalstellen ab.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("SUMPRODUCT", "SUMPRODUCT(Matrix1; Matrix2; ...)", "Summe Produkt",
                        "Multipliziert die sich entsprechenden Komponenten der angegebenen Matrizen und gibt die Summe dieser Produkte zurück.");
                    fgAkt.Add(f);
                    fgAll.Add(f);
                    break;
                // Six logic functions, each added to this group and to "Alle".
                case FunctionGroups.Logic:
                    f = new FunctionName("FALSE", "FALSE()", "Falsch",
                        "Liefert den Wahrheitswert Falsch.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("TRUE", "TRUE()", "Wahr",
                        "Liefert den Wahrheitswert Wahr.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("NOT", "NOT(Wahrheitswert)", "Nicht",
                        "Kehrt den Wert des Arguments um.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("AND", "AND(Wahrheitswert1;Wahrheitswert2;...)", "Und",
                        "Liefert Wahr wenn ALLE Argumente Wahr sind, Falsch wenn schon ein Argument Falsch ist.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("OR", "OR(Wahrheitswert1;Wahrheitswert2;...)", "Oder",
                        "Liefert Wahr wenn ein Argument Wahr ist.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("IF", "IF(Prüfung;Dann_Wert;Sonst_Wert)", "Wenn",
                        "Gibt eine Wahrheitsprüfung an die durchgeführt werden soll.");
                    fgAkt.Add(f);
                    fgAll.Add(f);
                    break;
                // Three information functions.
                case FunctionGroups.Information:
                    f = new FunctionName("ISNONTEXT", "ISNONTEXT(Wert)", "Ist kein Text",
                        "Liefert Wahr wenn der angegebene Wert kein Text ist.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("ISNUMBER", "ISNUMBER(Wert)", "Ist Zahl",
                        "Liefert Wahr wenn der angegebene Wert eine Zahl ist.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("ISTEXT", "ISTEXT(Wert)", "Ist Text",
                        "Liefert Wahr wenn der angegebene Wert ein Text ist.");
                    fgAkt.Add(f);
                    fgAll.Add(f);
                    break;
                // Six text functions.
                case FunctionGroups.Text:
                    f = new FunctionName("CHAR", "CHAR(Zahl)", "Zeichen",
                        "Liefert das der Codezahl entsprechende Zeichen.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("CODE", "CODE(Text)", "Code",
                        "Liefert die Codezahl des ersten Zeichens in einem Text.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("LEN", "LEN(Text)", "Länge",
                        "Liefert die Anzahl der Zeichen im Text.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("LOWER", "LOWER(Text)", "Klein",
                        "Wandelt alle Zeichen im Text in Kleinbuchstaben.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("TRIM", "TRIM(Text)", "Glätten",
                        "Löscht Leerzeichen in einem Text.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("UPPER", "UPPER(Text)", "Groß",
                        "Wandelt alle Zeichen im Text in Großbuchstaben.");
                    fgAkt.Add(f);
                    fgAll.Add(f);
                    break;
                // Four finance functions; the display text is split onto its own line for PMT
                // only.
                case FunctionGroups.Finanz:
                    f = new FunctionName("PMT", "PMT(Zins;Zzr;Bw;Zw;F)",
                        "Regelmäßige Zahlung",
                        "Liefert die konstante Zahlung einer Annuität pro Periode.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("RATE", "RATE(Zzr;Rmz;Bw;Zw;F;Schätzwert)", "Zins",
                        "Liefert den Zinssatz einer Annuität pro Periode.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("PV", "PV(Zins;Zzr;Rmz;Zw;F)", "Barwert",
                        "Liefert den Barwert einer Investition.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("FV", "FV(Zins;Zzr;Rmz;Bw;F)", "Endwert",
                        "Liefert den zukünftigen Wert einer Investition.");
                    fgAkt.Add(f);
                    fgAll.Add(f);
                    break;
                // These three names are in mixed case, unlike the upper-case names above, and
                // Selected returns them in that case, for example "Day()".
                case FunctionGroups.Datum:
                    f = new FunctionName("Day", "Day(Datum)", "Tag",
                        "Liefert den Tag des Datums.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("Month", "Month(Datum)", "Monat",
                        "Liefert den Monat des Datums.");
                    fgAkt.Add(f);
                    fgAll.Add(f);

                    f = new FunctionName("Year", "Year(Datum)", "Jahr",
                        "Liefert das jahr des Datums.");
                    fgAkt.Add(f);
                    fgAll.Add(f);
                    break;
            }
        }
        #endregion

        #region Funktionen auflisten
        private void listFunction()
        {
            // The function list is cleared before the null check, so with no group selected it
            // stays empty.
            FunctionGroup f = this.listGroup.SelectedItem as FunctionGroup;
            this.listFunc.Items.Clear();
            if (f == null) return;

            for (int i = 0; i < f.Count; i++)
            {
                // The ListBox is sorted, so entries appear ordered by their display text, not in
                // the order setFunction added them.
                this.listFunc.Items.Add(f[i]);
            }
            // Relies on the group holding at least one function; each group built in
            // setFunctionGroup has at least three. This selection raises SelectedValueChanged and
            // fills the info box.
            this.listFunc.SelectedItem = this.listFunc.Items[0];
        }
        #endregion

        #region Funktionsinformation
        private void listFunc_SelectedValueChanged(object sender, EventArgs e)
        {
            FunctionName f = this.listFunc.SelectedItem as FunctionName;
            // Cleared first so that a null selection leaves an empty info box instead of stale
            // text.
            this.infoRich.Text = string.Empty;
            if (f == null) return;

            // Syntax, a blank line, then the help text; for PI that is "PI()", two line breaks and
            // the description.
            this.infoRich.Text = f.Aufbau + "\r\n\r\n" + f.Hilfe;
            this.infoRich.SelectionStart = 0;
            // Selects exactly the syntax part, for example 4 characters for "PI()", so only that
            // part turns bold.
            this.infoRich.SelectionLength = f.Aufbau.Length;
            // The bold font is derived from the box's own font and disposed once it has been
            // applied to the selection.
            using (Font bold = new Font(this.infoRich.Font, FontStyle.Bold))
            {
                this.infoRich.SelectionFont = bold;
            }
            // Collapses the selection at the start so no highlighted text remains.
            this.infoRich.SelectionLength = 0;
        }
        #endregion

        #region Funktionsname
        /// <summary>
        /// Name, Hilfe und Infofenster für eine Funktion
        /// </summary>
        private class FunctionName
        {
            /// <summary>
            /// Function name without arguments, returned with "()" by Selected.
            /// </summary>
            public string Name;
            /// <summary>
            /// Display text shown in the function list, via ToString.
            /// </summary>
            public string Bezeichnung;
            /// <summary>
            /// Syntax with argument placeholders, shown in bold at the top of the info box.
            /// </summary>
            public string Aufbau;
            /// <summary>
            /// Help text shown below the syntax.
            /// </summary>
            public string Hilfe;

            /// <summary>
            /// The second argument is the syntax and the third the display text, the reverse of the
            /// field declaration order.
            /// </summary>
            public FunctionName(string name, string aufbau, 
                string bezeichnung, string hilfe)
            {
                this.Name = name;
                this.Bezeichnung = bezeichnung;
                this.Aufbau = aufbau;
                this.Hilfe = hilfe;
            }

            public override string ToString()
            {
                // The ListBox shows and sorts entries by this value.
                return this.Bezeichnung;
            }
        }
        #endregion

        #region FunctionGroups
        /// <summary>
        /// Auflistung aller Gruppen
        /// </summary>
        private enum FunctionGroups : byte
        {
            /// <summary>
            /// Used only for the "Alle" group, which setFunction does not handle directly.
            /// </summary>
            All,
            Information,
            Logic,
            Math_Trig,
            Text,
            Finanz,
            Datum
        }
        #endregion

        #region FunctionGroup
        /// <summary>
        /// Klasse für eine Funktionsgruppe
        /// </summary>
        private class FunctionGroup
        {
            #region Felder
            /// <summary>
            /// Shown in the group list through ToString and used there for sorting.
            /// </summary>
            public string Name;
            /// <summary>
            /// Selects which case of setFunction fills this group.
            /// </summary>
            public FunctionGroups Art;
            /// <summary>
            /// Keeps the insertion order; ordering in the UI comes from the ListBox's own sorting.
            /// </summary>
            private List<FunctionName> list = new List<FunctionName>();
            #endregion

            #region FunctionGroup
            /// <summary>
            /// Konstruktor
            /// </summary>
            /// <param name="name">Name der Gruppe</param>
            /// <param name="art">Gruppenart</param>
            public FunctionGroup(string name, FunctionGroups art)
            {
                this.Name = name;
                this.Art = art;
            }
            #endregion

            #region Count
            /// <summary>
            /// Anzahl der Funktionen in dieser Funktionsgruppe
            /// </summary>
            public int Count
            {
                // listFunction iterates from 0 up to this count.
                get { return this.list.Count; }
            }
            #endregion

            #region this[]
            /// <summary>
            /// Indexer
            /// </summary>
            /// <param name="index">Index der Funktion</param>
            /// <returns>Funktion an der Stelle index</returns>
            public FunctionName this[int index]
            {
                // Throws for an index outside 0 to Count-1, as List does.
                get { return this.list[index]; }
            }
            #endregion

            #region Add
            /// <summary>
            /// Funktion zur Funktionsliste hinzufügen
            /// </summary>
            /// <param name="f">neue Funktion</param>
            public void Add(FunctionName f)
            {
                // Duplicates are not checked; the same object may sit in several groups.
                this.list.Add(f);
            }
            #endregion

            #region Clear
            /// <summary>
            /// Funktionsliste löschen
            /// </summary>
            public void Clear()
            { this.list.Clear(); }
            #endregion

            #region ToString
            /// <summary>
            /// Name der Gruppe
            /// </summary>
            /// <returns>Gruppenname</returns>
            public override string ToString()
            {
                // The ListBox shows and sorts groups by this name.
                return this.Name;
            }
            #endregion
        }
        #endregion
    }
}
