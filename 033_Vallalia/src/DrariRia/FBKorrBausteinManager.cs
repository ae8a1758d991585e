using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltungsklasse für <see cref="FBKorrBaustein"/> (Tabelle fbkorrbaustein). Abgeleitet aus dem
    /// Aufrufer FachbereichManager (nur die Konstruktoren; Laden und Speichern über ManagerBase).
    /// </summary>
    public class FBKorrBausteinManager : ManagerBase<FBKorrBaustein>
    {
        public FBKorrBausteinManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public FBKorrBausteinManager(ManagerPool pool)
            : base(pool)
        {
        }

        [Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.", false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public FBKorrBausteinManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt den Korrespondenz-Baustein, auf den der Eintrag verweist (<see cref="FBKorrBaustein.BausteinId"/>); ohne
        /// <paramref name="reload"/> nur, wenn er noch nicht geladen ist.
        /// </summary>
        public void LoadBaustein(FBKorrBaustein fbBaustein, bool reload)
        {
            if (fbBaustein == null)
                throw new ArgumentNullException(nameof(fbBaustein));
            if (fbBaustein.BausteinLoaded && !reload)
                return;
            long id = fbBaustein.BausteinId;
            Vallalia.Kanzlei.KorrBaustein baustein;
            if (id != 0 && GetManager<Vallalia.Kanzlei.KorrBausteinManager>().LoadList(new[] { id }).TryGetValue(id, out baustein))
                fbBaustein.SetBaustein(baustein, true);
            fbBaustein.BausteinLoaded = true;
        }
    }
}
