/*
 * Defines eight sealed sink classes, one for each interface, and each forwards a parameterless
 * Closed call to one stored delegate. Every class has the same shape: a public delegate field that
 * callers set, a public integer cookie field, an internal constructor that zeroes both, and a
 * Closed method that invokes the delegate only when one is set. Because the constructors are
 * internal, only this assembly can create the helpers.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
	/// <summary>
	/// FHidden hides the type from type-library browsers, and ClassInterfaceType.None means COM
	/// sees the object only through the interface it implements.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class __CLDirectStarter_SinkHelper : __CLDirectStarter
	{
		/// <summary>
		/// The handler that Closed calls; while it is null, Closed does nothing.
		/// </summary>
		public __CLDirectStarter_ClosedEventHandler m_ClosedDelegate;
		/// <summary>
		/// An integer kept for callers; this class's own code only sets it to zero.
		/// </summary>
		public int m_dwCookie;

		internal __CLDirectStarter_SinkHelper()
		{
			m_dwCookie = 0;
			m_ClosedDelegate = null;
		}

		public void Closed()
		{
			// The null check lets Closed arrive before any handler is attached without throwing a
			// NullReferenceException.
			if (m_ClosedDelegate != null)
			{
				m_ClosedDelegate();
			}
		}
	}

	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class __Vorgangsverwaltung_SinkHelper : __Vorgangsverwaltung
	{
		public __Vorgangsverwaltung_ClosedEventHandler m_ClosedDelegate;
		public int m_dwCookie;

		internal __Vorgangsverwaltung_SinkHelper()
		{
			m_dwCookie = 0;
			m_ClosedDelegate = null;
		}

		public void Closed()
		{
			if (m_ClosedDelegate != null)
			{
				m_ClosedDelegate();
			}
		}
	}

	/// <summary>
	/// The attribute order differs from the first two helpers, but the meaning is the same.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class __AllInOneBWA_SinkHelper : __AllInOneBWA
	{
		public __AllInOneBWA_ClosedEventHandler m_ClosedDelegate;
		public int m_dwCookie;

		internal __AllInOneBWA_SinkHelper()
		{
			m_dwCookie = 0;
			m_ClosedDelegate = null;
		}

		public void Closed()
		{
			if (m_ClosedDelegate != null)
			{
				m_ClosedDelegate();
			}
		}
	}

	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class __AuslastungsKalender_SinkHelper : __AuslastungsKalender
	{
		public __AuslastungsKalender_ClosedEventHandler m_ClosedDelegate;
		public int m_dwCookie;

		internal __AuslastungsKalender_SinkHelper()
		{
			m_dwCookie = 0;
			m_ClosedDelegate = null;
		}

		public void Closed()
		{
			if (m_ClosedDelegate != null)
			{
				m_ClosedDelegate();
			}
		}
	}

	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class __Auftragsmanager_SinkHelper : __Auftragsmanager
	{
		public __Auftragsmanager_ClosedEventHandler m_ClosedDelegate;
		public int m_dwCookie;

		internal __Auftragsmanager_SinkHelper()
		{
			m_dwCookie = 0;
			m_ClosedDelegate = null;
		}

		public void Closed()
		{
			if (m_ClosedDelegate != null)
			{
				m_ClosedDelegate();
			}
		}
	}

	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class __Vorjahresvergleich_SinkHelper : __Vorjahresvergleich
	{
		/// <summary>
		/// Replacing this field swaps the single handler that Closed calls.
		/// </summary>
		public __Vorjahresvergleich_ClosedEventHandler m_ClosedDelegate;
		public int m_dwCookie;

		internal __Vorjahresvergleich_SinkHelper()
		{
			m_dwCookie = 0;
			m_ClosedDelegate = null;
		}

		public void Closed()
		{
			if (m_ClosedDelegate != null)
			{
				m_ClosedDelegate();
			}
		}
	}

	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class __PbMain_SinkHelper : __PbMain
	{
		public __PbMain_ClosedEventHandler m_ClosedDelegate;
		public int m_dwCookie;

		internal __PbMain_SinkHelper()
		{
			m_dwCookie = 0;
			m_ClosedDelegate = null;
		}

		public void Closed()
		{
			if (m_ClosedDelegate != null)
			{
				m_ClosedDelegate();
			}
		}
	}

	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class __AuftragJahr_SinkHelper : __AuftragJahr
	{
		public __AuftragJahr_ClosedEventHandler m_ClosedDelegate;
		public int m_dwCookie;

		internal __AuftragJahr_SinkHelper()
		{
			m_dwCookie = 0;
			m_ClosedDelegate = null;
		}

		/// <summary>
		/// Works like the other helpers: with no delegate set, the call returns without doing
		/// anything.
		/// </summary>
		public void Closed()
		{
			if (m_ClosedDelegate != null)
			{
				m_ClosedDelegate();
			}
		}
	}
}
