/*
 * Wraps a NatuerlichePerson and exposes its data as read-only display strings, turning enums into
 * descriptive text and dates into dd.MM.yyyy. Steuernummer and Finanzamt share one cached
 * income-tax entry, so both describe the same Steuerpflicht.
 */
using System;
using Vallalia.ComponentModel;

namespace DrariRia.Import {
    class SyncEstPersonViewModel {
		private readonly NatuerlichePerson _np;
        public SyncEstPersonViewModel(NatuerlichePerson np) {
			_np = np;
        }
		/// <summary>
		/// Any other Geschlecht yields null instead of a salutation.
		/// </summary>
		public string Anrede { get { switch (_np.Geschlecht) { case Vallalia.Geschlechter.Maennlich: return "Herr"; case Vallalia.Geschlechter.Weiblich: return "Frau"; default: return null; } } }
		public string Vorname { get { return _np.Vorname1; } }
        public string Name { get { return _np.Name1; } }
        public string Konfession { get { return new DescriptiveEnumConverter(typeof(Vallalia.Konfessionen)).ConvertToString(_np.Konfession); } }
        /// <summary>
        /// DateTime.MinValue counts as no date and gives null, as in FamilienstandSeit.
        /// </summary>
        public string Geburtsdatum { get { if (_np.Geburtsdatum == DateTime.MinValue) return null; return string.Format("{0:dd.MM.yyyy}", _np.Geburtsdatum); } }
        public string Familienstand { get { return new DescriptiveEnumConverter(typeof(Vallalia.Familienstaende)).ConvertToString(_np.Familienstand); } }
        public string FamilienstandSeit { get { if (_np.FamilienstandSeit == DateTime.MinValue) return null; return string.Format("{0:dd.MM.yyyy}", _np.FamilienstandSeit); } }
        public string Ehegatte { get { return string.Format("{0}", _np.Ehegatte); } }
		/// <summary>
		/// Deleted children are skipped and each remaining one is followed by "; ", so two give "A;
		/// B; " and none give an empty string.
		/// </summary>
		public string Kinder { get { var result = string.Empty; foreach (var kind in _np.Kinder) { if (kind.Eigenschaft.Geloescht) continue; result += string.Format("{0}; ", kind.Eigenschaft.Person); } return result; } }
        public string SteuerId { get { return _np.SteuerIDNr; } }

		/// <summary>
		/// Filled by whichever of Steuernummer or Finanzamt is read first; while nothing matches,
		/// each read searches again.
		/// </summary>
		Vallalia.StichtagZuordnung<Vallalia.Steuern.Steuerpflicht> _steuer;
        /// <summary>
        /// The loop never stops early, so the last non-deleted income-tax entry wins; null means
        /// none exists, "" means it has no number.
        /// </summary>
        public string Steuernummer { get { if (_steuer == null) { foreach (var st in _np.Steuerpflichten) { if (!st.Eigenschaft.Geloescht && !st.Eigenschaft.Geloescht && st.Eigenschaft.Steuerart == Vallalia.Steuerarten.Einkommensteuer) { _steuer = st; } } } if (_steuer == null) { return null; }  return _steuer.Eigenschaft.StNr ?? ""; } }
		public string Finanzamt { get { if (_steuer == null) { foreach (var st in _np.Steuerpflichten) { if (!st.Eigenschaft.Geloescht && !st.Eigenschaft.Geloescht && st.Eigenschaft.Steuerart == Vallalia.Steuerarten.Einkommensteuer) { _steuer = st; } } } if (_steuer == null) { return null; }  return _steuer.Eigenschaft.FA?.Name ??  ""; } }
		public string Wohnanschrift { get { return _np.AnschriftWohnort.Eigenschaft.ToString(); } }
    }
}
