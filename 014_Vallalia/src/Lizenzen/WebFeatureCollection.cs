using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Vallalia.Lizenzen
{
    /// <summary>
    /// Stellt eine Sammlung von WebFeatures dar. Dabei wird strikt zwischen den Hauptfeatures und deren 
    /// untergeordneten Features unterschieden. Die Auflistung kann nur Hauptfeatures anfügen. Wird sie
    /// "enumeriert", enthält sie alle, also Haupt- UND untergeordnete Features.
    /// </summary>
    [DataContract(IsReference=true)]
    [Serializable]
    [DebuggerDisplay("Parents: {parents.Count}")]
    public class WebFeatureCollection : IEnumerable<WebFeature>
    {
        /// <summary>
        /// Die Features, die als Haupt-Features ohne gesetzten Parent-Feature angesehen werden.
        /// </summary>
        [DataMember]
        private readonly List<WebFeature> parents;

        /// <summary>
        /// Ereignis, das aufgelöst wird, wenn sich der Feature-Baum ändert.
        /// </summary>
        [field: NonSerialized]
        public event ListChangedEventHandler ListChanged;

        /// <summary>
        /// Initialisiert eine neue Instanz der WebFeatureCollection-Klasse.
        /// </summary>
        /// <param name="programme">
        /// Die Programme, die den Features zugewiesen werden können.
        /// </param>
        public WebFeatureCollection(ProgrammdefinitionCollection programme)
        {
            // A null programme is rejected here. The list of main features always starts empty.
            this.programme = programme ?? throw new ArgumentNullException("programme");
            this.parents = new List<WebFeature>();
        }

        /// <summary>
        /// Erstellt ein Dictionary mit allen (verschachtelten) Features, die nach WebFeature.Id indiziert sind.
        /// </summary>
        /// <returns>Dictionary mit allen Features, die Indizies entsprechen denen von <see cref="WebFeature.Id"/></returns>
        public Dictionary<int, WebFeature> CreateDictionary()
        {
            Dictionary<int, WebFeature> dict = new Dictionary<int, WebFeature>();
            foreach (WebFeature feature in this)
            {
                // Id 0 marks a feature that has not been saved yet. The whole build then fails, so
                // no partial map is returned. A duplicate Id makes Dictionary.Add throw.
                if (feature.Id == 0)
                    throw new InvalidOperationException("Die Elemente wurden noch nicht alle gespeichert.");
                dict.Add(feature.Id, feature);
            }
            return dict;
        }

        #region ListChanged-functionality
        [DataMember]
        private readonly ProgrammdefinitionCollection programme;

        public ProgrammdefinitionCollection Programme
        {
            get { return this.programme; }
        }

        /// <summary>
        /// Ruft einen Boolischen Wert ab, der angibt, ob der Auflistung nach dem Laden ein Element
        /// geändert wurde.
        /// </summary>
        public bool Changed
        {
            get
            {
                foreach (WebFeature p in parents)
                {
                    if (p.Changed) return true;
                    foreach (WebFeature f in p.GetAllChildren())
                    {
                        if (f.Changed) return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Setzt bei allen Items (rekursiv) die Eigenschaft Changed auf false.
        /// </summary>
        public void SetClean()
        {
            foreach (WebFeature feature in this)
            {
                feature.Changed = false;
            }
        }

        /// <summary>
        /// Fügt ein weiteres Hauptfeature an, dessen Bearbeitungen in <see cref="ListChanged"/> resultieren.
        /// Die Unterfeatures werden per <see cref="WebFeature.AddFeature"/> hinzugefügt.
        /// </summary>
        /// <param name="feature"></param>
        public void AddFeature(WebFeature feature)
        {
            if (feature == null) throw new ArgumentNullException("feature");
            // Duplicates are checked first, then Parent. Only main features with Parent null are
            // accepted here; sub-features are added through their parent.
            if (parents.Contains(feature)) throw new ArgumentException("Das Feature " + feature.Name + " ist bereits enthalten.");
            if (feature.Parent != null) throw new ArgumentException("Nur Hauptfeatures können der Auflistung hinzugefügt werden.");
            parents.Add(feature);
            // Only main features get this handler. Property changes of sub-features raise no
            // ListChanged from this collection.
            feature.PropertyChanged += OnFeaturePropertyChanged;

            // The list is sorted before the event, so listeners already see the new order.
            this.SortFeatures();
            this.OnListChanged(ListChangedType.Reset);
        }

        private void OnListChanged(ListChangedType changeType)
        {
            // Index -1 is used for every change type. The event never names a single item, not
            // even for ItemChanged.
            this.ListChanged?.Invoke(this, new ListChangedEventArgs(changeType, -1));
        }

        /// <summary>
        /// Jeder Hauptfeatures wird hier zugeordnete Eventhandler hinzugefügt.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFeaturePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Name and Changed are handled. A rename re-sorts because the order is by name.
            // All other properties are ignored.
            switch (e.PropertyName)
            {
                case "Name":
                    this.SortFeatures();
                    this.OnListChanged(ListChangedType.Reset);
                    return;
                case "Changed":
                    this.OnListChanged(ListChangedType.ItemChanged);
                    return;
            }
        }
        #endregion

        #region Speichervorgang
        /// <summary>
        /// Kopiert Werte, die der Aufrufer möglicherweise wieder in den Ursprungszustand zurücksetzen möchte, in
        /// <see cref="WebFeature.OldValues"/>.
        /// </summary>
        public void BeginSave()
        {
            foreach(WebFeature feature in this)
            {
                feature.BeginSave();
            }
        }

        /// <summary>
        /// Verwirft den Vorgang die Speicherung, stellt alle Eigenschaften, die über 
        /// <see cref="WebFeature.BeginSave" /> geändert wurden, wieder her.
        /// </summary>
        public void CancelSave()
        {
            foreach(WebFeature feature in this)
            {
                feature.CancelSave();
            }
        }

        /// <summary>
        /// Übernimmt die Änderungen von den identifizierten Lizenzdaten in der Datenbank, setzt die Eigenschaft
        /// Changed etc..
        /// </summary>
        public void CommitSave()
        {
            foreach(WebFeature feature in this)
            {
                feature.CommitSave();
            }
        }
        #endregion Speichervorgang

        /// <summary>
        /// Sortiert die Items aufsteigend nach ihrem Namen.
        /// </summary>
        private void SortFeatures()
        {
            // The comparison uses the current culture and ignores case, so the order depends on
            // the culture. List.Sort is unstable: features with equal names may swap places on
            // each re-sort.
            parents.Sort((x,y) => StringComparer.CurrentCultureIgnoreCase.Compare(x.Name, y.Name));
        }

        /// <summary>
        /// Gibt einen Enumerator zurück, der über alle Haupt- und Unterfeatures iteriert.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<WebFeature> GetEnumerator()
        {
            // Each main feature is followed directly by its sub-features, in the order
            // GetAllChildren gives them. The iterator is lazy, so adding or removing a main
            // feature while it runs makes the List enumerator throw.
            foreach(WebFeature feature in parents)
            {
                yield return feature;
                foreach(WebFeature sub in feature.GetAllChildren())
                {
                    yield return sub;
                }
            }
        }

        /// <summary>
        /// Ruft alle Hauptfeatures der Auflistung ab.
        /// </summary>
        public IEnumerable<WebFeature> GetParents()
        {
            // This returns the live list, not a copy. It reflects later additions and re-sorts.
            return parents;
        }

        #region IEnumerable implementation
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Entfernt ein Feature aus der Auflistung.
        /// </summary>
        /// <param name="feature">Das zu entfernende Feature. Falls <paramref name="feature"/> ein Unterfeature
        ///               ist, wird der Aufruf an <see cref="WebFeature.RemoveChild"/> weitergegeben.
        /// </param>
        public void RemoveFeature(WebFeature feature)
        {
            // A feature that is not a main feature is expected to have a Parent. A feature with
            // neither throws a NullReferenceException here.
            if (parents.Contains(feature))
            {
                parents.Remove(feature);
                feature.PropertyChanged -= this.OnFeaturePropertyChanged;
            }
            else
                feature.Parent.RemoveChild(feature);
            // Remaining features that list the removed feature as a dependency lose that link.
            this.FixFeatureDependencies();
            this.OnListChanged(ListChangedType.Reset);
        }

        /// <summary>
        /// Setzt den Parent des übergebenen Features.
        /// </summary>
        /// <param name="feature">Das zu aktualisierende Feature</param>
        /// <param name="newParent">Das neue Parent-Feature</param>
        /// <remarks>Der Aufruf entspricht im wesentlichen 
        /// "feature.Parent.RemoveChild(feature); whichOneIsTheNewParent.AddChild(feature)",
        /// Dieser Aufruf wird von der Auflistung übernommen.
        /// </remarks>
        public void SetParent(WebFeature feature, WebFeature newParent)
        {
            WebFeature oldParent = feature.Parent;
            // A move to the same parent, including null to null, returns early and raises no
            // ListChanged.
            if (oldParent == newParent) return;
            
            if (oldParent != null)
                oldParent.RemoveChild(feature);
            // Only a change between main and sub level touches the parents list. A move between
            // two parents leaves it as it is.
            if (oldParent == null && newParent != null)
            {
                parents.Remove(feature);
                feature.PropertyChanged -= this.OnFeaturePropertyChanged;
                this.SortFeatures();
            }
            else if (oldParent != null && newParent == null)
            {
                parents.Add(feature);
                feature.PropertyChanged += this.OnFeaturePropertyChanged;
                this.SortFeatures();
            }
            
            // Parent is set before AddChild, so the new parent already sees the feature pointing
            // at it.
            feature.Parent = newParent;
            if (newParent != null)
                newParent.AddChild(feature);
            // Dependencies on features that are no longer in the tree are dropped before listeners
            // get the Reset.
            this.FixFeatureDependencies();
            OnListChanged(ListChangedType.Reset);
        }

        /// <summary>
        /// Entfernt für alle Features nicht vorhandene Features als Abhängigkeiten.
        /// </summary>
        private void FixFeatureDependencies()
        {
            // The tree is flattened once, so every check sees the state after the change. Each
            // dependency list is copied, so RemoveDependency can change it during the loop.
            List<WebFeature> all = new List<WebFeature>(this);
            foreach(WebFeature f in all)
            {
                foreach(WebFeature dep in new List<WebFeature>(f.GetFeatureDependencies()))
                {
                    if (!all.Contains(dep))
                        f.RemoveDependency(dep);
                }
            }
        }

        /// <summary>
        /// Frägt alle Features ab, die momentan als aktiv anzusehen sind und übergibt sie dem Aufrufer.
        /// </summary>
        /// <param name="includeAlways">Auislistung von Features, die immer als aktiv anzusehen sind und 
        /// an entspechender Stelle des yield-Blocks nochmal zurückgegeben werden, auch wenn sie kein
        /// aktives oder untergeordnetes aktives Features sind.</param>
        public IEnumerable<WebFeature> GetActive(List<WebFeature> includeAlways)
        {
            // Today is read when enumeration starts, not when GetActive is called. All features
            // are then tested against the same day. Both bounds are inclusive.
            DateTime today = DateTime.Today;
            foreach(WebFeature feature in this)
            {
                // includeAlways is matched by Id, not by reference, and null adds nothing. An
                // unsaved feature with Id 0 matches any unsaved entry.
                if ((feature.BestellbarAb <= today && feature.BestellbarBis >= today) ||
                    (includeAlways != null && includeAlways.Exists(x => x.Id == feature.Id)))
                {
                    yield return feature;
                }
            }
        }

        /// <summary>
        /// Ruft alle Features ab, die von dem Feature abhängen, die die übergebene Id haben.
        /// </summary>
        /// <param name="dependencyId">Die Id des Features, für das die abhängigen Features ermittelt werden sollen</param>
        /// <returns>WebFeatures, die von dem Feature mit der übergebenen Id abhängen</returns>
        public IEnumerable<WebFeature> GetDependentFeatures(int dependencyId)
        {
            foreach (WebFeature f in this)
            {
                if (f.IsDependingOnFeature(dependencyId, true))
                    yield return f;
            }
        }
    }
}
