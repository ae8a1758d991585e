using Vallalia.Common.OsTools.Xml;
using Vallalia.Fibu.Payments.Sepa;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Vallalia.Data.Rechnungswesen.Models.Payments
{
	/// <summary>
	/// Modellklasse für die Zahlungsvorschau die serialisiert wird
	/// </summary>
	public static class PaymentPreviewSynchronizeItems
	{
		#region Constants

		/// <summary>
		/// Static fields initialize in textual order, but ELEMENT_NAME_ROOT is a const and is
		/// inlined at compile time, so it is already set here.
		/// </summary>
		private static readonly XDocument __defaultXdoc = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"), new XElement(ELEMENT_NAME_ROOT));

		private const string ELEMENT_NAME_ROOT = "ROOT";

		private const string ELEMENT_NAME_PARENT = "ZAHLUNGSVORSCHAU";
		private const string ATTRIBUTE_NAME_PAYMENTTYPE = "PAYMENTTYPE";

		#endregion

		/// <summary>
		/// Ermittelt ein gültiges XML-Document. Ist es nicht vorhanden wird ein Standard-Dokument zurückgeliefert.
		/// </summary>
		/// <param name="document">XDocument-Instanz</param>
		/// <returns>XML-Document mit gültigem Element</returns>
		public static XDocument GetValidDocument(this XDocument document)
		{
			if (document == null ||
				document.Descendants(ELEMENT_NAME_ROOT).Any() == false)
				return new XDocument(__defaultXdoc);

			return document;
		}

		/// <summary>
		/// Ermittelt den Bereich der einem Zahlungstypen zugeordnet ist.
		/// </summary>
		/// <param name="doc">Der gesamte XML - Datenbereich</param>
		/// <param name="type">Der Zahlungstyp</param>
		/// <param name="createIfNotExists">Fehlender Bereich für den Typen kann erzeugt werden, sofern die Option gesetzt ist, ansonsten wird dann NULL zurückgeliefert</param>
		/// <returns>XML - Element für den Zahlungstyp. Fehlt der Datenbereich wird NULL zurückgeliefert</returns>
		public static XElement GetNodeByPaymentType(this XDocument doc, SepaPaymentType type, bool createIfNotExists)
		{
			var node = doc.Descendants(ELEMENT_NAME_PARENT)
				.FirstOrDefault(x => x.Attributes(ATTRIBUTE_NAME_PAYMENTTYPE).Any(y => y.Value == ((int)type).ToString()));

			if (node == null && createIfNotExists)
			{
				node = new XElement(ELEMENT_NAME_PARENT, new XAttribute(ATTRIBUTE_NAME_PAYMENTTYPE, ((int)type).ToString()));
				// If the document has no root, the new node is returned but not attached to the
				// document.
				doc.Root?.Add(node);
			}

			return node;
		}

		/// <summary>
		/// Schreibt die zugeordneten Datensätze der Zahlungsvorschau in das übergebene XML-Element
		/// </summary>
		/// <param name="node">Elementnode für den gesünschten Bereich</param>
		/// <param name="mandantId">Die eindeutige Identifikationsnummer des Mandanten</param>
		/// <param name="type">Type der Previewklasse</param>
		/// <param name="stichtag">Der anzudruckende Stichtag unter Zahlungsvorschau</param>
		/// <param name="items">Die Menge der Datenquellenelemente</param>
		public static void ExportToNode(this XElement node, long mandantId, SepaPaymentType type, System.DateTime stichtag, IList<PaymentPreviewDataItem> items)
		{
			if (node == null)
				return;

			// Setting Value to empty removes all child elements, so each export replaces the
			// earlier items for this type.
			node.Value = string.Empty;
			if (items == null)
				return;

			// Lazy query; CreateFromDataItem runs and may throw during the foreach, after the node
			// has already been emptied.
			var rs = items.Where(x => x.IsAssigned).Select(x => PaymentPreviewExportItem.CreateFromDataItem(mandantId, type, stichtag, x));

			foreach (var item in rs)
			{
				if (item != null)
					node.Add(item.ToXml());
			}
		}

		#region Compression Extensions

		public static string CompressXml(this string xml)
		{
			if (string.IsNullOrWhiteSpace(xml))
				return null;

			using (var mem = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
			{
				using (var compressed = new MemoryStream())
				{
					// The gzip stream must be disposed before ToArray so its final block is
					// flushed into the buffer.
					using (var gzip = new GZipStream(compressed, CompressionMode.Compress))
						mem.CopyTo(gzip);

					// Base64 keeps the compressed bytes storable as text; DecompressXml reverses
					// the steps in the opposite order.
					return System.Convert.ToBase64String(compressed.ToArray());
				}
			}
		}

		public static string DecompressXml(this string xml)
		{
			if (string.IsNullOrWhiteSpace(xml))
				return null;

			// Throws FormatException if the input is not valid Base64.
			using (var mem = new MemoryStream(System.Convert.FromBase64String(xml)))
			{
				using (var decompressed = new MemoryStream())
				{

					using (var gzip = new GZipStream(mem, CompressionMode.Decompress))
						gzip.CopyTo(decompressed);

					return Encoding.UTF8.GetString(decompressed.ToArray());
				}
			}
		}

		#endregion
	}
}
