using System;

namespace Vallalia.Common.OsTools.Attributes
{
    /// <summary>
    /// The texts that stand for true and false in a column of a bool property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class ColumnBoolValueAttribute : Attribute
    {
        public ColumnBoolValueAttribute(string trueValue, string falseValue)
        {
            TrueValue = trueValue;
            FalseValue = falseValue;
        }

        public string TrueValue { get; }

        public string FalseValue { get; }
    }
}
