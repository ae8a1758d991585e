using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Vallalia.Data.Rechnungswesen.Repositories;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
	using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;

    using Vallalia.Common.OsTools.Diagnostics;
    using Vallalia.Data.Rechnungswesen.Repositories;

    using Vallalia.Fibu.Payments.UI.Views.Starters;

	using Rechnungswesen;
    /// <summary>
    /// View model for the <see cref="OposManuelleVerrechnungWindow"/>.
    /// </summary>
    internal class OposManuelleVerrechnungViewModel 
        : DialogEditViewModelBase
    {
        #region Private Fields

        private readonly long mandantId;
        private decimal summeOffen;
        private DateTime belegdatum;
        private string bemerkung;
        private OposZahlungsbeleg zahlungsbelegRest;

        #endregion
        #region Public Interface

        /// <summary>
        /// Constructs the view-model with the given data.
        /// </summary>
        /// <param name="mandantId">Id of the <em>mandant</em>.</param>
        /// <param name="zahlungsbelege">Collection of <see cref="OposZahlungsbeleg">belegs</see> to process.</param>
        public OposManuelleVerrechnungViewModel(
            long mandantId,
            System.Collections.Generic.IEnumerable<OposZahlungsbeleg> zahlungsbelege
            )
        {
            this.mandantId = mandantId;
            // The title is fixed German text shown in the dialog caption.
            this.Title = "Manuelle Verrechnung";

            // Prepare observable wrapper ...
            this.Zahlungsbelege = new ObservableCollection<OposZahlungsbeleg>(
                zahlungsbelege
                    .OrderBy(z => z.Rechnungsdatum)
                    .ThenBy(z => z.ZahlungsplanId)
                );

            // By default use the date of the last beleg as date of payment ...
            this.Belegdatum = this.Zahlungsbelege[this.Zahlungsbelege.Count - 1].Rechnungsdatum;

            // By default mark the belege with the highest remaining
            // amount as "rest"-zahlungsbeleg ...
            OposZahlungsbeleg highest = null;

            // Walking in reverse with a strict greater-than makes the latest document win ties;
            // for open amounts -50, 50, 30 in date order the second one with 50 is chosen.
            foreach (var zahlungsbeleg in this.Zahlungsbelege.Reverse())
            {
                // Absolute values are compared so large credits count like large debits.
                if (highest == null || Math.Abs(zahlungsbeleg.SummeOffen) > Math.Abs(highest.SummeOffen))
                {
                    highest = zahlungsbeleg;
                }
            }

            // Setting through the property also computes SummeOffen.
            this.ZahlungsbelegRest = highest;
        }

        /// <summary>
        /// Gets the collection of <em>payments</em>/<see cref="OposZahlungsbeleg"/> to process.
        /// </summary>
        public ObservableCollection<OposZahlungsbeleg> Zahlungsbelege { get; private set; }

        /// <summary>
        /// Gets the <see cref="OposZahlungsbeleg">payment</see> that will get the calculated remaining ammount
        /// of all the processed <see cref="Zahlungsbelege">belegs</see>.
        /// </summary>
        public OposZahlungsbeleg ZahlungsbelegRest
        {
            get { return this.zahlungsbelegRest; }
            set
            {
                if (!ReferenceEquals(this.zahlungsbelegRest, value))
                {
                    this.zahlungsbelegRest = value;
                    this.OnPropertyChanged("ZahlungsbelegRest");

                    // recalc
                    decimal sum = Zahlungsbelege.Sum(z => z.SummeOffen);
                    // Example: open amounts 100, -40, -60 sum to 0 and stay 0; amounts 100, -30
                    // with rest 100 give 100 - 70 = 30. A null value with a nonzero sum throws
                    // here.
                    if (sum != 0) { sum = value.SummeOffen - sum; }
                    // With a zero sum the result is zero regardless of which document keeps the
                    // rest.
                    this.SummeOffen = sum;
                }
            }
        }

        /// <summary>
        /// Gets the total amount of outstanding ans unconfirmed balances after the balancing
        /// taking the processed <see cref="Zahlungsbelege"/> and the <see cref="ZahlungsbelegRest">payment
        /// that gets the remining amount</see> into account.
        /// </summary>
        public decimal SummeOffen
        {
            get { return summeOffen; }
            set { if (this.summeOffen != value) { this.summeOffen = value; this.OnPropertyChanged("SummeOffen"); } }
        }

        /// <summary>
        /// Gets or sets the date of the booking document.
        /// </summary>
        public DateTime Belegdatum
        {
            get { return this.belegdatum; }
            set { if (this.belegdatum != value) { this.belegdatum = value; this.OnPropertyChanged("Belegdatum"); } }
        }

        /// <summary>
        /// Gets or sets an optionally comment, i.e. belegtext, of the modification.
        /// </summary>
        public string Bemerkung
        {
            get { return this.bemerkung; }
            set { if (this.bemerkung != value) { this.bemerkung = value; this.OnPropertyChanged("Bemerkung"); } }
        }

        #endregion
        #region Save Handling

        /// <summary>
        /// Calls the save handling tasks in the case they <em>can apply</em>.
        /// </summary>
        /// <returns>In the case the applying action succeeded <b>TRUE</b>, otherwise <b>FALSE</b>.</returns>
        /// <remarks>
        /// Overrides the <see cref="DialogEditViewModelBase.Applying"/> method.
        /// </remarks>
        protected override bool Applying()
        {
            // Blocks the calling thread until the save task completes; true is passed to
            // AwaitedResult.
            return this.SavingVerrechnung().AwaitedResult(true);
        }

        /// <summary>
        /// Transfers the balance and date of the processed <see cref="Zahlungsbelege"/>
        /// to the <see cref="ZahlungsbelegRest">belegs to collect the remaining amount</see>.
        /// </summary>
        /// <returns><b>An awaitable task.</b></returns>
        private Task<bool> SavingVerrechnung()
        {
            return Task.Run(() =>
            {
                // Check there is still a validation error ...
                if (HasValidationErrors) { return false; }

                try
                {
                    IsBusy = true;

                    using (var repository = ResolveRepository<IOposBelegRepository>())
                    {
                        // Transfer the balance and date to its remaining value ...
                        repository.BalanceZahlungsplaene(
                            this.mandantId,
                            Zahlungsbelege.Select(z => z.ZahlungsplanId),
                            ZahlungsbelegRest?.ZahlungsplanId,
                            Belegdatum,
                            Bemerkung
                            );
                    }

                    // Save "ok" state for outer world ...
                    HasSavedChanges = true;

                    return true;
                }
                catch (Exception ex)
                {
                    Trace.TraceError(
                        "OposManuelleVerrechnungViewModel.SavingVerrechnung: " +
                        ex.Formatted());

                    ShowMessageBox(ex);

                    // Errors are traced and shown; false keeps the dialog open.
                    return false;
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        #endregion
        #region IDataErrorInfo Members

        /// <summary>
        /// Gets all validation-error message for the given name of a model property.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                // Validation ...

                string msg = null;

                // Only the document date is checked; compared to today's date, so today itself is
                // allowed.
                if (columnName == "Belegdatum" && this.Belegdatum > DateTime.Today)
                {
                    msg = "Belegdatum in der Zukunft nicht möglich";
                }

                // The result is recorded even when null, which clears an earlier error for the
                // same column.
                SetValidationError(columnName, msg);

                return msg;
            }
        }

        #endregion
    }
}
