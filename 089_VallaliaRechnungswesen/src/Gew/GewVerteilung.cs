/*
 * Holds one shareholder's share of a profit distribution: fixed payments, two reserve/result
 * shares, a quota and a remainder computed from the balance result. Each payment field can be
 * backed by a set of ledger accounts whose balances are summed into the field; fields the user has
 * edited are left alone by that summing and are tracked as bits in UserEdit. Property-change
 * notifications go through CheckPropertyChanged, which marks user edits while ChangeUserEdit is on
 * and re-raises the derived totals. Rounding leftovers of the remainder across all shareholders of
 * the owning GewMandant are booked onto a single shareholder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Gew
{

[Serializable]
public class GewVerteilung : Gewinnverteilung
{
   #region Members

   /// <summary>
   /// Owner that supplies the list of all shareholders and decides which one absorbs the rounding
   /// difference of the remainder.
   /// </summary>
   private GewMandant gewMandant;
   private decimal bilanzergebnis;
   private decimal bilanzverteilung;
   /// <summary>
   /// When true, a change to a mapped field is recorded as a user edit in CheckPropertyChanged;
   /// bulk updates switch it off temporarily.
   /// </summary>
   private bool    changeUserEdit;
   /// <summary>
   /// Quota as last given to SetQuote, kept so RecalcValue can restore Quote after a user change.
   /// </summary>
   private decimal orgQuote;

   /// <summary>
   /// Per field, the accounts in insertion order; kontenDict and kontenWerteDict hold the same
   /// entries keyed by account Id and are kept in step by AddKonto and RemoveKonto.
   /// </summary>
   private readonly Dictionary<GewinnverteilungFelder,List<KeyValuePair<Sachkonto,Kontowert>>> konten         = new Dictionary<GewinnverteilungFelder,List<KeyValuePair<Sachkonto,Kontowert>>>();
   private readonly Dictionary<GewinnverteilungFelder,Dictionary<long,Sachkonto>> kontenDict                  = new Dictionary<GewinnverteilungFelder,Dictionary<long,Sachkonto>>(); 
   private readonly Dictionary<GewinnverteilungFelder,Dictionary<long,Kontowert>> kontenWerteDict             = new Dictionary<GewinnverteilungFelder,Dictionary<long,Kontowert>>();

   #endregion

   #region Methods

   public GewVerteilung(GewMandant gewMandant)
   {
      this.gewMandant = gewMandant;
   }

   #region Properties

   /// <summary>
   /// Sum of all eight payment and share parts; Quote itself is not part of the sum.
   /// </summary>
   public decimal ErgebnisanteilGesamt
   {
      get 
      { 
         return this.Taetigkeitsverguetung + this.Tantieme + this.Darlehensverzinsung 
                + this.Gebrauchsueberlassung + this.SonstigeVerguetung 
                + this.Restverteilung + this.AnteileAnRuecklVeraend + this.AnteilAmRestlJahresBilanzErg;
      }
   }

   public decimal Restverteilung
   {
      // Rounds to cents with banker's rounding, then adds the cross-shareholder rounding
      // difference, which is non-zero for at most the one shareholder chosen by the owner.
      get
      {
         //Zahlungseingang bilanzieller Gewinn 
         // -Geschäftsführung und Tätigkeitsvergütung 
         // - Überschuss Darlehensverzinsung 
         //Summe bilanziell Zahlungseingang 
         //- Ausschüttung 
         //+ ggf. Rundungsdifferenz = Restverteilung
         //- laufende Erhöhung Kapitalrücklage Wohnungsbaumaßnahmen
         //- anteiliger Jahresüberschuss im Wk-Vermögen
         return Math.Round((Bilanzergebnis - Bilanzverteilung) * Quote - AnteileAnRuecklVeraend - AnteilAmRestlJahresBilanzErg, 2, MidpointRounding.ToEven) + RestverteilungRundungsfehlbetrag;
      }
   }

   public decimal RestverteilungRundungsfehlbetrag
   {
      get
      {
         // Only the shareholder returned by GetLastGewVerteilungMitRestwert gets the difference;
         // with no owner or a different instance the result is zero.
         GewVerteilung gv = this.gewMandant?.GetLastGewVerteilungMitRestwert();
         if (gv != null && gv == this)
         {
            // The loop repeats the Restverteilung formula without the correction term, so
            // evaluating it does not recurse into this property. Example: exact shares 33.335,
            // 33.335 and 33.33 round to 33.34, 33.34 and 33.33, so summeRounded is 100.01,
            // summeExact 100.00, and this shareholder receives -0.01.
            decimal summeExact = decimal.Zero;
            decimal summeRounded = decimal.Zero;
            foreach (GewVerteilung innerGv in this.gewMandant.Gesellschafter)
            {
               summeExact += (innerGv.Bilanzergebnis - innerGv.Bilanzverteilung) * innerGv.Quote - innerGv.AnteileAnRuecklVeraend - innerGv.AnteilAmRestlJahresBilanzErg;
               summeRounded += Math.Round((innerGv.Bilanzergebnis - innerGv.Bilanzverteilung) * innerGv.Quote - innerGv.AnteileAnRuecklVeraend - innerGv.AnteilAmRestlJahresBilanzErg, 2, MidpointRounding.ToEven);
            }
            return Math.Round(summeExact - summeRounded, 2, MidpointRounding.ToEven);
         }
         return decimal.Zero;
      }
   }

   public decimal Bilanzergebnis
   {
      get
      {
         return this.bilanzergebnis;
      }
      // Raises a notification only on an actual change; via CheckPropertyChanged that also
      // re-raises Restverteilung and ErgebnisanteilGesamt.
      internal set
      {
         if (this.bilanzergebnis != value)
         {
            this.bilanzergebnis = value;
            this.OnPropertyChanged("Bilanzergebnis");
         }
      }
   }

   public decimal Bilanzverteilung
   {
      get
      {
         return this.bilanzverteilung;
      }
      internal set
      {
         if (this.bilanzverteilung != value)
         {
            this.bilanzverteilung = value;
            this.OnPropertyChanged("Bilanzverteilung");
         }
      }
   }

   /// <summary>
   /// Plain flag with no notification; read by ClearValues and MathAddSub to save and restore it
   /// around bulk changes.
   /// </summary>
   public bool ChangeUserEdit
   {
      get
      {
         return this.changeUserEdit;
      }
      set
      {
         this.changeUserEdit = value;
      }
   }

   #endregion Properties


   #region Public methods

   /// <summary>
   /// Creates empty caches for a field on first use, so an unknown field yields an empty list
   /// rather than an error.
   /// </summary>
   public ReadOnlyCollection<KeyValuePair<Sachkonto,Kontowert>> GetKonten(GewinnverteilungFelder feld)
   {
      Dictionary<long,Sachkonto> dictSk;
      List<KeyValuePair<Sachkonto,Kontowert>> list;
      Dictionary<long,Kontowert> dictKw;
      GetKontenFeldCaches(feld, out dictSk, out list, out dictKw);

      return list.AsReadOnly();
   }

   /// <summary>
   /// Rejects an account whose Id is already listed for this field, returning false without
   /// changing anything. A null Kontowert is stored but never added to the field value.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public virtual bool AddKonto(GewinnverteilungFelder feld, Sachkonto konto, Kontowert kontowert, bool addKontowertValues)
   {
      if (konto == null)
      {
         throw new ArgumentNullException("konto");
      }

      Dictionary<long,Sachkonto> dictSk;
      List<KeyValuePair<Sachkonto,Kontowert>> list;
      Dictionary<long,Kontowert> dictKw;
      GetKontenFeldCaches(feld, out dictSk, out list, out dictKw);

      if (dictSk.ContainsKey(konto.Id))
      {
         return false;
      }

      list.Add(new KeyValuePair<Sachkonto,Kontowert>(konto, kontowert));
      dictSk.Add(konto.Id, konto);
      dictKw.Add(konto.Id, kontowert);

      // Adds the balance only when asked, so callers loading stored accounts can attach them
      // without changing the current values.
      if (addKontowertValues && kontowert != null)
      {
         MathAddSub(kontowert, false, feld);
      }

      return true;
   }

   [EditorBrowsable(EditorBrowsableState.Never)]
   public virtual bool RemoveKonto(GewinnverteilungFelder feld, long kontoId, bool remKontowertValues)
   {
      Dictionary<long,Sachkonto> dictSk;
      List<KeyValuePair<Sachkonto,Kontowert>> list;
      Dictionary<long,Kontowert> dictKw;
      GetKontenFeldCaches(feld, out dictSk, out list, out dictKw);

      // Linear search by Id through the ordered list; the matching entry is then dropped from all
      // three caches.
      for (int i = 0; i < list.Count; i++)
      {
         if (list[i].Key.Id == kontoId)
         {
            // Fetched before removal because afterwards the value dictionary no longer holds it.
            Kontowert kw = this.GetKontowert(feld, kontoId);

            list.RemoveAt(i);
            dictSk.Remove(kontoId);
            dictKw.Remove(kontoId);

            // Subtracts the balance only when asked and only if a value was stored; fields with a
            // user edit are skipped inside MathAddSub.
            if (remKontowertValues && kw != null)
            {
               MathAddSub(kw, true, feld);
            }

            return true;
         }
      }

      return false;
   }

   /// <summary>
   /// Rebuilds field values from their accounts. A zero argument means every field.
   /// </summary>
   public void RecalcValue(GewinnverteilungFelder recalcFelder)
   {
      GewinnverteilungFelder? felder = recalcFelder == 0 ? (GewinnverteilungFelder?)null : recalcFelder;

      // Clearing with user edits also clears their UserEdit bits, so MathAddSub below is not
      // blocked by earlier manual values.
      this.ClearValues(true, felder);

      foreach (GewinnverteilungFelder feld in Enum.GetValues(typeof (GewinnverteilungFelder)))
      {
         if (felder == null || (felder.Value & feld) != 0)
         {
            if (feld == GewinnverteilungFelder.Quote)
            {
               // Quote has no accounts; it is reset to the value last given to SetQuote.
               this.Quote = this.orgQuote;
            }
            else
            {
               foreach (KeyValuePair<Sachkonto, Kontowert> kvp in this.GetKonten(feld))
               {
                  if (kvp.Value != null)
                  {
                     this.MathAddSub(kvp.Value, false, feld);
                  }
               }
            }
         }
      }

      //keine Useredit
      if (felder == null)
      {
         // Reset at the end because assigning Quote above may have been recorded as a user edit
         // while ChangeUserEdit was on.
         UserEdit = 0;
      }
      else
      {
         UserEdit &= ~felder.Value;
      }
   }

   /// <summary>
   /// Fills the five payment fields from the master data valid at the given date, either as fixed
   /// amounts or as percentages of the balance result; nothing happens if no capital entry exists
   /// for that date.
   /// </summary>
   public void SetStammdatenwert(GewinnverteilungFelder? feld, DateTime stichtag, GewStammdatenImport import)
   {
      StichtagZuordnung<Stammdaten.GesellschafterKapital> gesKap = this.Gesellschafter.FindKapital(stichtag);
      if (gesKap == null)
      {
         return;
      }

      //Taetigkeitsverguetung
      if (feld == null || (feld & GewinnverteilungFelder.Taetigkeitsverguetung) != 0)
      {
         // For each field, a zero result clears its UserEdit, amount and percentage flags; a
         // non-zero value sets exactly one of the amount or percentage flags to show its source.
         Taetigkeitsverguetung = import == GewStammdatenImport.Prozentsatz ? this.GetProzentbetrag(GewinnverteilungFelder.Taetigkeitsverguetung, gesKap.Eigenschaft) : gesKap.Eigenschaft.Taetigkeitsverguetung;
         if (Taetigkeitsverguetung == decimal.Zero)
         {
            UserEdit &= ~GewinnverteilungFelder.Taetigkeitsverguetung;
            BetraegeAusStammdaten &= ~GewinnverteilungFelder.Taetigkeitsverguetung;
            ProzenteAusStammdaten &= ~GewinnverteilungFelder.Taetigkeitsverguetung;
         }
         else if (import == GewStammdatenImport.Prozentsatz)
         {
            BetraegeAusStammdaten &= ~GewinnverteilungFelder.Taetigkeitsverguetung;
            ProzenteAusStammdaten |= GewinnverteilungFelder.Taetigkeitsverguetung;
         }
         else
         {
            BetraegeAusStammdaten |= GewinnverteilungFelder.Taetigkeitsverguetung;
            ProzenteAusStammdaten &= ~GewinnverteilungFelder.Taetigkeitsverguetung;
         }
      }

      //Tantieme
      if (feld == null || (feld & GewinnverteilungFelder.Tantieme) != 0)
      {
         // Same pattern as above, for Tantieme.
         Tantieme = import == GewStammdatenImport.Prozentsatz ? this.GetProzentbetrag(GewinnverteilungFelder.Tantieme, gesKap.Eigenschaft) : gesKap.Eigenschaft.Tantieme;
         if (Tantieme == decimal.Zero)
         {
            UserEdit &= ~GewinnverteilungFelder.Tantieme;
            BetraegeAusStammdaten &= ~GewinnverteilungFelder.Tantieme;
            ProzenteAusStammdaten &= ~GewinnverteilungFelder.Tantieme;
         }
         else if (import == GewStammdatenImport.Prozentsatz)
         {
            BetraegeAusStammdaten &= ~GewinnverteilungFelder.Tantieme;
            ProzenteAusStammdaten |= GewinnverteilungFelder.Tantieme;
         }
         else
         {
            BetraegeAusStammdaten |= GewinnverteilungFelder.Tantieme;
            ProzenteAusStammdaten &= ~GewinnverteilungFelder.Tantieme;
         }
      }

      //Darlehensverzinsung
      if (feld == null || (feld & GewinnverteilungFelder.Darlehensverzinsung) != 0)
      {
         // Same pattern as above, for Darlehensverzinsung.
         Darlehensverzinsung = import == GewStammdatenImport.Prozentsatz ? this.GetProzentbetrag(GewinnverteilungFelder.Darlehensverzinsung, gesKap.Eigenschaft) : gesKap.Eigenschaft.Darlehensverzinsung;
         if (Darlehensverzinsung == decimal.Zero)
         {
            UserEdit &= ~GewinnverteilungFelder.Darlehensverzinsung;
            BetraegeAusStammdaten &= ~GewinnverteilungFelder.Darlehensverzinsung;
            ProzenteAusStammdaten &= ~GewinnverteilungFelder.Darlehensverzinsung;
         }
         else if (import == GewStammdatenImport.Prozentsatz)
         {
            BetraegeAusStammdaten &= ~GewinnverteilungFelder.Darlehensverzinsung;
            ProzenteAusStammdaten |= GewinnverteilungFelder.Darlehensverzinsung;
         }
         else
         {
            BetraegeAusStammdaten |= GewinnverteilungFelder.Darlehensverzinsung;
            ProzenteAusStammdaten &= ~GewinnverteilungFelder.Darlehensverzinsung;
         }
      }

      //Gebrauchsueberlassung
      if (feld == null || (feld & GewinnverteilungFelder.Gebrauchsueberlassung) != 0)
      {
         // Same pattern as above, for Gebrauchsueberlassung.
         Gebrauchsueberlassung = import == GewStammdatenImport.Prozentsatz ? this.GetProzentbetrag(GewinnverteilungFelder.Gebrauchsueberlassung, gesKap.Eigenschaft) : gesKap.Eigenschaft.Gebrauchsueberlassung;
         if (Gebrauchsueberlassung == decimal.Zero)
         {
            UserEdit &= ~GewinnverteilungFelder.Gebrauchsueberlassung;
            BetraegeAusStammdaten &= ~GewinnverteilungFelder.Gebrauchsueberlassung;
            ProzenteAusStammdaten &= ~GewinnverteilungFelder.Gebrauchsueberlassung;
         }
         else if (import == GewStammdatenImport.Prozentsatz)
         {
            BetraegeAusStammdaten &= ~GewinnverteilungFelder.Gebrauchsueberlassung;
            ProzenteAusStammdaten |= GewinnverteilungFelder.Gebrauchsueberlassung;
         }
         else
         {
            BetraegeAusStammdaten |= GewinnverteilungFelder.Gebrauchsueberlassung;
            ProzenteAusStammdaten &= ~GewinnverteilungFelder.Gebrauchsueberlassung;
         }
      }

      //SonstigeVerguetung
      if (feld == null || (feld & GewinnverteilungFelder.SonstigeVerguetung) != 0)
      {
         // SonstigeVerguetung is filled from the GewinnverteilungVorab master value and its
         // percentage.
         SonstigeVerguetung = import == GewStammdatenImport.Prozentsatz ? this.GetProzentbetrag(GewinnverteilungFelder.SonstigeVerguetung, gesKap.Eigenschaft) : gesKap.Eigenschaft.GewinnverteilungVorab;
         if (SonstigeVerguetung == decimal.Zero)
         {
            UserEdit &= ~GewinnverteilungFelder.SonstigeVerguetung;
            BetraegeAusStammdaten &= ~GewinnverteilungFelder.SonstigeVerguetung;
            ProzenteAusStammdaten &= ~GewinnverteilungFelder.SonstigeVerguetung;
         }
         else if (import == GewStammdatenImport.Prozentsatz)
         {
            BetraegeAusStammdaten &= ~GewinnverteilungFelder.SonstigeVerguetung;
            ProzenteAusStammdaten |= GewinnverteilungFelder.SonstigeVerguetung;
         }
         else
         {
            BetraegeAusStammdaten |= GewinnverteilungFelder.SonstigeVerguetung;
            ProzenteAusStammdaten &= ~GewinnverteilungFelder.SonstigeVerguetung;
         }
      }
   }

   #endregion Public methods


   #region Protected methods

   /// <summary>
   /// Multiplies the balance result by the stored percentage without dividing by 100 and rounds to
   /// cents away from zero, so Bilanzergebnis must be set before importing. Example: 12345.67 times
   /// 0.05 is 617.2835, giving 617.28; a midpoint like 10.005 gives 10.01.
   /// </summary>
   private decimal GetProzentbetrag(GewinnverteilungFelder feld, Stammdaten.GesellschafterKapital gk)
   {
      // Flags are tested in a fixed order and the first match wins, so a combined flag yields only
      // one amount; other fields return zero.
      if ((feld & GewinnverteilungFelder.Taetigkeitsverguetung) != 0)
      {
         return Math.Round(this.bilanzergebnis * gk.TaetigkeitsverguetungProzent, 2, MidpointRounding.AwayFromZero);
      }
      if ((feld & GewinnverteilungFelder.Tantieme) != 0)
      {
         return Math.Round(this.bilanzergebnis * gk.TantiemeProzent, 2, MidpointRounding.AwayFromZero);
      }
      if ((feld & GewinnverteilungFelder.Darlehensverzinsung) != 0)
      {
         return Math.Round(this.bilanzergebnis * gk.DarlehensverzinsungProzent, 2, MidpointRounding.AwayFromZero);
      }
      if ((feld & GewinnverteilungFelder.Gebrauchsueberlassung) != 0)
      {
         return Math.Round(this.bilanzergebnis * gk.GebrauchsueberlassungProzent, 2, MidpointRounding.AwayFromZero);
      }
      if ((feld & GewinnverteilungFelder.SonstigeVerguetung) != 0)
      {
         return Math.Round(this.bilanzergebnis * gk.GewinnverteilungVorabProzent, 2, MidpointRounding.AwayFromZero);
      }

      return decimal.Zero;
   }

   /// <summary>
   /// Sets the working quota and remembers it as the value RecalcValue restores.
   /// </summary>
   internal void SetQuote(decimal quote)
   {
      this.orgQuote = quote;
      this.Quote = quote;
   }

   /// <summary>
   /// Returns null when the account is not listed for that field or was added without a value.
   /// </summary>
   protected Kontowert GetKontowert(GewinnverteilungFelder feld, long kontoId)
   {
      Dictionary<long,Sachkonto> dictSk;
      List<KeyValuePair<Sachkonto,Kontowert>> list;
      Dictionary<long,Kontowert> dictKw;
      this.GetKontenFeldCaches(feld, out dictSk, out list, out dictKw);

      Kontowert kw;
      dictKw.TryGetValue(kontoId, out kw);
      return kw;
   }

   /// <summary>
   /// Zeroes the selected fields; null selects all. Without withUserEdits, fields marked as
   /// user-edited keep their values. Quote is never cleared here.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public void ClearValues(bool withUserEdits, GewinnverteilungFelder? onlyClear)
   {
      // Turned off so zeroing the fields is not recorded as user edits; the finally block restores
      // the caller's setting even if a setter throws.
      bool bChange = this.ChangeUserEdit;
      this.ChangeUserEdit = false;

      try
      {
         if ((onlyClear == null || (onlyClear.Value & GewinnverteilungFelder.Taetigkeitsverguetung) != 0)
               && (withUserEdits || (this.UserEdit & GewinnverteilungFelder.Taetigkeitsverguetung) == 0))
         {
            this.Taetigkeitsverguetung = decimal.Zero;
         }
         if ((onlyClear == null || (onlyClear.Value & GewinnverteilungFelder.Tantieme) != 0)
               && (withUserEdits || (this.UserEdit & GewinnverteilungFelder.Tantieme) == 0))
         {
            this.Tantieme = decimal.Zero;
         }
         if ((onlyClear == null || (onlyClear.Value & GewinnverteilungFelder.Darlehensverzinsung) != 0)
               && (withUserEdits || (this.UserEdit & GewinnverteilungFelder.Darlehensverzinsung) == 0))
         {
            this.Darlehensverzinsung = decimal.Zero;
         }
         if ((onlyClear == null || (onlyClear.Value & GewinnverteilungFelder.Gebrauchsueberlassung) != 0)
               && (withUserEdits || (this.UserEdit & GewinnverteilungFelder.Gebrauchsueberlassung) == 0))
         {
            this.Gebrauchsueberlassung = decimal.Zero;
         }
         if ((onlyClear == null || (onlyClear.Value & GewinnverteilungFelder.SonstigeVerguetung) != 0)
               && (withUserEdits || (this.UserEdit & GewinnverteilungFelder.SonstigeVerguetung) == 0))
         {
            this.SonstigeVerguetung = decimal.Zero;
         }
         if ((onlyClear == null || (onlyClear.Value & GewinnverteilungFelder.AnteileAnRuecklVeraend) != 0)
               && (withUserEdits || (this.UserEdit & GewinnverteilungFelder.AnteileAnRuecklVeraend) == 0))
         {
            this.AnteileAnRuecklVeraend = decimal.Zero;
         }
         if ((onlyClear == null || (onlyClear.Value & GewinnverteilungFelder.AnteilAmRestlJahresBilanzErg) != 0)
               && (withUserEdits || (this.UserEdit & GewinnverteilungFelder.AnteilAmRestlJahresBilanzErg) == 0))
         {
            this.AnteilAmRestlJahresBilanzErg = decimal.Zero;
         }

         // Flags are reset only when user edits are included or a selection is given; None as the
         // selection clears no value and no flag.
         if (withUserEdits || onlyClear != null)
         {
            this.ChangeUserEdit = true;
            if (onlyClear == null)
            {
               this.UserEdit = GewinnverteilungFelder.None;
               this.BetraegeAusStammdaten = GewinnverteilungFelder.None;
               this.ProzenteAusStammdaten = GewinnverteilungFelder.None;
            }
            else if (onlyClear.Value != GewinnverteilungFelder.None)
            {
               this.UserEdit &= ~onlyClear.Value;
               this.BetraegeAusStammdaten &= ~onlyClear.Value;
               this.ProzenteAusStammdaten &= ~onlyClear.Value;
            }
         }
      }
      finally
      {
         this.ChangeUserEdit = bChange;
      }
   }

   /// <summary>
   /// Adds or subtracts one account balance to every selected field that carries no user edit.
   /// Example: a balance of 250 with subtraction true lowers the field by 250.
   /// </summary>
   private void MathAddSub(Kontowert kontowert, bool subtraction, GewinnverteilungFelder feld)
   {
      // Turned off so the adjustment is not recorded as a user edit, then restored at the end.
      bool bChange = this.ChangeUserEdit;
      this.ChangeUserEdit = false;

      if ((this.UserEdit & GewinnverteilungFelder.Taetigkeitsverguetung) == 0 && (feld & GewinnverteilungFelder.Taetigkeitsverguetung) != 0)
      {
         this.Taetigkeitsverguetung += kontowert.Saldo * (subtraction ? -1 : 1);
      }

      if ((this.UserEdit & GewinnverteilungFelder.Tantieme) == 0 && (feld & GewinnverteilungFelder.Tantieme) != 0)
      {
         this.Tantieme += kontowert.Saldo * (subtraction ? -1 : 1);
      }

      if ((this.UserEdit & GewinnverteilungFelder.Darlehensverzinsung) == 0 && (feld & GewinnverteilungFelder.Darlehensverzinsung) != 0)
      {
         this.Darlehensverzinsung += kontowert.Saldo * (subtraction ? -1 : 1);
      }

      if ((this.UserEdit & GewinnverteilungFelder.Gebrauchsueberlassung) == 0 && (feld & GewinnverteilungFelder.Gebrauchsueberlassung) != 0)
      {
         this.Gebrauchsueberlassung += kontowert.Saldo * (subtraction ? -1 : 1);
      }

      if ((this.UserEdit & GewinnverteilungFelder.SonstigeVerguetung) == 0 && (feld & GewinnverteilungFelder.SonstigeVerguetung) != 0)
      {
         this.SonstigeVerguetung += kontowert.Saldo * (subtraction ? -1 : 1);
      }

      if ((this.UserEdit & GewinnverteilungFelder.AnteileAnRuecklVeraend) == 0 && (feld & GewinnverteilungFelder.AnteileAnRuecklVeraend) != 0)
      {
         this.AnteileAnRuecklVeraend += kontowert.Saldo * (subtraction ? -1 : 1);
      }

      if ((this.UserEdit & GewinnverteilungFelder.AnteilAmRestlJahresBilanzErg) == 0 && (feld & GewinnverteilungFelder.AnteilAmRestlJahresBilanzErg) != 0)
      {
         this.AnteilAmRestlJahresBilanzErg += kontowert.Saldo * (subtraction ? -1 : 1);
      }

      this.ChangeUserEdit = bChange;
   }

   /// <summary>
   /// Looks up the three parallel caches for a field, creating and registering any that are missing
   /// so all callers always get non-null collections.
   /// </summary>
   private void GetKontenFeldCaches(GewinnverteilungFelder feld, out Dictionary<long, Sachkonto> dictSk, out List<KeyValuePair<Sachkonto, Kontowert>> list, out Dictionary<long, Kontowert> dictKw)
   {
      if (!this.kontenDict.TryGetValue(feld, out dictSk))
      {
         dictSk = new Dictionary<long, Sachkonto>();
         this.kontenDict.Add(feld, dictSk);
      }

      if (!this.konten.TryGetValue(feld, out list))
      {
         list = new List<KeyValuePair<Sachkonto, Kontowert>>();
         this.konten.Add(feld, list);
      }

      if (!this.kontenWerteDict.TryGetValue(feld, out dictKw))
      {
         dictKw = new Dictionary<long, Kontowert>();
         this.kontenWerteDict.Add(feld, dictKw);
      }
   }

   /// <summary>
   /// Maps a changed property to its field flag, records it as a user edit while changeUserEdit is
   /// on, and raises the dependent totals.
   /// </summary>
   private void CheckPropertyChanged(string propertyName)
   {
      if (string.IsNullOrEmpty(propertyName))
      {
         return;
      }

      GewinnverteilungFelder feld = GewinnverteilungFelder.None;
      bool restwertChanged = false;
      switch (propertyName)
      {
      case "Taetigkeitsverguetung":
         restwertChanged = false;
         feld = GewinnverteilungFelder.Taetigkeitsverguetung;
         break;
      case "Tantieme":
         restwertChanged = false;
         feld = GewinnverteilungFelder.Tantieme;
         break;
      case "Darlehensverzinsung":
         restwertChanged = false;
         feld = GewinnverteilungFelder.Darlehensverzinsung;
         break;
      case "Gebrauchsueberlassung":
         restwertChanged = false;
         feld = GewinnverteilungFelder.Gebrauchsueberlassung;
         break;
      case "SonstigeVerguetung":
         restwertChanged = false;
         feld = GewinnverteilungFelder.SonstigeVerguetung;
         break;
      case "AnteileAnRuecklVeraend":
         restwertChanged = true;
         feld = GewinnverteilungFelder.AnteileAnRuecklVeraend;
         break;
      case "AnteilAmRestlJahresBilanzErg":
         restwertChanged = true;
         feld = GewinnverteilungFelder.AnteilAmRestlJahresBilanzErg;
         break;
      case "Quote":
         restwertChanged = true;
         feld = GewinnverteilungFelder.Quote;
         break;
      case "Bilanzverteilung":
      // Balance values have no field flag, so they are never recorded as user edits but still
      // change the remainder.
      case "Bilanzergebnis":
         restwertChanged = true;
         break;
      }

      if ((this.changeUserEdit) && (feld != GewinnverteilungFelder.None))
      {
         this.UserEdit |= feld;
      }

      // Only values that enter the remainder raise Restverteilung again. The fixed payments do
      // not enter it, so they raise only ErgebnisanteilGesamt.
      if (restwertChanged)
      {
         // If these raises come back through the override below, their names match no case, so no
         // further notification follows.
         this.OnPropertyChanged("Restverteilung");
         this.OnPropertyChanged("ErgebnisanteilGesamt");
      }
      else if (feld != GewinnverteilungFelder.None)
      {
         this.OnPropertyChanged("ErgebnisanteilGesamt");
      }
   }

   /// <summary>
   /// The base notification is raised first, then edit tracking and dependent totals follow.
   /// </summary>
   protected override void OnPropertyChanged(PropertyChangedEventArgs e)
   {
      base.OnPropertyChanged(e);

      this.CheckPropertyChanged(e.PropertyName);
   }

   /// <summary>
   /// Only the seven single amount fields can carry accounts; Quote, None and combined flags return
   /// false.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public static bool CanAddRemoveKonten(GewinnverteilungFelder feld)
   {
      switch (feld)
      {
         case GewinnverteilungFelder.Taetigkeitsverguetung:
         case GewinnverteilungFelder.Tantieme:
         case GewinnverteilungFelder.Darlehensverzinsung:
         case GewinnverteilungFelder.Gebrauchsueberlassung:
         case GewinnverteilungFelder.SonstigeVerguetung:
         case GewinnverteilungFelder.AnteileAnRuecklVeraend:
         case GewinnverteilungFelder.AnteilAmRestlJahresBilanzErg:
            return true;
      }

      return false;
   }

   #endregion Protected methods

   #endregion
}

}
