/*
 * A dialog for maintaining the OssNiederlWarenl entries of one Mandant. A grid lists the entries
 * and an edit panel below it edits the selected one. The constructor builds the controls and data
 * bindings and resolves the grid columns. OnShown then loads the countries and the entries,
 * snapshots clones of the entries into oldList and fills bindList, which is the grid's data
 * source. Every edit, addition and deletion acts directly on the objects in
 * mandant.OSSNiederlWarenl. Übernehmen keeps those changes once ValidateSettings(true) passes, and
 * Abbrechen swaps the snapshot back in. The errors dictionary is shared by the grid's error column
 * and the ErrorProvider on the edit panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using Vallalia.Security;
using DrariRia.Controls.Edit;
using Vallalia.Steuern;
using Vallalia;

namespace DrariRia.Design
{
    class MandantOssNiederlWarenlForm : PositionedForm
    {
        readonly string laufwerk;
        readonly Mandant mandant;
        readonly string mandantUStId;
        readonly bool hotlinemodusAktiv;
        /// <summary>
        /// Validation messages per entry, keyed by property name (or by "Land", "Ort", "Strasse"
        /// and so on for address fields). Several messages for the same key are joined with a line
        /// break. It is rebuilt only by ValidateSettings(true).
        /// </summary>
        readonly Dictionary<OssNiederlWarenl, Dictionary<string, string>> errors;
        /// <summary>
        /// The grid's data source. It holds the same instances as mandant.OSSNiederlWarenl, except
        /// entries flagged Geloescht, which are never added or are removed when deleted.
        /// </summary>
        readonly Vallalia.ComponentModel.BindingListView<OssNiederlWarenl> bindList;
        /// <summary>
        /// Clones of all entries taken in OnShown, deleted ones included, which AbbrBn_Click puts
        /// back into the Mandant. It stays null if OnShown returned or failed before taking them,
        /// and then cancel restores nothing.
        /// </summary>
        List<OssNiederlWarenl> oldList;
        /// <summary>
        /// Resolved by name in the constructor. The columns named "Unbound" get their text from
        /// Grid_GetUnboundValue and their sort order from Grid_AfterSort.
        /// </summary>
        readonly Column colErrorUnbound;
        readonly Column colNummer;
        readonly Column colGueltigAbUnbound;
        readonly Column colGueltigBisUnbound;
        readonly Column colLandUnbound;
        readonly Column colArtUnbound;

        /// <summary>
        /// Placeholder shown as "-" at the top of the country combo. The Land binding's Format
        /// handler shows it whenever the entry has no Land.
        /// </summary>
        Land landEmpty;
        /// <summary>
        /// Countries by Id, filled in OnShown. It feeds the country combo and the Land column text.
        /// </summary>
        Dictionary<long, Land> laender;
        /// <summary>
        /// Whether the accounting module is active today for this Mandant. It decides whether the
        /// validity dates are editable and whether saved entries may be removed without the hotline
        /// question.
        /// </summary>
        bool isFibuAktiv;
        /// <summary>
        /// Set just before a deliberate Close so that OnFormClosing skips its cancel confirmation.
        /// </summary>
        bool isButtonClose;
        /// <summary>
        /// True only while NewStripBn_Click selects the new row, so that EditEinrichtung moves
        /// focus to the first editable field.
        /// </summary>
        bool onEditFocusFirstField;

        IContainer components;
        Panel panel1;
        Button ueberBn;
        Button abbrBn;
        ProfessionalFlexGrid grid;
        EditBaseControl editControl;
        ComboBox editArtCb;
        Label editArtLb;
        Label editAnschriftLandLb;
        Label editStNrLb;
        TextBox editStNrTxt;
        Label editUStIdNrLb;
        TextBox editUStIdNrTxt;
        ComboBox editAnschriftLandCb;
        Label editHandelsnameLb;
        TextBox editHandelsnameTxt;
        TextBox editAnschriftHausNrZusatzTxt;
        TextBox editAnschriftHausNrTxt;
        Label editAnschriftStrHnLb;
        TextBox editAnschriftStrasseTxt;
        TextBox editAnschriftOrtTxt;
        Label editAnschriftPlzOrtLb;
        TextBox editAnschriftPlzTxt;
        Label editGueltigLb;
        TextBox editGueltigBisTxt;
        TextBox editGueltigAbTxt;
        ToolStripEx toolStripEx;
        ToolStripButton newStripBn;
        ToolStripButton removeStripBn;
        BindingSource editBindingSource;
        BindingSource editAnschriftBindingSource;
        ErrorProvider errorProvider;
        Label label1;

        /// <summary>
        ///		Präparieren das Dialogs und verbindet weitere Ereignisse.
        ///		<para>
        ///			Gibt ein <see cref="InvalidOperationException"/> wenn ein Fehler im Design
        ///			entdeckt wird.
        ///		</para>
        /// </summary>
        /// <param name="laufwerk">Pfad zur Datenbank.</param>
        /// <param name="mandant">
        ///		Das Mandant Objekt. Zwingend! Nicht null! Enthält alle Stammdaten die hier editiert
        ///		werden sollen und ggf. auch die aktuellen Daten.
        /// </param>
        /// <param name="mandantUStId">USt-IdNr. des Mandanten.</param>
        /// <param name="hotlinemodusAktiv">True, wenn der Hotlinemodus aktiv ist.</param>
        public MandantOssNiederlWarenlForm(string laufwerk, Mandant mandant, string mandantUStId, bool hotlinemodusAktiv)
        {
            // The controls and binding sources must exist before CreateBindings attaches bindings
            // to them.
            InitializeComponent();
            CreateBindings();

            Font        = SystemFonts.MessageBoxFont;
            this.laufwerk         = laufwerk;
            this.mandant              = mandant;
            this.mandantUStId     = mandantUStId;
            this.hotlinemodusAktiv = hotlinemodusAktiv;
            errors = new Dictionary<OssNiederlWarenl, Dictionary<string, string>>();

            // The grid columns come from the designer resource string, so a renamed or missing
            // column fails here at construction instead of later in the grid events.
            colErrorUnbound = grid.Cols["ErrorUnbound"] ?? throw new InvalidOperationException("Spalte 'ErrorUnbound' nicht gefunden.");
            colNummer = grid.Cols["Nummer"] ?? throw new InvalidOperationException("Spalte 'Nummer' nicht gefunden.");
            colGueltigAbUnbound = grid.Cols["GueltigAbUnbound"] ?? throw new InvalidOperationException("Spalte 'GueltigAbUnbound' nicht gefunden.");
            colGueltigBisUnbound = grid.Cols["GueltigBisUnbound"] ?? throw new InvalidOperationException("Spalte 'GueltigBisUnbound' nicht gefunden.");
            colLandUnbound = grid.Cols["LandUnbound"] ?? throw new InvalidOperationException("Spalte 'LandUnbound' nicht gefunden.");
            colArtUnbound = grid.Cols["ArtUnbound"] ?? throw new InvalidOperationException("Spalte 'ArtUnbound' nicht gefunden.");
            // The Nummer column is shown only in hotline mode, although Grid_AfterSort can still
            // sort by it.
            colNummer.Visible = hotlinemodusAktiv;

            bindList = new Vallalia.ComponentModel.BindingListView<OssNiederlWarenl>();
            grid.DataSource = bindList;

            // Until a row is selected, the edit panel is read-only and bound only to the type.
            EditEinrichtung(null);
        }

        /// <summary>
        /// Loads all data once the form is visible. Any exception is shown and the dialog stays
        /// open with whatever was loaded up to that point.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            try
            {
                // Without a USt-IdNr of the Mandant the dialog warns and closes at once.
                // isButtonClose keeps OnFormClosing from asking for confirmation.
                if (string.IsNullOrWhiteSpace(mandantUStId))
                {
                    MessageBox.Show(this, "Bitte hinterlegen Sie für den Mandanten zuerst die USt-IdNr. in den vallalia.stammdaten.", Text,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    isButtonClose = true;
                    Close();
                    return;
                }

                using (var mp = new ManagerPool(laufwerk))
                {
                    laender = mp.GetManager<LandManager>()
                                .LoadLaenderRewe()
                                .Values
                                .ToDictionary(x => x.Id, x => x);

                    // The activity check is done as of today, and its result fixes the editing
                    // rules for the whole session.
                    isFibuAktiv = VallaliaFibuAktivChecker.IsActive(mp, mandant.Id, DateTime.Today);
                    // Entries are loaded from the database only for a saved Mandant (Id > 0) whose
                    // entries are not yet loaded. A new Mandant keeps its in-memory list.
                    if (mandant.Id > 0 && !mandant.OSSNiederlWarenlLoaded)
                    {
                        mp.GetManager<MandantManager>()
                          .LoadOSSNiederlWarenl(mandant);
                    }
                }

                // Replaces dictionary entries with the Land objects already held by the entries.
                // The combo items are then the same instances the entries reference, and the
                // SelectedItem binding can match them.
                foreach (var land in mandant.OSSNiederlWarenl.Select(x => x.Anschrift?.Land).Where(x => x != null).Distinct())
                {
                    if (laender.ContainsKey(land.Id))
                    {
                        laender[land.Id] = land;
                    }
                }

                landEmpty = new Land
                             {
                                 Name = "-"
                             };
                // Union keeps landEmpty first and drops duplicates, followed by the EU countries
                // sorted by name.
                editAnschriftLandCb.DataSource = new[] { landEmpty }
                                                  .Union(laender.Values.Where(x => x.IstEULand())
                                                                .OrderBy(x => x.Name))
                                                  .ToList();

                // The Art combo lists every enum value, including whichever value is 0, which
                // validation treats as "no Art chosen".
                editArtCb.DataSource = Enum.GetValues(typeof(SonderMeldungOSSArtNiederWarenl));

                // The clones get the dictionary's Land instances, set between BeginInit and
                // EndInit on their Anschrift, so that a restored list points to the same Land
                // objects as the combo.
                oldList = mandant.OSSNiederlWarenl.Select(x => (OssNiederlWarenl)x.Clone()).ToList();
                oldList.ForEach(x =>
                                {
                                    if (x.Anschrift != null && x.Anschrift.LandId > 0 && laender.TryGetValue(x.Anschrift.LandId, out var land))
                                    {
                                        x.Anschrift.BeginInit();
                                        x.Anschrift.Land = land;
                                        x.Anschrift.EndInit();
                                    }
                                });

                // Sort order is Art, then country name (empty when there is no address or
                // country), then Handelsname.
                bindList.AddRange(mandant.OSSNiederlWarenl.Where(x => !x.Geloescht)
                                          .OrderBy(x => x.Art)
                                          .ThenBy(x => x.Anschrift?.Land?.Name ?? string.Empty)
                                          .ThenBy(x => x.Handelsname));
                // Clearing the row selection leaves the edit panel read-only until the user picks
                // an entry.
                grid.Row = -1;
                grid.Focus();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }


        /// <summary>
        /// Any close not started by a button asks first. Yes runs the cancel button, which restores
        /// the snapshot and closes with isButtonClose set. No cancels the closing.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            if (e.Cancel || isButtonClose)
            {
                return;
            }

            if (MessageBox.Show(this, "Möchten Sie die Bearbeitung abbrechen?", "Bearbeitung abbrechen?",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                abbrBn.PerformClick();
            }
            else
            {
                e.Cancel = true;
            }
        }


        /// <summary>
        /// KeyPreview is on, so the form sees these keys from every child control. Ctrl+N adds an
        /// entry and Ctrl+L removes the selected one.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            if (e.Handled)
            {
                return;
            }

            if (e.Control && e.KeyCode == Keys.N)
            {
                newStripBn.PerformClick();
                e.Handled = true;
            }
            else if (e.Control && e.KeyCode == Keys.L)
            {
                removeStripBn.PerformClick();
                e.Handled = true;
            }
        }


        /// <summary>
        /// Binds the edit controls to two sources. editBindingSource carries the selected entry,
        /// and editAnschriftBindingSource follows its Anschrift through the DataMember set in
        /// InitializeComponent.
        /// </summary>
        void CreateBindings()
        {
            // A null Land would leave the combo with no matching item, so it is shown as the
            // placeholder instead.
            void anschriftLandCbsFormat(object os, ConvertEventArgs oe)
            {
                if (oe.Value == null)
                {
                    oe.Value = landEmpty;
                }
            }

            // DateTime.MinValue stands for "no date" and shows as an empty box. Any other date
            // shows as day.month.four-digit-year.
            void formatGueltig(object os, ConvertEventArgs oe)
            {
                if (oe.Value is DateTime)
                {
                    var v = (DateTime)oe.Value;
                    oe.Value = v == DateTime.MinValue ? string.Empty : v.ToString("dd.MM.yyyy");
                }
            }

            // Blank input is stored as DateTime.MinValue, meaning an open bound. Input is accepted
            // with or without dots and with a two- or four-digit year, for example "010120" as
            // ddMMyy. Text matching none of the formats is left unchanged here.
            void parseGueltig(object os, ConvertEventArgs oe)
            {
                if (!(oe.Value is string v))
                {
                    return;
                }

                if (string.IsNullOrWhiteSpace(v))
                {
                    oe.Value = DateTime.MinValue;
                }
                else if (DateTime.TryParseExact(v, new[] { "dd.MM.yyyy", "dd.MM.yy", "ddMMyyyy", "ddMMyy" }, null,
                                                System.Globalization.DateTimeStyles.None, out var dt))
                {
                    oe.Value = dt;
                }
            }

            // Using the type as data source lets the bindings be created against its properties
            // before any entry is selected.
            editBindingSource.DataSource = typeof(OssNiederlWarenl);
            ((ISupportInitialize)(editBindingSource)).BeginInit();
            ((ISupportInitialize)(editAnschriftBindingSource)).BeginInit();
            // The combo holds the enum values themselves, so SelectedItem maps straight onto Art.
            editArtCb.DataBindings.Add("SelectedItem", editBindingSource, "Art");
            editUStIdNrTxt.DataBindings.Add("Text", editBindingSource, "UStIdNr");
            editStNrTxt.DataBindings.Add("Text", editBindingSource, "StNr");
            editHandelsnameTxt.DataBindings.Add("Text", editBindingSource, "Handelsname");
            // Formatting is enabled so that the Format handler can substitute landEmpty for a null
            // Land.
            editAnschriftLandCb.DataBindings.Add("SelectedItem", editAnschriftBindingSource, "Land", true)
                               .Format += anschriftLandCbsFormat;
            editAnschriftStrasseTxt.DataBindings.Add("Text", editAnschriftBindingSource, "Strasse");
            editAnschriftHausNrTxt.DataBindings.Add("Text", editAnschriftBindingSource, "Hausnummer");
            editAnschriftHausNrZusatzTxt.DataBindings.Add("Text", editAnschriftBindingSource, "HausnummerZusatz");
            editAnschriftPlzTxt.DataBindings.Add("Text", editAnschriftBindingSource, "PLZ");
            editAnschriftOrtTxt.DataBindings.Add("Text", editAnschriftBindingSource, "Ort");
            
            // Both date bindings share the same Format and Parse handlers, so both dates follow
            // the MinValue-means-empty rule.
            foreach (var binding in new[]
                                    {
                                        editGueltigAbTxt.DataBindings.Add("Text", editBindingSource, "GueltigAb", true),
                                        editGueltigBisTxt.DataBindings.Add("Text", editBindingSource, "GueltigBis", true)
                                    })
            {
                binding.Format += formatGueltig;
                binding.Parse  += parseGueltig;
            }

            ((ISupportInitialize)(editAnschriftBindingSource)).EndInit();
            ((ISupportInitialize)(editBindingSource)).EndInit();
        }


        /// <summary>
        /// With null, the panel returns to the type-only, read-only state. Otherwise it binds the
        /// entry and applies the field rules. Dates are editable only when accounting is active,
        /// and Art only for unsaved entries (Id 0). Country, trade name, place, USt-IdNr and tax
        /// number are editable for unsaved entries or in hotline mode. ValidateSettings(false) then
        /// redisplays any stored errors of this entry without rechecking.
        /// </summary>
        void EditEinrichtung(OssNiederlWarenl einrichtung)
        {
            if (einrichtung == null)
            {
                editBindingSource.DataSource = typeof(OssNiederlWarenl);
                editControl.ReadOnly         = true;
                return;
            }

            editBindingSource.DataSource = einrichtung;
            editControl.ReadOnly         = false;

            editGueltigAbTxt.Enabled                = isFibuAktiv;
            editGueltigBisTxt.Enabled               = isFibuAktiv;
            editArtCb.Enabled                       = einrichtung.Id == 0;
            editAnschriftLandCb.Enabled             = einrichtung.Id == 0 || hotlinemodusAktiv;
            editHandelsnameTxt.Enabled              = einrichtung.Id == 0 || hotlinemodusAktiv;
            editAnschriftOrtTxt.Enabled             = einrichtung.Id == 0 || hotlinemodusAktiv;
            editUStIdNrTxt.Enabled                  = einrichtung.Id == 0 || hotlinemodusAktiv;
            editStNrTxt.Enabled                     = einrichtung.Id == 0 || hotlinemodusAktiv;
            ValidateSettings(false);

            if (onEditFocusFirstField)
            {
                // Focuses the first enabled field in this order, skipping fields the rules above
                // disabled.
                foreach (var ctrl in new Control[] { editGueltigAbTxt, editGueltigBisTxt, editArtCb, editAnschriftLandCb, editUStIdNrTxt })
                {
                    if (ctrl.Enabled)
                    {
                        ctrl.Focus();
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Records one use of the given feature number, under the authenticated user's SBNummer
        /// when there is one above 0 and otherwise under 0.
        /// </summary>
        void SetStatistik(int featureNr)
        {
            var u = AuthContext.GetAuthenticatedUser(laufwerk, false);
            if (u != null && u.SBNummer > 0)
            {
                AppStatWriter.Collect(laufwerk, featureNr, u.SBNummer, 1);
            }
            else
            {
                AppStatWriter.Collect(laufwerk, featureNr, 0, 1);
            }
        }


        /// <summary>
        /// With checkForErrors true, it rebuilds errors for every entry in bindList, using the
        /// database for the booking checks, and refreshes the grid. With false, it only redisplays
        /// stored errors. Either way the ErrorProvider marks the fields of the entry currently in
        /// the edit panel. It returns true when errors is empty, so with false the result reflects
        /// the last full check.
        /// </summary>
        bool ValidateSettings(bool checkForErrors)
        {
            // The first message for a key is stored as is. Later ones for the same key are
            // appended after a line break.
            void setError(OssNiederlWarenl i, string property, string err)
            {
                if (!errors.TryGetValue(i, out var dic))
                {
                    errors.Add(i, dic = new Dictionary<string, string>());
                }

                if (!dic.ContainsKey(property))
                {
                    dic.Add(property, err);
                    return;
                }

                dic[property] = dic[property].AppendText(Environment.NewLine) + err;
            }

            if (checkForErrors)
            {
                // Clearing first drops messages of entries that were fixed or removed since the
                // last check.
                errors.Clear();

                using (var mp = new ManagerPool(laufwerk))
                {
                    foreach (var onw in bindList)
                    {
                        // Both dates must be set and the start must lie after the end to trigger
                        // this error. The else branch runs the booking checks only when the range
                        // itself is consistent.
                        if (onw.GueltigAb > DateTime.MinValue && onw.GueltigBis > DateTime.MinValue && onw.GueltigAb > onw.GueltigBis)
                        {
                            setError(onw, nameof(OssNiederlWarenl.GueltigAb), "Gültig von kann nicht nach gültig bis liegen.");
                        }
                        else if (onw.Id > 0 && (onw.GueltigAb > DateTime.MinValue || onw.GueltigBis > DateTime.MinValue))
                        {
                            // For a saved entry with at least one date, the existing OSS bookings
                            // must lie inside the range. A start after the first booking or an end
                            // before the last booking is rejected, while an unset bound is not
                            // checked.
                            if (mp.GetManager<OssNiederlWarenlManager>().ExistsOssBuchung(onw.Id, default, out var firstOssBuchDate, out var lastOssBuchDate))
                            {
                                if (onw.GueltigAb > DateTime.MinValue && onw.GueltigAb > firstOssBuchDate)
                                {
                                    setError(onw, nameof(OssNiederlWarenl.GueltigAb), $"Es wurde bereits eine Buchung mit OSS zum {firstOssBuchDate:d} gebucht. Gültig von kann spätestens zu diesem Zeitpunkt beginnen.");
                                }

                                if (onw.GueltigBis > DateTime.MinValue && onw.GueltigBis < lastOssBuchDate)
                                {
                                    setError(onw, nameof(OssNiederlWarenl.GueltigBis), $"Es wurde bereits eine Buchung mit OSS zum {lastOssBuchDate:d} gebucht. Gültig bis kann frühstens zu diesem Zeitpunkt enden.");
                                }
                            }
                        }

                        // Art 0 counts as "no Art chosen".
                        if (onw.Art == 0)
                        {
                            setError(onw, nameof(OssNiederlWarenl.Art), "Keine Art der Einrichtung angegeben.");
                        }

                        if (string.IsNullOrWhiteSpace(onw.Handelsname))
                        {
                            setError(onw, nameof(OssNiederlWarenl.Handelsname), "Keinen Handelsnamen angegeben.");
                        }

                        // A USt-IdNr must first pass the syntax check. Its country prefixes must
                        // then include the ISO code of the chosen country, compared ignoring case.
                        // The country check is skipped when no Land is set.
                        if (!string.IsNullOrEmpty(onw.UStIdNr))
                        {
                            if (!UstIdChecker.Check(onw.UStIdNr, out var e))
                            {
                                setError(onw, nameof(OssNiederlWarenl.UStIdNr), "Fehlerhafte USt-IdNr: " + e);
                            }
                            else if (onw.Anschrift?.Land != null
                                     && !UstIdChecker.GetUStIdLandISOs(onw.UStIdNr)
                                                     .Any(x => string.Equals(x, onw.Anschrift.Land.ISOCode2, StringComparison.OrdinalIgnoreCase)))
                            {
                                setError(onw, nameof(OssNiederlWarenl.UStIdNr), "Länderkennung der USt-Id passt nicht zum gewählten Staat.");
                            }
                        }

                        // At least one of USt-IdNr and tax number is required. The message is
                        // stored under UStIdNr because the tax number has no error key of its own.
                        if (string.IsNullOrWhiteSpace(onw.UStIdNr) && string.IsNullOrWhiteSpace(onw.StNr))
                        {
                            setError(onw, nameof(OssNiederlWarenl.UStIdNr), "Es wurde weder USt-IdNr noch Steuernummer angegeben, eines von beidem muss angegeben sein.");
                        }

                        // The "Anschrift" key has no control in the mapping below, so this message
                        // appears only in the grid's error column.
                        if (onw.Anschrift == null)
                        {
                            setError(onw, nameof(OssNiederlWarenl.Anschrift), "Keine Anschrift vorhanden.");
                        }
                        else
                        {
                            if (onw.Anschrift.LandId == 0)
                            {
                                setError(onw, "Land", "Keinen Staat angegeben.");
                            }

                            if (string.IsNullOrWhiteSpace(onw.Anschrift.Ort))
                            {
                                setError(onw, "Ort", "Keinen Ort angegeben.");
                            }

                            // Each tuple holds a label, a maximum length, the value and an error
                            // key, with null counting as length 0. For example, Hausnummer "12345"
                            // has length 5, which is greater than 4, so "Hausnummer darf nicht
                            // mehr als 4 Zeichen enthalten." is stored under "Hausnummer".
                            foreach (var d in new[]
                                              {
                                                  ("Straße", 50, onw.Anschrift.Strasse,
                                                   "Strasse"),
                                                  ("Hausnummer", 4, onw.Anschrift.Hausnummer,
                                                   "Hausnummer"),
                                                  ("Hausnummernzusatz", 10,
                                                   onw.Anschrift.HausnummerZusatz,
                                                   "HausnummerZusatz"),
                                                  ("Postleitzahl", 20, onw.Anschrift.PLZ,
                                                   "PLZ"),
                                                  ("Ort", 50, onw.Anschrift.Ort, "Ort")
                                              })
                            {
                                if ((d.Item3?.Length ?? 0) > d.Item2)
                                {
                                    setError(onw, d.Item4, $"{d.Item1} darf nicht mehr als {d.Item2} Zeichen enthalten.");
                                }
                            }
                        }
                    }
                }

                // Refresh makes the grid ask Grid_GetCellErrorInfo again, so the error column
                // reflects the new results.
                grid.Refresh();
            }

            errorProvider.Clear();
            // Only the entry bound to the edit panel gets field markers. Keys with no control
            // here, such as "Anschrift", are skipped.
            if (editBindingSource.DataSource is OssNiederlWarenl info && errors.TryGetValue(info, out var dict))
            {
                foreach (var property in dict.Keys)
                {
                    Control ctrl = null;
                    switch (property)
                    {
                        case nameof(OssNiederlWarenl.GueltigAb):
                            ctrl = editGueltigAbTxt;
                            break;
                        case nameof(OssNiederlWarenl.GueltigBis):
                            ctrl = editGueltigBisTxt;
                            break;
                        case nameof(OssNiederlWarenl.Art):
                            ctrl = editArtCb;
                            break;
                        case nameof(OssNiederlWarenl.Handelsname):
                            ctrl = editHandelsnameTxt;
                            break;
                        case nameof(OssNiederlWarenl.UStIdNr):
                            ctrl = editUStIdNrTxt;
                            break;
                        case "Land":
                            ctrl = editAnschriftLandCb;
                            break;
                        case "Ort":
                            ctrl = editAnschriftOrtTxt;
                            break;
                        case "Strasse":
                            ctrl = editAnschriftStrasseTxt;
                            break;
                        case "Hausnummer":
                            ctrl = editAnschriftHausNrTxt;
                            break;
                        case "HausnummerZusatz":
                            ctrl = editAnschriftHausNrZusatzTxt;
                            break;
                        case "PLZ":
                            ctrl = editAnschriftPlzTxt;
                            break;
                    }

                    if (ctrl != null)
                    {
                        errorProvider.SetError(ctrl, dict[property]);
                    }
                }
            }

            return errors.Count == 0;
        }


        /// <summary>
        /// Moving focus away and back makes the combo validate at once. Its binding then writes the
        /// new selection to the entry without waiting for the user to leave the field.
        /// </summary>
        void EditCbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (sender is Control ctrl)
            {
                editHandelsnameTxt.Focus();
                ctrl.Focus();
            }
        }


        /// <summary>
        /// On failure the dialog stays open with the errors shown. On success nothing further is
        /// written, because the entries were edited in place.
        /// </summary>
        void UeberBn_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ValidateSettings(true))
                {
                    MessageBox.Show(this, "Bitte überprüfen Sie die Angaben.", Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                isButtonClose = true;
                DialogResult  = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// Replaces the Mandant's list with the snapshot clones, which drops the edited instances,
        /// new entries and deletion flags together.
        /// </summary>
        void AbbrBn_Click(object sender, EventArgs e)
        {
            if (oldList != null)
            {
                mandant.OSSNiederlWarenl.Clear();
                mandant.OSSNiederlWarenl.AddRange(oldList);
            }

            isButtonClose = true;
            DialogResult  = DialogResult.Cancel;
            Close();
        }


        /// <summary>
        /// A new entry starts with an empty StrassenAnschrift, so the address bindings have an
        /// object to write into. It goes into both the Mandant's list and the grid.
        /// </summary>
        void NewStripBn_Click(object sender, EventArgs e)
        {
            var info = new OssNiederlWarenl
                       {
                           MandantId = mandant.Id,
                           Anschrift = new StrassenAnschrift()
                       };
            mandant.OSSNiederlWarenl.Add(info);
            bindList.Add(info);

            // The row is looked up by its data item because the grid's order may put the new entry
            // anywhere.
            var row = grid.Rows.OfType<Row>().FirstOrDefault(x => x.DataSource == info);

            // The flag is set only around the row change, so that only this selection triggers the
            // focus step in EditEinrichtung.
            onEditFocusFirstField = true;
            grid.Row              = row?.Index ?? -1;
            onEditFocusFirstField = false;
            SetStatistik(1210052);
        }


        /// <summary>
        /// An unsaved entry is dropped from both lists. A saved one is only flagged Geloescht and
        /// removed from the grid, so it stays in the Mandant's list.
        /// </summary>
        void RemoveStripBn_Click(object sender, EventArgs e)
        {
            if (grid.Row < 0 || !(grid.Rows[grid.Row].DataSource is OssNiederlWarenl info))
            {
                return;
            }

            if (MessageBox.Show(this, $"Soll die Niederlassung/Warenlieferer '{info.Handelsname}' entfernt werden?",
                                "Niederlassung/Warenlieferer entfernen?",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            if (info.Id == 0)
            {
                bindList.Remove(info);
                mandant.OSSNiederlWarenl.Remove(info);
                SetStatistik(1210053);
                return;
            }

            // Refuses when accounting is inactive, unless hotline mode is on and the user answers
            // Yes. With accounting active this question is skipped.
            if (!isFibuAktiv && (!hotlinemodusAktiv ||
                                 MessageBox.Show(this, "Die vallalia.fibu ist für diesen Mandanten noch nicht aktiv.\r\nWurde vor dem Löschen überprüft dass die Einrichtung in der Finanzbuchhaltung nicht verwendet wird?",
                                                 "Löschen?", MessageBoxButtons.YesNo) == DialogResult.No))
            {
                MessageBox.Show(this, $"Das Löschen von '{info.HandelsnameLand}' ist hier leider nicht möglich.\r\nBitte setzen Sie sich ggf. mit der Hotline in Verbindung.",
                                Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            try
            {
                using (var mp = new ManagerPool(laufwerk))
                {
                    // A saved entry already used in any OSS booking can never be removed.
                    if (mp.GetManager<OssNiederlWarenlManager>().ExistsOssBuchung(info.Id, default, out _, out _))
                    {
                        MessageBox.Show(this, "Die Niederlassung/Warenlieferer wurde bereits in einer Buchung verwendet, ein Löschen ist nicht möglich.",
                                        Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }

                bindList.Remove(info);
                info.Geloescht = true;
                SetStatistik(1210053);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }


        /// <summary>
        /// Address edits change the Land column text, so the grid is redrawn on every change of the
        /// address item.
        /// </summary>
        void editAnschriftBindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            grid.Refresh();
        }


        /// <summary>
        /// Supplies the text of the computed columns. Unset dates and an Art of 0 stay empty. A
        /// country Id missing from laender shows as "!!! Id !!!" so that it stands out.
        /// </summary>
        void Grid_GetUnboundValue(object sender, UnboundValueEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0)
            {
                return;
            }

            var info = grid.Rows[e.Row].DataSource as OssNiederlWarenl;
            if (info == null)
            {
                return;
            }

            // ReSharper disable once SwitchStatementMissingSomeCases
            switch (e.Col)
            {
                case var col when col == colGueltigAbUnbound?.Index && info.GueltigAb > DateTime.MinValue:
                    e.Value = info.GueltigAb.ToString("dd.MM.yyyy");
                    break;

                case var col when col == colGueltigBisUnbound?.Index && info.GueltigBis > DateTime.MinValue:
                    e.Value = info.GueltigBis.ToString("dd.MM.yyyy");
                    break;

                case var col when col == colLandUnbound?.Index && info.Anschrift?.LandId > 0:
                    e.Value = laender.TryGetValue(info.Anschrift.LandId, out var l)
                                  ? l.Name
                                  : $"!!! {info.Anschrift.LandId} !!!";
                    break;

                case var col when col == colArtUnbound?.Index && info.Art != 0:
                    e.Value = new DescriptiveEnumConverter(typeof(SonderMeldungOSSArtNiederWarenl)).ConvertToString(info.Art);
                    break;
            }
        }

        /// <summary>
        /// Treats an open end date as the latest possible date. An ascending sort by GueltigBis
        /// then puts open-ended entries last instead of first.
        /// </summary>
        internal static DateTime MinValueAsMax(DateTime dt)
                                     => dt == DateTime.MinValue ? DateTime.MaxValue : dt;

        void Grid_SetUnboundValue(object sender, UnboundValueEventArgs e)
        {
        }


        /// <summary>
        /// Any change of the grid selection rebinds the edit panel, and no selection makes it
        /// read-only.
        /// </summary>
        void Grid_AfterSelChange(object sender, RangeEventArgs e)
        {
            if (grid.Row < 0 || grid.Col < 0)
            {
                EditEinrichtung(null);
                return;
            }

            var info = grid.Rows[grid.Row].DataSource as OssNiederlWarenl;
            if (info != null)
            {
                EditEinrichtung(info);
            }
        }


        /// <summary>
        /// Only the error column shows an error, with all messages of the entry on separate lines.
        /// </summary>
        void Grid_GetCellErrorInfo(object sender, GetErrorInfoEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0)
            {
                return;
            }

            if (e.Col != colErrorUnbound?.Index)
            {
                return;
            }

            if (!(grid.Rows[e.Row].DataSource is OssNiederlWarenl info))
            {
                return;
            }

            if (errors.TryGetValue(info, out var dict))
            {
                e.ErrorText = string.Join(Environment.NewLine, dict.Values);
            }
        }


        /// <summary>
        /// Sorts bindList itself by the clicked column and direction. GueltigAb treats MinValue as
        /// earliest, GueltigBis as latest, and country names compare ordinally with null first.
        /// </summary>
        void Grid_AfterSort(object sender, SortColEventArgs e)
        {
            // ReSharper disable once SwitchStatementMissingSomeCases
            switch (e.Col)
            {
                case var col when col == colNummer?.Index:
                    bindList.Sort((x, y) => e.Order != SortFlags.Descending ? x.Nummer.CompareTo(y.Nummer) : y.Nummer.CompareTo(x.Nummer));
                    break;
                case var col when col == colGueltigAbUnbound?.Index:
                    bindList.Sort((x, y) => e.Order != SortFlags.Descending ? x.GueltigAb.CompareTo(y.GueltigAb) : y.GueltigAb.CompareTo(x.GueltigAb));
                    break;
                case var col when col == colGueltigBisUnbound?.Index:
                    bindList.Sort((x, y) => e.Order != SortFlags.Descending ? MinValueAsMax(x.GueltigBis).CompareTo(MinValueAsMax(y.GueltigBis)) : MinValueAsMax(y.GueltigBis).CompareTo(MinValueAsMax(x.GueltigBis)));
                    break;
                case var col when col == colLandUnbound?.Index:
                    bindList.Sort((x, y) => e.Order != SortFlags.Descending
                                                ? string.CompareOrdinal(x.Anschrift?.Land?.Name, y.Anschrift?.Land?.Name)
                                                : string.CompareOrdinal(y.Anschrift?.Land?.Name, x.Anschrift?.Land?.Name));
                    break;
                case var col when col == colArtUnbound?.Index:
                    bindList.Sort((x, y) => e.Order != SortFlags.Descending ? x.Art.CompareTo(y.Art) : y.Art.CompareTo(x.Art));
                    break;
            }

            // Resetting the row to -1 and back makes AfterSelChange fire, so the edit panel
            // rebinds to whichever entry now sits at that row index.
            var rowIdx = grid.Row;
            grid.Row = -1;
            grid.Row = rowIdx;
        }


        /// <summary>
        /// components owns the binding sources and the ErrorProvider, so disposing it releases them
        /// with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Designer setup. The grid is read-only and takes its columns and styles from the
        /// resources. The address binding source follows editBindingSource through DataMember
        /// "Anschrift", and KeyPreview lets OnKeyUp see child-control keys.
        /// </summary>
        void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(MandantOssNiederlWarenlForm));
            grid = new ProfessionalFlexGrid();
            toolStripEx = new ToolStripEx();
            newStripBn = new ToolStripButton();
            removeStripBn = new ToolStripButton();
            editControl = new EditBaseControl();
            label1 = new Label();
            editGueltigLb = new Label();
            editGueltigBisTxt = new TextBox();
            editGueltigAbTxt = new TextBox();
            editAnschriftOrtTxt = new TextBox();
            editAnschriftPlzOrtLb = new Label();
            editAnschriftPlzTxt = new TextBox();
            editAnschriftHausNrZusatzTxt = new TextBox();
            editAnschriftHausNrTxt = new TextBox();
            editAnschriftStrHnLb = new Label();
            editAnschriftStrasseTxt = new TextBox();
            editHandelsnameLb = new Label();
            editHandelsnameTxt = new TextBox();
            editStNrLb = new Label();
            editStNrTxt = new TextBox();
            editUStIdNrLb = new Label();
            editUStIdNrTxt = new TextBox();
            editAnschriftLandCb = new ComboBox();
            editAnschriftLandLb = new Label();
            editArtLb = new Label();
            editArtCb = new ComboBox();
            panel1 = new Panel();
            ueberBn = new Button();
            abbrBn = new Button();
            editBindingSource = new BindingSource(components);
            editAnschriftBindingSource = new BindingSource(components);
            errorProvider = new ErrorProvider(components);
            ((ISupportInitialize)(grid)).BeginInit();
            toolStripEx.SuspendLayout();
            editControl.SuspendLayout();
            panel1.SuspendLayout();
            ((ISupportInitialize)(editBindingSource)).BeginInit();
            ((ISupportInitialize)(editAnschriftBindingSource)).BeginInit();
            ((ISupportInitialize)(errorProvider)).BeginInit();
            SuspendLayout();
            // 
            // grid
            // 
            grid.AllowDragging = AllowDraggingEnum.None;
            grid.AllowEditing = false;
            grid.AutoGenerateColumns = false;
            grid.AutoResize = false;
            grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
            grid.Dock = DockStyle.Fill;
            grid.DrawMode = DrawModeEnum.OwnerDraw;
            grid.ExtendLastCol = true;
            grid.Location = new Point(0, 25);
            grid.Name = "grid";
            grid.Rows.Count = 1;
            grid.Rows.DefaultSize = 17;
            grid.SelectionMode = SelectionModeEnum.Row;
            grid.ShowErrors = true;
            grid.Size = new Size(664, 119);
            grid.StyleInfo = resources.GetString("grid.StyleInfo");
            grid.TabIndex = 0;
            grid.AfterSort += Grid_AfterSort;
            grid.AfterSelChange += Grid_AfterSelChange;
            grid.GetUnboundValue += Grid_GetUnboundValue;
            grid.SetUnboundValue += Grid_SetUnboundValue;
            grid.GetCellErrorInfo += Grid_GetCellErrorInfo;
            // 
            // toolStripEx
            // 
            toolStripEx.GripStyle = ToolStripGripStyle.Hidden;
            toolStripEx.Items.AddRange(new ToolStripItem[] { newStripBn, removeStripBn });
            toolStripEx.Location = new Point(0, 0);
            toolStripEx.Name = "toolStripEx";
            toolStripEx.Size = new Size(664, 25);
            toolStripEx.TabIndex = 1;
            toolStripEx.Text = "toolStripEx1";
            // 
            // newStripBn
            // 
            newStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            newStripBn.Image = Vallalia.Properties.Resources.NewDocument;
            newStripBn.ImageTransparentColor = Color.Magenta;
            newStripBn.Name = "newStripBn";
            newStripBn.Size = new Size(23, 22);
            newStripBn.Text = "Neue Einrichtung anlegen";
            newStripBn.Click += NewStripBn_Click;
            // 
            // removeStripBn
            // 
            removeStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            removeStripBn.Image = Vallalia.Properties.Resources.Delete;
            removeStripBn.ImageTransparentColor = Color.Magenta;
            removeStripBn.Name = "removeStripBn";
            removeStripBn.Size = new Size(23, 22);
            removeStripBn.Text = "Einrichtung entfernen";
            removeStripBn.Click += RemoveStripBn_Click;
            // 
            // editControl
            // 
            editControl.AutoScroll = true;
            editControl.Controls.Add(label1);
            editControl.Controls.Add(editGueltigLb);
            editControl.Controls.Add(editGueltigBisTxt);
            editControl.Controls.Add(editGueltigAbTxt);
            editControl.Controls.Add(editAnschriftOrtTxt);
            editControl.Controls.Add(editAnschriftPlzOrtLb);
            editControl.Controls.Add(editAnschriftPlzTxt);
            editControl.Controls.Add(editAnschriftHausNrZusatzTxt);
            editControl.Controls.Add(editAnschriftHausNrTxt);
            editControl.Controls.Add(editAnschriftStrHnLb);
            editControl.Controls.Add(editAnschriftStrasseTxt);
            editControl.Controls.Add(editHandelsnameLb);
            editControl.Controls.Add(editHandelsnameTxt);
            editControl.Controls.Add(editStNrLb);
            editControl.Controls.Add(editStNrTxt);
            editControl.Controls.Add(editUStIdNrLb);
            editControl.Controls.Add(editUStIdNrTxt);
            editControl.Controls.Add(editAnschriftLandCb);
            editControl.Controls.Add(editAnschriftLandLb);
            editControl.Controls.Add(editArtLb);
            editControl.Controls.Add(editArtCb);
            editControl.Dock = DockStyle.Bottom;
            editControl.Headline = false;
            editControl.Location = new Point(0, 144);
            editControl.Name = "editControl";
            editControl.Size = new Size(664, 249);
            editControl.TabIndex = 0;
            editControl.Text = "Fester Niederlassung oder andere Einrichtung zur Lieferung von Waren";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 216);
            label1.Margin = new Padding(3, 0, 0, 0);
            label1.Name = "label1";
            label1.Size = new Size(63, 13);
            label1.TabIndex = 21;
            label1.Text = "Postleitzahl,";
            // 
            // editGueltigLb
            // 
            editGueltigLb.AutoSize = true;
            editGueltigLb.Location = new Point(12, 6);
            editGueltigLb.Name = "editGueltigLb";
            editGueltigLb.Size = new Size(72, 13);
            editGueltigLb.TabIndex = 0;
            editGueltigLb.Text = "gültig von, bis";
            // 
            // editGueltigBisTxt
            // 
            editGueltigBisTxt.Location = new Point(364, 3);
            editGueltigBisTxt.Name = "editGueltigBisTxt";
            editGueltigBisTxt.Size = new Size(110, 20);
            editGueltigBisTxt.TabIndex = 2;
            // 
            // editGueltigAbTxt
            // 
            editGueltigAbTxt.Location = new Point(249, 3);
            editGueltigAbTxt.Name = "editGueltigAbTxt";
            editGueltigAbTxt.Size = new Size(109, 20);
            editGueltigAbTxt.TabIndex = 1;
            // 
            // editAnschriftOrtTxt
            // 
            editAnschriftOrtTxt.Location = new Point(325, 213);
            editAnschriftOrtTxt.Name = "editAnschriftOrtTxt";
            editAnschriftOrtTxt.Size = new Size(149, 20);
            editAnschriftOrtTxt.TabIndex = 20;
            // 
            // editAnschriftPlzOrtLb
            // 
            editAnschriftPlzOrtLb.AutoSize = true;
            editAnschriftPlzOrtLb.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            editAnschriftPlzOrtLb.Location = new Point(75, 216);
            editAnschriftPlzOrtLb.Margin = new Padding(0, 0, 3, 0);
            editAnschriftPlzOrtLb.Name = "editAnschriftPlzOrtLb";
            editAnschriftPlzOrtLb.Size = new Size(24, 13);
            editAnschriftPlzOrtLb.TabIndex = 18;
            editAnschriftPlzOrtLb.Text = "Ort";
            // 
            // editAnschriftPlzTxt
            // 
            editAnschriftPlzTxt.Location = new Point(249, 213);
            editAnschriftPlzTxt.Name = "editAnschriftPlzTxt";
            editAnschriftPlzTxt.Size = new Size(70, 20);
            editAnschriftPlzTxt.TabIndex = 19;
            // 
            // editAnschriftHausNrZusatzTxt
            // 
            editAnschriftHausNrZusatzTxt.Location = new Point(449, 187);
            editAnschriftHausNrZusatzTxt.Name = "editAnschriftHausNrZusatzTxt";
            editAnschriftHausNrZusatzTxt.Size = new Size(25, 20);
            editAnschriftHausNrZusatzTxt.TabIndex = 17;
            // 
            // editAnschriftHausNrTxt
            // 
            editAnschriftHausNrTxt.Location = new Point(408, 187);
            editAnschriftHausNrTxt.Name = "editAnschriftHausNrTxt";
            editAnschriftHausNrTxt.Size = new Size(35, 20);
            editAnschriftHausNrTxt.TabIndex = 16;
            // 
            // editAnschriftStrHnLb
            // 
            editAnschriftStrHnLb.AutoSize = true;
            editAnschriftStrHnLb.Location = new Point(12, 190);
            editAnschriftStrHnLb.Name = "editAnschriftStrHnLb";
            editAnschriftStrHnLb.Size = new Size(186, 13);
            editAnschriftStrHnLb.TabIndex = 14;
            editAnschriftStrHnLb.Text = "Straße, Hausnummer, HausNr. Zusatz";
            // 
            // editAnschriftStrasseTxt
            // 
            editAnschriftStrasseTxt.Location = new Point(249, 187);
            editAnschriftStrasseTxt.Name = "editAnschriftStrasseTxt";
            editAnschriftStrasseTxt.Size = new Size(153, 20);
            editAnschriftStrasseTxt.TabIndex = 15;
            // 
            // editHandelsnameLb
            // 
            editHandelsnameLb.AutoSize = true;
            editHandelsnameLb.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            editHandelsnameLb.Location = new Point(12, 164);
            editHandelsnameLb.Name = "editHandelsnameLb";
            editHandelsnameLb.Size = new Size(83, 13);
            editHandelsnameLb.TabIndex = 12;
            editHandelsnameLb.Text = "Handelsname";
            // 
            // editHandelsnameTxt
            // 
            editHandelsnameTxt.Location = new Point(249, 161);
            editHandelsnameTxt.Name = "editHandelsnameTxt";
            editHandelsnameTxt.Size = new Size(225, 20);
            editHandelsnameTxt.TabIndex = 13;
            // 
            // editStNrLb
            // 
            editStNrLb.AutoSize = true;
            editStNrLb.Location = new Point(12, 127);
            editStNrLb.Name = "editStNrLb";
            editStNrLb.Size = new Size(202, 26);
            editStNrLb.TabIndex = 9;
            editStNrLb.Text = "Steuernummer, sofern die Niederlassung/\r\nEinrichtung über keine USt-IdNr verfügt.\r\n";
            // 
            // editStNrTxt
            // 
            editStNrTxt.Location = new Point(249, 124);
            editStNrTxt.Name = "editStNrTxt";
            editStNrTxt.Size = new Size(225, 20);
            editStNrTxt.TabIndex = 10;
            // 
            // editUStIdNrLb
            // 
            editUStIdNrLb.AutoSize = true;
            editUStIdNrLb.Location = new Point(12, 101);
            editUStIdNrLb.Name = "editUStIdNrLb";
            editUStIdNrLb.Size = new Size(145, 13);
            editUStIdNrLb.TabIndex = 7;
            editUStIdNrLb.Text = "USt-IdNr. mit Länderkennung";
            // 
            // editUStIdNrTxt
            // 
            editUStIdNrTxt.Location = new Point(249, 98);
            editUStIdNrTxt.Name = "editUStIdNrTxt";
            editUStIdNrTxt.Size = new Size(225, 20);
            editUStIdNrTxt.TabIndex = 8;
            // 
            // editAnschriftLandCb
            // 
            editAnschriftLandCb.DropDownStyle = ComboBoxStyle.DropDownList;
            editAnschriftLandCb.FormattingEnabled = true;
            editAnschriftLandCb.Location = new Point(249, 71);
            editAnschriftLandCb.Name = "editAnschriftLandCb";
            editAnschriftLandCb.Size = new Size(225, 21);
            editAnschriftLandCb.TabIndex = 6;
            editAnschriftLandCb.SelectionChangeCommitted += EditCbs_SelectionChangeCommitted;
            // 
            // editAnschriftLandLb
            // 
            editAnschriftLandLb.AutoSize = true;
            editAnschriftLandLb.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            editAnschriftLandLb.Location = new Point(12, 74);
            editAnschriftLandLb.Name = "editAnschriftLandLb";
            editAnschriftLandLb.Size = new Size(231, 13);
            editAnschriftLandLb.TabIndex = 5;
            editAnschriftLandLb.Text = "Staat der umsatzsteuerlichen Erfassung";
            // 
            // editArtLb
            // 
            editArtLb.AutoSize = true;
            editArtLb.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            editArtLb.Location = new Point(12, 47);
            editArtLb.Name = "editArtLb";
            editArtLb.Size = new Size(113, 13);
            editArtLb.TabIndex = 3;
            editArtLb.Text = "Art der Einrichtung";
            // 
            // editArtCb
            // 
            editArtCb.DropDownStyle = ComboBoxStyle.DropDownList;
            editArtCb.FormattingEnabled = true;
            editArtCb.Location = new Point(249, 44);
            editArtCb.Name = "editArtCb";
            editArtCb.Size = new Size(225, 21);
            editArtCb.TabIndex = 4;
            editArtCb.SelectionChangeCommitted += EditCbs_SelectionChangeCommitted;
            // 
            // panel1
            // 
            panel1.BackColor = Color.FromArgb(235, 239, 248);
            panel1.Controls.Add(ueberBn);
            panel1.Controls.Add(abbrBn);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new Point(0, 393);
            panel1.Name = "panel1";
            panel1.Size = new Size(664, 42);
            panel1.TabIndex = 1;
            // 
            // ueberBn
            // 
            ueberBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            ueberBn.Location = new Point(465, 6);
            ueberBn.Name = "ueberBn";
            ueberBn.Size = new Size(106, 23);
            ueberBn.TabIndex = 0;
            ueberBn.Text = "Übernehmen";
            ueberBn.UseVisualStyleBackColor = true;
            ueberBn.Click += UeberBn_Click;
            // 
            // abbrBn
            // 
            abbrBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            abbrBn.Location = new Point(577, 6);
            abbrBn.Name = "abbrBn";
            abbrBn.Size = new Size(75, 23);
            abbrBn.TabIndex = 1;
            abbrBn.Text = "Abbrechen";
            abbrBn.UseVisualStyleBackColor = true;
            abbrBn.Click += AbbrBn_Click;
            // 
            // editBindingSource
            // 
            editBindingSource.DataSource = typeof(OssNiederlWarenl);
            // 
            // editAnschriftBindingSource
            // 
            editAnschriftBindingSource.DataMember = "Anschrift";
            editAnschriftBindingSource.DataSource = editBindingSource;
            editAnschriftBindingSource.CurrentItemChanged += editAnschriftBindingSource_CurrentItemChanged;
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // MandantOssNiederlWarenlForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(664, 435);
            Controls.Add(grid);
            Controls.Add(editControl);
            Controls.Add(toolStripEx);
            Controls.Add(panel1);
            KeyPreview = true;
            MinimumSize = new Size(600, 400);
            Name = "MandantOssNiederlWarenlForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "OSS Niederlassungen/Warenlieferer";
            ((ISupportInitialize)(grid)).EndInit();
            toolStripEx.ResumeLayout(false);
            toolStripEx.PerformLayout();
            editControl.ResumeLayout(false);
            editControl.PerformLayout();
            panel1.ResumeLayout(false);
            ((ISupportInitialize)(editBindingSource)).EndInit();
            ((ISupportInitialize)(editAnschriftBindingSource)).EndInit();
            ((ISupportInitialize)(errorProvider)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
