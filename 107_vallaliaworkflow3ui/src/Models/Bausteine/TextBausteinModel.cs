/*
 * Keeps one named list of text bricks that is loaded and saved as a JSON array through
 * caller-supplied load and save delegates. The list is built lazily on first access to
 * AuswahlFelder. Each stored object is rebuilt by its "Cn" discriminator, and its descriptive
 * fields are then refreshed from BausteinFactory.AllBricks by Id. EvalProperty separately turns a
 * reflected property value into display text, following a brick's field type and format.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text;
using Vallalia.Common.OsTools.Diagnostics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace vallalia.workflow3.ui.Models.Bausteine
{
    internal sealed class TextBausteinModel
    {
        private ObservableCollection<ITextbaustein> _auswahlFelder;

        /// <summary>
        /// JSON used when the load delegate returns nothing or the stored JSON fails to load.
        /// </summary>
        private readonly string _defaultValue;
        private readonly Func<string> _loadFunc;
        private readonly Action<string> _saveFunc;
        public readonly bool GlobalsOnly;

        public TextBausteinModel(string name, string defaultValue, Func<string> loadFunc, Action<string> saveFunc, bool globalsOnly = false)
        {
            Name = name;
            _defaultValue = defaultValue;
            _loadFunc = loadFunc;
            _saveFunc = saveFunc;
            GlobalsOnly = globalsOnly;
        }

        public string Name { get; }
        public ObservableCollection<ITextbaustein> AuswahlFelder
        {
            // The first read calls Load, so the load delegate runs on first access rather than in
            // the constructor.
            get
            {
                if (_auswahlFelder != null)
                    return _auswahlFelder;
                Load();
                return _auswahlFelder;
            }
        }

        private string ToJson()
        {
            var  sb = new StringBuilder();
            sb.Append("[");
            // Despite its name, the flag turns true after the first element, so a comma is written
            // before every element except the first.
            var first = false;
            foreach (var ausw in AuswahlFelder)
            {
                if (first)
                {
                    sb.Append(",");
                }
                // Default values are left out of each object, so the file holds only the
                // non-default fields.
                sb.Append(JsonConvert.SerializeObject(ausw, new JsonSerializerSettings(){DefaultValueHandling = DefaultValueHandling.Ignore}) ?? "");
                first = true;
            }
            sb.Append("]");
            return sb.ToString();
        }

        private void FromJson(string json)
        {
            if (_auswahlFelder == null)
                _auswahlFelder = new ObservableCollection<ITextbaustein>();
            // Clearing first lets Load's fallback call FromJson again after a partial parse
            // without duplicating bricks.
            _auswahlFelder.Clear();
            var array = JArray.Parse(json);
            // Tokens that are not objects, and objects with an unknown Cn, are skipped.
            foreach (var token in array.Children())
            {
                ITextbaustein brick;
                if (token is JObject obj)
                {
                    switch (obj["Cn"].Value<string>())
                    {
                        case "V":
                            brick = token.ToObject<Variable>();
                            _auswahlFelder.Add(brick);
                            break;
                        case "VT":
                            brick = token.ToObject<VariableTemplate>();
                            _auswahlFelder.Add(brick);
                            break;
                        case "C":
                            brick = token.ToObject<Constant>();
                            _auswahlFelder.Add(brick);
                            break;
                        case "CT":
                            brick = token.ToObject<ConstantTemplate>();
                            _auswahlFelder.Add(brick);
                            break;
                        default:
                            brick = null;
                            break;
                    }

                    // Name, description, type, field type, origin, runtime flag and special char
                    // are taken from the brick with the same Id in BausteinFactory.AllBricks, so
                    // the stored JSON only supplies the other fields; bricks with no matching Id
                    // keep their stored values.
                    if (brick != null)
                    {
                        var match = BausteinFactory.AllBricks.FirstOrDefault(b => b.Id == brick.Id);
                        if (match != null)
                        {
                            brick.Name = match.Name;
                            brick.Description = match.Description;
                            brick.Typ = match.Typ;
                            brick.FieldType = match.FieldType;
                            brick.BrickOrigin = match.BrickOrigin;
                            brick.Runtime = match.Runtime;
                            brick.SpecialChar = match.SpecialChar;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns text only for VariableTemplate bricks, Variable included; any other brick, a
        /// null value, an unhandled value type or any exception yields an empty string.
        /// </summary>
        public static string EvalProperty(object obj, PropertyInfo propertyInfo, ITextbaustein textbaustein)
        {
            if (!(textbaustein is VariableTemplate vt)) return string.Empty;

            try
            {
                var value = propertyInfo.GetValue(obj, null);
                if (value != null)
                {
                    switch (value)
                    {
                        case string _:
                            var s = value as string;
                            if (string.IsNullOrEmpty(s)) return string.Empty;
                            // String values are parsed according to the brick's field type; a
                            // string that does not parse yields an empty string, except for
                            // Boolesch, which returns the raw string.
                            switch (textbaustein.FieldType)
                            {
                                case VariableFieldTypes.Text:
                                    return s;
                                case VariableFieldTypes.Ganzzahl:
                                    return int.TryParse(s, out var i) ? i.ToString() : string.Empty;
                                case VariableFieldTypes.Waehrung:
                                    // Without a format, currency uses "N2": "1234.5" becomes
                                    // 1,234.50 in the current culture's notation.
                                    return decimal.TryParse(s, out var d) ? d.ToString(string.IsNullOrEmpty(vt.Format) ? "N2" : vt.Format) : string.Empty;
                                case VariableFieldTypes.Datum:
                                    return DateTime.TryParse(s, out var dt) ? (!string.IsNullOrEmpty(vt.Format) ? dt.Date.ToString(vt.Format) : dt.Date.ToShortDateString()) : string.Empty;
                                case VariableFieldTypes.DatumZeit:
                                    return DateTime.TryParse(s, out var dz) ? (string.IsNullOrEmpty(vt.Format) ? dz.ToShortDateString() + " " + dz.ToShortTimeString() : dz.ToString(vt.Format)) : string.Empty;
                                case VariableFieldTypes.Boolesch:
                                    if (bool.TryParse(s, out var parsed))
                                        return string.IsNullOrEmpty(vt.Format) ? parsed.ToString() : vt.Format.Trim('[', ']').Split('|')[parsed ? 0 : 1];
                                    return s;
                                // Field types not listed, Guid among them, throw here, and the
                                // outer catch turns that into an empty result.
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }

                        case DateTime _:
                            var date = (DateTime)value;
                            // Only Datum drops the time; every other field type prints date and
                            // time.
                            if (textbaustein.FieldType == VariableFieldTypes.Datum)
                                return !string.IsNullOrEmpty(vt.Format) ? date.Date.ToString(vt.Format) : date.Date.ToShortDateString();
                            return string.IsNullOrEmpty(vt.Format) ? date.ToShortDateString() + " " + date.ToShortTimeString() : date.ToString(vt.Format);
                        case uint _:
                            return ((uint)value).ToString();
                        case ulong _:
                            return ((ulong)value).ToString();
                        case long _:
                            return ((long)value).ToString();
                        case int _:
                            return ((int)value).ToString();
                        case decimal _:
                            return ((decimal)value).ToString(string.IsNullOrEmpty(vt.Format) ? "N2" : vt.Format);
                        case bool _:
                            var b = (bool) value;
                            return string.IsNullOrEmpty(vt.Format) ? b.ToString() : vt.Format.Trim('[', ']').Split('|')[b ? 0 : 1];
                        case Guid _:
                            var g = (Guid)value;
                            if (string.IsNullOrEmpty(vt.Format))
                                return g.ToString("B");
                            try
                            {
                                // The format is upper-cased for Guid.ToString, and its original
                                // case then decides the result's case: "b" gives lowercase text in
                                // braces, while "N" gives uppercase hex digits.
                                var text = g.ToString(vt.Format.ToUpper());
                                return vt.Format.ToUpper() == vt.Format ? text.ToUpper() : text.ToLower();
                            }
                            catch
                            {
                                // An unknown Guid format falls back to the braced "B" form.
                                return g.ToString("B");
                            }

                        default:
                            System.Diagnostics.Trace.TraceError($"Property Typ wird nicht verarbeitet {value.GetType()}");
                            break;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("EvalProperty pooped: " + ex.Formatted());
            }

            return string.Empty;
        }

        public void Load()
        {
            // Exceptions from the load delegate are not caught here and reach the caller; only
            // parse and conversion errors fall back to the default JSON.
            var json = _loadFunc();
            try
            {
                FromJson(string.IsNullOrEmpty(json) ? _defaultValue : json);

            } catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError($"Beim Laden der Bausteine {Name} ist ein Fehler aufgetreten: {ex.Formatted()}");
                FromJson(_defaultValue);
            }
        }

        /// <summary>
        /// Reading AuswahlFelder inside ToJson loads the list first if it was never accessed, so
        /// saving an untouched model writes back what was loaded.
        /// </summary>
        public void Save()
        {
            _saveFunc(ToJson());
        }

    }
}
