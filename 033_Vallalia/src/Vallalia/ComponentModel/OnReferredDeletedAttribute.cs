using System;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Put on a reference property: what happens to the object holding the reference (the referrer)
	/// when the referred object is deleted.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class OnReferredDeletedAttribute : Attribute
	{
		public static readonly OnReferredDeletedAttribute Default = new OnReferredDeletedAttribute(DeleteReferrerAction.NoAction);

		public OnReferredDeletedAttribute(DeleteReferrerAction action)
		{
			Action = action;
		}

		public DeleteReferrerAction Action { get; }

		public override bool Equals(object obj)
		{
			return obj is OnReferredDeletedAttribute other && other.Action == Action;
		}

		public override int GetHashCode()
		{
			return (int)Action;
		}

		public override bool IsDefaultAttribute()
		{
			return Action == DeleteReferrerAction.NoAction;
		}
	}
}
