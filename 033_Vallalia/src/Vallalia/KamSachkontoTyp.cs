using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia
{
   /// <summary>
   /// Verschiedene Sachkontotypen, mit denen das KAM arbeiten kann
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum KamSachkontoTyp
   {
      /// <summary>
      /// Placeholder shown in selection lists, so zero never counts as a real account type.
      /// </summary>
      [Description("[Nicht ausgewählt]")]
      Undefined = 0,

      /// <summary>
      /// Names without Description appear as labels unchanged.
      /// </summary>
      Bankkonto = 1,

      Kreditkarte = 2,

      Paypal = 3
   }
}
