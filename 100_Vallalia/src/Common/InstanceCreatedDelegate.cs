using System;

namespace Vallalia
{
	/// <summary>
	/// Delegate for instant generic factory methods
	/// </summary>
	/// <typeparam name="T">Type of the instant generic instance</typeparam>
	/// <param name="instance">The newly created instance</param>
	public delegate void InstanceCreatedDelegate<T>(T instance);
}
