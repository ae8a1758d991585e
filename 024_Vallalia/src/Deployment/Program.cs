/*
 * Process entry point: hands an UpdateServiceHost to the Windows service control manager through
 * ServiceBase.Run.
 */
#pragma warning disable CA1031 // Do not catch general exception types
using System.ServiceProcess;
using Vallalia.ServiceProcess;

namespace Vallalia.Deployment
{
    internal static class Program
    {
        private static void Main()
        {
            ServiceBase.Run(new UpdateServiceHost());
        }
    }
}
