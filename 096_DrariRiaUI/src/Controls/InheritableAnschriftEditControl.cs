namespace DrariRia.UI.Controls
{
    /// <summary>
    /// Basisklasse die von der <see cref="AnschriftEditControl"/> zu Erben ist.
    /// <para/>
    /// Existiert dafür, weil der VS2017 Designer noch nicht mit der von generischen Klassen abgeleiteten Usercontrols klar kommt.
    /// (siehe <a href="https://developercommunity.visualstudio.com/t/VS2017-Xaml-Designer-crashes-when-editing/607252"/>Issue im VS Developer Community</a>)
    /// Sobald diesbezüglich etwas seitens Microsoft zu vermelden ist, kann diese Klasse entfernt werden.
    /// </summary>
    class InheritableAnschriftEditControl : EditUserControlBase<Models.AnschriftEditModel>
    {
        /// <summary>
        /// Placeholder overrides; the derived control must override all of them, because reaching
        /// these throws.
        /// </summary>
        protected override bool ApplyingChanges(Models.AnschriftEditModel item)
        {
            throw new System.NotSupportedException();
        }

        protected override void SetEditItemValues()
        {
            throw new System.NotSupportedException();
        }

        public override string this[string columnName]
        {
            get { throw new System.NotSupportedException(); }
        }
    }
}
