/*
 * Keeps an optional reference to a service type in step with the inherited Bezeichnung and
 * OldLeaNr. Assigning a non-null reference copies its Bezeichnung and Id and sets OldLeaTypLoaded.
 * While a reference is attached, OldLeaNr reads its Id. Writing a different number detaches the
 * reference.
 */
using System;

namespace DrariRia
{
    [Serializable]
    public class LeaTyp : Vallalia.Kanzlei.LeaTypBase
    {
        private Vallalia.Stamm.Kanzlei.Leistungstyp oldLeaTyp;
        public Vallalia.Stamm.Kanzlei.Leistungstyp OldLeaTyp
        {
            get { return oldLeaTyp; }
            set
            {
                if (oldLeaTyp != value)
                {
                    oldLeaTyp = value;
                    // A null assignment clears only the reference. Bezeichnung, the stored number
                    // and OldLeaTypLoaded keep their values.
                    if (oldLeaTyp != null)
                    {
                        this.OldLeaTypLoaded = true;
                        this.Bezeichnung = value.Bezeichnung;
                        // This goes through the overriding setter, and the Id matches the new
                        // reference, so the setter does not clear it again.
                        this.OldLeaNr = value.Id;
                    }
                    OnPropertyChanged("OldLeaTyp");
                }
            }
        }

        public override int OldLeaNr
        {
            get
            {
                if (oldLeaTyp == null)
                    return base.OldLeaNr;
                else
                    return oldLeaTyp.Id;
            }
            set 
            {
                if (value != base.OldLeaNr)
                {
                    base.OldLeaNr = value;
                    if (this.OldLeaTyp != null && value != this.OldLeaTyp.Id)
                        this.OldLeaTyp = null;
                }
            }
        }


        public bool OldLeaTypLoaded { get; set; }
    }
}
