using System;
using System.Configuration;
using System.IO;
using System.Xml;
using Vallalia.Common.OsTools.Io;
using Xunit;

namespace Vallalia.Tests.Toolkit.Properties
{
    /// <summary>A program's Properties.Settings, kept by the Vallalia provider.</summary>
    [SettingsProvider(typeof(VallaliaSettingsProvider))]
    public sealed class Settings : ApplicationSettingsBase
    {
        [UserScopedSetting]
        [DefaultSettingValue("Grau")]
        public string Farbe
        {
            get => (string)this[nameof(Farbe)];
            set => this[nameof(Farbe)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("Eingang")]
        public string Ablage
        {
            get => (string)this[nameof(Ablage)];
            set => this[nameof(Ablage)] = value;
        }
    }
}

namespace Vallalia.Tests.Toolkit
{
    using Vallalia.Tests.Toolkit.Properties;

    public class SettingsProviderTests
    {

        [Fact]
        public void UserSettingIsKeptInTheUsersConfigFile()
        {
            var laufwerk = Path.Combine(Path.GetTempPath(), "vallalia-cfg-" + Guid.NewGuid());
            try
            {
                VallaliaSettingsProviderBase.Init(laufwerk, "Kontoblatt", 17);

                var settings = new Settings { Farbe = "Blau" };
                settings.Save();

                var file = Path.Combine(Path.Combine(laufwerk, @"winhmd\daten\cfg", "17"), "Kontoblatt.config");
                var xml = new XmlDocument();
                xml.LoadXml(File.ReadAllText(file));
                Assert.Equal("Blau", xml.SelectSingleNode("configuration/Vallalia.Tests.Toolkit/Farbe")?.InnerText);
                Assert.Equal("Blau", new Settings().Farbe);
            }
            finally
            {
                if (Directory.Exists(laufwerk))
                    Directory.Delete(laufwerk, true);
            }
        }

        [Fact]
        public void UnsavedUserSettingHasItsDefault()
        {
            var laufwerk = Path.Combine(Path.GetTempPath(), "vallalia-cfg-" + Guid.NewGuid());
            try
            {
                VallaliaSettingsProviderBase.Init(laufwerk, "Kontoblatt", 17);

                Assert.Equal("Eingang", new Settings().Ablage);
            }
            finally
            {
                if (Directory.Exists(laufwerk))
                    Directory.Delete(laufwerk, true);
            }
        }
    }
}
