using System;
using System.Linq;

using Vallalia;
using Vallalia.Data;
using Vallalia.Rechnungswesen;

namespace Vallalia.Rechnungswesen.Mahnwesen
{
  /// <summary>
  /// Loads and saves the reminder settings (<see cref="MahnParameter"/>) of a client, one record per
  /// client. Written from its callers (MahnungManager, the OPOS placeholders).
  /// </summary>
  public class MahnParameterManager : ManagerBase<MahnParameter>
  {
    public MahnParameterManager(string laufwerk)
      : base(laufwerk)
    {
    }

    public MahnParameterManager(ManagerPool pool)
      : base(pool)
    {
    }

    public MahnParameterManager(string laufwerk, VallaliaDbConnection connection)
      : base(laufwerk, connection)
    {
    }

    /// <summary>
    /// The client's settings; when there are none, a new record is saved for the client with
    /// <paramref name="createIfNotExists"/>, else null.
    /// </summary>
    public MahnParameter LoadMahnParameter(long mandantId, bool createIfNotExists)
    {
      MahnParameter parameter = LoadWhere("mandantid = @MandantId", mandantId).Values.OrderBy(p => p.Id).FirstOrDefault();
      if (parameter == null && createIfNotExists)
      {
        parameter = new MahnParameter();
        parameter.MandantId = mandantId;
        Save(parameter);
      }
      return parameter;
    }

    public void SaveMahnParameter(MahnParameter mahnParameter)
    {
      if (mahnParameter == null)
        throw new ArgumentNullException(nameof(mahnParameter));
      Save(mahnParameter);
    }
  }
}
