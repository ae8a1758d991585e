using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine
{
    /// <summary>
    /// The predefined templates per use and the "custom" entry that the statement manager's options
    /// offer beside them (076 OptionsModel, BausteineManager). Written from those callers.
    /// </summary>
    public sealed partial class BausteineModel
    {
        // guess: the predefined template of a use holds no blocks (the booking keeps the text the
        // matching built); no other predefined templates are named in the first commit
        private const string DefaultJson = "[]";

        private static readonly BausteineVerwendung[] Verwendungen =
        {
            BausteineVerwendung.OposText, BausteineVerwendung.VerweisText, BausteineVerwendung.PersonenkontoText,
            BausteineVerwendung.StandardText, BausteineVerwendung.StandardBeleg
        };

        /// <summary>
        /// Stands for a template of the user's own, which no predefined template matches.
        /// </summary>
        public static readonly BausteineModel CustomBaustein = new BausteineModel(BausteineVerwendung.None, null);

        /// <summary>
        /// Per use the predefined templates, keyed by their JSON.
        /// </summary>
        public static readonly Dictionary<BausteineVerwendung, Dictionary<string, BausteineModel>> DefaultBausteine =
            Verwendungen.ToDictionary(v => v, v => new Dictionary<string, BausteineModel> { { DefaultJson, DefaultBaustein(v) } });

        public static BausteineModel DefaultBaustein(BausteineVerwendung verwendung) => new BausteineModel(verwendung, DefaultJson);

        public BausteineModel Clone() => new BausteineModel(Verwendung, _json);

        public override string ToString() => this == CustomBaustein ? "Benutzerdefiniert" : Verwendung.ToString();
    }
}
