/*
 * Represents one disconnected setting of a position's data record as a selectable row comparing
 * the current data with an optional archive data record. The constructor reads both values and
 * sets the starting selection and a label. It also blocks selection for a failed read, for fixed
 * settings, and for BerichtLayout, PruefAufgabe and PruefVorlage when the Gliederung has not
 * loaded those lists. AssignPropertyValue logs the change through CheckAddProtokoll, then writes
 * the archive value into the current data along with the package's Laufwerk and Sachkonten. Log
 * entries go to areas chosen per setting, and some settings produce no entry.
 */
using System;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;

namespace DrariRia.Update.Abgleich.Objects
{
  [Serializable]
  internal class PropertyGliederungPositionDaten : PropertyGliederungBase
  {
    private readonly PackageGliederungPosition packageGliederungPosition;
    private readonly GliederungPositionDaten daten;
    private readonly GliederungPositionDaten datenArchiv;
    /// <summary>
    /// Serves both as a mask bit against DisconnectedProperties and as the key for value reads and
    /// writes; the constructor rejects zero.
    /// </summary>
    private readonly DisconnectedGliederungPositiondatenProperties property;

    internal PropertyGliederungPositionDaten(PackageGliederungPosition packageGliederungPosition, GliederungPositionDaten daten, GliederungPositionDaten datenArchiv, DisconnectedGliederungPositiondatenProperties property) : base(packageGliederungPosition.PackageGliederung)
    {
      if (packageGliederungPosition == null)
        throw new ArgumentNullException("packageGliederungPosition");
      if ((daten == null))
        throw new ArgumentNullException("daten");
      if (property == 0)
        throw new ArgumentException("Keine Eigenschaft angegeben.", "property");

      this.packageGliederungPosition = packageGliederungPosition;
      this.daten = daten;
      // datenArchiv may be null; the value reads, AssignPropertyValue, CheckAddProtokoll and the
      // layout comparison each check for that.
      this.datenArchiv = datenArchiv;
      this.property = property;

      // The row starts selected only when this property's bit is clear in the data record's
      // disconnected mask.
      Selected = (daten.DisconnectedProperties & property) == 0;

      object valueOlt;
      // Preset to null because the archive read is skipped when there is no archive data.
      object valueNew = null;
      // A failed read on either side sets SelectedDisabled, and OR-ing with the previous value
      // keeps it true once set.
      SelectedDisabled = !daten.GetDisconnectedPropertyValue(property, true, out valueOlt) || SelectedDisabled;
      if (datenArchiv != null)
        SelectedDisabled = !datenArchiv.GetDisconnectedPropertyValue(property, true, out valueNew) || SelectedDisabled;
      // CheckAddProtokoll reuses the full texts for the before/after log lines.
      ValueOldSimpleDisplay = Gliederung.GetDisconnectedPropertyValueDisplayText(property, valueOlt, 4u);
      ValueNewSimpleDisplay = Gliederung.GetDisconnectedPropertyValueDisplayText(property, valueNew, 4u);
      ValueOldCompleteDisplay = Gliederung.GetDisconnectedPropertyValueDisplayText(property, valueOlt, 0u);
      ValueNewCompleteDisplay = Gliederung.GetDisconnectedPropertyValueDisplayText(property, valueNew, 0u);


      // Blocks the report-layout setting when the current Gliederung, or the archive Gliederung if
      // there is one, has not loaded its reports. Loaded current reports with an unloaded archive
      // still block it, while a missing archive means only the current side is checked.
      if (property == DisconnectedGliederungPositiondatenProperties.BerichtLayout)
      {
        if (!daten.Gliederung.BerichtLoaded || (datenArchiv != null && !datenArchiv.Gliederung.BerichtLoaded))
          SelectedDisabled = true;
      }
      // Same rule for PruefAufgabe, using the PruefAufgabenLoaded flags.
      if (property == DisconnectedGliederungPositiondatenProperties.PruefAufgabe)
      {
        if (!daten.Gliederung.PruefAufgabenLoaded || (datenArchiv != null && !datenArchiv.Gliederung.PruefAufgabenLoaded))
          SelectedDisabled = true;
      }
      // Same rule for PruefVorlage, using the PruefVorlagenLoaded flags.
      if (property == DisconnectedGliederungPositiondatenProperties.PruefVorlage)
      {
        if (!daten.Gliederung.PruefVorlagenLoaded || (datenArchiv != null && !datenArchiv.Gliederung.PruefVorlagenLoaded))
          SelectedDisabled = true;
      }

      switch (property)
      {
        // Kartei is always blocked and takes its label from the enum converter, the same source
        // the default case uses.
        case DisconnectedGliederungPositiondatenProperties.Kartei:
          SelectedDisabled = true;
          Bezeichnung = new DescriptiveEnumConverter(typeof(DisconnectedGliederungPositiondatenProperties)).ConvertToString(property);
          break;
        case DisconnectedGliederungPositiondatenProperties.Text:
          Bezeichnung = "Gliederungstext";
          break;
        case DisconnectedGliederungPositiondatenProperties.NummerierungsFlag:
          Bezeichnung = "Nummerierung";
          break;
        case DisconnectedGliederungPositiondatenProperties.PosTyp:
          Bezeichnung = "Positionstyp";
          break;
        case DisconnectedGliederungPositiondatenProperties.Mandatory:
          Bezeichnung = "Zwingend anzeigen";
          break;
        case DisconnectedGliederungPositiondatenProperties.Font:
          Bezeichnung = "Schriftart";
          break;
        case DisconnectedGliederungPositiondatenProperties.Davon:
          Bezeichnung = "Davon-Positionen";
          break;
        case DisconnectedGliederungPositiondatenProperties.DavonImmer:
          Bezeichnung = "Davon-Pos. im Bundesanzeiger immer anzeigen";
          break;
        case DisconnectedGliederungPositiondatenProperties.Formel:
          Bezeichnung = "Rechenformel";
          break;
        // Cases that set SelectedDisabled here block selection whatever the value reads returned;
        // the other cases only set a label.
        case DisconnectedGliederungPositiondatenProperties.FormelEin:
          SelectedDisabled = true;
          Bezeichnung = "Rechenformel eingeschaltet";
          break;
        case DisconnectedGliederungPositiondatenProperties.WertEing:
          Bezeichnung = "Rechenformel Wertübernahme";
          break;
        case DisconnectedGliederungPositiondatenProperties.FormelSummediesem:
          Bezeichnung = "Formelanzeige wie Summe";
          break;
        case DisconnectedGliederungPositiondatenProperties.Wertuebernahme:
          Bezeichnung = "Wertübernahme";
          break;
        case DisconnectedGliederungPositiondatenProperties.GliederungsWechsel:
          Bezeichnung = "Gliederungswechsel";
          break;
        case DisconnectedGliederungPositiondatenProperties.Kapitalgroesse:
          Bezeichnung = "Kapitalgröße";
          break;
        case DisconnectedGliederungPositiondatenProperties.KontenzuordnungenFlag:
          SelectedDisabled = true;
          Bezeichnung = "Kontenzuordnung";
          break;
        case DisconnectedGliederungPositiondatenProperties.Konten:
          Bezeichnung = "Konten";
          break;
        case DisconnectedGliederungPositiondatenProperties.Inhaltsverzeichnis:
          Bezeichnung = "Inhaltsverzeichnis";
          break;
        case DisconnectedGliederungPositiondatenProperties.SeitenwechselNachPos:
          Bezeichnung = "Seitenwechsel nach Pos.";
          break;
        case DisconnectedGliederungPositiondatenProperties.OhneBerichtsdruck:
          Bezeichnung = "Ohne Berichtsdruck";
          break;
        case DisconnectedGliederungPositiondatenProperties.PruefFeld:
          Bezeichnung = "Prüffeld";
          break;
        case DisconnectedGliederungPositiondatenProperties.PruefFeldBmtabellen:
          Bezeichnung = "Prüffeld BM tabellen";
          break;
        case DisconnectedGliederungPositiondatenProperties.PruefVorlage:
          Bezeichnung = "Prüffeld Vorlagen";
          break;
        case DisconnectedGliederungPositiondatenProperties.PruefAufgabe:
          Bezeichnung = "Prüffeld Aufgaben";
          break;
        case DisconnectedGliederungPositiondatenProperties.EbilanzeingabemaskeFlag:
          Bezeichnung = "E-Bilanz Zuordnung";
          break;
        case DisconnectedGliederungPositiondatenProperties.AlleRechtsformen:
          Bezeichnung = "Rechtsform Sichtbarkeit";
          break;
        case DisconnectedGliederungPositiondatenProperties.AlleSprachen:
          Bezeichnung = "Sprachen";
          break;
        case DisconnectedGliederungPositiondatenProperties.VorzeichWechselNotNeg:
          Bezeichnung = "Vorzeichenwechsel";
          break;
        case DisconnectedGliederungPositiondatenProperties.Zusatzauswertung:
          Bezeichnung = "Zusatzauswertung";
          break;
        case DisconnectedGliederungPositiondatenProperties.Vorjahresrendite100Prozent:
          Bezeichnung = "100% Kennzeichen";
          break;
        case DisconnectedGliederungPositiondatenProperties.AlleBranchen:
          Bezeichnung = "Branchen Sichtbarkeit";
          break;
        case DisconnectedGliederungPositiondatenProperties.Strukturtext:
          Bezeichnung = "Infotext";
          break;
        case DisconnectedGliederungPositiondatenProperties.BmelBundesland:
          Bezeichnung = "BMEL";
          break;
        case DisconnectedGliederungPositiondatenProperties.BerichtLayout:
          Bezeichnung = "Bericht Layoutbausteine";
          break;
        case DisconnectedGliederungPositiondatenProperties.WertuebernahmeKonten:
          Bezeichnung = "Konten Wertübernahme";
          break;
        case DisconnectedGliederungPositiondatenProperties.BMtabelle:
          SelectedDisabled = true;
          Bezeichnung = "Beratungsmanager Tabelle";
          break;
        case DisconnectedGliederungPositiondatenProperties.Druckbar:
          Bezeichnung = "Druck";
          break;
        case DisconnectedGliederungPositiondatenProperties.Bundesanzeigerflag:
          Bezeichnung = "Bundesanzeiger";
          break;
        case DisconnectedGliederungPositiondatenProperties.Ebilanzeingabemaskeflag:
          SelectedDisabled = true;
          Bezeichnung = "E-Bilanz";
          break;
        case DisconnectedGliederungPositiondatenProperties.BwaLeerzeile:
          Bezeichnung = "BWA Leerzeilen";
          break;
        case DisconnectedGliederungPositiondatenProperties.BwaLinie:
          Bezeichnung = "BWA Linien";
          break;
        case DisconnectedGliederungPositiondatenProperties.VisibilityCondition:
          Bezeichnung = "Sichtbarkeitsbedingung";
          break;
        // Flags without a fixed label fall back to the enum converter.
        default:
          var dconv = new DescriptiveEnumConverter(typeof(DisconnectedGliederungPositiondatenProperties));
          Bezeichnung = dconv.ConvertToString(property);
          break;
      }
    }

    public override bool Selected
    {
      // Returns false whenever selection is blocked. Otherwise it returns true if the stored flag
      // is set or the package's position has Id 0. The Id is read through
      // PackageGliederungPosition, because this class holds no position of its own. The setter
      // stores the flag only.
      get { return !SelectedDisabled && (base.Selected || PackageGliederungPosition.Position.Id == 0); }
      set { base.Selected = value; }
    }


    public PackageGliederungPosition PackageGliederungPosition
    {
      get { return packageGliederungPosition; }
    }

    public DisconnectedGliederungPositiondatenProperties Property
    {
      get { return property; }
    }

    internal override Enum PropertyEnum
    {
      get { return Property; }
    }

    public GliederungPositionDaten Daten
    {
      get { return daten; }
    }

    public GliederungPositionDaten DatenArchiv
    {
      get { return datenArchiv; }
    }

    public override void RemoveFromDisconnectedProperty()
    {
      // Clears this property's bit in the data record's disconnected mask.
      Daten.DisconnectedProperties &= ~Property;
    }

    public override bool AssignPropertyValue()
    {
      // Without archive data nothing is logged and the method returns false.
      if (DatenArchiv == null)
        return false;
      
      // Logging happens before the archive read, so a failed read still leaves the log entry.
      CheckAddProtokoll();

      object target;
      if (!DatenArchiv.GetDisconnectedPropertyValue(Property, true, out target))
        return false;

      // Unlike the Gliederung and position setters, this setter also takes the package's Laufwerk
      // and Sachkonten.
      return Daten.SetDisconnectedPropertyValue(PackageGliederung.Laufwerk, Property, PackageGliederung.Sachkonten, target);
    }


    private void CheckAddProtokoll()
    {
      if (DatenArchiv == null)
        return;

      ProtokollGliederung.Areas area = ProtokollGliederung.Areas.Unknown;

      // The default heading holds the position number, its log text and the GueltigAb text that
      // ProtokollGliederung builds from this data record.
      var positionString = "Position " + PackageGliederungPosition.Nummer + " (" + PackageGliederungPosition.GliederungstextProtokoll + ") " +
                           ProtokollGliederung.GetProtokollGueltigAb(Daten.GueltigAb) + ": ";
      string oldText = "Vorher:";
      string newText = "Nachher:"; 
      switch (Property)
      {
        case DisconnectedGliederungPositiondatenProperties.Text:
          // For the Text setting the heading is rebuilt without the position's log text. It is
          // logged in the Gliederungstext area with each value on its own line.
          positionString = "Position " + PackageGliederungPosition.Nummer + " " + ProtokollGliederung.GetProtokollGueltigAb(Daten.GueltigAb) + ": ";
          area = ProtokollGliederung.Areas.PositionseinstellungGliederungstext;
          oldText = oldText + "\r\n" + ValueOldCompleteDisplay;
          newText = newText + "\r\n" + ValueNewCompleteDisplay;
          break;
        case DisconnectedGliederungPositiondatenProperties.BerichtLayout:
          // Report layouts go to their own area; they keep the default heading, without the
          // setting label.
          area = ProtokollGliederung.Areas.PositionseinstellungBerichtLayouts;
          oldText = oldText + "\r\n" + ValueOldCompleteDisplay;
          newText = newText + "\r\n" + ValueNewCompleteDisplay;
          break;
        // Each of these three settings has its own area and uses the compact form: for old "1" and
        // new "2", oldText becomes "Vorher: 1\r\nNachher: 2" and newText is empty.
        case DisconnectedGliederungPositiondatenProperties.SeitenwechselNachPos:
          area = ProtokollGliederung.Areas.PositionseinstellungSeitenwechselNachPos;
          oldText = oldText + " " + ValueOldCompleteDisplay + "\r\n" + newText + " " + ValueNewCompleteDisplay;
          newText = string.Empty;
          break;
        case DisconnectedGliederungPositiondatenProperties.Inhaltsverzeichnis:
          area = ProtokollGliederung.Areas.PositionseinstellungInhaltsverzeichnis;
          oldText = oldText + " " + ValueOldCompleteDisplay + "\r\n" + newText + " " + ValueNewCompleteDisplay;
          newText = string.Empty;
          break;
        case DisconnectedGliederungPositiondatenProperties.Zusatzauswertung:
          area = ProtokollGliederung.Areas.PositionseinstellungZusatzauswertung;
          oldText = oldText + " " + ValueOldCompleteDisplay + "\r\n" + newText + " " + ValueNewCompleteDisplay;
          newText = string.Empty;
          break;
        // Leaves area at Unknown, so the guard below writes no log entry for these two settings.
        case DisconnectedGliederungPositiondatenProperties.GliederungsWechsel:
        case DisconnectedGliederungPositiondatenProperties.Konten:
          break;
        // The remaining settings share the Sonstiges area and add the setting label to the
        // heading.
        default:
          area = ProtokollGliederung.Areas.PositionseinstellungSonstiges;
          positionString = positionString + "\r\n(Einstellung: " + Bezeichnung + ")";
          oldText = oldText + "\r\n" + ValueOldCompleteDisplay;
          newText = newText + "\r\n" + ValueNewCompleteDisplay;
          break;
      }
      // Writes the heading, the before/after pair and a single-space entry, in that order.
      if (area != ProtokollGliederung.Areas.Unknown)
      {
        PackageGliederung.Protokoll.AddProtokoll(area, positionString, true);
        PackageGliederung.Protokoll.AddProtokoll(area, oldText, newText);
        PackageGliederung.Protokoll.AddProtokoll(area, " ", false);
      }
    }

    protected override bool CheckHasDifferentValues()
    {
      if (Property == DisconnectedGliederungPositiondatenProperties.BerichtLayout)
      {
        // Without archive data the report layouts count as different.
        if (DatenArchiv == null)
          return true;

        // Compares the full report collections of both data records instead of using the base
        // comparison.
        return AbgleichGliederungManagement.CheckDifferentBerichtslayouts(Daten.BerichteAll, DatenArchiv.BerichteAll);
      }

      return base.CheckHasDifferentValues();
    }
  }
}
