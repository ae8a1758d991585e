/*
 * Base for a set of capital values kept per Kontenart, split into an equity side and a debt side,
 * each with a sum value owned by the container. Values are made through
 * CreateEntwicklungEigenkapital and CreateEntwicklungFremdkapital. These register each new value
 * in its side's dictionary and subscribe to its PropertyChanged event, and any such event
 * recomputes that side's sum from all stored values. The Get methods look values up and the All
 * methods return sorted copies. Every lookup and create first rejects an invalid Kontenart or one
 * from the wrong side.
 */
namespace Vallalia.Rechnungswesen.KKE
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Ein generischer Container für KKE-Werte.
    /// </summary>
    [Serializable()]
    [SuppressMessage("Microsoft.Design", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    public abstract class KKEWertContainer
    {
        /// <summary>
        /// Only stores the Mandant and does not register the container with it; for partner
        /// containers, KKEMandant.AddGesellschafter does that.
        /// </summary>
        internal KKEWertContainer(KKEMandant mandant)
        {
            if (mandant == null)
                throw new ArgumentNullException("mandant");

            this.entwicklungEigenkapital = new Dictionary<KKEKontenarten, KKEWertEigenkapital>();
            // The sums carry the Invalid Kontenart and are kept apart from the dictionaries, which
            // hold only values made by the Create methods.
            this.summeEigenkapital = new KKEWertEigenkapital(this, KKEKontenarten.Invalid);
            this.entwicklungFremdkapital = new Dictionary<KKEKontenarten, KKEWertFremdkapital>();
            this.summeFremdkapital = new KKEWertFremdkapital(this, KKEKontenarten.Invalid);
            this.mandant = mandant;
        }

        #region annotations
        private readonly KKEMandant mandant;
        private readonly Dictionary<KKEKontenarten, KKEWertEigenkapital> entwicklungEigenkapital;
        private readonly KKEWertEigenkapital summeEigenkapital;
        private readonly Dictionary<KKEKontenarten, KKEWertFremdkapital> entwicklungFremdkapital;
        private readonly KKEWertFremdkapital summeFremdkapital;
        #endregion

        /// <summary>
        /// Ruft den Container mit den Mandanten ab.
        /// </summary>
        public KKEMandant Mandant
        {
            get { return this.mandant; }
        }

        /// <summary>
        /// Ruft die Summe der Eigenkapital-Wertentwicklung ab.
        /// </summary>
        /// <remarks>
        /// Der Parameter <i>kontenart</i> soll die Konstante <see cref="KKEKontenarten.Invalid"/> besitzen.
        /// </remarks>
        public KKEWertEigenkapital SummeEigenkapital
        {
            get { return this.summeEigenkapital; }
        }

        /// <summary>
        /// Ruft die Summe der Fremdkapital-Wertentwicklung ab.
        /// </summary>
        /// <remarks>
        /// Der Parameter <i>kontenart</i> soll die Konstante <see cref="KKEKontenarten.Invalid"/> besitzen.
        /// </remarks>
        public KKEWertFremdkapital SummeFremdkapital
        {
            get { return this.summeFremdkapital; }
        }

        /// <summary>
        /// Ruft die Eigenkapital-Wertentwicklung der gewünschten Kontenart ab.
        /// </summary>
        /// <returns><i>null</i>, falls es keine Wertentwicklung für die angegebene Kontenart gibt.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public KKEWertEigenkapital GetEntwicklungEigenkapital(KKEKontenarten kontenart)
        {
            // Checks run in a fixed order: an invalid Kontenart throws first, then a debt
            // Kontenart, and only a valid equity Kontenart reaches the lookup.
            if (!kontenart.IsValid)
                throw new ArgumentException("Es wurde keine Kontenart angegeben.", "kontenart");

            if (kontenart.IsFremdkapital)
                throw new ArgumentException("Es wurde eine Fremdkapitalkontenart angegeben.", "kontenart");

            KKEWertEigenkapital wert;
            // TryGetValue leaves wert null when no value was created for this Kontenart, which
            // gives the documented null result instead of a KeyNotFoundException.
            this.entwicklungEigenkapital.TryGetValue(kontenart, out wert);

            return wert;
        }

        /// <summary>
        /// Ruft die Fremdkapital-Wertentwicklung der gewünschten Kontenart ab.
        /// </summary>
        /// <returns><i>null</i>, falls es keine Wertentwicklung für die angegebene Kontenart gibt.</returns>
        public KKEWertFremdkapital GetEntwicklungFremdkapital(KKEKontenarten kontenart)
        {
            if (!kontenart.IsValid)
                throw new ArgumentException("Es wurde keine Kontenart angegeben.", "kontenart");

            // Mirror of the equity check: here an equity Kontenart is the rejected side.
            if (!kontenart.IsFremdkapital)
                throw new ArgumentException("Es wurde eine Eigenkapitalkontenart angegeben.", "kontenart");

            KKEWertFremdkapital wert;
            this.entwicklungFremdkapital.TryGetValue(kontenart, out wert);

            return wert;
        }

        /// <summary>
        /// Erstellt ein neues Eigenkapitalkonto für die gewünschte Kontenart.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public virtual KKEWertEigenkapital CreateEntwicklungEigenkapital(KKEKontenarten kontenart)
        {
            if (!kontenart.IsValid)
                throw new ArgumentException("Es wurde keine Kontenart angegeben.", "kontenart");

            if (kontenart.IsFremdkapital)
                throw new ArgumentException("Es wurde eine Fremdkapitalkontenart angegeben.", "kontenart");

            // Each Kontenart can be created once; a second call throws instead of replacing the
            // value, so the existing subscription and any references to the first value stay in
            // use.
            if (this.entwicklungEigenkapital.ContainsKey(kontenart))
                throw new ArgumentException("Die Wertentwicklung für die angegebene Kontenart wurde bereits erstellt.", "kontenart");

            KKEWertEigenkapital entw = new KKEWertEigenkapital(this, kontenart);
            // The subscription makes every PropertyChanged of the new value recompute
            // SummeEigenkapital; nothing in this class removes it again.
            entw.PropertyChanged += new PropertyChangedEventHandler(this.entwEigenkapital_PropertyChanged);
            this.entwicklungEigenkapital.Add(kontenart, entw);

            return entw;
        }

        /// <summary>
        /// Erstellt ein neues Fremdkapitalkonto für die gewünschte Kontenart.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public virtual KKEWertFremdkapital CreateEntwicklungFremdkapital(KKEKontenarten kontenart)
        {
            // Same rules as CreateEntwicklungEigenkapital with the sides swapped; the method is
            // virtual, so a subclass may add steps around these checks.
            if (!kontenart.IsValid)
                throw new ArgumentException("Es wurde keine Kontenart angegeben.", "kontenart");

            if (!kontenart.IsFremdkapital)
                throw new ArgumentException("Es wurde eine Eigenkapitalkontenart angegeben.", "kontenart");

            if (this.entwicklungFremdkapital.ContainsKey(kontenart))
                throw new ArgumentException("Die Wertentwicklung für die angegebene Kontenart wurde bereits erstellt.", "kontenart");

            KKEWertFremdkapital entw = new KKEWertFremdkapital(this, kontenart);
            entw.PropertyChanged += new PropertyChangedEventHandler(this.entwFremdkapital_PropertyChanged);
            this.entwicklungFremdkapital.Add(kontenart, entw);

            return entw;
        }

        /// <summary>
        /// Berechnet die Summe der Eigenkapital-Wertentwicklung.
        /// </summary>
        public void CalculateSummeEigenkapital()
        {
            // Addition runs over all stored equity values in dictionary order; with none stored,
            // it runs over an empty collection.
            this.summeEigenkapital.IsEditable = true;
            this.summeEigenkapital.Addition(this.entwicklungEigenkapital.Values);
            this.summeEigenkapital.IsEditable = false;
        }

        /// <summary>
        /// Berechnet die Summe der Fremdkapital-Wertentwicklung.
        /// </summary>
        public void CalculateSummeFremdkapital()
        {
            // Same as CalculateSummeEigenkapital, over the stored debt values.
            this.summeFremdkapital.IsEditable = true;
            this.summeFremdkapital.Addition(this.entwicklungFremdkapital.Values);
            this.summeFremdkapital.IsEditable = false;
        }

        /// <summary>
        /// Ruft alle Eigenkapital-Wertentwicklungen sortiert nach der Sortier-Nummer der Kontenart ab.
        /// </summary>
        public IEnumerable<KKEWertEigenkapital> AllEntwicklungEigenkapital()
        {
            // Copies the values into a new list, so the sort and any change the caller makes to
            // the result leave the dictionary untouched.
            List<KKEWertEigenkapital> list = new List<KKEWertEigenkapital>(this.entwicklungEigenkapital.Values);
            // List.Sort is not stable, so two Kontenarten with the same SortNummer may come back
            // in either order.
            list.Sort(delegate (KKEWertEigenkapital x, KKEWertEigenkapital y) { return x.Kontenart.SortNummer.CompareTo(y.Kontenart.SortNummer); });

            return list;
        }

        /// <summary>
        /// Ruft alle Fremdkapital-Wertentwicklungen sortiert nach der Sortier-Nummer der Kontenart ab.
        /// </summary>
        public IEnumerable<KKEWertFremdkapital> AllEntwicklungFremdkapital()
        {
            // Same copy and sort as AllEntwicklungEigenkapital, applied to the debt values.
            List<KKEWertFremdkapital> list = new List<KKEWertFremdkapital>(this.entwicklungFremdkapital.Values);
            list.Sort(delegate (KKEWertFremdkapital x, KKEWertFremdkapital y) { return x.Kontenart.SortNummer.CompareTo(y.Kontenart.SortNummer); });

            return list;
        }

        /// <summary>
        /// Unlike the Unverteilt handlers, no property name is filtered out here: any change on any
        /// stored equity value recomputes the whole sum.
        /// </summary>
        private void entwEigenkapital_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            this.CalculateSummeEigenkapital();
        }

        private void entwFremdkapital_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            this.CalculateSummeFremdkapital();
        }
    }
}
