/*
 * Lets a component take key-down and key-up events, each returning a bool.
 */
using System.Windows.Input;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    internal interface IDigestKeyboard
    {
        bool DigestDownCommand(KeyEventArgs keyEventArgs);
        bool DigestUpCommand(KeyEventArgs keyEventArgs);
    }
}
