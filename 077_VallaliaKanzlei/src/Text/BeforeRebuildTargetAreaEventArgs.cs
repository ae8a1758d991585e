/*
 * Cancellable event data holding one target area, which the constructor requires to be non-null
 * and stores as given, without copying; Cancel, from CancelEventArgs, starts at the passed value.
 */
using System;

namespace Vallalia.Kanzlei.Text
{
    public class BeforeRebuildTargetAreaEventArgs : System.ComponentModel.CancelEventArgs
    {
        private readonly ParseBaustein.TargetArea area;

        public BeforeRebuildTargetAreaEventArgs(bool cancel,
            ParseBaustein.TargetArea area)
            : base(cancel)
        {
            if (area == null)
                throw new ArgumentNullException("area");

            this.area = area;
        }

        /// <summary>
        /// Der Targetarea
        /// </summary>
        public ParseBaustein.TargetArea Area
        {
            get { return area; }
        }
    }
} // namespace Vallalia.Kanzlei.Text
