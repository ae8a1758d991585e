using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Beratung.Objects;
using Vallalia.Common;
using Vallalia.Controls;
using Vallalia.Principal;
using Vallalia.Principal.Attributes;

namespace Vallalia.Beratung
{
    partial class FormBankverbindungen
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
            this.okBn = new System.Windows.Forms.Button();
            this.abbrBn = new System.Windows.Forms.Button();
            this.bvGrid = new System.Windows.Forms.DataGridView();
            this.kontoinhaberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bankKontonummerDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.iBANDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bankleitzahlDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.banknameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bICDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bvGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // okBn
            // 
            this.okBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBn.Location = new System.Drawing.Point(597, 278);
            this.okBn.Name = "okBn";
            this.okBn.Size = new System.Drawing.Size(75, 23);
            this.okBn.TabIndex = 5;
            this.okBn.Text = "OK";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new System.EventHandler(this.okBn_Click);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(678, 278);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 4;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
            // 
            // bvGrid
            // 
            this.bvGrid.AllowUserToAddRows = false;
            this.bvGrid.AllowUserToDeleteRows = false;
            this.bvGrid.AllowUserToResizeRows = false;
            this.bvGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bvGrid.AutoGenerateColumns = false;
            this.bvGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.bvGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.bvGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.kontoinhaberDataGridViewTextBoxColumn,
            this.bankKontonummerDataGridViewTextBoxColumn,
            this.iBANDataGridViewTextBoxColumn,
            this.bankleitzahlDataGridViewTextBoxColumn,
            this.banknameDataGridViewTextBoxColumn,
            this.bICDataGridViewTextBoxColumn});
            this.bvGrid.DataSource = this.bindingSource;
            this.bvGrid.Location = new System.Drawing.Point(12, 12);
            this.bvGrid.MultiSelect = false;
            this.bvGrid.Name = "bvGrid";
            this.bvGrid.RowHeadersVisible = false;
            this.bvGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.bvGrid.Size = new System.Drawing.Size(741, 260);
            this.bvGrid.TabIndex = 3;
            // 
            // kontoinhaberDataGridViewTextBoxColumn
            // 
            this.kontoinhaberDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.kontoinhaberDataGridViewTextBoxColumn.DataPropertyName = "Kontoinhaber";
            this.kontoinhaberDataGridViewTextBoxColumn.HeaderText = "Kontoinhaber";
            this.kontoinhaberDataGridViewTextBoxColumn.Name = "kontoinhaberDataGridViewTextBoxColumn";
            this.kontoinhaberDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // bankKontonummerDataGridViewTextBoxColumn
            // 
            this.bankKontonummerDataGridViewTextBoxColumn.DataPropertyName = "BankKontonummer";
            this.bankKontonummerDataGridViewTextBoxColumn.HeaderText = "BankKontonummer";
            this.bankKontonummerDataGridViewTextBoxColumn.Name = "bankKontonummerDataGridViewTextBoxColumn";
            this.bankKontonummerDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // iBANDataGridViewTextBoxColumn
            // 
            this.iBANDataGridViewTextBoxColumn.DataPropertyName = "IBAN";
            this.iBANDataGridViewTextBoxColumn.HeaderText = "IBAN";
            this.iBANDataGridViewTextBoxColumn.Name = "iBANDataGridViewTextBoxColumn";
            this.iBANDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // bankleitzahlDataGridViewTextBoxColumn
            // 
            this.bankleitzahlDataGridViewTextBoxColumn.DataPropertyName = "Bankleitzahl";
            this.bankleitzahlDataGridViewTextBoxColumn.HeaderText = "Bankleitzahl";
            this.bankleitzahlDataGridViewTextBoxColumn.Name = "bankleitzahlDataGridViewTextBoxColumn";
            this.bankleitzahlDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // banknameDataGridViewTextBoxColumn
            // 
            this.banknameDataGridViewTextBoxColumn.DataPropertyName = "Bankname";
            this.banknameDataGridViewTextBoxColumn.HeaderText = "Bankname";
            this.banknameDataGridViewTextBoxColumn.Name = "banknameDataGridViewTextBoxColumn";
            this.banknameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // bICDataGridViewTextBoxColumn
            // 
            this.bICDataGridViewTextBoxColumn.DataPropertyName = "BIC";
            this.bICDataGridViewTextBoxColumn.HeaderText = "BIC";
            this.bICDataGridViewTextBoxColumn.Name = "bICDataGridViewTextBoxColumn";
            this.bICDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(Vallalia.Beratung.Objects.BausteinBankverbindung);
            // 
            // FormBankverbindungen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(765, 313);
            this.Controls.Add(this.okBn);
            this.Controls.Add(this.abbrBn);
            this.Controls.Add(this.bvGrid);
            this.Name = "FormBankverbindungen";
            this.ShowIcon = false;
            this.Text = "Bankverbindungen von {0}";
            ((System.ComponentModel.ISupportInitialize)(this.bvGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Button okBn;
        private Button abbrBn;
        private DataGridView bvGrid;
        private BindingSource bindingSource;
        private DataGridViewTextBoxColumn kontoinhaberDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn bankKontonummerDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn iBANDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn bankleitzahlDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn banknameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn bICDataGridViewTextBoxColumn;

    }
}
