/*
 * Pairs an index number with a Vallalia.Stamm.Konto and a fixed MissingAutoTypes value, and raises
 * change notifications for data binding. An instance is built either from an existing Sachkonto,
 * whose Nummer becomes the index number and locks it, or from a free index number that stays
 * editable. Instances sort by IndexNr.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Vallalia.Rechnungswesen
{
    [DebuggerDisplay("IndexNr: {IndexNr}, KontoNr: {KontoNr}")]
	public sealed class MissingZugeordnet : INotifyPropertyChanged, IComparable<MissingZugeordnet>
    {
        private Sachkonto existingKonto;
        private readonly MissingAutoTypes autoType;
        private string indexNr;
        private Vallalia.Stamm.Konto vbKonto;

        /// <summary>
        /// existingKonto must not be null here, since its Nummer is read at once; with it set, any
        /// later change to IndexNr throws.
        /// </summary>
        internal MissingZugeordnet(Sachkonto existingKonto, Vallalia.Stamm.Konto vbKonto, MissingAutoTypes autoType)
        {
            this.existingKonto = existingKonto;
            this.vbKonto = vbKonto;
            indexNr = existingKonto.Nummer;
            this.autoType = autoType;
        }
        /// <summary>
        /// existingKonto stays null, so IndexNr remains editable until ExistingKonto is assigned.
        /// </summary>
        internal MissingZugeordnet(string indexNr, Vallalia.Stamm.Konto vbKonto, MissingAutoTypes autoType)
        {
            this.indexNr = indexNr;
            this.vbKonto = vbKonto;
            this.autoType = autoType;
        }

        public string IndexNr
        {
            get { return indexNr; }
            set
            {
                if(indexNr != value)
                {
                    // Assigning the current value again returns before this check, so only a real
                    // change throws.
                    if(existingKonto != null)
                    {
                        throw new InvalidOperationException("Bei einem existierendem Pg Konto darf die Indexnummer nicht geändert werden.");
                    }
                    indexNr = value;
                    OnPropertyChanged("IndexNr");
                }
            }
        }

        public long KontoNr
        {
            // Throws when vbKonto is null, unlike the label properties, which fall back to an
            // empty string.
            get { return (long)vbKonto.Nummer; }
        }

        public string Bezeichnung
        {
            get
            {
                if(existingKonto != null)
                {
                    // The Sachkonto's current label takes precedence over the Konto's label.
                    return existingKonto.CurrentDaten.BezeichnungFibu;
                }
                else if(vbKonto != null)
                {
                    return vbKonto.BezeichnungFibu;
                }
                return string.Empty;
            }
        }

        public string BezeichnungVbKonto
        {
            get
            {
                if (vbKonto != null)
                {
                    return vbKonto.BezeichnungFibu;
                }
                return string.Empty;
            }

        }

        public Sachkonto ExistingKonto
        {
            get { return existingKonto; }
            // Raises no notification, yet setting a non-null value locks IndexNr from then on.
            internal set { existingKonto = value; }
        }

        public Vallalia.Stamm.Konto VbKonto
        {
            get { return vbKonto; }
            internal set
            {
                // Every property that reads vbKonto is announced, so bound views refresh KontoNr
                // and both labels together.
                vbKonto = value;
                OnPropertyChanged("VbKonto");
                OnPropertyChanged("KontoNr");
                OnPropertyChanged("BezeichnungVbKonto");
                OnPropertyChanged("Bezeichnung");
            }
        }

        public MissingAutoTypes AutoType
        {
            get { return autoType; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public int CompareTo(MissingZugeordnet other)
        {
            // Uses culture-sensitive string order, not numeric order, so "10" sorts before "9"; a
            // null IndexNr on this instance throws.
            return IndexNr.CompareTo(other.IndexNr);
        }
    }
}
