using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Configuration;
using System.Xml;
using Vallalia.Common;

namespace Vallalia.Kanzlei.Scan.Import
{
    /// <summary>
    /// Ein Importprofil des Stapelscans: Quellverzeichnis und Ablagemodus je Mandant und Belegart, gespeichert in der
    /// Vallalia.Stapelscan.exe.config (wie die Fassung in 001_Vallalia/src/Kanzlei/Scan/ScanAndSave/Belegmaster).
    /// </summary>
    internal class DocumentImportGroup
    {
        private const string CONFIG_SECTION_NAME = "DocumentImport";
        private const string KEY_PREFIX_IMPORTSOURCE = "DI_IMPORTSOURCE_";
        private const string KEY_PREFIX_SCANMODE = "DI_SCANMODE_";

        private StapelScanModeEnum _mode;

        private ImportGroupEnum _group;
        private string _path;
        private int _mand;

        private static string CONFIGURATION_FILE = Path.Combine( Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "vallalia")
                                                , "Vallalia.Stapelscan.exe.config");

        public DocumentImportGroup(ImportGroupEnum Group, int Mandant)
        {
            _group = Group;
            _mand = Mandant;
            _path = getSettingsValue(KEY_PREFIX_IMPORTSOURCE, null);
            _mode = (StapelScanModeEnum)byte.Parse(getSettingsValue(KEY_PREFIX_SCANMODE, "0"));
        }

        public string Name
        {
            get
            {
                switch (_group)
                {
                    case ImportGroupEnum.Allgemein: return "Allgemein";
                    case ImportGroupEnum.DebitorMultiPage: return "Kundenbelege (mehrseitig)";
                    case ImportGroupEnum.DebitorSinglePage: return "Kundenbelege (einseitig)";
                    case ImportGroupEnum.KreditorMultiPage: return "Lieferantenbelege (mehrseitig)";
                    case ImportGroupEnum.KreditorSinglePage: return "Lieferantenbelege (einseitig)";
                    case ImportGroupEnum.KostenMultiPage: return "Kostenbelege (mehrseitig)";
                    case ImportGroupEnum.KostenSinglePage: return "Kostenbelege (einseitig)";
                    case ImportGroupEnum.Unsortiert: return "Unsortiert";
                    default: return _group.ToString();
                }
            }
        }

        public ImportGroupEnum ImportGroup
        {
            get
            {
                return _group;
            }
        }

        public StapelScanModeEnum ScanMode
        {
            get
            {
                switch (_group)
                {
                    case ImportGroupEnum.Allgemein: return _mode;
                    case ImportGroupEnum.DebitorMultiPage: return StapelScanModeEnum.DebitorMultiPage;
                    case ImportGroupEnum.DebitorSinglePage: return StapelScanModeEnum.DebitorSinglePage;
                    case ImportGroupEnum.KreditorMultiPage: return StapelScanModeEnum.KreditorMultiPage;
                    case ImportGroupEnum.KreditorSinglePage: return StapelScanModeEnum.KreditorSinglePage;
                    case ImportGroupEnum.KostenMultiPage: return StapelScanModeEnum.KostenMultiPage;
                    case ImportGroupEnum.KostenSinglePage: return StapelScanModeEnum.KostenSinglePage;
                    case ImportGroupEnum.Unsortiert: return StapelScanModeEnum.Unsorted;
                    default: return StapelScanModeEnum.Empty;
                }
            }
            set
            {
                _mode = value;
                setSettingsValue(KEY_PREFIX_SCANMODE, ((byte)_mode).ToString());
            }
        }

        public string SourceDirectory
        {
            get
            {
                if(!Directory.Exists(_path))
                {
                    return string.Empty;
                }
                return _path;
            }
            set
            {
                _path = value;
                setSettingsValue(KEY_PREFIX_IMPORTSOURCE, _path);
            }
        }

        public override string ToString()
        {
            return Name;
        }

        private string getSettingsKey(string prefix)
        {
            return string.Format("{0}{1}{2}_{3}", prefix,prefix.EndsWith("_") ? string.Empty : "_", _mand,_group).ToUpper();
        }

        private void setSettingsValue(string prefix, string value)
        {
            try
            {
                var map = new ExeConfigurationFileMap();
                map.ExeConfigFilename = CONFIGURATION_FILE;
                var conf = ConfigurationManager.OpenMappedExeConfiguration(map,ConfigurationUserLevel.None);
                var ssect = conf.Sections[CONFIG_SECTION_NAME] as ClientSettingsSection;
                if (ssect == null)
                {
                    ssect = new ClientSettingsSection();
                    conf.Sections.Add(CONFIG_SECTION_NAME, ssect);
                }

                var pkey = getSettingsKey(prefix);
                var prop = ssect.Settings.Get(pkey);
                if (prop != null)
                {
                    if (string.IsNullOrEmpty(value))
                        ssect.Settings.Remove(prop);
                    else 
                        prop.Value.ValueXml.InnerText = value;
                }
                else if (!string.IsNullOrEmpty(value))
                {
                    prop = new SettingElement(pkey, SettingsSerializeAs.String);
                    prop.Value.ValueXml = new XmlDocument().CreateElement("value");
                    prop.Value.ValueXml.InnerText = value;
                    ssect.Settings.Add(prop);
                }

                ssect.SectionInformation.ForceSave = true;
                conf.Save(ConfigurationSaveMode.Modified);
            }
            catch
            {
                ExceptionHandler.Show(new Exception(string.Format("Kann auf die {0} nicht zugreifen. Möglicherweise fehlen Ihnen die Rechte."
                                                                    , CONFIGURATION_FILE)));
            }
        }
        
        private string getSettingsValue(string prefix, string defValue)
        {
            var map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = CONFIGURATION_FILE;
            var conf = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            
            var ssect = conf.Sections[CONFIG_SECTION_NAME] as ClientSettingsSection;
            if (ssect != null)
            {
                var pkey = getSettingsKey(prefix);
                var prop = ssect.Settings.Get(pkey);
                if (prop != null && prop.Value.ValueXml != null)
                {
                    return prop.Value.ValueXml.InnerText;
                }
            }
            return defValue;
        }
    }
}
