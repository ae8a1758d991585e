/*
 * Compares one VB account with its assigned ProgressiveGold Sachkonto, plus an optional BankKonto,
 * property by property. It renders both sides as display text and copies differing VB values onto
 * the ProgressiveGold side. The owning BalanceIndexe supplies the flag masks that switch each
 * property on, the Kontenplan number and the lookup tables for accounts, banks, tax keys, Davon
 * positions and text blocks. IsDifferent scans four enum groups in turn and stops at the first
 * active difference. Assign runs one assign method per group; each asks its IsDifferent method
 * before writing, and for archived accounts the written flags are ORed into the account's
 * disconnected flags.
 */
using Vallalia.ComponentModel;
using Vallalia.Fibu;
using Vallalia.Stamm;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Instances can only be created inside the assembly because the constructor is internal. Every
    /// check reads the owner's masks when it is called, so changing those masks changes the results
    /// without rebuilding the index.
    /// </summary>
    public sealed class BalanceIndex
    {
        /// <summary>
        /// Owner list. Every compare, display and assign method reads its masks, its Kontenplan
        /// number and its lookup tables, so the constructor rejects null here and the null
        /// initializer is always replaced.
        /// </summary>
        private readonly BalanceIndexe _parentList = null;
        #region Constructor(s)
        /// <summary>
        /// The parent list and both accounts are required and throw ArgumentNullException when
        /// null. bankKonto may be null; the Interim, path and Bankverbindung checks then report no
        /// difference, and the bank-based display values come out empty or null.
        /// </summary>
        internal BalanceIndex(BalanceIndexe parentList, Sachkonto pgKonto, Stamm.Konto vbKonto, BankKonto bankKonto)
        {
            _parentList = parentList ?? throw new ArgumentNullException(nameof(parentList));
            PgKonto = pgKonto ?? throw new ArgumentNullException(nameof(pgKonto));
            VbKonto = vbKonto ?? throw new ArgumentNullException(nameof(vbKonto));
            // Stored without a check and still replaceable afterwards through the public setter of
            // BankKonto, so later calls see whatever value is current.
            BankKonto = bankKonto;
        }
        #endregion

        #region ProgressiveGold:
        #region Property(s)
        /// <summary>
        /// The VB account number of the account from ProgressiveGold.
        /// </summary>
        public ulong Kontonummer
        {
            // Read from the VB side only. The ProgressiveGold account's number is obtained
            // elsewhere in this class through GetKontonummer for the owner's Kontenplan.
            get { return VbKonto.Nummer; }
        }

        /// <summary>
        /// The account(s) of the ProgressiveGold.
        /// </summary>
        public Sachkonto PgKonto { get; }
        #endregion

        #region Method(s)
        /// <summary>
        /// Gets a value indicating whether there is exist any changes of the VB-Account
        /// against to the assigned account from ProgressiveGold.
        /// </summary>
        internal bool IsDifferent()
        {
            // Enum.GetValues yields every defined member, and None is skipped explicitly. The
            // method returns on the first difference, so later groups are checked only when all
            // earlier ones match.
            foreach (DisconnectedSachkontoProperties value in Enum.GetValues(typeof(DisconnectedSachkontoProperties)))
            {
                if (value == DisconnectedSachkontoProperties.None)
                    continue;

                if (IsDifferentSachkonto(value))
                    return true;
            }

            // Same scan for the Sachkontodaten group. The check method itself returns false for
            // properties outside the owner's mask, so inactive values never end the loop.
            foreach (DisconnectedSachkontodatenProperties value in Enum.GetValues(typeof(DisconnectedSachkontodatenProperties)))
            {
                if (value == DisconnectedSachkontodatenProperties.None)
                    continue;

                if (IsDifferentSachkontodaten(value))
                    return true;
            }

            // The Ex group is checked through the overload that takes the Ex enum. Passing None
            // there would also yield false, because masking with None gives None.
            foreach (DisconnectedSachkontodatenExProperties value in Enum.GetValues(typeof(DisconnectedSachkontodatenExProperties)))
            {
                if (value == DisconnectedSachkontodatenExProperties.None)
                    continue;

                if (IsDifferentSachkontodaten(value))
                    return true;
            }

            // Column types (Selektion, the two paths and the KAM bank link) are checked last. When
            // no group reports a difference, the method falls through and returns false.
            foreach (BalanceIndexColumnType value in Enum.GetValues(typeof(BalanceIndexColumnType)))
            {
                if (value == BalanceIndexColumnType.None)
                    continue;

                if (IsDifferentColumnType(value))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Assigns the values of the VB-Account to the ProgressiveGold assigned account(s).
        /// </summary>
        public void Assign()
        {
            // Passing null for every group makes each assign method iterate all enum values, so
            // this copies every active property that differs.
            Assign(null, null, null, null);
        }

        /// <summary>
        /// Each argument limits one group: null means every value of that enum, and an empty
        /// sequence means none of it. Values outside the owner's masks are ignored even when they
        /// are listed.
        /// </summary>
        public void Assign(IEnumerable<DisconnectedSachkontoProperties> assignSachkontoProps, IEnumerable<DisconnectedSachkontodatenProperties> assignSachkontodatenProps, IEnumerable<DisconnectedSachkontodatenExProperties> assignSachkontodatenPropsEx, IEnumerable<BalanceIndexColumnType> columnTypes)
        {
            // Each assign call compares before it writes and returns only the flags it actually
            // wrote. Selektion can be written twice, by the Ex group and again by the column
            // group, and both writes use the same VB value.
            var assignedSachkontoProps = AssignSachkonto(assignSachkontoProps);
            var assignedSachkontodatenProps = AssignSachkontodaten(assignSachkontodatenProps);
            var assignedSachkontodatenPropsEx = AssignSachkontodaten(assignSachkontodatenPropsEx);

            //Lastschrifpfad, Überweisungspfad, Kam-Bankverbindung
            AssignColumnInformations(columnTypes);

            // Assigned disconnected properties must mark the account as changed and as disconnected!
            if (PgKonto.ArchivKontoId > 0)
            {
                // Only accounts with ArchivKontoId > 0 receive the flags. The new flags are ORed
                // in, so flags from earlier runs stay set. The column group returns nothing and
                // therefore never adds flags here.
                PgKonto.DisconnectedProperties |= assignedSachkontoProps;
                PgKonto.CurrentDaten.DisconnectedProperties |= assignedSachkontodatenProps;
                // The Ex flags are kept in a long field, which is why the enum value is cast
                // explicitly.
                PgKonto.CurrentDaten.DisconnectedPropertiesEx |= (long)assignedSachkontodatenPropsEx;
            }
        }

        /// <summary>
        /// Removes every NUL character and maps null or empty to an empty string. Comparisons
        /// therefore treat null, empty, and texts that differ only by NUL padding, such as
        /// "Kasse\0\0" against "Kasse", as equal.
        /// </summary>
        internal static string ConvertBezeichnung(string bezeichnung)
        {
            if (!string.IsNullOrEmpty(bezeichnung))
                return bezeichnung.Replace("\0", string.Empty);

            return string.Empty;
        }

        /// <summary>
        /// Gets the display value of the specified account or property. If property is not visable, null string value will be returned.
        /// </summary>
        /// <param name="property">The <see cref="DisconnectedSachkontoProperties"/> property.</param>
        /// <param name="fromVb">The value for property is specified for VB or ProgressiveGold.</param>
        /// <returns>Returns the display value of the given property from the specified account.</returns>
        public string GetDisplayValue(DisconnectedSachkontoProperties property, bool fromVb)
        {
            // Null means the property is None or switched off in the owner's
            // BalanceSachkontoProperties mask. Callers can tell that apart from an empty value,
            // which comes back as string.Empty.
            if (property == DisconnectedSachkontoProperties.None || (_parentList.BalanceSachkontoProperties & property) == DisconnectedSachkontoProperties.None)
                return null;

            switch (property)
            {
                case DisconnectedSachkontoProperties.Beginn:
                    {
                        var value = fromVb ? VbKonto.BeginnKonto : PgKonto.BeginnKonto;
                        // Dates at or before the OLE Automation zero date count as unset and show
                        // as an empty string. All other dates use a dot-separated pattern with a
                        // two-digit day, a two-digit month and a four-digit year.
                        return value > DateTime.FromOADate(0.0) ? value.ToString(@"dd.MM.yyyy") : string.Empty;
                    }
                case DisconnectedSachkontoProperties.Ende:
                    {
                        var value = fromVb ? VbKonto.EndeKonto : PgKonto.EndeKonto;
                        return value > DateTime.FromOADate(0.0) ? value.ToString(@"dd.MM.yyyy") : string.Empty;
                    }
                case DisconnectedSachkontoProperties.Buchungssperre:
                    {
                        if (!fromVb)
                            return PgKonto.Buchungssperre ? "Ja" : "Nein";

                        return VbKonto.Buchungssperre ? "Ja" : "Nein";
                    }
                case DisconnectedSachkontoProperties.KontenartFunktion:
                    {
                        // A new DescriptiveEnumConverter for the property's enum type is created
                        // on each call, and both sides go through it so their texts are
                        // comparable. The VB value comes from KontoArt.PgFunktion rather than from
                        // a field of its own.
                        var converter = new DescriptiveEnumConverter(typeof(Kontenfunktionen));
                        if (!fromVb)
                            return converter.ConvertToString(PgKonto.Funktion);

                        return converter.ConvertToString(VbKonto.KontoArt.PgFunktion);
                    }
                case DisconnectedSachkontoProperties.Kontenklasse:
                    {
                        var converter = new DescriptiveEnumConverter(typeof(Kontenklassen));
                        if (!fromVb)
                            return converter.ConvertToString(PgKonto.Kontenklasse);

                        return converter.ConvertToString(VbKonto.Kontenklasse);
                    }
                case DisconnectedSachkontoProperties.GegenstandswerteBilanz:
                    {
                        var converter = new DescriptiveEnumConverter(typeof(KontenGegenstandswerte));
                        if (!fromVb)
                            return converter.ConvertToString(PgKonto.GegenstandswerteBilanz);

                        return converter.ConvertToString(VbKonto.Gegenstandswert);
                    }
                case DisconnectedSachkontoProperties.Gegenstandswerte43:
                    {
                        var converter = new DescriptiveEnumConverter(typeof(KontenGegenstandswerte));
                        if (!fromVb)
                            return converter.ConvertToString(PgKonto.Gegenstandswerte43);

                        return converter.ConvertToString(VbKonto.Gegenstandswert43);
                    }
                case DisconnectedSachkontoProperties.AnzeigeOpos:
                    {
                        if (!fromVb)
                            return PgKonto.AnzeigeOpos ? "Ja" : "Nein";

                        // The VB side reads OposFreigabe, the field that IsDifferentSachkonto and
                        // AssignSachkonto pair with AnzeigeOpos.
                        return VbKonto.OposFreigabe ? "Ja" : "Nein";
                    }
                case DisconnectedSachkontoProperties.BarZahlungsart:
                    {
                        // BarZahlungsart is shown through Konteninfo on both sides and passed
                        // through unformatted, so a null text stays null.
                        if (!fromVb)
                            return PgKonto.Konteninfo;

                        return VbKonto.Konteninfo;
                    }
                default:
                    // Enum values without a case are hidden in the same way as inactive ones.
                    return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether there is exist any changes of the specified VB-Account property
        /// against to the assigned account of ProgressiveGold.
        /// </summary>
        /// <param name="property">The <see cref="DisconnectedSachkontoProperties"/> property.</param>
        public bool IsDifferentSachkonto(DisconnectedSachkontoProperties property)
        {
            // Same mask gate as the display method, so an inactive property never counts as
            // different, even when its values differ.
            if (property == DisconnectedSachkontoProperties.None || (_parentList.BalanceSachkontoProperties & property) == DisconnectedSachkontoProperties.None)
                return false;

            switch (property)
            {
                case DisconnectedSachkontoProperties.Beginn:
                    // An unset VB date (at or before the OLE Automation zero date) never counts as
                    // a difference, so assigning cannot blank a date held by the ProgressiveGold
                    // account. For example, an unset VB Beginn against a set PG Beginn returns
                    // false.
                    return VbKonto.BeginnKonto > DateTime.FromOADate(0.0) && VbKonto.BeginnKonto != PgKonto.BeginnKonto;
                case DisconnectedSachkontoProperties.Ende:
                    return VbKonto.EndeKonto > DateTime.FromOADate(0.0) && VbKonto.EndeKonto != PgKonto.EndeKonto;
                case DisconnectedSachkontoProperties.Buchungssperre:
                    return VbKonto.Buchungssperre != PgKonto.Buchungssperre;
                case DisconnectedSachkontoProperties.KontenartFunktion:
                    return VbKonto.KontoArt.PgFunktion != PgKonto.Funktion;
                case DisconnectedSachkontoProperties.Kontenklasse:
                    return VbKonto.Kontenklasse != PgKonto.Kontenklasse;
                case DisconnectedSachkontoProperties.GegenstandswerteBilanz:
                    return VbKonto.Gegenstandswert != PgKonto.GegenstandswerteBilanz;
                case DisconnectedSachkontoProperties.Gegenstandswerte43:
                    return VbKonto.Gegenstandswert43 != PgKonto.Gegenstandswerte43;
                case DisconnectedSachkontoProperties.AnzeigeOpos:
                    return VbKonto.OposFreigabe != PgKonto.AnzeigeOpos;
                case DisconnectedSachkontoProperties.BarZahlungsart:
                    // An empty VB Konteninfo never counts as a difference either. Non-empty values
                    // are compared ordinally and case-sensitively, so "bar" and "Bar" differ.
                    return !string.IsNullOrEmpty(VbKonto.Konteninfo) && !string.Equals(VbKonto.Konteninfo, PgKonto.Konteninfo);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Copies the active, differing Sachkonto properties from VB to ProgressiveGold and returns
        /// their flags combined. Null props means all enum values. A value listed twice is
        /// re-checked, and after the first copy it no longer differs.
        /// </summary>
        private DisconnectedSachkontoProperties AssignSachkonto(IEnumerable<DisconnectedSachkontoProperties> props)
        {
            var assigned = DisconnectedSachkontoProperties.None;
            // At runtime Enum.GetValues returns an array of the enum type itself, so the cast to
            // the generic interface succeeds.
            foreach (DisconnectedSachkontoProperties value in props ?? (IEnumerable<DisconnectedSachkontoProperties>)Enum.GetValues(typeof(DisconnectedSachkontoProperties)))
            {
                if (value == DisconnectedSachkontoProperties.None || (_parentList.BalanceSachkontoProperties & value) == DisconnectedSachkontoProperties.None)
                    continue;

                // Copying only after IsDifferentSachkonto keeps unchanged properties out of the
                // returned flags and leaves their ProgressiveGold values untouched.
                if (IsDifferentSachkonto(value))
                {
                    switch (value)
                    {
                        case DisconnectedSachkontoProperties.Beginn:
                            PgKonto.BeginnKonto = VbKonto.BeginnKonto;
                            break;
                        case DisconnectedSachkontoProperties.Ende:
                            PgKonto.EndeKonto = VbKonto.EndeKonto;
                            break;
                        case DisconnectedSachkontoProperties.Buchungssperre:
                            PgKonto.Buchungssperre = VbKonto.Buchungssperre;
                            break;
                        case DisconnectedSachkontoProperties.KontenartFunktion:
                            PgKonto.Funktion = VbKonto.KontoArt.PgFunktion;
                            break;
                        case DisconnectedSachkontoProperties.Kontenklasse:
                            PgKonto.Kontenklasse = VbKonto.Kontenklasse;
                            break;
                        case DisconnectedSachkontoProperties.GegenstandswerteBilanz:
                            PgKonto.GegenstandswerteBilanz = VbKonto.Gegenstandswert;
                            break;
                        case DisconnectedSachkontoProperties.Gegenstandswerte43:
                            PgKonto.Gegenstandswerte43 = VbKonto.Gegenstandswert43;
                            break;
                        case DisconnectedSachkontoProperties.AnzeigeOpos:
                            PgKonto.AnzeigeOpos = VbKonto.OposFreigabe;
                            break;
                        case DisconnectedSachkontoProperties.BarZahlungsart:
                            PgKonto.Konteninfo = VbKonto.Konteninfo;
                            break;
                        default:
                            // continue skips the OR below, so a value without a case is never
                            // reported as assigned.
                            continue;
                    }
                    // Only values that were actually copied reach this line, so the caller can OR
                    // the result straight into the disconnected flags.
                    assigned |= value;
                }
            }

            return assigned;
        }

        /// <summary>
        /// Gets the display value of the specified account or property. If property is not visable, null string value will be returned.
        /// </summary>
        /// <param name="property">The <see cref="DisconnectedSachkontodatenProperties"/> property.</param>
        /// <param name="fromVb">The value for property is specified for VB or ProgressiveGold.</param>
        /// <returns>Returns the display value of the given property from the specified account.</returns>
        public string GetDisplayValue(DisconnectedSachkontodatenProperties property, bool fromVb)
        {
            // Same visibility gate as the other overloads, but against the owner's
            // BalanceSachkontodatenProperties mask.
            if (property == DisconnectedSachkontodatenProperties.None || (_parentList.BalanceSachkontodatenProperties & property) == DisconnectedSachkontodatenProperties.None)
                return null;

            switch (property)
            {
                case DisconnectedSachkontodatenProperties.BezeichnungFibu:
                    {
                        if (!fromVb)
                            return PgKonto.BezeichnungFibu;

                        return VbKonto.BezeichnungFibu;
                    }
                case DisconnectedSachkontodatenProperties.BezeichnungJAB:
                    {
                        if (!fromVb)
                            return PgKonto.BezeichnungJAB;

                        return VbKonto.BezeichnungBilanz;
                    }
                case DisconnectedSachkontodatenProperties.HauptKonto:
                    {
                        if (!fromVb)
                            return PgKonto.CurrentDaten.HauptKonto != null ? PgKonto.CurrentDaten.HauptKonto.GetKontonummer(_parentList.KontenplanNummer) : string.Empty;

                        return VbKonto.UnterkontoVon + string.Empty;
                    }
                case DisconnectedSachkontodatenProperties.KonsoKonto:
                    {
                        if (!fromVb)
                            return PgKonto.CurrentDaten.KonsoKonto is Sachkonto ? ((Sachkonto)PgKonto.CurrentDaten.KonsoKonto).GetKontonummer(_parentList.KontenplanNummer) : string.Empty;

                        return VbKonto.KonsoKonto + string.Empty;
                    }
                case DisconnectedSachkontodatenProperties.EbKonto:
                    {
                        if (!fromVb)
                            return PgKonto.CurrentDaten.EbKonto != null ? PgKonto.CurrentDaten.EbKonto.GetKontonummer(_parentList.KontenplanNummer) : string.Empty;

                        return VbKonto.EbKonto + string.Empty;
                    }
                case DisconnectedSachkontodatenProperties.KontoAutoUmb:
                    {
                        if (!fromVb)
                            return PgKonto.CurrentDaten.KontoAutoUmb != null ? PgKonto.CurrentDaten.KontoAutoUmb.GetKontonummer(_parentList.KontenplanNummer) : string.Empty;

                        return VbKonto.KontoAutoUmb + string.Empty;
                    }
                case DisconnectedSachkontodatenProperties.KontoLfdAfA:
                    {
                        if (!fromVb)
                            return PgKonto.CurrentDaten.KontoLfdAfA != null ? PgKonto.CurrentDaten.KontoLfdAfA.GetKontonummer(_parentList.KontenplanNummer) : string.Empty;

                        return VbKonto.KontolfdAfa + string.Empty;
                    }
                case DisconnectedSachkontodatenProperties.KontoSonderAfA:
                    {
                        if (!fromVb)
                            return PgKonto.CurrentDaten.KontoSonderAfA != null ? PgKonto.CurrentDaten.KontoSonderAfA.GetKontonummer(_parentList.KontenplanNummer) : string.Empty;

                        return VbKonto.KontoSonderAfa + string.Empty;
                    }
                case DisconnectedSachkontodatenProperties.KontoFoerdermittel:
                    {
                        if (!fromVb)
                            return PgKonto.CurrentDaten.KontoFoerdermittel != null ? PgKonto.CurrentDaten.KontoFoerdermittel.GetKontonummer(_parentList.KontenplanNummer) : string.Empty;

                        return VbKonto.KontoFoerdermittel + string.Empty;
                    }
                case DisconnectedSachkontodatenProperties.Interimskonto:
                    {
                        if (!fromVb)
                            return PgKonto.CurrentDaten.Interimskonto != null ? PgKonto.CurrentDaten.Interimskonto.GetKontonummer(_parentList.KontenplanNummer) : string.Empty;

                        return VbKonto.Interimskonto + string.Empty;
                    }
                case DisconnectedSachkontodatenProperties.BilanzGuv:
                    {
                        var converter = new DescriptiveEnumConverter(typeof(Kontenzuordnung));
                        if (!fromVb)
                            return converter.ConvertToString(PgKonto.CurrentDaten.BilanzGuv);

                        return converter.ConvertToString(VbKonto.KontoZuordnungOrg.ZuordnungPg);
                    }
                case DisconnectedSachkontodatenProperties.BilanzGuv43:
                    {
                        var converter = new DescriptiveEnumConverter(typeof(Kontenzuordnung));
                        if (!fromVb)
                            return converter.ConvertToString(PgKonto.CurrentDaten.BilanzGuv43);

                        return converter.ConvertToString(VbKonto.KontoZuordnungOrg43.ZuordnungPg);
                    }
                case DisconnectedSachkontodatenProperties.Steuerbereich:
                    {
                        var converter = new DescriptiveEnumConverter(typeof(Steuerbereiche));
                        if (!fromVb)
                            return converter.ConvertToString(PgKonto.CurrentDaten.Steuerbereich);

                        return converter.ConvertToString(VbKonto.Steuerbereich);
                    }
                case DisconnectedSachkontodatenProperties.Jahreswechsel:
                    {
                        if (!fromVb)
                            return PgKonto.CurrentDaten.Jahreswechsel ? "Ja" : "Nein";

                        return VbKonto.Jahreswechsel ? "Ja" : "Nein";
                    }
                case DisconnectedSachkontodatenProperties.Privatkonto:
                    {
                        if (!fromVb)
                            return PgKonto.CurrentDaten.Privatkonto ? "Ja" : "Nein";

                        return VbKonto.Privatkonto ? "Ja" : "Nein";
                    }
                case DisconnectedSachkontodatenProperties.Steuerschluessel:
                    {
                        if (!fromVb)
                            return PgKonto.CurrentDaten.Steuerschluessel != null ? PgKonto.CurrentDaten.Steuerschluessel.Nummer + string.Empty : string.Empty;

                        return VbKonto.StSchlNrOrg + string.Empty;
                    }
                case DisconnectedSachkontodatenProperties.DavonPositionen:
                    {
                        // Both sides are reduced to sorted number lists first, so the two texts
                        // list their numbers in the same order. The VB side is also de-duplicated
                        // and filtered to positive numbers.
                        var davonNrs = fromVb ? GetDavonNrs(VbKonto.DavonPositionen) : GetDavonNrs(PgKonto.CurrentDaten.DavonPositionen);
                        var value = string.Empty;
                        foreach (var davonNr in davonNrs)
                        {
                            // Common.Strings.AppendText with ", " grows the text one number at a
                            // time, starting from an empty string.
                            value = $"{Common.Strings.AppendText(value, ", ")}{davonNr}";
                        }
                        return value;
                    }
                case DisconnectedSachkontodatenProperties.BezeichnungFremd:
                    {
                        if (!fromVb)
                            return PgKonto.BezeichnungFremd;

                        return VbKonto.FremdBezeichnungFibu;
                    }
                case DisconnectedSachkontodatenProperties.BezeichnungFremdJAB:
                    {
                        if (!fromVb)
                            return PgKonto.BezeichnungFremdJAB;

                        return VbKonto.FremdBezeichnungBilanz;
                    }
                case DisconnectedSachkontodatenProperties.UmbKonto:
                    {
                        if (!fromVb)
                            return PgKonto.CurrentDaten.UmbKonto != null ? PgKonto.CurrentDaten.UmbKonto.GetKontonummer(_parentList.KontenplanNummer) : string.Empty;

                        return VbKonto.UmbKonto + string.Empty;
                    }
                case DisconnectedSachkontodatenProperties.UmbKontoProzent:
                    {
                        // "N2" prints two decimals with the current culture's separators, and both
                        // sides use the same format.
                        if (!fromVb)
                            return PgKonto.CurrentDaten.UmbKontoProzent.ToString("N2");

                        return VbKonto.UmbKontoProzent.ToString("N2");
                    }
                case DisconnectedSachkontodatenProperties.UmbKontoTyp:
                    {
                        var converter = new DescriptiveEnumConverter(typeof(SachkontoUmbKontotyp));
                        if (!fromVb)
                            return converter.ConvertToString(PgKonto.CurrentDaten.UmbKontoTyp);

                        return converter.ConvertToString(VbKonto.UmbKontoTyp);
                    }
                case DisconnectedSachkontodatenProperties.Solmerex:
                    {
                        // The Solmerex column applies only to accounts with MandantId > 0, and
                        // only when the owner has loaded KostenstellenMandant; otherwise both
                        // sides show empty.
                        if (PgKonto.MandantId > 0 && _parentList.KostenstellenMandant != null)
                        {
                            if (fromVb)
                            {
                                return VbKonto.StammkostenStelle + string.Empty;
                            }
                            else
                            {
                                // The ProgressiveGold side stores an Id, so the dictionary values
                                // are searched one by one for that Id to show its Nummer. An Id of
                                // 0 or one with no match shows empty.
                                if (PgKonto.CurrentDaten.SolmerexId > 0)
                                {
                                    foreach (var kostenstelle in _parentList.KostenstellenMandant.Values)
                                    {
                                        if (kostenstelle.Id == PgKonto.CurrentDaten.SolmerexId)
                                        {
                                            return kostenstelle.Nummer + string.Empty;
                                        }
                                    }
                                }
                            }
                        }
                        return string.Empty;
                    }
                case DisconnectedSachkontodatenProperties.Ktr:
                    {
                        // The Ktr column follows the same rules, using KostentraegerMandant and
                        // KtrId.
                        if (PgKonto.MandantId > 0 && _parentList.KostentraegerMandant != null)
                        {
                            if (fromVb)
                            {
                                return VbKonto.StammkostenTraeger + string.Empty;
                            }
                            else
                            {
                                if (PgKonto.CurrentDaten.KtrId > 0)
                                {
                                    foreach (var kostentraeger in _parentList.KostentraegerMandant.Values)
                                    {
                                        if (kostentraeger.Id == PgKonto.CurrentDaten.KtrId)
                                        {
                                            return kostentraeger.Nummer + string.Empty;
                                        }
                                    }
                                }
                            }
                        }
                        return string.Empty;
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets the display value of the specified account or property. If property is not visable, null string value will be returned.
        /// </summary>
        /// <param name="property">The <see cref="DisconnectedSachkontodatenExProperties"/> property.</param>
        /// <param name="fromVb">The value for property is specified for VB or ProgressiveGold.</param>
        /// <returns>Returns the display value of the given property from the specified account.</returns>
        public string GetDisplayValue(DisconnectedSachkontodatenExProperties property, bool fromVb)
        {
            // There is no explicit None check here: masking with None gives None, so None also
            // returns null through this test.
            if ((_parentList.BalanceSachkontodatenExProperties & property) == DisconnectedSachkontodatenExProperties.None)
                return null;

            switch (property)
            {
                case DisconnectedSachkontodatenExProperties.InterimDebitor:
                    {
                        if (!fromVb)
                            return PgKonto.CurrentDaten.InterimskontoDebitor?.GetKontonummer(_parentList.KontenplanNummer);

                        // A zero VB number shows as null. When BankKonto itself is null this
                        // comparison is false, and the null-conditional access on the next line
                        // returns null as well.
                        if (BankKonto?.InterimDeb == 0)
                            return null;

                        // "F0" prints the number without decimals.
                        return BankKonto?.InterimDeb.ToString(@"F0");
                    }
                case DisconnectedSachkontodatenExProperties.InterimKreditor:
                    {
                        if (!fromVb)
                            return PgKonto.CurrentDaten.InterimskontoKreditor?.GetKontonummer(_parentList.KontenplanNummer);

                        if (BankKonto?.InterimKred == 0)
                            return null;

                        return BankKonto?.InterimKred.ToString(@"F0");
                    }
                case DisconnectedSachkontodatenExProperties.Abstimmen:
                    {
                        if (!fromVb)
                            return PgKonto.CurrentDaten.Abstimmen ? "Ja" : "Nein";

                        return VbKonto.Abstimmen ? "Ja" : "Nein";
                    }
                case DisconnectedSachkontodatenExProperties.Verdichtung:
                    {
                        var converter = new DescriptiveEnumConverter(typeof(KontenVerdichtung));
                        if (!fromVb)
                            return converter.ConvertToString(PgKonto.CurrentDaten.Verdichtung);

                        // The VB value is derived by ToKontenVerdichtung, the same conversion that
                        // the compare and assign paths use.
                        return converter.ConvertToString(VbKonto.ToKontenVerdichtung());
                    }
                case DisconnectedSachkontodatenExProperties.Textbaustein:
                    {
                        // Without a Textbaustein the ProgressiveGold side shows null, while the VB
                        // id always prints, for example as "0".
                        if (!fromVb)
                            return PgKonto.CurrentDaten.Textbaustein?.VbId.ToString(@"F0");

                        return VbKonto.TextbausteinId.ToString(@"F0");
                    }
                case DisconnectedSachkontodatenExProperties.Verdichtungskonto:
                    {
                        if (!fromVb)
                            return PgKonto.CurrentDaten.Verdichtungskonto != null ? (PgKonto.CurrentDaten.Verdichtungskonto as Sachkonto)?.GetKontonummer(_parentList.KontenplanNummer) : string.Empty;

                        return VbKonto.Verdichtungskonto + string.Empty;
                    }
                case DisconnectedSachkontodatenExProperties.Selektion:
                    {
                        if (!fromVb)
                            return PgKonto.CurrentDaten.Selektion;

                        return VbKonto.Selektion;
                    }
                default:
                    return null;
            }
        }

        public string GetDisplayValue(BalanceIndexColumnType columnType, bool fromVb)
        {
            // The ColumnTypes mask is tested against 0 rather than None, which has the same
            // effect. Column types that are switched off return null.
            if ((_parentList.ColumnTypes & columnType) == 0)
                return null;

            switch (columnType)
            {
                case BalanceIndexColumnType.Selektion:
                    {
                        if (!fromVb)
                            return PgKonto.CurrentDaten.Selektion;

                        return VbKonto.Selektion;
                    }
                case BalanceIndexColumnType.Lastschriftpfad:
                    {
                        if (!fromVb)
                            return PgKonto.KamSachkonto?.PfadLastschrift;

                        return BankKonto?.LastschriftPfad;
                    }
                case BalanceIndexColumnType.Ueberweisungspfad:
                    {
                        if (!fromVb)
                            return PgKonto.KamSachkonto?.PfadUeberweisung;

                        return BankKonto?.UeberweisungPfad;
                    }
                case BalanceIndexColumnType.KamBankverbindung:
                    {
                        // Each field stays empty after its label when BankKonto is null. The
                        // holder is the two ClearingAbsender parts joined by a space and trimmed,
                        // so a missing second part leaves no trailing space.
                        if (fromVb)
                            return $"IBAN: {BankKonto?.IBAN}, BLZ: {BankKonto?.Bankleitzahl:F0}, Kto.: {BankKonto?.BankKontonummer:F0}, Inh: {$"{BankKonto?.ClearingAbsender} {BankKonto?.ClearingAbsender2}".Trim()}";

                        var bankverbindung = PgKonto.KamSachkonto?.Bankverbindung;
                        // The ProgressiveGold side prints the stored BankBLZ and Kontonummer as
                        // they are, without the F0 formatting used for VB.
                        return $"IBAN: {bankverbindung?.IBAN}, BLZ: {bankverbindung?.BankBLZ}, Kto.: {bankverbindung?.Kontonummer}, Inh: {bankverbindung?.Kontoinhaber}";
                    }
            }

            // None and any column type without a case end here with null.
            return null;
        }

        /// <summary>
        /// Gets a value indicating whether there is exist any changes of the specified VB-Account property
        /// against to the assigned account of ProgressiveGold.
        /// </summary>
        /// <param name="property">The <see cref="DisconnectedSachkontodatenProperties"/> property.</param>
        public bool IsDifferentSachkontodaten(DisconnectedSachkontodatenProperties property)
        {
            if (property == DisconnectedSachkontodatenProperties.None || (_parentList.BalanceSachkontodatenProperties & property) == DisconnectedSachkontodatenProperties.None)
                return false;

            switch (property)
            {
                case DisconnectedSachkontodatenProperties.BezeichnungFibu:
                    {
                        // A label counts as different only when the VB text matches neither the
                        // account's own BezeichnungFibu nor the text that GetKontoBezeichnungFibu
                        // returns for the owner's Kontenplan. Both are normalised by
                        // ConvertBezeichnung, and the second lookup runs only when the first
                        // comparison fails.
                        var isDifferent = !string.Equals(ConvertBezeichnung(VbKonto.BezeichnungFibu), ConvertBezeichnung(PgKonto.BezeichnungFibu));
                        if (isDifferent)
                            isDifferent = !string.Equals(ConvertBezeichnung(VbKonto.BezeichnungFibu), ConvertBezeichnung(PgKonto.GetKontoBezeichnungFibu(_parentList.KontenplanNummer, true)));
                        return isDifferent;
                    }
                case DisconnectedSachkontodatenProperties.BezeichnungJAB:
                    {
                        // The JAB, Fremd and FremdJAB labels use the same two-step test, each with
                        // its own GetKontoBezeichnung method.
                        var isDifferent = !string.Equals(ConvertBezeichnung(VbKonto.BezeichnungBilanz), ConvertBezeichnung(PgKonto.BezeichnungJAB));
                        if (isDifferent)
                            isDifferent = !string.Equals(ConvertBezeichnung(VbKonto.BezeichnungBilanz), ConvertBezeichnung(PgKonto.GetKontoBezeichnungJAB(_parentList.KontenplanNummer, true)));
                        return isDifferent;
                    }
                case DisconnectedSachkontodatenProperties.BezeichnungFremd:
                    {
                        var isDifferent = !string.Equals(ConvertBezeichnung(VbKonto.FremdBezeichnungFibu), ConvertBezeichnung(PgKonto.BezeichnungFremd));
                        if (isDifferent)
                            isDifferent = !string.Equals(ConvertBezeichnung(VbKonto.FremdBezeichnungFibu), ConvertBezeichnung(PgKonto.GetKontoBezeichnungFremd(_parentList.KontenplanNummer, true)));
                        return isDifferent;
                    }
                case DisconnectedSachkontodatenProperties.BezeichnungFremdJAB:
                    {
                        var isDifferent = !string.Equals(ConvertBezeichnung(VbKonto.FremdBezeichnungBilanz), ConvertBezeichnung(PgKonto.BezeichnungFremdJAB));
                        if (isDifferent)
                            isDifferent = !string.Equals(ConvertBezeichnung(VbKonto.FremdBezeichnungBilanz), ConvertBezeichnung(PgKonto.GetKontoBezeichnungFremdJAB(_parentList.KontenplanNummer, true)));
                        return isDifferent;
                    }
                case DisconnectedSachkontodatenProperties.HauptKonto:
                    {
                        // HauptKonto is the only link checked with hauptkontoCheck, which makes
                        // IsDifferentKonto ignore a VB number that resolves to this very account.
                        return IsDifferentKonto(VbKonto.UnterkontoVon, PgKonto.CurrentDaten.HauptKonto, true);
                    }
                case DisconnectedSachkontodatenProperties.KonsoKonto:
                    {
                        return IsDifferentKonto(VbKonto.KonsoKonto, PgKonto.CurrentDaten.KonsoKonto, false);
                    }
                case DisconnectedSachkontodatenProperties.EbKonto:
                    {
                        return IsDifferentKonto(VbKonto.EbKonto, PgKonto.CurrentDaten.EbKonto, false);
                    }
                case DisconnectedSachkontodatenProperties.KontoAutoUmb:
                    {
                        return IsDifferentKonto(VbKonto.KontoAutoUmb, PgKonto.CurrentDaten.KontoAutoUmb, false);
                    }
                case DisconnectedSachkontodatenProperties.KontoLfdAfA:
                    {
                        return IsDifferentKonto(VbKonto.KontolfdAfa, PgKonto.CurrentDaten.KontoLfdAfA, false);
                    }
                case DisconnectedSachkontodatenProperties.KontoSonderAfA:
                    {
                        return IsDifferentKonto(VbKonto.KontoSonderAfa, PgKonto.CurrentDaten.KontoSonderAfA, false);
                    }
                case DisconnectedSachkontodatenProperties.KontoFoerdermittel:
                    {
                        return IsDifferentKonto(VbKonto.KontoFoerdermittel, PgKonto.CurrentDaten.KontoFoerdermittel, false);
                    }
                case DisconnectedSachkontodatenProperties.Interimskonto:
                    {
                        return IsDifferentKonto(VbKonto.Interimskonto, PgKonto.CurrentDaten.Interimskonto, false);
                    }
                case DisconnectedSachkontodatenProperties.BilanzGuv:
                    {
                        // Undefiniert on the VB side never counts as a difference, so assigning
                        // never resets a defined ProgressiveGold value to Undefiniert.
                        if (VbKonto.KontoZuordnungOrg.ZuordnungPg == Kontenzuordnung.Undefiniert)
                            return false;

                        return VbKonto.KontoZuordnungOrg.ZuordnungPg != PgKonto.CurrentDaten.BilanzGuv;
                    }
                case DisconnectedSachkontodatenProperties.BilanzGuv43:
                    {
                        if (VbKonto.KontoZuordnungOrg43.ZuordnungPg == Kontenzuordnung.Undefiniert)
                            return false;

                        return VbKonto.KontoZuordnungOrg43.ZuordnungPg != PgKonto.CurrentDaten.BilanzGuv43;
                    }
                case DisconnectedSachkontodatenProperties.Steuerbereich:
                    {
                        return VbKonto.Steuerbereich != PgKonto.CurrentDaten.Steuerbereich;
                    }
                case DisconnectedSachkontodatenProperties.Jahreswechsel:
                    {
                        return VbKonto.Jahreswechsel != PgKonto.CurrentDaten.Jahreswechsel;
                    }
                case DisconnectedSachkontodatenProperties.Privatkonto:
                    {
                        return VbKonto.Privatkonto != PgKonto.CurrentDaten.Privatkonto;
                    }
                case DisconnectedSachkontodatenProperties.Steuerschluessel:
                    {
                        // The rules for the key number are in IsDifferentSteuerschluessel; a VB
                        // number missing from the owner's dictionary is not reported.
                        return IsDifferentSteuerschluessel(VbKonto.StSchlNrOrg, PgKonto.CurrentDaten.Steuerschluessel);
                    }
                case DisconnectedSachkontodatenProperties.DavonPositionen:
                    {
                        // An empty VB list is never reported as a difference, see
                        // IsDifferentDavonPositionen.
                        return IsDifferentDavonPositionen(VbKonto.DavonPositionen, PgKonto.CurrentDaten.DavonPositionen);
                    }
                case DisconnectedSachkontodatenProperties.UmbKonto:
                    {
                        return IsDifferentKonto(VbKonto.UmbKonto, PgKonto.CurrentDaten.UmbKonto, false);
                    }
                case DisconnectedSachkontodatenProperties.UmbKontoProzent:
                    {
                        return VbKonto.UmbKontoProzent != PgKonto.CurrentDaten.UmbKontoProzent;
                    }
                case DisconnectedSachkontodatenProperties.UmbKontoTyp:
                    {
                        return VbKonto.UmbKontoTyp != PgKonto.CurrentDaten.UmbKontoTyp;
                    }
                case DisconnectedSachkontodatenProperties.Solmerex:
                    {
                        // A difference exists only when exactly one side is empty: VB 0 while the
                        // ProgressiveGold side is set, or VB set, the ProgressiveGold side empty
                        // and the VB number present in KostenstellenMandant. Two non-zero values
                        // are not compared with each other. For example: VB 0 against PG 17 gives
                        // true; VB 5 against PG 0 with key 5 present gives true; VB 5 against PG
                        // 17 gives false.
                        if (PgKonto.MandantId == 0 || _parentList.KostenstellenMandant == null)
                            return false;

                        return ((VbKonto.StammkostenStelle == 0 && PgKonto.CurrentDaten.SolmerexId != 0) ||
                            (VbKonto.StammkostenStelle != 0 && PgKonto.CurrentDaten.SolmerexId == 0 && _parentList.KostenstellenMandant.ContainsKey((long)VbKonto.StammkostenStelle)));
                    }
                case DisconnectedSachkontodatenProperties.Ktr:
                    {
                        // Ktr uses the same rules, with KostentraegerMandant and KtrId.
                        if (PgKonto.MandantId == 0 || _parentList.KostentraegerMandant == null)
                            return false;

                        return ((VbKonto.StammkostenTraeger == 0 && PgKonto.CurrentDaten.KtrId != 0) ||
                            (VbKonto.StammkostenTraeger != 0 && PgKonto.CurrentDaten.KtrId == 0 && _parentList.KostentraegerMandant.ContainsKey((long)VbKonto.StammkostenTraeger)));
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether there is exist any changes of the specified VB-Account property
        /// against to the assigned account of ProgressiveGold.
        /// </summary>
        /// <param name="property">The <see cref="DisconnectedSachkontodatenExProperties"/> property.</param>
        public bool IsDifferentSachkontodaten(DisconnectedSachkontodatenExProperties property)
        {
            if ((_parentList.BalanceSachkontodatenExProperties & property) == DisconnectedSachkontodatenExProperties.None)
                return false;

            switch (property)
            {
                case DisconnectedSachkontodatenExProperties.InterimDebitor:
                    {
                        // Requires a BankKonto and a non-zero interim number. Unlike the zero
                        // handling inside IsDifferentKonto, a zero VB number never clears a
                        // ProgressiveGold link here.
                        return BankKonto != null && BankKonto.InterimDeb != 0 && IsDifferentKonto(BankKonto.InterimDeb, PgKonto.CurrentDaten.InterimskontoDebitor, false);
                    }
                case DisconnectedSachkontodatenExProperties.InterimKreditor:
                    {
                        return BankKonto != null && BankKonto.InterimKred != 0 && IsDifferentKonto(BankKonto.InterimKred, PgKonto.CurrentDaten.InterimskontoKreditor, false);
                    }
                case DisconnectedSachkontodatenExProperties.Abstimmen:
                    {
                        return VbKonto.Abstimmen != PgKonto.CurrentDaten.Abstimmen;
                    }
                case DisconnectedSachkontodatenExProperties.Verdichtung:
                    {
                        return VbKonto.ToKontenVerdichtung() != PgKonto.CurrentDaten.Verdichtung;
                    }
                case DisconnectedSachkontodatenExProperties.Textbaustein:
                    {
                        // Both ids are printed with "F0" and compared as text. A missing
                        // ProgressiveGold Textbaustein counts as 0, so VB 0 against no
                        // Textbaustein is equal.
                        return VbKonto.TextbausteinId.ToString(@"F0") != (PgKonto.CurrentDaten.Textbaustein?.VbId ?? 0).ToString(@"F0");
                    }
                case DisconnectedSachkontodatenExProperties.Verdichtungskonto:
                    {
                        return IsDifferentKonto(VbKonto.Verdichtungskonto, PgKonto.CurrentDaten.Verdichtungskonto, false);
                    }
                case DisconnectedSachkontodatenExProperties.Selektion:
                    {
                        // This Selektion check ignores case, but null and empty count as different
                        // because string.Equals does not equate them.
                        return !string.Equals(VbKonto.Selektion, PgKonto.CurrentDaten.Selektion, StringComparison.OrdinalIgnoreCase);
                    }
                default:
                    return false;
            }
        }

        public bool IsDifferentColumnType(BalanceIndexColumnType columnType)
        {
            if ((_parentList.ColumnTypes & columnType) == 0)
                return false;

            switch (columnType)
            {
                case BalanceIndexColumnType.Selektion:
                    {
                        // string.Concat turns null into an empty string, so in this column check
                        // null and "" count as equal. Case matters here, unlike in the Ex
                        // Selektion check.
                        return string.Concat(new[]
                            {
                                PgKonto.CurrentDaten.Selektion
                            }) != string.Concat(new[]
                            {
                                VbKonto.Selektion
                            });
                    }
                case BalanceIndexColumnType.Lastschriftpfad:
                    {
                        if (BankKonto == null)
                            return false;

                        // With no KAM record, a non-empty path counts as a difference. Otherwise
                        // the next line compares against null: a null path matches, while an empty
                        // one does not.
                        if (PgKonto.KamSachkonto == null && !string.IsNullOrEmpty(BankKonto.LastschriftPfad))
                            return true;

                        // Paths are compared ignoring case under the current culture.
                        return !string.Equals(BankKonto.LastschriftPfad, PgKonto.KamSachkonto?.PfadLastschrift, StringComparison.CurrentCultureIgnoreCase);
                    }
                case BalanceIndexColumnType.Ueberweisungspfad:
                    {
                        if (BankKonto == null)
                            return false;

                        if (PgKonto.KamSachkonto == null && !string.IsNullOrEmpty(BankKonto.UeberweisungPfad))
                            return true;

                        return !string.Equals(BankKonto.UeberweisungPfad, PgKonto.KamSachkonto?.PfadUeberweisung, StringComparison.CurrentCultureIgnoreCase);
                    }
                case BalanceIndexColumnType.KamBankverbindung:
                    {
                        if (BankKonto == null)
                            return false;

                        // BankKonto was checked above, so a missing KAM record always counts as a
                        // difference here.
                        if (PgKonto.KamSachkonto == null)
                            return BankKonto != null;

                        var bankverbindung = PgKonto.KamSachkonto.Bankverbindung;
                        // Before comparing, a Bankverbindung that has a BankId but no Bank object
                        // gets its Bank from the owner's Banken, inside BeginInit/EndInit as at
                        // the end of the assign path. This changes the object even though the
                        // method only checks.
                        if (bankverbindung != null && bankverbindung.BankId > 0 && bankverbindung.Bank == null && _parentList.Banken.ContainsKey(bankverbindung.BankId))
                        {
                            bankverbindung.BeginInit();
                            bankverbindung.Bank = _parentList.Banken[bankverbindung.BankId];
                            bankverbindung.EndInit();
                        }

                        // Both sides are joined as Kontonummer|IBAN|BLZ|holder and compared
                        // ignoring case. Zero VB numbers print as empty, so they match missing
                        // ProgressiveGold values. For example, VB with IBAN "X", no numbers and
                        // holder parts "A" and "" gives "|X||A".
                        var current = string.Format("{0}|{1}|{2}|{3}", bankverbindung?.Kontonummer, bankverbindung?.IBAN, bankverbindung?.Bank?.BLZ, bankverbindung?.Kontoinhaber);
                        var pending = string.Format("{0}|{1}|{2}|{3}", BankKonto.BankKontonummer != 0 ? BankKonto.BankKontonummer.ToString() : string.Empty, BankKonto.IBAN, BankKonto.Bankleitzahl != 0 ? BankKonto.Bankleitzahl.ToString() : string.Empty, $"{BankKonto?.ClearingAbsender} {BankKonto?.ClearingAbsender2}".Trim());
                        return !string.Equals(current, pending, StringComparison.CurrentCultureIgnoreCase);
                    }
            }

            return false;
        }

        #region Assign Functions
        /// <summary>
        /// Same structure as AssignSachkonto, but for the Sachkontodaten group. Linked accounts are
        /// resolved by their decimal number string in the owner's Kontenplan through
        /// FindKontoByPlan, and the lookup result is stored as it is.
        /// </summary>
        private DisconnectedSachkontodatenProperties AssignSachkontodaten(IEnumerable<DisconnectedSachkontodatenProperties> props)
        {
            var assigned = DisconnectedSachkontodatenProperties.None;
            foreach (DisconnectedSachkontodatenProperties value in props ?? (IEnumerable<DisconnectedSachkontodatenProperties>)Enum.GetValues(typeof(DisconnectedSachkontodatenProperties)))
            {
                if (value == DisconnectedSachkontodatenProperties.None || (_parentList.BalanceSachkontodatenProperties & value) == DisconnectedSachkontodatenProperties.None)
                    continue;

                if (IsDifferentSachkontodaten(value))
                {
                    switch (value)
                    {
                        #region native member(s)
                        case DisconnectedSachkontodatenProperties.BezeichnungFibu:
                            // Labels are stored normalised by ConvertBezeichnung, the same way
                            // they are compared, so a later check sees no difference.
                            PgKonto.CurrentDaten.BezeichnungFibu = ConvertBezeichnung(VbKonto.BezeichnungFibu);
                            break;
                        case DisconnectedSachkontodatenProperties.BezeichnungJAB:
                            PgKonto.CurrentDaten.BezeichnungJAB = ConvertBezeichnung(VbKonto.BezeichnungBilanz);
                            break;
                        case DisconnectedSachkontodatenProperties.HauptKonto:
                            // IsDifferentKonto lets a non-zero VB number through only when this
                            // lookup finds it, while VB 0 reaches here to replace an existing
                            // link.
                            PgKonto.CurrentDaten.HauptKonto = _parentList.Sachkonten.FindKontoByPlan(_parentList.KontenplanNummer, VbKonto.UnterkontoVon + string.Empty);
                            break;
                        case DisconnectedSachkontodatenProperties.KonsoKonto:
                            PgKonto.CurrentDaten.KonsoKonto = _parentList.Sachkonten.FindKontoByPlan(_parentList.KontenplanNummer, VbKonto.KonsoKonto + string.Empty);
                            break;
                        case DisconnectedSachkontodatenProperties.EbKonto:
                            PgKonto.CurrentDaten.EbKonto = _parentList.Sachkonten.FindKontoByPlan(_parentList.KontenplanNummer, VbKonto.EbKonto + string.Empty);
                            break;
                        case DisconnectedSachkontodatenProperties.KontoAutoUmb:
                            PgKonto.CurrentDaten.KontoAutoUmb = _parentList.Sachkonten.FindKontoByPlan(_parentList.KontenplanNummer, VbKonto.KontoAutoUmb + string.Empty);
                            break;
                        case DisconnectedSachkontodatenProperties.KontoLfdAfA:
                            PgKonto.CurrentDaten.KontoLfdAfA = _parentList.Sachkonten.FindKontoByPlan(_parentList.KontenplanNummer, VbKonto.KontolfdAfa + string.Empty);
                            break;
                        case DisconnectedSachkontodatenProperties.KontoSonderAfA:
                            PgKonto.CurrentDaten.KontoSonderAfA = _parentList.Sachkonten.FindKontoByPlan(_parentList.KontenplanNummer, VbKonto.KontoSonderAfa + string.Empty);
                            break;
                        case DisconnectedSachkontodatenProperties.KontoFoerdermittel:
                            PgKonto.CurrentDaten.KontoFoerdermittel = _parentList.Sachkonten.FindKontoByPlan(_parentList.KontenplanNummer, VbKonto.KontoFoerdermittel + string.Empty);
                            break;
                        case DisconnectedSachkontodatenProperties.Interimskonto:
                            PgKonto.CurrentDaten.Interimskonto = _parentList.Sachkonten.FindKontoByPlan(_parentList.KontenplanNummer, VbKonto.Interimskonto + string.Empty);
                            break;
                        case DisconnectedSachkontodatenProperties.BilanzGuv:
                            PgKonto.CurrentDaten.BilanzGuv = VbKonto.KontoZuordnungOrg.ZuordnungPg;
                            break;
                        case DisconnectedSachkontodatenProperties.BilanzGuv43:
                            PgKonto.CurrentDaten.BilanzGuv43 = VbKonto.KontoZuordnungOrg43.ZuordnungPg;
                            break;
                        case DisconnectedSachkontodatenProperties.Steuerbereich:
                            PgKonto.CurrentDaten.Steuerbereich = VbKonto.Steuerbereich;
                            break;
                        case DisconnectedSachkontodatenProperties.Jahreswechsel:
                            PgKonto.CurrentDaten.Jahreswechsel = VbKonto.Jahreswechsel;
                            break;
                        case DisconnectedSachkontodatenProperties.Privatkonto:
                            PgKonto.CurrentDaten.Privatkonto = VbKonto.Privatkonto;
                            break;
                        case DisconnectedSachkontodatenProperties.Steuerschluessel:
                            // TryGetValue leaves sts null when the number is missing, so a missing
                            // key clears the link. The compare step reports a non-zero VB number
                            // only when the key exists.
                            _parentList.Steuerschluessel.TryGetValue((int)VbKonto.StSchlNrOrg, out var sts);
                            PgKonto.CurrentDaten.Steuerschluessel = sts;
                            break;
                        case DisconnectedSachkontodatenProperties.DavonPositionen:
                            // Iterating over a copy lets RemoveDavonPosition change the account's
                            // positions without disturbing the loop.
                            foreach (var item in new List<DavonPositionen>(PgKonto.CurrentDaten.DavonPositionen))
                            {
                                PgKonto.CurrentDaten.RemoveDavonPosition(item);
                            }
                            // Each VB number found in the owner's DavonPositionen is then added.
                            // Unknown numbers are dropped silently, so the result can be shorter
                            // than the VB list.
                            foreach (var davonNr in GetDavonNrs(VbKonto.DavonPositionen))
                            {
                                if (_parentList.DavonPositionen.TryGetValue(davonNr, out var davon))
                                    PgKonto.CurrentDaten.AddDavonPosition(davon);
                            }
                            break;
                        case DisconnectedSachkontodatenProperties.BezeichnungFremd:
                            PgKonto.CurrentDaten.BezeichnungFremd = ConvertBezeichnung(VbKonto.FremdBezeichnungFibu);
                            break;
                        case DisconnectedSachkontodatenProperties.BezeichnungFremdJAB:
                            PgKonto.CurrentDaten.BezeichnungFremdJAB = ConvertBezeichnung(VbKonto.FremdBezeichnungBilanz);
                            break;
                        case DisconnectedSachkontodatenProperties.UmbKonto:
                            PgKonto.CurrentDaten.UmbKonto = _parentList.Sachkonten.FindKontoByPlan(_parentList.KontenplanNummer, VbKonto.UmbKonto + string.Empty);
                            break;
                        case DisconnectedSachkontodatenProperties.UmbKontoProzent:
                            PgKonto.CurrentDaten.UmbKontoProzent = VbKonto.UmbKontoProzent;
                            break;
                        case DisconnectedSachkontodatenProperties.UmbKontoTyp:
                            PgKonto.CurrentDaten.UmbKontoTyp = VbKonto.UmbKontoTyp;
                            break;
                        case DisconnectedSachkontodatenProperties.Solmerex:
                            // VB 0 clears SolmerexId. A known number stores the Id of the matching
                            // dictionary entry. A number missing from KostenstellenMandant leaves
                            // SolmerexId unchanged.
                            if (PgKonto.MandantId > 0 && _parentList.KostenstellenMandant != null)
                            {
                                if (VbKonto.StammkostenStelle == 0)
                                {
                                    PgKonto.CurrentDaten.SolmerexId = 0;
                                }
                                else if (_parentList.KostenstellenMandant.TryGetValue((long)VbKonto.StammkostenStelle, out var kostenstelle))
                                {
                                    PgKonto.CurrentDaten.SolmerexId = kostenstelle.Id;
                                }
                            }
                            break;
                        case DisconnectedSachkontodatenProperties.Ktr:
                            // The Ktr column follows the same rules, using KostentraegerMandant
                            // and KtrId.
                            if (PgKonto.MandantId > 0 && _parentList.KostentraegerMandant != null)
                            {
                                if (VbKonto.StammkostenTraeger == 0)
                                {
                                    PgKonto.CurrentDaten.KtrId = 0;
                                }
                                else if (_parentList.KostentraegerMandant.TryGetValue((long)VbKonto.StammkostenTraeger, out var kostentraeger))
                                {
                                    PgKonto.CurrentDaten.KtrId = kostentraeger.Id;
                                }
                            }
                            break;
                        #endregion
                        default:
                            continue;
                    }
                    assigned |= value;
                }
            }

            return assigned;
        }

        /// <summary>
        /// Same structure for the Ex group: null props means every value, and only values that
        /// differ and have a case are written and returned as flags.
        /// </summary>
        private DisconnectedSachkontodatenExProperties AssignSachkontodaten(IEnumerable<DisconnectedSachkontodatenExProperties> props)
        {
            var assigned = DisconnectedSachkontodatenExProperties.None;
            foreach (DisconnectedSachkontodatenExProperties value in props ?? (IEnumerable<DisconnectedSachkontodatenExProperties>)Enum.GetValues(typeof(DisconnectedSachkontodatenExProperties)))
            {
                if (value == DisconnectedSachkontodatenExProperties.None || (_parentList.BalanceSachkontodatenExProperties & value) == DisconnectedSachkontodatenExProperties.None)
                    continue;

                if (IsDifferentSachkontodaten(value))
                {
                    switch (value)
                    {
                        #region extended member(s)
                        case DisconnectedSachkontodatenExProperties.InterimDebitor:
                            {
                                // Without a BankKonto nothing is written; the compare step already
                                // returns false in that case.
                                if (BankKonto == null)
                                    break;

                                // "{0:F0}" turns the interim number into plain digits, the key
                                // form FindKontoByPlan is called with throughout this class.
                                PgKonto.CurrentDaten.InterimskontoDebitor = _parentList.Sachkonten.FindKontoByPlan(_parentList.KontenplanNummer, string.Format("{0:F0}", BankKonto.InterimDeb));
                                break;
                            }
                        case DisconnectedSachkontodatenExProperties.InterimKreditor:
                            {
                                if (BankKonto == null)
                                    break;

                                PgKonto.CurrentDaten.InterimskontoKreditor = _parentList.Sachkonten.FindKontoByPlan(_parentList.KontenplanNummer, string.Format("{0:F0}", BankKonto.InterimKred));
                                break;
                            }
                        case DisconnectedSachkontodatenExProperties.Abstimmen:
                            PgKonto.CurrentDaten.Abstimmen = VbKonto.Abstimmen;
                            break;
                        case DisconnectedSachkontodatenExProperties.Verdichtung:
                            PgKonto.CurrentDaten.Verdichtung = VbKonto.ToKontenVerdichtung();
                            break;
                        case DisconnectedSachkontodatenExProperties.Textbaustein:
                            // The text block stored is the first of the owner's Textbausteine
                            // whose VbId matches, and Find's result is stored as it is.
                            PgKonto.CurrentDaten.Textbaustein = _parentList.Textbausteine.Find(x => x.VbId == VbKonto.TextbausteinId);
                            break;
                        case DisconnectedSachkontodatenExProperties.Verdichtungskonto:
                            // The "{0:F0}" format produces the same digit string as the number +
                            // string.Empty used in IsDifferentKonto.
                            PgKonto.CurrentDaten.Verdichtungskonto = _parentList.Sachkonten.FindKontoByPlan(_parentList.KontenplanNummer, string.Format("{0:F0}", VbKonto.Verdichtungskonto));
                            break;
                        case DisconnectedSachkontodatenExProperties.Selektion:
                            PgKonto.CurrentDaten.Selektion = VbKonto.Selektion;
                            break;
                        #endregion
                        default:
                            continue;
                    }
                    assigned |= value;
                }
            }

            return assigned;
        }

        /// <summary>
        /// Null means all column types. Unlike the other assign methods this one returns no flags.
        /// The bank-based columns are skipped when BankKonto is null, and also when there is no KAM
        /// record and none can be created.
        /// </summary>
        private void AssignColumnInformations(IEnumerable<BalanceIndexColumnType> columnTypes)
        {
            var isBankKonto = BankKonto != null;
            foreach (BalanceIndexColumnType value in columnTypes ?? (IEnumerable<BalanceIndexColumnType>)Enum.GetValues(typeof(BalanceIndexColumnType)))
            {
                if (value == BalanceIndexColumnType.None || (_parentList.ColumnTypes & value) == 0)
                    continue;

                // Comparing first means unchanged columns are left alone, and
                // CreateKamSachkontoIfNotExists only runs when something is to be written.
                if (!IsDifferentColumnType(value))
                    continue;

                switch (value)
                {
                    case BalanceIndexColumnType.Selektion:
                        PgKonto.CurrentDaten.Selektion = VbKonto.Selektion;
                        break;
                    case BalanceIndexColumnType.Lastschriftpfad:
                        {
                            // continue inside the switch moves on to the next column type of the
                            // foreach.
                            if (!isBankKonto)
                                continue;

                            CreateKamSachkontoIfNotExists(PgKonto);
                            // CreateKamSachkontoIfNotExists does nothing when the KAM record has
                            // not been loaded, so it can still be null here.
                            if (PgKonto.KamSachkonto == null)
                                continue;
                            PgKonto.KamSachkonto.PfadLastschrift = BankKonto.LastschriftPfad;
                            break;
                        }
                    case BalanceIndexColumnType.Ueberweisungspfad:
                        {
                            if (!isBankKonto)
                                continue;

                            CreateKamSachkontoIfNotExists(PgKonto);
                            if (PgKonto.KamSachkonto == null)
                                continue;
                            PgKonto.KamSachkonto.PfadUeberweisung = BankKonto.UeberweisungPfad;
                            break;
                        }
                    case BalanceIndexColumnType.KamBankverbindung:
                        {
                            if (!isBankKonto)
                                continue;

                            CreateKamSachkontoIfNotExists(PgKonto);
                            if (PgKonto.KamSachkonto == null)
                                continue;
                            // The Bankverbindung has several fields and a bank lookup, so this
                            // case delegates to a method of its own.
                            AssignColumnInformationsKamBankverbindung();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Reached only after the caller has checked BankKonto and made sure KamSachkonto exists.
        /// Links the KAM record to a Bankverbindung that matches the VB bank data: keep the current
        /// one if it matches, otherwise find one among MandantPersonBankverbindungen, otherwise
        /// create a new one, and then overwrite its fields.
        /// </summary>
        private void AssignColumnInformationsKamBankverbindung()
        {
            // With neither an IBAN nor a full pair of Kontonummer and Bankleitzahl, the link is
            // removed and its id reset to 0. For example, no IBAN with Kontonummer 1234 and
            // Bankleitzahl 0 clears it.
            if (string.IsNullOrEmpty(BankKonto.IBAN) && (BankKonto.BankKontonummer == 0 || BankKonto.Bankleitzahl == 0))
            {
                PgKonto.KamSachkonto.Bankverbindung = null;
                PgKonto.KamSachkonto.BankverbindungId = 0;
                return;
            }

            if (PgKonto.KamSachkonto.Bankverbindung != null)
            {
                // The bank is taken from the loaded Bank object, or looked up in the owner's
                // Banken by BankId when only the id is set.
                var bank = PgKonto.KamSachkonto.Bankverbindung.Bank;
                if (bank == null && PgKonto.KamSachkonto.Bankverbindung.BankId > 0)
                {
                    _parentList.Banken.TryGetValue(PgKonto.KamSachkonto.Bankverbindung.BankId, out bank);
                }

                // The current link is kept when its IBAN equals a non-empty VB IBAN. Otherwise it
                // is kept only when both BLZ and Kontonummer match, and if not it is dropped so it
                // can be searched for again.
                if (string.IsNullOrEmpty(BankKonto.IBAN) || PgKonto.KamSachkonto.Bankverbindung.IBAN != BankKonto.IBAN)
                {
                    if (bank?.BLZ != BankKonto.Bankleitzahl || PgKonto.KamSachkonto.Bankverbindung.Kontonummer != $@"{BankKonto.BankKontonummer}")
                    {
                        PgKonto.KamSachkonto.Bankverbindung = null;
                    }
                }
            }

            //Find the related bank account
            if (PgKonto.KamSachkonto.Bankverbindung == null)
            {
                if (!string.IsNullOrEmpty(BankKonto.IBAN))
                {
                    // Exact, case-sensitive IBAN match; the first matching entry wins.
                    PgKonto.KamSachkonto.Bankverbindung = _parentList.MandantPersonBankverbindungen.FirstOrDefault(x => x.IBAN == BankKonto.IBAN);
                }
                else
                {
                    // Without an IBAN, the match uses the Kontonummer text and the BLZ. The bank
                    // is resolved through BankId when not loaded, and the lambda only reads Banken
                    // without attaching the bank to the entry.
                    PgKonto.KamSachkonto.Bankverbindung =
                        _parentList.MandantPersonBankverbindungen.FirstOrDefault(x =>
                        {
                            var bank = x.Bank;
                            if (bank == null && x.BankId > 0)
                            {
                                _parentList.Banken.TryGetValue(x.BankId, out bank);
                            }

                            if (x.Kontonummer == $@"{BankKonto.BankKontonummer}")
                            {
                                if (bank?.BLZ == BankKonto.Bankleitzahl)
                                {
                                    return true;
                                }
                            }

                            return false;
                        }
                    );
                }
            }

            if (PgKonto.KamSachkonto.Bankverbindung == null)
            {
                // A new, unsaved Bankverbindung is created when no existing one matches.
                PgKonto.KamSachkonto.Bankverbindung = new DrariRia.Bankverbindung();
            }

            // An empty VB IBAN keeps the IBAN already on a reused record.
            if (!string.IsNullOrEmpty(BankKonto.IBAN))
                PgKonto.KamSachkonto.Bankverbindung.IBAN = BankKonto.IBAN;

            // VB Kontonummer 0 is stored as null, not as "0".
            PgKonto.KamSachkonto.Bankverbindung.Kontonummer = BankKonto.BankKontonummer > 0 ? $@"{BankKonto.BankKontonummer}" : null;
            PgKonto.KamSachkonto.Bankverbindung.Kontoinhaber = $"{BankKonto?.ClearingAbsender} {BankKonto?.ClearingAbsender2}".Trim();

            // The first bank whose BLZ matches is used. If several banks share a BLZ, the
            // dictionary's enumeration order decides.
            var bankObj = _parentList.Banken.Values.FirstOrDefault(item => item.BLZ == BankKonto.Bankleitzahl);
            // When BankId differs from the found bank's Id (0 when there is none), Bank is set
            // directly, and BankId is reset to 0 explicitly when no bank was found. When the ids
            // already agree, the same bank is reattached inside BeginInit/EndInit, as
            // IsDifferentColumnType also does.
            if (PgKonto.KamSachkonto.Bankverbindung.BankId != (bankObj?.Id ?? 0))
            {
                PgKonto.KamSachkonto.Bankverbindung.Bank = bankObj;
                if (bankObj == null)
                    PgKonto.KamSachkonto.Bankverbindung.BankId = 0;
            }
            else if (bankObj != null)
            {
                PgKonto.KamSachkonto.Bankverbindung.BeginInit();
                PgKonto.KamSachkonto.Bankverbindung.Bank = bankObj;
                PgKonto.KamSachkonto.Bankverbindung.EndInit();
            }
        }
        #endregion

        #region private helper(s)
        /// <summary>
        /// Creates an unsaved KAMSachkonto only when KamSachkontoLoaded is true and none exists
        /// yet. When the record is not loaded nothing is created, so callers must check
        /// KamSachkonto for null again.
        /// </summary>
        private static void CreateKamSachkontoIfNotExists(Sachkonto konto)
        {
            if (!konto.KamSachkontoLoaded || konto.KamSachkonto != null)
                return;

            //Create an unsaved KAMSachkonto
            konto.KamSachkonto = new KAMSachkonto()
            {
                Sachkonto = konto
            };
        }

        /// <summary>
        /// Decides whether a VB account number differs from a linked account. Both empty gives
        /// false. VB 0 with a link gives true, so assign can clear it. A link that is not a
        /// Sachkonto gives false. Different numbers give true only when the VB number exists in the
        /// owner's Kontenplan. For example, VB 4400 against a link showing 4410 gives true when
        /// 4400 is in the plan and false when it is not.
        /// </summary>
        private bool IsDifferentKonto(ulong vbKontoNr, Konto pgCheckKonto, bool hauptkontoCheck)
        {
            if (vbKontoNr == 0 && pgCheckKonto == null)
                return false;

            if (vbKontoNr == 0)
                return true;

            if (pgCheckKonto != null)
            {
                if (!(pgCheckKonto is Sachkonto pgCheckSachkonto))
                    return false;

                // Compared as text: the VB number in decimal against GetKontonummer for the
                // owner's Kontenplan. Equal numbers fall through to false.
                if (!string.Equals(vbKontoNr + string.Empty, pgCheckSachkonto.GetKontonummer(_parentList.KontenplanNummer)))
                    return _parentList.Sachkonten.FindKontoByPlan(_parentList.KontenplanNummer, vbKontoNr + string.Empty) != null;
            }
            else if (vbKontoNr > 0)
            {
                var kto = _parentList.Sachkonten.FindKontoByPlan(_parentList.KontenplanNummer, vbKontoNr + string.Empty);
                // With no link and a VB number that exists in the plan, the result is true. With
                // hauptkontoCheck, a number that resolves to this account itself gives false.
                if (hauptkontoCheck && kto != null && kto.Id == PgKonto.Id)
                    return false;

                return kto != null;
            }

            return false;
        }

        /// <summary>
        /// Same pattern for tax keys. VB 0 with a key set counts as different. A differing or newly
        /// set number counts only when the owner's Steuerschluessel dictionary holds it; for
        /// example, VB 9 against linked key 8 gives true only if 9 is present.
        /// </summary>
        private bool IsDifferentSteuerschluessel(uint vbStsNr, Steuerschluessel pgSts)
        {
            if (vbStsNr == 0 && pgSts == null)
                return false;

            if (vbStsNr == 0)
                return true;

            if (pgSts != null)
            {
                // The VB number is widened to long for comparison with Nummer, and cast to int
                // because the dictionary is keyed by int.
                if ((long)vbStsNr != pgSts.Nummer)
                    return _parentList.Steuerschluessel.ContainsKey((int)vbStsNr);
            }
            else if (vbStsNr > 0)
            {
                return _parentList.Steuerschluessel.ContainsKey((int)vbStsNr);
            }
            return false;
        }

        /// <summary>
        /// Parses the ";"-separated VB text: entries are trimmed, only positive integers are kept,
        /// duplicates and unparsable entries are dropped, and the result is sorted ascending. For
        /// example, " 3;1;;3;x;-2" gives [1, 3]. Null or empty text gives an empty list.
        /// </summary>
        private static List<int> GetDavonNrs(string davons)
        {
            var nrs = new List<int>();
            if (string.IsNullOrEmpty(davons))
                return nrs;

            var split = davons.Split(new[] { @";" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var elem in split)
            {
                if (int.TryParse(elem.Trim(), out var davonNr) && davonNr > 0)
                {
                    if (!nrs.Contains(davonNr))
                        nrs.Add(davonNr);
                }
            }

            nrs.Sort();
            return nrs;
        }

        /// <summary>
        /// The ProgressiveGold side is the DavonNr of each position, sorted. Unlike the text
        /// parser, duplicates are kept.
        /// </summary>
        private static List<int> GetDavonNrs(IList<DavonPositionen> pgDavons)
        {
            var nrs = new List<int>();
            foreach (var davon in pgDavons)
            {
                nrs.Add(davon.DavonNr);
            }

            nrs.Sort();
            return nrs;
        }

        /// <summary>
        /// Compares the two number lists as bags of values. An empty VB list is never a difference,
        /// even when the ProgressiveGold account has positions, so assign never empties them from
        /// an empty VB text.
        /// </summary>
        private bool IsDifferentDavonPositionen(string vbDavons, IList<DavonPositionen> pgDavons)
        {
            var vbNrs = GetDavonNrs(vbDavons);
            if (vbNrs.Count == 0 && pgDavons.Count == 0)
                return false;

            if (vbNrs.Count == 0)
                return false;

            var pgNrs = GetDavonNrs(pgDavons);
            // Walking backwards lets RemoveAt drop entries from vbNrs without shifting the indices
            // still to be visited. Each match also removes one occurrence from pgNrs.
            for (var i = vbNrs.Count - 1; i >= 0; i--)
            {
                if (pgNrs.Contains(vbNrs[i]))
                {
                    pgNrs.Remove(vbNrs[i]);
                    vbNrs.RemoveAt(i);
                }
            }

            // After the first pass no shared numbers remain on either side, so any leftovers mean
            // a difference. For example, VB [1, 2] against PG [2, 3] leaves [1] and [3] and gives
            // true, while [2] against [2] gives false.
            for (var i = pgNrs.Count - 1; i >= 0; i--)
            {
                if (vbNrs.Contains(pgNrs[i]))
                {
                    vbNrs.Remove(pgNrs[i]);
                    pgNrs.RemoveAt(i);
                }
            }

            return pgNrs.Count > 0 || vbNrs.Count > 0;
        }
        #endregion
        #endregion
        #endregion

        #region VB
        /// <summary>
        /// The VB account of the account visual basic instance.
        /// </summary>
        public Stamm.Konto VbKonto { get; }

        /// <summary>
        /// The bank account as reference to the account.
        /// </summary>
        public BankKonto BankKonto { get; set; }
        #endregion
    }
}
