/*
 * Reads a bank statement (BkToCstmrStmt) or account report (BkToCstmrAcctRpt) XML file into
 * statement objects. Missing or invalid content is reported as text in a messages list rather than
 * thrown. Import finds the root and its group header, then hands each Stmt or Rpt child to
 * ParseAuszug together with that header. ParseAuszug builds the account, date, references and
 * balances, then adds each Ntry parsed by ParseUmsatz, which in turn collects TxDtls through
 * ParseUmsatzDetails. The ParseBetrag, ParseSollHaben and ParseDatum helpers are shared by all
 * levels, and all of them append to the same list passed by ref.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Vallalia.Common.Sepa.Camt53 {
	public static class Camt53Importer {
		/// <summary>
		/// Throws only for an empty name or a missing file. Otherwise it returns a list that may be
		/// empty and a new messages list explaining what was skipped.
		/// </summary>
		public static List<Camt53Auszug> Import(string fileName, out List<string> messages) {
			if (string.IsNullOrEmpty(fileName)) {
				throw new ArgumentException("Keine CSV-Datei übergeben", nameof(fileName));
			}
			if (!File.Exists(fileName)) {
				throw new FileNotFoundException("CSV-Datei nicht gefunden", nameof(fileName));
			}

			var result = new List<Camt53Auszug>(1);
			messages = new List<string>();

			var xml = new XmlDocument();
			// XmlDocument.Load throws on malformed XML, and that exception is not caught here.
			xml.Load(fileName);

			// The XmlNode string indexer returns the first child element whose qualified Name
			// matches, so a default namespace without a prefix does not affect these lookups.
			var document = xml["Document"];
			if (document == null) {
				messages.Add($"{nameof(Import)}: Element \"Document\" nicht vorhanden");
				return result;
			}

			// Either root is accepted, and both are then walked in the same way.
			var node1 = document["BkToCstmrStmt"] ?? document["BkToCstmrAcctRpt"];
			if (node1 == null) {
				messages.Add($"{nameof(Import)}: Element \"BkToCstmrStmt\" nicht vorhanden");
				return result;
			}

			// Required because ParseAuszug reads MsgId, the pagination and the fallback creation
			// date from this header.
			var ns1 = node1["GrpHdr"];
			if (ns1 == null) {
				messages.Add($"{nameof(Import)}: Element \"GrpHdr\" nicht vorhanden");
				return result;
			}

			// Only direct children named Stmt or Rpt are used. A child that fails to parse is
			// skipped, and its reasons stay in messages.
			var nodes = node1.ChildNodes.OfType<XmlNode>().Where(i => i.Name == "Stmt" || i.Name == "Rpt");
			foreach (var node2 in nodes) {
				if (ParseAuszug(ns1, node2, ref messages, out var auszug)) {
					result.Add(auszug);
				}
			}

			return result;
		}

		/// <summary>
		/// Steps run in a fixed order: account, creation date, MsgId, statement Id, balances, then
		/// number, page and entries. If it fails after the object is built, auszug is already set,
		/// but the caller discards it because false is returned.
		/// </summary>
		private static bool ParseAuszug(XmlNode headerNode, XmlNode statementNode, ref List<string> messages, out Camt53Auszug auszug) {
			auszug = null;

			if (!ParseKonto(statementNode, ref messages, out var objKonto)) {
				return false;
			}

			// The statement's own CreDtTm/CreDt wins, and the header is read only if the statement
			// has neither. When the fallback succeeds, the first call has still added a "Datum
			// nicht vorhanden" message.
			if (!ParseDatum(statementNode, ref messages, out var erstellungsdatum, "CreDtTm", "CreDt") &&
				!ParseDatum(headerNode, ref messages, out erstellungsdatum, "CreDtTm", "CreDt")) {
				return false;
			}

			var absenderreferenz = headerNode["MsgId"]?.InnerText;
			if (string.IsNullOrEmpty(absenderreferenz)) {
				messages.Add($"{nameof(ParseAuszug)}: Absenderreferenz nicht vorhanden");
				return false;
			}

			var transaktionsreferenz = statementNode["Id"]?.InnerText;
			if (string.IsNullOrEmpty(transaktionsreferenz)) {
				messages.Add($"{nameof(ParseAuszug)}: Transaktionsreferenz nicht vorhanden");
				return false;
			}

			// Example: with only two ITBD balances on day 2 and day 5, the first sets both sides
			// to the same object. The second is later, so it replaces only the end, giving begin
			// day 2 and end day 5.
			Camt53Saldo beginnSaldo = null, endeSaldo = null;
			var saldoNodes = statementNode.ChildNodes.OfType<XmlNode>().Where(i => i.Name == "Bal");
			foreach (var saldoNode in saldoNodes) {
				if (ParseBalance(saldoNode, ref messages, out var saldo)) {
					// Among OPBD and PRCD balances the earliest date becomes the opening balance,
					// and among CLBD the latest becomes the closing balance. Other codes are
					// ignored.
					if (saldo.Typ == Camt53BalanceCode.OPBD || saldo.Typ == Camt53BalanceCode.PRCD) {
						if (beginnSaldo == null || beginnSaldo.Datum > saldo.Datum) {
							beginnSaldo = saldo;
						}
					} else if (saldo.Typ == Camt53BalanceCode.CLBD) {
						if (endeSaldo == null || endeSaldo.Datum < saldo.Datum) {
							endeSaldo = saldo;
						}
					} else if (saldo.Typ == Camt53BalanceCode.ITBD) {
						// ITBD fills both sides only while both are empty. Otherwise it only moves
						// an existing side, so it never supplies a missing closing balance on its
						// own.
						if (beginnSaldo == null && endeSaldo == null) {
							beginnSaldo = endeSaldo = saldo;
						} else {
							if (beginnSaldo != null && beginnSaldo.Datum > saldo.Datum) {
								beginnSaldo = saldo;
							}
							if (endeSaldo != null && endeSaldo.Datum < saldo.Datum) {
								endeSaldo = saldo;
							}
						}
					}
				}
			}
			// This is a reference comparison. It rejects a statement whose only usable balance is
			// a single ITBD, because both sides would then be that one object.
			if (beginnSaldo == null || endeSaldo == null || beginnSaldo == endeSaldo) {
				messages.Add($"{nameof(ParseAuszug)}: Beginn- und Ende-Saldo nicht vorhanden");
				return false;
			}

			auszug = new Camt53Auszug(objKonto, absenderreferenz, transaktionsreferenz, erstellungsdatum, beginnSaldo, endeSaldo);

			// LglSeqNb is preferred and ElctrncSeqNb is the fallback. With neither the number is
			// 0, and non-numeric text rejects the statement.
			var nummer = statementNode["LglSeqNb"]?.InnerText;
			if (string.IsNullOrEmpty(nummer)) {
				nummer = statementNode["ElctrncSeqNb"]?.InnerText;
			}

			var intNummer = 0;
			if (!string.IsNullOrEmpty(nummer) && !int.TryParse(nummer, out intNummer)) {
				messages.Add($"{nameof(ParseAuszug)}: Nummer \"{nummer}\" ungültig");
				return false;
			}

			auszug.Nummer = intNummer;
			// Read from the shared header, so every statement in one file gets the same page
			// number.
			var pgNb = headerNode["MsgPgntn"]?["PgNb"]?.InnerText;

			var intPgNb = 0;
			if (!string.IsNullOrEmpty(pgNb) && !int.TryParse(pgNb, out intPgNb)) {
				messages.Add($"{nameof(ParseAuszug)}: Seitennummer \"{pgNb}\" ungültig");
				return false;
			}

			auszug.Seitennummer = intPgNb;

			// Entries that fail ParseUmsatz are dropped, but the statement itself is still
			// returned.
			var umsatzNodes = statementNode.ChildNodes.OfType<XmlNode>().Where(i => i.Name == "Ntry");
			foreach (var umsatzNode in umsatzNodes) {
				if (ParseUmsatz(umsatzNode, ref messages, out var umsatz)) {
					auszug.Umsaetze.Add(umsatz);
				}
			}

			return true;
		}

		/// <summary>
		/// By default it reads Acct with its own Ownr and Svcr. For transaction parties, callers
		/// pass DbtrAcct or CdtrAcct plus the party node for the name and the agent node for BIC
		/// and bank name.
		/// </summary>
		private static bool ParseKonto(XmlNode parentAcctNode, ref List<string> messages, out Camt53Konto konto,
									   string acctNodeName = "Acct", XmlNode parentOwnrNmNode = null, XmlNode parentFinInstnIdNode = null) {
			var acctNode = parentAcctNode[acctNodeName];
			if (acctNode == null) {
				messages.Add($"{nameof(ParseKonto)}: Element \"{acctNodeName}\" nicht vorhanden");
				konto = null;
				return false;
			}

			// An IBAN is preferred. Otherwise Othr/Id or OthrId/Id is used, with the matching Issr
			// as OtherName, and having neither fails.
			var iban = acctNode["Id"]?["IBAN"]?.InnerText;
			if (!string.IsNullOrEmpty(iban)) {
				konto = new Camt53Konto(iban);
			} else {
				var otherId = acctNode["Id"]?["Othr"]?["Id"]?.InnerText;
				if (string.IsNullOrEmpty(otherId)) {
					otherId = acctNode["Id"]?["OthrId"]?["Id"]?.InnerText;
				}
				if (string.IsNullOrEmpty(otherId)) {
					messages.Add($"{nameof(ParseKonto)}: IBAN oder Konto-Id nicht vorhanden");
					konto = null;
					return false;
				}

				var otherName = acctNode["Id"]?["Othr"]?["Issr"]?.InnerText;
				if (string.IsNullOrEmpty(otherName)) {
					otherName = acctNode["Id"]?["OthrId"]?["Issr"]?.InnerText;
				}

				konto = new Camt53Konto(otherId, otherName);
			}

			// Currency, owner, BIC and bank name are optional and stay null when absent.
			konto.Waehrung = acctNode["Ccy"]?.InnerText;

			if (parentOwnrNmNode == null) {
				parentOwnrNmNode = acctNode["Ownr"];
			}
			konto.Kontoinhaber = parentOwnrNmNode?["Nm"]?.InnerText;

			if (parentFinInstnIdNode == null) {
				parentFinInstnIdNode = acctNode["Svcr"];
			}
			konto.BIC = parentFinInstnIdNode?["FinInstnId"]?["BIC"]?.InnerText;
			konto.Bankname = parentFinInstnIdNode?["FinInstnId"]?["Nm"]?.InnerText;

			return true;
		}

		private static bool ParseBalance(XmlNode balNode, ref List<string> messages, out Camt53Saldo saldo) {
			saldo = null;

			if (!ParseBetrag(balNode, ref messages, out var betrag)) {
				return false;
			}
			if (!ParseSollHaben(balNode, ref messages, out var sollHaben)) {
				return false;
			}
			// Reads DtTm or Dt directly below Bal. Because InnerText joins nested text, a Dt
			// wrapper with a single inner date yields that inner value.
			if (!ParseDatum(balNode, ref messages, out var datum, "DtTm", "Dt")) {
				return false;
			}

			var saldoTyp = balNode["Tp"]?["CdOrPrtry"]?["Cd"]?.InnerText;
			if (string.IsNullOrEmpty(saldoTyp)) {
				messages.Add($"{nameof(ParseBalance)}: Saldo-Typ nicht vorhanden");
				return false;
			}
			// The code must name a Camt53BalanceCode member. This overload of Enum.TryParse is
			// case-sensitive and also accepts numeric text.
			if (!Enum.TryParse(saldoTyp, out Camt53BalanceCode typ)) {
				messages.Add($"{nameof(ParseBalance)}: Saldo-Typ \"{saldoTyp}\" ungültig");
				return false;
			}

			saldo = new Camt53Saldo(typ, betrag, sollHaben, datum);
			return true;
		}

		/// <summary>
		/// Amount, indicator and ValDt are required. The booking date is optional, and if it is
		/// absent or unparsable Buchungsdatum keeps its default value.
		/// </summary>
		private static bool ParseUmsatz(XmlNode ntryNode, ref List<string> messages, out Camt53Umsatz umsatz) {
			umsatz = null;

			if (!ParseBetrag(ntryNode, ref messages, out var betrag)) {
				return false;
			}
			if (!ParseSollHaben(ntryNode, ref messages, out var sollHaben)) {
				return false;
			}

			var valDtNode = ntryNode["ValDt"];
			if (valDtNode == null) {
				messages.Add($"{nameof(ParseUmsatz)}: Valuta-Datum nicht vorhanden");
				return false;
			}
			if (!ParseDatum(valDtNode, ref messages, out var datum, "DtTm", "Dt")) {
				return false;
			}

			umsatz = new Camt53Umsatz(betrag, sollHaben, datum);

			var bookgDtNode = ntryNode["BookgDt"];
			if (bookgDtNode != null) {
				if (ParseDatum(bookgDtNode, ref messages, out datum, "DtTm", "Dt")) {
					umsatz.Buchungsdatum = datum;
				}
			}

			umsatz.Referenz = ntryNode["NtryRef"]?.InnerText;
			umsatz.Bankreferenz = ntryNode["AcctSvcrRef"]?.InnerText;
			umsatz.Kurztext = ntryNode["AddtlNtryInf"]?.InnerText;

			// Every TxDtls under every NtryDtls is flattened into one Details list. An entry with
			// no usable details is still returned.
			var entryDetailsNodes = ntryNode.ChildNodes.OfType<XmlNode>().Where(i => i.Name == "NtryDtls");
			foreach (var entryDetailsNode in entryDetailsNodes) {
				var txDetailsNodes = entryDetailsNode.ChildNodes.OfType<XmlNode>().Where(i => i.Name == "TxDtls");
				foreach (var txDetailsNode in txDetailsNodes) {
					if (ParseUmsatzDetails(txDetailsNode, ref messages, out var details)) {
						umsatz.Details.Add(details);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Always creates an object, but returns true only if at least one field or sub-object was
		/// found. Failed optional parts still add messages.
		/// </summary>
		private static bool ParseUmsatzDetails(XmlNode txDtlsNode, ref List<string> messages, out Camt53UmsatzDetails details) {
			details = new Camt53UmsatzDetails();

			details.Verwendungszweck = txDtlsNode["RmtInf"]?["Ustrd"]?.InnerText;
			details.Bankreferenz = txDtlsNode["Refs"]?["AcctSvcrRef"]?.InnerText;
			details.Kundenreferenz = txDtlsNode["Refs"]?["InstrId"]?.InnerText;
			details.EndToEndReferenz = txDtlsNode["Refs"]?["EndToEndId"]?.InnerText;
			details.Mandatsreferenz = txDtlsNode["Refs"]?["MndtId"]?.InnerText;
			
			details.Geschaeftsvorfallcode = txDtlsNode["BkTxCd"]?["Prtry"]?["Cd"]?.InnerText;

			var node = txDtlsNode["AmtDtls"]?["TxAmt"];
			if (node != null) {
				if (ParseBetrag(node, ref messages, out var betrag)) {
					details.BetragTransaktion = betrag;
				}
			}

			node = txDtlsNode["Chrgs"];
			if (node != null) {
				// ParseSollHaben runs only when ParseBetrag succeeded, and the fee is kept only if
				// both succeed.
				if (ParseBetrag(node, ref messages, out var betrag) && ParseSollHaben(node, ref messages, out var sollHaben)) {
					details.BetragGebuehr = betrag;
					details.BetragGebuehrSollHaben = sollHaben;
				}
			}

			// The same RltdPties node is tried twice, once for the debtor side and once for the
			// creditor side. A missing side adds a message but does not stop the other.
			node = txDtlsNode["RltdPties"];
			if (node != null) {
				if (ParseKonto(node, ref messages, out var konto, "DbtrAcct", node["Dbtr"], txDtlsNode["RltdAgts"]?["DbtrAgt"])) {
					details.Auftraggeber = konto;
					details.AuftraggeberAbweichend = txDtlsNode["RltdPties"]?["UltmtDbtr"]?.InnerText;
				}
			}
			if (node != null) {
				if (ParseKonto(node, ref messages, out var konto, "CdtrAcct", node["Cdtr"], txDtlsNode["RltdAgts"]?["CdtrAgt"])) {
					details.Zahlungsempfaenger = konto;
					details.ZahlungsempfaengerAbweichend = txDtlsNode["RltdPties"]?["UltmtCdtr"]?.InnerText;
				}
			}

			return !string.IsNullOrEmpty(details.Verwendungszweck) ||
				   !string.IsNullOrEmpty(details.Bankreferenz) || !string.IsNullOrEmpty(details.Kundenreferenz) ||
				   !string.IsNullOrEmpty(details.EndToEndReferenz) || !string.IsNullOrEmpty(details.Mandatsreferenz) ||
				   !string.IsNullOrEmpty(details.Geschaeftsvorfallcode) ||
				   details.BetragTransaktion != null || details.BetragGebuehr != null ||
				   details.Zahlungsempfaenger != null || details.Auftraggeber != null;
		}

		/// <summary>
		/// Uses NumberStyles.Currency with invariant culture, so "1,234.56" becomes 1234.56 and a
		/// leading minus sign is allowed.
		/// </summary>
		private static bool ParseBetrag(XmlNode parentAmtNode, ref List<string> messages, out Camt53Betrag betrag) {
			betrag = null;

			var amtNode = parentAmtNode["Amt"]?.InnerText;
			if (string.IsNullOrEmpty(amtNode)) {
				messages.Add($"{nameof(ParseBetrag)}: Betrag nicht vorhanden");
				return false;
			}
			if (!decimal.TryParse(amtNode, NumberStyles.Currency, NumberFormatInfo.InvariantInfo, out var value)) {
				messages.Add($"{nameof(ParseBetrag)}: Betrag \"{amtNode}\" ungültig");
				return false;
			}

			// GetAttribute returns an empty string, not null, when Amt has no Ccy attribute.
			betrag = new Camt53Betrag(value) {
				Waehrung = parentAmtNode["Amt"]?.GetAttribute("Ccy")
			};
			return true;
		}

		/// <summary>
		/// If the indicator is missing, the out value is CRDT and the method returns false. Callers
		/// ignore the value whenever false is returned.
		/// </summary>
		private static bool ParseSollHaben(XmlNode parentCdtDbtIndNode, ref List<string> messages, out Camt53CreditDebitIndicator sollHaben) {
			var cdtDbtIndNode = parentCdtDbtIndNode["CdtDbtInd"]?.InnerText;
			if (string.IsNullOrEmpty(cdtDbtIndNode)) {
				messages.Add($"{nameof(ParseSollHaben)}: Soll-Haben Kennzeichen nicht vorhanden");
				sollHaben = Camt53CreditDebitIndicator.CRDT;
				return false;
			}
			if (!Enum.TryParse(cdtDbtIndNode, out sollHaben)) {
				messages.Add($"{nameof(ParseSollHaben)}: Soll-Haben Kennzeichen \"{cdtDbtIndNode}\" ungültig");
				return false;
			}

			return true;
		}

		/// <summary>
		/// DtTm is preferred and Dt is the fallback. Which one was found selects the exact format
		/// tried if the general parse fails.
		/// </summary>
		private static bool ParseDatum(XmlNode parentDtNode, ref List<string> messages, out DateTime datum, string dtTmNodeName = "DtTm", string dtNodeName = "Dt") {
			var dtNode = parentDtNode[dtTmNodeName]?.InnerText;
			var isDate = false;
			if (string.IsNullOrEmpty(dtNode)) {
				dtNode = parentDtNode[dtNodeName]?.InnerText;
				isDate = true;
			}

			if (string.IsNullOrEmpty(dtNode)) {
				messages.Add($"{nameof(ParseDatum)}: Datum nicht vorhanden");
				datum = DateTime.MinValue;
				return false;
			}

			// The general parse uses the current culture. For text that carries an offset, the
			// result is converted to local time.
			if (!DateTime.TryParse(dtNode, out datum)) {
				if (!DateTime.TryParseExact(dtNode, isDate ? "yyyy-MM-dd" : "yyyy-MM-ddTHH:mm:ss", null, System.Globalization.DateTimeStyles.None, out datum)) {
					messages.Add($"{nameof(ParseDatum)}: Datum \"{dtNode}\" ist ungültig");
					return false;
				}
			}

			return true;
		}

	}
}
