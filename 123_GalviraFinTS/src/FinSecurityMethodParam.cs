using System;
using System.Collections.Generic;

namespace Galvira.FinTS {

/// <summary>
/// Electronic signature and encryption parameters for a particular account.
/// </summary>
/// <remarks>
/// FinSecurityMethodParam provides the electronic signature and encryption parameters
/// available using a particular user account.
/// </remarks>
public class FinSecurityMethodParam {

	//----------

	private FinSegment m_aHISHV;
	private FinSecurityProfile[] m_vProfiles;

	//----------

	// Constructor:  Creating a new FinSecurityMethodParam object.
	// Dem Konstruktor wird das HISHV-Segment übergeben.
	public FinSecurityMethodParam(FinSegment aHISHV) {
		if (aHISHV == null) {
			throw new ArgumentNullException();
		}
		if (aHISHV.Type != "HISHV") {
			throw new ArgumentException();
		}

		m_aHISHV = aHISHV;

		// DE unverschachtelte Liste der ab Ende DE 3 in Folge enthaltenen Security-Profile

		List<FinSecurityProfile> aProfiles = new List<FinSecurityProfile>(10);

		// DE für alle potentiellen Positionen von DE Security-Prozedur
		for (int i = 3; i <= 11; ++i) {
			// DE falls Security-Prozedur vorhanden
			string sSecurityProcCode = m_aHISHV.GetStringElement(i, 1);
			if (sSecurityProcCode == null) {
				// DE enthält keine weiteren Security-Profile
				break;
			}

			// DE für alle verschachtelten Versionen
			for (int j = 2; j <= 10; ++j) {
				// DE falls Security-Version vorhanden
				int nSecurityProcVersion = m_aHISHV.GetIntegerElement(i, j);
				if (nSecurityProcVersion == 0) {
					// DE Untersuchung weiterer Security-Prozeduren abschließen
					break;
				}
				// DE andernfalls
				else {
					// DE Security-Profile speichern
					aProfiles.Add(new FinSecurityProfile(sSecurityProcCode,
														 nSecurityProcVersion)
								 );
				}
			} // DE enden für alle verschachtelten Versionen
		} // DE enden für alle potentiellen Positionen von DE Security-Prozedur

		m_vProfiles = aProfiles.ToArray();
	}

	//----------

	/// <summary>
	/// Response segment from which this object was created.
	/// </summary>
	public FinSegment HISHV {
		get {
			return m_aHISHV;
		}
	}

	//

	/// <summary>
	/// True if mixing of security profiles is allowed.
	/// </summary>
	public bool SecurityProfilesMixingAllowed {
		get {
			// DE Mixen von Security-Profile zulässig
			return (m_aHISHV.GetBoolElement(2, 1));
		}
	}

	//

	/// <summary>
	/// List of security profiles supported.
	/// </summary>
	/// <remarks>
	/// List of security profiles supported by the financial institution.
	/// </remarks>
	public FinSecurityProfile[] SecurityProfiles {
		get {
			return (FinSecurityProfile[]) m_vProfiles.Clone();
		}
	}

	//

	/// <summary>
	/// Tests if a given security procedure is supported.
	/// </summary>
	/// <param name="sSecurityProcCode">Security procedure code.</param>
	/// <param name="nSecurityProcVersion">Security procedure version.</param>
	/// <returns>True if the security procedure is supported.</returns>
	public bool IsSupported(string sSecurityProcCode, int nSecurityProcVersion) {
		if (sSecurityProcCode == null) {
			throw new ArgumentNullException();
		}
		if (sSecurityProcCode.Length != 3) {
			throw new ArgumentException();
		}
		if (nSecurityProcVersion < 0 || nSecurityProcVersion > 999) {
			throw new ArgumentOutOfRangeException();
		}

		for (int i = 0; i < m_vProfiles.Length; ++i) {
			FinSecurityProfile aSecurityProfile = m_vProfiles[i];
			if (aSecurityProfile.SecurityProcCode == sSecurityProcCode &&
				aSecurityProfile.SecurityProcVersion == nSecurityProcVersion) {
				return true;
			}
		}
		return false;
	}

	//----------

}

}
