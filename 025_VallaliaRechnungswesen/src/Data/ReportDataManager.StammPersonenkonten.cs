/*
 * Builds the master data listing of personal accounts for debtor or creditor reports. Calculate
 * resets its state and adds optional change-history columns. It also adds one column per selected
 * setting that matches a browsable PersonenkontoHistory property. It then loads the accounts, the
 * Sachkonten, and the persons when a PersonId column exists, and passes the accounts to Assign
 * before striping rows. GetKonten picks the account type from the report type and narrows the
 * accounts by an optional range. It loads either current data with resolved bank connections or
 * history records, and sorts the result by account number.
 */
using Vallalia;
using Vallalia.Anlag.Lib;
using Vallalia.Authorization;
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia.Controls;
using Vallalia.DALC;
using Vallalia.Interfaces;
using Vallalia.Korrespondenz;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.Lib;
using DrariRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using static Vallalia.Rechnungswesen.Data.ReportDataManager;
using Language = Vallalia.Languages.LTexte;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager : IDisposable, INotifyStatusChanged
    {
        #region StammPersonenkonten

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed partial class StammPersonenkonten : ExtendedDataManager
        {
            private ReportStamm reportStamm;
            private ReportSettingsStamm settingsStamm;

            private Sachkonten sachkonten;
            /// <summary>
            /// Persons keyed by id; filled by LoadPersonen and cleared at the start of every
            /// Calculate.
            /// </summary>
            private readonly Dictionary<long, Person> personen;
            /// <summary>
            /// Maps each added report column to the property that supplies its values; rebuilt on
            /// every Calculate.
            /// </summary>
            private readonly Dictionary<ReportColumn, PropertyInfo> propertyColumns;
            private readonly Dictionary<Type, DescriptiveEnumConverter> enumConverter;

            private Dictionary<long, SachkontoSimple> kanzleiKonten;
            private Dictionary<long, Land> laender;

            /// <summary>
            /// Set only when history is requested, null otherwise.
            /// </summary>
            private ReportColumn columnHistoryAm;
            private ReportColumn columnHistoryVon;

            internal StammPersonenkonten(ReportDataManager dataManager, ReportTableList tableList, ReportStamm reportStamm, ReportSettingsStamm settingsStamm)
                : base(dataManager, tableList)
            {
                this.reportStamm = reportStamm;
                this.settingsStamm = settingsStamm;

                this.personen = new Dictionary<long, Person>();
                this.propertyColumns = new Dictionary<ReportColumn, PropertyInfo>();
                this.enumConverter = new Dictionary<Type, DescriptiveEnumConverter>();
            }



            private long KontenplanNr
            {
                // Number of the fiscal year's Kontenplan, or 0 when the year has none.
                get { return this.TableList.Wirtschaftsjahr.Kontenplan?.Nummer ?? 0;}
            }



            internal void Calculate()
            {
                // State from a previous run is cleared first so columns and persons are not
                // carried over into this one.
                this.columnHistoryAm = null;
                this.columnHistoryVon = null;
                this.propertyColumns.Clear();
                this.personen.Clear();
                // INFO Spalten-/Header hinzufügen
                DataManager.OnStatusChanged(new StatusChangedEventArgs("Spalten werden ermittelt...", -3));
                // The two history columns are added before the property columns. Their start width
                // of 5 with CellText expansion lets AutoSizeColumns widen them to their content.
                if (this.settingsStamm.ListePersonenkonten.MitHistorie)
                {
                    this.columnHistoryAm = this.reportStamm.AddColumn();
                    this.columnHistoryAm.ExpandWidth = ReportExpands.CellText;
                    this.columnHistoryAm.Title = "Geändert am";
                    this.columnHistoryAm.Width = 5;

                    this.columnHistoryVon = this.reportStamm.AddColumn();
                    this.columnHistoryVon.ExpandWidth = ReportExpands.CellText;
                    this.columnHistoryVon.Title = "Geändert von";
                    this.columnHistoryVon.Width = 5;
                }
                bool mitPersonID = false;
                bool mitBankverbindung = false;
                foreach (ReportSettingsStamm.PropertyColumn pc in this.settingsStamm.ListePersonenkonten.PropertyColumns)
                {
                    if (pc.Selected)
                    {
                        // A selected setting whose name matches no browsable property is skipped
                        // and gets no column.
                        PropertyInfo propInfo = PersonenkontoHistory.GetPropertiesListBrowsable().FirstOrDefault(x => x.Name == pc.Name);
                        if (propInfo != null)
                        {
                            ReportColumn column = this.reportStamm.AddColumn();
                            column.ExpandWidth = ReportExpands.CellText;
                            column.Title = pc.DisplayName;
                            column.Width = 5;
                            this.propertyColumns.Add(column, propInfo);
                            // These flags decide the extra loads: PersonId triggers LoadPersonen,
                            // and any of the five bank connection ids triggers resolving bank
                            // connections in GetKonten.
                            mitPersonID = mitPersonID || propInfo.Name == "PersonId";
                            mitBankverbindung = mitBankverbindung || propInfo.Name == "Bankverbindung1Id"
                                || propInfo.Name == "Bankverbindung2Id" || propInfo.Name == "Bankverbindung3Id"
                                || propInfo.Name == "Bankverbindung4Id" || propInfo.Name == "Bankverbindung5Id";
                        }
                    }
                }

                DataManager.OnStatusChanged(new StatusChangedEventArgs("Personenkonten werden geladen...", -3));
                List<PersonenkontoHistory> list = GetKonten(mitBankverbindung);
                // With no accounts, the method returns before loading Sachkonten, assigning values
                // or striping.
                if (list.Count == 0)
                {
                    return;
                }

                // INFO Informationen ermitteln.
                DataManager.OnStatusChanged(new StatusChangedEventArgs("Sachkonten werden geladen...", -3));
                // Sachkonten are loaded for the list's Mandant and Stichtag.
                this.sachkonten = DataManager.CheckLoadSachkonten(this.TableList.Mandant.Id, TableList.Stichtag);

                if (mitPersonID)
                {
                    DataManager.OnStatusChanged(new StatusChangedEventArgs("Personen werden geladen...", -3));
                    this.LoadPersonen(list);
                }

                // INFO Daten vergleichen und in Tabellen transferieren.
                DataManager.OnStatusChanged(new StatusChangedEventArgs("Werte werden aufbereitet...", -3));
                this.Assign(list);

                // INFO Raster drucken?
                this.DoRaster(false);
            }

            /// <summary>
            /// Only Debitoren and Kreditoren reports yield accounts; any other report type returns
            /// an empty list.
            /// </summary>
            private List<PersonenkontoHistory> GetKonten(bool mitBankverbindung)
            {
                List<PersonenkontoHistory> result = new List<PersonenkontoHistory>();
                KontenTypen kontotype = KontenTypen.Unbekannt;
                switch (this.settingsStamm.TypeStamm)
                {
                    case ReportStammTypes.Debitoren:
                        kontotype = KontenTypen.Debitor;
                        break;
                    case ReportStammTypes.Kreditoren:
                        kontotype = KontenTypen.Kreditor;
                        break;
                    default:
                        return result;
                }
                Dictionary<long, IKontoSimple> kontenFromBereich = new Dictionary<long, IKontoSimple>();
                // A range text is resolved to the matching accounts of the chosen type. If it
                // resolves to nothing, both load branches are skipped and the result stays empty.
                if (!string.IsNullOrEmpty(this.settingsStamm.ListePersonenkonten.Konto))
                {
                    kontenFromBereich = DataManager.GetFromBereichKonten(TableList, new KontenTypen[] { kontotype }, settingsStamm.ListePersonenkonten.Konto);
                }

                if (!settingsStamm.ListePersonenkonten.MitHistorie)
                {
                    if (string.IsNullOrEmpty(this.settingsStamm.ListePersonenkonten.Konto) || kontenFromBereich.Count > 0)
                    {
                        Personenkonten<Personenkonto> personenKonten;
                        // A range of 1 to 9999 accounts is loaded by id. Larger ranges, and no
                        // range at all, load every account of the type, and the range is then
                        // applied by RemoveAll.
                        if (kontenFromBereich.Count > 0 && kontenFromBereich.Count < 10000)
                        {
                            personenKonten = this.DataManager.Pool.GetManager<PersonenkontenManager>().LoadPersonenkonten<Personenkonten<Personenkonto>, Personenkonto>(this.TableList.Mandant.Id, ArchivKennzeichnen.Ursprungsdatensatz, kontenFromBereich.Keys);
                        }
                        else
                        {
                            personenKonten = this.DataManager.Pool.GetManager<PersonenkontenManager>().LoadPersonenkonten<Personenkonten<Personenkonto>, Personenkonto>(this.TableList.Mandant.Id, ArchivKennzeichnen.Ursprungsdatensatz, kontotype);
                        }
                        personenKonten.Auswertungsdatum = this.TableList.Stichtag;
                        Dictionary<long, Bankverbindung> dicBankveranlagung = new Dictionary<long, Bankverbindung>();
                        if (mitBankverbindung)
                        {
                            // Collects the distinct positive ids from all five bank connection
                            // slots; ids of 0 or below are left out.
                            List<long> bankverbindingIds = personenKonten.Select(x => x.CurrentDaten).SelectMany(x => new[] { x.Bankverbindung1Id, x.Bankverbindung2Id, x.Bankverbindung3Id, x.Bankverbindung4Id, x.Bankverbindung5Id }).Where(x => x > 0).Distinct().ToList();
                            if (bankverbindingIds.Count > 0)
                            {
                                do
                                {
                                    // Ids are loaded in batches of at most 2000, so 4500 ids take
                                    // three calls with 2000, 2000 and 500.
                                    int maxRef = Math.Min(2000, bankverbindingIds.Count);
                                    List<long> inLst = bankverbindingIds.GetRange(0, maxRef);
                                    bankverbindingIds.RemoveRange(0, maxRef);
                                    foreach (Bankverbindung bankv in this.DataManager.Pool.GetManager<BankverbindungManager>().LoadList<Bankverbindung>(inLst, null, false).Values)
                                    {
                                        dicBankveranlagung.Add(bankv.Id, bankv);
                                    }
                                } while (bankverbindingIds.Count > 0);
                            }
                        }
                        foreach (Personenkonto konto in personenKonten)
                        {
                            // Each slot gets its loaded bank connection, or null when that id was
                            // not loaded.
                            result.Add(new PersonenkontoHistory(konto, konto.CurrentDaten
                                , dicBankveranlagung.ContainsKey(konto.CurrentDaten.Bankverbindung1Id) ? dicBankveranlagung[konto.CurrentDaten.Bankverbindung1Id] : null
                                , dicBankveranlagung.ContainsKey(konto.CurrentDaten.Bankverbindung2Id) ? dicBankveranlagung[konto.CurrentDaten.Bankverbindung2Id] : null
                                , dicBankveranlagung.ContainsKey(konto.CurrentDaten.Bankverbindung3Id) ? dicBankveranlagung[konto.CurrentDaten.Bankverbindung3Id] : null
                                , dicBankveranlagung.ContainsKey(konto.CurrentDaten.Bankverbindung4Id) ? dicBankveranlagung[konto.CurrentDaten.Bankverbindung4Id] : null
                                , dicBankveranlagung.ContainsKey(konto.CurrentDaten.Bankverbindung5Id) ? dicBankveranlagung[konto.CurrentDaten.Bankverbindung5Id] : null
                                ));
                        }
                    }
                }
                else if (string.IsNullOrEmpty(this.settingsStamm.ListePersonenkonten.Konto) || kontenFromBereich.Count > 0)
                {
                    // With history, the manager loads history records at the Stichtag, filtered by
                    // the range account ids, which are empty when no range is set.
                    Dictionary<long, PersonenkontoHistory> dic = this.DataManager.Pool.GetManager<PersonenkontenManager>().LoadHistoryMandant(this.TableList.Mandant.Id, this.TableList.Stichtag, kontotype, mitBankverbindung, kontenFromBereich.Keys);
                    result.AddRange(dic.Values);
                }

                if (!string.IsNullOrEmpty(settingsStamm.ListePersonenkonten.Konto))
                {
                    // Drops accounts outside the range, which matters when all accounts of the
                    // type were loaded.
                    result.RemoveAll(x => !kontenFromBereich.ContainsKey(x.Id));
                }
                // Sort keys are cached per account id, so each number is wrapped in
                // TextNumberComparable only once, however many comparisons the sort makes.
                Dictionary<long, TextNumberComparable> dicCompare = new Dictionary<long, TextNumberComparable>();
                result.Sort(
                    delegate (PersonenkontoHistory x, PersonenkontoHistory y)
                    {
                        if (!dicCompare.TryGetValue(x.Id, out TextNumberComparable tx))
                        {
                            dicCompare.Add(x.Id, tx = new TextNumberComparable(x.Nummer, true));
                        }
                        if (!dicCompare.TryGetValue(y.Id, out TextNumberComparable ty))
                        {
                            dicCompare.Add(y.Id, ty = new TextNumberComparable(y.Nummer, true));
                        }
                        return (tx.CompareTo(ty));
                    }
                );
                return result;
            }
        }
        #endregion
    }
}
