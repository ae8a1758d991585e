/*
 * Ties a bank-connection filter to the address passed at construction, which cannot be replaced
 * afterwards. A nullable flag for direct-debit agreements has three states, with null as the unset
 * default. The Bankverbindung object is null until a caller assigns one.
 */
#region

using Vallalia.BusinessObjects;

#endregion

namespace Vallalia.Beratung.Filter
{
  public sealed class BausteinFilterBankverbindung : BausteinFilterBase
  {
    readonly BausteinAdresse adresse;
    bool? mitLastschriftvereinbarung;
    Vallalia.Beratung.Objects.BausteinBankverbindung bankverbindung;

    internal BausteinFilterBankverbindung(BausteinKuerzelTyp kuerzelTyp, BausteinAdresse adresse)
      : base(kuerzelTyp)
    {
      this.adresse = adresse;
    }

    public BausteinAdresse Adresse
    {
      get { return adresse; }
    }

    public bool? MitLastschriftvereinbarung
    {
      get { return mitLastschriftvereinbarung; }
      set { mitLastschriftvereinbarung = value; }
    }

    public Vallalia.Beratung.Objects.BausteinBankverbindung Bankverbindung
    {
      get { return bankverbindung; }
      set { bankverbindung = value; }
    }
  }
}
