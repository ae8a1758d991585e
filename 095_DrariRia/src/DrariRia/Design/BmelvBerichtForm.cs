/*
 * Shows a dialog in which the user picks a Wirtschaftsjahr of a Mandant and renders the BMELV
 * report for it into a print preview. When the form is first shown, it loads the Mandant's
 * Wirtschaftsjahre through a MandantManager if they are not loaded yet. It then wraps each year in
 * a DisplayWirtschaftsjahr for the combo box and preselects the year with status Aktuell. Clicking
 * the create button passes the Mandant, the selected year and the BmelvBestand dictionary from the
 * constructor to BmelvPrintManager.RenderBmelvBericht and shows the document it returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Vallalia.Stamm.Bestand;


namespace DrariRia.Design
{
    /// <summary>
    /// Formular zum Erstellen von BMELV Berichten
    /// </summary>
    public class BmelvBerichtForm : Vallalia.Common.PositionedForm
    {
        /// <summary>
        /// Drive path, used only to open a MandantManager when the Wirtschaftsjahre still have to
        /// be loaded.
        /// </summary>
        private readonly string laufwerk;
        private readonly Mandant mandant;
        /// <summary>
        /// Stock data keyed by int, passed unchanged to the report renderer on each create click;
        /// the form itself does not read it.
        /// </summary>
        private readonly Dictionary<int, BmelvBestand> bmelvBestand;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox mandantTextBox;
        private System.Windows.Forms.ComboBox wjComboBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button createButton;
        private System.Windows.Forms.GroupBox berichtGroupBox;
        private C1.Win.C1Preview.C1PrintPreviewControl bmelvPrintPreviewControl;

        /// <summary>
        /// Erstellt ein neues Formular
        /// </summary>
        /// <param name="laufwerk">Laufwerk</param>
        /// <param name="mandant">Mandant</param>
        public BmelvBerichtForm(string laufwerk, Mandant mandant, Dictionary<int, BmelvBestand> bmelvBestand)
        {
            this.InitializeComponent();
            this.BackColor = Vallalia.Common.VallaliaColorTable.StammBackColor;
            this.Font = SystemFonts.MessageBoxFont;

            this.laufwerk = laufwerk;
            this.mandant = mandant;
            this.bmelvBestand = bmelvBestand;
        }

        /// <summary>
        /// Null when nothing is selected or when the selected item is not a DisplayWirtschaftsjahr,
        /// because of the as cast.
        /// </summary>
        private DisplayWirtschaftsjahr SelectedWirtschaftsjahr
        {
            get
            {
                return wjComboBox.SelectedItem as DisplayWirtschaftsjahr;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            mandantTextBox.Text = mandant.ToString();

            // Years are loaded only if the Mandant does not have them yet, and the MandantManager
            // is disposed right after loading.
            if (!mandant.WirtschaftsjahreLoaded)
            {
                using (var mm = new MandantManager(this.laufwerk))
                {
                    mm.LoadWirtschaftsjahre(this.mandant);
                }

            }

            var wjList = new List<DisplayWirtschaftsjahr>();
            // Holds the year with status Aktuell; if several years have it, the last one in the
            // list wins.
            DisplayWirtschaftsjahr wj = null;
            foreach (Wirtschaftsjahr wirtschaftsjahr in this.mandant.Wirtschaftsjahre)
            {
                var t = new DisplayWirtschaftsjahr(wirtschaftsjahr);
                if (wirtschaftsjahr.Status == Vallalia.WirtschaftsjahrStatus.Aktuell)
                {
                    wj = t;
                }
                wjList.Add(t);
            }

            // Each item is shown through DisplayWirtschaftsjahr.ToString; if no year is Aktuell,
            // the combo box keeps the selection the binding gives it.
            wjComboBox.DataSource = wjList;
            if (wj != null)
            {
                wjComboBox.SelectedItem = wj;
            }
        }

        private void createButton_Click(object sender, EventArgs e)
        {
            // Nothing happens when no year is selected, for example when the Mandant has no
            // Wirtschaftsjahre.
            if (this.SelectedWirtschaftsjahr != null)
            {
                // Every click renders the report again and replaces the document in the preview.
                bmelvPrintPreviewControl.Document = BmelvPrintManager.RenderBmelvBericht(this.mandant, this.SelectedWirtschaftsjahr.Wirtschaftsjahr, bmelvBestand);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Von Windows Form Designer generierter Code
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.mandantTextBox = new System.Windows.Forms.TextBox();
            this.wjComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.createButton = new System.Windows.Forms.Button();
            this.berichtGroupBox = new System.Windows.Forms.GroupBox();
            this.bmelvPrintPreviewControl = new C1.Win.C1Preview.C1PrintPreviewControl();
            this.berichtGroupBox.SuspendLayout();
            this.bmelvPrintPreviewControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Mandant";
            // 
            // mandantTextBox
            // 
            this.mandantTextBox.Location = new System.Drawing.Point(105, 12);
            this.mandantTextBox.Name = "mandantTextBox";
            this.mandantTextBox.ReadOnly = true;
            this.mandantTextBox.Size = new System.Drawing.Size(224, 20);
            this.mandantTextBox.TabIndex = 1;
            // 
            // wjComboBox
            // 
            this.wjComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.wjComboBox.Location = new System.Drawing.Point(105, 38);
            this.wjComboBox.MaxDropDownItems = 10;
            this.wjComboBox.Name = "wjComboBox";
            this.wjComboBox.Size = new System.Drawing.Size(224, 21);
            this.wjComboBox.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Wirtschaftsjahr";
            // 
            // createButton
            // 
            this.createButton.Location = new System.Drawing.Point(254, 65);
            this.createButton.Name = "createButton";
            this.createButton.Size = new System.Drawing.Size(75, 23);
            this.createButton.TabIndex = 4;
            this.createButton.Text = "Erstellen";
            this.createButton.UseVisualStyleBackColor = true;
            this.createButton.Click += new System.EventHandler(this.createButton_Click);
            // 
            // berichtGroupBox
            // 
            this.berichtGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.berichtGroupBox.Controls.Add(this.bmelvPrintPreviewControl);
            this.berichtGroupBox.Location = new System.Drawing.Point(15, 94);
            this.berichtGroupBox.Name = "berichtGroupBox";
            this.berichtGroupBox.Size = new System.Drawing.Size(783, 375);
            this.berichtGroupBox.TabIndex = 5;
            this.berichtGroupBox.TabStop = false;
            this.berichtGroupBox.Text = "Bericht";
            // 
            // bmelvPrintPreviewControl
            // 
            this.bmelvPrintPreviewControl.AvailablePreviewActions = ((C1.Win.C1Preview.C1PreviewActionFlags)(1937243914));
            this.bmelvPrintPreviewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bmelvPrintPreviewControl.Location = new System.Drawing.Point(3, 16);
            this.bmelvPrintPreviewControl.Name = "bmelvPrintPreviewControl";
            // 
            // bmelvPrintPreviewControl.OutlineView
            // 
            this.bmelvPrintPreviewControl.PreviewOutlineView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bmelvPrintPreviewControl.PreviewOutlineView.Location = new System.Drawing.Point(0, 0);
            this.bmelvPrintPreviewControl.PreviewOutlineView.Name = "OutlineView";
            this.bmelvPrintPreviewControl.PreviewOutlineView.Size = new System.Drawing.Size(165, 427);
            this.bmelvPrintPreviewControl.PreviewOutlineView.TabIndex = 0;
            // 
            // bmelvPrintPreviewControl.PreviewPane
            // 
            this.bmelvPrintPreviewControl.PreviewPane.ExportOptions.Content = new C1.Win.C1Preview.ExporterOptions[] {
                new C1.Win.C1Preview.ExporterOptions("C1dExportProvider", "", false, false, false),
                new C1.Win.C1Preview.ExporterOptions("XlsxExportProvider", "C1.C1Preview.Export.XlsxOptionsForm", false, true, true),
                new C1.Win.C1Preview.ExporterOptions("EmfExportProvider", "C1.C1Preview.Export.EmfOptionsForm", false, true, true),
                new C1.Win.C1Preview.ExporterOptions("TiffExportProvider", "C1.C1Preview.Export.ImagesOptionsForm", false, true, true),
                new C1.Win.C1Preview.ExporterOptions("PngExportProvider", "C1.C1Preview.Export.ImagesOptionsForm", false, true, true),
                new C1.Win.C1Preview.ExporterOptions("JpegExportProvider", "C1.C1Preview.Export.ImagesOptionsForm", false, true, true),
                new C1.Win.C1Preview.ExporterOptions("GifExportProvider", "C1.C1Preview.Export.ImagesOptionsForm", false, true, true),
                new C1.Win.C1Preview.ExporterOptions("BmpExportProvider", "C1.C1Preview.Export.ImagesOptionsForm", false, true, true),
                new C1.Win.C1Preview.ExporterOptions("HtmlExportProvider", "C1.C1Preview.Export.HtmlOptionsForm", false, true, true)};
            this.bmelvPrintPreviewControl.PreviewPane.HideMargins = C1.Win.C1Preview.HideMarginsFlags.None;
            this.bmelvPrintPreviewControl.PreviewPane.IntegrateExternalTools = true;
            this.bmelvPrintPreviewControl.PreviewPane.TabIndex = 0;
            this.bmelvPrintPreviewControl.PreviewPane.ZoomMode = ((C1.Win.C1Preview.ZoomModeEnum)(1));
            // 
            // bmelvPrintPreviewControl.PreviewTextSearchPanel
            // 
            this.bmelvPrintPreviewControl.PreviewTextSearchPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.bmelvPrintPreviewControl.PreviewTextSearchPanel.Location = new System.Drawing.Point(577, 0);
            this.bmelvPrintPreviewControl.PreviewTextSearchPanel.MinimumSize = new System.Drawing.Size(200, 240);
            this.bmelvPrintPreviewControl.PreviewTextSearchPanel.Name = "PreviewTextSearchPanel";
            this.bmelvPrintPreviewControl.PreviewTextSearchPanel.Size = new System.Drawing.Size(200, 331);
            this.bmelvPrintPreviewControl.PreviewTextSearchPanel.TabIndex = 0;
            this.bmelvPrintPreviewControl.PreviewTextSearchPanel.Visible = false;
            // 
            // bmelvPrintPreviewControl.ThumbnailView
            // 
            this.bmelvPrintPreviewControl.PreviewThumbnailView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bmelvPrintPreviewControl.PreviewThumbnailView.HideSelection = false;
            this.bmelvPrintPreviewControl.PreviewThumbnailView.Location = new System.Drawing.Point(0, 0);
            this.bmelvPrintPreviewControl.PreviewThumbnailView.Name = "ThumbnailView";
            this.bmelvPrintPreviewControl.PreviewThumbnailView.OwnerDraw = true;
            this.bmelvPrintPreviewControl.PreviewThumbnailView.Size = new System.Drawing.Size(165, 305);
            this.bmelvPrintPreviewControl.PreviewThumbnailView.TabIndex = 0;
            this.bmelvPrintPreviewControl.PreviewThumbnailView.ThumbnailSize = new System.Drawing.Size(96, 96);
            this.bmelvPrintPreviewControl.PreviewThumbnailView.UseImageAsThumbnail = false;
            this.bmelvPrintPreviewControl.Size = new System.Drawing.Size(777, 356);
            this.bmelvPrintPreviewControl.StatusBarVisible = false;
            this.bmelvPrintPreviewControl.TabIndex = 0;
            this.bmelvPrintPreviewControl.Text = "c1PrintPreviewControl1";
            // 
            // BmelvBerichtForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(810, 481);
            this.Controls.Add(this.berichtGroupBox);
            this.Controls.Add(this.createButton);
            this.Controls.Add(this.wjComboBox);
            this.Controls.Add(this.mandantTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "BmelvBerichtForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BMELV Bericht";
            this.berichtGroupBox.ResumeLayout(false);
            this.bmelvPrintPreviewControl.ResumeLayout(false);
            this.bmelvPrintPreviewControl.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Wraps a Wirtschaftsjahr for the combo box, giving it a date-range text and an ordering.
        /// </summary>
        private sealed class DisplayWirtschaftsjahr : IComparable<DisplayWirtschaftsjahr>
        {
            readonly Wirtschaftsjahr wirtschaftsjahr;

            internal DisplayWirtschaftsjahr(Wirtschaftsjahr wirtschaftsjahr)
            {
                // Null is rejected here, so ToString and CompareTo can read the dates without
                // checks.
                if (wirtschaftsjahr == null)
                {
                    throw new ArgumentNullException("wirtschaftsjahr");
                }
                this.wirtschaftsjahr = wirtschaftsjahr;
            }

            public Wirtschaftsjahr Wirtschaftsjahr
            {
                get
                {
                    return this.wirtschaftsjahr;
                }
            }

            public override string ToString()
            {
                // Shows the range as begin and end date, for example 01.07.2022 - 30.06.2023.
                return this.wirtschaftsjahr.Beginndatum.ToString("dd.MM.yyyy") + " - " + this.wirtschaftsjahr.Endedatum.ToString("dd.MM.yyyy");
            }

            public int CompareTo(DisplayWirtschaftsjahr other)
            {
                // Compares other against this, so later begin dates sort first: if this begins in
                // 2020 and other in 2021, the result is positive and this sorts after other. Equal
                // begin dates fall back to the end date, again newest first.
                var result = other.Wirtschaftsjahr.Beginndatum.CompareTo(this.Wirtschaftsjahr.Beginndatum);
                if (result == 0)
                {
                    result = other.Wirtschaftsjahr.Endedatum.CompareTo(this.Wirtschaftsjahr.Endedatum);
                }
                return result;
            }
        }
    }
}
