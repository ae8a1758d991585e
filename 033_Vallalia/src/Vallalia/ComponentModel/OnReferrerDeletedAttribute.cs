using System;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Put on a reference property: what happens to the referred object when the object holding
	/// the reference (the referrer) is deleted.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class OnReferrerDeletedAttribute : Attribute
	{
		public static readonly OnReferrerDeletedAttribute Default = new OnReferrerDeletedAttribute(DeleteReferredAction.NoAction);

		public OnReferrerDeletedAttribute(DeleteReferredAction action)
		{
			Action = action;
		}

		public DeleteReferredAction Action { get; }

		public override bool Equals(object obj)
		{
			return obj is OnReferrerDeletedAttribute other && other.Action == Action;
		}

		public override int GetHashCode()
		{
			return (int)Action;
		}

		public override bool IsDefaultAttribute()
		{
			return Action == DeleteReferredAction.NoAction;
		}
	}
}
