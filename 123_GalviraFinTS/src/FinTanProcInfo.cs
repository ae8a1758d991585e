using System;
using System.Security;
using System.Collections.Generic;
using System.Xml.Serialization;
using Galvira.Crypto;
using Galvira.Swift;

namespace Galvira.FinTS
{
    /// <summary>
    /// <c>FinTanProcInfo</c> represents a TAN process. Each credit institute has a TAN process
    /// for each security mechanism, and each TAN process may have sub-propcesses in different versions.
    /// This type has a static method to retrieve a TAN procedure's name from its code. Use
    /// <c>FinTanProcInfo.GetAllowedTanProcs</c> to retrieve the list of TAN processes supported by a
    /// credit institute that the user may pick from.
    /// </summary>
    public class FinTanProcInfo
    {
        /// <summary>
        /// Gets the official name of a TAN process.
        /// </summary>
        /// <param name="sTechnicalIdentification">
        /// The technical ID of the TAN procedure, e. g. "MTAN1", or null to get the name of the
        /// TAN list procedure.
        /// </param>
        /// <param name="nSecurityFunction">
        /// The security function code of the TAN process.
        /// </param>
        /// <returns>
        /// Returns the procedure's name, or a generic name if the TAN procedure is unknown.
        /// </returns>
        public static string GetTanProcName(
            string sTechnicalIdentification,
            int nSecurityFunction)
        {
            // No technical ID - not supported by HBCI 2.2 but indicates
            // a TAN list for supporters of HBCI 2.2.
            if (sTechnicalIdentification == null)
                return "Einfache TAN-Liste";

            // Matching ignores case, so "mtan1" and "MTAN1" get the same name.
            switch (sTechnicalIdentification.ToUpper())
            {
                // Known stand-alone (not mobile) HBCI 2.2 TAN procedures
                // (There are some specific TAN process names for HBCI 2.2 created by Postbank.)
                case "CR#1":
                    // "CR#1" is named by its ID only with security function 900; any other
                    // function falls through to the check after the switch.
                    if (nSecurityFunction == 900)
                        return "Indizierte TAN-Liste";
                    // This break is the only way out of the switch that reaches the security
                    // function fallback below.
                    break;
                case "ITAN":
                case "ITAN1":
				case "ITAN2":		// Postbank
                case "TECHNICALID":	// HBCI Morpheus
                case "INDEXTAN2":	// HBCI Morpheus
                case "CR#0":
                case "TAN2":
                    return "Indizierte TAN-Liste";

                // Known mobile (SMS) HBCI 2.2 TAN procedures
                case "MTAN":
                case "SMSTAN":
                case "MOBILETAN":
                case "MTAN1":
                case "MTAN2":	// Postbank
                case "MTAN3":	// Postbank
                case "MTAN4":	// Postbank
                case "MTAN5":	// Postbank
                case "MOBILETAN1":
                case "MOBILETAN2":	// Postbank
                case "MOBILETAN3":	// Postbank
                case "MOBILETAN4":	// Postbank
                case "MOBILETAN5":	// Postbank
                case "TECHNICALID901":	// HBCI Morpheus
                    return "Mobile-TAN";

                // Known HBCI 2.2 TAN generator procedures
                case "SMARTTAN2":	// Postbank
                    return "Smart-TAN";
                case "SMARTTANPLUS2":	// Postbank
                case "CR#5 - 1.4":		// HBCI Morpheus
                    return "Smart-TAN plus";
                case "CR#6 - 1.4":		// HBCI Morpheus
                    return "Smart-TAN manuell";
                case "DIBASAFE":	// HBCI Morpheus
                    return "DiBa-Safe";
                case "CR#2":
                case "CR#3":
                case "ETAN":
                    return "TAN-Generator";

                // Known stand-alone optische HHD HBCI 2.3/2.4 TAN procedures
                case "CHIPTAN":
                case "HHD1.3.0":	// Postbank
                case "HHD1.3.1":	// Postbank
                case "HHD1.3.2":	// Postbank
                case "HHD1.4":		// Postbank
                    return "chipTAN manuell";
                case "HHD1.3.2UC":	// Postbank
                case "HHD1.3.0OPT":	// HBCI Morpheus
                case "HHD1.3.2OPT":	// Postbank + HBCI Morpheus
                case "HHD1.4OPT":	// Postbank + HBCI Morpheus
                    return "chipTAN optisch";
                case "BESTSIGN":	// Postbank; Browser photoTAN.
                    return "BestSign";
                case "PUSHTAN":
                    return "pushTAN";
                case "MS1.0.0":
                    return "photoTAN";
                case "STAN":
                    return "Secure TAN";
                case "STAN1":
                    return "Secure TAN plus";

                // TAN process is unknown, does not have a known name
                default:
                    // An unknown ID returns here, so the 901 fallback below only applies to "CR#1"
                    // without function 900.
                    return "Unbekanntes TAN-Verfahren";
            }

            // Fall back on the security function code
            if (nSecurityFunction == 901)
                return "Mobile-TAN";
            return "Unbekanntes TAN-Verfahren";
        }

        /// <summary>
        /// Gets the official name of a TAN process.
        /// </summary>
        /// <param name="sTechnicalIdentification">
        /// The technical ID of the TAN procedure, e. g. "MTAN1", or null to get the name of the
        /// TAN list procedure.
        /// </param>
        /// <returns>
        /// Returns the procedure's name, or a generic name if the TAN procedure is unknown.
        /// </returns>
        public static string GetTanProcName(string sTechnicalIdentification)
        {
            // Passing 0 matches neither 900 nor 901, so here "CR#1" always gives the unknown name.
            return GetTanProcName(sTechnicalIdentification, 0);
        }

        /// <summary>
        /// Construcor; initializes a new instance with the specified TAN process data.
        /// </summary>
        /// <param name="nSecurityFunction">
        /// The TAN process' "Sicherheitsfunktion, kodiert".
        /// </param>
        /// <param name="sTechnicalIdentification">
        /// The TAN process' "technische Identifikation des TAN-Verfahrens". Can null if nSecurityFunction
        /// is 999.
        /// </param>
        /// <param name="sName">
        /// The TAN procedure's given name. Can be null to use the known name for the given code.
        /// </param>
        public FinTanProcInfo(int nSecurityFunction, string sTechnicalIdentification, string sName)
            : this(nSecurityFunction, sTechnicalIdentification, sName, false)
        {
        }

        /// <summary>
        /// Construcor; initializes a new instance with the specified TAN process data.
        /// </summary>
        /// <param name="nSecurityFunction">
        /// The TAN process' "Sicherheitsfunktion, kodiert".
        /// </param>
        /// <param name="sTechnicalIdentification">
        /// The TAN process' "technische Identifikation des TAN-Verfahrens". Can null if nSecurityFunction
        /// is 999.
        /// </param>
        /// <param name="sName">
        /// The TAN procedure's given name. Can be null to use the known name for the given code.
        /// </param>
        /// <param name="fTanMediaNameReqd">
        /// Indicates whether the TAN procedure requires a name for the media the TAN is use with.
        /// </param>
        public FinTanProcInfo(int nSecurityFunction, string sTechnicalIdentification, string sName,
            bool fTanMediaNameReqd)
        {
            m_nSecurityFunction = nSecurityFunction;
            m_sTechnicalIdentification = sTechnicalIdentification;
            m_sName = sName;
            m_fTanMediaNameReqd = fTanMediaNameReqd;
        }

        /// <summary>
        /// Gets the TAN process' "Sicherheitsfunktion, kodiert".
        /// </summary>
        public int SecurityFunction
        {
            get { return m_nSecurityFunction; }
        }

        /// <summary>
        /// Gets the TAN process' "technische Identifikation des TAN-Verfahrens".
        /// </summary>
        public string TechnicalIdentification
        {
            get { return m_sTechnicalIdentification; }
        }

        /// <summary>
        /// Gets the TAN procedure's name.
        /// </summary>
        public string Name
        {
            get
            {
                // A name given by the institute wins over any built-in name.
                if (m_sName != null)
                    return m_sName;
                // 999 always gives the TAN list name, whatever the technical ID is.
                if (m_nSecurityFunction == 999)
                    return FinTanProcInfo.GetTanProcName(null);
                return FinTanProcInfo.GetTanProcName(m_sTechnicalIdentification, m_nSecurityFunction);
            }
        }

        /// <summary>
        /// Indicates whether the TAN procedure requires a name for the media the TAN is use with.
        /// </summary>
        public bool TanMediaNameReqd
        {
            get { return m_fTanMediaNameReqd; }
        }

        /// <summary>
        /// Returns the official user-friendly name of the TAN process including TAN process code
        /// (e. g. "Indizierte TAN-Liste (ITAN2)").
        /// </summary>
        /// <returns>
        /// Returns the procedure's user-friendly name including the code.
        /// </returns>
        public override string ToString()
        {
            // The ID is preferred as the suffix, e.g. "Mobile-TAN (MTAN1)"; without an ID the code
            // is used, e.g. "Indizierte TAN-Liste (900)".
            if (this.TechnicalIdentification != null)
                return this.Name + " (" + this.TechnicalIdentification + ")";
            // 0 and 999 get no suffix, so the plain TAN list shows only its name.
            if (this.SecurityFunction != 0 && this.SecurityFunction != 999)
                return this.Name + " (" + this.SecurityFunction.ToString() + ")";
            return this.Name;
        }

        /// <summary>
        /// Gets all the TAN procedures supported for use with order requests fro
        /// the given contact.
        /// </summary>
        /// <param name="aContact">
        /// The <c>FinContact</c> to return TAN process information for.
        /// </param>
        /// <returns>
        /// Returns an array of <c>FinTanProcInfo</c> objects with information about all the
        /// TAN procedures allowed at the credit insitute as supported by this version of SecureFinTS.
        /// </returns>
        public static FinTanProcInfo[] GetAllowedTanProcs(FinContact aContact)
        {
            if (aContact == null)
                throw new ArgumentNullException();
            // Only PIN/TAN contacts have TAN procedures; other contacts cause an
            // ArgumentException.
            if (!aContact.IsPinTan)
                throw new ArgumentException();
            FinTanBuilder aBuilder = aContact.TanBuilder;
            List<FinTanProcInfo> vTanProcs = new List<FinTanProcInfo>(10);
            // With no builder support or no allowed list, the TAN list is the only choice offered.
            if (aBuilder == null || !aBuilder.IsSupported || aContact.AllowedSecurityFunctions == null)
            {   // No process specified from credit institute.
                vTanProcs.Add(new FinTanProcInfo(999, null, null));	// TAN list procedure
            }
            else
            {
                FinTanProcessParameters aTanProc;
                int nProcCode;
                foreach (string sSF in aContact.AllowedSecurityFunctions)
                {
                    // Entries that cannot be parsed become 0 and so fall outside both ranges below
                    // and are skipped.
                    nProcCode = FinUtil.TryParseInt32(sSF, 0);
                    // The TAN list can appear here alongside step TAN procedures.
                    if (nProcCode == 999)
                    {	// TAN list procedure
                        vTanProcs.Add(new FinTanProcInfo(999, null, null));
                    }
                    else if (nProcCode >= 900 && nProcCode <= 997)
                    {   // Step TAN process that the update process reported the credit institute supports
                        aTanProc = aBuilder.FindTanProcessParameters(nProcCode);
                        // An allowed code with no matching procedure parameters is left out
                        // instead of being shown without details.
                        if (aTanProc != null)
                            vTanProcs.Add(
                                new FinTanProcInfo(nProcCode, aTanProc.TechnicalIdentification, aTanProc.Name, aTanProc.TanMediaNameReqd));
                    }
                }
            }
            // The result can be empty if no allowed code is usable.
            return vTanProcs.ToArray();
        }

        private int m_nSecurityFunction;
        private string m_sTechnicalIdentification;
        private string m_sName;
        private bool m_fTanMediaNameReqd;
    }
}
