/*
 * Caches settings models for one Wirtschaftsjahr, loading each lazily through IMiniDatamodel on
 * first access. Each kind has two scopes: a shared set loaded with id 0 and a Mandant set loaded
 * with Wirtschaftsjahr.MandantId. For every kind, a combined property returns the Mandant model
 * when there is one and otherwise the shared model, so callers read settings without knowing which
 * scope supplied them. A Mandant model reported as IsNew is replaced by null, and that null is
 * what sends reads to the shared model. Clone methods build a Mandant model from the shared
 * model's JSON, and Reset methods clear cached models again.
 */
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine;
using DrariRia;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    public sealed class KamSession
    {
        /// <summary>
        /// Data access used by every lazy getter below; the constructor loads nothing.
        /// </summary>
        private readonly IMiniDatamodel _miniDatamodel;
        private MatchScoreModel _matchScoreAll;
        private MatchScoreModel _matchScoreMandant;
        /// <summary>
        /// Kept apart from the null check because a null _matchScoreMandant is a valid cached
        /// answer meaning no Mandant model; without the flag every read would query the datamodel
        /// again. The other *MandantLoaded flags follow the same rule.
        /// </summary>
        private bool _matchScoreMandantLoaded;

        private BausteineModel _oposTextBausteineAll;
        private BausteineModel _oposTextBausteineMandant;
        private bool _oposTextBausteineMandantLoaded;

        private BausteineModel _perskontoTextBausteineAll;
        private BausteineModel _perskontoTextBausteineMandant;
        private bool _perskontoTextBausteineMandantLoaded;

        private BausteineModel _standardTextBausteineAll;
        private BausteineModel _standardTextBausteineMandant;
        private bool _standardTextBausteineMandantLoaded;

        private BausteineModel _standardBelegBausteineAll;
        private BausteineModel _standardBelegBausteineMandant;
        private bool _standardBelegBausteineMandantLoaded;

        private DbtKrdKndNrPatternsModel _dbtKrdKndNrPatternsAll;
        private DbtKrdKndNrPatternsModel _dbtKrdKndNrPatternsMandant;
        private bool _dbtKrdKndNrPatternsMandantLoaded;

        public KamSession(Wirtschaftsjahr wirtschaftsjahr, IMiniDatamodel miniDatamodel)
        {
            _miniDatamodel = miniDatamodel;
            Wirtschaftsjahr = wirtschaftsjahr;
        }

        [PublicAPI]
        internal Wirtschaftsjahr Wirtschaftsjahr { get; }

        /// <summary>
        /// Installs a Mandant model directly and marks it loaded, so the getter never queries the
        /// datamodel afterwards; passing null makes MatchScore fall back to MatchScoreAll.
        /// </summary>
        public void SetMatchScoreMandant(MatchScoreModel matchScoreModel)
        {
            _matchScoreMandant = matchScoreModel;
            _matchScoreMandantLoaded = true;
        }

        /// <summary>
        /// Example with MandantId 42: the first read calls LoadMatchScore(42); if that result IsNew
        /// the Mandant slot becomes null and LoadMatchScore(0) supplies the value, and later reads
        /// reuse the cached results.
        /// </summary>
        public MatchScoreModel MatchScore => MatchScoreMandant ?? MatchScoreAll;

        /// <summary>
        /// The shared scope uses id 0 and is cached through the ?? assignment, so it loads again
        /// only while the stored value is null.
        /// </summary>
        public MatchScoreModel MatchScoreAll => _matchScoreAll ?? (_matchScoreAll = _miniDatamodel.LoadMatchScore(0));

        public MatchScoreModel MatchScoreMandant
        {
            get
            {
                if (_matchScoreMandantLoaded)
                    return _matchScoreMandant;
                // The flag is set before loading, so the null stored for an IsNew result is cached
                // as well.
                _matchScoreMandantLoaded = true;
                _matchScoreMandant = _miniDatamodel.LoadMatchScore(Wirtschaftsjahr.MandantId);
                // An IsNew result is discarded so that MatchScore falls back to the shared model.
                if (_matchScoreMandant.IsNew)
                    _matchScoreMandant = null;
                return _matchScoreMandant;
            }
        }

        /// <summary>
        /// The enum name is the string key passed to LoadBausteine, and the same enum value tags
        /// the resulting BausteineModel.
        /// </summary>
        public BausteineModel OposTextBausteineAll => _oposTextBausteineAll ?? (_oposTextBausteineAll =
            new BausteineModel(BausteineVerwendung.OposText,
                _miniDatamodel.LoadBausteine(0, BausteineVerwendung.OposText.ToString())));

        public BausteineModel OposTextBausteineMandant
        {
            get
            {
                if (_oposTextBausteineMandantLoaded)
                    return _oposTextBausteineMandant;
                _oposTextBausteineMandantLoaded = true;
                // Same sequence as MatchScoreMandant: set the flag, load by MandantId, then store
                // null on IsNew.
                _oposTextBausteineMandant = new BausteineModel(BausteineVerwendung.OposText,
                    _miniDatamodel.LoadBausteine(Wirtschaftsjahr.MandantId, BausteineVerwendung.OposText.ToString()));
                if (_oposTextBausteineMandant.IsNew)
                    _oposTextBausteineMandant = null;
                return _oposTextBausteineMandant;
            }
        }

        public BausteineModel OposTextBausteine => OposTextBausteineMandant ?? OposTextBausteineAll;

        /// <summary>
        /// Clears only the field and not _oposTextBausteineMandantLoaded, so later reads return
        /// null without reloading, and OposTextBausteine resolves to the shared model until a clone
        /// is made.
        /// </summary>
        public void ResetOposTextBausteineMandant()
        {
            _oposTextBausteineMandant = null;
        }

        /// <summary>
        /// Returns the existing Mandant model unchanged when there is one; otherwise it builds a
        /// new BausteineModel from the ToJson output of the shared model. It reads
        /// _oposTextBausteineAll directly, so OposTextBausteineAll must already have been read.
        /// </summary>
        public BausteineModel CloneOposTextBausteineToMandant()
        {
            if (_oposTextBausteineMandant != null)
                return _oposTextBausteineMandant;
            // Marked loaded so the getter returns this clone instead of querying the datamodel.
            _oposTextBausteineMandantLoaded = true;
            _oposTextBausteineMandant = new BausteineModel(BausteineVerwendung.OposText, _oposTextBausteineAll.ToJson());
            return _oposTextBausteineMandant;
        }

        /// <summary>
        /// Same lazy pattern as the OposText members, keyed by PersonenkontoText.
        /// </summary>
        public BausteineModel PerskontoTextBausteineAll => _perskontoTextBausteineAll ?? (_perskontoTextBausteineAll =
            new BausteineModel(BausteineVerwendung.PersonenkontoText,
                _miniDatamodel.LoadBausteine(0, BausteineVerwendung.PersonenkontoText.ToString())));

        public BausteineModel PerskontoTextBausteineMandant
        {
            get
            {
                if (_perskontoTextBausteineMandantLoaded)
                    return _perskontoTextBausteineMandant;
                _perskontoTextBausteineMandantLoaded = true;
                _perskontoTextBausteineMandant = new BausteineModel(BausteineVerwendung.PersonenkontoText,
                    _miniDatamodel.LoadBausteine(Wirtschaftsjahr.MandantId,
                        BausteineVerwendung.PersonenkontoText.ToString()));
                if (_perskontoTextBausteineMandant.IsNew)
                    _perskontoTextBausteineMandant = null;
                return _perskontoTextBausteineMandant;
            }
        }

        public BausteineModel PerskontoTextBausteine => PerskontoTextBausteineMandant ?? PerskontoTextBausteineAll;

        /// <summary>
        /// As with the OposText reset, the loaded flag stays set, so reads fall back to the shared
        /// model.
        /// </summary>
        public void ResetPerskontoTextBausteineMandant()
        {
            _perskontoTextBausteineMandant = null;
        }

        /// <summary>
        /// Same precondition as the OposText clone: _perskontoTextBausteineAll must have been
        /// loaded through its property first.
        /// </summary>
        public BausteineModel ClonePerskontoTextBausteineToMandant()
        {
            if (_perskontoTextBausteineMandant != null)
                return _perskontoTextBausteineMandant;
            _perskontoTextBausteineMandantLoaded = true;
            _perskontoTextBausteineMandant = new BausteineModel(BausteineVerwendung.PersonenkontoText,
                _perskontoTextBausteineAll.ToJson());
            return _perskontoTextBausteineMandant;
        }

        /// <summary>
        /// Same lazy pattern, keyed by StandardText.
        /// </summary>
        public BausteineModel StandardTextBausteineAll => _standardTextBausteineAll ?? (_standardTextBausteineAll =
            new BausteineModel(BausteineVerwendung.StandardText,
                _miniDatamodel.LoadBausteine(0, BausteineVerwendung.StandardText.ToString())));

        public BausteineModel StandardTextBausteineMandant
        {
            get
            {
                if (_standardTextBausteineMandantLoaded)
                    return _standardTextBausteineMandant;
                _standardTextBausteineMandantLoaded = true;
                _standardTextBausteineMandant = new BausteineModel(BausteineVerwendung.StandardText,
                    _miniDatamodel.LoadBausteine(Wirtschaftsjahr.MandantId,
                        BausteineVerwendung.StandardText.ToString()));
                if (_standardTextBausteineMandant.IsNew)
                    _standardTextBausteineMandant = null;
                return _standardTextBausteineMandant;
            }
        }

        public BausteineModel StandardTextBausteine => StandardTextBausteineMandant ?? StandardTextBausteineAll;

        /// <summary>
        /// The loaded flag stays set, so StandardTextBausteine falls back to the shared model.
        /// </summary>
        public void ResetStandardTextBausteineMandant()
        {
            _standardTextBausteineMandant = null;
        }

        public BausteineModel CloneStandardTextBausteineToMandant()
        {
            if (_standardTextBausteineMandant != null)
                return _standardTextBausteineMandant;
            _standardTextBausteineMandantLoaded = true;
            _standardTextBausteineMandant =
                new BausteineModel(BausteineVerwendung.StandardText, _standardTextBausteineAll.ToJson());
            return _standardTextBausteineMandant;
        }

        /// <summary>
        /// Same lazy pattern, keyed by StandardBeleg.
        /// </summary>
        public BausteineModel StandardBelegBausteineAll => _standardBelegBausteineAll ?? (_standardBelegBausteineAll =
            new BausteineModel(BausteineVerwendung.StandardBeleg,
                _miniDatamodel.LoadBausteine(0, BausteineVerwendung.StandardBeleg.ToString())));

        public BausteineModel StandardBelegBausteineMandant
        {
            get
            {
                if (_standardBelegBausteineMandantLoaded)
                    return _standardBelegBausteineMandant;
                _standardBelegBausteineMandantLoaded = true;
                _standardBelegBausteineMandant = new BausteineModel(BausteineVerwendung.StandardBeleg,
                    _miniDatamodel.LoadBausteine(Wirtschaftsjahr.MandantId,
                        BausteineVerwendung.StandardBeleg.ToString()));
                if (_standardBelegBausteineMandant.IsNew)
                    _standardBelegBausteineMandant = null;
                return _standardBelegBausteineMandant;
            }
        }

        public BausteineModel StandardBelegBausteine => StandardBelegBausteineMandant ?? StandardBelegBausteineAll;

        public void ResetStandardBelegBausteineMandant()
        {
            _standardBelegBausteineMandant = null;
        }

        /// <summary>
        /// Needs StandardBelegBausteineAll to have been read before it is called, because the
        /// backing field is used directly.
        /// </summary>
        public BausteineModel CloneStandardBelegBausteineToMandant()
        {
            if (_standardBelegBausteineMandant != null)
                return _standardBelegBausteineMandant;
            _standardBelegBausteineMandantLoaded = true;
            _standardBelegBausteineMandant =
                new BausteineModel(BausteineVerwendung.StandardBeleg, _standardBelegBausteineAll.ToJson());
            return _standardBelegBausteineMandant;
        }

        /// <summary>
        /// Shared patterns loaded with id 0; there is no enum key here, unlike the Bausteine
        /// models.
        /// </summary>
        public DbtKrdKndNrPatternsModel DbtKrdKndNrPatternsAll => _dbtKrdKndNrPatternsAll ?? (_dbtKrdKndNrPatternsAll =
            new DbtKrdKndNrPatternsModel(_miniDatamodel.LoadDbtKrdKndNrPattern(0)));

        public DbtKrdKndNrPatternsModel DbtKrdKndNrPatternsMandant
        {
            get
            {
                if (_dbtKrdKndNrPatternsMandantLoaded)
                    return _dbtKrdKndNrPatternsMandant;
                _dbtKrdKndNrPatternsMandantLoaded = true;
                // Same sequence as the other Mandant getters: set the flag, load by MandantId,
                // then store null on IsNew.
                _dbtKrdKndNrPatternsMandant =
                    new DbtKrdKndNrPatternsModel(_miniDatamodel.LoadDbtKrdKndNrPattern(Wirtschaftsjahr.MandantId));
                if (_dbtKrdKndNrPatternsMandant.IsNew)
                    _dbtKrdKndNrPatternsMandant = null;
                return _dbtKrdKndNrPatternsMandant;
            }
        }

        public DbtKrdKndNrPatternsModel DbtKrdKndNrPatternsModel => DbtKrdKndNrPatternsMandant ?? DbtKrdKndNrPatternsAll;

        public DbtKrdKndNrPatternsModel CloneDbtKrdKndNrPatternsToMandant()
        {
            // An existing Mandant model is returned as is; otherwise a copy is built from
            // _dbtKrdKndNrPatternsAll, which must already be loaded.
            if (_dbtKrdKndNrPatternsMandant != null)
                return _dbtKrdKndNrPatternsMandant;
            _dbtKrdKndNrPatternsMandantLoaded = true;
            _dbtKrdKndNrPatternsMandant =
                new DbtKrdKndNrPatternsModel(_dbtKrdKndNrPatternsAll.ToJson(), true);
            return _dbtKrdKndNrPatternsMandant;
        }

        /// <summary>
        /// With everyOne true, the shared model is replaced by one built from null and the Mandant
        /// slot is left as it is. With false, only the Mandant field is cleared; its loaded flag
        /// stays set, so reads fall back to the shared model.
        /// </summary>
        public void ResetDbtKrdKndNrPatterns(bool everyOne)
        {
            if (everyOne)
            {
                // A non-null instance here means DbtKrdKndNrPatternsAll does not reload from the
                // datamodel.
                _dbtKrdKndNrPatternsAll = new DbtKrdKndNrPatternsModel(null);
                return;
            }
            _dbtKrdKndNrPatternsMandant = null;
        }
    }
}
