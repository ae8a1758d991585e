/*
 * Event data for a request to supply address information: a handler fills in whichever settable
 * members it can (code, Adresse, person id or Person, the account flag, the BausteinAnschriftTypen
 * value). Only Adresstyp is fixed when the object is built. Every other member starts as null,
 * false or zero, so a handler that sets nothing leaves those defaults in place.
 */
using System;
using Vallalia.Beratung.Objects;
using Vallalia.Stamm;
using DrariRia;

namespace Vallalia.Beratung
{
    [Serializable]
    public class AdresscodeNeededEventArgs : EventArgs
    {
        string adresscode = null;
        Adresse adresse = null;
        bool isPersonenkontoAdr = false;
        long personId = 0L;
        Person person = null;
        /// <summary>
        /// Readonly and assigned only by a constructor; the parameterless constructor passes
        /// Adressentypen.Default.
        /// </summary>
        readonly Adressentypen adresstyp;
        BausteinAnschriftTypen pgUseAnschrift;

        public AdresscodeNeededEventArgs()
            : this(Adressentypen.Default)
        {
        }

        public AdresscodeNeededEventArgs(Adressentypen adresstyp)
        {
            this.adresstyp = adresstyp;
        }

        public string Adresscode
        {
            get { return adresscode; }
            set { adresscode = value; }
        }

        public Adresse Adresse
        {
            get { return adresse; }
            set { adresse = value; }
        }

        public bool IsPersonenkontoAdr
        {
            get { return isPersonenkontoAdr; }
            set { isPersonenkontoAdr = value; }
        }

        public long PersonId
        {
            get { return personId; }
            set { personId = value; }
        }

        public Person Person
        {
            get { return person; }
            set { person = value; }
        }

        public BausteinAnschriftTypen PgUseAnschrift
        {
            get { return pgUseAnschrift; }
            set { pgUseAnschrift = value; }
        }

        public Adressentypen Adresstyp
        {
            get { return adresstyp; }
        }
    }
}
