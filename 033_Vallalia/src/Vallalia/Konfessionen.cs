namespace Vallalia
{
   using System.ComponentModel;

   using Vallalia.ComponentModel;

   /// <summary>
   ///     Bekannte Religionscodes des BMF
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   public enum Konfessionen
   {
      /// <summary>
      ///     Unbekannt (kein Code / 0)
      /// </summary>
      [Description("unbekannt")] Unbekannt = 0,

      /// <summary>
      ///     evangelisch-lutherisch (Code 1, bis 31.12.2012)
      /// </summary>
      [Description("evangelisch-lutherisch (seit 2014 weggefallen)")] EvangelischLutherisch = 1,

      /// <summary>
      ///     evangelisch (Code 2, ab 01.01.2013)
      /// </summary>
      [Description("evangelisch")] Evangelisch = 2,

      /// <summary>
      ///     römisch-katholisch (Code 3)
      /// </summary>
      [Description("römisch-katholisch")] RoemischKatholisch = 3,

      /// <summary>
      ///     altkatholisch (Code 4)
      /// </summary>
      [Description("altkatholisch")] Altkatholisch = 4,

      /// <summary>
      ///     evangelisch-reformiert (Code 5)
      /// </summary>
      [Description("evangelisch-reformiert")] EvangelischReformiert = 5,

      /// <summary>
      ///     evangelisch-uniert (Code 6, bis 31.12.2012)
      /// </summary>
      [Description("evangelisch-uniert (seit 2012 weggefallen)")] EvangelischUniert = 6,

      /// <summary>
      ///     franz. reformiert (Code 7)
      /// </summary>
      [Description("franz. reformiert")] FranzReformiert = 7,

      /// <summary>
      ///     israelitisch (Code 8, bis 31.12.2012)
      /// </summary>
      [Description("israelitisch (seit 2012 weggefallen)")] Israelitisch = 8,

      /// <summary>
      ///     jüdisch (Code 9, bis 31.12.2012)
      /// </summary>
      [Description("jüdisch (seit 2012 weggefallen)")] Juedisch = 9,

      /// <summary>
      ///     sonstige (Code 0, ab 01.01.2013)
      /// </summary>
      [Description("sonstige")] Sonstige = 10,

      /// <summary>
      ///     keine Religion (Code 45, ab 01.01.2013)
      /// </summary>
      [Description("keine Religion")] KeineReligion = 11,

      /// <summary>
      ///     israelitisch-württembergisch (Code 10)
      /// </summary>
      [Description("israelitisch-württembergisch")] IsraelitischWuerttembergisch = 12,

      /// <summary>
      ///     freireligiös-badisch (Code 11)
      /// </summary>
      [Description("freireligiös-badisch")] FreireligioesBadisch = 13,

      /// <summary>
      ///     freireligiös-Pfalz (Code 12)
      /// </summary>
      [Description("freireligiös-Pfalz")] FreireligioesPfalz = 14,

      /// <summary>
      ///     freireligiös-Mainz (Code 13)
      /// </summary>
      [Description("freireligiös-Mainz")] FreireligioesMainz = 15,

      /// <summary>
      ///     freie Religionsgemeinschaft Alzey (Code 14)
      /// </summary>
      [Description("freie Religionsgemeinschaft Alzey")] FreieRelGemAlzey = 16,

      /// <summary>
      ///     freireligiöse Gemeinde Offenbach (Code 15)
      /// </summary>
      [Description("freireligiöse Gemeinde Offenbach")] FreiRelGemOffenbach = 17,

      /// <summary>
      ///     israelitische Kultussteuer Frankfurt (Code 16)
      /// </summary>
      [Description("israelitische Kultussteuer Frankfurt")] IsraelitischeKultFrankfurt = 18,

      /// <summary>
      ///     israelitische Kultussteuer Land Hessen (Code 17)
      /// </summary>
      [Description("israelitische Kultussteuer Land Hessen")] IsraelitischeKultHessen = 19,

      /// <summary>
      ///     evangelisch-reformierte Kirche Bückeburg (Code 18)
      /// </summary>
      [Description("evangelisch-reformierte Kirche Bückeburg")] EvangelischRefKircheBueckeburg = 20,

      /// <summary>
      ///     evangelisch-reformierte Kirche Stadthagen (Code 19)
      /// </summary>
      [Description("evangelisch-reformierte Kirche Stadthagen")] EvangelischRefKircheStadthagen = 21,

      /// <summary>
      ///     evangelisch-reformierte Gemeinde Göttingen (Code 20, bis 31.12.2012)
      /// </summary>
      [Description("evangelisch-reformierte Gemeinde Göttingen  (seit 2014 weggefallen)")] EvangelischRefGoettingen = 22,

      /// <summary>
      ///     jüdische Gemeinde Hannover (Code 21, bis 31.12.2012)
      /// </summary>
      [Description("jüdische Gemeinde Hannover (seit 2014 weggefallen)")] JuedischeHannover = 23,

      /// <summary>
      ///     jüdische Gemeinde Hamburg (Code 22)
      /// </summary>
      [Description("jüdische Gemeinde Hamburg")] JuedischeHamburg = 24,

      /// <summary>
      ///     israelitische Religionsgemeinschaft Baden (Code 23)
      /// </summary>
      [Description("israelitische Religionsgemeinschaft Baden")] IsraelitischeBaden = 25,

      /// <summary>
      ///     israelitische Kultusgemeinde Bayern (Code 24)
      /// </summary>
      [Description("israelitische Kultusgemeinde Bayern")] IsraelitischeBayern = 26,

      /// <summary>
      ///     jüdische Kultusgemeinden Bad Kreuznach und Koblenz (Code 25)
      /// </summary>
      [Description("jüdische Kultusgemeinden Bad Kreuznach und Koblenz")] JuedischeBadKreuznachKoblenz = 27,

      /// <summary>
      ///     israelitisch (Saarland) (Code 97, bis 31.12.2012)
      /// </summary>
      [Description("israelitisch (Saarland)")] IsraelitischeSaarland = 28,

      /// <summary>
      ///     israelitisch (jüdisch) (Nordrhein-Westfalen ) (Code 98, bis 31.12.2012)
      /// </summary>
      [Description("israelitisch (jüdisch) (Nordrhein-Westfalen)")] IsraelitischeNordrheinWestfalen = 29
   }
}
