/*
 * Describes the settings of a table-loading content block for a property grid. BMTabelle is chosen
 * through BMTabelleSelectEditor. BMZellenname optionally limits the display to one cell's value.
 * The inherited ParaBoolean1 is relabeled as a yes/no option. Each property carries
 * RefreshProperties.All, so the grid re-reads every value after any edit. BMTabelleHerkunft is
 * hidden from the grid but can still be read and set from code.
 */
#region

using System.ComponentModel;
using Vallalia.Beratung.Design;
using static Vallalia.Beratung.Design.FormatEditor;

#endregion

namespace Vallalia.Beratung.Editable
{
  internal class BausteinEditableBMTabelle : BausteinEditableBase
  {
    decimal beratungsManagerTabelle;
    decimal bmTabelleHerkunft;
    string bmZellenname;

    public BausteinEditableBMTabelle(Bausteintext kuerzel, string vallaliaLw)
      : base(kuerzel, vallaliaLw)
    {
      // The cell name starts as an empty string rather than null, so BMZellenname returns a
      // non-null value until a caller assigns something else.
      bmZellenname = string.Empty;
    }

    [Category("Beratungsmanager")]
    [DisplayName("Tabelle")]
    [Description("Definiert die BeratungsManager Tabelle die geladen werden soll")]
    [Editor(typeof (BMTabelleSelectEditor), typeof (System.Drawing.Design.UITypeEditor))]
    [Format(FormatTyp.Decimal)]
    [RefreshProperties(RefreshProperties.All)]
    public decimal BMTabelle
    {
      get { return beratungsManagerTabelle; }
      set { beratungsManagerTabelle = value; }
    }

    /// <summary>
    /// Browsable(false) keeps this value out of the grid, while RefreshProperties.All still
    /// refreshes the grid whenever code assigns it.
    /// </summary>
    [Browsable(false)]
    [RefreshProperties(RefreshProperties.All)]
    public decimal BMTabelleHerkunft
    {
      get { return bmTabelleHerkunft; }
      set { bmTabelleHerkunft = value; }
    }

    [Category("Beratungsmanager")]
    [DisplayName("Zelle")]
    [Description("Falls nur ein Zellenwert dargestellt werden soll, der Name der Zelle von der Wert angezeigt werden soll.")]
    [RefreshProperties(RefreshProperties.All)]
    public string BMZellenname
    {
      get { return bmZellenname; }
      set { bmZellenname = value; }
    }

    /// <summary>
    /// The override only forwards to the base property; it exists to give the inherited flag its
    /// own grid category, label, description and yes/no converter.
    /// </summary>
    [Category("Beratungsmanager")]
    [DisplayName("Mit gesp. Ausw.")]
    [Description("Bestimmt ob die letzten Benutzer bezogenen gespeicherten Daten der Tabelle mit geladen werden sollen.")]
    [TypeConverter(typeof (Vallalia.ComponentModel.JaNeinConverter))]
    [RefreshProperties(RefreshProperties.All)]
    public override bool ParaBoolean1
    {
      get { return base.ParaBoolean1; }
      set { base.ParaBoolean1 = value; }
    }
  }
}
