using System;
using Vallalia.Kanzlei.Text;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Text20
{
    /// <summary>
    /// establishes a wrapper for communication with text
    /// </summary>
    public class TxSelection20
    {
        private ITxSelection internalSelection;
        /// <summary>
        /// constructor
        /// you can't create an instance of this
        /// </summary>
        /// <param name="internalSelection">the wrapper</param>
        internal TxSelection20(ITxSelection internalSelection)
        {
            // Every member forwards to the wrapped selection, so a null selection is rejected here
            // rather than on first use.
            if (internalSelection == null)
                throw new ArgumentNullException("internalSelection");
            this.internalSelection = internalSelection;
        }
        /// <summary>
        /// gets or sets the plaintext of the given textrange
        /// </summary>
        public string Text
        {
            get
            {
                return this.internalSelection.Text;
            }
            set
            {
                this.internalSelection.Text = value;
            }
        }
        /// <summary>
        /// gets the start of the textrange
        /// </summary>
        public int Start
        {
            get
            {
                return this.internalSelection.Start;
            }
        }
        /// <summary>
        /// gets the length of the textrange
        /// </summary>
        public int Length
        {
            get
            {
                return this.internalSelection.Length;
            }
        }
        /// <summary>
        /// set/get bold font style of the whole textrange
        /// </summary>
        public bool Bold
        {
            get
            {
                return this.internalSelection.Bold;
            }
            set
            {
                this.internalSelection.Bold = value;
            }
        }
        /// <summary>
        /// set/get italic fontstyle of the whole textrange
        /// </summary>
        public bool Italic
        {
            get
            {
                return this.internalSelection.Italic;
            }
            set
            {
                this.internalSelection.Italic = value;
            }
        }
        /// <summary>
        /// set/get striked fontstyle of the whole textrange
        /// </summary>
        public bool Strikeout
        {
            get
            {
                return this.internalSelection.Strikeout;
            }
            set
            {
                this.internalSelection.Strikeout = value;
            }
        }
        /// <summary>
        /// set/get the fontname of the given textrange
        /// </summary>
        public string FontName
        {
            get
            {
                return this.internalSelection.FontName;
            }
            set
            {
                this.internalSelection.FontName = value;
            }
        }
        /// <summary>
        /// set/get the fontsize of the given textrange
        /// </summary>
        public int FontSize
        {
            get
            {
                return this.internalSelection.FontSize;
            }
            set
            {
                this.internalSelection.FontSize = value;
            }
        }
        /// <summary>
        /// set/get the fontcolor of the given textrange
        /// </summary>
        public Color ForeColor
        {
            get
            {
                return this.internalSelection.ForeColor;
            }
            set
            {
                this.internalSelection.ForeColor = value;
            }
        }
        /// <summary>
        /// set/get the text-background color of the given textrange
        /// </summary>
        public Color TextBackColor
        {
            get
            {
                return this.internalSelection.TextBackColor;
            }
            set
            {
                this.internalSelection.TextBackColor = value;
            }
        }
        /// <summary>
        /// set/gets the formatting style of the given textrange
        /// </summary>
        public string FormattingStyle
        {
            get
            {
                return this.internalSelection.FormattingStyle;
            }
            set
            {
                this.internalSelection.FormattingStyle = value;
            }
        }
        /// <summary>
        /// loads the textrange with the given text (in RTF, XML or PlainText).
        /// </summary>
        /// <param name="stringData">the text to load</param>
        /// <param name="isRtf">flag, wether the text is in RTF or XML format. 
        /// <b>false</b> means its plaintext.</param>
        public void LoadFromString(string stringData, bool isRtf)
        {
            // The isRtf flag covers both RTF and XML input; false loads the string as plain text.
            this.internalSelection.LoadFromString(stringData, isRtf);
        }
        /// <summary>
        /// loads the textrange with the content of the given file.
        /// </summary>
        /// <param name="rtfFilename">the RTF(or XML)-filename</param>
        public void LoadFromFileRtf(string rtfFilename)
        {
            this.internalSelection.LoadFromFileRtf(rtfFilename);
        }
        /// <summary>
        /// Import a Microsoft Word™ file into the textrange. 
        /// The following formats are supported: DOC, DOCX, DOCM, DOTX, DOTM
        /// </summary>
        /// <param name="file">Name of the file.</param>
        public void LoadFromFileMsWord(string file)
        {
            this.internalSelection.LoadFromFileMsWord(file);
        }
        /// <summary>
        /// loads the textrange with the unicode,ansi 
        /// or rtf-container-formatted atribute formatted content
        /// </summary>
        /// <param name="unicode">flag, wether to treat as unicode or ansi</param>
        /// <param name="bytes">the realtextcontrol inner type bindary data to load</param>
        public void LoadFromBinaryInternFormat(bool unicode, byte[] bytes)
        {
            this.internalSelection.LoadFromBinaryInternFormat(unicode, bytes);
        }
        /// <summary>
        /// loads the textrange with the content of the given RTF-file
        /// </summary>
        /// <param name="fileStream">the filestream opened to load from</param>
        public void LoadFromStreamRtf(FileStream fileStream)
        {
            this.internalSelection.LoadFromStreamRtf(fileStream);
        }
        /// <summary>
        /// loads the textrange with the content of the given DOC-file
        /// </summary>
        /// <param name="fileStream">the filestream opened to load from</param>
        public void LoadFromStreamDoc(FileStream fileStream)
        {
            this.internalSelection.LoadFromStreamDoc(fileStream);
        }
        /// <summary>
        /// loads the textrange with the content of the given Pdf-file
        /// </summary>
        /// <param name="fileStream">the filestream opened to load from</param>
        public void LoadFromStreamPdf(FileStream fileStream)
        {
            this.internalSelection.LoadFromStreamPdf(fileStream);
        }
        /// <summary>
        /// saves the textrange into the given PDF-filestream
        /// </summary>
        /// <param name="pdfStream">the stream to save the content to</param>
        /// <param name="asPdfa">flag, wether to save as PDF/A</param>
        public void SaveToStreamPdf(FileStream pdfStream, bool asPdfa)
        {
            // Only this save method checks its stream for null before calling the wrapped
            // selection; the other load and save methods pass their arguments on unchecked.
            if (pdfStream == null)
                throw new ArgumentNullException("pdfStream");
            
            this.internalSelection.SaveToStreamPdf(pdfStream, asPdfa);
        }
        /// <summary>
        /// saves the textrange into the given RTF-filestream
        /// </summary>
        /// <param name="fileStream">the stream to save the content to</param>
        public void SaveToStreamRtf(FileStream fileStream)
        {
            this.internalSelection.SaveToStreamRtf(fileStream);
        }
        /// <summary>
        /// saves the textrange into the given DOC-filestream
        /// </summary>
        /// <param name="fileStream">the stream to save the content to</param>
        public void SaveToStreamDoc(FileStream fileStream)
        {
            this.internalSelection.SaveToStreamDoc(fileStream);
        }
        /// <summary>
        /// saves the textrange into the given PDF-file
        /// </summary>
        /// <param name="pdfFileName">the PDF-filename</param>
        /// <param name="asPdfa">flag, wether to save as PDF/A</param>
        public void SaveToFilePdf(string pdfFileName, bool asPdfa)
        {
            this.internalSelection.SaveToFilePdf(pdfFileName, asPdfa);
        }
        /// <summary>
        /// saves the textrange into the given RTF-file
        /// </summary>
        /// <param name="rtfFileName">the RTF-filename</param>
        public void SaveToFileRtf(string rtfFileName)
        {
            this.internalSelection.SaveToFileRtf(rtfFileName);
        }
        /// <summary>
        /// saves the textrange into a string
        /// </summary>
        /// <param name="stringData">the string to save the content to</param>
        /// <param name="asRtf">flag, wether to save as RTF-string (or plaintext)</param>
        public void SaveToString(out string stringData, bool asRtf)
        {
            this.internalSelection.SaveToString(out stringData, asRtf);
        }
        /// <summary>
        /// saves the textrange into a byte[] array 
        /// </summary>
        /// <param name="unicode">flag, wether to save as unicode</param>
        /// <param name="bytes">the resulting byte[] array to save the content to</param>
        public void SaveToBinaryInternFormat(bool unicode, out byte[] bytes)
        {
            // The unicode flag must match the one used by LoadFromBinaryInternFormat when the
            // bytes are loaded again.
            this.internalSelection.SaveToBinaryInternFormat(unicode, out bytes);
        }
    }
}
