using System.Collections.Generic;
using System.Linq;
using Vallalia.Rechnungswesen;

namespace Vallalia.Fibu.Voranmeldung.Models;

/// <summary>
/// Extension Methoden für <see cref="UStVaKontenzuordnungZeilen"/>
/// </summary>
public static class UStVaKontenzuordnungZeilenExtension
{
  /// <summary>
  /// Gibt eine Liste von Tupel zurück, die die GegenkontenIds für die ZMKennziffern beinhaltet.
  /// </summary>
  /// <param name="zuordnungszeilen"></param>
  /// <param name="zMArt"></param>
  /// <returns></returns>
  public static List<(bool Drehen, long GegenkontoId)> GetZMKontoIds(this UStVaKontenzuordnungZeilen zuordnungszeilen, ZMArt zMArt)
  {
    // Entries are (reverse-sign flag of the row, counter account id); duplicates from several rows
    // are dropped at the end.
    var erg = new List<(bool drehen, long gegenkontoId)>();

    Dictionary<long, UStVaKontoArt>? dictKontoArt = null;

    foreach (var item in zuordnungszeilen.Zuordnungszeilen)
    {
      // Rebuilt per row as a mutable copy, so removals below never touch the row's own KontenIds.
      dictKontoArt = item.KontenIds?.ToDictionary(x => x.Key, y => y.Value) ?? new Dictionary<long, UStVaKontoArt>();

      if (item.Zeile.Kennziffern.Any(x => x.ZmRelevant))
      {
        // With ZMArt.Undefiniert every ZM-relevant row counts; otherwise only rows carrying a figure of
        // the requested ZM type.
        if (zMArt != ZMArt.Undefiniert)
        {
          if (!item.Zeile.Kennziffern.Any(x => x.ZmArt == zMArt))
          {
            continue;
          }
        }

        // Only rows holding one of the two tax-free EC revenue figures get the account pruning
        // below.
        var kz = item.Zeile.Kennziffern.FirstOrDefault(x => x.Kennziffer == zuordnungszeilen.UStVaZeilen.KzEGErloeseSteuerfrei.Kennziffer || x.Kennziffer == zuordnungszeilen.UStVaZeilen.KzEGErloeseSteuerfrei1.Kennziffer);

        if (kz != null)
        {
          // Accounts booked on that figure are dropped unless their function is Drittland, so only
          // Drittland accounts of it stay in the result.
          foreach (var sachkonto in zuordnungszeilen.SachkontenSimple.Where(x => x.Funktion != Kontenfunktionen.Drittland && kz.KontoIdsValues.Keys.Contains(x.Id)).ToList())
          {
            dictKontoArt.Remove(sachkonto.Id);
          }
        }

        // Every remaining account takes the reverse-sign flag of its row.
        erg.AddRange(dictKontoArt.Select(x => (item.GetBetragDrehen(), x.Key)));
      }
    }

    // Distinct compares both tuple fields, so one account in rows with opposite flags appears
    // twice.
    erg = erg.Distinct().ToList();

    return erg;
  }

  /// <summary>
  /// Gibt eine Liste von Tupel mit den KontoIds der für die GSKennziffer zuständigen Konten zurück.
  /// </summary>
  /// <param name="zuordnungszeilen"></param>
  /// <param name="meldezeitraum"></param>
  /// <returns></returns>
  public static List<(long KontoId, bool Ignoriert, bool Excludiert)> GetKontoIds(this UStVaKontenzuordnungZeilen zuordnungszeilen, VaMeldezeitraum meldezeitraum)
  {
    // Ignoriert and Excludiert come from the editable figures of the period: selected figures mark
    // their accounts ignored, unselected ones excluded.
    var erg = new List<(long KontoId, bool Ignoriert, bool Excludiert)>();

    //Wenn von UI an meldezeitraum übergeben wird, dann sind hier die IsSelected vom UI aktuell
    var ignoreMonatKontenIds = meldezeitraum.BearbeitbareKz.Where(x => x.IsSelected).SelectMany(x => x.Kennziffer.KontoIdsValues.Keys).ToHashSet();
    // An account under both a selected and an unselected figure is flagged both ignored and
    // excluded.
    var excludeMonatKontenIds = meldezeitraum.BearbeitbareKz.Where(x => !x.IsSelected).SelectMany(x => x.Kennziffer.KontoIdsValues.Keys).ToHashSet();

    // Zuordnungszeilen SKO/SKR (shared), Zuordnungszeilen UStVA (Landwirt)
    foreach (var item in zuordnungszeilen.Zuordnungszeilen)
    {
      // Gibt es Zuordnung Zeilen Konten -> Zeile
      if (item.KontenIds != null)
      {
        // Rows with null KontenIds add nothing; an account in several rows is kept once after
        // Distinct, unless the flags differ.
        erg.AddRange(item.KontenIds.Select(x => (x.Key, ignoreMonatKontenIds.Contains(x.Key), excludeMonatKontenIds.Contains(x.Key))));
      }
    }

    erg = erg.Distinct().ToList();

    return erg;
  }

  /// <summary>
  /// GetUStVaKontoArtKontoIds
  /// </summary>
  /// <param name="zuordnungszeile"></param>
  /// <param name="meldezeitraum"></param>
  /// <param name="uStVaKontoArt"></param>
  /// <returns></returns>
  public static List<(bool drehen, List<(bool drehen, long kontoId, bool ignoriert, bool excludiert)>)> GetUStVaKontoArtKontoIds(this UStVaKontenzuordnungZeilen zuordnungszeile, VaMeldezeitraum meldezeitraum, UStVaKontoArt uStVaKontoArt)
  {
    // Grouped by whether the row's number is one other rows build on; at most two groups, true and
    // false.
    var erg = new Dictionary<bool, List<(bool drehen, long kontoId, bool ignoriert, bool excludiert)>>();

    // Built lazily from the first row with accounts, using that row's container, and reused for
    // all later rows.
    List<long>? lstDependsOnZeilenIds = null;

    //Wenn von UI an meldezeitraum übergeben wird, dann sind hier die IsSelected vom UI aktuell
    var ignoreMonatKontenIds = meldezeitraum.BearbeitbareKz.Where(x => x.IsSelected).SelectMany(x => x.Kennziffer.KontoIdsValues.Keys).ToHashSet();
    var excludeMonatKontenIds = meldezeitraum.BearbeitbareKz.Where(x => !x.IsSelected).SelectMany(x => x.Kennziffer.KontoIdsValues.Keys).ToHashSet();

    // Zuordnungszeilen SKO/SKR (shared), Zuordnungszeilen UStVA (Landwirt)
    foreach (var item in zuordnungszeile.Zuordnungszeilen)
    {
      // Gibt es Zuordnung Zeilen Konten -> Zeile
      if (item.KontenIds != null)
      {
        // Zeilen auf denen andere Zeilen basieren
        if (lstDependsOnZeilenIds == null)
        {
          // Zeilen auf denen andere Zeilen basieren
          lstDependsOnZeilenIds = item.Zeile.Container.SelectMany(x => x.DependsOnZeilen)?.Where(x => x.isPositiv == false && x.takefromSumme == false)?.Select(x => x.kz)?.ToList() ?? new List<long>();
        }

        // Per-account flag is the row's own reversal; the group key is the dependency check below.
        var betragDrehen = item.GetBetragDrehen();
        // Only rows that a sum line subtracts (both flags false) count as depended on.
        var zeilenBetragDrehen = lstDependsOnZeilenIds.Contains((long)item.Zeile.Zeile);

        if (!erg.TryGetValue(zeilenBetragDrehen, out var lstKontenIds))
        {
          erg.Add(zeilenBetragDrehen, lstKontenIds = new List<(bool drehen, long kontoId, bool ignoriert, bool excludiert)>());
        }

        // Konto IDs welche die selbe Kontoart wie im Voranmeldung Sachkonto haben
        lstKontenIds.AddRange(item.KontenIds.Where(x => (x.Value & uStVaKontoArt) != 0).Select(x => (betragDrehen, x.Key, ignoreMonatKontenIds.Contains(x.Key), excludeMonatKontenIds.Contains(x.Key))));
      }
    }

    // Group order follows first insertion into the dictionary; each group's list is deduplicated
    // on the whole tuple.
    return erg.Select(x => (x.Key, x.Value.Distinct().ToList())).ToList();
  }
}
