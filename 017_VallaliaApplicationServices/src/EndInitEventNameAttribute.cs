namespace Vallalia.ApplicationServices
{
	using System;

	/// <summary>
	/// Placed at most once per assembly, and it carries an optional event name.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)]
	public class EndInitEventNameAttribute : Attribute
	{
		#region Static Fields
		/// <summary>
		/// Represents the default value for <see cref="EndInitEventNameAttribute"/> without an event name.
		/// </summary>
		public static readonly EndInitEventNameAttribute Default = new EndInitEventNameAttribute(null);
		#endregion

		#region Constructors

		public EndInitEventNameAttribute(string eventName)
		{
			this.EventName = eventName;
		}
		#endregion


		#region Instance Properties
		public string EventName { get; private set; }
		#endregion

	}
  
}
