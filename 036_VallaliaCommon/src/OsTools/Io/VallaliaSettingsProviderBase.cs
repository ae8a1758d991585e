// ReSharper disable InconsistentNaming

using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using Vallalia.Common.Code;
using Vallalia.Common.OsTools.Diagnostics;

namespace Vallalia.Common.OsTools.Io
{
    using Vallalia.Common.OsTools.Annotations;

    /// <summary>
    /// Die Basisklasse für jede Terminalserverumgebung unabhängige Einstellungen.
    /// Hier wird dafür nicht der (von MS für Windows Forms) angebotene und deklarierte "PerUserRoaming"-Provider verwendet, sondern der "LocalFileSettingsProvider".
    /// </summary>
    public abstract class VallaliaSettingsProviderBase : LocalFileSettingsProvider
    {
        /// <summary>
        /// Only the three-argument Init takes this lock. The one-argument Init and every reader use
        /// the static fields below without it.
        /// </summary>
        private static readonly object Locker = new object();

        /// <summary>
        /// These static fields are shared by all provider instances of both subclasses. Until an
        /// Init call sets this flag, each override hands the work to LocalFileSettingsProvider.
        /// </summary>
        private static bool _isInitialized;
        private static string _appName;
        private static string _fileName;
        /// <summary>
        /// Built on first access through SettingsXml and then reused for every later read and save.
        /// Init does not touch it.
        /// </summary>
        private static XmlDocument _settingsXml;

        /// <summary>
        /// Returns the XPath prefix that GetValue and SetValue join with "/" and the setting name.
        /// For example, "configuration/Default" plus "Width" selects configuration/Default/Width.
        /// </summary>
        protected abstract string SettingsRoot(SettingsContext context);

        [PublicAPI]
        public static void Init(string laufwerk, string appName, int sbNummer)
        {
            lock (Locker)
            {
                _appName = appName;

                // With sbNummer 12, for example, the folder is winhmd\daten\cfg\12 on the given
                // drive, and the file inside it is named appName plus ".config".
                var cfgFolder = Path.Combine(laufwerk, @"winhmd\daten\cfg", sbNummer.ToString());

                // If the folder cannot be created this throws before _isInitialized is set, so the
                // provider stays on the base behaviour.
                CreateDirectoryIfNotExists(cfgFolder);

                _fileName = Path.Combine(cfgFolder, appName + ".config");
                _isInitialized = true;
            }
        }

        [PublicAPI]
        public static void Init(string appName)
        {
            _appName = appName;

            // Uses a folder under the user's roaming application data instead of a drive and
            // number.
            var cfgFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"vallalia\ASP.Client");

            CreateDirectoryIfNotExists(cfgFolder);

            _fileName = Path.Combine(cfgFolder, appName + ".config");
            _isInitialized = true;
        }

        private static void CreateDirectoryIfNotExists(string pathName)
        {
            if (Directory.Exists(pathName))
                return;

            try
            {
                Directory.CreateDirectory(pathName);
            }
            catch (Exception ex)
            {
                // The wrapper adds the folder path to the message. It is traced and then thrown to
                // the Init caller.
                var better = new Exception("Fehler beim Erzeugen des Verzeichnisses: " + pathName, ex);

                Trace.TraceError("VallaliaSettingsProviderBase.CreateDirectoryIfNotExists: " + better.Formatted());

                throw better;
            }
        }

        public override void Initialize(string name, NameValueCollection config)
        {
            // Passes ApplicationName instead of the given name. After Init that is _appName;
            // otherwise it is the base value.
            base.Initialize(ApplicationName, config);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            // Before Init the values come from the base provider's own files.
            if (!_isInitialized)
                return base.GetPropertyValues(context, collection);

            var settingsPropertyValues = new SettingsPropertyValueCollection();

            // Each value is taken from the XML as its serialized string. A missing node gives the
            // setting's default.
            foreach (var settingsPropertyValue in collection.OfType<SettingsProperty>().Select(setting =>
                new SettingsPropertyValue(setting) {SerializedValue = GetValue(context, setting)}))
            {
                settingsPropertyValues.Add(settingsPropertyValue);
            }

            return settingsPropertyValues;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            if (!_isInitialized)
            {
                base.SetPropertyValues(context, collection);
                return;
            }

            // Every value is written into the in-memory document first, and the file is saved once
            // afterwards.
            foreach (var settingsPropertyValue in collection.OfType<SettingsPropertyValue>())
            {
                SetValue(context, settingsPropertyValue);
            }

            try
            {
                // A failed save is only traced. The changed values stay in the cached document,
                // and later reads return them.
                SettingsXml.Save(_fileName);
            }
            catch (Exception ex)
            {
                Trace.TraceError("VallaliaSettingsProviderBase.SetPropertyValues: " + ex.Formatted());
            }
        }

        public override string ApplicationName
        {
            get => _isInitialized ? _appName : base.ApplicationName;
            // Assignments are ignored, so the name comes only from Init or the base class.
            set
            {
            }
        }

        private XmlDocument SettingsXml
        {
            get
            {
                // Once built, the document is never reread from disk, even if the file changes.
                if (_settingsXml != null)
                    return _settingsXml;

                _settingsXml = new XmlDocument();

                try
                {
                    if (File.Exists(_fileName))
                    {
                        _settingsXml.Load(_fileName);
                    }
                    else
                    {
                        // A new document gets the "configuration" root. Every path from
                        // SettingsRoot starts there, so CreateTree can grow nodes beneath it.
                        _settingsXml.AppendChild(_settingsXml.CreateXmlDeclaration("1.0", "utf-8", string.Empty));
                        _settingsXml.AppendChild(_settingsXml.CreateNode(XmlNodeType.Element, "configuration", string.Empty));
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError("VallaliaSettingsProviderBase.SettingsXml: " + ex.Formatted());
                    // After a failed load, the partly filled document is replaced by an empty one
                    // before the declaration and root are appended.
                    _settingsXml = new XmlDocument();
                    _settingsXml.AppendChild(_settingsXml.CreateXmlDeclaration("1.0", "utf-8", string.Empty));
                    _settingsXml.AppendChild(_settingsXml.CreateNode(XmlNodeType.Element, "configuration", string.Empty));
                }

                return _settingsXml;
            }
        }

        private string GetValue(SettingsContext context, SettingsProperty setting)
        {
            try
            {
                var path = string.Concat(SettingsRoot(context), "/", setting.Name);

                // The path is evaluated from the document node. If no node is found, the default's
                // string is used, or null when there is no default.
                return SettingsXml.SelectSingleNode(path)?.InnerText ?? setting.DefaultValue?.ToString();
            }
            catch (Exception)
            {
                // Any exception while building or evaluating the path also gives the setting's
                // default as a string.
                return setting.DefaultValue.ToString();
            }
        }

        private void SetValue(SettingsContext context, SettingsPropertyValue propertyValue)
        {
            var path = string.Concat(SettingsRoot(context), '/', propertyValue.Name);

            var value = propertyValue.SerializedValue?.ToString();

            // For a null or empty value, an existing element has its content removed and becomes
            // an empty element. A missing element is not created.
            if (string.IsNullOrEmpty(value))
            {
                if (SettingsXml.SelectSingleNode(path) is XmlElement elem)
                {
                    elem.IsEmpty = true;
                }

                return;
            }

            (SettingsXml.SelectSingleNode(path) ?? CreateTree(path, null)).InnerText = value;
        }

        /// <summary>
        /// Walks the path one "/" segment at a time, reusing an existing child or appending a new
        /// element, and returns the last node. For "configuration/Main/Width" with only the root
        /// present, it finds configuration, then creates Main and Width.
        /// </summary>
        private XmlNode CreateTree(string path, XmlNode node)
        {
            var index = path.IndexOf('/');

            XmlNode tmp;

            // With no slash left, the rest of the path is the leaf name, which is looked up or
            // created under the current node.
            if (index > 0)
            {
                var head = path.Substring(0, index);

                tmp = (node ?? SettingsXml).SelectSingleNode(head);

                if (tmp != null)
                {
                    return CreateTree(path.Substring(index + 1), tmp);
                }

                tmp = SettingsXml.CreateNode(XmlNodeType.Element, head, string.Empty);

                (node ?? SettingsXml).AppendChild(tmp);

                return CreateTree(path.Substring(index + 1), tmp);
            }

            tmp = (node ?? SettingsXml).SelectSingleNode(path);

            if (tmp != null)
                return tmp;

            tmp = SettingsXml.CreateNode(XmlNodeType.Element, path, string.Empty);

            (node ?? SettingsXml).AppendChild(tmp);

            return tmp;
        }
    }

    [PublicAPI]
    public class VallaliaPcSettingsProvider : VallaliaSettingsProviderBase
    {
        protected override string SettingsRoot(SettingsContext context)
        {
            // Settings are grouped under "Pc" followed by the value of ThirdParty.GetMacAddress.
            // For example, GroupName "App.Properties.PcSettings" gives "configuration/Pc…/App". If
            // the key is missing or its value is not a string, "Default" is used.
            return context.Keys.OfType<string>().Contains("GroupName")
                ? "configuration/Pc" + ThirdParty.GetMacAddress() + "/" + (context["GroupName"] as string ?? "Default").Replace(".Properties.PcSettings", "")
                : "configuration/Pc" + ThirdParty.GetMacAddress() + "/Default";
        }
    }

    [PublicAPI]
    public class VallaliaSettingsProvider : VallaliaSettingsProviderBase
    {
        protected override string SettingsRoot(SettingsContext context)
        {
            // For example, GroupName "App.Properties.Settings" becomes "configuration/App". If
            // there is no GroupName key, "configuration/Default" is used.
            return context.Keys.OfType<string>().Contains("GroupName")
                ? "configuration/" + (context["GroupName"] as string ?? "Default").Replace(".Properties.Settings", "")
                : "configuration/Default";
        }
    }
}
