using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace Vallalia.Common
{
    /// <summary>
    /// Allgemeine Routinen zur Zeichenkettenverarbeitung.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// Interpretiert eine Zeichenkette so, als wäre sie Text aus einem RTF-Text
        /// und fügt Zeilenumbrüche wieder zusammen.
        /// </summary>
        /// <param name="text">Text, bei dem Zeilenumbrüche durch ein einzelnes Leerzeichen zu ersetzen sind.</param>
        /// <returns>Von Zeilenumbrüchen bereinigter Text.</returns>
        /// <remarks>
        /// <para>
        /// Diese Funktion dient zum Zusammenfügen von Textfragmenten aus mehreren Zeilen,
        /// die aus einem RTF-Text zurückgeliefert werden.
        /// </para>
        /// <para>
        /// Ein Bindestrich (ggf. mit folgendem Leerzeichen) vor einem Zeilenumbruch wird entfernt,
        /// ansonsten wird der Zeilenumbruch durch ein Leerzeichen ersetzt, sofern davor keines steht.
        /// </para>
        /// </remarks>
        public static string RemoveLineBreaks(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            List<char> result = new List<char>();
            // The StringBuilder round-trip only yields a char array of the input; the loop runs
            // backwards so that a hyphen before a break can be dropped by skipping indices, and
            // the result is reversed at the end.
            char[] chars = (new System.Text.StringBuilder(text)).ToString().ToCharArray();
            // Example: "Auf-\r\ngabe" becomes "Aufgabe", and "zwei\r\nZeilen" becomes "zwei
            // Zeilen"; a pair like "\r\n" or "\n\r" counts as one break.
            for (int i = chars.Length - 1; i >= 0; --i)
            {
                if ('\r' == chars[i] || '\n' == chars[i])
                {
                    // LineBreaks überspringen.
                    if (i > 0 && ('\r' == chars[i - 1] || '\n' == chars[i - 1])) --i;
                    // Bindestrich löschen, Leerzeichen ersetzen.
                    if (i > 0)
                    {
                        // A hyphen directly before the break is consumed together with the break,
                        // so the two word halves are joined without a space.
                        if (chars[i - 1] == '-')
                        {
                            i--;
                        }
                        else if (i > 1 && chars[i - 1] == ' ' && chars[i - 2] == '-')
                        {
                            // Skips both the space and the hyphen of "- " before the break.
                            i -= 2;
                        }
                        else if (chars[i - 1] != ' ')
                        {
                            // A space is only added when none precedes the break, so "a \r\nb"
                            // yields "a b" rather than two spaces. A break at index 0 adds
                            // nothing.
                            result.Add(' ');
                        }
                    }
                }
                else
                {
                    result.Add(chars[i]);
                }
            }
            // Zeichenfolge umdrehen und zurückliefern.
            result.Reverse();
            return new string(result.ToArray());
        }

        /// <summary>
        /// Fügt der angegebenen Zeichenfolge ein Leerzeichen am Ende an.
        /// </summary>
        /// <param name="text">Zeichenfolge, an die das Leerzeichen angehängt werden soll.</param>
        /// <returns>Zeichenfolge mit nachgestelltem Leerzeichen.</returns>
        /// <remarks>
        /// Leere Zeichenfolgen oder <c>null</c> werden unverändert zurückgeliefert.
        /// </remarks>
        public static string AppendSpace(string text)
        {
            return AppendText(text, " ");
        }

        /// <summary>
        /// Stellt der angegebenen Zeichenfolge ein Leerzeichen voran.
        /// </summary>
        /// <param name="text">Zeichenfolge, der das Leerzeichen vorangestellt werden soll.</param>
        /// <returns>Zeichenfolge mit vorangestelltem Leerzeichen.</returns>
        /// <remarks>
        /// Leere Zeichenfolgen oder <c>null</c> werden unverändert zurückgeliefert.
        /// </remarks>
        public static string PrependSpace(string text)
        {
            return PrependText(text, " ");
        }

        /// <summary>
        /// Fügt der angegebenen Zeichenfolge ein Trennzeichen am Ende an.
        /// </summary>
        /// <param name="text">Zeichenfolge, an den das Trennzeichen <paramref name="append"/> angehängt werden soll.</param>
        /// <param name="append">Anzufügendes Trennzeichen.</param>
        /// <returns>Zeichenfolge mit nachgestelltem Trennzeichen.</returns>
        /// <remarks>
        /// Leere Zeichenfolgen oder <c>null</c> werden unverändert zurückgeliefert.
        /// </remarks>
        public static string AppendText(this string text, string append)
        {
            if (!string.IsNullOrEmpty(text))
            {
                // A null append adds nothing, since string concatenation treats null as empty.
                return text + append;
            }
            return text;
        }

        /// <summary>
        /// Stellt der angegebenen Zeichenfolge ein Trennzeichen voran.
        /// </summary>
        /// <param name="text">Zeichenfolge, der <paramref name="prepend"/> präfigiert werden soll.</param>
        /// <param name="prepend">Vorangestelltes Trennzeichen.</param>
        /// <returns>Zeichenfolge mit vorangestelltem Trennzeichen.</returns>
        /// <remarks>
        /// Leere Zeichenfolgen oder <c>null</c> werden unverändert zurückgeliefert.
        /// </remarks>
        public static string PrependText(this string text, string prepend)
        {
            // Unlike AppendText, an empty separator also returns text unchanged.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(prepend))
            {
                return text;
            }
            return prepend + text;
        }

        /// <summary>
        /// Überprüft, ob die als Zeichenkette angegebene Nummer nur Ziffern enthält.
        /// </summary>
        /// <param name="text">Zeichenkette, die überprüft werden soll.</param>
        /// <returns>Enthält die Zeichenkette nur Ziffern, so wird <c>true</c> zurückgeliefert,
        /// sonst <c>false</c>.</returns>
        /// <remarks>
        /// Die Funktion liefert <c>true</c> bei einer leeren Zeichenkette.
        /// </remarks>
        public static bool OnlyNumbers(string text)
        {
            string filtered;
            return OnlyNumbers(text, out filtered);
        }

        /// <summary>
        /// Überprüft, ob die als Zeichenkette angegebene Nummer nur Ziffern enthält.
        /// </summary>
        /// <param name="text">Zeichenkette, die überprüft werden soll.</param>
        /// <param name="filtered">
        /// Parameter, an dem der von den angegebenen <paramref name="ignoreChars"/> bereinigte Text am Ende übergeben wird.
        /// Der Parameter ist nur gültig, wenn die Funktion <c>true</c> als Wert zurückgibt.
        /// </param>
        /// <param name="ignoreChars">Zeichen, die ignoriert werden sollen.</param>
        /// <returns>Enthält die Zeichenkette nur Ziffern, so wird <c>true</c> zurückgeliefert,
        /// sonst <c>false</c>.</returns>
        /// <remarks>
        /// Die Funktion liefert <c>true</c> bei einer leeren Zeichenkette.
        /// </remarks>
        public static bool OnlyNumbers(string text, out string filtered, params char[] ignoreChars)
        {
            if (ignoreChars != null)
            {
                filtered = text;
                foreach (char c in ignoreChars)
                {
                    // Each ignored character is removed everywhere in the text before the digit
                    // check. A null text makes Replace throw here when ignore characters are
                    // given.
                    filtered = filtered.Replace(c.ToString(), string.Empty);
                }
            }
            else
            {
                filtered = text;
            }
            // Only ASCII digits 0 to 9 are accepted; other Unicode digits fail.
            foreach (char c in filtered)
            {
                if (c < '0' || c > '9')
                {
                    // filtered is reset to null on failure so that a partial result is never used.
                    filtered = null;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// (Ver-)schlüsselt ein Byte-Array.
        /// </summary>
        /// <param name="bArr">Array, das verschlüsselt werden soll.</param>
        /// <returns>Immer <c>true</c>.</returns>
        /// <remarks>
        /// Es wird der <c>VallaliaMenueWrapper</c> verwendet.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("VallaliaMenueWrapper.Encode(byte[]) verwenden.", true)]
        public static bool Kodiere(byte[] bArr)
        {
            if (bArr == null)
            {
                throw new ArgumentNullException("bArr");
            }

            // The wrapper is disposed right after use, also when Encode throws.
            using (Interop.VallaliaMenueWrapper menue = new Interop.VallaliaMenueWrapper())
            {
                menue.Encode(bArr);
            }
            return true;
        }

        /// <summary>
        /// Entschlüsselt ein Byte-Array.
        /// </summary>
        /// <param name="encoded">Das verschlüsselte Array.</param>
        /// <returns>Immer <c>true</c>.</returns>
        /// <remarks>
        /// Es wird der <c>VallaliaMenueWrapper</c> verwendet.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("VallaliaMenueWrapper.Decode(byte[]) verwenden.", true)]
        public static bool Dekodiere(byte[] encoded)
        {
            if (encoded == null)
            {
                throw new ArgumentNullException("encoded");
            }

            using (Interop.VallaliaMenueWrapper menue = new Interop.VallaliaMenueWrapper())
            {
                menue.Decode(encoded);
            }
            return true;
        }

        /// <summary>
        /// (Ver-)schlüsselt die angegebene Zeichenfolge als hexadezimale Darstellung.
        /// </summary>
        /// <param name="s">Die zu (ver-)schlüsselnde Zeichenfolge.</param>
        /// <returns>Die (ver-)schlüsselte Zeichenfolge.</returns>
        /// <remarks>
        /// Es wird der <c>VallaliaMenueWrapper</c> und die Unicode-Codierung verwendet.
        /// </remarks>
        public static string EncodeHex(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }

            // Encode works on the array in place, so barr holds the cipher bytes afterwards.
            byte[] barr = Encoding.Unicode.GetBytes(s);
            using (Interop.VallaliaMenueWrapper menue = new Interop.VallaliaMenueWrapper())
            {
                menue.Encode(barr);
            }
            // Byte-Array als hexadezimalen String codieren.
            StringBuilder encoded = new StringBuilder(s.Length);
            int n = 0;
            foreach (byte b in barr)
            {
                // Each cipher byte is XORed with its index modulo 256 before it is written as two
                // hex digits, so the output is always twice the byte count; DecodeHex must undo
                // this XOR with the same index before decoding.
                encoded.AppendFormat("{0:X2}", (byte)(b ^ (n++ % 256)));
            }
            return encoded.ToString();
        }

        /// <summary>
        /// Entschlüsselt die angegebene Zeichenfolge aus einer hexadezimalen Darstellung.
        /// </summary>
        /// <param name="encoded">Die zu entschlüsselnde Zeichenfolge.</param>
        /// <returns>Die entschlüsselte Zeichenfolge.</returns>
        /// <exception cref="System.ArgumentException">Wird geworfen,
        /// wenn die verschlüsselte Zeichenfolge eine ungültige Länge hat.</exception>
        /// <exception cref="System.FormatException">Wird geworfen,
        /// wenn die verschlüsselte Zeichenfolge keine hexadezimale Darstellung enthält.</exception>
        /// <remarks>
        /// Es wird der <c>VallaliaMenueWrapper</c> und die Unicode-Codierung verwendet.
        /// </remarks>
        public static string DecodeHex(string encoded)
        {
            if (string.IsNullOrEmpty(encoded))
            {
                return encoded;
            }
            // Hexadezimale Zeichenfolge zu einem byte-Array dekodieren.
            if (0 != encoded.Length % 2)
            {
                // Every byte occupies exactly two hex characters, so an odd length can never be
                // decoded.
                throw new ArgumentException("Die verschlüsselte Zeichenfolge hat eine ungültige Länge.");
            }
            byte[] barr = new byte[encoded.Length / 2];
            for (int i = 0; i < barr.GetLength(0); i++)
            {
                // Reverses the index XOR applied in EncodeHex; an odd length was already rejected,
                // and non-hex pairs make Convert.ToByte throw FormatException.
                barr[i] = (byte)(Convert.ToByte(encoded.Substring(i * 2, 2), 16) ^ (i % 256));
            }
            // Byte-array entschlüsseln.
            try
            {
                using (Interop.VallaliaMenueWrapper menue = new Interop.VallaliaMenueWrapper())
                {
                    // Decode works on barr in place, so it must come after the XOR step and before
                    // the Unicode decoding.
                    menue.Decode(barr);
                }
                // Unicode-Byte-Array als Zeichenkette decodieren.
                return Encoding.Unicode.GetString(barr);
            }
            catch (System.IO.FileNotFoundException ex)
            {
                // Rethrowing with "throw ex" resets the stack trace of the exception.
                throw ex; // weiterleiten
            }
        }

        /// <summary>
        /// Wandelt die angegebene, möglicherweise unsichere Zeichenfolge in eine hexadezimale Darstelung um.
        /// </summary>
        /// <param name="value">Die zu konvertierende Zeichenfolge.</param>
        /// <returns>Die hexadezimale Darstelung der angegebenen Zeichenfolge.</returns>
        /// <remarks>
        /// Es wird Unicode-Codierung verwendet.
        /// </remarks>
        public static string ToHex(string value)
        {
            return ToHex(value, Encoding.Unicode);
        }

        /// <summary>
        /// Wandelt die angegebene, möglicherweise unsichere Zeichenfolge in eine hexadezimale Darstelung um.
        /// </summary>
        /// <param name="value">Die zu konvertierende Zeichenfolge.</param>
        /// <param name="encoding">Die bei der Umwandlung einer Zeichenfolge verwendete Zeichenkodierung.</param>
        /// <returns>Die hexadezimale Darstelung der angegebenen Zeichenfolge.</returns>
        public static string ToHex(string value, Encoding encoding)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // Empty or null input returns early, before the encoding is checked, so a null
            // encoding only throws for non-empty text.
            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }
            // Capacity matches one byte per char; Unicode needs two bytes, so the buffer grows as
            // needed.
            StringBuilder encoded = new StringBuilder(value.Length * 2);
            foreach (byte b in encoding.GetBytes(value))
            {
                encoded.AppendFormat("{0:X2}", b);
            }
            return encoded.ToString();
        }

        /// <summary>
        /// Überprüft den angegebenen Text, ob er RTF-Tags enthält.
        /// </summary>
        /// <param name="text">Zu prüfender Text.</param>
        /// <returns><c>true</c>, wenn in <paramref name="text"/> RTF-Tags enthalten sind.</returns>
        [Obsolete("Vallalia.Text.Rtf.ContainsRtfTags verwenden.", true)]
        public static bool ContainsRtfTags(string text)
        {
            return Text.Rtf.ContainsRtfTags(text);
        }

        /// <summary>
        /// Ersetzt alle Vorkommen einer Zeichenfolge in Text.
        /// </summary>
        /// <param name="text">Zeichenfolge, in der gesucht wird.</param>
        /// <param name="searchFor">Zu suchende Zeichenfolge.</param>
        /// <param name="replaceWith">Zeichenfolge, mit der die gefundenen ersetzt werden.</param>
        /// <returns>Zeichenfolge, mit ersetzten <paramref name="searchFor">gesuchten</paramref> Zeichen.</returns>
        /// <remarks>Bei der Suche wird die Groß-/Kleinschreibung nicht beachtet.</remarks>
        public static string Replace(string text, string searchFor, string replaceWith)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(searchFor))
            {
                return text;
            }
            // Erste Suche.
            int pos = 0;
            // The search ignores case with invariant culture rules, while the replaced length is
            // searchFor.Length, taken from the search string and not from the matched text.
            int pos2 = text.IndexOf(searchFor, pos, StringComparison.InvariantCultureIgnoreCase);
            if (pos2 == -1)
            {
                return text;
            }
            // Ersetzen
            StringBuilder strBld = new StringBuilder(text.Length);
            strBld.Append(text.Substring(0, pos2));
            strBld.Append(replaceWith);
            // Weitersuchen
            pos = pos2 + searchFor.Length;
            while (true)
            {
                pos2 = text.IndexOf(searchFor, pos, StringComparison.InvariantCultureIgnoreCase);
                if (pos2 == -1)
                {
                    strBld.Append(text.Substring(pos));
                    break;
                }
                strBld.Append(text.Substring(pos, pos2 - pos));
                strBld.Append(replaceWith);
                pos = pos2 + searchFor.Length;
            }
            return strBld.ToString();
        }

        /// <summary>
        /// Liefert einen Text zurück, der einen angegebenen Singular oder Plural enthält.
        /// Die Auswahl  erfolgt anhand der angegebenen Anzahl.
        /// </summary>
        /// <param name="text">Trägertext mit Platzhaltern {0} und {1}.
        /// <para>Die Platzhalter werden durch den ggf. angegebenen Textbaustein
        /// <paramref name="none"/> oder <paramref name="one"/> und den entsprechenden Singular oder Plural ersetzt.</para>
        /// </param>
        /// <param name="count">Anzahl.</param>
        /// <param name="none">Textbaustein für die Anzahl 0.</param>
        /// <param name="one">Textbaustein für die Anzahl 1.</param>
        /// <param name="singular">Wort im Singular.</param>
        /// <param name="plural">Wort im Plural.</param>
        /// <returns>Text, in den der angegebene Singular oder Plural eingesetzt wurde.</returns>
        public static string SingularPlural(string text, int count, string none, string one, string singular, string plural)
        {
            // A count of 1 and of 0 both pick the singular; only counts above 1 pick the plural.
            // Example: "{0} {1}" with count 3 gives "3 Dateien".
            return string.Format(text, CountToText(count, none, one), (count > 1 ? plural : singular));
        }

        /// <summary>
        /// Liefert einen Text zurück, der einen angegebenen Singular oder Plural enthält.
        /// Die Auswahl  erfolgt anhand der angegebenen Anzahl.
        /// </summary>
        /// <param name="text">Trägertext mit Platzhaltern {0} bis {2}.
        /// <para>Die Platzhalter werden durch den ggf. angegebenen Textbaustein
        /// <paramref name="none"/> oder <paramref name="one"/> und den entsprechenden Singular oder Plural ersetzt.</para>
        /// </param>
        /// <param name="count">Anzahl.</param>
        /// <param name="none">Textbaustein für die Anzahl 0.</param>
        /// <param name="one">Textbaustein für die Anzahl 1.</param>
        /// <param name="singular1">1. Wort im Singular.</param>
        /// <param name="plural1">1. Wort im Plural.</param>
        /// <param name="singular2">2. Wort im Singular.</param>
        /// <param name="plural2">2. Wort im Plural.</param>
        /// <returns>Text, in den der angegebene Singular oder Plural eingesetzt wurde.</returns>
        public static string SingularPlural(string text, int count, string none, string one, string singular1, string plural1, string singular2, string plural2)
        {
            return string.Format(text, CountToText(count, none, one), (count > 1 ? plural1 : singular1), (count > 1 ? plural2 : singular2));
        }

        /// <summary>
        /// Teilt eine Nachricht auf mehrere Zeilen auf.
        /// </summary>
        /// <param name="message">Die zu teilende Nachricht.</param>
        /// <param name="lineLength">Maximale Länge einer Zeile.</param>
        /// <returns>Die gebrochenen Zeilen.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">Wird geworfen, wenn die maximale Länge einer Zeile kleiner als 1 ist.</exception>
        public static string[] WrapText(string message, int lineLength)
        {
            // A message that already fits is returned as a single line even if it contains line
            // breaks; null or empty returns an array with that one value.
            if (string.IsNullOrEmpty(message) || message.Length <= lineLength)
            {
                return new string[] { message };
            }
            // This check only runs for messages longer than lineLength, so a short message with
            // lineLength below 1 does not throw.
            if (lineLength < 1)
            {
                throw new ArgumentOutOfRangeException("lineLength", lineLength, "Die minimale Länge einer Zeile beträgt 1 Zeichen.");
            }
            // Existing line breaks are kept as forced breaks and each line is wrapped separately.
            string[] longRows = message.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            List<string> wrapped = new List<string>(longRows.Length);
            foreach (string longrow in longRows)
            {
                AddRow(wrapped, longrow, lineLength);
            }
            return wrapped.ToArray();
        }

        /// <summary>
        /// Entfernt ein WHERE oder AND am Ende eines SQL-Ausdrucks, wenn es vorhanden ist.
        /// </summary>
        /// <param name="sql">SQL-Ausdruck, der ggf. 'kürzer' gemacht werden soll.</param>
        /// <returns>Der SQL-Ausdruck mit abgeschnittenem (vorhandenem) WHERE oder AND am Ende.
        /// <para>Der SQL-Ausdruck wird unverändert zurückgeliefert, wenn er kein
        /// 'WHERE ' oder 'AND ' am Ende hat.</para>
        /// </returns>
        public static string CutWhereAnd(string sql)
        {
            if (string.IsNullOrEmpty(sql))
            {
                return sql;
            }
            if (sql.EndsWith("WHERE ", StringComparison.OrdinalIgnoreCase))
            {
                // Only an uppercase or lowercase "WHERE " including its trailing space is removed;
                // "WHERE" without the space stays.
                return sql.Substring(0, sql.Length - 6);
            }
            // Tested after WHERE, so the tail "WHERE " is never misread as ending in "AND ".
            if (sql.EndsWith("AND ", StringComparison.OrdinalIgnoreCase))
            {
                return sql.Substring(0, sql.Length - 4);
            }
            return sql;
        }

        /// <summary>
        /// Errechnet den MD5-Hash einer angegebenen Zeichenfolge.
        /// </summary>
        /// <param name="text">Die zu 'hashende' Zeichenfolge.</param>
        /// <returns>Der generierte MD5-Hash.</returns>
        public static string GetMD5Hash(string text)
        {
            return GetMD5Hash(text, Encoding.UTF8);
        }

        /// <summary>
        /// Errechnet den MD5-Hash einer angegebenen Zeichenfolge.
        /// </summary>
        /// <param name="text">Die zu 'hashende' Zeichenfolge.</param>
        /// <param name="encoding">Die Zeichenkodierung für die Erstellung des Hashs.
        /// Wird diese nicht angegeben, so wird <c>UTF-8</c> verwendet.</param>
        /// <returns>Der generierte MD5-Hash.</returns>
        public static string GetMD5Hash(string text, Encoding encoding = null)
        {
            // Null or empty input is returned unchanged, not hashed.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            byte[] hash;
            using (MD5 md5 = MD5.Create())
            {
                hash = md5.ComputeHash((encoding ?? Encoding.UTF8).GetBytes(text));
            }
            // BitConverter writes pairs like "0A-1B"; removing the dashes gives 32 uppercase hex
            // characters.
            return BitConverter.ToString(hash).Replace("-", "");
        }

        /// <summary>
        /// Verkürzt einen Text einigermaßen stochastisch, bis er die Prüfung überstanden hat.
        /// </summary>
        /// <param name="text">Der zu prüfende und ggf. zu kürzende Text.</param>
        /// <param name="maxIterations">Maximale Anzahl von Prüfschritten.</param>
        /// <param name="verlustFaktor">Verlustfaktor, ab dem die Suche als ausreichend gilt.</param>
        /// <param name="isTooLong">Prüfschritt, der überprüft, ob der Text zu lang ist.</param>
        /// <returns>Wahr, wenn der Text verkürzt wurde (erfolgreich oder nicht).</returns>
        /// <remarks>
        /// Der Algorithmus ist darauf ausgerichtet, auch bei Wegfall der Prüfung einer überlangen
        /// Zeichenfolge noch einen alternativen "stochastisch" gefundenen akzeptablen Text zur
        /// Verfügung zu stellen.
        /// </remarks>
        /// <exception cref="ArgumentNullException">Bei einem fehlenden Prüfschritt.</exception>
        /// <exception cref="ArgumentException">Wenn eine leere Zeichenfolge als zu lang gilt.</exception>
        public static bool StochasticShorten(ref string text, int maxIterations, double verlustFaktor, RefPredicate<string> isTooLong)
        {
            if (isTooLong == null)
            {
                throw new ArgumentNullException("isTooLong");
            }
            // The check may change text through ref, so the length bounds below are taken from the
            // text as it stands after this call.
            if (!isTooLong(ref text))
            {
                return false;
            }
            string empty = string.Empty;
            // The empty string must pass the check; otherwise the search could not terminate with
            // an acceptable result.
            if (string.IsNullOrEmpty(text) || isTooLong(ref empty))
            {
                throw new ArgumentException("Eine leere Zeichenfolge muss kurz genung sein.", "isTooLong");
            }
            // Anfangs- und Endpositionen einer akzeptierten und einer nicht akzeptierten Zeichenfolge.
            int iAkzept = 0;
            int iNichtAkzept = text.Length - 1;
            Random r = new Random();
            string shouldBe = string.Empty; // Das, was rauskommen soll.
            int iterationen = 0;
            long testbytes = 0;
            double lostBytes = 0;
            while (true)
            {
                ++iterationen;
                // Probes a random prefix length strictly between the longest accepted and the
                // shortest rejected length, so the interval shrinks on every step.
                int i = r.Next(iAkzept + 1, iNichtAkzept + 1);
                string test = text.Substring(0, i);
                testbytes += i;
                if (isTooLong(ref test))
                {
                    // Even a single character is too long, so no prefix is usable and the result
                    // stays empty.
                    if (i == 1) { break; }
                    iNichtAkzept = i - 1;
                }
                else
                {
                    iAkzept = i;
                    shouldBe = test;
                }
                // No untested length remains above the accepted one, so the longest acceptable
                // prefix is known and no bytes are lost.
                if (iAkzept >= iNichtAkzept) { lostBytes = 0; break; } // gefunden.

                // Bei hohem Speicherplatzverbrauch zwangsweise die GC aufrufen.
                if (testbytes > (10 * 1024 * 1024))
                {
                    test = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    testbytes = 0;
                }

                if (iAkzept > 0)
                {
                    // Share of the text still uncertain relative to the accepted length. Example:
                    // accepted 100, rejected bound 110 gives (110-100)/100 = 0.1.
                    lostBytes = ((1.0 * iNichtAkzept) - iAkzept) / iAkzept;
                }
                else
                {
                    lostBytes = 100; // unendlich
                }
                // Stopping by iteration count or loss factor is only allowed after at least one
                // prefix was accepted, so shouldBe is never returned empty while a shorter prefix
                // could still be found.
                if (iAkzept > 0)
                {
                    // A maxIterations of zero or less means no iteration limit.
                    if (0 < maxIterations && maxIterations <= iterationen) { break; }
                    if (verlustFaktor > 0)
                    {
                        // A verlustFaktor of zero or less disables this stop, so the search runs
                        // until the bounds meet or the limit is reached.
                        if (lostBytes < verlustFaktor) { break; } // gefunden.
                    }
                }
            }
            text = shouldBe; // zurückliefern.
            return true;
        }

        /// <summary>
        /// Prüft, ob zwei Zeichenfolgen nach Wahl gleich oder gleichwertig sind.
        /// </summary>
        /// <param name="a">Zeichenfolge.</param>
        /// <param name="b">Zeichenfolge.</param>
        /// <param name="comparison">Verfahren zur Prüfung der Gleichheit.</param>
        /// <param name="nullEqualsEmpty">Gibt an, ob <c>null</c> einem leeren String gleichwertig ist.</param>
        /// <returns><c>true</c>, wenn die Zeichenfolgen gleich oder gleichwertig sind.</returns>
        public static bool Equals(string a, string b, StringComparison comparison, bool nullEqualsEmpty)
        {
            // Covers identical references and both null before the more costly comparison.
            if (a == b) { return true; }
            if (nullEqualsEmpty
            && string.IsNullOrEmpty(a) && string.IsNullOrEmpty(b))
            {
                return true;
            }
            return string.Equals(a, b, comparison);
        }

        /// <summary>
        /// Verkettet die Elemente vom Typ <see cref="System.Int32"/> einer Aufzählung unter Verwendung des angegebenen Trennzeichens.
        /// </summary>
        /// <param name="items">Eine Aufzählung, die die zu verkettetenden Zeichenfolgen enthält.</param>
        /// <param name="separator">Das Trennzeichen, das die einzelnen <paramref name="items"/> des Ergebnis-String trennt.</param>
        /// <returns>Eine Zeichenfolge mit den verketteten Elementen von <paramref name="items"/>, die von <paramref name="separator"/> voneinander getrennt sind.</returns>
        /// <remarks>
        /// <para>
        /// Die Funktion tut im Wesentlichen das Gleiche wie <see cref="System.String.Join(System.String,System.String[])"/> in der BCL.
        /// Abweichungen davon sind:
        /// <list type="bullet">
        /// <item>Statt <c>string[]</c> nimmt sie <c>IEnumerable&lt;int&gt;</c> als Parameter.</item>
        /// <item>Auf <c>null</c> überprüft sie nur <paramref name="items"/>, nicht <paramref name="separator"/>.</item>
        /// <item>Bei leerer/ungültiger Funktionsparameterung liefert sie <c>string.Empty</c> statt <c>null</c>.</item>
        /// </list>
        /// </para>
        /// </remarks>
        public static string Join(IEnumerable<int> items, string separator)
        {
            if (items == null) { return string.Empty; }
            ICollection cTest = items as ICollection;
            StringBuilder sb;
            if (cTest == null)
            {
                sb = new StringBuilder();
            }
            else
            {
                // An empty collection returns early, because the capacity formula below would give
                // -1 and throw.
                if (cTest.Count == 0) { return string.Empty; }
                // Größenschätzung: 2^31 hat 10 stellen mit Vorzeichen -> 11
                sb = new StringBuilder((cTest.Count * 11) - 1);
            }
            foreach (int item in items)
            {
                sb.Append(item);
                sb.Append(separator);
            }
            // The loop appends a separator after every item, so the trailing one is cut off here;
            // an empty enumeration that is not an ICollection leaves sb empty and returns
            // string.Empty.
            return sb.Length == 0 ? string.Empty : sb.ToString(0, sb.Length - (separator == null ? 0 : separator.Length));
        }

        /// <summary>
        /// Liefert einen <c>SecureString</c> für die angegebene Zeichenkette.
        /// </summary>
        /// <param name="value">Wert, der als Grundlage für <c>SecureString</c> dienen soll.</param>
        /// <returns>Ein <c>SecureString</c> für die angegebene Zeichenkette.</returns>
        public static SecureString ToSecureString(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                // Null and empty both yield null rather than an empty SecureString, so callers
                // must handle null.
                return null;
            }
            SecureString result = new SecureString();
            foreach (char c in value)
            {
                result.AppendChar(c);
            }
            // Read-only so that receivers cannot change the password.
            result.MakeReadOnly();
            return result;
        }

        /// <summary>
        /// Liefert einen nicht-sicheren String für den angegebenen <c>SecureString</c>.
        /// </summary>
        /// <param name="password">Der zu konvertierende <see cref="SecureString"/>.</param>
        /// <returns>Die als <c>string</c> decodierte Version des sicheren Passworts.</returns>
        public static string SecureStringToString(this SecureString password)
        {
            if (password == null)
            {
                return null;
            }
            IntPtr ptr = System.Runtime.InteropServices.Marshal.SecureStringToBSTR(password);
            try
            {
                // The BSTR is freed and zeroed in finally even if the conversion throws.
                return System.Runtime.InteropServices.Marshal.PtrToStringAuto(ptr);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ZeroFreeBSTR(ptr);
            }
        }

        #region Helperfunktionen

        //
        // Trennen einer Zeile.
        //
        private static void AddRow(List<string> wrapped, string longrow, int lineLength)
        {
            // Splitting on single spaces yields empty parts for repeated spaces; they add to the
            // length like normal words.
            string[] parts = longrow.Split(new char[] { ' ' });
            string shortrow = string.Empty;
            int length = 0;
            foreach (string part in parts)
            {
                int partLength = part.Length;
                // The first word of a line is always taken even if it is longer than lineLength,
                // so a single long word is never split.
                if (0 == length)
                {
                    shortrow = part;
                    length = partLength;
                }
                else if (length + 1 + part.Length <= lineLength)
                {
                    shortrow += (" " + part);
                    length += (1 + partLength);
                }
                else
                {
                    wrapped.Add(shortrow); // alte Zeile zufügen
                    shortrow = part; // neue Zeile starten.
                    length = partLength;
                }
            }
            // Letzte noch nicht gewrappte Zeile zufügen.
            if (length > 0)
            {
                wrapped.Add(shortrow);
            }
        }

        private static string CountToText(int count, string none, string one)
        {
            // A negative count is rejected before formatting, so callers must pass a count of zero
            // or more.
            if (count < 0) { throw new ArgumentException("Anzahl kann nicht negativ sein."); }
            switch (count)
            {
                case 0: return none;
                case 1: return one;
                default: return count.ToString();
            }
        }
        #endregion
        /// <summary>
        /// Ersetzt Leerzeichen und andere unsichtbare Zeichen einer Zeichenkette durch sichtbare Zeichen.
        /// </summary>
        /// <param name="text">Text, der umzukodieren ist.</param>
        /// <returns>Umkodierter Text.</returns>
        public static string ReplaceWhiteSpace(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            StringBuilder result = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                switch (c)
                {
                    case '\t':
                        result.Append('→');
                        continue;
                    case ' ':
                        result.Append('·');
                        continue;
                }
                // Control characters other than tab, including line breaks, all become the same
                // marker, so the result cannot be mapped back.
                if (char.IsControl(c))
                {
                    result.Append('◊');
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Kürzt einen Text auf eine angegebene Länge.
        /// </summary>
        /// <param name="text">Die abzuschneidende Zeichenkette.</param>
        /// <param name="maxLength">Die maximale Länge.</param>
        /// <returns>Die abgeschnittene Zeichenkette.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Wird geworfen, wenn die <paramref name="maxLength"/> kleiner als 1 ist.</exception>
        public static string CutToLength(this string text, int maxLength)
        {
            if (maxLength < 1)
                throw new ArgumentOutOfRangeException("maxLength", maxLength, "Die maximale Länge einer Zeichenfolge muss mindestens 1 sein.");
            return
                text == null ? null :
                text.Length < maxLength ? text :
                text.Substring(0, maxLength);
        }

        /// <summary>
        /// Entfernt Zeilenumbrüche aus Text.
        /// </summary>
        /// <param name="text">Text, der Zeilenumbrüche enthalten kann.</param>
        /// <param name="trim">Gibt an, ob die Zeichenfolge getrimmt wird.</param>
        /// <returns><paramref name="text"/> ohne Zeilenumbrüche.</returns>
        public static string RemoveLineBreaks(this string text, bool trim = false)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            // "\r\n" is replaced first so a Windows break becomes one space and not two.
            string result = text.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
            return trim ? result.Trim() : result;
        }

        /// <summary>
        /// Prüft, ob zwei Zeichenketten gleich sind.
        /// </summary>
        /// <param name="a">Zeichenkette.</param>
        /// <param name="b">Zeichenkette.</param>
        /// <returns><c>true</c>, wenn die Zeichenketten gleich sind.</returns>
        /// <remarks>
        /// <c>null</c> und "" gelten als gleich.
        /// </remarks>
        public static bool Like(this string a, string b)
        {
            if (a == b) { return true; }
            // Null and empty count as equal; otherwise the comparison is ordinal and
            // case-sensitive.
            if (string.IsNullOrEmpty(a) && string.IsNullOrEmpty(b)) { return true; }
            return false;
        }
    }
}
