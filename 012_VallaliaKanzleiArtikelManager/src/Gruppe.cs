/*
 * Describes an article group shown together with its main group, and reports missing input to
 * data-bound editors through IDataErrorInfo. Only Nummer and Bezeichnung are checked.
 */
using System;
using System.ComponentModel;


namespace Vallalia.Kanzlei.ArtikelManager
{
    [Serializable]
    public class Gruppe : ArtikelGruppe, IDataErrorInfo
    {
      /// <summary>
      /// Example: Bezeichnung "Papier" and Nummer "12" give "Papier (12)".
      /// </summary>
      public string GruppeFullName { get { return Bezeichnung + " (" + Nummer + ")"; } }
      [DisplayName("Hauptgruppenbezeichnung mit Nummer")]
      public string HauptgruppennameVoll { get { return Hauptgruppe.Bezeichnung + " (" + Hauptgruppe.Nummer + ")"; } }

        #region IDataErroInfo-Member
      string IDataErrorInfo.Error
      {
        get { return string.Empty; }
      }

      /// <summary>
      /// Gives a message when Nummer or Bezeichnung is null or empty; any other column name or a
      /// filled value yields an empty string, which means valid.
      /// </summary>
      string IDataErrorInfo.this[string columnName]
      {
        get
        {
          if (columnName == "Nummer")
          {
            if (string.IsNullOrEmpty(Nummer))
            {
              return "Bitte Nummer eingeben!";
            }
          }
          else if (columnName == "Bezeichnung")
          {
            if (string.IsNullOrEmpty(Bezeichnung))
            {
              return "Bitte Bezeichnung eingeben!";
            }
          }

          return string.Empty;
        }
      }
      #endregion
    }
}
