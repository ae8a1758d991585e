using System;
using System.Linq;
using System.Text;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces
{
    [PublicAPI]
    public sealed class KamProgArgs
    {
        public KamProgArgs()
        {
            KamBetriebsModus = KamBetriebsModi.Normal;
        }

        public KamProgArgs(KamBetriebsModi modus)
        {
            // The enum's zero value is replaced by Normal, so default(KamBetriebsModi) never
            // becomes the stored mode.
            KamBetriebsModus = modus == default(KamBetriebsModi) ? KamBetriebsModi.Normal : modus;
        }

        public long MandantId { get; set; }

        public long MandantNummer { get; private set; }

        public long WirtschaftsjahrId { get; set; }

        public DateTime? Stichtag { get; set; }

        public long KontoId { get; set; }

        public long KontoAuszugId { get; private set; }

        public long BuchungId { get; set; }

        public long UmsatzId { get; private set; }

        public KamBetriebsModi KamBetriebsModus { get; private set; }

        public bool Splash { get; private set; }

        public bool IsDebug { get; private set; }

        public string Laufwerk { get; set; }

        public static KamProgArgs ParseArgs(string laufwerk, string[] args, bool standalone = false)
        {
            var progArgs = new KamProgArgs { Laufwerk = laufwerk};
            var arg = args.FirstOrDefault(a => a.StartsWith("hmdkam://show", StringComparison.InvariantCultureIgnoreCase));
            if (arg != null)
            {
                progArgs.MandantId = arg.GetArg<long>("mid");
                progArgs.MandantNummer = arg.GetArg<long>("mnr");
                progArgs.WirtschaftsjahrId = arg.GetArg<long>("wj");
                // The "stich" value is read with the format yyyyMMdd, that is four-digit year,
                // then month, then day, with no separators.
                progArgs.Stichtag = arg.GetArg<DateTime?>("stich", format: "yyyyMMdd");
                progArgs.KontoId = arg.GetArg<long>("kid");
                progArgs.KontoAuszugId = arg.GetArg<long>("kazid");
                progArgs.BuchungId = arg.GetArg<long>("kbid");
                progArgs.UmsatzId = arg.GetArg<long>("kuid");
                progArgs.KamBetriebsModus = (KamBetriebsModi)arg.GetArg("mode", (int)KamBetriebsModi.Normal);
                // Splash is the inverse of the "nosplash" flag, so it is on unless nosplash is
                // given as true.
                progArgs.Splash = !arg.GetArg("nosplash", false);
                progArgs.IsDebug = arg.GetArg("debug", false);
            }

            progArgs.IsStandalone = standalone;

            // Validation runs after parsing. Unbekannt always fails. ZeigeAuszug needs a non-zero
            // kazid. ZeigeAuszuege needs both a non-zero kid and a non-zero wj. Any other mode is
            // accepted without checks.
            switch (progArgs.KamBetriebsModus)
            {
                case KamBetriebsModi.Unbekannt:
                    throw new InvalidOperationException("Modus KAM unbekannnt");
                case KamBetriebsModi.ZeigeAuszug:
                    if (progArgs.KontoAuszugId == 0)
                    {
                        throw new InvalidOperationException(
                            "Im Modus \"Kontoauszug anzeigen\" muss eine gültige Kontoauszug-Id übergeben werden.");
                    }

                    break;
                case KamBetriebsModi.ZeigeAuszuege:
                    if (progArgs.KontoId == 0 || progArgs.WirtschaftsjahrId == 0)
                    {
                        throw new InvalidOperationException(
                            "Im Modus \"Kontoauszüge anzeigen\" muss ein gültiges Konto und ein gültiges Wirtschaftsjahr übergeben werden.");
                    }

                    break;
            }

            return progArgs;
        }

        internal static string GetCommandLine(long wirtschaftsjahrId, long kontoId, long kontoAuszugId, long buchungId, KamBetriebsModi modus = KamBetriebsModi.ZeigeAuszug)
        {
            var sb = new StringBuilder("hmdkam://show?");
            sb.Append($"mode={(int)modus}");
            if (wirtschaftsjahrId != 0)
            {
                sb.Append($"&wj={wirtschaftsjahrId}");
            }

            if (kontoId != 0)
            {
                sb.Append($"&kid={kontoId}");
            }

            if (kontoAuszugId != 0)
            {
                sb.Append($"&kazid={kontoAuszugId}");
            }

            if (buchungId != 0)
            {
                sb.Append($"&kbid={buchungId}");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Set only by ParseArgs, from its standalone parameter.
        /// </summary>
        public bool IsStandalone { get; private set; }
    }
}
