/*
 * WCF message contracts for one request and its reply. The request carries the Mandant ID and two
 * Torderel numbers as message headers and the booking arguments as a streamed body. The reply
 * carries its result as a single stream body.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.ServiceModel;

using Vallalia.Rechnungswesen;
using Vallalia.ServiceModel;

namespace Vallalia.Workflow.Web
{
	[MessageContract]
	public sealed class CreateTorderelExtfZipRequest
	{
		[MessageHeader]
		public long MandantId { get; private set; }
		[MessageHeader]
		public int TorderelBeraterNummer { get; private set; }
		[MessageHeader]
		public int TorderelMandantenNummer { get; private set; }
		[MessageBodyMember]
		public Stream BuchungArgs { get; private set; } = null!;

		/// <summary>
		/// Calling this from code is a compile error; it remains reachable only through
		/// reflection-based creation.
		/// </summary>
		[Obsolete("Nur interne Verwendung.", true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CreateTorderelExtfZipRequest()
		{
		}

		public CreateTorderelExtfZipRequest(long mandantId, int torderelBeraterNummer, int torderelMandantenNummer, ExternBuchungArgs buchungArgs)
		{
			MandantId = mandantId;
			TorderelBeraterNummer = torderelBeraterNummer;
			TorderelMandantenNummer = torderelMandantenNummer;
			// Serializes buchungArgs into a stream through ToStream. A null argument throws
			// ArgumentNullException, but only after the three header values have already been set.
			BuchungArgs = buchungArgs?.ToStream() ?? throw new ArgumentNullException("buchungArgs");
		}
	}

	[MessageContract]
	public sealed class CreateTorderelExtfZipResult
	{
		[MessageBodyMember]
		public Stream Result { get; private set; }

		[Obsolete("Nur interne Verwendung.", true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CreateTorderelExtfZipResult()
		{
		}

		public CreateTorderelExtfZipResult(Stream result)
		{
			// A null stream is rejected with ArgumentNullException, so a constructed result always
			// holds a stream.
			Result = result ?? throw new ArgumentNullException("result");
		}
	}
}
