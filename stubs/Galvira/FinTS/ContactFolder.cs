// Stand-in for the contact folder of the Galvira FinTS library's core (not served by any registry): a directory
// with one file per contact (IFinContactFolder). The file is plain XML: the contact's settings as elements, its
// bank and user parameter data as the FinTS segments the bank sent (base64). It keeps PIN/TAN contacts whole;
// the security media of key-file and chip-card contacts are not kept. Written from GiroManager (004_Vallalia) and
// FinOnlineBanking.ProfileChange. Compiled into the library beside 123_GalviraFinTS (see its part.props).
#if GALVIRA_FINTS
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Galvira.FinTS
{
    /// <summary>The contacts kept as files (*.contact) in one directory.</summary>
    public class FinContactFolder : IFinContactFolder
    {
        private const string FileExtension = ".contact";
        private readonly List<FinContact> m_vContacts = new List<FinContact>();

        /// <param name="sDirectory">the directory of the contact files</param>
        /// <param name="aParentFolder">the folder this one lies in; null for a folder of its own (not kept: no caller
        /// hands one in)</param>
        public FinContactFolder(string sDirectory, IFinContactFolder aParentFolder)
        {
            if (string.IsNullOrEmpty(sDirectory))
                throw new ArgumentNullException("sDirectory");
            m_sDirectory = sDirectory;
            Refresh();
        }

        private readonly string m_sDirectory;

        /// <summary>Reads the contact files again; contacts read before are replaced by new objects.</summary>
        public void Refresh()
        {
            m_vContacts.Clear();
            if (!Directory.Exists(m_sDirectory))
                return;
            string[] vsFiles = Directory.GetFiles(m_sDirectory, "*" + FileExtension);
            Array.Sort(vsFiles, StringComparer.OrdinalIgnoreCase);
            foreach (string sFile in vsFiles)
            {
                FinContact aContact = _Read(sFile);
                aContact.ContactFolder = this;
                m_vContacts.Add(aContact);
            }
        }

        /// <summary>Writes the contact's file (again) and keeps the contact in this folder.</summary>
        public void Add(FinContact aContact)
        {
            if (aContact == null)
                throw new ArgumentNullException("aContact");
            if (string.IsNullOrEmpty(aContact.ContactName))
                throw new ArgumentException("The contact has no name.", "aContact");
            Directory.CreateDirectory(m_sDirectory);
            _Write(aContact, _FileName(aContact.ContactName));
            aContact.ContactFolder = this;
            if (!m_vContacts.Contains(aContact))
                m_vContacts.Add(aContact);
        }

        /// <summary>Deletes the contact's file.</summary>
        public void Remove(FinContact aContact)
        {
            if (aContact == null)
                throw new ArgumentNullException("aContact");
            if (!string.IsNullOrEmpty(aContact.ContactName))
                File.Delete(_FileName(aContact.ContactName));
            m_vContacts.Remove(aContact);
            if (aContact.ContactFolder == this)
                aContact.ContactFolder = null;
        }

        public IEnumerator GetEnumerator() { return m_vContacts.GetEnumerator(); }

        private string _FileName(string sContactName)
        {
            var sb = new StringBuilder(sContactName);
            foreach (char c in Path.GetInvalidFileNameChars())
                sb.Replace(c, '_');
            return Path.Combine(m_sDirectory, sb + FileExtension);
        }

        private static void _Write(FinContact c, string sFileName)
        {
            var aSettings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (XmlWriter w = XmlWriter.Create(sFileName, aSettings))
            {
                w.WriteStartElement("FinContact");
                _Element(w, "ContactName", c.ContactName);
                _Element(w, "CountryCode", c.CountryCode);
                _Element(w, "BankCode", c.BankCode);
                _Element(w, "UserID", c.UserID);
                _Element(w, "DefaultCustID", c.DefaultCustID);
                _Element(w, "CommService", ((int)c.CommService).ToString(CultureInfo.InvariantCulture));
                _Element(w, "CommAddress", c.CommAddress);
                _Element(w, "CommAddressSuffix", c.CommAddressSuffix);
                _Element(w, "NoAutoUpdateAccessData", c.NoAutoUpdateAccessData ? "1" : null);
                _Element(w, "FinTSVersion", c.HaveFinTSVersion ? c.FinTSVersion.ToString(CultureInfo.InvariantCulture) : null);
                _Element(w, "SecurityProcCode", c.SecurityProcCode);
                _Element(w, "SecurityProcVersion", c.HaveSecurityProcVersion ? c.SecurityProcVersion.ToString(CultureInfo.InvariantCulture) : null);
                _Element(w, "SecurityFunction", c.SecurityFunction.ToString(CultureInfo.InvariantCulture));
                _Element(w, "AllowedSecurityFunctions", c.AllowedSecurityFunctions == null ? null : string.Join(",", c.AllowedSecurityFunctions));
                _Element(w, "TanMediaName", c.TanMediaName);
                _Element(w, "CustSysStat", c.CustSysStat.ToString(CultureInfo.InvariantCulture));
                _Element(w, "CustSysID", c.CustSysID);
                foreach (KeyValuePair<string, string> aPair in c.Settings)
                {
                    w.WriteStartElement("Setting");
                    w.WriteAttributeString("name", aPair.Key);
                    w.WriteString(aPair.Value);
                    w.WriteEndElement();
                }
                if (c.BPD != null)
                {
                    var m = new MemoryStream();
                    c.BPD.HIBPA.Write(m);
                    foreach (FinSegment aSeg in c.BPD.Segments)
                        aSeg.Write(m);
                    _Element(w, "BPD", Convert.ToBase64String(m.ToArray()));
                }
                if (c.UPD != null)
                {
                    var m = new MemoryStream();
                    c.UPD.Write(m);
                    _Element(w, "UPD", Convert.ToBase64String(m.ToArray()));
                }
                w.WriteEndElement();
            }
        }

        private static void _Element(XmlWriter w, string sName, string sValue)
        {
            if (sValue != null)
                w.WriteElementString(sName, sValue);
        }

        private static FinContact _Read(string sFileName)
        {
            var aXml = new XmlDocument();
            aXml.Load(sFileName);
            var c = new FinContact();
            FinCommService nCommService = FinCommService.None;
            string sCommAddress = null, sCommAddressSuffix = null;
            int nCustSysStat = c.CustSysStat;
            foreach (XmlNode x in aXml.DocumentElement.ChildNodes)
            {
                var e = x as XmlElement;
                if (e == null)
                    continue;
                string s = e.InnerText;
                switch (e.Name)
                {
                    case "ContactName": c.ContactName = s; break;
                    case "CountryCode": c.CountryCode = s; break;
                    case "BankCode": c.BankCode = s; break;
                    case "UserID": c.UserID = s; break;
                    case "DefaultCustID": c.DefaultCustID = s; break;
                    case "CommService": nCommService = (FinCommService)FinUtil.TryParseInt32(s, 0); break;
                    case "CommAddress": sCommAddress = s; break;
                    case "CommAddressSuffix": sCommAddressSuffix = s; break;
                    case "NoAutoUpdateAccessData": c.NoAutoUpdateAccessData = s == "1"; break;
                    case "FinTSVersion": c.FinTSVersion = FinUtil.TryParseInt32(s, 0); break;
                    case "SecurityProcCode": c.SecurityProcCode = s; break;
                    case "SecurityProcVersion": c.SecurityProcVersion = FinUtil.TryParseInt32(s, 0); break;
                    case "SecurityFunction": c.SecurityFunction = FinUtil.TryParseInt32(s, 999); break;
                    case "AllowedSecurityFunctions": c.AllowedSecurityFunctions = s.Split(','); break;
                    case "TanMediaName": c.TanMediaName = s; break;
                    case "CustSysStat": nCustSysStat = FinUtil.TryParseInt32(s, nCustSysStat); break;
                    case "CustSysID": c.CustSysID = s; break;
                    case "Setting": c[e.GetAttribute("name")] = s; break;
                    case "BPD":
                        using (var m = new MemoryStream(Convert.FromBase64String(s)))
                        {
                            FinBankParamData aBPD = null;
                            FinSegment aSeg;
                            while ((aSeg = FinSegment.Read(m, int.MaxValue, true)) != null)
                            {
                                if (aBPD == null)
                                    aBPD = new FinBankParamData(aSeg);
                                else
                                    aBPD.Add(aSeg);
                            }
                            c.BPD = aBPD;
                        }
                        break;
                    case "UPD":
                        using (var m = new MemoryStream(Convert.FromBase64String(s)))
                            c.UPD = FinUserParamData.Read(m);
                        break;
                }
            }
            c.SetCommService(nCommService, sCommAddress, sCommAddressSuffix);
            // After the BPD, which may set the status of its own.
            c.CustSysStat = nCustSysStat;
            return c;
        }
    }
}
#endif
