using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Base of the placeholder classes: one object handles one placeholder kind
    /// (<see cref="Typ"/>) of its group, names the argument lists the placeholder may carry and
    /// gives its value for a <see cref="Baustein"/>. Placeholders that refer to one of several
    /// objects (an advisor, a bank account) override the selection members; by default a
    /// placeholder offers no selection.
    /// </summary>
    [Serializable()]
    public abstract class BausteinKuerzelBase
    {
        private readonly BausteinKuerzelTyp typ;
        [NonSerialized]
        private BausteinKuerzelCollection collection;

        protected BausteinKuerzelBase(BausteinKuerzelTyp typ)
        {
            if (typ == null)
                throw new ArgumentNullException(nameof(typ));
            this.typ = typ;
        }

        public BausteinKuerzelTyp Typ
        {
            get { return this.typ; }
        }

        public string Beschreibung
        {
            get { return this.typ.Beschreibung; }
        }

        /// <summary>
        /// The number of the placeholder kind; the collection and the text controls look
        /// placeholders up and insert them by it.
        /// </summary>
        public int KuerzelNr
        {
            get { return this.typ.Nummer; }
        }

        /// <summary>
        /// The code of the placeholder kind, the text between the hash marks.
        /// </summary>
        public string KuerzelName
        {
            get { return this.typ.Kuerzel; }
        }

        /// <summary>
        /// A copy of the placeholder that belongs to no collection yet (the collection's filter
        /// adds copies, so the originals keep their own collection).
        /// </summary>
        public virtual object Clone()
        {
            BausteinKuerzelBase copy = (BausteinKuerzelBase)this.MemberwiseClone();
            copy.collection = null;
            return copy;
        }

        /// <summary>
        /// The collection that holds this placeholder; set when it is added.
        /// </summary>
        public BausteinKuerzelCollection Collection
        {
            get { return this.collection; }
            internal set { this.collection = value; }
        }

        public abstract BausteinGruppen Gruppe { get; }

        /// <summary>
        /// The argument lists the placeholder may carry, each a list of names by position.
        /// </summary>
        public abstract List<List<ArgumentenNamen>> GetAllowedArguments();

        /// <summary>
        /// The value of the placeholder, one string per line or entry.
        /// </summary>
        public abstract List<string> GetKuerzelValue(Baustein baustein, ArgumentNameCollection arguments);

        /// <summary>
        /// True where the value (RTF) may flow into the surrounding text instead of standing as a
        /// block of its own.
        /// </summary>
        public virtual bool RtfFlowable
        {
            get { return false; }
        }

        /// <summary>
        /// Names the arguments written in the placeholder: the first allowed list with as many
        /// names as there are arguments, whose names each take the argument's kind of value
        /// (text, number, yes/no) and its form (single value or array). Arguments that fit no
        /// list give an empty collection, so the placeholder is read without arguments.
        /// </summary>
        public ArgumentNameCollection GetArgumentNamen(ArgumentCollection arguments)
        {
            ArgumentNameCollection result = new ArgumentNameCollection();
            if (arguments == null || arguments.Count == 0)
                return result;

            foreach (List<ArgumentenNamen> liste in this.GetAllowedArguments())
            {
                if (liste.Count != arguments.Count)
                    continue;

                bool passt = true;
                for (int i = 0; i < liste.Count && passt; i++)
                    passt = Passt(arguments[i], liste[i]);

                if (passt)
                {
                    for (int i = 0; i < liste.Count; i++)
                        result.Add(new ArgumentName(arguments[i], liste[i]));
                    break;
                }
            }
            return result;
        }

        private static bool Passt(Argument argument, ArgumentenNamen name)
        {
            if (argument.IsArray)
            {
                if (name.ValidValue == ArgumentenNamen.ValidValues.SingleValue)
                    return false;
            }
            else if (name.ValidValue == ArgumentenNamen.ValidValues.ArrayValues)
            {
                return false;
            }
            return argument.Typ == name.WerteTyp;
        }

        #region Auswahl
        /// <summary>
        /// True where the placeholder refers to one of several objects the user picks; where
        /// exactly one is there, its key comes back in <paramref name="oneSelectableObject"/>.
        /// </summary>
        public virtual bool IsSelectable(Baustein baustein, Bausteintext bausteintext, out string oneSelectableObject)
        {
            oneSelectableObject = null;
            return false;
        }

        /// <summary>
        /// True where both placeholders refer to the same choice, so that one selection serves both.
        /// </summary>
        public virtual bool SameSelection(Baustein baustein, Bausteintext btCheck1, Bausteintext btCheck2)
        {
            return false;
        }

        /// <summary>
        /// Asks the user for the object; true with its key in <paramref name="selected"/> when one
        /// was chosen.
        /// </summary>
        public virtual bool SelectionDialog(Baustein baustein, Bausteintext bausteintext, ref string selected)
        {
            return false;
        }

        /// <summary>
        /// Takes a stored key as the choice; true when it names an object there is.
        /// </summary>
        public virtual bool PreSelection(Baustein baustein, Bausteintext bausteintext, string selected)
        {
            return false;
        }

        public virtual void ClearPreSelection(Baustein baustein, Bausteintext bausteintext)
        {
        }
        #endregion

        /// <summary>
        /// Shows a dialog over the window the Baustein works for.
        /// </summary>
        protected DialogResult ShowDialog(Baustein baustein, Form form)
        {
            return baustein.ShowDialog(form);
        }

        /// <summary>
        /// Drops what the placeholder cached for the Baustein that is being disposed.
        /// </summary>
        protected internal virtual void ClearOnDispose()
        {
        }

        public override string ToString()
        {
            return this.typ.Beschreibung;
        }
    }
}
