/*
 * Represents one disconnected setting of a single Gliederung position as a selectable row
 * comparing the current position with an optional archive position. The constructor reads both
 * values, works out the starting and blocked selection state, and prepares display texts and a
 * label. When there is no archive position, the new value stays null, AssignPropertyValue returns
 * false and no log entry is written. Otherwise AssignPropertyValue logs the change through
 * CheckAddProtokoll and copies the archive value onto the current position.
 */
using System;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;

namespace DrariRia.Update.Abgleich.Objects
{
  [Serializable]
  internal sealed class PropertyGliederungPosition : PropertyGliederungBase
  {
    private readonly PackageGliederungPosition packageGliederungPosition;
    private readonly GliederungPosition position;
    private readonly GliederungPosition positionArchiv;
    private readonly DisconnectedGliederungPositionProperties property;

    internal PropertyGliederungPosition(PackageGliederungPosition packageGliederungPosition, GliederungPosition position, GliederungPosition positionArchiv, DisconnectedGliederungPositionProperties property) : base(packageGliederungPosition.PackageGliederung)
    {
      if (packageGliederungPosition == null)
        throw new ArgumentNullException("packageGliederungPosition");
      if ((position == null))
        throw new ArgumentNullException("position");
      if (property == 0)
        throw new ArgumentException("Keine Eigenschaft angegeben.", "property");

      this.packageGliederungPosition = packageGliederungPosition;
      this.position = position;
      // positionArchiv may be null; the constructor, AssignPropertyValue and CheckAddProtokoll
      // each check for that before using it.
      this.positionArchiv = positionArchiv;
      this.property = property;

      Selected = (position.DisconnectedProperties & (int)property) == 0;

      object valueOlt;
      // Preset to null because the archive read is skipped when there is no archive position; the
      // display texts are then built from null.
      object valueNew = null;
      // A failed read on either side sets SelectedDisabled, and the trailing OR keeps an earlier
      // true.
      SelectedDisabled = !position.GetDisconnectedPropertyValue(property, true, out valueOlt) || SelectedDisabled;
      if (positionArchiv != null)
        SelectedDisabled = !positionArchiv.GetDisconnectedPropertyValue(property, true, out valueNew) || SelectedDisabled;
      // Display texts come from the static Gliederung helper called with the position property
      // enum; CheckAddProtokoll uses the full variants.
      ValueOldSimpleDisplay = Gliederung.GetDisconnectedPropertyValueDisplayText(property, valueOlt, 4u);
      ValueNewSimpleDisplay = Gliederung.GetDisconnectedPropertyValueDisplayText(property, valueNew, 4u);
      ValueOldCompleteDisplay = Gliederung.GetDisconnectedPropertyValueDisplayText(property, valueOlt, 0u);
      ValueNewCompleteDisplay = Gliederung.GetDisconnectedPropertyValueDisplayText(property, valueNew, 0u);


      switch (property)
      {
        case DisconnectedGliederungPositionProperties.Bezeichnung:
          Bezeichnung = "Alternative Text-Id";
          break;
        case DisconnectedGliederungPositionProperties.GueltigAb:
          Bezeichnung = "Gültig Ab";
          break;
        case DisconnectedGliederungPositionProperties.GueltigBis:
          Bezeichnung = "Gültig Bis";
          break;
        case DisconnectedGliederungPositionProperties.Laufwerk:
          // Selection is always blocked for this flag, and Bezeichnung is left unassigned.
          SelectedDisabled = true;
          break;
        default:
          var dconv = new DescriptiveEnumConverter(typeof(DisconnectedGliederungPositionProperties));
          Bezeichnung = dconv.ConvertToString(property);
          break;
      }
    }

    public override bool Selected
    {
      // Returns false whenever selection is blocked. Otherwise it returns true if the stored flag
      // is set or the position's Id is 0, so an Id of 0 with the stored flag false still reads as
      // selected. The setter only stores the flag, so a value written may not be the value read
      // back.
      get { return !SelectedDisabled && (base.Selected || Position.Id == 0); }
      set { base.Selected = value; }
    }


    public PackageGliederungPosition PackageGliederungPosition
    {
      get { return packageGliederungPosition; }
    }

    public DisconnectedGliederungPositionProperties Property
    {
      get { return property; }
    }

    internal override Enum PropertyEnum
    {
      get { return Property; }
    }

    public GliederungPosition Position
    {
      get { return position; }
    }

    public GliederungPosition PositionArchiv
    {
      get { return positionArchiv; }
    }

    public override void RemoveFromDisconnectedProperty()
    {
      // Clears this property's bit in the position's disconnected mask.
      Position.DisconnectedProperties &= ~Property;
    }

    public override bool AssignPropertyValue()
    {
      // Without an archive position there is nothing to copy, so nothing is logged and the method
      // returns false.
      if (PositionArchiv == null)
        return false;

      CheckAddProtokoll();

      object target;
      if (!PositionArchiv.GetDisconnectedPropertyValue(Property, true, out target))
        return false;

      return Position.SetDisconnectedPropertyValue(Property, target);
    }

    private void CheckAddProtokoll()
    {
      if (PositionArchiv == null)
        return;

      ProtokollGliederung.Areas area = ProtokollGliederung.Areas.Unknown;

      // The heading starts with the package's position number and its log text; both branches
      // below append the setting label.
      var positionString = "Position " + PackageGliederungPosition.Nummer + " (" + PackageGliederungPosition.GliederungstextProtokoll + ") " + ": ";
      string oldText = "Vorher:";
      string newText = "Nachher:";
      switch (Property)
      {
        // These three settings use the compact form, with both values inside oldText and an empty
        // newText. All other settings put each value on its own line below the heading word.
        case DisconnectedGliederungPositionProperties.Bezeichnung:
        case DisconnectedGliederungPositionProperties.GueltigAb:
        case DisconnectedGliederungPositionProperties.GueltigBis:
          area = ProtokollGliederung.Areas.PositionseinstellungSonstiges;
          positionString = positionString + "\r\n(Einstellung: " + Bezeichnung + ")";
          oldText = oldText + " " + ValueOldCompleteDisplay + "\r\n" + newText + " " + ValueNewCompleteDisplay;
          newText = string.Empty;
          break;
        default:
          area = ProtokollGliederung.Areas.PositionseinstellungSonstiges;
          positionString = positionString + "\r\n(Einstellung: " + Bezeichnung + ")";
          oldText = oldText + "\r\n" + ValueOldCompleteDisplay;
          newText = newText + "\r\n" + ValueNewCompleteDisplay;
          break;
      }
      if (area != ProtokollGliederung.Areas.Unknown)
      {
        // Writes the heading, the before/after pair and a single-space entry, in that order.
        PackageGliederung.Protokoll.AddProtokoll(area, positionString, true);
        PackageGliederung.Protokoll.AddProtokoll(area, oldText, newText);
        PackageGliederung.Protokoll.AddProtokoll(area, " ", false);
      }
    }

  }
}
