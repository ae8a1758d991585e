/*
 * Holds the capital-account overview of one Mandant for one Wirtschaftsjahr, Stichtag and booking
 * type. It keeps one value container per Gesellschafter and one container for values not yet
 * distributed. Partner containers are made through AddGesellschafter, which subscribes this object
 * to the PropertyChanged events of each container's equity and debt sums. Any such event reruns
 * CalculateSummeEigenkapital or CalculateSummeFremdkapital, so the Mandant totals follow the
 * partner sums. The Unverteilt container is not part of these totals.
 */
namespace Vallalia.Rechnungswesen.KKE
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Stellt die Kapitalkontenübersicht eines Mandanten dar.
    /// </summary>
    [Serializable()]
    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    public sealed class KKEMandant
    {
        /// <summary>
        /// Shared setup for the public constructor: builds the empty collections and the two total
        /// values. It creates the Unverteilt container before the public constructor has checked or
        /// stored its arguments, so that container's constructor must not read Mandant, Stichtag or
        /// the other fields.
        /// </summary>
        private KKEMandant()
        {
            this.gesellschafterDict = new SortedDictionary<Int32, KKEWertContainerGesellschafter>();
            this.gesellschafterList = new List<KKEWertContainerGesellschafter>();
            // The wrapper is bound to gesellschafterList itself, so every later AddGesellschafter
            // shows up in Gesellschafter without rebuilding the wrapper.
            this.gesellschafterListAsReadOnly = new ReadOnlyCollection<KKEWertContainerGesellschafter>(this.gesellschafterList);
            // The Mandant totals have no owning container (null) and the Invalid Kontenart,
            // matching the remarks on SummeEigenkapital and SummeFremdkapital.
            this.summeEigenkapital = new KKEWertEigenkapital(null, KKEKontenarten.Invalid);
            this.summeFremdkapital = new KKEWertFremdkapital(null, KKEKontenarten.Invalid);
            this.unverteilt = new KKEWertContainerUnverteilt(this);
        }

        /// <summary>
        /// Erstellt eine neue Instanz der KKEMandant-Klasse.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "4")]
        public KKEMandant(DrariRia.Mandant mandant, DrariRia.Wirtschaftsjahr wirtschaftsjahr, DateTime stichtag, Vallalia.BuchungBilanzTypen typ)
            : this()
        {
            // The null checks must come first because the Stichtag check reads Beginndatum and
            // Endedatum of wirtschaftsjahr.
            if (mandant == null)
                throw new ArgumentNullException("mandant");
            if (wirtschaftsjahr == null)
                throw new ArgumentNullException("wirtschaftsjahr");
            // Both bounds are inclusive: a Stichtag equal to Beginndatum or Endedatum is accepted,
            // while one a single tick outside either bound throws.
            if (stichtag < wirtschaftsjahr.Beginndatum || stichtag > wirtschaftsjahr.Endedatum)
                throw new ArgumentException("Der Stichtag liegt außerhalb des Wirtschaftsjahres.", "stichtag");
            // Zero, the enum's default value, counts as no type given.
            if (typ == 0)
                throw new ArgumentException("Keinen Typen angegeben.", "typ");

            this.mandant = mandant;
            this.wirtschaftsjahr = wirtschaftsjahr;
            this.stichtag = stichtag;
            this.typ = typ;
        }

        #region annotations
        private readonly DrariRia.Mandant mandant;
        private readonly DrariRia.Wirtschaftsjahr wirtschaftsjahr;
        private readonly DateTime stichtag;
        private readonly Vallalia.BuchungBilanzTypen typ;
        /// <summary>
        /// Keyed by Gesellschafter.Nummer and used only to reject a second container for the same
        /// number; gesellschafterList keeps the insertion order that Gesellschafter exposes.
        /// </summary>
        private readonly SortedDictionary<Int32, KKEWertContainerGesellschafter> gesellschafterDict;
        private readonly List<KKEWertContainerGesellschafter> gesellschafterList;
        private readonly ReadOnlyCollection<KKEWertContainerGesellschafter> gesellschafterListAsReadOnly;
        private readonly KKEWertEigenkapital summeEigenkapital;
        private readonly KKEWertFremdkapital summeFremdkapital;
        private readonly KKEWertContainerUnverteilt unverteilt;
        #endregion

        /// <summary>
        /// Ruft den Mandanten ab.
        /// </summary>
        public DrariRia.Mandant Mandant
        {
            get { return this.mandant; }
        }

        /// <summary>
        /// Ruft das Wirtschaftsjahr ab.
        /// </summary>
        public DrariRia.Wirtschaftsjahr Wirtschaftsjahr
        {
            get { return this.wirtschaftsjahr; }
        }

        /// <summary>
        /// Ruft den Stichtag ab.
        /// </summary>
        public DateTime Stichtag
        {
            get { return this.stichtag; }
        }

        /// <summary>
        /// Ruft den Buchungstyp ab.
        /// </summary>
        public Vallalia.BuchungBilanzTypen Typ
        {
            get { return this.typ; }
        }

        /// <summary>
        /// Ruft einen schreibgeschützten Gesellschafter-Container ab.
        /// </summary>
        public ReadOnlyCollection<KKEWertContainerGesellschafter> Gesellschafter
        {
            get { return this.gesellschafterListAsReadOnly; }
        }

        /// <summary>
        /// Ruft das Summen-Eigenkapital ab.
        /// </summary>
        /// <remarks>
        /// Der Parameter <i>kontenart</i> soll die Konstante <see cref="KKEKontenarten.Invalid"/> besitzen.
        /// </remarks>
        public KKEWertEigenkapital SummeEigenkapital
        {
            get { return this.summeEigenkapital; }
        }

        /// <summary>
        /// Ruft das Summen-Fremdkapital ab.
        /// </summary>
        /// <remarks>
        /// Der Parameter <i>kontenart</i> soll die Konstante <see cref="KKEKontenarten.Invalid"/> besitzen.
        /// </remarks>
        public KKEWertFremdkapital SummeFremdkapital
        {
            get { return this.summeFremdkapital; }
        }

        /// <summary>
        /// Ruft den Container der unverteilten Werte ab.
        /// </summary>
        public KKEWertContainerUnverteilt Unverteilt
        {
            get { return this.unverteilt; }
        }

        /// <summary>
        /// Fügt einen Gesellschafter hinzu.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "gesellschafter")]
        public KKEWertContainerGesellschafter AddGesellschafter(DrariRia.Gesellschafter gesellschafter)
        {
            if (gesellschafter == null)
                throw new ArgumentNullException("gesellschafter");

            // A duplicate Nummer is not an error: the call returns null and leaves the existing
            // container and its subscriptions unchanged, so callers must check the result.
            if (this.gesellschafterDict.ContainsKey(gesellschafter.Nummer))
                return null;

            KKEWertContainerGesellschafter container = new KKEWertContainerGesellschafter(this, gesellschafter);
            // These subscriptions tie each partner's sums to the Mandant totals: whenever a
            // partner sum raises PropertyChanged, the matching total is recomputed over all
            // partners.
            container.SummeEigenkapital.PropertyChanged += new PropertyChangedEventHandler(this.summeEigenkapital_PropertyChanged);
            container.SummeFremdkapital.PropertyChanged += new PropertyChangedEventHandler(this.summeFremdkapital_PropertyChanged);

            // Dictionary and list are updated together, so the uniqueness check and the exposed
            // order stay in step.
            this.gesellschafterDict.Add(gesellschafter.Nummer, container);
            this.gesellschafterList.Add(container);

            return container;
        }

        /// <summary>
        /// Berechnet die Summe des Eigenkapitals der Gesellschafter.
        /// </summary>
        public void CalculateSummeEigenkapital()
        {
            // Collects each partner's equity sum in the order of Gesellschafter; with no partners
            // the list is empty and Addition runs over nothing.
            List<KKEWertEigenkapital> list = new List<KKEWertEigenkapital>();

            foreach (KKEWertContainerGesellschafter container in this.Gesellschafter)
                list.Add(container.SummeEigenkapital);

            // Addition runs with IsEditable true, and the total is left with IsEditable false
            // between recalculations.
            this.summeEigenkapital.IsEditable = true;
            this.summeEigenkapital.Addition(list);
            this.summeEigenkapital.IsEditable = false;
        }

        /// <summary>
        /// Berechnet die Summe des Fremdkapitals der Gesellschafter.
        /// </summary>
        public void CalculateSummeFremdkapital()
        {
            // Same steps as CalculateSummeEigenkapital, applied to each partner's debt sum.
            List<KKEWertFremdkapital> list = new List<KKEWertFremdkapital>();

            foreach (KKEWertContainerGesellschafter container in this.Gesellschafter)
                list.Add(container.SummeFremdkapital);

            this.summeFremdkapital.IsEditable = true;
            this.summeFremdkapital.Addition(list);
            this.summeFremdkapital.IsEditable = false;
        }

        /// <summary>
        /// Sender and property name are ignored: any change on any partner's equity sum recomputes
        /// the full total over all partners.
        /// </summary>
        private void summeEigenkapital_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            this.CalculateSummeEigenkapital();
        }

        /// <summary>
        /// Same as the equity handler, for the debt total.
        /// </summary>
        private void summeFremdkapital_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            this.CalculateSummeFremdkapital();
        }
    }
}
