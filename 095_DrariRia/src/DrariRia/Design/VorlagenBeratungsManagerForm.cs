/*
 * Shows an editing control for a Fachbereich's VorlagenBeratungsManager groups and closes with OK
 * or Cancel. Übernehmen lets the control finish its edit; Abbrechen puts the control's backup
 * groups back into the list.
 */
namespace DrariRia.Design
{
    using System;
    using Vallalia.Common;
    using DrariRia.Models;

    internal partial class VorlagenBeratungsManagerForm : System.Windows.Forms.Form
    {
        private readonly Fachbereich fb;

        public VorlagenBeratungsManagerForm(string laufwerk, Fachbereich fb)
        {
            this.InitializeComponent();
            this.fb = fb;
            this.BackColor = VallaliaColorTable.StammBackColor;

            this._editVorlagenBMControl.Init(this.fb, laufwerk);
        }

        private void uebernehmenBn_Click(object sender, EventArgs e)
        {
            this._editVorlagenBMControl.EditFinish();

            // Setting DialogResult on a modal form closes it, so no explicit Close is needed.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void cancelBn_Click(object sender, EventArgs e)
        {
            var orgRaiseListChangedEvents = this.fb.VorlagenBeratungsManager.RaiseListChangedEvents;

            // List events are off while the content is swapped, so bound views don't react to each
            // clear and add.
            this.fb.VorlagenBeratungsManager.RaiseListChangedEvents = false;
            this.fb.VorlagenBeratungsManager.Clear();
            this.fb.VorlagenBeratungsManager.AddRange(this._editVorlagenBMControl.BackupGroups);

            foreach (FBVorlagenGruppe group in Fachbereich.GetFlatVorlagenGruppen(this.fb.VorlagenBeratungsManager))
            {
                // Re-linking each group to the Fachbereich keeps its earlier Changed flag by
                // saving and restoring it.
                var changed = group.Changed;
                group.Fachbereich = this.fb;
                group.Changed = changed;
            }

            this.fb.VorlagenBeratungsManager.RaiseListChangedEvents = orgRaiseListChangedEvents;

            // One ResetBindings replaces the suppressed events, but only if events were on before.
            if (orgRaiseListChangedEvents)
            {
                this.fb.VorlagenBeratungsManager.ResetBindings();
            }

            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
    }
}
