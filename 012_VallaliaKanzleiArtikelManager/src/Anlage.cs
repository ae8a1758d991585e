/*
 * Serializable attachment of an article that adds a path and shows the inherited file name as its
 * text.
 */
using System;

namespace Vallalia.Kanzlei.ArtikelManager
{
	[Serializable]
    public class Anlage : ArtikelAnlage
    {
        private string _pfad;

        public string Pfad { get => _pfad; set => _pfad = value; }

        public override string ToString()
        {
            return this.Anlage.Dateiname;
        }

		public Anlage() : base()
		{
		}

    }
}
