/*
 * Moves per-user settings from old section names to new ones in the user-level configuration of
 * the running program. This runs for two section pairs: the scan 'props' section and the DTS
 * settings section. When no new section exists, the old one is renamed by rewriting its raw XML
 * under the new name. Otherwise selected values are merged into the existing new section, and in
 * both cases the old section is removed. The configuration is then saved, and the method returns
 * whether any setting was moved or a section renamed.
 */
using Vallalia.AspClient.Properties;
using System;
using System.Collections.Generic;
using System.Configuration;

namespace Vallalia.AspClient
{
    internal class UserConfigManager
    {
        /// <summary>
        /// Holt aus dem alten Namespace Vallalia.Kanzlei.Scan.Properties.Settings den 
        /// Abschnitt 'props' und überträgt diese Einstellungen in den neuen Namespace für das Programm.
        /// </summary>
        /// <returns>True wenn Einstellungen aktualisiert wurden.</returns>
        internal static bool AdoptConfigSettingsFromOldNamespace()
        {
            // This holds the newly built section and is reused by both the scan branch and the DTS
            // branch.
            ClientSettingsSection userSettings = null;
            bool requireSave = false;
            try
            {
                // -- The user config manager for the kanzlei and mandant setting
                var configManagerUser = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);

                // check for new 'props' usersetting section -> update old settings with new namespace
                var userSettingsGroup = configManagerUser.SectionGroups["userSettings"];

                // Without a userSettings group there is nothing to move, so the method returns
                // before any save.
                if (userSettingsGroup is null)
                {
                    System.Diagnostics.Trace.TraceWarning($"Keine 'userSettings' im ConfigManager gefunden (ConfigManager-FilePath: {configManagerUser.FilePath}).");
                    return false;
                }

                ConfigurationSection configSectionOld =
                    userSettingsGroup.Sections["Vallalia.Kanzlei.Scan.Properties.props"];

                // The scan migration runs only while the old section is still present; otherwise
                // it goes straight on to the DTS check.
                if (configSectionOld != null)
                {
                    ConfigurationSection configSectionNew = userSettingsGroup.Sections["Vallalia.AspClient.Properties.props"];

                    if (configSectionNew is null)
                    {
                        // The raw XML's root element carries the section name, so replacing the
                        // name string renames the element; Replace changes every occurrence of
                        // that string in the XML.
                        var rawXml = configSectionOld.SectionInformation.GetRawXml();
                        rawXml = rawXml.Replace("Vallalia.Kanzlei.Scan.Properties.props", "Vallalia.AspClient.Properties.props");

                        // The old section is removed before the new one is added, and both changes
                        // are persisted only by the Save at the end.
                        userSettingsGroup.Sections.Remove("Vallalia.Kanzlei.Scan.Properties.props");
                        userSettings = new ClientSettingsSection();
                        userSettings.SectionInformation.SetRawXml(rawXml);
                        // Copying AllowExeDefinition keeps the new section at the same user-level
                        // scope as the old one.
                        userSettings.SectionInformation.AllowExeDefinition = configSectionOld.SectionInformation.AllowExeDefinition;
                        userSettingsGroup.Sections.Add("Vallalia.AspClient.Properties.props", userSettings); // abschnitt hinzufuegen mit bereiniger aspClient Namespace, ergo Vallalia.AspClient.Properties

                        requireSave = true; // update isings, so save config
                    }
                    else
                    {

                        // Both sections exist here, so settings are merged one element at a time
                        // instead of replacing the section.
                        foreach (var setting in ((ClientSettingsSection)configSectionOld).Settings)
                        {
                            if (!(setting is SettingElement se)) continue;

                            // A lookup by name in the new section returns null when the setting is
                            // missing there entirely.
                            var rSetting = ((ClientSettingsSection)configSectionNew).Settings.Get(((SettingElement)setting).Name);

                            if (rSetting is null)
                            {
                                // A missing setting is added with the old name, serialization mode
                                // and value XML; for example, an old Kanzlei entry with no
                                // counterpart appears in the new section and sets requireSave.
                                var newSetting = new SettingElement(se.Name, se.SerializeAs) { Value = { ValueXml = se.Value.ValueXml } };
                                ((ClientSettingsSection)configSectionNew).Settings.Add(newSetting);

                                requireSave = true;
                            }
                            else
                            {
                                // Settings present in both sections take the old value only for
                                // Kanzlei, Mandant and WorkingDirectory; all other names keep the
                                // new value.
                                switch (rSetting.Name)
                                {
                                    case "Kanzlei":
                                    case "Mandant":
                                    case "WorkingDirectory":
                                        {
                                            // The new value must be empty and the old one set for
                                            // the copy to happen, so a value that is already set in
                                            // the new section is never overwritten.
                                            if (string.IsNullOrEmpty(rSetting.Value.ValueXml.InnerText) && !string.IsNullOrEmpty(se.Value.ValueXml.InnerText))
                                            {
                                                // For example, if the new Mandant is empty and the
                                                // old one holds text, the old value node replaces
                                                // the new one.
                                                rSetting.Value.ValueXml = se.Value.ValueXml;
                                                requireSave = true;
                                            }
                                            break;
                                        }

                                    case "SettingsNeedUpdate": continue;
                                    case "LogoTimestamp": continue;
                                    default:
                                        continue;
                                }
                            }
                        }

                        // Dropping the old section after the merge means a later run no longer
                        // finds it, so the merge is not repeated.
                        userSettingsGroup.Sections.Remove("Vallalia.Kanzlei.Scan.Properties.props");
                        // Hier wurde alte Sektion gefunden, neue existiert aber auch ergo Wert-Übernahme gemacht.
                    }
                }



                // --- NAMESPACE: DTS 
                System.Configuration.ConfigurationSection configSectionOldDTS =
                    userSettingsGroup.Sections["Vallalia.Kanzlei.DTS.Properties.Settings"];


                // The DTS section follows the same pattern with its own old and new names.
                if (configSectionOldDTS != null)
                {
                    System.Configuration.ConfigurationSection configSectionNewDTS = userSettingsGroup.Sections["Vallalia.Dts.Properties.Settings"];

                    if (configSectionNewDTS is null)
                    {
                        var rawXml = configSectionOldDTS.SectionInformation.GetRawXml();
                        // This rename works like the scan section: the name string in the raw XML
                        // is swapped for the new section name.
                        rawXml = rawXml.Replace("Vallalia.Kanzlei.DTS.Properties.Settings", "Vallalia.Dts.Properties.Settings");
   

                        userSettingsGroup.Sections.Remove("Vallalia.Kanzlei.DTS.Properties.Settings");
                        userSettings = new System.Configuration.ClientSettingsSection();
                        userSettings.SectionInformation.SetRawXml(rawXml);
                        // The scope of the old DTS section is carried over to the new one.
                        userSettings.SectionInformation.AllowExeDefinition = configSectionOldDTS.SectionInformation.AllowExeDefinition;
                        userSettingsGroup.Sections.Add("Vallalia.Dts.Properties.Settings", userSettings);

                        requireSave = true; // update isings, so save config
                    }
                    else
                    {

                        foreach (var item in ((ClientSettingsSection)configSectionOldDTS).Settings)
                        {
                            if (!(item is SettingElement se)) continue;

                            var rSetting = ((ClientSettingsSection)configSectionNewDTS).Settings.Get(((SettingElement)item).Name);

                            if (rSetting is null)
                            {
                                var newSetting = new SettingElement(se.Name, se.SerializeAs) { Value = { ValueXml = se.Value.ValueXml } };
                                ((ClientSettingsSection)configSectionNewDTS).Settings.Add(newSetting);

                                requireSave = true;
                            }
                            else
                            {
                                // The DTS merge rules differ: SettingsNeedUpdate is never taken,
                                // DefaultImportDirectory is filled only when empty, and other
                                // names only when the new value XML is absent.
                                switch (rSetting.Name)
                                {
                                    case "SettingsNeedUpdate": continue;
                                    case "DefaultImportDirectory":
                                        {
                                            // The value is only copied if the new entry is empty
                                            // and the old one is set; otherwise the new entry
                                            // stays as it is.
                                            if (!(string.IsNullOrEmpty(rSetting.Value.ValueXml.InnerText)) ||
                                                string.IsNullOrEmpty(se.Value.ValueXml.InnerText))
                                                continue;

                                            rSetting.Value.ValueXml = se.Value.ValueXml;
                                            requireSave = true;
                                        }
                                        continue;
                                    default:
                                        {
                                            // Only a null ValueXml counts as missing here, so a
                                            // present but empty value in the new section is kept,
                                            // unlike DefaultImportDirectory, which checks
                                            // InnerText.
                                            if (rSetting.Value.ValueXml is null && se.Value.ValueXml is object)
                                            {
                                                rSetting.Value.ValueXml = se.Value.ValueXml;
                                                requireSave = true;
                                            }
                                        }
                                        continue;
                                }
                            }
                        }
                        // The old DTS section is removed after the merge, matching the scan
                        // branch.
                        userSettingsGroup.Sections.Remove("Vallalia.Kanzlei.DTS.Properties.Settings");
                    }
                }
                // The save runs even when nothing changed, and Modified mode writes only the
                // changed parts.
                configManagerUser.Save(ConfigurationSaveMode.Modified);

            }
            catch (Exception ex)
            {
                // Errors from opening, casting or saving end up here; the method then returns
                // requireSave as set so far, even if the save did not complete.
                System.Diagnostics.Trace.TraceWarning(ex.ToString());
            }

            // True means at least one section was renamed or one value was moved to a new section.
            return requireSave;
        }
    }
}
