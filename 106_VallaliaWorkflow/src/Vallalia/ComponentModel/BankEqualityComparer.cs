/*
 * Treats Bank objects as equal by BLZ alone, two nulls being equal and one null not; the hash uses
 * BLZ too, so equal banks share a hash.
 */
using System.Collections.Generic;
using DrariRia;

namespace Vallalia.ComponentModel { 
	public sealed class BankEqualityComparer : EqualityComparer<Bank> {

		private BankEqualityComparer() {
		}

		public override bool Equals(Bank x, Bank y) {
			if (ReferenceEquals(x, y)) {
				return true;
			}

			if (x == null || y == null) {
				return false;
			}

			return x.BLZ == y.BLZ;
		}

		public override int GetHashCode(Bank obj) {
			return obj.BLZ.GetHashCode();
		}

		public static readonly BankEqualityComparer Bankleitzahl = new BankEqualityComparer();
	}
}
