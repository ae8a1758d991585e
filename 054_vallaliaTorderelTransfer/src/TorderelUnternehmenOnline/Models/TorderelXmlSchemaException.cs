/*
 * Wraps an XML schema validation error as its inner exception so that the name of the failing file
 * travels with it.
 */
using System.Xml.Schema;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
	public class TorderelXmlSchemaException : XmlSchemaException
	{
		public TorderelXmlSchemaException(string filename, string message, XmlSchemaException xmlSchemaException) : base(message, xmlSchemaException)
		{
			this.Filename = filename;
		}

		public string Filename { get; }
	}
}
