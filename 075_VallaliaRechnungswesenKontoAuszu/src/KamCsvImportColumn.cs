/*
 * Maps one CSV column type to a 1-based column number within a shared settings object and checks
 * that number against the other columns of the same settings. Each column's validity depends on
 * its siblings: numbers must be unique, and the amount column types may only appear in certain
 * combinations. So setting one number re-raises the Nummer notification on every other column and
 * the settings' IsValid. CheckNummer drives both IsValid and the per-property error text from
 * GetColumnError. KamCsvImportColumnTypComparer orders column types by their Description attribute
 * text and caches each text after first use.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [Serializable()]
    public class KamCsvImportColumn : BaseObject
    {
        /// <summary>
        /// Null means the column type is not mapped to any CSV column.
        /// </summary>
        private Decimal? nummer = null;

        private KamCsvImportColumnTyp typ;

        /// <summary>
        /// Settings is dereferenced by the Nummer and Changed setters, so it is expected to be
        /// non-null.
        /// </summary>
        public KamCsvImportColumn(KamCsvImportSettings settings, KamCsvImportColumnTyp typ)
        {
            Settings = settings;
            this.typ = typ;
        }

        public KamCsvImportSettings Settings { get; }

        public KamCsvImportColumnTyp Typ { get { return typ; } }

        public Decimal? Nummer
        {
            get { return nummer; }
            set
            {
                // Nullable comparison, so null to null is no change and raises nothing.
                if (nummer != value)
                {
                    nummer = value;

                    Changed = true;

                    OnPropertyChanged(nameof(Nummer));

                    // Another column's error can change with this number (duplicates, amount
                    // combinations), so their bound error display must be refreshed too.
                    foreach (var column in Settings.Spalten.Where(i => i != this))
                    {
                        column.OnPropertyChanged(nameof(column.Nummer));
                    }

                    Settings.RaisePropertyChanged(nameof(Settings.IsValid));
                }
            }
        }
        public bool IsValid
        {
            get
            {
                // Same rules as the error text, with the message dropped.
                return CheckNummer(out var msg);
            }
        }
        public override bool Changed
        {
            get { return base.Changed; }
            set
            {
                // Only real transitions are forwarded, so repeated sets do not re-notify
                // AnyChanged.
                if (base.Changed != value)
                {
                    base.Changed = value;

                    Settings.RaisePropertyChanged(nameof(Settings.AnyChanged));
                }
            }
        }
        protected override string GetColumnError(string columnName)
        {
            // Only Nummer has column-specific rules; all other properties fall back to the base
            // check.
            if (columnName == nameof(Nummer))
            {
                if (!CheckNummer(out var msg))
                {
                    return msg;
                }
            }

            return base.GetColumnError(columnName);
        }
        /// <summary>
        /// An unmapped column fails only if it is Valutadatum, or if it is an amount type and no
        /// amount column is mapped at all; an unmapped BetragBrutto always passes. A mapped column
        /// must be at least 1 and unique, then meet its amount combination rule.
        /// </summary>
        private bool CheckNummer(out string msg)
        {
            if (Nummer == null)
            {
                if (Typ == KamCsvImportColumnTyp.Valutadatum)
                {
                    msg = KamCsvImportColumnTypComparer.GetDescription(Typ) + " erforderlich.";
                    return false;
                }
                else if (Typ == KamCsvImportColumnTyp.Betrag || Typ == KamCsvImportColumnTyp.BetragSoll || Typ == KamCsvImportColumnTyp.BetragHaben || Typ == KamCsvImportColumnTyp.BetragNetto)
                {
                    // Example: with only BetragNetto mapped to column 5, an unmapped Betrag passes
                    // here.
                    if (Settings[KamCsvImportColumnTyp.Betrag].Nummer == null && Settings[KamCsvImportColumnTyp.BetragHaben].Nummer == null
                        && Settings[KamCsvImportColumnTyp.BetragSoll].Nummer == null && Settings[KamCsvImportColumnTyp.BetragBrutto].Nummer == null
                        && Settings[KamCsvImportColumnTyp.BetragNetto].Nummer == null)
                    {
                        msg = "Kein Betrag definiert";
                        return false;
                    }
                }
            }
            else
            {
                // Nummer is decimal, so 0 and negatives fail, while a fraction such as 1.5 passes.
                // The next check compares against every other column of the same settings.
                if (Nummer <= 0)
                {
                    msg = "Die Spaltennummern müssen mit 1 beginnen.";
                    return false;
                }
                else if (Settings.Spalten.Any(i => i != this && i.Nummer == Nummer))
                {
                    msg = "Die Spaltennummer muss eindeutig sein.";
                    return false;
                }
                else if (Typ == KamCsvImportColumnTyp.Betrag)
                {
                    // A single Betrag column excludes every split form of the amount.
                    if (Settings[KamCsvImportColumnTyp.BetragSoll].Nummer != null || Settings[KamCsvImportColumnTyp.BetragHaben].Nummer != null
                        || Settings[KamCsvImportColumnTyp.BetragBrutto].Nummer != null || Settings[KamCsvImportColumnTyp.BetragNetto].Nummer != null)
                    {
                        msg = "Betrag bereits definiert.";
                        return false;
                    }
                }
                else if (Typ == KamCsvImportColumnTyp.BetragSoll)
                {
                    // BetragSoll and BetragHaben must be mapped together and exclude Betrag,
                    // BetragBrutto and BetragNetto. Example: Soll = 3 and Haben = null yields the
                    // "Zusätzlich" message naming Haben's description.
                    if (Settings[KamCsvImportColumnTyp.Betrag].Nummer != null || Settings[KamCsvImportColumnTyp.BetragBrutto].Nummer != null || Settings[KamCsvImportColumnTyp.BetragNetto].Nummer != null)
                    {
                        msg = "Betrag bereits definiert.";
                        return false;
                    }
                    else if (Settings[KamCsvImportColumnTyp.BetragHaben].Nummer == null)
                    {
                        msg = "Zusätzlich \"" + KamCsvImportColumnTypComparer.GetDescription(KamCsvImportColumnTyp.BetragHaben) + "\" erforderlich.";
                        return false;
                    }
                }
                else if (Typ == KamCsvImportColumnTyp.BetragHaben)
                {
                    if (Settings[KamCsvImportColumnTyp.Betrag].Nummer != null || Settings[KamCsvImportColumnTyp.BetragBrutto].Nummer != null || Settings[KamCsvImportColumnTyp.BetragNetto].Nummer != null)
                    {
                        msg = "Betrag bereits definiert.";
                        return false;
                    }
                    else if (Settings[KamCsvImportColumnTyp.BetragSoll].Nummer == null)
                    {
                        msg = "Zusätzlich \"" + KamCsvImportColumnTypComparer.GetDescription(KamCsvImportColumnTyp.BetragSoll) + "\" erforderlich.";
                        return false;
                    }
                }
                else if (Typ == KamCsvImportColumnTyp.BetragNetto)
                {
                    // BetragNetto may stand alone; a mapped BetragBrutto does not make it fail.
                    if (Settings[KamCsvImportColumnTyp.Betrag].Nummer != null || Settings[KamCsvImportColumnTyp.BetragSoll].Nummer != null || Settings[KamCsvImportColumnTyp.BetragHaben].Nummer != null)
                    {
                        msg = "Betrag bereits definiert.";
                        return false;
                    }
                }
                else if (Typ == KamCsvImportColumnTyp.BetragBrutto)
                {
                    // BetragBrutto, by contrast, needs BetragNetto as well.
                    if (Settings[KamCsvImportColumnTyp.Betrag].Nummer != null || Settings[KamCsvImportColumnTyp.BetragSoll].Nummer != null || Settings[KamCsvImportColumnTyp.BetragHaben].Nummer != null)
                    {
                        msg = "Betrag bereits definiert.";
                        return false;
                    }
                    else if (Settings[KamCsvImportColumnTyp.BetragNetto].Nummer == null)
                    {
                        msg = "Zusätzlich \"" + KamCsvImportColumnTypComparer.GetDescription(KamCsvImportColumnTyp.BetragNetto) + "\" erforderlich.";
                        return false;
                    }
                }
            }
            // A null message always goes with success.
            msg = null;
            return true;
        }
    }

    [Serializable()]
    public class KamCsvImportColumnTypComparer : IComparer<KamCsvImportColumnTyp>
    {
        /// <summary>
        /// Per-instance cache of description texts, filled lazily by Compare; a plain Dictionary
        /// with no locking.
        /// </summary>
        private readonly Dictionary<KamCsvImportColumnTyp, string> descriptions;

        public KamCsvImportColumnTypComparer()
        {
            descriptions = new Dictionary<KamCsvImportColumnTyp, string>();
        }

        public int Compare(KamCsvImportColumnTyp x, KamCsvImportColumnTyp y)
        {
            String sx;

            if (!descriptions.TryGetValue(x, out sx))
            {
                sx = GetDescription(x);
                descriptions.Add(x, sx);
            }

            String sy;

            if (!descriptions.TryGetValue(y, out sy))
            {
                sy = GetDescription(y);
                descriptions.Add(y, sy);
            }
            // String.CompareTo compares with the current culture, so the order follows the
            // localized description text rather than the enum values.
            return sx.CompareTo(sy);
        }

        /// <summary>
        /// Looks up the enum member's field by reflection. An undefined numeric value has no field,
        /// and a member without attributes also returns ToString(). Otherwise it returns the first
        /// DescriptionAttribute's text, or null if only other attributes are present.
        /// </summary>
        public static String GetDescription(KamCsvImportColumnTyp typ)
        {
            var fieldInfo = typeof(KamCsvImportColumnTyp).GetField(typ.ToString());

            if (fieldInfo == null)
            {
                return typ.ToString();
            }
            var attribs = fieldInfo.GetCustomAttributes(false);

            if (attribs.Length == 0)
            {
                return typ.ToString();
            }
            return attribs.OfType<System.ComponentModel.DescriptionAttribute>().FirstOrDefault()?.Description;
        }
    }
}
