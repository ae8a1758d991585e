/*
 * Writes sequences of objects to an xlsx file through EPPlus, one worksheet per AddWorkbook call.
 * Each sheet gets a bold header row from the element type's public properties, then one row per
 * item. Nothing is saved until Dispose, so every sheet must be added before disposing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Attributes;
using Vallalia.Common.Xlsx.Utils;
using OfficeOpenXml;

namespace Vallalia.Common.Xlsx {
	[PublicAPI]
	public sealed class ExcelExportSimplifier : IDisposable {
		private readonly string _fileName;
		private readonly ExcelPackage _excelPackage;

		public ExcelExportSimplifier(string fileName, bool overWriteExisting = false) {
			// An existing file is removed only when overWriteExisting is true; otherwise
			// construction throws before any package is opened.
			if (File.Exists(fileName)) {
				if (overWriteExisting) {
					File.Delete(fileName);
				} else {
					throw new IOException("File " + fileName + " already exists");
				}
			}

			_fileName = fileName;
			_excelPackage = new ExcelPackage(new FileInfo(fileName));
		}

		public void AddWorkbook<T>(string workbookName, IEnumerable<T> content) {
			// Skips a property only if it has an IgnoreAttribute whose Ignore is true; header and
			// data rows both use this list, which keeps their columns aligned.
			var props = typeof(T).GetProperties()
				.Where(p => p.GetCustomAttributes(true).All(a => !(a is IgnoreAttribute r && r.Ignore)))
				.ToList();

			var bench = _excelPackage.Workbook.Worksheets.Add(workbookName);

			var rowCounter = 0;
			var columnCounter = 0;

			foreach (var prop in props) {
				var key = MiscHelper.Cellname(rowCounter, columnCounter);

				bench.Cells[key].Value = prop.GetCustomAttributes(true)
					.OfType<ColumnNameAttribute>()
					.FirstOrDefault()
					?.Name ?? prop.Name;

				bench.Cells[key].Style.Font.Bold = true;

				if (prop.PropertyType == typeof(DateTime) || prop.PropertyType == typeof(DateTime?)) {
					// EPPlus columns are 1-based, so counter 0 maps to Column(1).
					bench.Column(columnCounter + 1).Width = 10.1;
				}

				columnCounter++;
			}

			rowCounter++;

			foreach (var line in content) {
				columnCounter = 0;

				foreach (var prop in props) {
					var key = MiscHelper.Cellname(rowCounter, columnCounter);

					// Write-only properties leave their cell null.
					var val = prop.CanRead ? prop.GetValue(line, null) : null;

					bench.Cells[key].Value = val;

					if (prop.PropertyType == typeof(DateTime) || prop.PropertyType == typeof(DateTime?)) {
						bench.Cells[key].Style.Numberformat.Format = "dd.MM.yyyy";
					}

					columnCounter++;
				}

				rowCounter++;
			}
		}

		public void Dispose() {
			_excelPackage.Save();
			_excelPackage.Dispose();
		}
	}
}
