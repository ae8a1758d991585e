using System;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Names, assembly-qualified, the <see cref="IPurgeHook"/> that is asked before objects of the
	/// class it is put on are purged from the database.
	/// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class PurgeHookAttribute : Attribute
	{
		private Type hookType;

		public PurgeHookAttribute(string hookTypeName)
		{
			if (string.IsNullOrEmpty(hookTypeName))
				throw new ArgumentException("'hookTypeName' cannot be null or empty.", "hookTypeName");
			HookTypeName = hookTypeName;
		}

		public string HookTypeName { get; }

		/// <summary>The hook's type; null while the named assembly is not loaded.</summary>
		public Type HookType
		{
			get
			{
				if (hookType == null)
				{
					Type type = Type.GetType(HookTypeName, false);
					if (type != null && !typeof(IPurgeHook).IsAssignableFrom(type))
						throw new NotSupportedException(type.AssemblyQualifiedName + " implementiert nicht das Interface " + typeof(IPurgeHook).FullName);
					hookType = type;
				}
				return hookType;
			}
		}
	}
}
