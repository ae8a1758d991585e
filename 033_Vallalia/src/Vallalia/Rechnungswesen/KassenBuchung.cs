/*
 * Models one cash-book entry, income or expense, whose object references, such as Mandant, Konto
 * and HauptBuchung, are each held both as a loaded object and as a cached Id that the setters keep
 * in step. A main entry can be split into parts, which are stored in a sorted dictionary keyed by
 * Beleg number. CreateTeilbuchung numbers a new part, AddTeilbuchung stores it, and
 * UpdateTeilbuchung copies the shared header fields into it. The edit methods take and restore a
 * snapshot of a part's values, and BaseObjectEquals compares two entries through their Ids and
 * scalar fields.
 */
using System;
using System.Collections.Generic;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using DrariRia;
using Vallalia.Web;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Buchung einer Einnahme oder Ausgabe in der Kasse
    /// </summary>
    [Serializable]
    public class KassenBuchung : BaseObject
    {
        private int korrekturCount;
        private int dokumenteCount;

        /// <summary>
        /// Parts of this main entry, keyed by their Beleg number, so enumeration runs in ascending
        /// number order. The dictionary stays null until the first AddTeilbuchung. Every reader
        /// checks for null and then behaves as if there were no parts. Parts that RemoveTeilbuchung
        /// flags and that already have an Id stay in here with Geloescht set.
        /// </summary>
        private SortedDictionary<int, KassenBuchung> teilbuchungen;
        /// <summary>
        /// Snapshot taken by BeginEditTeilbuchung. It holds eight boxed values in a fixed order,
        /// and CancelEditTeilbuchung reads them back by index, so the two methods must change
        /// together. Null means no edit is open.
        /// </summary>
        private object[] backup;

        /// <summary>Korrekturzähler</summary>
        public int KorrekturCount
        {
            get { return korrekturCount; }
            set
            {
                // Only a real change stores the value and raises the event, so setting the same
                // count again is silent. Unlike the business properties below, this setter does
                // not set Changed.
                if (korrekturCount != value)
                {
                    korrekturCount = value;
                    OnPropertyChanged("KorrekturCount");
                }
            }
        }

        /// <summary>Anzahl der zugeordneten Dokumente</summary>
        public int DokumenteCount
        {
            get { return dokumenteCount; }
            set
            {
                // Same rule as KorrekturCount: the event fires only on a real change, and Changed
                // is left alone.
                if (dokumenteCount != value)
                {
                    dokumenteCount = value;
                    OnPropertyChanged("DokumenteCount");
                }
            }
        }


        /// <summary>Rabattbetrag bei OpenPosten</summary>
        public decimal OposSkontoBetrag { get; set; }

        /// <summary>
        /// Id des Textbausteins, der zur Gegenbuchung erstellt wurde
        /// </summary>
        public long TextbausteinId { get; set; }

        /// <summary>
        /// Gibt an, ob die Buchung eine Teilbuchung darstellt, und somit zu einer anderen Hauptbuchung gehört
        /// </summary>
        public bool IsTeilbuchung
        {
            // The result comes from HauptBuchungId, which prefers the Id of a loaded HauptBuchung
            // object. A part created for a main entry whose Id is still 0 therefore reports false
            // here. That stays so until UpdateTeilbuchungen runs after the main entry has an Id.
            get { return HauptBuchungId > 0; }
        }

        /// <summary>
        /// Liste der Teilbuchungen
        /// </summary>
        public IEnumerable<KassenBuchung> Teilbuchungen
        {
            get
            {
                // This is an iterator, so nothing runs until it is enumerated, and with no
                // dictionary it yields nothing. Parts come in ascending Beleg order and include
                // those flagged Geloescht. The dictionary must not change during enumeration:
                // removing an unsaved part inside a loop over this makes SortedDictionary throw
                // InvalidOperationException.
                if (teilbuchungen != null)
                {
                    // Yields the stored part objects themselves, so changes made through them
                    // change the parts held by this entry.
                    foreach (KassenBuchung b in teilbuchungen.Values)
                    {
                        yield return b;
                    }
                }
            }
        }

        /// <summary>
        /// Liste der Ids der Teilbuchungen
        /// </summary>
        public IEnumerable<long> TeilbuchungIds
        {
            get
            {
                // Built on Teilbuchungen, so it has the same order and the same deleted parts. A
                // part that has no Id yet yields 0.
                foreach (KassenBuchung b in Teilbuchungen)
                {
                    yield return b.Id;
                }
            }
        }

        /// <summary>
        /// Gibt an, ob die Hauptbuchung Teilbuchungen enthält 
        /// </summary>
        public bool ContainsTeilbuchungen
        {
            // Counts every stored part, including ones flagged Geloescht. It can therefore be true
            // while GetSummeTeilbuchungen falls back to the main Betrag.
            get { return teilbuchungen != null && teilbuchungen.Count > 0; }
        }

        /// <summary>
        /// Erstellt eine neue Teilbuchung. Die Teilbuchung wird aber noch nicht der Hauptbuchung hinzugefügt.
        /// </summary>
        /// <returns></returns>
        public KassenBuchung CreateTeilbuchung()
        {
            // The new part only gets a number and the shared header fields. The caller fills in
            // its own values and must pass it to AddTeilbuchung; otherwise it never belongs to
            // this entry.
            KassenBuchung kb = new KassenBuchung();

            // Looks for the lowest free number starting at 1, walking the keys in ascending order
            // and stopping at the first gap. With keys 1, 2, 4 the count passes 1 and 2, then
            // meets 4 while expecting 3, so the new part gets 3. With keys 2, 3 it gets 1. With
            // keys 1, 2, 3 the loop runs out and it gets 4.
            int nummer = 1;
            if (teilbuchungen != null)
            {
                // Parts removed after they got an Id remain in the dictionary, so their numbers
                // stay taken and are skipped. Numbers of removed unsaved parts become free again.
                foreach (int key in teilbuchungen.Keys)
                {
                    if (nummer != key)
                    {
                        // A key that differs from the expected number marks the gap.
                        break;
                    }
                    nummer++;
                }
            }

            // Beleg is also the key that AddTeilbuchung and RemoveTeilbuchung use for this part
            // later.
            kb.Beleg = nummer;
            // Copies HauptBuchungId and the header fields now. If the main entry changes before
            // the part is added, AddTeilbuchung copies them again.
            UpdateTeilbuchung(kb);

            return kb;
        }

        /// <summary>
        /// Fügt die Teilbuchung der Hauptbuchung hinzu.
        /// </summary>
        /// <param name="kb"></param>
        public void AddTeilbuchung(KassenBuchung kb)
        {
            // The dictionary is created on first use, which is why every other member checks it
            // for null.
            if (teilbuchungen == null)
            {
                teilbuchungen = new SortedDictionary<int, KassenBuchung>();
            }

            // Overwrites the shared fields of the supplied part with those of this entry. A part
            // built elsewhere, or edited before adding, still ends up with this entry's Mandant,
            // Konto, Datum and so on. Beleg is left as it is.
            UpdateTeilbuchung(kb);
            // The key is the part's Beleg at this moment. If that Beleg is already present, Add
            // throws ArgumentException and nothing is stored, although the header fields were
            // already copied into the part. Changing the part's Beleg afterwards does not move it
            // to a new key.
            teilbuchungen.Add(kb.Beleg, kb);
        }

        /// <summary>
        /// Entfernt eine Teilbuchung mit der angegebenen Nummer.
        /// </summary>
        /// <param name="nummer"></param>
        /// <returns></returns>
        public bool RemoveTeilbuchung(int nummer)
        {
            KassenBuchung b;
            // Looks the part up by Beleg number, not by Id. Without a dictionary or a matching
            // key, the method returns false and changes nothing.
            if (teilbuchungen != null && teilbuchungen.TryGetValue(nummer, out b))
            {
                // The flag is set in every case, so the part drops out of GetSummeTeilbuchungen
                // even when it stays in the dictionary.
                b.Geloescht = true;
                // A part with Id 0 is taken out of the dictionary entirely, and its number becomes
                // free for CreateTeilbuchung. A part with an Id stays stored with only the flag
                // set.
                if (b.Id == 0)
                {
                    teilbuchungen.Remove(nummer);
                }

                // True means the part was found and flagged, whether or not it was removed. A
                // second call for a stored part with an Id returns true again.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Aktualisiert die Teilbuchungen mit den Werten, die sich aufgrund von Änderungen an der Hauptbuchung ergeben haben.
        /// </summary>
        public void UpdateTeilbuchungen()
        {
            // Call this after changing this entry's Id, Mandant, Wirtschaftsjahr, Konto, Datum or
            // Einnahme, so that every part carries the new values. Parts flagged Geloescht are
            // updated as well.
            if (teilbuchungen != null)
            {
                // Each part goes through UpdateTeilbuchung, so its HauptBuchungId follows this
                // entry's current Id.
                foreach (KassenBuchung b in teilbuchungen.Values)
                {
                    UpdateTeilbuchung(b);
                }
            }
        }

        /// <summary>
        /// Ermittelt die Summe aller nicht gelöschten Teilbuchungen.
        /// Wenn keine Teilbuchungen vorhanden sind, dann die Summe der Hauptbuchung.
        /// </summary>
        /// <returns></returns>
        public decimal GetSummeTeilbuchungen()
        {
            // Null marks that no part has been counted yet. This lets the method tell "no parts"
            // apart from "parts that add up to 0".
            decimal? summe = null;

            if (teilbuchungen != null)
            {
                foreach (KassenBuchung b in teilbuchungen.Values)
                {
                    // Deleted parts add nothing. If every part is deleted, summe stays null.
                    if (b.Geloescht)
                    {
                        continue;
                    }

                    // The first non-deleted part sets summe, and later ones add to it.
                    if (summe.HasValue)
                    {
                        summe += b.Betrag;
                    }
                    else
                    {
                        summe = b.Betrag;
                    }
                }
            }

            // Example: parts of 30 and 20 plus a deleted part of 5 give 50. Parts of 10 and -10
            // give 0, not the main Betrag. With no dictionary, an empty one, or only deleted
            // parts, the main entry's own Betrag is returned.
            return summe.HasValue ? summe.Value : Betrag;
        }

        /// <summary>
        /// Erstellt ein Backup aller Werte einer Teilbuchung für einen evtl. späteren Rollback.
        /// </summary>
        public void BeginEditTeilbuchung()
        {
            // Captures Betrag, SteuerschluesselId, GegenkontoId, OposBelegnummer, KostenstelleId,
            // Buchungstext, Geloescht and Changed in this index order. Fields such as Datum, Beleg
            // or KostentraegerId are not saved, so a cancel keeps any edits made to them. A second
            // call before the edit ends overwrites the earlier snapshot.
            backup = new object[] { Betrag, SteuerschluesselId, GegenkontoId, OposBelegnummer, KostenstelleId, Buchungstext, Geloescht, Changed };
        }
        /// <summary>
        /// Das Backup wird zurückgesetzt UND die Änderungen an der Teilbuchung bestätigt.
        /// </summary>
        public void EndEditTeilbuchung()
        {
            // Edits go straight into the properties, so confirming only means dropping the
            // snapshot. After this call, CancelEditTeilbuchung has nothing to restore.
            backup = null;
        }
        /// <summary>
        /// Setzt den Zustand der Teilbuchung wieder auf das Backup zurück, als BeginEditTeilbuchung aufgerufen wurde.
        /// </summary>
        public void CancelEditTeilbuchung()
        {
            // Without an open snapshot, for example after EndEditTeilbuchung or a second cancel,
            // the call does nothing.
            if (backup == null)
            {
                return;
            }

            // Each cast must match the type boxed at that index in BeginEditTeilbuchung, or
            // unboxing throws InvalidCastException. Values go back through the public setters, so
            // a change event fires for each restored value that differs from the current one.
            Betrag = (decimal)backup[0];
            // Restoring an Id through its setter drops a loaded Steuerschluessel object whose Id
            // differs from the restored one. The other Id setters behave the same way.
            SteuerschluesselId = (long)backup[1];
            GegenkontoId = (long)backup[2];
            OposBelegnummer = (string)backup[3];
            KostenstelleId = (long)backup[4];
            Buchungstext = (string)backup[5];
            // Restoring Geloescht undoes a RemoveTeilbuchung on a part that has an Id. A part with
            // Id 0 that was already taken out of the main entry's dictionary is not put back.
            Geloescht = (bool)backup[6];
            // Changed is restored last because each setter above sets it to true on a real change.
            // Restoring it earlier would leave the part marked as changed after a cancel that
            // brought back its original values.
            Changed = (bool)backup[7];

            // Drops the snapshot so that a later cancel does nothing.
            EndEditTeilbuchung();
        }

        /// <summary>
        /// Copies the fields that a part shares with its main entry. Gegenkonto, Betrag,
        /// Buchungstext, Steuerschluessel, Kostenstelle and the other per-part values are not
        /// touched.
        /// </summary>
        private void UpdateTeilbuchung(KassenBuchung kb)
        {
            // Links the part by Id only; the part's HauptBuchung object reference is not set.
            // While this entry's Id is 0, the part gets 0 and IsTeilbuchung is false for it.
            kb.HauptBuchungId = Id;

            // Each assignment goes through the part's Id setter. A loaded Mandant, Wirtschaftsjahr
            // or Konto object on the part that has a different Id is dropped, and only the new Id
            // stays.
            kb.MandantId = MandantId;
            kb.WirtschaftsjahrId = WirtschaftsjahrId;
            kb.KontoId = KontoId;
            // Datum and Einnahme are copied as plain values. The part raises events only when a
            // value actually differs.
            kb.Datum = Datum;
            kb.Einnahme = Einnahme;
        }

        #region Business properties

        private Mandant _mandant;
        /// <summary>Auftraggeber</summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue((String)null)]
        public virtual Mandant Mandant
        {
            get { return _mandant; }
            set
            {
                // All reference setters below follow this pattern: compare by reference, mark the
                // entry Changed, sync the cached Id, then raise the event. The object is stored
                // before MandantId is set, so the Id setter finds a reference whose Id already
                // matches and keeps it. Example: assigning a Mandant with Id 7 stores it and sets
                // MandantId to 7, and the Id setter sees 7 equals 7, so nothing is dropped.
                // Assigning null sets the Id to 0.
                if (!ReferenceEquals(_mandant, value))
                {
                    _mandant = value;
                    Changed = true;

                    // Update cached property
                    MandantId = value != null ? value.Id : 0;

                    // This event comes after the MandantId event that the Id setter raised on the
                    // line above.
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        private Sachkonto _konto;
        /// <summary>Kassenkonto</summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue((String)null)]
        public virtual Sachkonto Konto
        {
            get { return _konto; }
            set
            {
                // Same pattern as Mandant. KontoId ends up as the new account's Id, or 0 for null,
                // and UpdateTeilbuchung copies that Id to every part.
                if (!ReferenceEquals(_konto, value))
                {
                    _konto = value;
                    Changed = true;

                    // Update cached property
                    KontoId = value != null ? value.Id : 0;

                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Konto"));
                }
            }
        }

        private Wirtschaftsjahr _wirtschaftsjahr;
        /// <summary>Wirtschaftsjahr</summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue((String)null)]
        public virtual Wirtschaftsjahr Wirtschaftsjahr
        {
            get { return _wirtschaftsjahr; }
            set
            {
                if (!ReferenceEquals(_wirtschaftsjahr, value))
                {
                    _wirtschaftsjahr = value;
                    Changed = true;

                    // Update cached property
                    WirtschaftsjahrId = value != null ? value.Id : 0;

                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Wirtschaftsjahr"));
                }
            }
        }

        private Konto _gegenkonto;
        /// <summary>Das Gegenkonto zum Finanzkonto</summary>
        [System.ComponentModel.DefaultValue((String)null)]
        public virtual Konto Gegenkonto
        {
            get { return _gegenkonto; }
            set
            {
                // Gegenkonto is kept per entry and is not copied to parts. Its Id is one of the
                // values that BeginEditTeilbuchung saves.
                if (!ReferenceEquals(_gegenkonto, value))
                {
                    _gegenkonto = value;
                    Changed = true;

                    // Update cached property
                    GegenkontoId = value != null ? value.Id : 0;

                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Gegenkonto"));
                }
            }
        }

        private Kostenstelle _kostenstelle;
        /// <summary>Kostenstelle</summary>
        [System.ComponentModel.DefaultValue((String)null)]
        public virtual Kostenstelle Kostenstelle
        {
            get { return _kostenstelle; }
            set
            {
                if (!ReferenceEquals(_kostenstelle, value))
                {
                    _kostenstelle = value;
                    Changed = true;

                    // Update cached property
                    KostenstelleId = value != null ? value.Id : 0;

                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kostenstelle"));
                }
            }
        }

        private Kostenstelle _kostentraeger;
        /// <summary>Kostenträger</summary>
        [System.ComponentModel.DefaultValue((String)null)]
        public virtual Kostenstelle Kostentraeger
        {
            get { return _kostentraeger; }
            set
            {
                // Kostentraeger uses the same Kostenstelle type as Kostenstelle but has its own
                // cached Id, KostentraegerId. The edit snapshot does not include that Id.
                if (!ReferenceEquals(_kostentraeger, value))
                {
                    _kostentraeger = value;
                    Changed = true;

                    // Update cached property
                    KostentraegerId = value != null ? value.Id : 0;

                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kostentraeger"));
                }
            }
        }

        private Steuerschluessel _steuerschluessel;
        /// <summary>Steuerschlüssel</summary>
        [System.ComponentModel.DefaultValue((String)null)]
        public virtual Steuerschluessel Steuerschluessel
        {
            get { return _steuerschluessel; }
            set
            {
                // The SteuerschluesselId synced here is part of the edit snapshot. A cancel
                // restores the Id, and it keeps the loaded object only if that object's Id
                // matches.
                if (!ReferenceEquals(_steuerschluessel, value))
                {
                    _steuerschluessel = value;
                    Changed = true;

                    // Update cached property
                    SteuerschluesselId = value != null ? value.Id : 0;

                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Steuerschluessel"));
                }
            }
        }

        private DateTime _datum;
        /// <summary>
        /// Datum der Buchung
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Datum
        {
            get { return _datum; }
            set
            {
                // DateTime equality compares the full tick value. A change in the time of day
                // therefore counts as a change, even though the display format shows only the
                // date.
                if (_datum != value)
                {
                    _datum = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Datum"));
                }
            }
        }

        private int _beleg;
        /// <summary>Interne Belegnummer</summary>
        [DisplayFormat("0.")]
        public virtual int Beleg
        {
            get { return _beleg; }
            set
            {
                if (_beleg != value)
                {
                    _beleg = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Beleg"));
                }
            }
        }

        private Decimal _betrag;
        /// <summary>Betrag</summary>
        [DisplayFormat("0.")]
        public virtual Decimal Betrag
        {
            get { return _betrag; }
            set
            {
                // Decimal equality is numeric, so 1.0 and 1.00 count as the same amount and raise
                // no event.
                if (_betrag != value)
                {
                    _betrag = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Betrag"));
                }
            }
        }

        private Boolean _einnahme;
        /// <summary>Gibt an, ob es sich um eine Einnahme handelt</summary>
        [System.ComponentModel.TypeConverter(typeof(JaNeinConverter))]
        public virtual Boolean Einnahme
        {
            get { return _einnahme; }
            set
            {
                if (_einnahme != value)
                {
                    _einnahme = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Einnahme"));
                }
            }
        }

        private String _buchungstext;
        /// <summary>Buchungstext</summary>
        public virtual String Buchungstext
        {
            get { return _buchungstext; }
            set
            {
                // String == compares content ordinally. Null and an empty string differ, so
                // switching between them counts as a change.
                if (_buchungstext != value)
                {
                    _buchungstext = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Buchungstext"));
                }
            }
        }

        private String _oposBelegnummer;
        /// <summary>Beleg- oder Rechnungsnummer des Geschäftsvorfalls</summary>
        public virtual String OposBelegnummer
        {
            get { return _oposBelegnummer; }
            set
            {
                if (_oposBelegnummer != value)
                {
                    _oposBelegnummer = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OposBelegnummer"));
                }
            }
        }

        private String _iDNummerBinnenmarkt;
        /// <summary>UStIdNo</summary>
        public virtual String IDNummerBinnenmarkt
        {
            get { return _iDNummerBinnenmarkt; }
            set
            {
                if (_iDNummerBinnenmarkt != value)
                {
                    _iDNummerBinnenmarkt = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IDNummerBinnenmarkt"));
                }
            }
        }

        private Int16 _uStVA13B;
        /// <summary>Gibt an, zu welcher ZeilenNr. in Kz 42 die Buchung zugeordnet werden soll <para>Default = 0 → KZ 42 wird nicht gefüllt</para></summary>
        [DisplayFormat("0.")]
        public virtual Int16 UStVA13B
        {
            get { return _uStVA13B; }
            set
            {
                if (_uStVA13B != value)
                {
                    _uStVA13B = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UStVA13B"));
                }
            }
        }

        private Boolean _druckEndgueltig;
        /// <summary>Gibt an, ob der Kassenbeleg des Monats für diesen Monat bereits endgültig gedruckt wurde und deshalb nicht mehr ausgedruckt werden kann.</summary>
        [System.ComponentModel.TypeConverter(typeof(JaNeinConverter))]
        public virtual Boolean DruckEndgueltig
        {
            get { return _druckEndgueltig; }
            set
            {
                if (_druckEndgueltig != value)
                {
                    _druckEndgueltig = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DruckEndgueltig"));
                }
            }
        }

        private BuchungBilanzBase _fibuerfassung;
        /// <summary>Fibu-Erfassung</summary>
        [System.ComponentModel.DefaultValue((String)null)]
        public virtual BuchungBilanzBase Fibuerfassung
        {
            get { return _fibuerfassung; }
            set
            {
                // Same reference pattern. FibuerfassungId follows the assigned object and takes
                // part in BaseObjectEquals.
                if (!ReferenceEquals(_fibuerfassung, value))
                {
                    _fibuerfassung = value;
                    Changed = true;

                    // Update cached property
                    FibuerfassungId = value != null ? value.Id : 0;

                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Fibuerfassung"));
                }
            }
        }

        private DokBase _aufDokument;
        /// <summary>Referenz auf ein KassenEINNAHMEN- oder-AUSGABENbuchungsdokument</summary>
        [FullDisplayName("Kassenbuchungsdokument")]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        [System.ComponentModel.DefaultValue((String)null)]
        public virtual DokBase AufDokument
        {
            get { return _aufDokument; }
            set
            {
                if (!ReferenceEquals(_aufDokument, value))
                {
                    _aufDokument = value;
                    Changed = true;

                    // Update cached property
                    AufDokumentId = value != null ? value.Id : 0;

                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AufDokument"));
                }
            }
        }

        private KassenBuchung _hauptBuchung;
        /// <summary>Die Hauptbuchung, die auf eine oder mehrere Teilbuchungen aufgeteilt wird.</summary>
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        [System.ComponentModel.DefaultValue((String)null)]
        public virtual KassenBuchung HauptBuchung
        {
            get { return _hauptBuchung; }
            set
            {
                // Setting this reference also sets HauptBuchungId and therefore IsTeilbuchung.
                // UpdateTeilbuchung goes the other way and sets only the Id.
                if (!ReferenceEquals(_hauptBuchung, value))
                {
                    _hauptBuchung = value;
                    Changed = true;

                    // Update cached property
                    HauptBuchungId = value != null ? value.Id : 0;

                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HauptBuchung"));
                }
            }
        }

        private DateTime? _exportiertAm;
        /// <summary>Gibt an, wann die Buchung zuletzt exportiert wurde</summary>
        public virtual DateTime? ExportiertAm
        {
            get { return _exportiertAm; }
            set
            {
                // Nullable comparison: null to a date and a date to null count as changes, but two
                // nulls do not.
                if (_exportiertAm != value)
                {
                    _exportiertAm = value;
                    Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ExportiertAm"));
                }
            }
        }

        private Dxso _torderelOnlineLog;
        /// <summary>Online-Log</summary>
        [System.ComponentModel.DefaultValue((String)null)]
        public virtual Dxso TorderelOnlineLog
        {
            get { return _torderelOnlineLog; }
            set
            {
                if (!ReferenceEquals(_torderelOnlineLog, value))
                {
                    _torderelOnlineLog = value;
                    Changed = true;

                    // Update cached property
                    TorderelOnlineLogId = value != null ? value.Id : 0;

                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TorderelOnlineLog"));
                }
            }
        }
        #endregion

        #region Auto generated cached properties

        #region Mandant

        /// <summary>
        /// A plain flag with no logic of its own here. The MandantId setter clears it when it drops
        /// a mismatched Mandant object, and SetMandant leaves it unchanged.
        /// </summary>
        private bool _mandantLoaded;
        /// <summary>Auftraggeber</summary>
        [System.ComponentModel.Browsable(false)]
        public bool MandantLoaded
        {
            get { return _mandantLoaded; }
            set { _mandantLoaded = value; }
        }

        private Int64 _mandantId;
        /// <summary>Auftraggeber</summary>
        public virtual Int64 MandantId
        {
            // A loaded Mandant object wins over the cached field; _mandantId is returned only when
            // no object is loaded. Every cached Id getter below follows the same rule.
            get { return Mandant?.Id ?? _mandantId; }
            set
            {
                // The new value is compared against the stored field, not against the getter.
                if (_mandantId != value)
                {
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                    Changed = true;

                    // If a loaded Mandant object does not have the new Id, it no longer matches
                    // and is dropped, so the getter falls back to the new cached value.
                    if (_mandant != null && _mandant.Id != value)
                    {
                        // Dropping goes through the public Mandant setter, which sets MandantId to
                        // 0 on the way. Example with a loaded Mandant of Id 3 and a value of 5:
                        // the field becomes 5, then Mandant = null resets it to 0 through a nested
                        // call of this setter, and the line after next writes 5 again.
                        Mandant = null;
                        _mandantLoaded = false;
                        // Restores the requested Id after the nested reset to 0 and raises the
                        // event again, so listeners end up seeing the requested value.
                        _mandantId = value;
                        OnPropertyChanged("MandantId");
                    }
                }
            }
        }

        /// <summary>Auftraggeber</summary>
        protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
        {
            // Assigns without the ReferenceEquals check and without setting Changed. The cached Id
            // is synced directly, with 0 for null. When asked, it raises only the Mandant event;
            // MandantId listeners get no event.
            _mandant = value;
            if (value == null)
            {
                _mandantId = 0L;
            }
            else
            {
                _mandantId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Mandant");
            }
        }

        #endregion

        #region Konto

        private bool _kontoLoaded;
        /// <summary>Kassenkonto</summary>
        [System.ComponentModel.Browsable(false)]
        public bool KontoLoaded
        {
            get { return _kontoLoaded; }
            set { _kontoLoaded = value; }
        }

        private Int64 _kontoId;
        /// <summary>Kassenkonto</summary>
        public virtual Int64 KontoId
        {
            get { return Konto?.Id ?? _kontoId; }
            set
            {
                if (_kontoId != value)
                {
                    _kontoId = value;
                    OnPropertyChanged("KontoId");
                    Changed = true;

                    // A mismatched Konto object is dropped through the Konto setter. That setter's
                    // nested reset of KontoId to 0 is overwritten two lines later.
                    if (_konto != null && _konto.Id != value)
                    {
                        Konto = null;
                        _kontoLoaded = false;
                        _kontoId = value;
                        OnPropertyChanged("KontoId");
                    }
                }
            }
        }

        /// <summary>Kassenkonto</summary>
        protected internal void SetKonto(Sachkonto value, bool raisePropertyChanged)
        {
            // Unlike the Konto setter, this does not mark the entry Changed, and it also assigns
            // when the same object is passed again.
            _konto = value;
            if (value == null)
            {
                _kontoId = 0L;
            }
            else
            {
                _kontoId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Konto");
            }
        }

        #endregion

        #region Wirtschaftsjahr

        private bool _wirtschaftsjahrLoaded;
        /// <summary>Wirtschaftsjahr</summary>
        [System.ComponentModel.Browsable(false)]
        public bool WirtschaftsjahrLoaded
        {
            get { return _wirtschaftsjahrLoaded; }
            set { _wirtschaftsjahrLoaded = value; }
        }

        private Int64 _wirtschaftsjahrId;
        /// <summary>Wirtschaftsjahr</summary>
        public virtual Int64 WirtschaftsjahrId
        {
            get { return Wirtschaftsjahr?.Id ?? _wirtschaftsjahrId; }
            set
            {
                if (_wirtschaftsjahrId != value)
                {
                    _wirtschaftsjahrId = value;
                    OnPropertyChanged("WirtschaftsjahrId");
                    Changed = true;

                    if (_wirtschaftsjahr != null && _wirtschaftsjahr.Id != value)
                    {
                        Wirtschaftsjahr = null;
                        _wirtschaftsjahrLoaded = false;
                        _wirtschaftsjahrId = value;
                        OnPropertyChanged("WirtschaftsjahrId");
                    }
                }
            }
        }

        /// <summary>Wirtschaftsjahr</summary>
        protected internal void SetWirtschaftsjahr(Wirtschaftsjahr value, bool raisePropertyChanged)
        {
            _wirtschaftsjahr = value;
            if (value == null)
            {
                _wirtschaftsjahrId = 0L;
            }
            else
            {
                _wirtschaftsjahrId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Wirtschaftsjahr");
            }
        }

        #endregion

        #region Gegenkonto

        private bool _gegenkontoLoaded;
        /// <summary>Das Gegenkonto zum Finanzkonto</summary>
        [System.ComponentModel.Browsable(false)]
        public bool GegenkontoLoaded
        {
            get { return _gegenkontoLoaded; }
            set { _gegenkontoLoaded = value; }
        }

        private Int64 _gegenkontoId;
        /// <summary>Das Gegenkonto zum Finanzkonto</summary>
        public virtual Int64 GegenkontoId
        {
            get { return Gegenkonto?.Id ?? _gegenkontoId; }
            set
            {
                if (_gegenkontoId != value)
                {
                    _gegenkontoId = value;
                    OnPropertyChanged("GegenkontoId");
                    Changed = true;

                    // CancelEditTeilbuchung restores GegenkontoId through this setter. A cancel
                    // can therefore drop a Gegenkonto object that was chosen during the edit.
                    if (_gegenkonto != null && _gegenkonto.Id != value)
                    {
                        Gegenkonto = null;
                        _gegenkontoLoaded = false;
                        _gegenkontoId = value;
                        OnPropertyChanged("GegenkontoId");
                    }
                }
            }
        }

        /// <summary>Das Gegenkonto zum Finanzkonto</summary>
        protected internal void SetGegenkonto(Konto value, bool raisePropertyChanged)
        {
            _gegenkonto = value;
            if (value == null)
            {
                _gegenkontoId = 0L;
            }
            else
            {
                _gegenkontoId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Gegenkonto");
            }
        }

        #endregion

        #region Kostenstelle

        private bool _kostenstelleLoaded;
        /// <summary>Kostenstelle</summary>
        [System.ComponentModel.Browsable(false)]
        public bool KostenstelleLoaded
        {
            get { return _kostenstelleLoaded; }
            set { _kostenstelleLoaded = value; }
        }

        private Int64 _kostenstelleId;
        /// <summary>Kostenstelle</summary>
        public virtual Int64 KostenstelleId
        {
            get { return Kostenstelle?.Id ?? _kostenstelleId; }
            set
            {
                if (_kostenstelleId != value)
                {
                    _kostenstelleId = value;
                    OnPropertyChanged("KostenstelleId");
                    Changed = true;

                    if (_kostenstelle != null && _kostenstelle.Id != value)
                    {
                        Kostenstelle = null;
                        _kostenstelleLoaded = false;
                        _kostenstelleId = value;
                        OnPropertyChanged("KostenstelleId");
                    }
                }
            }
        }

        /// <summary>Kostenstelle</summary>
        protected internal void SetKostenstelle(Kostenstelle value, bool raisePropertyChanged)
        {
            _kostenstelle = value;
            if (value == null)
            {
                _kostenstelleId = 0L;
            }
            else
            {
                _kostenstelleId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Kostenstelle");
            }
        }

        #endregion

        #region Kostentraeger

        private bool _kostentraegerLoaded;
        /// <summary>Kostenträger</summary>
        [System.ComponentModel.Browsable(false)]
        public bool KostentraegerLoaded
        {
            get { return _kostentraegerLoaded; }
            set { _kostentraegerLoaded = value; }
        }

        private Int64 _kostentraegerId;
        /// <summary>Kostenträger</summary>
        public virtual Int64 KostentraegerId
        {
            get { return Kostentraeger?.Id ?? _kostentraegerId; }
            set
            {
                if (_kostentraegerId != value)
                {
                    _kostentraegerId = value;
                    OnPropertyChanged("KostentraegerId");
                    Changed = true;

                    if (_kostentraeger != null && _kostentraeger.Id != value)
                    {
                        Kostentraeger = null;
                        _kostentraegerLoaded = false;
                        _kostentraegerId = value;
                        OnPropertyChanged("KostentraegerId");
                    }
                }
            }
        }

        /// <summary>Kostenträger</summary>
        protected internal void SetKostentraeger(Kostenstelle value, bool raisePropertyChanged)
        {
            _kostentraeger = value;
            if (value == null)
            {
                _kostentraegerId = 0L;
            }
            else
            {
                _kostentraegerId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Kostentraeger");
            }
        }

        #endregion

        #region Steuerschluessel

        private bool _steuerschluesselLoaded;
        /// <summary>Steuerschlüssel</summary>
        [System.ComponentModel.Browsable(false)]
        public bool SteuerschluesselLoaded
        {
            get { return _steuerschluesselLoaded; }
            set { _steuerschluesselLoaded = value; }
        }

        private Int64 _steuerschluesselId;
        /// <summary>Steuerschlüssel</summary>
        public virtual Int64 SteuerschluesselId
        {
            get { return Steuerschluessel?.Id ?? _steuerschluesselId; }
            set
            {
                if (_steuerschluesselId != value)
                {
                    _steuerschluesselId = value;
                    OnPropertyChanged("SteuerschluesselId");
                    Changed = true;

                    if (_steuerschluessel != null && _steuerschluessel.Id != value)
                    {
                        Steuerschluessel = null;
                        _steuerschluesselLoaded = false;
                        _steuerschluesselId = value;
                        OnPropertyChanged("SteuerschluesselId");
                    }
                }
            }
        }

        /// <summary>Steuerschlüssel</summary>
        protected internal void SetSteuerschluessel(Steuerschluessel value, bool raisePropertyChanged)
        {
            _steuerschluessel = value;
            if (value == null)
            {
                _steuerschluesselId = 0L;
            }
            else
            {
                _steuerschluesselId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Steuerschluessel");
            }
        }

        #endregion

        #region Fibuerfassung

        private bool _fibuerfassungLoaded;
        /// <summary>Fibu-Erfassung</summary>
        [System.ComponentModel.Browsable(false)]
        public bool FibuerfassungLoaded
        {
            get { return _fibuerfassungLoaded; }
            set { _fibuerfassungLoaded = value; }
        }

        private Int64 _fibuerfassungId;
        /// <summary>Fibu-Erfassung</summary>
        public virtual Int64 FibuerfassungId
        {
            get { return Fibuerfassung?.Id ?? _fibuerfassungId; }
            set
            {
                if (_fibuerfassungId != value)
                {
                    _fibuerfassungId = value;
                    OnPropertyChanged("FibuerfassungId");
                    Changed = true;

                    if (_fibuerfassung != null && _fibuerfassung.Id != value)
                    {
                        Fibuerfassung = null;
                        _fibuerfassungLoaded = false;
                        _fibuerfassungId = value;
                        OnPropertyChanged("FibuerfassungId");
                    }
                }
            }
        }

        /// <summary>Fibu-Erfassung</summary>
        protected internal void SetFibuerfassung(BuchungBilanzBase value, bool raisePropertyChanged)
        {
            _fibuerfassung = value;
            if (value == null)
            {
                _fibuerfassungId = 0L;
            }
            else
            {
                _fibuerfassungId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Fibuerfassung");
            }
        }

        #endregion

        #region AufDokument

        private bool _aufDokumentLoaded;
        /// <summary>Referenz auf ein KassenEINNAHMEN- oder-AUSGABENbuchungsdokument</summary>
        [System.ComponentModel.Browsable(false)]
        public bool AufDokumentLoaded
        {
            get { return _aufDokumentLoaded; }
            set { _aufDokumentLoaded = value; }
        }

        private Int64 _aufDokumentId;
        /// <summary>Referenz auf ein KassenEINNAHMEN- oder-AUSGABENbuchungsdokument</summary>
        public virtual Int64 AufDokumentId
        {
            get { return AufDokument?.Id ?? _aufDokumentId; }
            set
            {
                if (_aufDokumentId != value)
                {
                    _aufDokumentId = value;
                    OnPropertyChanged("AufDokumentId");
                    Changed = true;

                    // BaseObjectEquals compares AufDokumentId rather than the object, so this Id
                    // decides equality for the document reference.
                    if (_aufDokument != null && _aufDokument.Id != value)
                    {
                        AufDokument = null;
                        _aufDokumentLoaded = false;
                        _aufDokumentId = value;
                        OnPropertyChanged("AufDokumentId");
                    }
                }
            }
        }

        /// <summary>Referenz auf ein KassenEINNAHMEN- oder-AUSGABENbuchungsdokument</summary>
        protected internal void SetAufDokument(DokBase value, bool raisePropertyChanged)
        {
            _aufDokument = value;
            if (value == null)
            {
                _aufDokumentId = 0L;
            }
            else
            {
                _aufDokumentId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("AufDokument");
            }
        }

        #endregion

        #region HauptBuchung

        private bool _hauptBuchungLoaded;
        /// <summary>Die Hauptbuchung, die auf eine oder mehrere Teilbuchungen aufgeteilt wird.</summary>
        [System.ComponentModel.Browsable(false)]
        public bool HauptBuchungLoaded
        {
            get { return _hauptBuchungLoaded; }
            set { _hauptBuchungLoaded = value; }
        }

        private Int64 _hauptBuchungId;
        /// <summary>Die Hauptbuchung, die auf eine oder mehrere Teilbuchungen aufgeteilt wird.</summary>
        public virtual Int64 HauptBuchungId
        {
            // HauptBuchungId drives IsTeilbuchung. While a HauptBuchung object is loaded, its Id
            // decides, even if the cached field holds another value.
            get { return HauptBuchung?.Id ?? _hauptBuchungId; }
            set
            {
                if (_hauptBuchungId != value)
                {
                    _hauptBuchungId = value;
                    OnPropertyChanged("HauptBuchungId");
                    Changed = true;

                    // UpdateTeilbuchung sets this Id on a part. A part that holds a HauptBuchung
                    // object with another Id loses that object here.
                    if (_hauptBuchung != null && _hauptBuchung.Id != value)
                    {
                        HauptBuchung = null;
                        _hauptBuchungLoaded = false;
                        _hauptBuchungId = value;
                        OnPropertyChanged("HauptBuchungId");
                    }
                }
            }
        }

        /// <summary>Die Hauptbuchung, die auf eine oder mehrere Teilbuchungen aufgeteilt wird.</summary>
        protected internal void SetHauptBuchung(KassenBuchung value, bool raisePropertyChanged)
        {
            // Syncs the Id as well, so this call also decides IsTeilbuchung, but it does not mark
            // the entry Changed.
            _hauptBuchung = value;
            if (value == null)
            {
                _hauptBuchungId = 0L;
            }
            else
            {
                _hauptBuchungId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("HauptBuchung");
            }
        }

        #endregion

        #region TorderelOnlineLog

        private bool _torderelOnlineLogLoaded;
        /// <summary>Online-Log</summary>
        [System.ComponentModel.Browsable(false)]
        public bool TorderelOnlineLogLoaded
        {
            get { return _torderelOnlineLogLoaded; }
            set { _torderelOnlineLogLoaded = value; }
        }

        private Int64 _torderelOnlineLogId;
        /// <summary>Online-Log</summary>
        public virtual Int64 TorderelOnlineLogId
        {
            get { return TorderelOnlineLog?.Id ?? _torderelOnlineLogId; }
            set
            {
                if (_torderelOnlineLogId != value)
                {
                    _torderelOnlineLogId = value;
                    OnPropertyChanged("TorderelOnlineLogId");
                    Changed = true;

                    if (_torderelOnlineLog != null && _torderelOnlineLog.Id != value)
                    {
                        TorderelOnlineLog = null;
                        _torderelOnlineLogLoaded = false;
                        _torderelOnlineLogId = value;
                        OnPropertyChanged("TorderelOnlineLogId");
                    }
                }
            }
        }

        /// <summary>Online-Log</summary>
        protected internal void SetTorderelOnlineLog(Dxso value, bool raisePropertyChanged)
        {
            _torderelOnlineLog = value;
            if (value == null)
            {
                _torderelOnlineLogId = 0L;
            }
            else
            {
                _torderelOnlineLogId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("TorderelOnlineLog");
            }
        }

        #endregion

        #endregion

        #region Equality Members

        /// <summary>
        /// Implements a value equality.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool BaseObjectEquals(KassenBuchung x, KassenBuchung y)
        {
            // Compares every listed field, with none ignored.
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Implements a value equality.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="treatNullAndEmptyArrayAsEqual"></param>
        /// <returns></returns>
        public static bool BaseObjectEquals(KassenBuchung x, KassenBuchung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, including both being null, is equal; exactly one null is not.
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null) return false;

            // Fields are compared in this fixed order, and the first mismatch ends the chain with
            // false. A field whose name ignoreProperty accepts counts as equal without being
            // compared. References are compared through their Id getters, so two entries pointing
            // at different objects with the same Id are equal. Id, Geloescht, KorrekturCount,
            // DokumenteCount, OposSkontoBetrag, TextbausteinId and the parts are not compared.
            if ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
            {
                if ((ignoreProperty != null && ignoreProperty("KontoId")) || x.KontoId == y.KontoId)
                {
                    if ((ignoreProperty != null && ignoreProperty("WirtschaftsjahrId")) || x.WirtschaftsjahrId == y.WirtschaftsjahrId)
                    {
                        if ((ignoreProperty != null && ignoreProperty("GegenkontoId")) || x.GegenkontoId == y.GegenkontoId)
                        {
                            if ((ignoreProperty != null && ignoreProperty("KostenstelleId")) || x.KostenstelleId == y.KostenstelleId)
                            {
                                if ((ignoreProperty != null && ignoreProperty("KostentraegerId")) || x.KostentraegerId == y.KostentraegerId)
                                {
                                    if ((ignoreProperty != null && ignoreProperty("SteuerschluesselId")) || x.SteuerschluesselId == y.SteuerschluesselId)
                                    {
                                        // Datum compares ticks, so the same day at different times
                                        // is unequal.
                                        if ((ignoreProperty != null && ignoreProperty("Datum")) || x.Datum == y.Datum)
                                        {
                                            if ((ignoreProperty != null && ignoreProperty("Beleg")) || x.Beleg == y.Beleg)
                                            {
                                                // Decimal comparison is numeric: 5.0 equals 5.00.
                                                if ((ignoreProperty != null && ignoreProperty("Betrag")) || x.Betrag == y.Betrag)
                                                {
                                                    if ((ignoreProperty != null && ignoreProperty("Einnahme")) || x.Einnahme == y.Einnahme)
                                                    {
                                                        // Strings compare by content; null and an empty
                                                        // string are unequal.
                                                        if ((ignoreProperty != null && ignoreProperty("Buchungstext")) || x.Buchungstext == y.Buchungstext)
                                                        {
                                                            if ((ignoreProperty != null && ignoreProperty("OposBelegnummer")) || x.OposBelegnummer == y.OposBelegnummer)
                                                            {
                                                                if ((ignoreProperty != null && ignoreProperty("IDNummerBinnenmarkt")) || x.IDNummerBinnenmarkt == y.IDNummerBinnenmarkt)
                                                                {
                                                                    if ((ignoreProperty != null && ignoreProperty("UStVA13B")) || x.UStVA13B == y.UStVA13B)
                                                                    {
                                                                        if ((ignoreProperty != null && ignoreProperty("DruckEndgueltig")) || x.DruckEndgueltig == y.DruckEndgueltig)
                                                                        {
                                                                            if ((ignoreProperty != null && ignoreProperty("FibuerfassungId")) || x.FibuerfassungId == y.FibuerfassungId)
                                                                            {
                                                                                if ((ignoreProperty != null && ignoreProperty("AufDokumentId")) || x.AufDokumentId == y.AufDokumentId)
                                                                                {
                                                                                    if ((ignoreProperty != null && ignoreProperty("HauptBuchungId")) || x.HauptBuchungId == y.HauptBuchungId)
                                                                                    {
                                                                                        // Two null ExportiertAm values are equal; null
                                                                                        // against a date is not.
                                                                                        if ((ignoreProperty != null && ignoreProperty("ExportiertAm")) || x.ExportiertAm == y.ExportiertAm)
                                                                                        {
                                                                                            // This last field decides the result once all
                                                                                            // earlier ones matched or were ignored.
                                                                                            return (ignoreProperty != null && ignoreProperty("TorderelOnlineLogId")) || x.TorderelOnlineLogId == y.TorderelOnlineLogId;
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Reached when any compared field differs.
            return false;
        }

        #endregion
    }
}
