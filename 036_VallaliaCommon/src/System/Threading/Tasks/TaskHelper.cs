using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace System.Threading.Tasks
{
    /// <summary>
    ///     Erweitert TaskFactory um LongRunning und bietet eine Synchrone API an
    /// </summary>
    public static class TaskHelper
    {
        /// <summary>
        /// Pins TaskScheduler.Default, so RunSync starts its function on the thread pool even when
        /// called from a task on another scheduler.
        /// </summary>
        private static readonly TaskFactory __taskFactory = new TaskFactory
            (CancellationToken.None
            , TaskCreationOptions.None
            , TaskContinuationOptions.None
            , TaskScheduler.Default);

        /// <summary>
        ///     Führt eine Action als LongRunning Task aus.
        ///     Tasks dieser Art werden nicht über die TaskPool abgearbeitet.
        ///     Es wird ein eigener Thread angelegt.
        /// </summary>
        /// <param name="action">Action, die ausgeführt werden soll</param>
        /// <returns>Task</returns>
        public static Task RunLong(Action action)
        {
            // Task.Factory uses TaskScheduler.Current, so when this is called from a task on a
            // custom scheduler, the action runs there. LongRunning is only a hint to the
            // scheduler.
            return Task.Factory.StartNew(action, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        ///     Führt eine Action als LongRunning Task aus.
        ///     Tasks dieser Art werden nicht über die TaskPool abgearbeitet.
        ///     Es wird ein eigener Thread angelegt.
        /// </summary>
        /// <param name="action">Action, die ausgeführt werden soll</param>
        /// <param name="token">CancellationToken</param>
        /// <returns>Task</returns>
        public static Task RunLong(Action action, CancellationToken token)
        {
            // Unlike the overload without a token, this one always uses the Default scheduler. A
            // token canceled before the start gives a canceled task, and the action never runs.
            return Task.Factory.StartNew(action, token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        ///     Arbeitet den Task synchron ab
        /// </summary>
        /// <param name="task">Task, der abgearbeitet werden soll</param>
        /// <param name="throwOnFaulted">
        ///     Gibt einen Fehler innerhalb des Tasks ohne neue weitere Exception
        ///     zurück
        /// </param>
        /// <returns>Task</returns>
        public static Task Await(this Task task, bool throwOnFaulted = false)
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }
            //---
            if (task.IsCanceled)
            {
                throw new TaskCanceledException(task);
            }
            //---
            if (task.IsFaulted && throwOnFaulted)
            {
                throw task.Exception?.Flatten() ??
                      task.Exception ??
                      new Exception("Es ist ein Fehler bei der Abarbeitung des Tasks aufgetreten");
            }
            //---
            if (task.IsCanceled || task.IsFaulted || task.IsCompleted)
            {
                return task;
            }
            // FromThread is non-null for any thread that owns a Dispatcher, not only the main UI
            // thread. This only logs; the call still blocks.
            if (System.Windows.Threading.Dispatcher.FromThread(Thread.CurrentThread)!=null)
                Trace.TraceWarning("TaskHelper.Await: Aufruf aus UI-Thread\nStacktrace:\n"+Environment.StackTrace);
#pragma warning disable AsyncFixer01 // Use await instead of .Result/.Wait()/.GetResult
            // GetResult blocks this thread. On failure it rethrows the task's first inner
            // exception rather than an AggregateException.
            task.ConfigureAwait(false).GetAwaiter().GetResult();
#pragma warning restore AsyncFixer01 // Use await instead of .Result/.Wait()/.GetResult
            //---
            if (task.IsFaulted)
            {
                throw task.Exception?.Flatten() ??
                      task.Exception ??
                      new Exception("Es ist ein Fehler bei der Abarbeitung des Tasks aufgetreten");
            }
            //---
            return task;
        }

        /// <summary>
        ///     Arbeitet den Task synchron ab
        /// </summary>
        /// <param name="task">Task, der abgearbeitet werden soll</param>
        /// <param name="throwOnFaulted">
        ///     Gibt einen Fehler innerhalb des Tasks ohne neue weitere Exception
        ///     zurück
        /// </param>
        /// <returns>Task</returns>
        public static Task<T> Await<T>(this Task<T> task, bool throwOnFaulted = false)
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }
            //---
            if (task.IsCanceled)
            {
                throw new TaskCanceledException(task);
            }
            //---
            if (task.IsFaulted && throwOnFaulted)
            {
                throw task.Exception?.Flatten() ??
                      task.Exception ??
                      new Exception("Es ist ein Fehler bei der Abarbeitung des Tasks aufgetreten");
            }
            //---
            if (task.IsCanceled || task.IsFaulted || task.IsCompleted)
            {
                return task;
            }
            if (System.Windows.Threading.Dispatcher.FromThread(Thread.CurrentThread)!=null)
                Trace.TraceWarning("TaskHelper.Await: Aufruf aus UI-Thread\nStacktrace:\n"+Environment.StackTrace);
#pragma warning disable AsyncFixer01 // Use await instead of .Result/.Wait()/.GetResult
            task.ConfigureAwait(false).GetAwaiter().GetResult();
#pragma warning restore AsyncFixer01 // Use await instead of .Result/.Wait()/.GetResult
            //---
            if (task.IsFaulted)
            {
                throw task.Exception?.Flatten() ??
                      task.Exception ??
                      new Exception("Es ist ein Fehler bei der Abarbeitung des Tasks aufgetreten");
            }
            //---
            return task;
        }

        /// <summary>
        ///     Arbeitet den Task synchron ab und gibt das Ergebnis des Tasks zurück.
        /// </summary>
        /// <param name="task">Task, der abgearbeitet werden soll</param>
        /// <param name="throwOnFaulted">
        ///     Gibt einen Fehler innerhalb des Tasks ohne neue weitere Exception
        ///     zurück
        /// </param>
        /// <returns>Ergebnis des Tasks</returns>
        public static T AwaitedResult<T>(this Task<T> task, bool throwOnFaulted = false)
        {
            // A task already faulted on entry makes Result throw an AggregateException. One that
            // faults while waiting throws its inner exception from Await.
            return task.Await(throwOnFaulted).Result;
        }

        /// <summary>
        ///     Führt eine Async-Funktion synchron aus
        ///     Achtung: Kontext des aufrufenden Threads(TaskScheduler, Cultures(language), Security-Token etc.)
        ///              wird nicht in die Funktion übergeben
        ///              Dadurch sind Aufrufe in die Supervision nicht möglich!
        /// </summary>
        public static T RunSync<T>(Func<Task<T>> func)
        {
            // Unwrap makes the wait cover the whole async function, not just until it hands back
            // its first Task. The function starts on a pool thread, so its awaits capture no
            // context of the blocked caller and do not need that caller to continue.
            return __taskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
        }

        /// <summary>
        ///     Führt eine Async-Funktion synchron aus
        ///     Achtung: Kontext des aufrufenden Threads(TaskScheduler, Cultures(language), Security-Token etc.)
        ///              wird nicht in die Funktion übergeben
        ///              Dadurch sind Aufrufe in die Supervision nicht möglich!
        /// </summary>
        public static void RunSync(Func<Task> func)
        {
            // Same as the generic overload; exceptions from the function surface unwrapped.
            __taskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
        }
    }
}
