using System.IO;
using Xunit;

namespace Vallalia.Tests.Deployment
{
    public class PackProgramTests
    {
        [Fact]
        public void UnpackWritesTheThreeFilesBesideItselfAndDeleteRemovesThem()
        {
            var exe = BuiltProgram.CopyToTemp(BuiltProgram.Find("020_VallaliaAspClientPack", "Vallalia.AspClient.Pack.exe"));
            var dir = Path.GetDirectoryName(exe);
            var names = new[] { "SQLite.Interopx64.dll", "libmupdfx64.dll", "x64FilterReader.exe" };
            try
            {
                Assert.Equal(0, BuiltProgram.Run(exe, "unpack", Path.GetTempPath()).ExitCode);
                foreach (var n in names)
                    Assert.True(File.Exists(Path.Combine(dir, n)), n);
                Assert.Equal(File.ReadAllBytes(BuiltProgram.Find("003_x64FilterReader", "x64FilterReader.exe")), File.ReadAllBytes(Path.Combine(dir, "x64FilterReader.exe")));

                Assert.Equal(0, BuiltProgram.Run(exe, "delete", Path.GetTempPath()).ExitCode);
                foreach (var n in names)
                    Assert.False(File.Exists(Path.Combine(dir, n)), n);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
