/*
 * Finds which tax registrations (Steuerpflicht entries) of the partner's Person apply on a given
 * day, and gives access to the partner's accounts and capital assignments. GetSteuerpflicht,
 * GetGcdSteuerpflicht and GetSteuerpflichten read Person.Steuerpflichten only when
 * SteuerpflichtenLoaded is true. They skip entries where either the assignment or its
 * Steuerpflicht is flagged Geloescht, and they compare calendar dates only. GetSteuerNr takes its
 * result from GetSteuerpflicht, and GetGcdSteuerpflicht ranks the list returned by
 * GetSteuerpflichten by tax type. Konten is created on first use and passes each of its list
 * changes on as a property change of this object.
 */
using System;
using System.Collections.Generic;
using Vallalia.ComponentModel;
using Vallalia.Steuern;
using Vallalia.Utils;
using Vallalia;

namespace DrariRia
{
    public partial class GesellschafterBase
    {
        /// <summary>
        /// Only a NatuerlichePerson yields a tax ID here; any other kind of Person, or no Person at
        /// all, gives null.
        /// </summary>
        public string SteuerIDNr
        {
            get
            {
                var np = Person as NatuerlichePerson;
                if (np != null)
                {
                    return np.SteuerIDNr;
                }
                return null;
            }
        }

        /// <summary>
        /// Steuerpflicht der Person zum Stichtag.
        /// Bei natürlichen Personen wird vorrangig die Einkommensteuer, danach die Betriebssteuer ausgegeben,
        /// bei anderen Personen vorrangig Gewerbe-, Umsatz- oder Körperschaftsteuer.
        /// Ansonsten wird die erste, am Stichtag anwendbare Steuerpflicht ausgegeben.
        /// </summary>
        public Steuerpflicht GetSteuerpflicht(DateTime stichtag)
        {
            // When Person is null or its Steuerpflichten are not loaded, all three passes are
            // skipped and null is returned; nothing is loaded on demand.
            if (Person != null && Person.SteuerpflichtenLoaded)
            {
                // The stichtag and both range ends are cut to midnight, so time of day never
                // excludes an entry: a GueltigBis of day 10 at 08:00 against a stichtag of day 10
                // at 17:00 compares day 10 with day 10 and passes.
                stichtag = stichtag.Date;

                // Any Person that is not a NatuerlichePerson takes the Gewerbe-, Umsatz- or
                // Koerperschaftsteuer branch; JuristischePerson is not tested for here.
                bool isNatuerlichePerson = Person is NatuerlichePerson;
                // Erst nach der vorrangigen Steuerart suchen
                foreach (var sp in Person.Steuerpflichten)
                {
                    if (sp.Geloescht || sp.Eigenschaft.Geloescht)
                    {
                        continue;
                    }
                    if (isNatuerlichePerson && sp.Eigenschaft.Steuerart != Steuerarten.Einkommensteuer)
                    {
                        continue;
                    }
                    if (!isNatuerlichePerson && sp.Eigenschaft.Steuerart != Steuerarten.Gewerbesteuer && sp.Eigenschaft.Steuerart != Steuerarten.Umsatzsteuer &&
                        sp.Eigenschaft.Steuerart != Steuerarten.Koerperschaftsteuer)
                    {
                        continue;
                    }
                    // The range is inclusive at both ends: an entry matches when GueltigAb <=
                    // stichtag <= GueltigBis.
                    if (sp.GueltigAb.Date > stichtag)
                    {
                        continue;
                    }
                    if (sp.GueltigBis.Date < stichtag)
                    {
                        continue;
                    }
                    // The first match in collection order wins. For a non-natural person, an
                    // Umsatzsteuer listed before a Koerperschaftsteuer is therefore returned even
                    // though both are preferred types.
                    return sp.Eigenschaft;
                }
                // This second pass runs only for natural persons. Example: a natural person with a
                // valid Umsatzsteuer and a valid Betriebssteuer but no valid Einkommensteuer gets
                // the Betriebssteuer here, even if the Umsatzsteuer comes first in the list.
                if (isNatuerlichePerson)
                {
                    // Wenn gar keine EkSt erfasst wurde, suchen wir nach dem Öffner Betriebssteuer.
                    foreach (var sp in Person.Steuerpflichten)
                    {
                        if (sp.Geloescht || sp.Eigenschaft.Geloescht)
                        {
                            continue;
                        }
                        if (sp.Eigenschaft.Steuerart != Steuerarten.Betriebssteuer)
                        {
                            continue;
                        }
                        if (sp.GueltigAb.Date > stichtag)
                        {
                            continue;
                        }
                        if (sp.GueltigBis.Date < stichtag)
                        {
                            continue;
                        }
                        return sp.Eigenschaft;
                    }
                }
                // Als nächste Steuerpflicht für das Geschäftsjahr.
                foreach (var sp in Person.Steuerpflichten)
                {
                    // The fallback pass has no type filter and returns the first valid entry of
                    // any Steuerart. For a natural person whose only valid entry is an
                    // Umsatzsteuer, that Umsatzsteuer is the result.
                    if (sp.Geloescht || sp.Eigenschaft.Geloescht)
                    {
                        continue;
                    }
                    if (sp.GueltigAb.Date > stichtag)
                    {
                        continue;
                    }
                    if (sp.GueltigBis.Date < stichtag)
                    {
                        continue;
                    }
                    return sp.Eigenschaft;
                }
            }
            return null;
        }

        /// <summary>
        /// Steuerpflicht der Person bei der in der 'ersten' die GcD ablaufen soll.
        /// </summary>
        public Steuerpflicht GetGcdSteuerpflicht(DateTime stichtag)
        {
            // Stays null when Person is null, when its Steuerpflichten are not loaded, or when no
            // valid entry has a ranked type.
            Steuerpflicht steuerpflicht = null;

            if (Person != null && Person.SteuerpflichtenLoaded)
            {

                List<Steuerpflicht> steuerpflichten = GetSteuerpflichten(stichtag.Date);

                // Betriebssteuer wins for every kind of Person. Find tests the Steuerart of the
                // Eigenschaft values that GetSteuerpflichten returned and takes the first match in
                // list order.
                steuerpflicht = steuerpflichten.Find(_sp => { return _sp.Steuerart == Steuerarten.Betriebssteuer; });

                if (steuerpflicht == null)
                {
                    // GcD erfolgt in abhängigkeit von der Person (Natürlich oder Juristisch)
                    if (Person is NatuerlichePerson)
                    {

                        // Natural persons then try Umsatzsteuer before Einkommensteuer, which is
                        // the reverse of GetSteuerpflicht's preference. A Person that is neither
                        // natural nor juristic can only get a Betriebssteuer or null.
                        if (steuerpflicht == null)
                        {
                            steuerpflicht = steuerpflichten.Find(_sp => { return _sp.Steuerart == Steuerarten.Umsatzsteuer; });
                        }

                        if (steuerpflicht == null)
                        {
                            steuerpflicht = steuerpflichten.Find(_sp => { return _sp.Steuerart == Steuerarten.Einkommensteuer; });
                        }
                    }
                    else if (Person is JuristischePerson)
                    {
                        // Juristic persons rank Koerperschaftsteuer first, then Gewerbesteuer,
                        // then Umsatzsteuer; other types such as Einkommensteuer are never
                        // returned for them.
                        steuerpflicht = steuerpflichten.Find(_sp => { return _sp.Steuerart == Steuerarten.Koerperschaftsteuer; });

                        if (steuerpflicht == null)
                        {
                            steuerpflicht = steuerpflichten.Find(_sp => { return _sp.Steuerart == Steuerarten.Gewerbesteuer; });
                        }

                        if (steuerpflicht == null)
                        {
                            steuerpflicht = steuerpflichten.Find(_sp => { return _sp.Steuerart == Steuerarten.Umsatzsteuer; });
                        }
                    }
                }
            }

            return steuerpflicht;
        }

        /// <summary>
        /// Selektiert die am Stichtag gültigen Steuerpflichten.
        /// </summary>
        public List<Steuerpflicht> GetSteuerpflichten(DateTime stichtag)
        {
            // Always returns a list, which is empty when Person is null or not loaded, so
            // GetGcdSteuerpflicht can call Find on it directly.
            List<Steuerpflicht> temp = new List<Steuerpflicht>();

            if (Person != null && Person.SteuerpflichtenLoaded)
            {
                stichtag = stichtag.Date;

                foreach (var sp in Person.Steuerpflichten)
                {
                    if (sp.Geloescht || sp.Eigenschaft.Geloescht)
                    {
                        continue;
                    }

                    // Uses the same inclusive, date-only window as GetSteuerpflicht; the list
                    // keeps collection order and may hold several entries of one Steuerart.
                    if (sp.GueltigAb.Date <= stichtag && sp.GueltigBis.Date >= stichtag)
                    {
                        temp.Add(sp.Eigenschaft);
                    }
                }
            }

            return temp;
        }

        public string GetSteuerNr(DateTime stichtag)
        {

            // The tax number follows GetSteuerpflicht's ranking, not GetGcdSteuerpflicht's, and is
            // null when no Steuerpflicht applies on that day.
            Steuerpflicht steuerpflicht = GetSteuerpflicht(stichtag);
            return steuerpflicht == null ? null : steuerpflicht.StNr;
        }

        private BindingListView<GesellschafterKonto> konten;
        public BindingListView<GesellschafterKonto> Konten
        {
            get
            {
                // The list is created on first access, and the handler is attached once at that
                // moment, so every later change to the list reaches OnKontenChanged.
                if (konten == null)
                {
                    konten = new BindingListView<GesellschafterKonto>();
                    konten.ListChanged += new System.ComponentModel.ListChangedEventHandler(OnKontenChanged);
                }
                return konten;
            }
        }

        private bool kontenLoaded = false;
        /// <summary>
        /// Gibt an, ob die Konten bereits geladen wurden.
        /// </summary>
        public virtual bool KontenLoaded
        {
            get
            {
                return kontenLoaded;
            }
            // The setter is open only to derived and same-assembly code and raises no
            // notification.
            protected internal set
            {
                if (kontenLoaded != value)
                {
                    kontenLoaded = value;
                }
            }
        }

        private void OnKontenChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            // Every change to the Konten list is reported as a change of this object, with an
            // empty property name instead of a specific one.
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Findet die zum Stichtag gültigen Zuordnungen des Gesellschaftskapitals.
        /// </summary>
        public StichtagZuordnung<GesellschafterKapital> FindKapital(DateTime stichtag)
        {
            StichtagZuordnung<GesellschafterKapital> result = null;
            // Only GueltigAb is compared, using the full DateTime including time; GueltigBis is
            // not read. With entries starting on days 1, 5 and 9 and a stichtag of day 7, the
            // day-5 entry is returned; a stichtag before every start gives null.
            foreach (StichtagZuordnung<GesellschafterKapital> gk in this.Kapital)
            {
                if (gk.Geloescht || gk.Eigenschaft.Geloescht)
                    continue;
                if (gk.GueltigAb <= stichtag)
                {
                    // Because the comparison is a strict <, the earlier-listed entry is kept when
                    // two entries start at the same moment.
                    if (result == null || result.GueltigAb < gk.GueltigAb)
                    {
                        result = gk;
                    }
                }
            }
            return result;
        }

        public List<GesellschafterKonto> GetKonten(GesellschafterKontoart kontoart)
        {
            List<GesellschafterKonto> konten = new List<GesellschafterKonto>();
            // Returns a new list on each call, so adding to it does not change Konten; a kontoart
            // with no match gives an empty list.
            foreach (var kto in Konten)
            {
                if (kto.Kontoart == kontoart)
                    konten.Add(kto);
            }
            return konten;
        }
    }
}
