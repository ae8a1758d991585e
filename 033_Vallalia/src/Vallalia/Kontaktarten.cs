using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia
{
   /// <summary>
   /// Die Art des Kontakts
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum Kontaktarten
   {
      /// <summary>
      /// Zero appears as a selection prompt, so an unchosen contact is visible in the UI.
      /// </summary>
      [Description("<Bitte auswählen>")]
      Undefiniert = 0,
      Telefon = 1,
      Mobil = 2,
      Fax = 3,
      /// <summary>
      /// Label needs the hyphen, which a member name cannot hold.
      /// </summary>
      [Description("E-Mail")]
      EMail = 4,
      [Description("Internet")]
      HomePage = 5,
      Firmenverbindung = 6 // guess: appended for 095 EditPersonControl.Designer (the person's contact tab)
   }
}
