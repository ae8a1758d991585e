/*
 * Carries an integer progress value to event handlers, stored as given without any range check.
 */
using System;

namespace DrariRia.Update
{
  public class UpdateProgressEventArgs : EventArgs
  {
    private readonly int percentage;

    public UpdateProgressEventArgs(int percentage)
    {
      this.percentage = percentage;
    }

    public int Percentage
    {
      get { return this.percentage; }
    }
  }
}
