using Vallalia.Rechnungswesen.KontoAuszugManager.Data;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    /// <summary>
    /// Edit state of the match scores dialog (OptionsModel.ShowMatchScoreDialogCommand): clones of
    /// the scores of all clients and of this client (null while the client uses those of all).
    /// The first commit has no such class: written from OptionsModel.
    /// </summary>
    public sealed class MatchScoreManager
    {
        public MatchScoreManager(ApplicationModel appModel, MatchScoreModel allModel, MatchScoreModel mandantModel)
        {
            AppModel = appModel;
            AllModel = allModel;
            MandantModel = mandantModel;
        }

        public ApplicationModel AppModel { get; }

        public MatchScoreModel AllModel { get; }

        public MatchScoreModel MandantModel { get; private set; }

        /// <summary>
        /// The scores being edited: this client's own, else those of all clients.
        /// </summary>
        public MatchScoreModel Current => MandantModel ?? AllModel;

        /// <summary>
        /// The scores of all clients are changed by administrators only.
        /// </summary>
        public bool CanEdit => MandantModel != null || AppModel.IsAdmin;

        /// <summary>
        /// Gives the client scores of its own (a copy of those of all clients) or takes them away.
        /// </summary>
        public bool EigeneEinstellungen
        {
            get => MandantModel != null;
            set
            {
                if (value == (MandantModel != null)) return;
                MandantModel = value ? AllModel.Clone() : null;
            }
        }
    }
}
