using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using C1.C1Preview;
using C1.C1Preview.Export;
using C1.C1Zip;
using TXTextControl;

namespace Vallalia.Beratung
{
	/// <summary>
	/// Diese Klasse dient der Kapselung der Methoden und Eigenschaften der verschiedenen Textbausteinversionen, im Moment
	/// also TX15 oder TX20, wobei ein TX20 nur als ITxServerTextControl (Server) benutzt wird.
	/// </summary>
	public abstract class InternalTextControl : IDisposable
	{
		#region Abstrakte Methoden/Eigenschaften
		/// <summary>
		/// Wrapper für das eigentliche TextControl.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract Object TextControl { get; }

		#region In Spezialklassen überschriebene geschützte Methoden/Eigenschaften

		/// <summary>
		/// Gibt an ob das interne TextControl ein TX15 ist.
		/// </summary>
		/// <value>
		/// true wenn ein TX15 als internes TextControl verwendet wird, ansonsten false.
		/// </value>
		protected abstract bool IsTx15 { get; }

		/// <summary>
		/// Gibt an ob das interne TextControl ein TX20 ist.
		/// </summary>
		/// <value>
		/// true wenn ein TX20 als internes TextControl verwendet wird, ansonsten false.
		/// </value>
		protected abstract bool IsTx20 { get; }
		#endregion

		/// <summary>
		/// Gibt an ob das interne TextControl ein ITxServerTextControl ist.
		/// </summary>
		/// <value>
		/// true wenn ITxServerTextControl als internes TextControl verwendet wird, ansonsten false.
		/// </value>
		public abstract bool IsITxServerTextControl { get; }

		/// <summary>
		/// Der Text des TextControl.
		/// </summary>
		public abstract String Text { get; set; }

		/// <summary>
		/// Gibt an ob das interne TextControl mit Undo (Rückgängig) arbeiten soll.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool AllowUndo { get; set; }

		/// <summary>
		/// Gibt an ob das interne TextControl nur mit dem Lesemodus arbeiten soll.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool ReadOnly { get; set; }

		/// <summary>
		/// Öffnet aus einem String (mit Binärdaten) ein Rtf- oder Text-Dokument.
		/// </summary>
		/// <param name="stringData">String mit den Binärdaten.</param>
		/// <param name="isRtf">true = ist ein Rtf-Dokument, false = ist ein Text-Dokument.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void LoadFromString(string stringData, bool isRtf);

		/// <summary>
		/// Öffnet eine Datei mit einem Rtf-Dokument.
		/// </summary>
		/// <param name="file">Eine Datei mit einem Rtf-Dokument.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void LoadFromFileRtf(string file);

		/// <summary>
		/// Öffnet eine Datei mit einem MsWord-Dokument.
		/// </summary>
		/// <param name="file">Eine Datei mit einem MsWord-Dokument.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void LoadFromFileMsWord(string file);

		/// <summary>
		/// Öffnet aus einem Bytefeld mit einem internen Format (komprimierter RTF-Text + weitere Informationen)
		/// ein internes Dokument.
		/// </summary>
		/// <param name="unicode">true wenn Unicode-Zeichen in bytes verwendet werden.</param>
		/// <param name="bytes">
		/// Ein Bytefeld mit einem internen Format (komprimierter RTF-Text + weitere Informationen).
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void LoadFromBinaryInternFormat(bool unicode, byte[] bytes);

		/// <summary>
		/// Schreibt das interne TextControl in einen String. 
		/// </summary>
		/// <param name="stringData">Das ausgelesen Dokument.</param>
		/// <param name="asRtf">true = soll als Rtf geschrieben werden, false = soll als Text geschrieben werden</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void SaveToString(out string stringData, bool asRtf);

		/// <summary>
		/// Schreibt das interne TextControl in ein internes Format (komprimierter RTF-Text + weitere Informationen).
		/// </summary>
		/// <param name="unicode">true wenn Unicode-Zeichen in bytes verwendet werden sollen.</param>
		/// <param name="bytes">
		/// Das ausgelesene Bytefeld. Danach kann es mit LoadFromBinaryInternFormat wieder in ein TextControl
		/// importiert werden.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void SaveToBinaryInternFormat(bool unicode, out byte[] bytes);

		/// <summary>
		/// Ermittelt die Eigenschaften der globalen Auswahl (Name, Stil, Größe).
		/// </summary>
		/// <param name="fontName">Gibt den Namen der Schriftart aus.</param>
		/// <param name="fontStyle">Gibt die Schriftartart aus.</param>
		/// <param name="fontSize">Gibt die Schriftartgröße aus.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void GetSelectionFont(out string fontName, out FontStyle fontStyle, out float fontSize);

		/// <summary>
		/// Ermittelt die aktuellen Seitenränder anhand des Bereich (Section) an dem der Cursor liegt.
		/// </summary>
		/// <param name="paperSize">Gibt die Seitengröße aus.</param>
		/// <param name="landscape">true = quer, false = normal.</param>
		/// <param name="pageMargins">
		/// Gibt die Seitenränder aus.
		/// </param>
		/// <returns>true = Section vorhanden, false = ohne Section.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool GetPageSizeFromSelection(out Size paperSize, out bool landscape, out Margins pageMargins);

		/// <summary>
		/// Setzt für alle Zellen (TableCell) von allen Tabellen (Table) im TextControl 
		/// die Abstände für links und rechts auf 40 und oben und unten auf 0, 
		/// sofern der Text nicht leer ist.
		/// </summary>
		/// <param name="onlyInnerTables">
		/// true = Nur verschachtelte innere Tabellen, false = Alle Tabellen.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void FormatCellTextDistance(bool onlyInnerTables);

		/// <summary>
		/// Erstellt aus einer Bilddatei einen Rtf-String. 
		/// </summary>
		/// <param name="imageFile">Der Name der Bilddatei.</param>
		/// <param name="imageRtf">Der Ausgabestring. Er kann dann eingefügt werden.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void CreateRtfImage(string imageFile, out string imageRtf);
		
		/// <summary>
		/// Erstellt aus einen RtfDokument einen Rtf-String für Tabellen.
		/// </summary>
		/// <param name="doc">Ein RtfDokument, muss mit Hilfe von C1PrintDocument erstellt wurden.</param>
		/// <param name="renderTable">
		/// Ein RenderTable-Dokument, muss mit Hilfe von C1PrintDocument erstellt wurden.
		/// </param>
		/// <param name="rtfTabelle">Der Rtf-String, er kann eingefügt werden.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void CreateRtfTableFromRenderTable(C1PrintDocument doc, RenderTable renderTable, out String rtfTabelle);

		/// <summary>
		/// Entfernt Kopf- und Fußzeilen, Laufvariablen und Textfelder aus dem TextControl.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void PurgeSimple();
		
		#endregion

		#region Konstruktor

		/// <summary>
		/// The constructor is private, so only the nested Tx15 and Tx20 can derive from this class.
		/// </summary>
		private InternalTextControl() 
		{ 
		}

		#endregion

		#region Destruktor / IDisposable-Methode

		/// <summary>
		/// Wird verwendet um nicht verwaltete Ressourcen freizugeben, 
		/// wenn Dispose nicht aufgerufen wird.
		/// </summary>
		~InternalTextControl()
		{
			// The finalizer passes false, so the subclasses dispose no control on this path.
			Dispose(false);
		}
		
		/// <summary>
		/// Gibt die von dieser Instanz verwendeten Ressourcen frei.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// After an explicit Dispose the finalizer is no longer needed.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Gibt die von dieser Instanz verwendeten Ressourcen frei.
		/// </summary>
		/// <param name="disposing">true = Aufruf über Dispose, false = Aufruf über den Destruktor.</param>
		protected virtual void Dispose(bool disposing)
		{
		}

		#endregion

		#region Nicht abstrakte, nicht Interface, Methoden/Eigenschaften

		/// <summary>
		/// Erstellt einen interne Unicode-String vom TextControl.
		/// </summary>
		/// <returns>Der interne Unicode-String.</returns>
		public String CreateInternalUnicodeString()
		{
			// interne Binärdaten holen
			byte[] internFormat;
			// The internal format is requested with Unicode characters, which matches the prefix
			// written below.
			SaveToBinaryInternFormat(true, out internFormat);
			// With no internal data the result is String.Empty, without the prefix.
			if (internFormat == null || internFormat.Length == 0)
				return String.Empty;

			// Binärdaten komprimieren
			using (var ms3 = new MemoryStream())
			{
				using (var zsw = new C1ZStreamWriter(ms3))
				{
					// interne Binärdaten schreiben
					zsw.Write(internFormat, 0, internFormat.Length);
					// Closing the writer at the end of this block pushes the final compressed
					// bytes into ms3 before ToArray reads it.
				}

				// Binärdaten in einen Unicode-String umwandeln
				return "\\txtunibyte" + Convert.ToBase64String(ms3.ToArray());
			}
		}
		#endregion

		#region Fabrikmethoden

		/// <summary>
		/// Erzeugt ein neues TX15 und kapselt es.
		/// </summary>
		/// <returns>Das neue gekapselte TX15.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static InternalTextControl CreateTx15()
		{
			return new Tx15();
		}

		/// <summary>
		/// Erzeugt mit einem fertigen TX15 und kapselt es.
		/// </summary>
		/// <param name="tx15TextControl">
		/// Ein fertiges TX15, zum Beispiel das Textcontrol für den Editor.
		/// </param>
		/// <returns>Das gekapselte TX15.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static InternalTextControl CreateTx15(object tx15TextControl)
		{
			return new Tx15(tx15TextControl);
		}

		/// <summary>
		/// Erzeugt neues TX20 und kapselt es.
		/// </summary>
		/// <param name="asControl">
		/// true = Erzeuge ein TextControl (kann nur in GUI-Anwendungen benutzt, für ASP ungeeignet)
		/// false = Erzeuge ein ServerTextControl (für GUI oder ASP benutzbar).
		/// </param>
		/// <returns>Das neue gekapselte TX20.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static InternalTextControl CreateTx20(bool asControl)
		{
			Kanzlei.Txt.RuntimeLoader.CheckTypes();

			return new Tx20(asControl);
		}

		/// <summary>
		/// Erzeugt mit einem fertigen TX20 und kapselt es.
		/// </summary>
		/// <param name="tx20TextControl">
		/// Ein fertiges TX20: entweder vom Typ TextControl oder ServerTextControl.
		/// </param>
		/// <returns>Das gekapselte TX20. </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static InternalTextControl CreateTx20(object tx20TextControl)
		{
			Kanzlei.Txt.RuntimeLoader.CheckTypes();

			return new Tx20(tx20TextControl);
		}

		/// <summary>
		/// Erzeugt entweder ein neues TX15 oder neues TX20.
		/// </summary>
		/// <param name="currentControl">
		/// Ein bestehendes gekapseltes TextControl; ist es ein TX20, wird ein neues TX20 erzeugt,
		/// ansonsten ein neues TX15.
		/// </param>
		/// <param name="asControl">
		/// true = Erzeuge ein TextControl (kann nur in GUI-Anwendungen benutzt, für ASP ungeeignet).
		/// <para>false = Erzeuge ein ServerTextControl (für GUI oder ASP).</para>
		/// <para>Bedeutung nur wichtig wenn das currentControl ein TX20 ist.</para>
		/// </param>
		/// <returns>Das neue gekapselte Text-Control.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static InternalTextControl CreateTx(InternalTextControl currentControl, bool asControl)
		{
			// A null or non-TX20 control yields a new TX15. In that case asControl is ignored.
			if (currentControl != null && currentControl.IsTx20)
				return CreateTx20(asControl);
			else
				return CreateTx15();
		}

		#endregion

		#region Tx20

		/// <summary>
		/// Kapselung für das TextControl TX20.
		/// </summary>
		public sealed class Tx20 : InternalTextControl
		{
			private Kanzlei.Text.ITxServerTextControl textControl;
			private Kanzlei.Text.ITxTextControl textControlEx;
			private bool disposeInternalControl;

			internal Tx20(object txt)
			{
				// Any TX20 control is accepted as an ITxServerTextControl. textControlEx stays
				// null when it is only a server control.
				textControl = txt as Kanzlei.Text.ITxServerTextControl;
				textControlEx = textControl as Kanzlei.Text.ITxTextControl;
				// A control passed in belongs to the caller and is not disposed by this wrapper.
				disposeInternalControl = false;

				if (textControl == null)
					throw new ArgumentException("Kein TX20 angegeben.", "txt");
			}

			internal Tx20(bool asControl)
			{
				Type t = asControl
					         ? Kanzlei.Txt.RuntimeLoader.GetTypeTextControl()
					         : Kanzlei.Txt.RuntimeLoader.GetTypeServerTextControl();

				if (t == null)
					return;

				textControl = Activator.CreateInstance(t, true) as Kanzlei.Text.ITxServerTextControl;
				textControlEx = textControl as Kanzlei.Text.ITxTextControl;
				textControl.Text = String.Empty;

				// A control created here belongs to the wrapper and is disposed with it.
				disposeInternalControl = true;
			}

			public override Object TextControl
			{
				get { return textControl; }
			}

			public Kanzlei.Text.ITxServerTextControl ITxServerTextControl
			{
				get { return textControl; }
			}

			protected override bool IsTx15
			{
				get { return false; }
			}

			protected override bool IsTx20
			{
				get { return true; }
			}

			public override bool IsITxServerTextControl
			{
				get { return true; }
			}

			public override string Text
			{
				get { return textControl.Text; }
				set { textControl.Text = value; }
			}

			public override bool AllowUndo
			{
				// For a pure server control, AllowUndo reads as false and assignments are ignored.
				get { return textControlEx != null ? textControlEx.AllowUndo : false; }
				set { if (textControlEx != null) textControlEx.AllowUndo = value; }
			}

			public override bool ReadOnly
			{
				// For a pure server control, ReadOnly reads as false and assignments are ignored.
				get { return textControlEx != null ? textControlEx.ReadOnly : false; }
				set { if (textControlEx != null) textControlEx.ReadOnly = value; }
			}

			public override void LoadFromString(string stringData, bool isRtf)
			{
				try
				{
					// If the TX20 control rejects the data, it is passed through a temporary TX15
					// and loaded again.
					textControl.LoadFromString(stringData, isRtf);
				}
				catch (Exception ex)
				{
					Trace.TraceInformation("--- TX20.LoadFromString:" + ex.GetType().Name + " ---");
					Trace.TraceWarning(ex.Message);
					Trace.WriteLine("TX20.LoadFromString");
					Trace.TraceInformation("Try it with TX15");

					// Falls TX20 die Daten nicht lesen kann, werden sie über ein TX15 eingelesen,
					// neu geschrieben und danach erneut an TX20 übergeben.
					using (var tx15Temp = InternalTextControl.CreateTx15())
					{
						tx15Temp.AllowUndo = false;
						// If TX15 cannot read the data either, that exception propagates. The same
						// applies to a second failure when TX20 reloads the data.
						tx15Temp.LoadFromString(stringData, isRtf);

						// The data is written back in the same format it was read in, RTF or plain
						// text.
						tx15Temp.SaveToString(out stringData, isRtf);
					}

					textControl.LoadFromString(stringData, isRtf);

					Trace.TraceInformation("--- TX15 works ---");
				}
			}

			public override void LoadFromFileRtf(string file)
			{
				textControl.LoadFromFileRtf(file);
			}

			public override void LoadFromFileMsWord(string file)
			{
				textControl.LoadFromFileMsWord(file);
			}

			public override void LoadFromBinaryInternFormat(bool unicode, byte[] bytes)
			{
				textControl.LoadFromBinaryInternFormat(unicode, bytes);
			}

			public override void SaveToString(out string stringData, bool asRtf)
			{
				textControl.SaveToString(out stringData, asRtf);
			}

			public override void SaveToBinaryInternFormat(bool unicode, out byte[] bytes)
			{
				textControl.SaveToBinaryInternFormat(unicode, out bytes);
			}

			public override void GetSelectionFont(out string fontName, out FontStyle fontStyle, out float fontSize)
			{
				textControl.GetSelectionFont(out fontName, out fontStyle, out fontSize);
			}

			public override bool GetPageSizeFromSelection(out Size paperSize, out bool landscape,
			                                              out Margins pageMargins)
			{
				return textControl.GetPageSizeFromSelection(out paperSize, out landscape, out pageMargins);
			}

			public override void FormatCellTextDistance(bool onlyInnerTables)
			{
				textControl.FormatCellTextDistance(onlyInnerTables);
			}

			public override void CreateRtfImage(string imageFile, out string imageRtf)
			{
				textControl.CreateRtfImage(imageFile, out imageRtf);
			}

			public override void CreateRtfTableFromRenderTable(C1PrintDocument doc, RenderTable renderTable, out string rtfTabelle)
			{
				textControl.CreateRtfTableFromRenderTable(doc, renderTable, out rtfTabelle);
			}

			public override void PurgeSimple()
			{
				textControl.PurgeSimple();
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					// Managed resources
					if (disposeInternalControl)
					{
						if (textControl != null)
							((IDisposable)textControl).Dispose();
					}

					textControl = null;
					textControlEx = null;
				}

				base.Dispose(disposing);
			}
		}
		#endregion

		#region Tx15
		/// <summary>
		/// Kapselung für das TextControl TX15.
		/// </summary>
		private sealed class Tx15 : InternalTextControl
		{
			private TXTextControl.TextControl textControl;
			private bool disposeInternalControl;

			internal Tx15(object txt)
			{
				textControl = txt as TXTextControl.TextControl;
				// A control passed in belongs to the caller and is not disposed by this wrapper.
				disposeInternalControl = false;

				if (textControl == null)
					throw new ArgumentException("Kein TX15 angegeben.", "txt");
			}

			internal Tx15()
			{
				LicenseManager.CurrentContext.GetSavedLicenseKey(typeof(TXTextControl.TextControl), typeof(Tx15).Assembly);
				textControl = new TXTextControl.TextControl();

				textControl.FormattingPrinter = "Display";

				//TextControl duch Aufruf von CreateGraphics initialisieren (geht nicht in Designer)
				textControl.CreateGraphics().Dispose();

				textControl.Text = String.Empty;
				// A control created here belongs to the wrapper and is disposed with it.
				disposeInternalControl = true;
			}

			public override Object TextControl
			{
				get { return textControl; }
			}

			protected override bool IsTx15
			{
				get { return true; }
			}

			protected override bool IsTx20
			{
				get { return false; }
			}

			public override bool IsITxServerTextControl
			{
				get { return false; }
			}

			public override string Text
			{
				get { return textControl.Text; }
				set { textControl.Text = value; }
			}

			public override bool AllowUndo
			{
				get { return textControl.AllowUndo; }
				set { textControl.AllowUndo = value; }
			}

			public override bool ReadOnly
			{
				// Every edit mode other than Edit counts as read-only. Setting true always selects
				// ReadAndSelect.
				get { return textControl.EditMode != EditMode.Edit; }
				set
				{
					if (value)
						textControl.EditMode = EditMode.ReadAndSelect;
					else
						textControl.EditMode = EditMode.Edit;
				}
			}

			public override void LoadFromString(string stringData, bool isRtf)
			{
				textControl.Load(stringData, isRtf ? StringStreamType.RichTextFormat : StringStreamType.PlainText);
			}

			public override void LoadFromFileRtf(string file)
			{
				textControl.Load(file, StreamType.RichTextFormat);
			}

			public override void LoadFromFileMsWord(string file)
			{
				textControl.Load(file, StreamType.MSWord);
			}

			public override void LoadFromBinaryInternFormat(bool unicode, byte[] bytes)
			{
				textControl.Load(bytes, unicode
					                        ? BinaryStreamType.InternalUnicodeFormat
					                        : BinaryStreamType.InternalFormat);
			}

			public override void SaveToString(out string stringData, bool asRtf)
			{
				textControl.Save(out stringData, asRtf ? StringStreamType.RichTextFormat : StringStreamType.PlainText);
			}

			public override void SaveToBinaryInternFormat(bool unicode, out byte[] bytes)
			{
				textControl.Save(out bytes, unicode
					                            ? BinaryStreamType.InternalUnicodeFormat
					                            : BinaryStreamType.InternalFormat);
			}

			public override void GetSelectionFont(out string fontName, out FontStyle fontStyle, out float fontSize)
			{
				fontSize = textControl.Selection.FontSize;
				fontName = textControl.Selection.FontName;
				// The style starts as Regular and collects Bold, Italic, Strikeout and Underline
				// as flags. Any underline style other than None counts as Underline.
				fontStyle = FontStyle.Regular;
				if (textControl.Selection.Bold)
					fontStyle |= FontStyle.Bold;
				if (textControl.Selection.Italic)
					fontStyle |= FontStyle.Italic;
				if (textControl.Selection.Strikeout)
					fontStyle |= FontStyle.Strikeout;
				if (textControl.Selection.Underline != TXTextControl.FontUnderlineStyle.None)
					fontStyle |= FontStyle.Underline;
			}

			public override bool GetPageSizeFromSelection(out Size paperSize, out bool landscape,
			                                              out Margins pageMargins)
			{
				Section section = textControl.Sections.GetItem();
				if (section != null)
				{
					int frkHeight = 0;
					int frHeight = 0;
					int frHdhHeight = 0;

					// This is the number of the page that holds the current input position, and it
					// bounds the upward walk.
					int page = textControl.GetPages().GetItem().Number;
					TXTextControl.Line line = textControl.Lines.GetItem(textControl.Selection.Start);
					if (line != null)
					{
						// Versuche ob sich die Seite nach Oben ausdehnt
						frkHeight = line.TextBounds.Height*6;
						// The walk moves upward line by line for as long as the line stays on the
						// cursor's page. Position line.Start - 2 lies just before the current
						// line's start, so the lookup returns the preceding line. The walk also
						// stops at a line starting at position 1.
						while (line.Start > 1 && line.Page == page)
						{
							frkHeight += line.TextBounds.Height;
							line = textControl.Lines.GetItem(line.Start - 2);
						}

						if (frkHeight == line.TextBounds.Height)
							frkHeight += line.TextBounds.Height;
					}

					// Ermittle die Höhen der Kopf- und Fußzeile
					HeaderFooter header = section.HeadersAndFooters.GetItem(HeaderFooterType.Header);
					HeaderFooter footer = section.HeadersAndFooters.GetItem(HeaderFooterType.Footer);

					if (header != null)
					{
						frHeight = header.Distance;
						foreach (TXTextControl.Line line2 in header.Lines)
							frHeight += line2.TextBounds.Height;
					}

					if (footer != null)
					{
						frHdhHeight = footer.Distance;
						foreach (TXTextControl.Line line2 in footer.Lines)
							frHdhHeight += line2.TextBounds.Height;
					}

					// Wandle die einzelnen Höhen in Inch-Hs um
					frHeight = UnitConverter.TwipToInchHs(frHeight);
					frHdhHeight = UnitConverter.TwipToInchHs(frHdhHeight);

					// Bestimme die Abstände nach Oben und Unten
					int tmpTop = frHeight >= section.Format.PageMargins.Top
						             ? frHeight
						             : section.Format.PageMargins.Top;
					int tmpBottom = frHdhHeight >= section.Format.PageMargins.Bottom
						                ? frHdhHeight
						                : section.Format.PageMargins.Bottom;

					// Bestimme die Papiergröße (Breite/Höhe)
					int tmpWidth = section.Format.Landscape ? section.Format.PageSize.Height : section.Format.PageSize.Width;
					int tmpHeight = section.Format.Landscape ? section.Format.PageSize.Width : section.Format.PageSize.Height;
					paperSize = new Size(tmpWidth, tmpHeight);

					pageMargins = new Margins();
					// The top margin is the larger of the header height and the section's top
					// margin, plus the height estimated above the cursor.
					pageMargins.Top = tmpTop + UnitConverter.TwipToInchHs(frkHeight);
					pageMargins.Bottom = tmpBottom;
					pageMargins.Right = section.Format.PageMargins.Right;
					pageMargins.Left = section.Format.PageMargins.Left;
					landscape = section.Format.Landscape;

					return true;
				}

				// Without a section, the outputs are empty values and pageMargins is null.
				paperSize = Size.Empty;
				landscape = false;
				pageMargins = null;
				return false;
			}

			public override void FormatCellTextDistance(bool onlyInnerTables)
			{
				// Gehe alle Table durch.
				foreach (TXTextControl.Table table in textControl.Tables)
				{
					// Falls nur innere Tables berücksichtigt werden sollen, werden nur Tables mit einem
					// äußeren Table und ohne weitere innere Tables bearbeitet.
					if (onlyInnerTables && (table.OuterTable == null || table.NestedTables.Count != 0))
						continue;

					// Gehe alle Zellen (Table-Cell) des Tabellen durch.
					foreach (TXTextControl.TableCell cell in table.Cells)
					{
						// Überprüft ob Zelle Text enthalten soll oder nicht
						if (!String.IsNullOrEmpty(cell.Text))
						{
							//Textoffset festlegen
							if (cell.CellFormat.LeftTextDistance != 40)
								cell.CellFormat.LeftTextDistance = 40;

							if (cell.CellFormat.RightTextDistance != 40)
								cell.CellFormat.RightTextDistance = 40;

							if (cell.CellFormat.TopTextDistance != 0)
								cell.CellFormat.TopTextDistance = 0;

							if (cell.CellFormat.BottomTextDistance != 0)
								cell.CellFormat.BottomTextDistance = 0;
						}
					}
				}
			}

			public override void CreateRtfImage(string imageFile, out string imageRtf)
			{
				int imageType = 0;
				// The extension check ignores case. An unknown extension keeps type 0.
				if (imageFile.EndsWith(".gif", StringComparison.OrdinalIgnoreCase)) imageType = 6;
				else if (imageFile.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) || imageFile.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase)) imageType = 5;
				else if (imageFile.EndsWith(".png", StringComparison.OrdinalIgnoreCase)) imageType = 4;
				else if (imageFile.EndsWith(".wmf", StringComparison.OrdinalIgnoreCase)) imageType = 3;
				else if (imageFile.EndsWith(".tif", StringComparison.OrdinalIgnoreCase)) imageType = 2;
				else if (imageFile.EndsWith(".bmp", StringComparison.OrdinalIgnoreCase)) imageType = 1;

				// Undo is switched off while the image document is built and restored after
				// saving.
				bool isOldUndo = textControl.AllowUndo;
				textControl.AllowUndo = false;

				// Reset Daten um sicherzustellen, dass es nichts nachteilige gibt (vom Vorgänger)
				textControl.Text = String.Empty;
				textControl.Selection = new TXTextControl.Selection(0, 0);

				// Erzeuge Bild und bette es in das Dokument ein
				TXTextControl.Image imageLoc = new TXTextControl.Image(imageFile, imageType);
				// The image is stored as data inside the RTF, so the RTF string does not depend on
				// the file afterwards.
				imageLoc.SaveMode = ImageSaveMode.SaveAsData;
				textControl.Images.Add(imageLoc, textControl.Selection.Start);

				textControl.Save(out imageRtf, StringStreamType.RichTextFormat);
				textControl.AllowUndo = isOldUndo;
			}

			public override void CreateRtfTableFromRenderTable(C1PrintDocument doc, RenderTable renderTable, out String rtfTabelle)
			{
				// Hole Rtf-Tabelle.
				RtfExporter renderExporter = (RtfExporter) ExportProviders.RtfExportProvider.NewExporter();
				renderExporter.ShowOptions = false;
				renderExporter.Document = doc;

				// Das Dokument wird als Rtf in einen Stream exportiert und als String ausgelesen.
				using (MemoryStream streamRenderTable = new MemoryStream())
				{
					renderExporter.Export(streamRenderTable);
					// The stream is rewound after the export, otherwise ReadToEnd would start at
					// the end and return an empty string.
					streamRenderTable.Position = 0;

					using (StreamReader sr = new StreamReader(streamRenderTable))
					{
						rtfTabelle = sr.ReadToEnd();
					}
				}

				// Undo is switched off while the control serves as a scratch buffer. It is set
				// back to its previous value after saving.
				bool isOldUndo = textControl.AllowUndo;
				textControl.AllowUndo = false;

				// Loading replaces the whole content of the wrapped control. A document held by
				// this control is lost.
				textControl.Load(rtfTabelle, StringStreamType.RichTextFormat);
				// If there is no table at the input position, the exported RTF is still returned
				// after being saved again through the control, unchanged apart from that.
				TXTextControl.Table tableLast = textControl.Tables.GetItem();
				if (tableLast != null)
				{
					// Die letzte Zeile der Tabelle wird auf die Schriftgröße 20 gesetzt.
					TXTextControl.TableRow lastRow = tableLast.Rows.GetItem(tableLast.Rows.Count);
					lastRow.Select();
					textControl.Selection.FontSize = 20;

					// Setzte für alle Zellen die Abstände.
					foreach (TXTextControl.TableCell cell in tableLast.Cells)
					{
						// Überprüft ob die Zelle Text enthalten soll oder nicht.
						if (!String.IsNullOrEmpty(cell.Text))
						{
							// Setze den Abstand der Zellen nach Links auf 40.
							if (cell.CellFormat.LeftTextDistance != 40)
								cell.CellFormat.LeftTextDistance = 40;
							
							// Setzte den Abstand der Zellen nach Rechts auf 40.
							if (cell.CellFormat.RightTextDistance != 40)
								cell.CellFormat.RightTextDistance = 40;
							
							// Setze der Abstand nach Oben auf 0.
							if (cell.CellFormat.TopTextDistance != 0)
								cell.CellFormat.TopTextDistance = 0;

							// Setze der Abstand nach Unten auf 0.
							if (cell.CellFormat.BottomTextDistance != 0)
								cell.CellFormat.BottomTextDistance = 0;
						}
					}

					// Table nach Row/Page-Break teilen.
					SplitTable(textControl, tableLast, renderTable);
				}

				textControl.Save(out rtfTabelle, StringStreamType.RichTextFormat);
				textControl.AllowUndo = isOldUndo;
			}

			/// <summary>
			/// Teilt die Tabelle an den Zeilen, vor denen in der RenderTable ein Seitenumbruch erzwungen wird.
			/// </summary>
			private static void SplitTable(TXTextControl.TextControl tx, TXTextControl.Table table, RenderTable renderTable)
			{
				var breakRows = new List<TXTextControl.TableRow>();
				var bottomBorders = new Dictionary<int, int>();

				// Zeilen mit Seitenumbruch und die unteren Rahmen der letzten Zeile ermitteln
				foreach (TXTextControl.TableRow row in table.Rows)
				{
					// RenderTable rows are zero-based and TX rows are one-based, so both tables
					// must have the same row count in the same order.
					if (renderTable.Rows[row.Row - 1].PageBreakBehavior == PageBreakBehaviorEnum.MustBreak)
						breakRows.Add(row);

					// Only the last row's bottom borders are recorded, by one-based column. They
					// are put back on the last row of every part after splitting.
					if (row.Row == table.Rows.Count)
					{
						for (int column = 1; column <= table.Columns.Count; column++)
						{
							TXTextControl.TableCell cell = table.Cells.GetItem(row.Row, column);
							if (cell.CellFormat.BottomBorderWidth != 0)
								bottomBorders.Add(column, cell.CellFormat.BottomBorderWidth);
						}
					}
				}

				// Without forced breaks the table stays whole.
				if (breakRows.Count == 0)
					return;

				var tables = new List<TXTextControl.Table>();
				foreach (TXTextControl.Table existingTable in tx.Tables)
					tables.Add(existingTable);

				// Kopfzeile der Tabelle merken, damit sie in jedem Teil wiederholt werden kann
				string headerRtf = null;
				TableVectorGroup pageHeader = renderTable.RowGroups.GetPageHeader();
				if (pageHeader != null)
				{
					// The page header group's zero-based Position is shifted to the one-based TX
					// row number.
					TXTextControl.TableRow headerRow = table.Rows.GetItem(pageHeader.Position + 1);
					headerRow.Select();
					tx.Selection.Save(out headerRtf, StringStreamType.RichTextFormat);
				}

				// Von unten nach oben teilen
				breakRows.Reverse();
				for (int i = 0; i < breakRows.Count; i++)
				{
					TXTextControl.TableRow breakRow = breakRows[i];

					if (!String.IsNullOrEmpty(headerRtf))
					{
						// With a zero-length selection at the break row, the saved header row is
						// inserted there so that each part repeats it.
						breakRow.Select();
						tx.Selection.Length = 0;
						tx.Selection.Load(headerRtf, StringStreamType.RichTextFormat);
					}

					// The break row is selected again so that the split is anchored on it.
					breakRow.Select();
					tx.Selection.Length = 0;
					table.Split(TableAddPosition.Before);
					// Moving one position forward places the input position in the part just split
					// off, so Tables.GetItem() returns that part.
					tx.Selection.Start += 1;
					tx.Selection.Length = 0;

					// Untere Rahmen im abgeteilten Teil wiederherstellen
					TXTextControl.Table splitTable = tx.Tables.GetItem();
					foreach (int column in bottomBorders.Keys)
					{
						TXTextControl.TableCell cell = splitTable.Cells.GetItem(splitTable.Rows.Count, column);
						if (cell.CellFormat.BottomBorderWidth == 0)
							cell.CellFormat.BottomBorderWidth = bottomBorders[column];
					}

					// Seitenumbruch vor dem abgeteilten Teil einfügen
					splitTable.Cells.GetItem(1, 1).Select();
					// Stepping back one position from the first cell leaves the new table. The
					// form feed character inserted there puts a page break before the part.
					tx.Selection.Start -= 1;
					tx.Selection.Length = 0;
					tx.Selection.Text = "\f";
				}

				// Untere Rahmen im ersten Teil wiederherstellen
				foreach (int column in bottomBorders.Keys)
				{
					// The upper part ends where the first break row was, so its last row also gets
					// the recorded borders where it has none.
					TXTextControl.TableCell cell = table.Cells.GetItem(table.Rows.Count, column);
					if (cell.CellFormat.BottomBorderWidth == 0)
						cell.CellFormat.BottomBorderWidth = bottomBorders[column];
				}
			}

			public override void PurgeSimple()
			{
				#region Kopf-Fußzeilen entfernen
				foreach (TXTextControl.Section section in textControl.Sections)
				{
					// Header and footer removal acts on the selected section, so each section is
					// selected before removal.
					section.Select();
					textControl.HeadersAndFooters.Remove(HeaderFooterType.All);
				}

				#endregion Kopf-Fußzeilen entfernen

				#region DocumentTargets entfernen (Marker/Laufvariablen)
				// The targets are copied first so that removing them does not change the
				// collection being enumerated.
				var documentTargets = new List<TXTextControl.DocumentTarget>();
				foreach (TXTextControl.DocumentTarget documentTarget in textControl.DocumentTargets)
				{
					documentTargets.Add(documentTarget);
				}

				foreach (TXTextControl.DocumentTarget documentTarget in documentTargets)
				{
					textControl.DocumentTargets.Remove(documentTarget);
				}
				#endregion DocumentTargets entfernen (Marker/Laufvariablen)

				#region TextFields entfernen
				// The fields are copied first so that removing them does not change the collection
				// being enumerated.
				var textFields = new List<TXTextControl.TextField>();
				foreach (TXTextControl.TextField textField in textControl.TextFields)
				{
					textFields.Add(textField);
				}

				foreach (TXTextControl.TextField textField in textFields)
				{
					textControl.TextFields.Remove(textField, true);
				}
				#endregion TextFields entfernen
			}
			#region Dispose

			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					// Managed resources
					if (disposeInternalControl)
					{
						if (textControl != null)
							textControl.Dispose();
					}

					textControl = null;
				}

				base.Dispose(disposing);
			}
			#endregion Dispose
		}
		#endregion
	}
}
