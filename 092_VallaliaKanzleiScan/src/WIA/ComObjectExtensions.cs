/*
 * Wraps a COM object in an IDisposable so that a using block releases its runtime callable wrapper
 * on exit. A null or non-COM object yields null, which using accepts. The generic overload also
 * hands the object back through its out parameter. Release happens only on explicit disposal,
 * because the finalizer path releases nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.WIA
{
	internal static class ComObjectExtensions
	{
		internal static IDisposable Wrap<T>(this T comObject, out T value)
			where T : class
		{
			value = comObject;
			return ((comObject == null) || !Marshal.IsComObject(comObject)) ? null : new ComObjectWrapper(comObject);
		}

		internal static IDisposable Wrap(this object comObject)
		{
			return ((comObject == null) || !Marshal.IsComObject(comObject)) ? null : new ComObjectWrapper(comObject);
		}

		private sealed class ComObjectWrapper : IDisposable
		{
			private object comObject;

			~ComObjectWrapper()
			{
				Dispose(false);
			}

			internal ComObjectWrapper(object comObject)
			{
				this.comObject = comObject;
			}

			void IDisposable.Dispose()
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}


			private void Dispose(bool disposing)
			{
				if (disposing && (this.comObject != null) && Marshal.IsComObject(this.comObject))
				{
					Marshal.ReleaseComObject(this.comObject);
					this.comObject = null;
				}
			}
		}
	}
}
