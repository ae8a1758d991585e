/*
 * Bundles a progress type, a failure flag and a terminal server into one mutable record; every
 * value can be replaced through its property.
 */
using System;
using Vallalia.Kanzlei.Scan.Portal.Connection;

namespace Vallalia.Kanzlei.Scan
{
	public class TestProgress
	{
		private ProgressType type;
		private bool fail;
		private TerminalServer server;

		public TerminalServer Server
		{
			get { return server; }
			set { server = value; }
		}

		public bool Failed
		{
			get { return fail; }
			set { fail = value; }
		}

		public ProgressType Type
		{
			get { return type; }
			set { type = value; }
		}
		/// <summary>
		/// The constructor fills all three fields directly and applies no checks, so a null server
		/// is kept as given.
		/// </summary>
		public TestProgress(ProgressType type, bool fail, TerminalServer ts)
		{
			this.type = type;
			this.fail = fail;
			this.server = ts;
		}
	}
}
