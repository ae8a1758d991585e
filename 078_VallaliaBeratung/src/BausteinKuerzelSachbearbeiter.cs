/*
 * Resolves shortcodes for the clerk linked to the logged-in user: the clerk's number, name, first
 * name or extension. On the first GetKuerzelValue call under full authentication, the clerk is
 * loaded from the central organisation by the user's SBNummer. It stays in the fields until
 * ClearOnDispose resets them. Each call returns exactly one string, which is empty when no clerk
 * is loaded.
 */
using System;
using System.Collections.Generic;

using Vallalia.Interfaces;
using static Vallalia.Stamm.Adressen;
using Vallalia.Beratung.Objects;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Die Kürzel für einen Sachbearbeiter
    /// </summary>
    [Serializable]
    class BausteinKuerzelSachbearbeiter : BausteinKuerzelBase
    {
        private Vallalia.Stamm.Sachbearbeiter.Sachbearbeiter sachbearbeiter;
        /// <summary>
        /// Marks that loading was attempted, so a user without a clerk number is not looked up
        /// again on every call.
        /// </summary>
        private bool sachbearbeiterLoadingChecked;

        internal BausteinKuerzelSachbearbeiter(BausteinKuerzelTyp typ) : base(typ) { }

        public override BausteinGruppen Gruppe { get { return BausteinGruppen.Sachbearbeiter; } }

        /// <summary>
        /// Gibt die Argumente zurück, die für diese Baustein-Kürzelart erlaubt sind.
        /// </summary>
        /// <returns>Jede Liste stellt eine Gruppe von Argumenten dar, die zusammen auftreten dürfen und anstelle von Parametern verwendet werden. Null-Werte sind in den einzelnen Gruppen nicht erlaubt. </returns>
        public override List<List<ArgumentenNamen>> GetAllowedArguments()
        {
            // This kind of shortcode accepts no arguments.
            return new List<List<ArgumentenNamen>>();
        }

        public override List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments)
        {
            var res = new List<string>();

            // Outside full authentication no load happens and the flag stays false, so a later
            // call in full mode still tries.
            if (!sachbearbeiterLoadingChecked && Security.AuthContext.Mode == Vallalia.Security.AuthenticationMode.Full)
            {
                sachbearbeiterLoadingChecked = true;
                var user = Security.AuthContext.GetAuthenticatedUser(baustein.VallaliaLw, false);
                // Only a positive SBNummer leads to a load, and it is cast to uint.
                if (user != null && user.SBNummer > 0)
                    sachbearbeiter = Stamm.Sachbearbeiter.SachbearbeiterManager.LoadSachbearbeiter<Stamm.Sachbearbeiter.Sachbearbeiter>(baustein.GetCentralOrg(), (uint)user.SBNummer);
            }

            // Without a clerk the result is a single empty entry.
            if (sachbearbeiter != null)
            {
                if (Typ == BausteinKuerzelTyp.SachbearbeiterNr)
                {
                    res.Add(sachbearbeiter.Nummer.ToString());
                }
                else if (Typ == BausteinKuerzelTyp.SachbearbeiterName)
                {
                    // Name comes from the address behind Adresscode; a missing code or address
                    // yields an empty string.
                    BausteinAnschrift anschrift = null;
                    if (!string.IsNullOrEmpty(sachbearbeiter.Adresscode))
                        anschrift = baustein.GetAnschrift(sachbearbeiter.Adresscode);
                    if (anschrift != null)
                        res.Add(anschrift.VbAdresse.Name);
                    else
                        res.Add(string.Empty);
                }
                else if (Typ == BausteinKuerzelTyp.SachbearbeiterVorname)
                {
                    BausteinAnschrift anschrift = null;
                    if (!string.IsNullOrEmpty(sachbearbeiter.Adresscode))
                        anschrift = baustein.GetAnschrift(sachbearbeiter.Adresscode);
                    if (anschrift != null)
                        res.Add(anschrift.VbAdresse.Vorname);
                    else
                        res.Add(string.Empty);
                }
                else if (Typ == BausteinKuerzelTyp.SachbearbeiterDurchwahl)
                {
                    res.Add(sachbearbeiter.Nebenstelle);
                }
                else res.Add(string.Format("Unbekannter Sachbearbeiterkürzel {0}!", Typ.Nummer));
            }
            else res.Add(string.Empty);

            return res;
        }

        /// <summary>
        /// Resets both fields so the next call on a reused instance loads the clerk again.
        /// </summary>
        protected internal override void ClearOnDispose()
        {
            base.ClearOnDispose();
            this.sachbearbeiter = null;
            sachbearbeiterLoadingChecked = false;
        }
    }
}
