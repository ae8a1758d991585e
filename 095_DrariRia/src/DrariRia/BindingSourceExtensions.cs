using System.ComponentModel;
using System.Windows.Forms;

namespace DrariRia
{
    /// <summary>
    /// <see cref="BindingSource"/> implements <see cref="ISupportInitialize"/> explicitly; the designer code of the
    /// editors calls BeginInit and EndInit on it directly.
    /// </summary>
    internal static class BindingSourceExtensions
    {
        public static void BeginInit(this BindingSource bindingSource)
        {
            ((ISupportInitialize)bindingSource).BeginInit();
        }

        public static void EndInit(this BindingSource bindingSource)
        {
            ((ISupportInitialize)bindingSource).EndInit();
        }
    }
}
