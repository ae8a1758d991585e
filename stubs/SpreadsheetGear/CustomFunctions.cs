// Stands in for SpreadsheetGear for .NET: SpreadsheetGear.CustomFunctions, worksheet functions written by the
// application (a Function subclass registered with IWorkbookSet.Add and called from formulas by its name).
namespace SpreadsheetGear.CustomFunctions
{
    public enum Volatility { Invariant, Volatile }

    /// <summary>The kind of value a custom function takes or gives.</summary>
    public enum ValueType { Variant, Number, Text, Logical, Reference }

    /// <summary>A custom worksheet function.</summary>
    public abstract class Function
    {
        protected Function(string name, Volatility volatility, ValueType returnType)
        {
            Name = name;
            Volatility = volatility;
            ReturnType = returnType;
        }

        public string Name { get; }
        public Volatility Volatility { get; }
        public ValueType ReturnType { get; }

        /// <summary>Calculates the function for the given arguments and writes the outcome into <paramref name="result"/>.</summary>
        public abstract void Evaluate(IArguments arguments, IValue result);
    }

    /// <summary>The arguments of one call of a custom function.</summary>
    public interface IArguments
    {
        int Count { get; }
        double EvaluateNumber(int index);
        string EvaluateText(int index);
    }

    /// <summary>Receives the outcome of a custom function.</summary>
    public interface IValue
    {
        SpreadsheetGear.ValueType Type { get; }
        double Number { get; set; }
        string Text { get; set; }
        bool Logical { get; set; }
        ValueError Error { get; set; }
    }
}
