/*
 * Describes one installed Word or Excel program file. The constructor turns the file's version
 * info into a four-part Version, builds a display name from the product name plus the release and
 * service-pack label from OfficeVersionName, keeps the file's folder as the install root, and
 * loads the file's icon. Instances sort by version first, then by name. Dispose releases the icon,
 * so whoever holds an instance should dispose it once finished with it.
 */
using System;
using System.Diagnostics;
using System.Drawing;                       // for System.Drawing.Image
using System.IO;                            // for System.IO.Path.GetDirectoryName

namespace Vallalia.Common
{
    // So eine Datei pro Office-Programm (Word oder Excel)
    internal sealed class OfficeComponent : IComparable<OfficeComponent>, IDisposable
    {
        /// <summary>
        /// Built from the four file-version fields, so ToString always yields four parts; both the
        /// name label and the sort order depend on it.
        /// </summary>
        readonly Version version;
        readonly string name;       // Microsoft Word 2007 SP2
        readonly string installRoot;// C: \Programme\Microsoft Office\Office12\
        /// <summary>
        /// This instance owns the icon and releases it in Dispose, but Icon hands out the same
        /// object, so callers must not use it after Dispose.
        /// </summary>
        Image icon;

        /// <summary>
        /// msWord picks both the product name and the Word or Excel build thresholds used for
        /// releases 12, 11 and 10.
        /// </summary>
        internal OfficeComponent(string fileName, FileVersionInfo version, bool msWord)
        {
            this.version = new Version(version.FileMajorPart, version.FileMinorPart, version.FileBuildPart, version.FilePrivatePart);
            if (msWord)
            {
                name = "Microsoft Word";
            }
            else
            {
                name = "Microsoft Excel";
            }

            // For example, 12.0.6425.1000 with msWord true gives "2007 SP2", so the name becomes
            // "Microsoft Word 2007 SP2".
            String officeversion = OfficeVersionName(this.version, msWord);
            name += " " + officeversion;

            // GetDirectoryName drops the file name, leaving the folder that contains the program
            // file.
            installRoot = System.IO.Path.GetDirectoryName(fileName);
            icon = Win32.GetFileIcon(fileName, false);
        }

        public String FileVersion
        {
            get
            {
                return version.ToString();
            }
        }

        public Version Version
        {
            get
            {
                return version;
            }
        }

        public String Name
        {
            get
            {
                return name;
            }
        }

        public String InstallRoot
        {
            get
            {
                return installRoot;
            }
        }

        public Image Icon
        {
            get
            {
                return icon;
            }
        }

        /// <summary>
        /// Public and static, so it also works for versions that have no instance. Thresholds are
        /// tested from highest to lowest, and the first match wins. Any major number not listed
        /// falls through to the full version string, e.g. 16.0.4266.1001 gives "Version
        /// 16.0.4266.1001".
        /// </summary>
        public static String OfficeVersionName(Version version, bool word)
        {
            if (version == null) return "nicht vorhanden";
            // Build is the third version part; releases 8 and 9 instead test Revision, the fourth
            // part.
            int build = version.Build;
            switch (version.Major)
            {
                case 14:                    // 2010
                    if (build >= 6024) return "2010 SP1";
                    return "2010";

                case 15:                    // 2013
                    return "2013";

                case 12:                    // 2007
                    if (word)
                    {
                        if (build >= 6612) return "2007 SP3";
                        if (build >= 6425) return "2007 SP2";
                        if (build >= 6211) return "2007 SP1";
                        return "2007";
                    }
                    else
                    {
                        // Excel's thresholds differ slightly from Word's, so the same build can
                        // get different labels.
                        if (build >= 6611) return "2007 SP3";
                        if (build >= 6425) return "2007 SP2"; 
                        if (build >= 6214) return "2007 SP1";
                        return "2007";
                    }

                case 11:                    // 2003
                    if (word)
                    {
                        if (build >= 8173) return "2003 SP3";
                        if (build >= 7969) return "2003 SP2";
                        if (build >= 6359) return "2003 SP1";
                        return "2003";
                    }
                    else
                    {
                        if (build >= 8173) return "2003 SP3";
                        if (build >= 7969) return "2003 SP2";
                        if (build >= 6355) return "2003 SP1";
                        return "2003";
                    }

                case 10:                    // XP
                    if (word)
                    {
                        if (version.Build >= 6612) return "XP SP3";
                        if (version.Build >= 4219) return "XP SP2";
                        if (version.Build >= 3416) return "XP SP1";
                        return "XP";
                    }
                    else
                    {
                        if (version.Build >= 6501) return "XP SP3";
                        if (version.Build >= 4302) return "XP SP2";
                        if (version.Build >= 3506) return "XP SP1";
                        return "XP";
                    }

                case 9:                     // 2000
                    // For example, revision 4402 gives "2000 SP2", while revision 3821 gives the
                    // label "SR1" rather than "SP1".
                    if (version.Revision >= 6926) return "2000 SP3";
                    if (version.Revision >= 4402) return "2000 SP2";
                    if (version.Revision >= 3821) return "2000 SR1";
                    return "2000";
             
                case 8:                     // '97
                    if (version.Revision >= 5622) return "97 SR2";
                    if (version.Revision >= 4412) return "97 SR1";
                    return "97";
                
                default: 
                    return "Version " + version.ToString();
            }
        }

        #region IComparable<OfficeComponent> Member

        /// <summary>
        /// A null other returns -1, placing this instance before null.
        /// </summary>
        public int CompareTo(OfficeComponent other)
        {
            if (other == null) return -1;
            int i = version.CompareTo(other.version);
            if (i == 0)
            {
                // Equal versions fall back to a culture-sensitive name comparison, so "Microsoft
                // Excel …" sorts before "Microsoft Word …" of the same build.
                return String.Compare(name, other.name);
            }
            return i;
        }

        #endregion

        #region IDisposable Member

        public void Dispose()
        {
            if (icon != null) icon.Dispose();
        }

        #endregion
    }
}
