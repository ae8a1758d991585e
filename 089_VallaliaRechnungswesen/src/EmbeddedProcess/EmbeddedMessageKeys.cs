using System;
using System.Runtime.InteropServices;

namespace Vallalia.Rechnungswesen.EmbeddedProcess
{
    /// <summary>
    /// Erklärt die Konstanten für Nachrichten, für die Kommunikation zwischen den Formularen.
    /// </summary>
    public static class EmbeddedMessageKeys
    {
        #region Statische Variablen

        /// <summary>
        /// Die als Umgebungsvariable abgelegte Information ob mit Prozessparametern aufgerufen wird.
        /// </summary>
        public static readonly string EnvironmentEmbeddedInProcess = "EnvEMK[Proc_a7f0cbe]";

        /// <summary>
        /// Die als Umgebungsvariable abgelegte Information ob mit Windowsparametern aufgerufen wird.
        /// </summary>
        public static readonly string EnvironmentEmbeddedInMsgHandle = "EnvEMK[Img_7921247]";

        /// <summary>
        /// Die als Umgebungsvariable abgelegte Information für die Hover Farbe des Menues.
        /// </summary>
        public static readonly string EnvironmentMenueHoverColor = "EnvEMK[Mhc_c5bf54b]";

        /// <summary>
        /// Die als Umgebungsvariable abgelegte Information für die Active Farbe des Menues.
        /// </summary>
        public static readonly string EnvironmentMenueActiveColor = "EnvEMK[Mac_6aa5fb8]";

        /// <summary>
        /// Die als Umgebungsvariable abgelegte Information für die Datei zum Öffnen.
        /// </summary>
        public static readonly string EnvironmentOpenFile = "EnvEMK[OF_a51981a7]";

        /// <summary>
        /// Verwaltet das Windows Message Register.
        /// </summary>
        private static int msgEmmbeddedMainWindow;

        /// <summary>
        /// Verwaltet das Windows Message Register.
        /// </summary>
        private static int msgEmbeddedChangedGliederung;

        /// <summary>
        /// Verwaltet das Windows Message Register.
        /// </summary>
        private static int msgOpenFile;

        #endregion
        #region Externe Funktionen

        /// <summary>
        /// Registriert eine benutzerdefinierte Windowsnachricht.
        /// </summary>
        /// <param name="msg">Die Nachricht die registriert wird.</param>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern Int32 RegisterWindowMessage(string msg);

        #endregion
        #region Allgemeine Propertys

        /// <summary>
        /// Holt die Info ob bereits die Messages registriert wurden.
        /// </summary>
        public static bool RegisteredMessages { get; private set; }

        /// <summary>
        /// Holt die Windows Message zum Senden beim Start des Embedded Fensters.
        /// </summary>
        public static Int32 MsgEmmbeddedMainWindow
        {
            get
            {
                // Reading before RegisterMessages throws, so a zero value is never mistaken for a
                // real message number.
                if (!RegisteredMessages)
                    throw new InvalidOperationException("Die Windowsnachrichten wurden noch nicht registriert.");

                return msgEmmbeddedMainWindow;
            }
            private set { msgEmmbeddedMainWindow = value; }
        }

        /// <summary>
        /// Holt die Windows Message zum Senden bei einer Gliederungsaenderung.
        /// </summary>
        public static Int32 MsgEmbeddedChangedGliederung
        {
            get
            {
                // Same precondition as MsgEmmbeddedMainWindow: RegisterMessages must have run once
                // in this process.
                if (!RegisteredMessages)
                    throw new InvalidOperationException("Die Windowsnachrichten wurden noch nicht registriert.");

                return msgEmbeddedChangedGliederung;
            }
            private set { msgEmbeddedChangedGliederung = value; }
        }

        /// <summary>
        /// Holt die Windows Message zum Oeffnen einer Datei.
        /// </summary>
        public static Int32 MsgOpenFile
        {
            get
            {
                // Same precondition as the other message properties.
                if (!RegisteredMessages)
                    throw new InvalidOperationException("Die Windowsnachrichten wurden noch nicht registriert.");

                return msgOpenFile;
            }
            private set { msgOpenFile = value; }
        }

        #endregion
        #region Allgemeine Methoden

        /// <summary>
        /// Registriert alle benötigten Messages.
        /// </summary>
        public static void RegisterMessages()
        {
            // Registration is allowed once per process; a repeat call throws instead of silently
            // re-registering.
            if (RegisteredMessages)
                throw new InvalidOperationException("Die Windowsnachrichten wurden bereits registriert.");

            // The flag is set before the calls, so the property setters are reachable and a second
            // call throws even if a registration returns 0.
            RegisteredMessages = true;
            // The GUID strings are the message identity: every process that registers the same
            // string gets the same message number, so embedded windows must use identical text.
            MsgEmmbeddedMainWindow = RegisterWindowMessage("{8658ad6f-914c-407f-bfa4-684fce142d8b}");
            MsgEmbeddedChangedGliederung = RegisterWindowMessage("{07bdf746-a997-42de-a77f-82904534abdb}");
            MsgOpenFile = RegisterWindowMessage("{338234c1-5cf9-44f5-b02a-3f619687a5f5}");
        }


        /// <summary>
        /// Eine int64 Zahl auf 2 int32 Zahlen aufteilen.
        /// </summary>
        /// <param name="a">Die aufzuteilende long Zahl.</param>
        public static int[] LongToDoubleInt(long a)
        {
            //get the int with the lowest bits(32 bits)
            var cLow32Bits = (int)(a & 0xFFFFFFFFL);
            //get the int with the highest bits from the long
            var cHigh32Bits = (int)(a >> 32);
            //return the 2 ints
            return new[] { cLow32Bits, cHigh32Bits };
        }

        /// <summary>
        /// Setzt 2 int32 Zahlen in eine int64 Zahl zusammen.
        /// </summary>
        /// <param name="a1">Die erste Zahl.</param>
        /// <param name="a2">Die zweite Zahl.</param>
        public static long DoubleIntTolong(int a1, int a2)
        {
            //merge the high-order 32 bits of the first integer with
            //the low-order 32 bits of the second
            return ((long)a2 << 32 | ((uint)a1));
        }

        #endregion

    }
}
