/*
 * Wraps an object created by late binding from the Vallalia.Steuern.Steuerhochrechnung assembly,
 * so no compile-time reference is needed. CreateHochrechnung loads the assembly and type once,
 * caches the Type in a static field, and calls the static factory. The value getters then invoke
 * instance methods by name on the wrapped object and return their results as strings. Dispose
 * forwards to the wrapped object's Dispose.
 */
using System;
using System.Reflection;

namespace Vallalia.Beratung
{
    internal sealed class BausteinSteuerhochrechnung : IDisposable
    {
        private Object instance;
        /// <summary>
        /// Static and filled by the first CreateHochrechnung. The getters depend on it, and
        /// instances are created only after it has been set.
        /// </summary>
        private static Type type;

        private BausteinSteuerhochrechnung(Object instance)
        {
            this.instance = instance;
        }

        internal static BausteinSteuerhochrechnung CreateHochrechnung(Vallalia.Steuern.Formular.SteuerArtEnum sa, uint mandNr, DateTime beginn, DateTime ende, string lw)
        {
            Object newInstance;

            if (type == null)
            {
                Assembly assembly = Assembly.Load("Vallalia.Steuern.Steuerhochrechnung");
                type = assembly.GetType("Vallalia.Steuern.Steuerhochrechnung.SteuerHochrechnung");
            }

            // Arguments go in the order sa, mandNr, beginn, ende, lw and must match the factory's
            // parameter list for the reflective call to bind.
            newInstance = type.InvokeMember("CreateSteuerHochrechnung", BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.Public, null, null, new Object[] { sa, mandNr, beginn, ende, lw });
            return new BausteinSteuerhochrechnung(newInstance);
        }

        public string GetValueDateString(uint blatt, uint spalte, uint zeile)
        {
            // The as cast yields null if the invoked method returns something other than a string.
            return type.InvokeMember("GetValueDateString", BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public,
                null, instance, new Object[] { blatt, spalte, zeile }) as string;
        }

        public string GetValue(uint blatt, uint spalte, uint zeile)
        {
            return type.InvokeMember("GetValue", BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public,
                null, instance, new Object[] { blatt, spalte, zeile }) as string;
        }

        public void Dispose()
        {
            // The null check makes repeated Dispose calls do nothing; the cast requires the
            // wrapped object to implement IDisposable.
            if (this.instance != null)
            {
                ((IDisposable)this.instance).Dispose();
                this.instance = null;
            }

            GC.SuppressFinalize(this);
        }
    }
}
