/*
 * Enumerates the data-capture fields, each shown by its Description text through
 * DescriptiveEnumConverter. Fields marked PflichtFeld(true) are flagged as required, and
 * Weiterberechnet carries ReadOnly(true). The members from Erfassungsnummer onward have no
 * description and count up from 1000000.
 */
using System.ComponentModel;

namespace Vallalia.Workflow
{
	[Description("Erfassungsdatenfelder")]
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum BelegFeld
	{
		[Description("Betrag EUR"), PflichtFeld(true)]
		Betrag,
		[Description("G-Konto"), PflichtFeld(true)]
		Gkonto,
		[Description("Beleg Nr 1"), PflichtFeld(true)]
		BelegNr1,
		[Description("Datum"), PflichtFeld(true)]
		Datum,
		[Description("Fällig am")]
		Faellig,
		[Description("Konto"), PflichtFeld(true)]
		Konto,
		[Description("Erfassungstext"), PflichtFeld(true)]
		Erfassungstext,
		[Description("Beleg Nr 2")]
		BelegNr2,
		[Description("Kostenstelle")]
		Solmerex,
		[Description("Kostenträger")]
		Ktr,
		[Description("Skonto 1 EUR")]
		Skonto,
		[Description("Skonto 2 EUR")]
		Skonto2,
		[Description("Zur Weiterberechnung")]
		ZurWeiterberechnung,
		[Description("Steuerschlüssel")]
		Steuerschluessel,
		[Description("Gutschrift")]
		Gutschrift,
		[Description("Weiterberechnet"), ReadOnly(true)]
		Weiterberechnet,
		Dummy = 999999,
		Erfassungsnummer = 1000000,
		PositionsIndex,
		BetragSumme,
		Skonto1Summe,
		Skonto2Summe
	}
}
