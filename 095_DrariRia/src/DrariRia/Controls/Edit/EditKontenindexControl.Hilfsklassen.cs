/*
 * Nested helper types for the account index editor. KtoZuordnung pairs one Sachkonto with one
 * Kontenplan, so that a grid row can read and write that account's number and its four
 * descriptions for that chart and raise PropertyChanged after each change. DisplayEnum pairs an
 * enum value with display text. InsertForm is a small modal text-entry dialog driven by two
 * callbacks: one rewrites the text when the box loses focus, the other decides whether OK may
 * close the dialog. ShowDialogGueltigAb uses it to ask for a "valid from" date and parses the
 * accepted text back into its ref parameter.
 */
using C1.Win.C1FlexGrid;
using Vallalia.Rechnungswesen;
using Rechnungswesen.DALC;
using Rechnungswesen.DataTables;
using Rechnungswesen.Lib;
using VallaliaBasis.Lib;
using DrariRia.Lib;
using Vallalia.Common.Controls;
using Vallalia.Common.Controls.TableBind;
using Vallalia.Rechnungswesen.Datenerfassung;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DrariRia.Controls.Edit
{
    internal partial class EditKontenindexControl : EditBaseControl
    {
        /// <summary>Für die Grids. Diese Inteface implementiert alles wichtiges für das data binding.</summary>
        private sealed class KtoZuordnung : INotifyPropertyChanged, IComparable<KtoZuordnung>
        {
            /// <summary>
            /// Both references are fixed at construction, so each instance stays tied to one
            /// account and one chart for its whole life.
            /// </summary>
            private readonly Sachkonto konto;
            private readonly Kontenplan kontenplan;

            internal KtoZuordnung(Sachkonto konto, Kontenplan kontenplan)
            {
                this.konto = konto;
                this.kontenplan = kontenplan;
            }

            public long KontenplanNr { get { return kontenplan.Nummer; } }
            public string KontenplanBez { get { return kontenplan.Bezeichnung; } }
            /// <summary>
            /// The setter hands the whole Kontenplan, not just its number, to SetKontonummer and
            /// then notifies bound controls.
            /// </summary>
            public string Kontonummer
            {
                get { return konto.GetKontonummer(kontenplan.Nummer); }
                set
                {
                    konto.SetKontonummer(kontenplan, value);
                    OnPropertyChanged("Kontonummer");
                }
            }

            /// <summary>
            /// Each description setter passes the three current values plus the new one, because
            /// SetBezeichnungen overwrites all four fields at once. The event is raised only when
            /// an assignment for this chart exists or could be created.
            /// </summary>
            public string BezeichnungFibu
            {
                get { return konto.GetKontoBezeichnungFibu(kontenplan.Nummer, true); }
                set
                {
                    if (SetBezeichnungen(value, BezeichnungJAB, BezeichnungFremd, BezeichnungFremdJAB))
                        OnPropertyChanged("BezeichnungFibu");
                }
            }

            public string BezeichnungJAB
            {
                get { return konto.GetKontoBezeichnungJAB(kontenplan.Nummer, true); }
                set
                {
                    if (SetBezeichnungen(BezeichnungFibu, value, BezeichnungFremd, BezeichnungFremdJAB))
                        OnPropertyChanged("BezeichnungJAB");
                }
            }

            public string BezeichnungFremd
            {
                get { return konto.GetKontoBezeichnungFremd(kontenplan.Nummer, true); }
                set
                {
                    if (SetBezeichnungen(BezeichnungFibu, BezeichnungJAB, value, BezeichnungFremdJAB))
                        OnPropertyChanged("BezeichnungFremd");
                }
            }

            public string BezeichnungFremdJAB
            {
                get { return konto.GetKontoBezeichnungFremdJAB(kontenplan.Nummer, true); }
                set
                {
                    if (SetBezeichnungen(BezeichnungFibu, BezeichnungJAB, BezeichnungFremd, value))
                        OnPropertyChanged("BezeichnungFremdJAB");
                }
            }

            /// <summary>
            /// If the account has no assignment for this chart yet, one is created by setting an
            /// empty account number, and then it is looked up again. When the lookup still finds
            /// nothing, no field is written and false is returned, so the caller raises no event.
            /// </summary>
            private bool SetBezeichnungen(string bezeichnungFibu, string bezeichnungJAB, string bezeichnungFremd, string bezeichnungFremdJAB)
            {

                if (konto.FindKontozuordnung(kontenplan.Nummer) == null)
                    konto.SetKontonummer(kontenplan, string.Empty);

                var kzo = konto.FindKontozuordnung(kontenplan.Nummer);
                if (kzo == null)
                    return false;

                kzo.BezeichnungFibu = bezeichnungFibu;
                kzo.BezeichnungJAB = bezeichnungJAB;
                kzo.BezeichnungFremd = bezeichnungFremd;
                kzo.BezeichnungFremdJAB = bezeichnungFremdJAB;
                return true;
            }

            internal Kontenplan Kontenplan
            {
                get { return kontenplan; }
            }

            public event PropertyChangedEventHandler PropertyChanged;
            private void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Orders instances by chart number only, so sorting a list of rows sorts them by
            /// Kontenplan number. It expects a non-null other.
            /// </summary>
            public int CompareTo(KtoZuordnung other)
            {
                return this.kontenplan.Nummer.CompareTo(other.kontenplan.Nummer);
            }
        }

        /// <summary>
        /// ToString returns Bezeichnung, so list controls show the text while Wert carries the enum
        /// value.
        /// </summary>
        private sealed class DisplayEnum
        {
            public string Bezeichnung { get; set; }
            public Enum Wert { get; set; }
            public override string ToString()
            {
                return Bezeichnung;
            }
        }

        private sealed class InsertForm : Form
        {
            /// <summary>
            /// CheckTextBoxValueCallBack decides whether OK may close the dialog.
            /// LeaveTextBoxCallBack returns the text that replaces the box content when it loses
            /// focus.
            /// </summary>
            internal delegate bool CheckTextBoxValueCallBack(string text);
            internal delegate string LeaveTextBoxCallBack(string text);

            readonly private TextBox textTxt;
            readonly private Button abbrBn;
            readonly private Button okBn;
            readonly private CheckTextBoxValueCallBack textBoxTextCallBack;
            readonly private LeaveTextBoxCallBack leaveTextBoxCallBack;

            /// <summary>
            /// The layout is built in code. The two callbacks are stored for okBn_Click and
            /// textTxt_Leave.
            /// </summary>
            internal InsertForm(CheckTextBoxValueCallBack textBoxTextCallBack, LeaveTextBoxCallBack leaveTextBoxCallBack)
            {
                this.textTxt = new TextBox();
                this.abbrBn = new Button();
                this.okBn = new Button();
                this.SuspendLayout();
                // 
                // textTxt
                // 
                this.textTxt.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                | AnchorStyles.Right)));
                this.textTxt.Location = new Point(12, 12);
                this.textTxt.Size = new Size(336, 20);
                this.textTxt.TabIndex = 0;
                this.textTxt.KeyUp += textTxt_KeyUp;
                this.textTxt.Leave += textTxt_Leave;
                // 
                // abbrBn
                // 
                this.abbrBn.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
                this.abbrBn.Location = new Point(273, 38);
                this.abbrBn.Size = new Size(75, 23);
                this.abbrBn.TabIndex = 2;
                this.abbrBn.Text = "Abbrechen";
                this.abbrBn.UseVisualStyleBackColor = true;
                this.abbrBn.Click += abbrBn_Click;
                // 
                // okBn
                // 
                this.okBn.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
                this.okBn.Location = new Point(192, 38);
                this.okBn.Size = new Size(75, 23);
                this.okBn.TabIndex = 1;
                this.okBn.Text = "OK";
                this.okBn.UseVisualStyleBackColor = true;
                this.okBn.Click += okBn_Click;
                // 
                // InsertForm
                // 
                this.AutoScaleDimensions = new SizeF(6F, 13F);
                this.AutoScaleMode = AutoScaleMode.Font;
                this.ClientSize = new Size(360, 74);                
                this.Controls.Add(this.okBn);
                this.Controls.Add(this.abbrBn);
                this.Controls.Add(this.textTxt);
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.StartPosition = FormStartPosition.CenterParent;
                this.ResumeLayout(false);
                this.PerformLayout();

                this.textBoxTextCallBack = textBoxTextCallBack;
                this.leaveTextBoxCallBack = leaveTextBoxCallBack;
            }

            public string TextBoxText { get { return this.textTxt.Text; } set { this.textTxt.Text = value; } }

            /// <summary>
            /// Returns true only when the user confirmed with OK and the check callback accepted
            /// the text; gueltigAb then holds the parsed date. On cancel it returns false and
            /// leaves gueltigAb unchanged.
            /// </summary>
            internal static bool ShowDialogGueltigAb(IWin32Window owner, Sachkonto sachkonto, Sachkontodaten sachkontoDaten, ref DateTime gueltigAb)
            {
                // Accepts six or eight digits, with or without dots and with a two- or four-digit
                // year. The null provider means the current culture is used.
                string[] formats = new string[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" };

                // Trims the input and rewrites any parseable entry as dd.MM.yyyy. Anything else
                // becomes empty, so invalid text is erased when focus leaves the box.
                LeaveTextBoxCallBack leaveCall = delegate(string text)
                {
                    DateTime datum;
                    text = text.Trim();
                    if (DateTime.TryParseExact(text, formats, null, DateTimeStyles.None, out datum))
                    {
                        return datum.ToString("dd.MM.yyyy");
                    }

                    return string.Empty;
                };

                // Rejects unparseable text with a message. When an existing period is being edited
                // and the date equals its current GueltigAb, the date is accepted without a
                // collision check, since that date belongs to the period itself. Otherwise the
                // date is rejected if the account already has data for it.
                using (InsertForm form = new InsertForm(delegate(string text)
            {
                DateTime datum;
                text = text.Trim();
                if (!DateTime.TryParseExact(text, formats, null, DateTimeStyles.None, out datum))
                {
                    MessageBox.Show("Bitte geben Sie ein gültiges Datum an.", "Kein Datum angegeben.");
                    return false;
                }
                if (sachkontoDaten != null)
                {
                    if (sachkontoDaten.GueltigAb.Date == datum.Date)
                        return true;
                }
                if (sachkonto.ExistsDaten(datum))
                {
                    MessageBox.Show("Zum angegebenem Gültigskeitsdatum existieren bereits Daten",
                        "Gültigskeitsdatum bereits vergeben.");
                    return false;

                }

                return true;
                }, leaveCall))
                {
                    // The title differs between creating a new validity period and changing the
                    // current one.
                    form.Text = sachkontoDaten == null ? "Gültig ab für den neuen Gültigkeitszeitraum angeben" : "Gültig ab für den akt. Gültigkeitszeitraum ändern";
                    // DateTime.MinValue is treated as "no date" and shows an empty box.
                    form.TextBoxText = gueltigAb > DateTime.MinValue ? gueltigAb.ToString("dd.MM.yyyy") : string.Empty;
                    if (form.ShowDialog(owner) == DialogResult.OK)
                    {
                        // The dialog only returns text, so it is parsed again here. The parse
                        // result is ignored because OK can only be reached after the check
                        // callback parsed the same text.
                        DateTime.TryParseExact(form.TextBoxText.Trim(), formats, null, DateTimeStyles.None, out gueltigAb);
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Closing a modal form without setting DialogResult yields Cancel, so
            /// ShowDialogGueltigAb returns false.
            /// </summary>
            private void abbrBn_Click(object sender, EventArgs e)
            {
                Close();
            }

            /// <summary>
            /// DialogResult is set to OK only when the check passes; otherwise the dialog stays
            /// open for correction.
            /// </summary>
            private void okBn_Click(object sender, EventArgs e)
            {
                if (textBoxTextCallBack(this.TextBoxText))
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    Close();
                }
            }

            /// <summary>
            /// Clicking OK moves focus off the text box, so this normally runs first and the check
            /// sees the normalized text.
            /// </summary>
            private void textTxt_Leave(object sender, EventArgs e)
            {
                this.textTxt.Text = this.leaveTextBoxCallBack(this.textTxt.Text);
            }

            /// <summary>
            /// Return moves focus to OK, which triggers the leave callback, but it does not click
            /// the button.
            /// </summary>
            private void textTxt_KeyUp(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Return)
                    okBn.Focus();
            }
        }
    }
}
