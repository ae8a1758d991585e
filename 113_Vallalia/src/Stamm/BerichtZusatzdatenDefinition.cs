/*
 * Describes one kind of additional report value: its number, label, format string and kind, as
 * plain settable properties with no checks. The number is the key BerichtZusatzdatenCollection
 * indexes by, so one collection must not contain two definitions with the same number.
 */
using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// BerichtZusatzdatenDefinition.
    /// </summary>
    [Serializable]
    public class BerichtZusatzdatenDefinition
    {
        /// <summary>
        /// Key for BerichtZusatzdatenCollection.TryGetNummer; a duplicate makes that collection's
        /// Dictionary.Add throw.
        /// </summary>
        private int nummer;
        private string bezeichnung;
        private string format;
        private BerZusatzWerteArten art;
        /// <summary>
        /// nummer.
        /// </summary>
        public int Nummer
        {
            get { return nummer; }
            set { nummer = value; }
        }
        /// <summary>
        /// bezeichnung.
        /// </summary>
        public string Bezeichnung
        {
            get { return bezeichnung; }
            set { bezeichnung = value; }
        }
        /// <summary>
        /// format.
        /// </summary>
        public string Format
        {
            get { return format; }
            set { format = value; }
        }
        /// <summary>
        /// art.
        /// </summary>
        public BerZusatzWerteArten Art
        {
            get { return art; }
            set { art = value; }
        }
    }
}
