/*
 * Asks the user to pick one kind of account value from the kinds the caller allows. The
 * constructor copies the allowed kinds and hides the radio button of each kind that is not among
 * them. OnShown unchecks all three buttons, so there is no preselection. OK maps the checked
 * button to a KontenwertArt, stores it for the WertArt property and closes with DialogResult OK.
 * If no mapping succeeds, the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Controls;

namespace Vallalia.Beratung
{
    internal partial class FormWerteartAuswahl : Form
    {
        /// <summary>
        /// Holds a kind other than None only after a successful OK click, because each click first
        /// resets it to None.
        /// </summary>
        private KontenwertArt wertArt;
        private readonly List<KontenwertArt> selectableArtenList;

        public FormWerteartAuswahl(IEnumerable<KontenwertArt> selectableArten, string windowTitle, string description)
        {
            InitializeComponent();
            // An empty sequence is accepted but hides every button, so OK can then never succeed.
            if (selectableArten == null) throw new ArgumentNullException("selectableArten");
            Text = windowTitle;
            descriptionLb.Text = description;
            // The copy fixes the allowed set at construction, and the later Contains checks read
            // only this copy.
            selectableArtenList = new List<KontenwertArt>(selectableArten);
            fibuRadio.Visible = selectableArtenList.Contains(KontenwertArt.Fibu);
            handelsbilanzRadio.Visible = selectableArtenList.Contains(KontenwertArt.Bilanz);
            steuerbilanzRadio.Visible = selectableArtenList.Contains(KontenwertArt.BilanzST);
        }

        public KontenwertArt WertArt
        {
            get { return wertArt; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Clears any checked state so the user has to make an explicit choice.
            fibuRadio.Checked = false;
            handelsbilanzRadio.Checked = false;
            steuerbilanzRadio.Checked = false;
        }

        private void okBn_Click(object sender, EventArgs e)
        {
            wertArt = KontenwertArt.None;
            // Each branch also checks the allowed list, so a hidden button cannot yield a kind.
            // For example, with {Bilanz, BilanzST} allowed and Handelsbilanz checked, the result
            // is Bilanz.
            if(fibuRadio.Checked && selectableArtenList.Contains(KontenwertArt.Fibu))
                wertArt = KontenwertArt.Fibu;
            else if(handelsbilanzRadio.Checked && selectableArtenList.Contains(KontenwertArt.Bilanz))
                wertArt = KontenwertArt.Bilanz;
            else if(steuerbilanzRadio.Checked && selectableArtenList.Contains(KontenwertArt.BilanzST))
                wertArt = KontenwertArt.BilanzST;
                
            // None means no allowed button was checked, so a hint is shown and the dialog stays
            // open.
            if (wertArt == KontenwertArt.None)
            {
                MessageBox.Show(this, "Bitte eine Werteart auswählen.", "Werteart auswählen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
