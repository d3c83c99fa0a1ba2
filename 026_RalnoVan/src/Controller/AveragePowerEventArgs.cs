/*
 * Carries an array of float power averages to event handlers; the array reference can be replaced
 * after construction.
 */
using System;

namespace RalnoVan.Controller
{
  public class AveragePowerEventArgs : EventArgs
  {
    private float[] averagePower;

    public AveragePowerEventArgs(float[] average)
    {
      this.ItsAveragePower = average;
    }

    public float[] ItsAveragePower
    {
      get { return this.averagePower; }
      set { this.averagePower = value; }
    }
  }
}
