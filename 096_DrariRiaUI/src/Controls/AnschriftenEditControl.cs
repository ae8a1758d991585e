namespace DrariRia.UI.Controls
{
    /// <summary>
    /// The addresses of a person: the selected address is edited in the embedded AnschriftEditControl.
    /// </summary>
    public partial class AnschriftenEditControl : InheritableAnschriftenEditControl
    {
        public AnschriftenEditControl()
        {
            InitializeComponent();
        }

        public override EditUserControlBase<Models.AnschriftEditModel> EditControl => AnschriftEditControl;
    }
}
