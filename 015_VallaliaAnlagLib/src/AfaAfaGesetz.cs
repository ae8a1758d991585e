/*
 * Represents an AfA law that owns its AfA types and resolves them by Guid, old type number, Id or
 * tax directory label. Setting TimeStamp forwards the value to every owned type, so their
 * IsGueltig answers refer to the same day. Every lookup enumerates the owned collection, which
 * sorts by Bezeichnung first. When several types match, the first in that order is returned.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AfaAfaGesetz : Rechnungswesen.AfaGesetz
    {
        #region Felder

        /// <summary>
        /// Created in the constructor and never replaced; types reach it only through AddAfaAfaArt.
        /// </summary>
        readonly AfaAfaArtCollection afaArtCollection;

        #endregion

        #region Properties

        public AfaAfaGesetz()
        {
            afaArtCollection = new AfaAfaArtCollection();
        }

        /// <summary>
        /// The base value is set first and then copied to the types held at this moment. Types
        /// added later keep their own TimeStamp.
        /// </summary>
        public override DateTime TimeStamp
        {
            get
            {
                return base.TimeStamp;
            }
            set
            {
                base.TimeStamp = value;
                afaArtCollection.SetTimeStamp(value);
            }
        }

        /// <summary>
        /// Yields the types lazily in Bezeichnung order.
        /// </summary>
        public IEnumerable<AfaAfaArt> AfaArten
        {
            get
            {
                foreach (var item in afaArtCollection)
                {
                    yield return item;
                }
            }
        }

        public int AfaArtenCount
        {
           get
            {
                return afaArtCollection.AfaArtenCount;
            }
        }

        #endregion

        #region Operations
        public void AddAfaAfaArt(AfaAfaArt art)
        {
            if (art == null)
                throw new ArgumentNullException("art");
            afaArtCollection.Add(art);
        }

        /// <summary>
        /// Returns null when no held type has this AfaArtGuid.
        /// </summary>
        public AfaAfaArt FindAfaArt(Guid guid)
        {
            AfaAfaArt art = null;
            foreach (var item in afaArtCollection)
            {
                if (item.AfaArtGuid.Equals(guid))
                {
                    art = item;
                    break;
                }
            }
            return art;
        }

        /// <summary>
        /// Matches AlteAfaArtNr and skips types flagged IsFehlerhaft. An afaCode of zero or below
        /// never matches and gives null.
        /// </summary>
        public AfaAfaArt FindAfaArt(long afaCode)
        {
            AfaAfaArt art = null;
            foreach (var item in afaArtCollection)
            {
                if (afaCode > 0)
                {
                    if (item.AlteAfaArtNr.Equals(afaCode) && !item.IsFehlerhaft)
                    {
                        art = item;
                        break;
                    }
                }
            }
            return art;
        }

        /// <summary>
        /// An id of zero or below never matches, so types without a positive Id cannot be found
        /// this way.
        /// </summary>
        public AfaAfaArt FindAfaArtPerId(long id)
        {
            AfaAfaArt art = null;
            foreach (var item in afaArtCollection)
            {
                if (id > 0)
                {
                    if (item.Id == id)
                    {
                        art = item;
                        break;
                    }
                }
            }
            return art;
        }

        /// <summary>
        /// Uses an exact, case-sensitive match on BezSteuerlichesVerz; the first match in
        /// Bezeichnung order wins.
        /// </summary>
        internal AfaAfaArt FindAfaArt(string bezSteuerlichesVerz)
        {
            AfaAfaArt art = null;
            foreach (var item in afaArtCollection)
            {
                if (item.BezSteuerlichesVerz.Equals(bezSteuerlichesVerz))
                {
                    art = item;
                    break;
                }
            }
            return art;

        }

        /// <summary>
        /// Considers only types with IsSonderAfa set and a non-empty label.
        /// </summary>
        internal AfaAfaArt FindSonderAfaArt(string bezSteuerlichesVerz)
        {
            AfaAfaArt art = null;
            foreach (var item in afaArtCollection)
            {
                if (item.IsSonderAfa && !String.IsNullOrEmpty(item.BezSteuerlichesVerz) && item.BezSteuerlichesVerz.Equals(bezSteuerlichesVerz))
                {
                    art = item;
                    break;
                }
            }
            return art;

        }
        #endregion
    }
}
