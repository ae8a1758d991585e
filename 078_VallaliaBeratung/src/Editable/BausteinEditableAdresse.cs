/*
 * Exposes the address parameters of a text block in the property grid as typed properties. Each
 * typed property is an enum cast over one of the generic decimal slots ParaZahl1 to ParaZahl3, and
 * those raw slots are hidden. Adresstyp and ParaAdresscode reset each other, so a block uses
 * either an address type or an explicit address code. VisibleProperties picks which of these
 * appear from the Kuerzel object type. For the ZIS type, GetTabellenDefinition supplies a ZIS
 * table in place of the base one.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.Beratung.Design;
using Vallalia.Beratung.Tabellarisch;

namespace Vallalia.Beratung.Editable
{
  [TypeConverter(typeof(BausteinEditableConverter))]
  internal class BausteinEditableAdresse : BausteinEditableBase, INotifyPropertyChanged
  {
    public BausteinEditableAdresse(Bausteintext kuerzel, string vallaliaLw)
      : base(kuerzel, vallaliaLw)
    { }

    /// <summary>
    /// The raw slots are hidden because Adresstyp, Bankverbindung and Zusatzdaten read and write
    /// them. Editing a slot directly would bypass the reset logic in the Adresstyp setter.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override decimal ParaZahl1 { get { return base.ParaZahl1; } set { base.ParaZahl1 = value; } }
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override decimal ParaZahl2 { get { return base.ParaZahl2; } set { base.ParaZahl2 = value; } }
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override decimal ParaZahl3 { get { return base.ParaZahl3; } set { base.ParaZahl3 = value; } }

    [RefreshProperties(RefreshProperties.All)]
    [Category("Parameter")]
    [DisplayName("Alternative Adresse")]
    [Description("Ob eine alternative Adresse herangezogen werden soll, wenn vorhanden, sonst std. Adresse.")]
    public Adressentypen Adresstyp
    {
      get { return (Adressentypen)base.ParaZahl1; }
      // The change check stops repeated resets. Setting a non-Default type empties ParaAdresscode.
      // That setter does nothing more for an empty value, so the calls do not loop back here.
      set { decimal d = (decimal)value; if (base.ParaZahl1 != d) { base.ParaZahl1 = d; if (value != Adressentypen.Default) ParaAdresscode = string.Empty; } }
    }

    [RefreshProperties(RefreshProperties.All)]
    [Category("Parameter")]
    [DisplayName("Wert")]
    [Description("Was von der Bankverbindung geliefert werden soll.")]
    public BankverbindungsWerte Bankverbindung
    {
      // Stored as a decimal in ParaZahl2 and cast back on read. It shares the display name Wert
      // with Zusatzdaten, but VisibleProperties never shows both at once.
      get { return (BankverbindungsWerte)base.ParaZahl2; }
      set { decimal d = (decimal)value; if (base.ParaZahl2 != d) base.ParaZahl2 = d; }
    }

    [RefreshProperties(RefreshProperties.All)]
    [Category("Parameter")]
    [DisplayName("Wert")]
    [Description("Die angeforderten zusätzlichen Daten der Adresse")]
    public AdresseZusatzdaten Zusatzdaten
    {
      // Stored in ParaZahl3 and shown only for the AdrZusatzdaten type.
      get { return (AdresseZusatzdaten)base.ParaZahl3; }
      set { decimal d = (decimal)value; if (base.ParaZahl3 != d) base.ParaZahl3 = d; }
    }

    [Category("Parameter")]
    [DisplayName("Adresscode")]
    [RefreshProperties(RefreshProperties.All)]
    public override string ParaAdresscode
    {
      get { return base.ParaAdresscode; }
      // A non-empty code forces Adresstyp to Default. The Adresstyp setter only clears the code
      // for non-Default values, so the code just entered stays. Clearing the code leaves Adresstyp
      // untouched.
      set { if (base.ParaAdresscode != value) { base.ParaAdresscode = value; if (!string.IsNullOrEmpty(value)) Adresstyp = Adressentypen.Default; } }
    }

    [RefreshProperties(RefreshProperties.All)]
    [Category("Parameter")]
    [DisplayName("Vorname2/Name2")]
    [Description("Vorname2/Name2 ausgeben.")]
    public override bool ParaBoolean1 { get { return base.ParaBoolean1; } set { base.ParaBoolean1 = value; } }

    /// <summary>
    /// ParaText1 holds the ZIS value selection, edited through ZISAuswahlEditor. It is listed only
    /// for the AdrZIS type.
    /// </summary>
    [RefreshProperties(RefreshProperties.All)]
    [Category("Parameter")]
    [DisplayName("ZIS Auswahl")]
    [Description("ZIS Werteauswahl")]
    [Editor(typeof(ZISAuswahlEditor), typeof(UITypeEditor))]
    public override string ParaText1 { get { return base.ParaText1; } set { base.ParaText1 = value; } }

    /// <summary>
    /// Only the AdrZIS type gets its own table definition. Every other type uses the base
    /// definition.
    /// </summary>
    protected internal override TabellenDefinition GetTabellenDefinition()
    {
      if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AdrZIS)
        return new TabelleZIS(this);
      return base.GetTabellenDefinition();
    }

    public override System.Collections.Generic.List<string> VisibleProperties()
    {
      // Every type starts from the general properties plus the address code and type. Then at most
      // one branch adds its type-specific properties.
      System.Collections.Generic.List<string> ret = GetAllgemeinProperties();
      ret.Add("ParaAdresscode");
      ret.Add("Adresstyp");
      if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AdrName || Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AdrVorname)
        ret.Add("ParaBoolean1");
      else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AdrBankverbindung)
        ret.Add("Bankverbindung");
      else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AdrZusatzdaten)
        ret.Add("Zusatzdaten");
      else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AdrZIS)
      {
        // ZIS is the only address type that also shows ParaTabelle, matching the TabelleZIS
        // returned by GetTabellenDefinition.
        ret.Add("ParaText1");
        ret.Add("ParaTabelle");
      }
      return ret;
    }
  }
}
