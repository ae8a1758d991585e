using System;
using Vallalia.ComponentModel;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Eine Liste von <see cref="Notiz"/>-Objekten.
    /// </summary>
    [Serializable]
    public class VorgangList : BindingListView<Notiz>
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der VorgangList Klasse.
        /// </summary>
        public VorgangList()
        {
        }

        /// <summary>
        /// Gibt einen Wert, der angibt, ob die Liste immer stabil sortiert sein soll, zurück oder legt diesen fest.
        /// </summary>
        /// <value>In dieser Klasse immer <c>true</c></value>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.DefaultValue(true)]
        public override bool UseStableSort
        {
            // The value is always true, and the setter ignores any assignment.
            get { return true; }
            set { }
        }

        /// <summary>
        /// Überprüft, ob ein Vorgang in dieser Liste vorhanden ist.
        /// </summary>
        /// <param name="vorgangId">Die VorgangsID des gesuchten Vorganges.</param>
        /// <returns><c>true</c>, wenn der Vorgang enthalten ist, andernfalls <c>false</c>.</returns>
        public bool Contains(long vorgangId)
        {
            // Each item is read through BaseObject to get its Id. Returns false for an empty list.
            return Exists(n => ((BaseObject)n).Id == vorgangId);
        }
    }
}
