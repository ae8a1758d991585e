/*
 * Resolves the Gesellschafter-group Kuerzel of a Baustein into output strings. GetKuerzelValue
 * first asks GetGesellschafter for the shareholders to use. That lookup tries, in order, a filter
 * filled through the Baustein's filter event, then numbers or a runtime selection dialog from the
 * arguments, and finally the number supplied by the Baustein's need-shareholder event. The value
 * is then chosen by Typ: most branches emit one string per selected shareholder, while the table,
 * Typenbezeichnung and unknown cases emit a single string. The Verknuepfung case hooks the filter
 * event for a while, so that nested Kuerzel resolve against one shareholder at a time.
 */
using System;
using System.Collections.Generic;
using Vallalia.Beratung.Objects;
using DrariRia;
using Vallalia.Rechnungswesen;
using Vallalia.Beratung.Tabellarisch;
using Vallalia.Security;
using Vallalia.Common;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia.Beratung.Filter;

namespace Vallalia.Beratung
{
    /// <summary>
    /// One class serves every Kuerzel type of the Gesellschafter group. The Typ handed to the
    /// constructor decides which branch of GetAllowedArguments and GetKuerzelValue applies.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BausteinKuerzelGesellschafter : BausteinKuerzelBase
    {
        #region Construktor

        /// <summary>
        /// The typ passed to the base becomes the Typ that every branch in this class compares
        /// against.
        /// </summary>
        internal BausteinKuerzelGesellschafter(BausteinKuerzelTyp typ) : base(typ) { }

        #endregion

        #region Overrides

        /// <summary>
        /// Gibt die Gruppe zurück, zu der dieses Baustein-Kürzel gehört
        /// <para>Erwartungswert</para>
        /// </summary>
        public override BausteinGruppen Gruppe
        {
            // Constant for every Typ of this class, so all instances report the same group.
            get { return BausteinGruppen.Gesellschafter; }
        }

        /// <summary>
        /// Gibt alle erlaubten Argumente-Kombinationen zurück
        /// <para>Erwartungswert:</para>
        /// <para><see cref="ArgumentNameCollection.Create(ArgumentenNamen)"/> mit <see cref="ArgumentenNamen.Nummern"/> und <see cref="ArgumentenNamen.Runtime"/></para>
        /// <para><see cref="ArgumentNameCollection.Create(ArgumentenNamen)"/> mit <see cref="ArgumentenNamen.Runtime"/></para>
        /// </summary>
        /// <returns></returns>
        public override List<List<ArgumentenNamen>> GetAllowedArguments()
        {
            // Each inner list is one accepted argument combination. For GesellTypenbezeichnung
            // nothing is added, so the returned outer list is empty.
            List<List<ArgumentenNamen>> allowed = new List<List<ArgumentenNamen>>();

            // In the specific branches, Runtime is paired with the one or two arguments that
            // branch's value needs. Every Typ not named here falls to the final branch, which
            // offers Nummern alone or Runtime alone.
            if (Typ == BausteinKuerzelTyp.GesellschafterTabelle)
            {
                // .Gesellschafter.Tabelle.x
                allowed.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Runtime, ArgumentenNamen.Tabelle }));
            }
            else if (Typ == BausteinKuerzelTyp.GesellLand)
            {
                // .Gesellschafter.Land.x
                allowed.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Runtime, ArgumentenNamen.Zahl1 }));
            }
            else if (Typ == BausteinKuerzelTyp.GesellBeteiligungsschluessel)
            {
                // .Gesellschafter.Beteiligungsschluessel.x
                allowed.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Runtime, ArgumentenNamen.MonatFest, ArgumentenNamen.Zahl2 }));
            }
            else if (Typ == BausteinKuerzelTyp.GesellschafterVornameName)
            {
                // .Gesellschafter.VornameName.x
                allowed.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Runtime, ArgumentenNamen.Boolean1 }));
            }
            else if (Typ == BausteinKuerzelTyp.GesellTypenbezeichnung)
            {
                // .Gesellschafter.Typenbezeichnung
            }
            else if (Typ == BausteinKuerzelTyp.GesellVerknuepfung)
            {
                // .Gesellschafter.Verknuepfung.x
                allowed.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Runtime, ArgumentenNamen.Text1 }));
            }
            else
            {
                // .Gesellschafter.Adresse
                // .Gesellschafter.Adresse.Anrede
                // .Gesellschafter.Adresse.Branche
                // .Gesellschafter.Adresse.Name
                // .Gesellschafter.Adresse.Ort
                // .Gesellschafter.Adresse.PLZ
                // .Gesellschafter.Adresse.PLZOrt
                // .Gesellschafter.Adresse.Strasse
                // .Gesellschafter.Adresse.Titel
                // .Gesellschafter.Adresse.Vorname
                allowed.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Nummern }));

                // .Gesellschafter.x
                allowed.Add(new List<ArgumentenNamen>(new ArgumentenNamen[] { ArgumentenNamen.Runtime }));
            }
            
            // A new list is built on each call, so callers may change it without affecting later
            // calls.
            return allowed;
        }

        /// <summary>
        /// Produces the text for this Kuerzel. Shareholders are resolved once and the value is then
        /// chosen by Typ. The result order follows gesellList, so entry i belongs to shareholder i
        /// in the per-shareholder branches. An empty selection gives an empty result in those
        /// branches. The table branch gives an empty string and Typenbezeichnung still gives its
        /// label. An unrecognised Typ yields a single error text containing Typ.Nummer.
        /// </summary>
        public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            List<string> result = new List<string>();

            // Resolved before the Typ dispatch and shared by every branch, including branches such
            // as Typenbezeichnung that never read it. The array may be empty, for example when the
            // runtime dialog is cancelled.
            Vallalia.Beratung.Objects.BausteinGesellschafter[] gesellList = GetGesellschafter(baustein, arguments);
            
            // The Adresse text is composed by AdressenValueCreator from both the BaAdresse and the
            // BaAnschrift of each shareholder.
            if (Typ == BausteinKuerzelTyp.GesellschafterAll)
            {
                // .Gesellschafter.Adresse
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(AdressenValueCreator.Adresse(baustein, gesell.BaAdresse, gesell.BaAnschrift));
            }
            else if (Typ == BausteinKuerzelTyp.GesellAdrAnrede)
            {
                // .Gesellschafter.Adresse.Anrede
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(gesell.BaAdresse.PersonAnrede);
            }
            else if (Typ == BausteinKuerzelTyp.GesellschafterVornameName)
            {
                // .Gesellschafter.VornameName.x
                bool useTitel = arguments[ArgumentenNamen.Boolean1] != null ? arguments[ArgumentenNamen.Boolean1].Boolean : false;

                // useTitel is false when Boolean1 is absent, so only the full name is written.
                // When it is set, the first title is passed through Strings.AppendText with a
                // space and put in front of the name.
                foreach (BausteinGesellschafter gesell in gesellList)
                {
                    if (useTitel)
                        result.Add(Strings.AppendText(gesell.BaAdresse.PersonTitel1," ") + gesell.BaAdresse.PersonFullName(true));
                    else
                        result.Add(gesell.BaAdresse.PersonFullName(true));
                }
                        
            }
            else if (Typ == BausteinKuerzelTyp.GesellBranche)
            {
                // Branche
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(gesell.BaAdresse.PersonBranche);
            }
            else if (Typ == BausteinKuerzelTyp.GesellschafterNummer)
            {
                // .Gesellschafter.Nummer
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(gesell.Nummer.ToString());
            }
            else if (Typ == BausteinKuerzelTyp.GesellschafterTitel)
            {
                // .Gesellschafter.Titel
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(gesell.BaAdresse.PersonTitel1);
            }
            else if (Typ == BausteinKuerzelTyp.GesellTitel2)
            {
                // .Gesellschafter.Titel2
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(gesell.BaAdresse.PersonTitel2);
            }
            else if (Typ == BausteinKuerzelTyp.GesellTitel3)
            {
                // .Gesellschafter.Titel3
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(gesell.BaAdresse.PersonTitel3);
            }
            else if (Typ == BausteinKuerzelTyp.GesellTitel4)
            {
                // .Gesellschafter.Titel4
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(gesell.BaAdresse.PersonTitel4);
            }
            else if (Typ == BausteinKuerzelTyp.GesellschafterName)
            {
                // .Gesellschafter.Name
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(gesell.BaAdresse.PersonName);
            }
            else if (Typ == BausteinKuerzelTyp.GesellschafterVorname)
            {
                // .Gesellschafter.Vorname
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(gesell.BaAdresse.PersonVorname);
            }
            else if (Typ == BausteinKuerzelTyp.GesellschafterStrasse)
            {
                // .Gesellschafter.Strasse
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(gesell.BaAnschrift.StrasseNr);
            }
            else if (Typ == BausteinKuerzelTyp.GesellStrassePostfach)
            {
                #region .Gesellschafter.StrassePostfach   

                // The final false argument is handed unchanged to
                // AdressenValueCreator.StrassePostfach. The table column of the same name passes
                // the same value.
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(AdressenValueCreator.StrassePostfach(baustein, gesell.BaAnschrift, false));
                #endregion
            }
            else if (Typ == BausteinKuerzelTyp.GesellschafterPLZ)
            {
                // .Gesellschafter.PLZ
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(gesell.BaAnschrift.Postleitzahl);
            }
            else if (Typ == BausteinKuerzelTyp.GesellschafterOrt)
            {
                // .Gesellschafter.Ort
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(gesell.BaAnschrift.Ort);
            }
            else if (Typ == BausteinKuerzelTyp.GesellPLZOrt)
            {
                // .Gesellschafter.PlzOrt
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(AdressenValueCreator.PlzOrt(baustein, gesell.BaAnschrift, false));
            }
            else if (Typ == BausteinKuerzelTyp.GesellschafterStammBetr)
            {
                // .Gesellschafter.StammBetr
                // Auf Stichtag Bilanz
                decimal betrag, prozent;
                // The capital is read per shareholder at the Baustein's StichTagBilanz, not at
                // today's date.
                foreach (BausteinGesellschafter gesell in gesellList)
                {
                    // GetKapital fills both out values. Only betrag is printed here, in the
                    // Baustein.FormatDecimal format.
                    gesell.GetKapital(baustein.StichTagBilanz, out betrag, out prozent);
                    result.Add(betrag.ToString(Baustein.FormatDecimal));
                }
            }
            else if (Typ == BausteinKuerzelTyp.GesellschafterStammProz)
            {
                // .Gesellschafter.StammProz
                // Auf Stichtag Bilanz
                decimal betrag, prozent;
                // Same lookup as StammBetr, but the percentage output is printed instead of the
                // amount.
                foreach (BausteinGesellschafter gesell in gesellList)
                {
                    gesell.GetKapital(baustein.StichTagBilanz, out betrag, out prozent); 
                    result.Add(prozent.ToString(Baustein.FormatDecimal));
                }
            }
            else if (Typ == BausteinKuerzelTyp.GesellschafterZinDarlehen)
            {
                // .Gesellschafter.ZinDarlehen
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(gesell.ZinssatzDarlehen.ToString(Baustein.FormatDecimal));
            }
            else if (Typ == BausteinKuerzelTyp.GesellschafterZinTantiemen)
            {
                // .Gesellschafter.ZinTantiemen
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(gesell.ZinssatzTantiemen.ToString(Baustein.FormatDecimal));
            }
            else if (Typ == BausteinKuerzelTyp.GesellschafterAbDatum)
            {
                // .Gesellschafter.AbDatum
                foreach (BausteinGesellschafter gesell in gesellList)
                {
                    // A date at or before the OLE Automation zero date prints as an empty string.
                    // This includes an unset DateTime, which is earlier than that date. Any later
                    // date is formatted through Baustein.FormattedValue using the Kuerzel
                    // arguments.
                    if (gesell.AbDatum > DateTime.FromOADate(0))
                        result.Add(Baustein.FormattedValue(arguments, gesell.AbDatum));
                    else
                        result.Add(String.Empty);
                }
            }
            else if (Typ == BausteinKuerzelTyp.GesellschafterBisDatum)
            {
                // .Gesellschafter.BisDatum
                foreach (BausteinGesellschafter gesell in gesellList)
                {                
                    // Same rule as AbDatum: only a date after the OLE Automation zero date is
                    // formatted.
                    if (gesell.BisDatum > DateTime.FromOADate(0))
                        result.Add(Baustein.FormattedValue(arguments, gesell.BisDatum));
                    else
                        result.Add(String.Empty);
                }
            }
            else if (Typ == BausteinKuerzelTyp.GesellBriefanrede)
            {
                // .Gesellschafter.Briefanrede
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(AdressenValueCreator.Briefanrede(baustein, gesell.BaAdresse.PersonBriefanrede, gesell.BaAdresse));
            }
            else if (Typ == BausteinKuerzelTyp.GesellBriefanrede2)
            {
                // .Gesellschafter.Briefanrede2
                foreach (BausteinGesellschafter gesell in gesellList)
                    result.Add(AdressenValueCreator.Briefanrede(baustein, gesell.BaAdresse.PersonBriefanrede2, gesell.BaAdresse));
            }
            else if (Typ == BausteinKuerzelTyp.GesellLand)
            {
                #region .Gesellschafter.Land.x

                // Zahl1 is cast to int and then to LandWerte, so a fractional value is truncated
                // toward zero. A missing argument becomes 0. Any value that is neither Bezeichnung
                // nor ISO falls to the default case and yields an empty string.
                LandWerte land = (LandWerte)(int)(arguments[ArgumentenNamen.Zahl1] != null ? arguments[ArgumentenNamen.Zahl1].Zahl:0);

                foreach (BausteinGesellschafter gesell in gesellList)
                {
                    switch (land)
                    {
                        case Vallalia.Beratung.LandWerte.Bezeichnung:
                            result.Add(gesell.BaAnschrift.LandBezeichnung);
                            break;
                        case Vallalia.Beratung.LandWerte.ISO:
                            result.Add(gesell.BaAnschrift.LandIso);
                            break;
                        default:
                            result.Add(String.Empty);
                            break;
                    }
                }
                #endregion
            }
            else if (Typ == BausteinKuerzelTyp.GesellBeteiligungsschluessel)
            {
                #region .Gesellschafter.Beteiligungsschluessel.x

                // Liste aller Gesellschafter holen
                BausteinGesellschafterList liste = GetGesellschafter(baustein);
                // One key date is computed for all shareholders from the balance date and the
                // Kuerzel arguments via GetZeitraumDateTimeEx. The lookup below runs against the
                // complete shareholder list, while the loop walks only the selected shareholders.
                DateTime datum = baustein.GetZeitraumDateTimeEx(baustein.BausteinAdresse, this.Typ, baustein.StichTagBilanz, arguments);
                
                // Schlüssel Typ
                GesellBeteiligungsWerte werte = (GesellBeteiligungsWerte)(int)(arguments[ArgumentenNamen.Zahl2] != null ? arguments[ArgumentenNamen.Zahl2].Zahl:0);

                // Zahl2 selects the output form and defaults to 0 when absent. A value outside the
                // three known forms produces an empty string for every shareholder.
                foreach (BausteinGesellschafter gesell in gesellList)
                {
                    #region Nach GS suchen

                    long zaehler, nenner;

                    // A shareholder without a share at the key date gets an empty entry, so the
                    // result keeps one line per shareholder. With zaehler 1 and nenner 4, the
                    // three forms give "1/4", "1" and "4".
                    if (!liste.GetBeteiligungByDate(gesell.Nummer, datum, out zaehler, out nenner))
                        result.Add(string.Empty);
                    else
                    {
                        switch (werte)
                        {
                            case GesellBeteiligungsWerte.ZaehlerNenner:
                                result.Add(zaehler + "/" + nenner);
                                break;
                            case GesellBeteiligungsWerte.Zaehler:
                                result.Add(zaehler + "");
                                break;
                            case GesellBeteiligungsWerte.Nenner:
                                result.Add(nenner + "");
                                break;
                            default:
                                result.Add(string.Empty);
                                break;
                        }
                    }
                    #endregion
                }
                #endregion
            }
            else if (Typ == BausteinKuerzelTyp.GesellSteuernummer)
            {
                #region .Gesellschafter.Steuernummer

                foreach (BausteinGesellschafter gesell in gesellList)
                {
                    // The Steuernummer is requested for the balance date, while SteuerId just
                    // below is read without a date.
                    result.Add(gesell.GetSteuernummer(baustein.StichTagBilanz));                
                }

                #endregion
            }
            else if (Typ == BausteinKuerzelTyp.GesellSteuerId)
            {
                #region .Gesellschafter.SteuerId

                foreach (BausteinGesellschafter gesell in gesellList)
                {
                    result.Add(gesell.SteuerId);                
                }

                #endregion
            }
            else if (Typ == BausteinKuerzelTyp.GesellFinanzamt)
            {
                #region .Gesellschafter.Finanzamt

                // Liste an Finanzämtern
                BausteinFinanzaemter list = baustein.GetFinanzaemter();
                // The tax office list is fetched once outside the loop and then indexed by each
                // shareholder's Finanzamt key.
                BausteinFinanzamt fa;

                foreach (BausteinGesellschafter gesell in gesellList)
                {
                    // A key with no matching entry in the list yields an empty string instead of a
                    // name.
                    if ((fa = list[gesell.Finanzamt]) != null)
                        result.Add(fa.Name);
                    else
                        result.Add(String.Empty);
                }

                #endregion
            }
            else if (Typ == BausteinKuerzelTyp.GesellZeichnernummer)
            {
                #region .Gesellschafter.Zeichnernummer

                foreach (BausteinGesellschafter gesell in gesellList)
                {
                    result.Add(gesell.Zeichnernummer);
                }

                #endregion
            }
            else if (Typ == BausteinKuerzelTyp.GesellRechtsform)
            {
                #region .Gesellschafter.Rechtsform

                foreach (BausteinGesellschafter gesell in gesellList)
                {
                    switch (gesell.Rechtsform)
                    {
                        // Only a natural person is refined further, by the kind of assets recorded
                        // in the capital entry valid at the key date.
                        case Vallalia.GesellschafterRechtsform.NatuerlichePerson:

                            StichtagZuordnung<GesellschafterKapital> kapital = null;

                            // Without a PgGesell there is no capital history, so kapital stays
                            // null and the plain "Natürliche Person" text is used.
                            if (gesell.PgGesell != null)
                            {
                                // The key date is derived the same way as in the
                                // Beteiligungsschluessel branch: from the balance date and the
                                // Kuerzel arguments.
                                DateTime stichtag = baustein.GetZeitraumDateTimeEx(baustein.BausteinAdresse, this.Typ, baustein.StichTagBilanz, arguments);
                                kapital = (StichtagZuordnung<GesellschafterKapital>)gesell.PgGesell.FindKapital(stichtag);
                            }

                            // Only Betriebsvermoegen and Privatvermoegen add a suffix. Any other
                            // Vermoegensart, or no capital entry at all, falls through to the
                            // plain label.
                            if (kapital != null && kapital.Eigenschaft.Vermoegensart == Vermoegensart.Betriebsvermoegen)
                                result.Add("Natürliche Person - Betriebsvermögen");
                            else if (kapital != null && kapital.Eigenschaft.Vermoegensart == Vermoegensart.Privatvermoegen)
                                result.Add("Natürliche Person - Privatvermögen");
                            else
                                result.Add("Natürliche Person");
                            break;

                        case Vallalia.GesellschafterRechtsform.Personengesellschaft:
                            result.Add("Personengesellschaft");
                            break;

                        case Vallalia.GesellschafterRechtsform.Koerperschaft:
                            result.Add("Körperschaft");
                            break;

                        // Rechtsform values other than the three handled here give an empty entry.
                        default:
                            result.Add(string.Empty);
                            break;
                    }
                }

                #endregion
            }
            else if (Typ == BausteinKuerzelTyp.GesellschafterTabelle)
            {
                #region .Gesellschafter.Tabelle.x

                // A missing Tabelle argument passes an empty definition text to Init.
                string tableContent = arguments[ArgumentenNamen.Tabelle] != null ? arguments[ArgumentenNamen.Tabelle].Text : string.Empty;

                // tabellarische Variablen
                TabelleGesellschafter tabellaDefinition = new TabelleGesellschafter();
                // Init reads the column layout from the table text for the Baustein's current text
                // type. Spalten below then lists the columns in that layout.
                tabellaDefinition.Init(baustein.CurrentTextTyp(), tableContent);

                List<long> useColumns = new List<long>();
                // contentColumns maps each column to its cells, keyed by row index.
                Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>> contentColumns = new Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>>();

                foreach (SpaltenDefinition column in tabellaDefinition.Spalten)
                {
                    // rowIndex restarts at -1 for each column and is incremented before each
                    // write, so shareholder i lands in row i of every column. For example, three
                    // shareholders and two known columns fill rows 0, 1 and 2 in both columns.
                    int rowIndex = -1;
                    contentColumns.Add(column, new Dictionary<long, Zellenwert>());

                    foreach (BausteinGesellschafter gesell in gesellList)
                    {
                        if (column.Typ == TabelleGesellschafter.SpalteAnrede)
                            // Anrede
                            contentColumns[column][++rowIndex] = new Zellenwert(gesell.BaAdresse.PersonAnrede);
                        else if (column.Typ == TabelleGesellschafter.SpalteTitel)
                            // Titel
                            contentColumns[column][++rowIndex] = new Zellenwert(gesell.BaAdresse.PersonTitel1);
                        else if (column.Typ == TabelleGesellschafter.SpalteTitel2)
                            // Titel2
                            contentColumns[column][++rowIndex] = new Zellenwert(gesell.BaAdresse.PersonTitel2);
                        else if (column.Typ == TabelleGesellschafter.SpalteTitel3)
                            // Titel3
                            contentColumns[column][++rowIndex] = new Zellenwert(gesell.BaAdresse.PersonTitel3);
                        else if (column.Typ == TabelleGesellschafter.SpalteTitel4)
                            // Titel4
                            contentColumns[column][++rowIndex] = new Zellenwert(gesell.BaAdresse.PersonTitel4);
                        else if (column.Typ == TabelleGesellschafter.SpalteName)
                            //Name
                            contentColumns[column][++rowIndex] = new Zellenwert(gesell.BaAdresse.PersonName);
                        else if (column.Typ == TabelleGesellschafter.SpalteVorname)
                            contentColumns[column][++rowIndex] = new Zellenwert(gesell.BaAdresse.PersonVorname);
                        else if (column.Typ == TabelleGesellschafter.SpalteBranche)
                            //Branche
                            contentColumns[column][++rowIndex] = new Zellenwert(gesell.BaAdresse.PersonBranche);
                        else if (column.Typ == TabelleGesellschafter.SpalteStrasse)
                            // Strasse
                            contentColumns[column][++rowIndex] = new Zellenwert(gesell.BaAnschrift.StrasseNr);
                        else if (column.Typ == TabelleGesellschafter.SpalteStrassePostfach)
                            // StrassePostfach
                            contentColumns[column][++rowIndex] = new Zellenwert(AdressenValueCreator.StrassePostfach(baustein, gesell.BaAnschrift, false));
                        else if (column.Typ == TabelleGesellschafter.SpaltePLZ)
                            // PLZ
                            contentColumns[column][++rowIndex] = new Zellenwert(gesell.BaAnschrift.Postleitzahl);
                        else if (column.Typ == TabelleGesellschafter.SpalteOrt)
                            // Ort
                            contentColumns[column][++rowIndex] = new Zellenwert(gesell.BaAnschrift.Ort);
                        else if (column.Typ == TabelleGesellschafter.SpalteKapitalBetrag)
                        {
                            // StammBetr - Auf Stichtag Bilanz
                            decimal betrag, prozent;
                            // The table always uses the fixed "N2" format and the balance date,
                            // unlike the StammBetr branch, which uses Baustein.FormatDecimal.
                            gesell.GetKapital(baustein.StichTagBilanz, out betrag, out prozent);
                            contentColumns[column][++rowIndex] = new Zellenwert(betrag.ToString("N2"));
                        }
                        else if (column.Typ == TabelleGesellschafter.SpalteKapitalProzent)
                        {
                            // StammProz - Auf Stichtag Bilanz
                            decimal betrag, prozent;
                            // Same capital lookup as the amount column. Only the percentage is
                            // written, again with "N2".
                            gesell.GetKapital(baustein.StichTagBilanz, out betrag, out prozent);
                            contentColumns[column][++rowIndex] = new Zellenwert(prozent.ToString("N2"));
                        }
                        else if (column.Typ == TabelleGesellschafter.SpalteAbDatum)
                        {
                            // Zeitparameter
                            if (gesell.AbDatum > DateTime.FromOADate(0))
                                contentColumns[column][++rowIndex] = new Zellenwert(gesell.AbDatum.ToString("dd.MM.yyyy"));
                            else
                                contentColumns[column][++rowIndex] = new Zellenwert(String.Empty);
                        }
                        else if (column.Typ == TabelleGesellschafter.SpalteBisDatum)
                        {
                            // Zeitparameter
                            if (gesell.BisDatum > DateTime.FromOADate(0))
                                contentColumns[column][++rowIndex] = new Zellenwert(gesell.BisDatum.ToString("dd.MM.yyyy"));
                            else
                                contentColumns[column][++rowIndex] = new Zellenwert(String.Empty);
                        }

                        // useColumns collects the row index reached after each shareholder,
                        // without duplicates. Together with contentColumns, it is passed to
                        // RtfTabellenCreator.
                        if (!useColumns.Contains(rowIndex))
                            useColumns.Add(rowIndex);

                    } // foreach Gesellschafter
                } // foreach SpaltenDefinition

                // With no shareholders, no index is recorded, so the whole table Kuerzel resolves
                // to a single empty string.
                if (useColumns.Count > 0)
                {
                    FontNeededEventArgs de = new FontNeededEventArgs();
                    // The font is requested from the Baustein through its font event. If no
                    // handler supplies one, FontNeededEventArgs.DefaultFont is used.
                    baustein.OnFontNeeded(de);
                    if (de.Font == null)
                        de.Font = FontNeededEventArgs.DefaultFont;
                    // The finished table is produced as one string and added as the only entry of
                    // the result, not as one entry per shareholder.
                    RtfTabellenCreator tabelle = new RtfTabellenCreator(baustein, de.Font, tabellaDefinition, useColumns, contentColumns, false);

                    result.Add(tabelle.GetTabelle());
                }
                else
                    result.Add(string.Empty);
                #endregion
            }
            else if (Typ == BausteinKuerzelTyp.GesellTypenbezeichnung)
            {
                #region .Gesellschafter.Typenbezeichnung

                // Standardbezeichnung oder alternative Bezeichnung aus der Rechtsform
                string gestype = "Gesellschafter";
                // "Gesellschafter" stays the label unless the Baustein's address is a PgMandant
                // whose legal form defines a non-empty alternative shareholder label.
                if (baustein.BausteinAdresse.Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant)
                {
                    // The legal forms are loaded lazily through the MandantManager from the
                    // manager pool, before FindRechtsform reads them.
                    if (!baustein.BausteinAdresse.PgMandant.MandantRechtsformLoaded)
                        baustein.GetManagerPool().GetManager<MandantManager>().LoadRechtsform(baustein.BausteinAdresse.PgMandant);

                    // The legal form is chosen for the balance date, so a change of legal form can
                    // change the label between periods.
                    MandantRechtsform rform = baustein.BausteinAdresse.PgMandant.FindRechtsform(baustein.StichTagBilanz);
                    if (rform != null)
                    {
                        if (rform != null && !String.IsNullOrEmpty(rform.Rechtsform.AlternativBezGesellschafter))
                            gestype = rform.Rechtsform.AlternativBezGesellschafter;
                    }
                }

                // Exactly one string is produced here, whatever the selected shareholders are.
                result.Add(gestype);
                #endregion
            }
            else if (Typ == BausteinKuerzelTyp.GesellVerknuepfung)
            {
                #region .Gesellschafter.Verknuepfung.x

                // die zu parsende Verknüpfung
                string overlinkedText = arguments[ArgumentenNamen.Text1] != null ? arguments[ArgumentenNamen.Text1].Text : string.Empty;

                // Die Texte für alle Gesellschafter der Liste erstellen
                foreach (var mandGes in gesellList)
                {
                    // event vorbereiten
                    EventHandler<BausteinFilterEventArgs> BausteineFilter = new EventHandler<BausteinFilterEventArgs>((sender, fe) =>
                    {
                        // eventuelle Filter gefordert? Wenn ja - aktivieren

                        // Anforderungen analysieren
                        Vallalia.Beratung.Filter.BausteinFilterGesellschafter filter = fe.Filter as Vallalia.Beratung.Filter.BausteinFilterGesellschafter;

                        // The handler reacts only to a shareholder filter. Any other filter type
                        // passed through the event is left untouched.
                        if (filter != null)
                        {
                            // auf Mandantgesellschafter filtern
                            filter.Gesellschafter.Add(mandGes);

                            // Once enabled, the filter makes GetGesellschafter return just the
                            // shareholders added to it, which here is the current shareholder.
                            // Kuerzel nested in the linked text therefore resolve to that one
                            // shareholder.
                            filter.FilterEnabled = true;
                            return;
                        }

                    });

                    // The handler is attached only for the duration of a single parse, so each
                    // shareholder gets its own pass over the linked text and its own result entry.
                    baustein.BausteinFilter += BausteineFilter;
                    try
                    {
                        result.Add(BausteinKuerzelSonstiges.VerknuepfungParseBausteine(baustein, overlinkedText));
                    }
                    finally
                    {
                        // Detaching in finally also runs when parsing throws. Otherwise later
                        // shareholder lookups on this Baustein would stay restricted to this
                        // shareholder.
                        baustein.BausteinFilter -= BausteineFilter;
                    }
                }
                #endregion
            }
            else
                result.Add(String.Format("Unbekanntes Gesellschafterkürzel {0}!",Typ.Nummer));

            // The list holds one entry per selected shareholder in the per-shareholder branches,
            // and exactly one entry otherwise.
            return result;
        }
        #endregion

        #region Helper

        private BausteinGesellschafterList GetGesellschafter(Baustein baustein)
        {
            // Returns the Baustein's complete shareholder list, before any filtering or selection
            // by number.
            return baustein.GetGesellschafter();
        }

        /// <summary>
        /// Ermittlung der Gesellschafter, die dem Baustein-Kürzel entsprechen
        /// </summary>
        /// <param name="baustein">Der aktuelle Baustein für den Zugriff auf die Gesellschafterliste</param>
        /// <param name="arguments">Die Argument-Liste des Baustein-Kürzels</param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BausteinGesellschafter[] GetGesellschafter(Baustein baustein, ArgumentNameCollection arguments)
        {
            // Both checks run before the filter event is raised, so a null input fails without any
            // side effects.
            if (baustein == null) throw new ArgumentNullException("baustein");
            if (arguments == null) throw new ArgumentNullException("arguments");

            // eventuelle Filter gefordert? Wenn ja - aktivieren
            // Anforderungen analysieren
            Vallalia.Beratung.Filter.BausteinFilterGesellschafter filter = new Vallalia.Beratung.Filter.BausteinFilterGesellschafter(Typ);

            // Handlers attached to the Baustein's filter event, such as the one in the
            // Verknuepfung branch, get the chance to fill and enable this filter. An enabled
            // filter overrides all arguments.
            baustein.OnBausteinFilter(new BausteinFilterEventArgs(filter));

            // Der Kern des Filters - der Rückgabewert sind alle Gesellschafter aus der Filterliste
            if (filter.FilterEnabled)
                return filter.Gesellschafter.ToArray();

            // Standardparameter
            decimal[] nummern = new decimal[] { };
            // The full list serves the runtime dialog, the lookup by number and the "all currently
            // valid" case alike.
            BausteinGesellschafterList liste = GetGesellschafter(baustein);

            // Nur einfach abrufen ?
            if (arguments[ArgumentenNamen.Nummern] != null
                || (arguments[ArgumentenNamen.Runtime] != null && arguments[ArgumentenNamen.Runtime].Boolean))
            {

                // Soll die Laufzeitauswahl angezeigt werden ?
                if (arguments[ArgumentenNamen.Runtime] != null && arguments[ArgumentenNamen.Runtime].Boolean)
                {

                    // Im Netzbetrieb keine Benutzerdialoge anzeigen
                    if (AuthContext.Mode != AuthenticationMode.VallaliaNet)
                    {

                        // The dialog is skipped under VallaliaNet authentication. In that mode, a
                        // Runtime request always resolves to no shareholders.
                        using (FormGesellschafter frm = new FormGesellschafter(liste))
                        {

                            // Only an OK result returns the user's selection. Cancelling, like the
                            // network mode, falls through to the empty array.
                            if (ShowDialog(baustein, frm) == DialogResult.OK)
                                return frm.Selected;
                        }
                    }

                    return new BausteinGesellschafter[] { };
                }
                else
                {
                    // Es geht um einzelne, erhaltene Nummern
                    if (arguments[ArgumentenNamen.Nummern] != null)
                    {
                        // Nummern may carry one number or an array of numbers, and both are
                        // normalised into the nummern array for the lookup below.
                        if (arguments[ArgumentenNamen.Nummern].IsArray)
                            nummern = arguments[ArgumentenNamen.Nummern].ZahlArray;
                        else
                            nummern = new decimal[] { arguments[ArgumentenNamen.Nummern].Zahl };
                    }
                }

            }
            else
            {
                // ansonsten aktuelle Nummern abholen und verarbeiten
                NeedGesellschafterEventArgs ne = new NeedGesellschafterEventArgs();

                // Reached only when there are no Nummern and Runtime is absent or false. The
                // surrounding code then supplies the shareholder number through this event.
                baustein.OnNeedGesellschafter(ne);

                // A number of 0, which is also the result when no handler sets one, selects every
                // shareholder valid today instead of a single one.
                if (ne.GesellschafterNr == 0)
                {

                    // 0 => alle aktuell gültigen Gesellschafter
                    List<BausteinGesellschafter> ret = new List<BausteinGesellschafter>();

                    // A shareholder counts as valid when each bound is unset or covers today. An
                    // unset bound is either the OLE Automation zero date or the default DateTime.
                    // For example, AbDatum unset and a BisDatum in the past excludes the
                    // shareholder.
                    foreach (BausteinGesellschafter gesell in liste)
                        if ((gesell.AbDatum == DateTime.FromOADate(0) || gesell.AbDatum == new DateTime() || gesell.AbDatum <= DateTime.Today) &&
                            (gesell.BisDatum == DateTime.FromOADate(0) || gesell.BisDatum == new DateTime() || gesell.BisDatum >= DateTime.Today))
                        {
                            ret.Add(gesell);
                        }

                    return ret.ToArray();
                }
                else
                    nummern = new decimal[] { ne.GesellschafterNr };
            }

            // Wurde eine Nummernliste gesetzt, können die Gesellschafter jetzt per Nummer zugeordnet werden
            List<BausteinGesellschafter> list = new List<BausteinGesellschafter>();

            // Each number is cast to int, so a fraction is truncated. Numbers with no match are
            // skipped, and repeated numbers are kept. For example, Nummern [2, 5, 2] with no
            // shareholder 5 yields shareholder 2 twice.
            for (int i = 0; i < nummern.GetLength(0); i++)
            {

                BausteinGesellschafter gs = liste.FindByNummer((int)nummern[i]);
                if (gs != null)
                    list.Add(gs);
            }

            // The array follows the order of the requested numbers, not the order of the
            // shareholder list.
            return list.ToArray();
        }
        #endregion
    }
}
