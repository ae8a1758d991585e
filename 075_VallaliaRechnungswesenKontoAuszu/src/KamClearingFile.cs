/*
 * Reads bank statement text made of tagged fields (:20:, :25:, :28C:, :60F:/:60M:, :61:, :86:,
 * :62F:/:62M:) into a caller-supplied list of KamClearingKonto objects, and can split a
 * multi-account file into one file per bank code and account. The Read overloads load all lines
 * from a file or stream and pass them to ParseContent, which walks them in order while holding the
 * current account, statement and pending transaction in locals. A transaction is completed by its
 * :86: text, by the next :61: line or by a closing balance, and a statement is closed at its
 * closing balance or when a new :25: line arrives while it is still open. Statement number and
 * page from :28C: live in instance properties and are stamped on what is created afterwards.
 * Problems are traced and collected in _errors, which Read hands back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.OsTools.Io;
using DrariRia;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data {
	/// <summary>
	/// Each instance holds the state of one parse: the file name used in messages, the target
	/// account list, the current statement number and page, and the collected messages; only the
	/// static methods create instances.
	/// </summary>
	[Serializable]
	public sealed class KamClearingFile {
		#region Varaibles

		/// <summary>
		/// Splits a :61: line into six-digit value date, optional four-digit booking day, mark RC,
		/// C, RD or D, optional one-letter currency, comma-decimal amount, literal N plus a
		/// three-character code, optional reference, optional // and bank reference, and an
		/// optional tail starting with the literal text "(&lt;CR&gt;&lt;LF&gt;)"; the match is not
		/// anchored. Example "2301050105C100,00NTRFNONREF//123": valuta 230105, buchung 0105, sh C,
		/// curcode empty because "1" is no letter, betrag 100,00, code TRF, custref NONREF, bankref
		/// 123.
		/// </summary>
		private static readonly Regex Line61Regex = new Regex(
			@"(?<valuta>\d{6})(?<buchung>\d{4}|)(?<sh>RC|C|RD|D)(?<curcode>[a-z]|)(?<betrag>\d*,\d*)N(?<switftcode>[a-z0-9]{3})(?<custref>[a-z0-9]+|)(?://|)(?<bankref>[a-z0-9-\.]+|)(?<ursprung>\(<CR><LF>\).*|)",
			RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

		/// <summary>
		/// Singleline lets the dot match line breaks, so text spanning several physical lines is
		/// captured whole; three leading digits are always taken as the code, e.g. "166Gutschrift"
		/// gives code 166 and text "Gutschrift", while text without them gives an empty code.
		/// </summary>
		private static readonly Regex Line86Regex = new Regex(
			@"^(?<vorfallcode>\d{3}|)(?<lines>.+)",
			RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

		/// <summary>
		/// Bank code of exactly eight digits, a slash, then up to 23 digits; an empty account part
		/// still matches and is then rejected by long.TryParse in ParseBlzKonto.
		/// </summary>
		private static readonly Regex Line25Regex = new Regex(
			@"^(?<blz>\d{8})/(?<kto>\d{0,23})");

		/// <summary>
		/// Fallback account form BIC/IBAN immediately followed by EUR; the BIC is 8 or 11
		/// characters and, lacking IgnoreCase, lowercase input does not match.
		/// </summary>
		private static readonly Regex Line25BicIbanRegex = new Regex(
			@"^(?<bic>[A-Z0-9]{4}[A-Z]{2}[A-Z0-9]{2}([A-Z0-9]{3})?)/(?<iban>[A-Z]{2}[0-9]{2}[A-Z0-9]{1,30})EUR");

		/// <summary>
		/// "12/3" gives num 12 and page 3; "12" leaves page empty.
		/// </summary>
		private static readonly Regex Line28CRegex = new Regex(
			@"^(?<num>\d+)(?:/(?<page>\d+)|)");

		/// <summary>
		/// Balance lines, e.g. "C230131EUR1234,56" gives creditdebit C, date 230131, cur EUR,
		/// amount 1234,56; the currency may be missing.
		/// </summary>
		private static readonly Regex Line6XRegex = new Regex(
			@"^(?<creditdebit>C|D)(?<date>\d{6})(?<cur>[a-z]{3}|)(?<amount>\d*,\d*)",
			RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

		/// <summary>
		/// Used only by Split; account numbers need 2 to 25 digits, and BIC/IBAN account lines do
		/// not match, so Split leaves files with only those untouched.
		/// </summary>
		private static readonly Regex DateiKontoZeilenRegex = new Regex(
			@":25:(?<blz>\d{8})/(?<kto>\d{2,25})", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

		/// <summary>
		/// Code page 1252 is used for every read and write in this class.
		/// </summary>
		public static readonly Encoding CharEncoding = Encoding.GetEncoding(1252);

		/// <summary>
		/// Created on the first message, so Read returns null errors when nothing was reported;
		/// entries keep only level and message text, while line number and content go only to
		/// Trace.
		/// </summary>
		private List<KeyValuePair<TraceLevel, string>> _errors;

		/// <summary>
		/// Within this class only Split compares lines against these tags, by prefix and ignoring
		/// case.
		/// </summary>
		internal const string BeginSaldoToken = ":60F:";
		internal const string BeginZwischenSaldoToken = ":60M:";
		internal const string EndSaldoToken = ":62F:";
		internal const string EndZwischenSaldoToken = ":62M:";
		internal const string KontoToken = ":25:";
		internal const string UmsatzToken = ":61:";
		internal const string TextToken = ":86:";
		internal const string AuftragReferenzToken = ":20:";
		internal const string AuszugsNummerToken = ":28C:";

		#endregion

		#region Methods

		/// <summary>
		/// Returns without action if the file is missing or has no :25: account line; otherwise it
		/// backs the file up and reads lines from the path Backup returns. Lines are buffered in
		/// blocks, each starting at a :20: line; when the next :20: arrives or input ends, the
		/// buffered block is appended to the output file of the last valid :25: account seen in it.
		/// Blocks without a valid account line, including lines before the first :20:, are cleared
		/// without being written.
		/// </summary>
		[PublicAPI]
		public static void Split(string fileName, string backupFolder, Dictionary<KamBlzKto, List<string>> result) {
			if (!File.Exists(fileName)) {
				return;
			}
			if (DateiKontoZeilenRegex.Matches(File.ReadAllText(fileName, CharEncoding)).Count == 0) {
				return;
			}
			var folder = Path.GetDirectoryName(fileName) ?? "";
			fileName = fileName.Backup(backupFolder, 1000);

			var lines = File.ReadAllLines(fileName, CharEncoding);
			var sb = new StringBuilder();
			var inKonto = false;
			var kto = string.Empty;
			var blz = string.Empty;
			// One output file per account within this call, so several blocks of the same account
			// go into one file, while result collects file names across calls.
			var myFiles = new Dictionary<KamBlzKto, string>();
			Action<string, string> saveInKontoFile = (b, k) => {
				var blzKto = new KamBlzKto(b, k);
				if (!myFiles.TryGetValue(blzKto, out var myFile)) {
					// Name is bank code, account, current time to the second and .sta, made unique
					// through UniqueFilename within the source file's folder.
					myFile = Path.Combine(folder, $"{b}_{k}_{DateTime.Now:yyyyMMddHHmmss}.sta").UniqueFilename(9999);
					myFiles[blzKto] = myFile;
					if (!result.TryGetValue(blzKto, out var fileList)) {
						result[blzKto] = new List<string> { myFile };
					}
					else {
						fileList.Add(myFile);
					}
				}
				// Writes the buffer captured by the lambda, so it must run before sb is cleared
				// for the next block.
				File.AppendAllText(myFile, sb.ToString(), CharEncoding);
			};

			foreach (var item in lines) {
				// A new reference line ends the previous block: it is flushed to its account if
				// one was found, then the buffer restarts with this line.
				if (item.StartsWith(AuftragReferenzToken, StringComparison.InvariantCultureIgnoreCase)) {
					if (inKonto) {
						saveInKontoFile(blz, kto);
						inKonto = false;
					}
					sb.Clear();
					sb.AppendLine(item);
				}
				else if (item.StartsWith(KontoToken, StringComparison.InvariantCultureIgnoreCase)) {
					var kontoCheck = DateiKontoZeilenRegex.Match(item);
					// Only a :25: line with both bank code and account sets the block's account;
					// any other :25: line is kept as text without changing it.
					if (kontoCheck.Success && !string.IsNullOrEmpty(kontoCheck.Groups["blz"].Value) &&
					    !string.IsNullOrEmpty(kontoCheck.Groups["kto"].Value)) {
						inKonto = true;
						blz = kontoCheck.Groups["blz"].Value;
						kto = kontoCheck.Groups["kto"].Value;
					}
					sb.AppendLine(item);
				}
				else {
					sb.AppendLine(item);
				}
			}
			// The last block has no following :20: line, so it is flushed here.
			if (inKonto) {
				saveInKontoFile(blz, kto);
			}
		}

		/// <summary>
		/// No date range (MinValue means unbounded), zero amounts kept as normal, messages
		/// discarded.
		/// </summary>
		public static bool Read(string fileName, List<KamClearingKonto> kamClearingKontos, bool singleKonto, bool addNewKonto = false) {
			return Read(fileName, kamClearingKontos, DateTime.MinValue, DateTime.MinValue, singleKonto, false, out _, addNewKonto);
		}

		public static bool Read(string fileName, List<KamClearingKonto> kamClearingKontos, bool singleKonto, 
			bool deleteBetrag0, out List<KeyValuePair<TraceLevel, string>> errors, bool addNewKonto = false) {
			return Read(fileName, kamClearingKontos,
			DateTime.MinValue, DateTime.MinValue, singleKonto, deleteBetrag0, out errors, addNewKonto);
		}

		/// <summary>
		/// Throws on a null or empty name and returns false with null errors for a missing file.
		/// Returns true only if at least one statement reached AuszugDone, including one rejected
		/// there as already present.
		/// </summary>
		public static bool Read(string fileName, List<KamClearingKonto> kamClearingKontos, DateTime zeitraumVon, 
			DateTime zeitraumBis, bool singleKonto, bool deleteBetrag0, out List<KeyValuePair<TraceLevel, string>> errors, bool addNewKonto = false) {
			var kamClearingFile = new KamClearingFile();
			if (string.IsNullOrEmpty(fileName)) {
				throw new ArgumentException(@"Keine Dateiname angegeben.");
			}
			if (!File.Exists(fileName)) {
				errors = null;
				return false;
			}

			kamClearingFile.FileName = fileName;
			kamClearingFile.KamClearingKontos = kamClearingKontos;
			var result = kamClearingFile.ParseContent(File.ReadAllLines(fileName, CharEncoding), zeitraumVon, zeitraumBis, singleKonto, addNewKonto, deleteBetrag0);
			errors = kamClearingFile._errors;
			return result;
		}

        /// <summary>
        /// dateiname appears only in messages, and new accounts are never added here. Disposing the
        /// StreamReader also closes the given stream.
        /// </summary>
        public static bool Read(Stream stream, string dateiname, List<KamClearingKonto> kamClearingKontos, 
			DateTime zeitraumVon, DateTime zeitraumBis, bool singleKonto, 
			bool deleteBetrag0, out List<KeyValuePair<TraceLevel, string>> errors) {
			if (stream == null) {
				throw new ArgumentNullException(nameof(stream));
			}
			if (!stream.CanRead) {
				throw new ArgumentException(@"Aus dem Stream kann nicht gelesen werden!", nameof(stream));
			}
			if (stream.Length == 0) {
				throw new ArgumentException(@"Der angegebene Stream ist leer.", nameof(stream));
			}
			var kamClearingFile = new KamClearingFile {
				FileName = dateiname, KamClearingKontos = kamClearingKontos
			};

			var lines = new List<string>();
			using (var streamReader = new StreamReader(stream, CharEncoding)) {
				while (true) {
					var line = streamReader.ReadLine();
					if (line == null) {
						break;
					}
					lines.Add(line);
				}
			}

			var result = kamClearingFile.ParseContent(lines.ToArray(), zeitraumVon, zeitraumBis, singleKonto, false, deleteBetrag0);
			errors = kamClearingFile._errors;
			return result;
		}

		/// <summary>
		/// Accepts a drive letter as "d", "d:" or "d:\" and normalises it to "d:\"; a
		/// three-character value whose third character is not a backslash, or a second character
		/// other than a colon, gives null. Values longer than three characters pass through
		/// unchanged. loadMandant is called only after this check.
		/// </summary>
		public static string GetStaDirectory(string laufwerk, Func<Mandant> loadMandant) {
			if (!string.IsNullOrEmpty(laufwerk) && 'a' <= laufwerk.ToLower()[0] && laufwerk.ToLower()[0] <= 'z' && (
					laufwerk.Length == 1 || laufwerk.Length == 2 || laufwerk.Length == 3
				)) {
				if (laufwerk.Length == 1) {
					laufwerk += @":";
				}

				if (laufwerk[1] == ':') {
					if (laufwerk.Length == 2) {
						laufwerk += @"\";
					}

					if (laufwerk[2] != '\\') {
						laufwerk = null;
					}
				}
				else {
					laufwerk = null;
				}
			}

			if (string.IsNullOrEmpty(laufwerk)) {
				return null;
			}

            var mandant = loadMandant();

            string path;
			// Drive roots get a "daten" folder before the client number padded to eight digits,
			// e.g. number 42 gives "d:\daten\00000042"; other locations hold the client folder
			// directly.
			if (laufwerk.Length == 3 && !laufwerk.StartsWith(new string(Path.DirectorySeparatorChar, 2),
				    StringComparison.InvariantCultureIgnoreCase)) {
				path = Path.Combine(laufwerk, @"daten", mandant.Nummer.ToString().PadLeft(8, '0'));
			}
			else {
				path = Path.Combine(laufwerk, mandant.Nummer.ToString().PadLeft(8, '0'));
			}

			// Null if the client folder is missing; a "rew" subfolder is preferred when it exists.
			if (!Directory.Exists(path)) {
				return null;
			}

			if (Directory.Exists(Path.Combine(path, @"rew"))) {
				path = Path.Combine(path, @"rew");
			}

			return path;
		}

        /// <summary>
        /// Used only in trace messages.
        /// </summary>
        private string FileName { get; set; }
		/// <summary>
		/// Caller's list: accounts are looked up and may be added here, and duplicate statements
		/// are detected against what it already holds.
		/// </summary>
		private List<KamClearingKonto> KamClearingKontos { get; set; }

		private bool ParseContent(string[] lines, DateTime zeitraumVon, DateTime zeitraumBis, bool singleKonto, bool addNewKonto, bool deleteBetrag0) {
			KamClearingKonto konto = null;
			KamClearingAuszug auszug = null;
			var kamClearingLines = new KamClearingLines(lines);
			KamClearingUmsatz umsatz = null;
			// When index is false, lines are skipped until the next :20: line; it is cleared after
			// a statement is closed and when the :25: account is unknown, so each reference block
			// yields at most one closed statement.
			var index = true;
			var auszugCount = 0;
			var inAuszug = false;
			foreach (var line in kamClearingLines) {
				if (line.LineTyp == KamClearingLineTyp.Transaktionsreferenz) {
					index = true;
				}
				if (!index) {
					continue;
				}
				// Trimmed for parsing and messages; ParseText receives the untrimmed content
				// instead.
				var content = line.LineContent?.Trim();
				switch (line.LineTyp) {
					case KamClearingLineTyp.EndSaldo:
					case KamClearingLineTyp.EndZwischenSaldo:
						// A transaction still waiting for its :86: text is added before the
						// statement is closed.
						if (umsatz != null) {
							UmsatzDone(auszug, ref umsatz);
						}
						if (auszug != null) {
							var endSaldo = ParseSaldo(line.LineNumber, content);
							// A statement whose closing date lies before the start of the range is
							// reported and discarded. DateTime.MinValue for either bound means no
							// limit on that side.
							if (zeitraumVon != DateTime.MinValue &&
							    endSaldo != null && endSaldo.Datum < zeitraumVon) {
								ParseError(
									"Endedatum des Kontoauszugs ist außerhalb des übergebenen Zeitraums.",
									line.LineNumber, content);
								auszug = null;
								inAuszug = false;
							}
							else {
								// A balance line that did not parse was reported; the statement
								// is closed without a closing balance.
								if (endSaldo != null) {
									auszug.SetEndeSaldo(endSaldo);
								}
								if (index) {
									AuszugDone(konto, ref auszug, line.LineNumber, content);
									index = false;
									auszugCount++;
								}
								// Keeps the latest closing balance seen for this account across
								// all its statements. This reads konto without a null check, so it
								// relies on a :25: line having set konto.
								if (endSaldo != null && (konto.EndSaldo == null || konto.EndSaldo.Datum < endSaldo.Datum)) {
									konto.EndSaldo = endSaldo;
								}

								inAuszug = false;
							}
						}
						break;
					case KamClearingLineTyp.Konto:
						// An unknown or unparsable account yields null, which also clears konto,
						// and the rest of the block is skipped; with singleKonto the warning is
						// left out.
						var newKonto = ParseBlzKonto(line.LineNumber, content, addNewKonto);
						if (newKonto == null) {
							if (!singleKonto) {
								ParseWarning("Bank und Konto unbekannt (kein Sachkonto bekannt)", line.LineNumber, content);
							}
							index = false;
						}
						else if (auszug != null && inAuszug) {
							// The open statement is closed under the previous account before konto
							// switches.
							ParseWarning("Kontowechsel vor korrektem Abschluss des ersten", line.LineNumber, content);

							if (index) {
								AuszugDone(konto, ref auszug, line.LineNumber, content);
								index = false;
								auszugCount++;
							}
						}
						konto = newKonto;
						break;
					case KamClearingLineTyp.Kontoauszugsnummer:
						if (konto == null) {
							ParseError("Kontoauszugsnummer ohne Konto.", line.LineNumber, content);
						}
						else if (ParseKontoAuszugNummerUndBlatt(line.LineNumber, content)) {
							if (auszug != null) {
								auszug.Auszug.KontoauszugsNummer = AuszugNummerSeite;
							}
						}
						break;
					case KamClearingLineTyp.AnfangSaldo:
					case KamClearingLineTyp.AnfangZwischenSaldo:
						if (konto == null) {
							ParseError("Beginsaldo ohne Konto.", line.LineNumber, content);
						}
						else {
							var beginSaldo = ParseSaldo(line.LineNumber, content);
							// A statement starting after the end of the range is reported and no
							// new statement is opened for it.
							if (zeitraumBis != DateTime.MinValue && beginSaldo != null && beginSaldo.Datum > zeitraumBis) {
								ParseError(
									"Anfangsdatum des Kontoauszugs ist außerhalb des übergebenen Zeitraums.",
									line.LineNumber, content);
							}
							else {
								// The statement is opened even when the balance did not parse; the
								// account keeps the earliest opening balance over all its
								// statements.
								auszug = new KamClearingAuszug(beginSaldo);
								auszug.Auszug.KontoauszugsNummer = AuszugNummerSeite;

								if (beginSaldo != null && (konto.BeginSaldo == null || konto.BeginSaldo.Datum > beginSaldo.Datum)) {
									konto.BeginSaldo = beginSaldo;
								}
							}
						}
						// Marks an open statement so that an account change before its closing
						// balance can be detected.
						inAuszug = true;
						break;
					case KamClearingLineTyp.Umsatzzeile:
						if (auszug == null) {
							ParseError("Umsatz ohne Auszug.", line.LineNumber, content);
						}
						else {
							// The previous transaction had no :86: line, so it is added as is.
							if (umsatz != null) {
								UmsatzDone(auszug, ref umsatz);
							}

							try {
								umsatz = ParseUmsatz(line.LineNumber, content, deleteBetrag0);
							}
							catch (Exception e) {
								ParseError("Ungültige Umsatzzeile (1)", line.LineNumber, content, e);
								umsatz = null;
							}
						}
						break;
					case KamClearingLineTyp.Textzeile:
						if (konto == null) {
							ParseError("Umsatz2 ohne Konto.", line.LineNumber, content);
						}
						else if (umsatz == null) {
							// Text without a pending transaction is warned about only when the
							// open statement already has a closing balance; otherwise it is
							// ignored silently.
							if (auszug?.HasEndeSaldo == true) {
								ParseWarning("Umsatz2 ohne Umsatz1.", line.LineNumber, content);
							}
						}
						else {
							try {
								// The transaction is added right after its text, so only the first
								// :86: line after a :61: line is used; when parsing the text
								// throws, the transaction is dropped.
								ParseText(umsatz, line.LineContent);
								UmsatzDone(auszug, ref umsatz);
							}
							catch (Exception e) {
								ParseError("Ungültige Umsatzzeile (2)", line.LineNumber, content, e);
							}
							umsatz = null;
						}
						break;
				}
			}
			// Counts statements passed to AuszugDone, whether added, merged or rejected as
			// duplicates.
			return auszugCount > 0;
		}

		/// <summary>
		/// Sets number, page and combined text: "12" gives 12, page 1, "12"; "12/3" gives 12, page
		/// 3, "12/3". A page too large for int gives page 0, text "12" and false; a bad number
		/// leaves all three properties as they were.
		/// </summary>
		private bool ParseKontoAuszugNummerUndBlatt(int lineNumber, string lineContent) {
			if (string.IsNullOrEmpty(lineContent)) {
				ParseError("Auszugnummer Zeile leer", lineNumber, lineContent);
				return false;
			}
			var match = Line28CRegex.Match(lineContent);
			if (!match.Success) {
				ParseError("Auszugnummer Zeile ungültig", lineNumber, lineContent);
				return false;
			}
			if (!int.TryParse(match.Groups["num"].Value, out var num)) {
				ParseError("Auszugnummer " + match.Groups["num"].Value + " ungültig", lineNumber, lineContent);
				return false;
			}
			AuszugNummer = num;

			if (string.IsNullOrEmpty(match.Groups["page"].Value)) {
				AuszugNummerSeite = AuszugNummer.ToString();
				AuszugSeite = 1;
				return true;
			}

			if (!int.TryParse(match.Groups["page"].Value, out var page)) {
				ParseError("Blattnummer " + match.Groups["page"].Value + " ungültig", lineNumber, lineContent);
				AuszugNummerSeite = AuszugNummer.ToString();
				AuszugSeite = 0;
				return false;
			}
			AuszugSeite = page;
			AuszugNummerSeite = $"{AuszugNummer}/{AuszugSeite}";
			return true;
		}

        /// <summary>
        /// These persist across statements within one parse: a statement or transaction without its
        /// own :28C: line inherits the last values, which are 0 and null before any.
        /// </summary>
        private int AuszugSeite { get; set; }
        private int AuszugNummer { get; set; }
		private string AuszugNummerSeite { get; set; }

        /// <summary>
        /// An exact duplicate already in the caller's list is reported and dropped. A statement
        /// equal except for its closing balance is merged: its closing balance is replaced only
        /// when this one has more transactions, and transactions not present ignoring line number
        /// are added. Otherwise the statement is appended to konto. The caller's reference is
        /// always cleared.
        /// </summary>
        private void AuszugDone(KamClearingKonto konto, ref KamClearingAuszug auszug, int lineNumber, string lineContent) {
			if (ExistsAuszug(konto, auszug)) {
				ParseError(
					$"Kontoauszug mit Nummer {auszug.KontoauszugsNummer} und {auszug.Umsaetze.Count} Umsätzen bereits vorhanden.",
					lineNumber, lineContent);
			}
			else {
				var samedAuszugWithoutEndeSaldo = FindEqualAuszugWithoutEndeSaldo(konto, auszug);
				if (samedAuszugWithoutEndeSaldo != null) {
					if (auszug.Umsaetze.Count > samedAuszugWithoutEndeSaldo.Umsaetze.Count) {
						samedAuszugWithoutEndeSaldo.Auszug.EndeSaldo = auszug.Auszug.EndeSaldo;
						samedAuszugWithoutEndeSaldo.Auszug.EndeSaldoDatum = auszug.Auszug.EndeSaldoDatum;
						samedAuszugWithoutEndeSaldo.Auszug.EndeSaldoSoll = auszug.Auszug.EndeSaldoSoll;
						samedAuszugWithoutEndeSaldo.Auszug.EndeWaehrung = auszug.Auszug.EndeWaehrung;
					}

					foreach (var umsatz in auszug.Umsaetze) {
						if (!ExistsUmsatzWithoutZeilenNummer(samedAuszugWithoutEndeSaldo, umsatz)) {
							samedAuszugWithoutEndeSaldo.AddUmsatz(umsatz);
						}
					}
				}
				else {
					konto.Auszuege.Add(auszug);
				}
			}
			auszug = null;
		}

		/// <summary>
		/// Skips a transaction equal to one already in the statement, and clears the caller's
		/// reference so it cannot be added twice.
		/// </summary>
		private static void UmsatzDone(KamClearingAuszug auszug, ref KamClearingUmsatz umsatz) {
			if (!ExistsUmsatz(auszug, umsatz)) {
				auszug.AddUmsatz(umsatz);
			}
			umsatz = null;
		}

		/// <summary>
		/// False when the account is not in the list yet.
		/// </summary>
		private bool ExistsAuszug(KamClearingKonto konto, KamClearingAuszug auszug) {
			return KamClearingKontos.FirstOrDefault(k => k.Equals(konto))?.Auszuege.Any(a => a.Equals(auszug)) ??
			       false;
		}

		private KamClearingAuszug FindEqualAuszugWithoutEndeSaldo(KamClearingKonto konto, KamClearingAuszug auszug) {
			return KamClearingKontos.FirstOrDefault(k => k.Equals(konto))?.Auszuege.FirstOrDefault(a => a.EqualsWithoutEndeSaldo(auszug));
		}

		private static bool ExistsUmsatz(KamClearingAuszug auszug, KamClearingUmsatz umsatz) {
			return auszug.Umsaetze.Any(u => u.Equals(umsatz));
		}

		private static bool ExistsUmsatzWithoutZeilenNummer(KamClearingAuszug auszug, KamClearingUmsatz umsatz) {
			return auszug.Umsaetze.Any(u => u.EqualsWithoutZeilenNummer(umsatz));
		}

		/// <summary>
		/// Line breaks are removed without a separator, so "ab\r\ncd" becomes "abcd".
		/// </summary>
		private static void ParseText(KamClearingUmsatz umsatz, string input) {
			if (umsatz == null) {
				return;
			}

			if (string.IsNullOrEmpty(input)) {
				return;
			}
			var match = Line86Regex.Match(input);
			if (!match.Success) {
				return;
			}
			umsatz.KamBuchung.Geschaeftsvorfallcode = match.Groups["vorfallcode"].Value;
			umsatz.Text = match.Groups["lines"].Value.Replace("\r", "").Replace("\n", "").Trim();
		}

		/// <summary>
		/// Returns null after reporting any parse failure; the transaction is stamped with the
		/// current statement number and page.
		/// </summary>
		private KamClearingUmsatz ParseUmsatz(int lineNumber, string input, bool deleteBetrag0) {
			if (string.IsNullOrEmpty(input)) {
				ParseError("Umsatz: Zeile leer", lineNumber, input);
				return null;
			}
			var match = Line61Regex.Match(input);
			if (!match.Success) {
				ParseError("Umsatz: Zeile ungültig", lineNumber, input);
				return null;
			}

			if (!DateTime.TryParseExact(match.Groups["valuta"].Value, "yyMMdd", null, System.Globalization.DateTimeStyles.None, out var valuta)) {
				ParseError("Umsatz: Fehlerhaftes Datum " + match.Groups["valuta"].Value, lineNumber, input);
				return null;
			}

			// The booking field has only month and day, so its year is the one among value year
			// minus one, same and plus one closest to the value date. Example: value date 30
			// December of year Y and booking 0102 give 2 January of Y-1, Y and Y+1; Y+1 is 3 days
			// away and wins. Without a booking field the value date is used.
			DateTime buchung;
			if (DateTime.TryParseExact(match.Groups["buchung"].Value, "MMdd", null,
				System.Globalization.DateTimeStyles.None, out var buchungDayMonth)) {
				if (valuta.Day != buchungDayMonth.Day || valuta.Month != buchungDayMonth.Month) {
					var buchungYear = new List<DateTime>() { new DateTime(valuta.Year - 1, buchungDayMonth.Month, buchungDayMonth.Day), 
						new DateTime(valuta.Year, buchungDayMonth.Month, buchungDayMonth.Day), new DateTime(valuta.Year + 1, buchungDayMonth.Month, buchungDayMonth.Day) }.OrderBy(d => Math.Abs((valuta - d).Days)).First().Year;
					buchung = new DateTime(buchungYear, buchungDayMonth.Month, buchungDayMonth.Day);
				}
				else {
					buchung = new DateTime(valuta.Year, buchungDayMonth.Month, buchungDayMonth.Day);
				}
			}
			else {
				buchung = valuta;
			}

			// The amount carries no sign; direction is in the sh group.
			if (!decimal.TryParse(match.Groups["betrag"].Value, System.Globalization.NumberStyles.Currency,
				SwiftFormatProvider.Default, out var betrag)) {
				ParseError("Umsatz: Fehlerhafter Betrag", lineNumber, input);
				return null;
			}

			var umsatz = new KamClearingUmsatz(input, AuszugNummer, AuszugSeite, lineNumber, valuta, buchung, match.Groups["sh"].Value, match.Groups["curcode"].Value, 
				betrag, match.Groups["switftcode"].Value, match.Groups["custref"].Value, match.Groups["bankref"].Value, match.Groups["ursprung"].Value);
			// Zero-amount transactions are still returned and added, but with their booking marked
			// deleted.
			if (deleteBetrag0 && betrag == 0M) {
				((BaseObject)umsatz.KamBuchung).Geloescht = true;
			}
			return umsatz;
		}

		/// <summary>
		/// Tries bank code and account first, then BIC/IBAN. Numbers are parsed as long, so leading
		/// zeros are lost: "0001234" is stored as "1234" in a new account. Without addNewKonto an
		/// unknown account returns null without a message.
		/// </summary>
		private KamClearingKonto ParseBlzKonto(int lineNumber, string input, bool addNewKonto) {
			if (string.IsNullOrEmpty(input)) {
				ParseError("Kontonummer / Bankleitzahl Zeile leer", lineNumber, input);
				return null;
			}
			var match = Line25Regex.Match(input);
			KamClearingKonto newKonto;
			if (match.Success) {
				if (!long.TryParse(match.Groups["blz"].Value, out var blz)) {
					ParseError("Bankleitzahl " + match.Groups["blz"].Value + " ungültig", lineNumber, input);
					return null;
				}
				if (!long.TryParse(match.Groups["kto"].Value, out var kto)) {
					ParseError("Kontonummer " + match.Groups["kto"].Value + " ungültig", lineNumber, input);
					return null;
				}
				newKonto = KamClearingKontos.FirstOrDefault(k => k.KamSachkonto.Bankverbindung != null && k.Bankleitzahl == blz && kto.IsKonto(k.Kontonummer));
				if (newKonto != null || !addNewKonto) return newKonto;

				newKonto = new KamClearingKonto(new KAMSachkonto { Bankverbindung = new Bankverbindung { Kontonummer = kto.ToString(),
					Bank = new Bank() { BLZ = Convert.ToInt32(blz) } } }, null, new Dictionary<KAMKontoauszug, IList<KAMBuchung>>());

			}
			else {
				match = Line25BicIbanRegex.Match(input);
				if (!match.Success) {
					ParseError("Kontonummer/BLZ oder BIC/IBAN Zeile ungültig", lineNumber, input);
					return null;
				}

				if (!IbanChecker.ISIBAN(match.Groups["iban"].Value)) {
					ParseError("IBAN ist ungültig", lineNumber, input);
					return null;
				}
				// The IBAN is compared as an exact string with the stored one.
				newKonto = KamClearingKontos.FirstOrDefault(k => k.KamSachkonto.Bankverbindung != null && k.KamSachkonto.Bankverbindung.IBAN == match.Groups["iban"].Value);
				if (newKonto != null || !addNewKonto) return newKonto;

				newKonto = new KamClearingKonto(new KAMSachkonto
				{
					Bankverbindung = new Bankverbindung
					{
						IBAN = match.Groups["iban"].Value,
						Bank = new Bank { BIC = match.Groups["bic"].Value }
					}
				}, null, new Dictionary<KAMKontoauszug, IList<KAMBuchung>>());
			}

			// Added so that later :25: lines of the same input find the account.
			KamClearingKontos.Add(newKonto);
			return newKonto;
		}

		/// <summary>
		/// Returns null after reporting an empty or invalid line, date or amount; only C counts as
		/// credit, and a missing currency defaults to "DRM".
		/// </summary>
		private KamClearingSaldo ParseSaldo(int lineNumber, string lineContent) {
			if (string.IsNullOrEmpty(lineContent)) {
				ParseError("Saldozeile leer", lineNumber, lineContent);
				return null;
			}
			var match = Line6XRegex.Match(lineContent);
			if (!match.Success) {
				ParseError("Saldozeile ungültig", lineNumber, lineContent);
				return null;
			}
			if (!DateTime.TryParseExact(match.Groups["date"].Value, "yyMMdd", null,
				System.Globalization.DateTimeStyles.None, out var date)) {
				ParseError("Saldozeile Datum " + match.Groups["date"].Value + " ungültig", lineNumber, lineContent);
				return null;
			}
			if (!decimal.TryParse(match.Groups["amount"].Value, System.Globalization.NumberStyles.Currency,
				SwiftFormatProvider.Default, out var amount)) {
				ParseError("Saldozeile Betrag " + match.Groups["amount"].Value + " ungültig", lineNumber, lineContent);
				return null;
			}

			var cur = string.IsNullOrEmpty(match.Groups["cur"].Value) ? "DRM" : match.Groups["cur"].Value;

			return new KamClearingSaldo(date, cur, match.Groups["creditdebit"].Value == "C", amount);
		}

		/// <summary>
		/// Trace receives message, line content, file name, line number and formatted exception;
		/// the list receives only the message at Error level.
		/// </summary>
		private void ParseError(string error, int lineNumber, string lineContent, Exception ex = null) {
			Trace.TraceError(ex != null
				? $"{error}: \"{lineContent}\" {FileName}:{lineNumber}\r\n{ex.Formatted()}"
				: $"{error}: \"{lineContent}\" {FileName}:{lineNumber}");
			if (_errors == null) {
				_errors = new List<KeyValuePair<TraceLevel, string>>();
			}
			_errors.Add(new KeyValuePair<TraceLevel, string>(TraceLevel.Error, error));
		}

		/// <summary>
		/// Same as ParseError, but traced and stored at Warning level.
		/// </summary>
		private void ParseWarning(string warning, int lineNumber, string lineContent, Exception ex = null) {
			Trace.TraceWarning(ex != null
				? $"{warning}: \"{lineContent}\" {FileName}:{lineNumber}\r\n{ex.Formatted()}"
				: $"{warning}: \"{lineContent}\" {FileName}:{lineNumber}");
			if (_errors == null) {
				_errors = new List<KeyValuePair<TraceLevel, string>>();
			}
			_errors.Add(new KeyValuePair<TraceLevel, string>(TraceLevel.Warning, warning));
		}
		#endregion
	}
}
