namespace Galvira.FinTS {
	/// <summary>
	/// Implements a factory class for creating instance of cipher algorithms.
	/// </summary>
	public sealed class FinCipherAlgorithmFactory {

		/// <summary>
		/// Creates a new instance of the specified cipher algorithm.
		/// </summary>
		/// <param name="nCipher">Specifies the desired cipher algorithm.</param>
		/// <returns>Returns a class that implements the specified cipher algorithm.</returns>
		public static IFinCipherAlgorithm CreateCipherAlgorithm(FinCipher nCipher) {
			// Only two-key triple DES is mapped; any other cipher returns null, and callers must
			// check for it.
			switch (nCipher) {
				case FinCipher.TwoKeyTripleDES:
					return new FinCipherTrippleDES();
			}
			return null;
		}
	}
}
