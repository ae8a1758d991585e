/*
 * Represents one disconnected setting of a Gliederung as a selectable row comparing the current
 * Gliederung with its archive counterpart. The constructor reads the setting's value from both
 * sides, decides whether the row starts selected and whether selection is blocked, and builds
 * short and full display texts plus a label. AssignPropertyValue later copies the archive value
 * onto the current Gliederung after CheckAddProtokoll writes a log entry from the label and full
 * texts prepared in the constructor. RemoveFromDisconnectedProperty clears this setting's bit in
 * the Gliederung's disconnected mask.
 */
using System;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;

namespace DrariRia.Update.Abgleich.Objects
{
  [Serializable]
  internal sealed class PropertyGliederung : PropertyGliederungBase
  {
    private readonly Gliederung gliederung;
    private readonly Gliederung gliederungArchiv;
    /// <summary>
    /// Serves both as a bit mask against DisconnectedProperties and as the key for reading and
    /// writing values; the constructor rejects zero.
    /// </summary>
    private readonly DisconnectedGliederungProperties property;


    internal PropertyGliederung(PackageGliederung packageGliederung, Gliederung gliederung, Gliederung gliederungArchiv, DisconnectedGliederungProperties property) : base(packageGliederung)
    {
      if (gliederung == null)
        throw new ArgumentNullException("gliederung");
      if (gliederungArchiv == null)
        throw new ArgumentNullException("gliederungArchiv");
      if (property == 0)
        throw new ArgumentException("Keine Gliederungseigenschaft angegeben.", "property");

      this.gliederung = gliederung;
      this.gliederungArchiv = gliederungArchiv;
      this.property = property;

      // The row starts selected only when this property's bit is clear in the current Gliederung's
      // disconnected mask; with the bit set, Selected starts false.
      Selected = (gliederung.DisconnectedProperties & (int)property) == 0;

      object valueOlt;
      // A failed read on either side sets SelectedDisabled, and the trailing OR keeps an earlier
      // true, so a failure on the current or the archive side blocks selection.
      SelectedDisabled = !gliederung.GetDisconnectedPropertyValue(property, true, out valueOlt) || SelectedDisabled;

      object valueNew;
      SelectedDisabled = !gliederungArchiv.GetDisconnectedPropertyValue(property, true, out valueNew) || SelectedDisabled;

      // Short and full texts are built for both sides; CheckAddProtokoll writes the full ones into
      // the log.
      ValueOldSimpleDisplay = Gliederung.GetDisconnectedPropertyValueDisplayText(property, valueOlt, 4u);
      ValueNewSimpleDisplay = Gliederung.GetDisconnectedPropertyValueDisplayText(property, valueNew, 4u);
      ValueOldCompleteDisplay = Gliederung.GetDisconnectedPropertyValueDisplayText(property, valueOlt, 0u);
      ValueNewCompleteDisplay = Gliederung.GetDisconnectedPropertyValueDisplayText(property, valueNew, 0u);

      switch (property)
      {
        case DisconnectedGliederungProperties.Stdfont:
          Bezeichnung = "Standardschrift";
          break;
        case DisconnectedGliederungProperties.Bmtabelle:
          // Fixed cases such as this one block selection whatever the value reads above returned.
          SelectedDisabled = true;
          Bezeichnung = "BeratungsManager Tabelle";
          break;
        case DisconnectedGliederungProperties.Bezeichnung:
          Bezeichnung = "Bezeichnung";
          break;
        case DisconnectedGliederungProperties.IstHilfsgliederung:
          Bezeichnung = "Ist Hilfsgliederung";
          break;
        case DisconnectedGliederungProperties.Gliederungstyp:
          Bezeichnung = "Gliederungstyp";
          break;
        case DisconnectedGliederungProperties.ResultKontrollflag:
          Bezeichnung = "Kontenprüfung";
          break;
        case DisconnectedGliederungProperties.BerichtLayout:
          Bezeichnung = "Bericht Layoutbausteine";
          break;
        case DisconnectedGliederungProperties.BerichtFachbereich:
          Bezeichnung = "Bericht Fachbereiche";
          break;
        case DisconnectedGliederungProperties.Gliederungbilanzart:
          Bezeichnung = "Gliederung für";
          break;
        case DisconnectedGliederungProperties.Laufwerk:
          // Bezeichnung is not assigned for this case, so it keeps the value it had before.
          SelectedDisabled = true;
          break;
        default:
          // Any other flag takes its label from the enum converter.
          var dconv = new DescriptiveEnumConverter(typeof(DisconnectedGliederungProperties));
          Bezeichnung = dconv.ConvertToString(property);
          break;
      }
    }
    
    public DisconnectedGliederungProperties Property
    {
      get { return property; }
    }

    internal override Enum PropertyEnum
    {
      get { return Property; }
    }

    public Gliederung Gliederung
    {
      get { return gliederung; }
    }

    public Gliederung GliederungArchiv
    {
      get { return gliederungArchiv; }
    }

    public override void RemoveFromDisconnectedProperty()
    {
      // Clears only this property's bit and leaves the other disconnected flags as they are.
      Gliederung.DisconnectedProperties &= ~Property;
    }

    public override bool AssignPropertyValue()
    {
      // The log entry is written before the archive value is read, so it is recorded even when
      // that read fails and the method returns false.
      CheckAddProtokoll();

      object target;
      if (!GliederungArchiv.GetDisconnectedPropertyValue(Property, true, out target))
        return false;

      // The result is whatever the Gliederung setter reports.
      return Gliederung.SetDisconnectedPropertyValue(Property, target);
    }

    private void CheckAddProtokoll()
    {
      ProtokollGliederung.Areas area = ProtokollGliederung.Areas.Unknown;

      string gliederungString = "Gliederungseinstellung: " + Bezeichnung;
      string oldText = "Vorher:";
      string newText = "Nachher:";
      // Every case logs to the Gliederungseinstellungen area. Bezeichnung, ResultKontrollflag and
      // Kurzbezeichnung use a compact form: old "A" and new "B" give oldText "Vorher:
      // A\r\nNachher: B" and an empty newText. The other settings put each value on the line below
      // its heading word.
      switch (Property)
      {
        case DisconnectedGliederungProperties.BerichtLayout:
        case DisconnectedGliederungProperties.Gliederungbilanzart:
          area = ProtokollGliederung.Areas.Gliederungseinstellungen;
          oldText = oldText + "\r\n" + ValueOldCompleteDisplay;
          newText = newText + "\r\n" + ValueNewCompleteDisplay;
          break;
        case DisconnectedGliederungProperties.Bezeichnung:
        case DisconnectedGliederungProperties.ResultKontrollflag:
        case DisconnectedGliederungProperties.Kurzbezeichnung:
          area = ProtokollGliederung.Areas.Gliederungseinstellungen;
          oldText = oldText + " " + ValueOldCompleteDisplay + "\r\n" + newText + " " + ValueNewCompleteDisplay;
          newText = string.Empty;
          break;
        default:
          area = ProtokollGliederung.Areas.Gliederungseinstellungen;
          oldText = oldText + "\r\n" + ValueOldCompleteDisplay;
          newText = newText + "\r\n" + ValueNewCompleteDisplay;
          break;
      }
      if (area != ProtokollGliederung.Areas.Unknown)
      {
        // Writes three entries in order: the heading, the before/after pair, then a single-space
        // entry.
        PackageGliederung.Protokoll.AddProtokoll(area, gliederungString, true);
        PackageGliederung.Protokoll.AddProtokoll(area, oldText, newText);
        PackageGliederung.Protokoll.AddProtokoll(area, " ", false);
      }
    }

    protected override bool CheckHasDifferentValues()
    {
      // Report layouts are compared through AbgleichGliederungManagement over both full report
      // collections instead of the base comparison.
      if (Property == DisconnectedGliederungProperties.BerichtLayout)
      {
        return AbgleichGliederungManagement.CheckDifferentBerichtslayouts(Gliederung.BerichteAll, GliederungArchiv.BerichteAll);
      }

      return base.CheckHasDifferentValues();
    }
  }
}
