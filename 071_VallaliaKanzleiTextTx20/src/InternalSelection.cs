/*
 * Wraps a TXTextControl Selection behind ITxSelection, passing text, character formatting and
 * paragraph format through to it and converting the underline style between the library's
 * FontUnderlineStyle and TxFontUnderlineStyle. The Load and Save methods turn a boolean flag, or
 * the format in the method name, into the library's StringStreamType, StreamType or
 * BinaryStreamType and then call the selection's own Load or Save. File-name and stream arguments
 * are checked before that call; string and byte-array arguments are handed over unchecked. The
 * class keeps no state besides the wrapped selection, which is set once in the constructor.
 */
using C1.C1Preview;
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using TXTextControl;

namespace Vallalia.Kanzlei.Text.Tx20
{
    internal class InternalSelection : ITxSelection
    {
        /// <summary>
        /// Assigned only in the constructor, after a null check, so every member dereferences it
        /// without testing it again.
        /// </summary>
        TXTextControl.Selection internalSelection;

        internal InternalSelection(TXTextControl.Selection internalSelection)
        {
            if (internalSelection == null)
            {
                throw new ArgumentNullException("internalSelection");
            }
            this.internalSelection = internalSelection;
        }

        #region ITxSelection Members

        public string Text
        {
            get { return this.internalSelection.Text; }
            set { this.internalSelection.Text = value; }
        }

        public int Start 
        {
            get { return this.internalSelection.Start; }
        }
        
        public int Length
        {
            get { return this.internalSelection.Length; }
        }

        public Boolean Bold
        {
            get { return this.internalSelection.Bold; }
            set { this.internalSelection.Bold = value; }
        }

        public Boolean Italic
        {
            get { return this.internalSelection.Italic; }
            set { this.internalSelection.Italic = value; }
        }

        public Boolean Strikeout
        {
            get { return this.internalSelection.Strikeout; }
            set { this.internalSelection.Strikeout = value; }
        }

        public TxFontUnderlineStyle Underline
        {
            get 
            {
                // Each of the five library styles maps to the TxFontUnderlineStyle member of the
                // same name; any other value read from the selection falls to the default and is
                // reported as None.
                switch (this.internalSelection.Underline)
                {
                    case FontUnderlineStyle.Individual:
                        return TxFontUnderlineStyle.Individual;

                    case FontUnderlineStyle.IndividualDoubled:
                        return TxFontUnderlineStyle.IndividualDoubled;

                    case FontUnderlineStyle.None:
                        return TxFontUnderlineStyle.None;

                    case FontUnderlineStyle.Single:
                        return TxFontUnderlineStyle.Single;

                    case FontUnderlineStyle.Doubled:
                        return TxFontUnderlineStyle.Doubled;

                    // ReSharper disable UnreachableSwitchCaseDueToIntegerAnalysis
                    default:                        
                        return TxFontUnderlineStyle.None;
                    // ReSharper restore UnreachableSwitchCaseDueToIntegerAnalysis
                }
            }
            set
            {
                // There is no default branch: a value outside the five named members leaves the
                // selection's underline as it was and raises no exception.
                switch (value)
                {
                    case TxFontUnderlineStyle.None:
                        this.internalSelection.Underline = FontUnderlineStyle.None;
                        break;
                    
                    case TxFontUnderlineStyle.Single:
                        this.internalSelection.Underline = FontUnderlineStyle.Single;
                        break;
                    
                    case TxFontUnderlineStyle.Doubled:
                        this.internalSelection.Underline = FontUnderlineStyle.Doubled;
                        break;
                    
                    case TxFontUnderlineStyle.Individual:
                        this.internalSelection.Underline = FontUnderlineStyle.Individual;
                        break;
                    
                    case TxFontUnderlineStyle.IndividualDoubled:
                        this.internalSelection.Underline = FontUnderlineStyle.IndividualDoubled;
                        break;
                }
            }
        }

        public String FontName
        {
            get { return this.internalSelection.FontName; }
            set { this.internalSelection.FontName = value; }
        }

        public Int32 FontSize
        {
            get { return this.internalSelection.FontSize; }
            set { this.internalSelection.FontSize = value; }
        }

        public Color ForeColor
        {
            get { return this.internalSelection.ForeColor; }
            set { this.internalSelection.ForeColor = value; }
        }

        public Color TextBackColor
        {
            get { return this.internalSelection.TextBackColor; }
            set { this.internalSelection.TextBackColor = value; }
        }

        public String FormattingStyle
        {
            get { return this.internalSelection.FormattingStyle; }
            set { this.internalSelection.FormattingStyle = value; }
        }

        /// <summary>
        /// read-only
        /// </summary>
        public ITxParagraphFormat ParagraphFormat
        {
            // Builds a new InternalParagraphFormat around the selection's current ParagraphFormat
            // on every read, so two reads return distinct wrapper objects; changes go through the
            // returned wrapper, since this property has no setter.
            get { return new InternalParagraphFormat ( this.internalSelection.ParagraphFormat ); }
        }

        public void LoadFromString ( String stringData, Boolean isRtf )
        {
            // isRtf true loads the string as RTF, false as plain text; the string itself is passed
            // on without a null check.
            this.internalSelection.Load ( stringData, isRtf ? StringStreamType.RichTextFormat : StringStreamType.PlainText );
        }


        public void LoadFromFileRtf ( String rtfFilename )
        {
            // Null and empty names both raise ArgumentException before the library is called; a
            // name made only of spaces passes this check.
            if ( String.IsNullOrEmpty ( rtfFilename ) )
            {
                throw new ArgumentException ( "Kein Dateiname angegeben.", "rtfFilename" );
            }
            this.internalSelection.Load ( rtfFilename, StreamType.RichTextFormat );
        }

        public void LoadFromFileMsWord(String file)
        {
            if (String.IsNullOrEmpty(file))
            {
                throw new ArgumentException("Kein Dateiname angegeben.", "file");
            }
            this.internalSelection.Load(file, StreamType.MSWord);
        }

        public void LoadFromFileWordML(String file)
        {
            if (String.IsNullOrEmpty(file))
            {
                throw new ArgumentException("Kein Dateiname angegeben.", "file");
            }
            // The MSWord and WordprocessingML loads use the same file-name check as the RTF load;
            // only the StreamType differs.
            this.internalSelection.Load(file, StreamType.WordprocessingML);
        }


        /// <summary>
        /// unicode picks InternalUnicodeFormat, otherwise InternalFormat; SaveToBinaryInternFormat
        /// maps the flag the same way, and the byte array is not checked for null here.
        /// </summary>
        public void LoadFromBinaryInternFormat(Boolean unicode, Byte[] bytes)
        {
            this.internalSelection.Load(bytes, unicode ? BinaryStreamType.InternalUnicodeFormat : BinaryStreamType.InternalFormat);
        }



        public void LoadFromStreamRtf ( FileStream fileStream )
        {
            // Only a null stream is rejected here; whether the stream is open and readable is left
            // to the library.
            if ( fileStream == null )
            {
                throw new ArgumentNullException ( "fileStream" );
            }
            this.internalSelection.Load ( fileStream, StreamType.RichTextFormat );
        }

        public void LoadFromStreamDoc(FileStream fileStream)
        {
            if (fileStream == null)
            {
                throw new ArgumentNullException("fileStream");
            }
            this.internalSelection.Load(fileStream, StreamType.MSWord);
        }

        public void LoadFromStreamWordML(FileStream fileStream)
        {
            if (fileStream == null)
            {
                throw new ArgumentNullException("fileStream");
            }
            // The Doc, WordML and PDF stream loads differ from the RTF one only in the StreamType
            // they pass.
            this.internalSelection.Load(fileStream, StreamType.WordprocessingML);
        }

        public void LoadFromStreamPdf(FileStream fileStream)
        {
            if (fileStream == null)
            {
                throw new ArgumentNullException("fileStream");
            }
            this.internalSelection.Load(fileStream, StreamType.AdobePDF);
        }


        public void SaveToStreamPdf(FileStream pdfStream, bool asPdfa)
        {
            if ( pdfStream == null )
            {
                throw new ArgumentNullException ( "pdfStream" );
            }
            // asPdfa true writes the PDF/A variant, false plain PDF; unlike the PDF saves in
            // InternalServerTextControl, the formatting printer is not switched here.
            this.internalSelection.Save ( pdfStream, asPdfa ? StreamType.AdobePDFA : StreamType.AdobePDF );
        }



        public void SaveToStreamRtf ( FileStream fileStream )
        {
            if ( fileStream == null )
            {
                throw new ArgumentNullException ( "fileStream" );
            }
            this.internalSelection.Save ( fileStream, StreamType.RichTextFormat );
        }

        public void SaveToStreamDoc(FileStream fileStream)
        {
            if (fileStream == null)
            {
                throw new ArgumentNullException("fileStream");
            }
            this.internalSelection.Save(fileStream, StreamType.MSWord);
        }


        public void SaveToFilePdf(String pdfFileName, Boolean asPdfa)
        {
            if (String.IsNullOrEmpty(pdfFileName))
            {
                throw new ArgumentException("Kein Dateiname angegeben.", "pdfFileName");
            }
            // Same PDF or PDF/A choice as SaveToStreamPdf, with the file name checked for null or
            // empty instead of a stream for null.
            this.internalSelection.Save(pdfFileName, asPdfa ? StreamType.AdobePDFA : StreamType.AdobePDF);
        }


        public void SaveToFileRtf(String rtfFileName)
        {
            if (String.IsNullOrEmpty(rtfFileName))
            {
                throw new ArgumentException("Kein Dateiname angegeben.", "rtfFileName");
            }
            this.internalSelection.Save(rtfFileName, StreamType.RichTextFormat);
        }



        public void SaveToString(out String stringData, Boolean asRtf)
        {
            // stringData is filled through the out parameter; asRtf false yields plain text, so
            // character formatting is not kept.
            this.internalSelection.Save(out stringData, asRtf ? StringStreamType.RichTextFormat : StringStreamType.PlainText);
        }

        public void SaveToBinaryInternFormat(Boolean unicode, out Byte[] bytes)
        {
            // Uses the same unicode-to-BinaryStreamType mapping as LoadFromBinaryInternFormat.
            this.internalSelection.Save(out bytes, unicode ? BinaryStreamType.InternalUnicodeFormat : BinaryStreamType.InternalFormat);
        }

        #endregion
    }
}
