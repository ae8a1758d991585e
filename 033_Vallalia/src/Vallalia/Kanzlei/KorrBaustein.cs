using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using Vallalia.AuthLib;
using Vallalia.ComponentModel;
using Vallalia.Diagnostics;
using Vallalia.Interfaces;
using Vallalia.Common;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Korrespondenzbaustein
    /// </summary>
    [Serializable]
    [ArchivStammsatz]
    public class KorrBaustein : BaseObject
    {
        #region PrivateMember

        /// <summary>
        /// Plain backing fields: each property setter writes here, sets Changed and raises
        /// PropertyChanged only when the value actually differs.
        /// </summary>
        private string _bezeichnung;
        private string _inhalt;
        private System.DateTime _beginn;
        private System.DateTime _ende;
        private Guid _bausteinGuid;
        private bool _archivKz;
        private string _selektion;
        /// <summary>
        /// Holds the legal form and size class filter as one text "form|legal forms|size classes",
        /// read by GetBerichtRechtsform and written by SetBerichtRechtsform.
        /// </summary>
        private string _berichtRechtsform;

        #endregion

        #region ctor

        /// <summary>
        /// Initialisiert eine neue Instanz der Vallalia.Kanzlei.KorrBaustein Klasse.
        /// </summary>
        public KorrBaustein()
        {

        }
        #endregion

        #region Properties

        /// <summary>
        /// Bezeichnung
        /// </summary>
        [Required(true)]
        public virtual string Bezeichnung
        {
            get { return _bezeichnung; }
            set
            {
                // The equality guard keeps a repeated assignment from marking the object changed
                // or raising an event.
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed      = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }

        /// <summary>
        /// Inhalt
        /// </summary>
        [Required(true)]
        public virtual string Inhalt
        {
            get { return _inhalt; }
            set
            {
                if (_inhalt != value)
                {
                    _inhalt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Inhalt"));
                }
            }
        }

        /// <summary>
        /// Beginn
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime Beginn
        {
            get { return _beginn; }
            set
            {
                if (_beginn != value)
                {
                    _beginn = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Beginn"));
                }
            }
        }

        /// <summary>
        /// Ende
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime Ende
        {
            get { return _ende; }
            set
            {
                if (_ende != value)
                {
                    _ende   = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Ende"));
                }
            }
        }

        /// <summary>
        /// BausteinGuid
        /// </summary>
        [Required(true)]
        public virtual System.Guid BausteinGuid
        {
            get { return _bausteinGuid; }
            set
            {
                if (_bausteinGuid != value)
                {
                    _bausteinGuid = value;
                    Changed       = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BausteinGuid"));
                }
            }
        }

        /// <summary>
        /// ArchivKz
        /// </summary>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool ArchivKz
        {
            get { return _archivKz; }
            set
            {
                if (_archivKz != value)
                {
                    _archivKz = value;
                    Changed   = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ArchivKz"));
                }
            }
        }

        /// <summary>
        /// Selektion
        /// </summary>
        public virtual string Selektion
        {
            get { return _selektion; }
            set
            {
                if (_selektion != value)
                {
                    _selektion = value;
                    Changed    = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Selektion"));
                }
            }
        }

        /// <summary>
        /// BerichtRechtsform
        /// </summary>
        public virtual string BerichtRechtsform
        {
            get { return _berichtRechtsform; }
            set
            {
                if (_berichtRechtsform != value)
                {
                    _berichtRechtsform = value;
                    Changed            = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BerichtRechtsform"));
                }
            }
        }
        #endregion

        /// <summary>
        /// Gibt eine Zeichenfolge zurück, die das aktuelle Objekt darstellt.
        /// </summary>
        /// <returns>
        /// Eine Zeichenfolge, die das aktuelle Objekt darstellt.
        /// </returns>
        public override string ToString()
        {
            // The interpolated string yields an empty text instead of null when Bezeichnung is
            // null.
            return $"{Bezeichnung}";
        }

        /// <summary>
        /// Vergleicht die Instanzeigenschaften eines KorrBaustein-Objektes
        /// und dessen aller DbObject-abgeleiteter Referenzobjekte auf Gleichheit.
        /// </summary>
        /// <param name="x">Vergleichsobjekt</param>
        /// <param name="y">Vergleichsobjekt</param>
        /// <returns>True wenn die Objekte übereinstimmen.</returns>
        public static bool BaseObjectEquals(KorrBaustein x, KorrBaustein y)
        {
            // The overload with three arguments gets no ignore predicate, so every property is
            // compared.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Vergleicht die Instanzeigenschaften eines KorrBaustein-Objektes
        /// und dessen aller DbObject-abgeleiteter Referenzobjekte auf Gleichheit.
        /// </summary>
        /// <param name="x">Vergleichsobjekt</param>
        /// <param name="y">Vergleichsobjekt</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">True wenn eine Array-Property vom Wert null ist und
        /// die Vergleichsperoperty vom Wert Array.Empty i  ist diese als
        /// gleich gewertet werden sollen.</param>
        /// <param name="ignoreProperty">Optionaler Prädikat-Delegat für die Prüfung der Property. True wenn
        /// Property bei Gleichheitsprüfung ignoriert werden soll. false wenn
        /// die Property ausgewertet werden soll.</param>
        /// <returns>True wenn die Objekte übereinstimmen.</returns>
        public static bool BaseObjectEquals(KorrBaustein x, KorrBaustein y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Two null references count as equal here; only one null counts as unequal.
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;

            // A property is skipped only if a predicate is given and returns true for its name.
            // The string comparisons are ordinal and case-sensitive.
            if ((ignoreProperty == null || !ignoreProperty(nameof(x.Bezeichnung))) && x.Bezeichnung != y.Bezeichnung) return false;
            if ((ignoreProperty == null || !ignoreProperty(nameof(x.Inhalt))) && x.Inhalt != y.Inhalt) return false;
            if ((ignoreProperty == null || !ignoreProperty(nameof(x.Beginn))) && x.Beginn != y.Beginn) return false;
            if ((ignoreProperty == null || !ignoreProperty(nameof(x.Ende))) && x.Ende != y.Ende) return false;
            if ((ignoreProperty == null || !ignoreProperty(nameof(x.BausteinGuid))) && x.BausteinGuid != y.BausteinGuid) return false;
            if ((ignoreProperty == null || !ignoreProperty(nameof(x.ArchivKz))) && x.ArchivKz != y.ArchivKz) return false;
            if ((ignoreProperty == null || !ignoreProperty(nameof(x.Selektion))) && x.Selektion != y.Selektion) return false;
            if ((ignoreProperty == null || !ignoreProperty(nameof(x.BerichtRechtsform))) && x.BerichtRechtsform != y.BerichtRechtsform) return false;

            return true;
        }

        /// <summary>
        /// True when the block is not valid on the given day. Only the date part counts, so the
        /// times of day on Beginn, Ende and datum are ignored.
        /// </summary>
        public bool IsOutOfDate(DateTime datum)
        {
            // A Beginn of DateTime.MinValue is never later than any date, so an unset start never
            // excludes a date.
            if (Beginn.Date > datum.Date)
                return true;

            // An Ende in year 1900 or earlier counts as open-ended. For example, Ende 01.01.1900
            // never expires, while Ende 31.03.2020 expires from 01.04.2020 on.
            if (Ende.Year > 1900 && Ende.Date < datum.Date)
                return true;

            return false;
        }

        /// <summary>
        /// Fügt die übergebenen Rechtsformen zu den bereits vorhandenen formen hinzu.
        /// </summary>
        /// <param name="rechtsformen">Die hinzu zu fügenden Rechtsformen.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void AddRechtsformen(IEnumerable<Rechtsformen> rechtsformen)
        {
            // The null check must come before parsing so that a null argument leaves
            // BerichtRechtsform untouched.
            if (rechtsformen == null) throw new ArgumentNullException(nameof(rechtsformen));

            // The lists are rebuilt from the stored text on every call, so changes to them only
            // take effect through the SetBerichtRechtsform call below.
            GetBerichtRechtsform(out bool? form,
                                 out List<Rechtsformen> akRechtsformen,
                                 out List<RechtsformGroessenklassen> groessenklassen);

            foreach (Rechtsformen rechtsform in rechtsformen)
            {
                if (!akRechtsformen.Contains(rechtsform))
                {
                    akRechtsformen.Add(rechtsform);
                }
            }

            // This call always rewrites the field even when nothing was added. That can normalise
            // the text, for example by dropping unknown codes, and so set Changed.
            SetBerichtRechtsform(form, akRechtsformen, groessenklassen);
        }

        /// <summary>
        /// Fügt die übergebene Rechtsformen zu den bereits vorhandenen formen hinzu.
        /// </summary>
        /// <param name="rechtsform">Die hinzu zu fügenden Rechtsformen.</param>
        public void AddRechtsform(Rechtsformen rechtsform)
        {
            GetBerichtRechtsform(out bool? form,
                                 out List<Rechtsformen> rechtsformen,
                                 out List<RechtsformGroessenklassen> groessenklassen);

            // The field is rewritten only when the legal form is new, so adding a duplicate leaves
            // Changed unset.
            if (!rechtsformen.Contains(rechtsform))
            {
                rechtsformen.Add(rechtsform);
                SetBerichtRechtsform(form, rechtsformen, groessenklassen);
            }
        }

        /// <summary>
        /// Entfernt die angegebenen Rechtsformen aus den bereits vorhandenen formen.
        /// </summary>
        /// <param name="rechtsformen">Die zu entfernende Rechtsformen.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void RemoveRechtsformen(IEnumerable<Rechtsformen> rechtsformen)
        {
            if (rechtsformen == null) throw new ArgumentNullException(nameof(rechtsformen));

            GetBerichtRechtsform(out bool? form, 
                                 out List<Rechtsformen> akRechtsformen, 
                                 out List<RechtsformGroessenklassen> groessenklassen);


            foreach (Rechtsformen rechtsform in rechtsformen)
            {
                // List.Remove drops only the first match, and a form that is not present is
                // ignored.
                akRechtsformen.Remove(rechtsform);
            }

            SetBerichtRechtsform(form, akRechtsformen, groessenklassen);
        }

        /// <summary>
        /// Entfernt die Angegebene Rechtsformen aus den bereits vorhandenen formen.
        /// </summary>
        /// <param name="rechtsform">Die zu entfernende Rechtsform.</param>
        public bool RemoveRechtsform(Rechtsformen rechtsform)
        {
            GetBerichtRechtsform(out bool? form, 
                                 out List<Rechtsformen> rechtsformen, 
                                 out List<RechtsformGroessenklassen> groessenklassen);

            // Returns false and leaves the field unchanged when the form is not listed.
            if (rechtsformen.Remove(rechtsform))
            {
                SetBerichtRechtsform(form, rechtsformen, groessenklassen);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gibt die Rechtsformen zurück für die der Baustein gilt.
        /// </summary>
        /// <param name="rechtsformen">Die Rudimentären Rechtsformen.</param>
        public void GetRechtsformen(out ICollection<Rechtsformen> rechtsformen)
        {
            // The returned collection is a fresh parse result. Changing it does not change the
            // block.
            GetBerichtRechtsform(out bool? form, out List<Rechtsformen> akRechtsformen, 
                                 out List<RechtsformGroessenklassen> groessenklassen);

            rechtsformen = akRechtsformen;
        }

        /// <summary>
        /// Fügt dem Baustein die entsprechende form (Ja | Nein | undefiniert) hinzu.
        /// </summary>
        /// <param name="form">Die hinzu zu fügenden Form. true entspricht Ja | false entspricht Nein | null enspricht undefiniert.</param>
        public void AddForm(bool? form)
        {
            // Only the form part is replaced, while the stored legal forms and size classes are
            // kept.
            GetBerichtRechtsform(out bool? _, 
                                 out List<Rechtsformen> rechtsformen, 
                                 out List<RechtsformGroessenklassen> groessenklassen);

            // Passing null writes an empty form part, which reads back as null.
            SetBerichtRechtsform(form, rechtsformen, groessenklassen);
        }

        /// <summary>
        /// Gibt die für den Baustein gültige Form (Ja | Nein | undefiniert) ermittelt.
        /// </summary>
        /// <param name="form">Die gefundene Formen. true = Ja | false = Nein | null = undefiniert</param>
        public void GetForm(out bool? form)
        {
            // Equivalent to the form output of GetBerichtRechtsform; the lists are discarded.
            GetBerichtRechtsform(out form, out _, out _);
        }

        /// <summary>
        /// Gibt die Größenklassen zurück für die der Baustein gilt.
        /// </summary>
        /// <param name="groessenklassen">Die gefundenen Größenklassen.</param>
        public void GetGroessenklassen(out ICollection<RechtsformGroessenklassen> groessenklassen)
        {
            // The size classes are returned as a fresh parsed list, so editing it does not change
            // BerichtRechtsform.
            GetBerichtRechtsform(out bool? _, out List<Rechtsformen> rechtsformen, out List<RechtsformGroessenklassen> gks);
            groessenklassen = gks;
        }

        /// <summary>
        /// Fügt die übergebenen Größenklassen zu den bereits vorhandenen Größenklassen hinzu.
        /// </summary>
        /// <param name="groessenklassen">Die hinzu zu fügenden Größenklassen.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void AddGroessenklassen(IEnumerable<RechtsformGroessenklassen> groessenklassen)
        {
            if (groessenklassen == null) throw new ArgumentNullException(nameof(groessenklassen));

            GetBerichtRechtsform(out bool? form,
                                 out List<Rechtsformen> rechtsformen,
                                 out List<RechtsformGroessenklassen> akGroessenklassen);

            foreach (RechtsformGroessenklassen groessenklasse in groessenklassen)
            {
                if (!akGroessenklassen.Contains(groessenklasse))
                {
                    akGroessenklassen.Add(groessenklasse);
                }
            }

            SetBerichtRechtsform(form, rechtsformen, akGroessenklassen);
        }

        /// <summary>
        /// Fügt die übergebene Größenklasse zu den bereits vorhandenen Größenklassen hinzu.
        /// </summary>
        /// <param name="groessenklasse">Die hinzu zu fügende Größenklasse.</param>
        public void AddGroessenklasse(RechtsformGroessenklassen groessenklasse)
        {
            GetBerichtRechtsform(out bool? form,
                                 out List<Rechtsformen> rechtsformen,
                                 out List<RechtsformGroessenklassen> groessenklassen);

            // Duplicates are rejected here, even though the parser itself does not remove
            // duplicate size classes.
            if (!groessenklassen.Contains(groessenklasse))
            {
                groessenklassen.Add(groessenklasse);
                SetBerichtRechtsform(form, rechtsformen, groessenklassen);
            }
        }

        /// <summary>
        /// Entfernt die angegebenen Grössenklassen aus den bereits vorhandenen Größenklassen.
        /// </summary>
        /// <param name="groessenklassen">Die zu entfernenden Größenklassen.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void RemoveGroessenklassen(IEnumerable<RechtsformGroessenklassen> groessenklassen)
        {
            if (groessenklassen == null) throw new ArgumentNullException(nameof(groessenklassen));

            GetBerichtRechtsform(out bool? form,
                                 out List<Rechtsformen> rechtsformen,
                                 out List<RechtsformGroessenklassen> akGroessenklassen);


            foreach (RechtsformGroessenklassen groessenklasse in groessenklassen)
            {
                akGroessenklassen.Remove(groessenklasse);
            }

            SetBerichtRechtsform(form, rechtsformen, akGroessenklassen);
        }

        /// <summary>
        /// Entfernt die angegebene Größenklasse aus den bereits vorhandenen Größenklassen.
        /// </summary>
        /// <param name="groessenklasse">Die zu entfernende Größenklasse.</param>
        public bool RemoveGroessenklasse(RechtsformGroessenklassen groessenklasse)
        {
            GetBerichtRechtsform(out bool? form,
                                 out List<Rechtsformen> rechtsformen,
                                 out List<RechtsformGroessenklassen> groessenklassen);

            // Only one occurrence is removed. If the stored text held a size class twice, it stays
            // listed once.
            if (groessenklassen.Remove(groessenklasse))
            {
                SetBerichtRechtsform(form, rechtsformen, groessenklassen);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Liest die Inhalt des BerichtRechtsform-Feldes und extrahiert diese als Rechtsformen bzw. Großenklassen.
        /// </summary>
        /// <param name="form">true=Ja | false=Nein | null=undefiniert</param>
        /// <param name="rechtsformen">Die extrahierten Rechtsformen.</param>
        /// <param name="groessenklassen">Die extrahierten Größenklassen.</param>
        public void GetBerichtRechtsform(out bool? form, out List<Rechtsformen> rechtsformen, out List<RechtsformGroessenklassen> groessenklassen)
        {
            // The outputs are set first, so a null or empty field gives an undefined form and two
            // empty lists and never gives null lists.
            form           = null;
            rechtsformen   = new List<Rechtsformen>();
            groessenklassen= new List<RechtsformGroessenklassen>();

            string text = BerichtRechtsform;

            if (string.IsNullOrEmpty(text)) return;

            // Uses StringSplitOptions.None so each part keeps its position even when earlier parts
            // are empty. For example, "|3,5|" has an empty form part, legal forms 3 and 5, and no
            // size classes.
            string[] parts = text.Split(new[] { "|" }, StringSplitOptions.None);

            if (parts.Length >= 1)
            {
                string form0 = parts[0].Trim();

                // This tests the untrimmed part, so text of blanks only passes here, but after
                // trimming it matches neither literal and the form stays null.
                if (!string.IsNullOrEmpty(parts[0]))
                {
                    // Any text other than true or false, in any letter case, leaves the form
                    // undefined.
                    if (form0.Equals("true", StringComparison.OrdinalIgnoreCase))
                    {
                        form = true;
                    }
                    else if (form0.Equals("false", StringComparison.OrdinalIgnoreCase))
                    {
                        form = false;
                    }
                }
            }
            
            if (parts.Length >= 2)
            {
                string[] rfparts = parts[1].Trim().Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string rfpart in rfparts)
                {
                    // Entries that are not numbers, or not defined in the enum, are skipped
                    // silently. Such entries are lost the next time the field is written.
                    if (int.TryParse(rfpart.Trim(), out int rfVal) && Enum.IsDefined(typeof(Rechtsformen), rfVal))
                    {
                        Rechtsformen rechtsform = (Rechtsformen)rfVal;

                        switch (rechtsform)
                        {
                            // Undefiniert and Custom are never returned as filter values, even if
                            // they are stored in the field.
                            case Rechtsformen.Undefiniert:
                            case Rechtsformen.Custom:
                                continue;
                            default:
                                // Duplicate legal forms are collapsed when read. For example,
                                // "true|2,2" gives the single entry 2.
                                if (!rechtsformen.Contains(rechtsform))
                                {
                                    rechtsformen.Add(rechtsform);
                                }
                                break;
                        }
                    }
                }
            }

            if (parts.Length >= 3)
            {
                // Any parts after the third are ignored and disappear when the field is written
                // again.
                string[] gkparts = parts[2].Trim().Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string gkpart in gkparts)
                {
                    if (int.TryParse(gkpart.Trim(), out int gkVal) && Enum.IsDefined(typeof(RechtsformGroessenklassen), gkVal))
                    {
                        RechtsformGroessenklassen groessenklasse = (RechtsformGroessenklassen)gkVal;

                        // Unlike legal forms, size classes are not de-duplicated here.
                        if (groessenklasse != RechtsformGroessenklassen.Keine)
                        {
                            groessenklassen.Add(groessenklasse);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Speichert den Inhalt des BerichtRechtsform-Feldes zusammen mit den übergebenen Informationen.
        /// </summary>
        /// <param name="form">Die gewünschte Rechtsform. true=Ja | false=Nein | null=undefiniert</param>
        /// <param name="rechtsformen">Die mit dem Baustein verknüpften Rechtsformen.</param>
        /// <param name="groessenklassen">Die mit dem Baustein verknüpften Größenklassen.</param>
        public void SetBerichtRechtsform(bool? form, IEnumerable<Rechtsformen> rechtsformen, IEnumerable<RechtsformGroessenklassen> groessenklassen)
        {
            // null becomes an empty form part, so the three-part layout stays the same for every
            // form value.
            string formPart = string.Empty;
            if (form == true)
            {
                formPart = "true";
            }
            else if (form == false) 
            {
                formPart = "false";
            }

            string rechtsformenPart = string.Empty;
            // A null sequence is treated as empty, which gives an empty middle part instead of an
            // exception.
            foreach (Rechtsformen rechtsform in rechtsformen ?? Array.Empty<Rechtsformen>())
            {
                // This builds a comma-separated list of enum integer values. Going by its use
                // here, AppendText adds the comma only after existing text, for example values 1
                // and 4 give "1,4".
                rechtsformenPart = rechtsformenPart.AppendText(",") + (int)rechtsform;
            }

            string groesseklassenPart = string.Empty;

            foreach (RechtsformGroessenklassen groessenliste in groessenklassen ?? Array.Empty<RechtsformGroessenklassen>())
            {
                groesseklassenPart = groesseklassenPart.AppendText(",") + (int)groessenliste;
            }

            // Always writes both separators. For example, form null with no lists gives "||", and
            // form true, legal forms 1 and 4 and size class 2 give "true|1,4|2".
            BerichtRechtsform = $"{formPart}|{rechtsformenPart}|{groesseklassenPart}";
        }

    }
}
