/*
 * Turns fiscal-year and key-date placeholders into one formatted text each. For each placeholder
 * type, GetAllowedArguments lists the accepted argument combinations. GetKuerzelValue picks the
 * key date, using the balance date for plain types and the Fibu date for Fibu types. It then
 * either formats that date directly or maps it onto the fiscal period that contains it.
 * GetZeitraumDate shifts the date to the start or end of that period, and GetZeitraum applies
 * GetZeitraumDateTimeEx with the arguments before formatting. GetMonth counts month steps inside
 * the period and does not use GetZeitraum.
 */
namespace Vallalia.Beratung {
    using System;
    using System.Collections.Generic;
    using Vallalia.Beratung.Objects;

    [Serializable()]
    class BausteinKuerzelZeitraeume : BausteinKuerzelBase {

        #region constructor
        internal BausteinKuerzelZeitraeume(BausteinKuerzelTyp typ)
            : base(typ) {

        }
        #endregion constructor

        #region public properties
        public override BausteinGruppen Gruppe {
            get {
                return BausteinGruppen.Zeitraumsdaten;
            }
        }
        #endregion public properties

        #region public methods
        /// <summary>
        /// Each inner list is one allowed combination, so begin, end and key-date types accept two
        /// alternatives, with or without Monat. Boolean1 is offered only for the begin types and
        /// Boolean2 only with Monat for the key-date types. Month counts accept only Jahr, and
        /// Today accepts only Format. Other types get an empty list.
        /// </summary>
        public override List<List<ArgumentenNamen>> GetAllowedArguments() {
            List<List<ArgumentenNamen>> args = new List<List<ArgumentenNamen>>();
            if (Typ == BausteinKuerzelTyp.WJBeginn || Typ == BausteinKuerzelTyp.WJBeginnFibu) {
                args.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] {
                    ArgumentenNamen.Jahr, ArgumentenNamen.Format, ArgumentenNamen.Boolean1}));
                args.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] {
                    ArgumentenNamen.Jahr, ArgumentenNamen.Monat, ArgumentenNamen.Format, ArgumentenNamen.Boolean1}));
            } else if (Typ == BausteinKuerzelTyp.WJEnde || Typ == BausteinKuerzelTyp.WJEndeFibu) {
                args.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] {
                    ArgumentenNamen.Jahr, ArgumentenNamen.Format}));
                args.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] {
                    ArgumentenNamen.Jahr, ArgumentenNamen.Monat, ArgumentenNamen.Format}));
            } else if (Typ == BausteinKuerzelTyp.Stichtag || Typ == BausteinKuerzelTyp.StichtagFibu) {
                args.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] {
                    ArgumentenNamen.Jahr, ArgumentenNamen.Format}));
                args.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] {
                    ArgumentenNamen.Jahr, ArgumentenNamen.Monat, ArgumentenNamen.Format, ArgumentenNamen.Boolean2}));
            } else if (Typ == BausteinKuerzelTyp.WJMonth || Typ == BausteinKuerzelTyp.StichtagMonth ||
                       Typ == BausteinKuerzelTyp.WJMonthFibu || Typ == BausteinKuerzelTyp.StichtagMonthFibu) {
                args.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Jahr }));
            } else if (Typ == BausteinKuerzelTyp.Today) {
                args.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Format }));
            }
            return args;
        }
        /// <summary>
        /// Every branch assigns value exactly once, so the returned list always holds one string.
        /// </summary>
        public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments) {
            List<string> elements = new List<string>();
            string value = string.Empty;
            if (Typ == BausteinKuerzelTyp.WJBeginn) {
                // With Boolean1 set and a stored period start present (above DateTime.MinValue),
                // that start is formatted directly. This bypasses the period lookup and
                // GetZeitraumDateTimeEx, so Jahr and Monat have no effect on this path.
                if ((arguments[ArgumentenNamen.Boolean1] != null ? arguments[ArgumentenNamen.Boolean1].Boolean : false) &&
                    baustein.StichTagBilanzBeginn > DateTime.MinValue) {
                    value = Baustein.FormattedValue(arguments, baustein.StichTagBilanzBeginn);
                } else {
                    value = GetZeitraumDate(baustein, baustein.BausteinAdresse,
                                            baustein.StichTagBilanz, true, arguments);
                }
            } else if (Typ == BausteinKuerzelTyp.WJEnde) {
                value = GetZeitraumDate(baustein, baustein.BausteinAdresse,
                                              baustein.StichTagBilanz, false, arguments);
            } else if (Typ == BausteinKuerzelTyp.Stichtag) {
                DateTime dt = baustein.StichTagBilanz;
                // Boolean2 replaces the key date by the start of the period containing it. If no
                // period contains it, the key date is used unchanged.
                bool wjEndStichtag =arguments[ArgumentenNamen.Boolean2] != null
                        ? arguments[ArgumentenNamen.Boolean2].Boolean : false;
                if (wjEndStichtag) {
                    BausteinZeitraum zr = baustein.GetZeitraeume(baustein.BausteinAdresse).GetZeitraumByDate(dt);
                    if (zr != null) dt = zr.Beginn;
                }
                value = GetZeitraum(baustein.BausteinAdresse, baustein, dt, arguments);
            } else if (Typ == BausteinKuerzelTyp.Today) {
                // The current local time is formatted directly and never passes through
                // GetZeitraumDateTimeEx, which matches Format being the only allowed argument.
                value = Baustein.FormattedValue(arguments, System.DateTime.Now);
            } else if (Typ == BausteinKuerzelTyp.WJMonth) {
                // A key date at or before the OLE Automation zero date counts as unset and yields
                // the message instead of a count.
                if (baustein.StichTagBilanz > DateTime.FromOADate(0))
                    value = GetMonth(baustein, baustein.BausteinAdresse, baustein.StichTagBilanz, true, arguments);
                else
                    value = "Stichtag fehlt!";
            } else if (Typ == BausteinKuerzelTyp.StichtagMonth) {
                if (baustein.StichTagBilanz > DateTime.FromOADate(0))
                    value = GetMonth(baustein, baustein.BausteinAdresse, baustein.StichTagBilanz, false, arguments);
                else
                    value = "Stichtag fehlt!";
            } else if (Typ == BausteinKuerzelTyp.WJBeginnFibu) {
                // Fibu counterpart of the WJBeginn branch, using the Fibu start and key date.
                if ((arguments[ArgumentenNamen.Boolean1] != null ? arguments[ArgumentenNamen.Boolean1].Boolean : false) &&
                    baustein.StichTagFibuBeginn > DateTime.MinValue) {
                    value = Baustein.FormattedValue(arguments, baustein.StichTagFibuBeginn);
                } else {
                    value = GetZeitraumDate(baustein, baustein.BausteinAdresse, baustein.StichTagFibu, true, arguments);
                }
            } else if (Typ == BausteinKuerzelTyp.WJEndeFibu) {
                value = GetZeitraumDate(baustein, baustein.BausteinAdresse, baustein.StichTagFibu, false, arguments);
            } else if (Typ == BausteinKuerzelTyp.StichtagFibu) {
                DateTime dt = baustein.StichTagFibu;
                bool wjEndStichtag = arguments[ArgumentenNamen.Boolean2] != null
                        ? arguments[ArgumentenNamen.Boolean2].Boolean : false;
                if (wjEndStichtag) {
                    BausteinZeitraum zr = baustein.GetZeitraeume(baustein.BausteinAdresse).GetZeitraumByDate(dt);
                    if (zr != null) dt = zr.Beginn;
                }
                value = GetZeitraum(baustein.BausteinAdresse, baustein, dt, arguments);
            } else if (Typ == BausteinKuerzelTyp.WJMonthFibu) {
                if (baustein.StichTagFibu > DateTime.FromOADate(0))
                    value = GetMonth(baustein, baustein.BausteinAdresse, baustein.StichTagFibu, true, arguments);
                else
                    value = "Fibu Stichtag fehlt!";
            } else if (Typ == BausteinKuerzelTyp.StichtagMonthFibu) {
                if (baustein.StichTagFibu > DateTime.FromOADate(0))
                    value = GetMonth(baustein, baustein.BausteinAdresse, baustein.StichTagFibu, false, arguments);
                else
                    value = "Fibu Stichtag fehlt!";
            } else {
                value = string.Format("Unbekanntes Zeitraumskürzel {0}!",
                                           Typ.Nummer);
            }
            elements.Add(value);
            return elements;
        }

        #endregion public methods

        #region private methods
        /// <summary>
        /// A date at or before the OLE Automation zero is passed on unchanged, as is a date that
        /// lies in no period. Otherwise it becomes the period's Beginn when wjBeginn is true, or
        /// its Ende when it is false.
        /// </summary>
        private string GetZeitraumDate(Baustein baustein, BausteinAdresse adresse, DateTime dt, bool wjBeginn,ArgumentNameCollection arguments) {
            BausteinZeitraum zr;
            if (dt > DateTime.FromOADate(0)) {
                if ((zr = baustein.GetZeitraeume(adresse).GetZeitraumByDate(dt)) != null)
                    dt = wjBeginn ? zr.Beginn : zr.Ende;
            }
            return GetZeitraum(adresse, baustein, dt, arguments);
        }
        private string GetMonth(Baustein baustein, BausteinAdresse adresse, DateTime stichtag,
                                    bool withWjEnd, ArgumentNameCollection arguments) {
            BausteinZeitraum zr;
            // The adjustment always uses the Stichtag type, not this instance's Typ, so every
            // month-count placeholder resolves its date the same way.
            DateTime dtErmittelt = baustein.GetZeitraumDateTimeEx(adresse, BausteinKuerzelTyp.Stichtag, stichtag, arguments);
            if ((zr = baustein.GetZeitraeume(adresse).GetZeitraumByDate(dtErmittelt)) != null) {
                DateTime m1 = zr.Beginn;
                // withWjEnd counts up to the period end; otherwise it counts only up to the
                // resolved key date.
                DateTime m2 = withWjEnd ? zr.Ende : dtErmittelt;
                int monat = 0;
                // Counts month steps from the period start while they stay on or before m2. Take a
                // twelve-month period starting on the 1st of a month. With withWjEnd, the starts
                // of months 1 to 12 qualify, giving 12. With a key date on the 15th of the third
                // month, the starts of months 1 to 3 qualify, giving 3.
                for (dtErmittelt = m1; dtErmittelt <= m2; dtErmittelt = dtErmittelt.AddMonths(1)) {
                    monat++;
                }
                return monat.ToString();
            }
            // No period contains the resolved date, so a message is returned instead of a number.
            return "WJ fehlt!";
        }
        private string GetZeitraum(BausteinAdresse adresse, Baustein baustein,
                                   DateTime dtErmittelt, ArgumentNameCollection arguments) {
            // Passes this instance's Typ, so the adjustment can differ between Bilanz and Fibu,
            // begin, end and key-date placeholders.
            DateTime dt = baustein.GetZeitraumDateTimeEx(adresse, Typ, dtErmittelt, arguments);
            return Baustein.FormattedValue(arguments, dt);
        }
        #endregion private methods
    }
}
