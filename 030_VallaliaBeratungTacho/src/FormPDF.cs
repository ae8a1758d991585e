/*
 * Shows the PDF bytes of an ImportedTabelle. When the form is first shown, it writes the bytes to
 * a temporary file that no other file is using and loads that file into a PdfViewer; it deletes
 * the file when the form is disposed.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Vallalia.Beratung.Tacho.Import;
using Vallalia.Common.Controls;

namespace Vallalia.Beratung.Tacho
{
    internal class FormPDF: Form
    {
        private readonly ImportedTabelle tabelle;
        private string tempFile;
        private System.ComponentModel.IContainer components;
        private PdfViewer pdfViewer;

        public FormPDF(ImportedTabelle tabelle)
        {
	        this.InitializeComponent();
	        this.Icon = global::Vallalia.Beratung.Tacho.Properties.Resources.vallalia;
	        this.tabelle = tabelle;
        }

		public Boolean PDFAvailable => this.pdfViewer.Available;

		protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            String path = Path.GetTempPath();
            this.tempFile = String.Empty;

            // Einen Namen ermitteln, der im PATH nicht belegt ist.
            // Dateiname wird als "tachotemp[lfd Nummer].pdf" aufgebaut
            Int32 i = 0;
	        // Tries tachotemp0.pdf, tachotemp1.pdf and so on; if the first two exist,
	        // tachotemp2.pdf is used.
	        while (File.Exists(this.tempFile = Path.Combine(path, "tachotemp" + i + ".pdf")))
	        {
		        i ++;
	        }

            using (BinaryWriter bw =
	            new BinaryWriter( File.Open( this.tempFile, FileMode.Create ) ))
            {
	            bw.Write( this.tabelle.PDF, 0, this.tabelle.PDF.GetLength( 0 ) );
            }

	        this.pdfViewer.LoadFile( this.tempFile );
        }

        protected override void Dispose( Boolean disposing )
        {
	        if (disposing && this.components != null)
		        this.components.Dispose();
	        // tempFile stays null until OnShown runs, so a form disposed without being shown
	        // deletes nothing. An IOException, such as one for a file still in use, is ignored so
	        // disposal continues.
	        if (disposing && !String.IsNullOrEmpty( this.tempFile ))
	        {
		        try
		        {
			        File.Delete( this.tempFile );
		        }
		        catch (IOException)
		        {
		        }
	        }
	        base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.pdfViewer = new global::Vallalia.Common.Controls.PdfViewer(this.components);
			this.SuspendLayout();
			// 
			// pdfViewer
			// 
			this.pdfViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pdfViewer.Location = new System.Drawing.Point(0, 0);
			this.pdfViewer.Name = "pdfViewer";
			this.pdfViewer.Size = new System.Drawing.Size(702, 422);
			this.pdfViewer.TabIndex = 0;
			// 
			// FormPDF
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(702, 422);
			this.Controls.Add(this.pdfViewer);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "FormPDF";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Auswertung";
			this.ResumeLayout(false);
        }
    }
}
