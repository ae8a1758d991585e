using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Win32;

namespace Vallalia.Common
{
    /// <summary>
    /// Keeps a list of recently used items (most recent first) under the current user's key
    /// Software\vallalia\<see cref="RegistryKeyName"/>; without a key name nothing is kept.
    /// </summary>
    public class MRUManager : Component, ISupportInitialize
    {
        private const string ValueName = "MRU"; // guess: value name
        private const int MaxCount = 10; // guess: length of the list

        public MRUManager()
        {
        }

        public MRUManager(IContainer container)
        {
            if (container != null)
                container.Add(this);
        }

        /// <summary>The key below Software\vallalia that holds the list, e.g. Serienbrief\All.</summary>
        [DefaultValue(null)]
        public string RegistryKeyName { get; set; }

        private string KeyPath
        {
            get { return string.IsNullOrEmpty(RegistryKeyName) ? null : @"Software\vallalia\" + RegistryKeyName; }
        }

        /// <summary>The remembered items, most recent first.</summary>
        public List<T> LoadMRU<T>()
        {
            var list = new List<T>();
            if (KeyPath == null)
                return list;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                if (key?.GetValue(ValueName) is string[] items)
                {
                    foreach (string item in items)
                        list.Add((T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(item));
                }
            }
            return list;
        }

        /// <summary>Puts <paramref name="item"/> at the top of the list; the oldest items beyond the list's length drop out.</summary>
        public void AddToMRU<T>(T item)
        {
            if (KeyPath == null || item == null)
                return;
            string text = TypeDescriptor.GetConverter(typeof(T)).ConvertToInvariantString(item);
            var items = new List<string> { text };
            foreach (T old in LoadMRU<T>())
            {
                string oldText = TypeDescriptor.GetConverter(typeof(T)).ConvertToInvariantString(old);
                if (!string.Equals(oldText, text, StringComparison.OrdinalIgnoreCase) && items.Count < MaxCount)
                    items.Add(oldText);
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue(ValueName, items.ToArray(), RegistryValueKind.MultiString);
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
