/*
 * Retypes ParaText1 as the list view to print, with ArtikelListenConverter supplying the choices
 * in the property grid. All other behavior, including visibility, comes from the base class.
 */
using System.ComponentModel;

using Vallalia.Beratung.Design;

namespace Vallalia.Beratung.Editable
{
  [TypeConverter(typeof(BausteinEditableConverter))]
  internal class BausteinEditableArtikel : BausteinEditableBase
  {
    public BausteinEditableArtikel(Bausteintext kuerzel, string vallaliaLw)
      : base(kuerzel, vallaliaLw)
    { }

    [TypeConverter(typeof(ArtikelListenConverter))]
    [DisplayName("Listenansicht")]
    [Description("Listenansicht die gedruckt werden soll")]
    [RefreshProperties(RefreshProperties.All)]
    public override string ParaText1 { get { return base.ParaText1; } set { base.ParaText1 = value; } }
  }
}
