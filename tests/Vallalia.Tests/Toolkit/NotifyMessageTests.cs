using System;
using Vallalia.ApplicationServices;
using Xunit;

namespace Vallalia.Tests.Toolkit
{
    public class NotifyMessageTests
    {
#pragma warning disable CS0618 // the older broadcast message of this library is marked obsolete
        [Serializable]
        private sealed class NoteBroadcastMessage : BroadcastMessage
        {
            public object Note;
        }

        /// <summary>
        /// A broadcast message another program sends reads back as it wrote it, unless it holds a type that is no message's.
        /// </summary>
        [Fact]
        public void BroadcastMessageReadsOnlyTheProgramsTypes()
        {
            var received = BroadcastMessage.FromCompressedData(new NoteBroadcastMessage { Note = 4711L }.Serialize());
            Assert.Equal(4711L, Assert.IsType<NoteBroadcastMessage>(received).Note);

            Assert.Null(BroadcastMessage.FromCompressedData(new NoteBroadcastMessage { Note = new Uri("http://localhost/") }.Serialize()));
        }
#pragma warning restore CS0618

        [Fact]
        public void CreatedAttachmentNoticeTravelsAsBytesAndGivesBackTheAttachment()
        {
            var message = NotifyMessage.FromCreatedAttachment(new VorgangAttachment
            {
                Id = 17, Name = "Bescheid 2025.pdf", BereichNr = 2, VorgangId = 4711, IsShortcut = true
            });
            var bytes = message.GetBytes();

            var received = AttachmentNotifyMessage.Deserialize(NotifyMessageIds.AttachmentCreated, bytes);
            var attachment = Assert.IsType<VorgangAttachment>(received.GetAttachment());
            Assert.Equal(17, attachment.Id);
            Assert.Equal("Bescheid 2025.pdf", attachment.Name);
            Assert.Equal(2, attachment.BereichNr);
            Assert.Equal(4711, attachment.VorgangId);
            Assert.True(attachment.IsShortcut);

            // Bytes without a state give no notice.
            Assert.Null(AttachmentNotifyMessage.Deserialize(NotifyMessageIds.AttachmentCreated, new byte[10]));
        }

        [Fact]
        public void CreatedRecordNoticeWithUmlautsTravelsAsBytesAndReadsBackWhole()
        {
            var message = new NotifyMessageVorgangCreated
            {
                BereichNr = 3, VorgangId = 4711, Kostenstelle = 120, Kostentraeger = 7, Einzelbetrag = 85.5m,
                Text = "Beratungsgespräch zur Umsatzsteuer", Gespraechspartner = "Frau Müller", ArtikelNr = "B-10"
            };

            var received = new NotifyMessageVorgangCreated();
            Assert.True(received.Deserialize(message.GetBytes()));
            Assert.Equal(4711, received.VorgangId);
            Assert.Equal(120UL, received.Kostenstelle);
            Assert.Equal(7UL, received.Kostentraeger);
            Assert.Equal(85.5m, received.Einzelbetrag);
            Assert.Equal("Beratungsgespräch zur Umsatzsteuer", received.Text);
            Assert.Equal("Frau Müller", received.Gespraechspartner);
            Assert.Equal("B-10", received.ArtikelNr);
        }
    }
}
