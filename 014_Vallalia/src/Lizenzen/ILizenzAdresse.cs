/*
 * Read-only customer address fields that LizenzServiceClient.GetAdressenList hands out as an
 * array.
 */
namespace Vallalia.Lizenzen
{
	public interface ILizenzAdresse
	{
		string Adresscode { get; }
		string Kundennummer { get; }
		string Vorname { get; }
		string Name { get; }
		string StrasseNr { get; }
		string Postleitzahl { get; }
		string Ort { get; }
		int KdNummer { get; }
	}
}
