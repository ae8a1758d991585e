using System;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Einmalige Zuordnung von Addison-Werten (hier nur den AfaTypen) zu den eigenen Werten
    /// </summary>
    public class AddisonAfaArt
    {
        private Guid vallaliaGuid;
        private string addisonBezeichnung;

        private List<decimal> afaProzente;

        /// <summary>
        /// Keeps the given list itself, so later changes made by the caller show through
        /// AfaProzente.
        /// </summary>
        public AddisonAfaArt(Guid vallaliaGuid, string addisonAfaArt, List<decimal> afaProzente)
        {
            this.vallaliaGuid = vallaliaGuid;
            addisonBezeichnung = addisonAfaArt;
            this.afaProzente = afaProzente;
        }

        /// <summary>
        /// Eigene AfA-Guid
        /// </summary>
        public Guid VallaliaGuid
        {
            get { return vallaliaGuid; }
            set { vallaliaGuid = value; }
        }

        /// <summary>
        /// Addison-Bezeichnung
        /// </summary>
        public string AddisonBezeichnung
        {
            get { return addisonBezeichnung; }
            set { addisonBezeichnung = value; }
        }

        /// <summary>
        /// AfA-Steuer-Prozente des AfA-Typ
        /// </summary>
        public List<decimal> AfaProzente
        {
            get { return afaProzente; }
            set { afaProzente = value; }
        }
    }
}
