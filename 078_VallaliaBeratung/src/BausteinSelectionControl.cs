/*
 * Shows text modules grouped in a tree and lets the selected one be edited in a property grid.
 * DisplayBausteine stores vallaliaLw and textTyp and rebuilds the tree. Each group becomes a top
 * node, and each of its modules becomes a child node that carries the module object in its Tag.
 * BausteinSelectedEdit builds an editable object from the selected child and those stored values,
 * so DisplayBausteine has to run first. Property grid edits raise BausteinEdit, and tree
 * double-clicks are passed on as the control's own events. Bausteintext is an immutable struct
 * whose default value reports IsValid as false.
 */
using System;
using Vallalia.Common.Controls;
using System.Windows.Forms;
using Vallalia.Beratung.Editable;
using System.Drawing;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Steuerelement für die Auswahl und Bearbeitung eines Textbausteines.
    /// </summary>
    [System.ComponentModel.Description("Steuerelement für die Auswahl und Bearbeitung eines Textbausteines")]
	public partial class BausteinSelectionControl : UserControl
	{
        /// <summary>
        /// Set only by DisplayBausteine and read by BausteinSelectedEdit; it stays null until the
        /// first DisplayBausteine call.
        /// </summary>
        private string vallaliaLw;
        private TextTyp textTyp;

        public event EventHandler BausteinEdit;

        public BausteinSelectionControl()
		{
			InitializeComponent();
		}

        public BausteinEditableBase BausteinInEdit
        {
            // Returns null when the grid holds nothing or holds an object of another type.
            get { return propertyGrid.SelectedObject as BausteinEditableBase; }
            set { propertyGrid.SelectedObject = value; }
        }

        public BausteinKuerzelBase BausteinSelected
        {
            get 
            {
                TreeNode tn = bausteineTree.SelectedNode;
                // Group nodes get no Tag, so selecting a group header yields null, just like
                // having no selection.
                if (tn != null)
                    return tn.Tag as BausteinKuerzelBase;
                return null;
            }
        }

        public BausteinEditableBase BausteinSelectedEdit
        {
            get
            {
                // Builds a new editable object on every read, from the selected module's number
                // plus the textTyp and vallaliaLw kept from the last DisplayBausteine call.
                if (BausteinSelected != null)
                    return BausteinEditableBase.GetEditableBaustein(new Bausteintext(textTyp, BausteinSelected), vallaliaLw);
                return null;
            }
        }

        public void DisplayBausteine(string vallaliaLw, TextTyp textTyp, BausteinKuerzelCollection kuerzelCol)
        {
            this.vallaliaLw = vallaliaLw;
            this.textTyp = textTyp;
            
            // Clearing first means that repeated calls replace the tree instead of appending to
            // it.
            bausteineTree.Nodes.Clear();

            foreach(BausteinGruppen gr in kuerzelCol.GetGruppen())
            {
                TreeNode grNode = new TreeNode();
                grNode.Text = gr.Bezeichnung;
                bausteineTree.Nodes.Add(grNode);

                foreach (BausteinKuerzelBase bs in kuerzelCol.GetBausteineByGruppe(gr))
                {
                    TreeNode tn = new TreeNode();
                    tn.Text = bs.Beschreibung;
                    tn.Tag = bs;
                    grNode.Nodes.Add(tn);
                }
            }
        }

        private void propertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            // BausteinEdit is raised only while the grid shows a BausteinEditableBase.
            if (BausteinInEdit != null)
                this.OnBausteinEdit(EventArgs.Empty);
        }

        private void bausteineTree_DoubleClick(object sender, EventArgs e)
        {
            this.OnDoubleClick(e);
        }

        private void bausteineTree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Maps the point from tree coordinates through screen coordinates to this control's
            // client coordinates, so listeners get positions relative to the whole UserControl
            // rather than to the tree inside the split panel.
            Point p = bausteineTree.PointToScreen(new Point(e.X, e.Y));
            p = this.PointToClient(p);
            this.OnMouseDoubleClick(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
        }
  
        protected virtual void OnBausteinEdit(EventArgs e)
        {
            if (BausteinEdit != null)
                BausteinEdit(this, e);
        }
	}


  #region Hilfsklassen

	//Hilfs-Classes
	//--------------- structurs
	//primäre Arguments-Struktur, alle Arguments(Inhalt) in ihr Vorkommen ergeben die temporäre Arguments-Collection(Name)
	[Serializable]
	public struct Bausteintext
	{
		
		/// <summary>
		/// Created by the parameterless struct constructor, so every field is null or default and
		/// isValid is false; that is how it differs from any value built by the other constructors.
		/// </summary>
		public static readonly Bausteintext InValid = new Bausteintext();

		/// <summary>
		/// Only KuerzelNr is used as the key here; the complete text and the arguments stay empty.
		/// </summary>
		public Bausteintext(TextTyp textTyp, BausteinKuerzelBase objekt) : 
			this(string.Empty, objekt.KuerzelNr.ToString(), string.Empty, textTyp, objekt)
		{
		}

		internal Bausteintext(string completetext, string kuerzel, string arguments, TextTyp textTyp, BausteinKuerzelBase objekt)
		{
			this.completetext = completetext;
			this.kuerzel = kuerzel;
			this.arguments = arguments;
			this.textTyp = textTyp;
			this.objekt = objekt;
			isValid = true;
		}	

		private readonly string completetext;
		private readonly string kuerzel;
		private readonly string arguments;
		private readonly TextTyp textTyp;
		private readonly BausteinKuerzelBase objekt;

		private readonly bool isValid;

		public string CompleteText{get{return completetext;}} //komplette Exportbaustein-Text ($..[...]$) für das Ok-Evnt für den Beratung-Editor UC

		public string Kuerzel{get{return kuerzel;}}  //Kürzel ist auch der Key für die Datenbank-Objekte

		public string Arguments{get{return arguments;}}     //Arguments sind jene Bausteininhalte welche durch replace werte im vorgegebenen Text ein neu erstelltent Text generieren [....]
        
		public TextTyp TextTyp
		{get{return textTyp;}}

		public BausteinKuerzelBase Objekt
		{get{return objekt;}}// angesprochene Exportbaustein-Instanz

		public ArgumentNameCollection GetArguments(TextTyp textTyp)
		{
			// Uses the textTyp passed in rather than the stored field, and returns an empty
			// collection instead of null when no object is attached.
			if (Objekt != null)
				return Objekt.GetArgumentNamen(new ArgumentCollection(Arguments,textTyp));
			else
				return new ArgumentNameCollection();
		}

		public bool IsValid{get{return isValid;}} //um union-results zu prüfen

	}

    #endregion Hilfsklassen
}
