/*
 * Holds the capital values not assigned to any Gesellschafter and keeps them balanced against
 * per-partner values. ProtectValues snapshots the current values here per Kontenart, and
 * AddUnverteilt registers partner values per Kontenart and subscribes to their changes. When such
 * a partner value changes, the matching value here is rebuilt as the snapshot minus the sum of all
 * registered partner values of that Kontenart. ProtectValues must therefore run after the values
 * here are created and before any registered partner value changes.
 */
namespace Vallalia.Rechnungswesen.KKE
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Ein Container für Unverteilt-Werte.
    /// </summary>
    [Serializable()]
    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    public sealed class KKEWertContainerUnverteilt : KKEWertContainer
    {
        internal KKEWertContainerUnverteilt(KKEMandant mandant)
            : base(mandant)
        {
            this.protectedEigenkapital = new Dictionary<KKEKontenarten, KKEWertEigenkapital>();
            this.unverteiltGesEigenkapital = new Dictionary<KKEKontenarten, List<KKEWertEigenkapital>>();
            this.protectedFremdkapital = new Dictionary<KKEKontenarten, KKEWertFremdkapital>();
            this.unverteiltGesFremdkapital = new Dictionary<KKEKontenarten, List<KKEWertFremdkapital>>();
        }


        #region annotations
        /// <summary>
        /// Snapshots from ProtectValues, one per Kontenart; they are separate objects, so later
        /// changes to the live values do not alter them.
        /// </summary>
        private readonly Dictionary<KKEKontenarten, KKEWertEigenkapital> protectedEigenkapital;
        /// <summary>
        /// All partner values registered for each Kontenart; their total is what gets subtracted
        /// from the snapshot.
        /// </summary>
        private readonly Dictionary<KKEKontenarten, List<KKEWertEigenkapital>> unverteiltGesEigenkapital;
        private readonly Dictionary<KKEKontenarten, KKEWertFremdkapital> protectedFremdkapital;
        private readonly Dictionary<KKEKontenarten, List<KKEWertFremdkapital>> unverteiltGesFremdkapital;
        #endregion

        /// <summary>
        /// Fügt einen Unverteilt-Wert für einen Gesellschafter hinzu (Eigenkapital).
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "wert")]
        public void AddUnverteilt(KKEWertEigenkapital wert)
        {
            if (wert == null)
                throw new ArgumentNullException("wert");

            List<KKEWertEigenkapital> list;
            // The list for a Kontenart is created on first use, so partner values of a new
            // Kontenart need no prior setup.
            if (!this.unverteiltGesEigenkapital.TryGetValue(wert.Kontenart, out list))
            {
                list = new List<KKEWertEigenkapital>();
                this.unverteiltGesEigenkapital.Add(wert.Kontenart, list);
            }

            // Registering does not rebalance by itself; only a later property change on wert does.
            // Adding the same value twice lists and subscribes it twice, so it counts twice in the
            // subtracted total and triggers the handler twice.
            wert.PropertyChanged += new PropertyChangedEventHandler(this.eigenkapital_PropertyChanged);
            list.Add(wert);
        }

        /// <summary>
        /// Fügt einen Unverteilt-Wert für einen Gesellschafter hinzu (Fremdkapital).
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "wert")]
        public void AddUnverteilt(KKEWertFremdkapital wert)
        {
            if (wert == null)
                throw new ArgumentNullException("wert");

            List<KKEWertFremdkapital> list;
            // Same grouping and subscription as the equity overload, for debt values.
            if (!this.unverteiltGesFremdkapital.TryGetValue(wert.Kontenart, out list))
            {
                list = new List<KKEWertFremdkapital>();
                this.unverteiltGesFremdkapital.Add(wert.Kontenart, list);
            }

            wert.PropertyChanged += new PropertyChangedEventHandler(this.fremdkapital_PropertyChanged);
            list.Add(wert);
        }

        /// <summary>
        /// Schützt die in der Bilanz angegebenen Werte, ehe Einlagen und Entnahmen der Gesellschafter den Wert angepasst haben.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void ProtectValues()
        {
            // Cleared first so that a second call replaces the snapshots instead of throwing on a
            // duplicate Kontenart in Add.
            this.protectedEigenkapital.Clear();

            foreach (KKEWertEigenkapital entw in this.AllEntwicklungEigenkapital())
            {
                // A fresh value filled from entw through Addition. It gets no PropertyChanged
                // subscription and is not stored among the Entwicklung values, so it does not feed
                // SummeEigenkapital.
                KKEWertEigenkapital protect = new KKEWertEigenkapital(this, entw.Kontenart);
                protect.IsEditable = true;
                protect.Addition(new KKEWertEigenkapital[] { entw });
                protect.IsEditable = false;

                this.protectedEigenkapital.Add(protect.Kontenart, protect);
            }

            // Same snapshot steps for the debt side.
            this.protectedFremdkapital.Clear();
            foreach (KKEWertFremdkapital entw in this.AllEntwicklungFremdkapital())
            {
                KKEWertFremdkapital protect = new KKEWertFremdkapital(this, entw.Kontenart);
                protect.IsEditable = true;
                protect.Addition(new KKEWertFremdkapital[] { entw });
                protect.IsEditable = false;

                this.protectedFremdkapital.Add(protect.Kontenart, protect);
            }
        }

        /// <summary>
        /// Ruft den geschützten Wert ab.
        /// </summary>
        /// <returns><i>null</i>, falls es keine Wertentwicklung für die angegebene Kontenart gibt.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public KKEWertEigenkapital GetProtectedEigenkapital(KKEKontenarten kontenart)
        {
            // Same checks as GetEntwicklungEigenkapital; a null result means ProtectValues has
            // stored no snapshot for this Kontenart.
            if (!kontenart.IsValid)
                throw new ArgumentException("Es wurde keine Kontenart angegeben.", "kontenart");

            if (kontenart.IsFremdkapital)
                throw new ArgumentException("Es wurde eine Fremdkapitalkontenart angegeben.", "kontenart");

            KKEWertEigenkapital wert;
            this.protectedEigenkapital.TryGetValue(kontenart, out wert);

            return wert;
        }

        /// <summary>
        /// Ruft den geschützten Wert ab.
        /// </summary>
        /// <returns><i>null</i>, falls es keine Wertentwicklung für die angegebene Kontenart gibt.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "kontenart")]
        public KKEWertFremdkapital GetProtectedFremdkapital(KKEKontenarten kontenart)
        {
            if (!kontenart.IsValid)
                throw new ArgumentException("Es wurde keine Kontenart angegeben.", "kontenart");

            if (!kontenart.IsFremdkapital)
                throw new ArgumentException("Es wurde eine Eigenkapitalkontenart angegeben.", "kontenart");

            KKEWertFremdkapital wert;
            this.protectedFremdkapital.TryGetValue(kontenart, out wert);

            return wert;
        }

        private void eigenkapital_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Changes reported for UserChanges or IsEditable of a partner value are ignored; every
            // other property name leads to a rebalance.
            if (e.PropertyName == "UserChanges" || e.PropertyName == "IsEditable")
                return;

            KKEWertEigenkapital unverteilt = (KKEWertEigenkapital)sender;
            // The lookup throws if the sender's Kontenart is invalid or a debt Kontenart; if no
            // value of this Kontenart exists here, nothing is rebalanced.
            KKEWertEigenkapital entw = this.GetEntwicklungEigenkapital(unverteilt.Kontenart);

            if (entw != null)
            {
                // Uses the indexer, so this throws KeyNotFoundException if ProtectValues did not
                // run after this Kontenart was created here.
                KKEWertEigenkapital protect = this.protectedEigenkapital[unverteilt.Kontenart];

                // change totals every registered partner value of this Kontenart, not only the
                // sender.
                KKEWertEigenkapital change = new KKEWertEigenkapital(this, unverteilt.Kontenart);
                change.IsEditable = true;
                change.Addition(this.unverteiltGesEigenkapital[unverteilt.Kontenart]);
                change.IsEditable = false;

                // Per Entwicklungsart, e.g. a snapshot of 1000 with partner values 300 and 200
                // gives change 500, and entw is rebuilt from 1000 less 500, giving 500.
                entw.IsEditable = true;
                entw.Addition(new KKEWertEigenkapital[] { protect });
                entw.Subtraction(change);

                // Where the snapshot holds null for an Entwicklungsart, entw is set back to null,
                // so the subtraction cannot leave a number where the balance had none. None, and
                // arts for which GetValue returns false, keep the computed value.
                foreach (Vallalia.KKEEntwicklungsarten art in Enum.GetValues(typeof(Vallalia.KKEEntwicklungsarten)))
                {
                    if (art == Vallalia.KKEEntwicklungsarten.None)
                        continue;

                    Decimal? value;
                    if (!protect.GetValue(art, out value))
                        continue;

                    if (!value.HasValue)
                        entw.SetValue(art, null);
                }

                entw.IsEditable = false;
            }
        }

        /// <summary>
        /// Like the equity handler, changes of UserChanges and IsEditable are skipped; every other
        /// property change triggers a rebalance.
        /// </summary>
        private void fremdkapital_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "UserChanges" || e.PropertyName == "IsEditable")
                return;

            KKEWertFremdkapital unverteilt = (KKEWertFremdkapital)sender;
            KKEWertFremdkapital entw = this.GetEntwicklungFremdkapital(unverteilt.Kontenart);

            if (entw != null)
            {
                // As on the equity side, this throws KeyNotFoundException when ProtectValues has
                // not snapshotted this Kontenart.
                KKEWertFremdkapital protect = this.protectedFremdkapital[unverteilt.Kontenart];

                KKEWertFremdkapital change = new KKEWertFremdkapital(this, unverteilt.Kontenart);
                change.IsEditable = true;
                change.Addition(this.unverteiltGesFremdkapital[unverteilt.Kontenart]);
                change.IsEditable = false;

                // entw is rebuilt as the debt snapshot less the total of all registered partner
                // debt values of this Kontenart.
                entw.IsEditable = true;
                entw.Addition(new KKEWertFremdkapital[] { protect });
                entw.Subtraction(change);

                // Null entries of the snapshot are carried back into entw as null, as on the
                // equity side.
                foreach (Vallalia.KKEEntwicklungsarten art in Enum.GetValues(typeof(Vallalia.KKEEntwicklungsarten)))
                {
                    if (art == Vallalia.KKEEntwicklungsarten.None)
                        continue;

                    Decimal? value;
                    if (!protect.GetValue(art, out value))
                        continue;

                    if (!value.HasValue)
                        entw.SetValue(art, null);
                }

                entw.IsEditable = false;
            }
        }
    }
}
