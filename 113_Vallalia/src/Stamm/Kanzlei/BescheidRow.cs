using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;

namespace Vallalia.Stamm.Kanzlei
{
  [Serializable]
  [DebuggerDisplay("{Id} {Bezeichnung,nq}")]
  public class BescheidRow
  {
    private readonly string formula;
    private readonly bool inputAllowed;
    private readonly BescheidDefinition bescheid;
    private readonly int id;
    private readonly string bezeichnung;
    private readonly bool bold;
    private readonly Color color;
    private readonly int nachkommaStellen;

    /// <summary>
    /// Column layout: 0 definition id (read by the manager), 1 row id, 2 label, 3 bold, 4 colour as
    /// hex, 5 decimals, 6 display-only, 7 formula.
    /// </summary>
    internal BescheidRow(BescheidDefinition bescheid, string[] cols)
    {
      this.bescheid = bescheid;
      this.id = Convert.ToInt32(cols[1]);
      this.bezeichnung = cols[2];
      // Any non-zero integer makes the row bold; non-numeric text leaves it normal.
      if (int.TryParse(cols[3], out var i) && i != 0) this.bold = true;
      // The colour is a Win32 COLORREF in hex, so byte order is BGR: "FF" gives red and "FF0000"
      // gives blue.
      if (int.TryParse(cols[4], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out i))
      {
        this.color = ColorTranslator.FromWin32(i);
      }
      else
      {
        this.color = SystemColors.WindowText;
      }

      // An empty cell means 2 decimals; a non-numeric value throws.
      if (!string.IsNullOrEmpty(cols[5]))
      {
        this.nachkommaStellen = Convert.ToInt32(cols[5]);
      }
      else
      {
        this.nachkommaStellen = 2;
      }

      this.formula = cols[7];

      // A non-zero display-only flag blocks input even without a formula.
      if ((int.TryParse(cols[6], out i) && (i != 0)))
      {
        //nur Anzeige
        this.inputAllowed = false;
      }
      else
      {
        // Otherwise manual input is allowed only in rows without a formula.
        this.inputAllowed = string.IsNullOrEmpty(this.formula);
      }
    }

    /// <summary>
    /// Bescheiddefinition (Vaterelement)
    /// </summary>
    [Browsable(false)]
    public BescheidDefinition Bescheid => this.bescheid;

    /// <summary>
    /// Eindeutige ID
    /// </summary>
    public int Id => this.id;

    /// <summary>
    /// Textfarbe
    /// </summary>
    [DefaultValue(typeof(Color), "SystemColors.WindowText")]
    public Color Color => this.color;

    /// <summary>
    /// Abfrage, ob die Bescheidzeile fett gedruckt werden soll
    /// </summary>
    public bool Bold => this.bold;

    /// <summary>
    /// Bezeichnung der Zeile, wie sie ausgegeben wird.
    /// </summary>
    public string Bezeichnung => this.bezeichnung;

    /// <summary>
    /// Anzahl Kommastellen für den Wert
    /// </summary>
    [DefaultValue(2)]
    public int NachkommaStellen => this.nachkommaStellen;

    /// <summary>
    /// Abfrage, ob in dieser Zeile manuell etwas eingegeben werden kann.
    /// </summary>
    public bool InputAllowed => this.inputAllowed;

    /// <summary>
    /// Berechnungsformel
    /// </summary>
    public string Formula => this.formula;

    /// <summary>
    /// Abfrage, ob die Zeile einen Wert hat (durch Formel oder durch Funktion).
    /// </summary>
    public bool CanHaveValue => this.InputAllowed || !string.IsNullOrEmpty(this.formula);
  }
}
