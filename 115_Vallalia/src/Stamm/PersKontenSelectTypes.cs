/*
 * Event argument types that carry Konto references for a selection, a change from an old to a new
 * account, and a removal. Each stores the references passed to its constructor and exposes them
 * read-only.
 */
using System;

namespace Vallalia.Stamm
{
    [Serializable]
    public class KontoSelectedEventArgs : EventArgs
    {
        private Konto ktSel;

        public KontoSelectedEventArgs(Konto Selected)
        {
            ktSel = Selected;
        }

        /// <summary>
        /// A null Selected means no account was chosen, so this returns false.
        /// </summary>
        public bool IsSelected { get { return ktSel != null; } }
        public Konto Selected { get { return ktSel; } }
    }

    [Serializable]
    public class KontoChangedEventArgs : EventArgs
    {
        private Konto ktNew, ktOld;

        public KontoChangedEventArgs(Konto New, Konto Old)
        {
            ktNew = New;
            ktOld = Old;
        }

        /// <summary>
        /// Only New is checked; Old may be null even when this is true.
        /// </summary>
        public bool IsSelected { get { return ktNew != null; } }
        public Konto New { get { return ktNew; } }
        public Konto Old { get { return ktOld; } }
    }

    [Serializable]
    public class KontoRemoveEventArgs: EventArgs
    {
        private Konto ktRemove;

        public KontoRemoveEventArgs(Konto Remove)
        {
            ktRemove = Remove;
        }

        public Konto Removed { get { return ktRemove; } }
    }
}
