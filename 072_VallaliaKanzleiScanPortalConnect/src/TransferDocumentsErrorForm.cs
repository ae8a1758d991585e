/*
 * Collects documents that failed to transfer, from either of two input shapes, and shows them as a
 * read-only list of name and error text. Each public constructor stores its list and chains to the
 * private constructor, which builds the controls and sets font and background; only the field
 * matching the chosen constructor is set, the other stays null. When the form is first shown,
 * PrepareAndShowData turns every input item into an ErrorDocument, binds that list to the grid and
 * sizes the first column and the rows to fit the text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Common;
using System.Drawing;
using C1.Win.C1FlexGrid;
using DTSCategoryEnum = Vallalia.Portal.Connection.DtsCategoryEnum;
using IFileErrorUpload = Vallalia.Portal.Connection.IFileErrorUpload;
using TransferDocumentBM = Vallalia.Portal.Connection.TransferDocumentBM;
using TransferDocumentBase = Vallalia.Portal.Connection.TransferDocumentBase;
using TransferDocumentDTS = Vallalia.Portal.Connection.TransferDocumentDTS;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    public partial class TransferDocumentsErrorForm : Form
    {
        /// <summary>
        /// Row object bound to the grid: one display name plus the error messages collected for
        /// that document.
        /// </summary>
        private class ErrorDocument
        {
            private readonly string name;
            private readonly List<string> errorMsgs;

            public ErrorDocument(string name, IEnumerable<string> errorMsgs)
            {
                this.name = name;
                // Copies the messages into a new list, so later changes to the caller's sequence
                // do not alter the row; a null sequence makes the List constructor throw.
                this.errorMsgs = new List<string>(errorMsgs);
            }

            public string Name
            {
                get
                {
                    return name;
                }
            }

            public string Error
            {
                get
                {
                    // Every message is followed by a newline, the last one too: messages "A" and
                    // "B" give "A\nB\n", and no messages give an empty string.
                    string error = string.Empty;
                    foreach (string errorMsg in errorMsgs)
                    {
                        error += errorMsg + Environment.NewLine;
                    }
                    return error;
                }
            }
        }

        private readonly List<TransferDocumentBase> oldErrorDocs;
        private readonly List<IFileErrorUpload> newErrorDocs;
        /// <summary>
        /// Created on the first call and only cleared on later calls, so the grid keeps the same
        /// list instance.
        /// </summary>
        private List<ErrorDocument> errorList;

        public TransferDocumentsErrorForm(List<TransferDocumentBase> errorDocs)
            : this()
        {
            this.oldErrorDocs = errorDocs;
        }

        public TransferDocumentsErrorForm(List<IFileErrorUpload> errorDocs)
            : this()
        {
            this.newErrorDocs = errorDocs;
        }

        private TransferDocumentsErrorForm()
        {
            this.InitializeComponent();

            this.Font = SystemFonts.MessageBoxFont;
            this.BackColor = VallaliaColorTable.StammBackColor;
        }

        /// <summary>
        /// Raises the <see cref="Form.Shown"/> event.
        /// </summary>
        /// <param name="e">E</param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Runs after base.OnShown, so the grid is filled only after Shown handlers have run.
            PrepareAndShowData();
        }

        private void PrepareAndShowData()
        {
            if (errorList == null)
            {
                errorList = new List<ErrorDocument>();
            }
            else
            {
                errorList.Clear();
            }
            if (oldErrorDocs != null)
            {
                foreach (var item in oldErrorDocs)
			    {
                    string name = string.Empty;
                    // Picks the display name: DTS documents get "category text: name", BM
                    // documents their own Name, and any other type (or an empty BM name) falls
                    // back to the base Name.
                    var dts = item as TransferDocumentDTS;
                    if (dts != null)
                    {
                        name = GetCategoryName(dts.Category) + ": " + dts.Name;    
                    }

                    var bm = item as TransferDocumentBM;
                    if (bm != null)
                    {
                        name = bm.Name;
                    }

                    if (string.IsNullOrEmpty(name))
                    {
                        name = item.Name;
                    }

                    errorList.Add(new ErrorDocument(name, item.Error));
                }
            }
            if (newErrorDocs != null)
            {
                foreach (var item in newErrorDocs)
			    {
                    // These items supply the file name and the messages directly, so no type test
                    // is needed.
                    errorList.Add(new ErrorDocument(item.ErrorFileName, item.Errors));
                }
            }
            errorsGrid.SuspendLayout();
            errorsGrid.DataSource = errorList;
            // Sizes column 0 and every row to their content, so rows holding several error lines
            // grow tall enough to show them.
            errorsGrid.AutoSizeCol(0);
            errorsGrid.AutoSizeRows();
            errorsGrid.ResumeLayout();
        }

        /// <summary>
        /// Maps a category to its resource display text; any value not listed gets the
        /// unknown-category text.
        /// </summary>
        private string GetCategoryName(DTSCategoryEnum cat)
        {
            switch (cat)
            {
                case DTSCategoryEnum.Dtaus:
                    return Properties.Resources.CategorieNameFibuDTAUS;
                case DTSCategoryEnum.Importdateien:
                    return Properties.Resources.CategorieNameFibuImportdateien;
                case DTSCategoryEnum.Kanzleidokumente:
                    return Properties.Resources.CategorieNameKanzleidokumente;
                case DTSCategoryEnum.Kontoauszüge:
                    return Properties.Resources.CategorieNameFibuKontoauszuege;
                case DTSCategoryEnum.LohnGehalt:
                    return Properties.Resources.CategorieNameLohnUndGehalt;
                case DTSCategoryEnum.Rechnungswesen:
                    return Properties.Resources.CategorieNameRechnungswesen;
                case DTSCategoryEnum.Steuerbescheide:
                    return Properties.Resources.CategorieNameSteuerbescheide;
                default:
                    return Properties.Resources.CategorieNameUnknown;
            }
        }
    }
}
