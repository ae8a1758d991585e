/*
 * Serializable collection of account assignment entries, carried in a UStVAArchivKontenFile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DrariRia.Update.UStVAKontenzuordnungen
{
  [Serializable]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class UStVAArchivKontoZuordnungen
  {
    readonly Dictionary<int, List<UStVAArchivKontenZuordnungData>> _datas;
    public UStVAArchivKontoZuordnungen()
    {
      _datas = new Dictionary<int, List<UStVAArchivKontenZuordnungData>>();
    }

    public void Add(UStVAArchivKontenZuordnungData data)
    {
      List<UStVAArchivKontenZuordnungData> l;
      
      // Every entry goes into the list under key 0, created on the first add, so GetZuordnungen
      // returns entries in the order they were added.
      if(!_datas.TryGetValue(0, out l))
      {
        _datas.Add(0, l = new List<UStVAArchivKontenZuordnungData>());
      }
      l.Add(data);
    }

    /// <summary>
    /// Enumerates lazily over the live lists; a null passed to Add is yielded as it is.
    /// </summary>
    public IEnumerable<UStVAArchivKontenZuordnungData> GetZuordnungen()
    {
      foreach (var list in _datas.Values)
      {
        foreach (var item in list)
        {
          yield return item;
        }
      }
    }
  }
}
