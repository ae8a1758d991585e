/*
 * Serializable data holder for a report entry: the ids of the entry and its position, a change
 * timestamp and four flags about explanations, content and first calculation. Every property has a
 * public getter and an internal setter, so only code inside this assembly can fill it.
 */
using Vallalia.AuthLib;
using System;

namespace Vallalia.Rechnungswesen
{
  [Serializable]
  public class GliederungBerichtFinallySimple
  {
    /// <summary>
    /// The backing fields have no initializers, so an unfilled instance reports 0,
    /// DateTime.MinValue and false.
    /// </summary>
    private long id;
    private long positionId;
    private DateTime aenderungAm;
    private bool hatErlaeuterungen;
    private bool hatInhalt;
    private bool nurErlaeuterung;
    private bool erstberechnung;

    public long Id
    {
      get { return id; }
      internal set { id = value; }
    }

    public long PositionId
    {
      get { return positionId; }
      internal set { positionId = value; }
    }

    public bool NurErlaeuterung
    {
      get { return nurErlaeuterung; }
      internal set { nurErlaeuterung = value; }
    }

    public bool Erstberechnung
    {
      get { return erstberechnung; }
      internal set { erstberechnung = value; }
    }

    public DateTime AenderungAm
    {
      get { return aenderungAm; }
      internal set { aenderungAm = value; }
    }

    public bool HatErlaeuterungen
    {
      get { return hatErlaeuterungen; }
      internal set { hatErlaeuterungen = value; }
    }

    public bool HatInhalt
    {
      get { return hatInhalt; }
      internal set { hatInhalt = value; }
    }
  }
}
