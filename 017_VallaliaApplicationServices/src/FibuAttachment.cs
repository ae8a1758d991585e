/*
 * Mandant attachment for bookkeeping entries. Erfassungsart is a typed view of the inherited
 * ProgId, so the two always hold the same number. The overridden properties only pass through to
 * the base and add browsing attributes. ToString joins the identifying fields into one line.
 */
namespace Vallalia.ApplicationServices
{
    using System;
    using System.ComponentModel;

    [Serializable]
    public class FibuAttachment : MandantAttachment
    {
        /// <summary>
        /// The cast doesn't check the value: a ProgId of -5 reads back as (Erfassungsarten)-5,
        /// which prints as -5 in ToString.
        /// </summary>
        public Erfassungsarten Erfassungsart
        {
            get { return (Erfassungsarten)this.ProgId; }
            set { this.ProgId = (int)value; }
        }

        [EditorBrowsable(), Browsable(true)]
        public override long Erfassungsnummer {get => base.Erfassungsnummer; set => base.Erfassungsnummer = value;}

        [EditorBrowsable(), Browsable(true)]
        [CLSCompliant(false)]
        public override ulong Kontonummer { get => base.Kontonummer; set => base.Kontonummer = value; }

        [EditorBrowsable(), Browsable(true)]
        [CLSCompliant(false)]
        public override ulong Gegenkonto { get => base.Gegenkonto; set => base.Gegenkonto = value; }

        [EditorBrowsable(), Browsable(true)]
        public override int Zeitraumsnummer { get => base.Zeitraumsnummer; set => base.Zeitraumsnummer = value; }

        public string Belegnummer {get;set;}

        public override string ToString()
        {
            return $"Fibu-Anhang Id {Id}, Mandant {MdNummer}, Herkunft: {Herkunft}, ZR: {Zeitraumsnummer}, Erf.: {Erfassungsart} {Erfassungsnummer}, BelegNr.: {Belegnummer}, Name: '{Name}'";
        }
       
        [Serializable]
        public enum Erfassungsarten
        {
            Undefiniert = 0,
            Normal = 1,
            Umbuchung = 3,
            JVZ_EB = 4,
            SteuerbilanzUmbuchung = 5,
        }
    }
}
