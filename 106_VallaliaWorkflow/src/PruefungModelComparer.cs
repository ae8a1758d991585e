/*
 * Offers two orderings for PruefungModel, chosen by the private Mode of each shared instance; in
 * both, null sorts before any model.
 */
using System;
using System.Collections.Generic;
using DrariRia;

namespace Vallalia.Workflow { 

	public class PruefungModelComparer : Comparer<PruefungModel> {

		private enum Mode {
			StatusPflichtTypNummer,
			AktivIdDesc
		}

		private readonly Mode mode;

		private PruefungModelComparer(Mode mode) {
			this.mode = mode;
		}

		public override int Compare(PruefungModel x, PruefungModel y) {
			if (x == null && y == null) {
				return 0;
			}

			if (x == null) {
				return -1;
			}

			if (y == null) {
				return 1;
			}
				
			// Entries with a Status come first, larger Status before smaller (e.g. 2 before 1).
			// Mandatory reviewers come next, then User.Type and User.Nummer ascending.
			switch (mode) {
				case Mode.StatusPflichtTypNummer:
					if (x.Status.HasValue && !y.Status.HasValue) {
						return -1;
					}

					if (!x.Status.HasValue && y.Status.HasValue) {
						return 1;
					}

					if (x.Status.HasValue && y.Status.HasValue && x.Status != y.Status) {
						return y.Status.Value.CompareTo(x.Status.Value);
					}
					   
					if (x.PflichtPruefer && !y.PflichtPruefer) {
						return -1;
					}

					if (!x.PflichtPruefer && y.PflichtPruefer) {
						return 1;
					}

					int result = x.User.Type.CompareTo(y.User.Type);
					if (result != 0) {
						return result;
					}

					return x.User.Nummer.CompareTo(y.User.Nummer);

				case Mode.AktivIdDesc:
					// Active entries sort before deleted ones, then by Id descending, so the
					// newest Id comes first.
					if (x.Geloescht != y.Geloescht) {
						return x.Geloescht
							? 1
							: -1;
					}

					return y.Id.CompareTo(x.Id);

				default:
					// Reached only for a Mode value without a case here.
					throw new NotImplementedException($"Vergleichsmodus {mode} nicht implementiert.");
			}
		}

		public static readonly PruefungModelComparer StatusPflichtTypNummer = new PruefungModelComparer(Mode.StatusPflichtTypNummer);

		public static readonly PruefungModelComparer AktivIdDesc = new PruefungModelComparer(Mode.AktivIdDesc);
	}
}
