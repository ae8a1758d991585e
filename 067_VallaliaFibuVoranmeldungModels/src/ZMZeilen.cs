/*
 * Holds, per tax year, the fixed set of ZM form lines and their Kennziffern, indexed both by line
 * number and by Kennziffer number. GetZMZeilen picks the nested version class for a year. Each
 * version's constructor registers its lines through Add, which fills both dictionaries and links
 * each line back to this container. Enumeration yields the lines in ascending line order. The
 * abstract members expose the special Kennziffern, the manually editable subset and a fixed amount
 * per version.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    /// <summary>
    /// Ein Zeilencontainer der die Description zu den benötigten Zusätlichen Zeilen hält
    /// für die ZM-Exportdatei
    /// </summary>
    [Serializable]
    public abstract class ZMZeilen : IEnumerable<ZMZeile>
    {
        /// <summary>
        /// Each version assigns this, KzWiderruf and KzBerichtigteAnmeldung in its constructor to
        /// the same instance it stores in the line, so the dictionaries and these properties return
        /// one object.
        /// </summary>
        public abstract ZMKennziffer KzMonatlich { get; }
        public abstract ZMKennziffer KzWiderruf { get; }
        public abstract ZMKennziffer KzBerichtigteAnmeldung { get; }

        /// <summary>
        /// KZ910 und möglicherweise KZ911
        /// </summary>
        public abstract ZMKennziffer KzUstNrId { get; }
        /// <summary>
        /// Every version shown returns 50000.
        /// </summary>
        public abstract decimal BetragPflichtIntervallwechsel { get; }

        /// <summary>
        /// Unsupported years throw here, because lastYearAsDefault is false.
        /// </summary>
        public static ZMZeilen GetZMZeilen(int jahr) => GetZMZeilen(jahr, false);

        /// <summary>
        /// bestimm zum Jahr die Klasse die dann verwendet wird
        /// </summary>
        public static ZMZeilen GetZMZeilen(int jahr, bool lastYearAsDefault)
        {
            // 2020 and 2021 both get ZMZeilen2021, but Jahr keeps the requested year. For example,
            // 2024 yields a ZMZeilen2023 with Jahr 2024 when lastYearAsDefault is true, and an
            // ArgumentException otherwise.
            return jahr switch
            {
                2023 => new ZMZeilen2023(jahr),
                2022 => new ZMZeilen2022(jahr),
                2021 => new ZMZeilen2021(jahr),
                2020 => new ZMZeilen2021(jahr),
                _ => lastYearAsDefault ? new ZMZeilen2023(jahr) : throw new ArgumentException($"Das Jahr {jahr} wird in der ZM noch nicht unterstützt"),
            };
        }


        /// <summary>
        /// Für welches Jahr  werden diese Beschreibungen verwendet.
        /// </summary>
        public int Jahr { get; }
        /// <summary>
        /// Die Collection hält die Zeileninformation
        /// </summary>
        public SortedDictionary<int, ZMZeile> DictNachZeilennummer { get => _dictZeilen; }
        /// <summary>
        /// Die Collection die nach KZ die Zusaetlichen Zeilen hält
        /// </summary>
        public Dictionary<long, ZMKennziffer> DictNachKennzahl { get => _dictUStVaKennziffern; }

        /// <summary>
        /// Returns a new dictionary built from DictNachKennzahl, so adding or removing entries
        /// leaves the container's own index unchanged.
        /// </summary>
        public abstract Dictionary<long, ZMKennziffer> GetManualEditableKennziffern();

        /// <summary>
        /// Keyed by ZMZeile.Zeile, and its sorted order drives enumeration.
        /// </summary>
        readonly SortedDictionary<int, ZMZeile> _dictZeilen;
        /// <summary>
        /// Keyed by ZMKennziffer.Kennziffer across all lines, so a Kennziffer number can be
        /// registered on only one line.
        /// </summary>
        readonly Dictionary<long, ZMKennziffer> _dictUStVaKennziffern;

        /// <summary>
        /// Private, so only the nested version classes can derive. Both indexes start empty and are
        /// filled by the derived constructor through Add.
        /// </summary>
        ZMZeilen(int jahr)
        {
            _dictZeilen = new SortedDictionary<int, ZMZeile>();
            _dictUStVaKennziffern = new Dictionary<long, ZMKennziffer>();
            Jahr = jahr;
        }

        /// <summary>
        /// Hier können all die Belange der beschreibenden Zeilen gefunden werden
        /// </summary>
        private void Add(ZMZeile zeile)
        {
            // Dictionary.Add throws on a repeated line number, so each version must use distinct
            // Zeile values.
            _dictZeilen.Add(zeile.Zeile, zeile);

            // Also throws on a Kennziffer already registered by an earlier line; the line itself
            // has then already been stored in _dictZeilen.
            zeile.Kennziffern.ForEach(x => _dictUStVaKennziffern.Add(x.Kennziffer, x));
            // Lets a line reach its container; the setter is internal, so only this assembly can
            // assign it.
            zeile.Container = this;
        }

        public IEnumerator<ZMZeile> GetEnumerator()
        {
            // Yields lines in ascending Zeile order, e.g. 3, 4, 5, 6 for the versions below.
            return _dictZeilen.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic form returns the same sorted sequence.
            return _dictZeilen.Values.GetEnumerator();
        }

        #region Versionen
        /// <summary>
        /// Die ZM nach der Änderung 2021
        /// </summary>
        private class ZMZeilen2023 : ZMZeilen
        {
            internal ZMZeilen2023(int jahr) : base(jahr)
            {
                // The assignment inside the collection expression puts the new Kennziffer both in
                // the get-only override property and in the line's list; a get-only auto property
                // can be set only in a constructor.
                Add(new ZMZeile(0, 3, "", [KzBerichtigteAnmeldung = new ZMKennziffer(3, "Berichtigte Anmeldung")]));
                // Kennziffer 4 is kept in no property and is reachable only through the
                // dictionaries.
                Add(new ZMZeile(0, 4, "", [new ZMKennziffer(4, "Eventuell Einlagebögen")]));
                Add(new ZMZeile(0, 5, "", [KzMonatlich = new ZMKennziffer(5, "Die in § 18a Abs. 1 Satz 2 enthaltene Regelung nehme ich nicht in Anspruch. Ich gebe die ZM künftig monatlich ab. Diese Anzeige bindet mich bis zum Zeitpunkt des Widerrufes, zumindestens für die Dauer von 12 Kalendermonaten. ")]));
                Add(new ZMZeile(0, 6, "", [KzWiderruf = new ZMKennziffer(6, "Widerruf meiner Anzeige nach § 18a Abs. 1 UStG")]));
            }

            public override decimal BetragPflichtIntervallwechsel { get => 50000; }
            public override ZMKennziffer KzMonatlich { get; }
            public override ZMKennziffer KzWiderruf { get; }
            public override ZMKennziffer KzBerichtigteAnmeldung { get; }
            public override ZMKennziffer KzUstNrId { get; }

            public override Dictionary<long, ZMKennziffer> GetManualEditableKennziffern()
            {
                // Kennziffer 4 is left out, so with the lines registered above the result holds
                // keys 3, 5 and 6.
                var manEditKz = new long[] { 3, 5, 6 };

                return DictNachKennzahl.Where(x => manEditKz.Contains(x.Key)).ToDictionary(p => p.Key, p => p.Value);
            }
        }

        /// <summary>
        /// Die ZM nach der Änderung 2021
        /// </summary>
        private class ZMZeilen2022 : ZMZeilen
        {
            internal ZMZeilen2022(int jahr) : base(jahr)
            {
                // Registers the same four lines and Kennziffern as ZMZeilen2023.
                Add(new ZMZeile(0, 3, "", [KzBerichtigteAnmeldung = new ZMKennziffer(3, "Berichtigte Anmeldung")]));
                Add(new ZMZeile(0, 4, "", [new ZMKennziffer(4, "Eventuell Einlagebögen")]));
                Add(new ZMZeile(0, 5, "", [KzMonatlich = new ZMKennziffer(5, "Die in § 18a Abs. 1 Satz 2 enthaltene Regelung nehme ich nicht in Anspruch. Ich gebe die ZM künftig monatlich ab. Diese Anzeige bindet mich bis zum Zeitpunkt des Widerrufes, zumindestens für die Dauer von 12 Kalendermonaten. ")]));
                Add(new ZMZeile(0, 6, "", [KzWiderruf = new ZMKennziffer(6, "Widerruf meiner Anzeige nach § 18a Abs. 1 UStG")]));
            }

            public override decimal BetragPflichtIntervallwechsel { get => 50000; }
            public override ZMKennziffer KzMonatlich { get; }
            public override ZMKennziffer KzWiderruf { get; }
            public override ZMKennziffer KzBerichtigteAnmeldung { get; }
            public override ZMKennziffer KzUstNrId { get; }

            public override Dictionary<long, ZMKennziffer> GetManualEditableKennziffern()
            {
                var manEditKz = new long[] { 3, 5, 6 };

                return DictNachKennzahl.Where(x => manEditKz.Contains(x.Key)).ToDictionary(p => p.Key, p => p.Value);
            }
        }
        /// <summary>
        /// Die ZM nach der Änderung 2021 gültig ab 01.11.2021
        /// </summary>
        private class ZMZeilen2021 : ZMZeilen
        {
            internal ZMZeilen2021(int jahr) : base(jahr)
            {
                // Also registers the same four lines as the other versions.
                Add(new ZMZeile(0, 3, "", [KzBerichtigteAnmeldung = new ZMKennziffer(3, "Berichtigte Anmeldung")]));
                Add(new ZMZeile(0, 4, "", [new ZMKennziffer(4, "Eventuell Einlagebögen")]));
                Add(new ZMZeile(0, 5, "", [KzMonatlich = new ZMKennziffer(5, "Die in § 18a Abs. 1 Satz 2 enthaltene Regelung nehme ich nicht in Anspruch. Ich gebe die ZM künftig monatlich ab. Diese Anzeige bindet mich bis zum Zeitpunkt des Widerrufes, zumindestens für die Dauer von 12 Kalendermonaten. ")]));
                Add(new ZMZeile(0, 6, "", [KzWiderruf = new ZMKennziffer(6, "Widerruf meiner Anzeige nach § 18a Abs. 1 UStG")]));
            }

            public override decimal BetragPflichtIntervallwechsel { get => 50000; }
            public override ZMKennziffer KzMonatlich { get; }
            public override ZMKennziffer KzWiderruf { get; }
            public override ZMKennziffer KzBerichtigteAnmeldung { get; }
            public override ZMKennziffer KzUstNrId { get; }

            public override Dictionary<long, ZMKennziffer> GetManualEditableKennziffern()
            {
                var manEditKz = new long[] { 3, 5, 6 };

                // Same filter as in the other versions, giving keys 3, 5 and 6.
                return DictNachKennzahl.Where(x => manEditKz.Contains(x.Key)).ToDictionary(p => p.Key, p => p.Value);
            }
        }
        #endregion
    }
}
