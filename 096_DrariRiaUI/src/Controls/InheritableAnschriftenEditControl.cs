namespace DrariRia.UI.Controls
{
    /// <summary>
    /// Basisklasse die von der <see cref="AnschriftenEditControl"/> zu Erben ist.
    /// <para/>
    /// Existiert dafür, weil der VS2017 Designer noch nicht mit der von generischen Klassen abgeleiteten Usercontrols klar kommt.
    /// (siehe <a href="https://developercommunity.visualstudio.com/t/VS2017-Xaml-Designer-crashes-when-editing/607252"/>Issue im VS Developer Community</a>)
    /// Sobald diesbezüglich etwas seitens Microsoft zu vermelden ist, kann diese Klasse entfernt werden.
    /// </summary>
    public class InheritableAnschriftenEditControl : EditListControlBase<Models.AnschriftEditModel>
    {
        /// <summary>
        /// Placeholder members. The derived control supplies the real ones, because CreateItem
        /// throws and EditControl is null here.
        /// </summary>
        public override EditUserControlBase<Models.AnschriftEditModel> EditControl => null;

        protected override string RemovingTitle => "Anschrift löschen";

        protected override string RemovingQuestion => "Soll die Anschrift wirklich entfernt werden?";

        protected override Models.AnschriftEditModel CreateItem()
        {
            throw new System.NotSupportedException();
        }
    }
}
