/*
 * One user's entry in a check, with a required flag and a nullable Status whose null gives a third
 * state beside HasStatus.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace Vallalia.Workflow
{
    public interface IWorkflowPruefung : INotifyPropertyChanged
    {
        IWorkflowUser User { get; }
        bool PflichtPruefer { get; }
        bool HasStatus { get; }
        bool? Status { get; }
        string StatusText { get; }

        Brush BackgroundBrush { get; }
    }
}
