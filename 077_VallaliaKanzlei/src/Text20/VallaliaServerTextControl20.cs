using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;

using TXTextControl;

namespace Vallalia.Kanzlei.Text20
{
    /// <summary>
    /// Meine Komponete für den Server
    /// </summary>
    [DesignerCategory("code")]
    [Description("Das vallalia TextControl für den Report")]
    public class VallaliaServerTextControl20 : Component, IVallaliaTextControlBase
    {

        [Description("Das Ereignis wird ausgelöst bevor ein berechneten Targetbereich wieder zurück zu einem Textfeld gewandelt werden soll..")]
        public event EventHandler<BeforeRebuildTargetAreaEventArgs> BeforeRebuildTargetArea;



        private Vallalia.Kanzlei.Text.ITxServerTextControl internalControl;


        /// <summary>
        /// Never throws when the runtime type is missing or does not implement
        /// ITxServerTextControl; internalControl then stays null, only a trace error is written,
        /// and every later member that reaches the inner control fails with a
        /// NullReferenceException.
        /// </summary>
        public VallaliaServerTextControl20()
        {
            // Stays false on each early return and on any exception, so the finally block logs the
            // failure in every case where construction did not finish.
            bool complete = false;
            try
            {
                var ctrlType = Txt.RuntimeLoader.GetTypeServerTextControl();
                if (ctrlType==null)
                    return;

                // The true argument lets Activator use a non-public parameterless constructor of
                // the loaded type.
                internalControl = Activator.CreateInstance(ctrlType,true) as Vallalia.Kanzlei.Text.ITxServerTextControl;
                if (internalControl==null)
                    return;

                // Wired only after a successful cast, so the inner control can ask this component
                // before it turns a computed target area back into a text field.
                internalControl.BeforeRebuildTargetAreaCallback = BeforeRebuildTargetAreaCallback;
                complete = true;
            }
            finally
            {
                if(!complete)
                    Trace.TraceError("ServerTextControl konnte nicht geladen werden.");
            }
        }


        public Vallalia.Kanzlei.Text.ITxServerTextControl InternalControl
        {
            get { return internalControl; }
        }

        #region Eigenschaften des internal Controls
        public string Text
        {
            get { return internalControl.Text; }
            set { internalControl.Text = value; }
        }
        public System.Drawing.Font Font
        {
            get
            {
                return internalControl.Font;
                             
            }
            set
            {
                internalControl.Font = value;
            }
        }

        /// <summary>
        /// Die eingestellte Seitengröße im Report Designer.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Drawing.Size PageSize
        {
            get { return InternalControl.PageSize; }
            set { InternalControl.PageSize = value; }
        }


        /// <summary>
        /// Gibt an, ob die Seite im landscape- oder im portrait-Format angezeigt wird.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Boolean Landscape
        {
            get { return InternalControl.Landscape; }
            set { InternalControl.Landscape = value; }
        }

        /// <summary>
        /// Gibt die Ränder der Seite an.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Drawing.Printing.Margins PageMargins
        {
            get { return InternalControl.PageMargins; }
            set { InternalControl.PageMargins = value; }
        }


        /// <summary>
        /// Gibt die Anzahl an Seiten zurück, die das Textfeld aufgrund des 
        /// Seitenformates und  des Inhalts benötigt.
        /// </summary>
        public int Pages
        {
            get { return InternalControl.Pages; }
        }

        /// <summary>
        /// Gibt die Abschnitts-Einstellungen im Report-Designer -> Page wieder.
        /// </summary>
        [Browsable(false)]
        public Vallalia.Kanzlei.Text.ITxSectionCollection Sections
        {
            get { return InternalControl.Sections; }
        }

 

        /// <summary>
        /// Gibt die Liste der Textfelder zurück.
        /// </summary>
        [Browsable(false)]
        public TxTextFieldCollection20 TextFields
        {
            // Builds a new wrapper on every read, so two reads never return the same instance;
            // cache the result when it is used in a loop.
            get { return new TxTextFieldCollection20(InternalControl.TextFields); }
        }

        /// <summary>
        /// Gibt erweiterte Textfeldobjekte zurück.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<TxTextField20> ExtendedTextFields
        {
            // Lazy iterator: the inner collection is enumerated and wrapped only while the caller
            // iterates, and each pass creates fresh TxTextField20 objects.
            get
            {
                foreach (var @field in InternalControl.ExtendedTextFields)
                {
                    yield return new TxTextField20(@field);
                }
            }
        }

        /// <summary>
        /// Gibt die Liste der Texttabellen zurück.
        /// </summary>
        [Browsable(false)]
        public Vallalia.Kanzlei.Text.ITxTableCollection Tables
        {
            get { return InternalControl.Tables; }
        }

        /// <summary>
        /// Gibt die Kopf- und Fusszeilen-Liste zurück.
        /// </summary>
        [Browsable(false)]
        public Vallalia.Kanzlei.Text.ITxHeaderFooterCollection HeadersAndFooters
        {
            get { return InternalControl.HeadersAndFooters; }
        }

        /// <summary>
        /// Gibt die Liste der Textlinks zurück.
        /// </summary>
        [Browsable(false)]
        public Vallalia.Kanzlei.Text.ITxDocumentLinkCollection DocumentLinks
        {
            get { return InternalControl.DocumentLinks; }
        }

        /// <summary>
        /// Gibt die Liste der Textziele zurück.
        /// </summary>
        [Browsable(false)]
        public Vallalia.Kanzlei.Text.ITxDocumentTargetCollection DocumentTargets
        {
            get { return InternalControl.DocumentTargets; }
        }

        /// <summary>
        /// Gibt die Liste der Rahmenlinien zurück.
        /// </summary>
        [Browsable(false)]
        public Vallalia.Kanzlei.Text.ITxLineCollection Lines
        {
            get { return InternalControl.Lines; }
        }

        /// <summary>
        /// Gibt die Selektion zurück.
        /// </summary>
        [Browsable(false)]
        public TxSelection20 Selection
        {
            // Returns a new TxSelection20 wrapper on every access around the inner control's
            // current selection.
            get { return new TxSelection20(InternalControl.Selection); }
        }

        #endregion


        /// <summary>
        /// Gibt die Liste der Seiten zurück.
        /// </summary>
        public Vallalia.Kanzlei.Text.ITxPageCollection GetPages()
        {
            return InternalControl.GetPages();
        }
        

        /// <summary>
        /// Erstellt eine Selektion. 
        /// 
        /// </summary>
        /// <param name="start">Startposition des Textes, der selektiert Werden soll(Zeichenposition im Gesamttext,kein Zeilenbezug.)</param>
        /// <param name="length">Anzahl der zu selektierenden Zeichen</param>
        /// <remarks>Mit der Length =0 wird der Cursor auf die Startpositit gesetzt.</remarks>
        public void Select(System.Int32 start, System.Int32 length)
        {
            InternalControl.Select(start, length);
        }

      
        /// <summary>
        /// Setzt den Cursor auf eine bestimmte Position im Text.
        /// </summary>
        /// <param name="location">Zu setzende Schreibmarke</param>
        public void SetInputPosition(System.Drawing.Point location)
        {
            InternalControl.SetInputPosition(location);
        }

        /// <summary>
        /// Setzt den Cursor auf eine bestimmte Zeichenpostion im Text Insert eines 
        /// Textfeldes außerhalb eines vorhandenen Textfeldes.
        /// </summary>
        /// <param name="textPosition">Zu setzende Schreibmarke</param>
        public void SetInputPosition(System.Int32 textPosition)
        {
            InternalControl.SetInputPosition(textPosition);
        }

        /// <summary>
        /// Setzt den Cursor auf eine bestimmte Zeichenpostion im Text Insert eines 
        /// Textfeldes innerhalb eines vorhandenen Textfeldes.
        /// </summary>
        /// <param name="textPosition">Zu setzende Schreibmarke</param>
        /// <param name="insideTextField">True, wenn das Feld innerhalb des Textfeldes-Wert eingefügt und nicht ersetzt werden soll.</param>
        public void SetInputPosition(System.Int32 textPosition, System.Boolean insideTextField)
        {
            InternalControl.SetInputPosition(textPosition, insideTextField);
        }
      
        /// <summary>
        /// Setzt den Cursor  Insert eines 
        /// Textfeldes innerhalb eines vorhandenen Textfeldes.
        /// </summary> 
        /// <param name="insideTextField">True, wenn das Feld innerhalb des Textfeldes-Wert eingefügt und nicht ersetzt werden soll</param>
        public void SetInputPosition(System.Boolean insideTextField)
        {
            InternalControl.SetInputPosition(insideTextField);
        }

        /// <summary>
        /// Setzt den Cursor Insert eines Textfeldes auf eine bestimmte Postion im Text nach dem Zeilenpostionen
        /// </summary>
        /// <param name="page">Seitennummer im Text</param>
        /// <param name="line">Zu setzenden Textzeile</param>
        /// <param name="column">Zu setzendem Zeilenabstand</param>
        public void SetInputPosition(System.Int32 page, System.Int32 line, System.Int32 column)
        {
            InternalControl.SetInputPosition(page, line, column);
        }
        #region IVallaliaTextControl
        /// <summary>
        /// Fügt einen Abschnitt dem Reportdesigker.
        /// </summary>
        /// <param name="newPage">Gibt an, ob der Abschnitt auf einer neuen Seite beginnen soll.</param>
        public System.Boolean AddSection(System.Boolean newPage)
        {
            return InternalControl.AddSection(newPage);
        }

        /// <summary>
        /// Druckt den Inhalt des Fensters an einen Druckserver auf die eingestelle Seitengröße.
        /// </summary>
        /// <param name="pd">Die PrintDocument.</param>
        /// <remarks>
        /// Es wird die DefauktPrinterSettings.PaperSize genommen, wenn die Seitengröße 0 oder Auto ist.
        /// </remarks>
        public void Print(System.Drawing.Printing.PrintDocument pd)
        {
            // Checked here so a null print document fails with a clear argument exception instead
            // of a failure inside the inner control.
            if (pd == null)
                throw new ArgumentNullException("pd");


            InternalControl.Print(pd);

        }

        /// <summary>
        /// Sucht die erste Position mit den angegebenen Text beginnend von der angegebenen Stelle.
        /// </summary> 
        /// <param name="text">Zu suchedendem Text</param> 
        /// <param name="start">Startwert der Recherche </param>
        public System.Int32 Find(System.String text, System.Int32 start)
        {
            return InternalControl.Find(text, start);
        }

        /// <summary>
        /// 
        /// Fügt ein Kürzel beim edit-Aufruf im bestehenden Dokument ein. 
        /// 
        /// </summary>
        /// <param name="kuerzelNr">Die Reihenfolgennr. des einzufügenden Kürzels.</param>
        /// <remarks>Kann nur innerhalb des internen Aufrufes von Server-TextControl verwendet werden.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void InsertKuerzel(Int32 kuerzelNr)
        {
            InternalControl.InsertKuerzel(kuerzelNr);
        }

        /// <summary>
        /// Fügt ein Textfeld an der angegebenen Stelle ein.
        /// </summary>
        /// <param name="text">Das einzufügende Text</param>
        /// <remarks>
        /// Wird jeden nur aus Erweiterung von objXText benötigt.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool InsertTextfield(string text)
        {
            return InternalControl.InsertTextfield(text);
        }

        /// <summary>
        /// Returns the bounds from the last character.
        /// </summary>
        public System.Drawing.Rectangle GetLastTextCharBounds()
        {
            return InternalControl.GetLastTextCharBounds();
        }

        /// <summary>
        /// Intentionally empty: the server control has no undo buffer, so this interface member
        /// does nothing.
        /// </summary>
        void IVallaliaTextControlBase.ClearUndo()
        {
        }


        #endregion


        /// <summary>
        /// Bridges the inner control's ref callback to a .NET event: the incoming cancel value
        /// seeds the event args, and whatever the handlers leave in Cancel is written back to the
        /// inner control.
        /// </summary>
        void BeforeRebuildTargetAreaCallback(Vallalia.Kanzlei.Text.ITxTargetArea area, ref bool cancel)
        {
            BeforeRebuildTargetAreaEventArgs e = new BeforeRebuildTargetAreaEventArgs(cancel, area);
            OnBeforeRebuildTargetArea(e);
            cancel = e.Cancel;
        }

        /// <summary>
        /// Raises BeforeRebuildTargetArea; with no subscribers the args stay untouched and the
        /// cancel value passed in is kept.
        /// </summary>
        public virtual void OnBeforeRebuildTargetArea(BeforeRebuildTargetAreaEventArgs e)
        {
            if (BeforeRebuildTargetArea != null)
                BeforeRebuildTargetArea(this, e);
        }






        public void AppendFromString(string stringData, bool isRtf, bool startWithNewSection)
        {
            internalControl.AppendFromString(stringData, isRtf, startWithNewSection);
        }

     

        public void AppendFromBinaryInternFormat(byte[] bytes, bool unicode, bool startWithNewSection)
        {
            internalControl.AppendFromBinaryInternFormat(bytes, unicode, startWithNewSection);
        }

        public void LoadFromString(string stringData, bool isRtf)
        {
            internalControl.LoadFromString(stringData, isRtf);
        }

        public void LoadFromStringHtml(string htmlData)
        {
            internalControl.LoadFromStringHtml(htmlData);
        }

        public void LoadFromFileRtf(string rtfFilename)
        {
            internalControl.LoadFromFileRtf(rtfFilename);
        }

        public void LoadFromFileHtml(string file)
        {
            internalControl.LoadFromFileHtml(file);
        }

        public void LoadFromBinaryInternFormat(bool unicode, byte[] bytes)
        {
            internalControl.LoadFromBinaryInternFormat(unicode, bytes);
        }

        public void LoadFromStreamRtf(FileStream fileStream)
        {
            internalControl.LoadFromStreamRtf(fileStream);
        }

        public void LoadFromStreamDoc(FileStream fileStream)
        {
            internalControl.LoadFromStreamDoc(fileStream);
        }

        public void LoadFromStreamHtml(FileStream fileStream)
        {
            internalControl.LoadFromStreamHtml(fileStream);
        }

        public void LoadFromStreamPdf(FileStream fileStream)
        {
            internalControl.LoadFromStreamPdf(fileStream);
        }

        public void SaveToStreamPdf(FileStream pdfStream, bool asPdfa)
        {
            InternalControl.SaveToStreamPdf(pdfStream, asPdfa);
        }

        public void SaveToStreamRtf(FileStream fileStream)
        {
            InternalControl.SaveToStreamRtf(fileStream);
        }

        public void SaveToStreamDoc(FileStream fileStream)
        {
            InternalControl.SaveToStreamDoc(fileStream);
        }

        public void SaveToFilePdf(string pdfFileName, bool asPdfa)
        {
            InternalControl.SaveToFilePdf(pdfFileName, asPdfa);
        }

        public void SaveToFileHtml(string htmlFileName, string imageSavePath)
        {
            InternalControl.SaveToFileHtml(htmlFileName, imageSavePath);
        }

        public void SaveToFileRtf(string rtfFileName)
        {
            InternalControl.SaveToFileRtf(rtfFileName);
        }

        public void SaveToString(out string stringData, bool asRtf)
        {
            InternalControl.SaveToString(out stringData, asRtf);
        }

        public void SaveToBinaryInternFormat(bool unicode, out byte[] bytes)
        {
            InternalControl.SaveToBinaryInternFormat(unicode, out bytes);
        }
        #region IDisposable Member

        /// <summary>
        /// The callback is detached before disposing, so the inner control can no longer call into
        /// this component while or after it is torn down; the null check covers the case where
        /// construction failed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (internalControl!=null)
                {
                    internalControl.BeforeRebuildTargetAreaCallback = null;
                    ((IDisposable)internalControl).Dispose();
                }
                internalControl = null;
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
