using System.ComponentModel;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    /// <summary>
    /// Base of the payments view models: the busy counter, repositories and change notification of the
    /// master-data view models, with the field checks of IDataErrorInfo, which every view model answers.
    /// </summary>
    internal abstract class ViewModelBase : DrariRia.UI.ViewModels.ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Der Validations-Fehler des Feldes, null wenn keiner vorliegt.
        /// </summary>
        public abstract string this[string columnName] { get; }

        /// <summary>
        /// Fehlertext für das ganze Objekt (nicht bei Member-Variablen).
        /// </summary>
        public virtual string Error => null;
    }
}
