using System;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Says how a number range of ObjectCounterType uses the keys of its ObjectCounter row: whether
	/// Key1 holds the id of an object (and of which type), and whether Key2 is used.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
	public sealed class CounterUsageAttribute : Attribute
	{
		public CounterUsageAttribute(bool key1IsObjectId, bool usesKey2)
			: this(key1IsObjectId, usesKey2, null)
		{
		}

		public CounterUsageAttribute(bool key1IsObjectId, bool usesKey2, Type key1Type)
		{
			Key1IsObjectId = key1IsObjectId;
			UsesKey2 = usesKey2;
			Key1Type = key1Type;
		}

		public bool Key1IsObjectId { get; }

		public bool UsesKey2 { get; }

		/// <summary>The type whose Id Key1 holds; null when Key1 is no object id.</summary>
		public Type Key1Type { get; }
	}
}
