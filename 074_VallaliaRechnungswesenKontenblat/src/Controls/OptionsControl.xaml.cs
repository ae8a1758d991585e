/*
 * Produces the same print-variable page as the advanced options: every type in this assembly with
 * a ParsingClassAttribute becomes a section listing its tagged non-public static fields, values
 * first and predicates second. The HTML goes to a random file under the temp path, which is
 * recorded in TempFileManager before the shell opens it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Utilities;
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Controls
{
    /// <summary>
    /// Interaktionslogik für OptionsControl.xaml
    /// </summary>
    internal sealed partial class OptionsControl : System.Windows.Controls.UserControl
    {
        public OptionsControl()
        {
            InitializeComponent();
        }

        private void DruckVariablenClick(object sender, RoutedEventArgs e)
        {
            StringBuilder b = new StringBuilder();
            string path;
            // The stopwatch scope ends once the closing tags are appended, before any file work.
            using (new AutoStopwatch(this, MyLogLevel.Debug, "DruckVariablen ermitteln"))
            {
                b.Append(@"<!doctype html>
<html lang=""de"">
  <head>
    <meta charset=""utf-8"">
    <title>Druck-Variablen</title>
  </head>
  <body>
");

                // Suchen nach den Klassen mit Attributen:
                foreach (Type type in this.GetType().Assembly.GetTypes())
                {
                    // The true argument makes the lookup include inheritable attributes from base
                    // types.
                    foreach (object attr in type.GetCustomAttributes(true))
                    {
                        ParsingClassAttribute cAttr = attr as ParsingClassAttribute;
                        if (cAttr != null)
                        {
                            // Names and descriptions are HTML-encoded; both headings are written
                            // even if the type has no matching fields.
                            b.Append("    <h1>" + System.Web.HttpUtility.HtmlEncode(cAttr.FriendlyName) + @"</h1>
    <p>" + System.Web.HttpUtility.HtmlEncode(cAttr.Description) + @"</p>
    <h2>Werte</h2>
");
                            // Werte dokumentieren:
                            foreach (System.Reflection.FieldInfo info in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
                            {
                                // A field carrying several value attributes produces one entry per
                                // attribute.
                                foreach (object attrInner in info.GetCustomAttributes(true))
                                {
                                    ParsingValueAttribute vAttr = attrInner as ParsingValueAttribute;
                                    if (vAttr != null)
                                    {
                                        b.Append("    <h3>" + System.Web.HttpUtility.HtmlEncode(vAttr.FriendlyName) + @"</h3>
    <p>" + System.Web.HttpUtility.HtmlEncode(vAttr.Description) + @"</p>
    <p><i>" + System.Web.HttpUtility.HtmlEncode(vAttr.FormatDescription) + @"</i></p>
");
                                    }
                                }
                            }

                            // Prädikate dokumentieren:
                            b.AppendFormat(@"    <h2>Prädikate</h2>
");
                            // Fields are read again here so that predicates form their own block
                            // after all values.
                            foreach (System.Reflection.FieldInfo info in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
                            {
                                foreach (object attrInner in info.GetCustomAttributes(true))
                                {
                                    ParsingPrediacteAttribute vAttr = attrInner as ParsingPrediacteAttribute;
                                    if (vAttr != null)
                                    {
                                        b.Append("    <h3>" + System.Web.HttpUtility.HtmlEncode(vAttr.FriendlyName) + @"</h3>
    <p>" + System.Web.HttpUtility.HtmlEncode(vAttr.Description) + @"</p>
");
                                    }
                                }
                            }
                            // This break exits only the attribute loop, which keeps each type to a
                            // single section.
                            break;
                        }
                    }
                }

                b.Append(@"    <hr/>

  </body>
</html>");
            }

            // Path.GetFileName leaves the random name unchanged, and the extra .html extension
            // lets the shell pick an HTML viewer.
            path = Path.Combine(Path.GetTempPath(), Path.GetFileName(Path.GetRandomFileName())) + ".html";

            File.WriteAllText(path, b.ToString());

            ApplicationModel.Instance.KontoblattModel.TempFileManager.Add(path);

            // Runs only after the file is written and registered.
            Process.Start(path);
        }
    }
}
