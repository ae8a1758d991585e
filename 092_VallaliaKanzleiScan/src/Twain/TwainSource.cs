/*
 * Wraps one TWAIN data source for the scan layer. It opens and closes the source through the data
 * source manager, enables and disables it for acquisition, and reads or writes its capabilities
 * with native TWAIN calls. Open stores the application identity and memory manager that later
 * calls need, then loads the capability codes the source reports into supportedCaps.
 * UpdateCapabilities then probes feeder, duplex, deskew, rotate, brightness and A4 paper support,
 * filling the base class flags and the private brightness range, size list and A4 frame that
 * SetBrightness and SetSizeA4 use later. Most capability reads follow one pattern: send a Get with
 * a Capability container, lock the returned handle, marshal the container header and its items,
 * and unlock in a finally block. In relaxed mode a negative support answer is overridden for
 * capabilities that appear in the source's own list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// The debugger shows the source's id, manufacturer, product family and product name run
    /// together, all read from the wrapped identity.
    /// </summary>
    [DebuggerDisplay("{Identity.Id}{Identity.Manufacturer}{Identity.ProductFamily}{Identity.ProductName}")]
    sealed internal class TwainSource : ScanSource
    {
        /// <summary>
        /// TWAIN identity of the data source itself. It is set once in the constructor, is never
        /// null, and is sent as the destination of every data source call.
        /// </summary>
        private readonly Identity identity;

        /// <summary>
        /// True only when the DeviceOnline query succeeded and reported true; UpdateCapabilities
        /// sets it.
        /// </summary>
        private bool _deviceOnline;
        public bool DeviceOnline
        {
            get { return _deviceOnline; }
            private set { _deviceOnline = value; }
        }

        /// <summary>
        /// Filled by UpdateCapabilities from the UIControllable capability. Enable passes its
        /// negation into the TW_USERINTERFACE block it sends with EnableDS.
        /// </summary>
        private bool _uiControllable;
        public bool UIControllable
        {
            get { return _uiControllable; }
            private set { _uiControllable = value; }
        }

        /// <summary>
        /// Raw answer of the Brightness support query, or Get|Set when relaxed mode overrides a
        /// failed query. SetBrightness checks the Set flag here before it writes anything.
        /// </summary>
        private SupportedOperations brightnessSupport;
        public SupportedOperations BrightnessSupport
        {
            get { return brightnessSupport; }

            private set { brightnessSupport = value; }
        }

        /// <summary>
        /// Needs the Set bit. A source that only reports Get counts as having no brightness
        /// control.
        /// </summary>
        public override bool HasBrightness
            => BrightnessSupport.HasFlag(SupportedOperations.Set);

        /// <summary>
        /// Fixed to false for every TWAIN source.
        /// </summary>
        public sealed override bool UseCommonDialog => false;

        /// <summary>
        /// Capability codes that the source listed in its SupportedCaps reply and that the
        /// Capabilities enum defines. GetCapabilities fills the set during Open, and relaxed mode
        /// reads it through HasCapability.
        /// </summary>
        [NonSerialized]
        readonly HashSet<Capabilities> supportedCaps;

        /// <summary>
        /// Identity of the calling application. It is stored only after OpenDataSource succeeds and
        /// cleared only by a successful Close; IsOpen reports whether it is non-null.
        /// </summary>
        [NonSerialized]
        Identity appIdentity;

        /// <summary>
        /// Allocator used to lock and unlock the native container handles that capability calls
        /// return. It is set and cleared together with appIdentity.
        /// </summary>
        [NonSerialized]
        TwainMemManager memManager;

        /// <summary>
        /// Brightness range read by CheckBrightnessSupport. The fields stay zero when the range
        /// query fails, and a zero width range makes SetBrightness use its fixed fallback scale.
        /// </summary>
        [NonSerialized]
        float minBrigthnes, maxBrightness, brightnessStep;

        /// <summary>
        /// Interface block sent with EnableDS and sent again with DisableDS. It is non-null while
        /// the source is enabled, and IsEnabled tests that.
        /// </summary>
        [NonSerialized]
        TW_USERINTERFACE userInterface;

        /// <summary>
        /// Paper sizes the source lists for SupportedSizes. Each CheckSizeSupport call rebuilds the
        /// list. It is null until the first check, and SetSizeA4 allows for that.
        /// </summary>
        [NonSerialized]
        List<SupportedSize> supportedSizes;

        /// <summary>
        /// Frame from the Frames enumeration whose size matches A4 in inches. It is null until
        /// CheckFrameSupport finds a match, and each frame check resets it to null first.
        /// </summary>
        RectangleF? supportedA4Frame;

        /// <summary>
        /// Rejects a null identity and builds the display text from the manufacturer, the product
        /// name and the TWAIN protocol major and minor numbers. It starts with an empty capability
        /// set. The source is not opened here.
        /// </summary>
        internal TwainSource(Identity identity)
            : base(ScanInterfaceType.Twain)
        {
            this.identity = identity ?? throw new ArgumentNullException(nameof(identity));
            DisplayValue = string.Format("{0} {1} (Twain V{2}.{3})", identity.Manufacturer, identity.ProductName,
                 identity.ProtocolMajor, identity.ProtocolMinor);
            this.supportedCaps = new HashSet<Capabilities>();
        }

        internal Identity Identity => this.identity;

        /// <summary>
        /// Being open means appIdentity is set. CheckIsOpened throws in the opposite case.
        /// </summary>
        internal bool IsOpen => this.appIdentity != null;

        /// <summary>
        /// Probes the open source and fills the base class feature flags plus the private
        /// brightness and paper data. Call it after Open: it sends requests with appIdentity and
        /// memManager, and its relaxed fallbacks depend on supportedCaps, which Open fills. The
        /// probe order matters for the feeder, because the flatbed test briefly changes the feeder
        /// setting.
        /// </summary>
        internal void UpdateCapabilities()
        {
            System.Diagnostics.Trace.TraceInformation("Relaxed TWAIN Mode: {0}", Settings.RelaxedTwainMode);

            bool result;
            // The right operand reads result after the call on the left has assigned it.
            // DeviceOnline is therefore true only when the query succeeded and the reported value
            // was true.
            DeviceOnline = GetCapabilityValue(Capabilities.DeviceOnline, out result) & result;

            var support = QuerySupport(Capabilities.FeederEnabled);
            // HasFlag with the combined mask needs both bits. A source that can report the feeder
            // state but not change it counts as having no feeder.
            HasFeeder = support.HasFlag(SupportedOperations.Get | SupportedOperations.Set);
            // Only a failed query, not a plain lack of Set, can get the relaxed override, and only
            // when the source listed the capability itself.
            if (support == SupportedOperations.Failed)
            {
                if (Settings.RelaxedTwainMode && HasCapability(Capabilities.FeederEnabled))
                    HasFeeder = true;
            }

            support = QuerySupport(Capabilities.DuplexEnabled);
            HasDuplex = support.HasFlag(SupportedOperations.Get | SupportedOperations.Set);
            if (support == SupportedOperations.Failed)
            {
                if (Settings.RelaxedTwainMode && HasCapability(Capabilities.DuplexEnabled))
                    HasDuplex = true;
            }

            // Same success-and-value rule as DeviceOnline. Enable reads this flag later.
            UIControllable = GetCapabilityValue(Capabilities.UIControllable, out result) & result;

            support = QuerySupport(Capabilities.AutomaticDeskew);
            HasAutoDeskew = support.HasFlag(SupportedOperations.Get | SupportedOperations.Set);
            if (support == SupportedOperations.Failed)
            {
                if (Settings.RelaxedTwainMode && HasCapability(Capabilities.AutomaticDeskew))
                    HasAutoDeskew = true;
            }

            // & binds tighter than &&, so the query runs only when HasAutoDeskew is true.
            // AutoDeskew then carries the capability's current value.
            AutoDeskew = HasAutoDeskew && GetCapabilityValue(Capabilities.AutomaticDeskew, out result) & result;

            support = QuerySupport(Capabilities.AutomaticRotate);
            HasAutoRotate = support.HasFlag(SupportedOperations.Get | SupportedOperations.Set);
            if (support == SupportedOperations.Failed)
            {
                if (Settings.RelaxedTwainMode && HasCapability(Capabilities.AutomaticRotate))
                    HasAutoRotate = true;
            }

            AutoRotate = HasAutoRotate && GetCapabilityValue(Capabilities.AutomaticRotate, out result) & result;

            // With a feeder, the current feeder state is saved first, then switching the feeder
            // off is tried. If the source accepts that, a flatbed is assumed. The feeder is
            // switched back on only when it was on before, so after a successful probe the source
            // keeps its earlier feeder state.
            if (HasFeeder)
            {
                FeederEnabled = GetCapabilityValue(Capabilities.FeederEnabled, out result) & result;
                HasFlatbed = SetCapabilityValue(Capabilities.FeederEnabled, false);
                if (this.FeederEnabled) SetCapabilityValue(Capabilities.FeederEnabled, true);
            }
            else
            {
                // Without a feeder, the source is treated as a flatbed.
                HasFlatbed = true;
            }

            // DuplexEnabled is forced to false when duplex is missing, so a value from an earlier
            // probe does not survive.
            if (HasDuplex)
            {
                DuplexEnabled = GetCapabilityValue(Capabilities.DuplexEnabled, out result) & result;
            }
            else
                DuplexEnabled = false;

            // Fills BrightnessSupport and the min, max and step fields that SetBrightness uses.
            CheckBrightnessSupport();

            // CheckFrameSupport runs only when CheckSizeSupport returns false. supportedA4Frame is
            // therefore looked up only for sources whose size list could not be read.
            bool support_Ok = CheckSizeSupport();
            if (support_Ok == false)
                support_Ok = CheckFrameSupport();
        }

        /// <summary>
        /// Membership test against the codes loaded at Open. With an empty set, as before Open,
        /// every relaxed override is refused.
        /// </summary>
        private bool HasCapability(Capabilities capability)
        {
            if (supportedCaps == null)
                return false;
            return supportedCaps.Contains(capability);
        }


        #region Open, Close, Enable, Disable

        /// <summary>
        /// Opens the source through the manager. Both arguments are required, and a second Open
        /// before a successful Close throws. On success it stores the identity and memory manager
        /// before it calls GetCapabilities, which needs both. On failure nothing is stored and it
        /// returns false, so the source stays closed.
        /// </summary>
        internal bool Open(Identity appIdentity, TwainMemManager memManager)
        {
            if (appIdentity == null) throw new ArgumentNullException("appIdentity");
            if (memManager == null) throw new ArgumentNullException("memManager");
            // The check uses appIdentity, so a source whose Close failed still counts as open
            // here.
            if (this.appIdentity != null) throw new InvalidOperationException("Die TWAIN Datenquelle " + identity.ProductName + " ist bereits geöffnet.");

            var code = Twain32.OpenDataSource(appIdentity, identity);
            if (code == ReturnCodes.Success)
            {
                this.appIdentity = appIdentity;
                this.memManager = memManager;
                System.Diagnostics.Trace.TraceInformation("OpenDataSource {0} succeeded. Driver version: {1}", identity.ProductName, identity.Version);
                // Loads supportedCaps right after opening. Its failures are only traced, so Open
                // still returns true, with an empty set in that case.
                GetCapabilities();
                return true;
            }
            else
            {
                System.Diagnostics.Trace.TraceWarning("OpenDataSource {0} failed: {1}", identity.ProductName, code);
                return false;
            }
        }

        /// <summary>
        /// Tied to the stored interface block, not to any query of the device.
        /// </summary>
        internal bool IsEnabled => userInterface != null;

        /// <summary>
        /// Sends EnableDS with a new interface block for the given parent window. appIdentity from
        /// Open is sent as the origin. It throws when the source is already enabled. The block is
        /// kept only on success, so after a failed Enable IsEnabled stays false and Enable can be
        /// called again.
        /// </summary>
        internal bool Enable(IntPtr parentHandle)
        {
            if (IsEnabled)
                throw new InvalidOperationException("Datenquelle ist bereits aktiv.");

            TW_USERINTERFACE userInterface = new TW_USERINTERFACE(parentHandle, !this.UIControllable);
            var code = DsmNativeMethods.DataSourceUserInterface(appIdentity, identity, DataGroup.Control, DataArgument.UserInterface, Messages.EnableDS, userInterface);
            if (code == ReturnCodes.Success)
            {
                this.userInterface = userInterface;

                System.Diagnostics.Trace.TraceInformation("DataSource enabled.");
                return true;
            }
            else
            {
                System.Diagnostics.Trace.TraceWarning("Enable DataSource failed: {0} / {1}", code, GetConditionCode());
                return false;
            }
        }

        /// <summary>
        /// Returns false without any call when the source is not enabled. The stored block is
        /// cleared before the result is checked. IsEnabled therefore turns false even when
        /// DisableDS fails, and a later Enable is allowed.
        /// </summary>
        internal bool Disable()
        {
            if (!IsEnabled) return false;
            var code = DsmNativeMethods.DataSourceUserInterface(appIdentity, identity, DataGroup.Control, DataArgument.UserInterface, Messages.DisableDS, userInterface);
            this.userInterface = null;
            if (code == ReturnCodes.Success)
            {
                System.Diagnostics.Trace.TraceInformation("DataSource disabled.");
                return true;
            }
            else
            {
                System.Diagnostics.Trace.TraceWarning("Disable DataSource failed: {0} / {1}", code, GetConditionCode());
                return false;
            }
        }

        /// <summary>
        /// Asks for SupportedCaps and expects an array of UInt16 capability codes. Known codes go
        /// into supportedCaps, and unknown ones are only traced as extended capabilities. A failed
        /// call, a container that is not an array, or another item type leaves the set as it was
        /// and traces a warning.
        /// </summary>
        void GetCapabilities()
        {
            using (Capability capability = new Capability(this.memManager,
                Capabilities.SupportedCaps))
            {
                var code = DsmNativeMethods.DataSourceCapability(appIdentity, identity, DataGroup.Control, DataArgument.Capability, Messages.Get, capability.TwainCap);

                if (code != ReturnCodes.Success)
                {
                    System.Diagnostics.Trace.TraceWarning("GetCapabilities failed: {0} / {1}", code, GetConditionCode());
                    return;
                }

                TW_ARRAY twArray = new TW_ARRAY();

                if (capability.ContainerType == ContainerType.Array)
                {
                    // The container handle has to stay locked while the array is read. The outer
                    // finally unlocks it on every exit, including the early return for a wrong
                    // item type.
                    IntPtr pData = this.memManager.LockMem(capability.ContainerHandle);
                    try
                    {
                        Marshal.PtrToStructure(pData, twArray);
                        if (twArray.ItemType != ItemTypes.UInt16)
                        {
                            System.Diagnostics.Trace.TraceWarning("ItemTime von Capabilities Array ist {0}", twArray.ItemType);
                            return;
                        }

                        System.Diagnostics.Trace.TraceInformation("Capabilities (Count {0}):", twArray.NumItems);
                        System.Diagnostics.Trace.Indent();
                        // Codes not defined in the Capabilities enum are kept out of
                        // supportedCaps, so HasCapability only handles named values.
                        var knownCaps = new HashSet<Capabilities>(Enum.GetValues(typeof(Capabilities)).Cast<Capabilities>());
                        var extendedCaps = new List<ushort>();
                        try
                        {
                            // The items start right after the TW_ARRAY header and take two bytes
                            // each. With a header of H bytes, item i is read at pData + H + 2·i.
                            int itemSize = Marshal.SizeOf(typeof(TW_ARRAY));
                            var itemsPtr = pData + itemSize;
                            for (int i = 0; i < twArray.NumItems; i++)
                            {
                                // ReadInt16 returns a signed value. Casting it through ushort
                                // keeps codes above 0x7FFF as their unsigned value instead of
                                // turning them negative.
                                var itemValue = Marshal.ReadInt16(itemsPtr, 2 * i);
                                var cap = (Capabilities)(ushort)itemValue;
                                if (knownCaps.Contains(cap))
                                {
                                    // HashSet.Add ignores duplicates, so a code listed twice is
                                    // stored once.
                                    supportedCaps.Add(cap);
                                    System.Diagnostics.Trace.WriteLine(cap);
                                }
                                else
                                {
                                    extendedCaps.Add((ushort)cap);
                                }
                            }
                            if (extendedCaps.Count > 0)
                            {
                                System.Diagnostics.Trace.WriteLine("Extended Capabilities: " + string.Join(", ", extendedCaps) + ".");
                            }
                        }
                        finally
                        {
                            // Unindent sits in finally, so the trace indentation stays balanced
                            // even if marshalling throws.
                            System.Diagnostics.Trace.Unindent();
                            System.Diagnostics.Trace.TraceInformation("End Capabilities.");
                        }
                    }
                    finally
                    {
                        this.memManager.UnlockMem(capability.ContainerHandle);
                    }
                }
                else
                    System.Diagnostics.Trace.TraceWarning("GetCapabilities: ContainerType ist {0} statt Array.", capability.ContainerType);
            }
        }



        /// <summary>
        /// Sends ResetAll to the open source with a container built for SupportedCaps as the
        /// payload. The result is only traced, so the caller gets no success flag. CheckIsOpened
        /// throws when the source is closed.
        /// </summary>
        internal void Reset()
        {
            CheckIsOpened();
            using (Capability capability = new Capability(
                this.memManager, Capabilities.SupportedCaps))
            {
                var code = DsmNativeMethods.DataSourceCapability(appIdentity, identity, DataGroup.Control, DataArgument.Capability, Messages.ResetAll, capability.TwainCap);
                if (code == ReturnCodes.Success)
                {
                    System.Diagnostics.Trace.TraceInformation("DataSource ResetAll succeeded.");
                }
                else
                {
                    System.Diagnostics.Trace.TraceWarning("DataSource ResetAll failed: {0} / {1}", code, GetConditionCode());
                }
            }
        }

        /// <summary>
        /// Reads brightness support and loads the range only when both Get and Set are present.
        /// Relaxed mode upgrades a failed query to Get|Set when Brightness is listed.
        /// GetCapabilityRange zeroes its outputs first, so an answer that is not a range leaves
        /// min, max and step at zero.
        /// </summary>
        private void CheckBrightnessSupport()
        {
            this.BrightnessSupport = this.QuerySupport(Capabilities.Brightness);
            if (BrightnessSupport == SupportedOperations.Failed)
            {
                if (Settings.RelaxedTwainMode && HasCapability(Capabilities.Brightness))
                    this.BrightnessSupport = SupportedOperations.Get | SupportedOperations.Set;
            }
            if (this.BrightnessSupport.HasFlag(SupportedOperations.Get | SupportedOperations.Set))
            {
                float defaultValue, currentValue;
                GetCapabilityRange(Capabilities.Brightness, out minBrigthnes, out maxBrightness, out brightnessStep, out defaultValue, out currentValue);
            }
        }

        /// <summary>
        /// Rebuilds supportedSizes from the SupportedSizes capability and returns true only when
        /// the list could be read. The list is replaced before CheckIsOpened runs, so a throw or a
        /// false return leaves an empty list rather than older sizes. It accepts an enumeration of
        /// UInt16 or a single UInt16 value; any other container or item type returns false.
        /// </summary>
        private bool CheckSizeSupport()
        {
            this.supportedSizes = new List<SupportedSize>();
            CheckIsOpened();

            var support = this.QuerySupport(Capabilities.SupportedSizes);
            if (support == SupportedOperations.Failed)
            {
                if (Settings.RelaxedTwainMode && HasCapability(Capabilities.SupportedSizes))
                    support = SupportedOperations.Get | SupportedOperations.Set;
            }

            // Requires both Get and Set. SetSizeA4 later writes this same capability.
            if (!support.HasFlag(SupportedOperations.Get | SupportedOperations.Set))
                return false;

            using (Capability capability = new Capability(this.memManager,
                Capabilities.SupportedSizes))
            {
                var code = DsmNativeMethods.DataSourceCapability(appIdentity, identity, DataGroup.Control, DataArgument.Capability, Messages.Get, capability.TwainCap);

                if (code != ReturnCodes.Success)
                {
                    System.Diagnostics.Trace.TraceWarning("GetSupportedSizes failed: {0} / {1}", capability.TwainCap.CapabilityType,
                        code, GetConditionCode());
                    return false;
                }

                // Get the pointer for the data
                IntPtr pData = this.memManager.LockMem(capability.ContainerHandle);

                try
                {
                    switch (capability.ContainerType)
                    {
                        case ContainerType.Enumeration:
                            TW_ENUMERATION twEnum = new TW_ENUMERATION();
                            Marshal.PtrToStructure(pData, twEnum);
                            if (twEnum.ItemType == ItemTypes.UInt16)
                            {
                                StringBuilder sb = new StringBuilder();
                                // Enumeration items follow the TW_ENUMERATION header as two-byte
                                // values, so item i sits at header size + 2·i.
                                IntPtr item = pData + Marshal.SizeOf(typeof(TW_ENUMERATION));
                                for (int i = 0; i < twEnum.NumItems; i++)
                                {
                                    var size = (SupportedSize)Marshal.ReadInt16(item, i * 2);
                                    supportedSizes.Add(size);
                                    sb.Append(size);
                                    // CurrentIndex and DefaultIndex only mark entries in the trace
                                    // text; every item is added to the list.
                                    if (twEnum.CurrentIndex == (uint)i)
                                        sb.Append("(Current)");
                                    if (twEnum.DefaultIndex == (uint)i)
                                        sb.Append("(Default)");
                                    sb.Append(", ");
                                }
                                // Each entry ends with ", ", so the last two characters are cut.
                                // An empty enumeration leaves the builder empty and still returns
                                // true, with an empty list.
                                if (sb.Length > 0)
                                    System.Diagnostics.Trace.TraceInformation("Supported Sizes: {0}", sb.ToString(0, sb.Length - 2));
                                else
                                    System.Diagnostics.Trace.TraceWarning("No supported sizes.");
                                return true;
                            }
                            else
                            {
                                System.Diagnostics.Trace.TraceWarning("ItemType von SupportedSizes ist {0} und nicht UInt16.", twEnum.ItemType);
                                return false;
                            }

                        case ContainerType.OneValue:
                            TW_ONEVALUE twOne = new TW_ONEVALUE();
                            Marshal.PtrToStructure(pData, twOne);
                            if (twOne.ItemType == ItemTypes.UInt16)
                            {
                                // A single value becomes a one-element list, so SetSizeA4 can
                                // still find A4 in it.
                                supportedSizes.Add((SupportedSize)twOne.Item);
                                System.Diagnostics.Trace.TraceInformation("Supported Size: {0}", supportedSizes[0]);
                                return true;
                            }
                            else
                            {
                                System.Diagnostics.Trace.TraceWarning("ItemType von SupportedSizes ist {0} und nicht UInt16.", twOne.ItemType);
                                return false;
                            }

                        default:
                            System.Diagnostics.Trace.TraceWarning("Ungültiger ContainerType {0} für SupportedSizes.", capability.ContainerType);
                            return false;
                    }
                }
                finally
                {
                    this.memManager.UnlockMem(capability.ContainerHandle);
                }
            }
        }

        /// <summary>
        /// Looks for a frame in the Frames enumeration whose width and height match A4 in inches
        /// and stores it in supportedA4Frame. The field is cleared first, so every false return
        /// leaves it null. It accepts only enumerations of frame items; a single value or a range
        /// returns false.
        /// </summary>
        private bool CheckFrameSupport()
        {
            this.supportedA4Frame = null;
            CheckIsOpened();

            var support = this.QuerySupport(Capabilities.Frames);
            if (support == SupportedOperations.Failed)
            {
                if (Settings.RelaxedTwainMode && HasCapability(Capabilities.Frames))
                    support = SupportedOperations.Get | SupportedOperations.Set;
            }

            if (!support.HasFlag(SupportedOperations.Get | SupportedOperations.Set))
                return false;

            using (Capability capability = new Capability(this.memManager, Capabilities.Frames))
            {
                var code = DsmNativeMethods.DataSourceCapability(appIdentity, identity, DataGroup.Control, DataArgument.Capability, Messages.Get, capability.TwainCap);

                if (code != ReturnCodes.Success)
                {
                    System.Diagnostics.Trace.TraceWarning("GetFrames failed: {0} / {1}", capability.TwainCap.CapabilityType,
                        code, GetConditionCode());
                    return false;
                }

                // Get the pointer for the data
                IntPtr pData = this.memManager.LockMem(capability.ContainerHandle);

                try
                {
                    if (capability.ContainerType == ContainerType.Enumeration)
                    {
                        TW_ENUMERATION twEnum = new TW_ENUMERATION();
                        Marshal.PtrToStructure(pData, twEnum);
                        if (twEnum.ItemType == ItemTypes.Frame)
                        {
                            StringBuilder sb = new StringBuilder();
                            // Frames are fixed-size structures laid end to end after the header.
                            // The pointer therefore advances by the TW_FRAME size for each item
                            // instead of by an index offset.
                            IntPtr item = pData + Marshal.SizeOf(typeof(TW_ENUMERATION));
                            int dataSize = Marshal.SizeOf(typeof(TW_FRAME));
                            var frames = new List<RectangleF>();
                            for (int i = 0; i < twEnum.NumItems; i++)
                            {
                                TW_FRAME frame = new TW_FRAME();

                                Marshal.PtrToStructure(item, frame);
                                item += dataSize;

                                frames.Add(frame.Value);
                                sb.Append(frame);
                                if (twEnum.CurrentIndex == (uint)i)
                                    sb.Append("(Current)");
                                if (twEnum.DefaultIndex == (uint)i)
                                    sb.Append("(Default)");
                                sb.Append(", ");
                            }
                            if (sb.Length > 0)
                                System.Diagnostics.Trace.TraceInformation("Supported Frames: {0}", sb.ToString(0, sb.Length - 2));
                            else
                                System.Diagnostics.Trace.TraceWarning("No supported Frames.");

                            // A4 is 210 by 297 mm. Dividing by 25.4 gives inches, about 8.2677 by
                            // 11.6929, which rounding to two places turns into 8.27 by 11.69. Only
                            // the size is compared, so a frame whose origin is not (0,0) can still
                            // match and keeps its own origin.
                            RectangleF size = new RectangleF(0, 0, 210 / 25.4f, 297 / 25.4f);
                            foreach (RectangleF frame in frames)
                            {
                                // Comparing values rounded to two decimals absorbs small FIX32
                                // fraction errors. A frame of 8.27 by 11.69 inches matches, and
                                // one of 8.5 by 11 does not. The first matching frame wins.
                                if (Math.Round(frame.Width, 2) == Math.Round(size.Width, 2)
                                    && Math.Round(frame.Height, 2) == Math.Round(size.Height, 2))
                                {
                                    supportedA4Frame = frame;
                                    System.Diagnostics.Trace.TraceInformation("A4 Frame Size: {0}", frame);
                                    return true;
                                }
                            }
                            // Frames were read, but none has A4 size, so the frame fallback stays
                            // unavailable.
                            return false;
                        }
                        else
                        {
                            System.Diagnostics.Trace.TraceWarning("ItemType von Frames ist {0} und nicht TW_FRAME.", twEnum.ItemType);
                            return false;
                        }
                    }
                    else
                    {
                        System.Diagnostics.Trace.TraceWarning("Nicht unterstützter ContainerType {0} für Frames.",
                            capability.ContainerType);
                        return false;
                    }
                }
                finally
                {
                    this.memManager.UnlockMem(capability.ContainerHandle);
                }
            }
        }

        /// <summary>
        /// Selects A4 paper in two steps. If A4 was in the list read by CheckSizeSupport, it is set
        /// through SupportedSizes, and success ends there. If not, or if that set fails, the stored
        /// A4 frame is written through Frames. That needs Set support for Frames, or relaxed mode
        /// with Frames listed. Returns false when neither path applies or the frame set fails.
        /// </summary>
        internal bool SetSizeA4()
        {
            // supportedSizes is null before the first size check, and the null-conditional with ??
            // false treats that as "no A4".
            bool hasSizes = this.supportedSizes?.Contains(SupportedSize.A4) ?? false;
            if (hasSizes)
            {
                if (this.SetCapabilityValue(Capabilities.SupportedSizes, SupportedSize.A4))
                    return true;
            }
            if (this.supportedA4Frame == null)
                return false;
            var support = this.QuerySupport(Capabilities.Frames);
            // Only the Set bit matters here, since the frame value is already known from the
            // earlier read.
            if (!support.HasFlag(SupportedOperations.Set))
            {
                if (!(Settings.RelaxedTwainMode && HasCapability(Capabilities.Frames)))
                    return false;
            }
            // The container is built from the stored frame value and sent with a Set message.
            using (Capability capability = new Capability(this.memManager, this.supportedA4Frame.Value))
            {
                var code = DsmNativeMethods.DataSourceCapability(appIdentity, identity, DataGroup.Control, DataArgument.Capability, Messages.Set, capability.TwainCap);
                if (code == ReturnCodes.Success)
                {
                    System.Diagnostics.Trace.TraceInformation("SetFrame {0} success.", this.supportedA4Frame);
                    return true;
                }
                else
                {
                    System.Diagnostics.Trace.TraceWarning("SetFrame {0} failed: {1} / {2}", this.supportedA4Frame, code, GetConditionCode());
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns true at once when the source is not open, so repeated calls just return true. An
        /// enabled source is disabled first, and the result of Disable is ignored. CloseDS goes to
        /// the manager with no destination and the source identity as its data. appIdentity and
        /// memManager are cleared only on success. On failure the source stays open and Close can
        /// be called again.
        /// </summary>
        public bool Close()
        {
            if (this.appIdentity == null)
                return true;
            if (IsEnabled)
                Disable();
            var code = DsmNativeMethods.DataSourceManagerIdentity(appIdentity, IntPtr.Zero,
                DataGroup.Control, DataArgument.Identity, Messages.CloseDS, identity);
            if (code == ReturnCodes.Success)
            {
                System.Diagnostics.Trace.TraceInformation("DataSource closed.");
                this.appIdentity = null;
                this.memManager = null;
                return true;
            }

            System.Diagnostics.Trace.TraceWarning("Close DataSource failed: {0}.", code);
            return false;
        }

        #endregion

        #region Capabilities

        /// <summary>
        /// Asks the source which operations it allows for one capability and returns the answer as
        /// SupportedOperations flags. A failed call, or any container other than OneValue, gives
        /// SupportedOperations.Failed. UpdateCapabilities and the Check methods compare against
        /// that value to decide whether relaxed mode may step in.
        /// </summary>
        internal SupportedOperations QuerySupport(Capabilities capability)
        {
            using (Capability cap = new Capability(memManager, capability))
            {
                var code = Twain32.QuerySupportCapability(appIdentity, identity, cap);

                if (code != ReturnCodes.Success)
                {
                    System.Diagnostics.Trace.TraceWarning("QuerySupport {0} failed with {1}/{2}.", capability,
                        code, GetConditionCode());
                    return SupportedOperations.Failed;
                }

                if (cap.ContainerType != ContainerType.OneValue)
                {
                    System.Diagnostics.Trace.TraceWarning("QuerySupport {0} returned ContainerType {1}.", capability,
                        cap.ContainerType);
                    return SupportedOperations.Failed;
                }

                IntPtr ptr = memManager.LockMem(cap.ContainerHandle);
                try
                {
                    TW_ONEVALUE value = new TW_ONEVALUE();
                    Marshal.PtrToStructure(ptr, value);

                    // Convert the value to its proper data type.
                    SupportedOperations support = (SupportedOperations)value.Item;
                    System.Diagnostics.Trace.TraceInformation("QuerySupport {0}: {1}", capability, support);
                    return support;
                }
                finally
                {
                    memManager.UnlockMem(cap.ContainerHandle);
                }
            }
        }

        /// <summary>
        /// Writes one boolean capability as a single-value container. It returns whether the set
        /// succeeded. Failures are only traced, without the condition code.
        /// </summary>
        internal bool SetCapabilityValue(Capabilities capability, bool value)
        {
            using (Capability cap =
                new Capability(this.memManager, capability, value))
            {
                var code = Twain32.SetCapability(appIdentity, identity, cap);
                if (code == ReturnCodes.Success)
                {
                    System.Diagnostics.Trace.TraceInformation("SetCapability {0} = {1} success.", capability, value);
                    return true;
                }
                else
                {
                    System.Diagnostics.Trace.TraceWarning("SetCapability {0} = {1} failed: {2}", capability, value, code);
                    return false;
                }
            }
        }

        /// <summary>
        /// Writes one UInt16 capability value. The result and logging rules are the same as for the
        /// boolean overload.
        /// </summary>
        internal bool SetCapabilityValue(Capabilities capability, UInt16 value)
        {
            using (Capability cap = new Capability(this.memManager, capability, value))
            {
                var code = Twain32.SetCapability(appIdentity, identity, cap);
                if (code == ReturnCodes.Success)
                {
                    System.Diagnostics.Trace.TraceInformation("SetCapability {0} = {1} success.", capability, value);
                    return true;
                }
                else
                {
                    System.Diagnostics.Trace.TraceWarning("SetCapability {0} = {1} failed: {2}", capability, value, code);
                    return false;
                }
            }
        }

        /// <summary>
        /// Float setter that SetBrightness uses. Unlike the other setters, its failure trace also
        /// fetches the condition code from the source.
        /// </summary>
        internal bool SetCapabilityValue(Capabilities capability, float value)
        {
            using (Capability cap = new Capability(this.memManager, capability, value))
            {
                var code = Twain32.SetCapability(appIdentity, identity, cap);
                if (code == ReturnCodes.Success)
                {
                    System.Diagnostics.Trace.TraceInformation("SetCapability {0} = {1} success.", capability, value);
                    return true;
                }
                else
                {
                    System.Diagnostics.Trace.TraceWarning("SetCapability {0} = {1} failed: {2} / {3}", capability, value, code, GetConditionCode());
                    return false;
                }
            }
        }

        /// <summary>
        /// Writes an enum value as UInt16. The constraint only guarantees an enum, so the
        /// underlying type is checked at run time, and anything other than UInt16 throws
        /// ArgumentException before any native call. ToUInt16 converts the value, and the trace
        /// shows the enum name.
        /// </summary>
        internal bool SetCapabilityValue<T>(Capabilities capability, T value)
            where T : Enum, IConvertible
        {
            if (!typeof(T).IsEnum || Enum.GetUnderlyingType(typeof(T)) != typeof(UInt16))
                throw new ArgumentException(typeof(T).Name + " kann nicht in UInt16 konvertiert werden.");
            using (Capability cap = new Capability(this.memManager, capability, value.ToUInt16(null)))
            {
                var code = Twain32.SetCapability(appIdentity, identity, cap);
                if (code == ReturnCodes.Success)
                {
                    System.Diagnostics.Trace.TraceInformation("SetCapability {0} = {1} success.", capability, value);
                    return true;
                }
                else
                {
                    System.Diagnostics.Trace.TraceWarning("SetCapability {0} = {1} failed: {2}", capability, value, code);
                    return false;
                }
            }
        }

        /// <summary>
        /// Maps the base class Brightness setting onto the source's range and writes it. Nothing is
        /// sent when the source lacks Set support or the setting is Normal; in that case the device
        /// keeps its current brightness. With a known range, the setting's integer value plus 2
        /// picks a multiple of a quarter of the range, and the result is then snapped to the step
        /// grid.
        /// </summary>
        internal void SetBrightness()
        {
            if (!this.brightnessSupport.HasFlag(SupportedOperations.Set))
                return;
            if (this.Brightness == BrightnessType.Normal)
                return;

            float diffBright = this.maxBrightness - this.minBrigthnes;
            float bright;
            if (diffBright > 0)
            {
                // Worked example: a range of -1000 to 1000 with step 10 gives diffBright 2000. A
                // setting whose integer value is 1 yields -1000 + 3·500 = 500, and 500 / 10
                // rounded and multiplied by 10 stays 500. An integer value of -1 gives -1000 +
                // 1·500 = -500.
                bright = minBrigthnes + ((int)this.Brightness + 2) * (diffBright / 4);
                bright = (float)Math.Round(bright / brightnessStep, 0) * brightnessStep;
            }
            else
            {
                // A zero width range uses a fixed scale instead; this includes the case where the
                // range read failed and all fields are zero. An integer value of 2 gives 127, and
                // a value of -1 gives -63.5.
                bright = (float)(63.5 * (int)this.Brightness);
            }
            // The sign is flipped after scaling and snapping, so the example value 500 is sent as
            // -500.
            if (this.InvertBrightness)
            {
                bright= -bright;
            }

            // The result of the set is ignored. A refused value only shows up in the trace.
            SetCapabilityValue(Capabilities.Brightness, bright);
        }

        /// <summary>
        /// Reads the current value of a boolean capability. The return value tells whether the read
        /// worked, and out value carries the setting. Every failure path sets value to false, so
        /// callers that combine both with &amp; get false. Enumerations supply the item at
        /// CurrentIndex, and a single value is read directly; ranges and other containers are
        /// rejected.
        /// </summary>
        internal bool GetCapabilityValue(Capabilities capability, out bool value)
        {
            CheckIsOpened();
            using (Capability cap = new Capability(this.memManager, capability))
            {
                var code = DsmNativeMethods.DataSourceCapability(appIdentity, identity, DataGroup.Control, DataArgument.Capability, Messages.Get, cap.TwainCap);

                if (code == ReturnCodes.Success)
                {
                    IntPtr pData = memManager.LockMem(cap.ContainerHandle);
                    try
                    {
                        switch (cap.ContainerType)
                        {
                            case ContainerType.Enumeration:
                                TW_ENUMERATION twEnum = new TW_ENUMERATION();
                                Marshal.PtrToStructure(pData, twEnum);

                                // An empty enumeration has no current item, so it counts as a
                                // failed read.
                                if (twEnum.NumItems == 0)
                                {
                                    System.Diagnostics.Trace.TraceWarning(
                                        "{0} ist vom Typ Enumeration<{1}> mit 0 Elementen.",
                                        capability, twEnum.ItemType);
                                    value = false;
                                    return false;
                                }
                                else if (twEnum.ItemType != ItemTypes.Bool)
                                {
                                    System.Diagnostics.Trace.TraceWarning("{0} ist vom Enumeration<{1}> und nicht Bool.",
                                    capability, twEnum.ItemType);
                                    value = false;
                                    return false;
                                }
                                else
                                {
                                    IntPtr itemList = pData + Marshal.SizeOf(typeof(TW_ENUMERATION));
                                    System.Diagnostics.Trace.WriteLine(string.Format("Mögliche Werte von {0}:", capability));
                                    value = false;
                                    for (int i = 0; i < twEnum.NumItems; i++)
                                    {
                                        // Bool items take two bytes each after the header, and any
                                        // non-zero value counts as true.
                                        var itemValue = Marshal.ReadInt16(itemList, 2 * i) != 0;
                                        System.Diagnostics.Trace.Write(string.Format("{0}", itemValue));
                                        // If CurrentIndex is not below the item count, value stays
                                        // false while the method still returns true.
                                        if (i == twEnum.CurrentIndex)
                                        {
                                            value = itemValue;
                                            System.Diagnostics.Trace.Write(" (Current)");
                                        }
                                        if (i == twEnum.DefaultIndex)
                                            System.Diagnostics.Trace.Write(" (Default)");
                                        System.Diagnostics.Trace.WriteLine("");
                                    }
                                    return true;
                                }

                            case ContainerType.OneValue:
                                // Reads the TW_ONEVALUE layout directly: the item type as 16 bits
                                // at offset 0, and the low 16 bits of the item at offset 2.
                                if (Marshal.ReadInt16(pData) != (int)ItemTypes.Bool)
                                {
                                    System.Diagnostics.Trace.TraceWarning("{0} ist nicht vom Typ Bool.", capability);
                                    value = false;
                                    return false;
                                }

                                value = Marshal.ReadInt16(pData, 2) != 0;
                                return true;

                            default:
                                System.Diagnostics.Trace.TraceWarning("ContainerType {0} von {1} nicht unterstützt.", cap.ContainerType, capability);
                                value = false;
                                return false;
                        }
                    }
                    finally
                    {
                        memManager.UnlockMem(cap.ContainerHandle);
                    }
                }
                else
                    System.Diagnostics.Trace.TraceWarning("{0} konnte nicht abgefragt werden: {1}/{2}.",
                        capability, code, GetConditionCode());
            }
            // Reached only when the Get call fails; the warning above includes the condition code.
            value = false;
            return false;
        }

        /// <summary>
        /// Reads the current value of a FIX32 capability from an enumeration, a single value or a
        /// range. It returns false with value 0 for empty enumerations, other item types, other
        /// containers or a failed call.
        /// </summary>
        internal bool GetCapabilityValue(Capabilities capability, out float value)
        {
            CheckIsOpened();
            using (Capability cap = new Capability(this.memManager, capability))
            {
                var code = DsmNativeMethods.DataSourceCapability(appIdentity, identity, DataGroup.Control, DataArgument.Capability, Messages.Get, cap.TwainCap);

                if (code == ReturnCodes.Success)
                {
                    IntPtr pData = memManager.LockMem(cap.ContainerHandle);
                    try
                    {
                        switch (cap.ContainerType)
                        {
                            case ContainerType.Enumeration:
                                TW_ENUMERATION twEnum = new TW_ENUMERATION();
                                Marshal.PtrToStructure(pData, twEnum);

                                if (twEnum.NumItems == 0)
                                {
                                    System.Diagnostics.Trace.TraceWarning(
                                        "{0} ist vom Typ Enumeration<{1}> mit 0 Elementen.",
                                        capability, twEnum.ItemType);
                                    value = 0;
                                    return false;
                                }
                                else if (twEnum.ItemType != ItemTypes.Fix32)
                                {
                                    System.Diagnostics.Trace.TraceWarning("{0} ist vom Enumeration<{1}> und nicht FIX32.",
                                    capability, twEnum.ItemType);
                                    value = 0;
                                    return false;
                                }
                                else
                                {
                                    IntPtr itemList = pData + Marshal.SizeOf(typeof(TW_ENUMERATION));
                                    System.Diagnostics.Trace.WriteLine(string.Format("Mögliche Werte von {0}:", capability));
                                    value = 0;
                                    // FIX32 items are whole structures laid end to end, so the
                                    // pointer moves by their size and not by two bytes.
                                    int dataSize = Marshal.SizeOf(typeof(TW_FIX32));
                                    for (int i = 0; i < twEnum.NumItems; i++)
                                    {
                                        TW_FIX32 twFix = (TW_FIX32)Marshal.PtrToStructure(itemList, typeof(TW_FIX32));
                                        itemList += dataSize;

                                        System.Diagnostics.Trace.Write(string.Format("{0}", twFix.Value));
                                        if (i == twEnum.CurrentIndex)
                                        {
                                            value = twFix.Value;
                                            System.Diagnostics.Trace.Write(" (Current)");
                                        }
                                        if (i == twEnum.DefaultIndex)
                                            System.Diagnostics.Trace.Write(" (Default)");
                                        System.Diagnostics.Trace.WriteLine("");
                                    }
                                    return true;
                                }

                            case ContainerType.OneValue:
                                TW_ONEVALUE twValue = new TW_ONEVALUE();
                                Marshal.PtrToStructure(pData, twValue);
                                if (twValue.ItemType != ItemTypes.Fix32)
                                {
                                    System.Diagnostics.Trace.TraceWarning("{0} ist nicht vom Typ FIX32.", capability);
                                    value = 0;
                                    return false;
                                }
                                else
                                {
                                    // The single value holds the FIX32 bits in its Item field, and
                                    // TW_FIX32 rebuilds the number from them.
                                    TW_FIX32 twFix = new TW_FIX32(twValue.Item);
                                    value = twFix.Value;
                                    return true;
                                }

                            case ContainerType.Range:
                                TW_RANGE twRange = new TW_RANGE();
                                Marshal.PtrToStructure(pData, twRange);
                                if (twRange.ItemType != ItemTypes.Fix32)
                                {
                                    System.Diagnostics.Trace.TraceWarning("{0} ist nicht vom Typ FIX32.", capability);
                                    value = 0;
                                    return false;

                                }
                                else
                                {
                                    System.Diagnostics.Trace.TraceInformation("{0}: [{1} - {2}] Step {3}, Current = {4} Default = {5}",
                                        capability, twRange.MinValue.Value, twRange.MaxValue.Value, twRange.StepSize.Value, twRange.CurrentValue.Value, twRange.DefaultValue.Value);
                                    // For a range, only the current value is returned; min, max
                                    // and step appear only in the trace. GetCapabilityRange is the
                                    // method that returns them.
                                    value = twRange.CurrentValue.Value;
                                    return true;
                                }

                            default:
                                System.Diagnostics.Trace.TraceWarning("ContainerType {0} von {1} nicht unterstützt.", cap.ContainerType, capability);
                                value = 0;
                                return false;
                        }
                    }
                    finally
                    {
                        memManager.UnlockMem(cap.ContainerHandle);
                    }
                }
                else
                    System.Diagnostics.Trace.TraceWarning("{0} konnte nicht abgefragt werden: {1}.", capability, code);
            }
            value = 0;
            return false;
        }

        /// <summary>
        /// Asks the source for its status after a failed call, to add detail to warning traces. If
        /// the status request itself fails, ConditionCodes.Success is returned, so a warning that
        /// shows Success can mean the status was not available.
        /// </summary>
        internal ConditionCodes GetConditionCode()
        {
            TW_STATUS status = new TW_STATUS();
            var code = DsmNativeMethods.DataSourceGetStatus(appIdentity, identity, DataGroup.Control, DataArgument.Status, Messages.Get, ref status);
            if (code == ReturnCodes.Success)
                return status.ConditionCode;
            System.Diagnostics.Trace.TraceWarning("Error getting ConditionCode from Source: {0}", code);
            return ConditionCodes.Success;
        }

        /// <summary>
        /// All outputs are zeroed before any call, so every false return leaves them at zero. Only
        /// a Range container is accepted; an enumeration or a single value returns false even when
        /// its type is FIX32.
        /// </summary>
        private bool GetCapabilityRange(Capabilities capability, out float minValue, out float maxValue, out float step, out float defaultValue, out float currentVale)
        {
            CheckIsOpened();

            minValue = 0;
            maxValue = 0;
            step = 0;
            defaultValue = 0;
            currentVale = 0;

            using (Capability cap = new Capability(this.memManager, capability))
            {
                var code = DsmNativeMethods.DataSourceCapability(appIdentity, identity, DataGroup.Control, DataArgument.Capability, Messages.Get, cap.TwainCap);

                if (code != ReturnCodes.Success)
                {
                    System.Diagnostics.Trace.TraceWarning("GetRange {0} failed: {1} / {2}", capability, code, GetConditionCode());
                    return false;
                }

                IntPtr pData = memManager.LockMem(cap.ContainerHandle);

                try
                {
                    // Each TW_RANGE field is a FIX32 value converted to float through its Value
                    // property.
                    if (cap.ContainerType == ContainerType.Range)
                    {
                        TW_RANGE range = new TW_RANGE();
                        Marshal.PtrToStructure(pData, range);
                        minValue = range.MinValue.Value;
                        maxValue = range.MaxValue.Value;
                        step = range.StepSize.Value;
                        defaultValue = range.DefaultValue.Value;
                        currentVale = range.CurrentValue.Value;
                        return true;
                    }
                    else
                    {
                        System.Diagnostics.Trace.TraceWarning("ContainerType von {0} ist {1} und wird nicht unterstützt.",
                            capability, cap.ContainerType);
                        return false;
                    }
                }
                finally
                {
                    memManager.UnlockMem(cap.ContainerHandle);
                }
            }
        }

        /// <summary>
        /// Reads every value that a UInt16-coded capability allows into a list of enum T. The
        /// underlying type is checked first. The list is created before the support check, so every
        /// false return leaves an empty, non-null list. Unlike the Check methods, it lets relaxed
        /// mode override any answer without both Get and Set, not only a failed query, when the
        /// capability is listed.
        /// </summary>
        private bool GetCapabilityValues<T>(Capabilities capability, out List<T> values) where T : Enum
        {
            if (Enum.GetUnderlyingType(typeof(T)) != typeof(UInt16))
                throw new ArgumentException("Enum-Typ muss vom Typ ushort sein.");
            CheckIsOpened();
            values = new List<T>();

            var support = this.QuerySupport(capability);
            if (!support.HasFlag(SupportedOperations.Get | SupportedOperations.Set))
            {
                if (!(Settings.RelaxedTwainMode && HasCapability(capability)))
                    return false;
            }

            using (Capability cap = new Capability(this.memManager,
                capability))
            {
                var code = DsmNativeMethods.DataSourceCapability(appIdentity, identity, DataGroup.Control, DataArgument.Capability, Messages.Get, cap.TwainCap);

                if (code != ReturnCodes.Success)
                {
                    System.Diagnostics.Trace.TraceWarning("GetValues {0} failed: {1} / {2}", cap.TwainCap.CapabilityType,
                        code, GetConditionCode());
                    return false;
                }

                // Get the pointer for the data
                IntPtr pData = memManager.LockMem(cap.ContainerHandle);

                try
                {
                    switch (cap.ContainerType)
                    {
                        case ContainerType.Enumeration:
                            TW_ENUMERATION twEnum = new TW_ENUMERATION();
                            Marshal.PtrToStructure(pData, twEnum);
                            if (twEnum.ItemType == ItemTypes.UInt16)
                            {
                                StringBuilder sb = new StringBuilder();
                                IntPtr itemList = pData + Marshal.SizeOf(typeof(TW_ENUMERATION));
                                for (int i = 0; i < twEnum.NumItems; i++)
                                {
                                    // The double cast through object and ushort turns a UInt16
                                    // into the generic enum T. Unboxing succeeds because the
                                    // underlying type was checked to be UInt16.
                                    var itemValue = (T)(object)(ushort)Marshal.ReadInt16(itemList, i * 2);
                                    values.Add(itemValue);
                                    sb.Append(itemValue);
                                    if (twEnum.CurrentIndex == (uint)i)
                                        sb.Append("(Current)");
                                    if (twEnum.DefaultIndex == (uint)i)
                                        sb.Append("(Default)");
                                    sb.Append(", ");
                                }
                                if (sb.Length > 0)
                                    System.Diagnostics.Trace.TraceInformation("{0} values: {1}", capability, sb.ToString(0, sb.Length - 2));
                                else
                                    System.Diagnostics.Trace.TraceWarning("{0} has no supported values.", capability);
                                return true;
                            }
                            else
                            {
                                System.Diagnostics.Trace.TraceWarning(
                                "ItemType von {0} ist {1} und nicht UInt16.", capability, twEnum.ItemType);
                                return false;
                            }

                        case ContainerType.OneValue:
                            TW_ONEVALUE twOne = new TW_ONEVALUE();
                            Marshal.PtrToStructure(pData, twOne);

                            if (twOne.ItemType == ItemTypes.UInt16)
                            {
                                // A single value becomes a one-element list, in the same way
                                // CheckSizeSupport handles it.
                                values.Add((T)(object)(ushort)twOne.Item);
                                System.Diagnostics.Trace.TraceInformation("{0} single value: {1}", cap, values[0]);
                                return true;
                            }
                            else
                            {
                                System.Diagnostics.Trace.TraceWarning("ItemType von {0} ist {1} und nicht UInt16.", capability, twOne.ItemType);
                                return false;
                            }

                        default:
                            System.Diagnostics.Trace.TraceWarning("Nicht unterstützter ContainerType {0} für {1}.", cap.ContainerType, capability);
                            return false;
                    }
                }
                finally
                {
                    memManager.UnlockMem(cap.ContainerHandle);
                }
            }
        }
        #endregion

        /// <summary>
        /// Close runs whether or not disposing is true, and it returns at once when the source is
        /// not open. The memory manager reference is dropped only on the disposing path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.Close();
            if (disposing)
                memManager = null;
        }

        /// <summary>
        /// Guard used by the capability reads, the Check methods and Reset. It throws
        /// InvalidOperationException with the product name when the source is not open.
        /// </summary>
        internal void CheckIsOpened()
        {
            if (!this.IsOpen)
                throw new InvalidOperationException("TWAIn Datenquelle " + identity.ProductName + " ist nicht geöffnet.");
        }
    }
}
