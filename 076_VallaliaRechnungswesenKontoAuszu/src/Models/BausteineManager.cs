using Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    /// <summary>
    /// Edit state of the text blocks dialog of one use (OptionsModel's Show*BausteineDialogCommand):
    /// the blocks of all clients and of this client (null while the client uses those of all) and
    /// the predefined blocks. The first commit has no such class: written from OptionsModel.
    /// </summary>
    public sealed class BausteineManager
    {
        public BausteineManager(BausteineVerwendung verwendung, ApplicationModel appModel, string title, BausteineModel allModel,
            BausteineModel mandantModel, BausteineModel defaultModel)
        {
            Verwendung = verwendung;
            AppModel = appModel;
            Title = title;
            AllModel = allModel;
            MandantModel = mandantModel;
            DefaultModel = defaultModel;
        }

        public BausteineVerwendung Verwendung { get; }

        public ApplicationModel AppModel { get; }

        public string Title { get; }

        public BausteineModel AllModel { get; private set; }

        public BausteineModel MandantModel { get; private set; }

        public BausteineModel DefaultModel { get; }

        public BausteineModel Current => MandantModel ?? AllModel;

        /// <summary>
        /// The blocks of all clients are changed by administrators only.
        /// </summary>
        public bool CanEdit => MandantModel != null || AppModel.IsAdmin;

        /// <summary>
        /// Replaces the edited blocks (this client's own or those of all clients) by the given JSON.
        /// </summary>
        public void SetCurrent(string json, bool eigeneEinstellungen)
        {
            var model = new BausteineModel(Verwendung, json);
            if (eigeneEinstellungen)
                MandantModel = model;
            else
            {
                MandantModel = null;
                AllModel = model;
            }
        }
    }
}
