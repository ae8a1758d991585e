using KundeninfoDatentyp = Vallalia.KundeninfoDatentyp;
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace DrariRia
{
     /// <summary>
     /// Klasse für die Bedienung des Parsens von Kundeninfoformeln aus Def_Bew und Def_FNr, Kz_Bew und Kz_FNr
     /// </summary>
     public class KundeninfoFormelParser
     {
          /// <summary>
          /// The pattern matches a placeholder such as "{12}" for a value field or "{S7}" for a
          /// group sum. The named group "Id" captures the text between the braces, for example "12"
          /// or "S7".
          /// </summary>
          private readonly Regex regex;
          private const string groupMatch = "Id";
          private string formel;
          private string parsedFormel;
          private readonly IEnumerable<KundeninfoGruppe> mainGroups;
          private readonly Dictionary<long, KundeninfoWertPerson> valuesPerson;
          private readonly bool parseValues;
          /// <summary>
          /// S, die Id stellt bei Summenkopieren eine <see cref="KundeninfoGruppe"/> dar.
          /// </summary>
          public const char SumGroupIdIdentifier = 'S';

          /// <summary>
          /// enumerierbare Identifizierung der Id
          /// </summary>
          private enum IdHerkunft
          {
               /// <summary>
               /// es handelt sich um eine Id eines Wertefelds
               /// </summary>
               Wertefeld = 0,
               /// <summary>
               /// es handelt sich bei der Id um eine Gruppe für eine Summe
               /// </summary>
               GruppenSumme = 1
          }

          /// <summary>
          /// Erzeugt eine Instanz
          /// </summary>
          /// <param name="mainGroups"></param>
          /// <param name="valuesPerson"></param>
          /// <exception cref="ArgumentNullException"></exception>
          /// <exception cref="ArgumentException"></exception>
          public KundeninfoFormelParser(IEnumerable<KundeninfoGruppe> mainGroups, Dictionary<long, KundeninfoWertPerson> valuesPerson)
               : this(mainGroups)
          {
               // This constructor sets parseValues, so placeholders are replaced by numbers
               // instead of descriptions. A null dictionary is rejected here, and ReplaceWithValue
               // relies on that.
               this.valuesPerson = valuesPerson ?? throw new ArgumentNullException(nameof(valuesPerson));
               parseValues = true;
          }

          /// <summary>
          /// Erzeugt eine Instanz zum Parsen um die Kundeninfo-Formel anzuzeigen statt auszurechnen.
          /// </summary>
          /// <exception cref="ArgumentNullException"></exception>
          /// <exception cref="ArgumentException"></exception>
          public KundeninfoFormelParser(IEnumerable<KundeninfoGruppe> mainGroups)
          {
               this.mainGroups = mainGroups ?? throw new ArgumentNullException(nameof(mainGroups));
               // The built pattern is \{(?'Id'S?[0-9]+)\}. Only digits with an optional leading
               // 'S' qualify, so "{s7}" or "{ 7}" stay in the text unchanged.
               regex = new Regex(@"\{(?'" + groupMatch + "'" + SumGroupIdIdentifier + @"?[0-9]+)\}");
               formel = string.Empty;
          }
          /// <summary>
          /// Stellt die Formel dar
          /// </summary>
          public string Formel
          {
               get { return formel; }
               set
               {
                    formel = value;
                    // Setting the formula clears the cached result, so the next ParsedFormel read
                    // parses it again.
                    parsedFormel = null;
               }
          }
          /// <summary>
          /// Gibt die geparste Formel zurück
          /// </summary>
          public string ParsedFormel
          {
               get
               {
                    // The result is cached until Formel is set again. Changes to the groups or to
                    // valuesPerson after the first read are not seen.
                    if (parsedFormel == null)
                    {
                         if (string.IsNullOrEmpty(formel))
                              parsedFormel = string.Empty;
                         else
                              parsedFormel = regex.Replace(formel, new MatchEvaluator(FormelMatch));
                    }
                    return parsedFormel;
               }
          }

          /// <summary>
          /// callbackmethode für den Regex-Parser
          /// </summary>
          /// <param name="match">Match</param>
          /// <returns>Die ersetzte Zeichenfolge</returns>
          private string FormelMatch(Match match)
          {
               if (match.Success && match.Groups[groupMatch].Success)
               {
                    try
                    {
                         string idString = match.Groups[groupMatch].Value;
                         // The return value is ignored. If the number does not parse as long, id
                         // stays 0 and the lookup runs for id 0.
                         TryParseId(idString, out long id, out IdHerkunft idh);
                         if (parseValues)
                              return ReplaceWithValue(id, idh);
                         return ReplaceWithDescription(id, idh);
                    }
                    catch (Exception ex)
                    {
                         // Any exception becomes inline text framed by '!', so a single bad
                         // placeholder does not stop the whole replacement.
                         return "!" + ex.GetType().ToString() + Environment.NewLine + "!";
                    }
               }
               // This keeps an unmatched text fragment exactly as it was.
               return match.Value;
          }

          /// <summary>
          /// Parse eines idStrings in eine id und ein idh
          /// </summary>
          /// <param name="idString"></param>
          /// <param name="id"></param>
          /// <param name="idh"></param>
          /// <returns>true, falls die Id erfolgreich geparst wurde, ansonsten false</returns>
          private bool TryParseId(string idString, out long id, out IdHerkunft idh)
          {
               idh = IdHerkunft.Wertefeld;
               id = 0;
               if (string.IsNullOrEmpty(idString))
                    return false;
               // A leading 'S' marks a group sum, and the rest must parse as long. "S" alone or
               // "S99999999999999999999" gives false, but idh is still GruppenSumme.
               if (idString.StartsWith(SumGroupIdIdentifier.ToString()))
               {
                    idh = IdHerkunft.GruppenSumme;
                    if (long.TryParse(idString.Substring(1), out id))
                         return true;
               }
               else
               {
                    if (long.TryParse(idString, out id))
                         return true;
               }
               return false;
          }

          /// <summary>
          /// Hole den String, der zur Darstellung der Formel in den Verwendungsorten dient
          /// </summary>
          /// <param name="id">Id der Gruppe, Summe oder des Wertefelds</param>
          /// <param name="idh"></param>
          /// <returns>Beschreibung zur Darstellung in den Verwendungsorten</returns>
          private string ReplaceWithDescription(long id, IdHerkunft idh)
          {
               if (mainGroups != null)
               {
                    if (idh == IdHerkunft.GruppenSumme)
                    {
                         KundeninfoGruppe g = FindGroup(id);
                         // Every description ends with a line break, so each placeholder takes its
                         // own line in the displayed formula.
                         return (g != null ? g.Bezeichnung : "!Summenfeld unbekannt!") + Environment.NewLine;
                    }
                    else
                    {
                         KundeninfoWert v = FindValue(id);
                         if (v != null)
                         {
                              // A deleted field is reported as deleted even though its description
                              // could still be found.
                              if (v.Geloescht)
                                   return "!Wertefeld gelöscht!" + Environment.NewLine;
                         }
                         return (v != null ? v.Bezeichnung : "!Wertefeld unbekannt!") + Environment.NewLine;
                    }
               }
               return string.Empty + Environment.NewLine;
          }

          /// <summary>
          /// finde die gruppe
          /// </summary>
          /// <param name="id"></param>
          /// <returns></returns>
          private KundeninfoGruppe FindGroup(long id)
          {
               if (mainGroups == null) return null;
               foreach (KundeninfoGruppe m in mainGroups)
               {
                    KundeninfoGruppe toFind = m.FindGruppe(id);
                    if (toFind != null)
                         return toFind;
               }
               return null;
          }

          /// <summary>
          /// finde einen Wert
          /// </summary>
          /// <param name="id"></param>
          /// <returns></returns>
          private KundeninfoWert FindValue(long id)
          {
               if (mainGroups == null) return null;
               foreach (KundeninfoGruppe m in mainGroups)
               {
                    KundeninfoWert toFind = m.FindWert(id);
                    if (toFind != null)
                         return toFind;
               }
               return null;
          }

          /// <summary>
          /// Ersetze das abgefragte Feld bei Kundeninfo- und Risikoklassifizierungsfelder
          /// </summary>
          /// <param name="id"></param>
          /// <param name="idh"></param>
          /// <returns></returns>
          private string ReplaceWithValue(long id, IdHerkunft idh)
          {
               if (mainGroups != null)
               {
                    if (idh == IdHerkunft.GruppenSumme)
                    {
                         // Group sums are always computed from valuesPerson, whether or not the
                         // group was found.
                         decimal sum = KundeninfoCalc.CalcSum(FindGroup(id), valuesPerson);
                         return sum.ToString();
                    }
                    else
                    {
                         KundeninfoWert v = FindValue(id);
                         if (v != null)
                         {
                              // A field without an entry for this person gives "0". So does a
                              // reset entry whose definition has no active default.
                              if (parseValues && valuesPerson.TryGetValue(v.Id, out KundeninfoWertPerson vP))
                              {
                                   if (!vP.Geloescht) // es wurde ein Wert in der Kundeninfo eingegeben
                                        return vP.WertNumerisch.ToString();
                                   else
                                   {
                                        // A deleted person value means the entry was reset, so the
                                        // field's default is used when it is active.
                                        if (vP.Geloescht && vP.KundeninfoWert.DefaultAktiv) // einen Wert in der Kundeninfo zurückgesetzt
                                             return vP.KundeninfoWert.DefaultWertNumerisch.ToString();
                                   }
                              }
                         }
                    }
               }
               // Unknown ids, and values that are missing with no default, all count as zero, so
               // the formula stays numeric.
               return "0";
          }

          /// <summary>
          /// Hole den Wert, falls im Index eine KundeninfoWert vorhanden ist
          /// </summary>
          /// <param name="index">Zu untersuchender Index</param>
          /// <param name="start">Start der gefundenen Formel</param>
          /// <param name="length">Länge des Text</param>
          /// <param name="value">abgefragter wert</param>
          /// <returns>true oder false falls die Umfang gültig ist</returns>
          public bool TryGetValue(int index, out int start, out int length, out KundeninfoWert value)
          {
               value = null;
               start = 0;
               length = 0;
               if (string.IsNullOrEmpty(formel))
                    return false;
               // Index 0 is rejected, so a caret on the opening brace at the very start is never
               // resolved.
               if (index >= formel.Length || index <= 0)
                    return false;
               int startCurlyBracket = index, endCurlyBracket = index;
               // This scans left for '{'. Reaching '}' first means the index lies between two
               // placeholders, not inside one. If no brace is found, the start stays at index.
               for (int i = startCurlyBracket; i >= 0; i--)
               {
                    if (formel[i] == '}')
                         return false;
                    if (formel[i] == '{')
                    {
                         startCurlyBracket = i;
                         break;
                    }
               }
               // This scans right for '}'. Reaching '{' first means the placeholder is not closed
               // before the next one starts.
               for (int i = endCurlyBracket; i < formel.Length; i++)
               {
                    if (formel[i] == '{')
                         return false;
                    if (formel[i] == '}')
                    {
                         endCurlyBracket = i;
                         break;
                    }
               }
               try
               {
                    // Example: in "a+{12}" at index 4, the start is 2 and the end is 5, so the
                    // length is 4 and the text is "{12}".
                    int tLength = endCurlyBracket - startCurlyBracket + 1;
                    string toParse = formel.Substring(startCurlyBracket, tLength);
                    Match match = regex.Match(toParse);
                    if (match.Success && match.Groups[groupMatch].Success && TryParseId(match.Groups[groupMatch].Value, 
                         out long id, out IdHerkunft idh))
                    {
                         // Only value-field ids are resolved here. A group id gives false, and
                         // TryGetGroup handles that case.
                         if (mainGroups != null && idh == IdHerkunft.Wertefeld)
                              value = FindValue(id);
                         if (value == null)
                              return false;
                         start = startCurlyBracket;
                         length = tLength;
                         return true;
                    }
               }
               catch { }
               return false;
          }

          /// <summary>
          /// Hole den Wert, falls im Index eine KundeninfoWert vorhanden ist
          /// </summary>
          /// <param name="index">Zu untersuchender Index</param>
          /// <param name="start">Start der gefundenen Formel</param>
          /// <param name="length">Länge des Text</param>
          /// <param name="group">abgefragte Gruppe</param>
          /// <returns>true oder false falls die Umfang gültig ist</returns>
          public bool TryGetGroup(int index, out int start, out int length, out KundeninfoGruppe group)
          {
               group = null;
               start = 0;
               length = 0;
               if (string.IsNullOrEmpty(formel))
                    return false;
               // Index 0 is rejected here as well, which matches TryGetValue.
               if (index >= formel.Length || index <= 0)
                    return false;
               int startCurlyBracket = index, endCurlyBracket = index;
               for (int i = startCurlyBracket; i >= 0; i--)
               {
                    if (formel[i] == '}')
                         return false;
                    if (formel[i] == '{')
                    {
                         startCurlyBracket = i;
                         break;
                    }
               }
               for (int i = endCurlyBracket; i < formel.Length; i++)
               {
                    if (formel[i] == '{')
                         return false;
                    if (formel[i] == '}')
                    {
                         endCurlyBracket = i;
                         break;
                    }
               }
               try
               {
                    var tLength = endCurlyBracket - startCurlyBracket + 1;
                    var toParse = formel.Substring(startCurlyBracket, tLength);
                    var match = regex.Match(toParse);
                    if (match.Success && match.Groups[groupMatch].Success && TryParseId(match.Groups[groupMatch].Value, 
                         out long id, out IdHerkunft idh))
                    {
                         // Only group-sum ids ("S…") are resolved here. A value-field id gives
                         // false.
                         if (mainGroups != null && idh == IdHerkunft.GruppenSumme)
                              group = FindGroup(id);
                         if (group == null)
                              return false;
                         start = startCurlyBracket;
                         length = tLength;
                         return true;
                    }
               }
               catch { }
               return false;
          }

          /// <summary>
          /// Liste der verwendeten Kundeninfofelder
          /// </summary>
          public IEnumerable<KundeninfoWert> EnumerateFormelValues
          {
               get
               {
                    if (string.IsNullOrEmpty(formel))
                         yield break;
                    // This goes through every placeholder in the whole formula. The result is
                    // built lazily, so it depends on the formula when enumeration runs.
                    var matches = regex.Matches(formel);
                    foreach (Match match in matches)
                    {
                         KundeninfoWert value = null;                         
                         if (match.Success && match.Groups[groupMatch].Success)
                         {
                              try
                              {
                                   if (TryParseId(match.Groups[groupMatch].Value, out long id, out IdHerkunft idh))
                                   {
                                        if (idh == IdHerkunft.Wertefeld)
                                             value = FindValue(id);
                                   }
                              }
                              catch { continue; }
                              // Only fields of type Risikoklassifizierungsfeld (Formel) are returned. All
                              // other value fields and all group sums are skipped.
                              if (value != null && value.Datentyp == KundeninfoDatentyp.Formel)
                                   yield return value;
                         }
                    }
               }
          }
     }
}
