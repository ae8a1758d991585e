/*
 * A WinForms control that edits one Beziehung through a relationship-type combo box and a
 * read-only person text box, both bound to a single BindingSource. Init must run before
 * SetBeziehung, because the combo's Format handler looks up types in the dictionary that Init
 * fills. SetBeziehung clears old errors, loads any missing type or person data, rebinds and then
 * resets Changed. While rebinding, the changingBinding flag keeps CurrentItemChanged from marking
 * the control as changed. Types are reloaded after the type dialog saves, and every load raises
 * the Beziehungsarten event with the list the combo shows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Data;
using DrariRia;
using DrariRia.Design;

namespace DrariRia.Controls.Edit
{
   /// <summary>
   /// Steuerelement für die Eingabe einer Beziehung in die Stammdaten
   /// </summary>
   [DesignerCategory("UserControl")]
   [Description("Steuerelement für die Eingabe einer Beziehung in die Stammdaten")]
   class EditBeziehungControl : EditBaseControl
   {
      /// <summary>
      /// Wraps the passed list with AsReadOnly instead of copying it, so handlers see later changes
      /// to that list but cannot modify it.
      /// </summary>
      internal class BeziehungsartenEventArgs : EventArgs
      {
         private readonly System.Collections.ObjectModel.ReadOnlyCollection<Beziehungsart> beziehungsarten;

         public BeziehungsartenEventArgs(List<Beziehungsart> list)
         {
            this.beziehungsarten = list.AsReadOnly();
         }

         public System.Collections.ObjectModel.ReadOnlyCollection<Beziehungsart> Beziehungsarten
         {
            get { return this.beziehungsarten; }
         }
      } // class BeziehungsartenEventArgs

      /// <summary>
      /// Raised after every load of relationship types, both from Init and after the type dialog
      /// reports a save.
      /// </summary>
      internal event EventHandler<BeziehungsartenEventArgs> Beziehungsarten;
      internal void OnBeziehungsarten(BeziehungsartenEventArgs e)
      {
         if (this.Beziehungsarten != null)
            this.Beziehungsarten(this, e);
      } // OnBeziehungsarten

      #region members
      private Beziehung beziehung;
      private bool allowCreatePerson;
      /// <summary>
      /// Holds every loaded type by Id, including deleted ones, so Format can still resolve a type
      /// that an existing relation refers to.
      /// </summary>
      private Dictionary<long, Beziehungsart> beziehungsarten;
      /// <summary>
      /// True only inside SetBindings, so swapping the data source is not counted as a user edit.
      /// </summary>
      private bool changingBinding;

      private System.Windows.Forms.BindingSource bindingSource;
      private ComboBox artCb;
      private Panel panel1;
      private Label artLb;
      private TextBox personTxt;
      private Button personBn;
      private Label label1;
      private System.Windows.Forms.ErrorProvider errorProvider;
      private Button artBn;
      private ToolTip toolTip;
      private System.ComponentModel.IContainer components = null;
      #endregion

      public EditBeziehungControl()
      {
         this.InitializeComponent();
         this.CreateBindings();
      }

      /// <summary>
      /// die bearbeitete Beziehung
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public Beziehung Beziehung
      {
         get { return this.beziehung; }
      } // Beziehung

      /// <summary>
      /// ob bei Auswahl einer Person auch neue Personen angelegt werden dürfen
      /// </summary>
      [DefaultValue(false)]
      [Description("ob bei Auswahl einer Person auch neue Personen angelegt werden dürfen)")]
      public bool AllowCreatePerson
      {
         get { return this.allowCreatePerson; }
         set { this.allowCreatePerson = value; }
      } // AllowCreatePerson

      #region bindings

      void CreateBindings()
      {
         // Binding to the type first lets the bindings be created before any Beziehung exists.
         this.bindingSource.DataSource = typeof(Beziehung);

         this.bindingSource.BeginInit();

         // Formatting is enabled and the update mode is OnPropertyChanged, so a combo selection
         // goes through artBinding_Parse as soon as it changes.
         var b = this.artCb.DataBindings.Add("SelectedItem", this.bindingSource, "Art", true, DataSourceUpdateMode.OnPropertyChanged, null, string.Empty);
         b.Parse += new ConvertEventHandler(this.artBinding_Parse);
         b.Format += new ConvertEventHandler(this.artBinding_Format);

         this.personTxt.DataBindings.Add("Text", this.bindingSource, "Person", false, DataSourceUpdateMode.OnPropertyChanged);
         this.bindingSource.EndInit();
      } // CreateBindings

      #endregion

      public override void Init(string laufwerk, DateTime? stichtag, VallaliaDbConnection connection)
      {
         base.Init(laufwerk, stichtag, connection);

         this.LoadBeziehungsarten(connection);
      } // Init

      /// <summary>
      /// Chooses the overload with or without the Stichtag depending on whether Init received one.
      /// </summary>
      void LoadBeziehungsarten(VallaliaDbConnection connection)
      {
         using (var mgrPool = new ManagerPool(this.Laufwerk, connection))
         {
            BeziehungsartManager mgr = mgrPool.GetManager<BeziehungsartManager>();
            if (this.StichtagInit.HasValue)
               this.beziehungsarten = mgr.LoadList(new long[0], this.StichtagInit.Value);
            else
               this.beziehungsarten = mgr.LoadList(new long[0]);

            List<Beziehungsart> list = new List<Beziehungsart>(this.beziehungsarten.Values);
            // Deleted types are removed only from the combo's list; the dictionary keeps them for
            // lookups.
            list.RemoveAll((item) => { return item.Geloescht; });
            this.artCb.DataSource = list;

            this.OnBeziehungsarten(new BeziehungsartenEventArgs(list));
         }
      } // LoadBeziehungsarten

      /// <summary>
      /// Setzt die Beziehung 
      /// </summary>
      public void SetBeziehung(Beziehung bez, VallaliaDbConnection connection)
      {
         // Runs before the field is replaced, so the error marks of the previous relation are the
         // ones cleared.
         this.ClearErrors();
         this.beziehung = bez;
         
         this.LoadBeziehungsdaten(connection);
         this.SetBindings();
         // Set last so that a freshly assigned relation starts out unchanged.
         this.Changed = false;
      } // SetBeziehung

      void ClearErrors()
      {
         if (this.beziehung != null)
            this.ClearInvalidBindingErrorsEx(this.errorProvider, this.beziehung);
      } // ClearErrors

      /// <summary>
      /// Loads only for stored relations (Id &gt; 0) and only the parts that are missing. For
      /// example, with ArtLoaded false, ArtId 7 and PersonLoaded true, only LoadArt runs.
      /// </summary>
      void LoadBeziehungsdaten(VallaliaDbConnection connection)
      {
         if (this.beziehung != null && this.beziehung.Id > 0)
         {
            Boolean loadArt   = !this.beziehung.ArtLoaded && this.beziehung.ArtId != 0;
            Boolean loadPerson= !this.beziehung.PersonLoaded && this.beziehung.PersonId != 0;

            if (loadArt || loadPerson)
            {
               using (ManagerPool mgrPool = new ManagerPool(this.Laufwerk, connection))
               {
                  BeziehungManager mgr = mgrPool.GetManager<BeziehungManager>();
                  if (this.StichtagInit.HasValue)
                  {
                     if (loadArt)
                        mgr.LoadArt(new Beziehung[] { this.beziehung }, this.StichtagInit.Value);
                     if (loadPerson)
                        mgr.LoadPerson(new Beziehung[] { this.beziehung }, this.StichtagInit.Value);
                  }
                  else
                  {
                     if (loadArt)
                        mgr.LoadArt(this.beziehung);
                     if (loadPerson)
                        mgr.LoadPerson(this.beziehung);
                  }
               } // using
            }
         }
      } // LoadBeziehungsdaten

      void SetBindings()
      {
         this.changingBinding = true;
         // Resetting to the type detaches the previous object before the new one is attached. With
         // no relation, the two controls are cleared by hand.
         this.bindingSource.DataSource = typeof(Beziehung);
         if (this.beziehung == null)
         {
            this.personTxt.Text = string.Empty;
            this.artCb.SelectedItem = null;
         }
         else
         {
            this.bindingSource.DataSource = this.beziehung;

            this.StyleDeletedBindingFields();
         }
         this.changingBinding = false;
      } // SetBindings
      
      private void artBn_Click(object sender, EventArgs e)
      {
         // The type dialog opens only while a relation is being edited.
         if (this.beziehung != null)
         {
            using (BeziehungsartForm form = new BeziehungsartForm(this.Laufwerk))
            {
               form.ShowDialog(this);
               if (form.Saved)
                  this.LoadBeziehungsarten(null);
            } // using
         }
      } // artBn_Click

      private void personBn_Click(object sender, EventArgs e)
      {
         if (this.beziehung != null)
         {
            Person per = this.beziehung.Person;
            // The current person is passed by ref as the preselection, and the relation is updated
            // only when the dialog returns true.
            if (Selector.ShowDialogPersonen(this, this.Laufwerk, PersonExtendedTypes.All, this.AllowCreatePerson, ref per))
               this.beziehung.Person = per;
         }
      } // personBn_Click

      /// <summary>
      /// Returns false when no relation is set. Otherwise it clears the old marks and reports valid
      /// when InvalidBindingFieldsEx finds no invalid field.
      /// </summary>
      public bool ValidSettings()
      {
         bool valid;
         if (this.beziehung == null)
            valid = false;
		 else
		 {
            this.ClearErrors();
            valid = !this.InvalidBindingFieldsEx(this.errorProvider, this.beziehung);
         }
         return valid;
      } // ValidSettings

      private void artBinding_Parse(object sender, ConvertEventArgs e)
      {
         // Assigns Art only when the selected type's Id differs from ArtId, so reselecting the
         // same type does not set the property again.
         if (this.beziehung != null && e.Value is Beziehungsart && this.beziehung.ArtId != (e.Value as Beziehungsart).Id)
            this.beziehung.Art = e.Value as Beziehungsart;
      } // artBinding_Parse

      private void artBinding_Format(object sender, ConvertEventArgs e)
      {
         Beziehungsart art;
         // Ignores e.Value and picks the combo item by the relation's ArtId. If there is no
         // relation or no matching type, the selection is emptied.
         if (this.beziehung != null && beziehungsarten.TryGetValue(this.beziehung.ArtId, out art))
            this.artCb.SelectedItem = art;
         else
            this.artCb.SelectedItem = null;
      } // artBinding_Format

      private void bindingSource_CurrentItemChanged(object sender, EventArgs e)
      {
         // Marks edits only while a relation is set and no rebinding is in progress.
         if (this.beziehung != null && !this.changingBinding)
            this.Changed = true;
      } // bindingSource_CurrentItemChanged

      #region Vom Komponenten-Designer generierter Code

      /// <summary> 
      /// Verwendete Ressourcen bereinigen.
      /// </summary>
      /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
      protected override void Dispose(bool disposing)
      {
         // The components container owns the binding source, error provider and tool tip, so
         // disposing it releases all three.
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }   // Dispose

      /// <summary>
      /// Wires CurrentItemChanged to the change tracking and places the error icons to the left of
      /// both input controls.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
         this.artCb = new System.Windows.Forms.ComboBox();
         this.panel1 = new System.Windows.Forms.Panel();
         this.artBn = new System.Windows.Forms.Button();
         this.label1 = new System.Windows.Forms.Label();
         this.personTxt = new System.Windows.Forms.TextBox();
         this.personBn = new System.Windows.Forms.Button();
         this.artLb = new System.Windows.Forms.Label();
         this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
         this.toolTip = new System.Windows.Forms.ToolTip(this.components);
         ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
         this.panel1.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
         this.SuspendLayout();
         // 
         // bindingSource
         // 
         this.bindingSource.CurrentItemChanged += new System.EventHandler(this.bindingSource_CurrentItemChanged);
         // 
         // artCb
         // 
         this.artCb.Anchor = ((AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
         this.artCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.artCb.FormattingEnabled = true;
         this.errorProvider.SetIconAlignment(this.artCb, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
         this.artCb.Location = new System.Drawing.Point(200, 3);
         this.artCb.Name = "artCb";
         this.artCb.Size = new System.Drawing.Size(69, 21);
         this.artCb.TabIndex = 1;
         // 
         // panel1
         // 
         this.panel1.AutoSize = true;
         this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.panel1.Controls.Add(this.artBn);
         this.panel1.Controls.Add(this.label1);
         this.panel1.Controls.Add(this.personTxt);
         this.panel1.Controls.Add(this.personBn);
         this.panel1.Controls.Add(this.artLb);
         this.panel1.Controls.Add(this.artCb);
         this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.panel1.Location = new System.Drawing.Point(0, 19);
         this.panel1.Name = "panel1";
         this.panel1.Size = new System.Drawing.Size(308, 56);
         this.panel1.TabIndex = 0;
         // 
         // artBn
         // 
         this.artBn.Anchor = ((AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.artBn.Image = global::Vallalia.Properties.Resources.pencil;
         this.artBn.Location = new System.Drawing.Point(275, 1);
         this.artBn.Name = "artBn";
         this.artBn.Size = new System.Drawing.Size(30, 23);
         this.artBn.TabIndex = 2;
         this.toolTip.SetToolTip(this.artBn, "Beziehungsarten für Beziehungen festlegen");
         this.artBn.UseVisualStyleBackColor = true;
         this.artBn.Click += new System.EventHandler(this.artBn_Click);
         // 
         // label1
         // 
         this.label1.AutoSize = true;
         this.label1.Location = new System.Drawing.Point(3, 35);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(73, 13);
         this.label1.TabIndex = 3;
         this.label1.Text = "Beziehung mit";
         // 
         // personTxt
         // 
         this.personTxt.Anchor = ((AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.errorProvider.SetIconAlignment(this.personTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
         this.personTxt.Location = new System.Drawing.Point(200, 32);
         this.personTxt.Name = "personTxt";
         this.personTxt.ReadOnly = true;
         this.personTxt.Size = new System.Drawing.Size(69, 20);
         this.personTxt.TabIndex = 4;
         this.personTxt.TabStop = false;
         // 
         // personBn
         // 
         this.personBn.Anchor = ((AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.personBn.Location = new System.Drawing.Point(275, 30);
         this.personBn.Name = "personBn";
         this.personBn.Size = new System.Drawing.Size(30, 23);
         this.personBn.TabIndex = 5;
         this.personBn.Text = "...";
         this.toolTip.SetToolTip(this.personBn, "Personauswählen mit dem eine Beziehung besteht");
         this.personBn.UseVisualStyleBackColor = true;
         this.personBn.Click += new System.EventHandler(this.personBn_Click);
         // 
         // artLb
         // 
         this.artLb.AutoSize = true;
         this.artLb.Location = new System.Drawing.Point(3, 6);
         this.artLb.Name = "artLb";
         this.artLb.Size = new System.Drawing.Size(74, 13);
         this.artLb.TabIndex = 0;
         this.artLb.Text = "Beziehungsart";
         // 
         // errorProvider
         // 
         this.errorProvider.ContainerControl = this;
         // 
         // EditBeziehungControl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.AutoSize = true;
         this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.Controls.Add(this.panel1);
         this.MinimumSize = new System.Drawing.Size(254, 0);
         this.Name = "EditBeziehungControl";
         this.Size = new System.Drawing.Size(308, 75);
         this.Text = "Beziehung";
         ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
         this.panel1.ResumeLayout(false);
         this.panel1.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      } // InitializeComponent
      #endregion
	  } // class EditBeziehungControl
} // namespace DrariRia.Controls.Edit
