/*
 * Maps each SachkontoDisconnectedProperties member of the account edit dialog to one bit value and
 * one of three setter methods. For the setter shown, SetSachkontoValue, a call with isArchive
 * false sets that bit in the SachkontoProperties flags. A call with isArchive true clears the bit
 * and copies the matching value from ArchivKonto into the bound view-model property.
 * SetPropertyValue is the entry point that picks the setter and the bit, and the
 * _isSettingArchiveValue field is raised only while an archive copy runs.
 */
using Vallalia;
using Vallalia.Linq;
using Vallalia.Common.Ui;
using DrariRia.BusinessLogic.SachkontoOperations;
using DrariRia.UI.Extensions;
using System;
using System.Linq;
using Vallalia.Data;
using Vallalia.Localization;
using Vallalia.Parameters;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.DataOperations;
using Vallalia.SecurityObjects;
using DrariRia.BusinessLogic;
using DrariRia.UI.Messages;
using DrariRia.UI.Models;
using Vallalia.Windows;
using Vallalia.Windows.CommonControls;
using Microsoft.WindowsAPICodePack.Shell;
using System.Windows;
using System.Windows.Input;

namespace DrariRia.UI.ViewModels
{
    internal partial class SachkontoEditViewModel : DialogEditViewModelBase
    {
        #region Bindings        

        /// <summary>
        /// Sends one property to its setter with a fixed bit. A bit number means different things
        /// in different setters: 1 &lt;&lt; 8 selects Klasse through SetSachkontoValue,
        /// Kontenzuordnung through SetSachkontodatenValue and Waehrung through
        /// SetSachkontodatenExValue. A new mapping must therefore be checked only against the other
        /// cases that use the same setter.
        /// </summary>
        private void SetPropertyValue(SachkontoDisconnectedProperties property, bool isArchive)
        {
            // Restoring from the archive needs an archived account. Without one the call returns
            // before any setter runs, so no flag changes either. SetSachkontoValue differs here:
            // it clears its bit before its own null check.
            if (isArchive && this.ArchivKonto == null)
            {
                return;
            }

            switch (property)
            {
                // None, and any member not listed (the default case), change nothing.
                case SachkontoDisconnectedProperties.None:
                    break;
                case SachkontoDisconnectedProperties.BezeichnungFibu:
                    this.SetSachkontodatenValue(1, isArchive);
                    break;
                case SachkontoDisconnectedProperties.BezeichnungAbschluss:
                    this.SetSachkontodatenValue(2, isArchive);
                    break;
                case SachkontoDisconnectedProperties.BezeichnungFremdFibu:
                    this.SetSachkontodatenValue(4, isArchive);
                    break;

                case SachkontoDisconnectedProperties.BezeichnungFremdAbschluss:
                    // 1 << 28 is 268435456, one bit above UmbuchungKontoTyp's 1 << 27 in the same
                    // setter.
                    this.SetSachkontodatenValue(1 << 28, isArchive);
                    break;


                case SachkontoDisconnectedProperties.BezeichnungErweitert:
                    this.SetSachkontodatenExValue(1 << 7, isArchive);
                    break;
                case SachkontoDisconnectedProperties.Selektion:
                    this.SetSachkontodatenExValue(1 << 9, isArchive);
                    break;
                case SachkontoDisconnectedProperties.DatumVon:
                    this.SetSachkontoValue(1, isArchive);
                    break;
                case SachkontoDisconnectedProperties.DatumBis:
                    this.SetSachkontoValue(2, isArchive);
                    break;
                case SachkontoDisconnectedProperties.Information:
                    this.SetSachkontoValue(1 << 4, isArchive);
                    break;
                case SachkontoDisconnectedProperties.IsJahreswechsel:
                    // 1024 is 1 << 10 in decimal. It does not collide with IgnoreUstVa's 1 << 10,
                    // because that one goes to the Ex setter.
                    this.SetSachkontodatenValue(1024, isArchive);
                    break;

                case SachkontoDisconnectedProperties.IsAbstimmen:
                    // 0x4 equals 1 << 2 in the Ex setter, lying between InterimsKontoKreditor's 2
                    // and Verdichtung's 1 << 4.
                    this.SetSachkontodatenExValue(0x4, isArchive);
                    break;

                case SachkontoDisconnectedProperties.IsFakturaRelevant:
                    this.SetSachkontoValue(1 << 17, isArchive);
                    break;

                case SachkontoDisconnectedProperties.IsWorkflowRelevant:
                    this.SetSachkontoValue(1 << 18, isArchive);
                    break;

                case SachkontoDisconnectedProperties.HasOpos:
                    // HasOpos passes 1 << 3 = 8. With isArchive false, SetSachkontoValue ORs 8
                    // into SachkontoProperties. With true, it ANDs with ~8, which clears only that
                    // bit, and then reloads IsOposAnzeige from ArchivKonto.
                    this.SetSachkontoValue(1 << 3, isArchive);
                    break;
                case SachkontoDisconnectedProperties.HasWorkflow:
                    this.SetSachkontoValue(1 << 15, isArchive);
                    break;
                case SachkontoDisconnectedProperties.HasMenge:
                    this.SetSachkontoValue(1 << 5, isArchive);
                    break;
                case SachkontoDisconnectedProperties.IgnoreUstVa:
                    this.SetSachkontodatenExValue(1 << 10, isArchive);
                    break;

                case SachkontoDisconnectedProperties.Kostenstelle:
                    this.SetSachkontodatenValue(1 << 5, isArchive);
                    break;
                case SachkontoDisconnectedProperties.Kostentraeger:
                    this.SetSachkontodatenValue(1 << 6, isArchive);
                    break;
                case SachkontoDisconnectedProperties.Kontenzuordnung:
                    this.SetSachkontodatenValue(1 << 8, isArchive);
                    break;
                case SachkontoDisconnectedProperties.Kontenzuordnung43:
                    this.SetSachkontodatenValue(1 << 9, isArchive);
                    break;
                case SachkontoDisconnectedProperties.Kontenart:
                    this.SetSachkontoValue(1 << 13, isArchive);
                    break;
                case SachkontoDisconnectedProperties.Funktion:
                    this.SetSachkontoValue(1 << 9, isArchive);
                    break;
                case SachkontoDisconnectedProperties.Waehrung:
                    this.SetSachkontodatenExValue(1 << 8, isArchive);
                    break;
                case SachkontoDisconnectedProperties.Klasse:
                    this.SetSachkontoValue(1 << 8, isArchive);
                    break;
                case SachkontoDisconnectedProperties.GegenstandswertBilanz:
                    this.SetSachkontoValue(1 << 12, isArchive);
                    break;
                case SachkontoDisconnectedProperties.Gegenstandswert43:
                    this.SetSachkontoValue(1 << 11, isArchive);
                    break;
                case SachkontoDisconnectedProperties.Kapitalkontenentwicklung:
                    this.SetSachkontoValue(1 << 16, isArchive);
                    break;
                case SachkontoDisconnectedProperties.Verdichtung:
                    this.SetSachkontodatenExValue(1 << 4, isArchive);
                    break;
                case SachkontoDisconnectedProperties.Textbaustein:
                    this.SetSachkontodatenExValue(1 << 5, isArchive);
                    break;
                case SachkontoDisconnectedProperties.Steuerbereich:
                    this.SetSachkontodatenValue(1 << 14, isArchive);
                    break;
                case SachkontoDisconnectedProperties.Steuerschluessel:
                    this.SetSachkontodatenValue(1 << 15, isArchive);
                    break;
                case SachkontoDisconnectedProperties.Hauptkonto:
                    this.SetSachkontodatenValue(1 << 3, isArchive);
                    break;
                case SachkontoDisconnectedProperties.EbKonto:
                    this.SetSachkontodatenValue(1 << 11, isArchive);
                    break;
                case SachkontoDisconnectedProperties.Konsokonto:
                    this.SetSachkontodatenValue(1 << 4, isArchive);
                    break;
                case SachkontoDisconnectedProperties.Verdichtungskonto:
                    this.SetSachkontodatenExValue(1 << 6, isArchive);
                    break;
                case SachkontoDisconnectedProperties.KontoAutoUmbuchung:
                    this.SetSachkontodatenValue(1 << 19, isArchive);
                    break;
                case SachkontoDisconnectedProperties.KontoLaufendeAfa:
                    this.SetSachkontodatenValue(1 << 20, isArchive);
                    break;
                case SachkontoDisconnectedProperties.KontoSonderAfa:
                    this.SetSachkontodatenValue(1 << 21, isArchive);
                    break;
                case SachkontoDisconnectedProperties.KontoFoerdermittel:
                    this.SetSachkontodatenValue(1 << 22, isArchive);
                    break;
                case SachkontoDisconnectedProperties.InterimsKonto:
                    this.SetSachkontodatenValue(1 << 23, isArchive);
                    break;
                case SachkontoDisconnectedProperties.InterimsKontoDebitor:
                    // InterimsKontoDebitor and InterimsKontoKreditor take the two lowest bits, 1
                    // and 2, of the Ex setter.
                    this.SetSachkontodatenExValue(1, isArchive);
                    break;
                case SachkontoDisconnectedProperties.InterimsKontoKreditor:
                    this.SetSachkontodatenExValue(2, isArchive);
                    break;
                case SachkontoDisconnectedProperties.UmbuchungKonto:
                    this.SetSachkontodatenValue(1 << 25, isArchive);
                    break;
                case SachkontoDisconnectedProperties.UmbuchungKontoProzent:
                    this.SetSachkontodatenValue(1 << 26, isArchive);
                    break;
                case SachkontoDisconnectedProperties.UmbuchungKontoTyp:
                    this.SetSachkontodatenValue(1 << 27, isArchive);
                    break;
                case SachkontoDisconnectedProperties.DavonPositionen:
                    this.SetSachkontodatenValue(1 << 18, isArchive);
                    break;
                case SachkontoDisconnectedProperties.KontenplanZuordnungen:
                    this.SetSachkontoValue(1 << 14, isArchive);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Applies one bit to SachkontoProperties. value should be a single member of
        /// DisconnectedSachkontoProperties that the archive switch handles. An unmatched value is
        /// only caught when isArchive is true, and then NotSupportedException is thrown after the
        /// bit has already been cleared.
        /// </summary>
        private void SetSachkontoValue(int value, bool isArchive)
        {
            if (isArchive)
            {
                // Clearing happens first and does not depend on ArchivKonto, so even with no
                // archive loaded the property stops being flagged.
                this.SachkontoProperties &= ~(DisconnectedSachkontoProperties)value;

                if (this.ArchivKonto == null)
                {
                    return;
                }

                try
                {
                    // Raised for the whole switch and lowered in finally. Finally also runs when
                    // the Kontenzuordnung case returns early or the default case throws.
                    this._isSettingArchiveValue = true;
                    // The int is cast back to the enum and matched against named members. A case
                    // is only hit when the number passed by SetPropertyValue equals one of these
                    // members' values.
                    switch ((DisconnectedSachkontoProperties)value)
                    {
                        case DisconnectedSachkontoProperties.DatumVon:
                            // An archived BeginnKonto of DateTime.MinValue becomes null, so
                            // ValidFrom is left without a date. Any other date is copied as is.
                            ValidFrom = this.ArchivKonto.BeginnKonto != DateTime.MinValue ? this.ArchivKonto.BeginnKonto : (DateTime?)null;
                            break;
                        case DisconnectedSachkontoProperties.DatumBis:
                            // Same rule for the end date: DateTime.MinValue becomes null, any
                            // other EndeKonto is copied.
                            ValidTo = this.ArchivKonto.EndeKonto != DateTime.MinValue ? this.ArchivKonto.EndeKonto : (DateTime?)null;
                            break;
                        case DisconnectedSachkontoProperties.HasOpos:
                            IsOposAnzeige = this.ArchivKonto.AnzeigeOpos;
                            break;
                        case DisconnectedSachkontoProperties.HasWorkflow:
                            IsWorkflow = this.ArchivKonto.BelegOnline;
                            break;
                        case DisconnectedSachkontoProperties.Information:
                            Bemerkungen = this.ArchivKonto.Konteninfo;
                            break;
                        case DisconnectedSachkontoProperties.HasMenge:
                            UseMengen = this.ArchivKonto.Menge;
                            break;
                        case DisconnectedSachkontoProperties.Klasse:
                            // Filters Kontenklassen to the entry whose Key equals the archived
                            // Kontenklasse, passes the collection's first entry to InsertItem, and
                            // takes the result with FirstOrDefault. The lookups for Funktion,
                            // Gegenstandswerte, Kontenart and Kapitalkontenentwicklung follow the
                            // same pattern on their own lists.
                            SelectedKontenklasse = this.Kontenklassen.Where(x => x.Key == this.ArchivKonto.Kontenklasse).InsertItem(this.Kontenklassen.FirstOrDefault()).FirstOrDefault();
                            break;
                        case DisconnectedSachkontoProperties.Funktion:
                            SelectedKontenfunktion = this.Kontenfunktionen.Where(x => x.Key == this.ArchivKonto.Funktion).InsertItem(this.Kontenfunktionen.FirstOrDefault()).FirstOrDefault();
                            break;
                        case DisconnectedSachkontoProperties.Gegenstandswert43:
                            SelectedGegenstandswert43 = this.Gegenstandswerte43.Where(x => x.Key == this.ArchivKonto.Gegenstandswerte43).InsertItem(this.Gegenstandswerte43.FirstOrDefault()).FirstOrDefault();
                            break;
                        case DisconnectedSachkontoProperties.GegenstandswertBilanz:
                            SelectedGegenstandswertBilanz = this.GegenstandswerteBilanz.Where(x => x.Key == this.ArchivKonto.GegenstandswerteBilanz).InsertItem(this.GegenstandswerteBilanz.FirstOrDefault()).FirstOrDefault();
                            break;
                        case DisconnectedSachkontoProperties.Kontenart:
                            SelectedKontenart = this.Kontenarten.Where(x => x.Key == this.ArchivKonto.Kontenart).InsertItem(this.Kontenarten.FirstOrDefault()).FirstOrDefault();
                            break;
                        case DisconnectedSachkontoProperties.Kontenzuordnung:
                            // The assignment is only rebuilt once it has been initialized. The
                            // return leaves the method entirely rather than just the switch, and
                            // finally still resets the flag.
                            if (!this._isZuordnungInitalized)
                                return;

                            // Rebuilds from both the current _konto and ArchivKonto, unlike the
                            // other cases, which each assign a single property from the archive.
                            this.InitializeKontoNummerZuordnung(_konto, ArchivKonto);
                            break;
                        case DisconnectedSachkontoProperties.Kapitalkontenentwicklung:
                            SelectedKapKontenEntwicklungsart = this.KapKontenEntwicklungsarten.Where(x => x.Key == this.ArchivKonto.KKEEntwZuord).InsertItem(this.KapKontenEntwicklungsarten.FirstOrDefault()).FirstOrDefault();
                            break;
                        case DisconnectedSachkontoProperties.IsFakturaRelevant:
                            IsFakturaRelevant = this.ArchivKonto.Fakturarelevanz;
                            break;
                        case DisconnectedSachkontoProperties.IsWorkflowRelevant:
                            IsWorkflowRelevant = this.ArchivKonto.IsWorkflowVisible;
                            break;
                        default:
                            // Reached for any value not listed above, including values that
                            // combine several bits. By this point SachkontoProperties has already
                            // lost those bits.
                            throw new NotSupportedException("Das DisconnectedSachkontoProperties wird nicht unterstützt: " + value.ToString());
                    }
                }
                finally
                {
                    this._isSettingArchiveValue = false;
                }

                // Returns so the archive path never reaches the OR below. A call either clears and
                // reloads, or sets, never both.
                return;
            }

            // Non-archive path: sets the bit without touching any other bit or any bound property.
            // For example, IsFakturaRelevant's 1 << 17 ORs in 131072.
            this.SachkontoProperties |= (DisconnectedSachkontoProperties)value;
        }

        #endregion
    }
}
