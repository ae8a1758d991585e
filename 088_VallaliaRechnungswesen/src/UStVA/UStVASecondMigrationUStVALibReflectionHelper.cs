using Vallalia.ComponentModel;
using Vallalia.Config;
using DrariRia;
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace Vallalia.Rechnungswesen.UStVA
{
    /// <summary>
    /// UStVASecondMigrationReflectionHelper:
    /// dient ausschließlich dazu, eine stark abhängige Instanz über Reflection anzulegen.
    /// </summary>
    internal sealed class UStVASecondMigrationUStVALibReflectionHelper : IDisposable, INotifyStatusChanged
    {
        /// <summary>
        /// Der auszulösende Typ dynamisch ermittelte Typ 'Vallalia.UStVALib.Manager.UStVASecondMigrationReflectionHelper'.
        /// </summary>
        private Type instanceType = null;

        /// <summary>
        /// Das auszulösende Objekt.
        /// </summary>
        private IDisposable instance = null;

        /// <summary> Die bestehende Methode 'ExistsKanzleiKontenzuordnung'. </summary>
        private MethodInfo methodeExistsKanzleiKontenzuordnung = null;

        /// <summary> Die bestehende Methode 'CheckKontenzuordnungMandant'. </summary>
        private MethodInfo methodeCheckKontenzuordnungMandant = null;

        /// <summary> Die bestehende Methode 'CheckKto2019AndEbKorrs'. </summary>
        private MethodInfo methodeCheckKto2019AndEbKorrs = null;

        /// <summary> Die bestehende Methode 'CheckUebernehmenAbgabewertAlsKontenwert'. </summary>
        private MethodInfo methodeCheckUebernehmenAbgabewertAlsKontenwert = null;

        /// <summary> Das StatusChanged-Handler-Objekt. </summary>
        private Delegate delegateStatusChangedHandler = null;

        /// <summary> Das bestehende Ereignis 'StatusChanged'. </summary>
        private EventInfo eventStatusChanged = null;

        /// <summary>
        /// Konstruiert ein neues Objekt vom Typ <see cref='UStVASecondMigrationUStVALibReflectionHelper'/>.
        /// </summary>
        /// <param name="laufwerk">Das Zentrallaufwerk.</param>
        /// <param name="managerPool">Der MangerPool.</param>
        /// <param name="cancellationToken">Der CancellationToken.</param>
        /// <exception cref="ArgumentException">Es wurde ein leeres oder Null-Laufwerk angegeben.</exception>
        /// <exception cref="FileNotFoundException">Die Assembly vallalia.ustvalib.dll ist nicht vorhanden.</exception>
        /// <exception cref="InvalidOperationException">Die Assembly, der Typ, die Methoden, das Ereignis, der Konstruktor
        /// oder die Instanz konnte(n) nicht ermittelt werden.</exception>
        internal UStVASecondMigrationUStVALibReflectionHelper(string laufwerk, ManagerPool managerPool, CancellationToken cancellationToken)
        {
            // The central drive is passed unchanged to the plugin constructor and must not be null
            // or empty.
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            }

            // ermittle die Assembly
            Assembly instanceAssembly;
            try
            {
                // The application base directory is tried first. Any load error there falls back
                // to the local assembly directory. FileNotFoundException is thrown only when the
                // file is also absent there.
                instanceAssembly = Assembly.LoadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                    "vallalia.ustvalib.dll"));
            }
            catch
            {
                string dllPath = Path.Combine(Winmenue.LocalAssemblyDir, "vallalia.ustvalib.dll");
                if (!File.Exists(dllPath)) { throw new FileNotFoundException("ustvalib nicht vorhanden", dllPath); }
                try 
                {
                    instanceAssembly = Assembly.LoadFile(dllPath);
                }
                catch (Exception e)
                {
                    throw new InvalidOperationException("Assembly vallalia.ustvalib.dll konnte nicht geladen werden.", e);
                }
            }

            // ermittle den Typ
            instanceType = instanceAssembly.GetType("vallalia.UStVALib.Manager.UStVASecondMigrationReflectionHelper");
            if (instanceType == null)
            {
                throw new InvalidOperationException(
                    "Es konnte der Typ UStVASecondMigrationReflectionHelper nicht ermittelt werden");
            }

            // ermittle die Methoden
            foreach (var t in new[] 
            {
                ("ExistsKanzleiKontenzuordnung", Type.EmptyTypes, (Action<MethodInfo>)(x => { methodeExistsKanzleiKontenzuordnung = x; })), 
                ("CheckKontenzuordnungMandant", new[] { typeof(Mandant), typeof(DateTime), typeof(string).MakeByRefType() }, (Action<MethodInfo>)(x => { methodeCheckKontenzuordnungMandant = x; })),
                ("CheckKto2019AndEbKorrs", Type.EmptyTypes, (Action<MethodInfo>)(x => { methodeCheckKto2019AndEbKorrs = x; })), 
                ("CheckUebernehmenAbgabewertAlsKontenwert", new[] { typeof(Mandant), typeof(DateTime) }, (Action<MethodInfo>)(x => { methodeCheckUebernehmenAbgabewertAlsKontenwert = x; }))
            })
            {
                string name = t.Item1;
                Type[] parameterTypes = t.Item2;
                Action<MethodInfo> setter = t.Item3;

                // Only non-public instance methods with exactly these parameter types match. The
                // third parameter of CheckKontenzuordnungMandant is the by-ref string type, which
                // corresponds to the out parameter; a plain string type would not find it. Mandant
                // and ManagerPool must resolve to the same types in the plugin library, otherwise
                // the lookup fails.
                MethodInfo methodeCode = instanceType.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null,
                    parameterTypes, null);
                if (methodeCode == null) { throw new InvalidOperationException("Es konnte die Methode " + name + " für den Typ UStVASecondMigrationReflectionHelper nicht ermittelt werden"); }
                setter(methodeCode);
            }

            // ermittle das Ereignis
            eventStatusChanged = instanceType.GetEvent("StatusChanged");
            if (eventStatusChanged == null)
            {
                throw new InvalidOperationException(
                    "Es konnte das Ereignis StatusChanged für den Typ UStVASecondMigrationReflectionHelper nicht ermittelt werden");
            }

            // ermittle den Konstruktor
            ConstructorInfo ctor = instanceType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { typeof(string), typeof(ManagerPool), typeof(CancellationToken) }, null);
            if (ctor == null)
            {
                throw new InvalidOperationException(
                    "Es konnte der Konstruktor für den Typ UStVASecondMigrationReflectionHelper nicht ermittelt werden");
            }
            // erzeuge eine Instanz
            instance = (IDisposable)ctor.Invoke(new object[] { laufwerk, managerPool, cancellationToken });
            if (instance == null)
            {
                throw new InvalidOperationException("Instanz vom Typ UStVASecondMigrationReflectionHelper konnte nicht angefordert werden");
            }
            // verdrahte die Ereignisse
            delegateStatusChangedHandler = Delegate.CreateDelegate(eventStatusChanged.EventHandlerType, 
                this, nameof(InstanceStatusChanged));
            // Subscribing happens last, after the instance exists, so the plugin's events are
            // forwarded from this point on.
            eventStatusChanged.AddEventHandler(instance, delegateStatusChangedHandler);
        }

        /// <summary> Der Statustext, der der laufenden Meldung vorangestellt wird. </summary>
        public string StatusTextPrepend { get; set; }

        /// <summary>
        /// Prüft, ob eine Kanzlei-Kontenzuordnung vorhanden ist.
        /// </summary>
        /// <returns>Das Ergebnis der Prüfung.</returns>
        internal bool ExistsKanzleiKontenzuordnung()
        {
            // Exceptions thrown inside the plugin method reach the caller wrapped in a
            // TargetInvocationException.
            return (bool)methodeExistsKanzleiKontenzuordnung.Invoke(instance, null);
        }

        /// <summary> Prüfung, ob die Vorhandene Kanzlei-Kontenzuordnung für einen Mandanten vollständig ist. </summary>
        /// <param name="mandant">Der Mandant.</param>
        /// <param name="stichtag">Der Stichtag (31.12. des betreffenden Jahres).</param>
        /// <param name="whyNot">Der Grund der nicht erfüllten Anforderung als reine Information.</param>
        /// <returns>Das Ergebnis der Prüfung.</returns>
        internal bool CheckKontenzuordnungMandant(Mandant mandant, DateTime stichtag, out string whyNot)
        {
            object[] args = new object[] { mandant, stichtag, string.Empty };
            bool result = (bool)methodeCheckKontenzuordnungMandant.Invoke(instance, args);

            // Reflection writes the out value back into the argument array, so the reason has to
            // be read from args[2] after the call and not from a local. The initial empty string
            // is only a placeholder for that slot.
            whyNot = args[2] as string;
            return result;
        }
        /// <summary>
        /// Prüft die Konten 2019 und die EB-Korrekturen.
        /// </summary>
        internal void CheckKto2019AndEbKorrs()
        {
            methodeCheckKto2019AndEbKorrs.Invoke(instance, null);
        }
        /// <summary> Übernehmen Abgabenwert als Kontenwert? </summary>
        /// <param name="mandant">Der Mandant.</param>
        /// <param name="stichtag">Der Stichtag (31.12. des betreffenden Jahres).</param>
        internal void CheckUebernehmenAbgabewertAlsKontenwert(Mandant mandant, DateTime stichtag)
        {
            methodeCheckUebernehmenAbgabewertAlsKontenwert.Invoke(instance, new object[] { mandant, stichtag });
        }

        /// <summary>
        /// Leitet die Ereignisse des konkreten Objektes weiter zur Instanz der grafischen Oberfläche.
        /// </summary>
        private void InstanceStatusChanged(object sender, StatusChangedEventArgs e)
        {
            // A null prefix counts as empty, so the plugin's status text passes through unchanged.
            // For example, the prefix "2019: " and the text "Konten" become "2019: Konten". The
            // percentage is passed on as is.
            OnStatusChanged(new StatusChangedEventArgs((StatusTextPrepend ?? string.Empty) + e.StatusText,
                e.PercentComplete));
        }

        /// <summary>
        /// Tritt ein, nachdem eine laufende Aktion am Ergebnis eine Änderung vorgenommen hat.
        /// </summary>
        [field: NonSerialized]
        public event StatusChangedEventHandler StatusChanged;

        /// <summary>
        /// Löst das StatusChanged-Ereignis aus.
        /// </summary>
        /// <param name="e">Die Ereigniseigenschaften.</param>
        private void OnStatusChanged(StatusChangedEventArgs e)
        {
            // Without subscribers, the status change is dropped.
            StatusChanged?.Invoke(this, e);
        }
        /// <summary> The implementation of 'IDisposable'. </summary>
        public void Dispose()
        {
            Dispose(true);
            // There is no finalizer that needs suppressing. The call only follows the usual
            // dispose pattern.
            GC.SuppressFinalize(this);
        }

        /// <summary>Implementiert das allgemeine Finalize-Protokoll.</summary>
        /// <param name="disposing">Bei True werden die ManagedCode- und NativeCode-Ressourcen bereinigt,
        /// bei False nur die NativeCode-Ressourcen.</param>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (instance != null)
                { 
                    // The handler is detached before disposing, so status messages from the plugin
                    // instance no longer reach this wrapper or its subscribers.
                    eventStatusChanged.RemoveEventHandler(instance, delegateStatusChangedHandler);
                    instance.Dispose();
                }
                // Every reference is cleared even if no instance was created. The wrapper methods
                // must not be called after Dispose.
                instance = null;
                instanceType = null;
                methodeExistsKanzleiKontenzuordnung = null;
                methodeCheckKontenzuordnungMandant = null;
                methodeCheckKto2019AndEbKorrs = null;
                methodeCheckUebernehmenAbgabewertAlsKontenwert = null;
                delegateStatusChangedHandler = null;
                eventStatusChanged = null;
            }
        }
    }
}
