using System.Linq;
using Vallalia.ComponentModel;
using Vallalia.Hausverwaltung;
using Xunit;

namespace Vallalia.Tests.Core
{
    /// <summary>BaseObjectReflector of 033_Vallalia finds the references an entity holds to other entities
    /// (its "_name" backing fields) and names each by the property it stores and the type that declares it,
    /// which is how DokumentContainerInfo.Find and DokBase.IsBlacklistedReferrer look referrers up.</summary>
    public class BaseObjectReflectorTests
    {
        [Fact]
        public void ReferenceFieldsAreNamedByTheirPropertyAndDeclaringType()
        {
            var refs = BaseObjectReflector.GetBoReflectedProperties(typeof(EinheitArt)).ToList();

            var objekt = Assert.Single(refs, r => r.Field.Name == "_objekt");
            Assert.Equal("Objekt", objekt.PropertyName);
            Assert.Equal(typeof(EinheitArt), objekt.OwnerType);
            // Plain value fields (_bezeichnung, the account numbers, ...) are no references.
            Assert.DoesNotContain(refs, r => r.Field.Name == "_bezeichnung");
        }
    }
}
