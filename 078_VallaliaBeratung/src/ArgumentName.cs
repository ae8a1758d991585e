using System;
using System.Diagnostics;

namespace Vallalia.Beratung
{
	/// <summary>
	/// Arguments for commands that implement explicit function arguments.
	/// </summary>
    [Serializable()]
    [DebuggerDisplay("Name: {Name}, Textwert: {Text}")]
	public class ArgumentName : Argument
	{
		private readonly ArgumentenNamen name = null;
		/// <summary>
		/// Initializes a new instance of the <see cref="ArgumentName"/> class with the specified 
		/// Argument and ArgumentName values.
		/// </summary>
		/// <param name="argument">The <see cref="Argument"/> value.</param>
		/// <param name="name">The <see cref="ArgumentName"/> name.</param>
		public ArgumentName(Argument argument, ArgumentenNamen name)
		{
			// Copies the argument's state instead of wrapping it; ArrayValues gets copied
			// elements, so later changes to the source do not show here.
			this.Typ = argument.Typ;
			this.Value = argument.Value;
            this.ArrayValues.AddRange(argument.ArrayValues);
            this.IsArray = argument.IsArray;
			this.name = name;
		}

		/// <summary>
		/// Gets the argument name of the <see cref="ArgumentName"/> instance.
		/// </summary>
		/// <value>The argument name.</value>
		public ArgumentenNamen Name
		{
			get { return name; }
		}
	}
}
