using DrariRia;
using Vallalia.Kanzlei.Text;
using Xunit;

namespace Vallalia.Tests.Kanzlei
{
    /// <summary>
    /// The letter window's settings (KorrespondenzForm): the department is set by its id and then loaded by it; a
    /// department that is no longer found resets the id, and another id drops the department loaded before.
    /// </summary>
    public sealed class KorrespondenzSettingsTests
    {
        [Fact]
        public void DepartmentAndItsIdFollowEachOther()
        {
            var settings = new KorrespondenzSettings();

            // KorrespondenzForm loads the department of the id; LoadFachbereich gives null for one that is gone
            settings.FachbereichId = 7;
            settings.Fachbereich = null;
            Assert.Equal(0, settings.FachbereichId);

            settings.Fachbereich = new Fachbereich { Id = 3, Bezeichnung = "Lohn" };
            Assert.Equal(3, settings.FachbereichId);

            settings.FachbereichId = 5;
            Assert.Null(settings.Fachbereich);
            Assert.Equal(5, settings.FachbereichId);
        }
    }
}
