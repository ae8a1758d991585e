/*
 * Works out how many months of a fiscal period a tax-balance booking depreciates. It picks a month
 * formula from the booking type, from whether the booking falls in the acquisition period, and
 * from any shortening or residual booking found in that period. It also passes transaction begin,
 * commit and rollback down to child assets, both booking collections and attachments, then to the
 * base class. The month count is capped at the remaining useful life in the first branch, and the
 * method never returns a negative number.
 */
using Vallalia.Kanzlei;

using Vallalia.Rechnungswesen;

using System;
using System.ComponentModel;
using Vallalia.Data;
using System.Diagnostics.CodeAnalysis;

namespace Vallalia.Anlag.Lib {
    /// <summary>
    /// Typ der ein WIrtschaftsguter für die Afa-Methode abbildet
    /// </summary>
    public partial class AfaWirtschaftsgut : Rechnungswesen.Wirtschaftsgut, INotifyPropertyChanged {

        /// <summary>
        /// Returns the months as a decimal. It needs a validity with a tax calculation, so both
        /// lookups below throw instead of returning. Booking types named in neither branch leave
        /// the count at zero.
        /// </summary>
        internal decimal GetAbzuschreibendeMonateImWjSb(AfaZeitraum aktuellerZeitraum, AfaBuchungEStG buchung) {
            decimal abzuschreibendeMonateImWJ = new decimal();

            // Each failed lookup throws a plain Exception naming the asset's number and name.
            // Callers therefore see an error rather than a silent zero months.
            AfaArtGueltigkeit gueltigkeit = this.GetGueltigkeit();
            if (gueltigkeit == null) {
                throw new Exception(string.Format("Es konnte keine AfaArtGueltigkeit zum Wirtschaftsgut {0} - {1} gefunden werden.", this.Nummer, this.Bezeichnung));
            }

            AfaBerechnungEStG afaBerechnung = gueltigkeit.BerechnungEStG;
            if (afaBerechnung == null) {
                throw new Exception(string.Format("Es konnte keine AfaBerechnungHGB zum Wirtschaftsgut {0} - {1} gefunden werden.", this.Nummer, this.Bezeichnung));
            }

            // The first branch always takes pool GWG, real GWG and GWG disposal bookings. A plain
            // acquisition enters only when its booking date lies in the asset's acquisition
            // period.
            if (buchung.AfaBuchungsart == AfaWgBuchungsart.SammelGwg2018 || buchung.AfaBuchungsart == AfaWgBuchungsart.RealGwgNach2018 || buchung.AfaBuchungsart == AfaWgBuchungsart.GwgAbgang || (buchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung && AfaZeitraum.IsDatuminZeitraum(this.Anschaffungszeitraum, buchung.Buchungsdatum))) {
                if (AfaZeitraum.IsDatuminZeitraum(this.Anschaffungszeitraum, buchung.Buchungsdatum)) {
                    // A pool GWG whose parent uses Methode2 adds no months of its own. The method
                    // returns zero here directly, skipping the cap and the sign check below.
                    if (this.CheckIsPoolGwg(BetrachtungBilanz.Steuerbilanz) && this.AfaParentWg != null && (this.AfaParentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2 && this.HasParent)) {
                        return decimal.Zero;
                    } else if (this.CheckIsGwgMonatSb(afaBerechnung)) {
                        // Monthly GWG write-off puts the whole amount into a single month.
                        abzuschreibendeMonateImWJ = decimal.One;
                    } else if (this.CheckIsGwgJahrSb(afaBerechnung)) {
                        // Yearly GWG write-off uses every month of the current fiscal year.
                        abzuschreibendeMonateImWJ = new decimal(aktuellerZeitraum.MonateImWirtschaftsjahr);
                    } else {
                        // For a collective-item acquisition, counting starts at the period start
                        // instead of the asset's depreciation start.
                        DateTime myBeginnInBerechnung = this.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.AnschaffungSammelposten ? aktuellerZeitraum.Beginn : this.BeginnAbschreibung;
                        AfaBuchungEStG afaBuchung = this.buchungenSbCol.FindBuchung(aktuellerZeitraum.Beginn, aktuellerZeitraum.Ende, AfaWgBuchungsart.Restabschreibung);
                        if (afaBuchung == null) {
                            // Counts months from start to period end, both ends included. For
                            // example, a start in April 2023 and a period ending December 2023
                            // gives 12*0 + 12 - 4 + 1 = 9.
                            abzuschreibendeMonateImWJ = 12 * (aktuellerZeitraum.Ende.Year - myBeginnInBerechnung.Year) + aktuellerZeitraum.Ende.Month - myBeginnInBerechnung.Month + 1M;
                        } else {
                            // With a residual write-off in the period, counting runs from the
                            // period start up to the residual booking's month, not including it.
                            // For example, January to a July booking gives 7 - 1 = 6.
                            abzuschreibendeMonateImWJ = 12 * (afaBuchung.Buchungsdatum.Year - aktuellerZeitraum.Beginn.Year) + afaBuchung.Buchungsdatum.Month - aktuellerZeitraum.Beginn.Month;
                        }
                    }
                } else {
                    // Only the three GWG booking types reach this line, because a plain
                    // acquisition enters the branch only inside its acquisition period. A
                    // fiscal-year shortening booking limits the months; without one, the full year
                    // count is used.
                    AfaBuchungEStG afaBuchung = this.buchungenSbCol.FindBuchung(aktuellerZeitraum.Beginn, aktuellerZeitraum.Ende, AfaWgBuchungsart.WirtschaftsjahrKuerzung);
                    if (afaBuchung == null) {
                        abzuschreibendeMonateImWJ = aktuellerZeitraum.MonateImWirtschaftsjahr;
                    } else {
                        // Counts months from period start to the shortening booking, both ends
                        // included. For example, January to a June booking gives 6 - 1 + 1 = 6.
                        abzuschreibendeMonateImWJ = 12 * (afaBuchung.Buchungsdatum.Year - aktuellerZeitraum.Beginn.Year) + afaBuchung.Buchungsdatum.Month - aktuellerZeitraum.Beginn.Month + 1M;
                    }
                }
                // Never exceeds the remaining useful life stored on the booking. For example, 12
                // months in the year with 5 remaining gives 5.
                if (abzuschreibendeMonateImWJ > buchung.MonateRestnutzung) {
                    abzuschreibendeMonateImWJ = buchung.MonateRestnutzung;
                }
            } else if (buchung.AfaBuchungsart == AfaWgBuchungsart.AnschaffungKonzernPool || buchung.AfaBuchungsart == AfaWgBuchungsart.Restabschreibung) {
                // Group-pool acquisitions and residual write-offs have no cap at the remaining
                // useful life. In the acquisition period they count from the depreciation start to
                // the period end, both ends included.
                if (AfaZeitraum.IsDatuminZeitraum(this.Anschaffungszeitraum, buchung.Buchungsdatum)) {
                    abzuschreibendeMonateImWJ = 12 * (aktuellerZeitraum.Ende.Year - this.BeginnAbschreibung.Year) + aktuellerZeitraum.Ende.Month - this.BeginnAbschreibung.Month + 1M;
                } else {
                    AfaBuchungEStG afaBuchung = this.buchungenSbCol.FindBuchung(aktuellerZeitraum.Beginn, aktuellerZeitraum.Ende, AfaWgBuchungsart.WirtschaftsjahrKuerzung);
                    if (afaBuchung == null) {
                        // Without a shortening booking, the whole period is counted with both ends
                        // included. For example, January to December of one year gives 12.
                        abzuschreibendeMonateImWJ = 12 * (aktuellerZeitraum.Ende.Year - aktuellerZeitraum.Beginn.Year) + aktuellerZeitraum.Ende.Month - aktuellerZeitraum.Beginn.Month + 1M;
                    } else {
                        abzuschreibendeMonateImWJ = 12 * (afaBuchung.Buchungsdatum.Year - aktuellerZeitraum.Beginn.Year) + afaBuchung.Buchungsdatum.Month - aktuellerZeitraum.Beginn.Month + 1M;
                    }
                }
            }

            // A negative result is reported as zero, e.g. when the depreciation start lies after
            // the period end.
            if (abzuschreibendeMonateImWJ >= decimal.Zero) {
                return abzuschreibendeMonateImWJ;
            } else {
                return decimal.Zero;
            }
        }

        /// <summary>
        /// Begins transactions on every child asset, commercial booking, tax booking and
        /// attachment, then on the base object. Each element is cast to ITransactableObject, so one
        /// that does not implement it throws InvalidCastException.
        /// </summary>
        protected override void BeginTransaction() {
            foreach (AfaWirtschaftsgut w in this.wgChildCollection) {
                ((ITransactableObject)w).Begin();
            }
            foreach (AfaBuchung b in this.buchungenHbCol) {
                ((ITransactableObject)b).Begin();
            }
            foreach (AfaBuchungEStG b in this.buchungenSbCol) {
                ((ITransactableObject)b).Begin();
            }
            foreach (IAttachment doc in this.dokumente) {
                ((ITransactableObject)doc).Begin();
            }
            base.BeginTransaction();
        }

        /// <summary>
        /// Commits in the same order Begin used: children, both booking collections, then
        /// attachments. The asset's own state goes last, through the base class.
        /// </summary>
        protected override void CommitTranscation() {
            foreach (AfaWirtschaftsgut w in this.wgChildCollection) {
                ((ITransactableObject)w).Commit();
            }
            foreach (AfaBuchung b in this.buchungenHbCol) {
                ((ITransactableObject)b).Commit();
            }
            foreach (AfaBuchungEStG b in this.buchungenSbCol) {
                ((ITransactableObject)b).Commit();
            }
            foreach (IAttachment doc in this.dokumente) {
                ((ITransactableObject)doc).Commit();
            }
            base.CommitTranscation();
        }

        /// <summary>
        /// Rolls back in the same order. An exception from a child's rollback propagates before the
        /// base class restores this asset's own state.
        /// </summary>
        protected override void RollbackTransaction() {
            foreach (AfaWirtschaftsgut w in this.wgChildCollection) {
                ((ITransactableObject)w).Rollback();
            }
            foreach (AfaBuchung b in this.buchungenHbCol) {
                ((ITransactableObject)b).Rollback();
            }
            foreach (AfaBuchungEStG b in this.buchungenSbCol) {
                ((ITransactableObject)b).Rollback();
            }
            foreach (IAttachment doc in this.dokumente) {
                ((ITransactableObject)doc).Rollback();
            }
            base.RollbackTransaction();
        }
    }
}
