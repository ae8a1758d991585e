/*
 * Carries a Dispatcher given at construction and exposes it read-only afterwards.
 */
using System.Windows.Threading;

namespace Vallalia.Common.Ui.Models
{
    public class SystemModel
    {
        public Dispatcher Dispatcher { get; private set; }
        public SystemModel(Dispatcher dispatcher)
        {
            Dispatcher = dispatcher;
        }
    }
}
