/*
 * A bindable list view of LeaTyp items. The second constructor copies the given sequence into a
 * new list before passing it to the base.
 */
using System;
using System.Collections.Generic;

namespace DrariRia
{
    [Serializable]
    public class LeaTypCollection : Vallalia.ComponentModel.BindingListView<LeaTyp>
    {
        public LeaTypCollection()
            : base()
        {
        }
        public LeaTypCollection(IEnumerable<LeaTyp> leatypen)
            : base(new List<LeaTyp>(leatypen))
        {
        }
    }
}
