/*
 * Internal contract to delete objects of a given type by Int64 ids, with two writers, a status
 * callback and cancellation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Vallalia
{
	internal interface IBaseObjectDeleter
	{
		int Delete(Type objectType, IEnumerable<Int64> objectIds, StreamWriter explain, StreamWriter error, Action<String> setStatus, CancellationToken cancellationToken);
	}
}
