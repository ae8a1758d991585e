/*
 * Cancellable event data carrying a snapshot of text fields and target areas; the constructor
 * checks both sequences for null, then copies each into a new list behind a read-only wrapper, so
 * handlers cannot change the item lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using TXTextControl;

namespace Vallalia.Kanzlei.Text
{
    public class BeforeDeleteBausteinEventArgs : CancelEventArgs
    {
        private readonly ReadOnlyCollection<TextField> textFields;
        private readonly ReadOnlyCollection<ParseBaustein.TargetArea> targets;

        public BeforeDeleteBausteinEventArgs(bool cancel,
            IEnumerable<TextField> textFields,
            IEnumerable<ParseBaustein.TargetArea> targets) : base(cancel)
        {
            // Empty sequences pass and yield empty collections; only null is rejected.
            if (textFields == null)
                throw new ArgumentNullException("textFields");
            if (targets == null)
                throw new ArgumentNullException("targets");

            // The copy enumerates the input once, at construction, so later changes to the
            // caller's source are not seen.
            this.textFields = new ReadOnlyCollection<TextField>(new List<TextField>(textFields));
            this.targets = new ReadOnlyCollection<ParseBaustein.TargetArea>(new List<ParseBaustein.TargetArea>(targets));
        }

        /// <summary>
        /// Textfelder für das Baustein, welches gelöscht wird.
        /// </summary>
        public ReadOnlyCollection<TextField> TextFields
        {
            get { return textFields; }
        }

        public ReadOnlyCollection<ParseBaustein.TargetArea> Targets
        {
            get { return targets; }
        }
    }
} // namespace Vallalia.Kanzlei.Text
