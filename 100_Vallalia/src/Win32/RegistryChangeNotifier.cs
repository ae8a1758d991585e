/*
 * Watches a registry key and raises Changed from a thread-pool worker. The constructor arms a
 * one-shot native notification that signals an AutoResetEvent. WaitWorker waits on that event,
 * raises Changed, then re-arms the notification. When a subkey name is given, a nested notifier
 * watches the parent for name changes so the subkey can be reopened when it appears or is
 * replaced. hkey and regKey are shared between the worker and that callback under a lock on
 * parent, and Dispose sets abortFlag to stop the loop.
 */
namespace Vallalia.Win32 {
  using System;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Diagnostics.CodeAnalysis;
  using System.Security.AccessControl;
  using System.Threading;
  using Microsoft.Win32;
  [DebuggerDisplay("{parent} \\ {subKeyName} {changeFilter}"),
  DesignerCategory("Code")]
  public class RegistryChangeNotifier : Component {
    private readonly RegistryKey parent;
    private readonly string subKeyName;
    private RegistryChangeNotifier parentNotifier;
    private RegistryKey regKey;
    private AutoResetEvent regEvent;
    private IntPtr hkey;
    private volatile bool abortFlag;
    private bool watchSubtree;
    private RegistryChangeFilter changeFilter;
    public event EventHandler Changed;
    public RegistryChangeNotifier(RegistryKey parent, string subKeyName, bool watchSubtree, 
    RegistryChangeFilter changeFilter) {
      if (parent == null) throw new ArgumentNullException("parent");
      this.parent = parent;
      if (string.IsNullOrEmpty(subKeyName)) {
        // With no subkey name, the parent key itself is watched through its own handle.
        hkey = RegistryHelper.GetRegKeyHandle(parent);
      } else {
        // The nested notifier watches the whole parent subtree with the Name filter, which reports
        // subkeys being added or removed.
        parentNotifier = new RegistryChangeNotifier(parent, null, true, RegistryChangeFilter.Name);
        parentNotifier.Changed += OnParentNotifierChanged;
        regKey = parent.OpenSubKey(subKeyName, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.Notify);
        // If the subkey does not exist yet, hkey stays zero. The worker still starts, and
        // OnParentNotifierChanged opens the key later.
        if (regKey != null) {
          hkey = RegistryHelper.GetRegKeyHandle(regKey);
        }
      }
      regEvent = new AutoResetEvent(false);
      this.watchSubtree = watchSubtree;
      this.changeFilter = changeFilter;
      this.subKeyName = subKeyName;
      // The last argument makes the registration asynchronous, so it signals the event once and
      // must be re-armed after each signal.
      if (hkey != IntPtr.Zero) {
        var error = RegistryHelper.RegNotifyChangeKeyValue(hkey, watchSubtree, 
        (uint)changeFilter, regEvent.SafeWaitHandle, true);
        if (error != 0) {
          // Releases the nested notifier, key and event before throwing, so a failed construction
          // leaves no live watcher behind.
          Dispose();
          throw new Win32Exception((int)error);
        }
      }
      ThreadPool.QueueUserWorkItem(WaitWorker, regEvent);
    }
    protected override void Dispose(bool disposing) {
      // Set before the disposing check so the worker stops within one wait timeout even on the
      // finalizer path.
      abortFlag = true;
      if (disposing) {
        if (parentNotifier != null) {
          parentNotifier.Dispose();
          parentNotifier = null;
        }
        if (regKey != null) {
          regKey.Close();
          regKey = null;
        }
        if (regEvent != null) {
          regEvent.Close();
          regEvent = null;
        }
      }
      base.Dispose(disposing);
    }
    private void OnParentNotifierChanged(object sender, EventArgs e) {
      // Locks the parent key object, so notifiers that share the same parent object also share
      // this lock with WaitWorker's re-arm step.
      lock (parent) {
        if (regKey != null) regKey.Close();
        hkey = IntPtr.Zero;
        regKey = parent.OpenSubKey(subKeyName, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.Notify);
        if (regKey != null) {
          hkey = RegistryHelper.GetRegKeyHandle(regKey);
          var error = RegistryHelper.RegNotifyChangeKeyValue(hkey, watchSubtree, 
          (uint)changeFilter, regEvent.SafeWaitHandle, true);
          if (error != 0) {
            var e2 = new Win32Exception((int)error);
            Trace.TraceError("Failed to re-register change notifications ({0}) for {1}\r\n{2}", 
              changeFilter, subKeyName, e2);
          } else {
            // Changed is raised only after re-registration succeeds on the reopened key.
            RaiseChanged();
          }
        }
      }
    }
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", 
    Justification = "Exceptions are logged internally.")]
    private void WaitWorker(object state) {
      var registryEvent = (AutoResetEvent)state;
      if (Thread.CurrentThread.Name == null) {
        Thread.CurrentThread.Name = "RegChange " + parent + @"\" + subKeyName;
      }
      while (!abortFlag) {
        try {
          // The one-second timeout lets the loop recheck abortFlag at least once a second while no
          // change arrives.
          if (registryEvent.WaitOne(1000, false)) {
            if (abortFlag) break;
            RaiseChanged();
            lock (parent) {
              // A zero handle means the subkey is not open, so there is nothing to re-arm. The
              // continue leaves the lock and waits again.
              if (hkey == IntPtr.Zero) continue;
              var error = RegistryHelper.RegNotifyChangeKeyValue(hkey, watchSubtree, 
              (uint)changeFilter, registryEvent.SafeWaitHandle, true);
              if (error != 0) {
                var e2 = new Win32Exception((int)error);
                Trace.TraceWarning("Failed to re-register change notifications ({0}) for {1}\\{2}\r\n{3}",
                  changeFilter, parent, subKeyName, e2);
              }
            }
          }
        } catch (ObjectDisposedException) {
          // Dispose closes the event, which makes WaitOne throw here and ends the worker.
          break;
        } catch (Exception e) {
          Trace.TraceWarning("{0} Error: {1}", typeof(RegistryChangeNotifier).Name, e);
        }
      }
    }
    private void RaiseChanged() {
      // Copying to a local keeps an unsubscription between the null check and the call from
      // causing a null reference.
      var changed = Changed;
      // Skipping the call when abortFlag is set keeps handlers from running after Dispose.
      if (changed != null && !abortFlag) {
        try {
          changed(this, EventArgs.Empty);
        } catch (Exception e) {
          // Formatting the handler's Target and Method can itself throw, so the fallback logs only
          // the exceptions.
          try {
            Trace.TraceWarning("Registry change event handler [{0}].[{1}] caused an error: {2}", 
              changed.Target, changed.Method, e);
          } catch (Exception e2) {
            Trace.TraceWarning("Registry change event handler caused an error: {0}\r\n{1}", e, e2);
          }
        }
      }
    }
  }
}
