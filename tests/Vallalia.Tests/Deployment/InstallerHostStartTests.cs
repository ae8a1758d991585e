using Xunit;

namespace Vallalia.Tests.Deployment
{
    public class InstallerHostStartTests
    {
        [Fact]
        public void WithoutTheServicePidItStartsNothingAndEndsWithOne()
        {
            var exe = BuiltProgram.Find("019_VallaliaDeployment", "Vallalia.ASPClient.InstallerHost.exe");
            var run = BuiltProgram.Run(exe, "", setup: psi => psi.EnvironmentVariables["HACSU\tServiceProcessId"] = "keine Zahl");
            Assert.Equal(1, run.ExitCode);
            Assert.Contains("Kein Dienst-Prozess-Id angegeben.", run.Output);
        }
    }
}
