namespace DrariRia.UI.Controls
{
    /// <summary>
    /// The contacts (phone, fax, mail) of a person. No single-contact editor is in the first commit, so
    /// EditControl is null and ApplyChanges has nothing to take over; the list adds and removes entries.
    /// </summary>
    public class KontakteEditControl : EditListControlBase<Kontakt>
    {
        public override EditUserControlBase<Kontakt> EditControl => null;

        protected override string RemovingTitle => "Kontakt löschen";

        protected override string RemovingQuestion => "Soll der Kontakt wirklich entfernt werden?";

        protected override Kontakt CreateItem()
        {
            return new Kontakt();
        }
    }
}
