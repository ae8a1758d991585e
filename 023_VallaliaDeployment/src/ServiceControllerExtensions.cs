using System;
using System.ServiceProcess;
using System.Threading.Tasks;

namespace Vallalia.Deployment
{
    /// <summary>
    /// Waiting for a service's state without blocking the caller; false when the time runs out.
    /// </summary>
    public static class ServiceControllerExtensions
    {
        public static Task<bool> WaitForStatusAsync(this ServiceController controller, ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            return Task.Run(() =>
            {
                try
                {
                    controller.Refresh();
                    controller.WaitForStatus(desiredStatus, timeout);
                    return true;
                }
                catch (global::System.ServiceProcess.TimeoutException)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Starts the service unless it runs or is starting already, and waits until it runs.
        /// </summary>
        public static Task<bool> StartAsync(this ServiceController controller, TimeSpan timeout)
        {
            controller.Refresh();
            if (controller.Status != ServiceControllerStatus.Running && controller.Status != ServiceControllerStatus.StartPending)
                controller.Start();
            return controller.WaitForStatusAsync(ServiceControllerStatus.Running, timeout);
        }
    }
}
