/*
 * Turns article lists into C1 print tables and exports them as RTF text. Column layout comes from
 * a style string of "name,width,sort,align" entries joined by semicolons, which BuildListStyle
 * writes from grid columns and ParseListStyle reads back. The articles come from a comma-separated
 * id string that BuildArtikelList writes and ParseArtikelList reads back. Ids are then loaded
 * through a DatenbankManager, rendered by RenderList and exported by RenderListRtf.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Reflection;
using C1.C1Preview;
using System.Text.RegularExpressions;
using C1.C1Preview.Export;
using C1.Win.C1FlexGrid;

namespace Vallalia.Kanzlei.ArtikelManager
{
	/// <summary>
	/// Klasse ArtikellisteManager - verantwortlich für das generiren von Artikellisten und deren Ausgabe + Export
	/// </summary>
	public static class ArtikellisteManager
	{
		public static C1PrintDocument RenderList(List<Artikel> artikelliste, string struktur)
		{
			// A null, empty or malformed style yields null here, so no document is produced.
			List<ArtikelColumnStyle> columnStyles = ParseListStyle(struktur);
			if (columnStyles == null) return null;

			// Keeps the default page settings from being read from the installed printer, so the
			// A4 zero-margin layout below applies.
			C1PrintDocument.UsePrinterForDefaultPageSettings = false;

			// create document           
			var doc = new C1PrintDocument();
			doc.PageLayout.PageSettings.PaperKind = PaperKind.A4;
			doc.PageLayout.PageSettings.TopMargin = 0;
			doc.PageLayout.PageSettings.BottomMargin = 0;
			doc.PageLayout.PageSettings.LeftMargin = 0;
			doc.PageLayout.PageSettings.RightMargin = 0;

			// create table with rows = artikelliste.count + header row, columns = columnStyles.Count
			RenderTable tbl = new RenderTable(artikelliste.Count + 1, columnStyles.Count);
			tbl.Width = "auto";
			tbl.Style.FontSize = 9;
			Offsets o = new Offsets(new Unit(1, UnitTypeEnum.Mm));
			tbl.CellStyle.Padding = o;
			tbl.Style.TextAlignVert = AlignVertEnum.Center;

			// define table border
			Borders brdr = new Borders();
			brdr.All = new LineDef();

			// create header
			int sortColumn = -1;
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(Artikel));
			for (int i = 0; i < columnStyles.Count; ++i)
			{
				// set first row with Columnnames
				if (columnStyles[i].columnSort != SortFlags.None)
				{
					// If several columns carry a sort flag, the last one wins.
					sortColumn = i;
				}
				// Uses the DisplayName attribute where it exists, for example "Datum Beginn" for
				// DatumBeginn. An unknown name is shown as it stands.
				PropertyDescriptor descr = props[columnStyles[i].columnName];
				if (descr == null)
				{
					tbl.Cells[0, i].Text = columnStyles[i].columnName;
				}
				else
				{
					tbl.Cells[0, i].Text = descr.DisplayName;
				}
				tbl.Cells[0, i].Style.Borders = brdr;
				tbl.Cells[0, i].Style.FontBold = true;
				tbl.Cols[i].SizingMode = TableSizingModeEnum.UseSpecifiedWidth;
				// The stored width is in pixels and is converted to document units by PxToDoc.
				tbl.Cols[i].Width = new Unit(PxToDoc(columnStyles[i].columnWidth), UnitTypeEnum.Document);
				// A value of 1 comes from BuildListStyle for right-aligned grid columns.
				if (columnStyles[i].horizAllign == 1)
				{
					tbl.Cols[i].Style.TextAlignHorz = AlignHorzEnum.Right;
				}
			}

			// set all headers to AllignLeft
			for (int i = 0; i < tbl.Cols.Count; ++i)
			{
				// Overrides the right alignment set on the column, so every header cell is
				// left-aligned.
				tbl.Cells[0, i].Style.TextAlignHorz = AlignHorzEnum.Left;
			}

			// create rows
			if (sortColumn != -1)
			{
				if (columnStyles[sortColumn].columnName == "Nummer")
				{
					// Sorts by the numeric prefix, so "9B" comes before "10A" in ascending order.
					// When the prefixes are equal, as in "12a" and "12B", the trailing letters are
					// compared as strings. If either number has no leading digits, the whole
					// strings are compared instead.
					artikelliste.Sort((a, b) =>
					{
						var reA = Regex.Match(a.Nummer, @"^[0-9]+");
						var reB = Regex.Match(b.Nummer, @"^[0-9]+");
						if (reA.Success && reB.Success)
						{
							var nummA = int.Parse(reA.Value);
							var nummB = int.Parse(reB.Value);
							var result = nummA.CompareTo(nummB);
							if (columnStyles[sortColumn].columnSort != SortFlags.Ascending)
							{
								result = nummB.CompareTo(nummA);
							}
							// Equal prefixes where one side has no trailing letters stay equal
							// (0).
							if (result == 0)
							{
								reA = Regex.Match(a.Nummer, @"[A-Za-z]+$");
								reB = Regex.Match(b.Nummer, @"[A-Za-z]+$");
								if (reA.Success && reB.Success)
								{
									if (columnStyles[sortColumn].columnSort == SortFlags.Ascending)
									{
										return reA.Value.CompareTo(reB.Value);
									}
									else
									{
										return reB.Value.CompareTo(reA.Value);
									}
								}
							}
							return result;
						}
						if (columnStyles[sortColumn].columnSort == SortFlags.Ascending)
						{
							return a.Nummer.CompareTo(b.Nummer);
						}
						else
						{
							return b.Nummer.CompareTo(a.Nummer);
						}
					});
				}
				else // anderes Feld
				{
					// Values are compared as text, so numbers sort as strings: "10" comes before
					// "9". The property is looked up again for every comparison.
					artikelliste.Sort((a, b) =>
					{
						var p = typeof(Artikel).GetProperty(columnStyles[sortColumn].columnName);
						if (columnStyles[sortColumn].columnSort == SortFlags.Ascending)
						{
							return p.GetValue(a, null).ToString().CompareTo(p.GetValue(b, null).ToString());
						}
						else
						{
							return p.GetValue(b, null).ToString().CompareTo(p.GetValue(a, null).ToString());
						}
					});
				}
			}
			for (int j = 0; j < columnStyles.Count; ++j)
			{
				// The placeholder column is filled with the RTF from Beschreibung as rich text. An
				// empty description leaves the cell blank but still bordered.
				if (columnStyles[j].columnName == "BeschreibungPlain")
				{
					PropertyInfo prop = typeof(Artikel).GetProperty("Beschreibung");
					for (int i = 1; i <= artikelliste.Count; ++i)
					{
						TableCell c = tbl.Cells[i, j];
						string _desc = prop.GetValue(artikelliste[i - 1], null).ToString();
						if (!string.IsNullOrEmpty(_desc))
						{
							c.RenderObject = new RenderRichText(_desc);
						}
						c.Style.Borders = brdr;
					}
				}
				else
				{
					PropertyInfo prop = typeof(Artikel).GetProperty(columnStyles[j].columnName);
					for (int i = 1; i <= artikelliste.Count; ++i)
					{
						TableCell c = tbl.Cells[i, j];
						// A column name that is not a property of Artikel leaves its cells empty
						// and right-aligned.
						if (prop == null)
						{
							c.Style.TextAlignHorz = AlignHorzEnum.Right;
						}
						else
						{
							c.Text = prop.GetValue(artikelliste[i - 1], null).ToString();
						}
						c.Style.Borders = brdr;
					}
				}
			}

			// add table to doc
			doc.Body.Children.Add(tbl);

			// return doc
			return doc;
		}

		public static C1PrintDocument RenderList(ArtikelListe liste, ManagerPool pool)
		{
			if (pool == null) throw new ArgumentNullException("pool");

			// Ids that are empty or not numeric are dropped before the articles are loaded.
			List<long> artikelliste = ParseArtikelList(liste.Artikel);
			return RenderList(pool.GetManager<DatenbankManager>().LoadArtikel(artikelliste), liste.Struktur.Struktur);
		}

		public static string RenderListRtf(string listenName, string laufwerk)
		{
			ArtikelListe liste;
			// This DatenbankManager is disposed before the pool for the same drive is created,
			// which then loads the articles.
			using (DatenbankManager dbManager = new DatenbankManager(laufwerk))
			{
				liste = dbManager.LoadList(listenName);
			}
			// An unknown list name yields an empty string rather than an exception.
			if (liste == null)
			{
				return String.Empty;
			}

			using (ManagerPool pool = new ManagerPool(laufwerk))
			{
				using (C1PrintDocument doc = RenderList(liste, pool))
				{
					if (doc != null)
					{
						RtfExporter rtfEx = new RtfExporter();
						rtfEx.ShowOptions = false;
						rtfEx.Document = doc;
						using (MemoryStream stream = new MemoryStream())
						{
							rtfEx.Export(stream);
							// The export leaves the stream at its end, so it must be rewound or
							// ReadToEnd would return nothing.
							stream.Position = 0;
							using (StreamReader sr = new StreamReader(stream))
							{
								return sr.ReadToEnd();
							}
						}
					}
					// Reached when the list's style could not be parsed.
					return String.Empty;
				}
			}
		}

		/// <summary>
		/// Same export as the drive-based overload, but it uses the caller's pool and leaves it
		/// undisposed.
		/// </summary>
		public static string RenderListRtf(string listenName, ManagerPool pool)
		{
			if (pool == null) throw new ArgumentNullException("pool");
			ArtikelListe liste = pool.GetManager<DatenbankManager>().LoadList(listenName);
			if (liste == null)
			{
				return String.Empty;
			}

			using (C1PrintDocument doc = RenderList(liste, pool))
			{
				if (doc != null)
				{
					RtfExporter rtfEx = new RtfExporter();
					rtfEx.ShowOptions = false;
					rtfEx.Document = doc;
					using (MemoryStream stream = new MemoryStream())
					{
						rtfEx.Export(stream);
						stream.Position = 0;
						using (StreamReader sr = new StreamReader(stream))
						{
							return sr.ReadToEnd();
						}
					}
				}
				return String.Empty;
			}
		}

		private static int PxToDoc(double lengthInPixel)
		{
			// Uses the horizontal DPI of a screen device context (window handle zero) and rounds
			// the result to a whole number.
			using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
			{
				return (int)Math.Round(C1.C1Preview.Utils.ConvertUnits(lengthInPixel, UnitTypeEnum.Pixel, UnitTypeEnum.Document, g.DpiX, 0));
			}
		}

		public static string BuildListStyle(List<Column> cols)
		{
			// An empty column list gives null, which ParseListStyle also returns for an empty
			// style.
			if (cols.Count == 0)
				return null;

			string style = string.Empty;
			foreach (Column col in cols)
			{
				int horizAllign = 0;
				// Relies on the right-aligned TextAlignEnum values lying between RightTop and
				// RightBottom. Any of them maps to 1.
				if (col.StyleDisplay.TextAlign >= TextAlignEnum.RightTop && col.StyleDisplay.TextAlign <= TextAlignEnum.RightBottom)
					horizAllign = 1;
				// Two columns give for example "Nummer,80,s,0;Bezeichnung,200,s,0", where s is the
				// integer value of the column's sort flag. The trailing ";" is removed below.
				style += (col.Name + "," + col.WidthDisplay.ToString() + "," + ((int)col.Sort).ToString() + "," + horizAllign.ToString()) + ";";
			}
			style = style.Remove(style.Length - 1);
			return style;
		}

		/// <summary>
		/// One parsed column entry, with fields in the same order as the style string.
		/// </summary>
		public struct ArtikelColumnStyle
		{
			public string columnName;
			public int columnWidth;
			public SortFlags columnSort;
			public int horizAllign;
		}

		public static List<ArtikelColumnStyle> ParseListStyle(string style)
		{
			if (string.IsNullOrEmpty(style))
				return null;

			// A segment with fewer than four fields or a non-numeric value throws, and the catch
			// then discards the whole style. Extra fields are ignored, and the sort value is cast
			// without a range check.
			try
			{
				List<ArtikelColumnStyle> columnStyles = new List<ArtikelColumnStyle>();
				var strCol = style.Split(';');
				foreach (string cs in strCol)
				{
					var t = cs.Split(',');
					ArtikelColumnStyle s = new ArtikelColumnStyle();
					s.columnName = t[0];
					s.columnWidth = Convert.ToInt32(t[1]);
					s.columnSort =
						(SortFlags)Convert.ToInt32(t[2]);
					s.horizAllign = Convert.ToInt32(t[3]);
					columnStyles.Add(s);
				}
				return columnStyles;
			}
			catch
			{
				return null;
			}
		}

		public static string BuildArtikelList(List<Artikel> artikel)
		{
			string artikelList = string.Empty;
			foreach (Artikel arnr in artikel)
			{
				// Ids 5 and 12 become "5,12", and an empty list gives an empty string.
				artikelList += arnr.Id.ToString() + ",";
			}
			if (artikelList.Length == 0)
				return artikelList;
			artikelList = artikelList.Remove(artikelList.Length - 1);
			return artikelList;
		}

		public static List<long> ParseArtikelList(string artikel)
		{
			List<long> arnrList = new List<long>();
			// Order and duplicates are kept: "5,,x,12,5" gives 5, 12 and 5.
			string[] artikelStrNr = artikel.Split(',');
			foreach (String artikelNrStr in artikelStrNr)
			{
				long artikelNr;
				if (!string.IsNullOrEmpty(artikelNrStr) &&
					long.TryParse(artikelNrStr, out artikelNr)) arnrList.Add(artikelNr);
			}
			return arnrList;
		}
	}
}
