#region Using
using System;  
using System.ComponentModel;  
using Vallalia.Framework;
using Vallalia.Framework.Public;
using DrariRia;
using Vallalia.Systemsteuerung;
using Vallalia.Systemsteuerung.Bankdaten;
using Vallalia.Verwaltung;
#endregion

namespace Vallalia.Rechnungswesen
{
    #region KAMBuchung

    /// <summary>
    /// One booking line of a bank statement. Every persisted setter follows the same rule: it acts
    /// only when the value really differs, then sets Changed and raises PropertyChanged. Assigning
    /// the same value again therefore leaves the object clean.
    /// </summary>
    [Serializable()]
    public class KAMBuchung : BaseObject 
    {

/// <summary>
/// The next three fields are not part of BaseObjectEquals and do not set Changed. Setting them only
/// notifies bindings, so they never mark the booking dirty.
/// </summary>
bool hasKommentare;
bool hasInfoBriefKommentare;
int transferDokumenteCount;
    
/// <summary>
/// Gibt den Wert des Feldes zurück ob eine Buchung Kommentare hat
/// </summary>
public bool HasKommentare
{
    get { return hasKommentare; }
    set
    {
        // The guard keeps repeated assignments from raising PropertyChanged again.
        if (hasKommentare != value)
        {
            hasKommentare = value;
            OnPropertyChanged("HasKommentare");
        }
    }
}

/// <summary>
/// Gibt den Wert des Feldes zurück ob eine Buchung Infobrief Kommentare hat
/// </summary>
public bool HasInfoBriefKommentare
{
    get { return hasInfoBriefKommentare; }
    set
    {
        if (hasInfoBriefKommentare != value)
        {
            hasInfoBriefKommentare = value;
            OnPropertyChanged("HasInfoBriefKommentare");
        }
    }
}


public int TransferDokumenteCount
{
    get { return transferDokumenteCount; }
    set
    {
        if (transferDokumenteCount != value)
        {
            transferDokumenteCount = value;
            OnPropertyChanged("TransferDokumenteCount");
        }
    }
}








/// <summary>
/// Liest das SollHabenKennzeichen und gibt den Enumerationstypen zurück
/// </summary>
/// <returns>SollHabenKZ</returns>
public SollHabenKennzeichen GetSollHabenKz()
{
    // Uses the stored raw code, so a record without a code yields Unbekannt, not an exception.
    return GetSollHabenKz(this.SollHabenKz);
}
/// <summary>
/// Liest das SollHabenKennzeichen und gibt den Enumerationstypen zurück
/// </summary>
/// <param name="sollHabenKz">Die SollHabenKennzeichen</param>
/// <returns>SollHabenKZ</returns>
public static SollHabenKennzeichen GetSollHabenKz(string sollHabenKz)
{
    // The match is exact and case-sensitive: "c", " C" or null all fall to Unbekannt. "C", "RD"
    // and "CR" map to Soll; "D", "RC" and "DR" map to Haben. A new code must be added to one group
    // here, or it will be reported as Unbekannt.
    switch (sollHabenKz)
    {
        case "C":
        case "RD":
        case "CR":
            return SollHabenKennzeichen.Soll;
        case "D":
        case "RC":
        case "DR":
            return SollHabenKennzeichen.Haben;
        // A switch on a null string takes the default branch, so null input returns Unbekannt
        // without throwing.
        default:
            return SollHabenKennzeichen.Unbekannt;
    }
}



    public KAMBuchung() : base() 
    {
        
    }
    #region referenced objects
DateTime _valutaDatum;
DateTime _buchungsdatum;
string _sollHabenKz;
/// <summary>
/// Default 0 means an unset amount compares equal to a real zero booking.
/// </summary>
decimal _betrag = 0;
string _buchungsschluessel;
string _kundenreferenz;
string _bankreferenz;
string _ursprungsgebuehrenbeitrag;
string _geschaeftsvorfallcode;
string _verwendungszweck;
KAMVervollstaendigungsart _vervollstaendigungsart;
KAMBuchungStatus _buchungStatus;
string _zeile61RohDaten;
/// <summary>
/// These counters default to 0. 0 is therefore indistinguishable from "not set" when comparing.
/// </summary>
int _auszugNummer = 0;
int _auszugSeite = 0;
string _waehrungsArt;
int _zeilenNummer = 0;

KAMKontoauszug _kontoauszug = null;
bool _kontoauszugLoaded = false;
long _kontoauszugId = 0;
/// <summary>
/// Dies ist ein One-To-One-Relation zwischen den Klassen KAMBuchung and KAMKontoauszug 
/// </summary>
[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
[DefaultValue(null)]
public virtual KAMKontoauszug Kontoauszug { 
    get { return _kontoauszug; } 
    set
    {
        // The check is by reference, not by Id. Assigning a different instance that carries the
        // same Id still counts as a change and sets Changed.
        if (!ReferenceEquals(_kontoauszug, value))
        {
            _kontoauszug = value;
            // Changed is set before the Id is synced. KontoauszugId then sees either the same Id
            // or a new one; when the Id differs, its own setter sets Changed and raises its event
            // as well.
            Changed = true;
            // A null reference or an object without a saved Id stores 0. 0 therefore stands for
            // "no link" in the key.
            KontoauszugId = value?.Id ?? 0;
            OnPropertyChanged(new PropertyChangedEventArgs("Kontoauszug"));
        }
    }
}



[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
public virtual DateTime ValutaDatum 
{
    get { return _valutaDatum; }
    set
    {
        // DateTime equality compares ticks only, so changing only the Kind of an equal instant
        // does not count as a change.
        if (_valutaDatum != value) 
        {          
            _valutaDatum = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("ValutaDatum"));
        }
    }
}




[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
public virtual DateTime Buchungsdatum 
{
    get { return _buchungsdatum; }
    set
    {
        if (_buchungsdatum != value) 
        {          
            _buchungsdatum = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("Buchungsdatum"));
        }
    }
}



public virtual string SollHabenKz 
{
    get { return _sollHabenKz; }
    set
    {
        // String comparison is ordinal and case-sensitive, and null differs from "". Turning null
        // into "" therefore marks the record changed. The same applies to all string properties
        // here.
        if (_sollHabenKz != value) 
        {          
            _sollHabenKz = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("SollHabenKz"));
        }
    }
}


[Vallalia.ComponentModel.DisplayFormat("0.00")]
public virtual decimal Betrag 
{
    get { return _betrag; }
    set
    {
        // Decimal equality ignores scale: 1.0m and 1.00m are equal, so switching between them
        // raises no change. The stored scale then stays as first set.
        if (_betrag != value) 
        {          
            _betrag = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
        }
    }
}



public virtual string Buchungsschluessel 
{
    get { return _buchungsschluessel; }
    set
    {
        if (_buchungsschluessel != value) 
        {          
            _buchungsschluessel = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("Buchungsschluessel"));
        }
    }
}



public virtual string Kundenreferenz 
{
    get { return _kundenreferenz; }
    set
    {
        if (_kundenreferenz != value) 
        {          
            _kundenreferenz = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("Kundenreferenz"));
        }
    }
}



public virtual string Bankreferenz 
{
    get { return _bankreferenz; }
    set
    {
        if (_bankreferenz != value) 
        {          
            _bankreferenz = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("Bankreferenz"));
        }
    }
}



public virtual string Ursprungsgebuehrenbeitrag 
{
    get { return _ursprungsgebuehrenbeitrag; }
    set
    {
        if (_ursprungsgebuehrenbeitrag != value) 
        {          
            _ursprungsgebuehrenbeitrag = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("Ursprungsgebuehrenbeitrag"));
        }
    }
}



public virtual string Geschaeftsvorfallcode 
{
    get { return _geschaeftsvorfallcode; }
    set
    {
        if (_geschaeftsvorfallcode != value) 
        {          
            _geschaeftsvorfallcode = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("Geschaeftsvorfallcode"));
        }
    }
}



public virtual string Verwendungszweck 
{
    get { return _verwendungszweck; }
    set
    {
        if (_verwendungszweck != value) 
        {          
            _verwendungszweck = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("Verwendungszweck"));
        }
    }
}



public virtual KAMVervollstaendigungsart Vervollstaendigungsart 
{
    get { return _vervollstaendigungsart; }
    set
    {
        if (_vervollstaendigungsart != value) 
        {          
            _vervollstaendigungsart = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("Vervollstaendigungsart"));
        }
    }
}


BuchungBilanzBase _buchungBilanzBase = null;
bool _buchungBilanzBaseLoaded = false;
long _buchungBilanzBaseId = 0;
/// <summary>
/// Dies ist ein One-To-One-Relation zwischen den Klassen KAMBuchung and BuchungBilanzBase 
/// </summary>
[DefaultValue(null)]
public virtual BuchungBilanzBase BuchungBilanzBase { 
    get { return _buchungBilanzBase; } 
    set
    {
        if (!ReferenceEquals(_buchungBilanzBase, value))
        {
            _buchungBilanzBase = value;
            Changed = true;
            // Same pattern as Kontoauszug: a reference swap by identity, then the key synced to
            // the new Id, or 0 for null.
            BuchungBilanzBaseId = value?.Id ?? 0;
            OnPropertyChanged(new PropertyChangedEventArgs("BuchungBilanzBase"));
        }
    }
}

KAMSuche _suchEintrag = null;
bool _suchEintragLoaded = false;
long _suchEintragId = 0;
/// <summary>
/// Dies ist ein One-To-One-Relation zwischen den Klassen KAMBuchung and KAMSuche 
/// </summary>
[DefaultValue(null)]
public virtual KAMSuche SuchEintrag { 
    get { return _suchEintrag; } 
    set
    {
        if (!ReferenceEquals(_suchEintrag, value))
        {
            _suchEintrag = value;
            Changed = true;
            // Same pattern as Kontoauszug: a reference swap by identity, then the key synced to
            // the new Id, or 0 for null.
            SuchEintragId = value?.Id ?? 0;
            OnPropertyChanged(new PropertyChangedEventArgs("SuchEintrag"));
        }
    }
}



public virtual KAMBuchungStatus BuchungStatus 
{
    get { return _buchungStatus; }
    set
    {
        if (_buchungStatus != value) 
        {          
            _buchungStatus = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("BuchungStatus"));
        }
    }
}



public virtual string Zeile61RohDaten 
{
    get { return _zeile61RohDaten; }
    set
    {
        if (_zeile61RohDaten != value) 
        {          
            _zeile61RohDaten = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("Zeile61RohDaten"));
        }
    }
}


[Vallalia.ComponentModel.DisplayFormat("0.")]
public virtual int AuszugNummer 
{
    get { return _auszugNummer; }
    set
    {
        if (_auszugNummer != value) 
        {          
            _auszugNummer = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("AuszugNummer"));
        }
    }
}


[Vallalia.ComponentModel.DisplayFormat("0.")]
public virtual int AuszugSeite 
{
    get { return _auszugSeite; }
    set
    {
        if (_auszugSeite != value) 
        {          
            _auszugSeite = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("AuszugSeite"));
        }
    }
}



public virtual string WaehrungsArt 
{
    get { return _waehrungsArt; }
    set
    {
        if (_waehrungsArt != value) 
        {          
            _waehrungsArt = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("WaehrungsArt"));
        }
    }
}


[Vallalia.ComponentModel.DisplayFormat("0.")]
public virtual int ZeilenNummer 
{
    get { return _zeilenNummer; }
    set
    {
        if (_zeilenNummer != value) 
        {          
            _zeilenNummer = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("ZeilenNummer"));
        }
    }
}




        #endregion

    #region standard

        /// <summary>
        /// Diese Eigenschaft ist dazu gedacht, um unterschieden zu können, ob das referenzierte BusinessObject über die Eigenschaft Kontoauszug
        /// nach der Erstellung von ihm schon einmal aktiv angefordert wurde.
        /// </summary>
        [Browsable(false)]
        public bool KontoauszugLoaded
        {
            get { return _kontoauszugLoaded; }
            set { _kontoauszugLoaded = value; }
        }

        /// <summary>
        /// Dies ist der ForeignKey für das referenzierte BusinessObject Kontoauszug
        /// </summary>
        public virtual long KontoauszugId
        {
            get
            {
                // A loaded reference wins over the stored key. Once an object is attached, its
                // current Id is what is compared and persisted, even if the stored key is stale.
                return ((Kontoauszug != null) ? Kontoauszug.Id
                           : _kontoauszugId);
            }
            set
            {
                // The comparison is against the stored key, not the getter value. While a
                // reference is loaded, the two can differ.
                if (_kontoauszugId != value)
                {
                    _kontoauszugId = value;
                    OnPropertyChanged("KontoauszugId");
                    Changed = true;
                    // ggf. die Objektreferenz löschen
                    if (_kontoauszug != null && _kontoauszug.Id != value)
                    {
                        // Going through the property here re-enters this setter with 0. That
                        // happens because the Kontoauszug setter writes KontoauszugId = 0. With
                        // the reference already null, the nested call only stores 0 and raises
                        // events.
                        Kontoauszug = null;
                        // Clearing the loaded flag lets a lazy loader fetch the object for the new
                        // key again.
                        _kontoauszugLoaded = false; // dann auch setzen, damit die Referenz wieder ggf. geholt wird
                        // This restores the requested key that the nested call above overwrote
                        // with 0. Without this line, setting for example KontoauszugId = 42 on a
                        // booking holding a different statement would end with the key 0.
                        _kontoauszugId = value;
                        // This is raised again because listeners last saw the intermediate 0.
                        OnPropertyChanged("KontoauszugId");
                    }
                }
            }
        }

        /// <summary>
        /// Diese Methode hat zwei Bedingungen: Das Objekt, das gesetzt werden soll, kann ein Clone (auch DeemedClone), Parent oder Child sein.
        /// Holt man sich das referenzierte Objekt aus einem BusinessMaster, so ist es das gleiche Objekt. Es reicht dann also nur, den Foreign-
        /// Key auf das vorhandene Objekt im BusinessMaster zu setzen. Es wird nicht automatisch das referenzierte Objekt auf Changed gesetzt. 
        /// Wird das referenzierte Objekt zum Speichern übergeben, so müssen die Changed-Flags der Objekte aktuell sein. Die Flags des referenzierten
        /// Objektes werden in diesem Fall nicht berücksichtigt.
        /// </summary>
        /// <param name="value">The Kontoauszug</param>
        protected internal void SetKontoauszug(KAMKontoauszug value, bool raisePropertyChanged)
        {
            // This assigns the fields directly. It does not set Changed and does not run the Id
            // setter's reference clearing, so it is meant for wiring up an already loaded object
            // graph. Callers that need the record saved must set Changed themselves.
            _kontoauszug = value;
            if (value == null)
            {
                // A null reference stores key 0, the same convention as the public setter.
                _kontoauszugId = 0;
            }
            else
            {
                _kontoauszugId = value.Id;
            }

            // Only the reference property is notified. No event is raised for KontoauszugId, even
            // when the key changed.
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Kontoauszug");
            }
        }
        /// <summary>
        /// Diese Eigenschaft ist dazu gedacht, um unterschieden zu können, ob das referenzierte BusinessObject über die Eigenschaft BuchungBilanzBase
        /// nach der Erstellung von ihm schon einmal aktiv angefordert wurde.
        /// </summary>
        [Browsable(false)]
        public bool BuchungBilanzBaseLoaded
        {
            get { return _buchungBilanzBaseLoaded; }
            set { _buchungBilanzBaseLoaded = value; }
        }

        /// <summary>
        /// Dies ist der ForeignKey für das referenzierte BusinessObject BuchungBilanzBase
        /// </summary>
        public virtual long BuchungBilanzBaseId
        {
            get
            {
                return ((BuchungBilanzBase != null) ? BuchungBilanzBase.Id
                           : _buchungBilanzBaseId);
            }
            set
            {
                if (_buchungBilanzBaseId != value)
                {
                    _buchungBilanzBaseId = value;
                    OnPropertyChanged("BuchungBilanzBaseId");
                    Changed = true;
                    // ggf. die Objektreferenz löschen
                    if (_buchungBilanzBase != null && _buchungBilanzBase.Id != value)
                    {
                        // This re-enters this setter with 0 through the property. The next lines
                        // restore the requested key.
                        BuchungBilanzBase = null;
                        _buchungBilanzBaseLoaded = false; // dann auch setzen, damit die Referenz wieder ggf. geholt wird
                        _buchungBilanzBaseId = value;
                        OnPropertyChanged("BuchungBilanzBaseId");
                    }
                }
            }
        }

        /// <summary>
        /// Diese Methode hat zwei Bedingungen: Das Objekt, das gesetzt werden soll, kann ein Clone (auch DeemedClone), Parent oder Child sein.
        /// Holt man sich das referenzierte Objekt aus einem BusinessMaster, so ist es das gleiche Objekt. Es reicht dann also nur, den Foreign-
        /// Key auf das vorhandene Objekt im BusinessMaster zu setzen. Es wird nicht automatisch das referenzierte Objekt auf Changed gesetzt. 
        /// Wird das referenzierte Objekt zum Speichern übergeben, so müssen die Changed-Flags der Objekte aktuell sein. Die Flags des referenzierten
        /// Objektes werden in diesem Fall nicht berücksichtigt.
        /// </summary>
        /// <param name="value">The BuchungBilanzBase</param>
        protected internal void SetBuchungBilanzBase(BuchungBilanzBase value, bool raisePropertyChanged)
        {
            // This assigns the fields directly, without setting Changed. The same rules apply as
            // in SetKontoauszug.
            _buchungBilanzBase = value;
            if (value == null)
            {
                _buchungBilanzBaseId = 0;
            }
            else
            {
                _buchungBilanzBaseId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("BuchungBilanzBase");
            }
        }
        /// <summary>
        /// Diese Eigenschaft ist dazu gedacht, um unterschieden zu können, ob das referenzierte BusinessObject über die Eigenschaft SuchEintrag
        /// nach der Erstellung von ihm schon einmal aktiv angefordert wurde.
        /// </summary>
        [Browsable(false)]
        public bool SuchEintragLoaded
        {
            get { return _suchEintragLoaded; }
            set { _suchEintragLoaded = value; }
        }

        /// <summary>
        /// Dies ist der ForeignKey für das referenzierte BusinessObject SuchEintrag
        /// </summary>
        public virtual long SuchEintragId
        {
            get
            {
                return ((SuchEintrag != null) ? SuchEintrag.Id
                           : _suchEintragId);
            }
            set
            {
                if (_suchEintragId != value)
                {
                    _suchEintragId = value;
                    OnPropertyChanged("SuchEintragId");
                    Changed = true;
                    // ggf. die Objektreferenz löschen
                    if (_suchEintrag != null && _suchEintrag.Id != value)
                    {
                        // This re-enters this setter with 0 through the property. The next lines
                        // restore the requested key.
                        SuchEintrag = null;
                        _suchEintragLoaded = false; // dann auch setzen, damit die Referenz wieder ggf. geholt wird
                        _suchEintragId = value;
                        OnPropertyChanged("SuchEintragId");
                    }
                }
            }
        }

        /// <summary>
        /// Diese Methode hat zwei Bedingungen: Das Objekt, das gesetzt werden soll, kann ein Clone (auch DeemedClone), Parent oder Child sein.
        /// Holt man sich das referenzierte Objekt aus einem BusinessMaster, so ist es das gleiche Objekt. Es reicht dann also nur, den Foreign-
        /// Key auf das vorhandene Objekt im BusinessMaster zu setzen. Es wird nicht automatisch das referenzierte Objekt auf Changed gesetzt. 
        /// Wird das referenzierte Objekt zum Speichern übergeben, so müssen die Changed-Flags der Objekte aktuell sein. Die Flags des referenzierten
        /// Objektes werden in diesem Fall nicht berücksichtigt.
        /// </summary>
        /// <param name="value">The SuchEintrag</param>
        protected internal void SetSuchEintrag(KAMSuche value, bool raisePropertyChanged)
        {
            // This assigns the fields directly, without setting Changed. The same rules apply as
            // in SetKontoauszug.
            _suchEintrag = value;
            if (value == null)
            {
                _suchEintragId = 0;
            }
            else
            {
                _suchEintragId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("SuchEintrag");
            }
        }


        public static bool BaseObjectEquals(KAMBuchung x, KAMBuchung y)
        {
            // Compares every persisted field with no exclusions.
            return BaseObjectEquals(x, y, true, null);
        }
    
    	/// <summary>
    	/// Diese Methode prüft die Objektgleicheit der übergebenen Objekte
    	/// </summary>
    	/// <param name="x">Business Objekt 1</param>
    	/// <param name="y">Business Objekt 2</param>
    	/// <param name="treatNullAndEmptyArrayAsEqual">Wird diese Eigenschaft true gesetzt, so wird in Eigenschaften, bei denen als Datentyp Arrays zugelassen sind, bei der Gleichheitsprüfung das null-Objekt so behandelt, as ob es ein leeres Array sei.</param>
    	public static bool BaseObjectEquals(KAMBuchung x, KAMBuchung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, are equal.
            if(ReferenceEquals(x, y))
            {
                return true;
            }
            // Exactly one null means the two are unequal.
            if(x == null || y == null)
            {
                return false;
            }
    
            // Each field must either be skipped by ignoreProperty or match, before the next check
            // is reached. The first mismatch falls through to the final false. Related objects are
            // compared by key only: two bookings pointing to different but content-equal
            // statements are unequal.
            if(
            (ignoreProperty != null && ignoreProperty("KontoauszugId")) ||
            (x.KontoauszugId == y.KontoauszugId)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("ValutaDatum")) ||
            (x.ValutaDatum == y.ValutaDatum)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("Buchungsdatum")) ||
            (x.Buchungsdatum == y.Buchungsdatum)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("SollHabenKz")) ||
            (x.SollHabenKz == y.SollHabenKz)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("Betrag")) ||
            (x.Betrag == y.Betrag)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("Buchungsschluessel")) ||
            (x.Buchungsschluessel == y.Buchungsschluessel)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("Kundenreferenz")) ||
            (x.Kundenreferenz == y.Kundenreferenz)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("Bankreferenz")) ||
            (x.Bankreferenz == y.Bankreferenz)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("Ursprungsgebuehrenbeitrag")) ||
            (x.Ursprungsgebuehrenbeitrag == y.Ursprungsgebuehrenbeitrag)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("Geschaeftsvorfallcode")) ||
            (x.Geschaeftsvorfallcode == y.Geschaeftsvorfallcode)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("Verwendungszweck")) ||
            (x.Verwendungszweck == y.Verwendungszweck)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("Vervollstaendigungsart")) ||
            (x.Vervollstaendigungsart == y.Vervollstaendigungsart)
            )
            {
    
            // The Id getters are used here, so a loaded reference's current Id is compared rather
            // than the stored key.
            if(
            (ignoreProperty != null && ignoreProperty("BuchungBilanzBaseId")) ||
            (x.BuchungBilanzBaseId == y.BuchungBilanzBaseId)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("SuchEintragId")) ||
            (x.SuchEintragId == y.SuchEintragId)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("BuchungStatus")) ||
            (x.BuchungStatus == y.BuchungStatus)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("Zeile61RohDaten")) ||
            (x.Zeile61RohDaten == y.Zeile61RohDaten)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("AuszugNummer")) ||
            (x.AuszugNummer == y.AuszugNummer)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("AuszugSeite")) ||
            (x.AuszugSeite == y.AuszugSeite)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("WaehrungsArt")) ||
            (x.WaehrungsArt == y.WaehrungsArt)
            )
            {
    
            // The flags HasKommentare, HasInfoBriefKommentare and TransferDokumenteCount are
            // deliberately absent, so they never affect equality.
            if(
            (ignoreProperty != null && ignoreProperty("ZeilenNummer")) ||
            (x.ZeilenNummer == y.ZeilenNummer)
            )
            {
                return true;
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
            // This is reached when any non-ignored field differs.
            return false;
        }
    
        #endregion
    }

    #endregion
}
