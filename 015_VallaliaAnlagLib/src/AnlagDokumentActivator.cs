/*
 * Opens the Anlag application for a document stored with a Wirtschaftsgut or an AfaLog entry. The
 * public Show overloads open a ManagerPool for the drive, load or take the container, and hand it
 * to the private Show. The private Show finds the owning Mandant, lets CheckMandant resolve its
 * number and authenticate, and only on success calls StartAnlag. StartAnlag maps the property name
 * to a data source and launches the executable with the encoded mandant number and record ids.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

using Vallalia.ApplicationServices;
using Vallalia.Rechnungswesen;
using DrariRia;
using Vallalia.Security.Authorization;
using Vallalia.Security;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Provides functionality to manage documents related to the Anlag application,
    /// such as starting the application for specific documents and enforcing mandant-specific
    /// permissions.
    /// </summary>
    public sealed class AnlagDokumentActivator : Vallalia.ComponentModel.DokumentActivator
    {
        private string laufwerk;

        private IWin32Window parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnlagDokumentActivator"/> class.
        /// </summary>
        /// <param name="laufwerk">The drive or database connection identifier used by the application.</param>
        /// <param name="parentWindow">The parent window used for dialogs and modal operations.</param>
        public AnlagDokumentActivator(string laufwerk, IWin32Window parentWindow)
            : base(laufwerk)
        {
            this.parent = parentWindow;
            this.laufwerk = laufwerk;
        }

        /// <summary>
        /// Determines whether the activator supports non-modal execution.
        /// </summary>
        public override bool NonModalSupported
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Shows the document or related object based on its container identifier and property name.
        /// </summary>
        /// <param name="containerId">The identifier of the container object.</param>
        /// <param name="propertyName">The property name indicating what should be shown (e.g., "Dokument").</param>
        public override void Show(long containerId, string propertyName)
        {
            // An id of 0, or a null or empty property name, is rejected before any pool is opened.
            if (containerId == 0)
            {
                throw new ArgumentException("containerId darf nicht 0 sein");
            }
            if (String.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }
            // The property name decides which manager loads the container. The pool is disposed
            // when Show returns, after the start has been requested.
            using (ManagerPool pool = new ManagerPool(laufwerk))
            {
                if (propertyName == "Dokument")
                {
                    Vallalia.Rechnungswesen.WgDokument wgdok = pool.GetManager<Vallalia.Rechnungswesen.WgDokumentManager>().LoadFull<Vallalia.Rechnungswesen.WgDokument>(containerId);
                    this.Show(wgdok, propertyName, pool);
                }
                else if (propertyName == "AfaDok" || propertyName == "QuellDatei")
                {
                    Vallalia.Rechnungswesen.AfaLog afaLog = null;
                    afaLog = pool.GetManager<Vallalia.Rechnungswesen.AfaLogManager>().LoadFull<Vallalia.Rechnungswesen.AfaLog>(containerId);
                    this.Show(afaLog, propertyName, pool);
                }
                else
                {
                    throw new ArgumentException("PropertyName ungültig", "propertyName");
                }
            }
        }

        /// <summary>
        /// Shows the specified document container using propertyName to resolve the proper handling.
        /// </summary>
        /// <param name="dokContainer">The document container object to display or start handling for.</param>
        /// <param name="propertyName">The property name describing the container type.</param>
        public override void Show(BaseObject dokContainer, string propertyName)
        {
            using (ManagerPool pool = new ManagerPool(this.laufwerk))
            {
                this.Show(dokContainer, propertyName, pool);
            }
        }

        /// <summary>
        /// Does nothing when the Mandant cannot be loaded or authentication fails; only unknown
        /// names and containers of the wrong type raise exceptions.
        /// </summary>
        private void Show(BaseObject dokContainer, string propertyName, ManagerPool pool)
        {
            if (dokContainer == null)
            {
                throw new ArgumentNullException("dokContainer");
            }
            if (propertyName == "Dokument")
            {
                WgDokument wgdok = dokContainer as Vallalia.Rechnungswesen.WgDokument;
                if (wgdok != null)
                {
                    AfaWirtschaftsgut wg = null;
                    DrariRia.MandantManager mandMgr = pool.GetManager<DrariRia.MandantManager>();
                    AfaWirtschaftsgutManager wgMgr = pool.GetManager<AfaWirtschaftsgutManager>();
                    // The Mandant id is read through the document's Wirtschaftsgut, and that
                    // Wirtschaftsgut's Nummer becomes the /wg argument.
                    wg = wgMgr.LoadWirtschaftsgut(wgdok.WirtschaftsgutId);
                    long mandId = wgMgr.LoadMandantId(wg.Id);
                    Mandant sMand = mandMgr.LoadMandant<Mandant>(mandId);
                    if (sMand != null)
                    {
                        int mandNr;
                        if (CheckMandant(sMand, pool, out mandNr))
                        {
                            // For document requests logId stays 0, while for AfaLog requests wgNr
                            // stays 0.
                            this.StartAnlag(Convert.ToUInt32(mandNr), propertyName, wg.Nummer, 0);
                        }
                    }
                }
                else
                {
                    throw new ArgumentException("Es werden nur Objekte vom Typ " + typeof(Vallalia.Rechnungswesen.WgDokument).Name + " unterstüzt.", "dokContainer");
                }
            }
            else if (propertyName == "AfaDok" || propertyName == "QuellDatei")
            {
                Vallalia.Rechnungswesen.AfaLog afaLog = dokContainer as Vallalia.Rechnungswesen.AfaLog;
                if (afaLog != null)
                {
                    Mandant sMand = pool.GetManager<DrariRia.MandantManager>().LoadMandant<DrariRia.Mandant>(afaLog.MandantId);
                    if (sMand != null)
                    {
                        int mandNr;
                        if (this.CheckMandant(sMand, pool, out mandNr))
                        {
                            // This branch passes the mandNr found by CheckMandant.
                            this.StartAnlag(Convert.ToUInt32(mandNr), propertyName, 0, afaLog.Id);
                        }
                    }
                }
                else
                {
                    throw new ArgumentException("Es werden nur Objekte vom Typ " + typeof(Vallalia.Rechnungswesen.AfaLog).Name + " unterstüzt.", "dokContainer");
                }
            }
            else
            {
                throw new ArgumentException("PropertyName ungültig", "propertyName");
            }
        }

        private bool CheckMandant(Mandant stammMand, ManagerPool pool, out int mandNr)
        {
            // Uses the number under which the pool's standard firm is registered for this Mandant,
            // falling back to the Mandant's own Nummer when the lookup gives less than 1. Callers
            // convert the result to uint, which throws for a negative value.
            mandNr = stammMand.Firmen.GetNummerForFirmaId(pool.StandardFirmaId, false);
            if (mandNr < 1)
            {
                mandNr = stammMand.Nummer;
            }
            // Authenticate receives the parent window and the resolved number; a false result
            // makes the caller skip the start.
            if (!AuthAgent.GetAgent(this.laufwerk).Authenticate(parent, Convert.ToUInt32(mandNr), MandantenPasswort.Prophet))
            {
                return false;
            }
            return true;
        }

        private void StartAnlag(uint mandNr, string propertyName, long wgNr, long logId)
        {
            // dataSource stays Normal for any name other than the three handled ones.
            int dataSource = (int)Auswertung.DataSource.Normal;
            if (propertyName == "Dokument")
            {
                dataSource = (int)Auswertung.DataSource.WgDokumente;
            }
            else if (propertyName == "AfaDok" || propertyName == "QuellDatei")
            {
                dataSource = (int)Auswertung.DataSource.AfaLog;
            }
            // /s carries the encoded mandant number, and /asp whether AuthContext.Mode equals
            // AuthenticateServerUsingAnmeldung, formatted as True or False. /d carries the data
            // source as an integer, while /log and /wg carry the record ids.
            AppStarter.Start(
                Path.Combine(Vallalia.Config.Winmenue.LocalAssemblyDir, "Vallalia.Anlag.exe"),
                string.Format(
                    "/s:{0} /asp:{1} /d:{2} /log:{3} /wg:{4}",
                    new object[] { 
                        Encode(mandNr),
                        Vallalia.Security.AuthContext.Mode == AuthenticationMode.AuthenticateServerUsingAnmeldung,
                        dataSource,
                        logId.ToString(),
                        wgNr.ToString()}), 
                true, 
                15000);
        }

        /// <summary>
        /// Swaps byte 0 with byte 2 and byte 1 with byte 3 in machine byte order, then XORs each
        /// byte with a fixed constant. Applying the same XORs first and the same swaps second
        /// restores the input.
        /// </summary>
        private static uint Encode(uint mand)
        {
            byte[] arr = BitConverter.GetBytes(mand);
            byte b = arr[0];
            arr[0] = arr[2];
            arr[2] = b;
            b = arr[1];
            arr[1] = arr[3];
            arr[3] = b;
            arr[0] = (byte)(arr[0] ^ 0x28);
            arr[1] = (byte)(arr[1] ^ 12);
            arr[2] = (byte)(arr[2] ^ 0x19);
            arr[3] = (byte)(arr[3] ^ 0x20);
            return BitConverter.ToUInt32(arr, 0);
        }
    }
}
