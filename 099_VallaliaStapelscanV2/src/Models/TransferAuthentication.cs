using Vallalia.Portal.Proxy;
using System;
using System.Collections.Generic;

namespace Vallalia.Stapelscan.V2.Models
{
    /// <summary>Hilfklasse mit Daten zur Anmeldung am Skymaster-Scanservice oder am Kanzleiportal</summary>
    internal class TransferAuthentication
    {
        /// <summary>Aktuelle Format-Version.</summary>
        public const int CurrentVersion = 3;
        /// <summary>Konstruktor für ine Skymaster-Anmeldung</summary>
        /// <param name="kanzlei">Kanzleikurzname.</param>
        /// <param name="mandant">Mandannr.</param>
        /// <param name="kanzleiGuid">Lizenzkennung der Kanzlei.</param>
        /// <param name="service">URL des Skymaster-Scanservices</param>
        internal TransferAuthentication(String kanzlei, int mandant, Guid kanzleiGuid, String service)
        {
            this.Kanzlei = kanzlei;
            this.Mandant = mandant;
            this.KanzleiGuid = kanzleiGuid;
            this.Service = service;

            // Direct sign-in sets MaxStackSize to 0 and always allows colour scanning, because no
            // portal limits apply here.
            this.MaxStackSize = 0;
            this.ColorScanAllowed = true;
            // The sign-in type is fixed to Kanzlei for direct transfer; PortalUser and
            // PortalSessionId stay null.
            this.Art = PortalAnmeldungsart.Kanzlei;
            this.Transferart = SkymasterTransferart.DirektAnSkymaster;
        }

        /// <summary>Konstruktor für die Übergabe über das Kanzleiportal</summary>
        /// <param name="art"><see cref="PortalAnmeldungsart"/></param>
        /// <param name="kanzlei">Kanzleikurzname.</param>
        /// <param name="kanzleiGuid">Lizenzkennung der Kanzlei.</param>
        /// <param name="mandant">Mandannr.</param>
        /// <param name="portalUser">IOwin-Benutzername der Anmeldung am Kanzleiportal</param>
        /// <param name="portalSessionId"><see cref="PortalUserAuth.PortalSessionId"/></param>
        /// <param name="colorScanAllowed">Darf mit "Färben" oder "Farbe Seitenübergreifend" gescannt werden?</param>
        /// <param name="maxStackSize">Maximale Seitenzahl eines Sevenstacks.</param>
        internal TransferAuthentication(PortalAnmeldungsart art, String kanzlei, Guid kanzleiGuid, int mandant, String portalUser, String portalSessionId, Boolean colorScanAllowed, Int64 maxStackSize)
        {
            // Only a Kanzlei sign-in must carry a licence identifier; other sign-in types may pass
            // Guid.Empty.
            if( art == PortalAnmeldungsart.Kanzlei && kanzleiGuid == Guid.Empty )
            {
                throw new ArgumentNullException("kanzleiGuid", "Keine Kanzlei-Lizenzkennung angegeben.");
            }

            this.Art = art;
            this.Kanzlei = kanzlei;
            this.KanzleiGuid = kanzleiGuid;
            this.Mandant = mandant;
            this.PortalUser = portalUser;
            this.PortalSessionId = portalSessionId;
            this.ColorScanAllowed = colorScanAllowed;
            this.MaxStackSize = maxStackSize;
            // Portal transfer never sets Service, so it stays null on this path.
            this.Transferart = SkymasterTransferart.UeberPortal; 
        }

        /// <summary>Art der Datenübergabe</summary>
        public SkymasterTransferart Transferart { get; private set; }

        /// <summary>Kanzleikurzname. Leer bei 7Stack-Übergabe.</summary>
        public String Kanzlei { get; private set; }

        /// <summary>Mandantennr. Bei 7Stack-Anmeldung null.</summary>
        public Int32 Mandant { get; private set; }

        /// <summary>IOwin-Loginname des Kanzleiportalanmelders. Bei Local-Anmeldung null.</summary>
        public String PortalUser { get; private set; }

        /// <summary>URL des Kanzleiportal. Hartcodiert in <see cref="Vallalia.Portal.Proxy.PortalConnector"/></summary>
        public String PortalUrl { get { return PortalConnector.PortalServer; } }

        /// <summary>ID der Anmeldung am Kanzleiportal. Bei Local-Anmeldung null.</summary>
        public String PortalSessionId { get; private set; }

        /// <summary>Art der Anmeldung am Kanzleiportal</summary>
        public PortalAnmeldungsart Art { get; private set; }

        /// <summary>Lizenzkennung der Kanzlei. Bei 7Stack-Übergabe <see cref="Guid.Empty"/></summary>
        public Guid KanzleiGuid { get; private set; }

        /// <summary>URL des Skymaster-Scanservice</summary>
        public String Service { get; private set; }

        /// <summary>Flag, ob Farbseitenscanner benutzt werden darf</summary>
        public Boolean ColorScanAllowed { get; private set; }

        /// <summary>Maximale Anzahl Seiten im Stack, bei 7Stack-Anmeldung null.</summary>
        public Int64 MaxStackSize { get; private set; }

        /// <summary>Setzt die neue ID der Kanzleiportal-Anmeldung.</summary>
        /// <param name="session">Neue ID.</param>
        public void SetNewPortalSessionId(String session)
        {
            // The session ID can be replaced after construction so the same object can be reused
            // after signing in to the portal again; no check is made for null.
            this.PortalSessionId = session;
        }
    }
}
