using System;
using Vallalia.Stamm;

namespace Vallalia.Fibu
{
  /// <summary>
  /// Provides information about a <see cref="Zeitraum"/> which is used
  /// by <see cref="BWAuswertung"/>.
  /// </summary>
  [Serializable]
  [System.Diagnostics.DebuggerDisplay("{Beginn} - {Ende}")]
  public struct BWAZeitraum
  {
    private readonly uint nummer;
    private readonly DateTime beginn;
    private readonly DateTime ende;
    /// <summary>
    /// Only the internal constructor sets this; a default instance is invalid.
    /// </summary>
    private readonly bool isValid;

    /// <summary>
    /// Ende here is the evaluation cut-off date, which may lie before the end of the period.
    /// </summary>
    internal BWAZeitraum(uint nummer, DateTime beginn, DateTime ende)
    {
      this.nummer = nummer;
      this.beginn = beginn;
      this.ende = ende;
      this.isValid = true;
    }

    /// <summary>
    /// Gets the number of the <see cref="Zeitraum"/>
    /// </summary>
    public uint Nummer
    {
      get { return this.nummer; }
    }

    /// <summary>
    /// Gets the start date for the <see cref="Zeitraum"/>
    /// </summary>
    public DateTime Beginn
    {
      get { return this.beginn; }
    }
    
    /// <summary>
    /// Gets the end date for the <see cref="Zeitraum"/>
    /// </summary>
    public DateTime Ende
    {
      get { return this.ende; }
    }

    /// <summary>
    /// Gets a <see cref="Boolean"/> indicating if this instance is valid.
    /// </summary>
    public Boolean IsValid
    {
      get { return this.isValid; }
    }
  }
}
