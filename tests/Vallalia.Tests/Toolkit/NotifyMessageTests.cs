using Vallalia.ApplicationServices;
using Xunit;

namespace Vallalia.Tests.Toolkit
{
    public class NotifyMessageTests
    {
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
    }
}
