using System;

namespace Vallalia.Kanzlei.Txt
{
    /// <summary>
    /// Findet zur Laufzeit die Typen der Text-Control-Implementierung (Vallalia.Kanzlei.Text.Tx20).
    /// Ein Typ, der nicht geladen werden kann, ergibt null; die Aufrufer zeigen dann einen Hinweis an.
    /// </summary>
    public static class RuntimeLoader
    {
        private const string Tx20Namespace = "Vallalia.Kanzlei.Text.Tx20.";

        private static Type GetTx20Type(string name)
        {
            return typeof(RuntimeLoader).Assembly.GetType(Tx20Namespace + name, false);
        }

        public static Type GetTypeTextControl() => GetTx20Type("InternalTextControl");

        public static Type GetTypeServerTextControl() => GetTx20Type("InternalServerTextControl");

        public static Type GetTypeParseBaustein() => GetTx20Type("ParseBaustein");

        public static Type GetTypeButtonBar() => GetTx20Type("InternalButtonBar");

        public static Type GetTypeRulerBar() => GetTx20Type("InternalRulerBar");

        public static Type GetTypeStatusBar() => GetTx20Type("InternalStatusBar");

        public static Type GetTypeContextMenu() => GetTx20Type("ContextMenuEx");

        public static Type GetTypeMainMenu() => GetTx20Type("InternalMainMenu");

        /// <summary>
        /// Prüft, ob die Text-Control-Implementierung geladen werden kann.
        /// </summary>
        /// <exception cref="TypeLoadException">Das Text-Control steht nicht zur Verfügung.</exception>
        public static void CheckTypes()
        {
            if (GetTypeTextControl() == null || GetTypeServerTextControl() == null)
                throw new TypeLoadException("Das Text-Control (Vallalia.Kanzlei.Text.Tx20) konnte nicht geladen werden.");
        }
    }
}
