/*
 * Supplies DescriptiveEnumConverter behaviour for the NotizStatus enum by passing that type to the
 * base.
 */
namespace Vallalia.ComponentModel
{
    public class NotizStatusConverter : DescriptiveEnumConverter
    {
        public NotizStatusConverter()
            : base(typeof(NotizStatus))
        {
        } // end constructor
    }

}
