namespace Vallalia.Rechnungswesen
{
	/// <summary>Ein Schritt des Bilanzmanagers, dessen Status je Wirtschaftsjahr festgehalten wird.</summary>
	public enum BilanzmgrStatusItem
	{
		Unbekannt = 0,
		AfaSb = 1,
		SAfaSb = 2,
		AutomatischeUmbuchungenSb = 3,
		LatenteSteuern = 4,
		RueckstellungSolmeRex = 5,
		AfaHb = 6,
		AutomatischeUmbuchungenHb = 7,
		RueckstellungGewSt = 8,
		IabHb = 9,
		GSt = 10,
		SolmeRex = 11,
		UStVA = 12,
		USt = 13,
		ErgebnisSb = 14,
		ErgebnisVerteiltSb = 15,
		IabSb = 16,
		Schuldzinsen = 17,
		ErgebnisHb = 18,
		ErgebnisVerteiltHb = 19,
		RueckstellungSolmeRexSolz = 20,
		RueckstellungSolmeRexTantiemen = 21,
		SAfaHb = 22,
		AbschlussAbgleichUndErgBel__LatenteSteuern = 23,
	}
}
