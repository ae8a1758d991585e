using System.Windows.Input;

namespace Vallalia.Core.Extensions
{
    /// <summary>
    /// Ausführen und Prüfen von Kommandos, die keinen Parameter brauchen.
    /// </summary>
    public static class CommandExtensions
    {
        public static bool CanExecute(this ICommand command) => command.CanExecute(null);

        public static void Execute(this ICommand command) => command.Execute(null);
    }
}
