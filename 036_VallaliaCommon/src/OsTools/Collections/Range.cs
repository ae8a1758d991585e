/*
 * Two lazily enumerated ranges driven by caller-supplied delegates: a start value, an end value, a
 * test comparing the current value to the end, and a step function. Range tests after each yield,
 * so its start is always produced, while RangeEx tests first and can be empty. Each enumeration
 * restarts from the lower bound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Common.OsTools.Collections
{
    [PublicAPI]
    [Obsolete("Bitte RangeEx<T> verwenden: Range<T> wurde um die Ecke erdacht")]
    public sealed class Range<T> : IEnumerable<T>
    {
        private readonly Func<T, T, bool> _comparer;
        private readonly Func<T, T> _stepper;
        public T Lower { get; }
        public T Upper { get; }

        public Range(T lower, T upper, Func<T, T, bool> comparer, Func<T, T> stepper)
        {
            _comparer = comparer;
            _stepper = stepper;
            Lower = lower;
            Upper = upper;
        }

        public IEnumerator<T> GetEnumerator()
        {
            var cur = Lower;
            yield return cur;
            // The comparer is a stop test: stepping continues until it returns true, and that
            // final value is still yielded. Example: 1 to 3 with a >= b and +1 yields 1, 2, 3; a
            // start that already passes yields only itself, and a test that never passes never
            // ends.
            while (! _comparer(cur, Upper))
            {
                cur = _stepper(cur);
                yield return cur;
            }
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    [PublicAPI]
    public sealed class RangeEx<T> : IEnumerable<T>
    {
        private readonly T _lower;
        private readonly T _upper;
        private readonly Func<T, T, bool> _shouldContinue;
        private readonly Func<T, T> _doIncrement;

        public RangeEx(T lower, T upper, Func<T, T, bool> shouldContinue, Func<T, T> doIncrement)
        {
            _lower = lower;
            _upper = upper;
            _shouldContinue = shouldContinue;
            _doIncrement = doIncrement;
        }

        public IEnumerator<T> GetEnumerator()
        {
            var cur = _lower;
            // ReSharper disable once LoopVariableIsNeverChangedInsideLoop
            while (_shouldContinue(cur, _upper))
            {
                yield return cur;
                cur = _doIncrement(cur);
            }
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
