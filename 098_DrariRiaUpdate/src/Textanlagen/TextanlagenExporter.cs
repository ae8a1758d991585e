/*
 * Reads the text attachments of one tax type from an Access database and folder under Laufwerk
 * into a TextanlagenAufbau. Each row of txaxls for the given year or for year 0 names a file. Each
 * such file that exists is read whole and added under the row's Bezeichnung as its name.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Vallalia;
using Vallalia.Data;
using Vallalia.Steuern;

namespace DrariRia.Update.Textanlagen
{
  public class TextanlagenExporter : SteuerBereichElementManager
  {
    public TextanlagenExporter(String laufwerk)
      : base(laufwerk)
    {
    }

    public TextanlagenExporter(ManagerPool pool)
      : base(pool)
    {
    }

    public Task<TextanlagenAufbau> ExportAccessTextanlagenAsync(Steuerarten steuerart, int year)
    {
      // Runs the synchronous export on a task and unwraps the inner completed task, so callers
      // await the TextanlagenAufbau directly and exceptions surface through the returned task.
      return Task.Factory.StartNew(() =>
      {
        var tcs = new TaskCompletionSource<TextanlagenAufbau>();
        var aufbau = ExportAccessTextanlagen(steuerart, year);
        tcs.TrySetResult(aufbau);
        return tcs.Task;
      }).Unwrap();
    }

    public TextanlagenAufbau ExportAccessTextanlagen(Steuerarten steuerart, int year)
    {
      TextanlagenAufbau aufbau = new TextanlagenAufbau();

      string dbprefix = GetPrefixForSteuerart(steuerart);
      // With the prefix solmerex the path is Laufwerk\Winhmd\daten\solmerex\solmerexzanla.mdb.
      using (VallaliaDbConnection conn = new VallaliaDbConnection(Laufwerk, Path.Combine(Laufwerk, @"Winhmd\daten\" + dbprefix + "\\" + dbprefix + "zanla.mdb"), true))
      {
        using (var reader = VallaliaDataConnector.ExecuteReader(conn, "SELECT * FROM txaxls WHERE Jahr = @yr Or Jahr = 0", year))
        {
          while (reader.Read())
          {
            var file = VallaliaSQLValues.GetString(reader, "Dateiname");
            var name = VallaliaSQLValues.GetString(reader, "Bezeichnung");
            // Rows with an empty Dateiname, or whose file is not on disk, are skipped without
            // error.
            if (!String.IsNullOrEmpty(file))
            {
              string path = Path.Combine(Laufwerk, @"winhmd\daten\"+dbprefix+"\\Textanlagen\\"+file);
              if (File.Exists(path))
              {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                  using (MemoryStream ms = new MemoryStream())
                  {
                    fs.CopyTo(ms);
                    byte[] data = ms.ToArray();
                    // Every entry is stamped with the requested year, including rows with Jahr 0,
                    // so two rows with the same Bezeichnung collide in AddData and throw.
                    TextanlageData tad = new TextanlageData(steuerart, year, name, Path.GetFileName(path), data);
                    aufbau.AddData(tad);
                  }
                }
              }
            }
          }
        }
      }
      return aufbau;
    }

    private string GetPrefixForSteuerart(Steuerarten steuerart)
    {
      // Only Koerperschaftsteuer has a prefix; any other tax type throws NotImplementedException
      // before the database is opened.
      switch (steuerart)
      {
        case Steuerarten.Koerperschaftsteuer:
          return "solmerex";
        default:
          throw new NotImplementedException("steuerart "+steuerart+" nicht implementiert.");
      }
    }
  }
}
