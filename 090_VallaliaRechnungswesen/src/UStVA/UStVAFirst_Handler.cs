/*
 * Loads missing references for the given balance bookings, then shows the UStVAFirst_ContainerForm
 * dialog modally. For each booking and its sub-bookings, a missing tax key or fiscal year is
 * loaded and attached inside a BeginInit/EndInit pair, and
 * BuchungBilanz.InvestigateUStVAPreferredDate is called. Fiscal years are cached by id for the
 * whole call, so each id is looked up at most once. The form then receives the original tuples,
 * the container and containerDoIt. The result is true when there are no bookings or the dialog
 * closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Applications;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using DrariRia;

namespace Vallalia.Rechnungswesen.UStVA
{
    public static class UStVAFirst_Handler
    {
        /// <summary>
        /// containerDoIt is passed by ref but is only handed to the form here and never reassigned.
        /// </summary>
        public static bool ShowDialog(IWin32Window owner, IBuchungBaseManagement management, IEnumerable<(BuchungBilanz buchung, bool needsTest)> buchungen, UStVAFirst_ContainerCheck ustvaContainer, ref UStVAFirst_ContainerDoIt containerDoIt)
        {
            if (management == null)
            {
                throw new ArgumentNullException(nameof(management));
            }
            if (buchungen == null)
            {
                throw new ArgumentNullException(nameof(buchungen));
            }
            if (ustvaContainer == null)
            {
                throw new ArgumentNullException(nameof(ustvaContainer));
            }
            // An empty sequence counts as success, so the dialog is skipped and the caller
            // proceeds as if it had been confirmed.
            if (!buchungen.Any())
            {
                return true;
            }

            // A null lookup result is cached too, so an id that resolved to nothing is not fetched
            // again for later bookings.
            Dictionary<long, Wirtschaftsjahr> wirtschaftsjahre = new Dictionary<long, Wirtschaftsjahr>();
            foreach (BuchungBilanz buchung in buchungen.Select(x => x.buchung))
            {
                // Union puts the parent first and drops duplicates, so a booking that also appears
                // among its own sub-bookings is handled once.
                IEnumerable<BuchungBilanzBase> alleBuchungen = new BuchungBilanzBase[] { buchung }.Union(buchung.TeilbuchungenAll);
                foreach (BuchungBilanzBase teil in alleBuchungen)
                {
                    ISupportInitialize init = (ISupportInitialize)teil;

                    // An id of zero or less means no tax key. A key is reloaded if it is absent or
                    // its data is not yet loaded.
                    if (teil.SteuerschluesselId > 0 && (teil.Steuerschluessel == null || !teil.Steuerschluessel.DatenLoaded))
                    {
                        // The finally block makes EndInit run even when the load throws.
                        init.BeginInit();
                        try
                        {
                            // If the returned dictionary has no entry for the id, the booking's
                            // tax key and flag stay as they were.
                            if (management.CheckLoadSteuerschluessel(new[] { teil.SteuerschluesselId }).TryGetValue(teil.SteuerschluesselId, out Steuerschluessel steuerschluessel))
                            {
                                teil.Steuerschluessel = steuerschluessel;
                                teil.SteuerschluesselLoaded = true;
                            }
                        }
                        finally
                        {
                            init.EndInit();
                        }
                    }

                    if (teil.WirtschaftsjahrId > 0 && teil.Wirtschaftsjahr == null)
                    {
                        init.BeginInit();
                        try
                        {
                            if (!wirtschaftsjahre.TryGetValue(teil.WirtschaftsjahrId, out Wirtschaftsjahr wirtschaftsjahr))
                            {
                                // Lookup order is the management's current fiscal year, then the
                                // client's list, and only then the repository.
                                if (management.Wirtschaftsjahr?.Id == teil.WirtschaftsjahrId)
                                {
                                    wirtschaftsjahr = management.Wirtschaftsjahr;
                                }
                                else if (management.Mandant?.FindWirtschaftsjahr(teil.WirtschaftsjahrId) != null)
                                {
                                    wirtschaftsjahr = management.Mandant.FindWirtschaftsjahr(teil.WirtschaftsjahrId);
                                }
                                else
                                {
                                    // Outside the Service scenario, the management's data factory
                                    // is registered if no registrar is current, so that
                                    // ResolveRepository has one to use.
                                    if (management.DataFactory.ApplicationModel.ApplicationScenario != ApplicationScenario.Service && DataFactoryRegistrar.Current == null)
                                    {
                                        DataFactoryRegistrar.Register(management.DataFactory);
                                    }
                                    using (IFibuStammRepository repository = DataFactoryRegistrar.ResolveRepository<IFibuStammRepository>(null))
                                    {
                                        wirtschaftsjahr = repository.GetWirtschaftsjahr(teil.MandantId, teil.WirtschaftsjahrId, false);
                                    }
                                }
                                wirtschaftsjahre.Add(teil.WirtschaftsjahrId, wirtschaftsjahr);
                            }
                            // With a null result the booking's fiscal year and its loaded flag are
                            // left untouched.
                            if (wirtschaftsjahr != null)
                            {
                                teil.Wirtschaftsjahr = wirtschaftsjahr;
                                teil.WirtschaftsjahrLoaded = true;
                            }
                        }
                        finally
                        {
                            init.EndInit();
                        }
                    }

                    // All three outputs are discarded, and this runs for every booking whether or
                    // not anything was loaded.
                    BuchungBilanz.InvestigateUStVAPreferredDate(teil, out DateTime _, out DateTime _, out List<BuchungUStVAPreferredDate> _);
                }
            }

            // The form is disposed when the block exits, and any dialog result other than OK makes
            // the method return false.
            using (UStVAFirst_ContainerForm form = new UStVAFirst_ContainerForm(management, buchungen, ustvaContainer, containerDoIt))
            {
                if (form.ShowDialog(owner) == DialogResult.OK)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
