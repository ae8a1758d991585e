using System.IO;
using Vallalia.Core;
using Xunit;

namespace Vallalia.Tests.Skeleton
{
    public class XmlTestAkte : IDataEntity
    {
        public long Id { get; set; }
        public bool Changed { get; set; }
        public bool Geloescht { get; set; }
        public string Name { get; set; }
    }

    public class XmlDatabaseProviderTests
    {
        [Fact]
        public void SaveReadAndDeleteEntities()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            var db = XmlDatabaseProvider.Instance;
            db.SetDatabasePathAndFilename(dir);

            Assert.Empty(db.Read<XmlTestAkte>());
            Assert.True(db.Save(new XmlTestAkte { Id = 1, Name = "Müller" }));
            Assert.True(db.Save(new XmlTestAkte { Id = 2, Name = "Schmidt" }));
            Assert.True(db.Save(new XmlTestAkte { Id = 1, Name = "Müller KG" }));

            Assert.Equal(2, db.Read<XmlTestAkte>().Count);
            Assert.Equal("Müller KG", db.Read<XmlTestAkte>(1).Name);

            Assert.True(db.Delete<XmlTestAkte>(2));
            Assert.True(db.Read<XmlTestAkte>(2).Geloescht);
            Assert.False(db.Delete<XmlTestAkte>(2));
            Assert.False(db.Delete<XmlTestAkte>(99));
            Assert.True(File.Exists(dir + "XmlTestAkteTestXmlDatabase.xml"));
        }
    }
}
