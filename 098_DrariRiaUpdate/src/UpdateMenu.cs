/*
 * Builds the fixed list of master-data update choices, each tying a program number to a
 * master-data area and to the UpdateFile that holds its data. The static constructor creates every
 * entry, takes each display name from the TypeConverter of UpdateInfoProg, and then drops the
 * converter. The entries are process-wide singletons whose Selected and Status can change and
 * raise PropertyChanged only on a real change, so every holder of the list shares and observes the
 * same state. GetMenuList hands out a read-only view in the order of the list initializer.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Vallalia;

namespace DrariRia.Update
{
  class UpdateMenu : INotifyPropertyChanged
  {
    public static readonly UpdateMenu Laender;
    public static readonly UpdateMenu Kirchensteuer;
    public static readonly UpdateMenu Banken;
    public static readonly UpdateMenu Finanzaemter;
    public static readonly UpdateMenu Gemeinden;
    public static readonly UpdateMenu Hebesaetze;
    public static readonly UpdateMenu AfaArten;
    public static readonly UpdateMenu Rechtsformen;
    public static readonly UpdateMenu Konten;
    public static readonly UpdateMenu GliederungenBilanz1;
    public static readonly UpdateMenu GliederungenBilanz2;
    public static readonly UpdateMenu GliederungenBilanz3;
    public static readonly UpdateMenu GliederungenBwa;
    public static readonly UpdateMenu GliederungenEBilanz;
    public static readonly UpdateMenu GliederungenDiFin;
    public static readonly UpdateMenu GliederungenBericht;
    public static readonly UpdateMenu Fachbereiche;
    public static readonly UpdateMenu HeaderFooter;
    public static readonly UpdateMenu Auswertungen;
    public static readonly UpdateMenu InfoBrief;
    public static readonly UpdateMenu Textanlagen;
    public static readonly UpdateMenu Kontenzuordnungen;
    public static readonly UpdateMenu UStVAKontenzuordnungen;
    public static readonly UpdateMenu UStVAVerbuchung;
    public static readonly UpdateMenu Mahnbrief;
    /// <summary>
    /// Holds the entries in the order of the list initializer below, which is the order GetMenuList
    /// returns; it differs from the order of the field declarations.
    /// </summary>
    private static readonly List<UpdateMenu> menuList;
    /// <summary>
    /// Field initializers run before the static constructor body, so the converter exists while the
    /// entries are built. The static constructor then sets it to null, which a static readonly
    /// field allows only there.
    /// </summary>
    private static readonly TypeConverter converter = TypeDescriptor.GetConverter(typeof(UpdateInfoProg));

    private readonly UpdateInfoProg progNr;
    private readonly string bezeichnung;
    private readonly Updater.StammdatenBereiche bereich;
    /// <summary>
    /// Several entries can share one UpdateFile.
    /// </summary>
    private readonly UpdateFile file;
    /// <summary>
    /// Starts true in the constructor and is shared by everyone who uses the static entry.
    /// </summary>
    private bool selected;
    /// <summary>
    /// Holds the default value of UpdateStatus until a caller sets it.
    /// </summary>
    private UpdateStatus status;

    static UpdateMenu()
    {
      // Kirchensteuer reuses UpdateFile.Laender, and Hebesaetze reuses both the Gemeinden area and
      // UpdateFile.Gemeinden, so 25 entries map onto 23 files. The first access to UpdateFile here
      // runs its static constructor, so those fields are already set.
      menuList = new List<UpdateMenu> {
        (Laender = new UpdateMenu(UpdateInfoProg.Laender, Updater.StammdatenBereiche.Laender, UpdateFile.Laender)),
        (Kirchensteuer = new UpdateMenu(UpdateInfoProg.Kirchensteuer, Updater.StammdatenBereiche.Kirchensteuer, UpdateFile.Laender)),
        (Banken = new UpdateMenu(UpdateInfoProg.Banken, Updater.StammdatenBereiche.Banken, UpdateFile.Banken)),
        (Finanzaemter = new UpdateMenu(UpdateInfoProg.Finanzaemter, Updater.StammdatenBereiche.Finanzaemter, UpdateFile.Finanzaemter)),
        (Gemeinden = new UpdateMenu(UpdateInfoProg.Gemeinden, Updater.StammdatenBereiche.Gemeinden, UpdateFile.Gemeinden)),
        (Hebesaetze = new UpdateMenu(UpdateInfoProg.Hebesaetze, Updater.StammdatenBereiche.Gemeinden, UpdateFile.Gemeinden)),
        (AfaArten = new UpdateMenu(UpdateInfoProg.AfaArten, Updater.StammdatenBereiche.AfaArten, UpdateFile.AfaArten)),
        (Rechtsformen = new UpdateMenu(UpdateInfoProg.Rechtsformen, Updater.StammdatenBereiche.Rechtsformen, UpdateFile.Rechtsformen)),
        (Konten = new UpdateMenu(UpdateInfoProg.KontenStSDavonPos, Updater.StammdatenBereiche.Konten, UpdateFile.Konten)),
        (HeaderFooter = new UpdateMenu(UpdateInfoProg.KopfFussZeilen, Updater.StammdatenBereiche.HeaderFooter, UpdateFile.HeaderFooter)),
        (Fachbereiche = new UpdateMenu(UpdateInfoProg.Fachbereiche, Updater.StammdatenBereiche.Fachbereiche, UpdateFile.Fachbereiche)),
        (GliederungenBilanz1 = new UpdateMenu(UpdateInfoProg.GliederungenAbschluss1, Updater.StammdatenBereiche.GliederungenBilanz1, UpdateFile.GliederungenBilanz1)),
        (GliederungenBilanz2 = new UpdateMenu(UpdateInfoProg.GliederungenAbschluss2, Updater.StammdatenBereiche.GliederungenBilanz2, UpdateFile.GliederungenBilanz2)),
        (GliederungenBilanz3 = new UpdateMenu(UpdateInfoProg.GliederungenAbschluss3, Updater.StammdatenBereiche.GliederungenBilanz3, UpdateFile.GliederungenBilanz3)),
        (GliederungenBwa = new UpdateMenu(UpdateInfoProg.GliederungenFibu, Updater.StammdatenBereiche.GliederungenBwa, UpdateFile.GliederungenBwa)),
        (GliederungenEBilanz = new UpdateMenu(UpdateInfoProg.GliederungenEBilanz, Updater.StammdatenBereiche.GliederungenEBilanz, UpdateFile.GliederungenEBilanz)),
        (GliederungenDiFin = new UpdateMenu(UpdateInfoProg.GliederungenDiFin, Updater.StammdatenBereiche.GliederungenDiFin, UpdateFile.GliederungenDiFin)),
        (GliederungenBericht = new UpdateMenu(UpdateInfoProg.BerichtAbschluss, Updater.StammdatenBereiche.GliederungenBericht, UpdateFile.GliederungenBericht)),
        (Auswertungen = new UpdateMenu(UpdateInfoProg.Auswertungen, Updater.StammdatenBereiche.Auswertungen, UpdateFile.Auswertungen)),
        (InfoBrief = new UpdateMenu(UpdateInfoProg.InfoBriefVorlagen, Updater.StammdatenBereiche.InfoBrief, UpdateFile.InfoBrief)),
        (Textanlagen = new UpdateMenu(UpdateInfoProg.Textanlagen, Updater.StammdatenBereiche.Textanlagen, UpdateFile.Textanlagen)),
        (Kontenzuordnungen = new UpdateMenu(UpdateInfoProg.Kontenzuordnung, Updater.StammdatenBereiche.Kontenzuordnung, UpdateFile.Kontenzuordnungen)),
        (Mahnbrief = new UpdateMenu(UpdateInfoProg.MahnbriefVorlagen, Updater.StammdatenBereiche.Mahnbrief, UpdateFile.Mahnbrief)),
        (UStVAKontenzuordnungen = new UpdateMenu(UpdateInfoProg.UStVAKontenzuordnung, Updater.StammdatenBereiche.UStVAKontenzuordnungen, UpdateFile.UStVAKontenzuordnungen)),
        (UStVAVerbuchung = new UpdateMenu(UpdateInfoProg.UStVAVerbuchung, Updater.StammdatenBereiche.UStVAVerbuchung, UpdateFile.UStVAVerbuchung)),
      };
      // The private constructor reads this field, so entries can only be built before this line,
      // that is, inside the list initializer above.
      converter = null;
    }

    /// <summary>
    /// Called only from the static constructor. The display name is fixed at creation from the
    /// converter's string for progNr, and every entry starts selected.
    /// </summary>
    private UpdateMenu(UpdateInfoProg progNr, Updater.StammdatenBereiche bereich, UpdateFile file)
    {
      this.progNr = progNr;
      this.bezeichnung = converter.ConvertToString(progNr);
      this.bereich = bereich;
      this.selected = true;
      this.file = file;
    }

    /// <summary>
    /// Raises PropertyChanged with "Selected" only when the value actually changes, so setting the
    /// same value twice notifies once.
    /// </summary>
    public bool Selected
    {
      get
      {
        return this.selected;
      }
      set
      {
        if (selected != value)
        {
          selected = value;
          OnPropertyChanged(new PropertyChangedEventArgs("Selected"));
        }
      }
    }

    public UpdateInfoProg ProgNr
    {
      get { return this.progNr; }
    }

    /// <summary>
    /// Same rule as Selected: a notification with "Status" is raised only when the new value
    /// differs from the current one.
    /// </summary>
    public UpdateStatus Status
    {
      get { return status; }
      set
      {
        if (status != value)
        {
          status = value;
          OnPropertyChanged(new PropertyChangedEventArgs("Status"));
        }
      }
    }

    public string Bezeichnung
    {
      get { return bezeichnung; }
    }

    public Updater.StammdatenBereiche Bereich
    {
      get { return bereich; }
    }

    public UpdateFile File
    {
      get { return file; }
    }

    /// <summary>
    /// Returns the converted display name, so lists that show items through ToString display
    /// Bezeichnung.
    /// </summary>
    public override string ToString()
    {
      return Bezeichnung;
    }

    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Invokes the handlers with this entry as sender and does nothing when no handler is attached.
    /// </summary>
    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, e);
    }

    /// <summary>
    /// Wraps the static list in a new read-only view on each call. Callers cannot add or remove
    /// entries, but changes to Selected and Status on the entries are seen by everyone.
    /// </summary>
    public static ReadOnlyCollection<UpdateMenu> GetMenuList()
    {
      return menuList.AsReadOnly();
    }
  }
}
