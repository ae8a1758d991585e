using System;
using System.Collections.Generic;
using Vallalia.Core.UI.Attributes;
using Vallalia.Core.UI.Entities;
using Vallalia.Core.UI.ViewModels;
using Xunit;

namespace Vallalia.Tests.UiLibs
{
    public class BindableDirtyTests
    {
        class Posten : Bindable
        {
            private decimal _betrag;
            private string _markierung;

            public decimal Betrag { get => _betrag; set => SetProperty(ref _betrag, value); }

            [IsDirtyIgnored]
            public virtual string Markierung { get => _markierung; set => SetProperty(ref _markierung, value); }
        }

        class PostenOhneIgnore : Posten
        {
            // An override without the attribute makes the property count again.
            public override string Markierung { get => base.Markierung; set => base.Markierung = value; }
        }

        class Beleg : Bindable
        {
            public Posten Posten { get; } = new Posten();

            public override IEnumerable<IBindable> GetChildModels()
            {
                yield return Posten;
            }
        }

        public sealed class Konto : Bindable, IPresentationEntity, ICloneable
        {
            private string _bezeichnung;

            public long Id { get; set; }
            public bool Geloescht { get; set; }
            public string Bezeichnung { get => _bezeichnung; set => SetProperty(ref _bezeichnung, value); }

            public object Clone() => new Konto { Id = Id, Bezeichnung = Bezeichnung };
        }

        [Fact]
        public void ValidityPeriodKeepsDatesAndEachCopyTracksItsOwnChanges()
        {
            var zuordnung = new ValidityStichtagZuordnung<Konto>(new Konto { Id = 7, Bezeichnung = "Kasse" });
            zuordnung.GueltigAb = new DateTime(2020, 3, 5, 14, 30, 0);
            zuordnung.GueltigBis = new DateTime(2020, 12, 31, 8, 0, 0);
            Assert.Equal(new DateTime(2020, 3, 5), zuordnung.GueltigAb);
            Assert.Equal(new DateTime(2020, 12, 31), zuordnung.GueltigBis);

            var kopie = (ValidityStichtagZuordnung<Konto>)zuordnung.Clone();
            kopie.Eigenschaft.Bezeichnung = "Bank";

            Assert.Empty(zuordnung.GetChangedPropertiesFromEigenschaft());
            Assert.Equal("Bank", kopie.GetChangedPropertiesFromEigenschaft()[nameof(Konto.Bezeichnung)].NewValue);
        }

        [Fact]
        public void ChangesMarkDirtyExceptIgnoredAndChildrenAreFollowed()
        {
            var beleg = new Beleg();
            Assert.False(beleg.GetIsDirtyWithChildren());

            beleg.Posten.Markierung = "x";
            Assert.False(beleg.Posten.IsDirty);
            beleg.Posten.Betrag = 0m;
            Assert.False(beleg.Posten.IsDirty);

            beleg.Posten.Betrag = 12.5m;
            Assert.False(beleg.IsDirty);
            Assert.True(beleg.GetIsDirtyWithChildren());

            beleg.ResetIsDirtyWithChildren();
            Assert.False(beleg.GetIsDirtyWithChildren());

            var ohne = new PostenOhneIgnore { Markierung = "y" };
            Assert.True(ohne.IsDirty);
        }
    }
}
