using System;
using System.Collections.Generic;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Equal means the same BereichNr and the same Adresscode ignoring case. It implements both
    /// interfaces, so it works for BereichAdresse and for any IBereichAdresseKey.
    /// </summary>
    public class BereichAdresseComparer
        : IEqualityComparer<BereichAdresse>
        , IEqualityComparer<IBereichAdresseKey>
    {
        /// <summary>
        /// The constructor is private and only Key is created. Mode None has no branch and would
        /// reach NotImplementedException.
        /// </summary>
        private enum CompareMode 
        { 
            None,
            Key
        }

        private readonly CompareMode mode;

        private BereichAdresseComparer( CompareMode mode )
        {
            this.mode = mode;
        }

        /// <summary>
        /// Vergleich auf die Felder bereichNr und adresscode.
        /// </summary>
        public static readonly BereichAdresseComparer Key = new BereichAdresseComparer(CompareMode.Key);

        /// <summary>
        /// Prüft ob der übergebene Eintrag exakt den übergebenen Schlüsseldaten entspricht.
        /// </summary>
        /// <param name="adresse">Eintrag der Bereichadressen, darf null sein, in diesem Fall gibt 
        /// die Methode zurück ob bereichNr und adresscode leere Geltungsbereiche haben</param>
        /// <param name="bereichNr">Wert für die BereichNr.</param>
        /// <param name="adresscode">Wert für Adresscode.</param>
        /// <returns>Ergebnis des Vergleichs</returns>
        public static bool KeyEquals(IBereichAdresseKey adresse, int bereichNr, string adresscode)
        {
            
            // A null entry matches only the empty key: BereichNr 0 with a null or empty code.
            if ( adresse == null )
                return bereichNr == 0 && string.IsNullOrEmpty( adresscode );
            return adresse.BereichNr == bereichNr && string.Equals( adresse.Adresscode, adresscode, StringComparison.OrdinalIgnoreCase );
        }

        #region IEqualityComparer<IBereichAdresseKey> Members

        public bool Equals( IBereichAdresseKey x, IBereichAdresseKey y )
        {
            // Two nulls are equal; a null never equals a non-null.
            if(x==null || y==null)
                return x==y;
            switch(mode)
            {
                case CompareMode.Key:
                    return x.BereichNr==y.BereichNr && string.Equals( x.Adresscode, y.Adresscode, StringComparison.OrdinalIgnoreCase );
            }
            throw new NotImplementedException();
        }

        public int GetHashCode( IBereichAdresseKey obj )
        {
            if ( obj == null )
                return 0;
            switch ( mode )
            {
                case CompareMode.Key:
                    // The hash ignores case like Equals, so "ab" and "AB" share a bucket.
                    // A null Adresscode hashes as 0, since StringComparer.OrdinalIgnoreCase
                    // throws ArgumentNullException for null.
                    return obj.BereichNr.GetHashCode() ^ ( obj.Adresscode == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode( obj.Adresscode ) );
            }
            throw new NotImplementedException();
        }

        #endregion
        #region IEqualityComparer<BereichAdresse> Members

        public bool Equals( BereichAdresse x, BereichAdresse y )
        {
            // BereichAdresse implements IBereichAdresseKey, so a non-null argument never casts to
            // null.
            return Equals(x as IBereichAdresseKey, y as IBereichAdresseKey);
        }

        public int GetHashCode( BereichAdresse obj )
        {
            return GetHashCode(obj as IBereichAdresseKey);
        }

        #endregion
    }

    /// <summary>
    /// Repräsentiert Einträge der Bereichsadresse.
    /// Z. B. eine Ländertabelle, die Staaten sind.
    /// </summary>
    /// <remarks>Siehe Synchregeln Bereich_Laender.</remarks>
    [Serializable()]
    public class BereichAdresseSelection
        : ComponentModel.BindingListView<BereichAdresse>
    {
        public BereichAdresseSelection()
        {
        }

        /// <summary>
        /// The sequence is copied into a new List before it is passed to the base.
        /// </summary>
        public BereichAdresseSelection( IEnumerable<BereichAdresse> list )
            : base( new List<BereichAdresse>(list) )
        {
        }

        /// <summary>
        /// Linear scan by key, so each insert costs O(n). Null is never reported as contained.
        /// </summary>
        public bool Contains( BereichAdresse adresse )
        {
            if ( adresse == null )
                return false;
            return List.Exists( delegate ( BereichAdresse adr )
            {
                return BereichAdresseComparer.Key.Equals( adr, adresse );
            } );
        }


        /// <summary>
        /// Prüft ob der gesamte Bereich gleich ist, d.h. alle Items
        /// haben dieselbe BereichNr.
        /// </summary>
        /// <returns><c>true</c> wenn keine oder alle Items die selbe BereichNr haben, <c>false</c> sonst.</returns>
        public bool SingleBereich
        {
            get
            {
                if ( this.Count == 0 )
                    return true;
                // -1 marks that no item has been seen yet.
                int bereichNr = -1;
                foreach ( BereichAdresse adr in List )
                {
                    if ( bereichNr == -1 )
                        bereichNr = adr.BereichNr;
                    else if ( adr.BereichNr != bereichNr )
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Inserting an item whose key already exists is silently ignored, so Count stays the same.
        /// This keeps the selection free of duplicates.
        /// </summary>
        protected override void InsertItem( int index, BereichAdresse item )
        {
            if ( Contains( item ) )
                return;
            base.InsertItem( index, item );
        }
    }
}
