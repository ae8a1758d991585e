/*
 * Holds a debtor's SEPA direct-debit data and tracks whether it was edited. Most setters assign
 * only when the new value differs and then raise the change flag; Art, Erstlastschriftam,
 * AdressCode and PersonenKonto assign without touching it. The flag is never lowered by the
 * setters, so a caller must reset HasChanges itself after saving. Setting the current sequence
 * type also overwrites the changed sequence type, so the two differ only when ChangedSeqtp is set
 * afterwards, and that difference drives ErstlastschriftLoeschbar.
 */
namespace Vallalia.Stamm
{
  using System;

  /// <summary>
  /// SEPA-Bankendaten des Debitors.
  /// </summary>
  [Serializable()]
  public class BankenLastschrift
  {
    #region Eigenschaften
    /// <summary>
    /// Indikator für Änderungen.
    /// </summary>
    public bool HasChanges { get => this.hasChanges; set => this.hasChanges = value; }
    /// <summary>
    /// Gläubiger-ID.
    /// </summary>
    public string CreditorId
    {
      get { return creditorId; }
      set
      {
        // String inequality compares by value, so assigning an equal text leaves the flag
        // unchanged; a null-to-empty change still counts as an edit.
        if (creditorId != value)
        {
          creditorId = value;
          // Only raises the flag; clearing it is left to the HasChanges setter.
          if (!HasChanges) hasChanges = true;
        }
      }
    }
    /// <summary>
    /// Debitor IBAN.
    /// </summary>
    public string IbanBelastung
    {
      get { return ibanBelastung; }
      set
      {
        if (ibanBelastung != value)
        {
          ibanBelastung = value;
          if (!HasChanges) hasChanges = true;
        }
      }
    }

    /// <summary>
    /// Art der Lastschrift.
    /// </summary>
    public char Art { get => art; set => art = value; }
	/// <summary>
	/// Mandats-Signatur
	/// </summary>
	public DateTime DatumSignatur
    {
      get { return datumSignatur; }
      set
      {
        // DateTime inequality compares ticks, so a value with a different time of day on the same
        // date still counts as a change.
        if (datumSignatur != value)
        {
          datumSignatur = value;
          if (!HasChanges) hasChanges = true;
        }
      }
    }
    /// <summary>
    /// Mandatsreferenz
    /// </summary>
    public string MandatsReferenz
    {
      get { return mandatsReferenz; }
      set
      {
        if (mandatsReferenz != value)
        {
          mandatsReferenz = value;
          if (!HasChanges) hasChanges = true;
        }
      }
    }
    /// <summary>
    /// Datum der ersten Lastschrift.
    /// </summary>
    public DateTime DatumErstelast
    {
      get { return datumErstelast; }
      set
      {
        if (datumErstelast != value)
        {
          datumErstelast = value;
          if (!HasChanges) hasChanges = true;
        }
      }
    }
    /// <summary>
    /// Datum der letzten Lastschrift.
    /// </summary>
    public DateTime DatumLetztelast
    {
      get { return datumLetztelast; }
      set
      {
        if (datumLetztelast != value)
        {
          datumLetztelast = value;
          if (!HasChanges) hasChanges = true;
        }
      }
    }
    /// <summary>
    /// Sequenztype der Lastschrift.
    /// </summary>
    public SepaSequenceTypes Aktuellerseqtp
    {
      get { return aktuellerseqtp; }
      set
      {
        if (aktuellerseqtp != value)
        {
          // Keeps ChangedSeqtp in step with the current type, so after this setter runs
          // ErstlastschriftLoeschbar is false until ChangedSeqtp is assigned separately.
          if (changedSeqtp != value) changedSeqtp = value;
          aktuellerseqtp = value;
          if (!HasChanges) hasChanges = true;
        }
      }
    }
    /// <summary>
    /// Sequenztype der Lastschrift.
    /// </summary>
    public SepaSequenceTypes ChangedSeqtp
    {
      get { return changedSeqtp; }
      set
      {
        if (changedSeqtp != value)
        {
          changedSeqtp = value;
          if (!HasChanges) hasChanges = true;
        }
      }
    }
    /// <summary>
    /// Ablaufdatum Mandat.
    /// </summary>
    public DateTime MandatsEnde
    {
      get { return mandatsEnde; }
      set
      {
        if (mandatsEnde != value)
        {
          mandatsEnde = value;
          if (!HasChanges) hasChanges = true;
        }
      }
    }
    /// <summary>
    /// Erstlastschrift löschbar
    /// </summary>
    public bool ErstlastschriftLoeschbar
    {
      get
      {
        // Example: setting Aktuellerseqtp to FRST makes both fields FRST (false); then setting
        // ChangedSeqtp to RCUR yields true.
        if (Aktuellerseqtp == SepaSequenceTypes.FRST && ChangedSeqtp == SepaSequenceTypes.RCUR)
          return true;
        return false;
      }
    }
    /// <summary>
    /// Gemerktes Datum für die Erstlastscrift.
    /// </summary>
    public DateTime Erstlastschriftam { get => erstlastschriftam; set => erstlastschriftam = value; }
    /// <summary>
    /// Adresscode.
    /// </summary>
    public string AdressCode { get => adressCode; set => adressCode = value;}
    /// <summary>
    /// Personenkonto.
    /// </summary>
    public double PersonenKonto { get => personenKonto; set => personenKonto = value; }
    #endregion
    #region Datenfelder
    /// <summary>
    /// Set to true by the comparing setters; stays true across further edits.
    /// </summary>
    private bool hasChanges;
    private string creditorId;
    private string ibanBelastung;
    private char art;
    private DateTime datumSignatur;
    private string mandatsReferenz;
    private DateTime datumErstelast;
    private DateTime datumLetztelast;
    private SepaSequenceTypes aktuellerseqtp;
    /// <summary>
    /// Written both by its own setter and by the Aktuellerseqtp setter.
    /// </summary>
    private SepaSequenceTypes changedSeqtp;
    private DateTime mandatsEnde;
    private DateTime erstlastschriftam;
    private string adressCode;
    private double personenKonto;
    #endregion
  }
}
