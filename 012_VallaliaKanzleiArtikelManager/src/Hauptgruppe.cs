/*
 * A main article group with a "Name (Nummer)" display name, checked like Gruppe: Nummer and
 * Bezeichnung must not be null or empty.
 */
using System;
using System.ComponentModel;


namespace Vallalia.Kanzlei.ArtikelManager
{
    [Serializable]
    public class Hauptgruppe : ArtikelGruppe, IDataErrorInfo
    {
      public string HauptgruppennameVoll { get { return Bezeichnung + " (" + Nummer + ")"; } }

        #region IDataErroInfo-Member
      /// <summary>
      /// The object-level error is always empty, so errors come only per property from the indexer
      /// below.
      /// </summary>
      string IDataErrorInfo.Error
      {
        get { return string.Empty; }
      }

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
