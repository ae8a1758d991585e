/*
 * Records changed depreciation types and rounding values of an asset, together with the date from
 * which they apply, and marks which kinds changed in the ChangedTyp flags. The static methods
 * decide whether the asset's last change applies to a new booking. A change is used only if the
 * new booking is dated on or after the change, and either no own Book booking exists up to the
 * given date or that booking is not later than the change. The Set methods then stamp the change
 * and the remaining months onto the new booking, one method for AfaBuchungEStG and one for
 * AfaBuchung.
 */
using System;
using Vallalia.Rechnungswesen;
using DrariRia;
using DrariRia.Models;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Klasse zum Speichern der geänderten Bilanzierungsarten oder Rundungsregeln eines Wirtschaftsguts.
    /// </summary>
    [Serializable]
    public class AfaWirtschaftsgutChanges : WirtschaftsgutChanges
    {
        private Sachbearbeiter geaendertSachbearbeiter;
        private Sachbearbeiter erstelltSachbearbeiter;

        #region ctors/dtors
        public AfaWirtschaftsgutChanges()
        {
        }
        #endregion

        /// <summary>
        /// Each overridden setter writes to the base only when the value differs, then ORs its own
        /// flag into ChangedTyp. Flags accumulate and are never cleared here, so setting a value
        /// back does not remove its flag.
        /// </summary>
        public override AfaArt ChangedAfaArtHb
        {
            get
            {
                return base.ChangedAfaArtHb;
            }
            set
            {
                if (base.ChangedAfaArtHb != value)
                {
                    base.ChangedAfaArtHb = value;
                    // ChangedAfaArtHb sets the AfaArt flag, which GetValidWirtschaftsgutChanges
                    // checks on its non-Steuerbilanz path.
                    base.ChangedTyp |= AfaWgChangedTyp.AfaArt;
                }
            }
        }

        public override AfaArt ChangedAfaArtSb
        {
            get
            {
                return base.ChangedAfaArtSb;
            }
            set
            {
                if (base.ChangedAfaArtSb != value)
                {
                    base.ChangedAfaArtSb = value;
                    // ChangedAfaArtSb sets AfaArtHgb, which is the flag checked on the
                    // Steuerbilanz path.
                    base.ChangedTyp |= AfaWgChangedTyp.AfaArtHgb;
                }
            }
        }

        public override AfaArt ChangedAfaArtSonder
        {
            get
            {
                return base.ChangedAfaArtSonder;
            }
            set
            {
                if (base.ChangedAfaArtSonder != value)
                {
                    base.ChangedAfaArtSonder = value;
                    base.ChangedTyp |= AfaWgChangedTyp.AfaArtSonder;
                }
            }
        }

        public override int ChangedRndHb
        {
            get
            {
                return base.ChangedRndHb;
            }
            set
            {
                if (base.ChangedRndHb != value)
                {
                    base.ChangedRndHb = value;
                    base.ChangedTyp |= AfaWgChangedTyp.RndHb;
                }
            }
        }

        public override int ChangedRndSb
        {
            get
            {
                return base.ChangedRndSb;
            }
            set
            {
                if (base.ChangedRndSb != value)
                {
                    base.ChangedRndSb = value;
                    base.ChangedTyp |= AfaWgChangedTyp.RndSb;
                }
            }
        }

        public Sachbearbeiter ErstelltSachbearbeiter
        {
            get
            {
                return this.erstelltSachbearbeiter;
            }
            set
            {
                this.erstelltSachbearbeiter = value;
            }
        }

        public Sachbearbeiter GeaendertSachbearbeiter
        {
            get
            {
                return this.geaendertSachbearbeiter;
            }
            set
            {
                this.geaendertSachbearbeiter = value;
            }
        }

        /// <summary>
        /// Prefers the name of the last modifier, falls back to the creator, and returns an empty
        /// string when neither is set.
        /// </summary>
        public string Sachbearbeiter
        {
            get
            {
                if (this.geaendertSachbearbeiter == null && this.erstelltSachbearbeiter == null)
                {
                    return string.Empty;
                }
                if (this.geaendertSachbearbeiter == null)
                {
                    return this.erstelltSachbearbeiter.NameVorname;
                }
                return this.geaendertSachbearbeiter.NameVorname;
            }
        }

        /// <summary>
        /// Die neueste gültige AfaWirtschaftsgutChanges wird ausgegeben, wenn eine geänderte AfA-Art oder Rundung des Wirtschaftsguts ab dem Buchungsdatum der neuen Buchung gilt.
        /// </summary>
        public static AfaWirtschaftsgutChanges GetValidWirtschaftsgutChanges(AfaWirtschaftsgut wg, DateTime bis, DateTime buchungsdatumneueBuchung, BetrachtungBilanz betrachtung)
        {
            if (wg == null)
            {
                return null;
            }

            // Steuerbilanz uses the Sb booking and the RndSb and AfaArtHgb flags. Every other
            // BetrachtungBilanz value takes the Hb branch with RndHb and AfaArt.
            if (betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                AfaBuchungEStG eigeneBuchung = wg.FindBuchungSb(DateTime.MinValue, bis, AfaWgBuchungsart.Book);
                AfaWirtschaftsgutChanges change = wg.LastChange;

                // The change is considered only when no own Book booking exists up to bis, or when
                // that booking is dated on or before GeaendertAb. A null change fails the second
                // case.
                if (eigeneBuchung == null || eigeneBuchung != null && (change != null && eigeneBuchung.Buchungsdatum <= change.GeaendertAb))
                {
                    if (change != null && ((change.ChangedTyp & AfaWgChangedTyp.RndSb) == AfaWgChangedTyp.RndSb || ((change.ChangedTyp & AfaWgChangedTyp.AfaArtHgb) == AfaWgChangedTyp.AfaArtHgb)))
                    {
                        // Example: change valid from day 10, own booking on day 10, new booking on
                        // day 12: the change is returned. A new booking on day 9 gives null.
                        if (buchungsdatumneueBuchung >= change.GeaendertAb)
                        {
                            return change;
                        }
                    }
                }
            }
            else
            {
                AfaBuchung eigeneBuchung = wg.FindBuchungHb(DateTime.MinValue, bis, AfaWgBuchungsart.Book);
                AfaWirtschaftsgutChanges change = wg.LastChange;

                if (eigeneBuchung == null || (eigeneBuchung != null && change != null && eigeneBuchung.Buchungsdatum <= change.GeaendertAb))
                {
                    if (change != null)
                    {
                        if ((change.ChangedTyp & AfaWgChangedTyp.RndHb) == AfaWgChangedTyp.RndHb || (change.ChangedTyp & AfaWgChangedTyp.AfaArt) == AfaWgChangedTyp.AfaArt)
                        {
                            if (buchungsdatumneueBuchung >= change.GeaendertAb)
                            {
                                return change;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null when any argument is null or the asset has no last change. Otherwise it
        /// returns the last change together with the month count actually used, even when nothing
        /// was stamped.
        /// </summary>
        public static Tuple<AfaWirtschaftsgutChanges, int> SetValidWirtschaftsgutChangesSb(AfaWirtschaftsgut wg, DateTime bis, AfaBuchungEStG basisBuchung, AfaBuchungEStG neueBuchung)
        {
            if(wg == null || wg.LastChange == null || basisBuchung == null || neueBuchung == null)
            {
                return null;
            }

            AfaBuchungEStG eigeneBuchung = wg.FindBuchungSb(DateTime.MinValue, bis, AfaWgBuchungsart.Book);
            AfaWirtschaftsgutChanges change = wg.LastChange;
            // Default: the basis booking's remaining months carry over unchanged.
            int monate = basisBuchung.MonateRestnutzung;

            // Here the own booking must be strictly earlier than GeaendertAb, so a booking dated
            // exactly on that day blocks the change, whereas GetValidWirtschaftsgutChanges uses
            // <=.
            if (eigeneBuchung == null || (eigeneBuchung != null && eigeneBuchung.Buchungsdatum < change.GeaendertAb))
            {
                // Only a rounding change (RndSb) counts here. A depreciation-type flag on its own
                // leaves the booking untouched.
                if (change != null && ((change.ChangedTyp & AfaWgChangedTyp.RndSb) == AfaWgChangedTyp.RndSb) && neueBuchung.Buchungsdatum >= change.GeaendertAb)
                {
                    // If the basis booking already carries this change, its months are kept.
                    // Otherwise the change's ChangedRndSb replaces them.
                    if (basisBuchung.WirtschaftsgutChangeId != change.Id)
                    {
                        if (monate == 0)
                        {
                            if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang ||
                                                    neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wgwechsel_mit_Aenderung)
                            {
                                // Runs only when the basis had zero remaining months and the new
                                // booking is Zugang, Abgang or Wgwechsel_mit_Aenderung. Example:
                                // basis BuchwertAktuell 1000, Zugang 200, ZuschreibungenWj 50
                                // gives 1250.
                                neueBuchung.BuchwertAktuell = basisBuchung.BuchwertAktuell + neueBuchung.Zugang + neueBuchung.ZuschreibungenWj;
                            }
                        }
                        monate = change.ChangedRndSb;
                    }
                    // Both fields are written only when every condition above held.
                    neueBuchung.WirtschaftsgutChange = change;
                    neueBuchung.MonateRestnutzung = monate;
                }
            }

            return new Tuple<AfaWirtschaftsgutChanges, int>(change, monate);
        }

        /// <summary>
        /// Mirrors SetValidWirtschaftsgutChangesSb for AfaBuchung, using the RndHb flag and
        /// ChangedRndHb instead.
        /// </summary>
        public static Tuple<AfaWirtschaftsgutChanges, int> SetValidWirtschaftsgutChangesHb(AfaWirtschaftsgut wg, DateTime bis, AfaBuchung basisBuchung, AfaBuchung neueBuchung)
        {
            if (wg == null || wg.LastChange == null || basisBuchung == null || neueBuchung == null)
            {
                return null;
            }

            AfaBuchung eigeneBuchung = wg.FindBuchungHb(DateTime.MinValue, bis, AfaWgBuchungsart.Book);
            AfaWirtschaftsgutChanges change = wg.LastChange;
            int monate = basisBuchung.MonateRestnutzung;
            
            if (eigeneBuchung == null || (eigeneBuchung != null && eigeneBuchung.Buchungsdatum < change.GeaendertAb))
            {
                if (change != null && ((change.ChangedTyp & AfaWgChangedTyp.RndHb) == AfaWgChangedTyp.RndHb) && neueBuchung.Buchungsdatum >= change.GeaendertAb)
                {
                    if (basisBuchung.WirtschaftsgutChangeId != change.Id)
                    {
                        if (monate == 0)
                        {
                            if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang ||
                                                    neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Wgwechsel_mit_Aenderung)
                            {
                                neueBuchung.BuchwertAktuell = basisBuchung.BuchwertAktuell + neueBuchung.Zugang + neueBuchung.ZuschreibungenWj;
                            }
                        }
                        monate = change.ChangedRndHb;
                    }
                    neueBuchung.WirtschaftsgutChange = change;
                    neueBuchung.MonateRestnutzung = monate;
                }
            }

            return new Tuple<AfaWirtschaftsgutChanges, int>(change, monate);
        }
    }
}
