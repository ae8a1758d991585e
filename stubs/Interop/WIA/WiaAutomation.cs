// Stands in for the WIA automation COM interop the code imports as Vallalia.Interop.Wia (DeviceManager,
// DeviceInfo, Device, Item). There is no WIA service and no scanner on this machine: the device manager lists
// one stand-in flatbed scanner (Primary.Wia's Scanner delivers its pages). A Device keeps its property values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Interop.Wia
{
    public enum WiaDeviceType { UnspecifiedDeviceType = 0, ScannerDeviceType = 1, CameraDeviceType = 2, VideoDeviceType = 3 }

    [Flags]
    public enum WiaItemFlag { FreeItemFlag = 0, ImageItemFlag = 1, FileItemFlag = 2, FolderItemFlag = 4, RootItemFlag = 8 }

    /// <summary>A WIA item (the flatbed, the feeder, ...) with its properties by name.</summary>
    public interface IItem
    {
        string ItemID { get; }
        IDictionary<string, object> Properties { get; }
    }

    public class Item : IItem
    {
        public Item(string itemId) { ItemID = itemId; }

        public string ItemID { get; }
        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
    }

    /// <summary>A connected WIA device with its properties by name and its items.</summary>
    public interface IDevice
    {
        string DeviceID { get; }
        IDictionary<string, object> Properties { get; }
        IList<Item> Items { get; }
    }

    public class Device : IDevice
    {
        public Device(string deviceId) { DeviceID = deviceId; }

        public string DeviceID { get; }
        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        public IList<Item> Items { get; } = new List<Item>();
    }

    /// <summary>What the device manager knows about a device before connecting to it.</summary>
    public class DeviceInfo
    {
        public DeviceInfo(string deviceId, WiaDeviceType type) { DeviceID = deviceId; Type = type; }

        public string DeviceID { get; }
        public WiaDeviceType Type { get; }

        /// <summary>The connected device with the properties a scanner reports: vendor (3), name (7), document
        /// handling capabilities (3086) and selection (3088), both "flatbed" (2).</summary>
        public Device Connect()
        {
            var device = new Device(DeviceID);
            if (DeviceID == DeviceManagerClass.StandInScannerId)
            {
                device.Properties["3"] = "Vallalia";
                device.Properties["7"] = "Flachbett-Scanner";
                device.Properties["3086"] = 2;
                device.Properties["3088"] = 2;
            }
            return device;
        }
    }

    public class DeviceInfos : IEnumerable
    {
        internal readonly List<DeviceInfo> Items = new List<DeviceInfo>();

        public int Count => Items.Count;

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }

    /// <summary>The WIA device manager: lists the attached devices (the stand-in scanner).</summary>
    public class DeviceManagerClass
    {
        public const string StandInScannerId = "Scanner-0";

        public DeviceManagerClass()
        {
            DeviceInfos.Items.Add(new DeviceInfo(StandInScannerId, WiaDeviceType.ScannerDeviceType));
        }

        public DeviceInfos DeviceInfos { get; } = new DeviceInfos();
    }
}
