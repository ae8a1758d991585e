using System;
using System.Threading;
using Vallalia.ApplicationServices;
using Xunit;

namespace Vallalia.Tests.Toolkit
{
    public class SingleInstanceManagerTests
    {
        [Serializable]
        private sealed class NoteMessage : ApplicationMessage
        {
            public object Note;
        }

        [Fact]
        public void SecondStartHandsOverToTheFirst()
        {
            // Messages reach the first instance through the context that created it; a plain
            // context stands for the program's UI thread (xunit's own would wait for them).
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            try
            {
                Run();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        private static void Run()
        {
            var name = "vallalia-test-" + Guid.NewGuid();
            using (var first = new SingleInstanceManager(name))
            {
                Assert.True(first.IsFirstInstance);
                ApplicationMessage received = null;
                var arrived = new ManualResetEventSlim();
                first.ApplicationMessageReceived += (s, e) =>
                {
                    received = e.Message;
                    arrived.Set();
                };

                using (var second = new SingleInstanceManager(name))
                {
                    Assert.False(second.IsFirstInstance);
                    second.ActivateFirstInstance();
                    Assert.True(arrived.Wait(TimeSpan.FromSeconds(10)));
                    Assert.IsType<ActivateApplicationMessage>(received);

                    arrived.Reset();
                    var message = new CommandLineMessage(new[] { "fibu.exe", "/mandant:4711" });
                    Assert.True(second.SendApplicationMessage(message));
                    Assert.True(arrived.Wait(TimeSpan.FromSeconds(10)));
                    var commandLine = Assert.IsType<CommandLineMessage>(received);
                    Assert.Equal(message.Id, commandLine.Id);
                    Assert.Equal("/mandant:4711", commandLine.Arguments[1]);

                    // A message holding a type that is no message's is not handed on; the next one is.
                    var notes = 0;
                    first.ApplicationMessageReceived += (s, e) =>
                    {
                        if (e.Message is NoteMessage)
                            Interlocked.Increment(ref notes);
                    };
                    arrived.Reset();
                    second.SendApplicationMessage(new NoteMessage { Note = new Uri("http://localhost/") });
                    var next = new CommandLineMessage(new[] { "fibu.exe" });
                    Assert.True(second.SendApplicationMessage(next));
                    Assert.True(arrived.Wait(TimeSpan.FromSeconds(10)));
                    Thread.Sleep(500);
                    Assert.Equal(0, notes);
                    Assert.Equal(next.Id, received.Id);
                }
            }

            using (var again = new SingleInstanceManager(name))
                Assert.True(again.IsFirstInstance);
        }
    }
}
