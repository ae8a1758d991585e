/*
 * Computes customer-info values for a person: a SpreadsheetGear workbook evaluates formula values,
 * and group totals are sums of numeric and formula values. The static LoadPersonValues overloads
 * load a person with its address and read the person's stored values into a dictionary keyed by
 * value id. They then add placeholder entries for combination values and active defaults, and run
 * a KundeninfoCalc over the group tree. An instance shares that dictionary with
 * KundeninfoFormelParser and adds entries to it. CalcStructure or CalcGroupStructure must run
 * before any value is calculated because they create the parser, and Dispose closes the workbook
 * that the first formula evaluation creates.
 */
using System;
using System.Collections.Generic;
using SpreadsheetGear;
using System.Globalization;
using Vallalia;

namespace DrariRia
{
    public sealed class KundeninfoCalc : IDisposable
    {
        #region Fields

        /// <summary>
        /// Values keyed by KundeninfoWert id. The caller's dictionary itself is kept, so entries
        /// added during calculation are visible to the caller.
        /// </summary>
        readonly private Dictionary<long, KundeninfoWertPerson> _valuesPerson;   
        readonly private List<KundeninfoGruppe> _mainGroupsList;
        /// <summary>
        /// Recreated by each public Calc method; nested CalcValue calls switch its Formel, so they
        /// share it as state.
        /// </summary>
        private KundeninfoFormelParser _formelParser;
        private IWorkbook _workbook;
        /// <summary>
        /// Ids of the formulas on the current recursion path; meeting one of them again means a
        /// cycle.
        /// </summary>
        readonly private List<long> _formelIdEndlessLoopCache;

        #endregion

        #region Construtors

        public KundeninfoCalc(IEnumerable<KundeninfoGruppe> mainGroups, Dictionary<long, KundeninfoWertPerson> valuesPerson)
        {
            // The group sequence is copied into a list, and a null sequence makes this List
            // constructor throw ArgumentNullException.
            _mainGroupsList = new List<KundeninfoGruppe>(mainGroups);
            _valuesPerson = valuesPerson ?? throw new ArgumentNullException(nameof(valuesPerson));
            _formelIdEndlessLoopCache = new List<long>();
        }

        #endregion

        #region Methods

        public void CalcStructure()
        {
            // A new parser sees the current group list and value dictionary, including entries
            // added by earlier runs.
            _formelParser = new KundeninfoFormelParser(_mainGroupsList, _valuesPerson);

            foreach (KundeninfoGruppe mainGroup in _mainGroupsList)
            {
                this.CalcStructure(mainGroup);
            }
        }

        public void CalcGroupStructure(KundeninfoGruppe mainGroup)
        {
            _formelParser = new KundeninfoFormelParser(_mainGroupsList, _valuesPerson);

            this.CalcStructure(mainGroup);
        }

        private void CalcStructure(KundeninfoGruppe group)
        {
            foreach (KundeninfoWert value in group.Values)
            {
                // Each top-level value starts with an empty path, so ids left from an earlier
                // value are not mistaken for a cycle.
                _formelIdEndlessLoopCache.Clear();
                this.CalcValue(value);
            }

            foreach (KundeninfoGruppe children in group.Childs)
            {
                this.CalcStructure(children);
            }

            return;
        }

        private void CalcValue(KundeninfoWert value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Only formula values that are not deleted are calculated; all others keep their
            // stored data.
            if (value.Datentyp != KundeninfoDatentyp.Formel || value.Geloescht)
            {
                return;
            }

            // Example: formula A references B and B references A. CalcValue(A) records A, recurses
            // into B and records B, then meets A again and sets the loop message instead of
            // recursing without end.
            if (_formelIdEndlessLoopCache.Contains(value.Id))
            {
                value.CalcErrorMsg = "Diese Formel enthält eine Endlosschleife.";
                return;
            }

            _formelIdEndlessLoopCache.Add(value.Id);

            // Points the parser at this formula so that EnumerateFormelValues yields the values it
            // references.
            _formelParser.Formel = value.Formel;

            // rekursiv alle Kinder berechnen..
            foreach (KundeninfoWert child in _formelParser.EnumerateFormelValues)
            {
                this.CalcValue(child);
                // The child's recursive call left the parser on the child's formula; resetting it
                // here means both the loop and the later ParsedFormel read work on this value's
                // formula.
                _formelParser.Formel = value.Formel; // weiter als der Callstack ist, wird die verwendete Formel geändert
            }

            // Removing the id once the children are done lets a formula that is referenced twice
            // without a cycle be evaluated both times. For example, if A = B + C and both B and C
            // use D, the path is {A,B,D} and later {A,C,D}.
            _formelIdEndlessLoopCache.Remove(value.Id);

            // eigenen Wert berechnen
            KundeninfoWertPerson valuePerson;
            // An entry is created even when the formula later turns out empty or fails, so every
            // calculated formula has a person value.
            if (!_valuesPerson.TryGetValue(value.Id, out valuePerson))
            {
                valuePerson = new KundeninfoWertPerson { KundeninfoWert = value };
                _valuesPerson.Add(value.Id, valuePerson);
            }

            string parsedFomrel = _formelParser.ParsedFormel;
            // An empty parsed formula leaves the value untouched.
            if (string.IsNullOrEmpty(parsedFomrel))
            {
                return;
            }

            // Created once per instance with the current culture, background calculation off and
            // manual calculation mode.
            if(_workbook == null)
            {
                _workbook = Factory.GetWorkbook(CultureInfo.CurrentCulture);
                _workbook.WorkbookSet.BackgroundCalculation = false;
                _workbook.WorkbookSet.Calculation = Calculation.Manual;
            }

            // The parsed formula is evaluated against the first worksheet of the workbook.
            object returnValue = _workbook.Worksheets[0].EvaluateValue(parsedFomrel);
            if (returnValue is ValueError)
            {
                var msg = "Die eingegebene Formel \"" + parsedFomrel + "\", in der Gruppe \"" + value.Bezeichnung + "\", konnte nicht berechnet werden. Fehlercode: " + returnValue.ToString().ToUpper();
                // Messages accumulate line by line, so both a loop message and a later evaluation
                // error stay on the value.
                if (string.IsNullOrEmpty(value.CalcErrorMsg))
                {
                    value.CalcErrorMsg = msg;
                }
                else
                {
                    value.CalcErrorMsg += Environment.NewLine + msg;
                }

                return;
            }

            // Only numeric results are stored; any other non-error result leaves WertNumerisch
            // unchanged.
            if (returnValue is double)
            {
                valuePerson.WertNumerisch = Convert.ToDecimal(returnValue);
            }
        }

        public void Dispose()
        {
            if (_workbook != null)
            {
                // Closes the workbook and clears the field, so a later calculation on this
                // instance creates a new one.
                _workbook.Close();
                _workbook = null;
            }

            if (_formelParser != null)
            {
                _formelParser = null;
            }
        }

        public static Dictionary<long, KundeninfoWertPerson> LoadPersonValues(string laufwerk, long personId)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentNullException(nameof(laufwerk));
            }

            // A non-positive person id is rejected before any pool is opened.
            if (personId <= 0)
            {
                throw new ArgumentNullException(nameof(personId));
            }

            // The pool opened here is disposed once the values have been loaded and calculated.
            using (var managerPool = new ManagerPool(laufwerk))
            {
                return LoadPersonValues(managerPool, personId);
            }
        }

        public static Dictionary<long, KundeninfoWertPerson> LoadPersonValues(ManagerPool pool, long personId)
        {
            Person person = pool.GetManager<PersonManager>().LoadPerson(personId);
            // Loads the person and the main group tree, then delegates to the overload that takes
            // both.
            return LoadPersonValues(pool, person, pool.GetManager<KundeninfoGruppeManager>().LoadHauptgruppen(true));
        }

        public static Dictionary<long, Dictionary<long, KundeninfoWertPerson>> LoadPersonsValues(ManagerPool pool, IEnumerable<Person> persons, List<KundeninfoGruppe> mainGroupsList)
        {
            var valuesPersons = new Dictionary<long, Dictionary<long, KundeninfoWertPerson>>();
            foreach (Person person in persons)
            {
                // Persons with id 0 and repeated ids are skipped, so each key holds the values of
                // its first occurrence; every person is calculated against the same group list.
                if (person.Id != 0 && !valuesPersons.ContainsKey(person.Id))
                {
                    valuesPersons.Add(person.Id, LoadPersonValues(pool, person, mainGroupsList));
                }
            }
            return valuesPersons;
        }

        public static Dictionary<long, KundeninfoWertPerson> LoadPersonValues(ManagerPool pool, Person person, List<KundeninfoGruppe> mainGroupsList)
        {
            if (pool == null)
            {
                throw new ArgumentNullException(nameof(pool));
            }

            if (person == null)
            {
                throw new ArgumentNullException(nameof(person));
            }

            if (mainGroupsList == null)
            {
                throw new ArgumentNullException(nameof(mainGroupsList));
            }

            var anschriftenManager = pool.GetManager<AnschriftManager>();

            // Loads AnschriftWohnort for a natural person or AnschriftUntern for a legal person,
            // with country and municipality, before the values are calculated; other person types
            // load no address.
            var natuerlich = person as NatuerlichePerson;
            if (natuerlich != null)
            {
                pool.GetManager<NatuerlichePersonManager>().LoadAnschriftWohnort(natuerlich, false);
                // Country and municipality are loaded only when the address property has a value.
                if (natuerlich.AnschriftWohnort.Eigenschaft != null)
                {
                    anschriftenManager.LoadLand((Anschrift)natuerlich.AnschriftWohnort.Eigenschaft, false);
                }
                if (natuerlich.AnschriftWohnort.Eigenschaft != null)
                {
                    anschriftenManager.LoadGemeinde((Anschrift)natuerlich.AnschriftWohnort.Eigenschaft, false);
                }
            }
            else
            {
                var juristisch = person as JuristischePerson;
                if (juristisch != null)
                {
                    pool.GetManager<JuristischePersonManager>().LoadAnschriftUntern(juristisch, false);
                    if (juristisch.AnschriftUntern.Eigenschaft != null)
                    {
                        anschriftenManager.LoadLand(juristisch.AnschriftUntern.Eigenschaft, false);
                    }
                    if (juristisch.AnschriftUntern.Eigenschaft != null)
                    {
                        anschriftenManager.LoadGemeinde(juristisch.AnschriftUntern.Eigenschaft, false);
                    }
                }
            }

            // Personwerte laden
            var valuesPerson = pool.GetManager<KundeninfoWertPersonManager>().LoadPersonWerte(person.Id);

            // die Werteobjekte für Kombinationen und Vorgabewerte erzeugen
            CreatePersonValueItems(person, valuesPerson, mainGroupsList);
            // Runs after the combination entries have been added, so a definition that already has
            // an entry is not given a default placeholder.
            CreateDefaultValueItems(person, valuesPerson, mainGroupsList);

            // The calculator works on valuesPerson itself, so formula results and new entries end
            // up in the returned dictionary; the using block closes the workbook afterwards.
            using (KundeninfoCalc calc = new KundeninfoCalc(mainGroupsList, valuesPerson))
            {
                calc.CalcStructure();
            }

            return valuesPerson;
        }

        private static void CreateDefaultValueItems(Person p, Dictionary<long, KundeninfoWertPerson> valuesPerson, List<KundeninfoGruppe> mainGroupsList)
        {
            var defaultValues = new List<KundeninfoWert>();
            GetMissingDefaultValueItems(mainGroupsList, valuesPerson, ref defaultValues);

            foreach (KundeninfoWert value in defaultValues)
            {
                // Each placeholder holds the person and the value definition and is flagged
                // Geloescht.
                KundeninfoWertPerson wertPerson = new KundeninfoWertPerson {Person = p, KundeninfoWert = value, Geloescht = true};
                // A definition reached twice in the tree is added only once.
                if (!valuesPerson.ContainsKey(value.Id))
                {
                    valuesPerson.Add(value.Id, wertPerson);
                }
            }
        }

        private static void GetMissingDefaultValueItems(IEnumerable<KundeninfoGruppe> groups, Dictionary<long, KundeninfoWertPerson> valuesPerson, ref List<KundeninfoWert> defaultValues)
        {
            foreach (KundeninfoGruppe group in groups)
            {
                foreach (KundeninfoWert value in group.Values)
                {
                    // Collects, depth first across the whole tree, the active defaults missing
                    // from the dictionary; the list passed by ref is filled in place.
                    if (value.DefaultAktiv && !valuesPerson.ContainsKey(value.Id))
                    {
                        defaultValues.Add(value);
                    }
                }

                GetMissingDefaultValueItems(group.Childs, valuesPerson, ref defaultValues);
            }
        }

        private static void CreatePersonValueItems(Person p, Dictionary<long, KundeninfoWertPerson> valuesPerson , IEnumerable<KundeninfoGruppe> groupList)
        {
            foreach (var group in groupList)
            {
                // Each group's own values are handled before its child groups, recursively over
                // the whole tree.
                CreatePersonValueItems(p , group.Values, valuesPerson);
                CreatePersonValueItems(p, valuesPerson, group.Childs);
            }
        }

        private static void CreatePersonValueItems(Person p, IEnumerable<KundeninfoWert> values, Dictionary<long, KundeninfoWertPerson> valuesPerson)
        {
            // A group without a value list is skipped.
            if (values == null)
            {
                return;
            }

            foreach (KundeninfoWert value in values)
            {
                // When no entry was loaded for a combination value, it gets an entry holding only
                // the person and the definition.
                if (value.Datentyp == KundeninfoDatentyp.Datenkombination && !valuesPerson.ContainsKey(value.Id))
                {
                    KundeninfoWertPerson valueItem = new KundeninfoWertPerson {Person = p, KundeninfoWert = value};
                    valuesPerson.Add(value.Id, valueItem);
                }
            }
        }

        public static Dictionary<long, decimal> CalcSum(IEnumerable<KundeninfoGruppe> groupList, Dictionary<long, KundeninfoWertPerson> valuesPerson)
        {
            // Maps each group id in the tree to the total of its own numeric and formula values
            // plus those of all its descendants.
            Dictionary<long, decimal> sumDict = new Dictionary<long, decimal>();
            foreach (var group in groupList)
            {
                CalcSum(sumDict, group, valuesPerson);
            }
            return sumDict;
        }

        private static decimal CalcSum(Dictionary<long, decimal> sumDict, KundeninfoGruppe group, Dictionary<long, KundeninfoWertPerson> valuesPerson)
        {
            // Example: a group with values 10 and 5 and one child group totalling 3 gets 18, and
            // the child's 3 is recorded under its own id.
            decimal sum = 0;
            foreach (KundeninfoWert value in group.Values)
            {
                if (value.Datentyp == KundeninfoDatentyp.Numerisch || value.Datentyp == KundeninfoDatentyp.Formel)
                {
                    KundeninfoWertPerson valuePerson;
                    if (valuesPerson.TryGetValue(value.Id, out valuePerson))
                    {
                        sum += valuePerson.WertNumerisch;
                    }
                }

            }

            foreach (KundeninfoGruppe children in group.Childs)
            {
                sum += CalcSum(sumDict, children, valuesPerson);
            }

            // If a group id occurs twice, the first total computed is kept.
            if (!sumDict.ContainsKey(group.Id))
            {
                sumDict.Add(group.Id, sum);
            }

            return sum;
        }

        /// <summary>
        /// Returns the same total for a single group without recording sums per group; a null group
        /// yields 0, and a null dictionary adds nothing, so the result is 0.
        /// </summary>
        internal static decimal CalcSum(KundeninfoGruppe group, Dictionary<long, KundeninfoWertPerson> valuesPerson)
        {
            decimal sum = 0;
            if (group == null)
            {
                return sum;
            }

            foreach (KundeninfoWert value in group.Values)
            {
                if (value.Datentyp == KundeninfoDatentyp.Numerisch || value.Datentyp == KundeninfoDatentyp.Formel)
                {
                    KundeninfoWertPerson valuePerson;
                    if (valuesPerson != null && valuesPerson.TryGetValue(value.Id, out valuePerson))
                    {
                        sum += valuePerson.WertNumerisch;
                    }
                }

            }

            foreach (KundeninfoGruppe children in group.Childs)
            {
                sum += CalcSum(children, valuesPerson);
            }

            return sum;
        }

        #endregion
    }
}
