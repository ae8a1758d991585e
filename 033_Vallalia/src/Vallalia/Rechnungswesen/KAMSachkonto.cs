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
    #region KAMSachkonto

    /// <summary>
    /// Links one ledger account to a bank connection and holds the settings for statement import
    /// and payment files. Setters follow the same change-tracking rule as the other records: they
    /// act only on a real change, then set Changed and raise PropertyChanged.
    /// </summary>
    [Serializable()]
    public class KAMSachkonto : BaseObject 
    {


/// <summary>
/// Get a value indicating if this is an undefined KAMSachkonto.
/// </summary>
public bool IsUndefined
{
    get
    {
        // && binds tighter than ||. The result is therefore (all field checks AND Kontotyp ==
        // null) OR Kontotyp == Undefined. A Kontotyp of Undefined alone makes the account
        // undefined, whatever the other fields hold. Any non-null Kontotyp other than Undefined
        // never counts as undefined.
        return
            //KAMSachkonto ist undefined, wenn alle diese Eigenschaften auf Standard stehen oder der Kontotyp Undefined ist.
            KontoauszuegeAb <= DateTime.MinValue &&
            KontoauszuegeBis <= DateTime.MinValue &&
            UseBuchungsdatum == false &&
            string.IsNullOrWhiteSpace(PfadUeberweisung) &&
            string.IsNullOrWhiteSpace(PfadLastschrift) &&
            string.IsNullOrWhiteSpace(CustomSepaFileName) &&
            //Entweder Bankverbindung ist gelöscht oder nicht gesetzt
            !(Bankverbindung?.Geloescht == false) &&
            //Weder Kontoauszugmanager noch Zahlungsverkehr ist gesetzt
            UseKontoauszugManager != true &&
            UseZahlungsverkehr != true &&
            Kontotyp == null ||
            Kontotyp == KamSachkontoTyp.Undefined;
    }
}


    public KAMSachkonto() : base() 
    {
        
    }
    #region referenced objects
DateTime _kontoauszuegeAb;
/// <summary>
/// Defaults to false. IsUndefined treats false as the unset state.
/// </summary>
bool _useBuchungsdatum = false;
string _pfadUeberweisung;
string _pfadLastschrift;
string _customSepaFileName;
DateTime _kontoauszuegeBis;
/// <summary>
/// These are nullable on purpose: null means "not chosen", which IsUndefined treats like false.
/// </summary>
bool? _useKontoauszugManager;
bool? _useZahlungsverkehr;
string _bezeichnung;
KamSachkontoTyp? _kontotyp;

Sachkonto _sachkonto = null;
bool _sachkontoLoaded = false;
long _sachkontoId = 0;
/// <summary>
/// Dies ist ein One-To-One-Relation zwischen den Klassen KAMSachkonto and Sachkonto 
/// </summary>
[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
[DefaultValue(null)]
public virtual Sachkonto Sachkonto { 
    get { return _sachkonto; } 
    set
    {
        if (!ReferenceEquals(_sachkonto, value))
        {
            _sachkonto = value;
            Changed = true;
            // A null reference or an object without a saved Id stores key 0.
            SachkontoId = value?.Id ?? 0;
            OnPropertyChanged(new PropertyChangedEventArgs("Sachkonto"));
        }
    }
}

DrariRia.Bankverbindung _bankverbindung = null;
bool _bankverbindungLoaded = false;
long _bankverbindungId = 0;
/// <summary>
/// Dies ist ein One-To-One-Relation zwischen den Klassen KAMSachkonto and Bankverbindung 
/// </summary>
[DefaultValue(null)]
public virtual DrariRia.Bankverbindung Bankverbindung { 
    get { return _bankverbindung; } 
    set
    {
        if (!ReferenceEquals(_bankverbindung, value))
        {
            _bankverbindung = value;
            Changed = true;
            // Identity swap plus key sync. Note that IsUndefined reads this reference, not
            // BankverbindungId, so a key without a loaded object looks unset there.
            BankverbindungId = value?.Id ?? 0;
            OnPropertyChanged(new PropertyChangedEventArgs("Bankverbindung"));
        }
    }
}



[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
public virtual DateTime KontoauszuegeAb 
{
    get { return _kontoauszuegeAb; }
    set
    {
        if (_kontoauszuegeAb != value) 
        {          
            _kontoauszuegeAb = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("KontoauszuegeAb"));
        }
    }
}



[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
public virtual bool UseBuchungsdatum 
{
    get { return _useBuchungsdatum; }
    set
    {
        if (_useBuchungsdatum != value) 
        {          
            _useBuchungsdatum = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("UseBuchungsdatum"));
        }
    }
}



public virtual string PfadUeberweisung 
{
    get { return _pfadUeberweisung; }
    set
    {
        if (_pfadUeberweisung != value) 
        {          
            _pfadUeberweisung = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("PfadUeberweisung"));
        }
    }
}



public virtual string PfadLastschrift 
{
    get { return _pfadLastschrift; }
    set
    {
        if (_pfadLastschrift != value) 
        {          
            _pfadLastschrift = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("PfadLastschrift"));
        }
    }
}



public virtual string CustomSepaFileName 
{
    get { return _customSepaFileName; }
    set
    {
        if (_customSepaFileName != value) 
        {          
            _customSepaFileName = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("CustomSepaFileName"));
        }
    }
}



[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
public virtual DateTime KontoauszuegeBis 
{
    get { return _kontoauszuegeBis; }
    set
    {
        if (_kontoauszuegeBis != value) 
        {          
            _kontoauszuegeBis = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("KontoauszuegeBis"));
        }
    }
}



[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
public virtual bool? UseKontoauszugManager 
{
    get { return _useKontoauszugManager; }
    set
    {
        // Nullable equality treats null == null as true and null == false as false. Switching
        // between null and false therefore counts as a change.
        if (!(_useKontoauszugManager == value)) 
        {          
            _useKontoauszugManager = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("UseKontoauszugManager"));
        }
    }
}



[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
public virtual bool? UseZahlungsverkehr 
{
    get { return _useZahlungsverkehr; }
    set
    {
        if (!(_useZahlungsverkehr == value)) 
        {          
            _useZahlungsverkehr = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("UseZahlungsverkehr"));
        }
    }
}



public virtual string Bezeichnung 
{
    get { return _bezeichnung; }
    set
    {
        if (_bezeichnung != value) 
        {          
            _bezeichnung = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
        }
    }
}



public virtual KamSachkontoTyp? Kontotyp 
{
    get { return _kontotyp; }
    set
    {
        // Switching between null and Undefined is a change here, even though IsUndefined reports
        // true for both only under different conditions.
        if (!(_kontotyp == value)) 
        {          
            _kontotyp = value;
            Changed = true;
            OnPropertyChanged(new PropertyChangedEventArgs("Kontotyp"));
        }
    }
}





        #endregion

    #region standard

        /// <summary>
        /// Diese Eigenschaft ist dazu gedacht, um unterschieden zu können, ob das referenzierte BusinessObject über die Eigenschaft Sachkonto
        /// nach der Erstellung von ihm schon einmal aktiv angefordert wurde.
        /// </summary>
        [Browsable(false)]
        public bool SachkontoLoaded
        {
            get { return _sachkontoLoaded; }
            set { _sachkontoLoaded = value; }
        }

        /// <summary>
        /// Dies ist der ForeignKey für das referenzierte BusinessObject Sachkonto
        /// </summary>
        public virtual long SachkontoId
        {
            get
            {
                // A loaded reference's Id takes precedence over the stored key.
                return ((Sachkonto != null) ? Sachkonto.Id
                           : _sachkontoId);
            }
            set
            {
                if (_sachkontoId != value)
                {
                    _sachkontoId = value;
                    OnPropertyChanged("SachkontoId");
                    Changed = true;
                    // ggf. die Objektreferenz löschen
                    if (_sachkonto != null && _sachkonto.Id != value)
                    {
                        // Re-entrant through the Sachkonto setter, which sets the key to 0. The
                        // following lines restore the requested value and clear the loaded flag so
                        // that it is fetched again.
                        Sachkonto = null;
                        _sachkontoLoaded = false; // dann auch setzen, damit die Referenz wieder ggf. geholt wird
                        _sachkontoId = value;
                        OnPropertyChanged("SachkontoId");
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
        /// <param name="value">The Sachkonto</param>
        protected internal void SetSachkonto(Sachkonto value, bool raisePropertyChanged)
        {
            // Direct field assignment without setting Changed; it is intended for attaching
            // already loaded objects.
            _sachkonto = value;
            if (value == null)
            {
                _sachkontoId = 0;
            }
            else
            {
                _sachkontoId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Sachkonto");
            }
        }
        /// <summary>
        /// Diese Eigenschaft ist dazu gedacht, um unterschieden zu können, ob das referenzierte BusinessObject über die Eigenschaft Bankverbindung
        /// nach der Erstellung von ihm schon einmal aktiv angefordert wurde.
        /// </summary>
        [Browsable(false)]
        public bool BankverbindungLoaded
        {
            get { return _bankverbindungLoaded; }
            set { _bankverbindungLoaded = value; }
        }

        /// <summary>
        /// Dies ist der ForeignKey für das referenzierte BusinessObject Bankverbindung
        /// </summary>
        public virtual long BankverbindungId
        {
            get
            {
                return ((Bankverbindung != null) ? Bankverbindung.Id
                           : _bankverbindungId);
            }
            set
            {
                if (_bankverbindungId != value)
                {
                    _bankverbindungId = value;
                    OnPropertyChanged("BankverbindungId");
                    Changed = true;
                    // ggf. die Objektreferenz löschen
                    if (_bankverbindung != null && _bankverbindung.Id != value)
                    {
                        // Re-entrant through the Bankverbindung setter, which sets the key to 0.
                        // The following lines restore the requested value.
                        Bankverbindung = null;
                        _bankverbindungLoaded = false; // dann auch setzen, damit die Referenz wieder ggf. geholt wird
                        _bankverbindungId = value;
                        OnPropertyChanged("BankverbindungId");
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
        /// <param name="value">The Bankverbindung</param>
        protected internal void SetBankverbindung(DrariRia.Bankverbindung value, bool raisePropertyChanged)
        {
            // Direct field assignment without setting Changed; it is intended for attaching
            // already loaded objects.
            _bankverbindung = value;
            if (value == null)
            {
                _bankverbindungId = 0;
            }
            else
            {
                _bankverbindungId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Bankverbindung");
            }
        }


        public static bool BaseObjectEquals(KAMSachkonto x, KAMSachkonto y)
        {
            return BaseObjectEquals(x, y, true, null);
        }
    
    	/// <summary>
    	/// Diese Methode prüft die Objektgleicheit der übergebenen Objekte
    	/// </summary>
    	/// <param name="x">Business Objekt 1</param>
    	/// <param name="y">Business Objekt 2</param>
    	/// <param name="treatNullAndEmptyArrayAsEqual">Wird diese Eigenschaft true gesetzt, so wird in Eigenschaften, bei denen als Datentyp Arrays zugelassen sind, bei der Gleichheitsprüfung das null-Objekt so behandelt, as ob es ein leeres Array sei.</param>
    	public static bool BaseObjectEquals(KAMSachkonto x, KAMSachkonto y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, are equal. A single null is unequal.
            if(ReferenceEquals(x, y))
            {
                return true;
            }
            if(x == null || y == null)
            {
                return false;
            }
    
            // Every field must match unless ignoreProperty returns true for its literal name.
            // References are compared only by key, through the Id getters.
            if(
            (ignoreProperty != null && ignoreProperty("SachkontoId")) ||
            (x.SachkontoId == y.SachkontoId)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("BankverbindungId")) ||
            (x.BankverbindungId == y.BankverbindungId)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("KontoauszuegeAb")) ||
            (x.KontoauszuegeAb == y.KontoauszuegeAb)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("UseBuchungsdatum")) ||
            (x.UseBuchungsdatum == y.UseBuchungsdatum)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("PfadUeberweisung")) ||
            (x.PfadUeberweisung == y.PfadUeberweisung)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("PfadLastschrift")) ||
            (x.PfadLastschrift == y.PfadLastschrift)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("CustomSepaFileName")) ||
            (x.CustomSepaFileName == y.CustomSepaFileName)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("KontoauszuegeBis")) ||
            (x.KontoauszuegeBis == y.KontoauszuegeBis)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("UseKontoauszugManager")) ||
            (x.UseKontoauszugManager == y.UseKontoauszugManager)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("UseZahlungsverkehr")) ||
            (x.UseZahlungsverkehr == y.UseZahlungsverkehr)
            )
            {
    
            if(
            (ignoreProperty != null && ignoreProperty("Bezeichnung")) ||
            (x.Bezeichnung == y.Bezeichnung)
            )
            {
    
            // Nullable comparison: null equals only null.
            if(
            (ignoreProperty != null && ignoreProperty("Kontotyp")) ||
            (x.Kontotyp == y.Kontotyp)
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
            // This is reached on the first field that differs and is not ignored.
            return false;
        }
    
        #endregion
    }

    #endregion
}
