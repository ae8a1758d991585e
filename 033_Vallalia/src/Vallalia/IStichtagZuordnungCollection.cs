namespace Vallalia
{
   using System.Collections;
   using System.Collections.Generic;
   using System.ComponentModel;

   /// <summary>
   ///     Eine Liste mit gültigen Zuordnungen zu einem bestimmten Zeitpunkt (Stichtag)
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Advanced)]
   public interface IStichtagZuordnungCollection : ICollection
   {
      /// <summary>
      ///     Enthält eine Zuordnung in seiner Liste
      /// </summary>
      /// <param name="zuordnung"></param>
      /// <returns></returns>
      bool Contains(IStichtagZuordnung zuordnung);

      /// <summary>
      ///     Markiert eine Zuordnung als gelöscht. Entfernt eine neu angelegte aus dieser Liste.
      /// </summary>
      /// <param name="item">Das zu entfernende Objekt</param>
      /// <returns>true wenn das Objekt die Liste enthielt</returns>
      bool Remove(IStichtagZuordnung item);

      /// <summary>
      ///     Fügt der Liste ein Element hinzu
      /// </summary>
      /// <param name="item">Das hinzuzufügende Element</param>
      void Add(IStichtagZuordnung item);

      /// <summary>
      ///     Ermittelt die Position einer Zuordnung
      /// </summary>
      /// <param name="item">Die Zuordnung deren Position gesucht wird</param>
      /// <returns>Die Position in dieser Liste</returns>
      int IndexOf(IStichtagZuordnung item);

      /// <summary>
      ///     Enthält alle Zuordnnungen die gültig sind und nicht als gelöscht markiert wurden.
      /// </summary>
      IEnumerable<IStichtagZuordnung> Zuordnungen { get; }

      /// <summary>
      /// Die Anzahl an nicht gelöschten StichtagsZuordnungen
      /// </summary>
      int NonDeletedCount { get; }
   }

   /// <summary>
   ///     Interface für eine Implementierung der Stichtagzuordnung
   /// </summary>
   internal interface IStichtagZuordnungInternal : IStichtagZuordnung
   {
      #region Public Properties

      /// <summary>
      ///     Die Id der verknüpften Eigenschaft
      /// </summary>
      long EigenschaftId { get; set; }

      #endregion
   }
}
