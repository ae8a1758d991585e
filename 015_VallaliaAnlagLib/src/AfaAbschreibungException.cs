/*
 * Exception type that carries only a message, for depreciation errors.
 */
using System;

namespace Vallalia.Anlag.Lib
{
  public class AfaAbschreibungException : Exception
  {
    public AfaAbschreibungException(string message)
      : base(message)
    {
    }
  }
}
