/*
 * Wraps a WCF channel to the flat-charge service, built from the endpoint address given to the
 * constructor. Each public method forwards straight to the channel; SavePdf checks its arguments
 * first. The binding uses transport security only for https addresses, streamed MTOM transfer and
 * a 100 MB limit on received messages. After Dispose the channel reference is null, so further
 * calls throw NullReferenceException.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;
using Vallalia.Web;
using Vallalia.IO;

namespace Vallalia.Lizenzen
{
	[DebuggerDisplay("{address}")]
	public sealed class PauschalenServiceClient : IDisposable
	{
		private IPauschalenService service;
		private readonly EndpointAddress address;

		public PauschalenServiceClient(string endpointAddress)
		{
			var uri = new Uri(endpointAddress);
			// Any scheme other than "https", including http, runs without security.
			var binding = new BasicHttpBinding(uri.Scheme == "https" ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None)
			{
				TransferMode = TransferMode.Streamed,
				MessageEncoding = WSMessageEncoding.Mtom,
				MaxReceivedMessageSize = 1024L * 1024 * 100,
				MaxBufferSize = 1024 * 1024 * 100,
				SendTimeout = TimeSpan.FromMinutes(2),
				ReceiveTimeout = TimeSpan.FromMinutes(5),
			};
			// Limits arrays read from a message to 1 MB, separately from the 100 MB message size.
			binding.ReaderQuotas.MaxArrayLength = 1024 * 1024;
			// The address is kept in the field for the debugger display.
			this.service = ChannelFactory<IPauschalenService>.CreateChannel(binding, this.address = new EndpointAddress(uri));
		}

		public bool VerifyConfig(out string error)
		{
			return service.VerifyConfig(out error);
		}

		public LizenzPauschale LoadPauschale(int id)
		{
			return service.LoadPauschale(id);
		}

		public List<LizenzPauschale> LoadPauschalen(string adresscode)
		{
			return service.LoadPauschalen(adresscode);
		}

		public void SetPauschalenBetrag(int id, decimal betrag)
		{
			service.SetPauschalenBetrag(id, betrag);
		}

		public bool EndPauschale(int id, DateTime ende)
		{
			return service.EndPauschale(id, ende);
		}

		public void SavePdf(string adresscode, string artikelnummer, DateTime monat, Stream content)
		{
			if (content == null) throw new ArgumentNullException("content");
			if (String.IsNullOrEmpty(adresscode)) throw new ArgumentException("Kein Adresscode angegeben.", "adresscode");
			if (String.IsNullOrEmpty(artikelnummer)) throw new ArgumentException("Keine Artikelnummer angegeben.", "artikelnummer");
			// Both values must pass the file-name filter unchanged, the article number with the
			// extra true flag; any change rejects the call instead of cleaning the text.
			if (Vallalia.IO.Path.FilterFileName(artikelnummer, true) != artikelnummer) throw new ArgumentException("Die Artikelnummer '" + artikelnummer + "' enthält nicht erlaubte Zeichen.", "artikelnummer");
			if (Vallalia.IO.Path.FilterFileName(adresscode) != adresscode) throw new ArgumentException("Der Adresscode '" + adresscode + "' enthält nicht erlaubte Zeichen.", "adresscode");

			var request = new SavePdfRequest(adresscode, artikelnummer, monat, content);
			service.SavePdf(request);
		}

		public int CleanUpPdfs()
		{
			return service.CleanUpPdfs();
		}

		public void Dispose()
		{
			if (this.service != null)
			{
				(this.service as IDisposable)?.Dispose();
				// Clearing the field makes a second Dispose call do nothing.
				this.service = null;
			}
		}
	}
}
