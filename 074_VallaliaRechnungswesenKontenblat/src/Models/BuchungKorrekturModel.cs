/*
 * Builds the correction history of one booking for display. On construction it loads the stored
 * corrections for the booking's balance id and wraps each with its resolved user name, tax key and
 * both fiscal-year accounts. It sorts them by correction number and appends the booking itself
 * last. Each entry then gets its amount change relative to the previous entry. Creator and
 * modifier details are read live from the booking's balance record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
  internal sealed class BuchungKorrekturModel : INotifyPropertyChanged
  {

    #region Fields
    private List<IKorrektur> _korrekturen;
    #endregion Fields

    #region Constructors
    public BuchungKorrekturModel(KontoblattModel kontoblatt, KontoNode kontoNode, Buchung buchung)
    {
      Kontoblatt = kontoblatt;
      KontoNode = kontoNode;
      Buchung = buchung;
      Korrekturen = LoadKorrekturen();

    }
    #endregion Constructors


    #region Methods

    private List<IKorrektur> LoadKorrekturen()
    {
      var l = new List<IKorrektur>();

      // Both account lookups index the node's fiscal year with the correction's account ids.
      var kb = Kontoblatt.SystemModel.DataModel.LoadKorrekturen(Buchung.BuchungBilanz.BuchungId).Select(bbb => new KorrekturBuchungModel(bbb, Kontoblatt.SystemModel.DataModel.UserNameFrom(bbb.GeaendertVon), Kontoblatt.SystemModel.SteuerSchluessel(bbb.SteuerschluesselId, bbb.Belegdatum), KontoNode.WirtschaftsJahr[bbb.KontoId], KontoNode.WirtschaftsJahr[bbb.GKontoId]));

      l.AddRange(kb.OrderBy(k => k.KorrekturNummer, new LogicalStringComparer()));

      // The current booking goes last, so the list runs from the earliest stored correction to the
      // present state.
      l.Add(Buchung);

      // The list is never empty because the booking was just added. The first entry's change is
      // its whole amount. For example, amounts 100, 120 and 90 give changes 100, 20 and -30.
      l[0].KorrekturVeraenderung = l[0].Betrag;
      for (int i = 1; i < l.Count; i++)
      {
        l[i].KorrekturVeraenderung = l[i].Betrag - l[i - 1].Betrag;

      }

      return l;
    }

    #endregion Methods

    #region Properties
    private KontoNode KontoNode { get; }
    public KontoblattModel Kontoblatt { get; }
    public Buchung Buchung { get; }

    public long ErfassungsNummer
    {
      get { return Buchung.ErfassungsNummer; }
    }

    public string Header
    {

      get { return "Korrekturübersicht zu Erfassung " + ErfassungsNummer; }


    }

    public List<IKorrektur> Korrekturen
    {
      get { return _korrekturen; }
      set
      {
        // List<T> does not override Equals, so only a different list instance counts as a change.
        if (Equals(value, _korrekturen)) return;
        _korrekturen = value;
        OnPropertyChanged(nameof(Korrekturen));
        // The creator and modifier properties are also announced, so bound views refresh them
        // along with the list.
        OnPropertyChanged(nameof(Ersteller));
        OnPropertyChanged(nameof(Erstellt));
        OnPropertyChanged(nameof(Aenderer));
        OnPropertyChanged(nameof(Geaendert));
      }
    }

    public string Ersteller
    {
      get { return Kontoblatt.SystemModel.DataModel.UserNameFrom(Buchung.BuchungBilanz.ErstelltVon); }

    }

    public string Aenderer
    {
      get { return Kontoblatt.SystemModel.DataModel.UserNameFrom(Buchung.BuchungBilanz.GeaendertVon); }

    }

    public DateTime Erstellt
    {
      get { return Buchung.BuchungBilanz.ErstelltAm; }

    }

    public DateTime Geaendert
    {
      get { return Buchung.BuchungBilanz.GeaendertAm; }
    }



    #endregion Properties

    #region Events

    public event PropertyChangedEventHandler PropertyChanged;

    [NotifyPropertyChangedInvocator]
    private void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion Events
  }
}
