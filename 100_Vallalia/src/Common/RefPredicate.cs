/*
 * Predicate whose argument is passed by ref, so it can replace the caller's variable.
 */
namespace Vallalia.Common
{
	public delegate bool RefPredicate<T>(ref T obj);
}
