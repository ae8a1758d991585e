using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Rechtsformen der Mandanten (je mit Gültigkeitsbeginn).
    /// </summary>
    public class MandantRechtsformManager : ManagerBase<MandantRechtsform>
    {
        public MandantRechtsformManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public MandantRechtsformManager(ManagerPool pool)
            : base(pool)
        {
        }

        public MandantRechtsformManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Ob die Rechtsform zum Mandantentyp passt (Aufrufer: MandantRechtsformDialog, Auswahl neuer Rechtsformen): eine
        /// Person und ein Einzelunternehmen nur Rechtsformen natürlicher Personen, ein Unternehmen nur die übrigen;
        /// undefinierte, benutzerdefinierte und sonstige Rechtsformen passen immer. // guess: this rule
        /// </summary>
        public static bool IsMandantentypWithRechtsformValid(MandantTyp typ, Rechtsformen rechtsform)
        {
            switch (rechtsform)
            {
                case Rechtsformen.Undefiniert:
                case Rechtsformen.Custom:
                case Rechtsformen.Sonstige:
                    return true;
            }
            bool natuerlich = NatuerlichePersonRechtsformen.Contains(rechtsform);
            return typ == MandantTyp.Unternehmen ? !natuerlich : natuerlich;
        }

        private static readonly HashSet<Rechtsformen> NatuerlichePersonRechtsformen = new HashSet<Rechtsformen>
        {
            Rechtsformen.Einzelunternehmen, Rechtsformen.Einzelkaufmann, Rechtsformen.Einzelkauffrau, Rechtsformen.LandUndForstwirtschaft,
            Rechtsformen.LFW, Rechtsformen.Freiberufler43, Rechtsformen.Gewerbetreibender43, Rechtsformen.FB, Rechtsformen.SoSB,
            Rechtsformen.EUNotherThanHGT, Rechtsformen.EUNasHGT, Rechtsformen.MitunternehmerNatPers, Rechtsformen.SonstAuslEinzelunternehmen,
        };

        /// <summary>
        /// Die Einträge des Mandanten, in der Reihenfolge ihrer Ids.
        /// </summary>
        /// <summary>
        /// Lädt die Rechtsform des Eintrags (nach <see cref="MandantRechtsform.RechtsformId"/>); eine schon geladene nur mit
        /// <paramref name="reload"/>.
        /// </summary>
        public void LoadRechtsform(MandantRechtsform mandantRechtsform, bool reload)
        {
            if (mandantRechtsform == null || (mandantRechtsform.RechtsformLoaded && !reload))
                return;
            long id = mandantRechtsform.RechtsformId;
            bool changed = mandantRechtsform.Changed;
            if (id != 0 && GetManager<RechtsformManager>().LoadList(new[] { id }).TryGetValue(id, out Rechtsform rechtsform))
                mandantRechtsform.Rechtsform = rechtsform;
            mandantRechtsform.Changed = changed;
            mandantRechtsform.RechtsformLoaded = true;
        }

        internal List<MandantRechtsform> LoadByMandant(long mandantId)
        {
            return LoadWhere("mandantid = @MandantId", mandantId).Values.OrderBy(x => x.Id).ToList();
        }

        /// <summary>
        /// Lädt den Mandanten des Eintrags über seine MandantId; ein schon geladener nur mit <paramref name="reload"/>.
        /// Der Änderungsstand des Eintrags bleibt.
        /// </summary>
        public void LoadMandant(MandantRechtsform rechtsform, bool reload)
        {
            if (rechtsform == null)
                throw new System.ArgumentNullException(nameof(rechtsform));
            if ((rechtsform.Mandant != null && !reload) || rechtsform.MandantId <= 0)
                return;
            Mandant mandant;
            GetManager<MandantManager>().LoadList(new[] { rechtsform.MandantId }).TryGetValue(rechtsform.MandantId, out mandant);
            if (mandant == null)
                return;
            bool changed = rechtsform.Changed;
            rechtsform.Mandant = mandant;
            rechtsform.Changed = changed;
        }
    }
}
