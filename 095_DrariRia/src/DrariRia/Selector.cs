using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Rechnungswesen;
using DrariRia.Design;

namespace DrariRia
{
    /// <summary>
    /// Startet die Auswahldialoge der Stammdaten. Jede Methode zeigt den Dialog modal und gibt true zurück, wenn der
    /// Benutzer die Auswahl übernommen hat; nur dann wird das ref-Argument ersetzt.
    /// </summary>
    public static partial class Selector
    {
        /// <summary>Auswahl einer öffentlichen Einrichtung (Bank, Finanzamt, Gemeinde, Behörde) der Typen.</summary>
        public static bool ShowDialogOeffEinrichtungen(IWin32Window owner, string laufwerk, OeffEinrichtungExtendedTypes typen,
            ref OeffEinrichtung oeffEinrichtung)
        {
            using (var form = new OeffEinrichtungListForm(laufwerk, typen, oeffEinrichtung?.Id ?? 0))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }
                // OK with no institution is the "none" button.
                oeffEinrichtung = form.OeffEinrichtung?.OeffEinrichtung;
                return true;
            }
        }

        /// <summary>
        /// Auswahl einer Person der Typen. Die Auswahlliste bietet keine neue Person an, <paramref name="allowCreate"/>
        /// ändert daran nichts.
        /// </summary>
        public static bool ShowDialogPersonen(IWin32Window owner, string laufwerk, PersonExtendedTypes typen, bool allowCreate,
            ref Person person)
        {
            return ShowDialogPersonen(owner, laufwerk, typen, allowCreate, false, ref person);
        }

        /// <summary>Wie oben; mit <paramref name="allowNone"/> übernimmt OK auch keine Person (dann <c>null</c>).</summary>
        public static bool ShowDialogPersonen(IWin32Window owner, string laufwerk, PersonExtendedTypes typen, bool allowCreate,
            bool allowNone, ref Person person)
        {
            using (var form = new PersonenSelectionForm(laufwerk, typen, allowNone, person == null ? null : new[] { person.Id }))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }
                person = form.SelectedPersonen.FirstOrDefault();
                return true;
            }
        }

        /// <summary>
        /// Auswahl der Beraterdaten (Kanzleidaten); vorausgewählt ist <paramref name="berater"/>. Mit <paramref name="allowKeine"/>
        /// kann "keine" gewählt werden, dann ist <paramref name="berater"/> danach <c>null</c> (Aufrufer: EditMandantControl).
        /// </summary>
        public static bool ShowDialogBeraterdaten(IWin32Window owner, string laufwerk, bool allowKeine, ref BeraterdatenBase berater)
        {
            using (var form = new BeraterListForm(laufwerk, allowKeine, berater == null ? 0 : berater.Id))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }
                berater = form.Berater;
                return true;
            }
        }

        /// <summary>Auswahl einer Bankverbindung der Person.</summary>
        public static bool ShowDialogBankverbindung(IWin32Window owner, string laufwerk, long personId, ref Bankverbindung bankverbindung)
        {
            using (var form = new BankverbindungListForm(laufwerk, personId))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }
                bankverbindung = form.SelectedBankverbindung;
                return true;
            }
        }

        /// <summary>
        /// Auswahl von Sachkonten des Mandanten mit ihren Nummern im Kontenplan. Vorausgewählt sind die Konten der Indexnummern
        /// in <paramref name="preSelection"/> (mit ';' getrennt), ohne sie die Konten in <paramref name="sachkonten"/>.
        /// </summary>
        public static bool ShowDialogSachkonten(IWin32Window owner, string laufwerk, long mandantId, bool multiSelection, bool allowNone,
            long kontenplanNr, string preSelection, ref List<Sachkonto> sachkonten)
        {
            return ShowDialogSachkonten(owner, laufwerk, mandantId, multiSelection, allowNone, kontenplanNr, preSelection, null, null, ref sachkonten);
        }

        /// <summary>
        /// Wie oben; mit <paramref name="onlyFunktionen"/> zeigt der Dialog zuerst nur Konten mit diesen Funktionen, mit
        /// <paramref name="konten"/> wählt er aus diesen Konten statt aus den geladenen des Mandanten. "Keine" übernimmt mit
        /// <paramref name="allowNone"/> eine leere Auswahl, sonst gilt es als Abbruch.
        /// </summary>
        // guess: the two flags are read as multiple selection and "none" allowed; every caller passes false, true.
        public static bool ShowDialogSachkonten(IWin32Window owner, string laufwerk, long mandantId, bool multiSelection, bool allowNone,
            long kontenplanNr, string preSelection, IEnumerable<Kontenfunktionen> onlyFunktionen, Sachkonten konten, ref List<Sachkonto> sachkonten)
        {
            if (preSelection == null && sachkonten != null)
            {
                preSelection = string.Join(";", sachkonten.Where(k => k != null).Select(k => k.Nummer));
            }
            using (var form = new SachkontenAuswahl(laufwerk, mandantId, kontenplanNr, preSelection, konten, multiSelection, onlyFunktionen))
            {
                switch (form.ShowDialog(owner))
                {
                    case DialogResult.OK:
                        sachkonten = form.SelectedSachkonten;
                        return true;
                    case DialogResult.No:
                        if (!allowNone)
                        {
                            return false;
                        }
                        sachkonten = new List<Sachkonto>();
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Auswahl der Geschäftsführer, die zu den zugeordneten gehören; der Dialog schreibt die Auswahl in das Dictionary
        /// (Geschäftsführer-Id auf Person-Id), ausgeschiedene und ausgeschlossene Personen zeigt er nicht.
        /// </summary>
        public static bool ShowDialogGeschaeftsfuehrerSelect(IWin32Window owner,
            StichtagZuordnungCollection<GeschaeftsfuehrerBase> geschaeftsfuehrer, ref IDictionary<long, long> zugeordnete,
            IList<long> exclude, DateTime stichtag)
        {
            using (var form = new GeschaeftsfuehrerSelectForm(geschaeftsfuehrer, ref zugeordnete, exclude, stichtag))
            {
                return form.ShowDialog(owner) == DialogResult.OK;
            }
        }

        /// <summary>
        /// Auswahl eines Steuerschlüssels des Archivs, der am <paramref name="stichtag"/> Daten hat, mit Kontenplänen in
        /// <paramref name="kontenplanIds"/> nur solche, die für einen davon Daten haben.
        /// </summary>
        public static bool ShowDialogSteuerschluessel(IWin32Window owner, string laufwerk, ArchivKennzeichnen archivKz, DateTime stichtag,
            List<long> kontenplanIds, ref Steuerschluessel steuerschluessel)
        {
            List<Steuerschluessel> list;
            using (var pool = new ManagerPool(laufwerk))
            {
                list = pool.GetManager<SteuerschluesselManager>().LoadSteuerschluessel(archivKz).Values
                    .Where(s => kontenplanIds == null || kontenplanIds.Count == 0
                        ? s.FindDaten(stichtag) != null
                        : kontenplanIds.Any(id => s.FindDatenWithPlanId(stichtag, id) != null))
                    .ToList();
            }
            long selectedId = steuerschluessel?.Id ?? 0;
            using (var form = new AuswahlForm<Steuerschluessel>("Steuerschlüssel auswählen", list, list.FirstOrDefault(s => s.Id == selectedId),
                s => s.Nummer.ToString(), s => s.FindDaten(stichtag)?.Bezeichnung))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;
                steuerschluessel = form.Auswahl;
                return true;
            }
        }

        /// <summary>
        /// Auswahl einer Kostenstelle (mit <paramref name="kostentraeger"/> eines Kostenträgers) aus <paramref name="liste"/>;
        /// <paramref name="titel"/> ersetzt, wenn gesetzt, die Überschrift.
        /// </summary>
        // guess: the last parameter, null at every caller, is read as the dialog title.
        public static bool ShowDialogKostenstelleKostentraeger(IWin32Window owner, string laufwerk, IEnumerable<Kostenstelle> liste, bool kostentraeger,
            ref Kostenstelle kostenstelle, string titel = null)
        {
            List<Kostenstelle> list = liste.ToList();
            long selectedId = kostenstelle?.Id ?? 0;
            using (var form = new AuswahlForm<Kostenstelle>(titel ?? (kostentraeger ? "Kostenträger auswählen" : "Kostenstelle auswählen"), list,
                list.FirstOrDefault(k => k.Id == selectedId), k => k.Nummer.ToString(), k => k.Bezeichnung))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;
                kostenstelle = form.Auswahl;
                return true;
            }
        }

        /// <summary>
        /// Auswahl eines Personenkontos des Typs (Debitor oder Kreditor) des Mandanten (PersonenkontoForm: Konsolidierungs- und
        /// Konzernkonto). Vorausgewählt ist das erste Konto in <paramref name="konten"/>; OK gibt die Auswahl als einziges Konto
        /// der Liste zurück.
        /// </summary>
        // guess: the two flags are read as multiple selection and "none" allowed, as in ShowDialogSachkonten; the list picker
        // selects one account.
        public static bool ShowDialogPersonenkonten(IWin32Window owner, string laufwerk, long mandantId, bool multiSelection, bool allowNone,
            KontenTypen typ, ref List<Personenkonto> konten)
        {
            List<Personenkonto> list;
            using (var pool = new ManagerPool(laufwerk))
            {
                list = pool.GetManager<PersonenkontenManager>().LoadPersonenkonten<Personenkonten<Personenkonto>, Personenkonto>(mandantId, ArchivKennzeichnen.None, typ).ToList();
            }
            long selectedId = konten?.FirstOrDefault()?.Id ?? 0;
            using (var form = new AuswahlForm<Personenkonto>(typ == KontenTypen.Kreditor ? "Kreditor auswählen" : "Debitor auswählen", list,
                list.FirstOrDefault(k => k.Id == selectedId), k => k.Nummer, k => k.ToString()))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;
                konten = new List<Personenkonto> { form.Auswahl };
                return true;
            }
        }

        /// <summary>Auswahl einer Davon-Position der Sachkonten.</summary>
        public static bool ShowDialogDavonPositionen(IWin32Window owner, string laufwerk, ref DavonPositionen davonPosition)
        {
            List<DavonPositionen> list;
            using (var pool = new ManagerPool(laufwerk))
            {
                list = pool.GetManager<SachkontenManager>().LoadDavonPositionen().Values.OrderBy(d => d.DavonNr).ToList();
            }
            long selectedId = davonPosition?.Id ?? 0;
            using (var form = new AuswahlForm<DavonPositionen>("Davon-Position auswählen", list, list.FirstOrDefault(d => d.Id == selectedId),
                d => d.DavonNr.ToString(), d => d.DavonText))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;
                davonPosition = form.Auswahl;
                return true;
            }
        }

        /// <summary>
        /// Auswahl eines Mandanten aus allen nicht gelöschten Mandanten. Die Auswahlliste bietet keinen neuen Mandanten an,
        /// <paramref name="allowCreate"/> ändert daran nichts (guess: the flag's meaning, as with ShowDialogPersonen).
        /// </summary>
        public static bool ShowDialogMandanten(IWin32Window owner, string laufwerk, bool allowCreate, ref Mandant mandant)
        {
            List<Mandant> list;
            using (var pool = new ManagerPool(laufwerk))
            {
                list = pool.GetManager<MandantManager>().LoadMandanten<Mandant>();
            }
            long selectedId = mandant?.Id ?? 0;
            using (var form = new AuswahlForm<Mandant>("Mandant auswählen", list, list.FirstOrDefault(m => m.Id == selectedId),
                m => m.Nummer.ToString(), m => m.Bezeichnung))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;
                mandant = form.Auswahl;
                return true;
            }
        }

        /// <summary>
        /// Auswahl eines Bestands des Mandanten aus den Bestandsarten <paramref name="bestandarten"/>; vorausgewählt ist
        /// <paramref name="bestand"/> (Aufrufer: EditMdBestandGrundstueckControl, Grundstück einer Sicherheit).
        /// </summary>
        public static bool ShowDialogMandantenbestand(IWin32Window owner, string laufwerk, long mandantId, List<MdBestandart> bestandarten,
            ref MdBestandBase bestand, string titel)
        {
            using (var form = new MdBestandSelectionForm(laufwerk, mandantId, bestand, bestandarten))
            {
                if (!string.IsNullOrEmpty(titel))
                    form.Text = titel;
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;
                bestand = form.SelectedBestand;
                return true;
            }
        }

        /// <summary>
        /// Auswahl eines Wirtschaftsguts des Mandanten aus den Positionsarten <paramref name="positionsTypen"/>; vorausgewählt ist
        /// <paramref name="wirtschaftsgut"/> (Aufrufer: EditMdBestandGrundstueckControl, Wirtschaftsgut eines Grundstücks).
        /// </summary>
        public static bool ShowDialogMandantenbestand(IWin32Window owner, string laufwerk, long mandantId, List<AfaPositionsTyp> positionsTypen,
            ref Vallalia.Anlag.Lib.AfaWirtschaftsgut wirtschaftsgut, string titel)
        {
            List<Vallalia.Anlag.Lib.AfaWirtschaftsgut> list;
            using (var manager = new WirtschaftsgutManager(laufwerk))
                list = manager.LoadMandantWirtschaftsgueter<Vallalia.Anlag.Lib.AfaWirtschaftsgut>(mandantId, positionsTypen);
            long selectedId = wirtschaftsgut?.Id ?? 0;
            using (var form = new AuswahlForm<Vallalia.Anlag.Lib.AfaWirtschaftsgut>(string.IsNullOrEmpty(titel) ? "Wirtschaftsgut auswählen" : titel,
                list, list.FirstOrDefault(w => w.Id == selectedId), w => w.Nummer.ToString(), w => w.Bezeichnung))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;
                wirtschaftsgut = form.Auswahl;
                return true;
            }
        }

        /// <summary>Auswahl eines Kontenplans (Caller: KontenplaeneForm, ähnlicher Kontenplan).</summary>
        public static bool ShowDialogKontenplaene(IWin32Window owner, string laufwerk, ref Kontenplan kontenplan)
        {
            List<Kontenplan> list;
            using (var pool = new ManagerPool(laufwerk))
            {
                list = pool.GetManager<KontenplanManager>().CheckLoadKontenplaeneById(true).Values
                    .Where(k => !k.Geloescht).OrderBy(k => k.Nummer).ToList();
            }
            long selectedId = kontenplan?.Id ?? 0;
            using (var form = new AuswahlForm<Kontenplan>("Kontenplan auswählen", list, list.FirstOrDefault(k => k.Id == selectedId),
                k => k.Nummer.ToString(), k => k.Bezeichnung))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;
                kontenplan = form.Auswahl;
                return true;
            }
        }

        /// <summary>
        /// Auswahl eines Kundeninfo-Feldes (ZIS-Wert) aus allen nicht gelöschten Feldern; vorausgewählt ist <paramref name="wert"/>
        /// (Aufrufer: ZisAuswertungenDesignerForm, Spalten einer Auswertung).
        /// </summary>
        public static bool ShowDialogZisWertAuswahl(IWin32Window owner, string laufwerk, ref KundeninfoWert wert, string titel)
        {
            List<KundeninfoWert> list;
            using (var manager = new KundeninfoWertManager(laufwerk))
                list = manager.LoadList(new long[0]).Values.OrderBy(w => w.KundeninfoGruppeId).ThenBy(w => w.Sortindex).ToList();
            long selectedId = wert?.Id ?? 0;
            using (var form = new AuswahlForm<KundeninfoWert>(string.IsNullOrEmpty(titel) ? "Kundeninfo-Feld auswählen" : titel,
                list, list.FirstOrDefault(w => w.Id == selectedId), w => w.Sortindex.ToString(), w => w.Bezeichnung))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;
                wert = form.Auswahl;
                return true;
            }
        }

        /// <summary>Die Auswahlliste der Stammdaten (Nummer und Bezeichnung) für die Auswahlen oben.</summary>
        private sealed class AuswahlForm<T> : Vallalia.Stamm.StammAuswahlForm<T> where T : class
        {
            public AuswahlForm(string title, IEnumerable<T> items, T selected, Func<T, string> nummer, Func<T, string> bezeichnung)
                : base(title, items, selected, nummer, bezeichnung)
            {
            }

            public T Auswahl
            {
                get { return Selected; }
            }
        }
    }
}
