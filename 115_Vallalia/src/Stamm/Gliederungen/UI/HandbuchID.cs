/*
 * Holds one text id with its line type and description, which are fixed at construction. Its list
 * of valid Kontenplan numbers is filled afterwards by the CSV reader. KontenplaeneString joins
 * that list into a comma-separated text on its first read and caches the result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Vallalia.Stamm.Gliederungen.UI
{
    [Serializable]
    [DebuggerDisplay("TextID: {TextID}, ZeilenTyp: {ZeilenTyp}, Kontenpl. Anz. {ValidKontenplaene.Count}, Bezeichnung: {Bezeichnung}")]
    internal class HandbuchID
    {
        private readonly uint textID;
        private readonly string zeilenTyp;
        private readonly string bezeichnung;
        /// <summary>
        /// Only the reference is readonly. Callers add numbers to the list after construction.
        /// </summary>
        private readonly List<uint> validKontenplaene;
        /// <summary>
        /// Stays null until KontenplaeneString is first read. After that the cached text no longer
        /// follows changes to the list.
        /// </summary>
        private string kontenplaeneString;

        internal HandbuchID(uint textID, string zeilenTyp, string bezeichnung)
        {
            this.textID = textID;
            this.zeilenTyp = zeilenTyp;
            this.bezeichnung = bezeichnung;
            this.validKontenplaene = new List<uint>();
        }

        public uint TextID
        {
            get { return textID; }
        }

        public string ZeilenTyp
        {
            get { return zeilenTyp; }
        }

        public string Bezeichnung
        {
            get { return bezeichnung; }
        }

        public List<uint> ValidKontenplaene
        {
            get { return this.validKontenplaene; }
        }

        public string KontenplaeneString
        {
            get
            {
                if (this.kontenplaeneString == null)
                {
                    this.kontenplaeneString = string.Empty;
                    foreach (var i in this.ValidKontenplaene)
                    {
                        this.kontenplaeneString += i.ToString() + ", ";
                    }
                    // For [100, 200] the loop builds "100, 200, " and the Remove drops the
                    // trailing ", " to give "100, 200". An empty list leaves an empty string,
                    // which is not null, so it is not rebuilt on later reads.
                    if (!string.IsNullOrEmpty(this.kontenplaeneString))
                    {
                        this.kontenplaeneString = this.kontenplaeneString.Remove(this.kontenplaeneString.Length - 2);
                    }
                }
                return this.kontenplaeneString;
            }
        }
    }
}
