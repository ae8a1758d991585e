/*
 * Builds one docked AfaWebBuchungControl per booking to display, keyed by a new AfaBuchungBilanz
 * wrapper that reuses the base booking's Kontenplan. The constructor does all the work, so
 * DictControls is already filled when construction returns. A split booking yields one entry per
 * Teilbuchung; otherwise the base booking gets a single entry.
 */
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Anlag
{
   class AfaWebBuchungControlCreator
    {
     #region Fields
     private readonly Dictionary<AfaBuchungBilanz, AfaWebBuchungControl> dictControls;

     private AfaBuchungBilanz basisBuchung;
        BuchungMaskeManagement buchungsManagement;
     #endregion
     #region Constructor
     internal AfaWebBuchungControlCreator(BuchungMaskeManagement maskeManagement, AfaBuchungBilanz buchung)
        {
            dictControls = new Dictionary<AfaBuchungBilanz, AfaWebBuchungControl>();
            this.buchungsManagement = maskeManagement;
            this.basisBuchung = buchung;
            // Must run after basisBuchung is assigned, since the creation reads it.
            Createcontrols();
        }

        #endregion

        public Dictionary<AfaBuchungBilanz, AfaWebBuchungControl> DictControls { get => dictControls; }

        private void Createcontrols()
        {
            if (basisBuchung.BasisBuchung is BuchungBilanz b && b.Teilbuchungen.Count > 0)
            {
                foreach (var item in b.Teilbuchungen)
                {
                    CreateControl(item);
                }
            }
            else
            {
                CreateControl(basisBuchung.BasisBuchung);
            }
        }

        private void CreateControl(BuchungBilanzBase buchung)
        {
            var afaBuchungBilanz = new AfaBuchungBilanz(buchung, basisBuchung.Kontenplan);
            // Marks the base booking, not the new wrapper, as bebuchen; this repeats for every
            // created control.
            basisBuchung.BearbeitungsStatus = AfaBuchungBilanzStatusEnum.bebuchen;

            var control = new AfaWebBuchungControl
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            dictControls.Add(afaBuchungBilanz, control);
        }
    }
}
