/*
 * Builds a ScanSource from a connected WIA device when it is constructed. The capability flags set
 * HasFlatbed, HasFeeder and HasDuplex, and the device's current document-handling selection sets
 * FeederEnabled and DuplexEnabled. The display name joins the vendor description and device name
 * with a suffix that marks direct or common-dialog use.
 */
using System;
using Vallalia.Interop.Wia;

namespace Vallalia.Kanzlei.Scan.WIA
{
	[Serializable]
	class WIASource : ScanSource
	{
		private readonly bool useCommonDialog;
		private readonly CapabilitiesEnum capabilites;
		private readonly string deviceId;

		/// <summary>
		/// Private, so instances come only from FromDevice; a null device throws
		/// ArgumentNullException.
		/// </summary>
		private WIASource(Device device, bool useCommonDialog)
			: base(ScanInterfaceType.WIA)
		{
			if (device == null) throw new ArgumentNullException("device");
			this.useCommonDialog = useCommonDialog;

			this.deviceId = device.DeviceID;

			this.capabilites = device.GetCapabilities();

			this.HasFlatbed = capabilites.HasFlag(CapabilitiesEnum.HasFlatbedPlaten);
			this.HasFeeder = capabilites.HasFlag(CapabilitiesEnum.HasSheetFeeder);
			this.HasDuplex = capabilites.HasFlag(CapabilitiesEnum.HasDuplexUnit);

			var name = device.GetPropertyValue(DevicePropertyId.DIP_VEND_DESC, string.Empty) + " " +
					   device.GetPropertyValue(DevicePropertyId.DIP_DEV_NAME, string.Empty);

			// Trim removes the space left when a property is empty, e.g. an empty vendor and
			// device name Scanner give "Scanner (WIA-Dialog)".
			this.DisplayValue = name.Trim() + " " + (useCommonDialog ? "(WIA-Dialog)" : "(WIA)");

			var handleSelect = device.GetDocumentHandlingSelect();

			// These reflect the device's selection at construction time, not later changes on the
			// device.
			this.FeederEnabled = handleSelect.HasFlag(HandlingSelectEnum.UseSheetFeeder);
			this.DuplexEnabled = handleSelect.HasFlag(HandlingSelectEnum.UseDuplexUnit);
		}

		public static WIASource FromDevice(Device device, bool useCommonDialog) => new WIASource(device, useCommonDialog);

		public string DeviceId => deviceId;

		internal CapabilitiesEnum Capabilities => capabilites;

		public override bool UseCommonDialog => useCommonDialog;
		public override bool HasBrightness => true;
	}
}
