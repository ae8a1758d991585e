/*
 * Turns a text-block abbreviation of the tax-office group into strings for the current client's
 * tax offices: office name, tax type, tax number, address parts or bank details. GetKuerzelValue
 * resolves the client address through GetAdresse and picks the client's tax-office entries through
 * GetFinanzaemter. It then looks up each office's master record in baustein.GetFinanzaemter() by
 * office number. GetFinanzaemter filters the entries by office numbers or by tax-type names, or by
 * a selection made in a dialog at run time.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Beratung.Objects;
using Vallalia.BusinessObjects;
using Vallalia.DataHandling;
using Vallalia.COM.Interop;

namespace Vallalia.Beratung
{
  [Serializable]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class BausteinKuerzelFinanzaemter : BausteinKuerzelBase
  {
    /// <summary>
    /// Maps tax-type names given as text arguments to tax-type values when GetFinanzaemter filters
    /// by Steuerart.
    /// </summary>
    private readonly SteuerArtCollection steuerArten;

    internal BausteinKuerzelFinanzaemter(BausteinKuerzelTyp typ)
      : base(typ)
    {
      steuerArten = new SteuerArtCollection();
    }

    public override BausteinGruppen Gruppe
    {
      get { return BausteinGruppen.Finanzaemter; }
    }

    /// <summary>
    /// Returns three alternative argument sets, one for each way of choosing offices: numbers,
    /// run-time dialog, or tax type. For FinanzaemterBank, Zahl1, which selects the bank detail, is
    /// appended to each set. The lists were added to retVal by reference, so appending after Add
    /// still changes the returned sets.
    /// </summary>
    public override List<List<ArgumentenNamen>> GetAllowedArguments()
    {
      List<List<ArgumentenNamen>> retVal = new List<List<ArgumentenNamen>>();

      List<ArgumentenNamen> p = new List<ArgumentenNamen>(new[] { ArgumentenNamen.Nummern });
      retVal.Add(p);

      List<ArgumentenNamen> r = new List<ArgumentenNamen>(new[] { ArgumentenNamen.Runtime });
      retVal.Add(r);

      List<ArgumentenNamen> t = new List<ArgumentenNamen>(new[] { ArgumentenNamen.Steuerart });
      retVal.Add(t);

      if (Typ == BausteinKuerzelTyp.FinanzaemterBank)
      {
        p.Add(ArgumentenNamen.Zahl1);
        r.Add(ArgumentenNamen.Zahl1);
        t.Add(ArgumentenNamen.Zahl1);
      }

      return retVal;
    }

    /// <summary>
    /// For a VbAdresse with a nonzero client number, the client's own address is used when it can
    /// be found. In every other case the block's address is returned unchanged.
    /// </summary>
    private BausteinAdresse GetAdresse(Baustein baustein)
    {
      BausteinAdresse adresse = baustein.BausteinAdresse;
      if (adresse.Typ == BausteinAdresse.BausteinAdresseTyp.VbAdresse)
      {
        if (adresse.VbAdresse.Mandantennummer != 0)
        {
          BausteinAdresse man = baustein.GetMandant(adresse.VbAdresse.Mandantennummer, true);
          if (man != null)
            adresse = man;
        }
      }

      return adresse;
    }

    /// <summary>
    /// If the office master data cannot be obtained, the result is the single error message.
    /// Otherwise every branch adds exactly one string per selected entry, so an office missing from
    /// the master data yields a placeholder text or an empty string, and the list stays aligned
    /// with the selection.
    /// </summary>
    public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
    {
      List<string> retVal = new List<string>();

      BausteinFinanzamt finanzamt;
      BausteinAdresse adresse = GetAdresse(baustein);
      BausteinFinanzaemter fins = baustein.GetFinanzaemter();
      if (fins != null)
      {
        var finList = GetFinanzaemter(baustein, adresse, arguments);
        if (Typ == BausteinKuerzelTyp.FinanzaemterAll)
        {
          foreach (var fin in finList)
          {
            // Builds a three-line block: office name (or the unknown-office text), tax type and
            // tax number, separated by the block's current line break.
            string s = string.Empty;
            if ((finanzamt = fins[fin.FinanzamtsNummer]) != null)
              s = finanzamt.Name + baustein.CurrentZeilenumbruch();
            else
              s = "Unbekanntes Finanzamt!" + baustein.CurrentZeilenumbruch();

            s += fin.SteuerArt + baustein.CurrentZeilenumbruch();
            s += "Steuernummer: " + fin.Steuernummer;


            retVal.Add(s);
          }
        }
        else if (Typ == BausteinKuerzelTyp.FinanzaemterName)
        {
          foreach (var fin in finList)
          {
            if ((finanzamt = fins[fin.FinanzamtsNummer]) != null)
              retVal.Add(finanzamt.Name);
            else
              retVal.Add("Unbekanntes Finanzamt!");
          }
        }
        else if (Typ == BausteinKuerzelTyp.FinanzaemterNummern)
        {
          foreach (var fin in finList)
            retVal.Add(fin.FinanzamtsNummer.ToString());
        }
        else if (Typ == BausteinKuerzelTyp.Steuerarten)
        {
          foreach (var fin in finList)
            retVal.Add(fin.SteuerArt.ToString());
        }
        else if (Typ == BausteinKuerzelTyp.Steuernummern)
        {
          foreach (var fin in finList)
            retVal.Add(fin.Steuernummer);
        }
        else if (Typ == BausteinKuerzelTyp.FinanzaemterBundesland)
        {
          foreach (var fin in finList)
          {
            BausteinAnschrift anschrift;
            if ((anschrift = FinanzamtAdresse(baustein, fin.FinanzamtsNummer)) != null)
              retVal.Add(anschrift.Bundesland);
            else
              retVal.Add(string.Empty);
          }
        }
        else if (Typ == BausteinKuerzelTyp.FinanzaemterStrasse)
        {
          foreach (var fin in finList)
          {
            BausteinAnschrift anschrift;
            if ((anschrift = FinanzamtAdresse(baustein, fin.FinanzamtsNummer)) != null)
              retVal.Add(anschrift.StrasseNr);
            else
              retVal.Add(string.Empty);
          }
        }
        else if (Typ == BausteinKuerzelTyp.FinanzaemterPLZ)
        {
          foreach (var fin in finList)
          {
            BausteinAnschrift anschrift;
            if ((anschrift = FinanzamtAdresse(baustein, fin.FinanzamtsNummer)) != null)
              retVal.Add(anschrift.Postleitzahl);
            else
              retVal.Add(string.Empty);
          }
        }
        else if (Typ == BausteinKuerzelTyp.FinanzaemterOrt)
        {
          foreach (var fin in finList)
          {
            BausteinAnschrift anschrift;
            if ((anschrift = FinanzamtAdresse(baustein, fin.FinanzamtsNummer)) != null)
              retVal.Add(anschrift.Ort);
            else
              retVal.Add(string.Empty);
          }
        }
        else if (Typ == BausteinKuerzelTyp.FinanzaemterBank)
        {
          // Zahl1 is cast to the bank-detail selector, and a missing argument counts as 0. A
          // number matching none of the listed cases adds an empty string.
          BausteinFinanzamtBankverbindung bankteil = (BausteinFinanzamtBankverbindung)(int)(arguments[ArgumentenNamen.Zahl1] != null ? arguments[ArgumentenNamen.Zahl1].Zahl : 0);
          foreach (var fin in finList)
          {
            if ((finanzamt = fins[fin.FinanzamtsNummer]) != null)
            {
              switch (bankteil)
              {
                case BausteinFinanzamtBankverbindung.Bankleitzahl:
                  retVal.Add(finanzamt.Bankleitzahl.ToString());
                  break;
                case BausteinFinanzamtBankverbindung.Bankname:
                  retVal.Add(finanzamt.Bankbezeichnung);
                  break;
                case BausteinFinanzamtBankverbindung.Kontonummer:
                  retVal.Add(finanzamt.BankKontonummer.ToString());
                  break;
                case BausteinFinanzamtBankverbindung.BIC:
                  retVal.Add(finanzamt.BankBic);
                  break;
                case BausteinFinanzamtBankverbindung.IBAN:
                  retVal.Add(finanzamt.BankIban);
                  break;
                default:
                  retVal.Add(string.Empty);
                  break;
              }
            }
            else
              retVal.Add("Unbekanntes Finanzamt!");
          }
        }
        else
          retVal.Add(string.Format("Unbekanntes Finanzamtkürzel {0}!", Typ.Nummer));
      }
      else
        retVal.Add("Finanzämter konnten nicht ermittelt werden!");

      return retVal;
    }

    /// <summary>
    /// Looks up the office master data again on each call and returns the office's address, or null
    /// when the office number is unknown.
    /// </summary>
    private BausteinAnschrift FinanzamtAdresse(Baustein baustein, int finnummer)
    {
      BausteinFinanzaemter fins = baustein.GetFinanzaemter();
      BausteinFinanzamt fin = fins[finnummer];
      if (fin != null)
        return baustein.GetAnschrift(fin);
      else
        return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public BausteinPersonFinanzamt[] GetFinanzaemter(Baustein baustein, BausteinAdresse adresse, ArgumentNameCollection arguments)
    {
      List<BausteinPersonFinanzamt> retList = new List<BausteinPersonFinanzamt>();

      decimal[] iAr = new decimal[0];
      string[] sAr = new string[0];
      if (arguments[ArgumentenNamen.Nummern] != null ||
         arguments[ArgumentenNamen.Steuerart] != null ||
         arguments[ArgumentenNamen.Runtime] != null)
      {
        BausteinPersonFinanzaemter fins;
        SteuerArtCollection.SteuerArt sa;
        if (arguments[ArgumentenNamen.Nummern] != null)
        {
          if (arguments[ArgumentenNamen.Nummern].IsArray)
            iAr = arguments[ArgumentenNamen.Nummern].ZahlArray;
          else
            iAr = new decimal[] { arguments[ArgumentenNamen.Nummern].Zahl };
        }
        else if (arguments[ArgumentenNamen.Steuerart] != null)
        {
          if (arguments[ArgumentenNamen.Steuerart].IsArray)
            sAr = arguments[ArgumentenNamen.Steuerart].TextArray;
          else
            sAr = new string[] { arguments[ArgumentenNamen.Steuerart].Text };
        }
        else if (arguments[ArgumentenNamen.Runtime] != null &&
          arguments[ArgumentenNamen.Runtime].Boolean)
        {
          if (Vallalia.Security.AuthContext.Mode != Vallalia.Security.AuthenticationMode.KanzleiView) // guess: other-version Read, the read-only view mode
          {
            using (FormFinanzaemter frm = new FormFinanzaemter(baustein, adresse, baustein.GetFinanzaemter()))
            {
              // The dialog returns either office numbers or tax types, so exactly one of iAr or
              // sAr can be filled after OK.
              if (ShowDialog(baustein, frm) == DialogResult.OK)
              {
                if (frm.SelectedTyp == FormFinanzaemter.SelectedFinTyps.Finanzamt)
                  iAr = frm.SelectedFinanzamt;
                else
                  sAr = frm.SelectedSteuerart;
              }
            }
          }
        }

        fins = baustein.GetFinanzaemterMandant(adresse);
        // Office numbers are matched by value. A requested number that no office of this client
        // carries is ignored.
        if (iAr.Length > 0)
          retList.AddRange(fins.Where(x => iAr.Any(y => y == x.FinanzamtsNummer)));
        else if (sAr.Length > 0)
          retList.AddRange(fins.Where(x => sAr.Any(y => (sa = steuerArten[y]) != null && x.SteuerArt == sa.Art)));
      }
      else
      {
        retList.AddRange(baustein.GetFinanzaemterMandant(adresse));
      }

      return retList.ToArray();
    }

    /// <summary>
    /// This override and the three below pass their arguments straight to the base class and add no
    /// behaviour of their own.
    /// </summary>
    public override bool IsSelectable(Baustein baustein, Bausteintext bausteintext, out string oneSelectableObject)
    {
      return base.IsSelectable(baustein, bausteintext, out oneSelectableObject);
    }

    public override bool SameSelection(Baustein baustein, Bausteintext btCheck1, Bausteintext btCheck2)
    {
      return base.SameSelection(baustein, btCheck1, btCheck2);
    }

    public override bool SelectionDialog(Baustein baustein, Bausteintext bausteintext, ref string selected)
    {
      return base.SelectionDialog(baustein, bausteintext, ref selected);
    }

    public override bool PreSelection(Baustein baustein, Bausteintext bausteintext, string selected)
    {
      return base.PreSelection(baustein, bausteintext, selected);
    }
  }
}
