/*
 * Represents one group of a plant: it belongs to a PepAnlage, may have a parent Hauptgruppe, and
 * owns a list of sub-groups and a collection of activities. AlleGruppen and AlleTaetigkeiten walk
 * the sub-group tree recursively. TaetigkeitenIDs packs the current activity Ids into a byte
 * vector for storage, but while Initializing it returns the stored value instead. List-change
 * handlers mark the group changed when its activity list changes and renumber the SortIndex of
 * sub-groups; both do nothing while Initializing.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

using Vallalia.ComponentModel;
using System.Collections.Generic;
using System.Data;
using DrariRia;

namespace Vallalia.Kanzlei
{
    public class PepAnlageGruppe : PepAnlageGruppeBase
    {
        #region Fields
        private readonly PepTaetigkeitCollection taetigkeiten;
        private readonly BindingListView<PepAnlageGruppe> gruppen;
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor für Unmarshaller
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PepAnlageGruppe()
        {
            // The handlers are attached here, and the other constructor chains to this one, so
            // every construction path, including the unmarshaller's, observes list changes.
            taetigkeiten = new PepTaetigkeitCollection();
            taetigkeiten.ListChanged += new ListChangedEventHandler(Taetigkeiten_ListChanged);

            gruppen = new BindingListView<PepAnlageGruppe>();
            gruppen.ListChanged += new ListChangedEventHandler(Gruppen_ListChanged);
        }

        /// <summary>
        /// Erstellt eien neue Instanz
        /// </summary>
        /// <param name="anlage">Pep-Anlage zu der die Gruppe gehört</param>
        public PepAnlageGruppe(PepAnlage anlage)
            : this()
        {
            // Requires a plant; the lists and handlers come from the chained parameterless
            // constructor.
            Anlage = anlage ?? throw new ArgumentNullException("anlage");
        }
        #endregion
        #region Properties

        /// <summary>
        /// Liefert die Pep-Anlage zu der die Gruppe gehört
        /// </summary>
        public new PepAnlage Anlage
        {
            get { return (PepAnlage)base.Anlage; }
            internal set { base.Anlage = value; }
        }

        /// <summary>
        /// Untergruppen der Pep-Anlagengruppe
        /// </summary>
        public BindingListView<PepAnlageGruppe> Gruppen
        {
            get { return gruppen; }
        }
        /// <summary>
        /// Alle Untergruppen und Untergruppen von Untergruppen, ...
        /// </summary>
        public IEnumerable<PepAnlageGruppe> AlleGruppen
        {
            get
            {
                foreach (var gruppe in gruppen)
                {
                    yield return gruppe;

                    foreach (var c in gruppe.AlleGruppen)
                        yield return c;
                }
            }
        }

        /// <summary>
        /// Alle Tätigkeiten von dieser und von untergeordneten Gruppe.
        /// </summary>
        public IEnumerable<PepTaetigkeit> AlleTaetigkeiten
        {
            get
            {
                // The group's own activities come first, followed by each sub-group's
                // AlleTaetigkeiten in turn, which gives a pre-order by group.
                foreach (var taetigkeit in taetigkeiten)
                {
                    yield return taetigkeit;
                }

                foreach (var gruppe in gruppen)
                {
                    foreach (var taetigkeit in gruppe.AlleTaetigkeiten)
                    {
                        yield return taetigkeit;
                    }
                }
            }
        }

        /// <summary>
        /// Tätigkeiten der PepAnlagenGruppe
        /// </summary>
        public PepTaetigkeitCollection Taetigkeiten
        {
            get { return taetigkeiten; }
        }
        
        public new PepAnlageGruppe Hauptgruppe
        {
            get
            {
                // Returns null when the base value has no parent group.
                if (base.Hauptgruppe == null)
                    return null;

                return (PepAnlageGruppe)base.Hauptgruppe;
            }
            set { base.Hauptgruppe = value; }
        }

        /// <summary>
        /// Vektor mit den IDs der Tätigkeiten dieser Gruppe
        /// </summary>
        /// <value>Byte-Vektor mit 8 Byte pro Tätigkeit</value>
        /// <remarks>Wird benötigt weil der Unmarshaller kein Vector&lt;long&gt; unterstützt</remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override byte[] TaetigkeitenIDs
        {
            get
            {
                
                // While Initializing, the getter returns the value last stored by the setter
                // instead of rebuilding it from the collection; outside initialization the stored
                // value is not used.
                if (Initializing)
                    return base.TaetigkeitenIDs;

                // An empty collection yields null, not a zero-length array.
                if (taetigkeiten.Count == 0)
                {
                    return null;
                }
                else
                {
                    // The BitConverter bytes of each Id are copied at offset 8·n in collection
                    // order, so three activities give a 24-byte buffer with the second Id at bytes
                    // 8 to 15, in the byte order BitConverter uses on the machine.
                    var buf = new byte[taetigkeiten.Count * 8];
                    int idx = 0;
                    foreach (var taetigkeit in taetigkeiten)
                    {
                        BitConverter.GetBytes(taetigkeit.Id).CopyTo(buf, idx);
                        idx += 8;
                    }
                    return buf;
                }
            }
            set
            {
                base.TaetigkeitenIDs = value;
            }
        }

        #endregion
        #region Public Methods
        public bool IsValid
        {
            get
            {
                // A deleted group counts as valid whatever its name.
                if (Geloescht)
                    return true;

                if (string.IsNullOrEmpty(Name))
                    return false;

                return true;
            }
        }

        public bool CheckValid()
        {
            if (!IsValid)
                return false;

            // Only the IsValid of direct sub-groups is tested here; their own sub-groups and the
            // activities are not visited.
            foreach (var gruppe in gruppen)
            {
                if (!gruppe.IsValid)
                    return false;
            }

            return true;
        }

        #endregion
        #region Overrides

        protected override string GetColumnError(string columnName)
        {
            // Deleted groups skip the name check and use the base message.
            if(!Geloescht)
            {
                switch(columnName)
                {
                    case "Name":
                        if(string.IsNullOrEmpty(Name))
                            return "Bitte Name eingeben.";
                        break;
                }
            }
            return base.GetColumnError(columnName);
        }

        protected override void BeginInitialize()
        {
            base.BeginInitialize();

            // The activity collection enters and leaves init mode together with the group, after
            // the base call in both methods.
            taetigkeiten.BeginInit();
        }
        
        protected override void EndInitialize()
        {
            base.EndInitialize();

            taetigkeiten.EndInit();
        }
        #endregion
        #region Event Handlers
        private void Taetigkeiten_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Changes made while Initializing do not mark the group as changed.
            if (Initializing)
                return;

            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                case ListChangedType.ItemMoved:
                case ListChangedType.ItemDeleted:
                case ListChangedType.Reset:
                    // Adding, moving, deleting or resetting activities changes TaetigkeitenIDs and
                    // so marks the group dirty. Item edits do not.
                    Changed = true;
                    break;
            }
        }

        private void Gruppen_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (Initializing)
                return;

            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                case ListChangedType.ItemMoved:
                case ListChangedType.ItemDeleted:
                case ListChangedType.Reset:
                    {
                        // Sub-group SortIndex values are renumbered to list positions with
                        // notifications off, as for main groups in PepAnlage. For example, moving
                        // the last of three groups to the front gives it 0 and shifts the others
                        // to 1 and 2. The previous notification setting is restored in finally.
                        var raiseEvents = gruppen.RaiseListChangedEvents;
                        try
                        {
                            gruppen.RaiseListChangedEvents = false;

                            for (int i = 0; i < gruppen.Count; i++)
                                gruppen[i].SortIndex = i;
                        }
                        finally
                        {
                            gruppen.RaiseListChangedEvents = raiseEvents;
                        }
                    }
                    break;
            }
        }
        #endregion
    }
}
