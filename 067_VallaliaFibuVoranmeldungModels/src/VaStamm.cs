/*
 * Holds the UStVA and ZM master data for one client: submission flags, the last submission, the
 * next reporting period, the tax accounts and the consolidation setup. Consolidation membership is
 * decided by date windows in which DateTime.MinValue means an open bound. On a main client,
 * GetNebenmandantenPerMeldezeitraum lists the sub-clients whose window overlaps a period. On a
 * sub-client, IsNebenmandantImMeldezeitraum checks its own window against the main client. UStVA
 * and ZM use separate date pairs and separate sub-client dictionaries.
 */
using Vallalia.BusinessObjects;
using Vallalia.Rechnungswesen;
using DrariRia;
using Vallalia.Steuern;
using System;
using System.Collections.Generic;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    public class VaStamm : IVaStamm
    {
        public VaStamm()
        {
            // Both dictionaries start empty and are keyed by the sub-client id that consolidation
            // settings carry as NebenmandantId.
            Nebenmandanten = new Dictionary<long, VaMandant>();
            NebenmandantenZm = new Dictionary<long, VaMandant>();
        }

        public bool UStVaFristverlaengerung { get; set; }
        public bool UStVaSVZErgebnis { get; set; }
        public UStVASecondMeldung LetzteMeldung { get; set; }
        public VaMeldezeitraum NextMeldeZeitraum { get; set; }
        public bool IsUStVaKonsoHauptmandant { get; set; }
        public bool IsZMKonsoHauptmandant { get; set; }
        public IList<UStVAKonslidierung> KonsoNebenMandantenSettings { get; set; }
        public Dictionary<long, VaMandant> Nebenmandanten { get; set; }
        public Dictionary<long, VaMandant> NebenmandantenZm { get; set; }

        /// <summary>
        /// A null period returns an empty list, as does any form type other than Normal or
        /// ZusammenfassendMeldung. KonsoNebenMandantenSettings must be set before either branch
        /// runs.
        /// </summary>
        public IList<VaMandant> GetNebenmandantenPerMeldezeitraum(VaMeldezeitraum vaMeldezeitraum, UStVAFormularArt uStVAFormularArt)
        {
            var returnResult = new List<VaMandant>();

            if (vaMeldezeitraum == null)
            {
                return returnResult;
            }

            if (uStVAFormularArt == UStVAFormularArt.Normal)
            {
                foreach (var mandant in KonsoNebenMandantenSettings)
                {
                    var b = false;

                    // Window rule: with both bounds unset, the setting always applies. With
                    // BisDatum set, it applies when BisDatum is on or after Beginn and VonDatum is
                    // unset or on or before Ende. With only VonDatum set, it applies when VonDatum
                    // is on or before Ende. For a period from April to June, a BisDatum in May
                    // with no VonDatum is included, while a BisDatum in March is not.
                    if (mandant.VonDatum == DateTime.MinValue && mandant.BisDatum == DateTime.MinValue)
                    {
                        b = true;
                    }
                    else if (mandant.BisDatum != DateTime.MinValue && mandant.BisDatum >= vaMeldezeitraum.Beginn)
                    {
                        if (mandant.VonDatum == DateTime.MinValue || mandant.VonDatum <= vaMeldezeitraum.Ende)
                        {
                            b = true;
                        }
                    }
                    else if (mandant.BisDatum == DateTime.MinValue && mandant.VonDatum != DateTime.MinValue && mandant.VonDatum <= vaMeldezeitraum.Ende)
                    {
                        b = true;
                    }

                    if (b)
                    {
                        // Settings whose sub-client has no entry in Nebenmandanten are skipped
                        // without error.
                        if (Nebenmandanten.TryGetValue(mandant.NebenmandantId, out var vaMandant))
                        {
                            returnResult.Add(vaMandant);
                        }
                    }
                }
            }
            else if (uStVAFormularArt == UStVAFormularArt.ZusammenfassendMeldung)
            {
                // Same window rule as above, but applied to the ZM dates and the NebenmandantenZm
                // dictionary.
                foreach (var mandant in KonsoNebenMandantenSettings)
                {
                    var b = false;

                    if (mandant.VonDatumZM == DateTime.MinValue && mandant.BisDatumZM == DateTime.MinValue)
                    {
                        b = true;
                    }
                    else if (mandant.BisDatumZM != DateTime.MinValue && mandant.BisDatumZM >= vaMeldezeitraum.Beginn)
                    {
                        if (mandant.VonDatumZM == DateTime.MinValue || mandant.VonDatumZM <= vaMeldezeitraum.Ende)
                        {
                            b = true;
                        }
                    }
                    else if (mandant.BisDatumZM == DateTime.MinValue && mandant.VonDatumZM != DateTime.MinValue && mandant.VonDatumZM <= vaMeldezeitraum.Ende)
                    {
                        b = true;
                    }

                    if (b)
                    {
                        if (NebenmandantenZm.TryGetValue(mandant.NebenmandantId, out var vamandant))
                        {
                            returnResult.Add(vamandant);
                        }
                    }
                }
            }

            return returnResult;
        }

        /// <summary>
        /// Always returns false for a client flagged as UStVA main client, even when the ZM form is
        /// asked for, and when no main-client setting exists.
        /// </summary>
        public bool IsNebenmandantImMeldezeitraum(VaMeldezeitraum vaMeldezeitraum, UStVAFormularArt uStVAFormularArt)
        {
            if (IsUStVaKonsoHauptmandant)
            {
                return false;
            }

            if (KonsoHauptmandantSetting == null)
            {
                return false;
            }

            if (uStVAFormularArt == UStVAFormularArt.Normal)
            {
                // Checks this client's own setting against the period with the same window rule as
                // GetNebenmandantenPerMeldezeitraum, using VonDatum and BisDatum for the normal
                // form.
                if (KonsoHauptmandantSetting.VonDatum == DateTime.MinValue &&
                    KonsoHauptmandantSetting.BisDatum == DateTime.MinValue)
                {
                    return true;
                }

                if (KonsoHauptmandantSetting.BisDatum != DateTime.MinValue &&
                    KonsoHauptmandantSetting.BisDatum >= vaMeldezeitraum.Beginn)
                {
                    if ((KonsoHauptmandantSetting.VonDatum == DateTime.MinValue) ||
                        KonsoHauptmandantSetting.VonDatum <= vaMeldezeitraum.Ende)
                    {
                        return true;
                    }
                }
                else if (KonsoHauptmandantSetting.BisDatum == DateTime.MinValue && KonsoHauptmandantSetting.VonDatum != DateTime.MinValue &&
                         KonsoHauptmandantSetting.VonDatum <= vaMeldezeitraum.Ende)
                {
                    return true;
                }
            }
            else if (uStVAFormularArt == UStVAFormularArt.ZusammenfassendMeldung)
            {
                // The ZM branch applies the same rule to VonDatumZM and BisDatumZM.
                if (KonsoHauptmandantSetting.VonDatumZM == DateTime.MinValue &&
                    KonsoHauptmandantSetting.BisDatumZM == DateTime.MinValue)
                {
                    return true;
                }

                if (KonsoHauptmandantSetting.BisDatumZM != DateTime.MinValue &&
                    KonsoHauptmandantSetting.BisDatumZM >= vaMeldezeitraum.Beginn)
                {
                    if ((KonsoHauptmandantSetting.VonDatumZM == DateTime.MinValue) ||
                        KonsoHauptmandantSetting.VonDatumZM <= vaMeldezeitraum.Ende)
                    {
                        return true;
                    }
                }
                else if (KonsoHauptmandantSetting.BisDatumZM == DateTime.MinValue && KonsoHauptmandantSetting.VonDatumZM != DateTime.MinValue &&
                         KonsoHauptmandantSetting.VonDatumZM <= vaMeldezeitraum.Ende)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsUStVaNebenmandant { get; set; }

        public UStVAKonslidierung KonsoHauptmandantSetting { get; set; }

        public VaMandant Hauptmandant { get; set; }

        public bool HasKonsolidierung { get; set; }

        public UStVAKonten UStVaKonten { get; set; }

        /// <summary>
        /// An id of 0 counts as not assigned, so this is true only when all four accounts are set.
        /// UStVaKonten must be assigned before this is read.
        /// </summary>
        public bool UStVaKontenKomplett
        {
            get
            {
                if (UStVaKonten.KontoForderungId != 0 && UStVaKonten.KontoVerbindlichkeitId != 0 &&
                    UStVaKonten.GegenkontoId != 0 && UStVaKonten.GegenkontoSVZId != 0)
                {
                    return true;
                }
                return false;
            }
        }

        public string UStId { get; set; }

        public StichtagZuordnungCollection<Steuerpflicht> Steuerpflichten { get; set; }

        public BeraterdatenBase Berater { get; set; }
    }
}
