using System;
using System.IO;
using System.Reflection;

namespace Vallalia.Common.Reporting
{

    /// <summary>
    /// Gibt den XAML Code aus einem File oder Resource zurück
    /// </summary>
    public static class XamlTemplateLoader
    {
        /// <summary>
        /// Gibt den XAML Code aus einem File oder eine Fallback Meldung im XAML Code
        /// </summary>
        /// <param name="templateFolderPath"></param>
        /// <param name="templateName"></param>
        /// <returns></returns>
        public static string GetXamlPrintTemplate(string templateFolderPath, string templateName)
        {
            // A folder that does not exist is created, so custom templates can be dropped into it
            // later.
            if (!Directory.Exists(templateFolderPath))
            {
                Directory.CreateDirectory(templateFolderPath);
            }

            // A "_custom" file takes priority over the standard template of the same name.
            string path = Path.Combine(templateFolderPath, templateName + "_custom.xaml");

            if (!File.Exists(path))
            {
                path = Path.Combine(templateFolderPath, templateName + ".xaml");
            }

            // A template that is not found gives a placeholder document instead of an exception,
            // so the report still prints and shows the path it looked for.
            if (!File.Exists(path))
            {
                //Um zu testen, ob überhaupt eine Vorlage geladen wurde, muss man nur testen ob der Text mit FlowDocument beginnt
                return "<FlowDocument xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" FontSize=\"14\" PagePadding=\"0\">\r\n    <Paragraph>Vorlage " + templateName + " (" + path + ") nicht gefunden</Paragraph>\r\n</FlowDocument>\r\n";
            }

            return File.ReadAllText(path);
        }

        /// <summary>
        /// Gibt den XAML Code aus einer Resource zurück
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="resourcePath"></param>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        public static string GetXamlPrintTemplate(Assembly assembly, string resourcePath, string resourceName)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }
            if (resourcePath == null)
            {
                throw new ArgumentNullException(nameof(resourcePath));
            }
            if (resourceName == null)
            {
                throw new ArgumentNullException(nameof(resourceName));
            }

            string path = resourcePath;

            // Resource names are joined with dots. Example: "A.B" and "x" give "A.B.x.xaml".
            if (!path.EndsWith("."))
            {
                path += ".";
            }

            path += resourceName;

            if (!path.EndsWith(".xaml"))
            {
                path += ".xaml";
            }

            // Any failure, including a resource that is not found, is turned into an error
            // document, so this method never throws once the arguments are checked.
            try
            {
                using (Stream stream = assembly.GetManifestResourceStream(path))
                {
                    if (stream == null)
                    {
                        throw new ReportingException("Die Resource " + path + " konnte in der Assembly " + assembly.FullName + " nicht gefunden werden.");
                    }

                    using (StreamReader sreader = new StreamReader(stream))
                    {
                        return sreader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                return "<FlowDocument xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" FontSize=\"14\" PagePadding=\"0\">\r\n    <Paragraph>Fehler beim Laden der " + path + " in Assembly " + assembly.FullName + ":<LineBreak />" + ex.Message + "</Paragraph>\r\n</FlowDocument>";
            }
        }
    }
}
