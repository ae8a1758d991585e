/*
 * Orders workflow users by Type, then Nummer, both ascending; the same reference compares equal,
 * and null sorts before any user.
 */
using DrariRia;
using System.Collections.Generic;

namespace Vallalia.Workflow { 
	public class WorkflowUserComparer : Comparer<IWorkflowUser> {

		private WorkflowUserComparer() {
		}

		public override int Compare(IWorkflowUser x, IWorkflowUser y) {
			if (ReferenceEquals(x, y)) {
				return 0;
			}

			if (x == null) {
				return -1;
			}

			if (y == null) {
				return 1;
			}

			int result = x.Type.CompareTo(y.Type);
			if (result != 0) {
				return result;
			}

			return x.Nummer.CompareTo(y.Nummer);
		}

		public static readonly WorkflowUserComparer TypNummer = new WorkflowUserComparer();
	}
}
