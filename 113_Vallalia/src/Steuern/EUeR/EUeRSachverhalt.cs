/*
 * Holds, for one EUeRSachverhaltEnum value, the accounts and counter-accounts for full rate,
 * reduced rate and no tax, plus tax accounts and tax counter-accounts for full and reduced rate.
 * GetSachverhalt builds a filled instance for three cases with fixed account numbers and names;
 * any other value yields an instance whose accounts are all null. The class is Serializable, so
 * its Konto fields are serialized with it.
 */
using System;
using Vallalia.Stamm;
using Vallalia.Steuern.Formular;

namespace Vallalia.Steuern.EUeR
{
    [Serializable()]
    public class EUeRSachverhalt
    {
        /// <summary>
        /// Fixed at construction, while the account properties below stay settable.
        /// </summary>
        private readonly EUeRSachverhaltEnum sachverhalt;
        /// <summary>
        /// kt fields back the Konto properties and gkt fields the Gegenkonto properties; all start
        /// as null.
        /// </summary>
        private Konto ktVoll;
        private Konto gktVoll;
        private Konto ktVollSt;
        private Konto gktVollSt;
        private Konto ktErm;
        private Konto gktErm;
        private Konto ktErmSt;
        private Konto gktErmSt;
        private Konto ktKein;
        private Konto gktKein;

        public EUeRSachverhalt(EUeRSachverhaltEnum Sachverhalt)
        {
            this.sachverhalt = Sachverhalt;
        }

        public EUeRSachverhaltEnum Sachverhalt
        {
            get
            {
                return sachverhalt;
            }
        }

        public Konto KontoVoll
        {
            get
            {
                return ktVoll;
            }
            set
            {
                this.ktVoll = value;
            }
        }

        public Konto KontoVollSteuer
        {
            get
            {
                return ktVollSt;
            }
            set
            {
                ktVollSt = value;
            }
        }

        public Konto KontoErm
        {
            get
            {
                return ktErm;
            }
            set
            {
                ktErm = value;
            }
        }

        public Konto KontoErmSteuer
        {
            get
            {
                return ktErmSt;
            }
            set
            {
                ktErmSt = value;
            }
        }

        /// <summary>
        /// There is no tax property for this case; KontoKein pairs only with GegenkontoKein.
        /// </summary>
        public Konto KontoKein
        {
            get
            {
                return ktKein;
            }
            set
            {
                ktKein = value;
            }
        }

        /// <summary>
        /// Several counter-account properties can hold the same Konto instance, as GetSachverhalt
        /// sets them, so a change to that object, such as its BezeichnungFibu, shows through each
        /// of them.
        /// </summary>
        public Konto GegenkontoVoll
        {
            get
            {
                return gktVoll;
            }
            set
            {
                this.gktVoll = value;
            }
        }

        public Konto GegenkontoVollSteuer
        {
            get
            {
                return gktVollSt;
            }
            set
            {
                gktVollSt = value;
            }
        }

        public Konto GegenkontoErm
        {
            get
            {
                return gktErm;
            }
            set
            {
                gktErm = value;
            }
        }

        public Konto GegenkontoErmSteuer
        {
            get
            {
                return gktErmSt;
            }
            set
            {
                gktErmSt = value;
            }
        }

        public Konto GegenkontoKein
        {
            get
            {
                return gktKein;
            }
            set
            {
                gktKein = value;
            }
        }

        /// <summary>
        /// Builds a preset for the given case and is marked Obsolete; enum values without a case
        /// return the bare instance from the constructor.
        /// </summary>
        [Obsolete("Noch nicht fertig")]
        public static EUeRSachverhalt GetSachverhalt(EUeRSachverhaltEnum sachverhalt)
        {
            EUeRSachverhalt s = new EUeRSachverhalt(sachverhalt);
            switch (sachverhalt)
            {
                case EUeRSachverhaltEnum.GemischtGebucht:
                    s.KontoVoll = new Konto(8580UL);
                    s.KontoVoll.BezeichnungFibu = "Erlöse allgem. Steuersatz";
                    // This case has no tax accounts; null is set explicitly although it is already
                    // the field default.
                    s.KontoVollSteuer = null;
                    s.KontoErm = new Konto(8581UL);
                    s.KontoErm.BezeichnungFibu = "Erlöse erm. Steuersatz";
                    s.KontoErmSteuer = null;
                    s.KontoKein = new Konto(8582UL);
                    s.KontoKein.BezeichnungFibu = "Erlöse steuerfrei";
                    // One counter-account, 8589, serves all three rates: GegenkontoErm and
                    // GegenkontoKein receive this same instance below.
                    s.GegenkontoVoll = new Konto(8589UL);
                    s.GegenkontoVoll.BezeichnungFibu = "Gegenkonto bei Aufteilung";
                    s.GegenkontoVollSteuer = null;
                    s.GegenkontoErm = s.GegenkontoVoll;
                    s.GegenkontoErmSteuer = null;
                    s.GegenkontoKein = s.GegenkontoVoll;
                    break;
                case EUeRSachverhaltEnum.KorrekturErloes:
                    s.KontoVoll = new Konto(1445UL);
                    s.KontoVoll.BezeichnungFibu = "Forderungen aus L+L allgem. Steuersatz";
                    s.KontoVollSteuer = new Konto(9893UL);
                    s.KontoVollSteuer.BezeichnungFibu = "USt Forderungen allg. Steuersatz (EÜR)";
                    s.KontoErm = new Konto(1446UL);
                    s.KontoErm.BezeichnungFibu = "Forderungen aus L+L ermäßigter Steuersatz";
                    // Full and reduced rate each have their own tax account here, but share one tax
                    // counter-account further down.
                    s.KontoErmSteuer = new Konto(9894UL);
                    s.KontoErmSteuer.BezeichnungFibu = "USt Forderungen erm. Steuersatz (EÜR)";
                    s.KontoKein = new Konto(1447UL);
                    s.KontoKein.BezeichnungFibu = "Forderungen aus steuerfreien/n.stb. L+L";
                    s.GegenkontoVoll = new Konto(1499UL);
                    s.GegenkontoVoll.BezeichnungFibu = "Gegenkonto 1451 - 1497 bei Debitoren";
                    s.GegenkontoVollSteuer = new Konto(9895UL);
                    s.GegenkontoVollSteuer.BezeichnungFibu = "Gegenkonto 9893 - 9894 Aufteilung USt (EÜR)";
                    // The same 1499 instance also serves the reduced and tax-free accounts.
                    s.GegenkontoErm = s.GegenkontoVoll;
                    s.GegenkontoErmSteuer = s.GegenkontoVollSteuer;
                    s.GegenkontoKein = s.GegenkontoVoll;
                    break;
                case EUeRSachverhaltEnum.KorrekturWaren:
                    // Same shape as KorrekturErloes: three accounts 1605 to 1607, tax accounts
                    // 9896 and 9897, one counter-account 1609 for all three and one tax
                    // counter-account 9899 for both tax accounts.
                    s.KontoVoll = new Konto(1605UL);
                    s.KontoVoll.BezeichnungFibu = "Verb. allgem. Steuersatz";
                    s.KontoVollSteuer = new Konto(9896UL);
                    s.KontoVollSteuer.BezeichnungFibu = "VoSt. Verb. allgem. Steuersatz";
                    s.KontoErm = new Konto(1606UL);
                    s.KontoErm.BezeichnungFibu = "Verb. erm. Steuersatz";
                    s.KontoErmSteuer = new Konto(9897UL);
                    s.KontoErmSteuer.BezeichnungFibu = "VoSt. Verb. erm. Steuersatz";
                    s.KontoKein = new Konto(1607UL);
                    s.KontoKein.BezeichnungFibu = "Verb. ohne Steuersatz";
                    s.GegenkontoVoll = new Konto(1609UL);
                    s.GegenkontoVoll.BezeichnungFibu = "Gegenkonto 1605-1607";
                    s.GegenkontoVollSteuer = new Konto(9899UL);
                    s.GegenkontoVollSteuer.BezeichnungFibu = "Gegenkonto 9896 - 9897 Aufteilung VSt (EÜR)";
                    s.GegenkontoErm = s.GegenkontoVoll;
                    s.GegenkontoErmSteuer = s.GegenkontoVollSteuer;
                    s.GegenkontoKein = s.GegenkontoVoll;
                    break;
            }
            // For values without a case, s still has every account null.
            return s;
        }
    }
}
