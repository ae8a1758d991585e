/*
 * Turns a text-block abbreviation of the BWA group into a list of strings: account numbers,
 * account names, position texts, or balances that are formatted through Baustein.FormattedValue.
 * GetKuerzelValue branches on Typ and walks every client returned by baustein.GetMandanten. For
 * each client it resolves a structure through BwaGliederung, selects positions through
 * BwaPositionen, and asks the structure's calculator for accounts or values. The structure number
 * lives in bwaGliederung for one GetKuerzelValue call and is cleared when that call ends, so the
 * next evaluation asks for it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Beratung.Objects;
using Vallalia.BusinessObjects;
using Vallalia.DataHandling;

namespace Vallalia.Beratung
{
  [Serializable]
  internal class BausteinKuerzelBWA : BausteinKuerzelBase
  {
    /// <summary>
    /// Holds the structure number supplied by the OnBwaNeeded event, so one GetKuerzelValue call
    /// raises that event at most once, however many clients and helper calls ask for it.
    /// GetKuerzelValue resets it to null before returning.
    /// </summary>
    private uint? bwaGliederung;

    internal BausteinKuerzelBWA(BausteinKuerzelTyp typ)
      : base(typ)
    {
    }

    public override BausteinGruppen Gruppe
    {
      get { return BausteinGruppen.BWA; }
    }

    /// <summary>
    /// Returns one allowed argument set. The four balance types also accept period, format, sign
    /// and client-range arguments. The text types (account number, account name, position text)
    /// accept only account selection, client and the structure-source flag.
    /// </summary>
    public override List<List<ArgumentenNamen>> GetAllowedArguments()
    {
      List<List<ArgumentenNamen>> retVal = new List<List<ArgumentenNamen>>();
      if (Typ == BausteinKuerzelTyp.BwaKtoSaldo ||
          Typ == BausteinKuerzelTyp.BwaSaldo ||
          Typ == BausteinKuerzelTyp.BwaSumSaldo ||
          Typ == BausteinKuerzelTyp.BwaMandSumSaldo)
      {
        retVal.Add(new List<ArgumentenNamen>(new[] { ArgumentenNamen.KontenFindung,
                                                  ArgumentenNamen.KontenDefinition,
                                                  ArgumentenNamen.Mandant,
                                                  ArgumentenNamen.Jahr,
                                                  ArgumentenNamen.Format,
                                                  ArgumentenNamen.Vorzeichendrehen,
                                                  ArgumentenNamen.Monat,
                                                  ArgumentenNamen.Monatswert,
                                                  ArgumentenNamen.Mandantenbereich,
                                                  ArgumentenNamen.Boolean1,
                                                  ArgumentenNamen.MonatFest }));
      }
      else
      {
        retVal.Add(new List<ArgumentenNamen>(new[] { ArgumentenNamen.KontenFindung,
                                                  ArgumentenNamen.KontenDefinition,
                                                  ArgumentenNamen.Mandant,
                                                  ArgumentenNamen.Boolean1 }));
      }

      return retVal;
    }

    /// <summary>
    /// Every branch appends strings in client order, then position order. A client whose period
    /// cannot be found adds "Zeitraum nicht gefunden." in the per-position balance branches, adds a
    /// zero in BwaMandSumSaldo, and is silently left out of BwaSumSaldo.
    /// </summary>
    public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
    {
      List<string> retVal = new List<string>();
      List<BausteinAdresse> mandanten = baustein.GetMandanten(arguments);
      // Account numbers are collected across all clients and positions, and each is kept once, in
      // the order first seen.
      if (Typ == BausteinKuerzelTyp.BwaKtoNr)
      {
        List<string> kontonummerlist = new List<string>();
        foreach (BausteinAdresse mandant in mandanten)
        {
          Dictionary<BausteinGliederungPosition, List<BausteinKonto>> kontenlist = GetKonten(baustein, arguments, mandant);
          foreach (BausteinGliederungPosition pos in kontenlist.Keys)
          {
            foreach (BausteinKonto konto in kontenlist[pos])
            {
              if (!kontonummerlist.Contains(konto.Nummer)) kontonummerlist.Add(konto.Nummer);
            }
          }
        }

        foreach (string kontonummer in kontonummerlist)
        {
          retVal.Add(kontonummer);
        }
      }
      else if (Typ == BausteinKuerzelTyp.BwaKtoBez)
      {
        // Keyed by account number, so when several clients or positions share an account, the
        // first name found wins and each number yields one name.
        Dictionary<string, string> kbezeichnung = new Dictionary<string, string>();
        foreach (BausteinAdresse mandant in mandanten)
        {
          Dictionary<BausteinGliederungPosition, List<BausteinKonto>> kontenlist = GetKonten(baustein, arguments, mandant);
          foreach (BausteinGliederungPosition pos in kontenlist.Keys)
          {
            foreach (BausteinKonto konto in kontenlist[pos])
            {
              if (!kbezeichnung.ContainsKey(konto.Nummer)) kbezeichnung.Add(konto.Nummer, konto.GetBezeichnung(false, baustein.Kontenfremdbezeichnung));
            }
          }
        }

        foreach (string kontonummer in kbezeichnung.Keys)
        {
          retVal.Add(kbezeichnung[kontonummer]);
        }
      }
      else if (Typ == BausteinKuerzelTyp.BwaKtoSaldo)
      {
        bool drehen = arguments[ArgumentenNamen.Vorzeichendrehen] != null ? arguments[ArgumentenNamen.Vorzeichendrehen].Boolean : false;
        // Account numbers already output; an account that appears under several positions or
        // clients gets one balance, taken from the first position and client where it occurs.
        List<string> gesehen = new List<string>();
        foreach (BausteinAdresse mandant in mandanten)
        {
          DateTime von, bis;
          if (baustein.TryGetZeitraum(arguments, mandant, Typ, baustein.StichTagFibu, false, out von, out bis))
          {
            BausteinGliederung gliederungsDefinition = baustein.GetGliederung(mandant, (int)BwaGliederung(baustein, arguments, mandant));
            BausteinGliederungCalculator calculator = gliederungsDefinition == null ? null : baustein.GetGliederungCalculator(mandant, gliederungsDefinition);
            if (calculator != null)
            {
              Dictionary<BausteinGliederungPosition, List<BausteinKonto>> kontenlist = GetKonten(baustein, arguments, mandant);
              foreach (BausteinGliederungPosition pos in kontenlist.Keys)
              {
                foreach (BausteinKonto konto in kontenlist[pos])
                {
                  if (gesehen.Contains(konto.Nummer)) continue;
                  gesehen.Add(konto.Nummer);
                  decimal wert = 0;
                  ulong dummy;
                  // Only purely numeric account numbers are evaluated. For example, "4400" gets
                  // its balance, while a non-numeric number still produces an entry, holding the
                  // formatted zero.
                  if (ulong.TryParse(konto.Nummer, out dummy))
                  {
                    wert = calculator.GetWertForKonto(baustein, von, bis, pos, konto, KontenwertArt.Saldo);
                    if (drehen) wert *= -1;
                  }

                  retVal.Add(Baustein.FormattedValue(arguments, wert));
                }
              }
            }
          }
          else
            retVal.Add("Zeitraum nicht gefunden.");
        }
      }
      else if (Typ == BausteinKuerzelTyp.BwaBez)
      {
        // Position texts need no period, so every client whose structure resolves contributes its
        // selected position texts.
        foreach (BausteinAdresse mandant in mandanten)
        {
          BausteinGliederung gliederungsDefinition = baustein.GetGliederung(mandant, (int)BwaGliederung(baustein, arguments, mandant));
          if (gliederungsDefinition != null)
          {
            foreach (BausteinGliederungPosition pos in BwaPositionen(gliederungsDefinition, baustein, arguments))
            {
              retVal.Add(pos.Gliederungstext(baustein));
            }
          }
        }
      }
      else if (Typ == BausteinKuerzelTyp.BwaSaldo)
      {
        bool drehen = arguments[ArgumentenNamen.Vorzeichendrehen] != null ? arguments[ArgumentenNamen.Vorzeichendrehen].Boolean : false;
        foreach (BausteinAdresse mandant in mandanten)
        {
          DateTime von, bis;
          if (baustein.TryGetZeitraum(arguments, mandant, Typ, baustein.StichTagFibu, false, out von, out bis))
          {
            BausteinGliederung gliederungsDefinition = baustein.GetGliederung(mandant, (int)BwaGliederung(baustein, arguments, mandant));
            BausteinGliederungCalculator calculator = gliederungsDefinition == null ? null : baustein.GetGliederungCalculator(mandant, gliederungsDefinition);
            if (calculator != null)
            {
              // One formatted balance per selected position per client, with the sign flipped for
              // each value when Vorzeichendrehen is set.
              foreach (BausteinGliederungPosition pos in BwaPositionen(gliederungsDefinition, baustein, arguments))
              {
                decimal wert = calculator.GetWert(baustein, von, bis, pos, KontenwertArt.Saldo);
                if (drehen) wert *= -1;
                retVal.Add(Baustein.FormattedValue(arguments, wert));
              }
            }
          }
          else
            retVal.Add("Zeitraum nicht gefunden.");
        }
      }
      else if (Typ == BausteinKuerzelTyp.BwaSumSaldo)
      {
        bool drehen = arguments[ArgumentenNamen.Vorzeichendrehen] != null ? arguments[ArgumentenNamen.Vorzeichendrehen].Boolean : false;
        // A single total across all clients. For example, client A's positions give 100 and -30,
        // and client B gives 50, so the output is 120, or -120 with Vorzeichendrehen.
        decimal wert = 0;
        foreach (BausteinAdresse mandant in mandanten)
        {
          DateTime von, bis;
          if (baustein.TryGetZeitraum(arguments, mandant, Typ, baustein.StichTagFibu, false, out von, out bis))
          {
            decimal wertMitVorzeichen = 0;
            BausteinGliederung gliederungsDefinition = baustein.GetGliederung(mandant, (int)BwaGliederung(baustein, arguments, mandant));
            BausteinGliederungCalculator calculator = gliederungsDefinition == null ? null : baustein.GetGliederungCalculator(mandant, gliederungsDefinition);
            if (calculator != null)
            {
              foreach (BausteinGliederungPosition pos in BwaPositionen(gliederungsDefinition, baustein, arguments))
                wertMitVorzeichen += calculator.GetWert(baustein, von, bis, pos, KontenwertArt.Saldo);
            }

            if (drehen) wertMitVorzeichen *= -1;
            wert += wertMitVorzeichen;
          }
        }
        retVal.Add(Baustein.FormattedValue(arguments, wert));
      }
      else if (Typ == BausteinKuerzelTyp.BwaMandSumSaldo)
      {
        bool drehen = arguments[ArgumentenNamen.Vorzeichendrehen] != null ? arguments[ArgumentenNamen.Vorzeichendrehen].Boolean : false;
        foreach (BausteinAdresse mandant in mandanten)
        {
          // Reset for each client, so each client gets its own sum. A client without a period
          // still outputs a formatted zero, which keeps one entry per client.
          decimal wert = 0;
          DateTime von, bis;
          if (baustein.TryGetZeitraum(arguments, mandant, Typ, baustein.StichTagFibu, false, out von, out bis))
          {
            BausteinGliederung gliederungsDefinition = baustein.GetGliederung(mandant, (int)BwaGliederung(baustein, arguments, mandant));
            BausteinGliederungCalculator calculator = gliederungsDefinition == null ? null : baustein.GetGliederungCalculator(mandant, gliederungsDefinition);
            if (calculator != null)
            {
              foreach (BausteinGliederungPosition pos in BwaPositionen(gliederungsDefinition, baustein, arguments))
                wert += calculator.GetWert(baustein, von, bis, pos, KontenwertArt.Saldo);
            }

            if (drehen) wert *= -1;
          }

          retVal.Add(Baustein.FormattedValue(arguments, wert));
        }
      }
      else
        retVal.Add(string.Format("Unbekannter BWA Kürzel {0}!", Typ.Nummer));

      // Clears the cached structure number so the next evaluation raises OnBwaNeeded again instead
      // of reusing this call's choice.
      bwaGliederung = null;
      return retVal;
    }

    /// <summary>
    /// Maps each selected position to the accounts the calculator assigns to it for the client's
    /// period. Returns an empty dictionary when the structure, the period or the calculator is
    /// missing. BwaPositionen yields each position object once, so Add meets no duplicate key.
    /// </summary>
    private Dictionary<BausteinGliederungPosition, List<BausteinKonto>> GetKonten(Baustein baustein, ArgumentNameCollection arguments, BausteinAdresse mandant)
    {
      Dictionary<BausteinGliederungPosition, List<BausteinKonto>> retVal = new Dictionary<BausteinGliederungPosition, List<BausteinKonto>>();
      BausteinGliederung gliederungsDefinition = baustein.GetGliederung(mandant, (int)BwaGliederung(baustein, arguments, mandant));
      DateTime von, bis;
      if (gliederungsDefinition != null && baustein.TryGetZeitraum(arguments, mandant, Typ, baustein.StichTagFibu, false, out von, out bis))
      {
        BausteinGliederungCalculator calculator = baustein.GetGliederungCalculator(mandant, gliederungsDefinition);
        if (calculator != null)
        {
          foreach (BausteinGliederungPosition pos in BwaPositionen(gliederungsDefinition, baustein, arguments))
          {
            retVal.Add(pos, calculator.GetKonten(baustein, mandant, von, bis, true, pos, KontenwertArt.Saldo));
          }
        }
      }

      return retVal;
    }

    /// <summary>
    /// Parses KontenDefinition as ';'-separated position numbers or "a-b" ranges and returns the
    /// matching positions of the structure. Results follow the order in which the ids first appear
    /// in the definition, not the structure's order. Example: "30;10-20" over positions 10, 15, 20
    /// and 30 gives the ids 30, 10, 15, 20 and returns the positions in that order. A missing or
    /// empty definition returns no positions, so the balance branches output nothing and the sums
    /// output zero.
    /// </summary>
    private IEnumerable<BausteinGliederungPosition> BwaPositionen(BausteinGliederung gliederungsDefinition, Baustein baustein, ArgumentNameCollection arguments)
    {
      string kontenDefinition = arguments[ArgumentenNamen.KontenDefinition] != null ? arguments[ArgumentenNamen.KontenDefinition].Text : string.Empty;
      if (!string.IsNullOrEmpty(kontenDefinition))
      {
        List<int> idList = new List<int>();
        string[] idTeile = kontenDefinition.Split(new[] { ';' });
        foreach (string idTeil in idTeile)
        {
          if (!string.IsNullOrEmpty(idTeil))
          {
            if (!idTeil.Contains("-"))
            {
              int id;
              // Text that is not a number, such as "abc", is skipped without error. A single id
              // with no matching position simply matches nothing later.
              if (int.TryParse(idTeil.Trim(), out id))
                idList.Add(id);
            }
            else
            {
              string[] teile = idTeil.Split(new[] { '-' });
              int id1, id2;
              // Both ends must parse, so "10-" or "-5" is dropped. Parts after a second '-' are
              // ignored.
              if (int.TryParse(teile[0].Trim(), out id1) && int.TryParse(teile[1].Trim(), out id2))
              {
                // Reversed bounds are swapped, so "40-20" selects the same positions as "20-40".
                if (id2 < id1)
                {
                  int temp = id1;
                  id1 = id2;
                  id2 = temp;
                }

                // A range expands only to ids that exist as numeric TextIDs in this structure,
                // bounds included.
                foreach (BausteinGliederungPosition pos in gliederungsDefinition)
                {
                  int id;
                  if (int.TryParse(pos.TextID, out id))
                  {
                    if (id >= id1 && id <= id2)
                      idList.Add(id);
                  }
                }
              }
            }
          }
        }

        List<BausteinGliederungPosition> positionen = new List<BausteinGliederungPosition>();
        // Distinct removes ids listed twice, for example by overlapping ranges, while keeping
        // first-occurrence order.
        foreach (int id in idList.Distinct())
        {
          foreach (BausteinGliederungPosition pos in gliederungsDefinition)
          {
            int posnummer;
            if (int.TryParse(pos.TextID, out posnummer) && posnummer == id)
              positionen.Add(pos);
          }
        }

        return positionen;
      }
      else
        return new BausteinGliederungPosition[0];
    }

    /// <summary>
    /// When Boolean1 is set, the structure comes from the block's standard structure for this
    /// client and type, looked up on every call. Otherwise it is the number supplied by the
    /// OnBwaNeeded event, requested once and cached in bwaGliederung for all clients.
    /// </summary>
    private uint BwaGliederung(Baustein baustein, ArgumentNameCollection arguments, BausteinAdresse mandant)
    {
      bool GliederungAusBausteinKuerzel = arguments[ArgumentenNamen.Boolean1] != null ? arguments[ArgumentenNamen.Boolean1].Boolean : false;
      if (GliederungAusBausteinKuerzel)
      {
        return Convert.ToUInt32(baustein.GetStdBwaGliederung(mandant, Typ));
      }
      else
      {
        if (!bwaGliederung.HasValue)
        {
          BwaNeededEventArgs e = new BwaNeededEventArgs();
          baustein.OnBwaNeeded(e);
          bwaGliederung = e.Gliederung;
        }
        return bwaGliederung.Value;
      }
    }
  }
}
