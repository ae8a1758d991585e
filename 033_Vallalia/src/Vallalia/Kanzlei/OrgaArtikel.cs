/*
 * Holds one priced catalogue article of a firm: its kind (Art), number, text, price precision,
 * rate fields and revenue, tax and cost assignments, along with change notification and validation
 * for editing. Setters normalise input by trimming text and rounding decimals, while most getters
 * hide stored values that do not apply to the current Art, returning null or 0 instead. The
 * Resolved* properties combine the article's own assignment with the one on its Gruppe, falling
 * back to the group when the article has none. HasErrors gives a single yes/no check, and
 * GetColumnError with CheckSatz gives per-field messages built from the same rules. The
 * StBVVTabelle lookup and the single-line text are cached in non-serialized fields and rebuilt
 * after a change or after deserialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Vallalia;
using Vallalia.Data;
using DrariRia;

namespace Vallalia.Kanzlei
{
    [Serializable]
    public class OrgaArtikel : OrgaArtikelBase, ISearchResult, IArtikelFibuData, INotifyPropertyChanged, IFirmenbezogen, IArtikel
    {
        /// <summary>
        /// Cache for PlainBezeichnung. It is excluded from serialization and reset to null by the
        /// Bezeichnung setter, so the next read rebuilds it from the current text.
        /// </summary>
        [NonSerialized]
        private string plainBezeichnung;
        /// <summary>
        /// Kept together with ErstelltVonFirmaId by the VisibleForFirma setter. Unlike the two
        /// marked fields, it is serialized with the object.
        /// </summary>
        private Firma visibleForFirma;
        /// <summary>
        /// Table looked up from StBVVTab. It is not serialized, so OnDeserialized rebuilds it from
        /// the stored table name.
        /// </summary>
        [NonSerialized]
        private StBVVTabelle stbvvTabelle;

        /// <summary>
        /// The defaults are assigned between BeginInit and EndInit so they are applied as
        /// initialisation. NkStPreis starts at 2, which is also the fallback precision the
        /// Einzelpreis setter uses when no precision is shown.
        /// </summary>
        public OrgaArtikel()
        {
            ((ISupportInitialize)this).BeginInit();
            base.Art = ArtikelArt.Undefiniert;
            base.NkStPreis = (short?)2;
            ((ISupportInitialize)this).EndInit();
        }

        public override ArtikelArt Art
        {
            get
            {
                return base.Art;
            }
            set
            {
                // Changing Art changes which stored values the getters expose, so every binding is
                // refreshed, along with the four CanHave* flags derived from Art.
                if (base.Art != value)
                {
                    base.Art = value;
                    // An empty property name tells INotifyPropertyChanged listeners that all
                    // properties of the object may have changed.
                    OnPropertyChanged(string.Empty);
                    OnPropertyChanged("CanHaveBetrag");
                    OnPropertyChanged("CanHaveEinzelpreis");
                    OnPropertyChanged("CanHaveNkStMenge");
                    OnPropertyChanged("CanHaveVorschussgebuehr");
                }
            }
        }

        public override string Nummer
        {
            get
            {
                return base.Nummer;
            }
            set
            {
                // The comparison uses the untrimmed input. For example, " A1 " against a stored
                // "A1" still writes "A1" again and raises HasErrors, because HasErrors requires a
                // non-empty Nummer.
                if (base.Nummer != value)
                {
                    base.Nummer = value?.Trim();
                    OnPropertyChanged("HasErrors");
                }
            }
        }

        public override string Bezeichnung
        {
            get
            {
                return base.Bezeichnung;
            }
            set
            {
                if (base.Bezeichnung != value)
                {
                    base.Bezeichnung = value?.Trim();
                    // Clearing the cache forces PlainBezeichnung to be rebuilt from the new text
                    // on its next read.
                    plainBezeichnung = null;
                    OnPropertyChanged("PlainBezeichnung");
                    OnPropertyChanged("HasErrors");
                }
            }
        }

        public string PlainBezeichnung
        {
            get
            {
                // Built lazily and cached. A null Bezeichnung caches string.Empty, so this getter
                // never returns null.
                if(plainBezeichnung == null)
                {
                    string b = this.Bezeichnung;
                    if (b == null)
                    {
                        this.plainBezeichnung = string.Empty;
                    }
                    else
                    {
                        // "\r\n" is replaced first so that a Windows line break becomes one space,
                        // not two. For example, "Zeile 1\r\nZeile 2\n" gives "Zeile 1 Zeile 2"
                        // after the final Trim.
                        this.plainBezeichnung = b
                            .Replace("\r\n", " ")
                            .Replace("\r", " ")
                            .Replace("\n", " ")
                            .Trim();
                    }
                }
                return this.plainBezeichnung;
            }
        }

        public override OrgaArtikelGruppeBase Gruppe
        {
            get
            {
                return base.Gruppe;
            }
            set
            {
                // Unchanged assignments return early, so no notifications are raised for them.
                if (base.Gruppe == value)
                    return;

                base.Gruppe = value;

                // Every Resolved* value falls back to the group when the article has no value of
                // its own, so all of them are announced as changed when the group is replaced.
                this.OnPropertyChanged("ResolvedErlKto");
                this.OnPropertyChanged("ResolvedErlKto13b");
                this.OnPropertyChanged("ResolvedErlKtoAusland");
                this.OnPropertyChanged("ResolvedErlKtoEG");
                this.OnPropertyChanged("ResolvedErlKtoNr");
                this.OnPropertyChanged("ResolvedErlKtoNr13b");
                this.OnPropertyChanged("ResolvedErlKtoNrAusland");
                this.OnPropertyChanged("ResolvedErlKtoNrEG");
                this.OnPropertyChanged("ResolvedSolmeRex");
                this.OnPropertyChanged("ResolvedSolmeRexNr");
                this.OnPropertyChanged("ResolvedKTr");
                this.OnPropertyChanged("ResolvedKTrNr");
                this.OnPropertyChanged("ResolvedSteuerschluessel");
                this.OnPropertyChanged("ResolvedSteuerschluessel13b");
            }
        }

        public override string StBVVTab
        {
            get
            {
                // The getter shows the table name only for Art Wert. The setter still stores any
                // value, so switching Art back to Wert makes the stored name visible again.
                if (this.Art != ArtikelArt.Wert)
                    return null;

                return base.StBVVTab;
            }
            set
            {
                base.StBVVTab = value;
                this.OnPropertyChanged("HasErrors");
                // Assigning through the private setter keeps the cached table in step with the
                // name and raises a StBVVTabelle notification.
                this.StBVVTabelle = StBVVTabelle.GetTabelle(value);
            }
        }

        public StBVVTabelle StBVVTabelle
        {
            get
            {
                return this.stbvvTabelle;
            }
            private set
            {
                this.SetProperty(ref this.stbvvTabelle, value, "StBVVTabelle");
            }
        }

        public override short? SatzNenner
        {
            get
            {
                // Only Wert articles show a denominator. For every other Art this reads null,
                // which also makes IsZehntel and IsZwanzigstel false.
                if (Art != ArtikelArt.Wert)
                    return null;

                return base.SatzNenner;
            }
            set
            {
                base.SatzNenner = value;
                OnPropertyChanged("HasErrors");
            }
        }

        public override decimal? MinSatz
        {
            get
            {
                if (Art != ArtikelArt.Wert)
                    return null;

                return base.MinSatz;
            }
            set
            {
                // Rates are stored with two decimals, rounded away from zero. For example, 12.345
                // becomes 12.35 and -1.005 becomes -1.01. Validation later requires each rate to
                // lie between 0 and 99.99.
                base.MinSatz = (value == null) ? null : ((decimal?)Math.Round(value.Value, 2, MidpointRounding.AwayFromZero));
            }
        }

        public override decimal? MidSatz
        {
            get
            {
                if (Art != ArtikelArt.Wert)
                    return null;
                
                return base.MidSatz;
            }
            set
            {
                base.MidSatz = (value == null) ? null: ((decimal?)Math.Round(value.Value, 2, MidpointRounding.AwayFromZero));
            }
        }

        public override decimal? MaxSatz
        {
            get
            {
                if (Art != ArtikelArt.Wert)
                    return null;

                return base.MaxSatz;
            }
            set
            {
                base.MaxSatz = (value == null) ? null: ((decimal?)Math.Round(value.Value, 2, MidpointRounding.AwayFromZero));
            }
        }

        public override int? GGWNr
        {
            get
            {
                // The lifted comparison base.GGWNr > 0 is false for null. So a null, zero or
                // negative stored number reads as null, as does any number on an article that is
                // not Wert.
                if (Art != ArtikelArt.Wert || !(base.GGWNr > 0))
                    return null;

                return base.GGWNr;
            }
            set
            {
                base.GGWNr = value;
            }
        }

        public override decimal? MinGGW
        {
            get
            {
                // Shown for Wert and Auslagenpauschale articles only. HasErrors requires at least
                // 1 for Auslagenpauschale and no negative value for Wert.
                return (Art == ArtikelArt.Wert || Art == ArtikelArt.Auslagenpauschale) ? base.MinGGW : null;
            }
            set
            {
                // Rounded to whole units away from zero. For example, 0.5 becomes 1 and 1499.5
                // becomes 1500, so a typed 0.5 passes the Auslagenpauschale minimum of 1.
                base.MinGGW = (value == null) ? null : ((decimal?)Math.Round(value.Value, 0, MidpointRounding.AwayFromZero));
            }
        }

        public bool IsZehntel
        {
            get
            {
                return SatzNenner == 10;
            }
            set
            {
                // IsZehntel and IsZwanzigstel are two views of one denominator. Setting this to
                // false selects 20 rather than clearing the value.
                short dn = (short)(value ? 10 : 20);

                // SatzNenner reads null for articles other than Wert, so here the value is always
                // written and both notifications fire.
                if (SatzNenner != dn)
                {
                    SatzNenner = dn;
                    // The SatzNenner setter raises only HasErrors, so both flag properties are
                    // announced here to keep paired radio-style bindings in step.
                    OnPropertyChanged("IsZehntel");
                    OnPropertyChanged("IsZwanzigstel");
                }
            }
        }

        public bool IsZwanzigstel
        {
            get
            {
                return SatzNenner == 20;
            }
            set
            {
                // Mirror of IsZehntel: setting false selects 10.
                short dn = (short)(value ? 20 : 10);

                if (SatzNenner != dn)
                {
                    SatzNenner = dn;
                    OnPropertyChanged("IsZwanzigstel");
                    OnPropertyChanged("IsZehntel");
                }
            }
        }

        public override string Clearingtext
        {
            get
            {
                return base.Clearingtext;
            }
            set
            {
                base.Clearingtext = value?.Trim();
            }
        }

        public Firma VisibleForFirma
        {
            get
            {
                return visibleForFirma;
            }
            set
            {
                // The id is updated only when SetProperty reports a change. A null firm stores 0
                // as ErstelltVonFirmaId.
                if(SetProperty(ref visibleForFirma, value, "VisibleForFirma"))
                {
                    ErstelltVonFirmaId = (value == null) ? 0 : value.Id;
                }
            }
        }

        public override bool? Auslagen
        {
            get
            {
                // Auslagen is exposed only for the five listed kinds. Any other Art, including
                // Text, Undefiniert and Auslagenpauschale, reads null, and IArtikel.Auslagen then
                // reports false.
                switch (Art)
                {
                    case ArtikelArt.Einheit:
                    case ArtikelArt.Pauschale:
                    case ArtikelArt.Wert:
                    case ArtikelArt.Zeit:
                    case ArtikelArt.Vorschuss:
                        return base.Auslagen;

                    default:
                        return null;
                }
            }
            set
            {
                base.Auslagen = value;
            }
        }

        public override Angelegenheit Angelegenheit
        {
            get
            {
                // The same set of kinds as Auslagen decides whether the Angelegenheit link is
                // visible. The setter stores the value unconditionally.
                switch (Art)
                {
                    case ArtikelArt.Einheit:
                    case ArtikelArt.Pauschale:
                    case ArtikelArt.Wert:
                    case ArtikelArt.Zeit:
                    case ArtikelArt.Vorschuss:
                        return base.Angelegenheit;

                    default:
                        return null;
                }
            }
            set
            {
                base.Angelegenheit = value;
            }
        }

        public override long AngelegenheitId
        {
            get
            {
                // Reads 0 for kinds without an Angelegenheit, matching the null returned by the
                // Angelegenheit getter.
                switch (Art)
                {
                    case ArtikelArt.Einheit:
                    case ArtikelArt.Pauschale:
                    case ArtikelArt.Wert:
                    case ArtikelArt.Zeit:
                    case ArtikelArt.Vorschuss:
                        return base.AngelegenheitId;

                    default:
                        return 0;
                }
            }
            set
            {
                base.AngelegenheitId = value;
            }
        }

        /// <summary>
        /// The revenue, tax, cost and advance properties below all follow one pattern. The getter
        /// hides the stored value (0 or null) when CanHaveBetrag is false, which happens for
        /// Undefiniert and Text, while the setter always stores the value so it returns if Art
        /// changes again.
        /// </summary>
        public override long ErlKtoId
        {
            get
            {
                return (CanHaveBetrag) ? base.ErlKtoId : 0;
            }
            set
            {
                base.ErlKtoId = value;
            }
        }

        public override Vallalia.Rechnungswesen.Sachkonto ErlKto
        {
            get
            {
                return (CanHaveBetrag) ? base.ErlKto : null;
            }
            set
            {
                base.ErlKto = value;
            }
        }

        public override long? ErlKtoNr
        {
            get
            {
                // The account number is a free-entry alternative to a linked account. It is hidden
                // whenever no amount is allowed.
                if (!CanHaveBetrag)
                    return null;

                // A linked account, whether by id or as an object, takes precedence, so the loose
                // number then reads null.
                if (ErlKtoId > 0 || ErlKto != null)
                    return null;

                return base.ErlKtoNr;
            }
            set
            {
                base.ErlKtoNr = value;
            }
        }

        public override long ErlKtoEGId
        {
            get
            {
                return (CanHaveBetrag) ? base.ErlKtoEGId : 0;
            }
            set
            {
                base.ErlKtoEGId = value;
            }
        }

        public override Vallalia.Rechnungswesen.Sachkonto ErlKtoEG
        {
            get
            {
                return (CanHaveBetrag) ? base.ErlKtoEG : null;
            }
            set
            {
                base.ErlKtoEG = value;
            }
        }

        public override long? ErlKtoNrEG
        {
            get
            {
                if (!CanHaveBetrag)
                    return null;

                // Same precedence as ErlKtoNr: a linked account hides the loose number.
                if (ErlKtoEGId > 0 || ErlKtoEG != null)
                    return null;

                return base.ErlKtoNrEG;
            }
            set
            {
                base.ErlKtoNrEG = value;
            }
        }

        public override long ErlKtoAuslandId
        {
            get
            {
                return (CanHaveBetrag) ? base.ErlKtoAuslandId : 0;
            }
            set
            {
                base.ErlKtoAuslandId = value;
            }
        }

        public override Vallalia.Rechnungswesen.Sachkonto ErlKtoAusland
        {
            get
            {
                return (CanHaveBetrag) ? base.ErlKtoAusland : null;
            }
            set
            {
                base.ErlKtoAusland = value;
            }
        }

        public override long? ErlKtoNrAusland
        {
            get
            {
                if (!CanHaveBetrag)
                    return null;

                // Same precedence as ErlKtoNr: a linked account hides the loose number.
                if (ErlKtoAuslandId > 0 || ErlKtoAusland != null)
                    return null;

                return base.ErlKtoNrAusland;
            }
            set
            {
                base.ErlKtoNrAusland = value;
            }
        }

        public override long ErlKto13bId
        {
            get
            {
                return (CanHaveBetrag) ? base.ErlKto13bId : 0;
            }
            set
            {
                base.ErlKto13bId = value;
            }
        }

        public override Vallalia.Rechnungswesen.Sachkonto ErlKto13b
        {
            get
            {
                return (CanHaveBetrag) ? base.ErlKto13b : null;
            }
            set
            {
                base.ErlKto13b = value;
            }
        }

        public override long? ErlKtoNr13b
        {
            get
            {
                if (!CanHaveBetrag)
                    return null;

                // Same precedence as ErlKtoNr: a linked account hides the loose number.
                if (ErlKto13bId > 0 || ErlKto13b != null)
                    return null;

                return base.ErlKtoNr13b;
            }
            set
            {
                base.ErlKtoNr13b = value;
            }
        }

        public override long SteuerschluesselId
        {
            get
            {
                return (CanHaveBetrag) ? base.SteuerschluesselId : 0;
            }
            set
            {
                base.SteuerschluesselId = value;
            }
        }

        public override long Steuerschluessel13bId
        {
            get
            {
                return (CanHaveBetrag) ? base.Steuerschluessel13bId : 0;
            }
            set
            {
                base.Steuerschluessel13bId = value;
            }
        }

        public override long SolmeRexId
        {
            get
            {
                return (CanHaveBetrag) ? base.SolmeRexId : 0;
            }
            set
            {
                base.SolmeRexId = value;
            }
        }

        public override long? SolmeRexNr
        {
            get
            {
                if (!CanHaveBetrag)
                    return null;

                // A linked SolmeRex, whether by id or as an object, hides the loose number, in the
                // same way as the account numbers.
                if (SolmeRexId > 0 || SolmeRex != null)
                    return null;

                return base.SolmeRexNr;
            }
            set
            {
                base.SolmeRexNr = value;

                // A positive cost centre number set outside initialisation clears the linked SolmeRex
                // object, so the number takes effect. While loading, both are kept as stored.
                if (!Initializing && value != null && value > 0)
                    SolmeRex = null;
            }
        }

        public override long KTrId
        {
            get
            {
                return (CanHaveBetrag) ? base.KTrId : 0;
            }
            set
            {
                base.KTrId = value;
            }
        }

        public override long? KTrNr
        {
            get
            {
                if (!CanHaveBetrag)
                    return null;

                // A linked KTr hides the loose number, in the same way as SolmeRexNr.
                if (KTrId > 0 || KTr != null)
                    return null;

                return base.KTrNr;
            }
            set
            {
                base.KTrNr = value;

                // Same rule as SolmeRexNr: a positive number entered outside initialisation drops the
                // linked KTr object.
                if (!Initializing && value != null && value > 0)
                    KTr = null;
            }
        }

        public override bool? LZRAusw
        {
            get
            {
                return (CanHaveBetrag) ? base.LZRAusw : (bool?)null;
            }
            set
            {
                base.LZRAusw = value;
            }
        }

        public override short? NkStMenge
        {
            get
            {
                // The decimal places for quantity are exposed only for Einheit articles.
                return (Art == ArtikelArt.Einheit) ? base.NkStMenge : null;
            }
            set
            {
                base.NkStMenge = value;
            }
        }

        public override short? NkStPreis
        {
            get
            {
                return (CanHaveEinzelpreis) ? base.NkStPreis : null;
            }
            set
            {
                // The price is re-assigned after a precision change so it is rounded to the new
                // precision. For example, 12.345 with precision changed from 3 to 1 becomes 12.3.
                // Digits cut off this way are not restored if the precision is raised again.
                if (base.NkStPreis != value)
                {
                    base.NkStPreis = value;
                    this.Einzelpreis = base.Einzelpreis;
                }
            }
        }

        public override decimal? Einzelpreis
        {
            get
            {
                // Auslagenpauschale shows a price even though CanHaveEinzelpreis is false for it.
                return (CanHaveEinzelpreis || Art == ArtikelArt.Auslagenpauschale) ? base.Einzelpreis : null;
            }
            set
            {
                // NkStPreis reads null when CanHaveEinzelpreis is false, so Auslagenpauschale
                // prices are always rounded to 2 places whatever precision is stored. With the
                // default of 2, 9.995 becomes 10.00.
                base.Einzelpreis = (value == null) ? null : ((decimal?)Math.Round(value.Value, NkStPreis??2, MidpointRounding.AwayFromZero));
            }
        }

        public override string Mengenbezeichnung
        {
            get
            {
                // The unit label is visible only for kinds that can have a unit price.
                return (CanHaveEinzelpreis) ? base.Mengenbezeichnung : null;
            }
            set
            {
                base.Mengenbezeichnung = value?.Trim();
            }
        }

        #region Resolved Fields

        /// <summary>
        /// Each Resolved* property returns the article's own value when it is set, and otherwise
        /// the matching value of Gruppe. With no group it returns null. The own value is read
        /// through the masking getters, so an article that cannot have an amount always falls back
        /// to the group.
        /// </summary>
        public Vallalia.Rechnungswesen.Sachkonto ResolvedErlKto
        {
            get
            {
                Rechnungswesen.Sachkonto k = this.ErlKto;
                if (k == null)
                {
                    OrgaArtikelGruppeBase g = this.Gruppe;
                    if (g == null)
                    {
                        return null;
                    }
                    else
                    {
                        return g.ErlKto;
                    }
                }
                else
                {
                    return k;
                }
            }
        }

        public long? ResolvedErlKtoNr
        {
            get
            {
                // ErlKtoNr reads null whenever an account is linked, so in that case this returns
                // the group's number.
                long? nr = this.ErlKtoNr;
                if (nr == null)
                {
                    return this.Gruppe?.ErlKtoNr;
                }
                return nr;
            }
        }

        public Vallalia.Rechnungswesen.Sachkonto ResolvedErlKtoEG
        {
            get
            {
                Rechnungswesen.Sachkonto k = this.ErlKtoEG;
                if (k == null)
                {
                    OrgaArtikelGruppeBase g = this.Gruppe;
                    if (g == null)
                    {
                        return null;
                    }
                    else
                    {
                        return g.ErlKtoEG;
                    }
                }
                else
                {
                    return k;
                }
            }
        }

        public long? ResolvedErlKtoNrEG
        {
            get
            {
                long? nr = this.ErlKtoNrEG;
                if (nr == null)
                {
                    return this.Gruppe?.ErlKtoNrEG;
                }
                return nr;
            }
        }

        public Vallalia.Rechnungswesen.Sachkonto ResolvedErlKtoAusland
        {
            get
            {
                Rechnungswesen.Sachkonto k = this.ErlKtoAusland;
                if(k == null)
                {
                    OrgaArtikelGruppeBase g = this.Gruppe;
                    if (g == null)
                    {
                        return null;
                    }
                    else
                    {
                        return g.ErlKtoAusland;
                    }
                }
                else
                {
                    return k;
                }
            }
        }

        public long? ResolvedErlKtoNrAusland
        {
            get
            {
                long? nr = this.ErlKtoNrAusland;
                if(nr == null)
                {
                    return this.Gruppe?.ErlKtoNrAusland;
                }
                return nr;
            }
        }

        public Vallalia.Rechnungswesen.Sachkonto ResolvedErlKto13b
        {
            get
            {
                Rechnungswesen.Sachkonto k = this.ErlKto13b;
                if (k == null)
                {
                    OrgaArtikelGruppeBase g = this.Gruppe;
                    if (g == null)
                    {
                        return null;
                    }
                    else
                    {
                        return g.ErlKto13b;
                    }
                }
                else
                {
                    return k;
                }
            }
        }

        public long? ResolvedErlKtoNr13b
        {
            get
            {
                long? nr = this.ErlKtoNr13b;
                if(nr == null)
                {
                    return this.Gruppe?.ErlKtoNr13b;
                }
                return nr;
            }
        }

        /// <summary>
        /// Same fallback for the tax key, read through the base Steuerschluessel property, which is
        /// not masked here.
        /// </summary>
        public Rechnungswesen.Steuerschluessel ResolvedSteuerschluessel
        {
            get
            {
                Rechnungswesen.Steuerschluessel k = this.Steuerschluessel;
                if (k == null)
                {
                    OrgaArtikelGruppeBase g = this.Gruppe;
                    if (g == null)
                    {
                        return null;
                    }
                    else
                    {
                        return g.Steuerschluessel;
                    }
                }
                else
                {
                    return k;
                }
            }
        }

        public Rechnungswesen.Steuerschluessel ResolvedSteuerschluessel13b
        {
            get
            {
                Rechnungswesen.Steuerschluessel k = this.Steuerschluessel13b;
                if (k == null)
                {
                    OrgaArtikelGruppeBase g = this.Gruppe;
                    if (g == null)
                    {
                        return null;
                    }
                    else
                    {
                        return g.Steuerschluessel13b;
                    }
                }
                else
                {
                    return k;
                }
            }
        }

        /// <summary>
        /// SolmeRex and KTr both resolve to a Rechnungswesen.Kostenstelle, each falling back to the
        /// same-named value of the group.
        /// </summary>
        public Rechnungswesen.Kostenstelle ResolvedSolmeRex
        {
            get
            {
                Rechnungswesen.Kostenstelle k = this.SolmeRex;
                if (k == null)
                {
                    OrgaArtikelGruppeBase g = this.Gruppe;
                    if (g == null)
                    {
                        return null;
                    }
                    else
                    {
                        return g.SolmeRex;
                    }
                }
                else
                {
                    return k;
                }
            }
        }

        public long? ResolvedSolmeRexNr
        {
            get
            {
                // SolmeRexNr reads null when a SolmeRex is linked, so this then falls back to the
                // group's number.
                long? nr = this.SolmeRexNr;
                if(nr == null)
                {
                    return this.Gruppe?.SolmeRexNr;
                }
                return nr;
            }
        }

        public Rechnungswesen.Kostenstelle ResolvedKTr
        {
            get
            {
                Rechnungswesen.Kostenstelle k = this.KTr;
                if (k == null)
                {
                    OrgaArtikelGruppeBase g = this.Gruppe;
                    if (g == null)
                    {
                        return null;
                    }
                    else
                    {
                        return g.KTr;
                    }
                }
                else
                {
                    return k;
                }
            }
        }

        public long? ResolvedKTrNr
        {
            get
            {
                long? nr = this.KTrNr;
                if(nr == null)
                {
                    return this.Gruppe?.KTrNr;
                }
                return nr;
            }
        }
        #endregion

        public override long VorschussartikelId
        {
            get
            {
                return (CanHaveBetrag) ? base.VorschussartikelId : 0;
            }
            set
            {
                base.VorschussartikelId = value;
            }
        }

        public override OrgaArtikelBase Vorschussartikel
        {
            get
            {
                return (CanHaveBetrag) ? base.Vorschussartikel : null;
            }
            set
            {
                // The advance link takes part in validation because it must point to a Vorschuss
                // article, so HasErrors is announced when the link changes.
                if(base.Vorschussartikel != value)
                {
                    base.Vorschussartikel = value;
                    OnPropertyChanged("HasErrors");
                }
            }
        }

        public bool CanHaveBetrag
        {
            get
            {
                // Every Art except Undefiniert and Text may carry an amount, including any numeric
                // value outside the enum. Most financial getters above depend on this.
                switch (Art)
                {
                    case ArtikelArt.Undefiniert:
                    case ArtikelArt.Text:
                        return false;

                    default:
                        return true;
                }
            }
        }

        public bool CanHaveEinzelpreis
        {
            get
            {
                // The four kinds that carry a unit price. This flag gates NkStPreis, Einzelpreis
                // and Mengenbezeichnung.
                switch (Art)
                {
                    case ArtikelArt.Einheit:
                    case ArtikelArt.Pauschale:
                    case ArtikelArt.Zeit:
                    case ArtikelArt.Vorschuss:
                        return true;

                    default:
                        return false;
                }
            }
        }

        public bool CanHaveNkStMenge
        {
            get
            {
                switch (Art)
                {
                    case ArtikelArt.Einheit:
                    case ArtikelArt.Pauschale:
                    case ArtikelArt.Vorschuss:
                        return true;

                    default:
                        return false;
                }
            }
        }

        public bool CanHaveVorschussgebuehr
        {
            get
            {
                // Auslagenpauschale and Vorschuss articles can carry an amount but cannot carry
                // this fee.
                return CanHaveBetrag && Art != ArtikelArt.Auslagenpauschale && Art != ArtikelArt.Vorschuss;
            }
        }
        #region IDataErrorInfo Members

        public bool HasErrors
        {
            // The same rules as GetColumnError, checked in one pass and stopping at the first
            // failure. Both places must be kept in step so that the summary flag and the field
            // messages agree.
            get
            {
                // propertys that have to be entered:
                if (string.IsNullOrEmpty(this.Nummer) ||
                    string.IsNullOrEmpty(this.Bezeichnung))
                {
                    return true;
                }
                // A linked advance article of any other Art is invalid.
                if(this.Vorschussartikel != null && this.Vorschussartikel.Art != ArtikelArt.Vorschuss)
                {
                    // Gebuehr muss Art Vorschuss haben
                    return true;
                }

                // A missing group is allowed. Only a group that reports IsInvalid counts as an
                // error.
                if(Gruppe?.IsInvalid??false)
                {
                    return true;
                }
                // Enum.IsDefined rejects numeric values cast to ArtikelArt that match no declared
                // member.
                if (this.Art == ArtikelArt.Undefiniert || !Enum.IsDefined(typeof(ArtikelArt), this.Art))
                {
                    return true;
                }
                if (this.Art == ArtikelArt.Auslagenpauschale && (this.MinGGW == null || this.MinGGW.Value < 1.0M))
                {
                    return true;
                }
                if (this.Art == ArtikelArt.Wert)
                {
                    if (string.IsNullOrEmpty(this.StBVVTab))
                    {
                        return true;
                    }
                    // For Wert articles a missing minimum value is accepted; only a negative one
                    // fails.
                    if (this.MinGGW != null && this.MinGGW.Value < decimal.Zero)
                    {
                        return true;
                    }
                    // The denominator must be exactly 10 or 20. A null value fails, so IsZehntel
                    // or IsZwanzigstel must have been set.
                    switch (this.SatzNenner)
                    {
                        case 10:
                        case 20:
                            break;
                        default:
                            return true;
                    }

                    if (this.MinSatz != null)
                    {
                        if (this.MinSatz.Value < decimal.Zero || this.MinSatz.Value > 99.99M)
                            return true;
                    }
                    if (this.MidSatz != null)
                    {
                        if (this.MidSatz.Value < decimal.Zero || this.MidSatz.Value > 99.99M)
                            return true;
                    }
                    if (this.MaxSatz != null)
                    {
                        if (this.MaxSatz.Value < decimal.Zero || this.MaxSatz.Value > 99.99M)
                            return true;
                    }
                    // CheckSatz returns an empty string when a value passes. The concatenation is
                    // empty only if all three rates pass, which also applies the ordering checks
                    // between them.
                    if (!string.IsNullOrEmpty(CheckSatz(this.MinSatz) + CheckSatz(this.MidSatz) + CheckSatz(this.MaxSatz)))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        protected override string GetColumnError(string columnName)
        {
            // Returns a message for the named column, or falls through to the base class when the
            // column has no rule or its rule passes. The three rate columns return CheckSatz
            // directly and never reach the base class.
            switch (columnName)
            {
                case "Art":
                    if (this.Art == ArtikelArt.Undefiniert || !Enum.IsDefined(typeof(ArtikelArt), this.Art))
                    {
                        return "Die Art muss angegeben werden.";
                    }
                    break;
                case "Nummer":
                    if (string.IsNullOrEmpty(this.Nummer))
                    {
                        return "Die Nummer muss angegeben werden.";
                    }
                    break;
                case "Bezeichnung":
                    if (string.IsNullOrEmpty(this.Bezeichnung))
                    {
                        return "Die Bezeichnung muss angegeben werden.";
                    }
                    break;
                case "Gruppe":
                    if (Gruppe?.IsInvalid??false)
                    {
                        return "Die Gruppe wurde nicht gefunden.";
                    }
                    break;
                case "Vorschussartikel":
                    if(Vorschussartikel != null && Vorschussartikel.Art != ArtikelArt.Vorschuss)
                    {
                        // The message names the linked article by number and single-line text,
                        // falling back to Bezeichnung when PlainBezeichnung gives null.
                        return "Der Artikel/Die Gebühr " + Vorschussartikel.Nummer + " " +
                            ((this.Vorschussartikel as OrgaArtikel).PlainBezeichnung ?? Vorschussartikel.Bezeichnung) + " ist nich vom Typ Vorschuss.";
                    }
                    break;
                case "StBVVTab":
                    if (this.Art == ArtikelArt.Wert && string.IsNullOrEmpty(this.StBVVTab))
                    {
                        return "Die StBVV Tabelle muss angegeben werden.";
                    }
                    break;
                // The denominator message is bound to both flag columns as well, so the error
                // shows next to whichever input the user edits.
                case "IsZehntel":
                case "IsZwanzigstel":
                case "SatzNenner":
                    if (this.Art == ArtikelArt.Wert)
                    {
                        switch(this.SatzNenner)
                        {
                            case 10:
                            case 20:
                                break;

                            default:
                                return "Der Satznenner muss angegeben werden.";
                        }
                    }
                    break;
                case "MinSatz":
                    return CheckSatz(MinSatz);
                case "MidSatz":
                    return CheckSatz(MidSatz);
                case "MaxSatz":
                    return CheckSatz(MaxSatz);
                case "MinGGW":
                    // The MinGGW rule depends on Art. Kinds other than the two listed have no
                    // MinGGW rule and go to the base class.
                    switch (Art)
                    {
                        case ArtikelArt.Auslagenpauschale:
                            if (MinGGW == null || MinGGW.Value < 1.0M)
                            {
                                return "Der Höchstbetrag der Auslagenpauschale muss angegeben werden.";
                            }
                            break;
                        case ArtikelArt.Wert:
                            if (MinGGW != null && MinGGW.Value < decimal.Zero)
                            {
                                return "Der Mindestgegenstandswert kann nicht negativ sein.";
                            }
                            break;
                    }
                    break;
            }

            return base.GetColumnError(columnName);
        }

        private string CheckSatz(decimal? value)
        {
            // Rates matter only for Wert articles, and an empty rate is allowed, so both cases
            // pass.
            if (Art != ArtikelArt.Wert || value == null)
                return string.Empty;

            decimal v = value.Value;
            if (v < decimal.Zero || v > 99.99M)
            {
                return "Der Satzzähler muss zwischen 0,00 und 99,99 liegen";
            }

            // A null MidSatz or MaxSatz counts as 0 in Math.Max. For example, MinSatz 5, MidSatz
            // null and MaxSatz 3 gives Max(0, 3) = 3 and fails, while MinSatz 2 with both others
            // null skips the check.
            if (MinSatz != null && ((MidSatz != null || MaxSatz != null) && MinSatz.Value > Math.Max(MidSatz.GetValueOrDefault(), MaxSatz.GetValueOrDefault())))
            {
                return "Die Angaben für den Mindest-, Mittel- und Höchstsatz sind ungültig.";
            }

            // The middle rate may not exceed the maximum. For example, MidSatz 8 with MaxSatz 6
            // fails. Each of the three columns reports this same message.
            if (MidSatz != null && MaxSatz != null && MidSatz.Value > MaxSatz.Value)
            {
                return "Die Angaben für den Mindest-, Mittel- und Höchstsatz sind ungültig.";
            }

            return string.Empty;
        }
        #endregion

        #region Serialization

        [System.Runtime.Serialization.OnDeserialized]
        private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            // The serializer does not restore the table, so it is rebuilt from the table name. The
            // StBVVTab getter gives null unless Art is Wert. plainBezeichnung is also left null
            // and is rebuilt on first read.
            this.stbvvTabelle = StBVVTabelle.GetTabelle(this.StBVVTab);
        }

        #endregion

        #region ISearchResult Members

        string ISearchResult.Number
        {
            get
            {
                return this.Nummer;
            }
        }

        string ISearchResult.Name
        {
            get
            {
                // Search results show the single-line text, so multi-line descriptions fit on one
                // row.
                return this.PlainBezeichnung;
            }
        }

        #endregion

        bool IArtikel.Auslagen
        {
            get
            {
                // A null Auslagen, including every Art for which the getter hides it, is reported
                // as false.
                return Auslagen.GetValueOrDefault();
            }
        }

        IAngelegenheit IArtikel.Angelegenheit
        {
            get
            {
                // Goes through the masking getter, so kinds without an Angelegenheit report null.
                return Angelegenheit;
            }
        }
    }
}
