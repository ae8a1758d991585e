using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Stamm;
using Xunit;

namespace Vallalia.Tests.Stamm
{
    /// <summary>
    /// Client picker (multiple choice): OK replaces the caller's selection with the chosen clients; a
    /// client who has left is not offered unless asked for, so it drops out of the selection.
    /// </summary>
    public sealed class MandantSelectorTests
    {
        [Fact]
        public void OkReplacesSelectionWithoutLeftClients()
        {
            var mandanten = new List<MandantBase>
            {
                new MandantBase { Nummer = 1, Name = "Aktiv GmbH" },
                new MandantBase { Nummer = 2, Name = "Ausgetreten KG", MandantBis = DateTime.Today.AddYears(-1) },
                new MandantBase { Nummer = 3, Name = "Dritte OHG" },
            };
            var selection = new List<uint> { 1, 2 };

            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form open in Application.OpenForms)
                    {
                        if (open is MandantSelectionDialog picker)
                        {
                            timer.Stop();
                            picker.AcceptButton.PerformClick();
                            return;
                        }
                    }
                };
                timer.Start();
                Assert.True(MandantSelector.ShowDialog(null, mandanten, false, selection));
            }
            Assert.Equal(new uint[] { 1 }, selection);
        }
    }
}
