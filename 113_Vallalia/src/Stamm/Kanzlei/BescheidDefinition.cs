using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Vallalia.Data;

namespace Vallalia.Stamm.Kanzlei
{
  /// <summary>
  /// Klasse zur Definition eines Bescheidtyps.
  /// </summary>
  [Serializable]
  [DebuggerDisplay("{Id} {Bezeichnung,nq}")]
  public class BescheidDefinition
  {
    private readonly int id;
    private readonly string bezeichnung;
    private readonly string kurzbezeichnung;
    private readonly bool hasNachzahlungErstattung;
    private readonly bool hasVorauszahlung;
    private readonly bool hasNVZ;
    private readonly bool hasSteuer;
    private readonly bool hasKirchensteuer;
    private readonly bool hasSoli;
    private readonly bool hasSparzulage;
    private readonly bool hasZinsen;
    private readonly bool hasEigenheimzulage;
    private readonly bool hasInvestitionszulage;
    private readonly bool hasVerspaetungszuschlag;
    private readonly VorauszahlungIntervalle[] vorauszahlungsIntervall;
    private readonly bool hasFlurnummer;
    private readonly bool hasGemeinde;
    private readonly Steuerfaelle steuerfall;
    private readonly WJSettings wjMethod;
    private readonly int[] vzNochIn;
    private readonly VallaliaDbTypEnum berechnungDbTyp;
    private readonly List<BescheidRow> rows;
    private readonly SortedDictionary<int, BescheidRow> rowDict;
    private readonly int faSheet;
    private readonly int faRow;
    private readonly int faCol;
    private readonly int stNrSheet;
    private readonly int stNrRow;
    private readonly int stNrCol;
    private readonly (int, int)[] steuerMapping;
    private readonly HashSet<EinspruchVerwaltungsakt> einspruchsarten;

    [NonSerialized]
    private ReadOnlyCollection<BescheidRow> roRows;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="row"></param>
    internal BescheidDefinition(string[] row)
      : this()
    {
      // Column layout of the CSV row: 0 id, 1 name, 2-12 flags, 14 Gemeinde, 15 database type,
      // 16-21 coordinates, 24 tax mapping, 25 intervals, 26 override ids, 28 short name, 29
      // Flurnummer, 30 WJ setting, 31 Steuerfall, 32 optional objection types. Columns 13, 22, 23
      // and 27 are not read here.
      this.id = Convert.ToInt32(row[0]);
      this.bezeichnung = row[1];
      // A flag is true for any non-empty cell, so "0" also counts as true.
      this.hasNachzahlungErstattung = BescheidDefinition.ConvertBool(row[2]);
      this.hasVorauszahlung = BescheidDefinition.ConvertBool(row[3]);
      this.hasNVZ = BescheidDefinition.ConvertBool(row[4]);
      this.hasSteuer = BescheidDefinition.ConvertBool(row[5]);
      this.hasKirchensteuer = BescheidDefinition.ConvertBool(row[6]);
      this.hasSoli = BescheidDefinition.ConvertBool(row[7]);
      this.hasSparzulage = BescheidDefinition.ConvertBool(row[8]);
      this.hasZinsen = BescheidDefinition.ConvertBool(row[9]);
      this.hasEigenheimzulage = BescheidDefinition.ConvertBool(row[10]);
      this.hasInvestitionszulage = BescheidDefinition.ConvertBool(row[11]);
      this.hasVerspaetungszuschlag = BescheidDefinition.ConvertBool(row[12]);
      this.hasGemeinde = BescheidDefinition.ConvertBool(row[14]);

      // An empty cell leaves the database type at its default; an unknown name aborts loading of
      // the whole definition file.
      if (!string.IsNullOrEmpty(row[15]) && !Enum.TryParse<VallaliaDbTypEnum>(row[15], true, out this.berechnungDbTyp))
      {
        throw new ArgumentException("Datenbanktyp " + row[15] + " ist unbekannt.");
      }

      // Coordinates are only read for calculation documents; otherwise they stay 0 and
      // HasFaStCoords is false.
      if (this.berechnungDbTyp != VallaliaDbTypEnum.None)
      {
        try
        {
          if (!string.IsNullOrEmpty(row[16]))
          {
            this.faSheet = int.Parse(row[16]);
          }

          if (!string.IsNullOrEmpty(row[17]))
          {
            this.faRow = int.Parse(row[17]);
          }

          if (!string.IsNullOrEmpty(row[18]))
          {
            this.faCol = int.Parse(row[18]);
          }

          if (!string.IsNullOrEmpty(row[19]))
          {
            this.stNrSheet = int.Parse(row[19]);
          }

          if (!string.IsNullOrEmpty(row[20]))
          {
            this.stNrRow = int.Parse(row[20]);
          }

          if (!string.IsNullOrEmpty(row[21]))
          {
            this.stNrCol = int.Parse(row[21]);
          }
        }
        catch (FormatException)
        {
          throw new ArgumentException("Angaben für die Finazamt- bzw. Steuernummer in der Bescheiddefinition falsch.");
        }
        catch (OverflowException)
        {
          throw new ArgumentException("Angaben für die Finazamt- bzw. Steuernummer in der Bescheiddefinition falsch.");
        }
      }

      // Eight empty entries mean no mapping at all; steuerMapping then stays null and
      // GetSteuerMapping returns 0.
      if (!string.IsNullOrEmpty(row[24]) && (row[24] != ",,,,,,,"))
      {
        var parts = row[24].Split(',');
        if (parts.Length != 8)
        {
          throw new ArgumentException($"Mapping der Steuer im Bescheid {this.id} {this.bezeichnung} ist falsch:\r\n{ row[24]}");
        }

        // Slot index corresponds to BescheidNzErstArt value minus one; e.g. the third entry maps
        // the value 3.
        this.steuerMapping = new (int, int)[8];
        for (int index = 0; index < 8; index++)
        {
          // An empty entry leaves that slot at (0, 0), meaning no row for either direction.
          if (!string.IsNullOrEmpty(parts[index]))
          {
            // A mapping is only allowed for an amount the definition actually carries.
            switch ((BescheidNzErstArt)(index + 1))
            {
              case BescheidNzErstArt.Steuer: if (!this.hasSteuer) throw new ArgumentException($"Steuer-Mapping ohne Steuer-Angabe im Bescheid {this.id} {this.bezeichnung} unzulässig."); break;
              case BescheidNzErstArt.Kirchensteuer: if (!this.hasKirchensteuer) throw new ArgumentException($"Kirchensteuer-Mapping ohne Kirchensteuer-Angabe im Bescheid {this.id} {this.bezeichnung} unzulässig."); break;
              case BescheidNzErstArt.Soli: if (!this.hasSoli) throw new ArgumentException($"Soli-Mapping ohne Soli-Angabe im Bescheid {this.id} {this.bezeichnung} unzulässig."); break;
              case BescheidNzErstArt.Sparzulage: if (!this.hasSparzulage) throw new ArgumentException($"Sparzulage-Mapping ohne Sparzulage-Angabe im Bescheid {this.id} {this.bezeichnung} unzulässig."); break;
              case BescheidNzErstArt.Zinsen: if (!this.hasZinsen) throw new ArgumentException($"Zinsen-Mapping ohne Zinsen-Angabe im Bescheid {this.id} {this.bezeichnung} unzulässig."); break;
              case BescheidNzErstArt.Eigenheimzulage: if (!this.hasEigenheimzulage) throw new ArgumentException($"Eigenheimzulage-Mapping ohne Eigenheimzulage-Angabe im Bescheid {this.id} {this.bezeichnung} unzulässig."); break;
              case BescheidNzErstArt.Investitionszulage: if (!this.hasInvestitionszulage) throw new ArgumentException($"Investitionszulage-Mapping ohne Investitionszulage-Angabe im Bescheid {this.id} {this.bezeichnung} unzulässig."); break;
              case BescheidNzErstArt.VerspZuschlag: if (!this.hasVerspaetungszuschlag) throw new ArgumentException($"Verspätungszuschlag-Mapping ohne Verspätungszuschlag-Angabe im Bescheid {this.id} {this.bezeichnung} unzulässig."); break;
              default: throw new InvalidOperationException($"Unbekannte Nachzahlung/Erstattung Art {index + 1}.");
            }

            // An entry is one or two row ids separated by '/'; the sign selects the direction:
            // negative is stored as Item1, positive as Item2.
            var part2 = parts[index].Split('/');
            int pos = 0;
            int neg = 0;

            switch (part2.Length)
            {
              case 1:
                if (!int.TryParse(part2[0], out int idx))
                {
                  throw new ArgumentException($"Mapping der Steuer im Bescheid {this.id} {this.bezeichnung} ist falsch:\r\n{ row[24]}");
                }

                // Zero is rejected because 0 means "no row" to GetSteuerMapping callers.
                if (idx < 0)
                {
                  neg = -idx;
                }
                else if (idx > 0)
                {
                  pos = idx;
                }
                else
                {
                  throw new ArgumentException($"Mapping der Steuer im Bescheid {this.id} {this.bezeichnung} ist falsch:\r\n{ row[24]}");
                }
                break;

              case 2:
                if (!int.TryParse(part2[0], out idx))
                {
                  throw new ArgumentException($"Mapping der Steuer im Bescheid {this.id} {this.bezeichnung} ist falsch:\r\n{ row[24]}");
                }

                if (idx < 0)
                {
                  neg = -idx;
                }
                else if (idx > 0)
                {
                  pos = idx;
                }
                else
                {
                  throw new ArgumentException($"Mapping der Steuer im Bescheid {this.id} {this.bezeichnung} ist falsch:\r\n{ row[24]}");
                }

                if (!int.TryParse(part2[1], out idx))
                {
                  throw new ArgumentException($"Mapping der Steuer im Bescheid {this.id} {this.bezeichnung} ist falsch:\r\n{ row[24]}");
                }

                // The second id must have the opposite sign of the first; e.g. "-5/7" gives (5,
                // 7), while "-5/-7" or "5/7" is rejected.
                if (idx < 0)
                {
                  if (neg == 0)
                  {
                    neg = -idx;
                  }
                  else
                  {
                    throw new ArgumentException($"Mapping der Steuer im Bescheid {this.id} {this.bezeichnung} ist falsch:\r\n{ row[24]}");
                  }
                }
                else if (idx > 0)
                {
                  if (pos == 0)
                  {
                    pos = idx;
                  }
                  else
                  {
                    throw new ArgumentException($"Mapping der Steuer im Bescheid {this.id} {this.bezeichnung} ist falsch:\r\n{ row[24]}");
                  }
                }
                else
                {
                  throw new ArgumentException($"Mapping der Steuer im Bescheid {this.id} {this.bezeichnung} ist falsch:\r\n{ row[24]}");
                }
                break;

              default:
                throw new ArgumentException($"Mapping der Steuer im Bescheid {this.id} {this.bezeichnung} ist falsch:\r\n{ row[24]}");
            }

            if ((neg > 0) || (pos > 0))
            {
              // The same row id for both directions is rejected, e.g. "-5/5".
              if (neg == pos) throw new ArgumentException($"Mapping der Steuer im Bescheid {this.id} {this.bezeichnung} ist falsch:\r\n{ row[24]}");
              this.steuerMapping[index] = (neg, pos);
            }
            else
            {
              throw new ArgumentException($"Mapping der Steuer im Bescheid {this.id} {this.bezeichnung} ist falsch:\r\n{ row[24]}");
            }
          }
        }
      }

      // Quarterly is always element 0; the listed intervals follow after it. E.g. "2,3" yields
      // three entries: quarterly, 2, 3.
      if (string.IsNullOrEmpty(row[25]))
      {
        this.vorauszahlungsIntervall = new VorauszahlungIntervalle[1];
        this.vorauszahlungsIntervall[0] = VorauszahlungIntervalle.Vierteljaehrlich;
      }
      else
      {
        string[] values = row[25].Split(',');
        this.vorauszahlungsIntervall = new VorauszahlungIntervalle[values.Length + 1];
        this.vorauszahlungsIntervall[0] = VorauszahlungIntervalle.Vierteljaehrlich;
        for (int i = 0; i < values.Length; i++)
        {
          // Values are cast without checking that they are defined enum members; a non-numeric
          // value throws FormatException.
          this.vorauszahlungsIntervall[i + 1] = (VorauszahlungIntervalle)Convert.ToInt32(values[i]);
        }
      }

      // Left null when empty; VorauszahlungOverrideIn handles that as an empty sequence.
      if (!string.IsNullOrEmpty(row[26]))
      {
        string[] values = row[26].Split(',');
        this.vzNochIn = new int[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
          this.vzNochIn[i] = int.Parse(values[i]);
        }
      }

      this.kurzbezeichnung = row[28];
      this.hasFlurnummer = BescheidDefinition.ConvertBool(row[29]);
      int val;
      if (!string.IsNullOrEmpty(row[30]))
      {
        if (int.TryParse(row[30], out val) && Enum.IsDefined(typeof(WJSettings), val))
        {
          this.wjMethod = (WJSettings)val;
        }
        else
        {
          throw new ArgumentException($"Wirtschaftsjahr-Einstellung {row[30]} unbekannt. Definition der Bescheide ist ungültig.");
        }
      }

      if (!string.IsNullOrEmpty(row[31]))
      {
        if (int.TryParse(row[31], out val) && Enum.IsDefined(typeof(Steuerfaelle), val))
        {
          this.steuerfall = (Steuerfaelle)val;
        }
        else
        {
          throw new ArgumentException($"Steuerfall {row[31]} unbekannt. Definition der Bescheide ist ungültig.");
        }
      }

      // Column 32 is optional so rows with only 32 columns remain valid.
      if ((row.Length >= 33) && !string.IsNullOrWhiteSpace(row[32]))
      {
        var parts = row[32].Split(',');
        foreach (string t in parts)
        {
          // Parsing is case-sensitive; numeric strings are accepted by Enum.TryParse too.
          if (Enum.TryParse<EinspruchVerwaltungsakt>(t, out var ev))
          {
            // A duplicate entry is an error rather than being ignored.
            if (!einspruchsarten.Add(ev))
            {
              throw new ArgumentException($"{ev} wurde im Bescheidtyp {this.bezeichnung} mehrfach angegeben.");
            }
          }
          else
          {
            throw new ArgumentException($"{t} ist kein gültiger Wert für {typeof(EinspruchVerwaltungsakt).Name}. Definition der Bescheide ist ungültig.");
          }
        }
      }
    }

    /// <summary>
    /// Used only for the placeholder from GetUnknown: all flags false, no rows and no mapping.
    /// </summary>
    private BescheidDefinition(int id, string bezeichnung, string kurzbezeichnung)
      : this()
    {
      this.id = id;
      this.bezeichnung = bezeichnung;
      this.kurzbezeichnung = kurzbezeichnung;
    }

    /// <summary>
    /// Every constructor chains here so the collections are never null, even for the placeholder.
    /// </summary>
    private BescheidDefinition()
    {
      this.rows = new List<BescheidRow>();
      this.rowDict = new SortedDictionary<int, BescheidRow>();
      this.einspruchsarten = new HashSet<EinspruchVerwaltungsakt>();
    }

    /// <summary>
    /// Liefert eine Bescheiddefinition für eine nicht bekannte Bescheid-ID zurück.
    /// Dieser behelfsmäßige Bescheid wird verwendet, wenn das Einlesen der Bescheiddefinitionen
    /// aus unbekannten Gründen fehlgeschlagen ist.
    /// Es soll in solchen Fällen also immer ein Ersatz vorhanden sein.
    /// Die meisten Anwendungen werden die Bescheiddefinitionen nicht benutzen, aber sie sollen funktionieren.
    /// </summary>
    /// <param name="id">Id des Bescheids</param>
    /// <returns>Bescheiddefinition</returns>
    public static BescheidDefinition GetUnknown(int id)
    {
      // A fresh instance on each call; it is not registered in any BescheidDefinitions.
      return new BescheidDefinition(id, "Unbekannter Bescheidtyp", "???");
    }

    /// <summary>
    /// Die ID des Bescheidtypen (123, 20, etc.)
    /// </summary>
    public int Id => this.id;

    /// <summary>
    /// Bezeichnung des Bescheidtyps, für den Nutzer (Einkommensteuer, Einheitswert 31.12... )
    /// </summary>
    public string Bezeichnung => this.bezeichnung;

    /// <summary>
    /// Steuerbescheide: Kurzbezeichnung, z.B. ESt, SolmeRex
    /// BasisEW: Art des BasisEW, z.B. "o.Grdst.", "m.Grdst."
    /// </summary>
    public string Kurzbezeichnung => this.kurzbezeichnung;

    /// <summary>
    /// Diese Zeile erscheint in allen Besteuerungsgrundlagen, wo sich ein Nachforderungs-/Erstattungssaldo ergibt.
    /// </summary>
    public bool HasNachzahlungErstattung => this.hasNachzahlungErstattung;

    /// <summary>
    /// Abfrage, ob eine der Zeile eines Besteuerungsgrundlagenbescheids der Vorauszahlung entspricht.
    /// </summary>
    public bool HasVorauszahlung => this.hasVorauszahlung;

    /// <summary>
    /// Abfrage, ob eine der Zeilen im Besteuerungsgrundlagenbescheid der Nebenleistung Vorauszahlung entspricht.
    /// </summary>
    public bool HasNVZ => this.hasNVZ;

    /// <summary>
    /// Steuer "nach Tarif"
    /// </summary>
    public bool HasSteuer => this.hasSteuer;

    /// <summary>
    /// Kirchensteuer.
    /// </summary>
    public bool HasKirchenSteuer => this.hasKirchensteuer;

    /// <summary>
    /// Solizuschlag
    /// </summary>
    public bool HasSolidaritaetszuschlag => this.hasSoli;

    /// <summary>
    /// Sparzulage
    /// </summary>
    public bool HasSparzulage => this.hasSparzulage;

    /// <summary>
    /// Zinsfestsetzung
    /// </summary>
    public bool HasZinsen => this.hasZinsen;

    /// <summary>
    /// Beitrag bei Förderung von Wohneigentum
    /// </summary>
    public bool HasEigenheimzulage => this.hasEigenheimzulage;

    /// <summary>
    /// Abfrage, ob eine Investitionszulage festgesetzt wird
    /// </summary>
    public bool HasInvestitionszulage => this.hasInvestitionszulage;

    /// <summary>
    /// Verspätungszuschlag
    /// </summary>
    public bool HasVerspaetungszuschlag => this.hasVerspaetungszuschlag;

    /// <summary>
    /// Flurnummer
    /// </summary>
    public bool HasFlurnummer => this.hasFlurnummer;

    /// <summary>
    /// Angabe der Gemeinde
    /// </summary>
    public bool HasGemeinde => this.hasGemeinde;

    /// <summary>
    /// Die Art(en) der Vorauszahlungsintervalle. Das erste Element ist immer vierteljährlich.
    /// </summary>
    public VorauszahlungIntervalle[] VorauszahlungsIntervall => this.vorauszahlungsIntervall;

    /// <summary>
    /// Vorauszahlung kann explizit noch in angegebenen Bescheidtypen vorkommen.
    /// </summary>
    public IEnumerable<int> VorauszahlungOverrideIn
    {
      get
      {
        // vzNochIn is null when the column was empty.
        if (this.vzNochIn == null) yield break;
        foreach (int i in this.vzNochIn) yield return i;
      }
    }

    /// <summary>
    /// Abfrage, ob die Vorauszahlung in einem Bescheid dieser Definition noch einmal eingetragen werden darf.
    /// </summary>
    /// <param name="bescheidDefinitionId">ID des Bescheidtyps in dem dieser Bescheidtyp eingetragen werden soll.</param>
    /// <returns></returns>
    public bool CanOverrideVorauszahlung(int bescheidDefinitionId)
    {
      foreach (int id in this.VorauszahlungOverrideIn)
      {
        if (id == bescheidDefinitionId) return true;
      }

      return false;
    }

    /// <summary>
    /// Abfrage der Zeilendefinitionen in Form einer schreibgeschützten Collection.
    /// </summary>
    public ReadOnlyCollection<BescheidRow> Rows => this.roRows ?? (this.roRows = new ReadOnlyCollection<BescheidRow>(this.rows));

    /// <summary>
    /// Steuerfall des Bescheidtyps.
    /// </summary>
    public Steuerfaelle Steuerfall => this.steuerfall;

    /// <summary>
    /// Abfrage, welche Methode erlaubt ist, um das Wirtschaftsjahr anzugeben.
    /// </summary>
    public WJSettings WJMethod => this.wjMethod;

    /// <summary>
    /// Abfrage, ob es sich um ein Berechnungs-Dokument aus einer Datenbank oder um
    /// ein Formular bzw. ein anderes Dokument handelt
    /// </summary>
    public VallaliaDbTypEnum BerechnungDbTyp => this.berechnungDbTyp;

    /// <summary>
    /// Arbeitsblatt-Index, in welchem die Finanzamts-Nr. in einem Berechnungs-Dokument eingetragen ist.
    /// </summary>
    public int FaSheet => this.faSheet;

    /// <summary>
    /// Zeilen-Index, in welchem die Finanzamts-Nr. in einem Berechnungs-Dokument eingetragen ist.
    /// </summary>
    public int FaRow => this.faRow;

    /// <summary>
    /// Spalten-Index, in welchem die Finanzamts-Nr. in einem Berechnungs-Dokument eingetragen ist.
    /// </summary>
    public int FaCol => this.faCol;

    /// <summary>
    /// Arbeitsblatt-Index, in welchem die Steuer-Nr. in einem Berechnungs-Dokument eingetragen ist.
    /// </summary>
    public int StNrSheet => this.stNrSheet;

    /// <summary>
    /// Zeilen-Index, in welchem die Steuer-Nr. in einem Berechnungs-Dokument eingetragen ist.
    /// </summary>
    public int StNrRow => this.stNrRow;

    /// <summary>
    /// Spalten-Index, in welchem die Steuer-Nr. in einem Berechnungs-Dokument eingetragen ist.
    /// </summary>
    public int StNrCol => this.stNrCol;

    /// <summary>
    /// Abfrage, ob die Positionen von Finanzamts-Nr. und Steuer-Nr. im Berechnungs-Dokument
    /// vollständig angegeben sind.
    /// </summary>
    public bool HasFaStCoords
    {
      get
      {
        // All six coordinates must be positive; a 0 means the cell was empty or not read.
        return (this.berechnungDbTyp != VallaliaDbTypEnum.None) && //wir sind in einem Berechnungsdokument
              (this.faSheet > 0) &&
              (this.faRow > 0) &&
              (this.faCol > 0) &&
              (this.stNrSheet > 0) &&
              (this.stNrRow > 0) &&
              (this.stNrCol > 0);
      }
    }

    /// <summary>
    /// Die für diesen Bescheidtyp angegebenen Einspruchsarten.
    /// </summary>
    public IReadOnlyCollection<EinspruchVerwaltungsakt> Einspruchsarten => this.einspruchsarten;

    ///<summary>
    ///Liefert die Bescheidzeilen-ID zu einem Mapping bei der Bescheiderstellung anhand der Art
    ///von Zahlung (Art) und der Richtung (Nachzahlung/Erstattung).
    ///</summary>
    ///<param name="art">die Art des Mappings (Steuer, Solizuschlag, Kirchensteuer, etc.)</param>
    ///<param name="nachzahlung">true für den ersten (negativ angegebenen) Wert des Mappings, ansonsten den zweiten (positiv angegebenen)</param>
    ///<returns>Id der BescheidRow, wobei 0 "nicht vorhanden" (=null) bedeutet.</returns>
    public int GetSteuerMapping(BescheidNzErstArt art, bool nachzahlung)
    {
      // Only values 1 to 8 are valid, matching the eight mapping slots.
      if (((int)art < 1) || ((int)art > 8))
        throw new ArgumentException($"Unbekannte Nachzahlung/Erstattung Art {art}.");

      if (this.steuerMapping == null)
      {
        return 0;
      }
      // Item1 holds the negatively written id (Nachzahlung), Item2 the positive one.
      if (!nachzahlung)
      {
        return this.steuerMapping[(int)art - 1].Item2;
      }
      return this.steuerMapping[(int)art - 1].Item1;
    }

    /// <summary>
    /// ToString-Methode.
    /// </summary>
    /// <returns>Die Bezeichnung des Bescheids.</returns>
    public override string ToString()
    {
      return this.Bezeichnung;
    }

    /// <summary>
    /// Called only while loading; a duplicate row id throws from the dictionary before the list is
    /// changed, so both stay consistent.
    /// </summary>
    internal void AddRow(BescheidRow row)
    {
      this.rowDict.Add(row.Id, row);
      this.rows.Add(row);
    }

    public bool TryGetRow(int rowId, out BescheidRow row)
    {
      return this.rowDict.TryGetValue(rowId, out row);
    }

    /// <summary>
    /// Any non-empty content counts as true, including "0" or "nein".
    /// </summary>
    private static bool ConvertBool(string s)
    {
      return !string.IsNullOrEmpty(s);
    }
  }
}
