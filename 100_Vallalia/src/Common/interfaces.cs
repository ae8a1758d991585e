/*
 * Contracts for a selection of values, held as single values or First–Last intervals, that can be
 * cloned, merged and watched through Changed.
 */
namespace Vallalia.Common
{
    using System;

    public interface ISelection
    {
        event EventHandler Changed;
        /// <summary>
        /// A string argument binds to this void overload at compile time, not to the bool-returning
        /// object overload.
        /// </summary>
        void Add(string value);
        void Clear();
        int Count { get; }
        ISelectionInterval[] GetBereiche();
        object[] GetSingleValues();
        bool IsEmpty { get; }
        bool IsNumeric { get; }
        bool Contains(object value);
        bool Add(object value);
        bool Remove(object value);
        ISelection Clone();
        void Merge(ISelection other);
    }

    public interface ISelectionInterval
    {
        object First { get; }
        object Last { get; }
    }
}
