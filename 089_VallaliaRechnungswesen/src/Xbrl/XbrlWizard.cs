/*
 * Holds a fixed, in-memory catalogue of master-data entry fields, grouped into named categories,
 * and lets callers look up a field by an XBRLName. The private constructor builds the whole
 * catalogue as one list of XbrlWizardCategory objects, each wrapping ordered XbrlWizardItem rows,
 * but only when it is given the GCD type. The single public instance, GCD, is created through that
 * constructor during static initialisation, and Categories exposes the result read-only. FindItem
 * walks categories and items in construction order and resolves each item's name through the
 * caller's own names list, so the order of rows here decides which match is returned first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace Vallalia.Rechnungswesen.Xbrl
{
    /// <summary>
    /// The debugger shows an instance by its Bezeichnung value, so the GCD instance appears as
    /// "Stammdaten" in watch windows instead of as the bare type name. Using nameof keeps the
    /// attribute string in step with the property if the property is ever renamed, because a plain
    /// string literal would silently stop resolving.
    /// </summary>
    [DebuggerDisplay("{" + nameof(Bezeichnung) + "}")]
    public sealed class XbrlWizard
    {
        /// <summary>
        /// Private, so instances can only come from static members of this class, and GCD is the
        /// only one declared. The bezeichnung argument becomes the display name, and the nested
        /// enum chooses which catalogue is built. Each category is created from a key string (empty
        /// for most), a boolean, a German label, a XbrlWizardPrograms value and its rows. Each row
        /// takes a key, a label, three XbrlWizardPrograms values with an integer between the first
        /// and second, and optional pairs that join a XbrlWizardPrograms value to German text.
        /// </summary>
        private XbrlWizard(string bezeichnung, XbrlWizardType type)
        {
            // Categories are collected here in the order they should be walked, because both
            // Categories and FindItem keep this order. The list is local and is wrapped read-only
            // at the end. Once construction finishes, no code holds a writable reference to it, so
            // the set and order of categories is fixed for the life of the instance.
            var cat = new List<XbrlWizardCategory>();
            // Only the GCD value fills the catalogue. Any other value, including the enum's None
            // member, skips the whole block and leaves cat empty. The resulting instance then has
            // zero categories, and FindItem on it always falls through to returning null.
            if (type == XbrlWizardType.GCD)
            {
                // The integer argument follows the dotted key structure: genInfo.doc.author is 0,
                // genInfo.doc.author.name is 1, and the first-name and last-name rows under it are
                // 2. Rows keyed by XBRLNames constants instead of genInfo literals pass
                // XbrlWizardPrograms.OnlyDifin as their last argument and scope their text pair to
                // OnlyDifin as well. The genInfo.doc.userSpecific row shows that a row can carry
                // several text pairs, here one scoped to All and one scoped to OnlyDifin. Group
                // rows such as genInfo.doc.id, genInfo.doc.author and genInfo.doc.rev pass All as
                // the third argument.
                cat.Add(new XbrlWizardCategory(string.Empty, false, "Dokumentinformationen", XbrlWizardPrograms.All,
                    new XbrlWizardItem("genInfo.doc.id", "Identifikation des Dokuments", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.doc.id.generationDate", "Erstellungsdatum", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Maßgeblich ist das Datum der Erstellung des XBRL-Datensatzes und nicht das Datum der Erstellung (bzw. Aufstellung oder Feststellung) des Jahresabschlusses oder der Steuerbilanz.")),
                    new XbrlWizardItem("genInfo.doc.id.generationReason", "Anlass zur Erstellung des Dokuments", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Der Anlass zur Dokumentenerstellung könnte sein 'Erfüllung der Pflichten nach § 5b EStG'")),
                    new XbrlWizardItem("genInfo.doc.id.contents", "Inhalt des Dokuments", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Allgemeine Beschreibung, worum es sich bei dem übermittelten Datensatz im Wesentlichen handelt.")),
                    new XbrlWizardItem("genInfo.doc.id.origLanguage", "Ursprungssprache des Dokuments", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Die Ursprungssprache (entsprechend ISO-639-1) wird im Regelfall deutsch sein.")),
                    new XbrlWizardItem("genInfo.doc.id.disclosable", "Dokument veröffentlichungsfähig?", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Hier wird primär auf die mögliche Verwendung der Taxonomie für die Veröffentlichung im (elektronischen) Bundesanzeiger hingewiesen.\r\nBei Übermittlung der E-Bilanz an die Finanzverwaltung sollte hier 'Nein' eingetragen werden.")),
                    new XbrlWizardItem("genInfo.doc.author", "Dokumentersteller", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.doc.author.name", "Name", XbrlWizardPrograms.OnlyDifin, 1, XbrlWizardPrograms.All, XbrlWizardPrograms.All),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternDokumenterstellerVorname, "Vorname", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.OnlyDifin,
                        (XbrlWizardPrograms.OnlyDifin, "Vorname des Dokumentenerstellers.\r\nWird im Digitalen Finanzbericht als zusätzliche Angabe erwartet.")),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternDokumenterstellerNachname, "Nachname", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.OnlyDifin,
                        (XbrlWizardPrograms.OnlyDifin, "Nachname des Dokumentenerstellers.\r\nWird im Digitalen Finanzbericht als zusätzliche Angabe erwartet.")),
                    new XbrlWizardItem("genInfo.doc.author.dept", "Abteilung", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.doc.author.function", "Funktion", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.doc.author.compName", "Firmenname", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.doc.author.street", "Straße", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.doc.author.houseNo", "Hausnummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.doc.author.zipCode", "Postleitzahl", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.doc.author.city", "Ort", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.doc.author.country", "Land", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.doc.author.country.isoCode", "ISO-Code", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternDokumenterstellerLandIsoNum, "ISO-Code numerisch", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.None, XbrlWizardPrograms.OnlyDifin,
                        (XbrlWizardPrograms.OnlyDifin, "Der numerische ISO-Code 3166 des Landes.\r\nWird im Digitalen Finanzbericht als zusätzliche Angabe erwartet.")),
                    new XbrlWizardItem("genInfo.doc.author.phone", "Telefonnummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.doc.author.fax", "Faxnummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.doc.author.eMail", "E-Mail Adresse", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.doc.author.mainContactPerson", "Hauptansprechpartner", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.doc.rev", "Dokumentrevisionen", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Hier können Informationen zur Dokumentenrevision (Änderungen) übermittelt werden. Dies dürfte in erster Linie für das Management des internen Erstellungsprozesses der E-Bilanz hilfreich sein, wenn verschiedene Personen an diesem Prozess beteiligt sind.")),
                    new XbrlWizardItem("genInfo.doc.rev.date", "Liste Dokumentrevisionen mit Datum", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.doc.rev.versionNo", "aktuelle Versionsnummer Dokument", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.doc.rev.dateOfChange", "Änderungsdatum Dokument", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.doc.rev.changeInitiator", "Veranlasser der Änderung im Dokument", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.doc.userSpecific", "nutzerspezifische Dokumentinformationen", XbrlWizardPrograms.OnlyDifin, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "Hier können indiviudelle Anmerkungen zum Dokument übermittelt werden."),
                        (XbrlWizardPrograms.OnlyDifin, "Zeitstempel zum Zeitpunkt der Erstellung des Digitalen Finanzberichts.")))
                );
                // Besides report fields, this category also holds the company identifier keys in
                // plain form (genInfo.company.id.idNo.type.companyId.HRN and so on), with EBilanz
                // as the last argument. Unternehmenskennnummern uses slash-joined forms of the
                // same identifiers. Because FindItem returns the first row whose name resolves to
                // xn's path, and this category comes earlier, a plain row here wins over a slash
                // row there whenever both resolve to the same path. Several rows here pass the
                // combined value EBilanz | DiFinBilanz, which shows that XbrlWizardPrograms values
                // are combined as flags.
                cat.Add(new XbrlWizardCategory(string.Empty, false, "Berichtsinformationen", XbrlWizardPrograms.All,
                   new XbrlWizardItem("genInfo.report.autorisedExperts", "Sachverständige", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                   new XbrlWizardItem("genInfo.report.autorisedExperts.nameOfActuaryEstimatingPensionProvisions", "Gutachter für Pensionsrückstellung", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                       (XbrlWizardPrograms.All, "Hier sind Name und bzw. Firma des Gutachters und ggf. Verweise zum Gutachten einzutragen. Bei mehreren Gutachtern sind diese getrennt mit Semikolon zu erfassen.")
                       ),
                   new XbrlWizardItem("genInfo.report.autorisedExperts.namesOfOtherAuthorisedExperts", "sonstige Gutachter", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                       (XbrlWizardPrograms.All, "Hier sind Name und bzw. Firma des Gutachters und ggf. Verweise zum Gutachten einzutragen. Bei mehreren Gutachtern sind diese getrennt mit Semikolon zu erfassen.")
                       ),
                   new XbrlWizardItem("genInfo.report.id", "Identifikation des Berichts", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Berichtspezifische Informationen")
                        ),
                   new XbrlWizardItem("genInfo.report.id.reportType", "Art", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.All, XbrlWizardPrograms.All,
                       (XbrlWizardPrograms.All, "Für Veranlagungszwecke sind hier die Ausprägungen 'Jahresabschluss' und 'sonstiger Bericht' (z.B. bei der Übermittlung von Eröffnungs-, Aufgabe- oder Umwandlungsbilanzen) relevant.")),
                   new XbrlWizardItem("genInfo.report.id.reportStatus.reportStatus.dateofapproval", "Feststellungsdatum", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                       (XbrlWizardPrograms.All, "Im Falle einer Feststellung des Jahresabschlusses durch die Gesellschafter oder den Aufsichtsrat bzw. die Hauptversammlung kann hier das Datum der Feststellung angegeben werden.")
                       ),
                   new XbrlWizardItem("genInfo.report.id.reportStatus.reportStatus.disclosureBeforeApproval", "Veröffentlichung zur Fristwahrung", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                       (XbrlWizardPrograms.All, "Veröffentlichung vor Feststellung zur Fristwahrung.")
                       ),
                   new XbrlWizardItem("genInfo.report.id.reportStatus.reportStatus.dateofdisclosure", "Veröffentlichungsdatum", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                       (XbrlWizardPrograms.All, "Hier kann das Datum der Offenlegung beim elektronsichene Bundesanzeiger angegeben werden.")
                       ),
                   new XbrlWizardItem("genInfo.report.id.reportStatus", "Fertigstellungsstatus", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.All, XbrlWizardPrograms.All,
                       (XbrlWizardPrograms.All, "Fertigstellungsstatus des Berichts.\r\nNur endgültige Abschlüsse werden im Rahmen des Steuerfestsetzungsverfahrens akzeptiert.\r\nVorläufige Abschlüsse können im Rahmen sonstiger Übermittlungen z.B. im Rahmen des Vorauszahlungsverfahrens etc. genutzt werden.")
                       ),
                   new XbrlWizardItem("genInfo.report.id.revisionStatus", "Status", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.All, XbrlWizardPrograms.All,
                       (XbrlWizardPrograms.All, "Status des Berichts.\r\nMindestens eines und höchstens eines der Auswahlelemente ist anzugeben.")
                       ),
                   new XbrlWizardItem("genInfo.report.id.reportElement", "Berichtsbestandteile", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.All, XbrlWizardPrograms.All,
                       (XbrlWizardPrograms.All, "Bei Einreichung eines endgültigen Jahresabschlusses müssen mindestens die Auswahlelemente \"Bilanz\" und \"GuV\" ggf. die Ergebnisverwendung angegeben sein.\r\nBei Einzelunternehmen und Personengesellschaften muss die steuerliche Gewinnermittlung vorhanden sein.\r\nZum Jahresabschluss einer Personengesellschaft gehört auch die Kapitalkontenentwicklung für die Gesellschafter. Nach einer Übergangsfrist ist die Übermittlung der Kapitalkontenentwicklung im XBRL-Format verpflichtend.")
                       ),
                   new XbrlWizardItem("genInfo.report.id.reportElement.allocation.incomeUse", "Allokation der Ergebnisverwendung", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                   new XbrlWizardItem("genInfo.report.id.reportElement.allocation.payablesReceivablesAgeingReport", "Allokation des Verbindlichkeitenspiegels", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                       (XbrlWizardPrograms.All, "Derzeit kann noch kein freiwilliger Anhang übermittelt werden. Somit können innerhalb der E-Bilanz nur Mitteilungen der Restlaufzeiten bis zu einem Jahr sowie von über einem Jahr angegeben werden, da diese nur die sog. Wahlpflichtangaben sind.")
                       ),
                   new XbrlWizardItem("genInfo.report.id.statementType", "Bilanzart", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                       (XbrlWizardPrograms.All, "Mindestens eines und höchstens eines der Auswahlelemente ist anzugeben.")
                       ),
                   new XbrlWizardItem("genInfo.report.id.statementType.tax", "Bilanzart steuerl. bei PersG / Mituntern.", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                       (XbrlWizardPrograms.All, "Bilanzart steuerlich bei PersG / Mitunternehmerschaften.\r\nNur bei Personengesellschaften für steuerliche Zwecke.\r\nZur steuerlichen Gesamtbilanz der Personengesellschaft zählen die Gesamthandbilanz und die Sonder- und Ergänzungsbilanzen der einzelnen Gesellschafter.\r\nBei Personengesellschaften ist daher bei jeder Übermittlung eine Ausprägung auszuwählen.")
                       ),
                   new XbrlWizardItem("genInfo.report.id.statementType.restated", "korrigiert, Bilanzart", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                       (XbrlWizardPrograms.All, "Diese Position dient einer möglichen Korrektur der Angabe der Bilanzart im Vergleich zu einer Vorgängerversion, falls zuvor fälschlicherweise nicht die zutreffende Bilanzart ausgewählt wurde.")
                       ),
                   new XbrlWizardItem("genInfo.report.id.incomeStatementendswithBalProfit", "Enthält Ausweis des Bilanzgewinn/Bilanzverlust", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                       (XbrlWizardPrograms.All, "Wurde die Bilanz nach § 268 Abs. 1 HGB unter Berücksichtigung der vollständigen oder teilweisen Verwendung des Jahresergebnisses aufgestellt, so tritt an die Stelle der Posten 'Jahresüberschuß / Jahresfehlbetrag' und 'Gewinnvortrag/Verlustvortrag' der Posten 'Bilanzgewinn/Bilanzverlust'.\r\nZu dieser Position ist zwingend eine Aussage 'Ja' oder 'Nein' zu hinterlegen.\r\n\r\nWurde die Bilanz unter Anwendung des § 268 Abs. 1 HGB aufgestellt, ist zwingend der Berichtsteil 'Ergebnisverwendung' zu übermitteln.")
                       ),
                   new XbrlWizardItem("genInfo.report.id.accountingStandard", "Bilanzierungsstandard", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                       (XbrlWizardPrograms.All, "Als Angaben sind nur zulässig: \"deutsches Handelsrecht\", \"deutsches Steuerrecht\", \"deutsches Handelsrecht (sog. Einheitsbilanz)\".\r\nMindestens eines und höchstens eines der Auswahlelemente ist anzugeben.")
                       ),
                   new XbrlWizardItem("genInfo.report.id.specialAccountingStandard", "Branchen", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.All, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                       (XbrlWizardPrograms.All, "Eine der als Unterpositionen aufgezählten Ausprägungen muss ausgewählt werden.\r\nDie elektronische Übermittlung der Inhalte der Bilanz und der Gewinn- und Verlustrechnung erfolgt grundsätzlich nach der Kerntaxonomie.\r\nFür bestimmte Wirtschaftszweige wurden Branchentaxonomien erstellt, die in diesen Fällen für die Übermittlung der Datensätze verwendet werden können (vgl. Rdn 10 des BMF-Schreibens zu § 5b EStG v. 28.9.2011, BStBl I 2011, S. 855).")
                       ),
                   new XbrlWizardItem("genInfo.report.id.mainAccountingStandard", "führende Branche", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                   new XbrlWizardItem("genInfo.report.id.kindOfFinancialInstitution", "Institutsschlüssel für Kreditinstitute", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                       (XbrlWizardPrograms.All, "Nur auszuwählen, wenn Eintrag in 'Taxonomie-Schema nach besonderen Rechnungslegungsvorschriften/-standards' = RechKredV")
                       ),
                   new XbrlWizardItem("genInfo.report.id.kindOfInsurance", "Versicherungszweige", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                       (XbrlWizardPrograms.All, "Nur auszuwählen, wenn Eintrag in 'Taxonomie-Schema nach besonderen Rechnungslegungsvorschriften/-standards' = RechVersV")
                       ),
                   new XbrlWizardItem("genInfo.report.id.incomeStatementFormat", "GuV Format", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.All, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                       (XbrlWizardPrograms.All, "Wird eine Gewinn- und Verlustrechnung übermittelt, so muss entweder \"Gesamtkostenverfahren\" oder \"Umsatzkostenverfahren\" angegeben werden.\r\nDie Angabe eines anderen Gewinnermittlungsverfahrens ist nicht zulässig.")
                       ),
                   new XbrlWizardItem("genInfo.report.id.consolidationRange", "Konsolidierungsumfang", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz, XbrlWizardPrograms.All,
                       (XbrlWizardPrograms.All, "Es darf nur das Auswahlelement \"nicht konsolidiert/Einzelabschluss\" verwendet werden.")
                       ),
                   new XbrlWizardItem("genInfo.report.id.accordingTo", "Bericht gehört zu", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                       (XbrlWizardPrograms.All, "relevant, wenn für eine Sonder- oder Ergänzungsbilanz ein Bezug zur Gesamthandsbilanz hergestellt werden muss")
                       ),
                   new XbrlWizardItem("genInfo.report.id.accordingTo.name", "Name Gesamthand", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                       (XbrlWizardPrograms.All, "Gesamthandsgesellschaft, zu der der Bericht gehört.")
                       ),
                   new XbrlWizardItem("genInfo.company.id.idNo.type.companyId.HRN", "Handelsregisternummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                   new XbrlWizardItem("genInfo.company.id.idNo.type.companyId.UID", "USt-IdNr.", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                   new XbrlWizardItem("genInfo.company.id.idNo.type.companyId.ST13", "13stellige Steuernummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                   new XbrlWizardItem("genInfo.company.id.idNo.type.companyId.STWID", "steuerliche W-IdNr.", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "Bis zur Einführung der W-IdNr. ist in der entsprechenden Position noch keine Angabe zulässig.")
                       ),
                   new XbrlWizardItem("genInfo.company.id.idNo.type.companyId.BF4", "4stellige Bundesfinanzamtsnummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                   new XbrlWizardItem("genInfo.company.id.idNo.type.companyId.BKN", "Bundesbank Konzernnummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                   new XbrlWizardItem("genInfo.company.id.idNo.type.companyId.BUN", "Bundesbank Kreditnehmernummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                   new XbrlWizardItem("genInfo.company.id.idNo.type.companyId.IN", "individuelle Kennnummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                   new XbrlWizardItem("genInfo.company.id.idNo.type.companyId.EN", "Kennnummer Empfänger", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                   new XbrlWizardItem("genInfo.company.id.idNo.type.companyId.SN", "Kennnummer Sender", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                   new XbrlWizardItem("genInfo.company.id.idNo.type.companyId.S", "andere Kennnummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                   new XbrlWizardItem("genInfo.report.id.accordingTo.yearEnd", "Abschlussstichstag , Gesamthand", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz)
                   )
                );
                // Every row here sits at integer 0 and none passes All as its third argument, so
                // the category is a flat list with no group rows. Only fiscalYearBegin,
                // fiscalYearEnd and balSheetClosingDate pass All as the fifth argument. The
                // report-period and previous-year rows pass None there, which matches their text
                // describing the report-period fields as optional. All eight rows pass All as the
                // last argument.
                cat.Add(new XbrlWizardCategory(string.Empty, false, "Berichtsperiode", XbrlWizardPrograms.All,
                    new XbrlWizardItem("genInfo.report.period.reportPeriodBegin", "Beginn der Berichtsperiode", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                       (XbrlWizardPrograms.All, "Optionales Feld wenn z.B. kein vollständiges Geschäftsjahr übermittelt wird, z.B. Quartalsbeginn")
                       ),
                    new XbrlWizardItem("genInfo.report.period.reportPeriodEnd", "Ende der Berichtsperiode", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Optionales Feld wenn z.B. kein vollständiges Geschäftsjahr übermittelt wird, z.B. Quartalsende")
                        ),
                    new XbrlWizardItem("genInfo.report.period.fiscalYearBegin", "Beginn des Wirtschaftsjahres", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.All, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.report.period.fiscalYearEnd", "Ende des Wirtschaftsjahres", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.All, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.report.period.balSheetClosingDate", "Bilanzstichtag", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.All, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.report.period.fiscalPreviousYearBegin", "Beginn des Wirtschaftsjahres (Vorjahr)", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.report.period.fiscalPreviousYearEnd", "Ende des Wirtschaftsjahres (Vorjahr)", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.report.period.balSheetClosingDatePreviousYear", "Bilanzstichtag (Vorjahr)", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All)
                    )
                );
                // The XBRLNames.KeyVallaliaInternNoEBilanz rows in this category act as separators
                // between the groups of audit fields. Because the key is shared, a lookup for it
                // always stops at the first such row in category order.
                cat.Add(new XbrlWizardCategory(string.Empty, false, "Berichtsprüfung", XbrlWizardPrograms.All,
                    new XbrlWizardItem("genInfo.report.audit.noAudit", "keine Abschlussprüfung durchgeführt", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                        (XbrlWizardPrograms.All, "Da sich die Angaben hier auf die 'Berichtsprüfung' beziehen und regelmäßig auch nicht vom Abschlussprüfer geprüfte Dokumente als Berichstbestandteile enthalten sind (Steuerbilanz, steuerliche Überleitungsrechnung,..), sollte im Regelfall auf die Angaben (zumindest den Wortlauf des Bestätigungsvermerk) hier verzichtet werden.\r\nAllerdings ist darauf hinzuweisen, dass die Finanzverwaltung im Rahmen ihres Risikomanagements geprüften Informationen möglicherweise eine höhrere Glaubwürdigkeit bemisst.\r\nEs wird empfohlen, bei der Übermittlung der E-Bilanz an die Finanzverwaltung die 'Überschrift', das Prüfungsurteil sowie Name und Art des Prüfers zu übermitteln und die Position 'Text Bestätigungsvermerk' einen Hinweis darauf zu geben, dass der Bestätigungsvermerk nicht die E-Bilanz sondern, den Jahresabschluss betrifft, der weiterhin nach § 60 Abs. 3 Satz 1 EStDV in Papierform als Abschrift der Steuererklärung beizufügen ist.")
                        ),
                    new XbrlWizardItem("genInfo.report.audit.auditDone", "Abschlussprüfung durchgeführt", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                        (XbrlWizardPrograms.All, "Da sich die Angaben hier auf die 'Berichtsprüfung' beziehen und regelmäßig auch nicht vom Abschlussprüfer geprüfte Dokumente als Berichstbestandteile enthalten sind (Steuerbilanz, steuerliche Überleitungsrechnung,..), sollte im Regelfall auf die Angaben (zumindest den Wortlauf des Bestätigungsvermerk) hier verzichtet werden.\r\nAllerdings ist darauf hinzuweisen, dass die Finanzverwaltung im Rahmen ihres Risikomanagements geprüften Informationen möglicherweise eine höhrere Glaubwürdigkeit bemisst.\r\nEs wird empfohlen, bei der Übermittlung der E-Bilanz an die Finanzverwaltung die 'Überschrift', das Prüfungsurteil sowie Name und Art des Prüfers zu übermitteln und die Position 'Text Bestätigungsvermerk' einen Hinweis darauf zu geben, dass der Bestätigungsvermerk nicht die E-Bilanz sondern, den Jahresabschluss betrifft, der weiterhin nach § 60 Abs. 3 Satz 1 EStDV in Papierform als Abschrift der Steuererklärung beizufügen ist.")
                        ),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternNoEBilanz, string.Empty, XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.report.audit.certText2018", "Abschlussprüfung ab Geschäftsjahr 2018", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.heading", "Überschrift", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.addressee", "Empfänger", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.certificateOpinion", "Prüfungsurteil", XbrlWizardPrograms.All, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.certificateOpinion.FS", "Prüfungsurteil Abschluss", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.certificateOpinion.MR", "Prüfungsurteil Lagebericht", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.basisOp", "Grundlage für das Prüfungsurteil", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.matUncertGoingConcern", "Wesentliche Unsicherheit im Zusammenhang mit der Fortführung der Unternehmenstätigkeit", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.refEmpFact", "Hinweis zur Hervorhebung eines Sachverhalts", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.refOthMatter", "Hinweis auf einen sonstigen Sachverhalt", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.keyAuditMatters", "Besonders wichtige Prüfungssachverhalte in der Prüfung des Abschlusses", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.othInfo", "Sonstige Informationen", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.responsibilityED_SBforFS_MR", "Verantwortung der gesetzlichen Vertreter/des Aufsichtsgremiums für Abschluss/Lagebericht", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                        (XbrlWizardPrograms.All, "Verantwortung der gesetzlichen Vertreter/des Aufsichtsgremiums für Abschluss/Lagebericht")
                        ),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.responAuditorAudit_AFS", "Verantwortung des Abschlussprüfers für die Prüfung des Abschlusses/Lagebericht", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                        (XbrlWizardPrograms.All, "Verantwortung des Abschlussprüfers für die Prüfung des Abschlusses/Lagebericht")
                        ),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.otherLegReq", "Sonstige gesetzliche und andere rechtliche Anforderungen", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.NoteSupAud", "Hinweis zur Nachtragsprüfung", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.respAuditor", "Verantwortlicher Wirtschaftsprüfer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                        (XbrlWizardPrograms.All, "Name des verantwortlichen Wirtschaftsprüfers")
                        ),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.auditorFirmAddress", "Ort der Niederlassung des Abschlussprüfers", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.date", "Datum (Abschlussprüfung)", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.auditorCompany", "Name Wirtschaftsprüfungsgesellschaft(-en)", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.SignatureForm", "Form der Unterschrift", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.ProfessionalTitle", "Berufsbezeichnung (Art des Prüfers)", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.appendixRespAuditor", "Anlagen zum Bestätigungsvermerk: Weitergehende Beschreibung der Verantwortung des Abschlussprüfers für die Prüfung des Jahresabschlusses/Konzernabschlusses und des Lageberichts/Konzernlageberichts", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                        (XbrlWizardPrograms.All, "Anlagen zum Bestätigungsvermerk: Weitergehende Beschreibung der Verantwortung des Abschlussprüfers für die Prüfung des Jahresabschlusses/Konzernabschlusses und des Lageberichts/Konzernlageberichts")
                        ),
                    new XbrlWizardItem("genInfo.report.audit.certText2018.appendixNotAuditedContMR", "Anlagen zum Bestätigungsvermerk: nicht inhaltlich geprüfte Bestandteile des Lageberichts/Konzerlageberichts", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                        (XbrlWizardPrograms.All, "Anlagen zum Bestätigungsvermerk: nicht inhaltlich geprüfte Bestandteile des Lageberichts/Konzerlageberichts")
                        ),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternNoEBilanz, string.Empty, XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.report.audit.certificateText2017", "Abschlussprüfung bis Geschäftsjahr 2017", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.report.audit.certificateText.heading", "Überschrift", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                       (XbrlWizardPrograms.All, "Da sich die Angaben hier auf die 'Berichtsprüfung' beziehen und regelmäßig auch nicht vom Abschlussprüfer geprüfte Dokumente als Berichstbestandteile enthalten sind (Steuerbilanz, steuerliche Überleitungsrechnung,..), sollte im Regelfall auf die Angaben (zumindest den Wortlauf des Bestätigungsvermerk) hier verzichtet werden.\r\nAllerdings ist darauf hinzuweisen, dass die Finanzverwaltung im Rahmen ihres Risikomanagements geprüften Informationen möglicherweise eine höhrere Glaubwürdigkeit bemisst.\r\nEs wird empfohlen, bei der Übermittlung der E-Bilanz an die Finanzverwaltung die 'Überschrift', das Prüfungsurteil sowie Name und Art des Prüfers zu übermitteln und die Position 'Text Bestätigungsvermerk' einen Hinweis darauf zu geben, dass der Bestätigungsvermerk nicht die E-Bilanz sondern, den Jahresabschluss betrifft, der weiterhin nach § 60 Abs. 3 Satz 1 EStDV in Papierform als Abschrift der Steuererklärung beizufügen ist.")
                       ),
                    new XbrlWizardItem("genInfo.report.audit.certificateText", "Text zum Prüfungsvermerk", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                        (XbrlWizardPrograms.All, "Hier sollte der Text des Prüfungsvermerkes oder der Bescheinigung stehen oder in den folgenden Zeilen unterteilt")
                        ),
                    new XbrlWizardItem("genInfo.report.audit.certificateText.pre", "einleitender Abschnitt", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certificateText.desc", "beschreibender Abschnitt", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certificateText.opin", "Beurteilung, Prüfungsvermerk", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certificateText.comm", "Hinweise zur Beurteilung", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.certificateText.hardcoment", "Hinweise zur Bestandsgefährdung", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),

                    new XbrlWizardItem("genInfo.report.audit.certificateOpinion", "Prüfungsurteil", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.DiFinBilanz, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternNoEBilanz, string.Empty, XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.report.audit.city", "Ort, Berichtsprüfung", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.date", "Datum, Berichtsprüfung", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.auditor", "Prüfer", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.auditor.company", "Name der Wirtschaftsprüfungsges.", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.auditor.type", "Art des Prüfers", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.auditor.name", "Name", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.audit.auditor.electronicSignature", "elektronische Signatur", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz)
                    )
                );
                // Follows the same pattern as the other categories. The attester row passes All as
                // its third argument at level 0, and its three rows below it (company, type, name)
                // are at level 1. The last two rows, autoNumbering and userSpecific, pass only
                // EBilanz as their last argument, while the attestation rows before them pass
                // EBilanz | DiFinBilanz.
                cat.Add(new XbrlWizardCategory(string.Empty, false, "Erstellungsbescheinigung", XbrlWizardPrograms.All,
                    new XbrlWizardItem("genInfo.report.preparationAttestation.type", "Bescheinigungsart", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                        (XbrlWizardPrograms.All, "Die Bescheinigung kann zum Ausdruck bringen, ob neben der reinen Erstellung einer Plausibilitätsprüfung oder eine umfassende Beurteilung auf Ebene des Gesamtberichts oder einzelner Posten vorgenommen wurde.\r\nEs ist darauf hinzuweisen, dass die Finanzverwaltung im Rahmen ihres Risikomanagements Informationen möglicherweise eine höhere Glaubwürdigkeit beimisst, wenn ein Wirtschaftsprüfer/Steuerberater dies erstellt bzw. beurteilt hat.")
                        ),
                    new XbrlWizardItem("genInfo.report.preparationAttestation.heading", "Überschrift Bescheinigungstext", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.preparationAttestation.text", "Text Bescheinigungstext", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.preparationAttestation.city", "Ort, Erstellung", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.preparationAttestation.date", "Datum, Erstellung", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.preparationAttestation.attester", "Mit der Erstellung Beauftragter", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.preparationAttestation.attester.company", "Name Beauftragter / Gesellschaft", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                        (XbrlWizardPrograms.All, "Name des Beauftragten, der beauftragten Gesellschaft")
                        ),
                    new XbrlWizardItem("genInfo.report.preparationAttestation.attester.type", "Qualifikation des Erstellers", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.preparationAttestation.attester.name", "Name des Erstellers", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.report.autoNumbering", "Automatische Nummerierung", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "Automatische Nummerierung von dafür vorgesehenen Bereichen des Berichts")
                        ),
                    new XbrlWizardItem("genInfo.report.userSpecific", "nutzerspezifische Berichtsinformationen", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "Wurden z.B. im Vorfeld mit Vertretern der Finanzverwaltung besonderer Absprachen getroffen, welche sich in der Ausgestaltung des Datensatzes niedergeschlagen haben, so könnte dies hier vermerkt werden.")
                        )
                    )
                );
                // Unlike the empty-label separator rows in Berichtsprüfung, the
                // XBRLNames.KeyVallaliaInternNoEBilanz rows here carry labels ("Wirtschaftszweig"
                // and a special-case profit heading) and are followed by level-1 rows, so they act
                // as labelled group rows. Because Berichtsprüfung is added earlier and holds the
                // same key, FindItem for that key never returns these rows. The industry and
                // incomeClassification keys use slash-joined paths. The last two rows call the
                // overload that takes an explicit text-pair array followed by one more
                // XbrlWizardPrograms argument, passed as None.
                cat.Add(new XbrlWizardCategory(string.Empty, false, "Unternehmensinformationen", XbrlWizardPrograms.All,
                    new XbrlWizardItem("genInfo.company.id.name", "Name des Unternehmens", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.All, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.name.formerName", "frühere Unternehmensnamen", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                    new XbrlWizardItem("genInfo.company.id.name.dateOfLastChange", "letztes Änderungsdatum", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                       (XbrlWizardPrograms.All, "letztes Änderungsdatum, Name des Unternehmens")
                       ),
                    new XbrlWizardItem("genInfo.company.id.firstName", "Vorname", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                       (XbrlWizardPrograms.All, "Diese Position ist nur bei natürlichen Personen zu übermitteln.")
                       ),
                    new XbrlWizardItem("genInfo.company.id.legalStatus", "Rechtsform", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.All, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Mindestens eines und höchstens eines der Auswahlelemente ist anzugeben.")
                       ),
                    new XbrlWizardItem("genInfo.company.id.legalStatus.formerStatus", "frühere Rechtsformen", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                    new XbrlWizardItem("genInfo.company.id.legalStatus.dateOfLastChange", "letztes Änderungsdatum", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                       (XbrlWizardPrograms.All, "letztes Änderungsdatum, Rechtsform")
                       ),
                    new XbrlWizardItem("genInfo.company.id.FoundationDate", "Gründungsdatum", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.Incorporation", "Registereintrag", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.Incorporation.Type", "Registerart", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.Incorporation.prefix", "Präfix", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.Incorporation.section", "Abteilung", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.Incorporation.number", "Nummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.Incorporation.suffix", "Suffix", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.Incorporation.court", "Amtsgericht", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.Incorporation.dateOfFirstRegistration", "Datum der ersten Eintragung", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.lastTaxAudit", "Jahr der letzten Betriebsprüfung", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.sizeClass", "Größenklasse", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.business", "Geschäftstätigkeit", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                        (XbrlWizardPrograms.All, "Hier kann z.B. der in der Gewerbesteuererklärung zu 'Art des Unternehmens' verwendete Inhalt berichtet werden.\r\nDiese Position dient auch zur Unterscheidungsmöglichkeit, in den Fällen, in denen Einzelunternehmer mehrere Betriebe unterhalten, für die eigenständige Buchführungen und separate Gewinnermittlungen existieren.\r\nDaher soll diese Position mit der in der Gewerbesteuererklärung im Feld 'Art des Unternehmens' übereinstimmen.")
                        ),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternNoEBilanz, "Wirtschaftszweig", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id/genInfo.company.id.industry/genInfo.company.id.industry.keyType", "Art des Wirtschaftszweigschlüssels", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Der Finanzverwaltung wird durch die Eingabe des Wirtschaftszweigs die Einordnung in eine Unternehmensgruppe und die Verplausibilisierung der übermittelten Zahlen (Branchenvergleiche) erleichtert.")
                        ),
                    new XbrlWizardItem("genInfo.company.id/genInfo.company.id.industry/genInfo.company.id.industry.keyTypeOther", "Erläuterung zu anderer Wirtschaftszweigschlüssel", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Erläuterungen zur Art des Wirtschaftszweigschlüssels, anderer Wirtschaftszweigschlüssel")
                        ),
                    new XbrlWizardItem("genInfo.company.id/genInfo.company.id.industry/genInfo.company.id.industry.keyEntry", "Wirtschaftszweigschlüssel-Nr.", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Wirtschaftszweigschlüsselnummer = Branchennummer")
                        ),
                    new XbrlWizardItem("genInfo.company.id/genInfo.company.id.industry/genInfo.company.id.industry.name", "Wirtschaftszweig Klartext", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Wirtschaftszweigschlüsselname = Branchenname")
                        ),
                    new XbrlWizardItem("genInfo.company.id/genInfo.company.id.incomeClassification", "Zuordnung zur Einkunftsart", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.EBilanz, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Diese Information ist u.a. zur korrekten Zuordnung der E-Bilanz zum entsprechenden Veranlagungszeitraum erforderlich.\r\nEine Zuordnung zu 'sonstigen Fällen' können z.B. steuerbegünstigte Körperschaften ohne wirtschaftlichen Geschäftsbetrieb und Fälle mit Überschusseinkünften, die freiwillig bilanzieren, fallen.")
                       ),
                    new XbrlWizardItem("genInfo.company.id.CompanyStatus", "Unternehmensstatus", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                    new XbrlWizardItem("genInfo.company.userSpecific", "nutzerspezifische Informationen", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "nutzerspezifische Unternehmensinformationen\r\nhier können spezielle Informationen des Senders oder speziell zwischen Sender und Empfänger vereinbarte Informationen hinterlegt werden")
                        ),
                    new XbrlWizardItem("genInfo.company.id.taxGroupSolmerexEst", "Organschaft", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "Körperschaft-/einkommensteuerliche Organschaft")
                        ),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternNoEBilanz, "Unternehmen mit Gewinnermittlung für besondere Fälle", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "Unternehmen mit Gewinnermittlung für besondere Fälle, wirtschaftlicher Geschäftsbetrieb oder Betrieb gewerblicher Art")
                        ),
                    new XbrlWizardItem("genInfo.company.id.entityWithTaxablePurposeBusiness", "Art", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        new[] { (XbrlWizardPrograms.All, "Unternehmen mit wirtschaftlichem Geschäftsbetrieb oder Betrieb gewerblicher Art") }, XbrlWizardPrograms.None
                        ),
                    new XbrlWizardItem("genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination", "Übermittlungsvariante", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        new[] { (XbrlWizardPrograms.All, "Übermittlungsvariante bei Unternehmen mit wirtschaftlichem Geschäftsbetrieb oder Betrieb gewerblicher Art") }, XbrlWizardPrograms.None
                        )
                    )
                );
                // Holds three address blocks with the same shape: location, adress and
                // formerLocation. In each block a group row passes All at level 0, its street to
                // country rows sit at level 1, and isoCode sits at level 2. The internal numeric
                // ISO-code key appears only under location and is scoped to OnlyDifin. The contact
                // person rows, person and person.name, pass OnlyDifin as their third argument at
                // level 1, with internal first-name and last-name keys at level 2. An unlabelled
                // separator row comes before the formerLocation block.
                cat.Add(new XbrlWizardCategory(string.Empty, false, "Unternehmenskontaktdaten", XbrlWizardPrograms.All,
                    new XbrlWizardItem("genInfo.company.id.location", "Firmensitz", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.location.street", "Straße", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.location.houseNo", "Hausnummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.location.zipCode", "Postleitzahl", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.location.city", "Ort", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.location.country", "Land", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.location.country.isoCode", "ISO-Code", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternFirmensitzLandIsoNum, "ISO-Code numerisch", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.None, XbrlWizardPrograms.OnlyDifin,
                        (XbrlWizardPrograms.OnlyDifin, "Der numerische ISO-Code 3166 des Landes.\r\nWird im Digitalen Finanzbericht als zusätzliche Angabe erwartet.")),
                    new XbrlWizardItem("genInfo.company.id.adress", "Geschäftleitungsanschrift", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.adress.street", "Straße", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.adress.houseNo", "Hausnummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.adress.zipCode", "Postleitzahl", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.adress.city", "Ort", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.adress.country", "Land", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.adress.country.isoCode", "ISO-Code", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.internet", "Internetadresse", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.internet.description", "Website Beschreibung", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.internet.url", "Website URL", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.companyLogo", "URL Firmenlogo", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "soweit im Internet bitte einschliesslich Internetadresse angeben")
                       ),
                    new XbrlWizardItem("genInfo.company.id.contactAddress", "Kontaktadresse", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Informationsherkunft")
                       ),
                    new XbrlWizardItem("genInfo.company.id.contactAddress.person", "Kontaktperson", XbrlWizardPrograms.OnlyDifin, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Informationsherkunft\r\nTragen Sie hier bitte nochmal zusätzlich Name und Vorname der Kontaktperson ein.")
                       ),
                    new XbrlWizardItem("genInfo.company.id.contactAddress.person.name", "Name, Kontaktperson", XbrlWizardPrograms.OnlyDifin, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Informationsherkunft")
                        ),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternFirmaKontaktadressePersonVorname, "Vorname", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.OnlyDifin,
                        (XbrlWizardPrograms.OnlyDifin, "Vorname des Ansprechpartners in der Firma.\r\nWird im Digitalen Finanzbericht als zusätzliche Angabe erwartet.")),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternFirmaKontaktadressePersonNachname, "Nachname", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.OnlyDifin,
                        (XbrlWizardPrograms.OnlyDifin, "Nachname des Ansprechpartners in der Firma.\r\nWird im Digitalen Finanzbericht als zusätzliche Angabe erwartet.")),
                    new XbrlWizardItem("genInfo.company.id.contactAddress.person.dept", "Abteilung", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Informationsherkunft")
                        ),
                    new XbrlWizardItem("genInfo.company.id.contactAddress.person.function", "Funktion", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Informationsherkunft")
                        ),
                    new XbrlWizardItem("genInfo.company.id.contactAddress.person.phone", "Telefonnummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Informationsherkunft")
                        ),
                    new XbrlWizardItem("genInfo.company.id.contactAddress.person.fax", "Faxnummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Informationsherkunft")
                        ),
                    new XbrlWizardItem("genInfo.company.id.contactAddress.person.eMail", "E-Mail Adresse", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Informationsherkunft")
                        ),
                    new XbrlWizardItem("genInfo.company.id.comingfrom", "Auskunftsquelle", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternNoEBilanz, string.Empty, XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.formerLocation", "Früherer Firmensitz", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Der Posten kann genutzt werden, falls sich der Firmensitz zwischen dem Bilanzstichtag und dem Tag der Bilanzaufstellung geändert hat.")
                        ),
                    new XbrlWizardItem("genInfo.company.id.formerLocation.street", "Straße", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Der Posten kann genutzt werden, falls sich der Firmensitz zwischen dem Bilanzstichtag und dem Tag der Bilanzaufstellung geändert hat.")
                        ),
                    new XbrlWizardItem("genInfo.company.id.formerLocation.houseNo", "Hausnummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Der Posten kann genutzt werden, falls sich der Firmensitz zwischen dem Bilanzstichtag und dem Tag der Bilanzaufstellung geändert hat.")
                    ),
                    new XbrlWizardItem("genInfo.company.id.formerLocation.zipCode", "Postleitzahl", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Der Posten kann genutzt werden, falls sich der Firmensitz zwischen dem Bilanzstichtag und dem Tag der Bilanzaufstellung geändert hat.")
                    ),
                    new XbrlWizardItem("genInfo.company.id.formerLocation.city", "Ort", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Der Posten kann genutzt werden, falls sich der Firmensitz zwischen dem Bilanzstichtag und dem Tag der Bilanzaufstellung geändert hat.")
                    ),
                    new XbrlWizardItem("genInfo.company.id.formerLocation.country", "Land", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Der Posten kann genutzt werden, falls sich der Firmensitz zwischen dem Bilanzstichtag und dem Tag der Bilanzaufstellung geändert hat.")
                    ),
                    new XbrlWizardItem("genInfo.company.id.formerLocation.country.isoCode", "ISO-Code", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Der Posten kann genutzt werden, falls sich der Firmensitz zwischen dem Bilanzstichtag und dem Tag der Bilanzaufstellung geändert hat.")
                    )
                    )
                );
                // The six bank account rows all sit at level 0 and pass OnlyDifin as their third
                // argument. Only the first four also pass OnlyDifin as the fifth argument; IBAN
                // and BIC pass None there. The two labelled XBRLNames.KeyVallaliaInternNoEBilanz
                // rows, "Bankanschrift" and "Banksachbearbeiter", pass OnlyDifin as their last
                // argument and head the internal-key rows at level 1 below them. As with the other
                // rows sharing that key, FindItem stops at an earlier category and never reaches
                // these headings.
                cat.Add(new XbrlWizardCategory(string.Empty, false, "Unternehmensbankverbindung", XbrlWizardPrograms.All,
                    new XbrlWizardItem("genInfo.company.id.bankAcct.acctHolderName", "Kontoinhaber", XbrlWizardPrograms.OnlyDifin, 0, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Name des Kontoinhabers")
                        ),
                    new XbrlWizardItem("genInfo.company.id.bankAcct.bankName", "Kreditinstitut", XbrlWizardPrograms.OnlyDifin, 0, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Name des Kreditinstituts")
                        ),
                    new XbrlWizardItem("genInfo.company.id.bankAcct.bankCode", "Bankleitzahl", XbrlWizardPrograms.OnlyDifin, 0, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.bankAcct.acctNo", "Kontonummer", XbrlWizardPrograms.OnlyDifin, 0, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.bankAcct.IBAN", "IBAN", XbrlWizardPrograms.OnlyDifin, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "International Bank Account Number gemäß ECBS EBS 204, die alternativ zur konventionellen Kontoverbindung insbesondere im Auslandszahlungsverkehr angegeben werden kann")
                        ),
                    new XbrlWizardItem("genInfo.company.id.bankAcct.BIC", "BIC", XbrlWizardPrograms.OnlyDifin, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Bank Identifier Code, gemäß ISO 9362 festgelegtes Schema zur eindeutigen Identifizierung einer Bank")
                       ),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternNoEBilanz, "Bankanschrift", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.OnlyDifin,
                        (XbrlWizardPrograms.OnlyDifin, "Hausanschrift der Bank.\r\nEinige Banken erwarten für den Digitalen Finanzbericht ebenfalls die Angabe der Hausanschrift der Bank.")),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternUnternehmensbankverbindungBankHausanschriftStrNr, "Straße und Hausnummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.OnlyDifin,
                        (XbrlWizardPrograms.OnlyDifin, "Hausanschrift der Bank.\r\nEinige Banken erwarten für den Digitalen Finanzbericht ebenfalls die Angabe der Hausanschrift der Bank.")),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternUnternehmensbankverbindungBankHausanschriftPLZ, "Postleitzahl", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.OnlyDifin,
                        (XbrlWizardPrograms.OnlyDifin, "Hausanschrift der Bank.\r\nEinige Banken erwarten für den Digitalen Finanzbericht ebenfalls die Angabe der Hausanschrift der Bank.")),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternUnternehmensbankverbindungBankHausanschriftOrt, "Ort", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.OnlyDifin,
                        (XbrlWizardPrograms.OnlyDifin, "Hausanschrift der Bank.\r\nEinige Banken erwarten für den Digitalen Finanzbericht ebenfalls die Angabe der Hausanschrift der Bank.")),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternNoEBilanz, "Banksachbearbeiter", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.OnlyDifin,
                        (XbrlWizardPrograms.OnlyDifin, "Anrede des Sachbearbeiters/Ansprechpartners bei der Bank.\r\nWird im Digitalen Finanzbericht als zusätzliche Angabe erwartet.")),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternUnternehmensbankverbindungBankSachbearbeiterAnrede, "Anrede", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.OnlyDifin,
                        (XbrlWizardPrograms.OnlyDifin, "Anrede des Sachbearbeiters/Ansprechpartners bei der Bank.\r\nWird im Digitalen Finanzbericht als zusätzliche Angabe erwartet.")),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternUnternehmensbankverbindungBankSachbearbeiterVorname, "Vorname", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.OnlyDifin,
                        (XbrlWizardPrograms.OnlyDifin, "Vorname des Sachbearbeiters/Ansprechpartners bei der Bank.\r\nWird im Digitalen Finanzbericht als zusätzliche Angabe erwartet.")),
                    new XbrlWizardItem(XBRLNames.KeyVallaliaInternUnternehmensbankverbindungBankSachbearbeiterNachname, "Nachname", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.OnlyDifin, XbrlWizardPrograms.OnlyDifin,
                        (XbrlWizardPrograms.OnlyDifin, "Nachname des Sachbearbeiters/Ansprechpartners bei der Bank.\r\nWird im Digitalen Finanzbericht als zusätzliche Angabe erwartet.")))
                );
                // Keys here are slash-joined from genInfo.company.id.idNo and a plain identifier
                // key. That makes them different strings from the plain rows in
                // Berichtsinformationen, even where both name the same identifier. Only ST13 and
                // BF4 pass EBilanz as the fifth argument, and their texts link the two: an opening
                // balance without a tax number needs the finance-office number instead. The last
                // six rows (BKN through S) pass None as their last argument, where the six before
                // them pass All.
                cat.Add(new XbrlWizardCategory(string.Empty, false, "Unternehmenskennnummern", XbrlWizardPrograms.All,
                    new XbrlWizardItem("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.HRN", "Handelsregisternummer", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.UID", "USt-IdNr.", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All),
                    new XbrlWizardItem("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.ST13", "13stellige Steuernummer", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.EBilanz, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Ein Eintrag ist zwingend.\r\nAusnahme: Wird eine Eröffnungsbilanz eingereicht und ist noch keine Steuernummer bekannt, so kann diese leer bleiben. Es ist dann aber eine Angabe bei \"4-stellige Bundesfinanzamtsnummer\" zu machen.")
                       ),
                    new XbrlWizardItem("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.STID", "steuerliche IdNr.", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Bei natürlichen Personen ist die steuerliche Identifikationsnummer des / der Steuerpflichtigen dessen / deren Jahresabschluss übermittelt wird anzugeben.")
                        ),
                    new XbrlWizardItem("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.STWID", "steuerliche W-IdNr.", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.All,
                        (XbrlWizardPrograms.All, "Bis zur Einführung der W-IdNr. ist in der entsprechenden Position noch keine Angabe zulässig.")
                        ),
                    new XbrlWizardItem("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.BF4", "4stellige Bundesfinanzamtsnummer", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.EBilanz, XbrlWizardPrograms.All,
                       (XbrlWizardPrograms.All, "Anzugeben ist die vierstellige Bundesfinanzamtsnummer des zuständigen Finanzamts.")
                       ),
                    new XbrlWizardItem("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.BKN", "Bundesbank Konzernnummer", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.None),
                    new XbrlWizardItem("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.BUN", "Bundesbank Kreditnehmernummer", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.None),
                    new XbrlWizardItem("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.IN", "individuelle Kennnummer", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.None),
                    new XbrlWizardItem("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.EN", "Kennnummer Empfänger", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.None),
                    new XbrlWizardItem("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.SN", "Kennnummer Sender", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.None),
                    new XbrlWizardItem("genInfo.company.id.idNo/genInfo.company.id.idNo.type.companyId.S", "andere Kennnummer", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.None)
                    )
                );
                // This is the first category built with a non-empty key
                // (genInfo.company.id.stockExch), the flag true and EBilanz as the category-level
                // value; the categories before it use an empty key, false and All. Every row
                // passes EBilanz as its last argument. The securityCode row passes All at level 0
                // and its entry and type rows are at level 1. The last row has an empty key, so
                // anything that depends on it resolving goes by whatever TryGetXbrl does with an
                // empty name.
                cat.Add(new XbrlWizardCategory("genInfo.company.id.stockExch", true, "Börsennotierung", XbrlWizardPrograms.EBilanz,
                    new XbrlWizardItem("genInfo.company.id.stockExch.city", "Börsenplatz", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                    new XbrlWizardItem("genInfo.company.id.stockExch.ticker", "Ticker Symbol", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                    new XbrlWizardItem("genInfo.company.id.stockExch.market", "Marktsegment der Notierung", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                    new XbrlWizardItem("genInfo.company.id.stockExch.typeOfSecurity", "Wertpapierart", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                    new XbrlWizardItem("genInfo.company.id.stockExch.securityCode", "Wertpapierkennnummer", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                    new XbrlWizardItem("genInfo.company.id.stockExch.securityCode.entry", "Wertpapiercode (ISIN)", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                    new XbrlWizardItem("genInfo.company.id.stockExch.securityCode.type", "Art des Wertpapiercodes", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz),
                    new XbrlWizardItem("", "Körperschaft-/einkommensteuerliche Organschaft", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz))
                );
                // Uses key genInfo.company.id.parent, flag true and category value All. Row keys
                // are slash paths of three or four segments, and the integer level follows the
                // segment nesting: name, legalStatus, location and idNo at 0, and the rows under
                // them at 1 or 2. The identifier rows end in the same
                // genInfo.company.id.idNo.type.companyId segments as the company's own. FindItem
                // compares resolved paths rather than key text, so these rows match only if the
                // parent.idNo prefix leads to a different path.
                cat.Add(new XbrlWizardCategory("genInfo.company.id.parent", true, "Mutterunternehmen", XbrlWizardPrograms.All,
                    new XbrlWizardItem("genInfo.company.id/genInfo.company.id.parent/genInfo.company.id.parent.name", "Name des Mutterunternehmens", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.name/genInfo.company.id.parent.name.formerName", "frühere Unternehmensnamen", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                        (XbrlWizardPrograms.All, "frühere Unternehmensnamen, Mutterunternehmen")
                       ),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.name/genInfo.company.id.parent.name.dateOfLastChange", "letztes Änderungsdatum", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                       (XbrlWizardPrograms.All, "letztes Änderungsdatum, Name des Mutterunternehmens")
                       ),
                    new XbrlWizardItem("genInfo.company.id/genInfo.company.id.parent/genInfo.company.id.parent.legalStatus", "Rechtsform, Mutterunternehmen", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.legalStatus/genInfo.company.id.parent.legalStatus.formerStatus", "frühere Rechtsformen", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                        (XbrlWizardPrograms.All, "frühere Rechtsformen, Mutterunternehmen")
                       ),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.legalStatus/genInfo.company.id.parent.legalStatus.dateOfLastChange", "letztes Änderungsdatum", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                       (XbrlWizardPrograms.All, "letztes Änderungsdatum, Rechtsform, Mutterunternehmen")
                       ),
                    new XbrlWizardItem("genInfo.company.id/genInfo.company.id.parent/genInfo.company.id.parent.location", "Firmensitz, Mutterunternehmen", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.location/genInfo.company.id.parent.location.street", "Straße, Mutterunternehmen", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.location/genInfo.company.id.parent.location.houseNo", "Hausnummer, Mutterunternehmen", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.location/genInfo.company.id.parent.location.zipCode", "Postleitzahl, Mutterunternehmen", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.location/genInfo.company.id.parent.location.city", "Ort, Mutterunternehmen", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.location/genInfo.company.id.parent.location.country", "Land, Mutterunternehmen", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.location/genInfo.company.id.parent.location.country/genInfo.company.id.parent.location.country.isoCode", "ISO-Code", XbrlWizardPrograms.None, 2, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                        (XbrlWizardPrograms.All, "ISO-Code Land, Mutterunternehmen")
                       ),
                    new XbrlWizardItem("genInfo.company.id/genInfo.company.id.parent/genInfo.company.id.parent.idNo", "Unternehmenskennnummern", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz,
                        (XbrlWizardPrograms.All, "Unternehmenskennnummern, Mutterunternehmen")
                       ),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.HRN", "Handelsregisternummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.UID", "Umsatzsteuer-Identifikationsnummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.ST13", "13stellige Steuernummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.STID", "steuerliche IdNr.", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.STWID", "steuerliche W-IdNr.", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BF4", "4stellige Bundesfinanzamtsnummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BKN", "Bundesbank Konzernnummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BUN", "Bundesbank Kreditnehmernummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.IN", "individuelle Kennnummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.EN", "Kennnummer Empfänger", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.SN", "Kennnummer Sender", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz),
                    new XbrlWizardItem("genInfo.company.id.parent/genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.S", "andere Kennnummer", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz | XbrlWizardPrograms.DiFinBilanz)

                    )
                );

                // Uses key genInfo.company.id.shareholder with flag false and EBilanz at category
                // level, and every row passes EBilanz as its last argument. ProfitDivideKey is at
                // level 0 with its change-date and former-key rows at level 1. ShareDivideKey
                // passes All as its third argument and heads numerator and denominator, both of
                // which pass All as the fifth argument. The group row passes All there too, while
                // most other rows in the category pass None.
                cat.Add(new XbrlWizardCategory("genInfo.company.id.shareholder", false, "Gesellschafter/(Sonder-)Mitunternehmer", XbrlWizardPrograms.EBilanz,
                    new XbrlWizardItem("genInfo.company.id.shareholder.name", "Name", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "Name des Gesellschafters")
                       ),
                    new XbrlWizardItem("genInfo.company.id.shareholder.FirstName", "Vorname", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "Vorname des Gesellschafters")
                       ),
                    new XbrlWizardItem("genInfo.company.id.shareholder.currentnumber", "Nummer", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "Nummer des Beteiligten aus Feststellungserklärung (Vordruck FB)")
                       ),
                    new XbrlWizardItem("genInfo.company.id.shareholder.signerId", "Zeichnernummer", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "Zeichnernummer (soweit vorhanden) aus Feststellungserklärung (Vordruck FB)")
                       ),
                    new XbrlWizardItem("genInfo.company.id.shareholder.taxnumber", "13stellige Steuernummer", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "13stellige Steuernummer des Gesellschafters")
                       ),
                    new XbrlWizardItem("genInfo.company.id.shareholder.taxid", "steuerliche IDNr.", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "nur bei natürlichen Personen")
                       ),
                    new XbrlWizardItem("genInfo.company.id.shareholder.WID", "steuerliche W-IdNr.", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "Bis zur Einführung der W-IdNr. ist in der entsprechenden Position noch keine Angabe zulässig.")
                       ),
                    new XbrlWizardItem("genInfo.company.id.shareholder.ProfitDivideKey", "Gewinnverteilungsschlüssel", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "Gewinnverteilungsschlüssel Gesellschafter\r\nBei Personengesellschaften für steuerliche Zwecke bezogen auf das Gesamthandsergebnis")
                       ),
                    new XbrlWizardItem("genInfo.company.id.shareholder.ProfitDivideKey.dateOfunderyearChange", "unterjähriges Änderungsdatum", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                       (XbrlWizardPrograms.All, "unterjähriges Änderungsdatum, Gewinnverteilungsschlüssel Gesellschafter\r\nBei Personengesellschaften für steuerliche Zwecke bezogen auf das Gesamthandsergebnis")
                       ),
                    new XbrlWizardItem("genInfo.company.id.shareholder.ProfitDivideKey.formerkey", "früherer Verteilungsschlüssel", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                       (XbrlWizardPrograms.All, "früherer Verteilungsschlüssel , Gewinnverteilungsschlüssel Gesellschafter\r\nBei Personengesellschaften für steuerliche Zwecke bezogen auf das Gesamthandsergebnis")),
                    new XbrlWizardItem("genInfo.company.id.shareholder.legalStatus", "Rechtsform", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "Rechtsform des Gesellschafters")
                       ),
                    new XbrlWizardItem("genInfo.company.id.shareholder.ShareDivideKey", "Beteiligungsschlüssel", XbrlWizardPrograms.All, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "Bei Personengesellschaften für steuerliche Zwecke bezogen auf das Gesamthandsvermögen")
                       ),
                    new XbrlWizardItem("genInfo.company.id.shareholder.ShareDivideKey.numerator", "Zähler", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.All, XbrlWizardPrograms.EBilanz),
                    new XbrlWizardItem("genInfo.company.id.shareholder.ShareDivideKey.denominator", "Nenner", XbrlWizardPrograms.None, 1, XbrlWizardPrograms.All, XbrlWizardPrograms.EBilanz),
                    new XbrlWizardItem("genInfo.company.id.shareholder.SpecialBalanceRequired", "Sonderbilanz benötigt?", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "Eine Aussage (ja/nein) muss getroffen werden.")
                       ),
                    new XbrlWizardItem("genInfo.company.id.shareholder.extensionRequired", "Ergänzungsbilanz benötigt?", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.None, XbrlWizardPrograms.EBilanz,
                        (XbrlWizardPrograms.All, "Eine Aussage (ja/nein) muss getroffen werden.")
                       ),
                    new XbrlWizardItem("genInfo.company.id.shareholder.group", "Gesellschaftergruppe", XbrlWizardPrograms.None, 0, XbrlWizardPrograms.All, XbrlWizardPrograms.EBilanz)
                 )
             );
            }
            // The display name is set after the catalogue is built and is assigned whatever type
            // was requested, so an instance with an empty catalogue still shows its name in the
            // debugger.
            Bezeichnung = bezeichnung;
            // List.AsReadOnly returns a wrapper over cat rather than a copy. Because cat is a
            // local that goes out of scope here, nothing can add, remove or reorder categories
            // afterwards, and both Categories and the loops in FindItem keep the construction
            // order.
            Categories = cat.AsReadOnly();
        }

        /// <summary>
        /// Built once by the static field initialiser and shared by every caller, and it is the
        /// only instance the class declares. The whole catalogue is allocated at that point, so the
        /// cost of constructing all categories and rows is paid a single time, before the first
        /// access to GCD.
        /// </summary>
        public static readonly XbrlWizard GCD = new XbrlWizard("Stammdaten", XbrlWizardType.GCD);

        /// <summary>
        /// Get-only and assigned once in the constructor. It is what the DebuggerDisplay attribute
        /// shows, "Stammdaten" for GCD.
        /// </summary>
        public string Bezeichnung { get; }

        /// <summary>
        /// Never null after construction. It is empty for any type other than GCD and otherwise
        /// holds the thirteen categories in the order they were added, which is the order FindItem
        /// searches.
        /// </summary>
        public ReadOnlyCollection<XbrlWizardCategory> Categories { get; }

        /// <summary>
        /// Returns the first item, in category order and then item order, whose name resolves
        /// through the names list of xn to an element with the same Path as xn. Several entries
        /// share a key, such as the repeated XBRLNames.KeyVallaliaInternNoEBilanz rows, so for
        /// those the earliest entry always wins. Reordering categories or items can therefore
        /// change which item a caller gets back. Returns null when nothing matches.
        /// </summary>
        public XbrlWizardItem FindItem(XBRLName xn)
        {
            // Fails fast before any category is touched, so a null name is reported as a caller
            // error instead of ending in a null dereference on xn.NamesList inside the loop.
            if (xn == null) { throw new ArgumentNullException(nameof(xn)); }
            // Categories are walked in construction order. For example, a name whose path matches
            // the one that genInfo.report.period.fiscalYearBegin resolves to first passes through
            // every row of Dokumentinformationen and Berichtsinformationen, and is then found as
            // the third row of Berichtsperiode. Cost grows with the total number of rows, since
            // each row costs one TryGetXbrl call until a match is found.
            foreach (var c in Categories)
            {
                // Rows are checked in the order c.Items yields them, so within a category an
                // earlier row shadows a later one that resolves to the same path, exactly as
                // earlier categories shadow later ones.
                foreach (var i in c.Items)
                {
                    // Each row's name is resolved through xn's own names list, not a shared one.
                    // The same row can therefore resolve differently, or not at all, depending on
                    // which list the caller's name belongs to. Rows whose name does not resolve
                    // are skipped silently, so a catalogue key that is missing from the list
                    // simply cannot match.
                    if (xn.NamesList.TryGetXbrl(i.XbrlName, out var nch))
                    {
                        // Matching is done on the resolved Path, not on the key text. Plain and
                        // slash-joined keys in different categories can both match the same xn if
                        // they resolve to elements with the same path, and in that case the loop
                        // order decides which one is returned.
                        if (xn.Path == nch.Path)
                        {
                            // Returns at the first match, so no later row with an equal path is
                            // ever looked at. Callers get one row, never a list of candidates.
                            return i;
                        }
                    }
                }
            }
            // Reached when no row resolves to xn's path, and always for an instance whose
            // catalogue is empty. Callers must therefore handle a null result.
            return null;
        }
        /// <summary>
        /// Private, so code outside the class cannot ask for a different catalogue. None is the
        /// enum's default value and builds nothing; GCD is the only value that fills categories.
        /// </summary>
        private enum XbrlWizardType { None, GCD }
    }
}
