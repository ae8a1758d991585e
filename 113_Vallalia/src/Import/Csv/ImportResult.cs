using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Import.Csv
{
	/// <summary>
	/// Represents an Import Result.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("{Result} - {Message}")]
	public sealed class ImportResult
	{
		/// <summary>
		/// The numeric order is the severity order: HighestResult compares these values as
		/// integers. Adding a member means keeping that order.
		/// </summary>
		[TypeConverter(typeof(DescriptiveEnumConverter))]
		public enum Results
		{
			[Description("Keines")]
			None = 0,

			[Description("Information")]
			Info = 1,

			[Description("Warnung")]
			Warning = 2,

			[Description("Fehler")]
			Error = 3
		}
		
		private readonly Results result;
		private readonly String message;

		/// <summary>
		/// Constructs a new instance of <see cref="ImportResult"/>.
		/// </summary>
		/// <param name="result">Result.</param>
		/// <param name="message">Message.</param>
		public ImportResult(Results result, String message)
		{
			this.result = result;
			this.message = message;
		}

		/// <summary>
		/// Gets the result.
		/// </summary>
		/// <value>The result.</value>
		public Results Result
		{
			get { return result; }
		}

		/// <summary>
		/// Gets the message.
		/// </summary>
		/// <value>The message.</value>
		public String Message
		{
			get { return message; }
		}

		/// <summary>
		/// Converts this instance to string.
		/// </summary>
		/// <returns>Returns string.</returns>
		public override string ToString()
		{
			// Uses the enum member name, not the Description text.
			return Result.ToString() + " - " + Message;
		}
	}
}
