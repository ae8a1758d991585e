/*
 * Produces the text for AfaNet template placeholders. GetAllowedArguments states which argument
 * list each placeholder type accepts, and GetKuerzelValue branches on Typ to build the output
 * strings. Before choosing a branch, GetKuerzelValue raises the baustein's filter event so that a
 * BausteinFilterAfaNet is filled in; some branches later read that filter's flags.
 * CheckKontenwertAuswahl turns a SelectionDialog request into a concrete choice once per baustein
 * and stores it under a class-wide data key. The constructor starts every instance with empty
 * dictionaries, one keyed by bool, address, date range, asset, account or position.
 */
using System;
using System.Collections.Generic;
using Vallalia.Anlag.Lib;
using Vallalia.Beratung.Filter;
using Vallalia.BusinessObjects.Migration;
using Vallalia.DALC;
using Vallalia.DALC.FilterObj;
using Vallalia.DALC.Filters;
using Vallalia.DataSources;
using Vallalia.DataSources.Schema;
using Vallalia.Interfaces;
using Vallalia.Rechnungswesen.FibuAbschluss;
using Vallalia.Rechnungswesen.Lib;
using Vallalia.Security;
using TXTextControl;
using WinForms = System.Windows.Forms;

namespace Vallalia.Beratung
{
    [Serializable]
    partial class BausteinKuerzelAfaNet : BausteinKuerzelBase
    {
        /// <summary>
        /// Two-level lookup: a bool, then a BausteinAdresse. The constructor adds both the true and
        /// the false entry, so indexing with either key finds an inner dictionary without a
        /// missing-key check.
        /// </summary>
        private Dictionary<bool, Dictionary<BausteinAdresse, AfaWgPositionCollection>> loadedAfaPosCollections;

        /// <summary>
        /// Keyed by a pair of dates. KeyValuePair compares both values, so two ranges with the same
        /// start but different ends are separate entries.
        /// </summary>
        private Dictionary<KeyValuePair<DateTime, DateTime>, AfaIabWerte> loadedIabWerte =
            new Dictionary<KeyValuePair<DateTime, DateTime>, AfaIabWerte>();

        /// <summary>
        /// Per asset, holds an inner dictionary of AfaBerichtsBuchung by AfaBerichtsBuchungKey. It
        /// is created empty here.
        /// </summary>
        private Dictionary<AfaWirtschaftsgut, Dictionary<AfaBerichtsBuchungKey, AfaBerichtsBuchung>>
            loadedWgAfaBerichtsBuchungen =
                new Dictionary<AfaWirtschaftsgut, Dictionary<AfaBerichtsBuchungKey, AfaBerichtsBuchung>>();

        /// <summary>
        /// Same shape as the asset dictionary above, but keyed by AfaWgKonto instead of the asset.
        /// </summary>
        private Dictionary<AfaWgKonto, Dictionary<AfaBerichtsBuchungKey, AfaBerichtsBuchung>>
            loadedKtoAfaBerichtsBuchungen =
                new Dictionary<AfaWgKonto, Dictionary<AfaBerichtsBuchungKey, AfaBerichtsBuchung>>();

        /// <summary>
        /// Same shape again, keyed by AfaWgPosition.
        /// </summary>
        private Dictionary<AfaWgPosition, Dictionary<AfaBerichtsBuchungKey, AfaBerichtsBuchung>>
            loadedPositionAfaBerichtsBuchungen =
                new Dictionary<AfaWgPosition, Dictionary<AfaBerichtsBuchungKey, AfaBerichtsBuchung>>();

        /// <summary>
        /// Built from the class name, so every instance of this class uses the same key against a
        /// given baustein. A choice stored by one AfaNet placeholder is therefore read back by the
        /// others on that baustein.
        /// </summary>
        private static readonly string KeyDataSelectionDialog = typeof (BausteinKuerzelAfaNet).Name + "SelectionDialog";

        internal BausteinKuerzelAfaNet(BausteinKuerzelTyp typ)
            : base(typ)
        {
            // Both bool keys are filled in here, so the dictionary is never empty after
            // construction.
            loadedAfaPosCollections = new Dictionary<bool, Dictionary<BausteinAdresse, AfaWgPositionCollection>>();
            loadedAfaPosCollections.Add(true, new Dictionary<BausteinAdresse, AfaWgPositionCollection>());
            loadedAfaPosCollections.Add(false, new Dictionary<BausteinAdresse, AfaWgPositionCollection>());
        }
        
        public override BausteinGruppen Gruppe
        {
            get { return BausteinGruppen.AfaNet; }
        }

        /// <summary>
        /// Returns one argument list per supported type. For Bilanzierungstyp, IabAuswertungstyp,
        /// IabAuswertungsZeitraum and any type not listed, the outer list is empty.
        /// </summary>
        public override List<List<ArgumentenNamen>> GetAllowedArguments()
        {
            List<List<ArgumentenNamen>> result = new List<List<ArgumentenNamen>>();

            if (Typ == BausteinKuerzelTyp.AfaNet)
                result.Add(new List<ArgumentenNamen> {ArgumentenNamen.Nummer});
            else if (Typ == BausteinKuerzelTyp.AfaNetWgTabelle)
            {
                // The asset-table list differs from the account-table list below: it has Zahl1
                // where the other has Zahl2, and it adds Zahl6.
                result.Add(new List<ArgumentenNamen>
                               {
                                   ArgumentenNamen.Tabelle, ArgumentenNamen.Zahl1, ArgumentenNamen.KontenFindung,
                                   ArgumentenNamen.KontenDefinition, ArgumentenNamen.Zahl5, ArgumentenNamen.Zahl6,
                               });
            }
            else if (Typ == BausteinKuerzelTyp.AfaNetKtoTabelle)
            {
                result.Add(new List<ArgumentenNamen>
                               {
                                   ArgumentenNamen.Tabelle, ArgumentenNamen.Zahl2, ArgumentenNamen.KontenFindung,
                                   ArgumentenNamen.KontenDefinition, ArgumentenNamen.Zahl5
                               });
            }
            else if (Typ == BausteinKuerzelTyp.AfaNetSum)
            {
                result.Add(new List<ArgumentenNamen>
                               {
                                   ArgumentenNamen.Zahl1, ArgumentenNamen.Zahl3, ArgumentenNamen.Jahr,
                                   ArgumentenNamen.KontenFindung, ArgumentenNamen.KontenDefinition
                               });
            }
            else if (Typ == BausteinKuerzelTyp.AfaNetIabGesamt)
            {
                result.Add(new List<ArgumentenNamen>
                               {
                                   ArgumentenNamen.Zahl4, ArgumentenNamen.Jahr
                               });
            }
            else if (Typ == BausteinKuerzelTyp.AfaNetAnlagenspiegel)
            {
                result.Add(new List<ArgumentenNamen>
                               {
                                   ArgumentenNamen.Tabelle, ArgumentenNamen.Boolean1, ArgumentenNamen.Zahl5
                               });
            }
            else if (Typ == BausteinKuerzelTyp.AfaNetBilanzierungstyp)
            {
            }
            else if (Typ == BausteinKuerzelTyp.AfaNetIabGesamtAufstockung)
            {
                result.Add(new List<ArgumentenNamen>
                               {
                                   ArgumentenNamen.Tabelle, ArgumentenNamen.Boolean2
                               });
            }
            else if (Typ == BausteinKuerzelTyp.AfaNetIabGeplanteInvestitionen)
            {
                result.Add(new List<ArgumentenNamen>
                               {
                                   ArgumentenNamen.Tabelle
                               });              
            }
            else if (Typ == BausteinKuerzelTyp.AfaNetIabAuswertungstyp)
            {
            }
            else if (Typ == BausteinKuerzelTyp.AfaNetIabAuswertungsZeitraum)
            {
            }
            else if (Typ == BausteinKuerzelTyp.AfaNetWirtschaftsgutIabs)
            {
                result.Add(new List<ArgumentenNamen> { ArgumentenNamen.Tabelle });
            }

            return result;
        }

        /// <summary>
        /// Returns a list of strings. Only the plain AfaNet branch can add several entries. The
        /// IabAuswertungsZeitraum branch may add none. Every other branch adds exactly one.
        /// </summary>
        public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            List<string> result = new List<string>();
            // The filter is created for the current Typ and filled in by whatever handles the
            // baustein's filter event. Its flags are read only after this call returns.
            BausteinFilterAfaNet bausteinFilter = new BausteinFilterAfaNet(Typ);
            baustein.OnBausteinFilter(new BausteinFilterEventArgs(bausteinFilter));

            if (Typ == BausteinKuerzelTyp.AfaNet)
                result.AddRange(GetAfaNetValue(baustein, arguments));
            else if (Typ == BausteinKuerzelTyp.AfaNetWgTabelle)
                result.Add(GetWgTabelleValue(baustein, arguments));
            else if (Typ == BausteinKuerzelTyp.AfaNetKtoTabelle)
                result.Add(GetKtoTabelleValue(baustein, arguments));
            else if (Typ == BausteinKuerzelTyp.AfaNetSum)
                result.Add(GetAfaSumValue(baustein, arguments));
            else if (Typ == BausteinKuerzelTyp.AfaNetIabGesamt)
                result.Add(GetIabGesamtValue(baustein, arguments));
            else if (Typ == BausteinKuerzelTyp.AfaNetAnlagenspiegel)
                result.Add(GetAnlagenspiegelValue(baustein, arguments));
            else if (Typ == BausteinKuerzelTyp.AfaNetBilanzierungstyp)
            {
                // Maps the baustein's Kontenwert to a label: Bilanz gives "Handelsrecht", BilanzST
                // gives "Steuerrecht", and any other value gives an empty string.
                if (baustein.Kontenwert == KontenwertArt.Bilanz)
                    result.Add("Handelsrecht");
                else if (baustein.Kontenwert == KontenwertArt.BilanzST)
                    result.Add("Steuerrecht");
                else
                    result.Add(string.Empty);
            }
            else if (Typ == BausteinKuerzelTyp.AfaNetIabGesamtAufstockung)
                result.Add(GetIabGesamtAufstockungValue(baustein, arguments, false));
            else if (Typ == BausteinKuerzelTyp.AfaNetIabGeplanteInvestitionen)
                result.Add(GetIabGesamtAufstockungValue(baustein, arguments, true));
            else if (Typ == BausteinKuerzelTyp.AfaNetIabAuswertungstyp)
            {
                // Flags are checked in a fixed order. GesamtansichtIab wins over
                // HinzurechnungAktWj, which wins over RgmImAktWj. If none is set, "Bildung bis" is
                // returned.
                if (bausteinFilter.GesamtansichtIab)
                    result.Add("Gesamtansicht");
                else if (bausteinFilter.HinzurechnungAktWj)
                    result.Add("Hinzurechnung im Wirtschaftsjahr");
                else if (bausteinFilter.RgmImAktWj)
                    result.Add("RGM im Wirtschaftsjahr");
                else
                    result.Add("Bildung bis");
                
            }
            else if (Typ == BausteinKuerzelTyp.AfaNetIabAuswertungsZeitraum)
            {
                DateTime zeitraumFrom, zeitraumTo;
                // If no period can be found, nothing is added and the result list stays empty.
                if (baustein.TryGetZeitraum(arguments, baustein.BausteinAdresse, Typ, baustein.StichTagBilanz, true, out zeitraumFrom, out zeitraumTo))
                {
                    // In the three in-year modes, the output is a "from - to" range of short
                    // dates. Otherwise only the end date is shown. When GesamtansichtIab is set,
                    // neither condition matches and nothing is added.
                    if (bausteinFilter.HinzurechnungAktWj || bausteinFilter.GeplanteInvestitionenAktWj || bausteinFilter.RgmImAktWj)
                        result.Add(string.Format("{0} - {1}", zeitraumFrom.ToShortDateString(), zeitraumTo.ToShortDateString()));
                    else if (!bausteinFilter.GesamtansichtIab && !bausteinFilter.HinzurechnungAktWj)
                        result.Add(zeitraumTo.ToShortDateString());
                }
            }
            else if( Typ == BausteinKuerzelTyp.AfaNetWirtschaftsgutIabs) 
                result.Add(GetWgIabValue(baustein, arguments, false));
            else
                result.Add(string.Format("Unbekannter Kürzel {0}!", Typ.Nummer));

            return result;
        }

        /// <summary>
        /// Any input other than SelectionDialog is returned unchanged. For SelectionDialog, the
        /// steps run in order. A baustein that is not BilMoG gets Steuerbilanz without a prompt.
        /// Next, a previously stored choice is reused. In OfflineNavision mode, SelectionDialog is
        /// returned unchanged and no dialog is shown. Only then is the dialog displayed.
        /// </summary>
        private KontenwertAuswahl CheckKontenwertAuswahl(Baustein baustein, KontenwertAuswahl wertAuswahl)
        {
            if (wertAuswahl == KontenwertAuswahl.SelectionDialog)
            {
                if (!Baustein.IsBilMoG(baustein, baustein.BausteinAdresse))
                    return KontenwertAuswahl.Steuerbilanz;

                object oldValue = baustein.GetData(KeyDataSelectionDialog);
                if (oldValue is KontenwertAuswahl)
                    return (KontenwertAuswahl)oldValue;

                if (AuthContext.Mode == AuthenticationMode.OfflineNavision)
                    return wertAuswahl;

                // The dialog offers only Bilanz and BilanzST, but the switch below also maps Fibu.
                // Any other value maps to Default.
                using (FormWerteartAuswahl frm = new FormWerteartAuswahl(
                    new[] { KontenwertArt.Bilanz, KontenwertArt.BilanzST }, "Auswahl Bereich vallalia.anlag",
                            "Bitte wählen Sie, aus welchem Bereich die Werte aus anlag³ herangezogen werden sollen."))
                {
                    if (ShowDialog(baustein, frm) == WinForms.DialogResult.OK)
                    {
                        KontenwertAuswahl result;
                        switch (frm.WertArt)
                        {
                            case KontenwertArt.Fibu:
                                result = KontenwertAuswahl.Fibu;
                                break;
                            case KontenwertArt.Bilanz:
                                result = KontenwertAuswahl.Handelsbilanz;
                                break;
                            case KontenwertArt.BilanzST:
                                result = KontenwertAuswahl.Steuerbilanz;
                                break;
                            default:
                                result = KontenwertAuswahl.Default;
                                break;
                        }

                        // The choice is stored only after OK. If the dialog is cancelled, control
                        // falls through and SelectionDialog is returned, so the next call asks
                        // again.
                        baustein.SetData(KeyDataSelectionDialog, result);
                        return result;
                    }
                }
            }
            return wertAuswahl;
        }

        /// <summary>
        /// Returns true for the six listed origins and false for every other AfaNetWgHerkunft
        /// value.
        /// </summary>
        private bool IsIabHerkunft(AfaNetWgHerkunft herkunft)
        {
            switch (herkunft)
            {
                case AfaNetWgHerkunft.ZeitraumMitIAB:
                case AfaNetWgHerkunft.ZeitraumOhneIAB:
                case AfaNetWgHerkunft.AkzugAbgangKonto_MitFiljahrIabImUnterjahr:
                case AfaNetWgHerkunft.ZuschreibungKonto_MitFiljahrIabImUnterjahr:
                case AfaNetWgHerkunft.AkzugAbgangKonto_OhneFiljahrIabImUnterjahr:
                case AfaNetWgHerkunft.ZuschreibungKonto_OhneFiljahrIabImUnterjahr:
                    return true;
            }

            return false;
        }
    }
}
