/*
 * Orders WorkflowItemModel instances by one of six keys: id, saved date, creation date, mandant
 * number, review result or sender name, each ascending or descending. The constructor is private,
 * so the twelve static instances are the only comparers, and each holds a fixed Mode that Compare
 * switches on. Descending variants swap the arguments instead of negating the result. Nulls are
 * placed after all non-null items in every mode.
 */
using vallalia.workflow3.ui.Models;
using System;
using System.Collections.Generic;

namespace Vallalia.Workflow
{
    internal sealed class WorkflowItemModelComparer : Comparer<WorkflowItemModel>
    {
        /// <summary>
        /// Each key is paired with its descending variant. The values are only read by the switch
        /// in Compare, which throws for any value it does not list.
        /// </summary>
        private enum Mode
        {
          Id = 1,
          IdDesc = 2,
          GesichertDatum = 3,
          GesichertDatumDesc = 4,
          MandantNummer = 5,
          MandantNummerDesc = 6,
          PruefungStatus = 7,
          PruefungStatusDesc = 8,
          Absender = 9,
          AbsenderDesc = 10,
          ErstellDatum = 11,
          ErstellDatumDesc = 12,
        }

        public static readonly WorkflowItemModelComparer Id = new WorkflowItemModelComparer(Mode.Id);
        public static readonly WorkflowItemModelComparer IdDesc = new WorkflowItemModelComparer(Mode.IdDesc);

        public static readonly WorkflowItemModelComparer GesichertDatum = new WorkflowItemModelComparer(Mode.GesichertDatum);
        public static readonly WorkflowItemModelComparer GesichertDatumDesc = new WorkflowItemModelComparer(Mode.GesichertDatumDesc);

        public static readonly WorkflowItemModelComparer ErstellDatum = new WorkflowItemModelComparer(Mode.ErstellDatum);
        public static readonly WorkflowItemModelComparer ErstellDatumDesc = new WorkflowItemModelComparer(Mode.ErstellDatumDesc);

        public static readonly WorkflowItemModelComparer MandantNummer = new WorkflowItemModelComparer(Mode.MandantNummer);
        public static readonly WorkflowItemModelComparer MandantNummerDesc = new WorkflowItemModelComparer(Mode.MandantNummerDesc);

        public static readonly WorkflowItemModelComparer PruefungStatus = new WorkflowItemModelComparer(Mode.PruefungStatus);
        public static readonly WorkflowItemModelComparer PruefungStatusDesc = new WorkflowItemModelComparer(Mode.PruefungStatusDesc);

        public static readonly WorkflowItemModelComparer Absender = new WorkflowItemModelComparer(Mode.Absender);
        public static readonly WorkflowItemModelComparer AbsenderDesc = new WorkflowItemModelComparer(Mode.AbsenderDesc);

        private readonly Mode mode;

        private WorkflowItemModelComparer(Mode mode)
        {
            this.mode = mode;
        }

        public override int Compare(WorkflowItemModel x, WorkflowItemModel y)
        {
            // The same reference, including two nulls, compares equal before any null check runs.
            if (object.ReferenceEquals(x, y))
                return 0;

            // A null x sorts after y and a null y before x, so [null, A] sorts to [A, null] even
            // in descending modes.
            if (x == null)
                return 1;

            if (y == null)
                return -1;

            int result;
            switch (mode)
            {
                case Mode.Id:
                    result = x.Id.CompareTo(y.Id);
                    break;

                case Mode.IdDesc:
                    // For ids 3 and 7, IdDesc computes 7.CompareTo(3), which is positive, so 7
                    // comes first.
                    result = y.Id.CompareTo(x.Id);
                    break;

                case Mode.GesichertDatum:
                    result = x.GesichertDatum.CompareTo(y.GesichertDatum);
                    break;

                case Mode.GesichertDatumDesc:
                    result = y.GesichertDatum.CompareTo(x.GesichertDatum);
                    break;

                case Mode.MandantNummer:
                    result = x.MandantNummer.CompareTo(y.MandantNummer);
                    break;

                case Mode.MandantNummerDesc:
                    result = y.MandantNummer.CompareTo(x.MandantNummer);
                    break;

                case Mode.PruefungStatus:
                    // A missing review result counts as false, and false sorts before true. In
                    // ascending order, unreviewed and failed items therefore both precede passed
                    // ones.
                    result = (x.PruefungOk ?? false).CompareTo(y.PruefungOk ?? false);
                    break;

                case Mode.PruefungStatusDesc:
                    result = (y.PruefungOk ?? false).CompareTo(x.PruefungOk ?? false);
                    break;

                case Mode.Absender:
                    // The comparison follows the current culture and ignores case, so the order
                    // can change with the thread culture. A null sender name sorts before any
                    // non-null name.
                    result = StringComparer.CurrentCultureIgnoreCase.Compare(x.AbsenderBezeichnung, y.AbsenderBezeichnung);
                    break;

                case Mode.AbsenderDesc:
                    result = StringComparer.CurrentCultureIgnoreCase.Compare(y.AbsenderBezeichnung, x.AbsenderBezeichnung);
                    break;

                case Mode.ErstellDatum:
                  result = x.ErstellDatum.CompareTo(y.ErstellDatum);
                  break;

                case Mode.ErstellDatumDesc:
                  result = y.ErstellDatum.CompareTo(x.ErstellDatum);
                  break;

                default:
                    // Only reached with a Mode value outside the listed cases, and the message
                    // names that mode.
                    throw new NotImplementedException(string.Format("Vergleichsmodus {0} nicht implementiert.", mode));
            }
            return result;
        }
    }
}
