/*
 * Exposes the consultant data choice as the enum property Wert, stored as a decimal in ParaZahl1.
 * Wert is listed only when the Kuerzel object type is Beraterdaten; for any other type the base
 * class decides what is visible.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;

using Vallalia.Beratung.Design;

namespace Vallalia.Beratung.Editable
{
  [TypeConverter(typeof(BausteinEditableConverter))]
  internal class BausteinEditableBeraterdaten : BausteinEditableBase
  {
    public BausteinEditableBeraterdaten(Bausteintext kuerzel, string vallaliaLw)
      : base(kuerzel, vallaliaLw)
    { }

    [RefreshProperties(RefreshProperties.All)]
    [Category("Einstellung")]
    public BeraterdatenWerte Wert
    {
      get { return (BeraterdatenWerte)ParaZahl1; }
      set { ParaZahl1 = (decimal)value; }
    }

    public override System.Collections.Generic.List<string> VisibleProperties()
    {
      if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.Beraterdaten)
      {
        // The general properties come first and Wert is appended last.
        System.Collections.Generic.List<string> ret = GetAllgemeinProperties();
        ret.Add("Wert");
        return ret;
      }
      else
        return base.VisibleProperties();
    }
  }
}
