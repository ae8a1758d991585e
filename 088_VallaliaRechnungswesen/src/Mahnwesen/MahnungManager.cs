/*
 * Builds reminder (dunning) proposals for a client's debtor accounts and records printed
 * reminders, using the database connection and sub-managers of a ManagerPool. Per-user selections
 * and settings go through ConfigManager under a user key from GetMahnungSelectionAnwender.
 * LoadMahnungenByKontenNrs turns account and document numbers into account ids and passes them to
 * LoadMahnungenByKontenIds. That method queries open items, decides each item's next level with
 * CheckSetNeueMahnstufe, and adds fees and interest from GebuehrenUndZinsen. SaveMahnungsdrucke
 * writes print records and raises payment-plan reminder counters in one transaction, and
 * ResetMahnungsdrucke reverses that; the pool is disposed only if this instance created it.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

using Vallalia;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
  /// <summary>
  /// Every data access goes through Pool, so an instance must not be used after Dispose, which sets
  /// the pool reference to null.
  /// </summary>
  public class MahnungManager : IDisposable
  {

    #region Initialize
    /// <summary>
    /// Backing field for Pool. Either constructor sets it, and Dispose sets it to null.
    /// </summary>
    [Obsolete("Eigenschaft Pool verwenden")]
    private ManagerPool managerPool = null;
    /// <summary>
    /// True only when the path constructor created the pool. Dispose then disposes only a pool this
    /// instance owns and leaves a pool passed in by a caller untouched.
    /// </summary>
    private bool ownManagerPool = false;

    /// <summary>
    /// A null or empty path throws ArgumentException before any pool is created, so a failed
    /// construction leaves nothing to dispose.
    /// </summary>
    public MahnungManager(string laufwerk)
    {
      if (string.IsNullOrEmpty(laufwerk))
        throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
      managerPool = new ManagerPool(laufwerk);
      ownManagerPool = true;
    }

    /// <summary>
    /// The caller keeps ownership of the supplied pool. Null throws ArgumentNullException instead
    /// of failing later at the first Pool access.
    /// </summary>
    public MahnungManager(ManagerPool managerPool)
    {
      this.managerPool = managerPool ?? throw new ArgumentNullException("managerPool");
      ownManagerPool = false;
    }

    public ManagerPool Pool { get { return managerPool; } }
    #endregion Initialize

    /// <summary>
    /// Resolves the user key under which config values are stored. In AspNet mode the current
    /// authenticated user is taken; otherwise the user is looked up with the pool's drive path.
    /// </summary>
    private string GetMahnungSelectionAnwender()
    {
      Security.IAccount acc;
      if (Security.AuthContext.Mode == Security.AuthenticationMode.AspNet) // other version: AspUser (as in BuchungBilanzManager.LoadMaskeSettings)
      {
        acc = Security.AuthContext.GetAuthenticatedUser();
      }
      else
      {
        acc = Security.AuthContext.GetAuthenticatedUser(Pool.Laufwerk, false);
      }

      IDbUser dbUser = null;
      // Preference order for the key: CreatedByToken of the Sachbearbeiter, then of the ASPUser,
      // then of the account itself if it is an IDbUser. The cast yields null when the object is
      // not an IDbUser, and then the next fallback applies.
      if (acc != null && acc.Sachbearbeiter != null)
        dbUser = (acc.Sachbearbeiter as IDbUser);
      else if (acc != null && acc.ASPUser != null)
        dbUser = (acc.ASPUser as IDbUser);
      else
        dbUser = (acc as IDbUser);

      // With no token the account name is used, and with no account the literal AuthFailure. The
      // result is therefore never null, and every caller without a resolved user shares one
      // settings slot.
      string accId = (dbUser != null ? dbUser.CreatedByToken : null);
      if (accId == null)
        accId = (acc != null ? acc.Name : null);
      if (accId == null)
        accId = "AuthFailure";
      return accId;
    }

    /// <summary>
    /// Stores the selected item ids as one comma-separated string, e.g. [12, 7, 30] becomes
    /// "12,7,30". A null or empty list stores an empty string. The flag picks separate keys for
    /// balance confirmations and reminder lists, so one selection never overwrites the other.
    /// </summary>
    public void SaveMahnungSelection(long mandantId, List<long> oposBelegId, bool isSaldoBestaetigung)
    {
      string listValue = (oposBelegId == null || oposBelegId.Count == 0
        ? string.Empty
        : String.Join(",", oposBelegId));
      SaveMahnungConfig(mandantId, MahnungConstants.ConfigAbschnittEinstellungen, (isSaldoBestaetigung ? MahnungConstants.ConfigSchluesselEinstSelSaldenliste : MahnungConstants.ConfigSchluesselEinstSelMahnliste), listValue);
    }

    /// <summary>
    /// Reverses SaveMahnungSelection for the same client, user and flag. A missing or empty setting
    /// gives an empty list, never null.
    /// </summary>
    public List<long> LoadMahnungSelection(long mandantId, bool isSaldoBestaetigung)
    {
      string listValue = LoadMahnungConfig(mandantId, MahnungConstants.ConfigAbschnittEinstellungen, (isSaldoBestaetigung ? MahnungConstants.ConfigSchluesselEinstSelSaldenliste : MahnungConstants.ConfigSchluesselEinstSelMahnliste), string.Empty);
      if (string.IsNullOrEmpty(listValue))
        return new List<long>();
      // Empty parts are dropped by the split. A part that does not parse becomes 0, and the Where
      // then removes all zeros, so "12,,x,0,7" yields [12, 7].
      return listValue.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).Select((x) => { long id; return (long.TryParse(x, out id) ? id : 0L); }).Where((x) => x != 0L).ToList();
    }

    /// <summary>
    /// Values are scoped by client id, by the current user's key and by the fixed program name.
    /// Different users of the same client therefore keep separate settings.
    /// </summary>
    public void SaveMahnungConfig(long mandantId, string abschnitt, string schluessel, string value)
    {
      string anwender = GetMahnungSelectionAnwender();
      Pool.GetManager<ConfigManager>().Write(mandantId, anwender, MahnungConstants.ConfigProgramm, abschnitt, schluessel, value);
    }

    /// <summary>
    /// Reads with the same scoping as SaveMahnungConfig and passes defaultValue on to
    /// ConfigManager.Read.
    /// </summary>
    public string LoadMahnungConfig(long mandantId, string abschnitt, string schluessel, string defaultValue)
    {
      string anwender = GetMahnungSelectionAnwender();
      return Pool.GetManager<ConfigManager>().Read(mandantId, anwender, MahnungConstants.ConfigProgramm, abschnitt, schluessel, defaultValue);
    }


    /// <summary>
    /// Passes straight through to the pool's ReweVorlagenManager. loadDokBase is forwarded
    /// unchanged.
    /// </summary>
    public ReweVorlagen LoadVorlage(long vorlageId, bool loadDokBase)
    {
      return Pool.GetManager<ReweVorlagenManager>().LoadVorlage(vorlageId, loadDokBase);
    }

    /// <summary>
    /// Passes straight through to MahnParameterManager. createIfNotExists is forwarded unchanged.
    /// </summary>
    public MahnParameter LoadMahnParameter(long mandantId, bool createIfNotExists)
    {
      return Pool.GetManager<MahnParameterManager>().LoadMahnParameter(mandantId, createIfNotExists);
    }

    public void SaveMahnParameter(MahnParameter mahnParameter)
    {
      Pool.GetManager<MahnParameterManager>().SaveMahnParameter(mahnParameter);
    }


    /// <summary>
    /// Same as the full overload with no number range and no selection pattern.
    /// </summary>
    public Dictionary<long, MahnungsdruckSimple> LoadMahnungsdrucke(long mandantId, IEnumerable<long> kontenIds)
    {
      return LoadMahnungsdrucke(mandantId, kontenIds, null, null, null);
    }

    /// <summary>
    /// Returns the client's non-deleted printed reminders on debtor accounts, keyed by print id.
    /// Account name and selection are read from the account data valid today. A client id of zero
    /// or less throws ArgumentException.
    /// </summary>
    public Dictionary<long, MahnungsdruckSimple> LoadMahnungsdrucke(long mandantId, IEnumerable<long> kontenIds, string kontoVon, string kontoBis, string kontoSelektion)
    {
      if (mandantId <= 0)
        throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");

      // Removes duplicate account ids. A null sequence leaves the set empty, which means no
      // account filter.
      Dictionary<long, object> kontoIds = new Dictionary<long, object>();
      foreach (long kIds in (kontenIds ?? new long[] { }))
      {
        if (!(kontoIds.ContainsKey(kIds)))
          kontoIds.Add(kIds, null);
      }


      Dictionary<long, MahnungsdruckSimple> mahnungsdrucks = new Dictionary<long, MahnungsdruckSimple>();

      // The open-item table expression is reused as table name and column qualifier many times in
      // the query below.
      string oposBelegTable = OposBelegManager.StandardFromList;
      // Account data is taken as valid on today's date. The von/bis bounds compare account numbers
      // left-padded with zeros to 25 characters and lower-cased on both sides. For example, "900"
      // and "10000" become 22 and 20 zeros followed by the digits, so 900 sorts below 10000, as it
      // does numerically.
      string datumVonSQL = VallaliaDbUtils.DateToSQL(DateTime.Today, Pool.Connection.ServerType);
      // The DISTINCT ON(1) together with ORDER BY gueltigab DESC keeps only the newest account
      // data valid on the given date, one row per account.
      // other version: KontoTyp.Personenkonto; here personal accounts are typed Debitor or Kreditor, and reminders go to debtors
      string sql = string.Format("SELECT pk.id AS kontoid, pk.nummer AS kontonr, pk.bezeichnungfibu AS kontobezeichnung, pk.kontoselektion, \r\n                {0}.id AS oposbelegid, {1}.belegnummer AS oposbelegnr, \r\n                mdruck.id AS druckid, mdruck.mzaehler, mdruck.mahndatum, mdruck.pdfausdruckid \r\n                FROM {2} \r\n                INNER JOIN {3} AS mdruck ON mdruck.geloescht = FALSE AND mdruck.belegid = {4}.id\r\n\r\n                INNER JOIN( \r\n                SELECT DISTINCT ON(1) konto.id, konto.nummer, kontodaten.bezeichnungfibu, kontodaten.selektion AS kontoselektion FROM konto \r\n                INNER JOIN kontodaten ON kontodaten.geloescht = FALSE AND kontodaten.kontoid = konto.id AND kontodaten.gueltigab <= {5}\r\n                INNER JOIN personenkontodaten ON personenkontodaten.geloescht = FALSE AND personenkontodaten.id = kontodaten.id \r\n                 WHERE konto.geloescht = FALSE AND konto.mandantid = {6} AND konto.typ = {7} \r\n\r\n        {8}\r\n\r\n        {9}\r\n        {10}\r\n\r\n                ORDER BY konto.id, kontodaten.gueltigab DESC \r\n                 ) AS pk ON pk.id = {11}.kontoid \r\n\r\n        {12}\r\n\r\n                 WHERE {13}.geloescht = FALSE AND {14}.mandantid = {15} \r\n                 GROUP BY pk.id, pk.nummer, pk.bezeichnungfibu, pk.kontoselektion, {16}.id, {17}.belegnummer, mdruck.id, mdruck.mzaehler, mdruck.mahndatum, mdruck.pdfausdruckid"
        , oposBelegTable, oposBelegTable, oposBelegTable, MahnungsdruckManager.StandardFromList, oposBelegTable, datumVonSQL, mandantId, (int)KontenTypen.Debitor
        , kontoIds.Count > 0 && kontoIds.Count < 700 ? " AND konto.id IN( " + VallaliaDbUtils.JoinCollection(kontoIds.Keys) + " ) " : string.Empty
        , (!string.IsNullOrEmpty(kontoVon) ? " AND LPAD(lower(konto.nummer), 25, '0') >= " + VallaliaDbUtils.StringToSQL(kontoVon.PadLeft(25, '0').ToLower(), Pool.Connection.ServerType) + " " : string.Empty)
        , (!string.IsNullOrEmpty(kontoBis) ? " AND LPAD(lower(konto.nummer), 25, '0') <= " + VallaliaDbUtils.StringToSQL(kontoBis.PadLeft(25, '0').ToLower(), Pool.Connection.ServerType) + " " : string.Empty)
        , oposBelegTable
        , (!string.IsNullOrEmpty(kontoSelektion) ? " AND pk.kontoselektion ~* " + VallaliaDbUtils.StringToSQL(VallaliaDbUtils.EscapeStringForPsqlLike(ReweRegex.GetSearchRegexPattern(kontoSelektion)), Pool.Connection.ServerType) + " " : string.Empty)
        , oposBelegTable, oposBelegTable, mandantId, oposBelegTable, oposBelegTable);
      // The account IN list is put into the SQL only for 1 to 699 ids. For larger sets the query
      // returns every matching debtor account of the client, and the check below narrows the rows
      // in memory.
      using (DbDataReader reader = Pool.Connection.ExecuteReader(sql))
      {
        while (reader.Read())
        {
          long kontoId = VallaliaSQLValues.GetLong(reader, "kontoid");
          // Applies the id filter in memory, which is needed when the list was too long for the IN
          // clause. With an empty set every row is kept.
          if (kontoIds.Count > 0 && !(kontoIds.ContainsKey(kontoId)))
            continue;

          MahnungsdruckSimple md = new MahnungsdruckSimple();
          md.Id = VallaliaSQLValues.GetLong(reader, "druckid");
          md.KontoId = kontoId;
          md.Kontonummer = VallaliaSQLValues.GetString(reader, "kontonr");
          md.Kontobezeichnung = VallaliaSQLValues.GetString(reader, "kontobezeichnung");
          md.KontoSelektion = VallaliaSQLValues.GetString(reader, "kontoselektion");
          md.OposBelegId = VallaliaSQLValues.GetLong(reader, "oposbelegid");
          md.OposBelegNr = VallaliaSQLValues.GetString(reader, "oposbelegnr");
          md.Mahnzaehler = VallaliaSQLValues.GetInt(reader, "mzaehler");
          md.Mahndatum = VallaliaSQLValues.GetDateTime(reader, "mahndatum");
          md.PdfAusdruckId = VallaliaSQLValues.GetLong(reader, "pdfausdruckid");
          // Keyed by print id. Dictionary.Add throws if the same print id is read twice.
          mahnungsdrucks.Add(md.Id, md);
        }
      }
      return mahnungsdrucks;
    }

    /// <summary>
    /// Wraps the items with document id 0, meaning no PDF is attached, and skips duplicates by
    /// MahnungBeleg equality. A null sequence throws.
    /// </summary>
    public Dictionary<MahnungBeleg, Mahnungsdruck> SaveMahnungsdrucke(IEnumerable<MahnungBeleg> belege)
    {
      if (belege == null)
        throw new ArgumentNullException("belege");

      Dictionary<MahnungBeleg, long> belegeWithDokId = new Dictionary<MahnungBeleg, long>();
      foreach (MahnungBeleg mBeleg in belege)
      {
        if (!(belegeWithDokId.ContainsKey(mBeleg)))
          belegeWithDokId.Add(mBeleg, 0);
      }
      return SaveMahnungsdrucke(belegeWithDokId);
    }

    /// <summary>
    /// Writes one print record per item and raises the reminder counter of that item's payment-plan
    /// rows. Commit is called only after every item has been processed, so an exception leaves the
    /// using block without committing. Returns each item mapped to the print record that was
    /// inserted or updated.
    /// </summary>
    public Dictionary<MahnungBeleg, Mahnungsdruck> SaveMahnungsdrucke(Dictionary<MahnungBeleg, long> belegeWithDokId)
    {
      if (belegeWithDokId == null)
        throw new ArgumentNullException("belegeWithDokId");

      // Both sub-managers are fetched once and reused for every item in the loop.
      OposZahlungsplanManager ozhlgMgr = Pool.GetManager<OposZahlungsplanManager>();
      MahnungsdruckManager drMgr = Pool.GetManager<MahnungsdruckManager>();

      Dictionary<MahnungBeleg, Mahnungsdruck> createdDrucks = new Dictionary<MahnungBeleg, Mahnungsdruck>();
      using (VallaliaDbTransaction tx = Pool.StartTransaction())
      {
        foreach (MahnungBeleg mBeleg in belegeWithDokId.Keys)
        {
          int lastMahnzaehler = mBeleg.LetzteMahnstufe;
          // From level 3 upward, the next counter is based on the highest non-deleted print
          // counter stored for the item, not on LetzteMahnstufe. For example, a stored level of 3
          // with prints up to counter 5 leads to counter 6.
          if (lastMahnzaehler >= 3)
          {
            using (DbDataReader reader = Pool.Connection.ExecuteReader(string.Format("SELECT MAX(mzaehler) FROM mahnungsdruck WHERE geloescht = FALSE AND belegid = {0}", mBeleg.OposBelegId)))
            {
              if (reader.Read())
                lastMahnzaehler = VallaliaSQLValues.GetInt(reader, 0);
            }
          }

          Mahnungsdruck mahndruck = null;
          // Looks for a non-deleted print that already has the next counter. If one exists it is
          // reused, so saving the same run twice updates that record instead of inserting a second
          // one.
          using (DbDataReader reader2 = Pool.Connection.ExecuteReader(string.Format("SELECT {0} FROM {1} WHERE geloescht = FALSE AND belegid = {2} AND mzaehler = {3}", MahnungsdruckManager.StandardFieldList, MahnungsdruckManager.StandardFromList, mBeleg.OposBelegId, lastMahnzaehler + 1)))
          {
            if (reader2.Read())
            {
              mahndruck = new Mahnungsdruck();
              mahndruck.BeginInit();
              MahnungsdruckManager.LoadFromReader(reader2, mahndruck);
              mahndruck.EndInit();
            }
          }
          // If no record was found, a new one is created for the item with the next counter.
          if (mahndruck == null)
          {
            mahndruck = new Mahnungsdruck();
            mahndruck.BelegId = mBeleg.OposBelegId;
            mahndruck.MZaehler = lastMahnzaehler + 1;
          }
          // The reminder date is set to the current time on both new and reused records.
          mahndruck.Mahndatum = DateTime.Now;

          // A document id of 0 or less leaves any PDF id already on a reused record unchanged.
          if (belegeWithDokId[mBeleg] > 0)
            mahndruck.PdfAusdruckId = belegeWithDokId[mBeleg];

          // Id 0 marks a record that is not stored yet. Existing records are written only when
          // Changed is set.
          if (mahndruck.Id == 0)
            drMgr.InsertNew(mahndruck);
          else if (mahndruck.Changed)
            drMgr.UpdateExisting(mahndruck);


          //Mahnzähler im Zahlungsplan erhöhen
          string oposBelegTable = OposBelegManager.StandardFromList;
          string oposZahlungsplanTable = OposZahlungsplanManager.StandardFromList;
          List<OposZahlungsplan> ozhlgs = new List<OposZahlungsplan>();
          // Loads each non-deleted payment-plan row of this item, restricted to the account's
          // client. The GROUP BY over the plan field list returns each row once.
          string sql = "SELECT " + OposZahlungsplanManager.StandardFieldList + " FROM  " + oposZahlungsplanTable +
            string.Format(" INNER JOIN {0} ON {1}.geloescht = FALSE AND {2}.id = {3}.oposbelegid AND {4}.id = {5} AND {6}.mandantid = {7} ",
              oposBelegTable, oposBelegTable, oposBelegTable, oposZahlungsplanTable, oposBelegTable, mBeleg.OposBelegId, oposBelegTable, mBeleg.MahnungKonto.MandantId) +
            " WHERE " + oposZahlungsplanTable + ".geloescht = FALSE " +
            " GROUP BY " + OposZahlungsplanManager.StandardFieldList;
          using (DbDataReader reader = Pool.Connection.ExecuteReader(sql))
          {
            while (reader.Read())
            {
              OposZahlungsplan plan = new OposZahlungsplan();
              plan.BeginInit();
              OposZahlungsplanManager.LoadFromReader(reader, plan);
              plan.EndInit();
              ozhlgs.Add(plan);
            }
          }
          foreach (OposZahlungsplan plan in ozhlgs)
          {
            // The counter goes up by one and is capped at 3: 0 becomes 1, 1 becomes 2, and any
            // value of 2 or more becomes 3.
            if (plan.Mahnzaehler < 2)
              plan.Mahnzaehler += 1;
            else
              plan.Mahnzaehler = 3;
            if (plan.Changed)
              ozhlgMgr.UpdateExisting(plan);
          }
          // The keys come from belegeWithDokId, so each item is added only once.
          createdDrucks.Add(mBeleg, mahndruck);
        }

        // The using statement accepts a null transaction, so tx is checked before Commit.
        if (tx != null)
          tx.Commit();
      }
      return createdDrucks;
    }

    /// <summary>
    /// Reverses SaveMahnungsdrucke for the given print records. For each record it lowers the
    /// reminder counters of the item's payment-plan rows and then removes the record, all in one
    /// transaction. A client id of zero or less, or a null list, throws.
    /// </summary>
    public void ResetMahnungsdrucke(long mandantId, IEnumerable<MahnungsdruckSimple> drucke)
    {
      if (mandantId <= 0)
        throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
      if (drucke == null)
        throw new ArgumentNullException("drucke");

      using (VallaliaDbTransaction tx = Pool.StartTransaction())
      {
        OposZahlungsplanManager ozhlgMgr = Pool.GetManager<OposZahlungsplanManager>();
        MahnungsdruckManager drMgr = Pool.GetManager<MahnungsdruckManager>();
        string oposBelegTable = OposBelegManager.StandardFromList;
        string oposZahlungsplanTable = OposZahlungsplanManager.StandardFromList;
        string mahnungsdrTable = MahnungsdruckManager.StandardFromList;

        foreach (MahnungsdruckSimple druck in drucke)
        {
          //Mahnzähler im Zahlungsplan reduzieren
          List<OposZahlungsplan> ozhlgs = new List<OposZahlungsplan>();
          // Selects only plan rows whose counter is above 0 and whose item still has at least one
          // non-deleted print. Because the counter must be above 0, it is never lowered below 0.
          string sql = "SELECT " + OposZahlungsplanManager.StandardFieldList + " FROM  " + oposZahlungsplanTable +
            string.Format(" INNER JOIN {0} ON {1}.geloescht = FALSE AND {2}.id = {3}.oposbelegid AND {4}.id = {5} AND {6}.mandantid = {7} ",
              oposBelegTable, oposBelegTable, oposBelegTable, oposZahlungsplanTable, oposBelegTable, druck.OposBelegId, oposBelegTable, mandantId) +
            " INNER JOIN " + mahnungsdrTable + " ON " + mahnungsdrTable + ".geloescht = FALSE AND " + mahnungsdrTable + ".belegid = " + oposBelegTable + ".id " +
            " WHERE " + oposZahlungsplanTable + ".geloescht = FALSE " +
            " AND " + oposZahlungsplanTable + ".mahnzaehler > 0 " +
            " GROUP BY " + OposZahlungsplanManager.StandardFieldList;
          using (DbDataReader reader = Pool.Connection.ExecuteReader(sql))
          {
            while (reader.Read())
            {
              OposZahlungsplan plan = new OposZahlungsplan();
              plan.BeginInit();
              OposZahlungsplanManager.LoadFromReader(reader, plan);
              plan.EndInit();
              ozhlgs.Add(plan);
            }
          }
          foreach (OposZahlungsplan plan in ozhlgs)
          {
            // Lowers the counter by one with a floor of 0, e.g. 3 becomes 2 and 1 becomes 0.
            if (plan.Mahnzaehler > 1)
              plan.Mahnzaehler -= 1;
            else
              plan.Mahnzaehler = 0;
            if (plan.Changed)
              ozhlgMgr.UpdateExisting(plan);
          }

          //Mahndruck selbst löschen
          drMgr.RemoveExisting(druck.Id);
        }

        // Commit is reached only after every record has been processed. An exception before this
        // point leaves the transaction uncommitted.
        if (tx != null)
          tx.Commit();
      }
    }

    /// <summary>
    /// Same as the full overload with no von/bis range.
    /// </summary>
    public Dictionary<long, MahnungKonto> LoadMahnungenByKontenNrs(MahnParameter mahnParameter, DateTime stichtag, Dictionary<string, List<string>> ktoNrsWithBelege)
    {
      return LoadMahnungenByKontenNrs(mahnParameter, stichtag, ktoNrsWithBelege, null, null);
    }

    /// <summary>
    /// Turns account numbers, each with an optional list of document numbers, into account ids and
    /// passes them to LoadMahnungenByKontenIds. With no numbers given, every debtor account in the
    /// range is loaded. If some numbers are given but none match, the result is empty rather than
    /// every account.
    /// </summary>
    public Dictionary<long, MahnungKonto> LoadMahnungenByKontenNrs(MahnParameter mahnParameter, DateTime stichtag, Dictionary<string, List<string>> ktoNrsWithBelege, string kontoVon, string kontoBis)
    {
      if (mahnParameter == null)
        throw new ArgumentNullException("mahnParameter");

      // Both maps ignore case, and keys are stored lower-cased, so comparison with the lower-cased
      // document numbers from the query matches.
      Dictionary<string, object> allBelegNrs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
      Dictionary<string, Dictionary<string, object>> kontoNrs = new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);
      if (ktoNrsWithBelege != null)
      {
        foreach (string kontoNr in ktoNrsWithBelege.Keys)
        {
          if (!(kontoNrs.ContainsKey(kontoNr)))
          {
            kontoNrs.Add(kontoNr.ToLower(), new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
            foreach (string belegNr in ktoNrsWithBelege[kontoNr])
            {
              if (!(kontoNrs[kontoNr].ContainsKey(belegNr)))
                kontoNrs[kontoNr].Add(belegNr.ToLower(), null);
              if (!(allBelegNrs.ContainsKey(belegNr)))
                allBelegNrs.Add(belegNr.ToLower(), null);
            }
          }
        }
      }
      // No account numbers were given, so the load falls back to the range filter only.
      if (kontoNrs.Count == 0)
        return LoadMahnungenByKontenIds(mahnParameter, stichtag, null, kontoVon, kontoBis, null);

      Dictionary<long, List<string>> kontoIds = new Dictionary<long, List<string>>();

      // The number IN list is added only for 1 to 299 accounts. With more, the SQL is limited by
      // client, type and range only, and the kontoNrs lookup in the reader loop does the matching.
      string sqlWhereKonto = @"
                " + (kontoNrs.Count > 0 && kontoNrs.Count < 300 ? " AND lower(konto.nummer) IN( " + VallaliaDbUtils.JoinCollection(kontoNrs.Keys, Pool.Connection.ServerType) + " ) " : string.Empty) + @"  

                " + (!string.IsNullOrEmpty(kontoVon) ? " AND LPAD(lower(konto.nummer), 25, '0') >= " + VallaliaDbUtils.StringToSQL(kontoVon.PadLeft(25, '0').ToLower(), Pool.Connection.ServerType) + " " : string.Empty) + @"
                " + (!string.IsNullOrEmpty(kontoBis) ? " AND LPAD(lower(konto.nummer), 25, '0') <= " + VallaliaDbUtils.StringToSQL(kontoBis.PadLeft(25, '0').ToLower(), Pool.Connection.ServerType) + " " : string.Empty);

      // The document number list uses the same limit of 1 to 299. With more, all open items of the
      // matched accounts come back, and the per-account sets filter them.
      string sqlWhereBeleg = allBelegNrs.Count > 0 && allBelegNrs.Count < 300 ? " AND lower(oposbeleg.belegnummer) IN( " + VallaliaDbUtils.JoinCollection(allBelegNrs.Keys, Pool.Connection.ServerType) + " ) " : string.Empty;

      // other version: KontoTyp.Personenkonto; here personal accounts are typed Debitor or Kreditor, and reminders go to debtors
      string sql = string.Format(@"SELECT konto.id, konto.nummer, lower(oposbeleg.belegnummer) 
                 FROM oposbeleg 
                 INNER JOIN konto ON konto.geloescht = FALSE AND konto.mandantid = {0} AND konto.id = oposbeleg.kontoid AND konto.typ = {1} {2} 
                 WHERE oposbeleg.geloescht = FALSE AND oposbeleg.mandantid = {3} {4}
                 GROUP BY konto.id, konto.nummer, lower(oposbeleg.belegnummer) ", mahnParameter.MandantId, (int)KontenTypen.Debitor, sqlWhereKonto, mahnParameter.MandantId, sqlWhereBeleg);
      using (DbDataReader reader = Pool.Connection.ExecuteReader(sql))
      {
        while (reader.Read())
        {
          long ktoId = VallaliaSQLValues.GetLong(reader, 0);
          string ktoNr = VallaliaSQLValues.GetString(reader, 1);
          string belegNr = VallaliaSQLValues.GetString(reader, 2);

          Dictionary<string, object> singleKontoNrBelegnr;
          // Rows whose account number was not requested are skipped. The lookup ignores case.
          if (kontoNrs.TryGetValue(ktoNr, out singleKontoNrBelegnr))
          {
            //Wenn einzelne Belege ausgewählt wurden, dann nur diese übernehmen
            if (singleKontoNrBelegnr.Count > 0 && !(singleKontoNrBelegnr.ContainsKey(belegNr)))
              continue;

            List<string> singleBelegNrs;
            if (!(kontoIds.TryGetValue(ktoId, out singleBelegNrs)))
            {
              singleBelegNrs = new List<string>();
              kontoIds.Add(ktoId, singleBelegNrs);
            }
            // An account requested without document numbers keeps an empty list.
            // LoadMahnungenByKontenIds reads an empty list as all items of that account.
            if (singleKontoNrBelegnr.Count > 0)
            {
              //markierte Belege sammeln
              singleBelegNrs.Add(belegNr);
            }
          }
        }
      }

      // Numbers were given but none matched, so an empty map is returned.
      if (kontoIds.Count == 0)
        return new Dictionary<long, MahnungKonto>();

      return LoadMahnungenByKontenIds(mahnParameter, stichtag, kontoIds, kontoVon, kontoBis, null);
    }

    public Dictionary<long, MahnungKonto> LoadMahnungenByKontenIds(MahnParameter mahnParameter, DateTime stichtag, Dictionary<long, List<string>> ktoIdsWithBelege)
    {
      return LoadMahnungenByKontenIds(mahnParameter, stichtag, ktoIdsWithBelege, null, null, null);
    }

    /// <summary>
    /// Builds the reminder proposal for stichtag: one MahnungKonto per debtor account that has at
    /// least one eligible open item, each item with its new level, fee and interest. Optional
    /// filters are account ids with document numbers, a number range and a selection pattern.
    /// </summary>
    public Dictionary<long, MahnungKonto> LoadMahnungenByKontenIds(MahnParameter mahnParameter, DateTime stichtag, Dictionary<long, List<string>> ktoIdsWithBelege, string kontoVon, string kontoBis, string kontoSelektion)
    {
      if (mahnParameter == null)
        throw new ArgumentNullException("mahnParameter");

      // Document numbers are lower-cased and collected both per account and overall. The overall
      // set narrows the SQL, and the per-account sets are checked for each row.
      Dictionary<string, object> allBelegNrs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
      Dictionary<long, Dictionary<string, object>> kontoIds = new Dictionary<long, Dictionary<string, object>>();
      if (ktoIdsWithBelege != null)
      {
        foreach (long konto in ktoIdsWithBelege.Keys)
        {
          if (!(kontoIds.ContainsKey(konto)))
          {
            kontoIds.Add(konto, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
            foreach (string belegNr in ktoIdsWithBelege[konto].Select((x) => x.ToLowerInvariant()))
            {
              if (!(kontoIds[konto].ContainsKey(belegNr)))
                kontoIds[konto].Add(belegNr, null);
              if (!(allBelegNrs.ContainsKey(belegNr)))
                allBelegNrs.Add(belegNr, null);
            }
          }
        }
      }

      string oposBelegTable = OposBelegManager.StandardFromList;
      // stichtag serves two purposes: account data is taken as valid on that date, and only plan
      // rows whose effective due date is on or before it are counted.
      string datumVonSQL = VallaliaDbUtils.DateToSQL(stichtag, Pool.Connection.ServerType);
      // The account id IN list is used only for 1 to 499 ids and the document list only for 1 to
      // 299. Beyond these limits the query returns more rows, and the checks in the reader loop
      // filter them.
      string sqlWhereKonto = kontoIds.Count > 0 && kontoIds.Count < 500 ? " AND " + oposBelegTable + ".kontoid IN( " + VallaliaDbUtils.JoinCollection(kontoIds.Keys) + " ) " : string.Empty;
      string sqlWhereBeleg = allBelegNrs.Count > 0 && allBelegNrs.Count < 300 ? " AND lower(" + oposBelegTable + ".belegnummer) IN( " + VallaliaDbUtils.JoinCollection(allBelegNrs.Keys, Pool.Connection.ServerType) + " ) " : string.Empty;
      // The due date is the latest of payment-plan date, due date and invoice date. Only plan rows
      // due on or before stichtag count, and accounts with mahnsperre and items with ismahnsperre
      // are excluded.
      // other version: KontoTyp.Personenkonto; here personal accounts are typed Debitor or Kreditor, and reminders go to debtors
      string sql = string.Format(@"
SELECT pk.id AS kontoid, pk.nummer AS kontonr, pk.bezeichnungfibu AS kontobezeichnung, pk.mhngohnezinsen, pk.mhngohnegebuehr, pk.kontoselektion, pk.personid, pk.kundennummer,
    MAX(ozhlg.mahnzaehler) AS maxMahnzaehler, MAX({0}) AS maxfaelligkeitsdatum,
    MIN(CASE WHEN ozhlg.rechnungsdatum > '01/01/0001' THEN ozhlg.rechnungsdatum ELSE {1} END) AS minbelegdatum,
    {2} AS oposrechnung, {3} AS oposzahlung,
    {4}.id AS oposbelegid, {5}.belegnummer AS oposbelegnr, oposbeleg.selektion AS belegselektion
FROM {6}
INNER JOIN {7} AS ozhlg ON ozhlg.geloescht = FALSE AND ozhlg.oposbelegid = {8}.id
INNER JOIN {9} AS obuch ON obuch.geloescht = FALSE AND obuch.oposzahlungsplanid = ozhlg.id
INNER JOIN (
    SELECT DISTINCT ON(1) konto.id, konto.nummer, kontodaten.bezeichnungfibu, personenkontodaten.mahnsperre, personenkontodaten.mhngohnezinsen, personenkontodaten.mhngohnegebuehr, kontodaten.selektion AS kontoselektion, personenkontodaten.personid, personenkonto.kundennummer FROM konto
    INNER JOIN personenkonto ON personenkonto.id = konto.id
    INNER JOIN kontodaten ON kontodaten.geloescht = FALSE AND kontodaten.kontoid = konto.id AND kontodaten.gueltigab <= {10}
    INNER JOIN personenkontodaten ON personenkontodaten.geloescht = FALSE AND personenkontodaten.id = kontodaten.id
    WHERE konto.geloescht = FALSE AND konto.mandantid = {11} AND konto.typ = {12}
        {13}

        {14}
        {15}

    ORDER BY konto.id, kontodaten.gueltigab DESC
) AS pk ON pk.id = {16}.kontoid AND pk.mahnsperre = FALSE

 {17}

WHERE {18}.geloescht = FALSE AND {19}.ismahnsperre = FALSE AND {20}.mandantid = {21} {22} {23}
    AND ({24}) <= {25}
GROUP BY pk.id, pk.nummer, pk.bezeichnungfibu, pk.mhngohnezinsen, pk.mhngohnegebuehr, pk.kontoselektion, pk.personid, pk.kundennummer, {26}.id, {27}.belegnummer, oposbeleg.selektion
HAVING ({28}-{29}) != 0"
        , "CASE WHEN ozhlg.zahlplandatum > ozhlg.rechnungsdatum THEN ozhlg.zahlplandatum ELSE CASE WHEN ozhlg.faelligkeitsdatum > ozhlg.rechnungsdatum THEN ozhlg.faelligkeitsdatum ELSE ozhlg.rechnungsdatum END END"
        , VallaliaDbUtils.DateToSQL(DateTime.MaxValue.Date, Pool.Connection.ServerType)
        , "SUM(obuch.rechnungsbetrag)"
        , "(SUM(obuch.zahlungsbetrag) + SUM(obuch.skontobetrag))"
        , oposBelegTable, oposBelegTable, oposBelegTable, OposZahlungsplanManager.StandardFromList, oposBelegTable, OposBuchungManager.StandardFromList, datumVonSQL
        , mahnParameter.MandantId, (int)KontenTypen.Debitor
        , kontoIds.Count > 0 && kontoIds.Count < 500 ? " AND konto.id IN( " + VallaliaDbUtils.JoinCollection(kontoIds.Keys) + " ) " : string.Empty
        , (!string.IsNullOrEmpty(kontoVon) ? " AND LPAD(lower(konto.nummer), 25, '0') >= " + VallaliaDbUtils.StringToSQL(kontoVon.PadLeft(25, '0').ToLower(), Pool.Connection.ServerType) + " " : string.Empty)
        , (!string.IsNullOrEmpty(kontoBis) ? " AND LPAD(lower(konto.nummer), 25, '0') <= " + VallaliaDbUtils.StringToSQL(kontoBis.PadLeft(25, '0').ToLower(), Pool.Connection.ServerType) + " " : string.Empty)
        , oposBelegTable
        , (!string.IsNullOrEmpty(kontoSelektion) ? " AND pk.kontoselektion ~* " + VallaliaDbUtils.StringToSQL(VallaliaDbUtils.EscapeStringForPsqlLike(ReweRegex.GetSearchRegexPattern(kontoSelektion)), Pool.Connection.ServerType) + " " : string.Empty)
        , oposBelegTable, oposBelegTable, oposBelegTable, mahnParameter.MandantId, sqlWhereKonto, sqlWhereBeleg
        , "CASE WHEN ozhlg.zahlplandatum > ozhlg.rechnungsdatum THEN ozhlg.zahlplandatum ELSE CASE WHEN ozhlg.faelligkeitsdatum > ozhlg.rechnungsdatum THEN ozhlg.faelligkeitsdatum ELSE ozhlg.rechnungsdatum END END", datumVonSQL, oposBelegTable, oposBelegTable
        , "SUM(obuch.rechnungsbetrag)"
        , "(SUM(obuch.zahlungsbetrag) + SUM(obuch.skontobetrag))");

      // Last reminder dates per item are loaded for the same account ids and read below by item
      // id.
      Dictionary<long, DateTime> belegIdsWithLetztesMahndatum = this.Pool.GetManager<MahnungsdruckManager>().LoadLetzteMahnDatumForOposBeleg(mahnParameter.MandantId, kontoIds.Keys);

      Dictionary<long, MahnungKonto> mahnungenMap = new Dictionary<long, MahnungKonto>();
      using (DbDataReader reader = Pool.Connection.ExecuteReader(sql))
      {
        while (reader.Read())
        {
          long kontoId = VallaliaSQLValues.GetLong(reader, "kontoid");
          string kontonummer = VallaliaSQLValues.GetString(reader, "kontonr");
          string kontobezeichnung = VallaliaSQLValues.GetString(reader, "kontobezeichnung");
          string kontoselektion = VallaliaSQLValues.GetString(reader, "kontoselektion");
          long personId = VallaliaSQLValues.GetLong(reader, "personid");
          string kundennr = VallaliaSQLValues.GetString(reader, "kundennummer");

          bool mahnOhneZinsen = VallaliaSQLValues.GetBoolean(reader, "mhngohnezinsen");
          bool mahnOhneGebuehr = VallaliaSQLValues.GetBoolean(reader, "mhngohnegebuehr");

          // The highest reminder counter over the item's plan rows becomes the item's last level.
          int maxMahnzaehler = VallaliaSQLValues.GetShort(reader, "maxMahnzaehler");
          DateTime faelligesZielDatum = VallaliaSQLValues.GetDateTime(reader, "maxfaelligkeitsdatum");
          // Dates not after 01/01/0001 are mapped to the maximum date in the query, so MIN skips
          // them. A year-9999 result therefore means no usable invoice date.
          DateTime faelligeBelegDatum = VallaliaSQLValues.GetDateTime(reader, "minbelegdatum");
          decimal oposRechnung = VallaliaSQLValues.GetDecimal(reader, "oposrechnung");
          decimal oposZahlung = VallaliaSQLValues.GetDecimal(reader, "oposzahlung");
          long oposBelegId = VallaliaSQLValues.GetLong(reader, "oposbelegid");
          string oposBelegNr = VallaliaSQLValues.GetString(reader, "oposbelegnr");
          string oposBelegSelektion = VallaliaSQLValues.GetString(reader, "belegselektion");

          Dictionary<string, object> beleg_sonderselektion = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
          // With no account filter every row passes, and the empty dictionary means no document
          // restriction. Otherwise only requested accounts pass, and their document set applies.
          if (kontoIds.Count <= 0 || kontoIds.TryGetValue(kontoId, out beleg_sonderselektion))
          {
            //Sonderselektion angegeben?
            if ((beleg_sonderselektion.Count <= 0 || beleg_sonderselektion.ContainsKey(oposBelegNr)) &&
                //nur wenn noch Offener Rest vorhanden ist
                !((oposRechnung - oposZahlung) == 0))
            {
              MahnungKonto mKonto;
              if (!(mahnungenMap.TryGetValue(kontoId, out mKonto)))
              {
                mKonto = new MahnungKonto(mahnParameter.MandantId, kontoId, personId, kontonummer, kontobezeichnung, kontoselektion, mahnOhneZinsen, mahnOhneGebuehr, kundennr);
                mahnungenMap.Add(mKonto.KontoId, mKonto);
              }
              DateTime letzteMahnDatum;
              // An item with no recorded reminder gets DateTime.MinValue as its last reminder
              // date.
              if (!(belegIdsWithLetztesMahndatum.TryGetValue(oposBelegId, out letzteMahnDatum)))
                letzteMahnDatum = DateTime.MinValue;
              // A document number may appear only once per account. A second row with the same
              // number throws instead of overwriting the first.
              if (mKonto.Belege.ContainsKey(oposBelegNr))
                throw new InvalidOperationException("Für das Konto " + kontonummer + " ist der OPOS-Beleg '" + oposBelegNr + "' bereits erfasst. (LoadMahnungenByKontenIds)");
              // A year-9999 invoice date is stored as DateTime.MinValue, as explained at the
              // minbelegdatum read above.
              mKonto.Belege.Add(oposBelegNr, new MahnungBeleg(mKonto, oposBelegId, oposBelegNr, (faelligeBelegDatum.Year >= 9999 ? DateTime.MinValue : faelligeBelegDatum), faelligesZielDatum, letzteMahnDatum, maxMahnzaehler, oposRechnung, oposZahlung, oposBelegSelektion));
            }
          }
        }
      }

      // Loops over copies of the values so that items and accounts can be removed during the loop.
      foreach (MahnungKonto mKonto in new List<MahnungKonto>(mahnungenMap.Values))
      {
        foreach (MahnungBeleg mBeleg in new List<MahnungBeleg>(mKonto.Belege.Values))
        {
          // Items that do not reach a new reminder level on stichtag are dropped from the account.
          if (!(CheckSetNeueMahnstufe(mahnParameter, stichtag, mBeleg)))
          {
            mKonto.Belege.Remove(mBeleg.Belegnummer);
            continue;
          }

          bool mitGebuehr; decimal gebuehr; bool mitZinsen; decimal zinsen;
          GebuehrenUndZinsen(mahnParameter, mBeleg, out mitGebuehr, out gebuehr, out mitZinsen, out zinsen);
          // A fee is set only when the account does not opt out of fees and the parameters call
          // for one.
          if (!mKonto.MhngOhneGebuehr && mitGebuehr)
            mBeleg.Mahngebuehr = gebuehr;
          // Interest is Rest / 100 * rate / 360 * days from FaelligBelegDatum to now, not to
          // stichtag. For example, a rest of 1000, a rate of 5 and 72 days give 1000/100*5/360*72
          // = 10. It applies only when the account does not opt out and the rate is positive.
          if (!mKonto.MhngOhneZinsen && mitZinsen && zinsen > 0)
            mBeleg.Zinsen = mBeleg.Rest / 100 * zinsen / 360 * (DateTime.Now - mBeleg.FaelligBelegDatum).Days;
        }

        // An account left with no items is removed from the result.
        if (mKonto.Belege.Count == 0)
        {
          mahnungenMap.Remove(mKonto.KontoId);
          continue;
        }

        decimal summeRest = mKonto.GetSummeRest(null);
        // Removes accounts whose total rest is 0 or less, or below the minimum amount when one is
        // set. For example, with a minimum of 50 a rest of 40 is removed. A minimum of 0 turns the
        // check off.
        if (summeRest <= 0 || (mahnParameter.MahnungMindestbetrag != 0 && summeRest < mahnParameter.MahnungMindestbetrag))
          mahnungenMap.Remove(mKonto.KontoId);
      }
      return mahnungenMap;
    }

    /// <summary>
    /// Decides whether the item reaches a new level on stichtag and, if it does, stores that level
    /// in Mahnstufe. Mahnstufe first takes the last level, and the candidate is the last level plus
    /// one. Any candidate above 4 becomes 99, so both a last level of 4 and one of 99 lead to 99.
    /// </summary>
    private static bool CheckSetNeueMahnstufe(MahnParameter mahnParameter, DateTime stichtag, MahnungBeleg mahnung)
    {
      int akt_mahnstufe = mahnung.LetzteMahnstufe;
      mahnung.Mahnstufe = akt_mahnstufe;
      akt_mahnstufe++;
      if (akt_mahnstufe > 4)
        akt_mahnstufe = 99;

      Dictionary<int, KeyValuePair<bool, int>> mStufenMap = new Dictionary<int, KeyValuePair<bool, int>>
      {
        {1, new KeyValuePair<bool, int>(mahnParameter.Mahnstufe1, mahnParameter.Mahnintervall1)}
        ,{2, new KeyValuePair<bool, int>(mahnParameter.Mahnstufe2, mahnParameter.Mahnintervall2)}
        ,{3, new KeyValuePair<bool, int>(mahnParameter.Mahnstufe3, mahnParameter.Mahnintervall3)}
        ,{4, new KeyValuePair<bool, int>(mahnParameter.Mahnstufe4, mahnParameter.Mahnintervall4)}
      };

      switch (akt_mahnstufe)
      {
        case 0:
          // MahnstufeAlle enables every level no matter what the level's own flag says.
          if (mahnParameter.Mahnstufe1 || mahnParameter.MahnstufeAlle)
            if (mahnung.FaelligBelegDatum.AddDays(mahnParameter.Mahnintervall1) <= stichtag)
            { mahnung.Mahnstufe++; return true; }
          break;
        case 1:
        case 2:
        case 3:
        case 4:
          // For level 1 the interval is counted from the due date, and for levels 2 to 4 from the
          // last reminder date. The strict comparison needs one extra day: with a last reminder on
          // 1 March and an interval of 14, the step happens on 16 March but not on 15 March.
          DateTime letztesMahnDatum = (akt_mahnstufe == 1 ? mahnung.FaelligBelegDatum : mahnung.LetzteMahnDatum);
          if (mStufenMap[akt_mahnstufe].Key || mahnParameter.MahnstufeAlle)
            if (letztesMahnDatum.AddDays(mStufenMap[akt_mahnstufe].Value) < stichtag)
            { mahnung.Mahnstufe++; return true; }
          break;
        case 99:
          // Level 99 has no waiting interval. Its flag or MahnstufeAlle alone decides.
          if (mahnParameter.Mahnstufe99 || mahnParameter.MahnstufeAlle)
          { mahnung.Mahnstufe = 99; return true; }
          break;
        case -1:
          // Here the level stays unchanged, and the item is kept if its document date is on or
          // before stichtag. Any candidate value not listed in the switch returns false.
          if (mahnung.Belegdatum <= stichtag)
            return true;
          break;
      }
      return false;
    }

    /// <summary>
    /// Sets fee and interest rate for the item's current level. When a global setting (…Alle) is
    /// on, it applies to every level. Per-level values are read only when the matching global
    /// switch is off, and only for levels 1 to 4 and 99. For example, with the global fee off and
    /// level 2 set to a fee of 5.00, the fee is 5.00; level 0 then gets no fee.
    /// </summary>
    private static void GebuehrenUndZinsen(MahnParameter mahnParameter, MahnungBeleg mahnung, out bool mitGebuehr, out decimal gebuehr, out bool mitZinsen, out decimal zinsen)
    {
      mitGebuehr = false;
      gebuehr = 0;
      mitZinsen = false;
      zinsen = 0;

      if (mahnParameter.MitMahngebuehrAlle)
      {
        mitGebuehr = true;
        gebuehr = mahnParameter.MahngebuehrBetragAlle;
      }
      if (mahnParameter.ZinsenAlle)
      {
        mitZinsen = true;
        zinsen = mahnParameter.ZinssatzAlle;
      }

      Dictionary<int, KeyValuePair<bool, decimal>> mGebuehrMap = new Dictionary<int, KeyValuePair<bool, decimal>>
      {
        {1, new KeyValuePair<bool,decimal>(mahnParameter.MitMahngebuehr1, mahnParameter.MahngebuehrBetrag1)}
        ,{2, new KeyValuePair<bool,decimal>(mahnParameter.MitMahngebuehr2, mahnParameter.MahngebuehrBetrag2)}
        ,{3, new KeyValuePair<bool,decimal>(mahnParameter.MitMahngebuehr3, mahnParameter.MahngebuehrBetrag3)}
        ,{4, new KeyValuePair<bool,decimal>(mahnParameter.MitMahngebuehr4, mahnParameter.MahngebuehrBetrag4)}
        ,{99, new KeyValuePair<bool,decimal>(mahnParameter.MitMahngebuehr99, mahnParameter.MahngebuehrBetrag99)}
      }, mZinssatzMap = new Dictionary<int, KeyValuePair<bool, decimal>>
      {
         {1, new KeyValuePair<bool,decimal>(mahnParameter.Zinsen1, mahnParameter.Zinssatz1)}
        ,{2, new KeyValuePair<bool,decimal>(mahnParameter.Zinsen2, mahnParameter.Zinssatz2)}
        ,{3, new KeyValuePair<bool,decimal>(mahnParameter.Zinsen3, mahnParameter.Zinssatz3)}
        ,{4, new KeyValuePair<bool,decimal>(mahnParameter.Zinsen4, mahnParameter.Zinssatz4)}
        ,{99, new KeyValuePair<bool,decimal>(mahnParameter.Zinsen99, mahnParameter.Zinssatz99)}
      };

      // This check also keeps the map lookups to levels that exist as keys, so other levels cause
      // no KeyNotFoundException.
      if (mahnung.Mahnstufe == 1 || mahnung.Mahnstufe == 2 || mahnung.Mahnstufe == 3 || mahnung.Mahnstufe == 4 || mahnung.Mahnstufe == 99)
      {
        if (!mahnParameter.MitMahngebuehrAlle)
        {
          if (mGebuehrMap[mahnung.Mahnstufe].Key)
          { mitGebuehr = true; gebuehr = mGebuehrMap[mahnung.Mahnstufe].Value; }
        }
        if (!mahnParameter.ZinsenAlle)
        {
          if (mZinssatzMap[mahnung.Mahnstufe].Key)
          { mitZinsen = true; zinsen = mZinssatzMap[mahnung.Mahnstufe].Value; }
        }
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposes the pool only if this instance owns it, then clears the reference in either case.
    /// Because ownManagerPool is reset, a second Dispose call does nothing more.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (ownManagerPool && this.managerPool != null)
        {
          this.managerPool.Dispose();
          ownManagerPool = false;
        }
        this.managerPool = null;
      }
    }
  }
}
