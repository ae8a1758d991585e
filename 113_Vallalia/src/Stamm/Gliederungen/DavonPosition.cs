/*
 * Models a numbered Davon position with its text, an AnzeigenIn setting and a list of exceptions.
 * Each exception pairs a MandantRechtsForm with its own AnzeigenIn value. DavonPositionManager
 * fills these objects from the database and builds the exceptions through
 * DavonPositionAusnahme.FromString.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Stamm.Gliederungen
{
    [Serializable]
    public class DavonPosition
    {
        /// <summary>
        /// Created once in the constructor and exposed only through a getter, so callers fill it
        /// with Ausnahmen.Add rather than replacing the list.
        /// </summary>
        private readonly List<DavonPositionAusnahme> ausnahmen;

        private AnzeigenIn anzeigenIn;

        private int nummer = 0;

        private string davontext;

        public DavonPosition()
        {
            this.ausnahmen = new List<DavonPositionAusnahme>();
        }

        /// <summary>
        /// Nummer der Davon-Position
        /// </summary>
		public int Nummer
		{
			get { return this.nummer; }
			set { this.nummer = value; }
		}

        /// <summary>
        /// Text der Davon-Position
        /// </summary>
		public string Davontext
		{
			get { return this.davontext; }
			set { this.davontext = value; }
		}

        /// <summary>
        /// Anzeigen In Zuordnung
        /// </summary>
		public AnzeigenIn AnzeigenIn
		{
			get { return this.anzeigenIn; }
			set { this.anzeigenIn = value; }
		}

        /// <summary>
        /// Ausnahmen und Ausnahme Zuordnungen für die Davon-Position
        /// </summary>
		public List<DavonPositionAusnahme> Ausnahmen
		{
			get { return this.ausnahmen; }
		}
    }

    [Serializable]
    public class DavonPositionAusnahme
    {
        private MandantRechtsForm rechtsform;

        private AnzeigenIn anzeigenIn;

        public AnzeigenIn AnzeigenIn
        {
            get { return this.anzeigenIn; }
            set { this.anzeigenIn = value; }
        }

        public MandantRechtsForm Rechtsform
        {
            get { return this.rechtsform; }
            set { this.rechtsform = value; }
        }

        /// <summary>
        /// Parses one entry of the form 'rechtsform;anzeigenIn' and ignores any parts after the
        /// second. Returns null for null or whitespace input, for fewer than two parts, or when
        /// either part is not an integer. For example, '3;1' gives Rechtsform (MandantRechtsForm)3
        /// and AnzeigenIn (AnzeigenIn)1, while '3' or 'a;1' give null. The enum casts do not check
        /// that the number is a defined member.
        /// </summary>
        internal static DavonPositionAusnahme FromString(string ausnahme)
        {
            DavonPositionAusnahme dpa = null;
            if (string.IsNullOrWhiteSpace(ausnahme) == false)
            {
                string[] parts = ausnahme.Split(';');
                if (parts.Length >= 2)
                {
                    if (int.TryParse(parts[0], out int rechtsForm) && int.TryParse(parts[1], out int anzeigenIn))
                    {
                        dpa = new DavonPositionAusnahme();
                        dpa.AnzeigenIn = (AnzeigenIn)anzeigenIn;
                        dpa.Rechtsform = (MandantRechtsForm)rechtsForm;
                    }
                }
            }
            return dpa;
        }
    }
}
