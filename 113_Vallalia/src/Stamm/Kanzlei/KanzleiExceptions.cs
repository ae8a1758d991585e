/*
 * Exception types for the office master data: one reports a standard-order program that was never
 * assigned and keeps that program, the other wraps a failure while saving a flat fee together with
 * its inner exception.
 */
using System;

namespace Vallalia.Stamm.Kanzlei
{

  /// <summary>
  /// Exception für Programm-Id des Standardauftrags, die nicht
  /// unterstützt werden
  /// </summary>
  [Serializable]
  public class AuftragProgNotDefinedException : Exception
  {
    private readonly AuftragProgramme programm;

    /// <summary>
    /// Konstruktor.
    /// </summary>
    /// <param name="programm">AuftragProgramme</param>
    public AuftragProgNotDefinedException(AuftragProgramme programm)
      : this(programm, string.Format("Das Programm {0} wurde dem Standardauftrag nicht zugeordnet.", programm))
    {
    }

    /// <summary>
    /// Lets callers pass their own message while Programm still exposes the offending program.
    /// </summary>
    public AuftragProgNotDefinedException(AuftragProgramme programm, string message) : base(message)
    {
      this.programm = programm;
    }

    public AuftragProgramme Programm => this.programm;
  }

  [Serializable]
  public class PauschaleSaveException : ApplicationException
  {
    internal PauschaleSaveException(string message, Exception innerException) : base(message, innerException) 
    {  }
  }
}
