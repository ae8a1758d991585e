using System;
using System.Linq.Expressions;

namespace Vallalia.Linq
{
	/// <summary>
	/// Builds filter expressions; True is the filter that lets everything pass (AssemblyHelper's default type filter).
	/// </summary>
	public static class PredicateBuilder
	{
		public static Expression<Func<T, bool>> True<T>()
		{
			return item => true;
		}
	}
}
