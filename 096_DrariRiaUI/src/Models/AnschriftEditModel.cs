/*
 * Holds one address being edited and exposes it both as the general Anschrift and as whichever
 * concrete street or post-box form it currently is. Type decides which forms the editor may offer.
 * SetAnschriftType switches between the two forms and raises PropertyChanged for Anschrift. A form
 * entered earlier stays cached, so switching back brings its data back.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DrariRia.UI.Models
{
    public class AnschriftEditModel : INotifyPropertyChanged
    {
        private Anschrift _anschrift;
        public AnschriftEditType Type { get; set; }

        /// <summary>
        /// The setter stores the value and also caches it in the matching typed property. The other
        /// typed property keeps its old instance, and null matches no case. The setter raises no
        /// change event itself.
        /// </summary>
        public Anschrift Anschrift
        {
            get => _anschrift;
            set
            {
                _anschrift = value;
                switch (value)
                {
                    case StrassenAnschrift strassenAnschrift:
                        this.StrassenAnschrift = strassenAnschrift;
                        break;
                    case PostfachAnschrift postfachAnschrift:
                        this.PostfachAnschrift = postfachAnschrift;
                        break;
                }
            }
        }

        public StrassenAnschrift StrassenAnschrift { get; private set; }
        public PostfachAnschrift PostfachAnschrift { get; private set; }

        /// <summary>
        /// The type can be switched only when both forms are allowed. With the current switches
        /// that holds for every type except Unknown, Postfachanschrift, Wohnanschrift,
        /// Zustellanschrift and Urlaubsanschrift.
        /// </summary>
        public bool CanChangeAdressType => CanHaveStreet && CanHavePostfach;

        /// <summary>
        /// Every type except Unknown and Postfachanschrift allows a street address.
        /// </summary>
        public bool CanHaveStreet
        {
            get
            {
                switch (Type)
                {
                    case AnschriftEditType.Unknown:
                    case AnschriftEditType.Postfachanschrift:
                        return false;
                    default: return true;
                }
            }
        }
        /// <summary>
        /// A post-box form is ruled out for these four types. Every other type allows it, including
        /// Rechnungsanschrift and Postfachanschrift.
        /// </summary>
        public bool CanHavePostfach
        {
            get
            {
                switch (Type)
                {
                    case AnschriftEditType.Wohnanschrift:
                    case AnschriftEditType.Zustellanschrift:
                    case AnschriftEditType.Unknown:
                    case AnschriftEditType.Urlaubsanschrift:
                        return false;
                    default: return true;
                }
            }
        }

        /// <summary>
        /// Reuses the cached instance of the wanted form and creates an empty one only the first
        /// time. For example, street, then post box, then street returns the first street object
        /// unchanged.
        /// </summary>
        public void SetAnschriftType(bool isPostfach)
        {
            if (isPostfach)
            {
                this.Anschrift = this.PostfachAnschrift ?? new PostfachAnschrift();
            }
            else
            {
                this.Anschrift = this.StrassenAnschrift ?? new StrassenAnschrift();
            }
            this.OnPropertyChanged(nameof(Anschrift));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
