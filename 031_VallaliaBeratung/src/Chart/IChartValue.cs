/*
 * Read-only decimal value tied to a Stichtag date; implementers must provide Clone.
 */
using System;

namespace Vallalia.Beratung.Chart {
    public interface IChartValue : ICloneable {

        decimal Value { get; }

        DateTime Stichtag { get; }

    }

}
