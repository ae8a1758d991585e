using System;
using System.IO;
using Vallalia.Kanzlei.Text20;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>The letter templates: the name a template is stored under, and the editor's refusal of a
    /// template file that is not there.</summary>
    public class Korrespondenz20Tests
    {
        [Fact]
        public void TemplateNameKeepsOnlyFileNameCharacters()
        {
            Assert.Equal("BriefMüllerrtf", Korrespondenz20.CreateQualifiedName("Brief/Müller.rtf"));
            Assert.Equal("Mahnung Stufe_2-Strae", Korrespondenz20.CreateQualifiedName("Mahnung Stufe_2-Straße!"));
        }

        [Fact]
        public void EditorRefusesMissingTemplateFile()
        {
            Assert.Throws<ArgumentException>(() =>
                Korrespondenz20.ShowDialogEditor(null, "X:", Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".htv", null, false));
        }
    }
}
