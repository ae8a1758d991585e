using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia
{
   /// <summary>
   /// Enum für Sachkonten, Adressen und für Debitoren und Kreditoren
   /// </summary>
   [TypeConverter(typeof(DescriptiveEnumConverter))]
   [Description("Sachkonto, Debitor oder Kreditor")]
   public enum KontenTypen
   {
      /// <summary>
      /// Basissachkonten. Diese gehen in den TORDEREL-Export
      /// 
      /// In einem Opos-Datensatz wird dieser Wert  in der Boolean  Eigenschaft Debitor/Kreditor abgebildet.
      /// </summary>
      Sachkonto = 0,
      /// <summary>
      /// Debitoren Diese gehen nicht in den TORDEREL-Export bilden aber die Grundlage für den OPOS in der Eigenrechnung (Basissachkonto 10200) und können Zahlungsbedingungen haben
      /// 
      /// In einem Opos-Datensatz stellt die Boolsche Eigenschaft Debitor/Kreditor==false diesen Typen dar.
      /// </summary>
      Debitor = 1,
      /// <summary>
      /// Kreditoren Diese gehen nicht in den TORDEREL-Export bilden aber die Grundlage für den OPOS in der Eigenrechnung (Basissachkonto 44004) und können Zahlungsbedingungen haben
      /// 
      /// In einem Opos-Datensatz stellt die Boolsche Eigenschaft Debitor/Kreditor==true diesen Typen dar.
      /// </summary>
      Kreditor = 2,
      All = 3, // guess: appended for 088 BuchungBilanzManager.Kostenstellenwerte.cs
      Personenkonto = 4, // guess: appended for 088 BuchungBilanzManager.Berechnung.cs
      Unbekannt = 6, // guess: appended for 088 BuchungBilanzManager.SaveOpos.cs
      Aktiv = 7, // guess: appended for 088 BuchungBilanzManager.SaveOpos.cs
      Passiv = 8, // guess: appended for 088 BuchungBilanzManager.SaveOpos.cs
      Kostenrechnung = 9, // guess: appended for 088 BuchungBilanzManager.SaveOposZahlung.cs
      SachFibu = 10, // guess: appended for 088 BuchungBilanzManager.cs
   }
}
