/*
 * Turns an AfaGesetz, an optional AfaArt and an optional AfaArtGueltigkeit into a serializable
 * read-only snapshot. The constructor copies every value once, and the getters only return the
 * copied fields. Only the gesetz is required. A missing art leaves id 0, a null name and both
 * flags false.
 */
using Vallalia;
using DrariRia;
using System;

namespace Vallalia.Rechnungswesen
{
  [Serializable]
  public class AfaWebGesetzAfaArt
  {
    private string gesetzBezeichnung;
    private long gesetzId;
    private long afaartid;
    private string afaartBezeichnung;
    private string gesetzLandKuerzel;
    private DateTime gueltigAb;
    private DateTime gueltigBis;
    private int monateHb;
    private int monateSb;
    private AfaArtGueltigkeit gueltigkeit;
    private ArtenAfa folgejahreSb;
    private ArtenAfa folgejahreHb;
    private bool isPool;
    private bool isGwg;

    public AfaWebGesetzAfaArt(AfaGesetz gesetz, AfaArt art, AfaArtGueltigkeit gueltigkeit)
    {
      if (gesetz == null)
      {
        throw new ArgumentNullException("gesetz");
      }

      gesetzBezeichnung = gesetz.Paragraph;
      gesetzId = gesetz.Id;
      // The country code is an empty string, not null, when the law has no country attached.
      gesetzLandKuerzel = gesetz.AfaGesetzLand != null ? gesetz.AfaGesetzLand.ISOCode2 : string.Empty;

      if (art != null)
      {
        afaartid = art.Id;
        afaartBezeichnung = art.Bezeichnung;
        isPool = art.IsPoolGwg;
        isGwg = art.IsGWG;
      }

      // Without a validity, both months are 0 and both follow-up types are Keine.
      if (gueltigkeit != null)
      {
        gueltigAb = gueltigkeit.AfaArtGueltigVon;
        gueltigBis = gueltigkeit.AfaArtGueltigBis;
        // HGB duration feeds the Hb fields and EStG duration feeds the Sb fields. Either
        // calculation may be missing on its own, which gives 0 months and Keine for that side
        // only.
        monateHb = gueltigkeit.BerechnungHGB != null ? gueltigkeit.BerechnungHGB.Abschreibungsdauer : 0;
        monateSb = gueltigkeit.BerechnungEStG != null ? gueltigkeit.BerechnungEStG.Abschreibungsdauer : 0;
        // Folgejahre is cast straight to ArtenAfa, so its numeric value has to line up with an
        // ArtenAfa member.
        folgejahreSb = gueltigkeit.BerechnungEStG != null ? (ArtenAfa)gueltigkeit.BerechnungEStG.Folgejahre : ArtenAfa.Keine;
        folgejahreHb = gueltigkeit.BerechnungHGB != null ? (ArtenAfa)gueltigkeit.BerechnungHGB.Folgejahre : ArtenAfa.Keine;

        this.gueltigkeit = gueltigkeit;
      }
      else
      {
        // Both bounds become DateTime.MaxValue rather than MinValue, so any real date compares as
        // earlier than GueltigAb.
        gueltigAb = DateTime.MaxValue;
        gueltigBis = DateTime.MaxValue;
      }
    }


    public ArtenAfa FolgejahrSb
    {
      get { return folgejahreSb; }
    }

    public ArtenAfa FolgejahrHb
    {
      get { return folgejahreHb; }
    }

    public DateTime GueltigAb
    {
      get { return gueltigAb; }
    }

    public DateTime GueltigBis
    {
      get { return gueltigBis; }
    }

    public int MonateHb
    {
      get { return monateHb; }
    }

    public int MonateSb
    {
      get { return monateSb; }
    }

    public string GesetzBezeichnung
    {
      get { return gesetzBezeichnung; }
    }

    public string GesetzLandKuerzel
    {
      get { return gesetzLandKuerzel; }
    }

    public string AfaArtBezeichnung
    {
      get { return afaartBezeichnung; }
    }

    public long AfaartId
    {
      get { return afaartid; }
    }

    public long GesetzId
    {
      get { return gesetzId; }
    }

    public bool IsGwg
    {
      // Example: isGwg true and isPool true gives IsGwg false and IsPoolGwg true.
      get { return isGwg && !isPool; } // poolgut hat sein eigenes Kennzeichen
    }

    public bool IsPoolGwg
    {
      get { return isPool; }
    }
  }
}
