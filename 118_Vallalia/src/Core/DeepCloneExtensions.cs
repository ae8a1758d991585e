/*
 * Copies an object graph by binary-serializing it into memory, rewinding the stream and
 * deserializing a fresh instance cast back to the original type.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Vallalia.Core
{
	public static class DeepCloneExtensions
	{
		public static TEntity DeepClone<TEntity>(this TEntity toClone)
		{
			using (var ms = new MemoryStream())
			{
				var bf = new BinaryFormatter();
				bf.Serialize(ms, toClone);
				ms.Position = 0;

				var returnValue = bf.Deserialize(ms);
				ms.Close();

				return (TEntity)returnValue;
			}
		}
	}
}
