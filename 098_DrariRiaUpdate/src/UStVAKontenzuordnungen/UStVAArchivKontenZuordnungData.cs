/*
 * Serializable assignment of account numbers to one Kennziffer, program, archive and first valid
 * year. The four keys are fixed at construction, and accounts are appended afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia;

namespace DrariRia.Update.UStVAKontenzuordnungen
{
  [Serializable]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class UStVAArchivKontenZuordnungData
  {
    readonly List<string> _kontoNummern;

    public UStVAArchivKontenZuordnungData(ArchivKennzeichnen archiv, int gueltigabjahr, KontenzuordnungProgram program, long kennziffer)
    {
      Archiv = archiv;
      GueltigAbJahr = gueltigabjahr;
      Program = program;
      Kennziffer = kennziffer;

      _kontoNummern = new List<string>();
    }

    public ArchivKennzeichnen Archiv { get; }
    public int GueltigAbJahr { get; }
    public KontenzuordnungProgram Program { get; }
    public long Kennziffer { get; }

    public void AddKonto(string nummer)
    {
      // A null, empty or whitespace-only number throws ArgumentNullException; duplicates are kept.
      if (String.IsNullOrWhiteSpace(nummer))
        throw new ArgumentNullException("nummer");

      _kontoNummern.Add(nummer);
    }

    /// <summary>
    /// Yields from the live list, so adding an account while it is being enumerated makes the list
    /// enumerator throw.
    /// </summary>
    public IEnumerable<string> KontenIndexe
    {
      get
      {
        foreach (string item in _kontoNummern)
        {
          yield return item;
        }
      }
    }
  }
}
