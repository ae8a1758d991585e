/*
 * Returns default(type) boxed as object via a compiled expression tree: null for reference and
 * Nullable types, otherwise a zeroed boxed value. Each call compiles anew.
 */
using System;
using System.Linq.Expressions;

namespace Vallalia.Core
{
	public static class TypeExtensions
	{
		public static object GetDefaultValue(this Type type)
		{
			if (type == null) throw new ArgumentNullException("type");

			var defaultValueExpression = Expression.Lambda<Func<object>>(
					Expression.Convert(Expression.Default(type), typeof(object))
					);

			return defaultValueExpression.Compile().Invoke();
		}
	}
}
