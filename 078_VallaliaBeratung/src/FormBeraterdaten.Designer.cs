using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Controls;
using Vallalia.Principal;
using Vallalia.Principal.Attributes;
using DrariRia;

namespace Vallalia.Beratung
{
    partial class FormBeraterdaten
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBeraterdaten));
            this.gesGrid = new System.Windows.Forms.DataGridView();
            this.gesellschafterBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.abbrBn = new System.Windows.Forms.Button();
            this.okBn = new System.Windows.Forms.Button();
            this.vornameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.strasseDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pLZDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ortDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gesellschafterBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // gesGrid
            // 
            this.gesGrid.AllowUserToAddRows = false;
            this.gesGrid.AllowUserToDeleteRows = false;
            this.gesGrid.AllowUserToResizeRows = false;
            this.gesGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gesGrid.AutoGenerateColumns = false;
            this.gesGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gesGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gesGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.vornameDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.strasseDataGridViewTextBoxColumn,
            this.pLZDataGridViewTextBoxColumn,
            this.ortDataGridViewTextBoxColumn});
            this.gesGrid.DataSource = this.gesellschafterBindingSource;
            this.gesGrid.Location = new System.Drawing.Point(12, 12);
            this.gesGrid.MultiSelect = false;
            this.gesGrid.Name = "gesGrid";
            this.gesGrid.RowHeadersVisible = false;
            this.gesGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gesGrid.Size = new System.Drawing.Size(771, 213);
            this.gesGrid.TabIndex = 0;
            // 
            // gesellschafterBindingSource
            // 
            this.gesellschafterBindingSource.DataSource = typeof(DrariRia.Beraterdaten);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(708, 231);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 1;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
            // 
            // okBn
            // 
            this.okBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBn.Location = new System.Drawing.Point(627, 231);
            this.okBn.Name = "okBn";
            this.okBn.Size = new System.Drawing.Size(75, 23);
            this.okBn.TabIndex = 2;
            this.okBn.Text = "OK";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new System.EventHandler(this.okBn_Click);
            // 
            // vornameDataGridViewTextBoxColumn
            // 
            this.vornameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.vornameDataGridViewTextBoxColumn.DataPropertyName = "Vorname";
            this.vornameDataGridViewTextBoxColumn.HeaderText = "Vorname";
            this.vornameDataGridViewTextBoxColumn.Name = "vornameDataGridViewTextBoxColumn";
            this.vornameDataGridViewTextBoxColumn.ReadOnly = true;
            this.vornameDataGridViewTextBoxColumn.Width = 74;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "Name";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            this.nameDataGridViewTextBoxColumn.Width = 60;
            // 
            // strasseDataGridViewTextBoxColumn
            // 
            this.strasseDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.strasseDataGridViewTextBoxColumn.DataPropertyName = "StrasseHausnummerZusatz";
            this.strasseDataGridViewTextBoxColumn.HeaderText = "Strasse";
            this.strasseDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.strasseDataGridViewTextBoxColumn.Name = "strasseDataGridViewTextBoxColumn";
            this.strasseDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // pLZDataGridViewTextBoxColumn
            // 
            this.pLZDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.pLZDataGridViewTextBoxColumn.DataPropertyName = "PLZ";
            this.pLZDataGridViewTextBoxColumn.HeaderText = "PLZ";
            this.pLZDataGridViewTextBoxColumn.Name = "pLZDataGridViewTextBoxColumn";
            this.pLZDataGridViewTextBoxColumn.ReadOnly = true;
            this.pLZDataGridViewTextBoxColumn.Width = 52;
            // 
            // ortDataGridViewTextBoxColumn
            // 
            this.ortDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ortDataGridViewTextBoxColumn.DataPropertyName = "Ort";
            this.ortDataGridViewTextBoxColumn.HeaderText = "Ort";
            this.ortDataGridViewTextBoxColumn.Name = "ortDataGridViewTextBoxColumn";
            this.ortDataGridViewTextBoxColumn.ReadOnly = true;
            this.ortDataGridViewTextBoxColumn.Width = 46;
            // 
            // FormBeraterdaten
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(795, 266);
            this.Controls.Add(this.okBn);
            this.Controls.Add(this.abbrBn);
            this.Controls.Add(this.gesGrid);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormBeraterdaten";
            this.ShowIcon = false;
            this.Text = "Beraterdaten auswählen";
            ((System.ComponentModel.ISupportInitialize)(this.gesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gesellschafterBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DataGridView gesGrid;
        private Button abbrBn;
        private Button okBn;
        private BindingSource gesellschafterBindingSource;
        private DataGridViewTextBoxColumn vornameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn strasseDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn pLZDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn ortDataGridViewTextBoxColumn;
    }
}
